/*
 * Builds one collapsible panel that holds the date/time selection menu and a non-collapsible
 * date/time menu, registers it in the inherited menu collection and docks it to fill this
 * controller. The child menus reach the owning DateTimeControl through this controller. Escape and
 * update requests are passed on to it, and DisplayType reads and writes the control's mode.
 * SelectionTypeButton works only after CreateMenus has created the selection menu.
 */
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DateAndTimeEditor
{
    using System.Windows.Forms;

    public class DateAndTimeMenuController : BaseMenuController
    {
        private DateTimeSelectionMenu _menuSelections;
        private DateTimeMenu _menuItem;
        private CollapsiblePanel _menu;
        private readonly DateTimeControl _appCtrl;
        public DateAndTimeMenuController(DateTimeControl ctrl)
        {
            _appCtrl = ctrl;
        }

        protected override void CreateMenus()
        {
            _menu = new CollapsiblePanel("DateAndTimeMenu");

            _menuSelections = new DateTimeSelectionMenu {MenuCtrl = this};
            
            _menuItem = new DateTimeMenu
            {
                MenuCtrl = this,
                NonCollapsibleMenu = true
            };
            _menu.AddCollapsibleMenu(_menuSelections);
            _menu.AddCollapsibleMenu(_menuItem);
            _menu.Visible = true;
            // The panel is stored under its own KeyName, which was set when the panel was
            // constructed.
            menuCollection.Add(_menu.KeyName, _menu);
            Controls.Add(_menu);
            _menu.Dock = DockStyle.Fill;
        }

        internal void SendEscapeKeyPressed()
        {
            _appCtrl.OnEscapeKeyPressed();
        }
        internal void Updates()
        {
            _appCtrl.HandleUpdates();
        }

        public int SelectionTypeButton
        {
            set
            {
                // _menuSelections is assigned only in CreateMenus, so setting this earlier throws
                // a NullReferenceException.
                var button = _menuSelections.SelectionButton;
                // A missing button is skipped, and writing the same value again is avoided.
                if (button != null && button.IValue != value)
                    button.IValue = value;
            }
        }

        public DateTimeEditorMode DisplayType
        {
            get
            {
                return _appCtrl.ModeType;
            }
            set
            {
                _appCtrl.ModeType = value;
            }
        }
    }
}
