/*
 * Builds the status collapsible menu from a selection button, which chooses among four localized
 * display types, and a save-to-file action button. Choosing a type casts its index to
 * StatusDisplayType and stores it on the status window through StatusWindowMenuController.
 * Pressing save asks the same controller to write the result to a file. UpdateLanguages re-reads
 * the four labels so the selection button follows a language change.
 */
using System.Diagnostics.CodeAnalysis;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Common.Forms.Dialogs.StatusWindow
{
    /// <summary>
    /// define the  status menu
    /// </summary>
    [SuppressMessage("Microsoft.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed.")]
    public class StatusWindowMenu : CollapsibleMenu
    {
        #region attributes

        private MenuButton _menuSaveToFile;
        private NSelectionButton _menuDisplayType;

        public IButton DisplayTypeMenu
        {
            get { return _menuDisplayType; }
        }

        #endregion

        #region protect override

        protected override void InitializeMenus()
        {
            KeyName = "StatusWindowMenu";

            _menuSaveToFile = new MenuButton(ButtonType.Action)
                              {
                                  ImageResx = ActionButtonImageResx,
                                  ShortcutAllowed = false
                              };

            // The item names and the menu names each take their own fresh array of the same four
            // labels, one call each.
            _menuDisplayType = new NSelectionButton
                               {
                                   ImageResx = NSelectionButtonImageResx,
                                   NItemsName = GetDisplayTypes(),
                                   MenuNames = GetDisplayTypes(),
                                   MenuKeyName = "displayType",
                                   ShortcutAllowed = false
                               };
            _menuDisplayType.ValueChangedEvent += MenuDisplayTypeValueChangedEvent;

            AddControl(_menuDisplayType);
            AddControl(_menuSaveToFile);
        }

        void MenuDisplayTypeValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // -1 is ignored. Other indexes map straight to the enum, so the array order in
            // GetDisplayTypes must match the enum values. Example: picking the third label gives
            // 2, which is stored as (StatusDisplayType)2.
            if (e.Arg1 != -1)
                ((StatusWindowMenuController)MenuCtrl).DisplayType = (StatusDisplayType)e.Arg1;
        }


        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Status");
            _menuSaveToFile.Header = ResourceManager.Instance.GetString("SaveToFile");
            // Labels are rebuilt in the same order, so existing indexes still point at the same
            // display type.
            _menuDisplayType.UpdateItems = GetDisplayTypes();
        }

        public string[] GetDisplayTypes()
        {
            // This order sets the index the selection button reports: 0 InstrumentInfo, 1
            // HardwareInfo, 2 SoftwareInfo, 3 ConnectivityInfo.
            var displayTypes =
                new string[]
                    {
                        ResourceManager.Instance.GetString("InstrumentInfo"),
                        ResourceManager.Instance.GetString("HardwareInfo"),
                        ResourceManager.Instance.GetString("SoftwareInfo"),
                        ResourceManager.Instance.GetString("ConnectivityInfo"),
                    };

            return displayTypes;
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == ButtonState.Pressed)
            {
                // Only a Pressed save button acts, and the call relies on MenuCtrl being a
                // StatusWindowMenuController.
                if (sender == _menuSaveToFile)
                {
                    ((StatusWindowMenuController)MenuCtrl).DisplayResultToFile();
                }
            }
        }

        #endregion
    }
}
