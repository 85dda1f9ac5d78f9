/*
 * Builds the menu column of the reset setup window: the controller places one ResetSetupMenu in a
 * CollapsiblePanel that fills it, and that menu has a single action button. The chosen reset type
 * sets the menu header and button caption from localized strings. A click on the action button is
 * passed through the controller to the owning ResetSetupWindow's HandleButtonActivated.
 */
using System;
using System.Linq;
using System.Text;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Core.Interfaces;
using EvreRex;

namespace ZENDARO.Gui.Common.Forms.Dialogs.ResetWindow
{
    internal class ResetSetupMenuController : BaseMenuController
    {
        CollapsiblePanel _panel;
        ResetSetupMenu _resetMenu;

        protected override void CreateMenus()
        {
            _panel = new CollapsiblePanel("ResetSetupMenu");
            // MenuCtrl lets the menu reach this controller, and through AppCtrl the window, when
            // its button is clicked.
            _resetMenu = new ResetSetupMenu() { MenuCtrl = this };

            _panel.AddCollapsibleMenu(_resetMenu);

            _panel.Visible = true;

            menuCollection.Add(_panel.KeyName, _panel);
            Controls.Add(_panel);

            _panel.Dock = System.Windows.Forms.DockStyle.Fill;
        }
        // "Pointer" to Setup Window passed in from Setup Window
        public ResetSetupWindow AppCtrl
        {
            // Must be set before the action button is clicked, since the click handler calls
            // through it.
            get;
            set;
        }

        internal void UpdateTheme(ResetSetupItemEnum theme)
        {
            // Only valid after CreateMenus has created _resetMenu.
            _resetMenu.MenuTheme = theme;
        }
    }

    internal class ResetSetupMenu : CollapsibleMenu
    {
        MenuButton _menuAction; // button at the bottom of the menu
        ResetSetupItemEnum _theme;

        protected override void InitializeMenus()
        {
            SystemMenu = true;
            KeyName = "ResetSetupMenu";

            // Main Action button
            _menuAction = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "Edit",
                ShortcutAllowed = false,
            };

            // add the controls to the menus
            AddControl(_menuAction);
        }

        public ResetSetupItemEnum MenuTheme
        {
            get 
            {
                return _theme;
            }
            set
            {
                _theme = value;
                // UpdateTheme writes to _menuAction, so InitializeMenus must have run first.
                UpdateTheme();
            }
        }

        /// <summary>
        /// Maps the theme to two resource keys, one for the menu header and one for the button
        /// caption; unmatched values look up "UNKNOWN". For example, FactoryReset uses
        /// "FactoryDefaults" for both.
        /// </summary>
        private void UpdateTheme()
        {
            string header = "UNKNOWN";
            string actionName = "UNKNOWN";
            switch (_theme)
            {
                case ResetSetupItemEnum.DeleteCustomFiles:
                    header = "CustomFiles";
                    actionName = "DeleteCustomFiles";
                    break;
                case ResetSetupItemEnum.DeleteUserFiles:
                    header = "UserFiles";
                    actionName = "DeleteUserFiles";
                    break;
                case ResetSetupItemEnum.MasterReset:
                    header = "MasterReset";
                    actionName = header;
                    break;
                case ResetSetupItemEnum.FactoryReset:
                    header = "FactoryDefaults";
                    actionName = header;
                    break;
            }
            Header = ResourceManager.Instance.GetString(header);
            _menuAction.Header = ResourceManager.Instance.GetString(actionName);
        }

        protected override void UpdateLanguages()
        {
            // Update the i18n strings
            base.UpdateLanguages();
            // Reapplies the theme strings, since they are looked up in the current language only
            // when the theme is set.
            UpdateTheme();
        }

        protected override void menuButton_StateChangedEvent(object sender, 
            TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Call base class event handler passing on the event details
            base.menuButton_StateChangedEvent(sender, e);

            // Only interested in the 'clicked' event for the Action button
            if (e.Arg2 == ButtonState.Clicked)
            {
                // MenuCtrl is cast to ResetSetupMenuController, the type that assigns it in
                // CreateMenus.
                if (sender == _menuAction)
                {
                    (this.MenuCtrl as ResetSetupMenuController).
                        AppCtrl.HandleButtonActivated();
                }
            }
        }
    }
}
