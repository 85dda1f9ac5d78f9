/*
 * A WinForms Button with a Selected flag and a reference to a next GuiButtonGroup.
 */
using System.Windows.Forms;
using ZENDARO.Common.PackedMarketplace;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class SonicButton : Button
    {
        public GuiButtonGroup NextButtonGroup { set { } }
        public bool Selected { set { } }
    }
}
