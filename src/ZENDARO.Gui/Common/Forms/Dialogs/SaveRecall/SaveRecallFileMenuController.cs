/*
 * Builds and switches the side menus of the save/recall file window. CreateMenus places three
 * fill-docked collapsible panels on the control: the save panel, shown at start, plus a file type
 * panel and a management panel that stacks the file management and navigation menus, both hidden.
 * Each Load method picks the panel to show by setting ActiveMenuKeyName to the string that panel
 * was constructed with. The other members read state from, or pass state to, the owning window,
 * which child menus such as FileLocationMenu reach through AppCtrl.
 */
using System.Collections.Generic;

using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;


namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public class SaveRecallFileMenuController : BaseMenuController
    {
        private SaveFileMenu _menuSave;
        private FileLocationMenu _menuLocation;
        private FileTypeMenu _menuFileType;
        private FileManagementMenu _menuFileMgnt;
        
        private CollapsiblePanel _panelSave, _panelFileType;
        private CollapsiblePanel _panelManagement;

        /// <summary>
        /// This is the owning window. Child menus cast MenuCtrl to this class and use AppCtrl to
        /// reach it, for example to scroll the explorer.
        /// </summary>
        private readonly SaveRecallFileWindow _appCtrl;


        public SaveRecallFileMenuController(SaveRecallFileWindow ctrl)
        {
            _appCtrl = ctrl;
            ActiveMenuKeyName = "SaveFileMenu"; 
        }

        protected override void CreateMenus()
        {
            _panelSave = new CollapsiblePanel("Save");
            _menuSave = new SaveFileMenu {MenuCtrl = this};
            _panelSave.AddCollapsibleMenu(_menuSave);
            _panelSave.Visible = true;
            menuCollection.Add(_panelSave.KeyName, _panelSave);
            Controls.Add(_panelSave);
            _panelSave.Dock = System.Windows.Forms.DockStyle.Fill;

            _panelFileType = new CollapsiblePanel("Type");
            _menuFileType = new FileTypeMenu {MenuCtrl = this};
            // This marks the type panel as having a previous menu, a flag the save and management
            // panels do not set.
            _panelFileType.HasPrevMenu = true;
            _panelFileType.AddCollapsibleMenu(_menuFileType);
            _panelFileType.Visible = false;
            menuCollection.Add(_panelFileType.KeyName, _panelFileType);
            Controls.Add(_panelFileType);
            _panelFileType.Dock = System.Windows.Forms.DockStyle.Fill;

            _panelManagement = new CollapsiblePanel("Management");
            _menuFileMgnt = new FileManagementMenu {MenuCtrl = this};
            _panelManagement.AddCollapsibleMenu(_menuFileMgnt);
            // Both menus share the management panel, so the navigation buttons appear alongside
            // the file management actions.
            _menuLocation = new FileLocationMenu { MenuCtrl = this };
            _panelManagement.AddCollapsibleMenu(_menuLocation);
            _panelManagement.Visible = false;
            menuCollection.Add(_panelManagement.KeyName, _panelManagement);
            Controls.Add(_panelManagement);
            _panelManagement.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public SaveRecallFileWindow AppCtrl
        {
            get { return _appCtrl; }
        }

        internal void UpdateTheme()
        {
            // IsSave is true only when the window theme is Save; every other theme sets it to
            // false.
            if (FileHandleThemeEnum.Save == _appCtrl.FileTheme)
            {
                _menuSave.IsSave = true;
            }
            else
            {
                _menuSave.IsSave = false;
            }
        }

        internal IButton FileTypeButton
        {
            get
            {
                return _menuFileType.FileTypeButton;
            }
        }

        internal FileHandleThemeEnum GetTheme()
        {
            return _appCtrl.FileTheme;
        }

        internal List<SaveRecallInfo> GetFileInfoList()
        {
            return _appCtrl.GetFileInfoList();
        }

        internal void LoadSaveMenu()
        {
            // Save, create-folder and rename all reuse the single save menu and differ only in its
            // Theme. The menu is re-parented to the save panel before that panel is activated.
            _menuSave.Theme = SaveRecallMenuTheme.Save;
            _menuSave.Parent = _panelSave;
            ActiveMenuKeyName = "Save";
        }

        internal void LoadCreateFolderMenu()
        {
            _menuSave.Theme = SaveRecallMenuTheme.CreateFolder;
            _menuSave.Parent = _panelSave;
            ActiveMenuKeyName = "Save";
        }

        internal void LoadRenameMenu()
        {
            _menuSave.Theme = SaveRecallMenuTheme.Rename;
            _menuSave.Parent = _panelSave;
            ActiveMenuKeyName = "Save";
        }

        internal void LoadFileTypeMenu()
        {
            ActiveMenuKeyName = "Type";
        }

        internal void LoadManagementMenu()
        {
            // The window's current theme is copied into the management menu before the panel is
            // shown, so the menu reflects the latest mode.
            _menuFileMgnt.MenuTheme = _appCtrl.FileTheme;

            ActiveMenuKeyName = "Management";
        }

        internal void SaveMenuInactive(bool isInactive)
        {
            _menuSave.MenuInactive = isInactive;
        }
    }
}
