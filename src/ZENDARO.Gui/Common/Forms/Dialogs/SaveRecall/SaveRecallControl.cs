/*
 * Builds the save/recall panel: a filename row, a file type row, a location row and a file
 * explorer that appears only while the location is being chosen. ActiveButtonType is the central
 * switch, because every click on a row goes through it to close the previous mode, raise
 * ActiveButtonTypeEvent and open the new mode, and key presses are routed by the same value. Theme
 * and ActivateRename then decide whether the filename box is editable and which rows are shown.
 * Explorer clicks, breadcrumb clicks and Right-arrow presses all lead to the same navigation step:
 * raise the path event, then list the folder. BindView must run before use and UnBindView
 * afterwards; Dispose also calls UnBindView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using EvreRex;
using System.Drawing;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Components.FileExplorer;
using ZENDARO.Common.Utilities;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.KeyboardControl;
using ZENDARO.Gui.Common.Interfaces;
using Io = System.IO;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public partial class SaveRecallControl : UserControl, IDataView
    {
        #region Constants

        /// <summary>
        /// OnExplorerPathChangedEvent turns a path equal to this name into the root path "\" before
        /// it reports it.
        /// </summary>
        private const string RootPath    = "DRIVE";
        
        /// <summary>
        /// Starting value of the file-count threshold for the too-many-files warning. The warning
        /// text also quotes this value as the recommended limit.
        /// </summary>
        private const int MinTotalAllowedFilesWarningThreshold = 100;
        
        /// <summary>
        /// The threshold is only raised while it is below this value. Once it reaches or passes it,
        /// the threshold stays fixed and every folder at or above it warns again.
        /// </summary>
        private const int MaxTotalAllowedFilesWarningThreshold = 200;
        
        /// <summary>
        /// Added to the current folder's count after a warning. Example: threshold 100 and a folder
        /// of 130 gives 155; a folder of 190 then gives 215, and 215 is never raised again.
        /// </summary>
        private const int TotalAllowedFilesIncrement = 25;

        #endregion

        #region Fields

        /// <summary>
        /// Keyboard input is only appended while the resulting length stays strictly below this
        /// value, so the default of 120 allows at most 119 characters.
        /// </summary>
        private      int                                      _maxInputLength = 120;

        /// <summary>
        /// Pressed-state arrow images. Index 0 points down (list closed) and index 1 points up
        /// (list open), chosen by _isArrowUp.
        /// </summary>
        private readonly string[]                             _arrowPressedImageResx =
            new string[2] {"ZENDARO.Gui.Resources.ArrowDownButtonGreen.png", "ZENDARO.Gui.Resources.ArrowUpButtonGreen.png"};

        /// <summary>
        /// Normal arrow images, indexed the same way as _arrowPressedImageResx.
        /// </summary>
        private readonly string[]                             _arrowImageResx        =
            new string[2] {"ZENDARO.Gui.Resources.ArrowDownButton.png", "ZENDARO.Gui.Resources.ArrowUpButton.png"};

        /// <summary>
        /// Only SaveRecallControlKeyDown takes this lock, so concurrent key handling runs one call
        /// at a time.
        /// </summary>
        private readonly object                               _lockObj                 = new object();

        /// <summary>
        /// Set through the Keyboard property, but only subscribed in BindView.
        /// </summary>
        private Keyboard                                      _keyboard;
        
        /// <summary>
        /// Last location accepted by the CurrentLocation setter. It always names an existing
        /// directory or Constants.InternalDirectory.
        /// </summary>
        private string                                        _currentLocation;
        
        /// <summary>
        /// Holds the text of the last key that was appended to the filename box.
        /// </summary>
        private string                                        _keyBoardKeyText         = string.Empty;

        /// <summary>
        /// Current mode of the control. It starts as FileName and decides how Enter, arrow and
        /// function keys are handled.
        /// </summary>
        private SaveRecallButtonType                          _activeButton;
        
        /// <summary>
        /// True only while the filename drop-down list is actually shown. Opening it is refused,
        /// and this is reset to false, when the list has no rows or the mode is not FileName.
        /// </summary>
        private bool                                          _isFilenameTouchListVisible;
        
        /// <summary>
        /// Private copy of the suggested filenames. The touch list rows and the selections in it
        /// are matched to this list by index.
        /// </summary>
        private List<string>                                  _fileList;
        
        /// <summary>
        /// True while the drop-down is open, so the arrow image shows the up arrow.
        /// </summary>
        private bool                                          _isArrowUp;
        
        private bool                                          _activateRename;
        
        private FileHandleThemeEnum                           _theme;
        
        /// <summary>
        /// Stored by the SortOrder setter and only passed to the explorer in BindView.
        /// </summary>
        private ZENDARO.Gui.Common.Components.FileExplorer.SortOrder       _sortOrder;
        
        /// <summary>
        /// Stored by the SortType setter and only passed to the explorer, as an Int32, in BindView.
        /// </summary>
        private ZENDARO.Gui.Common.Components.FileExplorer.FileInfoOrder   _sortType;

        /// <summary>
        /// File count at or above which ShowFiles warns. It is raised after each warning, as
        /// described at the constants, and is never lowered after construction.
        /// </summary>
        private int                                           _totalFilesWarningThreshold;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the current MessageBox control. 
        /// </summary>
        /// <value>The current MessageBox control.</value>
        public EvreRex.MessageBox.MessageBox MessageBox { get; set; }

        /// <summary>
        /// When true, ShowFiles may show the too-many-files warning. The EasyTestTool theme never
        /// shows it.
        /// </summary>
        public bool IsInstrumentSonic { get; set; }

        public int MaxInputLength
        {
            get
            {
                return _maxInputLength;
            }
            set
            {
                _maxInputLength = value;
            }
        }
        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        public ZENDARO.Gui.Common.Components.FileExplorer.SortOrder SortOrder
        {
            // Reads the explorer's live sort order, not _sortOrder. A value set here is not
            // returned until BindView passes it to the explorer.
            get
            {
                return touchFileExplorer1.SortOrder;
            }
            // Only stored; BindView applies it through SortColumn.
            set
            {
                _sortOrder = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the sort.
        /// </summary>
        /// <value>The type of the sort.</value>
        public FileInfoOrder SortType
        {
            // Like SortOrder, this returns the explorer's value, not the one last stored by the
            // setter.
            get
            {
                return touchFileExplorer1.SortType;
            }
            set
            {
                _sortType = value;
            }
        }
        
        /// <summary>
        /// Sets the keyboard control;
        /// </summary>
        public Keyboard Keyboard 
        {
            // Removes this control's handler from the previous keyboard only. The new keyboard is
            // not subscribed until BindView runs.
            set
            {
                if(_keyboard != null)
                {
                    _keyboard.KeyBoardEvent -= KeyboardKeyBoardEvent;
                }
                _keyboard = value;
            }
        }

        /// <summary>
        /// Set the rename flag for this component. When this value is TRUE, this control will be configure to
        /// Activate the filename for Renaming (Font Color Handling.)
        /// </summary>
        /// <value>The rename.</value>
        public bool ActivateRename
        {
            get
            {
                return _activateRename;
            }
            set
            {
                _activateRename = value;
                // Rename mode hides the file type and location rows and the drop-down arrow, then
                // makes the whole name editable and selected for overwriting.
                if (_activateRename)
                {
                    FiletypePanel.Visible = false;
                    LocationPanel.Visible = false;
                    FilenameArrowButton.Visible = false;
                    FilenameTextbox.SelectAll();
                    FilenameTextbox.ReadOnly = false;
                }
                else
                {
                    FiletypePanel.Visible = true;
                    LocationPanel.Visible = true;
                    // When leaving rename mode in the Save theme the box stays editable and the
                    // arrow comes back. In other themes the box becomes read-only again and the
                    // arrow stays hidden.
                    if (_theme != FileHandleThemeEnum.Save)
                    {
                        FilenameTextbox.ReadOnly = true;
                    }
                    else
                    {
                        FilenameArrowButton.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the type of the filter.
        /// </summary>
        /// <value>The type of the filter.</value>
        public SaveRecallInfo SaveRecallInfo
        {
            set
            {
                // Only the extension list is taken from the value, and it filters what the
                // explorer lists.
                touchFileExplorer1.ExtensionList = value.ExtensionList;
            }
        }

        /// <summary>
        /// Gets or sets the current location string in its internal memory mechanism.
        /// </summary>
        /// <value>The current location.</value>
        public String CurrentLocation
        {
            get
            {
                return _currentLocation;
            }
            set
            {
                // A null value is ignored and leaves both the location and the explorer unchanged.
                if (value != null)
                {
                    _currentLocation = value;
                    // A directory that does not exist falls back to the internal directory, so the
                    // explorer never points at a missing folder.
                    if(!Io.Directory.Exists(_currentLocation))
                    {
                        _currentLocation = Constants.InternalDirectory;
                    }
                    ExplorerPath = _currentLocation;
                    // For internal paths the button hides the "\User\" segment. For example, an
                    // internal path ending in "\User\Logs" is shown ending in "\Logs", while the
                    // stored location keeps the full path.
                    if (_currentLocation.Contains(Constants.InternalDirectory))
                    {
                        LocationButton.Text = _currentLocation.Replace(@"\User\", @"\");
                    }
                    else
                    {
                        LocationButton.Text = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the filename.
        /// </summary>
        /// <value>The filename.</value>
        public String Filename
        {
            get
            {
                return FilenameTextbox.Text;
            }
            set
            {
                FilenameTextbox.Text = value;
            }
        }

        /// <summary>
        /// Returns the FullName of the File that has been recently selected in this control. 
        /// </summary>
        /// <value>The full.</value>
        public String FullName { get; private set; }

        /// <summary>
        /// Gets or sets the list of files avaiable in a particular folder.
        /// </summary>
        /// <value>The file list.</value>
        public List<string> FileList
        {
            set
            {
                if (_fileList != null)
                {
                    _fileList.Clear();
                    _fileList = null;
                }
                // ToList copies the list, so later changes to the caller's list do not reach the
                // drop-down until FileList is set again.
                _fileList = value.ToList();
                // The rows are rebuilt on every assignment and their selection is reset.
                ReCreateTouchListRows();
            }
        }

        /// <summary>
        /// Gets or sets the name of the file type.
        /// </summary>
        /// <value>The name of the file type.</value>
        public String FileTypeName
        {
            get
            {
                return FileTypeButton.Text;
            }
            set
            {
                FileTypeButton.Text = value;
            }
        }
        

        /// <summary>
        /// Gets or sets the name of the path.
        /// </summary>
        /// <value>The name of the path.</value>
        public String PathName
        {
            get
            {
                return LocationButton.Text;
            }
            set
            {
                LocationButton.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the explorer path.
        /// </summary>
        /// <value>The explorer path.</value>
        public String ExplorerPath
        {
            get
            {
                return touchFileExplorer1.CurrentPath;
            }
            // Setting this only moves the explorer's path. ShowFiles does the listing.
            private set
            {
                touchFileExplorer1.CurrentPath = value;
            }
        }

        /// <summary>
        /// Gets the selected files from the file explorer. This was created specifically 
        /// for the delete operation in which multiple selection of the items is doable.
        /// </summary>
        /// <value>The explorer selected items.</value>
        public List<SelectedFileItem> ExplorerSelectedItems
        {
            get
            {
                return touchFileExplorer1.SelectedList;
            }
        }

        /// <summary>
        /// Gets the explore selected item.
        /// </summary>
        /// <value>The explore selected item.</value>
        public SelectedFileItem ExploreSelectedItem
        {
            get
            {
                return touchFileExplorer1.SelectedItem;
            }
        }

        /// <summary>
        /// Save makes the filename box editable at 442 pixels, which leaves space for the 40-pixel
        /// arrow button in the 481-pixel row. Other themes make it read-only, fill the whole row
        /// and hide the arrow.
        /// </summary>
        public FileHandleThemeEnum Theme
        {
            get
            {
                return _theme;
            }
            set
            {
                _theme = value;
                if(value == FileHandleThemeEnum.Save)
                {
                    FilenameTextbox.ReadOnly = false;
                    FilenameTextbox.Dock = DockStyle.Left;
                    FilenameTextbox.Size = new Size(442, 35);
                    FilenameArrowButton.Visible = true;

                }
                else
                {
                    FilenameTextbox.ReadOnly = true;
                    FilenameTextbox.Dock = DockStyle.Fill;
                    FilenameArrowButton.Visible = false;
                }
            }

        }

        #endregion
        
        /// <summary>
        /// Raised with the new mode after _activeButton has changed but before the new mode's rows
        /// and explorer are shown.
        /// </summary>
        public event EventHandler<OneParamEventArg<SaveRecallButtonType>> ActiveButtonTypeEvent;
        
        /// <summary>
        /// Raised on every explorer double-click, after this control has handled it.
        /// </summary>
        public event EventHandler<OneParamEventArg<Pathnode>> ExplorerDoubleClickedEvent;
        
        /// <summary>
        /// Forwards the explorer's press-and-hold node unchanged.
        /// </summary>
        public event EventHandler<OneParamEventArg<Pathnode>> ExplorerPressAndHoldEvent;
        
        /// <summary>
        /// Carries the path that is about to be listed and a flag. The flag is true only when that
        /// path is the existing root "\".
        /// </summary>
        public event EventHandler<TwoParamEventArgs<String, Boolean>> ExplorerPathChangedEvent;
        
        /// <summary>
        /// The first argument is the mode that was active before the click; the second tells which
        /// row was clicked.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<SaveRecallButtonType, SaveRecallControlMenuClickType>> SaveRecallControlClickedEvent;
        
        /// <summary>
        /// Raised only when the user picks the second button of the too-many-files warning.
        /// </summary>
        public event EventHandler<OneParamEventArg<FileHandleThemeEnum>> ThemeChangeRequestEvent;

        /// <summary>
        /// InitializeComponent must run first, because the steps that follow use the designer
        /// controls.
        /// </summary>
        public SaveRecallControl()
        {
            InitializeComponent();
            // Linking the breadcrumb to the explorer lets it show the explorer's current path.
            touchFileExplorer1.Breadcrumb = BreadCrumbControl;
            _activeButton = SaveRecallButtonType.FileName; //Default
            // Applies the culture fonts right away, before any culture change occurs. Dispose
            // removes the subscription that follows.
            InstanceCultureChanged(this, null);
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            _totalFilesWarningThreshold = MinTotalAllowedFilesWarningThreshold;
        }

        /// <summary>
        /// Replaces the designer fonts of the filename box, breadcrumb, location button and file
        /// type button with the culture's bold 10 font. The sender and arguments are not used, so
        /// the constructor can call it with null.
        /// </summary>
        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            FilenameTextbox.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold10);
            BreadCrumbControl.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold10);
            LocationButton.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold10);
            FileTypeButton.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold10);
        }

        private void OnExplorerPathChangedEvent(String path)
        {
            bool xValue = false;
            // Example: "DRIVE" is reported as "\" with the flag set when "\" exists, and a folder
            // path is reported with the flag false.
            if (path.Equals(RootPath))
            {
                path = @"\";
            }
            if (Io.Directory.Exists(path) && path.Equals(@"\"))
            {
                xValue = true;
            }
            OnExplorerPathChangedEvent(new TwoParamEventArgs<String, Boolean>(path, xValue));
        }

        private void OnExplorerPathChangedEvent(TwoParamEventArgs<string, bool> e)
        {
            EventHandler<TwoParamEventArgs<string, bool>> handler = ExplorerPathChangedEvent;
            if(handler != null)
                handler(this, e);
        }

        private void BreadCrumbControlClickAreaClicked(string fullPath)
        {
            // Doubled backslashes are collapsed to single ones, so "A\\B" becomes "A\B". The path
            // event is raised before the folder is listed.
            String xCurrentPath = fullPath.Replace(@"\\", @"\");
            OnExplorerPathChangedEvent(xCurrentPath);
            ShowFiles(xCurrentPath);
        }

        // Designed to handle the file handle change requested
        private void OnThemeChangeRequestEvent(OneParamEventArg<FileHandleThemeEnum> e)
        {
            // Copies the delegate first, so a handler removed in the meantime cannot leave a null
            // to be invoked.
            EventHandler<OneParamEventArg<FileHandleThemeEnum>> xHandler = ThemeChangeRequestEvent;
            if(xHandler != null)
            {
               xHandler(this, e);
            }
        }

        /// <summary>
        /// Lists the folder in the explorer and uses the returned count of files and folders to
        /// decide whether to warn.
        /// </summary>
        private void ShowFiles(String currentPath)
        {
            Int32 xTotalFilesCount = touchFileExplorer1.ShowList(currentPath);
            
            if (IsInstrumentSonic && Theme != FileHandleThemeEnum.EasyTestTool
                && xTotalFilesCount >= _totalFilesWarningThreshold)
            {
                MessageBox.Title = @"                Directory Contains Too Many Files               ";
                MessageBox.Text  = @"For best performance, limit the number of files in the folder to less than " + MinTotalAllowedFilesWarningThreshold
                                 + @" files. Please delete or move files from folder to improve overall system performance. Current directory contains " + xTotalFilesCount + @" files and folders.";

                // The "Go to File Mgmnt" button is left out when the theme is already
                // FileManagement.
                if(Theme != FileHandleThemeEnum.FileManagement)
                    MessageBox.Buttons = new []{"Continue", "Go to File Mgmnt to Manage Files"};
                else
                    MessageBox.Buttons = new []{"Continue"};

                MessageBox.AutoCloseDelay = 0;
                MessageBox.DefaultButton  = 0;

                // ShowDialog is modal. The threshold update and the button check below only run
                // after the user closes the dialog.
                MessageBox.ShowDialog(this);

                // The number of allowed files threshold is reset in steps to avoid the warning dialog from popping up repeatedly after 'Continue'.
                if (_totalFilesWarningThreshold < MaxTotalAllowedFilesWarningThreshold)
                {
                    // The new threshold is based on this folder's count, not on the previous
                    // threshold. Re-opening the same folder therefore stays 25 files below the
                    // point that warns again.
                    _totalFilesWarningThreshold = xTotalFilesCount;
                    _totalFilesWarningThreshold += TotalAllowedFilesIncrement;
                }

                // Index 1 is the second button, which only exists outside the FileManagement
                // theme, so a theme change is only requested from other themes.
                if(MessageBox.ClickedButtonIndex == 1)
                {
                    OnThemeChangeRequestEvent(new OneParamEventArg<FileHandleThemeEnum>(FileHandleThemeEnum.FileManagement));
                }
            }
        }

        public void OnExplorerDoubleClickedEvent(OneParamEventArg<Pathnode> e)
        {
            EventHandler<OneParamEventArg<Pathnode>> handler = ExplorerDoubleClickedEvent;
            if (handler != null) 
                handler(this, e);
        }

        /// <summary>
        /// A double-clicked folder is opened. A double-clicked file is taken as the selection in
        /// the Recall and EasyTestTool themes. Either way the event is forwarded afterwards.
        /// </summary>
        private void TouchFileExplorer1NodeDoubleClickedEvent(object sender, OneParamEventArg<Pathnode> e)
        {
            if(e.Arg1.IsFolder)
            {
                // Same normalisation and order as in BreadCrumbControlClickAreaClicked: the path
                // is reported before it is listed.
                String xCurrentPath = e.Arg1.FullPath.Replace(@"\\", @"\");
                OnExplorerPathChangedEvent(xCurrentPath);
                ShowFiles(xCurrentPath);
            }
            else 
            if ((Theme == FileHandleThemeEnum.Recall) || (Theme == FileHandleThemeEnum.EasyTestTool))
            {
                // Example: "\Data\run1.csv" moves the location to "\Data", stores the full path in
                // FullName and shows "run1" in the box.
                SetExplorerPathAsCurrentLocation(Path.GetDirectoryName(e.Arg1.FullPath));
                FullName = e.Arg1.FullPath;
                FilenameTextbox.Text = Path.GetFileNameWithoutExtension(e.Arg1.FullPath);
            }
            OnExplorerDoubleClickedEvent(e);
        }

        /// <summary>
        /// If it is a file then set the Explorer path as the current location 
        /// of the opened file. Also bind the file filename to the textbox caption.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="OneParamEventArg&lt;Pathnode&gt;"/> instance containing the event data.</param>
        private void TouchFileExplorer1NodeClickedEvent(object sender, OneParamEventArg<Pathnode> e)
        {
            // Single clicks change nothing in the Save and FileManagement themes.
            if((Theme == FileHandleThemeEnum.Recall) || (Theme == FileHandleThemeEnum.EasyTestTool))
            {
                if(e.Arg1.IsFolder)
                {
                    // Clicking a folder clears the shown name, but FullName keeps the last file
                    // chosen.
                    FilenameTextbox.Text = "";
                }
                else
                {  
                    SetExplorerPathAsCurrentLocation(Path.GetDirectoryName(e.Arg1.FullPath));
                    FullName = e.Arg1.FullPath;
                    FilenameTextbox.Text = Path.GetFileNameWithoutExtension(e.Arg1.FullPath);
                }
            }
        }

        private void OnExplorerPressAndHoldEvent(OneParamEventArg<Pathnode> e)
        {
            EventHandler<OneParamEventArg<Pathnode>> handler = ExplorerPressAndHoldEvent;
            if (handler != null) 
                handler(this, e);
        }

        private void TouchFileExplorer1PressAndHoldEvent(object sender, OneParamEventArg<Pathnode> e)
        {
            OnExplorerPressAndHoldEvent(e);
        }

        /// <summary>
        /// Switches the location row between its button and the breadcrumb-plus-explorer view.
        /// </summary>
        private void SetFileLocationActive(bool value)
        {
            if (value)
            {
                LocationButton.Visible = false;
                BreadCrumbControl.Visible = true;
                BottomPanel.Visible = true;
                // Shows the explorer's current path again each time the view opens.
                OnExplorerPathChangedEvent(ExplorerPath);
                this.ShowFiles(ExplorerPath);
            }
            else
            {
                LocationButton.Visible = true;
                BreadCrumbControl.Visible = false;
                BottomPanel.Visible = false;
                // Tells the explorer that it is being hidden.
                touchFileExplorer1.HandleInactive();
                // In the Save theme the path browsed here is not copied into CurrentLocation.
                if (_theme != FileHandleThemeEnum.Save)
                {
                    SetExplorerPathAsCurrentLocation(ExplorerPath);
                }
            }
            Invalidate();
        }

        private void SetFileTypeActive(bool value)
        {
            // The recessed image marks the file type row as active and the corner image as
            // inactive.
            FileTypeButton.ImageResx = value ? "ZENDARO.Gui.Resources.RecessedGreen-481-35.png" : "ZENDARO.Gui.Resources.Corner-yellow-green-481-35.png";
        }

        private void OnActiveButtonTypeEvent(OneParamEventArg<SaveRecallButtonType> e)
        {
            EventHandler<OneParamEventArg<SaveRecallButtonType>> handler = ActiveButtonTypeEvent;
            if (handler != null) 
                handler(this, e);
        }

        internal void KeyboardKeyBoardEvent(object sender, KeyboardEventArgs e)
        {
            // Focusing first makes the text box edits below act on the box that receives the
            // on-screen keyboard input.
            FilenameTextbox.Focus();
            switch (e.KeyPressedActionType)
            {
                case KeyPressedActionTypeEnum.Space:
                    FilenameTextbox.Space();
                    return;
                case KeyPressedActionTypeEnum.Delete:
                    FilenameTextbox.Delete();
                    return;
                default:
                    // A key can hold more than one character and is rejected whole if it does not
                    // fit. Example: 117 characters plus "abc" gives 120, which is not below 120,
                    // so the warning is shown and nothing is appended.
                    if (FilenameTextbox.Text.Length < _maxInputLength)
                    {
                        Int32 newLength = FilenameTextbox.Text.Length + e.KeyboardKeyPressed.Length;
                        if (newLength < _maxInputLength)
                        {
                            _keyBoardKeyText = e.KeyboardKeyPressed;
                            FilenameTextbox.AppendText(_keyBoardKeyText);
                        }
                        else
                        {
                            // This warning closes itself after a delay of 5, unlike the file-count
                            // warning, which uses 0.
                            MessageBox.Text           = "The text enterered exceeds the 120 characters limit.";
                            MessageBox.Title          = "Max Text Length Limit";
                            MessageBox.Buttons        = new string[] { "Dismiss" };
                            MessageBox.AutoCloseDelay = 5;
                            MessageBox.DefaultButton  = 0;
                            MessageBox.ShowDialog(this);
                        }
                    }
                    else
                    {
                        // Reached when the text is already at or above the limit, for example
                        // after Filename was set directly with a longer text.
                        MessageBox.Text = "The text enterered exceeds the 120 characters limit.";
                        MessageBox.Title = "Max Text Length Limit";
                        MessageBox.Buttons = new string[] { "Dismiss" };
                        MessageBox.AutoCloseDelay = 5;
                        MessageBox.DefaultButton = 0;
                        MessageBox.ShowDialog(this);
                    }
                    return;

            }
        }

        /// <summary>
        /// With a storage drive active only the location row and explorer stay visible. Passing
        /// false shows the filename and file type rows again.
        /// </summary>
        internal void HandleStorageDriveActived(bool isActived)
        {
            if (isActived)
            {
                FilenamePanel.Visible = false;

                FiletypePanel.Visible = false;

                return;
            }
            FilenamePanel.Visible = true;

            FiletypePanel.Visible = true;
        }

        public void OnSaveRecallControlClickedEvent(TwoParamEventArgs<SaveRecallButtonType, SaveRecallControlMenuClickType> e)
        {
            EventHandler<TwoParamEventArgs<SaveRecallButtonType, SaveRecallControlMenuClickType>> handler = SaveRecallControlClickedEvent;
            if (handler != null) 
                handler(this, e);
        }

        private void FileTypeButtonClick(object sender, EventArgs e)
        {
            // The event is raised before the mode changes, so it carries the previous mode.
            OnSaveRecallControlClickedEvent(new TwoParamEventArgs<SaveRecallButtonType, SaveRecallControlMenuClickType>(ActiveButtonType, SaveRecallControlMenuClickType.FileType));
            ActiveButtonType = SaveRecallButtonType.FileType;
        }

        private void FilenameTextboxClick(object sender, EventArgs e)
        {
            OnSaveRecallControlClickedEvent(new TwoParamEventArgs<SaveRecallButtonType, SaveRecallControlMenuClickType>(ActiveButtonType, SaveRecallControlMenuClickType.Filename));
            // In the Save theme a click switches to FileName mode, but not during CreateFolder or
            // Rename, so editing a new name does not end rename mode. Other themes never switch
            // here.
            if ((Theme == FileHandleThemeEnum.Save) && _activeButton != SaveRecallButtonType.CreateFolder && _activeButton != SaveRecallButtonType.Rename)
            {
                ActiveButtonType = SaveRecallButtonType.FileName;
            }
        }

        private void LocationButtonClick(object sender, EventArgs e)
        {
            OnSaveRecallControlClickedEvent(new TwoParamEventArgs<SaveRecallButtonType, SaveRecallControlMenuClickType>(ActiveButtonType, SaveRecallControlMenuClickType.FileLocation));
            ActiveButtonType = SaveRecallButtonType.FileLocation;
        }

        /// <summary>
        /// Refreshes the explorer.
        /// </summary>
        public void RefreshExplorer()
        {
            touchFileExplorer1.RefreshList();
        }

        /// <summary>
        /// Selects all filename.
        /// </summary>
        public void SelectAllFilename()
        {
            // The box is focused first, because its selection is only seen while it has focus.
            if (!FilenameTextbox.Focused)
            {
                FilenameTextbox.Focus();
            }
            FilenameTextbox.SelectAll();
        }

        /// <summary>
        /// Scrolls the explorer list.
        /// </summary>
        public void ExplorerScrolling(ExplorerScrolling scrolling)
        {
            switch (scrolling)
            {
                case ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall.ExplorerScrolling.Bottom:
                    touchFileExplorer1.BottomOfList();
                    break;
                case ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall.ExplorerScrolling.PageDown:
                    touchFileExplorer1.PageDown();
                    break;
                case ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall.ExplorerScrolling.PageUp:
                    touchFileExplorer1.PageUp();
                    break;
                // Top and any other value scroll to the top of the list.
                default:
                    touchFileExplorer1.TopOfList();
                    break;
            }
        }

        /// <summary>
        /// Sets the explorer path as current location.
        /// </summary>
        /// <param name="path">The path.</param>
        internal void SetExplorerPathAsCurrentLocation(String path)
        {
            // A null path means the explorer's current path, with the root "\" mapped to the
            // internal directory. The CurrentLocation setter then checks that the directory
            // exists.
            if (path == null)
            {
                path = touchFileExplorer1.CurrentPath;
                if (path.Equals(@"\"))
                {
                    path = Constants.InternalDirectory;
                }
            }
            CurrentLocation = path;
        }

        internal SaveRecallButtonType ActiveButtonType
        {
            get
            {
                return _activeButton;
            }
            set
            {
                // The filename drop-down closes on every assignment, even when the value is the
                // same.
                IsFilenameTouchListVisible = false;
                if (_activeButton != value)
                {
                    // The old mode is closed before the new mode is set up, so the explorer is
                    // hidden and the file type image reset first.
                    switch (_activeButton)
                    {
                        case SaveRecallButtonType.FileType:
                            SetFileTypeActive(false);
                            break;
                        case SaveRecallButtonType.FileName:
                            // Leaving FileName mode in the Save theme applies _currentLocation
                            // again, which also moves the explorer back to it. When
                            // _currentLocation is null, the explorer's own path is used.
                            if (_theme == FileHandleThemeEnum.Save)
                            {
                                SetExplorerPathAsCurrentLocation(_currentLocation);
                            }
                            break;
                        case SaveRecallButtonType.FileLocation:
                            SetFileLocationActive(false);
                            break;
                        case SaveRecallButtonType.CreateFolder:
                            // Ending rename mode restores the hidden rows and the "Filename:"
                            // label, for CreateFolder and Rename alike.
                            ActivateRename = false;
                            FilenameLabel.Text = "Filename:";
                            break;
                        case SaveRecallButtonType.Rename:
                            ActivateRename = false;
                            FilenameLabel.Text = "Filename:";
                            break;
                    }
                    // Stored before the event and the new-mode setup, because
                    // SetFileLocationActive and ActivateRename read _activeButton and _theme
                    // during setup.
                    _activeButton = value;
                    OnActiveButtonTypeEvent(new OneParamEventArg<SaveRecallButtonType>(value));
                    // FileName needs no setup here; its drop-down opens only through the arrow
                    // button.
                    switch (value)
                    {
                        case SaveRecallButtonType.FileType:
                            SetFileTypeActive(true);
                            break;
                        case SaveRecallButtonType.FileLocation:
                            SetFileLocationActive(true);
                            break;
                        case SaveRecallButtonType.CreateFolder:
                            ActivateRename = true;
                            FilenameLabel.Text = "Foldername:";
                            break;
                        case SaveRecallButtonType.Rename:
                            ActivateRename = true;
                            FilenameLabel.Text = "New Name:";
                            break;
                    }
                }
            }
        }

        internal void SaveRecallControlKeyDown(object sender, KeyEventArgs e)
        {
            // Enter, F4, F5, Up and Down are always marked handled, even when the current mode
            // ignores them. Left, Right and all other keys are passed on when this control does
            // nothing with them.
            Boolean xEventHandled = true;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        switch (_activeButton)
                        {
                            case SaveRecallButtonType.FileLocation:
                                touchFileExplorer1.HandleKeyEnter();
                                break;
                            case SaveRecallButtonType.FileName:
                                if (_isFilenameTouchListVisible)
                                {
                                    // Enter picks the highlighted drop-down entry only while the
                                    // drop-down is open.
                                    FilenameTouchListEnterKeyPressed(sender, e);
                                }
                                break;
                        }
                        break;
                    case Keys.F5:
                        if (_activeButton == SaveRecallButtonType.FileLocation)
                        {
                            touchFileExplorer1.HandleKeyTwiddle(false); //false = expand
                        }
                        break;
                    case Keys.Up:
                        if (_activeButton == SaveRecallButtonType.FileLocation)
                        {
                            //Up is -1 for MoveSelection()
                            touchFileExplorer1.MoveSelection(-1);
                        }
                        break;
                    case Keys.Down:
                        if (_activeButton == SaveRecallButtonType.FileLocation)
                        {
                            //Down is 1 for MoveSelection()
                            touchFileExplorer1.MoveSelection(1);
                        }
                        break;
                    case Keys.F4:
                        if (_activeButton == SaveRecallButtonType.FileLocation)
                        {
                            touchFileExplorer1.HandleKeyTwiddle(true); //true = collapse
                        }
                        break;
                    case Keys.Left:
                        if (_activeButton == SaveRecallButtonType.FileLocation)
                        {
                            // In the location view, Left moves the breadcrumb with MoveNextNodeUp.
                            BreadCrumbControl.MoveNextNodeUp();
                        }
                        else
                        {
                            xEventHandled = false;
                        }
                        break;
                    case Keys.Right:
                        // Right only acts in the location view when an explorer item is selected.
                        if (_activeButton == SaveRecallButtonType.FileLocation
                            && ExploreSelectedItem != null)
                        {
                            if(ExploreSelectedItem.FileType == ExplorerFileType.Folder)
                            {
                                // Right opens a selected folder in the same way as a double-click.
                                // A selected file leaves the key unhandled.
                                String xCurrentPath = ExploreSelectedItem.FullName.Replace(@"\\", @"\");
                                OnExplorerPathChangedEvent(xCurrentPath);
                                ShowFiles(xCurrentPath);
                            }
                            else
                            {
                                xEventHandled = false;
                            }
                        }
                        else
                        {
                            xEventHandled = false;
                        }
                        break;
                    default:
                        xEventHandled = false;
                        break;
                }   
                if (xEventHandled)
                {
                    e.Handled = true;
                }              
            }
        }

        /// <summary>
        /// Binds the main view.
        /// </summary>
        public void BindView()
        {
            // Each handler is removed before it is added, so repeated BindView calls leave it
            // subscribed only once.
            touchFileExplorer1.NodeClickedEvent -= TouchFileExplorer1NodeClickedEvent;
            touchFileExplorer1.NodeClickedEvent += TouchFileExplorer1NodeClickedEvent;
            touchFileExplorer1.NodeDoubleClickedEvent -= TouchFileExplorer1NodeDoubleClickedEvent;
            touchFileExplorer1.NodeDoubleClickedEvent += TouchFileExplorer1NodeDoubleClickedEvent;
            touchFileExplorer1.PressAndHoldEvent -= TouchFileExplorer1PressAndHoldEvent;
            touchFileExplorer1.PressAndHoldEvent += TouchFileExplorer1PressAndHoldEvent;
            // Applies the sort values that were stored by the SortOrder and SortType setters.
            touchFileExplorer1.SortColumn(_sortOrder, (Int32)_sortType);
            BreadCrumbControl.ClickAreaClicked -= BreadCrumbControlClickAreaClicked;
            BreadCrumbControl.ClickAreaClicked += BreadCrumbControlClickAreaClicked;
            touchFileExplorer1.OnActivation();

            // Only a keyboard set before this call is subscribed; a keyboard assigned later needs
            // another BindView.
            if (_keyboard != null)
            {
                _keyboard.KeyBoardEvent -= KeyboardKeyBoardEvent;
                _keyboard.KeyBoardEvent += KeyboardKeyBoardEvent;
            }
        }

        /// <summary>
        /// UnBinds the main view.
        /// </summary>
        public void UnBindView()
        {
            // Undoes BindView and also deactivates the explorer. The stored sort settings are kept
            // for the next BindView.
            touchFileExplorer1.NodeClickedEvent -= TouchFileExplorer1NodeClickedEvent;
            touchFileExplorer1.NodeDoubleClickedEvent -= TouchFileExplorer1NodeDoubleClickedEvent;
            touchFileExplorer1.PressAndHoldEvent -= TouchFileExplorer1PressAndHoldEvent;
            touchFileExplorer1.OnDeactivation();
            BreadCrumbControl.ClickAreaClicked -= BreadCrumbControlClickAreaClicked;

            if (_keyboard != null)
            {
                _keyboard.KeyBoardEvent -= KeyboardKeyBoardEvent;
            }
        }

        #region Touchlist Stuff

        private bool IsFilenameTouchListVisible
        {
            set 
            {
                _isFilenameTouchListVisible = value;
                if (value)
                {
                    // The drop-down only opens when it has rows and the mode is FileName;
                    // otherwise the flag is reset to false so the arrow keeps pointing down.
                    if (FilenameTouchList.Rows.Count > 0
                        && _activeButton == SaveRecallButtonType.FileName)
                    {
                        _isArrowUp = true;
                        FilenameTouchList.Visible = true;
                        FilenameTouchList.BringToFront();
                    }
                    else
                    {
                        _isArrowUp = false;
                        _isFilenameTouchListVisible = false;
                    }
                }
                else
                {
                    _isArrowUp = false;
                    FilenameTouchList.Visible = false;
                    // Sending the list to the back keeps the hidden list below the panels in the
                    // z-order.
                    FilenameTouchList.SendToBack();
                }
                // Index 1 (up) while the list is open, index 0 (down) otherwise.
                FilenameArrowButton.ImageResx = _isArrowUp ? _arrowImageResx[1] : _arrowImageResx[0];
            }
        }

        /// <summary>
        /// Adds one empty row per filename. The row text is filled in later, when the list asks for
        /// it through TouchList1GatheringItemEvent.
        /// </summary>
        private void ReCreateTouchListRows()
        {
            ClearRows();
            if (_fileList != null)
            {
                foreach (var xRow in _fileList.Select(t => new Row(0, 0)))
                {
                    FilenameTouchList.Rows.Add(xRow);
                }
            }
            // The selection is reset to -1, so Enter selects nothing until a row is highlighted.
            FilenameTouchList.SelectedIndex = -1;
            FilenameTouchList.ForceRefresh(); //Apply this else you will see no effect on your touchlist.
        }

        private void ClearRows()
        {
            if (FilenameTouchList != null
                && FilenameTouchList.Rows != null)
            {
                FilenameTouchList.Rows.Clear();
            }
        }

        /// <summary>
        /// Called by the touch list for each visible row item; the item it receives is built by
        /// GatheringItem.
        /// </summary>
        private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            RowItem xRowItem;
            GatheringItem(out xRowItem, args.RowIndex, args.RowItemStyle);
            args.Item = xRowItem;
        }

        /// <summary>
        /// Only the designer's "ItemStyleText1" text style gets the filename at the row's index.
        /// Other text styles get an empty text item, and other styles get a plain RowItem.
        /// </summary>
        private void GatheringItem(out RowItem anItem, Int32 aRowIndex, ItemStyle aRowItemStyle)
        {
            if (aRowItemStyle is ItemStyleText)
            {
                var xRowItem = new RowItemText();
                switch (aRowItemStyle.Name)
                {
                    // Set values for each style name
                    case "ItemStyleText1":
                        //Set the data contents here.
                        if (_fileList != null)
                        {
                            xRowItem.Text = _fileList[aRowIndex];
                        }
                        break;
                }
                anItem = xRowItem;
            }
            else
            {
                anItem = new RowItem();
            }
        }

        private void ToggleArrowButton()
        {
            IsFilenameTouchListVisible = !_isFilenameTouchListVisible;
        }

        private void FilenameArrowButtonMouseDown(object sender, MouseEventArgs e)
        {
            // Shows the pressed image in the current direction; the mouse-up toggle then sets the
            // normal image.
            FilenameArrowButton.ImageResx = _isArrowUp ? _arrowPressedImageResx[1] : _arrowPressedImageResx[0];
        }

        private void FilenameArrowButtonMouseUp(object sender, MouseEventArgs e)
        {
            ToggleArrowButton();
        }

        private void FilenameTouchListRowItemClicked(object sender, RowItemClickedEventArgs args)
        {
            if (_fileList != null)
            {
                // The row index matches _fileList because the rows were built from that list in
                // order.
                Filename = _fileList[args.RowIndex];
            }
            IsFilenameTouchListVisible = false;
        }

        private void FilenameTouchListEnterKeyPressed(object sender, EventArgs e)
        {
            if (_fileList != null
                && FilenameTouchList.SelectedIndex != -1)
            {
                // A SelectedIndex of -1 means no row is highlighted, which leaves the filename
                // unchanged while the list still closes.
                Filename = _fileList[FilenameTouchList.SelectedIndex];
            }
            IsFilenameTouchListVisible = false;
        }

        #endregion

        /// <summary>
        /// Releases the resources used by this control and detaches its event handlers.
        /// </summary>
        /// <param name="disposing">true to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs even when disposing is false, so the shared ResourceManager instance no longer
            // holds a reference to this control's handler.
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            // Removes the explorer, breadcrumb and keyboard handlers in case the owner never
            // called UnBindView.
            UnBindView();
            base.Dispose(disposing);
        }
    }

}
