/*
 * Supplies the single collapsible menu under the language dialog. It has one Enter action button,
 * which commits the list selection through the owning LanguageSelectorControl.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Forms.Dialogs.LanguageSelectorWindow
{
    public class LanguageSelectorMenu : CollapsibleMenu
    {
        #region --- Attributes ---


        private MenuButton _menuUpdate;

        #endregion


        #region ---- Methods ----

        protected override void InitializeMenus()
        {
            KeyName = "LanguageSelectorMenu";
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
            Header = ResourceManager.Instance.GetString("Language");
            _menuUpdate.Header = ResourceManager.Instance.GetString("Enter");
        }

        /// <summary>
        /// The commit runs when the button reports the Inactive state. The cast requires MenuCtrl
        /// to be the LanguageSelectorMenuController that created this menu.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (e.Arg2 == ButtonState.Inactive)
            {
                if (sender == _menuUpdate)
                {
                    ((LanguageSelectorMenuController)MenuCtrl).AppCtrl.HandleUpdates();
                }
            }
        }
        
        #endregion
    }
}
