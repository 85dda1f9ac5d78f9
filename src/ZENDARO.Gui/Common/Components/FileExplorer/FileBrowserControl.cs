/*
 * Combines a breadcrumb bar and an explorer list into a folder browser and tells its host when the
 * shown folder changes. Navigation arrives in three ways: a breadcrumb click, a double-clicked
 * folder node or the Right key on a selected folder. Each one collapses doubled backslashes,
 * raises ExplorerPathChangedEvent with a root flag and then lists the folder. The host sets path,
 * extension filter and browsing mode first; BindView then shows the list, applies the stored sort
 * and attaches handlers, and UnBindView detaches them. Other keys are mapped to explorer or
 * breadcrumb actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Interfaces;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public class FileBrowserControl : UserControl,IDataView
    {
        /// <summary>
        /// Breadcrumb path that stands for the drive root; it is reported to the host as a single
        /// backslash.
        /// </summary>
        private const string RootPath = "DRIVE";
        /// <summary>
        /// Sort settings are only applied on BindView; the default is ascending by modification
        /// time.
        /// </summary>
        private SortOrder _sortOrder;
        private FileInfoOrder _sortType;
        public event EventHandler<TwoParamEventArgs<string, bool>> ExplorerPathChangedEvent;

        private readonly object _lockObj = new object();
        private BrowserType _browserType;

        private IContainer components;
        private EvreRex.TransparentControls.TLabel LocationLabel;
        private Breadcrumb breadcrumb1;
        private Panel LocationPanel;
        private Explorer explorer1;

        public FileBrowserControl()
        {
            InitializeComponent();

            // Replaces the designer font on the breadcrumb with the one FontFactoryController
            // returns for Bold10.
            this.breadcrumb1.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold10);


            // get breadcrumb path from explorer
            explorer1.Breadcrumb = this.breadcrumb1;

            //default sorting
            _sortOrder = SortOrder.Ascending;
            _sortType = FileInfoOrder.Modified;
        }
        #region Methods

        public void RefreshExplorer()
        {
            explorer1.RefreshList();
        }

        #endregion

        #region Properties
        public string ExplorerPath
        {
            get { return explorer1.CurrentPath; }
            set { explorer1.CurrentPath = value; }
        }

        public List<SelectedFileItem> ExplorerSelectedItems
        {
            get { return explorer1.SelectedList; }
        }

        public SelectedFileItem ExploreSelectedItem
        {
            get { return explorer1.SelectedItem; }
        }

        public SortOrder SortOrder
        {
            get
            {
                return explorer1.SortOrder;
            }
            set
            {
                // Stored for the next BindView, which passes it to SortColumn; the getter reads
                // the explorer's current order instead.
                _sortOrder = value;
            }
        }

        public FileInfoOrder SortType
        {
            get { return explorer1.SortType; }
            set
            {
                // Works like SortOrder; BindView passes the stored value to SortColumn as an int.
                _sortType = value;
            }
        }

        public string[] ExtensionList
        {
            set { explorer1.ExtensionList = value; }
        }

        public BrowserType Type
        {
            get { return _browserType; }
            set
            {
                _browserType = value;
                // Only FileList shows checkboxes; a value outside the three cases leaves
                // HasCheckBox as it was.
                switch (value)
                {
                    case BrowserType.File:
                        explorer1.HasCheckBox = false;
                        break;
                    case BrowserType.FileList:
                        explorer1.HasCheckBox = true;
                        break;
                    case BrowserType.Folder:
                        explorer1.HasCheckBox = false;
                        break;
                }
            }
        }

        #endregion
    
        #region Implementation of IView

        public void BindView()
        {
            // Lists ExplorerPath, so the host must set the path before binding.
            ShowFiles(ExplorerPath);
            explorer1.NodeDoubleClickedEvent += TouchFileExplorer1NodeDoubleClickedEvent;
            // Applies the sort stored through SortOrder and SortType, or the ascending by-modified
            // default.
            explorer1.SortColumn(_sortOrder, (int)_sortType);
            //subscribe event breadcrumbcontrol

            this.breadcrumb1.ClickAreaClicked += 
                new Breadcrumb.ClickAreaEventHandler(
                BreadCrumbControlClickAreaClicked);

            explorer1.OnActivation();
            
        }

        public void UnBindView()
        {
            // Detaches what BindView attached; delegates for the same method and target compare
            // equal, so the newly created handlers below remove the ones added there.
            explorer1.OnDeactivation();
            //unsubscribe event breadcrumbcontrol

            this.breadcrumb1.ClickAreaClicked -=
                new Breadcrumb.ClickAreaEventHandler(
                BreadCrumbControlClickAreaClicked);

            explorer1.NodeDoubleClickedEvent -= TouchFileExplorer1NodeDoubleClickedEvent;
        }

        #endregion

        #region Event Handling

        private void OnExplorerPathChangedEvent(string path)
        {
            // Example: a breadcrumb click on DRIVE becomes a backslash, and if that directory
            // exists the flag is true and the host hides its save menu. Any other path, existing
            // or missing, reports false.
            var isStorageCard = false;
            if (path.Equals(RootPath))
            {
                path = "\\";

            }
            if (Directory.Exists(path))
            {
                if (path.Equals("\\"))
                {
                    isStorageCard = true;
                }
            }
            // Only the event argument is rewritten; callers still pass their own path to
            // ShowFiles.
            OnExplorerPathChangedEvent(new TwoParamEventArgs<string, bool>
                                           (path,isStorageCard));
            
        }

        private void OnExplorerPathChangedEvent(TwoParamEventArgs<string, 
            bool> e)
        {
            var handler = ExplorerPathChangedEvent;
            if (handler != null) handler(this, e);
        }
        #region Private Event Handling

        /// <summary>
        /// bread crumb path click
        /// </summary>
        /// <param name="fullPath">the path cliked</param>
        void BreadCrumbControlClickAreaClicked(string fullPath)
        {
            // Collapses doubled backslashes into one before reporting and listing.
            var path = fullPath.Replace("\\\\", "\\");
            OnExplorerPathChangedEvent(path);
            ShowFiles(path);
        }

        void TouchFileExplorer1NodeDoubleClickedEvent(object sender,
            OneParamEventArg<Pathnode> e)
        {
            // Double-clicked files are ignored; only folders navigate.
            if (e.Arg1.IsFolder)
            {
                var path = e.Arg1.FullPath.Replace("\\\\","\\");
                OnExplorerPathChangedEvent(path);
                ShowFiles(path);
            }
        }


        #endregion


        #endregion

        #region Helpers
       
        private void ShowFiles(string path)
        {
            explorer1.ShowList(path);
        }


        internal void BrowserControlKeyDown(object sender,KeyEventArgs e)
        {
            // Starts as handled and is cleared for keys the control does not act on, so e.Handled
            // is set only for keys that were used.
            var keyHandled = true;
           
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        explorer1.HandleKeyEnter();
                        break;
                    case Keys.F5:
                        explorer1.HandleKeyTwiddle(false);
                        break;
                    case Keys.Up:
                        // Up and Down move the explorer selection by one entry in either
                        // direction.
                        explorer1.MoveSelection(-1);
                        break;
                    case Keys.Down:
                        explorer1.MoveSelection(1);
                        break;
                    case Keys.F4:
                        explorer1.HandleKeyTwiddle(true);
                        break;
                    case Keys.Left:
                        breadcrumb1.MoveNextNodeUp();
                        break;
                    case Keys.Right:
                        // Right opens the selected entry only when it is a folder; with no
                        // selection or a file it stays unhandled. FileBrowser also sends Right
                        // here when Enter is pressed at the drive root.
                        if (ExploreSelectedItem != null)
                        {

                            if (ExploreSelectedItem.FileType == ExplorerFileType.Folder)
                            {
                                
                                var path = ExploreSelectedItem.FullName.Replace("\\\\", "\\");
                                OnExplorerPathChangedEvent(path);
                                ShowFiles(path);
                            }
                            else
                                keyHandled = false;
                        }
                        else 
                            keyHandled = false;
                        break;
                    default:
                        keyHandled = false;
                        break;
                }

                if (keyHandled)
                    e.Handled = true;
             }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

     

        private void InitializeComponent()
        {
            this.LocationLabel = new EvreRex.TransparentControls.TLabel();
            this.breadcrumb1 = new ZENDARO.Gui.Common.Components.FileExplorer.Breadcrumb();
            this.LocationPanel = new System.Windows.Forms.Panel();
            this.explorer1 = new ZENDARO.Gui.Common.Components.FileExplorer.Explorer();
            this.LocationPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // LocationLabel
            // 
            this.LocationLabel.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.LocationLabel.Location = new System.Drawing.Point(5, 5);
            this.LocationLabel.Name = "LocationLabel";
            this.LocationLabel.Size = new System.Drawing.Size(77, 35);
            this.LocationLabel.Text = "Location";
            this.LocationLabel.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.LocationLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // breadcrumb1
            // 
            this.breadcrumb1.AutoSize = false;
            this.breadcrumb1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.breadcrumb1.Delim = "|";
            this.breadcrumb1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.breadcrumb1.Location = new System.Drawing.Point(88, 5);
            this.breadcrumb1.Name = "breadcrumb1";
            this.breadcrumb1.Size = new System.Drawing.Size(552, 35);
            this.breadcrumb1.TabIndex = 1;
            this.breadcrumb1.Text = "breadcrumb1";
            // 
            // LocationPanel
            // 
            this.LocationPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.LocationPanel.Controls.Add(this.LocationLabel);
            this.LocationPanel.Controls.Add(this.breadcrumb1);
            this.LocationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LocationPanel.Location = new System.Drawing.Point(0, 0);
            this.LocationPanel.Name = "LocationPanel";
            this.LocationPanel.Size = new System.Drawing.Size(643, 45);
            // 
            // explorer1
            // 
            this.explorer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explorer1.HeaderFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.explorer1.Location = new System.Drawing.Point(0, 45);
            this.explorer1.Name = "explorer1";
            this.explorer1.Size = new System.Drawing.Size(643, 438);
            this.explorer1.TabIndex = 4;
            // 
            // FileBrowserControl
            // 
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.explorer1);
            this.Controls.Add(this.LocationPanel);
            this.Name = "FileBrowserControl";
            this.Size = new System.Drawing.Size(643, 483);
            this.LocationPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
