/*
 * Builds the header-settings menu as one collapsible panel that holds an action list with Save and
 * RestoreDefaults buttons. The panel is stored in menuCollection under its key and docked to fill
 * the controller.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Component.Menus;

namespace ZENDARO.Gui.VIP.ReportGenerator
{
	public class HeaderSettingsMenuController : BaseMenuController
	{
        public ActionListMenu SettingsMenuList { get; private set; }

		public HeaderSettingsWindow AppCtrl
		{
            get;
            set;
		}

		public HeaderSettingsMenuController()
		{
            // This is the same string that CreateMenus passes to the CollapsiblePanel, so the
            // active key names that panel.
            ActiveMenuKeyName = "List_Settings";
		}
		protected override void CreateMenus()
		{
            CollapsiblePanel settingsMenu = new CollapsiblePanel("List_Settings");
			// Create the individual command menus
            SettingsMenuList = new ActionListMenu();
            SettingsMenuList.CreateButtonList(new Dictionary<string, bool>
            {
                {"Save", false},
                {"RestoreDefaults", false},
            });
			// Gives the button list a reference back to this controller.
			SettingsMenuList.MenuCtrl = this;
			
			settingsMenu.AddCollapsibleMenu(SettingsMenuList);
			
			settingsMenu.Visible = true;
			
			menuCollection.Add(settingsMenu.KeyName, settingsMenu);
			this.Controls.Add(settingsMenu);
			// Docking is set after the panel is added, so it fills this controller's area.
			settingsMenu.Dock = DockStyle.Fill;
		}
	}
}
