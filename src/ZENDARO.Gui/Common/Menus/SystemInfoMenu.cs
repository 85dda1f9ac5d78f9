/*
 * Builds a system menu with two dialog buttons, one for status and one for battery, and opens the
 * matching dialog when either is pressed. InitializeMenus creates the buttons and keeps them in
 * fields, UpdateLanguages localizes the menu and button headers, and the state-change override
 * matches the pressed sender against those same fields. Both later methods read the fields, so
 * they depend on InitializeMenus having run first.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// System information menu.
    /// </summary>
    public class SystemInfoMenu : CollapsibleMenu
    {
        /// <summary>
        /// The instrument status menu.
        /// </summary>
        private MenuButton _menuInstrumentStatus;

        /// <summary>
        /// The power battery menu.
        /// </summary>
        private MenuButton _menuPowerBattery;

        /// <summary>
        /// Initializes the menus.
        /// </summary>
        protected override void InitializeMenus()
        {
            SystemMenu = true;
            KeyName = "SystemInfoMenu";
            // Each button's MenuKeyName is used again in UpdateLanguages as its resource key, so
            // changing it also changes the text lookup.
            _menuInstrumentStatus = new MenuButton(Enumerations.ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "Status"
            };
            AddControl(_menuInstrumentStatus);

            _menuPowerBattery = new MenuButton(Enumerations.ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "Battery"
            };
            AddControl(_menuPowerBattery);
        }

        /// <summary>
        /// Updates the languages.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("SystemInfo");
            // The header comes from the key set at construction, not a fixed string.
            _menuInstrumentStatus.Header = ResourceManager.Instance.GetString(_menuInstrumentStatus.MenuKeyName);
            _menuPowerBattery.Header = ResourceManager.Instance.GetString(_menuPowerBattery.MenuKeyName);
        }

        /// <summary>
        /// Handles menu button action.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            // The base handler sees every state change; only a Pressed state goes on to pick a
            // dialog.
            base.menuButton_StateChangedEvent(sender, e);
            if (e.Arg2 != Enumerations.ButtonState.Pressed) return;

            // Compares references to the stored buttons, so a sender that is neither leaves
            // ActiveType unchanged.
            if (sender == _menuPowerBattery)
            {
                MenuCtrl.DialogHandler.ActiveType = Enumerations.DialogType.Battery;
            }
            else
                if (sender == _menuInstrumentStatus)
                {
                    MenuCtrl.DialogHandler.ActiveType = Enumerations.DialogType.System;
                }
        }
    }
}
