/*
 * Builds the sweep window's startup state and handles most of its buttons, each of which reads or
 * changes settings held in clsSweep. Each constructor wires three BackgroundWorkers to their
 * handlers: one for getting VNA data, one for processing it and one for the VVM measurement. Each
 * constructor also picks a VNAMeasurementFPGA and creates clsSweep. The BusType overload
 * additionally builds displayControl1, starts a foreground DisplayUpdate thread and hooks the
 * battery and power-button events into clsSweep. Most setting handlers write a value into
 * clsSweep, set bRecreateGraphs when the graph layout changes, then call RestartSweep; navigation
 * buttons pass their Tag to SetPanelVisibilityPosition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using System.ComponentModel;
using OpenNETCF.Threading;

using SonicHWLib;
using SonicVnaCommon = SonicHWLib.SonicVnaCommon;
using SonicControlPanelCE.Settings;
using Sonic.GuiFramework.UIComponents;
using PostSharp.Extensibility;

namespace SonicControlPanelCE
{
    public partial class frmSweep : Form
    {
        /// <summary>
        /// Button panels registered in frmSweep_Load in a fixed order, before the first
        /// SetPanelVisibilityPosition call there.
        /// </summary>
        List<Panel> panelList = new List<Panel>();

        /// <summary>
        /// Named auto-reset events, both created unsignalled. Each Set releases a single waiting
        /// thread and the event drops back to unsignalled, so one signal is consumed by one wait.
        /// </summary>
        OpenNETCF.Threading.EventWaitHandle ewhDataReadyForDisplay = new OpenNETCF.Threading.EventWaitHandle(false, OpenNETCF.Threading.EventResetMode.AutoReset, "DataReadyForDisplay");
        /// <summary>
        /// Same kind of event under a separate name, so display and processing signals never
        /// release each other's waiters.
        /// </summary>
        OpenNETCF.Threading.EventWaitHandle ewhDataReadyForProcessing = new OpenNETCF.Threading.EventWaitHandle(false, OpenNETCF.Threading.EventResetMode.AutoReset,"DataReadyForProcessing");

        /// <summary>
        /// Full scale of a 12-bit ADC: Math.Pow gives 4096.0, the cast gives 4096, minus 1 is 4095.
        /// </summary>
        uint ADC_MAX = (uint)Math.Pow(2.0, 12.0) - 1;

        SonicHWLib.StopWatch psSw = new StopWatch();

        /// <summary>
        /// X 1632 lies far beyond the 787-pixel form width set in frmSweep_Load, so a control moved
        /// here is off screen; the visible point sits at X 160 with the same Y of 32.
        /// </summary>
        Point hiddenLocation = new Point(1632, 32);
        Point visibleLocation = new Point(160, 32);

        private String sweepingTag = "Sweeping";
        private String notSweepingTag = "NotSweeping";

        /// <summary>
        /// Scale factor for readings below 10 MHz: 3000 times the KittyHawk ADC maximum
        /// (ADCMax_KH).
        /// </summary>
        float _below10MHzNormalizationFactor = (float) (3000 * ADCMax_KH);

        /*******************************************************/
        public frmSweep()
        {
            // Parameterless form: builds its own VNAMeasurementFPGA instead of the shared
            // Instance, uses bus type 2, and creates no display control, display thread or power
            // event hooks.
            InitializeComponent();

            // Cancellation and progress support must be switched on before use, because
            // BackgroundWorker throws InvalidOperationException from CancelAsync or ReportProgress
            // when they are off.
            bkgdGetData = new BackgroundWorker();
            bkgdGetData.WorkerSupportsCancellation = true;
            bkgdGetData.WorkerReportsProgress = true;
            bkgdGetData.DoWork += new DoWorkEventHandler(bkgdGetVnaMeasData_DoWork);
            bkgdGetData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkgdGetVnaMeasData_RunWorkerCompleted);
            bkgdGetData.ProgressChanged += new ProgressChangedEventHandler(bkgdGetVnaMeasData_ProgressChanged);
            
            bkgdProcessData = new BackgroundWorker();
            bkgdProcessData.WorkerReportsProgress = true;
            bkgdProcessData.WorkerSupportsCancellation = true;
            bkgdProcessData.DoWork += new DoWorkEventHandler(bkgdProcessVnaData_DoWork);
            bkgdProcessData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkgdProcessVnaData_RunWorkerCompleted);
            bkgdProcessData.ProgressChanged += new ProgressChangedEventHandler(bkgdProcessVnaData_ProgressChanged);

            // The VVM worker gets only a DoWork handler; no completion or progress handler is
            // attached, even though progress reporting is enabled.
            bkgdDoVvmMeasurement = new BackgroundWorker();
            bkgdDoVvmMeasurement.WorkerSupportsCancellation = true;
            bkgdDoVvmMeasurement.WorkerReportsProgress = true;
            bkgdDoVvmMeasurement.DoWork += new DoWorkEventHandler(bkgdDoVvmMeasurement_DoWork);

            VNAMeasurement = (SonicHWLib.VNAMeasurementFPGA)(new SonicHWLib.VNAMeasurementFPGA());

            clsSweep = new clsFrmSweep(2);
        }

        /*******************************************************/
        public frmSweep(UInt16 BusType)
        {
            InitializeComponent();
            // This size is replaced by 787 x 460 when frmSweep_Load runs.
            this.Size = new Size(785,455);

            bkgdGetData = new BackgroundWorker();
            bkgdGetData.WorkerSupportsCancellation = true;
            bkgdGetData.WorkerReportsProgress = true;
            bkgdGetData.DoWork += new DoWorkEventHandler(bkgdGetVnaMeasData_DoWork);
            bkgdGetData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkgdGetVnaMeasData_RunWorkerCompleted);
            bkgdGetData.ProgressChanged += new ProgressChangedEventHandler(bkgdGetVnaMeasData_ProgressChanged);

            bkgdProcessData = new BackgroundWorker();
            bkgdProcessData.WorkerReportsProgress = true;
            bkgdProcessData.WorkerSupportsCancellation = true;
            bkgdProcessData.DoWork += new DoWorkEventHandler(bkgdProcessVnaData_DoWork);
            bkgdProcessData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkgdProcessVnaData_RunWorkerCompleted);
            bkgdProcessData.ProgressChanged += new ProgressChangedEventHandler(bkgdProcessVnaData_ProgressChanged);

            bkgdDoVvmMeasurement = new BackgroundWorker();
            bkgdDoVvmMeasurement.WorkerSupportsCancellation = true;
            bkgdDoVvmMeasurement.WorkerReportsProgress = true;
            bkgdDoVvmMeasurement.DoWork += new DoWorkEventHandler(bkgdDoVvmMeasurement_DoWork);

            // Takes the shared Instance, so this form and any other user of Instance drive the
            // same measurement object.
            VNAMeasurement = (SonicHWLib.VNAMeasurementFPGA)(SonicHWLib.VNAMeasurementFPGA.Instance);

            clsSweep = new clsFrmSweep(BusType);

            // The display is sized from clsSweep.NumberOfPoints, so clsSweep has to be created on
            // the line above first.
            this.displayControl1 = new Sonic.GuiFramework.UIComponents.DisplayControl((int)clsSweep.NumberOfPoints);

            this.displayControl1.Location = new System.Drawing.Point(0, 30);
            this.displayControl1.Name = "displayControl1";
            this.displayControl1.Size = new System.Drawing.Size(686, 329);


            this.displayControl1.TabIndex = 1;
            this.displayControl1.Text = "displayControl1";
            this.displayControl1.TraceCollection.UIElements["TR1"].Foreground = System.Drawing.Color.Yellow;
            
            this.Controls.Add(this.displayControl1);

            // DisplayUpdate runs on its own thread from construction on, independent of the
            // BackgroundWorkers.
            ThreadStart displayUpdateThreadDelegate = new ThreadStart(this.DisplayUpdate);
            displayUpdateThread = new Thread(displayUpdateThreadDelegate);
            // A foreground thread: the process keeps running while DisplayUpdate has not returned,
            // even after the form closes.
            displayUpdateThread.IsBackground = false;
            displayUpdateThread.Start();

            // The handler is added to the form's delegate field first, and the field is then
            // passed by ref, so clsSweep receives a delegate that already contains this form's
            // handler.
            this.BatteryStatusHandler += new EventHandler(BatteryStatusChangeEventHandler);
            clsSweep.Set_PowerMonStatusChangeHandler(ref this.BatteryStatusHandler);

            this.PowerButtonHandler += new EventHandler(Power_Button_Handler);
            clsSweep.Set_PowerButtonHandler(ref this.PowerButtonHandler);

        }

        private void frmSweep_Load(object sender, EventArgs e)
        {
            // Overrides the 785 x 455 size set by the BusType constructor.
            this.Size = new Size(787, 460);

            panelList.Add(pnlFreqBtns);
            panelList.Add(pnlFreqBtnsMore);

            panelList.Add(pnlResponseBtns);

            panelList.Add(pnlCalBtns);
            panelList.Add(pnlAmplitudeBtns);
            panelList.Add(pnlDebugBtns);
            panelList.Add(pnlCalBtnsMore);
            panelList.Add(pnlDebugBtnsMore);

            panelList.Add(pnlSysButtons);

            // Starts on the frequency panel, chosen by its Tag the same way the navigation buttons
            // below choose theirs.
            SetPanelVisibilityPosition(pnlFreqBtns.Tag);

            bRecreateGraphs = true;

            // Graph point count is re-synced to clsSweep here, and bRecreateGraphs above marks the
            // graphs for a rebuild.
            displayControl1.SetMeasurementPoints((int)clsSweep.NumberOfPoints);

            lblStartFreq.Text = clsSweep.StartFrequency.ToString() + " MHz";
            lblStopFreq.Text = clsSweep.StopFrequency.ToString() + " MHz";
            UpdateNumPointsLabel(clsSweep.NumberOfPoints.ToString());
            lblMeasPerPoint.Text = clsSweep.MeasurementsPerPoint.ToString() + " Meas/Pnt";

            SetTheme(FormThemeEnum.SharksTheme);
            UpdateCalStatusLabel(0);

            // Long captions get the multiline style so they can wrap; the four PLL override
            // buttons and btnSinglePwrSnsrReading keep their designer text.
            SetButtonStyleToMultiline(btnSaveFactoryCalData);
            btnSaveFactoryCalData.Text = "Save Factory Cal";

            SetButtonStyleToMultiline(btnDeleteFactoryCalData);
            btnDeleteFactoryCalData.Text = "Delete Factory Cal";

            SetButtonStyleToMultiline(btnShutdown);
            btnShutdown.Text = "System Shutdown";

            SetButtonStyleToMultiline(btnLockDetectData);
            btnLockDetectData.Text = "Lock Detect Info";

            SetButtonStyleToMultiline(btnFactIFCalData);
            btnFactIFCalData.Text = "View Factory IF Gain Data";

            SetButtonStyleToMultiline(btnGetIFNormData);
            btnGetIFNormData.Text = "View IF Gain Data";

            SetButtonStyleToMultiline(btnGetVCOCalData);
            btnGetVCOCalData.Text = "View VCO Cal Data";

            SetButtonStyleToMultiline(btnViewSweepData);
            btnViewSweepData.Text = "View Sweep Data";

            SetButtonStyleToMultiline(btnCalCoefficients);
            btnCalCoefficients.Text = "Cal Coefficients";

            SetButtonStyleToMultiline(btnFirmwareUpdate);
            btnFirmwareUpdate.Text = "Firmware Update";

            SetButtonStyleToMultiline(btnFactoryFrequencyList);
            btnFactoryFrequencyList.Text = "View Factory Freq List";

            SetButtonStyleToMultiline(btnZeroHourOfOperation);
            btnZeroHourOfOperation.Text = "Clear Hours Of Operation";

            SetButtonStyleToMultiline(btnLmxPllOverride);
            SetButtonStyleToMultiline(btnLOPllOverride);
            SetButtonStyleToMultiline(btnSrcPllOverride);
            SetButtonStyleToMultiline(btnOsPllOverride);

            SetButtonStyleToMultiline(btnSinglePwrSnsrReading);
            SetButtonStyleToMultiline(btnSingleBlackbirdReading);
            btnSingleBlackbirdReading.Text = "Single Reading (Blackbird)";

            SetCheckBoxStyleToMultiline(chkEncoderSilent);

            // Update the VNA Class with the proper response type based on the initial radio button settings
            if (rbS11.Checked)
            {
                clsSweep.ResponseType = DisplayResponseType.Response_S11;
            }
            else if (rbRawForward.Checked)
            {
                clsSweep.ResponseType = DisplayResponseType.Response_RawFwd;
            }
            else if (rbRawA1.Checked)
            {
                clsSweep.ResponseType = DisplayResponseType.Response_A1_Raw;
            }
            else if (rbRawB1.Checked)
            {
                clsSweep.ResponseType = DisplayResponseType.Response_B1_Raw;
            }
            else
            {
                // The first checked button in the order S11, raw forward, A1, B1 wins; with none
                // checked, ResponseType is None.
                clsSweep.ResponseType = DisplayResponseType.None;
            }

            // SelectedIndex 0 needs at least one item in the combo box, or the assignment throws.
            cboSelfTestFormat.SelectedIndex = 0;   // Point to "Full Test" as the default selection.

            // Exact, case-sensitive comparison; any other startup driver leaves the option board
            // untouched here.
            if (Settings.Settings.AppStartupDriver == "Sonic")
            {
                clsSweep.EnableOptionBoard(true);
            }

            // Copies the designer's initial checkbox states into clsSweep so the first sweep
            // matches what the screen shows.
            clsSweep.HiResEnable = chkHiRes.Checked;
            clsSweep.DitherEnable = chkDitherEnable.Checked;
            clsSweep.SingleSweep = chkSingleSweep.Checked;

            Int32 iRemaining=0;
            Boolean extSupply=false;

            // iRemaining is filled through the ref parameter; if the call leaves it alone, the bar
            // shows its initial 0.
            clsSweep.GetRemainingBatteryCharge(ref iRemaining);
            UpdateBatteryProgressBar(iRemaining);
            extSupply = clsSweep.IsExtSupplyPresent();
            // Convert.ToInt32 maps true to 1 and false to 0, the same indicator values
            // BatteryStatusChangeEventHandler passes.
            UpdateBatteryChargeIndicator(Convert.ToInt32(extSupply));
            UpdateMemoryUsage();

            if (chkRfInHoldMode.Checked)
                clsSweep.SetRfStateForHoldMode(clsFrmSweep.RfOnOffEnum.Rf_ON);
            else
                clsSweep.SetRfStateForHoldMode(clsFrmSweep.RfOnOffEnum.Rf_OFF);

            // Hours of operation are read from EEPROM once, at load, and are not refreshed by this
            // code afterwards.
            SonicVnaCommon.ConfigInfo cfgInfo = clsSweep.HWInstance.GetConfigFromEEPROM();
            txtHourOfOperation.Text = cfgInfo.HoursOfOperation.ToString();

            if (chkExtRefMonitoring.Checked)
            {
                // The timer is only started when the box is already checked at load time.
                timerExtRefDetect.Enabled = true;
            }
            _ifCalibration = SonicHWLib.Sonic_uWaveVnaNios.ifCalibrationHandler.Instance();
        }

        private void btnIFCal_Click(object sender, System.EventArgs e)
        {
            if (clsSweep.IsSweeping)
            {
                DoStopSweep();
            }

            // The flag is raised only for the duration of the DoStartSweep call and lowered right
            // after, so sweeps started elsewhere see it false.
            clsSweep.DoIFCal = true;
            DoStartSweep();
            clsSweep.DoIFCal = false;
        }

        private void btnVCOCal_Click(object sender, EventArgs e)
        {
            if (clsSweep.IsSweeping)
            {
                DoStopSweep();
            }

            // Blocks the UI thread for 500 ms after any stop before the calibration begins;
            // RunVcoCal's bool result chooses which message is shown.
            Thread.Sleep(500);

            if (clsSweep.RunVcoCal())
            {
                MessageBox.Show("VCO Calibration Completed Successfully.", "VCO Cal");
            }
            else
            {
                MessageBox.Show("VCO Calibration Failed.", "VCO Cal");
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
        }

        private void btnSweep_Click(object sender, EventArgs e)
        {
            // Toggles the sweep. Hold is usable only while sweeping and is reset to "Hold" on each
            // start.
            if (clsSweep.IsSweeping == false)
            {
                btnSweep.Text = "Stop Sweep";
                DoStartSweep();
                btnHold.Enabled = true;
                btnHold.Text = "Hold";
            }
            else if (clsSweep.IsSweeping == true)
            {
                btnSweep.Text = "Start Sweep";
                DoStopSweep();
                btnHold.Enabled = false;
            }
        }

        private void btnHold_Click(object sender, EventArgs e)
        {
            // Hold stops the sweep by passing true to DoStopSweep. UnHold restarts through
            // DoStartSweepOnly, whose first argument is the negation of SingleSweep.
            if (clsSweep.IsSweeping == true)
            {
                btnHold.Text = "UnHold";
                DoStopSweep(true);
            }
            else if (clsSweep.IsSweeping == false)
            {
                btnHold.Text = "Hold";
                DoStartSweepOnly(!clsSweep.SingleSweep, true);
            }
        }

        private void chkRfInHoldMode_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkRfInHoldMode.Checked)
                clsSweep.SetRfStateForHoldMode(clsFrmSweep.RfOnOffEnum.Rf_ON);
            else
                clsSweep.SetRfStateForHoldMode(clsFrmSweep.RfOnOffEnum.Rf_OFF);
        }

        private void btnSupplyVoltages_Click(object sender, EventArgs e)
        {
            // Only calls ShutDown with AllVnaDetectorsOff; no voltage is read or shown here.
            clsSweep.ShutDown(OS_ShutdownExtent.AllVnaDetectorsOff);
        }

        private void btnGetIFNormData_Click(object sender, EventArgs e)
        {
            // The first press overlays txtServiceData on the graph area and fills it; the next
            // press hides it and clears the save button's Tag.
            if (txtServiceData.Visible == false)
            {
                txtServiceData.Location = this.displayControl1.Location;
                txtServiceData.Visible = true;
                txtServiceData.Height = this.displayControl1.Height;
                txtServiceData.Width = this.displayControl1.Width;
                txtServiceData.Text = "";

                // Puts the save button at the lower right of the display area: with the 686 x 329
                // display and a 100 x 40 button, X = 686 - 100 - 30 = 556 and Y = 329 - 40 = 289.
                btnSaveData.Location = new Point(this.displayControl1.Width - btnSaveData.Width - 30, this.displayControl1.Height - btnSaveData.Height);
                btnSaveData.Height = btnGetIFNormData.Height;
                btnSaveData.Visible = true;
                btnSaveData.Tag = "IFCalData";

                // Lets the form repaint the cleared box and button before GetHWDataSet fills
                // txtServiceData through the ref parameter.
                Application.DoEvents();

                clsSweep.GetHWDataSet(SonicHWLib.SonicVnaCommon.QueriableDataEnum.IF_CAL_DATA, ref txtServiceData);

                txtServiceData.Visible = true;

            }
            else
            {
                txtServiceData.Visible = false;
                btnSaveData.Visible = false;
                btnSaveData.Tag = "";
            }
        }

        private void btnFactIFCalData_Click(object sender, EventArgs e)
        {
            // Works like btnGetIFNormData_Click but queries FACTORY_IF_CAL_DATA. The Tag is also
            // "IFCalData", so btnSaveData_Click handles both views alike.
            if (txtServiceData.Visible == false)
            {
                txtServiceData.Location = this.displayControl1.Location;
                txtServiceData.Visible = true;
                txtServiceData.Height = this.displayControl1.Height;
                txtServiceData.Width = this.displayControl1.Width;
                txtServiceData.Text = "";

                btnSaveData.Location = new Point(this.displayControl1.Width - btnSaveData.Width - 30, this.displayControl1.Height - btnSaveData.Height);
                btnSaveData.Height = btnGetIFNormData.Height;
                btnSaveData.Visible = true;
                btnSaveData.Tag = "IFCalData";

                Application.DoEvents();

                clsSweep.GetHWDataSet(SonicHWLib.SonicVnaCommon.QueriableDataEnum.FACTORY_IF_CAL_DATA, ref txtServiceData);

                txtServiceData.Visible = true;

            }
            else
            {
                txtServiceData.Visible = false;
                btnSaveData.Visible = false;
                btnSaveData.Tag = "";
            }
            
        
        }

        private void btnGetVCOCalData_Click(object sender, EventArgs e)
        {

        }

        private void btnS11CalData_Click(object sender, EventArgs e)
        {
        }

        private void SingleSweepEnded()
        {
            // Called from a non-UI thread, this re-enters itself through Invoke, which blocks the
            // caller until the UI thread has updated the caption.
            if (this.btnSweep.InvokeRequired == true)
            {
                SweepButtonCallback d = new SweepButtonCallback(this.SingleSweepEnded);
                this.Invoke(d);
                return;
            }
            else
            {
                btnSweep.Text = "Start Sweep";
            }
        }

        private void btnFrequency_Click(object sender, EventArgs e)
        {
            // Each navigation button hands its own Tag to SetPanelVisibilityPosition, so the Tag
            // set in the designer decides which panel appears.
            SetPanelVisibilityPosition(btnFrequency.Tag);
        }

        private void btnFreqMore_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnFreqMore.Tag);
        }

        private void btnFreqBack_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnFreqBack.Tag);
        }

        private void btnAmplitude_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnAmplitude.Tag);
        }

        private void btnCal_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnCal.Tag);
        }

        private void btnResponse_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnResponse.Tag);
        }

        private void btnSystem_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnSystem.Tag);
        }

        private void btnDebugBackToSys_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnDebugBackToSys.Tag);
        }

        private void btnDebug_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnDebug.Tag);
        }


        private void btnF1_Click(object sender, EventArgs e)
        {
            // The dialog is anchored at the top centre of the display: with the constructor's
            // layout, X = 0 + 686 / 2 = 343 and Y = 30.
            frmSingleEditEntry entryForm = new frmSingleEditEntry("Start Frequency (MHz)", clsSweep.StartFrequency.ToString(), new Point(this.displayControl1.Location.X + this.displayControl1.Width / 2, this.displayControl1.Location.Y));           
            Double newFreq;

            if (entryForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    newFreq = Convert.ToDouble(entryForm.EntryValue);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    newFreq = Double.NaN;
                }

                // Values outside 0.005 to 6100 MHz are dropped with no message, but the graph is
                // still marked for rebuild and the sweep restarted. Text that is not a number is
                // dropped the same way.
                if ((newFreq >= 0.005) && (newFreq <= 6100.0))
                {
                    clsSweep.StartFrequency = newFreq;
                    lblStartFreq.Text = clsSweep.StartFrequency.ToString() + " MHz";
                }
                bRecreateGraphs = true;
            }

            // RestartSweep runs whether the dialog was accepted or cancelled.
            entryForm.Dispose();
            entryForm = null;
            RestartSweep();
        }

        private void btnF2_Click(object sender, EventArgs e)
        {
            frmSingleEditEntry entryForm = new frmSingleEditEntry("Stop Frequency (MHz)", clsSweep.StopFrequency.ToString(), new Point(this.displayControl1.Location.X + this.displayControl1.Width/2, this.displayControl1.Location.Y));
            Double newFreq;

            if (entryForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    newFreq = Convert.ToDouble(entryForm.EntryValue);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    newFreq = Double.NaN;
                }

                // Same limits and same handling of text that does not parse as for the start
                // frequency.
                if ((newFreq >= 0.005) && (newFreq <= 6100.0))
                {
                    clsSweep.StopFrequency = newFreq;
                    lblStopFreq.Text = clsSweep.StopFrequency.ToString() + " MHz";
                }
                bRecreateGraphs = true;
            }

            entryForm.Dispose();
            entryForm = null;
            RestartSweep();
        }

        private void btnNumPoints_Click(object sender, EventArgs e)
        {
            frmSingleEditEntry entryForm = new frmSingleEditEntry("Number of Points", clsSweep.NumberOfPoints.ToString(), new Point(this.displayControl1.Location.X + this.displayControl1.Width/2, this.displayControl1.Location.Y));

            // Empty text skips parsing, but the sweep is still restarted below.
            if ((entryForm.ShowDialog() == DialogResult.OK) && (entryForm.EntryValue != String.Empty))
            {
                try
                {
                    // Convert.ToUInt32 throws on negative, non-numeric or too-large text, so the
                    // assignment never happens and the old count stays.
                    clsSweep.NumberOfPoints = Convert.ToUInt32(entryForm.EntryValue);

                    // Caps the count, for example a maximum of 1001 turns an entry of 5000 into
                    // 1001, and the label then shows the capped value.
                    if (clsSweep.NumberOfPoints > clsSweep.MaxSweepPoints)
                    {
                        clsSweep.NumberOfPoints = clsSweep.MaxSweepPoints;
                        UpdateNumPointsLabel(clsSweep.NumberOfPoints.ToString());
                    }

                    bRecreateGraphs = true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }

            entryForm.Dispose();
            entryForm = null;
            RestartSweep();

        }

        private void btnSamplesPerPoint_Click(object sender, EventArgs e)
        {
            frmSingleEditEntry entryForm = new frmSingleEditEntry("Samples Per Point", clsSweep.MeasurementsPerPoint.ToString(), new Point(this.displayControl1.Location.X + this.displayControl1.Width/2, this.displayControl1.Location.Y));

            if ((entryForm.ShowDialog() == DialogResult.OK) && (entryForm.EntryValue != String.Empty))
            {
                try
                {
                    // The raw value is stored first and clamped afterwards, so the property
                    // briefly holds the unclamped number.
                    clsSweep.MeasurementsPerPoint = Convert.ToUInt32(entryForm.EntryValue);

                    // Clamped to 1 to 65535: an entry of 0 becomes 1 and 70000 becomes 65535.
                    if (clsSweep.MeasurementsPerPoint > 65535u)
                    {
                        clsSweep.MeasurementsPerPoint = 65535u;
                    }

                    if (clsSweep.MeasurementsPerPoint < 1)
                    {
                        clsSweep.MeasurementsPerPoint = 1;
                    }

                    lblMeasPerPoint.Text = clsSweep.MeasurementsPerPoint.ToString() + " Meas/Pnt";

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }

            entryForm.Dispose();
            entryForm = null;
            RestartSweep();           
        }


        private void btnCalMore_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnCalMore.Tag);
        }

        private void btnCalBack_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnCalBack.Tag);
        }

        private void btnDebugMore_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnDebugMore.Tag);
        }

        private void btnDebugBack_Click(object sender, EventArgs e)
        {
            SetPanelVisibilityPosition(btnDebugBack.Tag);
        }

        private void btnAmplitudeAutoScale_Click(object sender, EventArgs e)
        {
            if (btnAmplitudeAutoScale.InvokeRequired == true)
            {
                DoAmplitudeAutoScale d = new DoAmplitudeAutoScale(btnAmplitudeAutoScale_Click);
                this.Invoke(d, new Object[] { sender, e });
                return;
            }
            else
            {
                double middle = 0;
                double span = 0;
                double minYAxisData = 0;
                double maxYAxisData = 0;

                clsSweep.GetMeasurementDataMinMaxValue(ref minYAxisData, ref maxYAxisData);
                span = maxYAxisData - minYAxisData;

                // Picks the smallest scale whose full screen covers the span. Example: min -40 dB,
                // max -10 dB, 10 divisions gives a span of 30; that is not below 5 or 10 but is
                // below 50, so 5 dB is chosen.
                if (span < 0.5 * clsSweep.NumGraticuleDivisions)
                { rb0p5dB.Checked = true; }
                else if (span < 1.0 * clsSweep.NumGraticuleDivisions)
                { rb1dB.Checked = true; }
                else if (span < 5.0 * clsSweep.NumGraticuleDivisions)
                { rb5dB.Checked = true; }
                else
                { rb10dB.Checked = true; }

                // Floor of x + 0.5 rounds to the nearest whole dB with halves rounded up: -40 + 15
                // + 0.5 = -24.5, and its floor is -25.
                middle = Math.Floor(minYAxisData + span/2 + 0.5);
                clsSweep.ReferenceLevel = (float)(middle);
                bRecreateGraphs = true;
                this.RestartSweep();
                return;
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            if (clsSweep.IsSweeping)
            {
                DoStopSweep();
            }
            // The sweep is stopped before Close so that no sweep is still running when the form
            // goes away.
            this.Close();
        }

        private void btnFrequencyList_Click(object sender, EventArgs e)
        {
            if (txtServiceData.Visible == false)
            {
                txtServiceData.Location = this.displayControl1.Location;
                txtServiceData.Visible = true;
                txtServiceData.Height = this.displayControl1.Height;
                txtServiceData.Width = this.displayControl1.Width;
                txtServiceData.Text = "";

                btnSaveData.Location = new Point(this.displayControl1.Width - btnSaveData.Width - 30, this.displayControl1.Height - btnSaveData.Height);
                btnSaveData.Height = btnGetIFNormData.Height;
                btnSaveData.Visible = true;
                // This Tag matches no case in btnSaveData_Click, so the save button does nothing
                // for this view.
                btnSaveData.Tag = "FrequencyListData";
                Application.DoEvents();

                clsSweep.GetHWDataSet(SonicHWLib.SonicVnaCommon.QueriableDataEnum.FREQ_LIST, ref txtServiceData);

                txtServiceData.Visible = true;

            }
            else
            {
                txtServiceData.Visible = false;
                btnSaveData.Visible = false;
                btnSaveData.Tag = "";
            }
        }

        private void btnSaveData_Click(object sender, EventArgs e)
        {
            // Only the "IFCalData" Tag triggers a save; any other Tag, including the empty one set
            // on hide, does nothing.
            if ((String)(btnSaveData.Tag) == "IFCalData")
            {
                clsSweep.SaveHWCalibrationData(SonicHWLib.SonicVnaCommon.QueriableDataEnum.IF_CAL_DATA);
            }
        }

        private void btnCalCoefficients_Click(object sender, EventArgs e)
        {
            // The dialog is modal and disposed as soon as it closes.
            RotationCalFactors calFactorsForm = new RotationCalFactors();
            calFactorsForm.ShowDialog();
            calFactorsForm.Dispose();
            calFactorsForm = null;
        }

        private void chkSingleSweep_CheckStateChanged(object sender, EventArgs e)
        {
            // Takes effect through RestartSweep, so toggling it while sweeping restarts the sweep
            // at once.
            clsSweep.SingleSweep = this.chkSingleSweep.Checked;
            RestartSweep();
        }

        private void rb10dB_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged is raised when a button is cleared as well as when it is set, so
            // these handlers write their scale and restart even for the button losing the check.
            this.clsSweep.ScalePerDiv = 10f;
            bRecreateGraphs = true;
            RestartSweep();
        }

        private void rb5dB_CheckedChanged(object sender, EventArgs e)
        {
            this.clsSweep.ScalePerDiv = 5f;
            bRecreateGraphs = true;
            RestartSweep();
        }

        private void rb1dB_CheckedChanged(object sender, EventArgs e)
        {
            this.clsSweep.ScalePerDiv = 1f;
            bRecreateGraphs = true;
            RestartSweep();
        }

        private void rb0p5dB_CheckedChanged(object sender, EventArgs e)
        {
            this.clsSweep.ScalePerDiv = 0.5f;
            bRecreateGraphs = true;
            RestartSweep();
        }

        private void BatteryStatusChangeEventHandler(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if e is not a
            // PowerMonitorStatusChangeEventArgs.
            SonicHWLib.PowerMonitorStatusChangeEventArgs evt = (SonicHWLib.PowerMonitorStatusChangeEventArgs)e;

            // Shows the fuller of the two batteries, for example 40 and 75 show 75; on a tie,
            // battery 2's value is shown, which is the same number.
            if (evt.PercentChargeRemaining1 > evt.PercentChargeRemaining2)
            {
                UpdateBatteryProgressBar(evt.PercentChargeRemaining1);
            }
            else
            {
                UpdateBatteryProgressBar(evt.PercentChargeRemaining2);
            }

            // The indicator is 1 when either battery reports a charging value of exactly 1; any
            // other value counts as not charging.
            if ((evt.Batt1Charging == 1) || (evt.Batt2Charging == 1))
            {
                UpdateBatteryChargeIndicator(1);
            }
            else
            {
                UpdateBatteryChargeIndicator(0);
            }
        }

        private void Power_Button_Handler(object sender, EventArgs e)
        {
            // Each power-button event raised by clsSweep opens a modal box.
            MessageBox.Show("Power Button Keypress Detected.", "Power Button Keypress");
        }

        private void bkgdGetBatteryCharge_DoWork(object sender, DoWorkEventArgs e)
        {
        }

    }
}
