/*
 * Status menu with one selection button that picks between the measurement summary and sensor
 * settings views. Choosing an entry sets the display type on SummaryTableMenuController, which
 * writes it to the summary window.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.PowerMeter.SummaryTable
{
    internal class SummaryTableMenu : CollapsibleMenu
    {
        //submenu
        private NSelectionButton _menuDisplayType;


        internal IButton DisplayButton
        {
            get { return _menuDisplayType; }
        }

        protected override void InitializeMenus()
        {
            KeyName = "SummaryTableMenu";

            // The item names and menu names come from the same localized list, built twice.
            _menuDisplayType = new NSelectionButton
                               {
                                   ImageResx = NSelectionButtonImageResx,
                                   NItemsName = GetDisplayTypes(),
                                   MenuNames = GetDisplayTypes(),
                                   MenuKeyName = "SummaryTableDisplayType",
                                   ShortcutAllowed = false
                               };
            _menuDisplayType.ValueChangedEvent += MenuDisplayTypeValueChangedEvent;

            AddControl(_menuDisplayType);
        }

        private void MenuDisplayTypeValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // An index of -1 is ignored. Any other index is cast straight to
            // SummaryTableDisplayType, so the order in GetDisplayTypes must match that enum's
            // values.
            if (e.Arg1 != -1)
            {
                ((SummaryTableMenuController)MenuCtrl).DisplayType = (SummaryTableDisplayType)e.Arg1;
            }
        }

    

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("Status");

            // On a culture change the items are replaced with the newly translated names. The
            // order stays the same, so indices keep their meaning.
            _menuDisplayType.UpdateItems = GetDisplayTypes();
        }

        public string[] GetDisplayTypes()
        {
            return new[]
                                  {
                                      ResourceManager.Instance.GetString("MeasurmentSummary"),
                                      ResourceManager.Instance.GetString("SensorSettings")
                                  };
        }

    }
}
