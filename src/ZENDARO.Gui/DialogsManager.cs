/*
 * Coordinates the instrument GUI's pop-up windows: one reusable host form that shows one dialog
 * control at a time, a menu shortcut form and a help form, all laid over the main form. A dialog
 * opens when ActiveType is set. The application manager must allow it; then the active measurement
 * view's sweep is paused, a control is taken from the injected table and configured, centered, and
 * shown over a screenshot of the main form. Closing comes back through the host form's state
 * event, which resumes the sweep and resets ActiveType to None. ControlType records which window
 * is in front; it drives screenshot capture and the parent chosen for pop-ups. Toolbar clicks,
 * oven monitor requests and quick snapshot requests enter the same paths, and the host form's
 * editor and browser events are re-raised to this object's subscribers.
 */
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.FileExplorer;
using ZENDARO.Gui.Common.Components.KeyboardControl;
using ZENDARO.Gui.Common.Components.TextBoxControl;
using ZENDARO.Gui.Common.Forms;
using ZENDARO.Gui.Common.Forms.Diagnostics;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings;
using ZENDARO.Gui.Common.Forms.Dialogs.EthernetConfiguration;
using ZENDARO.Gui.Common.Forms.Dialogs.GPS;
using ZENDARO.Gui.Common.Forms.Dialogs.LanguageSelectorWindow;
using ZENDARO.Gui.Common.Forms.Dialogs.OptionSettings;
using ZENDARO.Gui.Common.Forms.Dialogs.ResetWindow;
using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;
using ZENDARO.Gui.Common.Forms.Dialogs.SelfTestWindow;
using ZENDARO.Gui.Common.Forms.Dialogs.StatusWindow;
using ZENDARO.Gui.Common.Forms.Dialogs.SystemDebug;
using ZENDARO.Gui.Common.Forms.Dialogs.SystemService;
using ZENDARO.Gui.Common.Forms.Dialogs.TouchScreenWindow;
using ZENDARO.Gui.Common.Forms.Help;
using ZENDARO.Gui.Common.Forms.MenuShortcuts;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Common.Utilities;
using ssE = ZENDARO.SysServices.SSEnum;
using ZENDARO.Gui.EasyTestToolManager;
using ZENDARO.Gui.Properties;
using Vip = ZENDARO.VIP.View;
using Vna = ZENDARO.Vna.View.VVM;
using ZENDARO.Common.Events;
using MessageCenters = ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using ZENDARO.Builder;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui
{
    // Inside the namespace, so that Lazy<T> is the program's own, not System's.
    using ZENDARO.Core.Interfaces.Common.Generic;
    /// <summary>
    /// Manages the different dialog objects.
    /// </summary>
    public class DialogsManager : IDialogsManager, IDataView, MenuShortcutFactory.IShortcutCreator
    {
        #region Variable Declarations
        /// <summary>
        /// The main form supplies screenshots, the synchronization context, the size used for
        /// centering, and the fallback parent window.
        /// </summary>
        private readonly Main_Gui _mainForm;

        /// <summary>
        /// The dialog type shown in the host form, with None meaning no dialog is open. Several
        /// methods test it before sending Esc to the host form.
        /// </summary>
        private DialogType _appType;
        /// <summary>
        /// The control most recently placed in the host form by LoadingDialog. Oven monitor updates
        /// and the mode selector unsubscription read it again later.
        /// </summary>
        private DialogBaseControl _dialogCtrl;
        /// <summary>
        /// The single host form, created once in CreateAppForm and reused for every dialog by
        /// swapping its AppControl. It becomes null only after the form raises Closed.
        /// </summary>
        private DialogBaseForm _dialogForm;

        /// <summary>
        /// Guards BindView and UnBindView so the view handlers are added at most once and removed
        /// only when added.
        /// </summary>
        private bool _isBind;
        /// <summary>
        /// Created on first request and then reused, unlike the table controls. The service window
        /// below works the same way.
        /// </summary>
        private ZENDARO.Gui.Common.Forms.Dialogs.SystemDebug.SystemDebugWindow _sysDebugWindow;
        private ZENDARO.Gui.Common.Forms.Dialogs.SystemService.SystemServiceWindow _sysServiceWindow;

        /// <summary>
        /// Dialog controls keyed by fixed names, supplied by the caller. GetAppControl and
        /// GetDialogControl index it directly, so a missing name makes the IDictionary indexer
        /// throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<string, DialogBaseControl> _appCtrlTable;
        /// <summary>
        /// Loaded by LoadKeyboardSettings, passed to the host form and saved by HandleOnExit.
        /// </summary>
        private KeyboardSettings _kbSettings;

        /// <summary>
        /// Created on the first MsgBox access.
        /// </summary>
        private MessageBoxHandler _messageBox;
        private MenuShortcutForm _menuShortcutForm;
        private HelpForm _helpForm;

        /// <summary>
        /// Backing field for ControlType. The property setter, not this field, carries the
        /// screenshot side effects.
        /// </summary>
        private ControlType _controlType;
        /// <summary>
        /// Maps each ControlType to the form that should parent pop-ups. Entries for the shortcut
        /// and help forms are removed when those forms close and added again when they reopen.
        /// </summary>
        private readonly LazyDictionary<ControlType, Form> _dictionaryForm;

        /// <summary>
        /// Screenshots taken when ControlType leaves None and disposed when it returns to None. The
        /// graph-only image feeds the screen capture setup and the save dialogs, and the full image
        /// becomes the host form's background.
        /// </summary>
        private Bitmap _graphImage;
        private Bitmap _fullImage;

        /// <summary>
        /// Subscribed in the constructor and unsubscribed in the finalizer.
        /// </summary>
        private readonly SystemToolBar _systemToolBar;

        /// <summary>
        /// When true, a Korean UI culture selects the Korean keyboard settings file instead of the
        /// standard one.
        /// </summary>
        private bool _allowCustomKeyboard;

        /// <summary>
        /// Created on the first LoadIFGainDiagnosticsForm call and kept, so later calls show the
        /// same form built with the first diagnosticsView.
        /// </summary>
        IFGainDiagnosticsForm IfGainDiagnosticsForm;

        #endregion

        /// <summary>
        /// The order of setup matters. Keyboard settings load before CreateAppForm because the host
        /// form receives _kbSettings, and the host form must exist before it is added to
        /// _dictionaryForm.
        /// </summary>
        public DialogsManager(Main_Gui form, IDictionary<string, DialogBaseControl> appTable)
        {
            _mainForm = form;
            // Starts as the standard keyboard file and changes to the Korean one only under the
            // culture check below.
            var fileEnum = FileNameEnum.KeyboardSettings;

            #region Load user keyboard settings.

            // The culture name is read once here and used only for the Korean check.
            var currentUICulture = ResourceManager.Instance.Culture.Name;

            // update from old default directory.
            var customFilename = Constants.CustomDirectory + Constants.CustomFileNames[FileNameEnum.KeyboardSettings];
            // Any keyboard file still in the executable directory is copied into the custom
            // directory, so the loads below and later ones find it there.
            var defaultFilename = Constants.ExecutableDirectory + Constants.CustomFileNames[FileNameEnum.KeyboardSettings];
            if (File.Exists(defaultFilename))
            {
                new FileInfo(defaultFilename).CopyToNormal(customFilename, false);
            }

            // update from old default directory.
            customFilename = Constants.CustomDirectory + Constants.CustomFileNames[FileNameEnum.KeyboardSettingsKorean];
            // The Korean file is migrated the same way whatever the current culture, so it is in
            // place if the culture changes later.
            defaultFilename = Constants.ExecutableDirectory + Constants.CustomFileNames[FileNameEnum.KeyboardSettingsKorean];
            if (File.Exists(defaultFilename))
            {
                new FileInfo(defaultFilename).CopyToNormal(customFilename, false);
            }

            if (_allowCustomKeyboard)
            {
                // Ordinal comparison matches only the exact names "ko-KR" or "ko". For example,
                // "ko-KR" selects the Korean file, but "en-US" keeps the standard one.
                if (string.CompareOrdinal(currentUICulture, "ko-KR") == 0
                    || string.CompareOrdinal(currentUICulture, "ko") == 0)
                {
                    fileEnum = FileNameEnum.KeyboardSettingsKorean;
                }
            }

            // The paths are rebuilt from the chosen enum, which may differ from the two migrated
            // files above.
            customFilename = Constants.CustomDirectory + Constants.CustomFileNames[fileEnum];
            defaultFilename = Constants.ExecutableDirectory + Constants.CustomFileNames[fileEnum];
            // Sets the field directly, so the setter's screenshot and FileView handling does not
            // run before the views are wired.
            _controlType = ControlType.None;
            // The custom file is read first, and the default file is used to restore it if the
            // read fails.
            LoadKeyboardSettings(defaultFilename, customFilename);

            #endregion

            // Builds and shows the host form once, before the control table is stored.
            CreateAppForm();
            // The caller owns the table. Its controls are reused for every opening of their dialog
            // type.
            _appCtrlTable = appTable;

            // Create the menu shortcut form.
            MenuShortcutActived = false;
            // The shortcut form is built eagerly here. LoadMenuShortcut repeats these
            // subscriptions only when it has to build a new one after a close.
            _menuShortcutForm = new MenuShortcutForm(this);
            _menuShortcutForm.Activated += MenuShortcutFormActivated;
            _menuShortcutForm.Deactivate += MenuShortcutFormDeactivate;
            _menuShortcutForm.Closed += MenuShortcutFormClosed;
            // The shortcut form reads the current file view; it is reassigned on every activation.
            _menuShortcutForm.FileView = FileView;

            // The main form is registered under None, so ControlParent falls back to it when no
            // other window is in front.
            _dictionaryForm = new LazyDictionary<ControlType, Form>();
            _dictionaryForm.Add(ControlType.MenuShortcut, _menuShortcutForm);
            _dictionaryForm.Add(ControlType.Dialog, _dialogForm);
            _dictionaryForm.Add(ControlType.None, _mainForm);
            // The help form is built only when this entry is first read, through LoadHelpPage or
            // ControlParent.
            _dictionaryForm.Add(ControlType.HelpForm, new Lazy<Form>(() => new HelpForm(this)));

            // A culture change reloads the keyboard settings for the new language and pushes them
            // to the host form.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;

            // A fixed keyboard height in pixels, exposed read-only through KeyboardHeight.
            KeyboardHeight = 264;
            // The toolbar comes from the factory singleton. Both handlers are detached in the
            // finalizer.
            _systemToolBar = GuiManagerFactory.Instance.GetSystemToolBar();

            _systemToolBar.SystemItemClickedEvent += SystemToolBarSystemItemClickedEvent;
            _systemToolBar.ToolBarSelectedEvent += SystemToolBarToolBarSelectedEvent;
        }

        /// <summary>
        /// Maps toolbar indices to actions. Indices 3, 6, 7 and 9, and any index not listed, do
        /// nothing here.
        /// </summary>
        private void SystemToolBarToolBarSelectedEvent(object sender, OneParamEventArg<int> e)
        {
            switch (e.Arg1)
            {
                case 2: // mode selector
                    ActiveType = DialogType.ModeSelector;
                    break;

                case 3: // frequency menu
                case 6: // power menu
                case 7: // measurement menu
                case 9: // appmenu
                    break;

                case 4: // save
                    // When auto-save is configured, the app manager saves directly and no dialog
                    // opens. Otherwise the save dialog opens.
                    if (AppMngr.IsAutoSaveSet())
                    {
                        AppMngr.HandleAutoSave();
                    }
                    else
                    {
                        ActiveType = DialogType.SaveFile;
                    }

                    break;

                case 5: // quicksave
                    QuickSnapshot();
                    break;

                case 8: // touch screen test
                    LoadTouchScreenTest();
                    break;

                case 10: // help
                    LoadHelpPage();
                    break;
            }

        }

        /// <summary>
        /// Indices 0 to 3 open system dialogs and others are ignored. Each goes through the
        /// ActiveType setter, so any open dialog is closed first.
        /// </summary>
        private void SystemToolBarSystemItemClickedEvent(object sender, OneParamEventArg<int> e)
        {
            switch (e.Arg1)
            {
                case 0:
                    ActiveType = DialogType.System;
                    break;

                case 1:
                    ActiveType = DialogType.DateTime;
                    break;

                case 2:
                    ActiveType = DialogType.Battery;
                    break;

                case 3:
                    ActiveType = DialogType.GPS;
                    break;
            }
        }

        /// <summary>
        /// Raised by the resource manager when the UI culture changes.
        /// </summary>
        private void InstanceCultureChanged(object sender, System.EventArgs e)
        {
            LoadCustomKeyboardSettings();
        }

        /// <summary>
        /// Gets or sets the current control type being displayed.
        /// </summary>
        /// <value>The type of the control.</value>
        public ControlType ControlType
        {
            get { return _controlType; }
            // Besides storing the value, this releases the screenshots when moving to None and
            // takes new ones when moving to any other window type.
            private set
            {
                // _appType is assigned in ActiveType before ControlType changes, so opening a save
                // dialog logs an information message here, and so does every later change while
                // that type is current.
                if (_appType == DialogType.SaveFile ||
                    _appType == DialogType.SaveFileDefaultSetup)
                {
                    ZENDARO.Common.MessageCenters.MessageCenter.Instance.LogMessage(ZENDARO.Common.MessageCenters.SourceEnum.Gui,
                        ZENDARO.Common.MessageCenters.MessageEnum.Information);
                }

                // Stored before the early return below, so the type changes even when no
                // screenshot can be taken.
                _controlType = value;
                // The bitmaps are owned here, so they are disposed and cleared. FileView is told
                // no capture is held.
                if (value == ControlType.None)
                {
                    // Invalidate the current image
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

                    FileView.ScreenCaptureSetup.ImageCaptured = false;
                }
                else
                {
                    // A zero-height main window area leaves the screenshot fields and FileView
                    // unchanged.
                    if (ClientRectangle.Height == 0)
                    {
                        return;
                    }

                    // Taken before the host form is shown. This is why ActiveType sets ControlType
                    // before LoadingDialog, which uses _fullImage as the background and hands
                    // _graphImage to the save dialogs.
                    _graphImage = _mainForm.GraphOnlyBitmap;
                    _fullImage = _mainForm.CurrentImage;
                    FileView.ScreenCaptureSetup.Image = _graphImage;
                    FileView.ScreenCaptureSetup.ImageCaptured = true;
                }
            }
        }

        /// <summary>
        /// Simulates ESC key press and returns back to default screen.
        /// </summary>
        public void CloseCurrentDialog()
        {
            // Closing goes through the host form's own Esc handling rather than resetting this
            // object's state directly.
            if (_appType != DialogType.None)
            {
                _dialogForm.HandleEscKeyPress();
            }
        }

        /// <summary>
        /// Closes the current active window if any.
        /// </summary>
        public void CloseActiveWindow()
        {
            // Each window closes through its own escape routine. Help and shortcut forms are
            // null-checked because their close handlers dispose and clear them.
            switch (ControlType)
            {
                case ControlType.HelpForm:
                    if (_helpForm != null) _helpForm.CloseAllActiveWindow();
                    break;
                case ControlType.MenuShortcut:
                    if (_menuShortcutForm != null) _menuShortcutForm.HandleEscKeyPressed();
                    break;
                case ControlType.Dialog:
                    if (_appType != DialogType.None)
                    {
                        _dialogForm.HandleEscKeyPress();
                    }
                    break;
            }
            // Reset whatever the branch did, so the screenshots are released even when no window
            // was open.
            ControlType = ControlType.None;
        }

        /// <summary>
        /// Locks only the window in front. EnableActiveWindow undoes it the same way.
        /// </summary>
        internal void DisableActiveWindow()
        {
            switch (ControlType)
            {
                case ControlType.HelpForm:
                    if (_helpForm != null) _helpForm.LockHelpForm();
                    break;
                case ControlType.MenuShortcut:
                    if (_menuShortcutForm != null) _menuShortcutForm.LockMenuShortcut();
                    break;
                case ControlType.Dialog:
                    if (_appType != DialogType.None)
                    {
                        _dialogForm.LockAppCtrl();
                    }
                    break;
            }
        }

        /// <summary>
        /// Unlike DisableActiveWindow, this locks or unlocks every existing window whatever is in
        /// front. Each form is skipped when it is null.
        /// </summary>
        internal void LockDialogs(bool enableLock)
        {
            if (enableLock)
            {
                if (_helpForm != null) _helpForm.LockHelpForm();
                if (_menuShortcutForm != null) _menuShortcutForm.LockMenuShortcut();
                if (_dialogForm != null) _dialogForm.LockAppCtrl();
            }
            else
            {
                if (_helpForm != null) _helpForm.UnlockHelpForm();
                if (_menuShortcutForm != null) _menuShortcutForm.UnlockMenuShortcut();
                if (_dialogForm != null) _dialogForm.UnlockAppCtrl();
            }
        }

        /// <summary>
        /// Mirror of DisableActiveWindow for the window currently in front.
        /// </summary>
        internal void EnableActiveWindow()
        {
            switch (ControlType)
            {
                case ControlType.HelpForm:
                    if (_helpForm != null) _helpForm.UnlockHelpForm();
                    break;
                case ControlType.MenuShortcut:
                    if (_menuShortcutForm != null) _menuShortcutForm.UnlockMenuShortcut();
                    break;
                case ControlType.Dialog:
                    if (_appType != DialogType.None)
                    {
                        _dialogForm.UnlockAppCtrl();
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets or sets the type of the SystemApplication.
        /// If selected application type is None then default gui is loaded,
        /// otherwise the application control form is loaded.
        /// </summary>
        /// <value>The type of the operational application.</value>
        public DialogType ActiveType
        {
            get { return _appType; }
            // Closes any open dialog, even when value is the same type, and then opens the new one
            // unless a shortcut or help window is in front.
            set
            {
                // Esc on the host form closes the dialog before _appType changes.
                if (_appType != DialogType.None)
                {
                    _dialogForm.HandleEscKeyPress();
                }

                // There can be only one of shortcut or help displayed.
                if (ControlType == ControlType.MenuShortcut || ControlType == ControlType.HelpForm) return;

                _appType = value;
                if (_appType != DialogType.None)
                {
                    // The application manager can veto the dialog. A refusal only beeps.
                    var allowToLaunchDiag = this.AppMngr.HandleOnDialogActivate(_appType);
                    if (allowToLaunchDiag == true)
                    {
                        // The sweep is paused and the screenshot taken before the control is
                        // loaded, so the background shows the paused display.
                        DialogInit();
                        ControlType = ControlType.Dialog;

                        // Loading the specified control, otherwise show default screen.
                        var showDiag = LoadingDialog();
                        // With no control to show, DialogEnd repaints and resumes the sweep paused
                        // by DialogInit.
                        if (showDiag == false)
                        {
                            DialogEnd();
                        }
                    }
                    else
                    {
                        this.Beep();
                    }
                }
                else
                {
                    // Setting None releases the screenshots through the ControlType setter.
                    ControlType = ControlType.None;
                }
            }
        }

        /// <summary>
        /// The oven monitor is excluded, so the sweep keeps running behind it. DialogEnd applies
        /// the same test so stops and resumes stay paired.
        /// </summary>
        private void DialogInit()
        {
            if (_appType != DialogType.OvenMonitor && _appType != DialogType.None)
            {
                StopSweep();
            }
        }

        /// <summary>
        /// The application mode selects the view to pause, and the flag records that ResumeSweep
        /// should restart it. Modes not listed are neither stopped nor flagged.
        /// </summary>
        private void StopSweep()
        {
            var mode = Main_Gui.AppMode;

            switch (mode)
            {
                case ApplicationMenus.MenuCAClassic:
                case ApplicationMenus.MenuCAAdvance:
                case ApplicationMenus.MenuVna:
                    ResumeSweepOnExitFlag = true;
                    VnaView.StopSweep();
                    break;

                case ApplicationMenus.MenuVVM:
                    ResumeSweepOnExitFlag = true;
                    VVMView.StopSweep();
                    break;
                case ApplicationMenus.MenuVIP:
                case ApplicationMenus.MenuPm:
                case ApplicationMenus.MenuHiPm:
                    ResumeSweepOnExitFlag = true;
                    VIPView.StopSweep();
                    break;
            }
        }

        /// <summary>
        /// In VIP mode with the flag set, the sweep is stopped again before repainting. Focus then
        /// returns to the main form so key input goes back to it.
        /// </summary>
        private void Refresh()
        {
            if (Main_Gui.AppMode == ApplicationMenus.MenuVIP
                && ResumeSweepOnExitFlag)
            {
                StopSweep();
            }

            _mainForm.Refresh();

            if (!_mainForm.Focused)
            {
                _mainForm.Focus();
            }
        }

        /// <summary>
        /// The repaint happens before the resume.
        /// </summary>
        private void DialogEnd()
        {
            Refresh();

            if (_appType != DialogType.OvenMonitor && _appType != DialogType.None)
            {
                ResumeSweep();
            }
        }

        /// <summary>
        /// Uses the same mode groups as StopSweep and restarts only when the flag is set.
        /// </summary>
        private void ResumeSweep()
        {
            var mode = Main_Gui.AppMode;

            switch (mode)
            {
                case ApplicationMenus.MenuCAClassic:
                case ApplicationMenus.MenuCAAdvance:
                case ApplicationMenus.MenuVna:
                    if (ResumeSweepOnExitFlag) { VnaView.ResumeSweep(); }
                    break;

                case ApplicationMenus.MenuVVM:
                    if (ResumeSweepOnExitFlag) { VVMView.ResumeSweep(); }
                    break;
                case ApplicationMenus.MenuVIP:
                case ApplicationMenus.MenuPm:
                case ApplicationMenus.MenuHiPm:
                    if (ResumeSweepOnExitFlag) { VIPView.ResumeSweep(); }
                    break;
            }
        }

        /// <summary>
        /// Returns false when no control exists for the type, for example AppCtrl when that
        /// property is unset, or an app manager debug or service control that comes back null. The
        /// caller then ends the dialog.
        /// </summary>
        private bool LoadingDialog()
        {
            var result = true;
            // A transient status bar message shown while the control is prepared.
            SendMessage("Loading Dialog.  Please wait...");

            // Load the application control form.
            _dialogCtrl = GetAppControl(_appType);
            if (_dialogCtrl != null)
            {
                // The mode selector's event is unsubscribed again in
                // DialogsManagerModeSelectedEvent once a mode is chosen.
                if (_appType == DialogType.ModeSelector)
                {
                    ((ModeSelectorWindow)_dialogCtrl).ModeSelectedEvent += DialogsManagerModeSelectedEvent;
                }
                UpdateDialogForm();
            }
            else
            {
                result = false;
                Beep();
            }

            return result;
        }

        /// <summary>
        /// The control is swapped in and the screenshot set as background before Show, so the host
        /// form appears already showing them.
        /// </summary>
        private void UpdateDialogForm()
        {
            _dialogForm.AppControl = _dialogCtrl;
            _dialogForm.BackgroundImage = _fullImage;
            _dialogForm.Show();
        }

        public WindowsFormsSynchronizationContext SyncContext
        {
            // Used to marshal the view events below onto the main form's thread.
            get { return _mainForm.SyncContext; }
        }

        public Rectangle ClientRectangle
        {
            // A height of 0 here makes the ControlType setter skip screenshot capture.
            get { return _mainForm.MainWindow; }
        }

        public IApplicationManager AppMngr
        {
            // Resolved from the factory on every access.
            get { return GuiManagerFactory.Instance.GetApplicationManager(); }
        }

        /// <summary>
        /// Gets or sets the application control.
        /// Control responsible for specific application parameter.
        /// This must be set before app control is loaded.
        /// </summary>
        /// <value>The application control.</value>
        public DialogBaseControl AppCtrl { get; set; }

        /// <summary>
        /// Gets the parent dialog.
        /// </summary>
        public DialogBaseForm ParentDialog
        {
            get { return _dialogForm; }
        }

        /// <summary>
        /// Gets the control parent.
        /// </summary>
        public Form ControlParent
        {
            // Chooses the form that should own pop-ups. The Easy Test Tool image view takes
            // priority; then the host form's active control form when a dialog is open; then the
            // dictionary entry for the current type; otherwise the main form.
            get
            {
                Form frm = _mainForm;
                var ettManager = GuiManagerFactory.Instance.GetEasyTestToolManager();
                if (Main_Gui.ViewMode == ViewMode.Ett && ettManager.ImageDisplayed)
                {
                    frm = ettManager.ImageControl;
                }
                else if (_dictionaryForm.ContainsKey(_controlType))
                {
                    if (_controlType == ControlType.Dialog)
                    {
                        frm = ParentDialog.ActiveControlForm;
                    }
                    else
                    {
                        // For HelpForm, reading the entry may build the help form through its Lazy
                        // factory.
                        frm = _dictionaryForm[_controlType];
                    }
                }

                return frm;
            }
        }

        /// <summary>
        /// Gets the main GUI handle from process manager.
        /// </summary>
        /// <value>The main GUI.</value>
        public Form MainGui
        {
            get { return _mainForm; }
        }

        /// <summary>
        /// Provides access to MessageBox class.
        /// </summary>
        public MessageBoxHandler MsgBox
        {
            // Created on first access and then reused.
            get { return _messageBox ?? (_messageBox = new MessageBoxHandler()); }
        }

        public bool MenuShortcutActived
        {
            get { return _menuShortcutActived; }
            // Also moves ControlType between MenuShortcut and None, so showing or hiding the
            // shortcut form takes or releases the screenshots.
            private set
            {
                _menuShortcutActived = value;
                ControlType = value ? ControlType.MenuShortcut : ControlType.None;
            }
        }

        public void QuickSnapshot()
        {
            // Uses the application manager's suggested name as the file title.
            QuickSnapshot(AppMngr.SuggestedAppFilename);
        }

        /// <summary>
        /// Example: title "Trace" gives ScreenShotDirectory + "Trace_" + the current time stamp +
        /// ".png".
        /// </summary>
        public void QuickSnapshot(string title)
        {
            // r2009 addition with timestamp
            var filename = Constants.ScreenShotDirectory + title + "_" + DateTime.Now.ToTimeStamp() + ".png";
            QuickSnapshotToFile(filename);
        }

        /// <summary>
        /// Splits the path into FileView's name and directory, with a trailing backslash added to
        /// the directory. For example, "dir\\a.png" gives FileName "a.png" and DirectoryPath
        /// "dir\\". It then requests the snapshot and saves it as PNG.
        /// </summary>
        private void QuickSnapshotToFile(string filename)
        {
            SystemControlView.File.FileName = Path.GetFileName(filename);
            SystemControlView.File.DirectoryPath = Path.GetDirectoryName(filename) + "\\";
            SystemControlView.File.FileType = ZENDARO.SysServices.SSEnum.FileType.Image;
            SystemControlView.File.ImageType = ImageFormat.Png;

            // Settings are changed on the object returned by Clone and then passed to the app
            // manager and Save.
            var saveRecallFileWindow = SystemControlView.File.ScreenCaptureSetup.Clone() as
                ZENDARO.VnaGui.View.IScreenCapture;

            // When any window is in front, the capture is forced to full screen in normal colors
            // instead of the stored selection.
            if (_controlType != ControlType.None)
            {
                saveRecallFileWindow.AreaSelection = ZENDARO.VnaGui.View.GuiEnum.AreaSelection.FullScreen;
                saveRecallFileWindow.ColorMode = ZENDARO.VnaGui.View.GuiEnum.ColorMode.Normal;
            }

            // The snapshot request comes before the capturing banner and beep. The file is written
            // after the banner is removed.
            AppMngr.HandleApplicationSnapshot(saveRecallFileWindow);
            _mainForm.ShowBackgroundImage(Resources.CapturingScreenshot, "");
            Sounds.ScreenShotBeep();
            _mainForm.EndBackgroundImage();
            SystemControlView.File.Save(saveRecallFileWindow, filename);
        }

        /// <summary>
        /// Pauses the sweep and shows the help form, building a new one when the previous one was
        /// closed.
        /// </summary>
        public void LoadHelpPage()
        {
            // E10020 Disable sweep when entering a dialog.
            StopSweep();

            // Throw up a dialog 
            if (_helpForm == null)
            {
                // Runs only when no help form is held: on first use, or after HelpFormClosed
                // cleared it.
                SendMessage("Loading Dialog.  Please wait...");

                // update lazy dictionary 
                if (!_dictionaryForm.ContainsKey(ControlType.HelpForm))
                {
                    _dictionaryForm.Add(ControlType.HelpForm, new HelpForm(this));
                }

                // Reading the entry builds the form from the Lazy factory on first use.
                _helpForm = (HelpForm)_dictionaryForm[ControlType.HelpForm];
                // Removing before adding keeps exactly one subscription even if these handlers
                // were already attached.
                _helpForm.Activated -= HelpFormActivated;
                _helpForm.Deactivate -= HelpFormDeactivate;
                _helpForm.Activated += HelpFormActivated;
                _helpForm.Deactivate += HelpFormDeactivate;
                _helpForm.Closed -= HelpFormClosed;
                _helpForm.Closed += HelpFormClosed;
            }
            _helpForm.Show();
        }

        /// <summary>
        /// Detaches handlers, resets ControlType, disposes the form and removes its dictionary
        /// entry, so the next LoadHelpPage builds a new one.
        /// </summary>
        private void HelpFormClosed(object sender, System.EventArgs e)
        {
            _helpForm.Closed -= HelpFormClosed;
            _helpForm.Activated -= HelpFormActivated;
            _helpForm.Deactivate -= HelpFormDeactivate;

            ControlType = ControlType.None;

            if (_helpForm != null)
            {
                _helpForm.Dispose();
                _helpForm = null;
            }

            // update lazy dictionary 
            if (_dictionaryForm.ContainsKey(ControlType.HelpForm))
            {
                _dictionaryForm.Remove(ControlType.HelpForm);
            }
        }

        /// <summary>
        /// Skipped while the help form reports itself activated.
        /// </summary>
        private void HelpFormDeactivate(object sender, System.EventArgs e)
        {
            if (_helpForm.IsActivated)
            {
                return;
            }

            // Repaints and notifies subscribers while ControlType still says HelpForm, and only
            // then switches to None and resumes the sweep.
            Refresh();

            OnDialogsDeActivateEvent(new TwoParamEventArgs<ControlType, DialogType>(ControlType, ActiveType));

            ControlType = ControlType.None;

            ResumeSweep();
        }

        /// <summary>
        /// Repeated activations are ignored. The first one takes the screenshot through the
        /// ControlType setter and then notifies subscribers.
        /// </summary>
        private void HelpFormActivated(object sender, System.EventArgs eventArgs)
        {
            if (ControlType == ControlType.HelpForm)
            {
                return;
            }

            ControlType = ControlType.HelpForm;
            OnDialogsActivateEvent(new TwoParamEventArgs<ControlType, DialogType>(ControlType, ActiveType));
        }


        /// <summary>
        /// A new modal form is built on each call, sized to the main form, and blocks until closed.
        /// </summary>
        public void LoadTouchScreenTest()
        {
            //Throw up a dialog 
            var touchTest = new TouchDiagnosticForm(_mainForm.Size);
            touchTest.ShowDialog();
        }

        /// <summary>
        /// Load keypad test screen.
        /// </summary>
        public void LoadKeyPadTest()
        {
            // A new modal form is built on each call for the current model.
            var kbTest = new KeyPadTestForm(ModelId);
            kbTest.ShowDialog();
        }

        /// <summary>
        /// Should be called only when Power > Custom Input Gain is clicked.
        /// Method loads an IF Gain Diagnostics Form which displays different meter values
        /// </summary>
        public void LoadIFGainDiagnosticsForm(IDiagnostics diagnosticsView)
        {
            // Built only once; see IfGainDiagnosticsForm.
            if (IfGainDiagnosticsForm == null)
            {
                IfGainDiagnosticsForm = new IFGainDiagnosticsForm(ModelId, diagnosticsView);
            }
            IfGainDiagnosticsForm.ShowDialog();
        }

        /// <summary>
        /// Backing field for MenuShortcutActived.
        /// </summary>
        private bool _menuShortcutActived;

        /// <summary>
        /// Load Menu Shortcut dialog form.
        /// </summary>
        public void LoadMenuShortcut()
        {
            // E10020 Disable sweep when entering a dialog.
            StopSweep();

            // Throw up a dialog.
            if (_menuShortcutForm == null)
            {
                SendMessage("Loading Dialog.  Please wait...");

                // update lazy dictionary 
                if (!_dictionaryForm.ContainsKey(ControlType.MenuShortcut))
                {
                    _dictionaryForm.Add(ControlType.MenuShortcut, new MenuShortcutForm(this));
                }

                _menuShortcutForm = (MenuShortcutForm)_dictionaryForm[ControlType.MenuShortcut];
                // Removing before adding keeps one subscription per handler.
                _menuShortcutForm.Closed -= MenuShortcutFormClosed;
                _menuShortcutForm.Activated -= MenuShortcutFormActivated;
                _menuShortcutForm.Deactivate -= MenuShortcutFormDeactivate;
                _menuShortcutForm.Activated += MenuShortcutFormActivated;
                _menuShortcutForm.Deactivate += MenuShortcutFormDeactivate;
                _menuShortcutForm.FileView = FileView;
                _menuShortcutForm.Closed += MenuShortcutFormClosed;
            }
            _menuShortcutForm.Show();
        }

        /// <summary>
        /// Same teardown as the help form: handlers off, ControlType None, dispose, and dictionary
        /// entry removed so the next load builds a new form.
        /// </summary>
        private void MenuShortcutFormClosed(object sender, EventArgs e)
        {
            _menuShortcutForm.Closed -= MenuShortcutFormClosed;
            _menuShortcutForm.Activated -= MenuShortcutFormActivated;
            _menuShortcutForm.Deactivate -= MenuShortcutFormDeactivate;

            ControlType = ControlType.None;

            if (_menuShortcutForm != null)
            {
                _menuShortcutForm.Dispose();
                _menuShortcutForm = null;
            }

            // update lazy dictionary 
            if (_dictionaryForm.ContainsKey(ControlType.MenuShortcut))
            {
                _dictionaryForm.Remove(ControlType.MenuShortcut);
            }
        }

        /// <summary>
        /// Skipped while the shortcut form reports itself activated.
        /// </summary>
        private void MenuShortcutFormDeactivate(object sender, EventArgs e)
        {
            if (_menuShortcutForm.IsActivated)
            {
                return;
            }

            // The mode handler is dropped, the sweep resumed and subscribers notified while
            // ControlType is still MenuShortcut. Clearing the flag last moves ControlType to None.
            Refresh();

            _menuShortcutForm.ModeSelectedEvent -= DialogsManagerModeSelectedEvent;

            ResumeSweep();

            OnDialogsDeActivateEvent(new TwoParamEventArgs<ControlType, DialogType>(ControlType, ActiveType));

            MenuShortcutActived = false;
        }

        /// <summary>
        /// The flag stops repeated activations from running this again.
        /// </summary>
        private void MenuShortcutFormActivated(object sender, EventArgs e)
        {
            if (MenuShortcutActived)
            {
                return;
            }

            // Setting the flag moves ControlType to MenuShortcut and takes the screenshots before
            // subscribers are told.
            MenuShortcutActived = true;
            _menuShortcutForm.FileView = FileView;
            // Removing before adding keeps one subscription across repeated activations.
            _menuShortcutForm.ModeSelectedEvent -= DialogsManagerModeSelectedEvent;
            _menuShortcutForm.ModeSelectedEvent += DialogsManagerModeSelectedEvent;
            OnDialogsActivateEvent(new TwoParamEventArgs<ControlType, DialogType>(ControlType, ActiveType));
        }

        /// <summary>
        /// Notify UI to display message.
        /// </summary>
        /// <param name="message">indicates the message to display</param>
        public void SendMessage(string message)
        {
            // Short form: a transient message logged under the operation event log.
            SendMessage(message, MessageCenters.DisplayModeEnum.Transient, ssE.EventLogNameEnum.Operation);
        }

        /// <summary>
        /// Notify UI to display message.
        /// </summary>
        /// <param name="message">indicates the message to display</param>
        /// <param name="displayMode">indicates message to be temporarily or permanently displayed</param>
        /// <param name="messageType">indicates type of message</param>
        public void SendMessage(string message, MessageCenters.DisplayModeEnum displayMode, ssE.EventLogNameEnum messageType)
        {
            // The message goes to the status bar only.
            var handler = StatusMessageHandler.Instance();
            handler.ShowMessage(new MessageCenters.MessageEventArg(MessageCenters.MessageEnum.DefaultMessage,
                                                                   message, MessageCenters.MessageTypeEnum.Info,
                                                                   displayMode,
                                                                   new List<MessageCenters.DisplayLocationEnum>
                                                                   {
                                                                       MessageCenters.DisplayLocationEnum.StatusBar
                                                                   }, messageType, MessageCenters.MessageEnum.DefaultMessage));
        }

        #region View

        /// <summary>
        /// These view properties resolve from their factories on every access, so they follow the
        /// active channel and application rather than holding a fixed reference.
        /// </summary>
        private ISelfTest SelfTestView
        {
            get { return ZENDARO.Builder.ServiceFactory.GetInstance().GetView().Debug.SelfTest; }
        }

        private ZENDARO.VnaGui.View.IBattery BatteryView
        {
            get { return ZENDARO.Builder.ServiceFactory.GetInstance().GetView().BatteryStatus; }
        }

        private IVnaView VnaView
        {
            // Returns the active channel's active application view; StopSweep and ResumeSweep use
            // it for the CA and VNA modes.
            get { return VnaFactory.GetInstance().GetActiveChannelActiveAppView(); }
        }

        private Vna.View.VVM.IVVMView VVMView
        {
            get { return VVMFactory.GetInstance().GetActiveChannelView(); }
        }

        private Vip.IVIPView VIPView
        {
            get { return VIPFactory.GetInstance().GetActiveChannelView(); }
        }

        private ISystemLog SystemView
        {
            get { return SystemControlView.SystemLog; }
        }

        private IOvenMonitor OvenMonitorView
        {
            get { return SystemControlView.OvenMonitor; }
        }

        public IFile FileView
        {
            get { return SystemControlView.File; }
        }

        private ISystemControl SystemControlView
        {
            // The root system view; FileView, SystemView and OvenMonitorView are read from it.
            get { return ZENDARO.Builder.ServiceFactory.GetInstance().GetView(); }
        }

        #endregion

        /// <summary>
        /// Loads keyboard settings after overwriting it and loading keyboard settings
        /// </summary>
        /// <param name="defaultFile">default keyboard setting file name</param>
        /// <param name="customFile">custom keyboard setting file name</param>
        private void LoadKeyboardSettings(string defaultFile, string customFile)
        {
            // Creates the settings object once and reloads into the same instance.
            if (_kbSettings == null)
            {
                _kbSettings = new KeyboardSettings();
            }
            // Any exception while reading the custom file is logged as a corrupted file. The
            // custom file is then deleted, restored from the default when one exists, and read
            // again.
            try
            {
                _kbSettings.LoadKeyboardSettings(customFile);
            }
            catch
            {
                MessageCenters.MessageCenter.Instance.LogMessage(MessageCenters.SourceEnum.Gui, MessageCenters.ParamEnum.KeyboardSetting, MessageCenters.MessageEnum.CorruptedFile);
                try
                {
                    File.Delete(customFile);
                    if (File.Exists(defaultFile))
                    {
                        new FileInfo(defaultFile).CopyToNormal(customFile, false);
                    }
                    _kbSettings.LoadKeyboardSettings(customFile);
                }
                catch (Exception)
                {
                    // If the retry fails too, it is only logged and _kbSettings keeps whatever the
                    // failed reads left in it.
                    MessageCenters.MessageCenter.Instance.LogMessage(MessageCenters.SourceEnum.Gui, MessageCenters.ParamEnum.KeyboardSetting, MessageCenters.MessageEnum.CorruptedFile);
                }
            }
        }

        /// <summary>
        /// Gets the Specify Application control from library.
        /// </summary>
        /// <param name="type">application type</param>
        /// <returns></returns>
        private DialogBaseControl GetAppControl(DialogType type)
        {
            // Resolves and configures the control for a dialog type, then centers it. Types
            // without a case, such as None, return null, which LoadingDialog treats as a failure.
            DialogBaseControl result = null;
            switch (type)
            {
                case DialogType.SelfTest:
                    // Table controls are shared across openings. Their views are reassigned here
                    // on each opening so they follow the current system view.
                    result = _appCtrlTable["SelfTestControl"];
                    ((SelfTestControl)result).SelfTestView = SelfTestView;
                    ((SelfTestControl)result).SystemLogView = SystemView;
                    break;

                case DialogType.DateTime:
                    result = _appCtrlTable["DateTimeControl"];
                    break;

                case DialogType.Battery:
                    result = _appCtrlTable["BatteryWindow"];
                    ((BatteryWindow)result).BatteryView = BatteryView;
                    ((BatteryWindow)result).DebugView = SystemControlView.Debug;
                    // Only on this instrument does the menu mode resize the battery window. Other
                    // instruments keep the control's own size.
                    if (AppMngr.GetInstrumentEnum() == InstrumentEnum.KS300)
                    {

                        if (Main_Gui.MenuMode == MenuMode.Debug || Main_Gui.MenuMode == MenuMode.Service)
                        {
                            // Debug and service menu modes use the larger 500 by 560 layout with
                            // debug mode on. Every other mode uses 453 by 257 with it off.
                            result.Size = new Size(500, 560);
                            ((BatteryWindow)result).IsDebugModeOn = true;
                        }
                        else
                        {
                            result.Size = new Size(453, 257);
                            ((BatteryWindow)result).IsDebugModeOn = false;
                        }
                    }

                    break;

                case DialogType.System:
                    result = _appCtrlTable["StatusWindow"];
                    ((StatusWindow)result).SystemLogView = SystemView;
                    ((StatusWindow)result).NetworkConnectivity = SystemControlView.NetworkConnectivity;
                    break;

                case DialogType.OvenMonitor:
                    // The display shows the oven user ID and a color taken from the current key
                    // code.
                    result = _appCtrlTable["OvenMonitorScreenDisplay"];
                    ((OvenMonitorScreenDisplay)result).UpdateDisplay(OvenMonitorView.UserID, OvenMonitorScreenColor());
                    break;

                case DialogType.ModeSelector:
                    result = _appCtrlTable["ModeSelectorWindow"];
                    break;

                case DialogType.SaveFile:
                    // One SaveRecallFileWindow control serves the save, default-setup, recall,
                    // file-management and Easy Test Tool types. FileTheme selects its behavior,
                    // and only the two save types hand it the screenshots.
                    result = _appCtrlTable["SaveRecallFileWindow"];
                    ((ISaveRecallFileWindow)result).FileView = FileView;
                    ((ISaveRecallFileWindow)result).ImageGraphOnly = _graphImage;
                    ((ISaveRecallFileWindow)result).ImageFull = _fullImage;
                    ((ISaveRecallFileWindow)result).SystemCtrlView = SystemControlView;
                    ((ISaveRecallFileWindow)result).FileTheme = FileHandleThemeEnum.Save;
                    break;

                case DialogType.SaveFileDefaultSetup:
                    result = _appCtrlTable["SaveRecallFileWindow"];
                    ((ISaveRecallFileWindow)result).FileView = FileView;
                    ((ISaveRecallFileWindow)result).ImageGraphOnly = _graphImage;
                    ((ISaveRecallFileWindow)result).ImageFull = _fullImage;
                    ((ISaveRecallFileWindow)result).SystemCtrlView = SystemControlView;
                    ((ISaveRecallFileWindow)result).FileTheme = FileHandleThemeEnum.Save;
                    ((ISaveRecallFileWindow)result).HasDefaultSetup = true;
                    // The default setup entry is built from FileView's current name, directory and
                    // type.
                    var item = new SaveItemInfo()
                                   {FileName = FileView.FileName, FilePath = FileView.DirectoryPath, FileType = FileView.FileType};
                    ((ISaveRecallFileWindow)result).DefaultSetup = item;
                    break;

                case DialogType.RecallFile:
                    result = _appCtrlTable["SaveRecallFileWindow"];
                    ((ISaveRecallFileWindow)result).FileView = FileView;
                    ((ISaveRecallFileWindow)result).SystemCtrlView = SystemControlView;
                    ((ISaveRecallFileWindow)result).FileTheme = FileHandleThemeEnum.Recall;
                    break;

                case DialogType.FileManagement:
                    result = _appCtrlTable["SaveRecallFileWindow"];
                    ((ISaveRecallFileWindow)result).FileView = FileView;
                    ((ISaveRecallFileWindow)result).SystemCtrlView = SystemControlView;
                    ((ISaveRecallFileWindow)result).FileTheme = FileHandleThemeEnum.FileManagement;
                    break;

                case DialogType.EasyTestTool:
                    result = _appCtrlTable["SaveRecallFileWindow"];
                    ((ISaveRecallFileWindow)result).FileView = FileView;
                    ((ISaveRecallFileWindow)result).SystemCtrlView = SystemControlView;
                    ((ISaveRecallFileWindow)result).FileTheme = FileHandleThemeEnum.EasyTestTool;
                    break;

                case DialogType.LanguaageSelector:
                    result = _appCtrlTable["LanguageSelectorControl"];
                    ((LanguageSelectorControl)result).SystemCtrlView = SystemControlView;
                    break;

                case DialogType.DisplayAudioSettings:
                    result = _appCtrlTable["DisplayAudioSettings"];
                    ((DisplayAudioWindow)result).SystemCtrlView = SystemControlView;
                    break;

                case DialogType.SystemDebug:
                    // The debug and service windows are built here on first use instead of coming
                    // from the table.
                    if (_sysDebugWindow == null)
                        _sysDebugWindow = new SystemDebugWindow();
                    result = _sysDebugWindow;
                    ((SystemDebugWindow)result).SystemControlView = SystemControlView;
                    break;

                case DialogType.SystemService:
                    if (_sysServiceWindow == null)
                        _sysServiceWindow = new SystemServiceWindow();
                    result = _sysServiceWindow;
                    ((SystemServiceWindow)result).SystemControlView = SystemControlView;
                    break;

                case DialogType.AppDebug:
                    // The application manager supplies the debug and service controls. A null
                    // result makes LoadingDialog beep.
                    result = AppMngr.GetApplicationDebugControl();
                    break;

                case DialogType.AppService:
                    result = AppMngr.GetApplicationServiceControl();
                    break;

                case DialogType.TouchScreen:
                    result = _appCtrlTable["TouchScreenWindow"];
                    ((TouchScreenWindow)result).TouchScreenView = SystemControlView.HidController;
                    break;

                case DialogType.ResetSetup:
                    result = _appCtrlTable["ResetSetupWindow"];
                    ((ResetSetupWindow)result).SystemControlView = SystemControlView;
                    break;

                case DialogType.AppCtrl:
                    // AppCtrl must be set by the caller before this type is requested.
                    result = AppCtrl;
                    break;

                case DialogType.GPS:
                    result = _appCtrlTable["GPSWindow"];
                    ((GPSWindow)result).GpsView = SystemControlView.GPSView;
                    break;

                case DialogType.EthernetConfig:
                    result = _appCtrlTable["EthernetConfigWindow"];
                    ((EthernetConfigWindow)result).NetworkConnectivity = SystemControlView.NetworkConnectivity;
                    break;

                case DialogType.OptionConfig:
                    result = _appCtrlTable["OptionSettingWindow"];
                    // Provides access to the SystemControlView's properties and methods
                    ((OptionSettingWindow)result).SystemControlView = SystemControlView;

                    // Provides access to the SystemView's properties and methods
                    ((OptionSettingWindow)result).SystemView = SystemControlView.SystemLog;
                    break;
            }

            // Centering tolerates a null result.
            CenterControl(result);
            return result;
        }

        /// <summary>
        /// Returns the selected dialog user control without adding it to the dialog form
        /// </summary>
        /// <param name="type">Dialog type</param>
        /// <returns>Dialog user control</returns>
        private DialogBaseControl GetDialogControl(DialogType type)
        {
            // Same lookup as GetAppControl without wiring views or centering. It still creates the
            // debug and service windows when missing, so both methods return the same instances.
            DialogBaseControl result = null;
            switch (type)
            {
                case DialogType.SelfTest:
                    result = _appCtrlTable["SelfTestControl"];
                    break;

                case DialogType.DateTime:
                    result = _appCtrlTable["DateTimeControl"];
                    break;

                case DialogType.Battery:
                    result = _appCtrlTable["BatteryWindow"];
                    break;

                case DialogType.System:
                    result = _appCtrlTable["StatusWindow"];
                    break;

                case DialogType.OvenMonitor:
                    result = _appCtrlTable["OvenMonitorScreenDisplay"];
                    break;

                case DialogType.ModeSelector:
                    result = _appCtrlTable["ModeSelectorWindow"];
                    break;

                case DialogType.SaveFile:
                    result = _appCtrlTable["SaveRecallFileWindow"];
                    break;

                case DialogType.SaveFileDefaultSetup:
                    result = _appCtrlTable["SaveRecallFileWindow"];
                    break;

                case DialogType.RecallFile:
                    result = _appCtrlTable["SaveRecallFileWindow"];
                    break;

                case DialogType.FileManagement:
                    result = _appCtrlTable["SaveRecallFileWindow"];
                    break;

                case DialogType.EasyTestTool:
                    result = _appCtrlTable["SaveRecallFileWindow"];
                    break;

                case DialogType.LanguaageSelector:
                    result = _appCtrlTable["LanguageSelectorControl"];
                    break;

                case DialogType.DisplayAudioSettings:
                    result = _appCtrlTable["DisplayAudioSettings"];
                    break;

                case DialogType.SystemDebug:
                    if (_sysDebugWindow == null)
                        _sysDebugWindow = new SystemDebugWindow();
                    result = _sysDebugWindow;
                    break;

                case DialogType.SystemService:
                    if (_sysServiceWindow == null)
						_sysServiceWindow = new SystemServiceWindow();
					result = _sysServiceWindow;
                    break;

                case DialogType.AppDebug:
                    result = AppMngr.GetApplicationDebugControl();
                    break;

                case DialogType.AppService:
                    result = AppMngr.GetApplicationServiceControl();
                    break;

                case DialogType.TouchScreen:
                    result = _appCtrlTable["TouchScreenWindow"];
                    break;

                case DialogType.ResetSetup:
                    result = _appCtrlTable["ResetSetupWindow"];
                    break;

                case DialogType.AppCtrl:
                    result = AppCtrl;
                    break;

                case DialogType.GPS:
                    result = _appCtrlTable["GPSWindow"];
                    break;

                case DialogType.EthernetConfig:
                    result = _appCtrlTable["EthernetConfigWindow"];
                    break;

                case DialogType.OptionConfig:
                    result = _appCtrlTable["OptionSettingWindow"];
                    break;
            }

            return result;
        }

        public IDialogControl GetDialogCtrl(DialogType type)
        {
            // Public access to the unconfigured control through IDialogControl.
            return this.GetDialogControl(type);
        }

        /// <summary>
        /// The mode selector's handler is removed on the first selection, so one selection switches
        /// the application at most once.
        /// </summary>
        private void DialogsManagerModeSelectedEvent(object sender, OneParamEventArg<ApplicationMenus> e)
        {
            // Unsubscribe event
            if (_dialogCtrl != null && _dialogCtrl.GetType() == typeof(ModeSelectorWindow))
            {
                ((ModeSelectorWindow)_dialogCtrl).ModeSelectedEvent -= DialogsManagerModeSelectedEvent;
            }

            // Avoid creating application of the same mode.
            if (Main_Gui.AppMode != e.Arg1)
            {
                // Assigning ActiveApplications is what switches the application. Picking the
                // current mode does nothing.
                AppMngr.ActiveApplications = e.Arg1;
            }
        }

        #region Form methods

        /// <summary>
        /// Centers the control over the main form. On an axis where the control is at least as
        /// large, it sits at 0. Example: form 800 by 600 and control 453 by 257 give x = 347 / 2 =
        /// 173 and y = 343 / 2 = 171 after integer division.
        /// </summary>
        private void CenterControl(DialogBaseControl ctrl)
        {
            if (ctrl != null)
            {
                var x = 0;
                var y = 0;

                var frmWidth = _mainForm.Width;
                var frmHeight = _mainForm.Height;
                var ctrlWidth = ctrl.Width;
                var ctrlHeight = ctrl.Height;

                if (frmWidth > ctrlWidth)
                {
                    x = (frmWidth - ctrlWidth) / 2;
                }

                if (frmHeight > ctrlHeight)
                {
                    y = (frmHeight - ctrlHeight) / 2;
                }

                ctrl.Location = new Point(x, y);
            }
        }

        private void CreateAppForm()
        {
            // Runs only once, while _dialogForm is still null.
            if (_dialogForm == null)
            {
                _dialogForm = new DialogBaseForm(this, _kbSettings);
                // Shown once and immediately sent Esc. Handlers are attached afterwards, so any
                // state event raised by this first Esc does not reach AppFormStateActived.
                _dialogForm.Show();
                _dialogForm.HandleEscKeyPress();

                _dialogForm.Activated += DialogFormActivated;
                _dialogForm.StateActived += AppFormStateActived;
                _dialogForm.Closed += AppFormClosed;
                _dialogForm.EditorDeactivateEvent += DialogFormEditorDeactivateEvent;
                _dialogForm.EditorTextChangedEvent += DialogFormEditorTextChangedEvent;
                _dialogForm.BrowserDeactivateEvent += DialogFormBrowserDeactivateEvent;
                _dialogForm.BrowserSetEvent += DialogFormBrowserSetEvent;
            }
        }

        /// <summary>
        /// These four forwarders re-raise the host form's editor and browser events with this
        /// object as sender.
        /// </summary>
        private void DialogFormBrowserSetEvent(object sender, TwoParamEventArgs<int, BrowserResultItem> e)
        {
            OnBrowserSetEvent(e);
        }

        private void DialogFormBrowserDeactivateEvent(object sender, System.EventArgs e)
        {
            OnBrowserDeactivateEvent(e);
        }

        private void DialogFormEditorTextChangedEvent(object sender, TwoParamEventArgs<int, string> e)
        {
            OnEditorTextChangedEvent(e);
        }

        private void DialogFormEditorDeactivateEvent(object sender, System.EventArgs e)
        {
            OnEditorDeactivateEvent(e);
        }

        /// <summary>
        /// Notifies subscribers of the current window and dialog types whenever the host form is
        /// activated.
        /// </summary>
        private void DialogFormActivated(object sender, System.EventArgs e)
        {
            OnDialogsActivateEvent(new TwoParamEventArgs<ControlType, DialogType>(ControlType, ActiveType));
        }

        /// <summary>
        /// Notify that App specific windows has been closed.
        /// </summary>
        private void AppFormStateActived(object sender, OneParamEventArg<bool> e)
        {
            // A false argument means the dialog was closed. Menus are refreshed for every type
            // except the mode selector, and the app manager is told which dialog ended before
            // DialogEnd resumes the sweep.
            if (!e.Arg1)
            {
                MessageCenters.MessageCenter.Instance.LogMessage(MessageCenters.SourceEnum.Gui, MessageCenters.MessageEnum.Information);

                if (AppMngr != null)
                {
                    if (ActiveType != ZENDARO.Gui.Common.Menus.Enumerations.DialogType.ModeSelector)
                    {
                        AppMngr.UpdateCurrentApplicationMenus();
                    }

                    AppMngr.HandleOnDialogDeactivate(ActiveType);
                }
                DialogEnd();
                // Subscribers still see the closing dialog type. Setting ActiveType to None
                // afterwards resets it and releases the screenshots.
                OnDialogsDeActivateEvent(new TwoParamEventArgs<ControlType, DialogType>(ControlType, ActiveType));
                ActiveType = DialogType.None;
            }
        }

        private void AppFormClosed(object sender, EventArgs e)
        {
            // Detaches every host form handler and disposes the form. Later calls that use
            // _dialogForm then need it recreated.
            if (_dialogForm != null)
            {
                // unsubscriber all dialog events.
                _dialogForm.Activated -= DialogFormActivated;
                _dialogForm.StateActived -= AppFormStateActived;
                _dialogForm.Closed -= AppFormClosed;
                _dialogForm.EditorDeactivateEvent -= DialogFormEditorDeactivateEvent;
                _dialogForm.EditorTextChangedEvent -= DialogFormEditorTextChangedEvent;
                _dialogForm.BrowserDeactivateEvent -= DialogFormBrowserDeactivateEvent;
                _dialogForm.BrowserSetEvent -= DialogFormBrowserSetEvent;
                _dialogForm.Dispose();
                _dialogForm = null;
            }
        }

        #endregion

        /// <summary>
        /// Add subscribtion of event from view
        /// </summary>
        public void BindView()
        {
            // Subscribes only when the oven monitor view exists and the handlers are not already
            // attached.
            if (OvenMonitorView != null)
            {
                if (!_isBind)
                {
                    _isBind = true;
                    OvenMonitorView.OvenMonitorRequestEvent += OvenMonitorViewOvenMonitorRequestEvent;
                    FileView.QuickSnapShotEvent += FileViewQuickSnapShotEvent;
                }
            }
        }

        public void UnBindView()
        {
            // Removes the handlers through the current views only when BindView attached them.
            if (_isBind)
            {
                OvenMonitorView.OvenMonitorRequestEvent -= OvenMonitorViewOvenMonitorRequestEvent;
                FileView.QuickSnapShotEvent -= FileViewQuickSnapShotEvent;
                _isBind = false;
            }
        }

        public void UpdateView()
        {
            // Rebinds so the handlers attach to the views the factory returns now.
            UnBindView();
            BindView();
        }

        #region Keyboard related

        /// <summary>
        /// Same culture-based choice as the constructor. For example, "ko" with the custom keyboard
        /// allowed gives the Korean file name in the custom directory.
        /// </summary>
        public string KeyboardCustomFileName
        {
            get
            {
                var fileEnum = FileNameEnum.KeyboardSettings;
                if (_allowCustomKeyboard)
                {
                    var currentUICulture = ResourceManager.Instance.Culture.Name;
                    if (string.CompareOrdinal(currentUICulture, "ko-KR") == 0
                        || string.CompareOrdinal(currentUICulture, "ko") == 0)
                    {
                        fileEnum = FileNameEnum.KeyboardSettingsKorean;
                    }
                }

                return Constants.CustomDirectory + Constants.CustomFileNames[fileEnum];
            }
        }

        public void HandleOnExit()
        {
            // Saves to the custom file chosen for the culture current at exit.
            _kbSettings.SaveKeyboardSettings(KeyboardCustomFileName);
        }

        #endregion

        #region Oven control related

        /// <summary>
        /// Moves between states. When the oven monitor is not shown and the key code is not Off,
        /// any dialog is closed and the monitor opened. When it is shown, Off closes it and any
        /// other code refreshes its display. Off with no monitor shown does nothing.
        /// </summary>
        private void HandleOvenMonitorRequest()
        {
            if (ActiveType != DialogType.OvenMonitor)
            {
                if (OvenMonitorView.KeyCode != OvenMonitorKeyCode.Off)
                {
                    if (_appType != DialogType.None)
                    {
                        _dialogForm.HandleEscKeyPress();
                    }

                    ActiveType = DialogType.OvenMonitor;
                }
            }
            else
            {
                if (OvenMonitorView.KeyCode == OvenMonitorKeyCode.Off)
                {
                    // Closing the monitor through Esc lets AppFormStateActived reset ActiveType.
                    _dialogForm.HandleEscKeyPress();
                }
                else
                {
                    ((OvenMonitorScreenDisplay)_dialogCtrl).UpdateDisplay(OvenMonitorView.UserID, OvenMonitorScreenColor());
                }
            }
        }

        private void OvenMonitorViewOvenMonitorRequestEvent(object sender, EventArgs e)
        {
            // The view raises this event; the work is marshalled onto the main form's thread
            // through its synchronization context.
            _mainForm.SyncContext.Send(delegate { HandleOvenMonitorRequest(); });
        }

        private void FileViewQuickSnapShotEvent(object sender, OneParamEventArg<string> e)
        {
            // The snapshot path from the view is marshalled to the UI thread before the capture
            // runs.
            _mainForm.SyncContext.Send(delegate { QuickSnapshotToFile(e.Arg1); });
        }

        /// <summary>
        /// Maps the oven key code to the display color used by the monitor control.
        /// </summary>
        private Color OvenMonitorScreenColor()
        {
            // Green and Red keep their colour. Any other code stays dark gray.
            var result = Color.DarkGray;

            // [0]-oven not control, [1]-oven control fail, [2]-oven control successfully 
            if (OvenMonitorView.KeyCode == OvenMonitorKeyCode.Green)
            {
                result = Color.Green;
            }
            else if (OvenMonitorView.KeyCode == OvenMonitorKeyCode.Red)
            {
                result = Color.Red;
            }

            return result;
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Detaches this object's handlers from the forms and from the resource manager and toolbar
        /// singletons.
        /// </summary>
        ~DialogsManager()
        {
            if (_dialogForm != null)
            {
                _dialogForm.EditorDeactivateEvent -= DialogFormEditorDeactivateEvent;
                _dialogForm.EditorTextChangedEvent -= DialogFormEditorTextChangedEvent;
                _dialogForm.BrowserDeactivateEvent -= DialogFormBrowserDeactivateEvent;
                _dialogForm.BrowserSetEvent -= DialogFormBrowserSetEvent;
                _dialogForm.Activated -= DialogFormActivated;
                _dialogForm.StateActived -= AppFormStateActived;
                _dialogForm.Closed -= AppFormClosed;
            }

            if (_menuShortcutForm != null)
            {
                _menuShortcutForm.Activated -= MenuShortcutFormActivated;
                _menuShortcutForm.Deactivate -= MenuShortcutFormDeactivate;
            }

            if (_helpForm != null)
            {
                _helpForm.Activated -= HelpFormActivated;
                _helpForm.Deactivate -= HelpFormDeactivate;
            }

            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            _systemToolBar.SystemItemClickedEvent -= SystemToolBarSystemItemClickedEvent;
            _systemToolBar.ToolBarSelectedEvent -= SystemToolBarToolBarSelectedEvent;
        }

        #endregion

        #region Implementation Of IDataView

        /// <summary>
        /// Set by StopSweep and read by Refresh and ResumeSweep to decide whether the sweep must be
        /// stopped again or restarted.
        /// </summary>
        public bool ResumeSweepOnExitFlag { get; set; }

        /// <summary>
        /// Raised with the ControlType and ActiveType current at the moment of the call.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<ControlType, DialogType>> DialogsActivateEvent;

        public void OnDialogsActivateEvent(TwoParamEventArgs<ControlType, DialogType> e)
        {
            // The handler is copied to a local first, so a subscriber removed after the null check
            // cannot cause a null call.
            var handler = DialogsActivateEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<TwoParamEventArgs<ControlType, DialogType>> DialogsDeActivateEvent;

        /// <summary>
        /// Raised before ControlType or ActiveType is reset, so subscribers learn which window
        /// closed.
        /// </summary>
        public void OnDialogsDeActivateEvent(TwoParamEventArgs<ControlType, DialogType> e)
        {
            var handler = DialogsDeActivateEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #region Editor events

        /// <summary>
        /// Re-raised from the host form's editor text change, carrying the same int and string
        /// pair.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, string>> EditorTextChangedEvent;

        private void OnEditorTextChangedEvent(TwoParamEventArgs<int, string> e)
        {
            var handler = EditorTextChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Re-raised when the host form's editor closes.
        /// </summary>
        public event EventHandler EditorDeactivateEvent;

        private void OnEditorDeactivateEvent(System.EventArgs e)
        {
            var handler = EditorDeactivateEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Browser events

        /// <summary>
        /// Re-raised when the host form's browser closes.
        /// </summary>
        public event EventHandler BrowserDeactivateEvent;

        private void OnBrowserDeactivateEvent(System.EventArgs e)
        {
            var handler = BrowserDeactivateEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Re-raised with the browser's chosen result.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, BrowserResultItem>> BrowserSetEvent;

        private void OnBrowserSetEvent(TwoParamEventArgs<int, BrowserResultItem> e)
        {
            var handler = BrowserSetEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        /// <summary>
        /// These editor and browser calls delegate to the host form and need it not to have been
        /// closed.
        /// </summary>
        public void DeactivateEditorBox()
        {
            _dialogForm.HideTextBox();
        }

        public void ActivateEditorBox(EditorItem item)
        {
            _dialogForm.ShowTextBox(item);
        }

        public void ActivateBrowser(BrowserSetupItem setupItem)
        {
            _dialogForm.ShowBrowser(setupItem);
        }

        #endregion

        #region Keyboard events

        /// <summary>
        /// The keyboard calls also act on the host form that holds the on-screen keyboard.
        /// </summary>
        public void ActivateKeyboard()
        {
            _dialogForm.ActivateKeyboard();
        }

        public void HideKeyboard()
        {
            _dialogForm.HideKeyboard();
        }

        public void ShowKeyboard()
        {
            _dialogForm.ShowKeyboard();
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Plain beep, used when the app manager refuses a dialog or no control can be loaded.
        /// </summary>
        public void Beep()
        {
            Sounds.Beep();
        }

        /// <summary>
        /// The beep that QuickSnapshotToFile plays during capture.
        /// </summary>
        public void BeepScreenShot()
        {
            Sounds.ScreenShotBeep();
        }

        /// <summary>
        /// Reloads the culture's keyboard file and pushes the result to the host form.
        /// </summary>
        public void LoadCustomKeyboardSettings()
        {
            var fileEnum = FileNameEnum.KeyboardSettings;
            if (_allowCustomKeyboard)
            {
                var currentUICulture = ResourceManager.Instance.Culture.Name;
                if (string.CompareOrdinal(currentUICulture, "ko-KR") == 0
                    || string.CompareOrdinal(currentUICulture, "ko") == 0)
                {
                    fileEnum = FileNameEnum.KeyboardSettingsKorean;
                }
            }

            var customFilename = Constants.CustomDirectory + Constants.CustomFileNames[fileEnum];
            var defaultFilename = Constants.ExecutableDirectory + Constants.CustomFileNames[fileEnum];
            LoadKeyboardSettings(defaultFilename, customFilename);
            _dialogForm.UpdateKeyboardSettings(_kbSettings);
        }

        public void CreateSetupShortcut(string filename)
        {
            // Empty or null names are ignored. Otherwise any dialog is closed before the shortcut
            // form is shown.
            if (!string.IsNullOrEmpty(filename))
            {
                if (_appType != DialogType.None)
                {
                    _dialogForm.HandleEscKeyPress();
                }
                // LoadMenuShortcut makes sure _menuShortcutForm exists before the icon is added.
                LoadMenuShortcut();
                _menuShortcutForm.CreateSetupIcon(filename);
            }
        }

        public void CreateMenuShortcut(int hardKeyIndex, string panelName, ButtonEventArg info, bool isSystem)
        {
            // Any open dialog is closed first, so the shortcut form is not opened behind it.
            if (_appType != DialogType.None)
            {
                _dialogForm.HandleEscKeyPress();
            }

            LoadMenuShortcut();

            // System menu icons ignore the application mode; application icons are tied to the
            // current one.
            if (isSystem)
            {
                _menuShortcutForm.CreateSystemMenuIcon(hardKeyIndex, panelName, info);
            }
            else
            {
                _menuShortcutForm.CreateApplicationMenuIcon(Main_Gui.AppMode, hardKeyIndex, panelName, info);
            }
        }

        #endregion

        public InstrumentEnum ModelId
        {
            // Read from the system configuration on each access; the keypad test and diagnostics
            // forms use it.
            get { return SystemConfigurable.InstrumentName; }
        }

        /// <summary>
        /// Set to 264 pixels in the constructor.
        /// </summary>
        public int KeyboardHeight { get; private set; }

        /// <summary>
        /// These waiting bar, background image and panel members pass straight through to the main
        /// form.
        /// </summary>
        public void WaitingBarShow(string message)
        {
            _mainForm.ShowWaitingBar(message);
        }

        public void WaitingBarEnd()
        {
            _mainForm.EndWaitingBar();
        }

        public void WaitingBarMessageUpdate(string message)
        {
            _mainForm.WaitingBarMessageUpdate(message);
        }

        public void ShowBackgroundImage(Bitmap image, string message)
        {
            _mainForm.ShowBackgroundImage(image, message);
        }

        public void EndBackgroundImage()
        {
            _mainForm.EndBackgroundImage();
        }

        public void ActivateAppCtrlPanel(bool load)
        {
            _mainForm.ActivateAppCtrlPanel(load);
        }

        public void AddControlToAppCtrlPanel(Control c)
        {
            _mainForm.AddControlToAppCtrlPanel(c);
        }

        #endregion
    }
}
