/*
 * Provides a menu with one selection button that offers three localized marker display types and
 * is exposed as an IButton through MarkerDisplayTypeIButton. Clicking any item returns the active
 * menu to the Marker menu.
 */
using System.Text;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;
using System.Windows.Forms;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.VnaGui;
using static ZENDARO.Gui.Common.Menus.Enumerations;



namespace ZENDARO.VnaGui.Components.Menus
{
    public class MarkerDisplayTypeMenu : CollapsibleMenu
    {
        //元件物件:
        NSelectionButton _menuType;

        public IButton MarkerDisplayTypeIButton
        {
            get { return _menuType; }
        }

        protected override void InitializeMenus()
        {
            this.KeyName = "MarkerDisplayTypemenu";

            // MenuNames holds the untranslated keys and NItemsName holds their translations, in
            // the same order of three.
            _menuType = new NSelectionButton()
            {
                ImageResx = NSelectionButtonImageResx,

                MenuKeyName = "MkrDisplay",
                NItemsName = GetDisplayTypes(),

                MenuNames = MenuEnum.MarkerDisplayTypeString,
            };
            AddControl(_menuType);
            _menuType.ButtonClickedEvent += MenuTypeButtonClickedEvent;
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // The button's MenuKeyName also serves as the resource key for the menu header.
            Header = ResourceManager.Instance.GetString(_menuType.MenuKeyName);

            _menuType.UpdateItems = GetDisplayTypes();
        }

        public string[] GetDisplayTypes()
        {
            return new string[]{
                                            ResourceManager.Instance.GetString(MenuEnum.MarkerDisplayTypeString[0]),
                                            ResourceManager.Instance.GetString(MenuEnum.MarkerDisplayTypeString[1]),
                                            ResourceManager.Instance.GetString(MenuEnum.MarkerDisplayTypeString[2])
                                         };
        }

        /// <summary>
        /// The clicked item is not inspected, so every click sends the panel back to the Marker
        /// menu.
        /// </summary>
        private void MenuTypeButtonClickedEvent(object sender, ButtonEventArg e)
        {
            MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Marker.ToString();
        }
    }
}
