namespace ZENDARO.Gui.Common.Menus
{
    using ZENDARO.Common.Events;
    using MenuItems;
    using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
    using ButtonType = ZENDARO.Gui.Common.Menus.Enumerations.ButtonType;
    using DialogType = ZENDARO.Gui.Common.Menus.Enumerations.DialogType;

    /// <summary>
    /// Menu providing the save, recall and file management dialogs.
    /// </summary>
    public class FileMenu : CollapsibleMenu
    {
        #region Private Fields
        private MenuButton _menuSave;                   // Active: Collapsible Menu "Save"
        private MenuButton _menuRecall;                 // Active: Collapsible Menu "Recall"
        private MenuButton _menuFileMgnt;                 // Active: Collapsible Menu "Management"
        #endregion // Private Fields
        #region creation of UI elements

        /// <summary>
        /// Creates and initializes and adds a set of menu structures to the file menu.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "FileMenu";

            // ShortcutAllowed is not set here, unlike the service menu buttons, so these keep the
            // constructor default. MenuKeyName also becomes the shortcut name.
            _menuSave = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "Save"
            };
            AddControl(_menuSave);

            _menuRecall = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "Recall"
            };
            AddControl(_menuRecall);

            _menuFileMgnt = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "FileMgmnt"
            };
            AddControl(_menuFileMgnt);
        }

        /// <summary>
        /// Updates the language labels according to the current system language.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("File");

            // The resource keys match the MenuKeyName values, including the "FileMgmnt" spelling.
            _menuSave.Header = ResourceManager.Instance.GetString("Save");
            _menuRecall.Header = ResourceManager.Instance.GetString("Recall");
            _menuFileMgnt.Header = ResourceManager.Instance.GetString("FileMgmnt");
        }
        #endregion // creation of UI elements
        #region MenuKeyEvent Handler
        /// <summary>
        /// Called when a button state has changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        protected override void menuButton_StateChangedEvent(object sender,
                                                             TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Only the change into Active opens a dialog, and setting ActiveType picks which one.
            // A change back to Inactive is ignored.
            base.menuButton_StateChangedEvent(sender, e);
            // Handle user input
            if (e.Arg2 == ButtonState.Active)
            {
                if (sender == _menuSave)
                {
                    // Start Save dialog
                    MenuCtrl.DialogHandler.ActiveType = DialogType.SaveFile;
                }
                else if (sender == _menuRecall)
                {
                    // Start Recall dialog
                    MenuCtrl.DialogHandler.ActiveType = DialogType.RecallFile;
                }
                else if (sender == _menuFileMgnt)
                {
                    // Start File Management dialog
                    MenuCtrl.DialogHandler.ActiveType = DialogType.FileManagement;
                }
            }
        }
        #endregion // MenuKeyEvent Handler
    }
}
