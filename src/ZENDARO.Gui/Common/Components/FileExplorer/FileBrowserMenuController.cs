/*
 * Builds the file browser's side menu: one collapsible panel holding an action list with a single
 * button, whose key can later be renamed.
 */
using System.Collections.Generic;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Component.Menus;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public class FileBrowserMenuController : BaseMenuController
    {
        #region Properties

        public ActionListMenu MenuList { get; private set; }
        public string MenuTitle
        {
            get
            {
                return MenuList.Title;
            }
            set
            {
                MenuList.Title = value;
            }
        }
        public string ButtonName { get; set; }

       
        #endregion

        #region Overriden

        protected override void CreateMenus()
        {
            // The starting key is Save; FileBrowser renames it on activation through
            // UpdateButtonName.
            ButtonName = "Save";
            var counterMenu = new CollapsiblePanel("List_Settings");
            MenuList = new ActionListMenu();
            // One button, with shortcuts not allowed.
            MenuList.CreateButtonList(new Dictionary<string, bool>() { { ButtonName, false } });
            MenuList.MenuCtrl = this;
            counterMenu.AddCollapsibleMenu(MenuList);
            counterMenu.Visible = true;
            menuCollection.Add(counterMenu.KeyName, counterMenu);
            this.Controls.Add(counterMenu);
            counterMenu.Dock = System.Windows.Forms.DockStyle.Fill;

        }

        internal void UpdateButtonName(string newName)
        {
            // newName must not be null. An unchanged name skips rebuilding the button list;
            // otherwise the existing button is reused under the new key.
            if (newName.Equals(ButtonName))
                return;
            ButtonName = newName;
            MenuList.CreateButtonList(new Dictionary<string, bool>() { { ButtonName, false } });
        }
        #endregion
    }
}
