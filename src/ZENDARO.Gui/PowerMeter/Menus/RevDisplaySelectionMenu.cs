/*
 * Shows one selection button listing four localized reverse display choices, taken from the first
 * four entries of PowerMeterMenuEnum.ReverseDisplayString. The labels are refreshed on each
 * language update. Clicking the button switches the active menu panel to the sensor menu, whatever
 * item was chosen.
 */
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.PowerMeter.Menus
{
    public class RevDisplaySelectionMenu: CollapsibleMenu
    {
        private NSelectionButton _menuSelection;     
        protected override void InitializeMenus()
        {
            base.InitializeMenus();
            KeyName = "RevDisplaySelectionMenu";
            _menuSelection = new NSelectionButton { ImageResx = Enumerations.NSelectionButtonImageResx, NItemsName = GetMenuItems(), MenuKeyName = "RevDisplay", MenuNames = PowerMeterMenuEnum.ReverseDisplayString };
            AddControl(_menuSelection);
            _menuSelection.ButtonClickedEvent += MenuSelectionButtonClickedEvent;
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = Common.ResourceManager.Instance.GetString("Reverse");
            _menuSelection.UpdateItems = GetMenuItems();
        }
        public IButton MenuItems
        {
            get { return _menuSelection; }
        }

        /// <summary>
        /// Looks up indices 0 to 3 only, so ReverseDisplayString needs at least four entries, and
        /// any entry beyond the fourth is not shown.
        /// </summary>
        public string[] GetMenuItems()
        {
            return new[]
                                 {
                                     Common.ResourceManager.Instance.GetString(PowerMeterMenuEnum.ReverseDisplayString[0]),
                                     Common.ResourceManager.Instance.GetString(PowerMeterMenuEnum.ReverseDisplayString[1]),
                                     Common.ResourceManager.Instance.GetString(PowerMeterMenuEnum.ReverseDisplayString[2]),
                                     Common.ResourceManager.Instance.GetString(PowerMeterMenuEnum.ReverseDisplayString[3])
                                 };
        }
        /// <summary>
        /// Ignores which item was clicked and only sets ActiveMenuKeyName to the name of the
        /// MENU_SENSOR panel.
        /// </summary>
        private void MenuSelectionButtonClickedEvent(object sender, ButtonEventArg e)
        {
            MenuCtrl.ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_SENSOR.ToString();
        }
    }
}
