namespace ZENDARO.Gui.Common.Forms.Dialogs.SystemService
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Menus;
    using Menus.MenuItems;
    using Component.Menus;
    using Common.Forms.Dialogs.SystemDebug;

    /// <summary>
    /// Handles the System Service menu options.
    /// </summary>
    public class SystemServiceMenuController : BaseMenuController
    {
        private SystemServiceMenu _menuItem;                // System service menu
        private CollapsiblePanel _menu;                             // Panel holding the service menus

        private ErrorLogCounterMenu _itemErrorLog;          // Error log and counter menu


        private SystemServiceWindow _appCtrl;                       // Parent of this menu

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemServiceMenuController"/> class.
        /// </summary>
        public SystemServiceMenuController(SystemServiceWindow ctrl)
        {
            _appCtrl = ctrl;
            ActiveMenuKeyName = "SERVICE_MENU";
        }

        /// <summary>
        /// Gets the FPGA programming menu.
        /// </summary>
        public ActionListMenu FPGAProgMenu { get; private set; }

        protected override void CreateMenus()
        {
            // The panel key is the same string as ActiveMenuKeyName from the constructor, and the
            // panel is registered in menuCollection under its KeyName below.
            _menu = new CollapsiblePanel("SERVICE_MENU");
            _menuItem = new SystemServiceMenu { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_menuItem);
            // SystemServiceWindow subscribes to this menu's ActionButtonClickedEvent on
            // activation, so the menu must exist by then.
            FPGAProgMenu = new ActionListMenu
            {
                Title = "FPGAProgram"
            };
            // These keys are the exact strings SystemServiceWindow switches on; renaming one here
            // leaves that action with no handler.
            FPGAProgMenu.CreateButtonList(new Dictionary<string, bool>
            {
                {"ProgramUserFPGA", false},
                {"ReconfigureFactoryFPGA", false}
            });
            FPGAProgMenu.MenuCtrl = this;
            _menu.AddCollapsibleMenu(FPGAProgMenu);

            _itemErrorLog = new ErrorLogCounterMenu { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_itemErrorLog);

            // The panel starts hidden.
            _menu.Visible = false;

            menuCollection.Add(_menu.KeyName, _menu);
            Controls.Add(_menu);
            _menu.Dock = DockStyle.Fill;

        }
    }
}
