/*
 * Menu controller for the application-debug dialog. It builds one hidden, fill-docked panel keyed
 * "APP_DEBUG_MENU", the same key it sets as active, holding the hardware calibration menu, and
 * forwards the power-meter view to that menu.
 */
using System.Windows.Forms;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter.ApplicationDebug
{
    public class PowerMeterApplicationDebugMenuController : BaseMenuController
    {
        #region Members
        private CollapsiblePanel _menu;
        private HardwareCalibrationMenu _itemHardwareCal;

        private readonly PowerMeterApplicationDebugWindow _appCtrl;
        #endregion

        #region Constructor
        public PowerMeterApplicationDebugMenuController(PowerMeterApplicationDebugWindow ctrl)
        {
            _appCtrl = ctrl;
            ActiveMenuKeyName = "APP_DEBUG_MENU";
        }
        #endregion

        #region Methods
        protected override void CreateMenus()
        {
            _menu = new CollapsiblePanel("APP_DEBUG_MENU");
            _itemHardwareCal = new HardwareCalibrationMenu() { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_itemHardwareCal);
            _menu.Visible = false;
            menuCollection.Add(_menu.KeyName, _menu);
            Controls.Add(_menu);
            _menu.Dock = DockStyle.Fill;
        }

        public IPowerMeterView PowerMeterView
        {
            set
            {
                // Forwards straight to the menu item, so CreateMenus must have run before this
                // setter is used; otherwise _itemHardwareCal is null.
                _itemHardwareCal.PowerMeterView = value;
            }
        }
        #endregion
    }
}
