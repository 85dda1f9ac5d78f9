/*
 * Collapsible menu with a single dialog-type setup button whose state changes are raised as
 * SetupButtonClickedEvent. InitializeMenus creates the button, and UpdateLanguages sets both the
 * menu header and the button header from the same resource key.
 */
namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    using System;
    using System.Runtime.CompilerServices;
    using ZENDARO.Common.Events;
    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Menus;
    using static ZENDARO.Gui.Common.Menus.Enumerations;
    using ZENDARO.Gui.Common.Menus.MenuItems;

    /// <summary>
    /// Advance Calibration setting menu  
    /// </summary>
    public class AdvanceCalibrationSettingMenu : CollapsibleMenu
    {
        #region Fields
        private MenuButton _setupButton;

        #endregion

        #region Public Events

        public event EventHandler<OneParamEventArg<ButtonState>> SetupButtonClickedEvent;

        public void OnSetupButtonClickedEvent(OneParamEventArg<ButtonState> e)
        {
            EventHandler<OneParamEventArg<ButtonState>> handler = this.SetupButtonClickedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Others

        /// <summary>
        /// Does not call base.InitializeMenus; the key name and the single button are all this menu
        /// sets up.
        /// </summary>
        protected override void InitializeMenus()
        {
            this.KeyName = "AdvanceCalibrationSettingMenu";

            this._setupButton = new MenuButton(ButtonType.Dialog) { ImageResx = DialogButtonImageResx, MenuKeyName = "CalSetup", ShortcutAllowed = false };

            this.AddControl(this._setupButton);
        }


        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            this.Header = ResourceManager.Instance.GetString("CalibrationSetup");
            // Uses _setupButton without a null check, so this depends on InitializeMenus having
            // created it.
            this._setupButton.Header = ResourceManager.Instance.GetString("CalibrationSetup");

        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // Unlike the window menus, every state from the setup button is forwarded, not only
            // Click, so subscribers should check the ButtonState they receive.
            if (sender == this._setupButton)
            {
                this.OnSetupButtonClickedEvent(new OneParamEventArg<ButtonState>(e.Arg2));
            }
        }

        #endregion
    }
}
