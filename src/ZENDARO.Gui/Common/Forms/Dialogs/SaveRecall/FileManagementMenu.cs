/*
 * Provides the collapsible file-management menu of the save/recall dialog: one theme-dependent
 * action button plus Create Folder, Copy, Paste and Delete buttons. InitializeMenus builds and
 * registers the buttons, UpdateLanguages loads their localized captions, and UpdateTheme relabels
 * the action button and the menu header from the current theme. A click is forwarded to the
 * application controller reached through SaveRecallFileMenuController, and for the action button
 * the theme also decides which controller method runs. The theme is the only state shared between
 * labeling and click handling, so changing MenuTheme changes both the caption and the behavior of
 * the action button.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    /// <summary>
    /// File Management menu. Used for saving, rename, create folder, copy/paste, delete
    /// </summary>
    public class FileManagementMenu : CollapsibleMenu
    {
        #region Member
        /// <summary>
        /// Create button
        /// </summary>
        private MenuButton _menuAction;
        /// <summary>
        /// Create Folder
        /// </summary>
        private MenuButton _menuCreateFolder;
        /// <summary>
        /// Copy
        /// </summary>
        private MenuButton _menuCopy;
        /// <summary>
        /// Paste
        /// </summary>
        private MenuButton _menuPaste;
        /// <summary>
        /// Delete
        /// </summary>
        private MenuButton _menuDelete;
        /// <summary>
        /// Theme
        /// </summary>
        private FileHandleThemeEnum _theme;
        #endregion

        #region Override Method
        /// <summary>
        /// Creates all five as non-shortcut action buttons sharing the action image; the action
        /// button gets no MenuKeyName because its caption comes from UpdateTheme per theme instead
        /// of a fixed key.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "FileManagementMenu";
            SystemMenu = true;
            // Create button
            _menuAction = new MenuButton(ButtonType.Action)
                {
                    ImageResx = ActionButtonImageResx, 
                    ShortcutAllowed = false
                };
            // Create Folder
            _menuCreateFolder = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                ShortcutAllowed = false,
                MenuKeyName = "CreateFolder"
            };
            // Create Copy
            _menuCopy = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                ShortcutAllowed = false,
                MenuKeyName = "Copy"
            };
            _menuPaste = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                ShortcutAllowed = false,
                MenuKeyName = "Paste"
            };
            // Create Delete
            _menuDelete = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                ShortcutAllowed = false,
                MenuKeyName = "Delete"
            };
            AddControl(_menuAction);
            AddControl(_menuCreateFolder);
            AddControl(_menuCopy);
            AddControl(_menuPaste);
            AddControl(_menuDelete);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            _menuCreateFolder.Header = ResourceManager.Instance.GetString("CreateFolder");
            _menuCopy.Header = ResourceManager.Instance.GetString("Copy");
            _menuPaste.Header = ResourceManager.Instance.GetString("Paste");
            _menuDelete.Header = ResourceManager.Instance.GetString("Delete");
            // Runs last so the action caption and menu header follow the current theme after a
            // language change; UpdateTheme reads _menuAction, so this relies on InitializeMenus
            // having run.
            UpdateTheme();
        }
        /// <summary>
        /// Menu Button State changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // The base handler runs first; only the Clicked state of a non-null sender leads to a
            // controller call.
            base.menuButton_StateChangedEvent(sender, e);
            if (e.Arg2 == ButtonState.Clicked && sender != null)
            {
                // The cast assumes MenuCtrl is a SaveRecallFileMenuController; any other
                // controller type throws InvalidCastException here.
                var appCtrl = ((SaveRecallFileMenuController) MenuCtrl).AppCtrl;
                if (sender == _menuAction)
                {
                    // Matches the captions from UpdateTheme: Save shows SetLocation and calls
                    // HandleSetLocation, FileManagement shows Rename and calls HandleRenameFile,
                    // and Recall, EasyTestTool or any other theme reach HandleSaveRecallRequest.
                    switch (_theme)
                    {
                        case FileHandleThemeEnum.Save:
                            appCtrl.HandleSetLocation();
                            break;
                        case FileHandleThemeEnum.FileManagement:
                            appCtrl.HandleRenameFile();
                            break;
                        default:
                            appCtrl.HandleSaveRecallRequest();
                            break;
                    }
                }
                else if (sender == _menuCopy)
                {
                    appCtrl.HandleCopy();
                }
                else if (sender == _menuPaste)
                {
                    appCtrl.HandlePaste();
                }
                else if (sender == _menuDelete)
                {
                    appCtrl.HandleDelete();
                }
                else if (sender == _menuCreateFolder)
                {
                    appCtrl.HandleCreateFolder();
                }
            }
        }
        #endregion

        #region Member Methods
        /// <summary>
        /// Update Theme on the Menu
        /// </summary>
        private void UpdateTheme()
        {
            // These defaults cover the Save theme and any theme not listed below.
            var title = "SetLocation";
            var header = "FileSave";
            switch (_theme)
            {
                // EasyTestTool shares the Recall labels, just as both reach
                // HandleSaveRecallRequest on click.
                case FileHandleThemeEnum.EasyTestTool:
                case FileHandleThemeEnum.Recall:
                    header = "FileRecall";
                    title = "Recall";
                    break;
                case FileHandleThemeEnum.FileManagement:
                    header = "FileMgmnt";
                    title = "Rename";
                    break;

            }
            // Both values are resource keys, so the visible text follows the current language;
            // theme FileManagement, for example, yields the strings for Rename and FileMgmnt.
            _menuAction.Header = ResourceManager.Instance.GetString(title);
            Header = ResourceManager.Instance.GetString(header);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get/Set Menu theme
        /// </summary>
        public FileHandleThemeEnum MenuTheme
        {
            get { return _theme; }
            // Relabels immediately through UpdateTheme, which touches _menuAction, so set this
            // only after the menu has been initialized.
            set { _theme = value;UpdateTheme();}
        }
        #endregion
    }
}
