/*
 * Hosts a file browser inside a dialog and reports the chosen location to listeners. A caller sets
 * SetupItem, and activation then pushes its directory and extension filter into the embedded
 * FileBrowserControl, relabels the single menu button and binds the view; deactivation removes the
 * subscriptions and unbinds. Path changes from the control set a flag and the menu's visibility.
 * At a drive root the menu is hidden and Enter opens the selected folder. Elsewhere the button or
 * Enter packs the path and selections into a BrowserResultItem, raises BrowserSetEvent with the
 * request key and then takes the Escape path.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Forms.Dialogs;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public class FileBrowser : DialogBaseControl
    {
        #region Variables

        private readonly FileBrowserMenuController _menuCtrl;
        private readonly FileBrowserControl _fileBrowserCtrl;
        private BrowserSetupItem _setupItem;
        /// <summary>
        /// Serialises key handling in DialogBaseControlKeyDown.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// True while the browser shows the drive root; it switches Enter from saving to opening
        /// the selected folder.
        /// </summary>
        private bool _isStorageDrive;
        private IContainer components;
        #endregion
       
        #region Constructor

        /// <summary>
        /// Adds the browser control and its menu between SuspendLayout and ResumeLayout, so layout
        /// runs once after both are docked.
        /// </summary>
        public  FileBrowser()
        {
            InitializeComponent();
            SuspendLayout();


            // main control
            _fileBrowserCtrl = new FileBrowserControl
                                   {
                                       Dock = DockStyle.Fill
                                   };
            AddControl(_fileBrowserCtrl);

            // menus
            _menuCtrl = new FileBrowserMenuController
            {
                Dock = DockStyle.Fill
            };

            AddMenu(_menuCtrl);
            ResumeLayout();
        }

        #endregion
        #region Properties
        public BrowserSetupItem SetupItem
        {
            get
            {
                return _setupItem;
            }
            set
            {
                // Must be set before OnActivation, which reads the directory, filter, button name
                // and key from it; a null value throws here.
                _setupItem = value;
                DefaultMessage = value.Description;
                Title = value.Title;
                _fileBrowserCtrl.Type = value.Type;
            }
        }

        #endregion
        #region Event Handling

        public event EventHandler<TwoParamEventArgs<int, BrowserResultItem>> BrowserSetEvent;
        public void OnBrowserSetEvent(TwoParamEventArgs<int, BrowserResultItem> e)
        {
            var handler = BrowserSetEvent;
            if (handler != null) handler(this, e);
        }
       #endregion

        #region Overriden
      
        /// <summary>
        /// Requires SetupItem, and each call must be paired with OnDeactivation, otherwise the
        /// handlers are attached again on the next activation.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            _fileBrowserCtrl.ExplorerPath = _setupItem.DirectoryPath;
            _fileBrowserCtrl.ExtensionList = _setupItem.FilterExtensionList;

            // event subscribe
            _menuCtrl.MenuList.ActionButtonClickedEvent += MenuListActionButtonClickedEvent;
            // The menu button's key is renamed to the setup's ButtonName so
            // MenuListActionButtonClickedEvent can match it by that name.
            _menuCtrl.UpdateButtonName(_setupItem.ButtonName);
             _fileBrowserCtrl.ExplorerPathChangedEvent += new
                    EventHandler<TwoParamEventArgs<string, bool>>
                    (FileBrowserCtrlExplorerPathChangedEvent);
             // Bound last so the path and filter are already set when the first listing is shown.
             _fileBrowserCtrl.BindView();

            
        }

        void FileBrowserCtrlExplorerPathChangedEvent(object sender, TwoParamEventArgs<string, bool> e)
        {
            // Arg2 is true only when the control reports the drive root.
            if (e.Arg2) // this is a drive, so we cant save on a the root
            {
                DefaultMessage = "DialogMsgSaveLocationRoot";
                MenuVisible = false;
                _isStorageDrive = true;
            }
            else
            {
                MenuVisible = true;
                _isStorageDrive = false;
                DefaultMessage = "DialogMsgFileMgmntDefault";

            }
            ShowDefaultMessage();
        }

        internal override void OnDeactivation()
        {

            base.OnDeactivation();

            // event Un subscribe
            _menuCtrl.MenuList.ActionButtonClickedEvent -= MenuListActionButtonClickedEvent;
            _fileBrowserCtrl.ExplorerPathChangedEvent-= FileBrowserCtrlExplorerPathChangedEvent;
            _fileBrowserCtrl.UnBindView();


        }

        void MenuListActionButtonClickedEvent(object sender, TwoParamEventArgs<string, ZENDARO.Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            // Every state change of a menu button arrives here; only a press of the button named
            // by the setup saves.
            if (e.Arg2 == ZENDARO.Gui.Common.Menus.Enumerations.ButtonState.Pressed)
            {
                if (e.Arg1.Equals(_setupItem.ButtonName))
                {
                    HandleSaveClicked();
                }
                
            }
        }

        private void HandleSaveClicked()
        {
            // Selections are read from the explorer at the moment of the click.
            var result = new BrowserResultItem
            {
                DirectoryPath = _fileBrowserCtrl.ExplorerPath,
                SelectedList = _fileBrowserCtrl.ExplorerSelectedItems,
                SelectedFileItem = _fileBrowserCtrl.ExploreSelectedItem
            };

            // The setup Key lets one listener tell several browser requests apart.
            OnBrowserSetEvent(new TwoParamEventArgs<int, BrowserResultItem>(_setupItem.Key, result));
            // After reporting, the dialog goes the same way as an Escape press.
            OnEscapeKeyPressed();
        }

        protected  override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            var keyHandled = false;

            lock (_lockObj)
            {
                // key enter & Esc
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        e.Handled = true;
                        keyHandled = true;
                        // At the drive root Enter is turned into a Right key so the selected
                        // folder is opened instead of saving.
                        if (_isStorageDrive)
                        {
                            _fileBrowserCtrl.BrowserControlKeyDown(this, new KeyEventArgs(Keys.Right));
                        }
                        else
                            HandleSaveClicked();
                        break;
                    case Keys.Escape:
                        e.Handled = true;
                        keyHandled = true;
                        OnEscapeKeyPressed();
                        break;
                    
                }

                // Keys other than Enter and Escape go to the browser control for navigation.
                if (!keyHandled)
                    _fileBrowserCtrl.BrowserControlKeyDown(sender, e);
            }
        }

        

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
            this.SuspendLayout();
            //
            // FileBrowser
            //
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "FileBrowser";
            this.Size = new System.Drawing.Size(706, 447);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
