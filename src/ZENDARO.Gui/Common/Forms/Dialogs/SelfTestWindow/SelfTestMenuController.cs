using System.Windows.Forms;
using ZENDARO.Gui.Common.Menus;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SelfTestWindow
{
    /// <summary>
    /// define a menu controller for
    /// the self-test control
    /// </summary>
    public class SelfTestMenuController : BaseMenuController
    {
        #region private

        /// <summary>
        /// self-test menu item
        /// </summary>
        private SelftTestMenu _menuItem;

        /// <summary>
        /// collapsible panel
        /// </summary>
        private CollapsiblePanel _menu;

        #endregion

        /// <summary>
        /// The self-test control that every menu action is forwarded to.
        /// </summary>
        public SelfTestMenuController(SelfTestControl ctrl)
        {
            AppCtrl = ctrl;
        }

        #region code implementation

        /// <summary>
        /// create menu
        /// </summary>
        protected override void CreateMenus()
        {
            //warp the menu
            _menu = new CollapsiblePanel("SelfTestMenu");

            _menuItem = new SelftTestMenu();
            // Lets the menu cast MenuCtrl back to this controller to reach AppCtrl.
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

        internal SelfTestControl AppCtrl { get; private set; }

        /// <summary>
        /// Lets menu code close the dialog through the self-test control's Escape path.
        /// </summary>
        internal void SendEscapeKeyPressed()
        {
            AppCtrl.OnEscapeKeyPressed();
        }

        #endregion
    }
}
