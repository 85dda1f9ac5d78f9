using System;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    /// <summary>
    /// This is the menu group holding the single Enter action button that applies the settings.
    /// </summary>
    public class DisplayAudioEnterMenu : Menus.CollapsibleMenu
    {
        private MenuButton _menuUpdate;

        public DisplayAudioEnterMenu()
        {
            KeyName = "DisplayAudioEnterMenu";
        }

        /// <summary>
        /// Initialize all the menus and bind to the update event
        /// </summary>
        protected override void InitializeMenus()
        {
            base.InitializeMenus();

            _menuUpdate = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx };
            AddControl(_menuUpdate);
        }

        /// <summary>
        /// Update language
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            // The header is reloaded from resources on each language change.
            _menuUpdate.Header = ResourceManager.Instance.GetString("Enter");
        }

        /// <summary>
        /// Menu button state changed event
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event argument</param>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // The window is acted on only when the update button enters the Locked state. Other
            // buttons and states get only the base handling.
            if (e.Arg2 != ButtonState.Locked || sender != _menuUpdate) return;

            ((DisplayAudioMenuController) MenuCtrl).AppCtrl.HandleUpdates();
            
        }
    }
}
