/*
 * Hosts the auto-save settings control and an Enter menu inside a dialog, and keeps them in step
 * with ViewSetup.AutoFileNameSetup. On activation it copies the view's setup into a private
 * snapshot, loads the control from the view, and then listens for changes. Each change writes the
 * control's values straight into the view setup and refreshes the sample name from
 * ViewSetup.GetNextFileName. Enter, from the keyboard or the menu button, keeps those values and
 * closes, while Escape copies the snapshot back first. ViewSetup must be set before activation,
 * since every sync method reads it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Core;
using ZENDARO.Core.Interfaces;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.VIP.AutoFilenameSettings
{
    public class AutoSaveSettingsWindow : DialogBaseControl
    {
        private readonly AutoSaveSettingsMenuController _menuCtrl;
        private readonly AutoSaveSettingsControl _autoSaveCtrl;
        public ZENDARO.VIP.View.ISetup ViewSetup{ get; set;}

        public event EventHandler DeactivatedEvent;

        /// <summary>
        /// Serializes key handling so two key events cannot run their update and close steps at
        /// once.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// Snapshot of the view's setup taken at activation; Escape restores from it, and a start
        /// number that doesn't parse falls back to it.
        /// </summary>
        private readonly AutoFileNameSetup _autoFileNameSetup;

        public AutoSaveSettingsWindow()
        {
            InitializeComponent();
            SuspendLayout();

            // Message key used before the first activation; OnActivation replaces it.
            DefaultMessage = "DialogMsgSaveSetup";
            Title = ResourceManager.Instance.GetString("AutoFilenameSettings");

            _autoSaveCtrl = new AutoSaveSettingsControl(this) { Dock = DockStyle.Fill };
            AddControl(_autoSaveCtrl);

            _menuCtrl = new AutoSaveSettingsMenuController { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);

            _autoFileNameSetup = new AutoFileNameSetup();

            ResumeLayout();
        }

      
        /// <summary>
        /// Order matters: the snapshot is taken before the control is loaded, and
        /// SettingChangedEvent is subscribed last, so any change event raised while loading reaches
        /// no window handler and writes nothing back.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            _autoSaveCtrl.OnActivation();
            DefaultMessage = "DefaultDialogESCAbortSetupMessage";
            _menuCtrl.SettingsMenuList.ActionButtonClickedEvent += SettingsMenuListActionButtonClickedEvent;

            SaveViewSettings();
            UpdateGuiToViewSettings();

            _autoSaveCtrl.SettingChangedEvent += AutoSaveCtrlSettingChangedEvent;
        }

        /// <summary>
        /// Pushes all control values into the view setup first, so GetNextFileName builds the
        /// sample from the edited values.
        /// </summary>
        void AutoSaveCtrlSettingChangedEvent(object sender, EventArgs e)
        {
            UpdateViewToGuiSettings();
            _autoSaveCtrl.SampleFilename = ViewSetup.GetNextFileName();
        }

        /// <summary>
        /// Acts only on the Down state; any other button state is ignored.
        /// </summary>
        void SettingsMenuListActionButtonClickedEvent(object sender, TwoParamEventArgs<string, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Down)
            {
                HandleUpdates();
            }
        }

        /// <summary>
        /// Detaches everything OnActivation attached, then raises DeactivatedEvent for listeners.
        /// </summary>
        internal override void OnDeactivation()
        {
            base.OnDeactivation();

            _autoSaveCtrl.OnDeactivation();

            _menuCtrl.SettingsMenuList.ActionButtonClickedEvent -= SettingsMenuListActionButtonClickedEvent;

            _autoSaveCtrl.SettingChangedEvent -= AutoSaveCtrlSettingChangedEvent;

            OnDeactivatedEvent(null);
        }

        public void OnDeactivatedEvent(EventArgs e)
        {
            var handler = DeactivatedEvent;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Enter keeps the edited values, and Escape restores the snapshot before closing. Up,
        /// Down, F4 and F5 are marked handled with no action, so they are consumed here; other keys
        /// are left unhandled.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            
            var isKeyHandled = true;
            lock (_lockObj)
                switch (e.KeyCode)
                {
                    case Keys.Enter: //Enter Key
                        HandleUpdates();
                        break;

                    case Keys.Escape: //Escape Key
                        UpdateViewToSaveSetup();
                        OnEscapeKeyPressed();
                        break;

                    case Keys.Up:
                    case Keys.Down:
                    case Keys.F4:
                    case Keys.F5:
                        break;

                    default:
                        isKeyHandled = false;
                        break;
                }
            if(isKeyHandled)
                e.Handled = true;
        }

        /// <summary>
        /// Writes the control's values into the view, then closes through the same
        /// OnEscapeKeyPressed call that Escape uses, but without restoring the snapshot.
        /// </summary>
        internal void HandleUpdates()
        {
            UpdateViewToGuiSettings();
            OnEscapeKeyPressed();
        }

        /// <summary>
        /// Copies the four fields into the private instance, so later writes to the view setup
        /// leave the snapshot unchanged.
        /// </summary>
        private void SaveViewSettings()
        {
            var setup = ViewSetup.AutoFileNameSetup;

            _autoFileNameSetup.DirectoryPath = setup.DirectoryPath;
            _autoFileNameSetup.FileNamePrefix = setup.FileNamePrefix;
            _autoFileNameSetup.IncludeDate = setup.IncludeDate;
            _autoFileNameSetup.StartNumber = setup.StartNumber;
        }

        private void UpdateGuiToViewSettings()
        {
            var setup = ViewSetup.AutoFileNameSetup;
            _autoSaveCtrl.FileDirectory = setup.DirectoryPath;
            _autoSaveCtrl.FilePrefix = setup.FileNamePrefix;
            // The integer is shown as text, for example 7 becomes "7"; UpdateViewToGuiSettings
            // parses it back.
            _autoSaveCtrl.FileStartNumber = setup.StartNumber.ToString();
            _autoSaveCtrl.IncludeDate = setup.IncludeDate;

            _autoSaveCtrl.SampleFilename = ViewSetup.GetNextFileName();
        }

        /// <summary>
        /// Undoes writes made while the dialog was open by copying the snapshot's four fields back
        /// into the view setup.
        /// </summary>
        private void UpdateViewToSaveSetup()
        {
            var setup = ViewSetup.AutoFileNameSetup;
            setup.DirectoryPath = _autoFileNameSetup.DirectoryPath;
            setup.FileNamePrefix = _autoFileNameSetup.FileNamePrefix;
            setup.IncludeDate = _autoFileNameSetup.IncludeDate;
            setup.StartNumber = _autoFileNameSetup.StartNumber;
        }

        /// <summary>
        /// Writes straight into the live view setup, so the view sees edits before Enter is
        /// pressed; only Escape undoes them.
        /// </summary>
        private void UpdateViewToGuiSettings()
        {
            var setup = ViewSetup.AutoFileNameSetup;
            setup.DirectoryPath = _autoSaveCtrl.FileDirectory;
            setup.FileNamePrefix = _autoSaveCtrl.FilePrefix;
            // The editor takes digits only, but a cleared field is empty text; that keeps the
            // number the dialog opened with.
            int startNumber;
            // For example "00042" parses to 42.
            setup.StartNumber = int.TryParse(_autoSaveCtrl.FileStartNumber, out startNumber) ? startNumber : _autoFileNameSetup.StartNumber;
            setup.IncludeDate = _autoSaveCtrl.IncludeDate;
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "AutoSaveSettingsWindow";
            Size = new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - 40, 431);
            ResumeLayout(false);
        }

        #endregion

       
    }

    public class AutoSaveSettingsMenuController : BaseMenuController
    {
        /// <summary>
        /// Created in CreateMenus; the window subscribes to its ActionButtonClickedEvent on
        /// activation.
        /// </summary>
        public ZENDARO.Gui.Component.Menus.ActionListMenu SettingsMenuList { get; private set; }
        public AutoSaveSettingsWindow AppCtrl { get; set; }
        
        public AutoSaveSettingsMenuController()
        {
            // Matches the key of the panel that CreateMenus registers, so that panel is the active
            // menu.
            ActiveMenuKeyName = "List_Settings";
        }

        protected override void CreateMenus()
        {
            
            //Create a grouping of collapsible menus
            var menulistitems = new CollapsiblePanel("List_Settings");

            //Create List button menu 
            SettingsMenuList = new ZENDARO.Gui.Component.Menus.ActionListMenu();
            // A single button named Enter, whose press the window handles like the Enter key.
            SettingsMenuList.CreateButtonList(new Dictionary<string, bool>{{ "Enter", false } });
            SettingsMenuList.MenuCtrl = this;
            menulistitems.AddCollapsibleMenu(SettingsMenuList);

            menulistitems.Visible = true;
            menuCollection.Add(menulistitems.KeyName, menulistitems);
            Controls.Add(menulistitems);
            menulistitems.Dock = DockStyle.Fill;
        }
    }

    /// <summary>
    /// Plain holder of the four settings, used as the window's snapshot.
    /// </summary>
    public class AutoFileNameSetup: ZENDARO.VIP.View.IAutoFileNameSetup
    {
        public string DirectoryPath { get; set; }
        public string FileNamePrefix { get; set; }
        public int StartNumber { get; set; }
        public bool IncludeDate { get; set; }
    }
}
