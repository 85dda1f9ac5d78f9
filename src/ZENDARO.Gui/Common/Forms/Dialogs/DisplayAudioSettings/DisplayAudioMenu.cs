/*
 * Builds the collapsible menu that switches the display and audio dialog between its four setting
 * pages. One selection button lists the pages in the order of _displaySelections and shows their
 * translated names. On each change it tells the owning DisplayAudioWindow which SettingTypeEnum
 * page to show.
 */
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    /// <summary>
    /// The UI menu for the diplay audio setting dialog
    /// </summary>
    public class DisplayAudioMenu : Menus.CollapsibleMenu
    {
        private NSelectionButton _menuSelection;
        /// <summary>
        /// The order of this list defines the button's indices: 0 Brightness, 1 ColorSchemes, 2
        /// ScreenshotSettings, 3 Volume.
        /// </summary>
        private List<SettingTypeEnum> _displaySelections;

        /// <summary>
        /// Initialize and bind to the UI events
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "DisplayAudioMenu";
            base.InitializeMenus();

            _displaySelections = new List<SettingTypeEnum>
										{
											SettingTypeEnum.Brightness,
											SettingTypeEnum.ColorSchemes,
											SettingTypeEnum.ScreenshotSettings,
											SettingTypeEnum.Volume,
										};
									
            // MenuNames receives the untranslated resource keys, while NItemsName gets the
            // translated texts from GetMenuSelectionTypes.
            var selections = _displaySelections.Select(displaySel => DisplaySettingOptions[displaySel]).ToArray();

            // IValue 0 starts the button on the first entry, Brightness.
            _menuSelection = new NSelectionButton { ImageResx = NSelectionButtonImageResx, NItemsName = GetMenuSelectionTypes(), ShortcutAllowed = false, MenuKeyName = "DisplayAudio", MenuNames = selections, IValue = 0 };

            _menuSelection.ValueChangedEvent += MenuSelectionValueChangedEvent;
            AddControl(_menuSelection);
        }

        /// <summary>
        /// e.Arg1 is the selected index into _displaySelections; an index outside 0 to 3 makes the
        /// list indexer throw. This assumes MenuCtrl is a DisplayAudioMenuController. Its AppCtrl
        /// window swaps the visible page when SettingType is set.
        /// </summary>
        private void MenuSelectionValueChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<int> e)
        {
           ((DisplayAudioMenuController) MenuCtrl).AppCtrl.SettingType = _displaySelections[e.Arg1];
        }

        /// <summary>
        /// Update languages
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("DisplayAudio");

            // Re-translates the item texts after a culture change. The positions do not move, so
            // the current index still maps to the same setting.
            _menuSelection.UpdateItems = GetMenuSelectionTypes();
        }

        public string[] GetMenuSelectionTypes()
        {
            return _displaySelections.Select(displaySel => ResourceManager.Instance.GetString(DisplaySettingOptions[displaySel])).ToArray();
        }

        /// <summary>
        /// Maps each setting to its resource key; the screenshot key is "ScrnShotSettings", not the
        /// enum name. Being static, the map is filled before any instance builds its menus.
        /// </summary>
        static readonly Dictionary<SettingTypeEnum, string> DisplaySettingOptions = new Dictionary<SettingTypeEnum, string>(4)
                                                                                         {
                                                                                             {SettingTypeEnum.Brightness, "Brightness"},
                                                                                             {SettingTypeEnum.ColorSchemes, "ColorSchemes"},
                                                                                             {SettingTypeEnum.ScreenshotSettings, "ScrnShotSettings"},
                                                                                             {SettingTypeEnum.Volume, "Volume"}
                                                                                         };

    }
}
