/*
 * Collapsible menu with a single action button whose label depends on the sensor setting type.
 * Pressing the button asks the setup owned by SensorSettingsMenuController to handle updates.
 */
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.PowerMeter.Menus;
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.PowerMeter.SensorSettings
{
    internal class SensorSettingsMenu : CollapsibleMenu
    {
        private MenuButton _menuEdit;
        private SensorSettingMenuType _menuType;

        /// <summary>
        /// Relies on InitializeMenus having created the button; passing true makes it inactive.
        /// </summary>
        internal void DisableButton(bool disable)
        {
            _menuEdit.IsInactive = disable;
        }

        public SensorSettingMenuType MenuType
        {
            get { return _menuType; }
            // Setting the type relabels the button at once through UpdateLanguages.
            set
            {
                _menuType = value;
                UpdateLanguages();
                
            }
        }

        protected override void InitializeMenus()
        {
            KeyName = "SensorSettingSetupMenu";

            _menuEdit = new MenuButton(ButtonType.Action)
                            {
                                ImageResx = ActionButtonImageResx,
                                MenuKeyName = "Edit",
                                ShortcutAllowed = false
                            };

            AddControl(_menuEdit);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            string header = "Settings";
            string button = "Edit";
            // Modulation and VideoBW show "Select", and every other type keeps "Edit". The labels
            // and the "Settings" header are resource keys resolved in the current culture.
            switch(_menuType)
            {
                case SensorSettingMenuType.Modulation:
                    button = "Select";
                    break;
                case SensorSettingMenuType.VideoBW:
                    button = "Select";
                    break;
            }
            
            Header = ResourceManager.Instance.GetString(header);
            _menuEdit.Header = ResourceManager.Instance.GetString(button);
        }

        /// <summary>
        /// Base handling runs first. Only a press of the edit button reaches the setup, and
        /// MenuCtrl must be a SensorSettingsMenuController or the cast throws.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (e.Arg2 == ButtonState.Pressed && sender == _menuEdit)
            {

                ((SensorSettingsMenuController)MenuCtrl).AppCtrl.HandleUpdates();
 
            }
        }
    }
}
