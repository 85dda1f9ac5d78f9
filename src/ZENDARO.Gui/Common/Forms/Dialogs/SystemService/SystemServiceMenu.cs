namespace ZENDARO.Gui.Common.Forms.Dialogs.SystemService
{
    using System.Windows.Forms;
    using Menus;
    using Menus.MenuItems;
    using ZENDARO.Common.Events;
    using static ZENDARO.Common.Terminator;
    using ZENDARO.VnaGui.View;
    using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
    using ButtonType = ZENDARO.Gui.Common.Menus.Enumerations.ButtonType;

    /// <summary>
    /// Represents System Service System Menu control providing buttons for System.
    /// </summary>
    public class SystemServiceMenu : CollapsibleMenu
    {
        /// <summary>
        /// Both Dialog and ParameterEntry buttons can become active, so all three buttons reach the
        /// state-change handler below.
        /// </summary>
        private MenuButton _menuExternal;                        // Active: Collapsible Menu "External SN"
        private MenuButton _menuKeypadtest;                      // Active: Collapsible Menu "Keypad"
        private MenuButton _menuTouchscreen;                     // Active: Collapsible Menu "Touchscreen"

        #region Protected Methods

        /// <summary>
        /// Creates and adds the service menu buttons.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "SystemServiceMenu";
            // ShortcutAllowed false keeps these buttons out of the shortcut repository.
            // MenuKeyName also becomes the shortcut name, since none is set first.
            _menuKeypadtest = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = Common.Menus.Enumerations.DialogButtonImageResx,
                MenuKeyName = "KeypadDiagnostic",
                ShortcutAllowed = false
            };
            AddControl(_menuKeypadtest);


            _menuTouchscreen = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = Common.Menus.Enumerations.DialogButtonImageResx,
                MenuKeyName = "TouchScreenDiagnostic",
                ShortcutAllowed = false
            };
            AddControl(_menuTouchscreen);

            // ParameterEntry is the only button type marked editable; the other two are Dialog
            // buttons.
            _menuExternal = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "ExternalSN",
                ShortcutAllowed = false
            };
            AddControl(_menuExternal);
        }

        /// <summary>
        /// Updates the language of the menu.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("SystemService");
            _menuExternal.Header = ResourceManager.Instance.GetString("ExternalSN");
            _menuKeypadtest.Header = ResourceManager.Instance.GetString("KeypadDiagnostic");
            _menuTouchscreen.Header = ResourceManager.Instance.GetString("TouchScreenDiagnostic");
        }

        /// <summary>
        /// Called when a button state has been changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // The base handler runs first. Only the change into Active starts an action; a change
            // back to Inactive does nothing here.
            base.menuButton_StateChangedEvent(sender, e);
            // Handle user input
            if (e.Arg2 == ButtonState.Active)
            {
                if (sender == _menuKeypadtest)
                {
                    // Start keypad test
                    MenuCtrl.DialogHandler.LoadKeyPadTest();
                }
                else if (sender == _menuTouchscreen)
                {
                    // Start touch screen test
                    MenuCtrl.DialogHandler.LoadTouchScreenTest();
                }
                else if (sender == _menuExternal)
                {
                    // Start serial number entry
                    _menuExternal.BindingData = new Binding("DataValue", SystemConfig, "SerialNum");
                    // A new binding is built on every activation, so it targets whatever
                    // SystemConfig returns at that moment and replaces the previous one.
                    MenuCtrl.ActivateParameterEntryBox(_menuExternal.Header, _menuExternal.BindingData, TerminatorType.None);
                }
            }
        }

        #endregion Protected Methods

        #region Private Value Provider Implementations

        /// <summary>
        /// Gets the system configuration view.
        /// </summary>
        private ISystemConfig SystemConfig
        {
            get
            {
                // Resolved on every read rather than cached.
                return Builder.ServiceFactory.GetInstance().GetView().Debug.SystemConfig;
            }
        }
        #endregion
    }
}
