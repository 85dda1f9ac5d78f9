/*
 * Shows a full-screen picker that lists the folders and files of one directory in a FileListView
 * and returns the chosen path through FileName and FullFileName. The public properties only store
 * settings in internal fields; OnLoad applies the theme colours and calls _GetFilesList on the
 * start directory. _GetFilesList gathers entries with DirectoryEntryCollector into _PathList and
 * hands them to the active IEntryRenderer (one- or two-column, chosen by ListColumnType), which
 * then answers every question about the current entry. List events, arrow keys and the
 * configurable shortcut keys all go through that renderer, and confirming runs _SetResultFileName
 * before closing with DialogResult.OK. _IsCancel keeps the slide animation off for the first
 * listing after construction or after the dialog closes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Text.RegularExpressions;

namespace EvreRex.OpenSaveDialog
{
    public class OpenSaveDialogForm : Form
    {
        #region 信息声明

        /// <summary>
        /// Backing field for Filter; _GetFilesList splits it on '|' and passes each part to
        /// Directory.GetFiles, and the setter stores null as an empty string.
        /// </summary>
        internal string FilterText;                     // 查找字符串
        /// <summary>
        /// Backing field for PromptType; Folders makes the listing skip files and makes the result
        /// the current directory.
        /// </summary>
        internal PromptType SelectionMode;              // 设定查找内容
        /// <summary>
        /// Backing fields for the four shortcut properties, all Keys.None after
        /// InitializeComponentValue and compared against KeyCode in SelectFromList_OnKeyDown.
        /// </summary>
        internal Keys EnterDirectoryKey;                // 快捷键-进入目录
        internal Keys DirectoryUpKey;                   // 快捷键-返回上层
        internal Keys ConfirmKey;                       // 快捷键-响应
        internal Keys CancelKey;                        // 快捷键-取消
        /// <summary>
        /// Passed to _GetFilesList on load; a path that does not exist falls back to the default
        /// root string there.
        /// </summary>
        internal string StartDirectory;                 // 默认路径
        /// <summary>
        /// When true, a listing whose path equals InitialDirectory exactly is reported as a root to
        /// the collector by _IsRootDirectory.
        /// </summary>
        internal bool RootDirFlag;                      // 初始目录是否作为根目录

        /// <summary>
        /// Start empty and are written only by _SetResultFileName, so after a cancel they keep
        /// whatever they held before.
        /// </summary>
        internal string ResultFileName = String.Empty;     // 返回的文件名
        internal string SelectedFullName = String.Empty;   // 返回的完整文件名
        /// <summary>
        /// Updated at the end of every listing; the '..' fallback and the folder results of
        /// _SetResultFileName both read it.
        /// </summary>
        internal string currentDirectory = String.Empty;   // 当前路径（完整地址）
        /// <summary>
        /// Set after each listing to Path.GetDirectoryName of the listed path, or the default root
        /// string when that name is empty.
        /// </summary>
        internal string parentDirectory = String.Empty;    // 上层路径（完整地址）

        /// <summary>
        /// Backing field for ListColumnType; assigning through the property also swaps the
        /// renderer.
        /// </summary>
        ColumnType _ListColumnType;                     //选择窗口内项目显示方式
        internal ColorThemes ThemeChoice;               // 色彩主题
        internal GradientPanel PathPanel;               // 显示当前路径的上方 Panel
        internal GradientPanel BottomPanel;             // 显示确定/取消按钮的下边缘 Panel
        internal GradientButton SelectButton;           // 确定/打开按钮
        internal GradientButton _txtTextCancel;         // 取消按钮

        /// <summary>
        /// Replaced on each listing; every count derived from it treats null as zero entries.
        /// </summary>
        private string[] _PathList;                     // 用于存储查找得到的文件/路径列表
        private FileListView _itemSel;                  // 内容显示窗口对象
        /// <summary>
        /// Both indexes are reset to 0 on every listing and copied into each renderer's Cursor and
        /// Limit by _SetCurPageInfo.
        /// </summary>
        private int _TopIndex = 0;
        private int _ActiveIndex = 0;
        /// <summary>
        /// Snapshots taken from the list's background image and painted straight onto the form
        /// during the slide animation.
        /// </summary>
        private Bitmap bmpTmp, bmpTmpSrc;//供动画使用
        private bool _IsCancel = true;                  // 为 true 时不播放切换动画

        /// <summary>
        /// The renderer in use, always one of the two instances below once _SetListColumnType has
        /// run; it is null until then.
        /// </summary>
        IEntryRenderer _EntriesListStyleHandler;
        /// <summary>
        /// Both renderers live for the whole life of the form, so switching the column type only
        /// changes which one is referenced.
        /// </summary>
        private ListRenderer _OneColumnStyle = new ListRenderer();
        private LegacyPageCache _TwoColumnsStyle = new LegacyPageCache();
        #endregion
        
        #region 初始化变量设置
        /// <summary>
        /// 初始化窗体
        /// </summary>
        public OpenSaveDialogForm()
        {
            // Must run first, because the setters called by InitializeComponentValue reach into
            // the controls that it creates.
            InitializeComponent();            // 初始化窗口
            // This also selects the one-column renderer through ListColumnType, which every event
            // handler below depends on.
            InitializeComponentValue();       // 变量初始化

            // Single-column layout, matching the OneColumn default that InitializeComponentValue
            // has just set.
            ListLayout.StartColumn = 0;
            ListLayout.ColumnCount = 1;
            _TopIndex = 0;

            // 绑定各控件的事件处理器
            _itemSel.KeyDown += new KeyEventHandler(SelectFromList_OnKeyDown);
            // Edits to cells are forwarded to BeforeSearchEvent, which lets the renderer filter
            // entry text.
            _itemSel.CellEdit += new ItemsChangedHandler(BeforeSearchEvent);
            _itemSel.CellClick += delegate(object sender, StateEventArgs e)
            {
                // Clicks that arrive before a renderer exists are ignored.
                if (_EntriesListStyleHandler == null)
                    return;

                // Navigates only when the reported state is 0 and the current row index points at
                // an existing row, so a click below the last row does nothing.
                if ((int)e.GetState() == 0 && _itemSel.CurrentRowIndex() < _itemSel.RowList().Count)
                {
                    _BowseSelectedDirectory();
                }              
            };
            // A RefreshDone notification runs the same bounds-checked navigation as the
            // enter-directory shortcut.
            _itemSel.RefreshDone += new EventHandler(BowseFolder_OnClick);
            _itemSel.RowEvent += delegate(object sender, ClickArgs e)
            {
                // Unlike the other handlers this one has no null check, so it relies on a renderer
                // having been chosen in the constructor.
                _EntriesListStyleHandler.HandleEntryChange(_itemSel, e);
            };
            _itemSel.Resize += delegate(object sender, EventArgs e)
            {
                // DpiSize is updated before the relayout so the renderer measures with the current
                // scale.
                ExtensionResolver.DpiSize = CurrentAutoScaleDimensions;
                _EntriesListStyleHandler.RefreshLayout(_itemSel, ColorTheme);
            };
            _itemSel.ScrollBarStyle().PropertyChanged += delegate(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Only a change of the selected entry triggers a relayout; other property changes
                // are ignored.
                if (e.PropertyName == "CurrentSelectEntry")
                {
                    _EntriesListStyleHandler.RefreshLayout(_itemSel, ColorTheme);
                }
            };

            // 设置各窗体的缺省属性
            AutoScaleMode = AutoScaleMode.Dpi;
            // Going through None before Fill makes the list re-dock into the space left between
            // the docked top and bottom panels.
            _itemSel.Dock = DockStyle.None;
            _itemSel.Dock = DockStyle.Fill;
            // Both buttons are drawn without a focus indication.
            SelectButton.SetFocusIndicationEnabled(false);
            _txtTextCancel.SetFocusIndicationEnabled(false);
        }

        static public bool UseManagedGradient = false;
        #endregion

        #region 对话框初始化/设置方法

        /// <summary>
        /// 列表条目变化时，由当前显示样式处理要显示的条目
        /// </summary>
        /// <param name="sender">Object类。触发事件的对象</param>
        /// <param name="e">ListItemsEventArgs类。条目事件参数</param>
        private void BeforeSearchEvent(object sender, ListItemsEventArgs e)
        {
            // A CellEdit raised before a renderer exists is dropped.
            if (_EntriesListStyleHandler != null)
            {
                // The entry count passed here is 0 while no listing has been loaded.
                _EntriesListStyleHandler.FilterItemText(_itemSel, e, _PathList == null ? 0 : _PathList.Length);
            }
        }

        /// <summary>
        /// 初始化OSDialog界面
        /// </summary>
        private void InitializeComponentValue()
        {
            // The setter applies colours only when the value differs from ThemeChoice, and the
            // renderer is still null at this point, which is why ApplyThemeColors checks for it;
            // OnLoad applies ThemeChoice again regardless.
            ColorTheme = ColorThemes.Black;     // 初始化色彩主题
            PromptType = PromptType.FilesAndFolders;        // 初始化查询内容
            // Goes through the overridden Text, so it clears PathPanel's caption.
            this.Text = "";                     // 标题
            // Both button text setters measure the string and resize the button to fit.
            TextCancel = "取消";               // 取消按钮文字
            TextSelect = "打开";               // 确定按钮文字
            InitialDirectory = String.Empty;   // 设定搜索位置
            // "*" makes Directory.GetFiles return every file in the directory.
            Filter = "*";                       // 设定查找条件
            KeyCancel = Keys.None;              // 设定Cancel快捷键
            KeyConfirm = Keys.None;             // 设定Confirm快捷键
            KeyDirectoryUp = Keys.None;         // 设定返回上级目录快捷键
            KeyEnterDirectory = Keys.None;      // 设定进入下级目录快捷键
            // Has to come before the three renderer calls below, because this assignment is what
            // sets _EntriesListStyleHandler.
            ListColumnType = ColumnType.OneColumn;

            _EntriesListStyleHandler.SetColorOverridden(false);
            _EntriesListStyleHandler.LayoutPage(_itemSel, ColorTheme);        // 设定色彩主题
            _EntriesListStyleHandler.ApplyScrollBarColor(_itemSel, ColorTheme, Color.Empty);    // 设定滚动条颜色为空表示自动设定
        }

        /// <summary>
        /// 在响应OnKeyDown事件时，响应相应键的动作
        /// </summary>
        /// <param name="sender">Object类。触发事件的对象</param>
        /// <param name="e">KeyEventArgs类。键盘事件参数</param>
        private void SelectFromList_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Shortcuts are tested in a fixed order (cancel, enter directory, confirm, up) and the
            // first match returns, so a key assigned to two actions triggers only the earlier one.
            if (KeyCancel == e.KeyCode)                     // 处理 KeyCancel 响应
            {
                _txtTextCancel_OnClick(this, EventArgs.Empty);
                return;
            }

            if (KeyEnterDirectory == e.KeyCode)             // 处理 KeyEnterDirectory 响应
            {
                // Reuses the button handler, including its renderer and row bounds checks.
                BowseFolder_OnClick(this, EventArgs.Empty);
                return;
            }

            if (KeyConfirm == e.KeyCode) 
            {
                _txtTextSelect_OnClick(this, EventArgs.Empty);
                return;
            }

            if (KeyDirectoryUp == e.KeyCode)                // 处理 KeyDirectoryUp 响应
            {
                // _GetFilesList resolves '..' against currentDirectory whenever '..' is not an
                // existing path.
                _GetFilesList("..");
                return;
            }

            // Left and right go to the renderer together with the entry count; any other key that
            // matches no shortcut is left alone.
            if (Keys.Left == e.KeyCode || Keys.Right == e.KeyCode)      // 处理 ← → 键响应
            {
                if (_EntriesListStyleHandler != null)
                {
                    int iCount = (_PathList == null) ? 0 : _PathList.Length;
                    _EntriesListStyleHandler.HandleArrowKey(_itemSel, e.KeyCode, iCount);
                }
            }
        }

        /// <summary>
        /// 初始化OSDialog显示界面
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            // Called directly rather than through ColorTheme so the colours are applied even when
            // the theme value has not changed.
            ApplyThemeColors(ThemeChoice);           // 设置对话框显示颜色
            // The first listing runs while _IsCancel is still true, so it appears without
            // animation.
            _GetFilesList(StartDirectory);           // 获取当前目录信息

            base.OnLoad(e);
        }

        /// <summary>
        /// 进入选中的目录
        /// </summary>
        private void BowseFolder_OnClick(object sender, EventArgs e)
        {
            if (_EntriesListStyleHandler == null)
                return;

            // A current index at or past the end of the row list means nothing is selected.
            if (_itemSel.CurrentRowIndex() >= _itemSel.RowList().Count)
                return;

            _BowseSelectedDirectory();
        }

        /// <summary>
        /// 进入选中目录
        /// </summary>
        private void _BowseSelectedDirectory()
        {
            // Page number 0 is treated as a directory entry (as in _SetResultFileName) whose title
            // is the path to open; 2 with caption '..' goes up, and any other value does nothing.
            int iCurrentSelectedIndex = _EntriesListStyleHandler.GetPageNumber(_itemSel);
            if (iCurrentSelectedIndex.Equals(0))
            {
                // 是查看下级目录的动作
                string szEnterPathName = _EntriesListStyleHandler.GetPageTitle(_itemSel);
                _GetFilesList(szEnterPathName);
            }
            else if (_EntriesListStyleHandler.GetPageNumber(_itemSel).Equals(2) &&
                    _EntriesListStyleHandler.GetPageCaption(_itemSel).ToString().Equals(".."))
            {
                // 是查看上级目录的动作
                _GetFilesList("..");
            }
        }

        #region 属性

        /// <summary>
        /// 确定按钮文字
        /// </summary>
        public string TextSelect
        {
            get
            {
                return SelectButton.Text;
            }
            set
            {
                // The button becomes the text width plus 7 px and is right-aligned with a 3 px
                // margin; for example, with a form width of 240 and text 40 px wide it is 47 px
                // wide at x = 190.
                Graphics g = CreateGraphics();
                SizeF textSize = g.MeasureString(value, this.Font);
                SelectButton.Width = (int)textSize.Width + 7;
                SelectButton.SetPosition(new Point(Width - SelectButton.Width - 3, SelectButton.GetPosition().Y));
                SelectButton.Text = value;
                g.Dispose();
            }
        }

        /// <summary>
        /// 取消按钮文字
        /// </summary>
        public string TextCancel
        {
            get
            {
                return _txtTextCancel.Text;
            }
            set
            {
                // Only the width changes; the cancel button keeps its left-hand position.
                Graphics g = CreateGraphics();
                SizeF textSize = g.MeasureString(value, this.Font);
                _txtTextCancel.Width = (int)textSize.Width + 7;
                _txtTextCancel.Text = value;
                g.Dispose();
            }
        }

        public ColorThemes ColorTheme
        {
            get
            {
                return ThemeChoice;
            }
            set
            {
                // Setting the same theme again does nothing; a new one recolours the controls and
                // repaints the form.
                if (ThemeChoice != value)
                {
                    ApplyThemeColors(value);
                    ThemeChoice = value;
                    Invalidate();
                }
            }
        }

        public string InitialDirectory
        {
            get { return StartDirectory; }
            set { StartDirectory = value; }
        }

        public bool IsInitialDirRootDir
        {
            get { return RootDirFlag; }
            set { RootDirFlag = value; }
        }

        public string Filter
        {
            get
            {
                return FilterText;
            }
            set
            {
                if (value == null || value == String.Empty)
                {
                    FilterText = String.Empty;
                    return;
                }

                Regex filterPattern = new Regex(Strings.Get(1870719639));
                if (filterPattern.Matches(value).Count < 0)
                {
                    throw new NotSupportedException();
                }
                // Stored as given; for example "*.txt|*.log" leads to two GetFiles calls whose
                // results are added one after the other.
                FilterText = value;
            }
        }

        /// <summary>
        /// The name part only; FullFileName holds the whole path.
        /// </summary>
        public string FileName
        {
            get { return ResultFileName; }
        }

        public PromptType PromptType
        {
            get { return SelectionMode; }
            set { SelectionMode = value; }
        }

        public Color ScrollBarColor
        {
            get
            {
                return _itemSel.ScrollBarColor();
            }
            set
            {
                // The colour is forwarded only when it differs from the list's current one and a
                // renderer exists; the getter always reads back from the list.
                if (_itemSel.ScrollBarColor() != value && _EntriesListStyleHandler != null)
                {
                    _EntriesListStyleHandler.ApplyScrollBarColor(_itemSel, ColorTheme, value);
                }
            }
        }

        /// <summary>
        /// Backed by the list's row style index rather than a field of its own.
        /// </summary>
        public int ScrollBarRadius
        {
            get
            {
                return _itemSel.RowStyleIndex();
            }
            set
            {
                if (_itemSel.RowStyleIndex() != value)
                {
                    _itemSel.SetRowStyleIndex(value);
                }
            }
        }

        /// <summary>
        /// Backed by the list's visible row count; a change forces a relayout and a grid refresh.
        /// </summary>
        public int ScrollBarWidth
        {
            get
            {
                return _itemSel.VisibleRowCount();
            }
            set
            {
                if (value != _itemSel.VisibleRowCount())
                {
                    _itemSel.SetVisibleRowCount(value);
                    _EntriesListStyleHandler.RefreshLayout(_itemSel, ColorTheme);
                    _itemSel.RefreshGrid();
                }
            }
        }

        public override string Text
        {
            get
            {
                // The getter tolerates PathPanel being null, which is its state before
                // InitializeComponent creates it; the setter does not.
                if (PathPanel != null)
                {
                    return PathPanel.Text;
                }
                return String.Empty;
            }
            set
            {
                PathPanel.Text = value;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The caption is drawn by PathPanel, so it has to be repainted itself.
            PathPanel.Invalidate();
        }

        public string FullFileName
        {
            get { return SelectedFullName; }
        }

        public Keys KeyEnterDirectory
        {
            get { return EnterDirectoryKey; }
            set { EnterDirectoryKey = value; }
        }

        public ColumnType ListColumnType
        {
            get
            {
                return _ListColumnType;
            }
            set
            {
                // The setter always rebuilds the layout, even when the value is unchanged.
                _ListColumnType = value;
                _SetListColumnType(value);
            }
        }

        public Keys KeyDirectoryUp
        {
            get { return DirectoryUpKey; }
            set { DirectoryUpKey = value; }
        }

        public Keys KeyConfirm
        {
            get { return ConfirmKey; }
            set { ConfirmKey = value; }
        }

        public Keys KeyCancel
        {
            get { return CancelKey; }
            set { CancelKey = value; }
        }

        #endregion

        /// <summary>
        /// 切换列表显示样式（单列/双列）
        /// </summary>
        private void _SetListColumnType(ColumnType columnType)
        {
            // Values other than these two keep the current renderer but still run the relayout
            // below.
            switch (columnType)
            {
                case ColumnType.OneColumn:
                    _EntriesListStyleHandler = _OneColumnStyle;
                    _itemSel.cellProvider = _OneColumnStyle;
                    ListLayout.StartColumn = 0;
                    ListLayout.ColumnCount = 1;
                    break;
                case ColumnType.TwoColumns:
                    _EntriesListStyleHandler = _TwoColumnsStyle;
                    _itemSel.cellProvider = _TwoColumnsStyle;
                    ListLayout.StartColumn = 0;
                    ListLayout.ColumnCount = 2;
                    break;
            }

            // The newly chosen renderer lays out the page with the current theme and the grid is
            // redrawn.
            _EntriesListStyleHandler.LayoutPage(_itemSel, ColorTheme);
            _itemSel.RefreshGrid();
        }

        /// <summary>
        /// 按色彩主题设置各控件颜色
        /// </summary>
        internal void ApplyThemeColors(ColorThemes theme)
        {
            // Themes other than Black and Blue leave the control colours as they are, but the list
            // is still laid out again below.
            switch (theme)
            {
                case ColorThemes.Black:
                    PathPanel.GetGradient().SetTopStartColor(Color.FromArgb(112, 112, 112));
                    PathPanel.GetGradient().SetTopEndColor(Color.Black);
                    PathPanel.GetGradient().SetBottomStartColor(Color.Black);
                    PathPanel.GetGradient().SetBottomEndColor(Color.FromArgb(60, 60, 60));
                    PathPanel.SetBorderColor(Color.FromArgb(154, 154, 154));

                    BottomPanel.GetGradient().SetTopStartColor(Color.FromArgb(112, 112, 112));
                    BottomPanel.GetGradient().SetTopEndColor(Color.Black);
                    BottomPanel.GetGradient().SetBottomStartColor(Color.Empty);
                    BottomPanel.GetGradient().SetBottomEndColor(Color.FromArgb(60, 60, 60));
                    BottomPanel.SetBorderColor(Color.FromArgb(154, 154, 154));

                    _txtTextCancel.GetGradientBackground().SetTopStartColor(Color.FromArgb(170, 170, 170));
                    _txtTextCancel.GetGradientBackground().SetTopEndColor(Color.FromArgb(14, 14, 14));
                    _txtTextCancel.GetGradientBackground().SetBottomStartColor(Color.Empty);
                    _txtTextCancel.GetGradientBackground().SetBottomEndColor(Color.FromArgb(74, 74, 74));
                    _txtTextCancel.SetBorderColor(Color.FromArgb(164, 164, 164));
                    _txtTextCancel.SetBorderColorPressed(Color.FromArgb(40, 40, 40));
                    _txtTextCancel.GetGradientBackgroundPressed().SetTopStartColor(Color.FromArgb(74, 74, 74));
                    _txtTextCancel.GetGradientBackgroundPressed().SetTopEndColor(Color.Black);
                    _txtTextCancel.GetGradientBackgroundPressed().SetBottomStartColor(Color.Empty);
                    _txtTextCancel.GetGradientBackgroundPressed().SetBottomEndColor(Color.FromArgb(74, 74, 74));

                    SelectButton.GetGradientBackground().SetTopStartColor(Color.FromArgb(170, 170, 170));
                    SelectButton.GetGradientBackground().SetTopEndColor(Color.FromArgb(14, 14, 14));
                    SelectButton.GetGradientBackground().SetBottomStartColor(Color.Empty);
                    SelectButton.GetGradientBackground().SetBottomEndColor(Color.FromArgb(74, 74, 74));
                    SelectButton.SetBorderColor(Color.FromArgb(164, 164, 164));
                    SelectButton.SetBorderColorPressed(Color.FromArgb(40, 40, 40));
                    SelectButton.GetGradientBackgroundPressed().SetTopStartColor(Color.FromArgb(74, 74, 74));
                    SelectButton.GetGradientBackgroundPressed().SetTopEndColor(Color.Black);
                    SelectButton.GetGradientBackgroundPressed().SetBottomStartColor(Color.Empty);
                    SelectButton.GetGradientBackgroundPressed().SetBottomEndColor(Color.FromArgb(74, 74, 74));
                    break;

                case ColorThemes.Blue:
                    PathPanel.GetGradient().SetTopStartColor(Color.FromArgb(105, 157, 178));
                    PathPanel.GetGradient().SetTopEndColor(Color.FromArgb(49, 81, 107));
                    PathPanel.GetGradient().SetBottomStartColor(Color.Empty);
                    PathPanel.GetGradient().SetBottomEndColor(Color.FromArgb(84, 110, 135));
                    PathPanel.SetBorderColor(Color.FromArgb(85, 135, 157));

                    BottomPanel.GetGradient().SetTopStartColor(Color.FromArgb(114, 168, 188));
                    BottomPanel.GetGradient().SetTopEndColor(Color.FromArgb(50, 82, 108));
                    BottomPanel.GetGradient().SetBottomStartColor(Color.Empty);
                    BottomPanel.GetGradient().SetBottomEndColor(Color.FromArgb(84, 110, 135));
                    BottomPanel.SetBorderColor(Color.FromArgb(85, 135, 157));

                    _txtTextCancel.GetGradientBackground().SetTopStartColor(Color.FromArgb(114, 168, 188));
                    _txtTextCancel.GetGradientBackground().SetTopEndColor(Color.FromArgb(53, 80, 103));
                    _txtTextCancel.GetGradientBackground().SetBottomStartColor(Color.Empty);
                    _txtTextCancel.GetGradientBackground().SetBottomEndColor(Color.FromArgb(84, 110, 135));
                    _txtTextCancel.SetBorderColor(Color.FromArgb(124, 191, 213));
                    _txtTextCancel.SetBorderColorPressed(Color.FromArgb(41, 69, 92));
                    _txtTextCancel.GetGradientBackgroundPressed().SetTopStartColor(Color.FromArgb(55, 110, 116));
                    _txtTextCancel.GetGradientBackgroundPressed().SetTopEndColor(Color.FromArgb(45, 71, 92));
                    _txtTextCancel.GetGradientBackgroundPressed().SetBottomStartColor(Color.Empty);
                    _txtTextCancel.GetGradientBackgroundPressed().SetBottomEndColor(Color.FromArgb(84, 110, 135));

                    SelectButton.GetGradientBackground().SetTopStartColor(Color.FromArgb(114, 168, 188));
                    SelectButton.GetGradientBackground().SetTopEndColor(Color.FromArgb(53, 80, 103));
                    SelectButton.GetGradientBackground().SetBottomStartColor(Color.Empty);
                    SelectButton.GetGradientBackground().SetBottomEndColor(Color.FromArgb(84, 110, 135));
                    SelectButton.SetBorderColor(Color.FromArgb(124, 191, 213));
                    SelectButton.SetBorderColorPressed(Color.FromArgb(41, 69, 92));
                    SelectButton.GetGradientBackgroundPressed().SetTopStartColor(Color.FromArgb(55, 110, 116));
                    SelectButton.GetGradientBackgroundPressed().SetTopEndColor(Color.FromArgb(45, 71, 92));
                    SelectButton.GetGradientBackgroundPressed().SetBottomStartColor(Color.Empty);
                    SelectButton.GetGradientBackgroundPressed().SetBottomEndColor(Color.FromArgb(84, 110, 135));
                    break;
            }

            // Required because the constructor sets ColorTheme before any renderer has been
            // chosen.
            if (_EntriesListStyleHandler != null)
            {
                _EntriesListStyleHandler.LayoutPage(_itemSel, theme);
            }
        }

        /// <summary>
        /// 创建窗口控件
        /// </summary>
        private void InitializeComponent()
        {
            TrackModel directoryStyle = new TrackModel();
            ListRowImage directoryIcon = new ListRowImage();
            WrappedTextControl directoryText = new WrappedTextControl();
            ListRowImage directoryArrow = new ListRowImage();
            TrackModel activeDirectoryStyle = new TrackModel();
            ListRowImage activeDirectoryIcon = new ListRowImage();
            WrappedTextControl activeDirectoryText = new WrappedTextControl();
            ListRowImage activeDirectoryArrow = new ListRowImage();
            TrackModel fileStyle = new TrackModel();
            ListRowImage fileIcon = new ListRowImage();
            WrappedTextControl fileText = new WrappedTextControl();
            TrackModel activeFileStyle = new TrackModel();
            ListRowImage activeFileIcon = new ListRowImage();
            WrappedTextControl activeFileText = new WrappedTextControl();
            _itemSel = new FileListView();
            BottomPanel = new GradientPanel();
            SelectButton = new GradientButton();
            _txtTextCancel = new GradientButton();
            PathPanel = new GradientPanel();
            BottomPanel.SuspendLayout();
            SuspendLayout();

            // 内容显示窗口
            _itemSel.SetAllRowsCount(0);
            _itemSel.CursorGradientBackground().SetTopStartColor(Color.FromArgb(177, 216, 233));
            _itemSel.CursorGradientBackground().SetTopEndColor(Color.FromArgb(57, 99, 175));
            _itemSel.CursorGradientBackground().SetBottomStartColor(Color.FromArgb(0, 64, 128));
            _itemSel.CursorGradientBackground().SetBottomEndColor(Color.FromArgb(57, 99, 175));
            _itemSel.SetCursorRadius(2);
            _itemSel.Location = new Point(0, 33);
            _itemSel.Name = Strings.Get(1870719777);

            directoryIcon.SetAlignment(Alignment.MiddleLeft);
            directoryIcon.SetBackColor(Color.Transparent);
            directoryIcon.SetItemKind(RowItemKind.RowItemImage);
            directoryIcon.SetName(Strings.Get(1870719767));
            directoryText.SetAlignment(Alignment.MiddleLeft);
            directoryText.SetBackColor(Color.Transparent);
            directoryText.SetItemKind(RowItemKind.RowItemText);
            directoryText.SetFont(new Font(Strings.Get(1870719750), 8f, FontStyle.Regular));
            directoryText.SetTextColor(Color.Black);
            directoryText.SetLeft(35);
            directoryText.SetTop(17);
            directoryText.SetName(Strings.Get(1870719989));
            directoryText.SetWordWrap(false);
            directoryArrow.SetAlignment(Alignment.MiddleRight);
            directoryArrow.SetBackColor(Color.Transparent);
            directoryArrow.SetItemKind(RowItemKind.RowItemImage);
            directoryArrow.SetName(Strings.Get(1870719972));
            directoryStyle.GetController().Add(directoryIcon);
            directoryStyle.GetController().Add(directoryText);
            directoryStyle.GetController().Add(directoryArrow);
            directoryStyle.SetText(Strings.Get(1870719952));

            activeDirectoryIcon.SetAlignment(Alignment.MiddleLeft);
            activeDirectoryIcon.SetBackColor(Color.Transparent);
            activeDirectoryIcon.SetItemKind(RowItemKind.RowItemImage);
            activeDirectoryIcon.SetName(Strings.Get(1870719767));
            activeDirectoryText.SetAlignment(Alignment.MiddleLeft);
            activeDirectoryText.SetBackColor(Color.Transparent);
            activeDirectoryText.SetItemKind(RowItemKind.RowItemText);
            activeDirectoryText.SetFont(new Font(Strings.Get(1870719750), 8f, FontStyle.Bold));
            activeDirectoryText.SetTextColor(Color.White);
            activeDirectoryText.SetLeft(35);
            activeDirectoryText.SetTop(17);
            activeDirectoryText.SetName(Strings.Get(1870719989));
            activeDirectoryArrow.SetAlignment(Alignment.MiddleRight);
            activeDirectoryArrow.SetBackColor(Color.Transparent);
            activeDirectoryArrow.SetItemKind(RowItemKind.RowItemImage);
            activeDirectoryArrow.SetLeft(200);
            activeDirectoryArrow.SetName(Strings.Get(1870719936));
            activeDirectoryStyle.GetController().Add(activeDirectoryIcon);
            activeDirectoryStyle.GetController().Add(activeDirectoryText);
            activeDirectoryStyle.GetController().Add(activeDirectoryArrow);
            activeDirectoryStyle.SetText(Strings.Get(1870719923));
            activeDirectoryStyle.SetActive(true);

            fileIcon.SetAlignment(Alignment.MiddleLeft);
            fileIcon.SetBackColor(Color.Transparent);
            fileIcon.SetItemKind(RowItemKind.RowItemImage);
            fileIcon.SetName(Strings.Get(1870719899));
            fileText.SetAlignment(Alignment.MiddleLeft);
            fileText.SetBackColor(Color.Transparent);
            fileText.SetItemKind(RowItemKind.RowItemText);
            fileText.SetFont(new Font(Strings.Get(1870719880), 8f, FontStyle.Regular));
            fileText.SetTextColor(Color.Black);
            fileText.SetLeft(35);
            fileText.SetTop(17);
            fileText.SetName(Strings.Get(1870720117));
            fileStyle.GetController().Add(fileIcon);
            fileStyle.GetController().Add(fileText);
            fileStyle.SetText(Strings.Get(1870720098));

            activeFileIcon.SetAlignment(Alignment.MiddleLeft);
            activeFileIcon.SetBackColor(Color.Transparent);
            activeFileIcon.SetItemKind(RowItemKind.RowItemImage);
            activeFileIcon.SetName(Strings.Get(1870719899));
            activeFileText.SetAlignment(Alignment.MiddleLeft);
            activeFileText.SetBackColor(Color.Transparent);
            activeFileText.SetItemKind(RowItemKind.RowItemText);
            activeFileText.SetFont(new Font(Strings.Get(1870719750), 8f, FontStyle.Bold));
            activeFileText.SetTextColor(Color.White);
            activeFileText.SetLeft(35);
            activeFileText.SetTop(17);
            activeFileText.SetName(Strings.Get(1870720117));
            activeFileStyle.GetController().Add(activeFileIcon);
            activeFileStyle.GetController().Add(activeFileText);
            activeFileStyle.SetText(Strings.Get(1870720082));
            activeFileStyle.SetActive(true);

            _itemSel.RowStyles().Add(directoryStyle);
            _itemSel.RowStyles().Add(activeDirectoryStyle);
            _itemSel.RowStyles().Add(fileStyle);
            _itemSel.RowStyles().Add(activeFileStyle);
            _itemSel.SetSelectedRowIndex(0);
            _itemSel.SetCurrentRowIndexUp(0);
            _itemSel.Size = new Size(240, 242);
            _itemSel.TabIndex = 5;

            // 下边缘 Panel
            BottomPanel.Controls.Add(SelectButton);
            BottomPanel.Controls.Add(_txtTextCancel);
            BottomPanel.Dock = DockStyle.Bottom;
            BottomPanel.GetGradient().SetTopStartColor(Color.FromArgb(50, 120, 240));
            BottomPanel.GetGradient().SetTopEndColor(Color.Empty);
            BottomPanel.GetGradient().SetBottomStartColor(Color.Empty);
            BottomPanel.GetGradient().SetBottomEndColor(Color.DarkBlue);
            BottomPanel.Location = new Point(0, 275);
            BottomPanel.Name = Strings.Get(1870720068);
            BottomPanel.SetOpacity(255);
            BottomPanel.Size = new Size(240, 45);

            // 确定按钮
            SelectButton.Anchor = AnchorStyles.Right;
            SelectButton.BackColor = Color.Transparent;
            SelectButton.SetBorderColor(Color.White);
            SelectButton.SetBorderColorDisabled(Color.FromArgb(224, 224, 224));
            SelectButton.SetBorderColorPressed(Color.FromArgb(224, 224, 224));
            SelectButton.ForeColor = Color.White;
            SelectButton.GetGradientBackground().SetTopStartColor(Color.FromArgb(0, 0, 60));
            SelectButton.GetGradientBackground().SetTopEndColor(Color.FromArgb(20, 120, 240));
            SelectButton.GetGradientBackground().SetBottomStartColor(Color.Blue);
            SelectButton.GetGradientBackground().SetBottomEndColor(Color.FromArgb(10, 80, 150));
            SelectButton.GetGradientBackgroundDisabled().SetTopStartColor(Color.FromArgb(200, 200, 200));
            SelectButton.GetGradientBackgroundDisabled().SetTopEndColor(Color.FromArgb(150, 150, 150));
            SelectButton.GetGradientBackgroundDisabled().SetBottomStartColor(Color.FromArgb(100, 100, 100));
            SelectButton.GetGradientBackgroundDisabled().SetBottomEndColor(Color.FromArgb(150, 150, 150));
            SelectButton.GetGradientBackgroundFocused().SetTopStartColor(Color.FromArgb(177, 216, 233));
            SelectButton.GetGradientBackgroundFocused().SetTopEndColor(Color.FromArgb(57, 99, 175));
            SelectButton.GetGradientBackgroundFocused().SetBottomStartColor(Color.FromArgb(0, 64, 128));
            SelectButton.GetGradientBackgroundFocused().SetBottomEndColor(Color.FromArgb(57, 99, 175));
            SelectButton.GetGradientBackgroundPressed().SetTopStartColor(Color.FromArgb(57, 99, 175));
            SelectButton.GetGradientBackgroundPressed().SetTopEndColor(Color.FromArgb(0, 64, 128));
            SelectButton.GetGradientBackgroundPressed().SetBottomStartColor(Color.FromArgb(57, 99, 175));
            SelectButton.GetGradientBackgroundPressed().SetBottomEndColor(Color.FromArgb(177, 216, 233));
            SelectButton.SetPosition(new Point(174, 3));
            SelectButton.Name = Strings.Get(1870720055);
            SelectButton.SetOpacity(200);
            SelectButton.SetRadius(3f);
            SelectButton.SetButtonSize(new Size(63, 38));
            SelectButton.TabIndex = 1;
            SelectButton.Text = "打开";
            SelectButton.Click += new EventHandler(_txtTextSelect_OnClick);

            // 取消按钮
            _txtTextCancel.Anchor = AnchorStyles.Left;
            _txtTextCancel.BackColor = Color.Transparent;
            _txtTextCancel.SetBorderColor(Color.White);
            _txtTextCancel.SetBorderColorDisabled(Color.FromArgb(224, 224, 224));
            _txtTextCancel.SetBorderColorPressed(Color.FromArgb(224, 224, 224));
            _txtTextCancel.ForeColor = Color.White;
            _txtTextCancel.GetGradientBackground().SetTopStartColor(Color.FromArgb(0, 0, 60));
            _txtTextCancel.GetGradientBackground().SetTopEndColor(Color.FromArgb(20, 120, 240));
            _txtTextCancel.GetGradientBackground().SetBottomStartColor(Color.Blue);
            _txtTextCancel.GetGradientBackground().SetBottomEndColor(Color.FromArgb(10, 80, 150));
            _txtTextCancel.GetGradientBackgroundDisabled().SetTopStartColor(Color.FromArgb(200, 200, 200));
            _txtTextCancel.GetGradientBackgroundDisabled().SetTopEndColor(Color.FromArgb(150, 150, 150));
            _txtTextCancel.GetGradientBackgroundDisabled().SetBottomStartColor(Color.FromArgb(100, 100, 100));
            _txtTextCancel.GetGradientBackgroundDisabled().SetBottomEndColor(Color.FromArgb(150, 150, 150));
            _txtTextCancel.GetGradientBackgroundFocused().SetTopStartColor(Color.FromArgb(177, 216, 233));
            _txtTextCancel.GetGradientBackgroundFocused().SetTopEndColor(Color.FromArgb(57, 99, 175));
            _txtTextCancel.GetGradientBackgroundFocused().SetBottomStartColor(Color.FromArgb(0, 64, 128));
            _txtTextCancel.GetGradientBackgroundFocused().SetBottomEndColor(Color.FromArgb(57, 99, 175));
            _txtTextCancel.GetGradientBackgroundPressed().SetTopStartColor(Color.FromArgb(57, 99, 175));
            _txtTextCancel.GetGradientBackgroundPressed().SetTopEndColor(Color.FromArgb(0, 64, 128));
            _txtTextCancel.GetGradientBackgroundPressed().SetBottomStartColor(Color.FromArgb(57, 99, 175));
            _txtTextCancel.GetGradientBackgroundPressed().SetBottomEndColor(Color.FromArgb(177, 216, 233));
            _txtTextCancel.SetPosition(new Point(3, 3));
            _txtTextCancel.Name = Strings.Get(1870720037);
            _txtTextCancel.SetOpacity(200);
            _txtTextCancel.SetRadius(3f);
            _txtTextCancel.SetButtonSize(new Size(49, 38));
            _txtTextCancel.TabIndex = 0;
            _txtTextCancel.Text = "取消";
            _txtTextCancel.Click += new EventHandler(_txtTextCancel_OnClick);

            // 上方路径 Panel
            PathPanel.BackColor = Color.White;
            PathPanel.Dock = DockStyle.Top;
            PathPanel.GetGradient().SetTopStartColor(Color.FromArgb(50, 120, 240));
            PathPanel.GetGradient().SetTopEndColor(Color.Empty);
            PathPanel.GetGradient().SetBottomStartColor(Color.Empty);
            PathPanel.GetGradient().SetBottomEndColor(Color.DarkBlue);
            PathPanel.Location = new Point(0, 0);
            PathPanel.Name = Strings.Get(1870720019);
            PathPanel.SetOpacity(255);
            PathPanel.Size = new Size(240, 34);

            // 窗体
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(240, 320);
            Controls.Add(_itemSel);
            Controls.Add(BottomPanel);
            Controls.Add(PathPanel);
            this.ForeColor = Color.White;
            Location = new Point(0, 0);
            Name = Strings.Get(1870720005);
            this.Text = "";
            WindowState = FormWindowState.Maximized;
            BottomPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// 读取指定目录下的目录/文件并显示
        /// </summary>
        private void _GetFilesList(string szPath)
        {
            // Rows are cleared first so the previous directory never mixes with the new one.
            _itemSel.RowList().Clear();
            bool isForward = true;
            DirectoryEntryCollector collector = new DirectoryEntryCollector();
            _TopIndex = 0;

            // When the path does not exist, '..' goes to the parent of currentDirectory (for
            // example \A\B gives \A) or to the default root string when there is no parent, and
            // any other path goes to that root; isForward becomes false so the slide runs the
            // other way.
            if (!Directory.Exists(szPath) || szPath == String.Empty || szPath == null)
            {
                if (szPath != "..")
                {
                    szPath = Strings.Get(1870719714);
                }
                else
                {
                    szPath = Path.GetDirectoryName(currentDirectory) == null ? Strings.Get(1870719714) : Path.GetDirectoryName(currentDirectory);
                }
                isForward = false;
            }

            if (SelectionMode == PromptType.Folders)
            {
                // In folder mode only subdirectories are collected.
                collector.AddDirectories(Directory.GetDirectories(szPath, "*"), _IsRootDirectory(szPath));
                _PathList = collector.GetEntries();
            }
            else
            {
                // Directories are added before files, so they come first in _PathList.
                collector.AddDirectories(Directory.GetDirectories(szPath, "*"), _IsRootDirectory(szPath));
                if (FilterText != null)
                {
                    string[] patterns = FilterText.Split(new char[] { '|' });
                    foreach (string pattern in patterns)
                    {
                        string[] files = Directory.GetFiles(szPath, pattern);
                        collector.AddFiles(files);
                    }
                    _PathList = collector.GetEntries();
                }
            }

            // Hides the list behind a snapshot while it is reloaded; this is skipped on the first
            // listing and on the first listing after a close.
            if (!_IsCancel)
            {
                _SetToUnvisibilityUpWindow(ref _itemSel, isForward);
            }

            // The indexes are reset before LoadPages, and _SetCurPageInfo then gives both
            // renderers the new list.
            _ActiveIndex = 0;
            _EntriesListStyleHandler.LoadPages(_itemSel, _PathList);
            _SetCurPageInfo();
            _itemSel.SetActiveRowIndex(0);
            _itemSel.RefreshGrid();
            _itemSel.RedrawRows();

            // Updated only after the listing, so the '..' fallback above still sees the previous
            // directory.
            currentDirectory = szPath;
            parentDirectory = Path.GetDirectoryName(szPath) == String.Empty ? Strings.Get(1870719714) : Path.GetDirectoryName(szPath);
            // The collector is disposed once its entries have been handed to _PathList.
            collector.Dispose();

            // After an animated listing _IsCancel is already false; a listing that was not
            // animated sets it false so the next one animates.
            if (!_IsCancel)
            {
                _SetToVisibilityUpWindow(ref _itemSel, isForward);
                return;
            }
            _IsCancel = false;
        }

        /// <summary>
        /// 判断是否为根目录
        /// </summary>
        private bool _IsRootDirectory(string szPath)
        {
            // A plain string comparison, so \A and \A\ count as different paths.
            if (InitialDirectory == szPath && IsInitialDirRootDir)
            {
                return true;
            }
            if (szPath == Strings.Get(1870719714))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据查找内容设置返回的文件名
        /// </summary>
        private void _SetResultFileName()
        {
            // Page number 0 marks a directory entry, as in _BowseSelectedDirectory.
            bool isDirectoryEntry = _EntriesListStyleHandler.GetPageNumber(_itemSel).Equals(0);
            switch (PromptType)
            {
                case PromptType.Folders:
                    // Folder mode returns the directory being shown, whatever row is highlighted.
                    ResultFileName = Path.GetFileName(currentDirectory);
                    SelectedFullName = currentDirectory;
                    return;

                case PromptType.Files:
                    // In file mode a directory or '..' gives empty results, although _CloseDialog
                    // still sets DialogResult.OK afterwards.
                    if (_EntriesListStyleHandler.GetPageCaption(_itemSel) == ".." || isDirectoryEntry)
                    {
                        ResultFileName = String.Empty;
                        SelectedFullName = String.Empty;
                        return;
                    }
                    ResultFileName = Path.GetFileName(_EntriesListStyleHandler.GetPageCaption(_itemSel));
                    SelectedFullName = _EntriesListStyleHandler.GetPageCaption(_itemSel);
                    return;

                case PromptType.FilesAndFolders:
                    if (isDirectoryEntry)
                    {
                        // With a directory highlighted the result is the directory being shown,
                        // not the highlighted subdirectory.
                        ResultFileName = Path.GetFileName(currentDirectory);
                        SelectedFullName = currentDirectory;
                        return;
                    }
                    if (_EntriesListStyleHandler.GetPageCaption(_itemSel) == "..")
                    {
                        ResultFileName = Path.GetFileName(currentDirectory);
                        SelectedFullName = currentDirectory;
                        return;
                    }
                    // The caption is used as the full path; for example \A\b.txt gives FileName
                    // b.txt.
                    ResultFileName = Path.GetFileName(_EntriesListStyleHandler.GetPageCaption(_itemSel));
                    SelectedFullName = _EntriesListStyleHandler.GetPageCaption(_itemSel);
                    return;

                default:
                    return;
            }
        }

        /// <summary>
        /// 取消按钮响应函数，关闭对话框
        /// </summary>
        private void _txtTextCancel_OnClick(object sender, System.EventArgs e)
        {
            // Setting _IsCancel makes a later listing on this instance appear without animation;
            // the result fields are left untouched.
            DialogResult = DialogResult.Cancel;
            _IsCancel = true;
            Close();
        }

        /// <summary>
        /// “确定/打开”按钮响应函数，关闭对话框
        /// </summary>
        private void _txtTextSelect_OnClick(object sender, System.EventArgs e)
        {
            if (_EntriesListStyleHandler != null)
            {
                // Closes only when a row exists at the current index.
                if (_itemSel.RowList().ItemAt(_itemSel.CurrentRowIndex()) != null)
                {
                    _CloseDialog();
                }
            }
        }

        /// <summary>
        /// 设置返回值并关闭对话框
        /// </summary>
        private void _CloseDialog()
        {
            // The result fields are filled before closing so the caller can read them once
            // ShowDialog returns.
            _SetResultFileName();
            DialogResult = DialogResult.OK;
            _IsCancel = true;
            Close();
        }

        // 计算显示比例
        private float GetViewRatio()
        {
            if (CurrentAutoScaleDimensions.Height == 0)
            {
                return 1.0f;    // 在设计器模式下返回1，以免被0除
            }
            else
            {
                // 96 dpi is the base scale; for example, 192 dpi gives a ratio of 2.0.
                return CurrentAutoScaleDimensions.Height / 96.0f;
            }
        }
        
        private void _SetToUnvisibilityUpWindow(ref FileListView _itemSel, bool IsForward)
        {
            // Undocked so that Location can be moved; the snapshot drawn on the form then covers
            // the list's area.
            _itemSel.Dock = DockStyle.None;
            Graphics captGraphic = CreateGraphics();

            captGraphic.Clear(this.BackColor);
            bmpTmp = new Bitmap(_itemSel.GetBackgroundImage());
            captGraphic.DrawImage(bmpTmp, _itemSel.Location.X, _itemSel.Location.Y);
            // Moving the list one pixel past the right edge of the primary screen leaves only the
            // snapshot visible while it is reloaded.
            _itemSel.Location = new Point(Screen.PrimaryScreen.Bounds.Width + 1, _itemSel.Location.Y);

            captGraphic.Dispose();
        }

        private void _SetToVisibilityUpWindow(ref FileListView _itemSel, bool IsForward)
        {
            Graphics captGraphic = CreateGraphics();
            bmpTmpSrc = new Bitmap(_itemSel.GetBackgroundImage());
            // The list slides in 15 steps of the screen width; for example, with a form and screen
            // 240 wide the step is 16, and the forward loop draws at x = 180, 164, … 4 before the
            // list is put back at 0.
            int step = Screen.PrimaryScreen.Bounds.Width / 15;

            if (IsForward)
            {
                int initPos = (int)(Width * 0.75);
                for (int i = initPos; i >= 0; i -= step)
                {
                    captGraphic.DrawImage(bmpTmpSrc, i, _itemSel.Location.Y);
                    // Each frame blocks the UI thread for 5 ms.
                    Thread.Sleep(5);
                }
            }
            else
            {
                int initPos = -(int)(Width * 0.75);
                for (int i = initPos; i <= 0; i += step)
                {
                    // The backward slide draws just below the path panel, starting off-screen to
                    // the left.
                    captGraphic.DrawImage(bmpTmpSrc, i, PathPanel.Height);
                    Thread.Sleep(5);
                }
            }

            // Puts the real list back over the last frame and docks it again to fill the form.
            _itemSel.Location = new Point(0, _itemSel.Location.Y);
            _itemSel.Visible = true;
            _itemSel.Refresh();
            captGraphic.Dispose();
            _itemSel.Dock = DockStyle.Fill;
        }

        protected override void OnResize(EventArgs e)
        {
            // The design sizes are scaled by the DPI ratio; for example, at a ratio of 2 the path
            // panel is 66 px high and the bottom panel 90 px.
            PathPanel.Size = new Size(PathPanel.Size.Width, (int)(33 * GetViewRatio()));
            BottomPanel.Height = (int)(45 * GetViewRatio());
            _txtTextCancel.SetButtonSize(new Size((int)(49 * GetViewRatio()), (int)(38 * GetViewRatio())));
            _txtTextCancel.SetPosition(new Point(3, (int)(3 * GetViewRatio())));
            SelectButton.SetButtonSize(new Size((int)(63 * GetViewRatio()), (int)(38 * GetViewRatio())));
            // The select button is kept 3 px from the right edge of the bottom panel.
            SelectButton.SetPosition(new Point(BottomPanel.Size.Width - 3 - SelectButton.Width, (int)(3 * GetViewRatio())));
            
            // The base handler runs after the panels are resized, so layout uses the new heights.
            base.OnResize(e);
        }

        private void _SetCurPageInfo()
        {
            // Both renderers get the same list and indexes, so switching ListColumnType shows the
            // current listing straight away.
            _OneColumnStyle.Files = _PathList;
            _OneColumnStyle.Limit = _ActiveIndex;
            _OneColumnStyle.Cursor = _TopIndex;

            _TwoColumnsStyle.Files = _PathList;
            _TwoColumnsStyle.Limit = _ActiveIndex;
            _TwoColumnsStyle.Cursor = _TopIndex;
        }

        #endregion

        #region 设计器序列化

        /// <summary>
        /// The WinForms designer finds these ShouldSerialize and Reset methods by name; each
        /// default matches the value set in InitializeComponentValue.
        /// </summary>
        protected bool ShouldSerializeText()
        {
            return this.Text != "";
        }

        protected bool ShouldSerializeIsInitialDirRootDir()
        {
            return IsInitialDirRootDir;
        }

        protected bool ShouldSerializeListColumnType()
        {
            return ListColumnType != ColumnType.OneColumn;
        }

        protected bool ShouldSerializeScrollBarWidth()
        {
            // A width of 5 is treated as the default and is not written out.
            return ScrollBarWidth != 5;
        }

        protected bool ShouldSerializeTextSelect()
        {
            return TextSelect != "打开";
        }

        /// <summary>
        /// The default scroll bar colour depends on the theme, and any other theme is always
        /// serialized.
        /// </summary>
        protected bool ShouldSerializeScrollBarColor()
        {
            switch (ColorTheme)
            {
                case ColorThemes.Black:
                    return ScrollBarColor != Color.FromArgb(158, 158, 158);
                case ColorThemes.Blue:
                    return ScrollBarColor != Color.FromArgb(107, 134, 160);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Puts back that theme's default colour; for other themes the colour stays as it is.
        /// </summary>
        public void ResetScrollBarColor()
        {
            switch (ColorTheme)
            {
                case ColorThemes.Black:
                    ScrollBarColor = Color.FromArgb(158, 158, 158);
                    return;
                case ColorThemes.Blue:
                    ScrollBarColor = Color.FromArgb(107, 134, 160);
                    return;
                default:
                    return;
            }
        }

        public void ResetListColumnType()
        {
            // Goes through the setter, so the renderer is swapped and the grid redrawn.
            ListColumnType = ColumnType.OneColumn;
        }

        public void ResetPromptType()
        {
            PromptType = PromptType.FilesAndFolders;
        }

        protected bool ShouldSerializeTextCancel()
        {
            return TextCancel != "取消";
        }

        protected bool ShouldSerializeColorTheme()
        {
            return ColorTheme != ColorThemes.Black;
        }

        protected bool ShouldSerializeInitialDirectory()
        {
            return InitialDirectory != String.Empty;
        }

        protected bool ShouldSerializeFilter()
        {
            return Filter != "*";
        }

        protected bool ShouldSerializePromptType()
        {
            return PromptType != PromptType.FilesAndFolders;
        }

        protected bool ShouldSerializeKeyEnterDirectory()
        {
            return KeyEnterDirectory != Keys.None;
        }

        protected bool ShouldSerializeKeyDirectoryUp()
        {
            return KeyDirectoryUp != Keys.None;
        }

        protected bool ShouldSerializeKeyConfirm()
        {
            return KeyConfirm != Keys.None;
        }

        protected bool ShouldSerializeKeyCancel()
        {
            return KeyCancel != Keys.None;
        }

        #endregion
    }
}
