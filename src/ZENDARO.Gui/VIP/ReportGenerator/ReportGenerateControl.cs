/*
 * Lets the user set a report's name and save folder, choose which result parts to include, and
 * build a checklist of extra measurement files to add to it. Clicks open an editor or browser
 * through the owning window's dialog manager, and the dialog's events write the result back into
 * this control. Picked files are appended to _itemList, which is the one source of truth for the
 * touch list: rows are rebuilt from it and cells are filled from it on demand. The host calls
 * OnActivation before use and OnDeactivation after, and drives keyboard scrolling through
 * HandleKeyTwiddle.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Common.Twiddler;
using ZENDARO.Common.Utilities;
using ZENDARO.Gui.Common.Components.FileExplorer;
using ZENDARO.Gui.Common.Components.TextBoxControl;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.SysServices;
using EvreRex;

#endregion

namespace ZENDARO.Gui.VIP.ReportGenerator
{
    public partial class ReportGenerateControl : UserControl, IInitControl
    {
        /// <summary>
        /// Editor and browser keys are compared only within their own dialog's events, so the
        /// editor key may share a value with a browser key.
        /// </summary>
        private const int ReportNameEditorKey = 1;
        private const int LocationBrowserKey = 1;
        /// <summary>
        /// Must differ from LocationBrowserKey because both browsers report through the same
        /// DialogMngrBrowserSetEvent, which dispatches on this key.
        /// </summary>
        private const int FileBrowserKey = 2;

        private readonly ReportWindow _appCtrl;
        private string _reportDirectory;
        private Twiddle _twiddler;
        private bool _imageCaptured;
        private List<ReportListRowItem> _checkedItemList;
        private List<ReportListRowItem> _itemList;
        /// <summary>
        /// Paths containing this fragment, or Constants.InternalDirectory, are shortened for
        /// display by dropping the "User" folder.
        /// </summary>
        private readonly string _internalDir = "\\User\\Internal";
        /// <summary>
        /// Guards the clear-and-refill of the touch list rows so a rebuild is not interleaved with
        /// another.
        /// </summary>
        private readonly object _rowUpdateLock = new object();

        public ReportGenerateControl(ReportWindow appCtrl)
        {
            _appCtrl = appCtrl;
            InitializeComponent();
        }

        public string ReportName
        {
            get { return ReportNameLabel2.Text; }
            set { ReportNameLabel2.Text = value; }
        }

        public string ReportLocation
        {
            get { return _reportDirectory; }
            set
            {
                // The full path is kept for saving; only the button text is shortened. The value
                // must not be null, since Contains is called on it. For example
                // "\\User\\Internal\\Reports" is stored as is and shown as "\\Internal\\Reports".
                _reportDirectory = value;
                string displayText = value;
                if (_reportDirectory.Contains(Constants.InternalDirectory) || _reportDirectory.Contains(_internalDir))
                {
                    displayText = _reportDirectory.Replace("\\User\\", "\\");
                }
                LocationButton.Text = displayText;
            }
        }

        public string BrowserLocation { get; set; }

        public bool IncludeAnalysisResult
        {
            get { return IncludeResultCheckBox.Checked; }
            set { IncludeResultCheckBox.Checked = value; }
        }

        public bool IncludeAnalysisDetails
        {
            get { return IncludeDetailCheckBox.Checked; }
            set { IncludeDetailCheckBox.Checked = value; }
        }

        public bool IncludeCurrentResult
        {
            get { return IncludeCurrentCheckBox.Checked; }
            set { IncludeCurrentCheckBox.Checked = value; }
        }

        public bool CurrentImageCaptured
        {
            get { return _imageCaptured; }
            set
            {
                // Without a captured image the current-result box is disabled and greyed, but its
                // Checked value is left as it was.
                _imageCaptured = value;
                if (_imageCaptured)
                {
                    IncludeCurrentCheckBox.Enabled = true;
                    IncludeCurrentCheckBox.ForeColor = SystemColors.ControlText;
                    return;
                }
                IncludeCurrentCheckBox.Enabled = false;
                IncludeCurrentCheckBox.ForeColor = SystemColors.AppWorkspace;
            }
        }

        public List<ReportListRowItem> CheckedItemList
        {
            // Each read clears and refills the same list instance, so a list obtained earlier
            // changes on the next read. Requires ItemList to have been set, which OnActivation
            // does through ClearList.
            get
            {
                if (_checkedItemList == null)
                {
                    _checkedItemList = new List<ReportListRowItem>();
                }
                else
                {
                    _checkedItemList.Clear();
                }
                foreach (ReportListRowItem item in _itemList.Where(item => item.IsChecked))
                {
                    // New ReportListRowItem instances are built from each checked item and
                    // returned, not the items held in _itemList.
                    _checkedItemList.Add(new ReportListRowItem(item));
                }
                return _checkedItemList;
            }
        }

        /// <summary>
        /// The previous list is cleared before a new one is taken. The value must not be null.
        /// </summary>
        public List<ReportListRowItem> ItemList
        {
            get { return _itemList; }
            set
            {
                // A different list passed in replaces the old one and the old one is emptied, so
                // any caller still holding the previous list will find it empty. Passing the same
                // list again keeps its contents and only rebuilds the rows.
                if (_itemList != null && !ReferenceEquals(_itemList, value))
                {
                    _itemList.Clear();
                    _itemList = null;
                }
                _itemList = value;
                ReCreateTouchListRows();
                if (_itemList.Count > 0)
                {
                    // Rebuilding the rows leaves the selection at -1, so a non-empty list selects
                    // its first row here. The header is cleared without its handler, which would
                    // uncheck the files just listed and drop the selection.
                    touchList1.SelectedIndex = 0;
                    HeaderCheckBox.CheckStateChanged -= HeaderCheckBoxCheckStateChanged;
                    HeaderCheckBox.Checked = false;
                    HeaderCheckBox.CheckStateChanged += HeaderCheckBoxCheckStateChanged;
                    HeaderCheckBox.Enabled = true;
                    return;
                }
                // With an empty list the handler may run, but it returns at once because there are
                // no items.
                HeaderCheckBox.Checked = false;
                HeaderCheckBox.Enabled = true;
            }
        }

        public void OnActivation()
        {
            // The twiddler and its decelerate thread are created only on the first activation and
            // kept for later ones.
            if (_twiddler == null)
            {
                _twiddler = new Twiddle
                {
                    AcceleratorProc = AccelerateLevel,
                    SleepTime = 350,
                    UpperLimit = 600
                };
                _twiddler.StartDecelerateThread();
            }
            // These subscriptions pair with the removals in OnDeactivation; activating twice
            // without deactivating would attach each handler twice.
            ReportNameLabel2.Click += ReportNameLabel2Click;
            LocationButton.Click += LocationButtonClick;
            BrowseLogoButton.Click += BrowseButtonClick;
            // Each activation starts with an empty file list.
            ClearList();
        }

        public void OnDeactivation()
        {
            ReportNameLabel2.Click -= ReportNameLabel2Click;
            LocationButton.Click -= LocationButtonClick;
            BrowseLogoButton.Click -= BrowseButtonClick;
        }

        /// <summary>
        /// Maps the twiddler's level to a row step that grows with the level. For example 2 gives
        /// 1, 10 gives 3 and 25 gives 8. Any level outside the listed ranges, including anything
        /// above 30, gives 10.
        /// </summary>
        private static double AccelerateLevel(double level)
        {
            if (level > 1d && level <= 3d) return 1d;
            if (level > 3d && level <= 9d) return 2d;
            if (level > 9d && level <= 12d) return 3d;
            if (level > 12d && level <= 15d) return 4d;
            if (level > 15d && level <= 18d) return 5d;
            if (level > 18d && level <= 21d) return 6d;
            if (level > 21d && level <= 24d) return 7d;
            if (level > 24d && level <= 27d) return 8d;
            if (level > 27d && level <= 30d) return 9d;
            return 10d;
        }

        private void ReportNameLabel2Click(object sender, EventArgs e)
        {
            var editorItem = new EditorItem
            {
                Title = "Report Name Editor",
                Label = "Name :",
                Text = ReportName,
                Key = ReportNameEditorKey,
                ButtonName = "Enter",
                Description = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("DialogMsgEditor")
            };
            // The editor's events are hooked only while this editor is open;
            // DialogMngrEditorDeactivateEvent removes both when it closes.
            _appCtrl.DialogMngr.ActivateEditorBox(editorItem);
            _appCtrl.DialogMngr.EditorTextChangedEvent += DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent += DialogMngrEditorDeactivateEvent;
        }

        private void DialogMngrEditorDeactivateEvent(object sender, EventArgs e)
        {
            _appCtrl.DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;
        }

        private void DialogMngrEditorTextChangedEvent(object sender, TwoParamEventArgs<int, string> e)
        {
            // Ignores text changes from editors opened with another key.
            if (e.Arg1 == ReportNameEditorKey)
            {
                ReportName = e.Arg2;
            }
        }

        private void LocationButtonClick(object sender, EventArgs e)
        {
            _appCtrl.ShowMessage("Loading File Browser.  Please wait...");
            var setupItem = new BrowserSetupItem
            {
                Title = "Report Location",
                Key = LocationBrowserKey,
                ButtonName = "Set Location",
                FilterExtensionList = null,
                DirectoryPath = _reportDirectory,
                Type = BrowserType.Folder,
                Description = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("DialogMsgSaveLocation")
            };
            // Checks the parent of the current report folder; if it does not exist, the browser
            // opens at the internal directory.
            if (!Directory.Exists(Path.GetDirectoryName(_reportDirectory)))
            {
                setupItem.DirectoryPath = Constants.InternalDirectory;
            }
            // Handlers are attached before the browser opens so that no event from it is missed,
            // and are removed when it closes.
            _appCtrl.DialogMngr.BrowserDeactivateEvent += DialogMngrBrowserDeactivateEvent;
            _appCtrl.DialogMngr.BrowserSetEvent += DialogMngrBrowserSetEvent;
            _appCtrl.DialogMngr.ActivateBrowser(setupItem);
        }

        private void DialogMngrBrowserSetEvent(object sender, TwoParamEventArgs<int, BrowserResultItem> e)
        {
            switch (e.Arg1)
            {
                case LocationBrowserKey:
                    // A null result leaves the location unchanged.
                    if (e.Arg2 != null)
                    {
                        ReportLocation = e.Arg2.DirectoryPath;
                    }
                    break;
                case FileBrowserKey:
                    if (e.Arg2 != null)
                    {
                        // Only entries of measurement type are kept; folders and other types in
                        // the selection are dropped before the files are appended.
                        List<SelectedFileItem> selectedList = e.Arg2.SelectedList;
                        List<string> fileList = selectedList
                            .Where(selectedFileItem => selectedFileItem.FileType == ExplorerFileType.Measurement)
                            .Select(selectedFileItem => selectedFileItem.FullName)
                            .ToList();
                        CreateItemList(fileList);
                    }
                    break;
            }
        }

        private void DialogMngrBrowserDeactivateEvent(object sender, EventArgs e)
        {
            // Shared by both browsers, so closing either one removes both handlers and restores
            // the default status message.
            _appCtrl.DialogMngr.BrowserDeactivateEvent -= DialogMngrBrowserDeactivateEvent;
            _appCtrl.DialogMngr.BrowserSetEvent -= DialogMngrBrowserSetEvent;
            _appCtrl.ShowDefaultMessage();
        }

        private void BrowseButtonClick(object sender, EventArgs e)
        {
            _appCtrl.ShowMessage("Loading File Browser.  Please wait...");
            var setupItem = new BrowserSetupItem
            {
                Title = "File Explorer",
                Key = FileBrowserKey,
                ButtonName = "Enter",
                FilterExtensionList = new[] { SSConstants.FileExtensionStrings[15] },
                DirectoryPath = Path.GetDirectoryName(BrowserLocation),
                Type = BrowserType.FileList,
                Description = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("DialogMsgChooseMultiFiles")
            };
            // If BrowserLocation is null or has no existing parent folder, Path.GetDirectoryName
            // returns null or a missing path, Directory.Exists returns false, and the browser
            // opens at the internal directory.
            if (!Directory.Exists(setupItem.DirectoryPath))
            {
                setupItem.DirectoryPath = Constants.InternalDirectory;
            }
            _appCtrl.DialogMngr.BrowserDeactivateEvent += DialogMngrBrowserDeactivateEvent;
            _appCtrl.DialogMngr.BrowserSetEvent += DialogMngrBrowserSetEvent;
            _appCtrl.DialogMngr.ActivateBrowser(setupItem);
        }

        private void ClearRows()
        {
            if (touchList1 != null && touchList1.Rows != null)
            {
                touchList1.Rows.Clear();
            }
        }

        private void ReCreateTouchListRows()
        {
            // A rebuild with no argument leaves nothing selected.
            ReCreateTouchListRows(-1);
        }

        private void ReCreateTouchListRows(int index)
        {
            lock (_rowUpdateLock)
            {
                ClearRows();
                if (_itemList != null)
                {
                    foreach (ReportListRowItem item in _itemList)
                    {
                        int rowType = (int)item.RowType;
                        int selectedRowType = (int)item.SelectedRowType;
                        // Unselectable items use their normal row type for both states, so
                        // selecting them would not change their look.
                        Row row = item.IsSelectable
                                      ? new Row(rowType, selectedRowType)
                                      : new Row(rowType, rowType) { IsSelectable = false };
                        touchList1.Rows.Add(row);
                    }
                }
                // Set inside the lock so that the selection always refers to the rows just built.
                touchList1.SelectedIndex = index;
            }
        }

        private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            // The touch list asks for each cell as it draws; a temporary Graphics is created for
            // the call and disposed after it.
            using (Graphics graphics = CreateGraphics())
            {
                RowItem item;
                GatheringItem(out item, args.RowIndex, args.RowItemStyle, graphics);
                args.Item = item;
            }
        }

        internal void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle, Graphics gxoff)
        {
            // Indexes outside the item list get an empty RowItem, so a row left over from an
            // earlier list draws blank.
            if (_itemList == null || aRowIndex < 0 || aRowIndex >= _itemList.Count)
            {
                anItem = new RowItem();
                return;
            }
            if (aRowItemStyle is ItemStyleText)
            {
                string text = "";
                // Only the text style named "ItemStyleText1" in the designer shows the file path;
                // other text styles draw empty text.
                if (aRowItemStyle.Name.Equals("ItemStyleText1") && _itemList[aRowIndex].Text != null)
                {
                    string fullName = _itemList[aRowIndex].Text;
                    string displayText = fullName;
                    if (fullName.Contains(Constants.InternalDirectory) || fullName.Contains(_internalDir))
                    {
                        // Same shortening as ReportLocation, so a listed file path is shown
                        // without its "User" folder.
                        displayText = fullName.Replace("\\User\\", "\\");
                    }
                    text = displayText;
                }
                anItem = new RowItemText { Text = text };
                return;
            }
            if (aRowItemStyle is ItemStyleRectangle)
            {
                anItem = new RowItemRectangle();
                return;
            }
            if (aRowItemStyle is ItemStyleCheckBox)
            {
                // The check mark is read from the item each time the cell is gathered, so changing
                // IsChecked takes effect on the next redraw.
                anItem = new RowItemCheckBox { Checked = _itemList[aRowIndex].IsChecked };
                return;
            }
            anItem = new RowItem();
        }

        public void ClearList()
        {
            // Goes through the ItemList setter so the rows are rebuilt and the header is reset.
            ItemList = new List<ReportListRowItem>();
        }

        private void CreateItemList(ICollection<string> fileList)
        {
            // Existing items keep their order and new files follow with consecutive RowIndex
            // values. For example, with 2 existing items and 3 new files the new rows get indices
            // 2, 3 and 4.
            int rowIndex = 0;
            var newList = new List<ReportListRowItem>();
            if (_itemList != null)
            {
                for (int i = 0; i < _itemList.Count; i++)
                {
                    // New items are built from the current ones because assigning ItemList below
                    // empties the old list.
                    newList.Add(new ReportListRowItem(_itemList[i]));
                    rowIndex++;
                }
            }
            if (fileList != null && fileList.Count > 0)
            {
                // Duplicates are not filtered, so picking a file already listed adds it as another
                // row. New files start checked.
                foreach (string file in fileList)
                {
                    var item = new ReportListRowItem
                    {
                        IsChecked = true,
                        IsSelectable = true,
                        Text = file,
                        RowIndex = rowIndex,
                        RowType = VIPReportListRowTypes.NormalRow,
                        SelectedRowType = VIPReportListRowTypes.NormalRow
                    };
                    newList.Add(item);
                    rowIndex++;
                }
            }
            ItemList = newList;
        }

        private void TouchList1RowItemClicked(object sender, RowItemClickedEventArgs args)
        {
            int rowIndex = args.RowIndex;
            string itemName = args.Name;
            // The clicked cell is found by row index and item style name; only a checkbox cell
            // updates the item's check state.
            RowItem rowItem = touchList1.Rows[rowIndex].Items[itemName];
            var checkBox = rowItem as RowItemCheckBox;
            if (checkBox != null)
            {
                _itemList[args.RowIndex].IsChecked = checkBox.Checked;
            }
        }

        private void HeaderCheckBoxCheckStateChanged(object sender, EventArgs e)
        {
            if (_itemList == null || _itemList.Count == 0)
            {
                return;
            }
            // Every item takes the header's state, then the rows are rebuilt, which also clears
            // the selection.
            if (HeaderCheckBox.Checked)
            {
                foreach (ReportListRowItem item in _itemList)
                {
                    item.IsChecked = true;
                }
            }
            else
            {
                foreach (ReportListRowItem item in _itemList)
                {
                    item.IsChecked = false;
                }
            }
            ReCreateTouchListRows();
        }

        public void HandleKeyTwiddle(bool isUp)
        {
            int steps = 0;
            double value = 1d;
            try
            {
                try
                {
                    // Forward steps are positive and backward steps are negated. Without a
                    // twiddler the value stays 1, so either direction moves one row forward.
                    if (isUp)
                    {
                        if (_twiddler != null)
                        {
                            value = _twiddler.TwiddleForWard().Invoke();
                        }
                    }
                    else if (_twiddler != null)
                    {
                        value = -_twiddler.TwiddleBackward().Invoke();
                    }
                    // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                    // number, so 2.5 gives 2 and 3.5 gives 4.
                    steps = Convert.ToInt32(value);
                }
                catch (Exception)
                {
                    // A failed twiddle still moves the selection by one row.
                    steps = 1;
                }
            }
            finally
            {
                // The move runs in finally, so every key press moves the selection, even after an
                // error.
                MoveSelection(steps);
            }
        }

        /// <summary>
        /// Moves the selection by num rows, skips rows that cannot be selected in the direction of
        /// travel, then clamps to the list. For example, with row 2 selected and step = 3, the
        /// target is row 5. If that row is unselectable, the search continues at row 6, 7 and so
        /// on. When step is zero the search runs upward.
        /// </summary>
        internal void MoveSelection(int step)
        {
            // Starts from the current selection, which may be -1 after a rebuild. For example,
            // with -1 selected and step 1 the target is row 0.
            int index = touchList1.SelectedIndex;
            int increment = -1;
            if (_itemList != null)
            {
                index += step;
                if (step > 0)
                {
                    increment = 1;
                }
                index = GetSelectableRow(index, increment);
                // After skipping, the index is clamped to the list, so moving past either end
                // stops on the first or last row.
                if (index < 0)
                {
                    index = 0;
                }
                else if (index >= _itemList.Count)
                {
                    index = _itemList.Count - 1;
                }
                touchList1.SelectedIndex = index;
                // The list is redrawn so the moved cursor shows at once.
                touchList1.ForceRefresh();
            }
        }

        private int GetSelectableRow(int rowIdx, int incrementValue)
        {
            // Indexes outside the rows are returned unchanged and left for the caller to clamp.
            int result = rowIdx;
            if (rowIdx < touchList1.Rows.Count && rowIdx >= 0)
            {
                Row row = touchList1.Rows[rowIdx];
                if (!row.IsSelectable)
                {
                    // Steps on in the same direction until a selectable row or the end of the rows
                    // is reached. For example, starting at 5 with increment 1, if rows 5 and 6 are
                    // unselectable the result is 7.
                    rowIdx += incrementValue;
                    result = GetSelectableRow(rowIdx, incrementValue);
                }
            }
            return result;
        }
    }
}
