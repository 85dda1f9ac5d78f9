using System.Collections.Generic;
using ZENDARO.Gui.Common.Components;

namespace ZENDARO.Gui.Common.Core
{
    /// <summary>
    /// The choices a SelectionInfoListControl shows: a title, and the items keyed by their
    /// position in the list (0, 1, 2 ...).
    /// </summary>
    public class SelectionInfoListItem
    {
        public string Title { get; set; }

        public Dictionary<int, SelectableListItem> ItemDict { get; set; }
    }
}
