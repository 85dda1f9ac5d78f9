/*
 * Lists one folder, or the drives, in a touch list and turns taps, holds, keys and knob turns into
 * selection moves and node events. ShowList, under a lock, clears _items and builds a new root
 * Pathnode, then adds either the drive entries or the node chain and the folder's contents, sorts
 * them and rebuilds the rows. The rows carry only a style, and each cell is fetched from _items by
 * row index in TouchList1GatheringItemEvent, so _items and the rows must be rebuilt together.
 * Header taps and SortColumn reorder _items in place, and LayoutColumns keeps the cells and
 * headers lined up on resize. The twiddler is made on activation and stopped on deactivation or
 * disposal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvreRex;
using ZENDARO.Common.Events;
using ZENDARO.Common.Twiddler;
using ZENDARO.Common.Utilities;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Gui.Properties;
using ZENDARO.SysServices;
using Timer = System.Windows.Forms.Timer;
using RowStyle = EvreRex.RowStyle;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    /// <summary>
    /// The file list of the save/recall and file browser dialogs. It lists the folders and then
    /// the files of one folder, in the columns name, type, size and modified, sorted by the column
    /// whose header was tapped last (tapping it again turns the order round). At the top (the path
    /// "\" or "DRIVE") it lists the storage drives: the internal memory and the USB drives that
    /// are present. Files are shown when their extension is in ExtensionList ("*" or no list:
    /// all). With HasCheckBox each row has a check box, and SelectedList gives the checked files.
    /// A tap on a row raises NodeClickedEvent, a second tap on the same row within the double-click
    /// time NodeDoubleClickedEvent, and holding a row PressAndHoldEvent. The breadcrumb shows the
    /// path of the folder listed.
    /// </summary>
    public class Explorer : UserControl, IFileExplorer
    {
        /// <summary>
        /// FullPath of the top node (the drive level), as the breadcrumb reports it.
        /// </summary>
        private const string RootPath = "DRIVE";

        /// <summary>
        /// Milliseconds a row has to be held for PressAndHoldEvent.
        /// </summary>
        private const int PressAndHoldTime = 1000;

        /// <summary>
        /// These are indexes into touchList1.RowStyles, where InitializeComponent adds the normal
        /// style first and the check box style second, so they must follow that order.
        /// </summary>
        private const int NormalRowStyle = 0;
        private const int CheckRowStyle = 1;
        /// <summary>
        /// The height of every row in pixels; PageRows divides the list height by it.
        /// </summary>
        private const int RowHeight = 36;
        /// <summary>
        /// The check box and icon columns keep these fixed widths, and LayoutColumns shares the
        /// rest of the width among the text columns.
        /// </summary>
        private const int CheckWidth = 30;
        private const int IconWidth = 30;

        /// <summary>
        /// Holds one entry per row, in display order: a touch list row index is an index here, so
        /// every change to this list must be followed by ReCreateRows.
        /// </summary>
        private readonly List<FileExplorerItem> _items = new List<FileExplorerItem>();
        /// <summary>
        /// Only ShowList takes this lock, for the time it rebuilds _items and the rows.
        /// </summary>
        private readonly object _lockObj = new object();
        private readonly Timer _holdTimer;
        /// <summary>
        /// Replaced on every ShowList, so nodes from an earlier listing do not hang under the
        /// current root.
        /// </summary>
        private Pathnode _rootNode;
        private Pathnode _currentNode;
        private string _currentPath = @"\";
        private string[] _extensionList;
        private bool _hasCheckBox;
        private SortOrder _sortOrder = SortOrder.Ascending;
        private FileInfoOrder _sortType = FileInfoOrder.Name;
        private Breadcrumb _breadcrumb;
        private Twiddle _twiddler;
        /// <summary>
        /// This is the tick count of the last tap; while _previousClickRow is -1, no tap counts as
        /// a second tap, whatever value this holds.
        /// </summary>
        private int _previousClick = SystemInformation.DoubleClickTime;
        private int _previousClickRow = -1;
        /// <summary>
        /// The row under the finger since MouseDown, or -1; HoldTimerTick reads it.
        /// </summary>
        private int _holdRow = -1;
        /// <summary>
        /// The cached number of rows per page, where 0 means measure again; it is reset whenever
        /// the rows or the column layout change.
        /// </summary>
        private int _pageRows;

        private Panel _headerPanel;
        private ExplorerColumnHeader _nameHeader;
        private ExplorerColumnHeader _typeHeader;
        private ExplorerColumnHeader _sizeHeader;
        private ExplorerColumnHeader _modifiedHeader;
        private EvreRex.TouchList touchList1;
        private RowStyle _normalRowStyle;
        private RowStyle _checkRowStyle;
        private TImageList _checkBoxImageList;
        private TImageList _iconImageList;

        public event EventHandler<OneParamEventArg<Pathnode>> NodeClickedEvent;
        public event EventHandler<OneParamEventArg<Pathnode>> NodeDoubleClickedEvent;
        public event EventHandler<OneParamEventArg<Pathnode>> PressAndHoldEvent;

        public Explorer()
        {
            // These are set on the Row type, before any row exists, so a row made without its own
            // styles uses style 0 both when selected and when not.
            Row.DefaultNormalRowStyle = 0;
            Row.DefaultSelectedRowStyle = 0;
            InitializeComponent();

            _holdTimer = new Timer { Interval = PressAndHoldTime };
            _holdTimer.Tick += HoldTimerTick;

            // The header texts and sort arrows need the headers that InitializeComponent creates,
            // so these calls follow it.
            UpdateHeaderNames();
            ShowSortOrder();
        }

        #region Properties

        /// <summary>
        /// The breadcrumb that shows the path of the folder listed.
        /// </summary>
        public Breadcrumb Breadcrumb
        {
            get { return _breadcrumb; }
            set
            {
                _breadcrumb = value;
                // A breadcrumb attached after a listing shows the current folder at once; before
                // the first ShowList, _currentNode is still null.
                if (_breadcrumb != null)
                {
                    _breadcrumb.Node = _currentNode;
                }
            }
        }

        /// <summary>
        /// The folder listed ("\" at the drive level); a path set here is listed by the next
        /// ShowList or RefreshList of it.
        /// </summary>
        public string CurrentPath
        {
            get { return _currentPath; }
            // Every spelling of the top level ("", "\", "/", "DRIVE") is stored as "\", the same
            // value ShowList leaves after listing the drives.
            set { _currentPath = IsRootPath(value) ? @"\" : value; }
        }

        /// <summary>
        /// Extensions of the files listed, e.g. ".stp"; "*" or no list shows every file.
        /// </summary>
        public string[] ExtensionList
        {
            get { return _extensionList; }
            set { _extensionList = value; }
        }

        /// <summary>
        /// Whether each row has a check box for choosing several files.
        /// </summary>
        public bool HasCheckBox
        {
            get { return _hasCheckBox; }
            set
            {
                // Setting the same value again returns here and does not rebuild the rows.
                if (_hasCheckBox == value)
                {
                    return;
                }
                _hasCheckBox = value;
                // The rows are rebuilt with the other row style and the selection is kept by
                // index; the check marks stay on the items in _items.
                ReCreateRows(touchList1.SelectedIndex);
            }
        }

        /// <summary>
        /// The checked files, or with no check boxes the selected row.
        /// </summary>
        public List<SelectedFileItem> SelectedList
        {
            get
            {
                // Without check boxes, the list holds at most one entry, and it is empty when no
                // row is selected.
                if (!_hasCheckBox)
                {
                    var selected = SelectedItem;
                    return selected == null ? new List<SelectedFileItem>() : new List<SelectedFileItem> { selected };
                }
                // IsChecked is kept on the items, so checks survive ReCreateRows but not a new
                // ShowList, which clears _items; a folder whose box was tapped is included too.
                return _items.Where(item => item.IsChecked)
                             .Select(item => new SelectedFileItem(item.FullName, item.FileType))
                             .ToList();
            }
        }

        /// <summary>
        /// The selected row, or null.
        /// </summary>
        public SelectedFileItem SelectedItem
        {
            get
            {
                var index = touchList1.SelectedIndex;
                // This covers a selection of -1 and any index past the end of _items.
                if (index < 0 || index >= _items.Count)
                {
                    return null;
                }
                return new SelectedFileItem(_items[index].FullName, _items[index].FileType);
            }
        }

        public SortOrder SortOrder
        {
            get { return _sortOrder; }
        }

        public FileInfoOrder SortType
        {
            get { return _sortType; }
        }

        public Font HeaderFont
        {
            get { return _nameHeader.Font; }
            // Reading gives the name header's font; setting gives all four headers that font.
            set
            {
                foreach (var header in Headers)
                {
                    header.Font = value;
                }
            }
        }

        private IEnumerable<ExplorerColumnHeader> Headers
        {
            // Returns a new array on each read, in column order: name, type, size, modified.
            get { return new[] { _nameHeader, _typeHeader, _sizeHeader, _modifiedHeader }; }
        }

        #endregion

        #region Listing

        /// <summary>
        /// Lists the folder (or the drives for "\", "DRIVE" or a folder that is gone) and returns
        /// the number of folders and files listed.
        /// </summary>
        public int ShowList(string path)
        {
            lock (_lockObj)
            {
                _items.Clear();
                // Each listing starts from a new root node, whose FullPath is "DRIVE", so nodes
                // handed out by an earlier listing are not part of this tree.
                _rootNode = new Pathnode(ResourceManager.Instance.GetString("Drive"), RootPath) { IsFolder = true, FileType = ExplorerFileType.Folder };

                // A folder that no longer exists falls back to the drive list instead of failing
                // to list.
                if (IsRootPath(path) || !Directory.Exists(path))
                {
                    _currentPath = @"\";
                    _currentNode = _rootNode;
                    AddDrives();
                }
                else
                {
                    _currentPath = path;
                    // The node chain is built first, because AddFolderContent hangs each child
                    // node under _currentNode; the drive list skips SortItems and keeps the order
                    // AddDrives gives it.
                    _currentNode = CreateNodeChain(path);
                    AddFolderContent(path);
                    SortItems();
                }

                // Selects the first row, or nothing (-1) when the list is empty.
                ReCreateRows(_items.Count > 0 ? 0 : -1);
                if (_breadcrumb != null)
                {
                    _breadcrumb.Node = _currentNode;
                }
                // The count includes the folders as well as the files.
                return _items.Count;
            }
        }

        /// <summary>
        /// Lists the current folder again, keeping the selected row where it still exists.
        /// </summary>
        public void RefreshList()
        {
            // The index is taken before ShowList resets the selection to row 0; if row 5 was
            // selected and the folder now has 4 entries, the selection stays at row 0.
            var selected = touchList1.SelectedIndex;
            ShowList(_currentPath);
            if (selected >= 0 && selected < _items.Count)
            {
                UpdateSelectIndex(selected);
            }
        }

        /// <summary>
        /// Sorts by the column (a FileInfoOrder) in the order given; None keeps the folder's own
        /// order.
        /// </summary>
        public void SortColumn(SortOrder type, int column)
        {
            // The order and the column are stored even at the drive level, so they take effect in
            // the next folder listed.
            _sortOrder = type;
            _sortType = (FileInfoOrder)column;
            ShowSortOrder();
            // The drive list is never re-sorted, so internal memory stays at the top.
            if (_currentNode != null && _currentNode != _rootNode)
            {
                SortItems();
                ReCreateRows(_items.Count > 0 ? 0 : -1);
            }
        }

        private static bool IsRootPath(string path)
        {
            // Null, empty, "\", "/" and "DRIVE" all mean the drive level.
            return string.IsNullOrEmpty(path) || path == @"\" || path == "/" || path == RootPath;
        }

        private void AddDrives()
        {
            // Internal memory is always the first drive, stored without its trailing backslash so
            // the duplicate check below can match it against "\" plus a card name.
            var drives = new List<KeyValuePair<string, FileTypeIcons>>
                {
                    new KeyValuePair<string, FileTypeIcons>(Constants.InternalDirectory.TrimEnd('\\'), FileTypeIcons.Mount)
                };
            foreach (var usb in new[] { Constants.UsbDirectory, Constants.Usb2Directory })
            {
                // A USB folder is listed only if it exists.
                if (Directory.Exists(usb))
                {
                    drives.Add(new KeyValuePair<string, FileTypeIcons>(usb, FileTypeIcons.USB));
                }
            }
            foreach (var card in FileHelper.GetStorageCardNames())
            {
                var cardPath = @"\" + card;
                // A card whose path, ignoring case, is already in the list is skipped, so the same
                // folder is never listed twice.
                if (drives.All(d => !string.Equals(d.Key, cardPath, StringComparison.OrdinalIgnoreCase)))
                {
                    drives.Add(new KeyValuePair<string, FileTypeIcons>(cardPath, FileTypeIcons.USB));
                }
            }

            foreach (var drive in drives)
            {
                // The item and its child node under the new root carry the same drive path.
                var name = DriveName(drive.Key);
                var node = _rootNode.AddChild(name, drive.Key);
                node.IsFolder = true;
                node.FileType = ExplorerFileType.Folder;
                // The enum value is used as the image index, so FileTypeIcons must follow the
                // order in which InitializeComponent adds the icons to _iconImageList.
                _items.Add(new FileExplorerItem(name)
                    {
                        FullName = drive.Key,
                        FileType = ExplorerFileType.Folder,
                        Type = ResourceManager.Instance.GetString("Folder"),
                        Node = node,
                        IsSelectable = true,
                        ImageIndex = (int)drive.Value
                    });
            }
        }

        private static string DriveName(string drivePath)
        {
            // Internal memory has its own resource name; any other drive is looked up by its path
            // with the leading backslashes removed.
            if (string.Equals(drivePath, Constants.InternalDirectory.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
            {
                return ResourceManager.Instance.GetString("Internal");
            }
            return ResourceManager.Instance.GetString(drivePath.TrimStart('\\'));
        }

        /// <summary>
        /// The nodes from the top down to the folder: the drive the folder lies on, then its
        /// folders (or, off the drives, every folder from the file system's root).
        /// </summary>
        private Pathnode CreateNodeChain(string path)
        {
            // For a drive path D and the path D\a\b\: trimmed is D\a\b, a drive node D goes under
            // the root, rest is \a\b, and the loop adds the nodes D\a and D\a\b.
            var trimmed = path.TrimEnd('\\');
            var node = _rootNode;
            var rest = trimmed;

            var internalPath = Constants.InternalDirectory.TrimEnd('\\');
            // A drive matches only exactly or when followed by a backslash, so a longer sibling
            // name that merely begins with a drive path is not taken for that drive.
            var drivePath = new[] { internalPath, Constants.UsbDirectory, Constants.Usb2Directory }
                .FirstOrDefault(d => trimmed.Equals(d, StringComparison.OrdinalIgnoreCase)
                                     || trimmed.StartsWith(d + @"\", StringComparison.OrdinalIgnoreCase));
            if (drivePath != null)
            {
                node = node.AddChild(DriveName(drivePath), drivePath);
                node.IsFolder = true;
                rest = trimmed.Substring(drivePath.Length);
            }
            else
            {
                // Off the drives, folders hang straight under the root and their paths are built
                // from "\": "\Windows\Temp" gives the nodes "\Windows" and "\Windows\Temp".
                drivePath = string.Empty;
            }

            var fullPath = drivePath;
            foreach (var folder in rest.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                fullPath += @"\" + folder;
                node = node.AddChild(folder, fullPath);
                node.IsFolder = true;
            }
            // Only the last node, the folder being listed, gets the folder file type; the nodes
            // above it are only marked IsFolder.
            node.FileType = ExplorerFileType.Folder;
            return node;
        }

        private void AddFolderContent(string path)
        {
            var folder = new DirectoryInfo(path);
            // A single backslash is put back after trimming, so both "x\" and "x" give child paths
            // of the form "x\name".
            var folderPath = path.TrimEnd('\\') + @"\";
            // Folders are listed whatever the extension list says.
            foreach (var directory in folder.GetDirectories())
            {
                var node = _currentNode.AddChild(directory.Name, folderPath + directory.Name);
                node.IsFolder = true;
                node.FileType = ExplorerFileType.Folder;
                _items.Add(new FileExplorerItem(directory.Name)
                    {
                        FullName = folderPath + directory.Name,
                        FileType = ExplorerFileType.Folder,
                        Type = ResourceManager.Instance.GetString("Folder"),
                        Modified = directory.LastWriteTime,
                        Node = node,
                        IsSelectable = true,
                        ImageIndex = (int)FileTypeIcons.Folder
                    });
            }

            foreach (var file in folder.GetFiles())
            {
                if (!IsListed(file.Extension))
                {
                    continue;
                }

                var fileType = GetExplorerFileType(file.Extension);
                var fullName = folderPath + file.Name;
                var node = _currentNode.AddChild(file.Name, fullName);
                node.IsFolder = false;
                node.FileType = fileType;
                // Setup and image files get their own icons; every other listed file gets the
                // plain file icon.
                _items.Add(new FileExplorerItem(file.Name)
                    {
                        FullName = fullName,
                        FileType = fileType,
                        Type = FileHelper.GetFileType(file.Name, file.Extension) ?? string.Empty,
                        Length = file.Length,
                        Modified = file.LastWriteTime,
                        Extension = file.Extension,
                        Node = node,
                        IsSelectable = true,
                        ImageIndex = (int)(fileType == ExplorerFileType.Setup ? FileTypeIcons.Setup
                                               : fileType == ExplorerFileType.Image ? FileTypeIcons.Image
                                               : FileTypeIcons.File)
                    });
            }
        }

        private bool IsListed(string extension)
        {
            if (_extensionList == null || _extensionList.Length == 0 || _extensionList.Contains("*"))
            {
                return true;
            }
            // FileInfo.Extension includes the dot and the comparison ignores case, so ".STP"
            // matches ".stp" while "stp" matches nothing.
            return _extensionList.Any(e => string.Equals(e, extension, StringComparison.OrdinalIgnoreCase));
        }

        private static ExplorerFileType GetExplorerFileType(string extension)
        {
            // The comparison against FileExtensionStrings is exact, so it can match only entries
            // written in lower case; a file with no extension becomes a measurement file.
            var ext = extension.ToLowerInvariant();
            if (ext == SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.Setup])
            {
                return ExplorerFileType.Setup;
            }
            if (ext == SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.Png]
                || ext == SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.JPEG]
                || ext == SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.Bmp]
                || ext == SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.Gif])
            {
                return ExplorerFileType.Image;
            }
            return ExplorerFileType.Measurement;
        }

        /// <summary>
        /// Folders first, then files, each by the sort column in the sort order.
        /// </summary>
        private void SortItems()
        {
            // None leaves _items in the order AddFolderContent built it: folders, then files, each
            // in the order the file system returned them.
            if (_sortOrder == SortOrder.None)
            {
                return;
            }

            Comparison<FileExplorerItem> byColumn;
            switch (_sortType)
            {
                case FileInfoOrder.Type:
                    // Ties in type are broken by name, so files of one type stay alphabetical.
                    byColumn = (a, b) =>
                        {
                            var result = string.Compare(a.Type, b.Type, StringComparison.OrdinalIgnoreCase);
                            return result != 0 ? result : string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
                        };
                    break;
                case FileInfoOrder.Size:
                    // The size and date columns have no tie-breaker, and List.Sort is not stable,
                    // so items with the same size or date may come out in any order.
                    byColumn = (a, b) => a.Length.CompareTo(b.Length);
                    break;
                case FileInfoOrder.Modified:
                    byColumn = (a, b) => a.Modified.CompareTo(b.Modified);
                    break;
                default:
                    byColumn = (a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
                    break;
            }

            // Descending flips the sign of every comparison: for sizes 10 and 20, ascending yields
            // -1 and 10 comes first, while descending yields +1 and 20 comes first. Folders come
            // before files either way.
            var direction = _sortOrder == SortOrder.Descending ? -1 : 1;
            var sorted = _items.Where(i => i.FileType == ExplorerFileType.Folder).ToList();
            var files = _items.Where(i => i.FileType != ExplorerFileType.Folder).ToList();
            sorted.Sort((a, b) => direction * byColumn(a, b));
            files.Sort((a, b) => direction * byColumn(a, b));
            sorted.AddRange(files);
            _items.Clear();
            _items.AddRange(sorted);
        }

        private void ReCreateRows(int selectedIndex)
        {
            // Rows are placeholders that hold only a style; their cells are read from _items on
            // demand in TouchList1GatheringItemEvent.
            touchList1.Rows.Clear();
            var style = _hasCheckBox ? CheckRowStyle : NormalRowStyle;
            foreach (var item in _items)
            {
                // An item that is not selectable gets a row that cannot be selected; every item
                // built in this class is selectable.
                touchList1.Rows.Add(item.IsSelectable ? new Row(style, style) : new Row(style, style) { IsSelectable = false });
            }
            // Reset so that PageRows measures the page again.
            _pageRows = 0;
            UpdateSelectIndex(selectedIndex);
        }

        #endregion

        #region Keys and selection

        public void MoveSelection(int step)
        {
            // An empty list has nothing to move to, so the selection is left alone.
            if (_items.Count == 0)
            {
                return;
            }
            // The result is clamped to the list: from row 2, a step of -5 stops at row 0; from row
            // 8 of 10, a step of +5 stops at row 9; with nothing selected (-1), a step of 1
            // selects row 0.
            var index = touchList1.SelectedIndex + step;
            if (index < 0)
            {
                index = 0;
            }
            else if (index >= _items.Count)
            {
                index = _items.Count - 1;
            }
            UpdateSelectIndex(index);
        }

        /// <summary>
        /// Twiddle steps move the selection, more rows per step the faster the knob turns.
        /// </summary>
        public void HandleKeyTwiddle(bool isUp)
        {
            // Without a twiddler, before OnActivation or after OnDeactivation, each step moves one
            // row.
            double lineCount = 1;
            if (_twiddler != null)
            {
                // Each call returns a function, which is then called for the row count; the
                // backward count is negated so that it moves toward row 0.
                lineCount = isUp ? _twiddler.TwiddleForWard()() : -_twiddler.TwiddleBackward()();
            }
            else if (!isUp)
            {
                lineCount = -1;
            }

            int line;
            try
            {
                // Convert.ToInt32 rounds halves to even (2.5 gives 2) and throws OverflowException
                // for NaN or values outside int; in that case one row is used instead.
                line = Convert.ToInt32(lineCount);
            }
            catch (Exception)
            {
                line = isUp ? 1 : -1;
            }
            MoveSelection(line);
        }

        /// <summary>
        /// Enter opens the selected folder or picks the selected file, as a double tap does; with
        /// check boxes it checks or unchecks the selected file.
        /// </summary>
        public void HandleKeyEnter()
        {
            var index = touchList1.SelectedIndex;
            if (index < 0 || index >= _items.Count)
            {
                return;
            }

            var item = _items[index];
            // With check boxes, Enter on a file only toggles its check, while Enter on a folder
            // still raises the double-tap event.
            if (_hasCheckBox && item.FileType != ExplorerFileType.Folder)
            {
                item.IsChecked = !item.IsChecked;
                touchList1.ForceRefresh();
                return;
            }
            OnNodeDoubleClickedEvent(item.Node);
        }

        public void TopOfList()
        {
            UpdateSelectIndex(_items.Count > 0 ? 0 : -1);
        }

        public void BottomOfList()
        {
            // On an empty list this selects -1, which means nothing is selected.
            UpdateSelectIndex(_items.Count - 1);
        }

        public void PageDown()
        {
            MoveSelection(PageRows);
        }

        public void PageUp()
        {
            MoveSelection(-PageRows);
        }

        /// <summary>
        /// The list is put away: a hold or a first tap in progress no longer counts.
        /// </summary>
        public void HandleInactive()
        {
            _holdTimer.Stop();
            _holdRow = -1;
            _previousClickRow = -1;
        }

        public void OnActivation()
        {
            // Created once: a second OnActivation keeps the twiddler and its thread that are
            // already running.
            if (_twiddler == null)
            {
                _twiddler = new Twiddle();
                // Levels above 1 up to 5 give 1 row per step, up to 10 give 2, up to 15 give 3 and
                // up to 20 give 4; any other level gives 5.
                _twiddler.AcceleratorProc = level =>
                    (level > 1 && level <= 5) ? 1 :
                    (level > 5 && level <= 10) ? 2 :
                    (level > 10 && level <= 15) ? 3 :
                    (level > 15 && level <= 20) ? 4 : 5;
                _twiddler.StartDecelerateThread();
            }
        }

        public void OnDeactivation()
        {
            HandleInactive();
            if (_twiddler != null)
            {
                // The decelerate thread is stopped before the twiddler is dropped, so
                // HandleKeyTwiddle falls back to single steps.
                _twiddler.StopDecelerateThread();
                _twiddler = null;
            }
        }

        private int PageRows
        {
            get
            {
                if (_pageRows == 0)
                {
                    // Measured on first use after a layout change or a row rebuild: a list 188
                    // pixels high gives 188 / 36 = 5 rows. The minimum of 1 means that paging
                    // always moves the selection.
                    _pageRows = Math.Max(1, touchList1.ClientRectangle.Height / RowHeight);
                }
                return _pageRows;
            }
        }

        private void UpdateSelectIndex(int index)
        {
            touchList1.SelectedIndex = index;
            // EnsureVisible is called only for a real row; an index of -1 just clears the
            // selection.
            if (index >= 0)
            {
                touchList1.EnsureVisible(index);
            }
            touchList1.ForceRefresh();
        }

        #endregion

        #region Touch list events

        private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            // A row index outside _items gets an empty cell.
            if (args.RowIndex < 0 || args.RowIndex >= _items.Count)
            {
                args.Item = new RowItem();
                return;
            }

            var item = _items[args.RowIndex];
            // The kind of cell follows the item style's type, and a text cell chooses its column
            // by the style's name.
            if (args.RowItemStyle is ItemStyleCheckBox)
            {
                args.Item = new RowItemCheckBox { Checked = item.IsChecked };
            }
            else if (args.RowItemStyle is ItemStyleImage)
            {
                args.Item = new RowItemImage { ImageIndex = item.ImageIndex };
            }
            else if (args.RowItemStyle is ItemStyleText)
            {
                args.Item = new RowItemText { Text = ColumnText(item, args.RowItemStyle.Name) };
            }
            else
            {
                args.Item = new RowItem();
            }
        }

        private static string ColumnText(FileExplorerItem item, string column)
        {
            switch (column)
            {
                case "Name":
                    return item.Name;
                case "Type":
                    return item.Type ?? string.Empty;
                case "Size":
                    // Folders show no size; for a file, the byte count is passed to FormatSize as
                    // invariant-culture text.
                    return item.FileType == ExplorerFileType.Folder ? string.Empty : FileHelper.FormatSize(item.Length.ToString(CultureInfo.InvariantCulture));
                case "Modified":
                    // A default DateTime means there is no date, as on the drive rows, for which
                    // AddDrives sets none; "g" gives the short date and time in the current
                    // culture.
                    return item.Modified == default(DateTime) ? string.Empty : item.Modified.ToString("g", CultureInfo.CurrentCulture);
                default:
                    return string.Empty;
            }
        }

        private void TouchList1RowItemClicked(object sender, RowItemClickedEventArgs args)
        {
            if (args.RowIndex < 0 || args.RowIndex >= _items.Count)
            {
                return;
            }

            var item = _items[args.RowIndex];
            RowItem rowItem;
            // Only a tap on the check box cell copies its Checked state to the item; a tap on any
            // other cell leaves the check as it was.
            if (_hasCheckBox && touchList1.Rows[args.RowIndex].Items.TryGetValue(args.Name, out rowItem) && rowItem is RowItemCheckBox)
            {
                item.IsChecked = ((RowItemCheckBox)rowItem).Checked;
            }

            var current = Environment.TickCount;
            // The int subtraction is unchecked, so it still gives the small right delta when
            // TickCount wraps. With DoubleClickTime at 500, taps on row 3 at 10000 and 10300 ms
            // give a delta of 300, which counts as a double tap.
            var delta = current - _previousClick;
            if (delta <= SystemInformation.DoubleClickTime && _previousClickRow == args.RowIndex)
            {
                // A double tap raises only the double event here; its first tap already raised
                // NodeClickedEvent.
                OnNodeDoubleClickedEvent(item.Node);
            }
            else
            {
                OnNodeClickedEvent(item.Node);
            }
            // These are stored after every tap, so a third quick tap on the same row counts as
            // another double tap.
            _previousClick = current;
            _previousClickRow = args.RowIndex;
        }

        private void TouchList1MouseDown(object sender, MouseEventArgs e)
        {
            // The timer restarts on each press and runs only over a real row; a release before
            // PressAndHoldTime stops it.
            _holdRow = touchList1.GetRowIndexAtPoint(e.X, e.Y);
            _holdTimer.Stop();
            if (_holdRow >= 0 && _holdRow < _items.Count)
            {
                _holdTimer.Start();
            }
        }

        private void TouchList1MouseUp(object sender, MouseEventArgs e)
        {
            _holdTimer.Stop();
            _holdRow = -1;
        }

        private void HoldTimerTick(object sender, EventArgs e)
        {
            // The timer is stopped and the row cleared before the event is raised, so a hold fires
            // once per press.
            _holdTimer.Stop();
            var row = _holdRow;
            _holdRow = -1;
            if (row >= 0 && row < _items.Count)
            {
                // A hold is no tap, so the release that follows does not start a double tap.
                _previousClickRow = -1;
                OnPressAndHoldEvent(_items[row].Node);
            }
        }

        private void HeaderColumnClick(object sender, ExplorerHeaderClickEventArgs args)
        {
            var column = (FileInfoOrder)args.ColumnNumber;
            // Tapping the sorted column while it is ascending turns it descending, and any other
            // tap sorts ascending: tapping Name, Name, Name gives descending, ascending,
            // descending, and tapping Size next gives size ascending.
            var order = (column == _sortType && _sortOrder == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
            SortColumn(order, (int)column);
        }

        private void OnNodeClickedEvent(Pathnode node)
        {
            // Taking a local copy means the handler cannot become null between the check and the
            // call.
            var handler = NodeClickedEvent;
            if (handler != null) handler(this, new OneParamEventArg<Pathnode>(node));
        }

        private void OnNodeDoubleClickedEvent(Pathnode node)
        {
            var handler = NodeDoubleClickedEvent;
            if (handler != null) handler(this, new OneParamEventArg<Pathnode>(node));
        }

        private void OnPressAndHoldEvent(Pathnode node)
        {
            var handler = PressAndHoldEvent;
            if (handler != null) handler(this, new OneParamEventArg<Pathnode>(node));
        }

        #endregion

        #region Layout

        private void ShowSortOrder()
        {
            foreach (var header in Headers)
            {
                // Only the sort column shows an order; the other headers show None.
                header.SortOrder = header.ColumnNumber == (int)_sortType ? _sortOrder : SortOrder.None;
            }
        }

        private void UpdateHeaderNames()
        {
            _nameHeader.HeaderName = ResourceManager.Instance.GetString("Filename");
            _typeHeader.HeaderName = ResourceManager.Instance.GetString("FileType");
            _sizeHeader.HeaderName = ResourceManager.Instance.GetString("Size");
            _modifiedHeader.HeaderName = ResourceManager.Instance.GetString("Modified");
        }

        /// <summary>
        /// Name takes 40% of the width left by the check box and icon, type 20%, size 15% and
        /// modified the rest; the headers stand over their columns.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutColumns();
        }

        private void LayoutColumns()
        {
            if (touchList1 == null)
            {
                return;
            }

            // With the list 586 wide, 586 - 30 - 30 - 10 = 516 remain, giving name 206, type 103,
            // size 77 and modified 516 - 206 - 103 - 77 = 130. Modified takes what integer
            // division leaves, so the four widths add up exactly.
            var width = Math.Max(0, touchList1.Width - CheckWidth - IconWidth - 10);
            var nameWidth = width * 40 / 100;
            var typeWidth = width * 20 / 100;
            var sizeWidth = width * 15 / 100;
            var modifiedWidth = width - nameWidth - typeWidth - sizeWidth;

            foreach (var rowStyle in new[] { _normalRowStyle, _checkRowStyle })
            {
                // In the check style the icon starts after the check box; in the normal style it
                // starts at 0.
                var x = rowStyle == _checkRowStyle ? CheckWidth : 0;
                foreach (ItemStyle itemStyle in rowStyle.ItemStyles)
                {
                    switch (itemStyle.Name)
                    {
                        case "CheckBox":
                            itemStyle.Bounds = new Rectangle(0, 0, CheckWidth, RowHeight);
                            break;
                        case "Icon":
                            itemStyle.Bounds = new Rectangle(x, 0, IconWidth, RowHeight);
                            break;
                        case "Name":
                            // The name cell grows by CheckWidth - x: by 30 in the normal style and
                            // by 0 in the check style, so the name cell ends at the same x in both
                            // styles.
                            itemStyle.Bounds = new Rectangle(x + IconWidth, 0, nameWidth + (CheckWidth - x), RowHeight);
                            break;
                        case "Type":
                            // The type, size and modified cells use fixed offsets, so they line up
                            // with the headers in both styles.
                            itemStyle.Bounds = new Rectangle(CheckWidth + IconWidth + nameWidth, 0, typeWidth, RowHeight);
                            break;
                        case "Size":
                            itemStyle.Bounds = new Rectangle(CheckWidth + IconWidth + nameWidth + typeWidth, 0, sizeWidth, RowHeight);
                            break;
                        case "Modified":
                            itemStyle.Bounds = new Rectangle(CheckWidth + IconWidth + nameWidth + typeWidth + sizeWidth, 0, modifiedWidth, RowHeight);
                            break;
                    }
                }
            }

            // The name header spans the check, icon and name columns; the modified header takes
            // whatever panel width is left, never less than 0.
            _nameHeader.SetBounds(0, 0, CheckWidth + IconWidth + nameWidth, _headerPanel.Height);
            _typeHeader.SetBounds(_nameHeader.Right, 0, typeWidth, _headerPanel.Height);
            _sizeHeader.SetBounds(_typeHeader.Right, 0, sizeWidth, _headerPanel.Height);
            _modifiedHeader.SetBounds(_sizeHeader.Right, 0, Math.Max(0, _headerPanel.Width - _sizeHeader.Right), _headerPanel.Height);
            // Column widths changed, so PageRows measures again on its next use.
            _pageRows = 0;
        }

        private static ItemStyleText CreateTextStyle(string name, bool bold)
        {
            return new ItemStyleText
                {
                    Name = name,
                    Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft,
                    Font = new Font("Arial", 10F, bold ? FontStyle.Bold : FontStyle.Regular)
                };
        }

        private static TImage CreateIcon(Bitmap bitmap, string name)
        {
            var image = new TImage { Name = name };
            // A null bitmap leaves an image that has only a name; otherwise the bitmap goes
            // through a PNG copy in memory.
            if (bitmap != null)
            {
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    image.LoadImageFromStream(stream);
                }
            }
            return image;
        }

        private ExplorerColumnHeader CreateHeader(FileInfoOrder column)
        {
            // Headers start unsorted; ShowSortOrder in the constructor then marks the sort column.
            var header = new ExplorerColumnHeader((int)column, SortOrder.None)
                {
                    Font = new Font("Arial", 10F, FontStyle.Bold),
                    TextAlignVertical = StringAlignment.Center
                };
            header.ColumnClick += HeaderColumnClick;
            return header;
        }

        /// <summary>
        /// Both row styles are built from the same list of cells, with the check style adding a
        /// check box cell first; the LayoutColumns call at the end sizes all the cells.
        /// </summary>
        private void InitializeComponent()
        {
            _headerPanel = new Panel();
            _nameHeader = CreateHeader(FileInfoOrder.Name);
            _typeHeader = CreateHeader(FileInfoOrder.Type);
            _sizeHeader = CreateHeader(FileInfoOrder.Size);
            _modifiedHeader = CreateHeader(FileInfoOrder.Modified);
            touchList1 = new EvreRex.TouchList();
            _normalRowStyle = new RowStyle();
            _checkRowStyle = new RowStyle();
            _checkBoxImageList = new TImageList();
            _iconImageList = new TImageList();
            SuspendLayout();
            // 
            // image lists: check box states, and the icons in FileTypeIcons order
            // 
            _checkBoxImageList.Images.Add(new TImage { ImageFromResx = "ZENDARO.Gui.Resources.unchecked.png", Name = "unchecked" });
            _checkBoxImageList.Images.Add(new TImage { ImageFromResx = "ZENDARO.Gui.Resources.checked.png", Name = "checked" });
            _iconImageList.Images.Add(CreateIcon(Resources.FileTypeFolder, "Folder"));
            _iconImageList.Images.Add(CreateIcon(Resources.FileTypeMount, "Mount"));
            _iconImageList.Images.Add(CreateIcon(Resources.FileTypeFile, "File"));
            _iconImageList.Images.Add(CreateIcon(Resources.FileTypeUSB, "USB"));
            _iconImageList.Images.Add(CreateIcon(Resources.FileTypeSetup, "Setup"));
            _iconImageList.Images.Add(CreateIcon(Resources.FileTypeImage, "Image"));
            // 
            // row styles: without and with a check box
            // 
            foreach (var rowStyle in new[] { _normalRowStyle, _checkRowStyle })
            {
                if (rowStyle == _checkRowStyle)
                {
                    rowStyle.ItemStyles.Add(new ItemStyleCheckBox
                        {
                            Name = "CheckBox",
                            Alignment = EvreRex.Common.Layout.Alignment.MiddleCenter,
                            TImageList = _checkBoxImageList
                        });
                }
                rowStyle.ItemStyles.Add(new ItemStyleImage
                    {
                        Name = "Icon",
                        Alignment = EvreRex.Common.Layout.Alignment.MiddleCenter,
                        ImageList = _iconImageList
                    });
                rowStyle.ItemStyles.Add(CreateTextStyle("Name", true));
                rowStyle.ItemStyles.Add(CreateTextStyle("Type", false));
                rowStyle.ItemStyles.Add(CreateTextStyle("Size", false));
                rowStyle.ItemStyles.Add(CreateTextStyle("Modified", false));
                rowStyle.RowHeight = RowHeight;
            }
            _normalRowStyle.Name = "Normal";
            _checkRowStyle.Name = "CheckBox";
            // 
            // _headerPanel
            // 
            _headerPanel.BackColor = Color.FromArgb(201, 201, 201);
            _headerPanel.Dock = DockStyle.Top;
            _headerPanel.Name = "_headerPanel";
            _headerPanel.Size = new Size(586, 34);
            _headerPanel.Controls.Add(_nameHeader);
            _headerPanel.Controls.Add(_typeHeader);
            _headerPanel.Controls.Add(_sizeHeader);
            _headerPanel.Controls.Add(_modifiedHeader);
            // 
            // touchList1
            // 
            touchList1.BackColor = Color.White;
            touchList1.BackgroundEndColor = Color.White;
            touchList1.CursorGradientBackground.Color1 = Color.FromArgb(202, 226, 176);
            touchList1.CursorGradientBackground.Color2 = Color.FromArgb(202, 226, 176);
            touchList1.CursorGradientBackground.Color3 = Color.FromArgb(202, 226, 176);
            touchList1.CursorGradientBackground.Color4 = Color.FromArgb(202, 226, 176);
            touchList1.Dock = DockStyle.Fill;
            touchList1.Name = "touchList1";
            touchList1.OverScrollingEnabled = false;
            touchList1.RowStyles.Add(_normalRowStyle);
            touchList1.RowStyles.Add(_checkRowStyle);
            touchList1.Size = new Size(586, 188);
            touchList1.TabIndex = 0;
            touchList1.GatheringItemEvent += TouchList1GatheringItemEvent;
            touchList1.RowItemClicked += TouchList1RowItemClicked;
            touchList1.MouseDown += TouchList1MouseDown;
            touchList1.MouseUp += TouchList1MouseUp;
            // 
            // Explorer
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            Controls.Add(touchList1);
            Controls.Add(_headerPanel);
            Name = "Explorer";
            Size = new Size(586, 222);
            ResumeLayout(false);
            LayoutColumns();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _holdTimer.Dispose();
                // This also stops the thread when the control is disposed while still active,
                // without OnDeactivation having run.
                if (_twiddler != null)
                {
                    _twiddler.StopDecelerateThread();
                    _twiddler = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
