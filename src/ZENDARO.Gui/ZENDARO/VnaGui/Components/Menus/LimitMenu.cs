/*
 * Builds the limit menu with two submenu buttons, one for a single limit and one for a
 * multi-segment limit. InitializeMenus creates and adds them, and UpdateLanguages sets the menu
 * title and both button headers from the resource manager. No state change of either button is
 * handled in this class.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;



namespace ZENDARO.VnaGui.Components.Menus
{
    using Common = ZENDARO.Gui.Common;

    public class LimitMenu : CollapsibleMenu
    {
        private Common.Menus.MenuItems.MenuButton _menuSingleLimit;
        private Common.Menus.MenuItems.MenuButton _menuMultiSegmentLimit;

        protected override void InitializeMenus()
        {
            KeyName = "LimitMenu";

            // Both buttons are of type NSubmenu. UpdateLanguages reads their headers from fixed
            // keys rather than from MenuKeyName, though those keys equal the MenuKeyName values
            // set here.
            _menuSingleLimit = new Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.NSubmenu)
            {
                ImageResx = Enumerations.NSubmenuButtonImageResx,
                MenuKeyName = "SingleLimit"
            };
            AddControl(_menuSingleLimit);

            _menuMultiSegmentLimit = new Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.NSubmenu)
            {
                ImageResx = Enumerations.NSubmenuButtonImageResx,
                MenuKeyName = "MultiSegmentLimit"
            };
            AddControl(_menuMultiSegmentLimit);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Limit");

            _menuSingleLimit.Header = ResourceManager.Instance.GetString("SingleLimit");
            _menuMultiSegmentLimit.Header = ResourceManager.Instance.GetString("MultiSegmentLimit");
        }

        protected override void Dispose(bool disposing)
        {
            // components is created only by InitializeComponent, so the null check covers
            // instances where that never ran. The base disposal always follows.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
