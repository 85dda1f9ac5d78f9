/*
 * Holds the data for one selectable list entry: a name, an integer key, image and edit flags, an
 * image resource and description, and text-viewer items.
 */
using System.Collections.Generic;
using ZENDARO.Gui.Common.Components.TextViewer;

namespace ZENDARO.Gui.Common.Components
{
    public class SelectableListItem
    {
        public string ItemName { get; set; }
        public string ImageDescription { get; set; }
        public bool IsImage { get; set; }
        public bool IsEditable { get; set; }
        public int Key { get; set; }
        public string ImageResx { get; set; }
        public List<TouchTextViewerItem> TextViewerItemList { get; set; }
    }
}
