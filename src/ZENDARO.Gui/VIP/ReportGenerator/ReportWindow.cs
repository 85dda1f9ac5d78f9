/*
 * Collects report options in a ReportGenerateControl and, on a Save menu release or the Enter key,
 * builds a PDF path and asks the view's report object to generate the PDF from the checked VIPI
 * files and, optionally, the current result. Activation resets the option fields and subscribes to
 * the settings menu, and deactivation unsubscribes, so the two must be called in pairs. Escape and
 * the F4/F5/arrow keys are routed by the key handler to closing the dialog and to the control's
 * twiddle handling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common.Utilities;
using ZENDARO.Gui.Common.Forms.Dialogs;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.VIP.ReportGenerator
{
    public class ReportWindow : DialogBaseControl
    {
        /// <summary>
        /// Holds the internal directory without its last character, so the check in GenerateReport
        /// also matches a location that lacks that final character.
        /// </summary>
        private readonly string _internalDir = Constants.InternalDirectory.Remove(Constants.InternalDirectory.Length - 1, 1);
        private ReportGenerateMenuController _menuCtrl;
        private ReportGenerateControl _appCtrl;

        private readonly object _lockObj = new object();

        public ReportWindow()
        {
            InitializeComponent();
            SuspendLayout();
            // The control gets this window as its owner.
            _appCtrl = new ReportGenerateControl(this)
            {
                Dock = DockStyle.Fill
            };
            AddControl(_appCtrl);

            _menuCtrl = new ReportGenerateMenuController { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);

            Title = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("GenerateReport");

            ResumeLayout();
        }

        /// <summary>
        /// Returns null when no view is assigned, and GenerateReport dereferences the result, so
        /// VIPView must be set before a report is generated.
        /// </summary>
        private IReport ViewReportSettings
        {
            get
            {
                if (VIPView == null)
                {
                    return null;
                }
                return VIPView.Report;
            }
        }

        public IVIPView VIPView { get; set; }

        /// <summary>
        /// Reads VIPView.VideoStatus, so VIPView must be assigned before activation as well.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();
            DefaultMessage = "DefaultDialogEnterESCMessage";

            _appCtrl.OnActivation();
            _appCtrl.ReportName = String.Empty;
            _appCtrl.ReportLocation = Constants.InternalDirectory;
            _appCtrl.BrowserLocation = Constants.InternalDirectory;
            _appCtrl.IncludeAnalysisDetails = true;
            _appCtrl.IncludeAnalysisResult = true;
            // The current result is preselected and marked as captured only when the video shows a
            // still image; for live video both are cleared.
            if (VIPView.VideoStatus.IsStillImage())
            {
                _appCtrl.IncludeCurrentResult = true;
                _appCtrl.CurrentImageCaptured = true;
            }
            else
            {
                _appCtrl.IncludeCurrentResult = false;
                _appCtrl.CurrentImageCaptured = false;
            }

            // A handler is added on each activation and removed in OnDeactivation; skipping
            // deactivation would stack handlers and run each action more than once per click.
            _menuCtrl.SettingsMenuList.ActionButtonClickedEvent += SettingsMenuListActionButtonClickedEvent;
        }

        private void SettingsMenuListActionButtonClickedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<string, ButtonState> e)
        {
            // Acts only on release, so one press-and-release pair triggers a single action.
            if (e.Arg2 == ButtonState.Released)
            {
                switch (e.Arg1)
                {
                    case "Save":
                        GenerateReport();
                        break;
                    case "ClearVIPIFileList":
                        _appCtrl.ClearList();
                        break;
                }
            }
        }

        internal override void OnDeactivation()
        {
            _menuCtrl.SettingsMenuList.ActionButtonClickedEvent -= SettingsMenuListActionButtonClickedEvent;

            _appCtrl.OnDeactivation();
            base.OnDeactivation();
        }

        
        private void GenerateReport()
        {
            if (string.IsNullOrEmpty(_appCtrl.ReportName))
            {
                MessageBoxHandler msg = DialogMngr.MsgBox;
                msg.Title = "Missing Report Name";
                msg.Text = "Report name must be specified to generate a report.";
                msg.Buttons = new[] { "Dismiss" };
                msg.AutoCloseDelay = 5;
                msg.DefaultButton = 0;
                msg.ShowDialog(this);
                return;
            }

            List<ReportListRowItem> items = _appCtrl.CheckedItemList;

            // When the current result is included, an empty file list is allowed; otherwise at
            // least one checked file is required.
            if (!_appCtrl.IncludeCurrentResult)
            {
                if (items == null || items.Count <= 0)
                {
                    MessageBoxHandler msg = DialogMngr.MsgBox;
                    msg.Title = @"                      No Files Selected                  ";
                    msg.Text = @"A file must be selected to generate a report. Please Check the Include Current Results check box or the Browse button to choose a VIPI file(s).";
                    msg.Buttons = new[] { "Dismiss" };
                    msg.AutoCloseDelay = 5;
                    msg.DefaultButton = 0;
                    msg.ShowDialog(this);
                    return;
                }
            }

            string reportFileName;
            string loc = _appCtrl.ReportLocation;
            // Avoids a doubled separator: a location of "C:\Out" or "C:\Out\" with name "A" both
            // give "C:\Out\A.pdf".
            if (loc.EndsWith(@"\"))
            {
                reportFileName = loc + _appCtrl.ReportName + @".pdf";
            }
            else
            {
                reportFileName = loc + @"\" + _appCtrl.ReportName + @".pdf";
            }

            string dispFileName = reportFileName;
            // Only the displayed name drops the "\User\" segment; the PDF is still written to
            // reportFileName.
            if (reportFileName.Contains(Constants.InternalDirectory) || reportFileName.Contains(_internalDir))
            {
                dispFileName = reportFileName.Replace("\\User\\", "\\");
            }

            ShowMessage(@"Generating Report for filename " + dispFileName);
            // Need to get list of VIPI files.
            var listVipiFiles = new List<string>();
            if (items != null)
            {
                // Each checked row's Text is passed on as a VIPI file path.
                listVipiFiles.AddRange(items.Select(reportListRowItem => reportListRowItem.Text));
            }

            ViewReportSettings.GeneratePdfReport(_appCtrl.IncludeAnalysisResult,
                _appCtrl.IncludeAnalysisDetails,
                _appCtrl.IncludeCurrentResult,
                reportFileName,
                listVipiFiles);

            // Closes the dialog through the same path as Escape once generation returns.
            OnEscapeKeyPressed();
        }
        
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            // The base handler runs first, then the lock keeps key handling from overlapping.
            base.DialogBaseControlKeyDown(sender, e);
            bool keyHandled = true;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        GenerateReport();
                        break;

                    case Keys.Escape:
                        OnEscapeKeyPressed();
                        break;

                    // F4 and Down pass true to HandleKeyTwiddle, while F5 and Up pass false.
                    case Keys.F4:
                    case Keys.Down:
                        _appCtrl.HandleKeyTwiddle(true);
                        break;

                    case Keys.F5:
                    case Keys.Up:
                        _appCtrl.HandleKeyTwiddle(false);
                        break;

                    default:
                        keyHandled = false;
                        break;
                }

                // Only keys listed above are marked handled, so other keys keep propagating.
                if(keyHandled)
                    e.Handled = true;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// The window is sized to the primary screen less 40 pixels in each dimension.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // report
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ReportWindow";
            this.Size = new System.Drawing.Size(Screen.PrimaryScreen.Bounds.Width - 40, Screen.PrimaryScreen.Bounds.Height - 40);
            this.ResumeLayout(false);
        }
    }
}
