/*
 * Builds the bottom menu area of the language dialog and links it back to its
 * LanguageSelectorControl. The menu uses AppCtrl to reach that control.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Forms.Dialogs.LanguageSelectorWindow
{
    /// <summary>
    /// This controller is to handle the display and the function of the menu picture on the bottom of the page.
    /// </summary>
    public class LanguageSelectorMenuController : BaseMenuController
    {
        #region ---- Attributes ----

        private LanguageSelectorMenu _menuItem;
        private CollapsiblePanel _menu;
        private readonly LanguageSelectorControl _appCtrl;

        #endregion

        public LanguageSelectorMenuController(LanguageSelectorControl ctrl)
        {
            _appCtrl = ctrl;
        }

        #region --- Properties ---

        public LanguageSelectorControl AppCtrl
        {
            get { return _appCtrl; }
        }

        #endregion

        #region --- Methods ---

        /// <summary>
        /// Setting MenuCtrl to this is what lets LanguageSelectorMenu cast back and reach AppCtrl.
        /// The panel is stored in menuCollection under its KeyName and fills the controller.
        /// </summary>
        protected override void CreateMenus()
        {
            _menu = new CollapsiblePanel("LanguageSelectorMenu");

            _menuItem = new LanguageSelectorMenu { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_menuItem);

            _menu.Visible = true;

            menuCollection.Add(_menu.KeyName, _menu);
            Controls.Add(_menu);
            _menu.Dock = System.Windows.Forms.DockStyle.Fill;
        }
        #endregion
    }
}
