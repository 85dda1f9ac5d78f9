/*
 * Hosts the GPS menu in a hidden, fill-docked CollapsiblePanel and exposes the GPSWindow to it
 * through AppCtrl. The GPSView setter only forwards to the menu, so it works only after
 * CreateMenus has built _gpsMenu.
 */
#region Using Directives

using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;

#endregion

namespace ZENDARO.Gui.Common.Forms.Dialogs.GPS
{
    public class GPSMenuController : BaseMenuController
    {
        #region Private Vars
        private CollapsiblePanel _menu;

        private GPSMenu _gpsMenu;

        #endregion

        public GPSMenuController(GPSWindow ctrl)
        {
            AppCtrl = ctrl;

            // Must initialize Active Menu
            ActiveMenuKeyName = "GPSMenu";
        }

        public GPSWindow AppCtrl { get; private set; }

        public IGPSView GPSView
        {
            // Throws a null reference if assigned before CreateMenus runs.
            set { _gpsMenu.GPSView = value; }
        }

        #region Create Menus
        protected override void CreateMenus()
        {
            _menu = new CollapsiblePanel("GPSMenu");
            // Setting MenuCtrl to this lets the menu's sync button reach AppCtrl.
            _gpsMenu = new GPSMenu {MenuCtrl = this};
            _menu.AddCollapsibleMenu(_gpsMenu);
            _menu.Visible = false;
            // Registered under "GPSMenu", which matches the ActiveMenuKeyName set in the
            // constructor.
            menuCollection.Add(_menu.KeyName, _menu);
            Controls.Add(_menu);
            _menu.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        #endregion
    }
}
