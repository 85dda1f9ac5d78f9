/*
 * Builds a collapsible menu holding one N-way selection button whose item labels are localized
 * from PowerMeterMenuEnum.FwdDisplayString. The same GetMenuItems call supplies the items at
 * creation and again on every language update. Any click on the selection button switches MenuCtrl
 * to the sensor menu panel.
 */
using System.Windows.Forms;

using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.PowerMeter.Menus
{
    public class FwdDisplaySelectionMenu : CollapsibleMenu
    {
        private NSelectionButton _menuSelection;

        protected override void InitializeMenus()
        {
            base.InitializeMenus();

            KeyName = "FwdDisplaySelectionMenu";

            _menuSelection = new NSelectionButton
                                 {
                                     ImageResx = NSelectionButtonImageResx,
                                     NItemsName = GetMenuItems(),
                                     MenuKeyName = "FwdDisplay",
                                     MenuNames = PowerMeterMenuEnum.FwdDisplayString
                                 };
            AddControl(_menuSelection);
            // The click handler is attached after the button is added. Whatever item is chosen,
            // each click only changes the active menu key.
            _menuSelection.ButtonClickedEvent += MenuSelectionButtonClickedEvent;
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Forward");

            // Replaces the item labels with freshly translated strings, so the shown choices
            // follow the current language.
            _menuSelection.UpdateItems = GetMenuItems();
        }

        public IButton MenuItems
        {
            get { return _menuSelection; }
        }

        /// <summary>
        /// Translates the first six entries of FwdDisplayString in order and returns a new
        /// six-element array. FwdDisplayString must hold at least six entries, or the indexing
        /// fails.
        /// </summary>
        public string[] GetMenuItems()
        {
            string[] localizationItems =
                {
                    ResourceManager.Instance.GetString(PowerMeterMenuEnum.FwdDisplayString[0]),
                    ResourceManager.Instance.GetString(PowerMeterMenuEnum.FwdDisplayString[1]),
                    ResourceManager.Instance.GetString(PowerMeterMenuEnum.FwdDisplayString[2]),
                    ResourceManager.Instance.GetString(PowerMeterMenuEnum.FwdDisplayString[3]),
                    ResourceManager.Instance.GetString(PowerMeterMenuEnum.FwdDisplayString[4]),
                    ResourceManager.Instance.GetString(PowerMeterMenuEnum.FwdDisplayString[5])
                };
            return localizationItems;
        }

        private void MenuSelectionButtonClickedEvent(object sender, ButtonEventArg e)
        {
            // The text of MENU_SENSOR from MenuPanels is used as the active menu key, so menus are
            // matched by that name.
            MenuCtrl.ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_SENSOR.ToString();
        }
    }
}
