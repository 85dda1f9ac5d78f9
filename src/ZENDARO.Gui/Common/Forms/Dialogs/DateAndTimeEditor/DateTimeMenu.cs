/*
 * Collapsible menu for the date-time dialog with one action button whose header is the localized
 * "Enter". Releasing it calls Updates on the owning DateAndTimeMenuController.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DateAndTimeEditor
{
    public class DateTimeMenu : CollapsibleMenu
    {
        private MenuButton _menuUpdate;

        protected override void InitializeMenus()
        {
            // Give this menu a name
            KeyName = "DateAndTimeMenu";

            _menuUpdate = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                ShortcutAllowed = false
            };
            AddControl(_menuUpdate);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            _menuUpdate.Header = ResourceManager.Instance.GetString("Enter");
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // Only a completed press-and-release triggers the update; other state changes go to
            // the base handler alone.
            if (e.Arg2 == ButtonState.PressedUpAndReleased)
            {
                if (sender == _menuUpdate)
                {
                    // The cast requires this menu to be owned by a DateAndTimeMenuController; any
                    // other controller type throws InvalidCastException here.
                    var menuDateTimeController = ((DateAndTimeMenuController)MenuCtrl);
                    menuDateTimeController.Updates();
                }
            }
        }
    }
}
