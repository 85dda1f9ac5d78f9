/*
 * Builds the non-ratio menu with one selection button among three fixed graph types, exposed
 * through GraphTypeButton as IButton. The graph type labels are not localized; UpdateLanguages
 * sets only the menu title.
 */
using System.Data;
using System.Windows.Forms;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;



namespace ZENDARO.VnaGui.Components.Menus
{
    using Common = ZENDARO.Gui.Common;

    public class NonRatioMenu : CollapsibleMenu
    {
        /// <summary>
        /// The same array is given as both the item names and the menu names, so they match when
        /// assigned.
        /// </summary>
        private readonly string[] _graphType = new [] { "A1", "B1", "A1 & B1" };
        private Common.Menus.MenuItems.NSelectionButton _graphTypeMenu;

        protected override void InitializeMenus()
        {
            KeyName = "NonRatioMenu";
            // Unlike the selection button in the dual display menu, this one is created with
            // ShortcutAllowed turned off.
            _graphTypeMenu = new Common.Menus.MenuItems.NSelectionButton
            {
                ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = _graphType,
                MenuKeyName = "NonRatio",
                ShortcutAllowed = false,
                MenuNames = _graphType

            };

            AddControl(_graphTypeMenu);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            // The header is looked up with the button's MenuKeyName, so the menu and its button
            // share the NonRatio key.
            Header = ResourceManager.Instance.GetString(_graphTypeMenu.MenuKeyName);
        }


        public Common.Menus.MenuItems.IButton GraphTypeButton
        {
          get { return _graphTypeMenu; }
        }
    }
}
