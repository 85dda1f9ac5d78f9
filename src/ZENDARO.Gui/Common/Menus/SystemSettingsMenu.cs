/*
 * Provides a collapsible system menu with four dialog buttons: date and time, language, display
 * and audio, and option configuration. InitializeMenus creates the buttons, and each button's
 * MenuKeyName also serves as the resource key for its localized header in UpdateLanguages. A click
 * sets the dialog handler's ActiveType to the dialog that matches the button. The language button
 * is an exception. When the ChineseOnly_101 option is installed, a dismissable message box
 * explains that language selection is unavailable, and the selector does not open.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus.MenuItems;
using OptionManager;

namespace ZENDARO.Gui.Common.Menus
{
    public class SystemSettingsMenu : CollapsibleMenu
    {
        private MenuButton _menuDateTime;
        private MenuButton _menuLanguage;
        private MenuButton _menuDisplay;
        private MenuButton _menuOptionSetting;

        protected override void InitializeMenus()
        {
            KeyName = "SystemSettingsMenu";
            SystemMenu = true;

            // These keys become both the button identifiers and the resource keys used for their
            // headers, so renaming one changes which localized string is shown.
            var dateTimeMenu = "DateTime";
            var languageMenu = "Language";
            var displayMenu  = "DisplayAudio";
            var optionMenu   = "OptionConfig";

            // Buttons are added in this order, which is the order they appear in the menu.
            _menuDateTime = new MenuButton(Enumerations.ButtonType.Dialog)
                                {
                                    ImageResx = Enumerations.DialogButtonImageResx,
                                    MenuKeyName = dateTimeMenu
                                };
            AddControl(_menuDateTime);
            
            _menuLanguage = new MenuButton(Enumerations.ButtonType.Dialog)
                                {
                                    ImageResx = Enumerations.DialogButtonImageResx,
                                    MenuKeyName = languageMenu
                                };
            AddControl(_menuLanguage);

            _menuDisplay = new MenuButton(Enumerations.ButtonType.Dialog)
                               {
                                   ImageResx = Enumerations.DialogButtonImageResx,
                                   MenuKeyName = displayMenu
                               };
            AddControl(_menuDisplay);

            _menuOptionSetting = new MenuButton(Enumerations.ButtonType.Dialog)
                                     {
                                         ImageResx = Enumerations.DialogButtonImageResx,
                                         MenuKeyName = optionMenu
                                     };
            AddControl(_menuOptionSetting);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("SystemSettings");
            // Headers are looked up through each button's own key; the first three buttons are
            // used without null checks, so InitializeMenus must already have run.
            _menuDateTime.Header = ResourceManager.Instance.GetString(_menuDateTime.MenuKeyName);
            _menuLanguage.Header = ResourceManager.Instance.GetString(_menuLanguage.MenuKeyName);
            _menuDisplay.Header  = ResourceManager.Instance.GetString(_menuDisplay.MenuKeyName);

            if (_menuOptionSetting != null)
            {
                _menuOptionSetting.Header = ResourceManager.Instance.GetString(_menuOptionSetting.MenuKeyName);
            }
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // Only Clicked states act, and each known sender maps to exactly one DialogType.
            if (e.Arg2 == Enumerations.ButtonState.Clicked)
            {
                if (sender == _menuDisplay)
                {
                    MenuCtrl.DialogHandler.ActiveType = Enumerations.DialogType.DisplayAudioSettings;
                }
                else if (sender == _menuDateTime)
                {
                    MenuCtrl.DialogHandler.ActiveType = Enumerations.DialogType.DateTime;
                }
                else if (sender == _menuLanguage)
                {
                    // When this option is installed, language selection is blocked and a message
                    // box is shown instead of the selector dialog.
                    if (Configurable.SystemConfigurable.IsOptionInstalled(SystemOptionBit.ChineseOnly_101))
                    {
                        // Show dialog box telling user this is not available
                        MessageBoxHandler msgBox = MenuCtrl.DialogHandler.MsgBox;

                        // The message box is reused from the dialog handler, so each of its fields
                        // is set before every showing; it has a single Dismiss button and an
                        // auto-close delay of 5.
                        msgBox.Buttons         = new[] { "Dismiss" };
                        msgBox.AutoCloseDelay  = 5;

                        msgBox.Title = "Language Selection Unavailable";

                        // The same option bit indexes AvailableOptions, so the message quotes the
                        // installed option's number; with number N the text reads "...with Option
                        // N enabled."
                        string optionNumber = Configurable.SystemConfigurable.AvailableOptions[SystemOptionBit.ChineseOnly_101].OptionNumber;
                        msgBox.Text = "Language selection is not available with Option " + optionNumber + " enabled.";

                        // This menu is passed as the dialog's owner.
                        msgBox.ShowDialog(this);
                    }
                    else
                    {
                        // Without the option, the language selector opens in the normal way
                        // through ActiveType.
                        MenuCtrl.DialogHandler.ActiveType = Enumerations.DialogType.LanguaageSelector;
                    }
                }
                else if (sender == _menuOptionSetting)
                {
                    // The option-configuration button opens its dialog with no extra checks.
                    MenuCtrl.DialogHandler.ActiveType = Enumerations.DialogType.OptionConfig;
                }
            }
        }
    }
}
