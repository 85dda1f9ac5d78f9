/*
 * Builds a collapsible display-setup menu with four buttons and reacts when one of them is
 * enabled. InitializeMenus creates and adds the buttons, and UpdateLanguages later sets their
 * headers from resource strings, so it depends on those fields already existing. The state-change
 * handler tells the buttons apart by reference. The forward and reverse display buttons switch the
 * controller's active menu to the matching panel key. The sensor-settings and summary-table
 * buttons call methods on the controller cast to PowerMeterMenuController.
 */
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.PowerMeter.Menus {
    public class DisplaySetupMenu : CollapsibleMenu
    {
        #region Properties
        /// <summary>
        /// Exposes the forward-display submenu button only through the IButton interface, so
        /// outside code never gets the concrete MenuButton.
        /// </summary>
        public IButton FwdDispButton
        {
            get { return _menuFwdDisplay; }
        }

        public IButton RevDispButton
        {
            get { return _menuReverseDisplay; }
        }

        #endregion

        #region private variables
        private MenuButton _menuSensorSetting;
        private MenuButton _menuSummaryTable;
        private MenuButton _menuFwdDisplay;
        private MenuButton _menuReverseDisplay;

        #endregion

        #region Virtual methods
        /// <summary>
        /// Buttons are added in the order sensor settings, forward display, reverse display,
        /// summary table, even though the summary field is declared second; each MenuKeyName equals
        /// the resource key that UpdateLanguages uses for that button's header.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "InLineSensorDisplayTypeMenu";
            _menuSensorSetting = new MenuButton(ButtonType.Dialog) { ImageResx = DialogButtonImageResx, MenuKeyName = "SensorSettings" };
            AddControl(_menuSensorSetting);

            // NSubmenu buttons are the ones the handler answers by switching the active menu
            // panel, while the Dialog buttons are answered by opening a dialog through the
            // controller.
            _menuFwdDisplay = new MenuButton (ButtonType.NSubmenu) {ImageResx = NSubmenuButtonImageResx, MenuKeyName = "FwdDisplay"};
            AddControl(_menuFwdDisplay);
            
            _menuReverseDisplay = new MenuButton(ButtonType.NSubmenu) { ImageResx = NSubmenuButtonImageResx, MenuKeyName = "ReverseDisplay" };
            AddControl(_menuReverseDisplay);

            _menuSummaryTable = new MenuButton(ButtonType.Dialog) { ImageResx = DialogButtonImageResx, MenuKeyName = "SummaryTable" };
            AddControl(_menuSummaryTable);
        }

        /// <summary>
        /// The base update runs first, then the menu header and all four button headers are
        /// reloaded from ResourceManager; if this runs before InitializeMenus, the button fields
        /// are still null and the header assignments throw.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("DisplaySetup");
            _menuSensorSetting.Header = ResourceManager.Instance.GetString("SensorSettings");
            _menuFwdDisplay.Header = ResourceManager.Instance.GetString("FwdDisplay");
            _menuReverseDisplay.Header = ResourceManager.Instance.GetString("ReverseDisplay");
            _menuSummaryTable.Header = ResourceManager.Instance.GetString("SummaryTable");
        }

        /// <summary>
        /// Adds nothing to the base binding and only passes the synchronization context through.
        /// </summary>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
        }

        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();
        }

        /// <summary>
        /// The base handler always runs first; after that, only a change to the Enable state does
        /// anything, and every other state is ignored.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (sender == _menuFwdDisplay)
            {
                // ToString yields the enum member name, for example "InLineForwardDisplayType",
                // which becomes the active menu key.
                if (e.Arg2 == Common.Menus.Enumerations.ButtonState.Enable)
                    MenuCtrl.ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.InLineForwardDisplayType.ToString();
            }
            else if (sender == _menuReverseDisplay)
            {
                if (e.Arg2 == Common.Menus.Enumerations.ButtonState.Enable)
                    MenuCtrl.ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.InLineRevDisplayType.ToString();
            }
            else if (sender == _menuSensorSetting)
            {
                // The cast throws InvalidCastException if MenuCtrl is not a
                // PowerMeterMenuController.
                if (e.Arg2 == Common.Menus.Enumerations.ButtonState.Enable)
                    ((PowerMeterMenuController)MenuCtrl).ActivateSensorSetupDialog();
            }
            else if (sender == _menuSummaryTable)
            {
                if (e.Arg2 == Common.Menus.Enumerations.ButtonState.Enable)
                    ((PowerMeterMenuController)MenuCtrl).ActivateSummaryTable();
            }
        }

        #endregion
    }
}
