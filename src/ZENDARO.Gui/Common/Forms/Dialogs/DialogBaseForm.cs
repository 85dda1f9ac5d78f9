/*
 * Hosts one swappable application control on a translucent, full-screen, borderless form, and
 * shares with it an on-screen keyboard, a parameter entry box, a touch list, a text viewer, a
 * full-screen text editor and a file browser created on first use. Setting AppControl hands the
 * control the dialog manager's services and adds it to the background panel; showing or activating
 * the form then runs its activation, and an escape hides the form and tears down the control, the
 * parameter entry box and the keyboard. Because the form previews keys, it routes them itself: a
 * locked state swallows them, rename mode handles Escape, F3 takes a snapshot, and other keys go
 * to the editor, the browser or the hosted control, in that order. While the editor or browser
 * overlay is shown, the hosted control is hidden, and results come back through the public events.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ZENDARO.Common.Events;
    using ZENDARO.Configurable;
    using ZENDARO.Gui.Common.Components;
    using ZENDARO.Gui.Common.Components.FileExplorer;
    using ZENDARO.Gui.Common.Components.KeyboardControl;
    using ZENDARO.Gui.Common.Components.ParameterEntry;
    using ZENDARO.Gui.Common.Components.TextBoxControl;
    using ZENDARO.Gui.Common.Components.TextViewer;
    using ZENDARO.Gui.Common.Components.TouchList;
    using EvreRex.TransparentControls;

    /// <summary>
    /// This class provides the base form and functionality for all Kernel
    /// applications and common dialogs.
    /// </summary>
    public class DialogBaseForm : TForm
    {
        /// <summary>
        /// Source of keyboard height, sync context, app manager, snapshots and model id, passed on
        /// to every hosted control, editor and browser.
        /// </summary>
        private readonly IDialogsManager _dialogMngr;
        private Bitmap _backgroundImage;

        /// <summary>
        /// The hosted control; null until AppControl is set and again after DeactivatedControl
        /// clears it.
        /// </summary>
        private DialogBaseControl _appCtrl;

        /// <summary>
        /// Written through IsActived so that StateActived is raised; true from activation until an
        /// escape or a swap tears the control down.
        /// </summary>
        private bool _isActived;
        private readonly ParameterEntry _parameterEntryBox;
        /// <summary>
        /// True only while HandleEscKeyPress runs, so the deactivation that Hide triggers knows to
        /// tear the control down.
        /// </summary>
        private bool _escInProcess;
        private readonly Keyboard _keyboard;
        private KeyboardSettings _kbSettings;

        /// <summary>
        /// Set once ActivateKeyboard has added the keyboard to the panel; until then ShowKeyboard
        /// and HideKeyboard do nothing. The AppControl setter clears it, since teardown removes the
        /// keyboard from the panel.
        /// </summary>
        private bool _kbActivated;
        /// <summary>
        /// Last size given to the keyboard; ActivateKeyboard resizes only when the wanted size
        /// differs, and KeyboardResize compares the keyboard's live height against it.
        /// </summary>
        private Size _kbSize;
        private SelectableTouchList _touchList;
        private TouchTextViewer _touchTextViewer;

        private readonly TextBoxControl _textBoxControl;
        private FileBrowser _fileBrowserControl;
        /// <summary>
        /// Where the hosted control stood before the keyboard moved it to the top; HideTextBox puts
        /// it back here.
        /// </summary>
        private Point _appLocation;
        /// <summary>
        /// These two flags pair each Show call with its Hide call and choose where KeyDown and
        /// KeyPress send keys.
        /// </summary>
        private bool _editorBoxActivated;
        private bool _browserActivated;

        private IContainer components;
        private TransparentBackground TBackgroundImage;

        /// <summary>
        /// Serialises the key-press snapshot check.
        /// </summary>
        private readonly object _lockObj = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mngr"> </param>
        public DialogBaseForm(IDialogsManager mngr, KeyboardSettings settings)
        {
            // Must run first, because it creates TBackgroundImage, which the text box is added to
            // below.
            InitializeComponent();

            _dialogMngr = mngr;

            _parameterEntryBox = new ParameterEntry();
            _parameterEntryBox.OnStateChangedEvent += parameterEntryBox_OnStateChangedEvent;

            _kbSettings = settings;
            // The keyboard spans the primary screen's width at the manager's height, e.g. an
            // 800-wide screen and height 200 give 800×200.
            _kbSize = new Size(Screen.PrimaryScreen.Bounds.Width, mngr.KeyboardHeight);

            _keyboard = new Keyboard(_kbSize, _kbSettings) { Dock = DockStyle.Bottom };

            // The editor fills the screen above the keyboard with a 2-pixel gap, e.g. an 800×480
            // screen and keyboard height 200 give 800×278.
            _textBoxControl = new TextBoxControl { Size = new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height - mngr.KeyboardHeight - 2), Dock = DockStyle.Top };

            // Refreshes the keyboard font on culture change; Dispose removes this handler.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;

            TBackgroundImage.Controls.Add(_textBoxControl);
            // The editor stays hidden until ShowTextBox.
            _textBoxControl.Visible = false;
        }

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            if (_keyboard != null)
            {
                _keyboard.UpdateKeyboardFont();
            }
        }

        public SelectableTouchList TouchList
        {
            // Created once and reused, so the hosted control, the editor and the browser all share
            // the same list instance.
            get { return _touchList ?? (_touchList = new SelectableTouchList { Dock = DockStyle.Fill }); }
        }

        public TouchTextViewer TouchViewer
        {
            get { return _touchTextViewer ?? (_touchTextViewer = new TouchTextViewer { Dock = DockStyle.Fill }); }
        }

        public DialogBaseControl AppControl
        {
            get
            {
                return _appCtrl;
            }
            set
            {
                // Swapping while active first removes, deactivates and possibly disposes the old
                // control, and also hides the parameter entry box and removes the keyboard.
                if (_isActived)
                {
                    DeactivatedControl();
                }

                _appCtrl = value;
                if (_appCtrl != null)
                {
                    // The new control receives the same shared services the editor and browser
                    // get, so all of them drive one keyboard, entry box, list and viewer.
                    _appCtrl.SyncContext = _dialogMngr.SyncContext;
                    _appCtrl.ParameterEntryBox = _parameterEntryBox;
                    _appCtrl.AppMngr = _dialogMngr.AppMngr;
                    _appCtrl.DialogMngr = _dialogMngr;
                    _appCtrl.KeyboardCtrl = _keyboard;
                    _appCtrl.TouchListCtrl = TouchList;
                    _appCtrl.TouchTextViewerCtrl = TouchViewer;
                    AddControlsToBackGroundImage();
                }
                // Cleared because the keyboard was removed from the panel, so the next
                // ActivateKeyboard adds it again.
                _kbActivated = false;
                // The Activated handler skips a form that is already active, so a control swapped
                // in while active is activated and hooked for Escape here instead.
                if (_isActived && _appCtrl != null)
                {
                    _appCtrl.Focus();
                    _appCtrl.OnActivation();
                    _appCtrl.EscapeKeyPressedEvent += AppCtrlEscapeKeyPressedEvent;
                }
            }
        }

        private void AddControlsToBackGroundImage()
        {
            // A control designed for a wider screen is narrowed to the dialog's area, where its
            // docked and anchored panels follow, so that it lies wholly on the screen.
            _appCtrl.Size = new Size(Math.Min(_appCtrl.Width, ClientSize.Width), Math.Min(_appCtrl.Height, ClientSize.Height));
            // The control is narrowed and shortened, never enlarged, e.g. 800×600 in a 640×480
            // client area becomes 640×480.
            TBackgroundImage.Controls.Add(_appCtrl);
        }

        /// <summary>
        /// Raised with the new value each time IsActived actually changes.
        /// </summary>
        public event EventHandler<OneParamEventArg<bool>> StateActived;
        public event EventHandler<TwoParamEventArgs<int, string>> EditorTextChangedEvent;
        public event EventHandler<TwoParamEventArgs<int, BrowserResultItem>> BrowserSetEvent;
        public event EventHandler BrowserDeactivateEvent;
        public event EventHandler EditorDeactivateEvent;

        /// <summary>
        /// While true, KeyDown and KeyPress swallow every key; only Escape in KeyDown still closes
        /// the dialog.
        /// </summary>
        internal bool AppCtrlLock { get; set; }

        internal void LockAppCtrl()
        {
            // With no control or an inactive form, nothing is disabled and AppCtrlLock keeps its
            // old value.
            if (_appCtrl == null || !IsActived)
            {
                return;
            }

            // Disables every input surface the form owns; the file browser is included only if it
            // has been created.
            _appCtrl.Enabled = false;

            _keyboard.Enabled = false;

            _textBoxControl.Enabled = false;

            _parameterEntryBox.Enabled = false;

            if (_fileBrowserControl != null)
            {
                _fileBrowserControl.Enabled = false;
            }

            AppCtrlLock = true;
        }

        internal void UnlockAppCtrl()
        {
            // The same guard as LockAppCtrl, so an unlock on an inactive form leaves AppCtrlLock
            // set.
            if (_appCtrl == null || !IsActived)
            {
                return;
            }

            _appCtrl.Enabled = true;

            _keyboard.Enabled = true;

            _textBoxControl.Enabled = true;

            _parameterEntryBox.Enabled = true;

            if (_fileBrowserControl != null)
            {
                _fileBrowserControl.Enabled = true;
            }

            AppCtrlLock = false;
        }

        /// <summary>
        /// Hides the base property with a Bitmap type; the setter disposes the previous image, so
        /// the form takes ownership of each bitmap assigned and callers must not use it after
        /// replacing it.
        /// </summary>
        public new Bitmap BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                if (base.BackgroundImage != null)
                {
                    base.BackgroundImage.Dispose();
                    base.BackgroundImage = null;
                }
                base.BackgroundImage = value;
            }
        }

        /// <summary>
        /// Reports whether this dialog is being activated.
        /// </summary>
        public bool IsActived
        {
            get
            {
                return _isActived;
            }
            private set
            {
                // Only a real change raises StateActived, so repeated assignments notify once.
                if (_isActived != value)
                {
                    _isActived = value;
                    if (StateActived != null)
                    {
                        StateActived(this, new OneParamEventArg<bool>(_isActived));
                    }
                }
            }
        }

        /// <summary>
        /// Conclude any user entry in-progress and close this dialog.
        /// </summary>
        public void HandleEscKeyPress()
        {
            // Set before Hide because hiding raises VisibleChanged, which calls
            // DialogBaseFormDeactivate; with this flag set, that handler clears IsActived and
            // tears down, and the check below then skips a second teardown.
            _escInProcess = true;

            Hide();

            if (_isActived)
            {
                IsActived = false;

                DeactivatedControl();
            }

            _escInProcess = false;
        }

        public void HideKeyboard()
        {
            // A no-op before ActivateKeyboard has run.
            if (!_kbActivated)
            {
                return;
            }
            _keyboard.Visible = false;
        }

        public void ShowKeyboard()
        {
            if (!_kbActivated)
            {
                return;
            }

            // Each show saves the control's spot and lifts it to Y=5, as ActivateKeyboard does.
            if (_appCtrl != null)
            {
                _appLocation = _appCtrl.Location;
                _appCtrl.Location = new Point(_appCtrl.Location.X, 5);  // top section of AppCtrl
            }

            _keyboard.Visible = true;
        }

        public void HideTextBox()
        {
            // Unhooks the editor, restores the hosted control's saved location and visibility,
            // hides the keyboard, returns it to standard function and raises EditorDeactivateEvent
            // with null args.
            if (!_editorBoxActivated)
            {
                return;
            }
            _textBoxControl.TextChangedEvent -= TextBoxControlTextChangedEvent;
            _textBoxControl.EscapeKeyPressedEvent -= TextBoxControlEscapeKeyPressedEvent;
            if (_appCtrl != null)
            {
                _appCtrl.Location = _appLocation;
                _appCtrl.Visible = true;
            }
            _textBoxControl.Visible = false;
            _editorBoxActivated = false;
            HideKeyboard();
            _keyboard.KeyBoardFunction = KeyBoardFunction.Standard;
            _textBoxControl.OnDeactivation();
            OnEditorDeactivateEvent(null);
        }

        /// <summary>
        /// Methods(s) to handle either ...
        /// 1. reid textbox control requirements
        /// </summary>
        /// <param name="item"> </param>
        /// <remarks>
        /// At the time this was crafted only used by the reid tag writer.  Some refactoring may be
        /// desirable in the future to parameterize settings for font color and size. Also to allow parameter 
        /// for the specific EscapeKeyPressedEvent handler at the time of exit.
        /// </remarks>
        public void ShowTextBox(EditorItem item)
        {
            // A hosted control must be set before this is called; a second call while the editor
            // is shown does nothing.
            if (!_editorBoxActivated)
            {
                _editorBoxActivated = true;
                _appCtrl.Visible = false;
                // The editor is resized on each show to the form's size less the keyboard height
                // and a 2-pixel gap.
                _textBoxControl.Size = new Size(Width, Height - _dialogMngr.KeyboardHeight - 2);    // reset to default
                _textBoxControl.Visible = true;
                // Removing before adding keeps a single Escape subscription; TextChangedEvent is
                // removed again in HideTextBox.
                _textBoxControl.EscapeKeyPressedEvent -= TextBoxControlEscapeKeyPressedEvent;
                _textBoxControl.EscapeKeyPressedEvent += TextBoxControlEscapeKeyPressedEvent;
                _textBoxControl.TextChangedEvent += TextBoxControlTextChangedEvent;
                // The keyboard is activated before the item's keyboard function is applied to it.
                ActivateKeyboard();
                _keyboard.KeyBoardFunction = item.KeyBoardFunction;
                _textBoxControl.SyncContext = _dialogMngr.SyncContext;
                _textBoxControl.ParameterEntryBox = _parameterEntryBox;
                _textBoxControl.AppMngr = _dialogMngr.AppMngr;
                _textBoxControl.DialogMngr = _dialogMngr;
                _textBoxControl.TouchListCtrl = TouchList;
                _textBoxControl.TouchTextViewerCtrl = TouchViewer;
                _textBoxControl.KeyboardCtrl = _keyboard;
                _textBoxControl.Editor = item;
                _textBoxControl.Focus();
                _textBoxControl.OnActivation();
            }
        }

        public void ShowBrowser(BrowserSetupItem item)
        {
            // Ignored while already shown; the browser is created on first use and reused later.
            if (_browserActivated)
            {
                return;
            }
            _browserActivated = true;
            if (_fileBrowserControl == null)
            {
                // A full-screen browser, docked to fill the background panel.
                _fileBrowserControl = new FileBrowser { Size = new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height), Dock = DockStyle.Fill };
                TBackgroundImage.Controls.Add(_fileBrowserControl);
            }

            // Both handlers are removed in HideBrowser, which the activation flag keeps paired
            // with this.
            _fileBrowserControl.EscapeKeyPressedEvent += FileBrowserControlEscapeKeyPressedEvent;
            _fileBrowserControl.BrowserSetEvent += FileBrowserControlFileBrowserSetEvent;
            _fileBrowserControl.SetupItem = item;
            if (_appCtrl != null)
            {
                _appCtrl.Visible = false;
            }
            _fileBrowserControl.Visible = true;
            _fileBrowserControl.Focus();
            _fileBrowserControl.SyncContext = _dialogMngr.SyncContext;
            _fileBrowserControl.ParameterEntryBox = _parameterEntryBox;
            _fileBrowserControl.AppMngr = _dialogMngr.AppMngr;
            _fileBrowserControl.DialogMngr = _dialogMngr;
            _fileBrowserControl.KeyboardCtrl = _keyboard;
            _fileBrowserControl.TouchListCtrl = TouchList;
            _fileBrowserControl.TouchTextViewerCtrl = TouchViewer;
            _fileBrowserControl.OnActivation();
        }

        private void FileBrowserControlFileBrowserSetEvent(object sender, TwoParamEventArgs<int, BrowserResultItem> e)
        {
            OnBrowserSetEvent(e);
        }

        /// <summary>
        /// Reached from the browser's Escape; shows the hosted control again, deactivates the
        /// browser and raises BrowserDeactivateEvent with null args.
        /// </summary>
        private void HideBrowser()
        {
            if (!_browserActivated)
            {
                return;
            }
            _fileBrowserControl.BrowserSetEvent -= FileBrowserControlFileBrowserSetEvent;
            _fileBrowserControl.EscapeKeyPressedEvent -= FileBrowserControlEscapeKeyPressedEvent;
            if (_appCtrl != null)
            {
                _appCtrl.Visible = true;
            }
            _fileBrowserControl.Visible = false;
            _fileBrowserControl.OnDeactivation();
            _browserActivated = false;
            OnBrowserDeactivateEvent(null);
        }

        private void FileBrowserControlEscapeKeyPressedEvent(object sender, EventArgs e)
        {
            HideBrowser();
        }

        private void TextBoxControlTextChangedEvent(object sender, TwoParamEventArgs<int, string> e)
        {
            OnEditorTextChangedEvent(e);
        }

        private void TextBoxControlEscapeKeyPressedEvent(object sender, EventArgs e)
        {
            HideTextBox();
        }

        public void ActivateKeyboard()
        {
            // A first call adds the keyboard; later calls only show it again through ShowKeyboard.
            if (!_kbActivated)
            {
                // check for reserved screen size
                var ctrlSize = new Size(Width, _dialogMngr.KeyboardHeight);

                // Wanted size is the form width by the manager's keyboard height, e.g. a form 1024
                // wide with height 200 resizes a 800×200 keyboard to 1024×200.
                if (ctrlSize != _kbSize)
                {
                    _keyboard.Size = ctrlSize;
                    _kbSize = ctrlSize;
                }

                // Docked to the bottom of the panel, under the lifted hosted control.
                TBackgroundImage.Controls.Add(_keyboard);

                _kbActivated = true;

                if (_appCtrl != null)
                {
                    // Saved so HideTextBox can put the control back.
                    _appLocation = _appCtrl.Location;
                    _appCtrl.Location = new Point(_appCtrl.Location.X, 5);  // top section of AppCtrl - leaves a total 5 pixel gap between AppCtrl & Keyboard
                }

                // Removed again in DeactivatedControl.
                _keyboard.Resize += KeyboardResize;
                _keyboard.Visible = true;
                return;
            }
            ShowKeyboard();
        }

        public void UpdateKeyboardSettings(KeyboardSettings settings)
        {
            // The form's own copy is what gets saved on rename escape and teardown, so it is kept
            // in step with the keyboard's.
            if (_keyboard != null)
            {
                _keyboard.KeyboardSettings = settings;
                _kbSettings = settings;
            }
        }

        /// <summary>
        /// Image helper function
        /// </summary>
        /// <param name="srcBitmap"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        private Bitmap CopyBitmap(Bitmap srcBitmap, Rectangle section)
        {
            // Create the new bitmap and associated graphics object
            var bmp = new Bitmap(section.Width, section.Height);
            // Draws the given rectangle of the source at the origin of a new bitmap of the
            // rectangle's size; the caller owns and must dispose the result.
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // Draw the specified section of the source bitmap to the new one
                g.DrawImage(srcBitmap, 0, 0, section, GraphicsUnit.Pixel);
            }
            // Return the bitmap
            return bmp;
        }

        /// <summary>
        /// Enables or disables the AppCtrl panel while parameter entry is shown.
        /// </summary>
        private void parameterEntryBox_OnStateChangedEvent(object sender, OneParamEventArg<bool> e)
        {
            // Arg1 is true when the entry box appears: it is kept on top and the hosted panel is
            // disabled until the box closes.
            if (e.Arg1)
            {
                _parameterEntryBox.TopMost = true;
                if (_appCtrl != null)
                {
                    _appCtrl.AppControlPanel.Enabled = false;
                }
            }
            else if (_appCtrl != null)
            {
                _appCtrl.AppControlPanel.Enabled = true;
                // The keyboard comes back to the dialog, as Windows hands it to the form below a
                // closed one (Mono without a window manager leaves it with the hidden entry box).
                Focus();
            }
        }

        #region Globals
        public void SetActiveFocus()
        {
            // Focus goes to the entry box if it is shown, else to the hosted control's own choice,
            // else to the form.
            if (_parameterEntryBox.Visible)
            {
                _parameterEntryBox.Focus();
                return;
            }

            if (_appCtrl != null)
            {
                _appCtrl.SetActiveFocus();
                return;
            }
            Focus();
        }

        public Form ActiveControlForm
        {
            // Without a hosted control the form itself is the active form.
            get { return _appCtrl == null ? this : _appCtrl.ActiveForm; }
        }
        #endregion

        /// <summary>
        /// Event to handle an AppCtrl control, if made visible
        /// when the keyboard becomes visible ...
        /// 
        /// At the time this was crafted only the EZRename / QuickView
        /// dialog requires a visible AppCtrl control (to show current text ...) and
        /// handles the KeyDown events.
        /// 
        /// Resize events are activated during Keyboard visibility and are
        /// suspended when the Keyboard becomes NOT Visible.
        /// 
        /// </summary>
        private void KeyboardResize(object sender, EventArgs e)
        {
            // The control shows only while the keyboard is no taller than its stored size, e.g.
            // stored 200: a keyboard grown to 300 hides it, and back at 200 shows it.
            if (_appCtrl != null)
            {
                _appCtrl.Visible = _kbSize.Height >= _keyboard.Size.Height;
            }
        }

        /// <summary>
        /// Handles key downs for the dialog and routes them to the active control.
        /// </summary>
        private void BaseDialogsKeyDown(object sender, KeyEventArgs e)
        {
            // Locked: every key is swallowed, but Escape still closes the dialog.
            if (AppCtrlLock)
            {
                e.Handled = true;
                if (e.KeyCode == Keys.Escape)
                {
                    HandleEscKeyPress();
                }
                return;
            }

            // In rename state all keys are consumed; Escape saves custom settings when the
            // keyboard has EZRename, then resets it.
            if (_keyboard.RenameStateActive)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    if (_keyboard.HasEZRename)
                    {
                        _kbSettings.SaveKeyboardSettings(_dialogMngr.KeyboardCustomFileName);
                    }
                    _keyboard.ResetKeyboard();
                }
                e.Handled = true;
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.ShiftKey:
                    // Shift is mirrored on the on-screen keyboard only while it is active and
                    // visible, and is left unhandled.
                    if (_kbActivated && _keyboard.Visible)
                    {
                        _keyboard.ShiftKeyPress();
                    }
                    break;
                case Keys.F3:   // take screen shot, called by VK_F3
                    if (_appCtrl != null)
                    {
                        // The snapshot is labelled with the header, or with the title when the
                        // header is empty.
                        string headerText = string.IsNullOrEmpty(_appCtrl.Header) ? _appCtrl.Title : _appCtrl.Header;
                        _dialogMngr.QuickSnapshot(headerText);
                    }
                    e.Handled = true; // supress rest of the application
                    break;
                default:
                    // Overlays take keys before the hosted control; with none of the three present
                    // the key is swallowed.
                    if (_editorBoxActivated)
                    {
                        _textBoxControl.HandleKeyDown(sender, e);
                        break;
                    }
                    if (_browserActivated)
                    {
                        _fileBrowserControl.HandleKeyDown(sender, e);
                        break;
                    }
                    if (_appCtrl != null)
                    {
                        _appCtrl.HandleKeyDown(sender, e); // send to regular processing ...
                        break;
                    }
                    e.Handled = true; // supress rest of the application
                    break;
            }
        }

        private void DialogBaseFormVisibleChanged(object sender, EventArgs e)
        {
            // Showing runs the activation path and hiding runs the deactivation path, so Show and
            // Hide drive the hosted control's lifecycle.
            if (Visible)
            {
                DialogBaseFormActivated(this, new EventArgs()); // invoked once when first visible change is detected
                return;
            }
            DialogBaseFormDeactivate(this, new EventArgs());
        }

        /// <summary>
        /// SHOW Dialog
        /// </summary>
        private void DialogBaseFormActivated(object sender, EventArgs e)
        {
            bool allowActivation = false;

            // Skipped while the entry box is visible or the form is already active, so refocusing
            // after the entry box closes neither re-runs OnActivation nor adds a second Escape
            // handler.
            if (!(_parameterEntryBox.Visible) && !(_isActived))
            {
                allowActivation = true;
            }

            if (allowActivation)
            {
                if (_appCtrl != null)
                {
                    _appCtrl.Focus();
                    _appCtrl.OnActivation();
                    // Removed again in DeactivatedControl.
                    _appCtrl.EscapeKeyPressedEvent += AppCtrlEscapeKeyPressedEvent;
                }
                IsActived = true;
            }
        }

        private void AppCtrlEscapeKeyPressedEvent(object sender, EventArgs e)
        {
            HandleEscKeyPress();
        }

        /// <summary>
        /// Tears down in order: hosted control, then parameter entry box, then keyboard.
        /// </summary>
        private void DeactivatedControl()
        {
            if (_appCtrl != null)
            {
                // remove removed control from lists
                TBackgroundImage.Controls.Remove(_appCtrl);
                _appCtrl.EscapeKeyPressedEvent -= AppCtrlEscapeKeyPressedEvent;
                _appCtrl.OnDeactivation();

                // Disposed only when the control asks for it; the reference is cleared either way,
                // so AppControl must be set again before the next show.
                if (_appCtrl != null && _appCtrl.RequiredDisposed)
                {
                    _appCtrl.Dispose();
                }

                _appCtrl = null;
            }

            // remove parameter entry control from controlMessages / appControl
            if (_parameterEntryBox.Visible)
            {
                // The entry box is hidden rather than disposed, since the form reuses it.
                _parameterEntryBox.Hide();
            }

            // lastly remove keyboard from controlMessages / appControl
            if (_kbActivated)
            {
                // Custom keys are saved to the manager's file name only when the keyboard has
                // EZRename.
                if (_keyboard.HasEZRename)
                {
                    _kbSettings.SaveKeyboardSettings(_dialogMngr.KeyboardCustomFileName);
                }

                _keyboard.ResetKeyboard();
                _keyboard.Resize -= KeyboardResize;

                // Removed from the panel only; _kbActivated stays set until the AppControl setter
                // clears it.
                TBackgroundImage.Controls.Remove(_keyboard);
            }
        }

        private void DialogBaseFormDeactivate(object sender, EventArgs e)
        {
            // Deactivate also fires when focus merely moves to another window, so teardown happens
            // only during an escape.
            if (_escInProcess)
            {
                IsActived = false;

                DeactivatedControl();
            }

            // Disposes the cached bitmap if one is held.
            if (_backgroundImage != null)
            {
                _backgroundImage.Dispose();
                _backgroundImage = null;
            }
        }

        private void BaseDialogsKeyPress(object sender, KeyPressEventArgs e)
        {
            // Locked: characters are swallowed, with no escape path here.
            if (AppCtrlLock)
            {
                e.Handled = true;
                return;
            }

            lock (_lockObj)
            {
                switch (e.KeyChar)
                {
                    case '4': // Snapshot, called by VK_F3
                        {
                            // Only the RI_Pro model treats '4' as a snapshot key, and even there
                            // it types normally when the keyboard is visible or the control has
                            // numeric entry.
                            if (_dialogMngr.ModelId == InstrumentEnum.RI_Pro)
                            {
                                if ((_kbActivated && _keyboard.Visible) || (_appCtrl != null && _appCtrl.HasNumericEntry))
                                {
                                    e.Handled = false;
                                    break;
                                }

                                if (_appCtrl != null)
                                {
                                    string headerText = string.IsNullOrEmpty(_appCtrl.Header) ? _appCtrl.Title : _appCtrl.Header;
                                    _dialogMngr.QuickSnapshot(headerText);
                                }
                                e.Handled = true;
                                break;
                            }
                            e.Handled = false;
                            break;
                        }
                    default:
                        e.Handled = false;
                        break;
                }
            }
            // Unhandled characters reach the editor if shown, else the hosted control; both need a
            // hosted control, and the browser gets none from here.
            if (!(e.Handled) && (_appCtrl != null))
            {
                if (_editorBoxActivated)
                {
                    _textBoxControl.HandleKeyPress(sender, e);
                    return;
                }
                _appCtrl.HandleKeyPress(sender, e);
            }
        }

        public void OnBrowserDeactivateEvent(EventArgs e)
        {
            // The delegate is copied first, so a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler = BrowserDeactivateEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void OnBrowserSetEvent(TwoParamEventArgs<int, BrowserResultItem> e)
        {
            EventHandler<TwoParamEventArgs<int, BrowserResultItem>> handler = BrowserSetEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void OnEditorTextChangedEvent(TwoParamEventArgs<int, string> e)
        {
            EventHandler<TwoParamEventArgs<int, string>> handler = EditorTextChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void OnEditorDeactivateEvent(EventArgs e)
        {
            EventHandler handler = EditorDeactivateEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Undoes the culture, Activated and Deactivate subscriptions before the designer
            // container and base are disposed.
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            Deactivate -= DialogBaseFormDeactivate;
            Activated -= DialogBaseFormActivated;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a translucent grey panel filling a maximized, borderless form; KeyPreview lets
        /// the form see keys before the focused control, which is what lets the key handlers route
        /// or swallow them.
        /// </summary>
        private void InitializeComponent()
        {
            TBackgroundImage = new TransparentBackground();
            SuspendLayout();
            // 
            // TBackgroundImage
            // 
            TBackgroundImage.BackColor = Color.FromArgb(201, 201, 201);
            TBackgroundImage.BorderColor = Color.FromArgb(201, 201, 201);
            TBackgroundImage.Dock = DockStyle.Fill;
            TBackgroundImage.HasBorder = true;
            TBackgroundImage.Location = new Point(0, 0);
            TBackgroundImage.Name = "TBackgroundImage";
            TBackgroundImage.Opacity = 210;
            TBackgroundImage.Size = new Size(640, 480);
            TBackgroundImage.TabIndex = 0;
            TBackgroundImage.Text = "transparentBackground1";
            // 
            // DialogBaseForm
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            BackColor = Color.FromArgb(201, 201, 201);
            ClientSize = new Size(640, 480);
            ControlBox = false;
            Controls.Add(TBackgroundImage);
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Maximized;
            Deactivate += DialogBaseFormDeactivate;
            Activated += DialogBaseFormActivated;
            VisibleChanged += DialogBaseFormVisibleChanged;
            KeyPreview = true;
            Name = "DialogBaseForm";
            Text = "DialogBaseForm";
            KeyPress += BaseDialogsKeyPress;
            KeyDown += BaseDialogsKeyDown;
            ResumeLayout(false);
        }
    }
}
