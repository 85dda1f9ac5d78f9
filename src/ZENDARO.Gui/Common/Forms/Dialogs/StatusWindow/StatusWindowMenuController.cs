/*
 * Owns the status window's menu panel and relays between the menu and the window. CreateMenus
 * wraps one StatusWindowMenu in a docked collapsible panel and registers it. DisplayType and
 * DisplayResultToFile hold no state of their own and pass straight through to the StatusWindow
 * given to the constructor.
 */
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Forms.Dialogs.StatusWindow
{
    /// <summary>
    /// the menu controller
    /// </summary>
    public class StatusWindowMenuController : BaseMenuController
    {
        #region attributes

        /// <summary>
        /// the menu item
        /// </summary>
        private StatusWindowMenu _menuItem;

        /// <summary>
        /// collapsible panel
        /// </summary>
        private CollapsiblePanel _menu;

        private readonly StatusWindow _appCtrl;

        #endregion

        #region constructor

        public StatusWindowMenuController(StatusWindow ctrl)
        {
            _appCtrl = ctrl;
        }

        #endregion

        #region code implementation

        /// <summary>
        /// create menus
        /// </summary>
        protected override void CreateMenus()
        {
            //warp the menu
            _menu = new CollapsiblePanel("StatusWindowMenu");

            _menuItem = new StatusWindowMenu();
            // Must be set before the menu is used, because the menu casts MenuCtrl back to this
            // type to reach DisplayType and DisplayResultToFile.
            _menuItem.MenuCtrl = this;

            _menu.AddCollapsibleMenu(_menuItem);
            _menu.Visible = true;

            //add to the memu-controler
            menuCollection.Add(_menu.KeyName, _menu);
            //add the panel to the controller
            Controls.Add(_menu);
            //set dock style
            _menu.Dock = DockStyle.Fill;
        }

        public StatusDisplayType DisplayType
        {
            get { return _appCtrl.DisplayType; }
            set { _appCtrl.DisplayType = value; }
        }

        public IButton DisplayTypeButton
        {
            // _menuItem is null until CreateMenus runs, so reading this earlier throws
            // NullReferenceException.
            get { return _menuItem.DisplayTypeMenu; }
        }

        public void DisplayResultToFile()
        {
            _appCtrl.DisplayResultToFile();
        }

        #endregion
    }
}
