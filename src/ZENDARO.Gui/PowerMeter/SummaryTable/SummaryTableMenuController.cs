/*
 * Creates a visible panel holding the summary table menu and connects it to a SummaryWindow.
 * DisplayType reads and writes the window directly, while DisplayTypeButton only moves the
 * selection button.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;

namespace ZENDARO.Gui.PowerMeter.SummaryTable
{
    public class SummaryTableMenuController : BaseMenuController
    {
        private SummaryTableMenu _menuItem;
        private CollapsiblePanel _menu;
        private readonly SummaryWindow _appCtrl;

        public SummaryTableMenuController(SummaryWindow ctrl)
        {
            _appCtrl = ctrl;
        }

        protected override void CreateMenus()
        {
            _menu = new CollapsiblePanel("SummaryTableMenu");
            _menuItem = new SummaryTableMenu { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_menuItem);

            _menu.Visible = true;
            menuCollection.Add(_menu.KeyName, _menu);
            Controls.Add(_menu);
            _menu.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        //Button update only
        public int DisplayTypeButton
        {
            set
            {
                var button = _menuItem.DisplayButton;
                // A null button is skipped, and the button is written only when its value differs,
                // so setting an equal value leaves it untouched.
                if (button != null && button.IValue != value)
                {
                    button.IValue = value;
                }
            }
        }

        /// <summary>
        /// Passes straight through to the window, with no check on the value.
        /// </summary>
        public SummaryTableDisplayType DisplayType
        {
            get { return _appCtrl.DisplayType; }
            set { _appCtrl.DisplayType = value; }
        }
    }
}
