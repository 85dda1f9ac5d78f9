/*
 * Collapsible menu with a single NSelectionButton that offers two localized choices, time/date
 * settings and time zone settings. Picking a choice casts the selected index to DateTimeEditorMode
 * and writes it through the owning controller's DisplayType. Because of that cast, the order of
 * GetMenuSelectionTypes must match the enum's underlying values. A language change relabels the
 * existing buttons in place rather than rebuilding them.
 */
using System.Text;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DateAndTimeEditor
{
    public class DateTimeSelectionMenu : CollapsibleMenu
    {
        private NSelectionButton _menuSelection;

        protected override void InitializeMenus()
        {
            KeyName = "DateTimeSelectionMenu";
            base.InitializeMenus();

            // Initializer order matters: ImageResx is set before NItemsName so the buttons can be
            // laid out from the image, and IValue = 0 comes after them so the first button is
            // highlighted. The resulting ValueChangedEvent fires before the handler below is
            // attached, so no mode is written at startup.
            _menuSelection = new NSelectionButton
                                 {
                                     ImageResx = Enumerations.NSelectionButtonImageResx,
                                     NItemsName = GetMenuSelectionTypes(),
                                     ShortcutAllowed = false,
                                     MenuKeyName = "DateTimeSelectionMenu",
                                     MenuNames = GetMenuSelectionTypes(),
                                     IValue = 0
                                 };

            _menuSelection.ValueChangedEvent += MenuSelectionValueChangedEvent;
            AddControl(_menuSelection);
        }

        /// <summary>
        /// The cast assumes MenuCtrl is a DateAndTimeMenuController; any other controller causes an
        /// InvalidCastException. Index 0 maps to the enum member with value 0.
        /// </summary>
        private void MenuSelectionValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            ((DateAndTimeMenuController)MenuCtrl).DisplayType = (DateTimeEditorMode)e.Arg1;
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("TimeAndDate");
            // UpdateItems only rewrites the button texts once the buttons exist.
            _menuSelection.UpdateItems = GetMenuSelectionTypes();
        }

        public string[] GetMenuSelectionTypes()
        {
            return new[]
                        {
                            ResourceManager.Instance.GetString("TimeDateSettings"),
                            ResourceManager.Instance.GetString("TimeZoneSettings")
                        };
        }

        /// <summary>
        /// Exposed as IButton so the controller can push a selection into it.
        /// </summary>
        internal IButton SelectionButton
        {
            get { return _menuSelection; }
        }
    }
}
