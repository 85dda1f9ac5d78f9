/*
 * Builds the dialog's menu: one collapsible panel keyed "List_Settings" that holds an action list
 * with a single "Enter" button, docked to fill this control. The window subscribes to
 * SettingsMenuList for that button's clicks, so SettingsMenuList is set only once CreateMenus has
 * run.
 */
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Component.Menus;

namespace ZENDARO.Gui.EasyTestToolManager.TestSetWindow
{
    /// <summary>
    /// SettingsMenuController with the setting menus
    /// </summary>
    public class TestSetMenuController : BaseMenuController
    {
        #region Constructor

        public TestSetMenuController()
        {
            // Same key as the panel that CreateMenus stores in menuCollection.
            ActiveMenuKeyName = "List_Settings";
        }
        #endregion Constructor

        #region Methods

        #region implemented abstract methods
        /// <summary>
        /// Implementing the Create Menus
        /// </summary>
        protected override void CreateMenus()
        {
            var menu = new CollapsiblePanel("List_Settings");

            SettingsMenuList = new ActionListMenu();
            SettingsMenuList.CreateButtonList(new System.Collections.Generic.Dictionary<string, bool> { 
																		{"Enter", false} });

            SettingsMenuList.MenuCtrl = this;
            menu.AddCollapsibleMenu(SettingsMenuList);

            menu.Visible = true;
            menuCollection.Add(menu.KeyName, menu);
            this.Controls.Add(menu);
            menu.Dock = System.Windows.Forms.DockStyle.Fill;
        }
        #endregion implemented abstract methods

        #endregion Methods

        #region Properties
        public ActionListMenu SettingsMenuList { get; private set; }
        public TestSetWindow AppCtrl { get; set; }
        #endregion Properties
    }
}
