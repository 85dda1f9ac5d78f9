/*
 * Dialog for editing the report header fields of an IReport: customer, project, operator, notes,
 * logo path and logo inclusion. Activation copies these six values from ViewReportSettings into
 * the settings control and subscribes to the menu's action buttons. Save or Enter writes them back
 * and closes through the escape path, while Escape closes without writing. Deactivation
 * unsubscribes and raises DeactivatedEvent, and ViewReportSettings must be set before activation.
 */
namespace ZENDARO.Gui.VIP.ReportGenerator
{
    #region NameSpaces

    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ZENDARO.Common.Events;
    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Forms.Dialogs;
    using ZENDARO.Gui.Common.Menus;
    using ZENDARO.VIP.View;

    #endregion

    public class HeaderSettingsWindow : DialogBaseControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// Designer setup runs first; the settings control and the menu controller are then added
        /// inside one layout suspension.
        /// </summary>
        public HeaderSettingsWindow()
        {
            InitializeComponent();

            SuspendLayout();

            // Header Settings Widow 
            _headerSettingsCtrl = new HeaderSettingsControl(this) { Dock = DockStyle.Fill };
            AddControl(_headerSettingsCtrl);

            _menuCtrl = new HeaderSettingsMenuController() { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);

            Title = ResourceManager.Instance.GetString("HeaderSettings");

            ResumeLayout();
        }

        #endregion

        #region Fields

        private readonly HeaderSettingsControl _headerSettingsCtrl;

        private readonly HeaderSettingsMenuController _menuCtrl;

        /// <summary>
        /// Lock object for key handling, so two key events never run the switch body at the same
        /// time.
        /// </summary>
        private readonly object _lockObj = new object();

        #endregion

        #region Properties

        /// <summary>
        /// Must be assigned before OnActivation, which reads it without a null check.
        /// </summary>
        public IReport ViewReportSettings
        {
            get;
            set;
        }

        #endregion

        #region Public Methods
        
        /// <summary>
        ///     The deactivated event.
        /// </summary>
        public event EventHandler DeactivatedEvent;
        #endregion

        #region Methods
        internal override void OnActivation()
        {
            base.OnActivation();

            DefaultMessage = "DefaultDialogEnterESCMessage";

            _headerSettingsCtrl.OnActivation();

            _headerSettingsCtrl.CustomerName = ViewReportSettings.Customer;
            _headerSettingsCtrl.ProjectName = ViewReportSettings.Project;
            _headerSettingsCtrl.OperatorName = ViewReportSettings.Operator;
            _headerSettingsCtrl.Notes = ViewReportSettings.Notes;
            _headerSettingsCtrl.LogoPath = ViewReportSettings.LogoPath;
            _headerSettingsCtrl.IncludeLogo = ViewReportSettings.IncludeLogo;

            // Subscribed on each activation and removed in OnDeactivation, so activations and
            // deactivations must pair up or the handlers stack.
            _menuCtrl.SettingsMenuList.ActionButtonClickedEvent += SettingsMenuListActionButtonClickedEvent;
        }

        /// <summary>
        /// Acts on Released only. Save commits and closes; RestoreDefaults resets only the control
        /// fields, so defaults reach ViewReportSettings only after a later Save. Other action keys
        /// are ignored.
        /// </summary>
        private void SettingsMenuListActionButtonClickedEvent(object sender, TwoParamEventArgs<string, Enumerations.ButtonState> e)
        {
            if (e.Arg2 != Enumerations.ButtonState.Released)
                return;
            switch (e.Arg1)
            {
                case "Save":
                    HandleUpdates();
                    break;
                case "RestoreDefaults":
                    _headerSettingsCtrl.RestoreDefaults();
                    break;
            }
        }

        /// <summary>
        /// Unsubscribes first so no action button fires into a deactivating dialog, then raises
        /// DeactivatedEvent with null arguments.
        /// </summary>
        internal override void OnDeactivation()
        {
            _menuCtrl.SettingsMenuList.ActionButtonClickedEvent -= SettingsMenuListActionButtonClickedEvent;

            _headerSettingsCtrl.OnDeactivation();

            base.OnDeactivation();

            OnDeactivatedEvent(null);
        }

        /// <summary>
        /// Copies the delegate to a local, so a subscriber removed between the null check and the
        /// call cannot cause a NullReferenceException.
        /// </summary>
        public void OnDeactivatedEvent(EventArgs e)
        {
            var handler = DeactivatedEvent;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Escape closes, and Enter saves and closes. Up, Down, F4 and F5 are swallowed with no
        /// action, and every other key is left unhandled for other handlers.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            var handled = true;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        OnEscapeKeyPressed();
                        break;
                    case Keys.Enter:
                        HandleUpdates();
                        break;
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.F4:
                    case Keys.F5:
                        break;
                    default:
                        handled = false;
                        break;
                }

                if (handled)
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Writes the control values into ViewReportSettings before closing, reusing the Escape
        /// close path.
        /// </summary>
        internal void HandleUpdates()
        {
            UpdateViewToGuiSettings();
            OnEscapeKeyPressed();
        }

        private void UpdateViewToGuiSettings()
        {
            ViewReportSettings.Customer = _headerSettingsCtrl.CustomerName;
            ViewReportSettings.Project = _headerSettingsCtrl.ProjectName;
            ViewReportSettings.Operator = _headerSettingsCtrl.OperatorName;
            ViewReportSettings.Notes = _headerSettingsCtrl.Notes;
            ViewReportSettings.LogoPath = _headerSettingsCtrl.LogoPath;
            ViewReportSettings.IncludeLogo = _headerSettingsCtrl.IncludeLogo;
        }
        #endregion

        #region Component Designer methods

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Name = "HeaderSettingWindow";
            Size = new System.Drawing.Size(Screen.PrimaryScreen.Bounds.Width - 40, 435);

            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
