/*
 * Supplies the single action button for TextBoxControl's menu area. CreateMenus builds one
 * collapsible panel keyed "List_Settings", which is also the ActiveMenuKeyName, and puts in it an
 * ActionListMenu holding one button named "Save". MenuList, and so MenuTitle, stay unusable until
 * CreateMenus has run. UpdateButtonName renames the button later by rebuilding the whole list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Component.Menus;

namespace ZENDARO.Gui.Common.Components.TextBoxControl
{
    public class TextBoxControlMenuController : BaseMenuController
    {
        private readonly TextBoxControl _appCtrl;

        public ActionListMenu MenuList { get; private set; }

        public TextBoxControlMenuController(TextBoxControl ctrl)
        {
            // Matches the key under which CreateMenus adds the panel to menuCollection.
            ActiveMenuKeyName = "List_Settings";
            _appCtrl = ctrl;
        }

        public TextBoxControl AppCtrl
        {
            get { return _appCtrl; }
        }

        public string MenuTitle
        {
            get { return MenuList.Title; }
            set { MenuList.Title = value; }
        }

        public string ButtonName { get; set; }

        protected override void CreateMenus()
        {
            ButtonName = "Save";

            var actionListMenu = new CollapsiblePanel("List_Settings");

            MenuList = new ActionListMenu();
            MenuList.CreateButtonList(new Dictionary<string, bool> {
                    { ButtonName, false }});
            MenuList.MenuCtrl = this;
            actionListMenu.AddCollapsibleMenu(MenuList);

            actionListMenu.Visible = false;
            menuCollection.Add(actionListMenu.KeyName, actionListMenu);
            Controls.Add(actionListMenu);
            actionListMenu.Dock = DockStyle.Fill;
        }

        internal void UpdateButtonName(string newName)
        {
            // Returns early when the name is unchanged, so the list is not rebuilt. newName must
            // not be null, because Equals is called on it.
            if (newName.Equals(ButtonName))
                return;

            ButtonName = newName;
            MenuList.CreateButtonList(new Dictionary<string, bool> {
                    { ButtonName, false }});
        }
    }

}
