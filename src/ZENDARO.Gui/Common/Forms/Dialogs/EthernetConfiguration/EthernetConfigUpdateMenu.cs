/*
 * Supplies an always-expanded menu with a single action button; releasing that button tells the
 * owning EthernetConfigWindow to apply its updates through HandleUpdates.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Forms.Dialogs.EthernetConfiguration
{
    public class EthernetConfigUpdateMenu : CollapsibleMenu
    {
        private MenuButton _menuUpdate;

        protected override void InitializeMenus()
        {
            base.InitializeMenus();

            _menuUpdate = new MenuButton(Enumerations.ButtonType.Action) { ImageResx = Enumerations.ActionButtonImageResx, ShortcutAllowed = false };
            AddControl(_menuUpdate);
         }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            // The caption is the resource string for "Enter" and is refreshed on every language
            // update.
            _menuUpdate.Header = ResourceManager.Instance.GetString("Enter");
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // Only the Released state triggers the update, so a press by itself does nothing; the
            // cast requires MenuCtrl to be an EthernetConfigMenuController.
            if (e.Arg2 == Enumerations.ButtonState.Released)
            {
                if (sender == _menuUpdate)
                {
                    ((EthernetConfigMenuController) MenuCtrl).AppCtrl.HandleUpdates();
                }
            }
        }
    }
}
