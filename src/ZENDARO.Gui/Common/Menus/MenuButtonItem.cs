/*
 * Pairs a WinForms control with a visibility flag, both exposed as plain settable properties.
 */
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Menus
{
    public class MenuButtonItem
    {
        public Control Item
        {
            get;
            set;
        }

        public bool IsVisible
        {
            get;
            set;
        }
    }
}
