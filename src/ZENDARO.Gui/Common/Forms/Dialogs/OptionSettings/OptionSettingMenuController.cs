/*
 * Builds a collapsible "Options" panel around an action list menu with three buttons, registers
 * the panel in the inherited menu collection under its key name, and docks it to fill this
 * control. CreateMenus must run before OnActivation, because OnActivation uses OptionSettingMenu
 * to show the test button only when the menu mode is not Normal.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;

namespace ZENDARO.Gui.Common.Forms.Dialogs.OptionSettings
{
    public class OptionSettingMenuController : BaseMenuController
    {
        private Dictionary<string, bool> _optionMenuDictionary;
        public ActionListMenu OptionSettingMenu { get; private set; }

        protected override void CreateMenus()
        {
            var collapsibleMenu = new CollapsiblePanel("OptionSettingMenu");

            OptionSettingMenu = new ActionListMenu { Title = "Options"};
            // An existing dictionary is reused if CreateMenus runs again; otherwise each of the
            // three button keys starts with the value false.
            _optionMenuDictionary = _optionMenuDictionary ?? new Dictionary<string, bool> { { "EnableOptionUsingKey", false }, { "EnableOptionFromFile", false }, { "TestMultiOptionKey", false }};
            
            OptionSettingMenu.CreateButtonList(_optionMenuDictionary);
            OptionSettingMenu.MenuCtrl = this;
            collapsibleMenu.AddCollapsibleMenu(OptionSettingMenu);
            collapsibleMenu.Visible = true;
            menuCollection.Add(collapsibleMenu.KeyName, collapsibleMenu);
            
            Controls.Add(collapsibleMenu);
            collapsibleMenu.Dock = DockStyle.Fill;
        }


        public OptionSettingWindow AppCtrl { get; set; }


        internal void OnActivation()
        {
            OptionSettingMenu.SetButtonVisible("TestMultiOptionKey", (Main_Gui.MenuMode != MenuMode.Normal));
        }
    }
}
