using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.SysServices;
using ZENDARO.Gui.MenuShortcutFactory;
using ZENDARO.Common.Utilities;
using ZENDARO.Gui.Common.Components.FileExplorer;
using ZENDARO.Gui.Common.Components.KeyboardControl;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.SysServices;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using StringExtension = ZENDARO.Gui.Common.Utilities.StringExtension;
using MessageBox = EvreRex.MessageBox.MessageBox;
using SortOrder = ZENDARO.VnaGui.View.GuiEnum.SortOrder;
using ColorMode = ZENDARO.VnaGui.View.GuiEnum.ColorMode;
using ZENDARO.SysServices.SaveRecall;
using EvreRex.MessageBox;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public class SaveRecallFileWindow : DialogBaseControl, ISaveRecallFileWindow, Interfaces.IDataView
    {
        #region Constructor

        /// <summary>
        /// Only builds the hosted control, the menu controller and the per-theme records; wiring to
        /// the file view, keyboard, dialog manager and application manager happens later in
        /// OnActivation.
        /// </summary>
        public SaveRecallFileWindow()
        {
            InitializeComponent();
            SuspendLayout();
            _theme = FileHandleThemeEnum.Save;

            _appCtrl = new SaveRecallControl
                {
                    Dock = DockStyle.Fill
                };
        
            AddControl(_appCtrl);
            _menuCtrl = new SaveRecallFileMenuController(this)
                {
                    Dock = DockStyle.Fill
                };
            AddMenu(_menuCtrl);
            // Records the size that InitializeComponent derived from the primary screen;
            // AppCtrlActiveButtonTypeEvent returns to this size for name entry and grows from it
            // for the location and file-type views.
            _mySize = Size;
            // One record per theme, so switching between Save, Recall, FileManagement and
            // EasyTestTool keeps each theme's own file type index, folder and recent names. Every
            // lookup uses _theme as the key, so a theme value missing from this dictionary would
            // throw KeyNotFoundException.
            _saveRecallItems = new Dictionary<FileHandleThemeEnum, SaveRecallItem>
                {
                    {FileHandleThemeEnum.Save, new SaveRecallItem()},
                    {FileHandleThemeEnum.Recall, new SaveRecallItem()},
                    {FileHandleThemeEnum.FileManagement, new SaveRecallItem()},
                    {FileHandleThemeEnum.EasyTestTool, new SaveRecallItem()}
                };
            // The warning threshold starts at the minimum and is raised by SaveFile each time the
            // too-many-files warning is shown, until it reaches the maximum.
            _totalFilesSaveWarningThreshold = MinTotalAllowedSaveFilesWarningThreshold;
            ResumeLayout();
        }

        #endregion

        #region Class Fields and Properties
        /// <summary>
        /// Applies to the name without extension, after SaveFile has trimmed the leading characters
        /// in _illegalStartFilenameArr; a 121-character name is rejected, a 120-character one is
        /// accepted.
        /// </summary>
        private const int MaxFilenameLength = 120;
        /// <summary>
        /// Only quoted in the warning text of SaveFile; the check itself compares against
        /// _totalFilesSaveWarningThreshold.
        /// </summary>
        public const int MaxSaveTotalFiles = 100;
        /// <summary>
        /// Threshold rules used by SaveFile: start at 100; after a warning, while the threshold is
        /// below 200 it becomes the current entry count plus 25. Example: 100 entries warns and
        /// sets 125; a later save with 190 entries warns again and sets 215, after which the
        /// threshold no longer changes.
        /// </summary>
        private const int MinTotalAllowedSaveFilesWarningThreshold = 100;
        private const int MaxTotalAllowedSaveFilesWarningThreshold = 200;
        private const int TotalAllowedSaveFilesIncrement = 25;
        private SaveRecallFileMenuController _menuCtrl;
        private SaveRecallControl _appCtrl;
        private Size _mySize;
        
        private FileHandleThemeEnum _theme;
        private List<SaveRecallInfo> _themeList;
        private bool _isInitialized;
        private IFile _fileView;
        private ISystemControl _systemCtrlView;

        /// <summary>
        /// Removing the last character of "\User\Internal\" gives "\User\Internal", so Contains
        /// checks also match a path that ends at the internal folder without a trailing separator.
        /// </summary>
        private readonly string _internalDir = "\\User\\Internal\\".Remove("\\User\\Internal\\".Length - 1, 1);
        /// <summary>
        /// Created on first preview in PreviewFile and kept for later previews; OnDeactivation
        /// detaches it and disposes it.
        /// </summary>
        private ImagePreviewForm _previewDialog;
        /// <summary>
        /// Per-theme records holding the selected index into _themeList, the folder restored by
        /// CreateFileInfoList and the recent filenames used for suggestions.
        /// </summary>
        private readonly Dictionary<FileHandleThemeEnum, SaveRecallItem> _saveRecallItems;
        /// <summary>
        /// Suggestion list rebuilt by UpdateSuggestedFileName; the same instance is handed to the
        /// control each time.
        /// </summary>
        private List<string> _fileList;
        
        /// <summary>
        /// Holds the filename field's text while create-folder or rename borrows that field;
        /// HandleCreateFolderRequest, HandleRenameRequest and Escape put it back and clear it.
        /// </summary>
        private string _currentText = "";
        /// <summary>
        /// Bitmaps supplied through ImageGraphOnly and ImageFull; SaveFile picks one of them by the
        /// screen capture area selection, and they are disposed when replaced and on deactivation.
        /// </summary>
        private Bitmap _graphImage;
        private Bitmap _fullImage;
        /// <summary>
        /// Item captured by HandleRenameFile and consumed later by HandleRenameRequest when Enter
        /// confirms the new name.
        /// </summary>
        private SelectedFileItem _selectedItem;
        /// <summary>
        /// Characters stripped from the start of a name before saving, so a name such as "  *abc"
        /// is saved as "abc".
        /// </summary>
        private readonly char[] _illegalStartFilenameArr = new[] {'\t', ' ', '*'};
        /// <summary>
        /// Single shared message box: each caller sets Title, Text, Buttons, AutoCloseDelay and
        /// DefaultButton before ShowMessageBox and reads ClickedButtonIndex afterwards. Settings
        /// persist between uses, which is why callers that pick another default button set
        /// DefaultButton back to 0 afterwards.
        /// </summary>
        private MessageBox _messageBox;
        /// <summary>
        /// Set by any on-screen keyboard event and by the auto-save path in UpdateTheme, cleared on
        /// activation; while set, UpdateSuggestedFileName builds from the name in the field instead
        /// of from the recent-name history.
        /// </summary>
        private bool _keyboardEntry;
        /// <summary>
        /// True while the explorer shows the storage-drive level; Enter then navigates into the
        /// selected drive instead of saving, recalling or setting the location.
        /// </summary>
        private bool _isStorageDrive;
        /// <summary>
        /// Counts filled by HandleCopy or HandleDelete and reused for progress and summary texts
        /// during paste, move and delete.
        /// </summary>
        private int _folderCnt;
        private int _fileCnt;
        /// <summary>
        /// Number of files actually copied, including those inside copied folders; reset in
        /// HandleCopy and incremented only by CopyFile.
        /// </summary>
        private int _totalFiles;
        /// <summary>
        /// Allows one automatic retry of a failed save; FileViewSaveFailedEvent and
        /// FileViewSaveCompletedEvent reset it to 0.
        /// </summary>
        private int _retryCount;
        /// <summary>
        /// Set when SaveFile temporarily switches the screen capture color mode to Normal;
        /// SaveToFile's finally block restores _imageColorMode and clears the flag.
        /// </summary>
        private bool _restoreImageColorMode;
        private ColorMode _imageColorMode;
        private List<SelectedFileItem> _deletionList;
        private List<SelectedFileItem> _copiedList;
        private int _totalFilesSaveWarningThreshold;
        /// <summary>
        /// Explorer path at the time of Copy; a Move deletes from here after pasting, and deletion
        /// is skipped when the paste target equals this path.
        /// </summary>
        private string _copiedRootPath;
        /// <summary>
        /// Screen height minus 20, computed on activation; upper bound for the location and
        /// file-type views.
        /// </summary>
        private int _maxHeight;
        /// <summary>
        /// Marks a save that uses the configured auto-save filename unchanged, so the completed
        /// handler advances the auto-save start number.
        /// </summary>
        private bool _isAutoFilenameSave;
        /// <summary>
        /// Serialises the KeyDown and KeyPress handlers so the two cannot interleave their state
        /// changes.
        /// </summary>
        private readonly object _lockObj = new object();
        #endregion

        #region Properties

        /// <summary>
        /// Consumed once by UpdateTheme in the Save theme: it supplies the name, folder and type,
        /// and HasDefaultSetup is then reset to false.
        /// </summary>
        public SaveItemInfo DefaultSetup { get; set; }

        public bool HasDefaultSetup { get; set; }

        /// <summary>
        /// BindView, called from OnActivation, reads this view's sort settings, and save, recall
        /// and preview all go through it, so it needs to be set before the dialog is activated.
        /// </summary>
        public IFile FileView
        {
            set
            {
                _fileView = value;
            }
        }

        /// <summary>
        /// Used for the EasyTestTool recall and for the screen capture setup during image saves.
        /// </summary>
        public ISystemControl SystemCtrlView
        {
            set
            {
                _systemCtrlView = value;
            }
        }

        /// <summary>
        /// The setter re-applies the theme only after activation; before that the value is just
        /// stored and OnActivation applies it through UpdateTheme.
        /// </summary>
        public FileHandleThemeEnum FileTheme
        {
            get
            {
                return _theme;
            }
            set
            {
                _theme = value;
                if (_isInitialized)
                {
                    UpdateTheme();
                }
            }
        }

        /// <summary>
        /// The window takes ownership of the bitmap: the previous one is disposed when replaced,
        /// and OnDeactivation disposes whatever is held.
        /// </summary>
        public Bitmap ImageGraphOnly
        {
            set
            {                
                if (null != _graphImage)
                {
                    _graphImage.Dispose();
                }
                _graphImage = value;
            }
        }

        public Bitmap ImageFull
        {
            set
            {
                if (null != _fullImage)
                {
                    _fullImage.Dispose();
                }
                _fullImage = value;
            }
        }

        /// <summary>
        /// While the preview form is open it keeps focus and is reported by ActiveForm, so input
        /// goes to the preview rather than to this dialog.
        /// </summary>
        public override void SetActiveFocus()
        {
            if (_previewDialog != null && _previewDialog.Visible)
            {
                _previewDialog.Focus();
            }
            else
            {
                base.SetActiveFocus();
            }
        }

        public override Form ActiveForm
        {
            get
            {
                if (_previewDialog != null && _previewDialog.Visible)
                {
                    return _previewDialog;
                }
                return base.ActiveForm;

            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Save starts in filename entry, every other theme in the explorer location view.
        /// </summary>
        private void SetDefaultStateByTheme()
        {
            _appCtrl.ActiveButtonType = _theme == FileHandleThemeEnum.Save ? SaveRecallButtonType.FileName : SaveRecallButtonType.FileLocation;
        }

        /// <summary>
        /// Re-applies everything that depends on _theme: title, file type list, selected type,
        /// filename and prompt. CreateFileInfoList runs before any _themeList indexing below
        /// because it rebuilds the list for the new theme and restores that theme's saved folder.
        /// </summary>
        private void UpdateTheme()
        {
            _menuCtrl.UpdateTheme();
            // Resource key for the title; EasyTestTool builds its title directly and skips the
            // resource lookup below.
            string key = "Save";

            switch (_theme)
            {
                case FileHandleThemeEnum.Save:
                    key = "Save";
                    break;
                case FileHandleThemeEnum.Recall:
                    key = "Recall";
                    break;
                case FileHandleThemeEnum.FileManagement:
                    key = "FileMgmnt";
                    break;
                case FileHandleThemeEnum.EasyTestTool:
                    key = "EasyTestTool";
                    Title = "easyTest" + Symbol.TradeMark + " Recall";
                    break;
            }

            if (_theme != FileHandleThemeEnum.EasyTestTool)
            {
                Title = ResourceManager.Instance.GetString(key);
            }

            CreateFileInfoList();
            
            // The stored index is reset to 0 when it no longer fits the rebuilt list, and always
            // in Save, so Save opens on the first savable type. Example: a stored index of 5 with
            // a 4-entry list becomes 0.
            if (_saveRecallItems[_theme].FileType >= _themeList.Count || _theme == FileHandleThemeEnum.Save)
            {
                _saveRecallItems[_theme].FileType = 0;
            }
            
            _appCtrl.Theme = _theme;
            _appCtrl.FileTypeName = _themeList[_saveRecallItems[_theme].FileType].Description;
            _menuCtrl.FileTypeButton.IValue = _saveRecallItems[_theme].FileType;
            _appCtrl.SaveRecallInfo = _themeList[_saveRecallItems[_theme].FileType];
            // Captured before SetDefaultStateByTheme so the check at the end can tell whether the
            // mode actually changed.
            SaveRecallButtonType oldButtonType = _appCtrl.ActiveButtonType;
            
            // Cleared for every theme; only the Save branch below fills it again.
            _appCtrl.Filename = "";
            SetDefaultStateByTheme();
            
            if (_theme == FileHandleThemeEnum.Save)
            {
                // A pending default setup wins over auto-save and suggestions. FilePath is
                // expected to end with a separator, since it is concatenated directly: "dir\" +
                // "name.ext" gives "name". The setup's FileType enum value is used directly as the
                // _themeList index.
                if (HasDefaultSetup)
                {
                    string name = DefaultSetup.FilePath + DefaultSetup.FileName;
                    _appCtrl.Filename = Path.GetFileNameWithoutExtension(name);
                    _appCtrl.CurrentLocation = DefaultSetup.FilePath;
                    _saveRecallItems[_theme].FileType = (int)DefaultSetup.FileType;
                    _appCtrl.FileTypeName = _themeList[_saveRecallItems[_theme].FileType].Description;
                    _menuCtrl.FileTypeButton.IValue = _saveRecallItems[_theme].FileType;
                    _appCtrl.SaveRecallInfo = _themeList[_saveRecallItems[_theme].FileType];
                    HasDefaultSetup = false;

                }
                else if (IsAutoSaveMatched())
                {
                    // Auto-save for the selected type: the folder and name come from the auto-save
                    // settings, and setting _keyboardEntry makes later suggestion updates keep
                    // this name as their base.
                    _appCtrl.CurrentLocation = AppMngr.AutoSaveSettings.DirectoryPath;
                    _appCtrl.Filename = GetAutoFilename(_appCtrl.CurrentLocation);
                    _keyboardEntry = true;
                }
                else
                {
                    _appCtrl.Filename = UpdateSuggestedFileName();
                }
                
                // Selecting the whole name lets the first typed character replace the suggestion.
                _appCtrl.SelectAllFilename();
            }

            // During activation _isInitialized is already true, so this also runs on first display
            // when the mode did not change.
            if (_isInitialized && oldButtonType == _appCtrl.ActiveButtonType)
            {
               // Must do this, even though the new button type is the same as the old, this updates the prompt.
                AppCtrlActiveButtonTypeEvent(this, new OneParamEventArg<SaveRecallButtonType>(_appCtrl.ActiveButtonType));
            }
        }

        /// <summary>
        /// True only when auto-save is on and its file type equals the type of the entry currently
        /// selected for this theme.
        /// </summary>
        private bool IsAutoSaveMatched()
        {
            bool isMatch = false;

            int typeIndex = _saveRecallItems[_theme].FileType;
            FileType fileType = _themeList[typeIndex].FileType;
            if (AppMngr.AutoSaveSettings.IsAutoSave && AppMngr.AutoSaveSettings.FileType == fileType)
            {
                isMatch = true;
            }
            return isMatch;
        }

        /// <summary>
        /// Returns the name for the filename field and refills _fileList, the control's suggestion
        /// list. In Save the base is the typed name, or else the last recorded name without its "
        /// #" suffix, or else the type's SuggestedFilename; a typed name that does not exist yet is
        /// used as is, otherwise the next free variant is taken. Every other theme returns an empty
        /// name.
        /// </summary>
        private string UpdateSuggestedFileName()
        {
            int index = _saveRecallItems[_theme].FileType;
            string name = _themeList[index].SuggestedFilename;
            string extension = _themeList[index].FileExtension;
            string newName = null;
            // Stays true unless a typed name is found not to exist, in which case the name is used
            // without asking for a free variant.
            bool foundExisting = true;

            if (_keyboardEntry)
            {
                newName = _appCtrl.Filename;
            }

            if (_theme == FileHandleThemeEnum.Save)
            {
                if (!_keyboardEntry)
                {
                    string lastName = _saveRecallItems[_theme].GetLastFilename();
                    if (lastName != null)
                    {
                        // Strips an automatic suffix: for "Trace #3" the '#' is at 6, moving back
                        // one drops the space, and "Trace" remains. A '#' at position 0 does not
                        // count, so such a name is kept whole.
                        int i = lastName.LastIndexOf("#", StringComparison.Ordinal);
                        if (i > 0)
                        {
                            --i; // Move before space
                            newName = lastName.Slice(0, i);
                        }
                        else
                        {
                            newName = lastName;
                        }
                    }
                }

                string baseName = newName;
                // Null, empty or whitespace-only bases fall back to the type's default suggestion.
                if (IsNullOrWhiteSpace(newName))
                {
                    baseName = name;
                }

                if (_fileList != null)
                {
                    _fileList.Clear();
                }
                else
                {
                    _fileList = new List<string>();
                }

                // When the base is not the type's default, the next free default-based name is
                // offered first, giving two suggestions: default-based, then base-based.
                if (baseName != null && !baseName.Equals(name))
                {
                    _fileList.Add(UpdateSuggestedFileName(name, _appCtrl.CurrentLocation, extension));
                }

                // A typed name is checked at the current folder with the selected extension; if no
                // such file exists it is used unchanged.
                if (_keyboardEntry)
                {
                    string fullPath = _appCtrl.CurrentLocation + "\\" + baseName + extension;
                    if (!File.Exists(fullPath))
                    {
                        foundExisting = false;
                        name = baseName;
                    }
                }

                if (foundExisting)
                {
                    name = UpdateSuggestedFileName(baseName, _appCtrl.CurrentLocation, extension);
                }

                _fileList.Add(name);
                _appCtrl.FileList = _fileList;
            }
            else // Recall
            {
                if (_fileList != null)
                {
                    _fileList.Clear();
                }
                else
                {
                    _fileList = new List<string>();
                }

                string lastName = _saveRecallItems[_theme].GetLastFilename();
                if (lastName != null)
                {
                    name = "";
                    _fileList.Add(name);
                }
                else
                {
                    name = "";
                }

                _appCtrl.FileList = _fileList;
            }

            return name;
        }

        /// <summary>
        /// Joins the folder and the configured auto-save name and strips folder and extension, so
        /// "name.ext" yields "name"; only the last path segment of the configured name survives.
        /// </summary>
        private string GetAutoFilename(string directoryPath)
        {
	        IAutoSaveSettings autoSettings = AppMngr.AutoSaveSettings;
            string fullPath = directoryPath + "\\" + autoSettings.Filename;
            return Path.GetFileNameWithoutExtension(fullPath);
        }

        /// <summary>
        /// Builds the full path, lets FileHelper.NextAvailableFilename pick an unused variant in
        /// that folder, and returns it without folder and extension.
        /// </summary>
        private string UpdateSuggestedFileName(string name, string path, string extension)
        {
            string fileFullName = path + "\\" + name + extension;
            return Path.GetFileNameWithoutExtension(FileHelper.NextAvailableFilename(fileFullName));
        }

        /// <summary>
        /// Rebuilds _themeList in display order for the theme. FileManagement gets an "All" entry
        /// at index 0, the permitted types, then an easyTest entry last; Save and Recall get only
        /// the types permitted for them; EasyTestTool gets the single easyTest entry. Without an
        /// application manager or info list the list stays empty and the folder is not restored.
        /// </summary>
        private void CreateFileInfoList()
        {
            if (_themeList == null)
            {
                _themeList = new List<SaveRecallInfo>();
            }
            
            // Clearing instead of reallocating keeps the instance already handed out by
            // GetFileInfoList current for its users.
            _themeList.Clear();

            if (AppMngr != null && AppMngr.SaveRecallInfoList != null)
            {
                IEnumerable<SaveRecallInfo> fileInfoList = AppMngr.SaveRecallInfoList;
                SaveRecallInfo addAllFileInfo;

                if (_theme == FileHandleThemeEnum.FileManagement)
                {
                    // The "All" entry uses "*" with FileType.NotApplicable; RecallFile treats
                    // index 0 by looking at the file's extension instead of using the entry's
                    // type.
                    addAllFileInfo = new SaveRecallInfo
                        {
                            FileExtension = "*",
                            FileType = FileType.NotApplicable,
                            RecallPermitted = true,
                            SavePermitted = true,
                            FullScreen = false,
                            SuggestedFilename = " ",
                            Description = ResourceManager.Instance.GetString("FileTypeAll"),
                            ExtensionList = new[] {"*"}
                        };
                    _themeList.Add(addAllFileInfo);
                }

                if (_theme == FileHandleThemeEnum.EasyTestTool)
                {
                    var addEttInfo = new SaveRecallInfo
                    {
                        FileExtension = ".ett",
                        FileType = FileType.NotApplicable,
                        RecallPermitted = true,
                        SavePermitted = false,
                        FullScreen = false,
                        SuggestedFilename = " ",
                        Description = "easyTest",
                        ExtensionList = new[] { ".ett" }
                    };
                    _themeList.Add(addEttInfo);
                }

                // A type can appear in several themes; each theme keeps only the entries whose
                // matching permission flag is set.
                foreach (SaveRecallInfo fileInfo in fileInfoList)
                {
                    if (_theme == FileHandleThemeEnum.Save && fileInfo.SavePermitted)
                    {
                        _themeList.Add(fileInfo);
                    }
                    else if (_theme == FileHandleThemeEnum.Recall && fileInfo.RecallPermitted)
                    {
                        _themeList.Add(fileInfo);
                    }
                    else if (_theme == FileHandleThemeEnum.FileManagement && fileInfo.FileManagementPermitted)
                    {
                        _themeList.Add(fileInfo);
                    }
                }

                if (_theme == FileHandleThemeEnum.FileManagement)
                {
                    var addEttInfo = new SaveRecallInfo
                    {
                        FileExtension = ".ett",
                        FileType = FileType.NotApplicable,
                        RecallPermitted = true,
                        SavePermitted = false,
                        FullScreen = false,
                        SuggestedFilename = " ",
                        Description = "easyTest",
                        ExtensionList = new[] { ".ett" }
                    };
                    _themeList.Add(addEttInfo);
                }

                // Restores the folder last used in this theme, which OnDeactivation stored in the
                // same record.
                _appCtrl.CurrentLocation = _saveRecallItems[_theme].Location;
            }
        }

        /// <summary>
        /// The menu's IValue is an index into _themeList. It is stored in the theme's record before
        /// UpdateSuggestedFileName runs, because that method reads the index to pick the default
        /// name and extension.
        /// </summary>
        private void FileTypeButtonButtonClickedEvent(object sender, Menus.MenuItems.ButtonEventArg e)
        {
            _appCtrl.FileTypeName = _themeList[e.IValue].Description;
            _saveRecallItems[_theme].FileType = e.IValue;
            _appCtrl.Filename = UpdateSuggestedFileName();
            _appCtrl.SelectAllFilename();
            _appCtrl.SaveRecallInfo = _themeList[e.IValue];
            _appCtrl.ActiveButtonType = _theme == FileHandleThemeEnum.Save ? SaveRecallButtonType.FileName : SaveRecallButtonType.FileLocation;
        }

        /// <summary>
        /// Adapts size, menu, on-screen keyboard and the prompt resource key to the control's new
        /// mode, then shows the prompt.
        /// </summary>
        private void AppCtrlActiveButtonTypeEvent(object sender, OneParamEventArg<SaveRecallButtonType> e)
        {
            switch (e.Arg1)
            {
                case SaveRecallButtonType.FileName:
                    Size = _mySize;
                    if (_theme == FileHandleThemeEnum.Save)
                    {
                        _menuCtrl.LoadSaveMenu();
                        DialogMngr.ShowKeyboard();
                        // Returning to name entry from the storage-drive level restores the
                        // control's normal state and the menu hidden by
                        // AppCtrlExplorerPathChangedEvent.
                        if (_isStorageDrive)
                        {
                            _appCtrl.HandleStorageDriveActived(false);
                            MenuVisible = true;
                        }
                        DefaultMessage = "DialogMsgSave";
                    }
                    else
                    {
                        DialogMngr.HideKeyboard();
                        _menuCtrl.LoadManagementMenu();
                        DefaultMessage = _theme == FileHandleThemeEnum.FileManagement ? "DialogMsgFileMgmntDefault" : "DefaultDialogESCMessage";
                    }
                    break;

                case SaveRecallButtonType.FileLocation:
                    DialogMngr.HideKeyboard();
                    if (_theme == FileHandleThemeEnum.Save)
                    {
                        _menuCtrl.LoadManagementMenu();
                        DefaultMessage = "DialogMsgSaveLocation";
                    }
                    else
                    {
                        _menuCtrl.LoadManagementMenu();
                        DefaultMessage = _theme == FileHandleThemeEnum.FileManagement ? "DialogMsgFileMgmntDefault" : "DialogMsgRecallLocation";
                    }
                    // The explorer view uses the full available height.
                    Size = new Size(_mySize.Width, _maxHeight);
                    break;
                    
                case SaveRecallButtonType.FileType:
                    DialogMngr.HideKeyboard();
                    if (_themeList != null && _themeList.Count > 1)
                    {
                        // Grows by 53 per entry beyond the first, capped at _maxHeight. Example: 4
                        // entries add 3 × 53 = 159 to the base height; with a single entry the
                        // size is left as it was.
                        int height = _mySize.Height + ((_themeList.Count - 1) * 53);
                        if (height > _maxHeight)
                        {
                            height = _maxHeight;
                        }
                        Size = new Size(_mySize.Width, height);
                    }
                    _menuCtrl.LoadFileTypeMenu();
                    DefaultMessage = "DialogMsgFileType";
                    break;
                    
                case SaveRecallButtonType.CreateFolder:
                    Size = _mySize;
                    _menuCtrl.LoadCreateFolderMenu();
                    DialogMngr.ShowKeyboard();
                    DefaultMessage = "DialogMsgCreateFolder";
                    break;
                    
                case SaveRecallButtonType.Rename:
                    Size = _mySize;
                    _menuCtrl.LoadRenameMenu();
                    DialogMngr.ShowKeyboard();
                    DefaultMessage = "DialogMsgRename";
                    break;
            }
            ShowDefaultMessage();
        }
        
        /// <summary>
        /// Checks that a file is selected and named, then hands the full path to the EasyTestTool
        /// and closes the dialog. Both checks show the same "no file" message.
        /// </summary>
        private void RecallEttFile()
        {
            if (IsNullOrWhiteSpace(_appCtrl.FullName))
            {
	            _messageBox.Text = ResourceManager.Instance.GetString("DialogMsgRecallNoFile");
	            _messageBox.Title = "No File Selected";
	            _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();
                return;
            }
            // DirectoryPath carries a trailing separator, the same form SaveFile uses when it
            // concatenates DirectoryPath and FileName.
            _fileView.FileName = Path.GetFileName(_appCtrl.FullName);
            _fileView.DirectoryPath = _appCtrl.CurrentLocation + "\\";

            if (IsNullOrWhiteSpace(_appCtrl.Filename))
            {
	            _messageBox.Text = ResourceManager.Instance.GetString("DialogMsgRecallNoFile");
	            _messageBox.Title = "No File Selected";
	            _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();
                return;
            }
            RecallEtt(_appCtrl.FullName);
			OnEscapeKeyPressed();
        }

        /// <summary>
        /// Passes the full path of the selected file to the system control's EasyTestTool.
        /// </summary>
        [Async]
        private void RecallEtt(string filename)
        {
            _systemCtrlView.EasyTestTool.EnterEttMode(filename);
        }

        /// <summary>
        /// Validates the selection, sets the file view's name, folder and type, then either recalls
        /// a setup at once or opens a preview; the recalled name is recorded for the theme in both
        /// cases.
        /// </summary>
        private void RecallFile()
        {
	        int fileTypeIndex = _saveRecallItems[_theme].FileType;
            if (IsNullOrWhiteSpace(_appCtrl.FullName))
            {
	            _messageBox.Text = ResourceManager.Instance.GetString("DialogMsgRecallNoFile");
	            _messageBox.Title = "No File Selected";
	            _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
                ShowMessageBox();
                return;
            }

            _fileView.FileName = Path.GetFileName(_appCtrl.FullName);
            _fileView.DirectoryPath = _appCtrl.CurrentLocation + "\\";

            if (IsNullOrWhiteSpace(_appCtrl.Filename))
            {
                _messageBox.Text = ResourceManager.Instance.GetString("DialogMsgRecallNoFile");
                _messageBox.Title = "No File Selected";
                _messageBox.Buttons = new[] { "Dismiss" };
                _messageBox.AutoCloseDelay = 5;
                _messageBox.DefaultButton = 0;
                ShowMessageBox();
                return;
            }

            // A non-zero index takes the type from the list. Index 0 ("All" in FileManagement, the
            // first recallable type in Recall) is derived from the extension with a
            // case-insensitive compare, defaulting to Measurement.
            if (fileTypeIndex > 0)
            {
                _fileView.FileType = _themeList[fileTypeIndex].FileType;
            }
            else
            {
                FileType fileType = FileType.Measurement;
                string extension = Path.GetExtension(_appCtrl.FullName);
                if (extension.Equals(SSConstants.FileExtensionStrings[(int)FileExtensionEnum.Setup], StringComparison.OrdinalIgnoreCase))
                {
                    fileType = FileType.Setup;
                }
                else if (extension.Equals(SSConstants.FileExtensionStrings[(int) FileExtensionEnum.Png],
                    StringComparison.OrdinalIgnoreCase))
                {
                    // In the VIP application mode a .png stays a measurement, which PreviewFile
                    // then tries to recall as one; elsewhere it is previewed as a PNG image.
                    if (Main_Gui.AppMode == ApplicationMenus.MenuVIP)
                    {
                        fileType = FileType.Measurement;
                    }
                    else
                    {
                        fileType = FileType.Image;
                        _fileView.ImageType = ImageFormat.Png;
                    }
                }
                else if (extension.Equals(SSConstants.FileExtensionStrings[(int) FileExtensionEnum.Png],
                    StringComparison.OrdinalIgnoreCase))
                {
                    fileType = FileType.Image;
                    _fileView.ImageType = ImageFormat.Png;
                }
                else if (extension.Equals(SSConstants.FileExtensionStrings[(int) FileExtensionEnum.Bmp],
                    StringComparison.OrdinalIgnoreCase))
                {
                    fileType = FileType.Image;
                    _fileView.ImageType = ImageFormat.Png;
                }
                else if (extension.Equals(SSConstants.FileExtensionStrings[(int) FileExtensionEnum.EasyTest],
                    StringComparison.OrdinalIgnoreCase))
                {
                    fileType = FileType.Setup;
                }
                _fileView.FileType = fileType;
            }

            // Setups (also the active application's, the VIP's .vipi) are recalled at once and the
            // dialog closes without waiting. The resume-sweep flag and menu shortcuts are turned
            // off first; the recall's completed or failed handler turns the shortcuts back on.
            // Other types are only previewed, and the measurement recall happens when the
            // preview is left through its menu.
            if (_fileView.FileType == FileType.Setup || _fileView.FileType == FileType.ActiveAppSetup)
            {
                DialogMngr.ResumeSweepOnExitFlag = false;
                GuiManagerFactory.Instance.GetMenuShortcut().Enabled = false;
                RecallSetup(_fileView.FileName, _fileView.DirectoryPath, _fileView.FileType);
				OnEscapeKeyPressed();
            }
            else
            {
                PreviewFile(_appCtrl.FullName, _fileView.FileName, _fileView.DirectoryPath, _fileView.FileType);
            }

            // Remembers the name for this theme; UpdateSuggestedFileName uses this record to
            // decide whether the Recall suggestion list gets an entry.
            _saveRecallItems[_theme].AddLastFilename(_appCtrl.Filename);
        }

        /// <summary>
        /// The three handlers are attached before Recall starts so no result event is missed; the
        /// completed and failed handlers detach all three again.
        /// </summary>
        [Async]
        private void RecallSetup(string filename, string path, FileType fileType)
        {
            _fileView.RecallMessageEvent += FileViewRecallMessageEvent;
            _fileView.RecallCompletedEvent += FileViewRecallCompletedEvent;
            _fileView.RecallFailedEvent += FileViewRecallFailedEvent;
            _fileView.FileName = filename;
            _fileView.DirectoryPath = path;
            _fileView.FileType = fileType;
            _fileView.Recall();
        }

        /// <summary>
        /// Shows a dialog for calibration outcomes and logs power and port-count changes; other
        /// message values are ignored.
        /// </summary>
        [CrossThreadMethod]
        private void FileViewRecallMessageEvent(object sender, OneParamEventArg<SaveRecallMessage> e)
        {
       
            switch (e.Arg1)
            {
                case SaveRecallMessage.ClearingExistingCal:
                    MessageCenter.Instance.ShowMessageBox("Warning - Existing Calibration Cleared", "Existing calibration is no longer valid and has been cleared.\nCalibration in setup file is invalid and was not recalled.\n\nPlease calibrate before proceeding.", 10, new List<string>{"Dismiss"});
                    break;
                case SaveRecallMessage.RecalledSetupCal:
                    MessageCenter.Instance.ShowMessageBox("Calibration Recalled", "Recalled stored settings and calibration from setup file.\n\nPlease use the original test cables/adapters to minimize measurement errors. For highest accuracy, recalibration is recommended.", 10, new List<string>{"Dismiss"});
                    break;
                case SaveRecallMessage.SourcePowerChanged:
                    MessageCenter.Instance.LogMessage(SourceEnum.SysService, MessageEnum.MenuPowerStates);
                    break;
                case SaveRecallMessage.NumberOfPortsChanged:
                    MessageCenter.Instance.LogMessage(SourceEnum.SysService, MessageEnum.MenuPortMismatchWarning);
                    break;
            }
        }

        /// <summary>
        /// Same cleanup as the completed case: the application manager is told about the recall,
        /// all three handlers are detached and the menu shortcuts disabled in RecallFile are
        /// enabled again.
        /// </summary>
        [CrossThreadMethod]
        private void FileViewRecallFailedEvent(object sender, EventArgs e)
        {
            AppMngr.HandleApplicationRecall(_fileView.FileType);
            _fileView.RecallFailedEvent -= FileViewRecallFailedEvent;
            _fileView.RecallCompletedEvent -= FileViewRecallCompletedEvent;
            _fileView.RecallMessageEvent -= FileViewRecallMessageEvent;
            GuiManagerFactory.Instance.GetMenuShortcut().Enabled = true;
        }

        /// <summary>
        /// Also used for measurement recalls started from the preview; detaching handlers that were
        /// not attached has no effect on a C# event.
        /// </summary>
        [CrossThreadMethod]
        private void FileViewRecallCompletedEvent(object sender, EventArgs e)
        {
            AppMngr.HandleApplicationRecall(_fileView.FileType);
            _fileView.RecallCompletedEvent -= FileViewRecallCompletedEvent;
            _fileView.RecallFailedEvent -= FileViewRecallFailedEvent;
            _fileView.RecallMessageEvent -= FileViewRecallMessageEvent;
            GuiManagerFactory.Instance.GetMenuShortcut().Enabled = true;
        }

        /// <summary>
        /// Only the completed handler is attached here; it is reached from the preview once the
        /// user leaves it through its menu.
        /// </summary>
        [Async]
        private void RecallMeasurement(string filename, string path)
        {
            _fileView.RecallCompletedEvent += FileViewRecallCompletedEvent;
            _fileView.FileName = filename;
            _fileView.DirectoryPath = path;
            _fileView.FileType = FileType.Measurement;
            _fileView.Recall();
        }

        /// <summary>
        /// Loads the preview data through the file view and shows it in the lazily created
        /// ImagePreviewForm. In VIP mode a measurement is tried as a recall first, and a failed try
        /// shows it as a screen preview. Deactivate is removed then added so repeated previews keep
        /// a single subscription.
        /// </summary>
        private void PreviewFile(string fullname, string filename, string path, FileType fileType)
        {
            _fileView.FileType = fileType;
            _fileView.FileName = filename;
            _fileView.DirectoryPath = path;
            var imageArray = _fileView.Preview();

            if (_previewDialog == null)
            {
                _previewDialog = new ImagePreviewForm();
                _previewDialog.VisibleChanged += PreviewDialogVisibleChanged;
            }

            if (Main_Gui.AppMode == ApplicationMenus.MenuVIP && fileType == FileType.Measurement)
            {
                bool success = _fileView.TryRecall();
                _previewDialog.PreviewType = success ? PreviewTypeEnum.Measurement : PreviewTypeEnum.Screen;
            }
            else
            {
                _previewDialog.PreviewType = fileType == FileType.Measurement ? PreviewTypeEnum.Measurement : PreviewTypeEnum.Screen;
            }

            // The title hides the "\User\" segment, so "X:\User\Internal\a" is shown as
            // "X:\Internal\a".
            _previewDialog.Title = fullname.Replace("\\User\\", "\\");
            _previewDialog.ImageArray = imageArray;
            _previewDialog.Deactivate -= PreviewDialogDeactivate;
            _previewDialog.Deactivate += PreviewDialogDeactivate;

            _previewDialog.Show();
        }

        /// <summary>
        /// Hiding the preview is handled like losing activation, so closing it also runs the
        /// measurement recall check.
        /// </summary>
        private void PreviewDialogVisibleChanged(object sender, EventArgs e)
        {
            if (!_previewDialog.Visible)
            {
                PreviewDialogDeactivate(this, new EventArgs());
            }
        }

        /// <summary>
        /// Detaches itself so one Show leads to at most one Deactivate-driven recall; the
        /// measurement is recalled and the dialog closed only when the preview's menu was pressed.
        /// </summary>
        private void PreviewDialogDeactivate(object sender, EventArgs e)
        {
            if (_previewDialog == null) return;

            _previewDialog.Deactivate -= PreviewDialogDeactivate;
            
            if (_previewDialog.IsMenuPressed) // If no action for screen preview, don't RecallMeasurement to avoid taking a screenshot on DialogESCEvent
            {
                RecallMeasurement(_fileView.FileName, _fileView.DirectoryPath);
				OnEscapeKeyPressed();
            }
        }

        /// <summary>
        /// Runs the save checks in order: non-empty name, length, existing folder, optional
        /// folder-size warning, the active application's permission, and overwrite confirmation.
        /// Most refusals show a message and re-enable the save menu; on success the file view is
        /// configured for the type and SaveToFile starts.
        /// </summary>
        private void SaveFile()
        {
            _isAutoFilenameSave = false;
            if (IsNullOrWhiteSpace(_appCtrl.Filename))
            {
	            _messageBox.Text = ResourceManager.Instance.GetString("DialogMsgSaveNoFile");
	            _messageBox.Title = "No Filename Specified";
	            _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();

                // if there is an error to save, also make the save menu active so user can try again immediately if necessary
                _menuCtrl.SaveMenuInactive(false);

                return;
            }
            
            // remove any leading white spaces as white spaces at the beginning cannot display on explorer controls
            string trimmedName = _appCtrl.Filename.TrimStart(_illegalStartFilenameArr);
            _appCtrl.Filename = trimmedName;
            
            // Checked after trimming, on the name without extension.
            if (_appCtrl.Filename.Length > MaxFilenameLength)
            {
	            _messageBox.Text = ResourceManager.Instance.GetString("DialogMsgSaveFileTooLong");
	            _messageBox.Title = "Filename Too Long";
	            _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();

                // if there is an error to save, also make the save menu active so user can try again immediately if necessary
                _menuCtrl.SaveMenuInactive(false);

                return;
            }
            
            // The message hides the "\User\" segment for internal folders, and the control is
            // returned to name entry so a new folder can be chosen.
            if (!Directory.Exists(_appCtrl.CurrentLocation))
            {
                var location = _appCtrl.CurrentLocation;
                if (_appCtrl.CurrentLocation.Contains("\\User\\Internal\\") ||
                    _appCtrl.CurrentLocation.Contains(_internalDir))
                {
                    location = _appCtrl.CurrentLocation.Replace("\\User\\", "\\");
                }
                _messageBox.Text = ResourceManager.Instance.GetString("DialogMsgSaveLocationNotExist") + location + ".";
                _messageBox.Title = "Save Error";
                _messageBox.Buttons = new[] {"Dismiss"};
                _messageBox.AutoCloseDelay = 5;
                _messageBox.DefaultButton = 0;
                ShowMessageBox();
                _appCtrl.ActiveButtonType = SaveRecallButtonType.FileName;

                // if there is an error to save, also make the save menu active so user can try again immediately if necessary
                _menuCtrl.SaveMenuInactive(false);

                return;
            }

	        // Counts files and subfolders together, matching the "files and folders" wording of
	        // the warning.
	        var dirInfo = new DirectoryInfo(_appCtrl.CurrentLocation);
	        int currentNumOfFiles = dirInfo.GetFileSystemInfos().Length;

	        bool shouldContinue = true;
            // The warning applies only on the Sonic instrument and never in the EasyTestTool
            // theme.
            if (IsInstrumentSonic && FileTheme != FileHandleThemeEnum.EasyTestTool && currentNumOfFiles >= _totalFilesSaveWarningThreshold)
            {
                _messageBox.Title = "Directory Contains Too Many Files";
                _messageBox.Text = "For best performance, limit the number of files in the folder to less than " + MaxSaveTotalFiles +
                                   " files. Please delete or move files from folder to improve overall system performance. " +
                                   "Current directory contains " + currentNumOfFiles + " files and folders.";

                // Button indexes: 0 continues the save, 1 switches to file management, 2 cancels.
                _messageBox.Buttons = new[] { "Continue", "Go to File Mgmnt to Manage Files", "Cancel"};
                _messageBox.AutoCloseDelay = 0;
                _messageBox.DefaultButton = 0;
                _messageBox.ShowDialog(this);

                // Raises the threshold so the warning does not reappear on every save; see the
                // example at the threshold constants.
                if (_totalFilesSaveWarningThreshold < MaxTotalAllowedSaveFilesWarningThreshold)
                {
                    _totalFilesSaveWarningThreshold = currentNumOfFiles;
                    _totalFilesSaveWarningThreshold += TotalAllowedSaveFilesIncrement;
                }
                switch (_messageBox.ClickedButtonIndex)
                {
                    case 1: // File Mgmnt
                        shouldContinue = false;
                        // Going through FileTheme runs UpdateTheme, since the dialog is
                        // initialized.
                        FileTheme = FileHandleThemeEnum.FileManagement;
                        break;
                    case 2: // Cancel
                        shouldContinue = false;
                        break;
                }
            }

            if (shouldContinue)
            {
	            int fileTypeIndex = _saveRecallItems[_theme].FileType;
	            // The stored name is the field text plus the selected entry's extension, and the
	            // folder gets a trailing separator.
	            _fileView.FileName = _appCtrl.Filename + _themeList[fileTypeIndex].FileExtension;
	            _fileView.DirectoryPath = _appCtrl.CurrentLocation + "\\";
	            FileType fileType = _themeList[fileTypeIndex].FileType;
                _fileView.FileType = fileType;
                var fullPath = _fileView.DirectoryPath + _fileView.FileName;

                // The active application may refuse saving this type; its own title and reason are
                // shown and the save stops.
                IApplicationMenu activeAppMenu = AppMngr.ActiveAppMenu;
                if (activeAppMenu != null)
                {
                    var checkSaved = activeAppMenu.IsSavedAllowed(fileType);
                    if (!checkSaved.IsAllowed)
                    {
                        _messageBox.Title = checkSaved.Title;
                        _messageBox.Text = checkSaved.ReasonMessage;
                        _messageBox.Buttons = new[] {"Ok"};
                        _messageBox.AutoCloseDelay = 0;
                        _messageBox.AutoSize = true;
                        _messageBox.DefaultButton = 1;
                        ShowMessageBox();
                        // DefaultButton is set back to 0 so the next user of the shared box starts
                        // from the usual default.
                        _messageBox.DefaultButton = 0; // back to defaults
                        return;
                    }
                }

	            // The overwrite question defaults to No; answering No stops here with the save
	            // menu enabled again.
	            if (File.Exists(fullPath))
                {
                    _messageBox.Title = "Confirm File Overwrite";
                    _messageBox.Text = _fileView.FileName + " exists. Do you wish to overwrite?";
                    _messageBox.Buttons = new[] {"Yes", "No"};
                    _messageBox.AutoCloseDelay = 0;
                    _messageBox.AutoSize = true;
                    _messageBox.DefaultButton = 1; // No
                    ShowMessageBox();
                    _messageBox.DefaultButton = 0; // back to defaults
                    if (_messageBox.ClickedButtonIndex == 1) // No
                    {
                        _menuCtrl.SaveMenuInactive(false);
                        return;
                    }
                }
                
                if (fileType == FileType.Image)
                {
                    // The extension's position in SSConstants.FileExtensionStrings is cast to
                    // FileExtensionEnum, so the string table and the enum share the same order.
                    var fileExt = (FileExtensionEnum)SSConstants.FileExtensionStrings.ToList().IndexOf(_themeList[fileTypeIndex].FileExtension);
                    _fileView.ImageType = fileExt.ToImageType();
                    // The capture uses the full-screen bitmap when the area selection is
                    // FullScreen, otherwise the graph-only bitmap.
                    _systemCtrlView.File.ScreenCaptureSetup.Image = _systemCtrlView.File.ScreenCaptureSetup.AreaSelection == AreaSelection.FullScreen ? _fullImage : _graphImage;
                    // In the VIP application mode a non-Normal color mode is remembered and
                    // switched to Normal for this save; SaveToFile restores it in its finally
                    // block.
                    if (Main_Gui.AppMode == ApplicationMenus.MenuVIP && _fileView.ScreenCaptureSetup.ColorMode != ColorMode.Normal)
                    {
                        // remember original settings and switch color mode setting
                        _imageColorMode = _fileView.ScreenCaptureSetup.ColorMode;
                        _restoreImageColorMode = true;
                        _fileView.ScreenCaptureSetup.ColorMode = ColorMode.Normal;
                    }
                }
                else if (fileType == FileType.S2P)
                {
                    // The selected entry's view extension picks the S2P layout: RI gives
                    // real/imaginary, dB gives log magnitude/phase, anything else linear
                    // magnitude/phase.
                    S2PType s2PType = S2PType.LinMagPhase;
                    switch (_themeList[fileTypeIndex].ViewExtEnum)
                    {
                        case FileExtensionEnum.S2PRI:
                            s2PType = S2PType.RealImaginary;
                            break;
                        case FileExtensionEnum.S2PDB:
                            s2PType = S2PType.LogMagPhase;
                            break;  
                    }                    
                    _fileView.S2PType = s2PType;
                }
                else if (fileType == FileType.Text)
                {
                    var textType = TextType.Text;                    
                    if (_themeList[fileTypeIndex].ViewExtEnum == FileExtensionEnum.CSV)
                    {
                        textType = TextType.CSV;
                    }
                    _fileView.TextType = textType;
                }

                // Recorded before saving so the next suggestion builds from this name, even if the
                // save then fails.
                AddLastSaveFilename(_appCtrl.Filename); // Save last name used
                // The save menu stays inactive until the completed or failed handler re-enables
                // it.
                _menuCtrl.SaveMenuInactive(true);
                // Only a save whose full filename, extension included, equals the configured
                // auto-save name advances the auto-save number.
                if (IsAutoSaveMatched() && AppMngr.AutoSaveSettings.Filename.Equals(_fileView.FileName))
                {
                    _isAutoFilenameSave = true;
                }
                SaveToFile();
                // This notice stays until the completed or failed handler calls
                // ShowDefaultMessage.
                ShowMessage("Saving File... Please wait...", MessageTypeEnum.ProcessingNotice);
            }
        }

        /// <summary>
        /// Handlers are attached before Save so its result is not missed. An exception from Save is
        /// routed to the failed handler, and the finally block undoes the color-mode switch made by
        /// SaveFile in every outcome.
        /// </summary>
        [Async]
        private void SaveToFile()
        {
            try
            {
                _fileView.SaveCompletedEvent += FileViewSaveCompletedEvent;
                _fileView.SaveFailedEvent += FileViewSaveFailedEvent;
                _fileView.Save();
            }
            catch (Exception)
            {
                FileViewSaveFailedEvent(this, new EventArgs());
            }
            finally
            {
                if (_restoreImageColorMode)
                {
                    _fileView.ScreenCaptureSetup.ColorMode = _imageColorMode;
                    _restoreImageColorMode = false;
                }
            }
        }

        /// <summary>
        /// Detaches both handlers, then retries once by rerunning SaveFile, which repeats all
        /// checks. A second failure resets the counter, reports it, re-enables the menu and informs
        /// the application manager. Trace: _retryCount 0 retries and becomes 1; failing again at 1
        /// shows the message and sets 0.
        /// </summary>
        [CrossThreadMethod]
        private void FileViewSaveFailedEvent(object sender, EventArgs e)
        {
            ShowDefaultMessage();
            _fileView.SaveFailedEvent -= FileViewSaveFailedEvent;
            _fileView.SaveCompletedEvent -= FileViewSaveCompletedEvent;
            
            if (_retryCount == 0)
            {
                _retryCount++;
                SaveFile();
            }
            else
            {
                _retryCount = 0;
                _messageBox.Title = "Saving File Failed";
                _messageBox.Text = "Saving file failed. Try different filename, Factory Reset, or re-booting the instrument.";
                _messageBox.Buttons = new[] {"Dismiss"};
                _messageBox.AutoCloseDelay = 0;
                _messageBox.AutoSize = true;
                _messageBox.DefaultButton = 0; // closure button                        
                ShowMessageBox();
                Invalidate();

                _menuCtrl.SaveMenuInactive(false);
                AppMngr.HandleApplicationSave(_fileView.FileType);
            }
        }

        /// <summary>
        /// Advances the auto-save start number only for an unchanged auto-save name, informs the
        /// application manager, detaches both handlers, resets the retry counter and closes the
        /// dialog.
        /// </summary>
        [CrossThreadMethod]
        private void FileViewSaveCompletedEvent(object sender, EventArgs e)
        {
            if (_isAutoFilenameSave)
            {
                AppMngr.AutoSaveSettings.StartNumber += 1;
            }
            AppMngr.HandleApplicationSave(_fileView.FileType);
            _fileView.SaveCompletedEvent -= FileViewSaveCompletedEvent;
            _fileView.SaveFailedEvent -= FileViewSaveFailedEvent;
            _retryCount = 0;

            _menuCtrl.SaveMenuInactive(false);
            ShowDefaultMessage();
            OnEscapeKeyPressed();
        }

        /// <summary>
        /// Names whose base (the part before " #") equals the type's default suggestion are not
        /// recorded, so suggestions keep building from the default. Example with default "Abc":
        /// "Abc #2" is skipped, "Xyz #2" is recorded whole and its suffix is stripped later by
        /// UpdateSuggestedFileName.
        /// </summary>
        private void AddLastSaveFilename(string filename)
        {
            if (filename == null)
            {
                return;
            }

            int index = _saveRecallItems[_theme].FileType ;
            string name = _themeList[index].SuggestedFilename;
            string baseName;
            int i = filename.LastIndexOf("#", StringComparison.Ordinal); // don't add if Auto filename
            if (i > 0)
            {
                --i; // Move before space
                baseName = filename.Slice(0, i);
            }
            else
            {
                baseName = filename;
            }
            
            if (!baseName.Equals(name))
            {
                _saveRecallItems[_theme].AddLastFilename(filename);
            }   
        }

       
        /// <summary>
        /// Builds the list on first request if UpdateTheme has not run yet and returns the live
        /// instance, which later theme changes refill in place.
        /// </summary>
        internal List<SaveRecallInfo> GetFileInfoList()
        {
            if (_themeList == null)
            {
                CreateFileInfoList();
            }
            return _themeList;
        }

        /// <summary>
        /// Enter's default action for the theme: save, recall or EasyTestTool recall;
        /// FileManagement has nothing to do here. DoEvents then processes pending window messages
        /// before returning.
        /// </summary>
        internal void HandleSaveRecallRequest()
        {
            switch (_theme)
            {
                case FileHandleThemeEnum.Save:
                    SaveFile();
                    break;
                case FileHandleThemeEnum.Recall:
                    RecallFile();
                    break;
                case FileHandleThemeEnum.EasyTestTool:
                    RecallEttFile();
                    break;
            }
            Application.DoEvents();
        }
        
        /// <summary>
        /// If showing fails, the error is logged and reported, the box is disposed and a new one
        /// with the same styling is created and given to the control. The failed message is not
        /// shown again, and callers reading ClickedButtonIndex afterwards read it from the new box.
        /// </summary>
        private void ShowMessageBox()
        {
            try
            {
                _messageBox.ShowDialog(this);
            }
            catch (Exception exception)
            {
                MessageCenter.Instance.LogDebugMessage(this, exception);
                DialogMessageHandler.Instance().ShowMessage("PROBLEM WITH DISPLAYING MESSAGE BOX");
                _messageBox.Dispose();
                _messageBox = new MessageBox
                {
                    Theme = EvreRex.MessageBox.Theme.Custom,
                    FontButtons = new Font("Arial", 11, FontStyle.Bold),
                    Font = new Font("Arial", 11, FontStyle.Regular),
                    Opacity = 100,
                    AutoSize = true,
                    TextAlignment = StringAlignment.Center,
                    TitleFont = new Font("Arial", 12, FontStyle.Bold),
                    ThemeColors = {BackColor = Color.FromArgb(88, 88, 88), ButtonColorNormal = {Color1 = Color.FromArgb(210, 250, 226), Color2 = Color.FromArgb(118, 149, 100), Color3 = Color.FromArgb(118, 149, 100), Color4 = Color.FromArgb(118, 149, 100)}}
                };
                _messageBox.ThemeColors.ButtonColorSelected.Color1 = Color.FromArgb(250, 250, 250);
                _messageBox.ThemeColors.ButtonColorSelected.Color2 = Color.FromArgb(129, 128, 123);
                _messageBox.ThemeColors.ButtonColorSelected.Color3 = Color.FromArgb(129, 128, 123);
                _messageBox.ThemeColors.ButtonColorSelected.Color4 = Color.FromArgb(129, 128, 123);
                _messageBox.ThemeColors.GradientFillFromColor = Color.FromArgb(88, 88, 88);
                _messageBox.ThemeColors.GradientFillToColor = Color.FromArgb(88, 88, 88);
                EvreRex.MessageBox.MessageBoxModal.Init();
                _appCtrl.MessageBox = _messageBox;
            }
        }

        /// <summary>
        /// Takes a snapshot of the explorer selection and its folder for a later HandlePaste,
        /// resets the counters and reports how many files and folders were picked. Nothing is
        /// copied until Paste.
        /// </summary>
        internal void HandleCopy()
        {
            _folderCnt = 0;
            _fileCnt = 0;
            _totalFiles = 0;
            if (_copiedList == null)
            {
                _copiedList = new List<SelectedFileItem>();
            }
            else
            {
                _copiedList.Clear();
            }
            
            _copiedList = _appCtrl.ExplorerSelectedItems.ToList();

            // no file to copy. exit
            if (_copiedList.Count == 0)
            {
                _messageBox.Title = "No File(s) Selected";
                _messageBox.Text = "No files are currently selected to be copied.";
                _messageBox.Buttons = new[] {"Dismiss"};
                _messageBox.AutoCloseDelay = 5;
                _messageBox.DefaultButton = 0;
                ShowMessageBox();
                return;
            }

            // remember the root path of the copied items
            _copiedRootPath = _appCtrl.ExplorerPath;

            // count the files/folders to be copied
            foreach (var item in _copiedList)
            {
                if (item.FileType == ExplorerFileType.Folder)
                {
                    _folderCnt++;
                }
                else
                {
                    _fileCnt++;
                }
            }

            _messageBox.Title = "File(s) Selected for Copy";
            _messageBox.Text = _fileCnt + " file(s) and " + _folderCnt + " folder(s) selected to be copied.  Select destination and press Paste.";
            _messageBox.Buttons = new[] {"Dismiss"};
            _messageBox.AutoCloseDelay = 5;
            _messageBox.DefaultButton = 0;
            ShowMessageBox();
        }

        /// <summary>
        /// Asks whether to copy or move the items from the last Copy: button 0 pastes, 1 moves
        /// (copy then delete the sources), 2 cancels.
        /// </summary>
        internal void HandlePaste()
        {
            if (_copiedList == null || _copiedList.Count <= 0)
            {
                _messageBox.Title = "No File(s) Selected";
                _messageBox.Text = "No files copied: select and copy files then paste.";
                _messageBox.Buttons = new[] {"Dismiss"};
                _messageBox.AutoCloseDelay = 5;
                _messageBox.DefaultButton = 0;
                ShowMessageBox();
                return;
            }

            _messageBox.Title = "               Paste Selection               ";
            _messageBox.Text = "Select Paste to make a copy of file(s) in destination folder or Move to make a copy and delete the file(s) from the source directory.";
            _messageBox.Buttons = new[] { "   Paste   ", "   Move   ", "  Cancel  " };
            _messageBox.AutoCloseDelay = 0;
            _messageBox.AutoSize = true;            
            _messageBox.DefaultButton = 0; 
            ShowMessageBox();

            _messageBox.DefaultButton = 0;
            switch (_messageBox.ClickedButtonIndex)
            {
                case 2: // Cancel
                    break;
                case 0: // Paste
                    PasteCopiedFiles(false);
                    break;
                case 1: // Move
                    PasteCopiedFiles(true);
                    break;
            }
        }

        /// <summary>
        /// Copies the remembered items into the explorer's current folder, one by one with
        /// progress. The overwrite answer in type is shared across all items and nested folders, so
        /// "Yes To All" and "Cancel" carry over. Afterwards it reports totals, deletes sources for
        /// a Move, refreshes the explorer and clears the copied list in every outcome.
        /// </summary>
        private void PasteCopiedFiles(bool deleteCopiedFiles)
        {
            bool isCancelled = false;

            string dstRoot = _appCtrl.ExplorerPath;
            // The path "\" is the storage-drive level, where nothing can be pasted.
            if (dstRoot.Equals("\\"))
            {
                _messageBox.Title = "Paste Error";
                _messageBox.Text = "Cannot paste to storage drive.";
                _messageBox.Buttons = new[] {"Dismiss"};
                _messageBox.AutoCloseDelay = 5;
                _messageBox.DefaultButton = 0;
                ShowMessageBox();
            }
            else
            {
                long freeSpace = FileHelper.GetAvailableFreeSpace(dstRoot);
                // Only a completely full or unreadable drive is refused here; CopyFile compares
                // each file's size against the free space.
                if (freeSpace <= 0)
                {
                    _messageBox.Text = "Not enough memory on destination drive. Remove files to free up space and try again.            ";
                    _messageBox.Title = "                                                   Insufficient Memory                                                    ";
                    _messageBox.Buttons = new[] {"Dismiss"};
                    _messageBox.AutoCloseDelay = 0;
                    _messageBox.DefaultButton = 0;
                    ShowMessageBox();
                    Invalidate();
                }
                else
                {
                    try
                    {
                        if (!Directory.Exists(dstRoot))
                        {
                            Directory.CreateDirectory(dstRoot);
                        }
                        var type = PromptResponseType.Yes;
                        bool isPrompt = false;
                        int copiedFilesMoved = 0;
                        int copiedFoldersMoved = 0;

                        DialogMngr.WaitingBarShow("Preparing to copy " + _fileCnt + " file(s) and " + _folderCnt + " folder(s)...");
                        foreach (var item in _copiedList)
                        {
                            var targetFile = dstRoot + "\\" + Path.GetFileName(item.FullName);

                            if (item.FileType == ExplorerFileType.Folder)
                            {
                                DialogMngr.WaitingBarMessageUpdate("Copying " + (copiedFoldersMoved + 1) + " of " + _folderCnt + " folder(s).");
                                var status = CopyFolder(item.FullName, targetFile, ref type);

                                if (type == PromptResponseType.Cancel || status != StatusType.Success)
                                {
                                    isCancelled = true;        
                                    break;
                                }
                                copiedFoldersMoved++;
                            }
                            else
                            {
                                // When the previous CopyFile showed an overwrite prompt, the
                                // waiting bar is ended and shown again instead of only having its
                                // text updated.
                                if (isPrompt)
                                {
                                    DialogMngr.WaitingBarEnd();
                                    DialogMngr.WaitingBarShow("Copying " + (copiedFilesMoved + 1) + " of " + _fileCnt + " file(s).");
                                }
                                else
                                {
                                    DialogMngr.WaitingBarMessageUpdate("Copying " + (copiedFilesMoved + 1) + " of " + _fileCnt + " file(s).");
                                }
                                isPrompt = false;
                                var status = CopyFile(item.FullName, targetFile, ref type, ref isPrompt);
                                if (type == PromptResponseType.Cancel || status != StatusType.Success)
                                {
                                    isCancelled = true;
                                    break;
                                }
                                // Files answered No are not counted as copied.
                                if (type != PromptResponseType.No && status == StatusType.Success)
                                {
                                    copiedFilesMoved++;
                                }
                            }
                        }
                        DialogMngr.WaitingBarEnd();
                        Refresh();
                        if (copiedFilesMoved > 0 || copiedFoldersMoved > 0)
                        {
                            var location = dstRoot;
                            if (dstRoot.Contains("\\User\\Internal\\") ||
                                dstRoot.Contains(_internalDir))
                            {
                                location = dstRoot.Replace("\\User\\", "\\");
                            }
                            _messageBox.Title = "                       Copy Files Completed                       ";
                            // _totalFiles also includes files copied inside folders, so it can
                            // exceed the top-level file count.
                            _messageBox.Text = copiedFilesMoved + " file(s) and " + copiedFoldersMoved + " folder(s) copied to " +
                                               location + ".\r\nTotal file(s) copied = " + _totalFiles + "                          ";
                            _messageBox.Buttons = new[] {"Dismiss"};
                            _messageBox.AutoCloseDelay = 5;
                            _messageBox.DefaultButton = 0;
                            ShowMessageBox();
                        }

                        // A Move deletes the sources only if nothing was cancelled or failed and
                        // the destination differs from the source folder; a cancelled Move reports
                        // that nothing was deleted.
                        if (deleteCopiedFiles && !isCancelled)
                        {
                            if (!dstRoot.Equals(_copiedRootPath)) // cannot delete when cut and paste in the same folder
                            {
                                DeleteFilesFromList(_fileCnt, _folderCnt, _copiedList, _copiedRootPath);    
                            }
                        }
                        else if (deleteCopiedFiles)
                        {
                            if (isCancelled)
                            {
                                NotifyFileDeletionCancelled();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        _messageBox.Text = "Problem Copying to " + dstRoot + ".";
	                    _messageBox.Title = "Copying Problem";
	                    _messageBox.Buttons = new[] {"Dismiss"};
	                    _messageBox.AutoCloseDelay = 5;
	                    _messageBox.DefaultButton = 0;
	                    ShowMessageBox();
                        MessageCenter.Instance.LogDebugMessage(this, e);      
                    }
                }
            }

            // The copied list is cleared here, so every Paste needs a fresh Copy.
            _appCtrl.RefreshExplorer();
            _copiedList.Clear();
            ShowDefaultMessage();
        }

        private void NotifyFileDeletionCancelled()
        {
            _messageBox.Title = "File Deletion Cancelled";
            _messageBox.Text = "No Files were deleted.";
            _messageBox.Buttons = new[] {"Dismiss"};
            _messageBox.AutoCloseDelay = 5;
            _messageBox.DefaultButton = 0;
            ShowMessageBox();            
        }

        /// <summary>
        /// Creates the target folder, copies its own files with progress, then recurses into each
        /// subfolder; the first Cancel or non-success status stops the walk. Example: folder A with
        /// 2 files and subfolder B with 1 file shows "1 of 2", "2 of 2", then "1 of 1". An
        /// exception is reported and returned as Fail.
        /// </summary>
        private StatusType CopyFolder(string sourceFolder, string destFolder, ref PromptResponseType type)
        {
            StatusType status = StatusType.Success;
            try
            {
                if (!Directory.Exists(destFolder))
                {
                    Directory.CreateDirectory(destFolder);
                }

                // Copy files.
                var files = Directory.GetFiles(sourceFolder);               
                int currentFileMoved = 0;
                int totalFilesMove = files.Length;
                bool isPrompt = false;
                foreach (string file in files)
                {
                    var name = Path.GetFileName(file);
                    var dest = Path.Combine(destFolder, name);
                    currentFileMoved ++;

                    if (isPrompt)
                    {
                        DialogMngr.WaitingBarEnd();
                        DialogMngr.WaitingBarShow("Copying " + currentFileMoved + " of " + totalFilesMove + " file(s).");
                    }
                    else
                    {
                        DialogMngr.WaitingBarMessageUpdate("Copying " + currentFileMoved + " of " + totalFilesMove + " file(s).");
                    }
                    isPrompt = false;
                    status = CopyFile(file, dest, ref type, ref isPrompt);
                    if (type == PromptResponseType.Cancel || status != StatusType.Success)
                    {
                        break;
                    }
                }
       
                // Copy subdirectories and their contents.
                if (status == StatusType.Success && type != PromptResponseType.Cancel)
                {
                    var folders = Directory.GetDirectories(sourceFolder);
                    foreach (string folder in folders)
                    {
                        var name = Path.GetFileName(folder);
                        var dest = Path.Combine(destFolder, name);
                        status = CopyFolder(folder, dest, ref type);
                        if (type == PromptResponseType.Cancel || status != StatusType.Success)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                status = StatusType.Fail;
                _messageBox.Text = "Problem copying folder " + sourceFolder + ".";
	            _messageBox.Title = "Copying Problem";
	            _messageBox.Buttons = new[] {"Dismiss"};
                _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
                ShowMessageBox();
                Invalidate();
                MessageCenter.Instance.LogDebugMessage(this, e);      
            }
            return status;
        }

        /// <summary>
        /// deletedFolders and deletedFileDone count attempts for the progress text, deletedFolder
        /// and deletedFile count successes for the final summary, which is reported against
        /// rootPath.
        /// </summary>
        private void DeleteFilesFromList(int fileCntToDelete, int folderCntToDelete, IEnumerable<SelectedFileItem> fileList, string rootPath)
        {
            int deletedFolders = 0;
            int deletedFolder = 0;
            int deletedFileDone = 0;
            int deletedFile = 0;

            DialogMngr.WaitingBarShow("Preparing to delete " + fileCntToDelete + " file(s) and " + folderCntToDelete + " folder(S)");
            foreach (var item in fileList)
            {
                var fullPath = item.FullName;
                var loc = fullPath;
                // Only for display: paths in the internal folder are shown without the "\User\"
                // segment.
                if (fullPath.Contains(ZENDARO.Common.Utilities.Constants.InternalDirectory))
                {
                    loc = fullPath.Replace("\\User\\", "\\");
                }

                if (item.FileType == ExplorerFileType.Folder)
                {
                    deletedFolders++;
                    DialogMngr.WaitingBarMessageUpdate("Deleting " + deletedFolders + " of " + folderCntToDelete + " folder(s)."); 
                    if (DeleteFolder(fullPath))
                    {
                        deletedFolder++;
                        DialogMessageHandler.Instance().ShowMessage("Successfully deleted folder: " + loc);
                    }
                }
                else
                {
                    deletedFileDone++;
                    DialogMngr.WaitingBarMessageUpdate("Deleting " + deletedFileDone + " of " + fileCntToDelete + " file(s)."); 
                    if (DeleteFile(fullPath))
                    {
                        deletedFile++;
                        DialogMessageHandler.Instance().ShowMessage("Successfully deleted file: " + loc);
                    }
                }
            }
            DialogMngr.WaitingBarEnd();
            ShowDeleteFileCompleteMessage(deletedFile, deletedFolder, rootPath);
        }

        /// <summary>
        /// Deletes the explorer selection after confirmation with No as the default. A single item
        /// is named in the question and deleted here; several items are counted and handed to
        /// DeleteFilesFromList, which shows its own summary. In that case deletedFile and
        /// deletedFolder stay 0 here, so the summary at the end appears only for the single-item
        /// path.
        /// </summary>
        internal void HandleDelete()
        {
            if (_appCtrl.ExplorerPath.Equals("\\"))
            {
                _messageBox.Text = "Cannot delete storage device.";
                _messageBox.Title = "Delete Error";
                _messageBox.Buttons = new[] {"Dismiss"};
                _messageBox.AutoCloseDelay = 5;
                _messageBox.DefaultButton = 0;
                ShowMessageBox();
            }
            else
            {
                _fileCnt = 0;
                _folderCnt = 0;
                if (_deletionList == null)
                {
                    _deletionList = new List<SelectedFileItem>();
                }
                else
                {
                    _deletionList.Clear();
                }
                _deletionList = _appCtrl.ExplorerSelectedItems.ToList();
            

                if (_deletionList.Count == 0)
                {
                    _messageBox.Text = "No files are currently selected to be deleted.";
                    _messageBox.Title = "No File(s) Selected";
                    _messageBox.Buttons = new[] {"Dismiss"};
                    _messageBox.AutoCloseDelay = 5;
                    _messageBox.DefaultButton = 0;
                    ShowMessageBox();           
                }
                else
                {
                    bool doDelete = false;
                    int deletedFolder = 0;
                    int deletedFile = 0;

                    // delete item(s) in _deletionList
                    if (_deletionList.Count == 1)
                    {
                        var fullPath = _deletionList[0].FullName;
                        var loc = fullPath;
                        if (fullPath.Contains(ZENDARO.Common.Utilities.Constants.InternalDirectory) ||
                            fullPath.Contains(_internalDir))
                        {
                            loc = fullPath.Replace("\\User\\", "\\");
                        }

                        _messageBox.Buttons = new[] { "Yes", "No"};
                        _messageBox.AutoCloseDelay = 0;
                        if (_deletionList[0].FileType == ExplorerFileType.Folder)
                        {
                            _messageBox.Title = "Confirm Folder Delete";
                            _messageBox.Text = "Are you sure you want to delete folder " + loc + "?";
                        }
                        else
                        {
                            _messageBox.Title = "Confirm File Delete";
                            _messageBox.Text = "Are you sure you want to delete file " + loc + "?";
                        }
                        _messageBox.DefaultButton = 1; // no button
                        ShowMessageBox();
                        _messageBox.DefaultButton = 0;
                        // ClickedButtonIndex 0 is Yes; any other answer leaves the item in place.
                        if (_messageBox.ClickedButtonIndex == 0) // yes
                        {
                            if (_deletionList[0].FileType == ExplorerFileType.Folder)
                            {
                                DialogMngr.WaitingBarShow("Deleting folder...");
                                if (DeleteFolder(fullPath)) 
                                {
                                    deletedFolder++;
                                    DialogMessageHandler.Instance().ShowMessage("Successfully deleted folder: " + loc);
                                }
                            }
                            else 
                            {
                                DialogMngr.WaitingBarShow("Deleting file...");
                                if (DeleteFile(fullPath))
                                {
                                    deletedFile++;
                                    DialogMessageHandler.Instance().ShowMessage("Successfully deleted file: " + loc);
                                }
                            }
                            doDelete = true;
                            DialogMngr.WaitingBarEnd();
                        }
                    } 
                    else // multiple items to delete
                    {
                        foreach (var item in _deletionList)
                        {
                            if (item.FileType == ExplorerFileType.Folder)
                            {
                                _folderCnt++;
                            }
                            else
                            {
                                _fileCnt++;
                            }
                        }
                        _messageBox.Title = "Confirm Multiple File Delete";
                        _messageBox.Text = _fileCnt + " file(s) and " + _folderCnt + " folder(s) are selected. Are you sure you want to delete them?";
                        _messageBox.Buttons = new[] {"Yes", "No"};
                        _messageBox.AutoCloseDelay = 0;
                        _messageBox.DefaultButton = 1; // no button;
                        ShowMessageBox();
                        _messageBox.DefaultButton = 0;
                        if (_messageBox.ClickedButtonIndex == 0) // yes
                        {
                            doDelete = true;
                            DeleteFilesFromList(_fileCnt, _folderCnt, _deletionList, _appCtrl.ExplorerPath);
                        }
                    }

                    // The explorer is refreshed only when deletion was confirmed; the list is
                    // cleared either way.
                    if (doDelete)
                    {
                        _appCtrl.RefreshExplorer();
                    }
                    _deletionList.Clear();
                    Refresh();
                    ShowDeleteFileCompleteMessage(deletedFile, deletedFolder, _appCtrl.ExplorerPath);
                }
            }
            ShowDefaultMessage();
        }

        /// <summary>
        /// Shows a summary only when at least one file or folder was removed, with the internal
        /// path shown without "\User\".
        /// </summary>
        private void ShowDeleteFileCompleteMessage(int deletedFile, int deletedFolder, string rootPath)
        {
            if (deletedFile > 0 || deletedFolder > 0)
            {
                var location = new StringBuilder(rootPath);
                if (rootPath.Contains(ZENDARO.Common.Utilities.Constants.InternalDirectory) ||
                    rootPath.Contains(_internalDir))
                {
                    location.Replace("\\User\\", "\\");
                }
                _messageBox.Title = "Delete Files Completed";
                _messageBox.Text = deletedFile + " file(s) and " + deletedFolder + " folder(s) deleted from " + location + ".";
                _messageBox.Buttons = new[] { "Dismiss" };
                _messageBox.AutoCloseDelay = 5;
                _messageBox.DefaultButton = 0;
                ShowMessageBox();
            }            
        }

        /// <summary>
        /// Returns false both for a missing file (silently) and for a failed delete (with a
        /// message).
        /// </summary>
        private bool DeleteFile(string srcFile)
        {
            bool isSuccess = false;
            if (File.Exists(srcFile))
            {
                try
                {
                    File.Delete(srcFile);
                    isSuccess = true;
                }
                catch (Exception e)
                {
                    _messageBox.Text = "Problem deleting" + srcFile + ".";
                    _messageBox.Title = "Deleting Problem";
                    _messageBox.Buttons = new[] {"Dismiss"};
                    _messageBox.AutoCloseDelay = 5;
                    _messageBox.DefaultButton = 0;
                    ShowMessageBox();
                    MessageCenter.Instance.LogDebugMessage(this, e);      
                }
            }
            return isSuccess;
        }
        /// <summary>
        /// Borrows the filename field for the new folder name: its text is kept in _currentText,
        /// the field is cleared and the control switches to create-folder mode; Enter then calls
        /// HandleCreateFolderRequest.
        /// </summary>
        internal void HandleCreateFolder()
        {
            if (_appCtrl.ExplorerPath.Equals("\\"))
            {
                _messageBox.Text = "You must choose a storage device before creating a folder.";
                _messageBox.Title = "Invalid Path";
                _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
                _messageBox.DefaultButton = 0;
                ShowMessageBox();           
                return;
            }

            _currentText = _appCtrl.Filename;
            _appCtrl.Filename = "";
            _appCtrl.ActiveButtonType = SaveRecallButtonType.CreateFolder;
        }

        /// <summary>
        /// Attempts the creation, then restores the borrowed field text and returns to the location
        /// view whatever the outcome.
        /// </summary>
        internal void HandleCreateFolderRequest()
        {
            CreateFolder(_appCtrl.ExplorerPath, _appCtrl.Filename);  
            _appCtrl.Filename = _currentText;
            _currentText = "";
            _appCtrl.ActiveButtonType = SaveRecallButtonType.FileLocation;
        }
        
        /// <summary>
        /// True for null, empty or whitespace-only text; "   " trims to length 0 and counts as
        /// blank.
        /// </summary>
        private bool IsNullOrWhiteSpace(string name)
        {
            return String.IsNullOrEmpty(name) || name.Trim().Length == 0;
        }

        /// <summary>
        /// Resolves path + "\" + name with Path.GetFullPath, refuses when a folder or a file of
        /// that name already exists, and otherwise creates it. The outer catch reports failures of
        /// the path resolution, the inner one failures of the creation.
        /// </summary>
        protected void CreateFolder(string path, string filename)
        {
            if (!IsNullOrWhiteSpace(filename))
            {
                string fullPath = path + "\\" + filename;
                try 
                {
	                string location = Path.GetFullPath(fullPath);
	                string nonInternalLocation = location;
                    if (location.Contains(ZENDARO.Common.Utilities.Constants.InternalDirectory) ||
                        location.Contains(_internalDir))
                    {
                        nonInternalLocation = filename.Replace("\\User\\", "\\");
                    }
                    if (Directory.Exists(location))
                    {
                        _messageBox.Text = "Directory " + nonInternalLocation + " already exists.";
                        _messageBox.Title = "Directory Exists";
                        _messageBox.Buttons = new[] {"Dismiss"};
                        _messageBox.AutoCloseDelay = 5;
                        _messageBox.DefaultButton = 0;
                        ShowMessageBox();
                    }
                    else if (File.Exists(location))
                    {
                        _messageBox.Text = "File" + nonInternalLocation + " already exists.";
                        _messageBox.Title = "File Exists";
                        _messageBox.Buttons = new[] {"Dismiss"};
                        _messageBox.AutoCloseDelay = 5;
                        _messageBox.DefaultButton = 0;
                        ShowMessageBox();
                    }
                    else 
                    {
                        try
                        {
                            Directory.CreateDirectory(location);
                        }
                        catch(Exception e) 
                        {
                            _messageBox.Text = "Problem creating " + location + ".";
                            _messageBox.Title = "Creating Folder Problem";
                            _messageBox.Buttons = new[] {"Dismiss"};
	                        _messageBox.AutoCloseDelay = 5;
                            _messageBox.DefaultButton = 0;
                            ShowMessageBox();
                            MessageCenter.Instance.LogDebugMessage(this, e);      
                        }
                    }
                }
                catch(Exception e) 
                {
	                _messageBox.Text = "Problem creating folder.";
	                _messageBox.Title = "Creating Folder Problem";
	                _messageBox.Buttons = new[] {"Dismiss"};
	                _messageBox.AutoCloseDelay = 5;
	                _messageBox.DefaultButton = 0;
	                ShowMessageBox();
                    MessageCenter.Instance.LogDebugMessage(this, e);      
                }
            }
            else
            {
	            _messageBox.Text = "Foldername cannot be empty.";
	            _messageBox.Title = "No Foldername Specified";
	            _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();
            }
        }

        /// <summary>
        /// Borrows the filename field for renaming: its text is saved, the selected item's name
        /// without extension is shown fully selected, and the control switches to rename mode;
        /// HandleRenameRequest puts the extension back.
        /// </summary>
        internal void HandleRenameFile()
        {     
            _selectedItem = _appCtrl.ExploreSelectedItem;
            if (_selectedItem == null)
            {
                _messageBox.Text = "No file selected: select file then press Rename.";
                _messageBox.Title = "No File Selected";
                _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();
                return;
            }
            
            if (_appCtrl.ExplorerPath.Equals("\\"))
            {
                _messageBox.Text = "Cannot rename storage device.";
                _messageBox.Title = "Rename error";
                _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();
                return;
            }
            
            try
            {
                _currentText = _appCtrl.Filename;
                _appCtrl.Filename = Path.GetFileNameWithoutExtension(_selectedItem.FullName);
                _appCtrl.SelectAllFilename();
                _appCtrl.ActiveButtonType = SaveRecallButtonType.Rename;
            }
            catch (Exception e)
            {
                _messageBox.Text = "Problem renaming.";
                _messageBox.Title = "Renaming Problem";
                _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();
                MessageCenter.Instance.LogDebugMessage(this, e);      
            }
        }

        /// <summary>
        /// Reattaches the original extension to the typed name, so "report.csv" renamed to "notes"
        /// becomes "notes.csv". Whatever the outcome, the borrowed field text is restored and the
        /// control returns to the location view.
        /// </summary>
        internal void HandleRenameRequest()
        {
            if (_selectedItem == null)
            {
	            _messageBox.Text = ResourceManager.Instance.GetString("DialogMsgRecallNoFile");
	            _messageBox.Title = "No File Selected";
	            _messageBox.Buttons = new[] {"Dismiss"};
                _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();
            }
            else if (IsNullOrWhiteSpace(_selectedItem.FullName))
            {
	            _messageBox.Text = ResourceManager.Instance.GetString("DialogMsgRecallNoFile");
	            _messageBox.Title = "No File Selected";
	            _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();
            }
            else if (IsNullOrWhiteSpace(_appCtrl.Filename))
            {
	            _messageBox.Text = "New name cannot be empty.";
	            _messageBox.Title = "No New Name Specified";
	            _messageBox.Buttons = new[] {"Dismiss"};
	            _messageBox.AutoCloseDelay = 5;
	            _messageBox.DefaultButton = 0;
	            ShowMessageBox();
            }
            else
            {
	            try
                {
                    var extension = Path.GetExtension(_selectedItem.FullName);
	                RenameFile(_selectedItem.FullName, _appCtrl.Filename + extension);
                }
                catch (Exception e)
                {
	                _messageBox.Text = "Problem renaming.";
                    _messageBox.Title = "Renaming Problem";
	                _messageBox.Buttons = new[] {"Dismiss"};
	                _messageBox.AutoCloseDelay = 5;
	                _messageBox.DefaultButton = 0;
	                ShowMessageBox();
                    MessageCenter.Instance.LogDebugMessage(this, e);      
                }
            }
            
            _appCtrl.Filename = _currentText;
            _currentText = "";
            _appCtrl.ActiveButtonType = SaveRecallButtonType.FileLocation;
        }
        
        /// <summary>
        /// Directory.Move, which .NET also applies to files, performs the rename. An identical name
        /// does nothing. A change in case only, such as "Data" to "DATA", goes through a temporary
        /// GUID-named path and skips the existence check, which would find the item itself; the
        /// Move's exception handler reports other conflicts.
        /// </summary>
        private void RenameFile(string oldPath, string newName)
        {
            if (!IsNullOrWhiteSpace(oldPath))
            {
                if (IsNullOrWhiteSpace(newName))
                {
                    return;
                }

                string oldName = Path.GetFileName(oldPath);
                if (!String.Equals(oldName, newName))
                {
                    String srcDirName = Path.GetDirectoryName(oldPath);
                    string newPath = Path.Combine(srcDirName, newName);

                    bool isCaseChanging = string.Equals(oldName, newName, StringComparison.OrdinalIgnoreCase);
                    if (File.Exists(newPath) && !isCaseChanging)
                    {
	                    _messageBox.Text = newPath + " already exists.";
	                    _messageBox.Title = "Directory/File Exists";
	                    _messageBox.Buttons = new[] {"Dismiss"};
	                    _messageBox.AutoCloseDelay = 5;
	                    _messageBox.DefaultButton = 0;
	                    ShowMessageBox();
                        return;
                    }

                    if (isCaseChanging) // Need for case change in folder only
                    {
                        var tempPath = Path.Combine(srcDirName, Guid.NewGuid().ToString());
                        try
                        {
                            Directory.Move(oldPath, tempPath);
                            Directory.Move(tempPath, newPath);
                        }
                        catch (Exception e)
                        {
                            _messageBox.Text = "Problem renaming " + oldPath +".";
                            _messageBox.Title = "Renaming Problem";
                            _messageBox.Buttons = new[] {"Dismiss"};
                            _messageBox.AutoCloseDelay = 5;
                            _messageBox.DefaultButton = 0;
                            ShowMessageBox();
                            MessageCenter.Instance.LogDebugMessage(this, e);      
                        }
                    }
                    else
                    {
                        try
                        {
                            Directory.Move(oldPath, newPath);
                        }
                        catch (Exception e)
                        {
                            _messageBox.Text = "Problem renaming " + oldPath + ".";
                            _messageBox.Title = "Renaming Problem";
                            _messageBox.Buttons = new[] {"Dismiss"};
                            _messageBox.AutoCloseDelay = 5;
                            _messageBox.DefaultButton = 0;
                            ShowMessageBox();
                            MessageCenter.Instance.LogDebugMessage(this, e);      
                        }
                    } 
                }
            }
        }

       
        /// <summary>
        /// Deletes the folder and all contents. Only IOException is caught and reported here; any
        /// other exception from Directory.Delete passes to the caller.
        /// </summary>
        private bool DeleteFolder(string srcFolder)
        {
            bool isSuccess = false;
            if (Directory.Exists(srcFolder))
            {
                try
                {
                    Directory.Delete(srcFolder, true);
                    isSuccess = true;
                }
                catch (IOException e)
                {
	                _messageBox.Text = "Problem deleting " + srcFolder + ".";
	                _messageBox.Title = "Deleting Problem";
	                _messageBox.Buttons = new[] {"Dismiss"};
	                _messageBox.AutoCloseDelay = 5;
	                _messageBox.DefaultButton = 0;
	                ShowMessageBox();
                    MessageCenter.Instance.LogDebugMessage(this, e);      
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Copies one file, asking before overwriting while type is Yes or No; after YesAll no
        /// further prompts appear. No and Cancel return Success without copying, and the caller
        /// reads type to tell them apart. A source equal to the target counts as copied without
        /// copying. The free space must be strictly larger than the file: 1000 bytes free for a
        /// 1000-byte file is refused, and -1 is always refused.
        /// </summary>
        private StatusType CopyFile(string srcFile, string targetFile, ref PromptResponseType type, ref bool isPrompt)
        {
            bool okToCopy = true;
            var status = StatusType.Fail;
            bool refresh = false;
            
            if (File.Exists(targetFile))
            {
                var fullPath = Path.GetFullPath(targetFile);
                var loc = fullPath;
                if (fullPath.Contains(ZENDARO.Common.Utilities.Constants.InternalDirectory) ||
                    fullPath.Contains(_internalDir))
                {
                    loc = fullPath.Replace("\\User\\", "\\");
                }

                if (type == PromptResponseType.Yes || type == PromptResponseType.No)
                {
                    okToCopy = false;
                    _messageBox.Title = "Confirm File Overwrite";
                    _messageBox.Text = loc + " exists. Do you wish to overwrite?";
                    _messageBox.Buttons = new[] {"Yes", "Yes To All", "No", "Cancel"};

                    _messageBox.AutoCloseDelay = 0;
                    _messageBox.AutoSize = true;
                    // Index 2 (No) is the default answer for the four-button prompt.
                    _messageBox.DefaultButton = 2; // no button
                    ShowMessageBox();
                    _messageBox.DefaultButton = 0; // back to defaults

                    // Tells the caller a prompt was shown so it restarts the waiting bar for the
                    // next file.
                    isPrompt = true;
                    switch (_messageBox.ClickedButtonIndex)
                    {
                        case 0: // Yes
                            type = PromptResponseType.Yes;
                            okToCopy = true;
                            break;
                        case 1: // Yes to All
                            type = PromptResponseType.YesAll;
                            okToCopy = true;
                            break;
                        case 2: // No
                            type = PromptResponseType.No;
                            status = StatusType.Success;
                            break;
                        case 3: // Cancel
                            type = PromptResponseType.Cancel;
                            status = StatusType.Success;
                            break;
                    }
                    // Repaints after the modal box closes; the refresh flag repeats this after the
                    // copy.
                    Refresh();
                    refresh = true;
                }
            }

            if (okToCopy)
            {
                try
                {
                    if (!Path.GetFullPath(srcFile).Equals(Path.GetFullPath(targetFile)))
                    {
                        long freeSpace = FileHelper.GetAvailableFreeSpace(targetFile);
                        var sourceFileInfo = FileHelper.GetFileInfo(srcFile);
                        if (freeSpace != -1 && freeSpace > sourceFileInfo.Length)
                        {
                            File.Copy(srcFile, targetFile, true);
                            status = StatusType.Success;
                            _totalFiles ++;
                        }
                        else
                        {
                            _messageBox.Text = "Not enough memory on destination drive. Remove files to free up space and try again.            " +
                                               "\nDestination drive available space:     " + FileHelper.ConvertBytesToKBytes(freeSpace).ToString("0.00") +
                                               " KB.                                                         " +
                                               "\nSource file size:                         " + FileHelper.ConvertBytesToKBytes(sourceFileInfo.Length).ToString("0.00") +
                                               " KB.                                                                 ";
                            _messageBox.Title = "                                                   Insufficient Memory                                                    ";
                            _messageBox.Buttons = new[] {"Dismiss"};
                            _messageBox.AutoCloseDelay = 0;
                            _messageBox.DefaultButton = 0;
                            ShowMessageBox();
                            Invalidate();
                            status = StatusType.NotEnoughSpace;
                        }
                    }
                    else
                    {
                        status = StatusType.Success;
                        _totalFiles ++;
                    }
                }
                catch (Exception e)
                {
                    status = StatusType.Fail;
	                _messageBox.Text = "Problem copying " + srcFile + ".";
	                _messageBox.Title = "Copying Problem";
	                _messageBox.Buttons = new[] {"Dismiss"};
	                _messageBox.AutoCloseDelay = 5;
	                _messageBox.DefaultButton = 0;
	                ShowMessageBox();
                    Invalidate();
                    MessageCenter.Instance.LogDebugMessage(this, e);      
                }
            }

            if (refresh)
            {
                Refresh();
            }
            return status;
        }

        /// <summary>
        /// At the storage-drive level it only beeps and warns. Otherwise the explorer path becomes
        /// the save folder, the control returns to name entry and the suggestion is recomputed,
        /// since free names depend on the folder.
        /// </summary>
        internal void HandleSetLocation()
        {
            if (_appCtrl.ExplorerPath.Equals("\\"))
            {
                DialogMngr.Beep();
                ShowMessage(GetDialogMessage("DialogMsgSaveLocationWarn"), MessageTypeEnum.Warning);
                return;
            }

            _appCtrl.SetExplorerPathAsCurrentLocation(null);
            _appCtrl.ActiveButtonType = SaveRecallButtonType.FileName;
            _appCtrl.Filename = UpdateSuggestedFileName();
        }

        internal void HandleExplorerScrolling(ExplorerScrolling scrolling)
        {
            _appCtrl.ExplorerScrolling(scrolling);
        }
        
        /// <summary>
        /// Prepares the dialog each time it opens. BindView subscribes the mode handler before
        /// UpdateTheme so the first prompt is set, and _isInitialized is set first so later
        /// FileTheme changes apply at once. Each event is removed before being added, so repeated
        /// activation never doubles a subscription.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();
            _isAutoFilenameSave = false;
            _keyboardEntry = false;
            _menuCtrl.SyncContext = SyncContext;
            _menuCtrl.AppManager = AppMngr;
            _menuCtrl.DialogHandler = DialogMngr;
            DialogMngr.ActivateKeyboard();
            _appCtrl.Keyboard = KeyboardCtrl;
            BindView();
            // The height bound follows the current primary screen on every activation.
            _maxHeight = Screen.PrimaryScreen.Bounds.Height - 20;
            Size = _mySize;
            _menuCtrl.LoadSaveMenu();
            _isInitialized = true;

            // Create MessageBox Instance
            CreateMessageBox();
            _appCtrl.MessageBox = _messageBox;

            _appCtrl.ExplorerPathChangedEvent -= AppCtrlExplorerPathChangedEvent;
            _appCtrl.ExplorerPathChangedEvent += AppCtrlExplorerPathChangedEvent;
            // Theme setup needs the control, menu and message box prepared above.
            UpdateTheme();
            
            // these explorer events have to occur after UpdateTheme
            _appCtrl.ExplorerDoubleClickedEvent -= AppCtrlExplorerDoubleClickedEvent;
            _appCtrl.ExplorerDoubleClickedEvent += AppCtrlExplorerDoubleClickedEvent;
            _appCtrl.ExplorerPressAndHoldEvent -= AppCtrlExplorerPressAndHoldEvent;
            _appCtrl.ExplorerPressAndHoldEvent += AppCtrlExplorerPressAndHoldEvent;

            _appCtrl.SaveRecallControlClickedEvent -= AppCtrlSaveRecallControlClickedEvent;
            _appCtrl.SaveRecallControlClickedEvent += AppCtrlSaveRecallControlClickedEvent;

            KeyboardCtrl.KeyBoardEvent -= KeyboardCtrlKeyBoardEvent;
            KeyboardCtrl.KeyBoardEvent += KeyboardCtrlKeyBoardEvent;

            _appCtrl.ThemeChangeRequestEvent -= AppCtrlThemeChangeRequestEvent;
            _appCtrl.ThemeChangeRequestEvent += AppCtrlThemeChangeRequestEvent;

            // Starts with the save menu enabled in case an earlier save left it inactive.
            _menuCtrl.SaveMenuInactive(false);
            // Read by SaveFile for the folder-size warning.
            IsInstrumentSonic = SystemConfigurable.InstrumentName == InstrumentEnum.Sonic;
            _appCtrl.IsInstrumentSonic = IsInstrumentSonic;
        }

        /// <summary>
        /// Goes through FileTheme so UpdateTheme runs while the dialog is active.
        /// </summary>
        private void AppCtrlThemeChangeRequestEvent(object sender, OneParamEventArg<FileHandleThemeEnum> e)
        {
            FileTheme = e.Arg1;
        }

        public bool IsInstrumentSonic { get; set; }

        /// <summary>
        /// The box is created once and kept across activations; ShowMessageBox may later replace it
        /// with a new instance.
        /// </summary>
        private void CreateMessageBox()
        {
            if (_messageBox == null)
            {
                // Create MessageBox Instance
                _messageBox = new MessageBox
                {
                    Theme = EvreRex.MessageBox.Theme.Custom,
                    FontButtons = new Font("Arial", 11, FontStyle.Bold), 
                    Font = new Font("Arial", 11, FontStyle.Regular), 
                    Opacity = 100,
                    AutoSize = true,
                    TextAlignment = StringAlignment.Center,
                    TitleFont = new Font("Arial", 12, FontStyle.Bold),
                    ThemeColors = { BackColor = Color.FromArgb(88, 88, 88), ButtonColorNormal = { Color1 = Color.FromArgb(210, 250, 226), Color2 = Color.FromArgb(118, 149, 100), Color3 = Color.FromArgb(118, 149, 100), Color4 = Color.FromArgb(118, 149, 100) } }
                };
                _messageBox.ThemeColors.ButtonColorSelected.Color1 = Color.FromArgb(250, 250, 250);
                _messageBox.ThemeColors.ButtonColorSelected.Color2 = Color.FromArgb(129, 128, 123);
                _messageBox.ThemeColors.ButtonColorSelected.Color3 = Color.FromArgb(129, 128, 123);
                _messageBox.ThemeColors.ButtonColorSelected.Color4 = Color.FromArgb(129, 128, 123);
                _messageBox.ThemeColors.GradientFillFromColor = Color.FromArgb(88, 88, 88);
                _messageBox.ThemeColors.GradientFillToColor = Color.FromArgb(88, 88, 88);
                EvreRex.MessageBox.MessageBoxModal.Init();
            }
        }

        /// <summary>
        /// In Save only: leaving the location view by clicking the filename or file type commits
        /// the explorer path as the save folder and recomputes the suggestion for it.
        /// </summary>
        private void AppCtrlSaveRecallControlClickedEvent(object sender, TwoParamEventArgs<SaveRecallButtonType, SaveRecallControlMenuClickType> e)
        {
            if (_theme == FileHandleThemeEnum.Save)
            {
                if (e.Arg2 == SaveRecallControlMenuClickType.Filename || e.Arg2 == SaveRecallControlMenuClickType.FileType)
                {
                    if (e.Arg1 == SaveRecallButtonType.FileLocation)
                    {
                        // Set Explorer path to current location as user text entry may have changed it
                        _appCtrl.SetExplorerPathAsCurrentLocation(null);
                        _appCtrl.Filename = UpdateSuggestedFileName();
                    }
                }
            }
        }

        /// <summary>
        /// Any on-screen keyboard event marks the filename as user-edited, which changes how
        /// UpdateSuggestedFileName picks its base.
        /// </summary>
        private void KeyboardCtrlKeyBoardEvent(object sender, KeyboardEventArgs e)
        {
            _keyboardEntry = true;
        }

        /// <summary>
        /// Arg2 true marks the storage-drive level: the menu is hidden and _isStorageDrive makes
        /// Enter enter the drive. Otherwise the menu returns and the prompt matches the theme.
        /// </summary>
        private void AppCtrlExplorerPathChangedEvent(object sender, TwoParamEventArgs<string, bool> e)
        {
            if (e.Arg2)
            {
                DefaultMessage = "DialogMsgSaveLocationRoot";
                MenuVisible = false;
                _appCtrl.HandleStorageDriveActived(true);
                _isStorageDrive = true;
            }
            else
            {
                MenuVisible = true;
                _appCtrl.HandleStorageDriveActived(false);
                _isStorageDrive = false;
                if (_theme == FileHandleThemeEnum.Save)
                {
                    DefaultMessage = "DialogMsgSaveLocation";
                }
                else
                {
                    DefaultMessage = _theme == FileHandleThemeEnum.FileManagement ? "DialogMsgFileMgmntDefault" : "DialogMsgRecallLocation";
                }
            }
            ShowDefaultMessage();
        }

        /// <summary>
        /// Holding a setup file creates a shortcut for it through the dialog manager; other file
        /// types are ignored.
        /// </summary>
        private void AppCtrlExplorerPressAndHoldEvent(object sender, OneParamEventArg<Pathnode> e)
        {
            if (e.Arg1.FileType == ExplorerFileType.Setup)
            {
                ((IShortcutCreator)DialogMngr).CreateSetupShortcut(e.Arg1.FullPath);
            }   
        }
        
        /// <summary>
        /// Double-clicking a file recalls it in Recall and EasyTestTool; other themes and folders
        /// do nothing here.
        /// </summary>
        private void AppCtrlExplorerDoubleClickedEvent(object sender, OneParamEventArg<Pathnode> e)
        {
            switch (_theme)
            {
                case FileHandleThemeEnum.Recall:
                    if (e.Arg1.FileType != ExplorerFileType.Folder)
                    {
                        RecallFile();
                    }
                    break;
                case FileHandleThemeEnum.EasyTestTool:
                    if (e.Arg1.FileType != ExplorerFileType.Folder)
                    {
                        RecallEttFile();
                    }
                    break;
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Undoes OnActivation: events are detached, the control returns to name entry, the theme's
        /// folder is stored for the next CreateFileInfoList, sort settings are written back by
        /// UnBindView, images and the preview are disposed, and the copy and delete lists are
        /// emptied. Clearing _isInitialized makes later FileTheme changes wait for the next
        /// activation.
        /// </summary>
        internal override void OnDeactivation()
        {
            base.OnDeactivation();
            _appCtrl.ThemeChangeRequestEvent -= AppCtrlThemeChangeRequestEvent;
            _appCtrl.SaveRecallControlClickedEvent -= AppCtrlSaveRecallControlClickedEvent;
            _appCtrl.ExplorerDoubleClickedEvent -= AppCtrlExplorerDoubleClickedEvent;
            _appCtrl.ExplorerPressAndHoldEvent -= AppCtrlExplorerPressAndHoldEvent;
            _appCtrl.ExplorerPathChangedEvent -= AppCtrlExplorerPathChangedEvent;
            KeyboardCtrl.KeyBoardEvent -= KeyboardCtrlKeyBoardEvent;

            _appCtrl.ActiveButtonType = SaveRecallButtonType.FileName;
            _appCtrl.Filename = " ";
            _saveRecallItems[_theme].Location = _appCtrl.CurrentLocation;
            UnBindView();
            if (_graphImage != null)
            {
                _graphImage.Dispose();
                _graphImage = null;
            }
            if (_fullImage != null)
            {
                _fullImage.Dispose();
                _fullImage = null;
            }
            if (_previewDialog != null)
            {
               _previewDialog.Deactivate -= PreviewDialogDeactivate;
                _previewDialog.Dispose();
                _previewDialog = null;
            }
            _copiedList?.Clear();
            _deletionList?.Clear();
            _isInitialized = false;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Under the lock, Enter runs the action for the current state and Escape either closes the
        /// dialog or leaves the current mode; any other key is passed to the control after the lock
        /// is released.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            bool result = true;
            lock (_lockObj)
            {           
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        e.Handled = true;
                        if (_isStorageDrive) // prevent user from selecting "Save to Internal" before entering the NV drive                    
                        {
                            result = true;
                            // At the storage-drive level Enter behaves like the Right key, which
                            // the control uses to move into the selected drive.
                            _appCtrl.SaveRecallControlKeyDown(this, new KeyEventArgs(Keys.Right));
                        } 
                        else if (_theme == FileHandleThemeEnum.Save && _appCtrl.ActiveButtonType == SaveRecallButtonType.FileLocation)
                        {
                            // In Save, Enter in the location view sets the save folder instead of
                            // saving.
                            result = true;
                            HandleSetLocation();                        
                        }
                        else
                        {
                            switch (_appCtrl.ActiveButtonType)
                            {
                                case SaveRecallButtonType.CreateFolder:
                                    result = true;
                                    HandleCreateFolderRequest();
                                    break;
                                case SaveRecallButtonType.Rename:
                                    result = true;
                                    HandleRenameRequest();
                                    break;
                                default:
                                    result = true;
                                    HandleSaveRecallRequest();
                                    break;
                            }
                        }
                        break;
                    case Keys.Escape:
                        result = true;
                        e.Handled = true;
                        bool doEscapeKey = false;
                        // Escape closes the dialog only from the theme's home mode (name entry in
                        // Save, location view elsewhere); from any other mode it returns to that
                        // home mode, restoring the borrowed text after a rename.
                        if (_appCtrl.ActiveButtonType == SaveRecallButtonType.FileName && _theme == FileHandleThemeEnum.Save)
                        {
                            doEscapeKey = true;
                        }
                        else if (_appCtrl.ActiveButtonType == SaveRecallButtonType.FileLocation)
                        {
                            if (_theme == FileHandleThemeEnum.Recall || _theme == FileHandleThemeEnum.FileManagement || _theme == FileHandleThemeEnum.EasyTestTool)
                            {
                                doEscapeKey = true;
                            }
                        }

                        if (doEscapeKey)
                        {
                            OnEscapeKeyPressed();
                        }
                        else
                        {

                            if (_appCtrl.ActivateRename)
                            {
                                _appCtrl.Filename = _currentText;
                                _currentText = "";
                            }
                            SetDefaultStateByTheme();
                        }
                        break;
                    default:
                        result = false;
                        break;
                }
            }
            if (!result)
            {
                _appCtrl.SaveRecallControlKeyDown(sender, e);
            }
        }

        protected override void DialogBaseControlKeyPress(object sender, KeyPressEventArgs e)
        {
            base.DialogBaseControlKeyPress(sender, e);
            bool result = false;
            lock (_lockObj)
            {
                // Characters reach the control only while the on-screen keyboard is visible. Enter
                // and Escape are handled in KeyDown, BackSpace by the name box's own KeyDown.
                if (!char.IsControl(e.KeyChar) && KeyboardCtrl.Visible)
                {                    
                    // The character is passed to the control as a string-type keyboard event and
                    // marked handled.
                    _appCtrl.KeyboardKeyBoardEvent(this, new KeyboardEventArgs(KeyPressedActionTypeEnum.String, e.KeyChar.ToString(CultureInfo.InvariantCulture)));
                    result = true;
                }
                if (result)
                {
                    e.Handled = true;
                }
            }
        }
        #endregion

        #region Core View 
        /// <summary>
        /// Copies the file view's sort settings into the explorer; any sort type other than
        /// FileType, Name or Size becomes Modified. The two handlers are added without a prior
        /// removal, so every BindView needs a matching UnBindView.
        /// </summary>
        public void BindView()
        {
            _appCtrl.SortOrder = _fileView.SortOrder == SortOrder.Ascending
                                     ? ZENDARO.Gui.Common.Components.FileExplorer.SortOrder.Ascending
                                     : ZENDARO.Gui.Common.Components.FileExplorer.SortOrder.Descending;
            var sortType = FileInfoOrder.Modified;
            switch (_fileView.SortType)
            {
                case SortType.FileType:
                    sortType = FileInfoOrder.Type;
                    break;
                case SortType.Name:
                    sortType = FileInfoOrder.Name;
                    break;
                case SortType.Size:
                    sortType = FileInfoOrder.Size;
                    break;
            }
            _appCtrl.SortType = sortType;
            _appCtrl.BindView();
            _appCtrl.ActiveButtonTypeEvent += AppCtrlActiveButtonTypeEvent;
            _menuCtrl.FileTypeButton.ButtonClickedEvent += FileTypeButtonButtonClickedEvent;
        }

        /// <summary>
        /// Writes the explorer's sort settings back to the file view; Modified maps to Date and any
        /// other unmatched value to Name, so Date survives a Bind/UnBind round trip.
        /// </summary>
        public void UnBindView()
        {
            _fileView.SortOrder = _appCtrl.SortOrder == ZENDARO.Gui.Common.Components.FileExplorer.SortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending;
            var sortType = SortType.Name;
            switch (_appCtrl.SortType)
            {
                case FileInfoOrder.Type:
                    sortType = SortType.FileType;
                    break;
                case FileInfoOrder.Modified:
                    sortType = SortType.Date;
                    break;
                case FileInfoOrder.Size:
                    sortType = SortType.Size;
                    break;
            }
            _fileView.SortType = sortType;
        
            _appCtrl.UnBindView();
            _appCtrl.ActiveButtonTypeEvent -= AppCtrlActiveButtonTypeEvent;
            _menuCtrl.FileTypeButton.ButtonClickedEvent -= FileTypeButtonButtonClickedEvent;
        }

        /// <summary>
        /// Sizes the dialog from the primary screen: width minus 20, and height minus 272 on
        /// screens taller than 500, otherwise 212. Example: 1024×768 gives 1004×496, a
        /// 480-pixel-high screen gives height 212.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // SaveRecallFileWindow
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "SaveRecallFileWindow";
            int height = 212;
            if (Screen.PrimaryScreen.Bounds.Height > 500)
            {
                height = Screen.PrimaryScreen.Bounds.Height - 264 - 8;
            }
            Size = new Size(Screen.PrimaryScreen.Bounds.Width - 20, height);
            ResumeLayout(false);
        }
        #endregion
    }
}
