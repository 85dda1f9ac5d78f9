/*
 * Provides a menu holding one selection button with four localized InstaCal control items.
 * Changing the selection copies the matching untranslated key from MenuEnum.InstaCalControlsString
 * into an IButton supplied from outside. Clicking an item tells the IInstaCalVerification view to
 * switch to open, short or load, then returns to the Calibration menu. Both the button and the
 * view are assigned through write-only properties.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.VnaGui;


namespace ZENDARO.VnaGui.Components.Menus
{
    public class InstaCalControlsMenu : CollapsibleMenu
    {
        NSelectionButton _menuSelection;
        IButton _menuInstaCal;
        IInstaCalVerification _instaCalVerificationView;


        protected override void InitializeMenus()
        {
            base.KeyName = "InstaCalControlsMenu";
            // The item order must match InstaCalControlsString, because the value handler indexes
            // that array with the selected item.
            _menuSelection = new NSelectionButton()
            {
                ImageResx = NSelectionButtonImageResx,
                NItemsName = GetMenuItems(),
                IValue = 0,
                MenuKeyName = "InstaCalControls"
            };
            _menuSelection.ShortcutAllowed = false;
            _menuSelection.MenuNames = MenuEnum.InstaCalControlsString;
            AddControl(_menuSelection);
            _menuSelection.ValueChangedEvent += MenuSelectionValueChangedEvent;
            _menuSelection.ButtonClickedEvent += MenuSelectionButtonClickedEvent;
        }

        private void MenuSelectionButtonClickedEvent(object sender, ButtonEventArg e)
        {
            // Index 1 switches to open, 2 to short and 3 to load. Index 0 or any other value
            // switches nothing, but the menu still returns to Calibration.
            switch (e.IValue)
            {
                case 3:
                    _instaCalVerificationView.SwitchToLoad();
                    break;
                case 1:
                    _instaCalVerificationView.SwitchToOpen();
                    break;
                case 2:
                    _instaCalVerificationView.SwitchToShort();
                    break;
                default:
                    break;
            }
            MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Calibration.ToString();
        }

        private void MenuSelectionValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // This writes the untranslated key, not the localized text; for example, index 2 gives
            // InstaCalControlsString[2].
            _menuInstaCal.StringValue = MenuEnum.InstaCalControlsString[e.Arg1];
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("InstaCalControls");
            // Rebuilds the four items in the current language. It uses the _menuSelection instance
            // that InitializeMenus created.
            _menuSelection.UpdateItems = GetMenuItems();
        }

        public String[] GetMenuItems()
        {
            return new String[] {
                                            ResourceManager.Instance.GetString(MenuEnum.InstaCalControlsString[0]),
                                            ResourceManager.Instance.GetString(MenuEnum.InstaCalControlsString[1]),
                                            ResourceManager.Instance.GetString(MenuEnum.InstaCalControlsString[2]),
                                            ResourceManager.Instance.GetString(MenuEnum.InstaCalControlsString[3])
                                        };
        }

        public IButton InstaCalControlButton
        {
            set
            {
                _menuInstaCal = value;
                // A newly assigned button starts by showing the first key, which matches the
                // selection's initial value of 0.
                _menuInstaCal.StringValue = MenuEnum.InstaCalControlsString[0];
            }
        }

        public IInstaCalVerification InstaCalVerificationView
        {
            set { _instaCalVerificationView = value; }
        }
    }
}
