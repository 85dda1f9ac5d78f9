/*
 * Builds the single side menu for the list selection window: a hidden, fill-docked collapsible
 * panel holding one action list with one Enter button, registered under "List_Settings". ListTitle
 * reads and writes that list's title, so it only works after CreateMenus has created
 * ListSettingMenu.
 */
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.Common.Menus;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SelectionListWindow
{
    public class ListSelectorMenuController : BaseMenuController
    {
        private readonly ListSelectorWindow _appCtrl;

        public ActionListMenu ListSettingMenu { get; private set; }

        public ListSelectorMenuController(ListSelectorWindow ctrl)
        {
            // Same key the panel is created and registered with in CreateMenus.
            ActiveMenuKeyName = "List_Settings";
            _appCtrl = ctrl;
        }

        public ListSelectorWindow AppCtrl { get { return _appCtrl; } }

        public string ListTitle
        {
            get { return ListSettingMenu.Title; }
            set { ListSettingMenu.Title = value; }
        }

        protected override void CreateMenus()
        {
            var listCollapsibleMenu = new CollapsiblePanel("List_Settings");

            ListSettingMenu = new ActionListMenu();
            ListSettingMenu.CreateButtonList(new System.Collections.Generic.Dictionary<string, bool>
                                                 {{"Enter", false}});
            ListSettingMenu.MenuCtrl = this;
            listCollapsibleMenu.AddCollapsibleMenu(ListSettingMenu);
            listCollapsibleMenu.Visible = false;
            menuCollection.Add(listCollapsibleMenu.KeyName, listCollapsibleMenu);
            Controls.Add(listCollapsibleMenu);
            listCollapsibleMenu.Dock = System.Windows.Forms.DockStyle.Fill;
        }
    }
}
