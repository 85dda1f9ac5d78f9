/*
 * A concrete SlidingListControl that overrides LoadData and adds a StandardModeSelected event.
 */
using System;
using System.Windows.Forms;
using ZENDARO.Common.PackedMarketplace;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class TextContactsList : SlidingListControl
    {
        public TextContactsList() { }
        public event EventHandler StandardModeSelected;
        public override void LoadData() { }
    }
}
