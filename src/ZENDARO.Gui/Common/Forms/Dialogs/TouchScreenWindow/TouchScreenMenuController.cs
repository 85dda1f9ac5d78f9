/*
 * The menu controller for the touch screen dialog. CreateMenus builds one visible, fill-docked
 * panel holding a TouchScreenMenu, and the other members forward to that menu. Assigning
 * TouchScreenView passes the HID controller on and immediately runs the menu's activation, which
 * syncs the toggles; OnDeactivation undoes this. Every forwarder needs CreateMenus to have run
 * first, because _touchMenu is created there.
 */
using ZENDARO.Gui.Common.Menus;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.Common.Forms.Dialogs.TouchScreenWindow
{
    public class TouchScreenMenuController : BaseMenuController
    {
        private CollapsiblePanel _menu;
        private TouchScreenMenu _touchMenu;

        protected override void CreateMenus()
        {
            base.CreateMenus();

            _menu = new CollapsiblePanel("TouchScreenMenu");
            _touchMenu = new TouchScreenMenu { MenuCtrl = this };
            _menu.AddCollapsibleMenu(_touchMenu);
            _menu.Visible = true;
            menuCollection.Add(_menu.KeyName, _menu);
            Controls.Add(_menu);
            _menu.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        internal void ToggleCursor()
        {
            _touchMenu.ToggleCursor();
        }

        internal void ToggleLockMode()
        {
            _touchMenu.ToggleLockMode();
        }

        internal void Calibrate()
        {
            _touchMenu.ActivateCalibration();
        }

        public IHidController TouchScreenView
        {
            set
            {
                _touchMenu.TouchScreenView = value;
                _touchMenu.HandleMenuActivation();
            }
        }

        internal void OnDeactivation()
        {
            _touchMenu.HandleMenuDeActivation();
        }
    }
}
