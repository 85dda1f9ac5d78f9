using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SonicControlPanelCE
{
    public partial class frmSweep : Form
    {
        /// <summary>
        /// Builds every panel and wires handlers; layouts are suspended while built and resumed at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSweep));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.btnIFCal = new System.Windows.Forms.Button();
            this.btnVCOCal = new System.Windows.Forms.Button();
            this.btnF1 = new System.Windows.Forms.Button();
            this.btnF2 = new System.Windows.Forms.Button();
            this.btnNumPoints = new System.Windows.Forms.Button();
            this.btnSamplesPerPoint = new System.Windows.Forms.Button();
            this.lblStartFreq = new System.Windows.Forms.Label();
            this.lblPoints = new System.Windows.Forms.Label();
            this.chkSingleSweep = new System.Windows.Forms.CheckBox();
            this.pnlCalBtns = new System.Windows.Forms.Panel();
            this.chkInstaCal = new System.Windows.Forms.CheckBox();
            this.btnCalMore = new System.Windows.Forms.Button();
            this.btnFactoryIfCal = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.chkApplyCal = new System.Windows.Forms.CheckBox();
            this.btnS11Cal = new System.Windows.Forms.Button();
            this.pnlFreqBtns = new System.Windows.Forms.Panel();
            this.checkNormalize = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnFreqMore = new System.Windows.Forms.Button();
            this.pnlFreqBtnsMore = new System.Windows.Forms.Panel();
            this.txtMeasPerBlock = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.chkRfInHoldMode = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDitherPoints = new System.Windows.Forms.TextBox();
            this.lblDitherPoints = new System.Windows.Forms.Label();
            this.chkHiRes = new System.Windows.Forms.CheckBox();
            this.btnFreqBack = new System.Windows.Forms.Button();
            this.chkDitherEnable = new System.Windows.Forms.CheckBox();
            this.pnlResponseBtns = new System.Windows.Forms.Panel();
            this.btnShowHideVVM = new System.Windows.Forms.Button();
            this.rbRawB1 = new System.Windows.Forms.RadioButton();
            this.rbRawA1 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.rbSMag = new System.Windows.Forms.RadioButton();
            this.rbS11S21 = new System.Windows.Forms.RadioButton();
            this.rbRawForward = new System.Windows.Forms.RadioButton();
            this.rbS11 = new System.Windows.Forms.RadioButton();
            this.pnlFunctionButtons = new System.Windows.Forms.Panel();
            this.btnHold = new System.Windows.Forms.Button();
            this.lblAvailVirtualMem = new System.Windows.Forms.Label();
            this.lblAvailMem = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.btnSystem = new System.Windows.Forms.Button();
            this.pnlLockIndicator = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlPort2 = new System.Windows.Forms.Panel();
            this.pnlPort1 = new System.Windows.Forms.Panel();
            this.label29 = new System.Windows.Forms.Label();
            this.btnResponse = new System.Windows.Forms.Button();
            this.btnCal = new System.Windows.Forms.Button();
            this.btnAmplitude = new System.Windows.Forms.Button();
            this.btnFrequency = new System.Windows.Forms.Button();
            this.btnSweep = new System.Windows.Forms.Button();
            this.btnDebug = new System.Windows.Forms.Button();
            this.lblFreqGhz = new System.Windows.Forms.Label();
            this.lblStopFreq = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.lblCalStatus = new System.Windows.Forms.Label();
            this.pnlAmplitudeBtns = new System.Windows.Forms.Panel();
            this.txtScalePerDiv = new System.Windows.Forms.TextBox();
            this.btnAmplitudeAutoScale = new System.Windows.Forms.Button();
            this.rb0p5dB = new System.Windows.Forms.RadioButton();
            this.rb1dB = new System.Windows.Forms.RadioButton();
            this.rb5dB = new System.Windows.Forms.RadioButton();
            this.rb10dB = new System.Windows.Forms.RadioButton();
            this.btnRefLevel = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.pnlDebugBtns = new System.Windows.Forms.Panel();
            this.btnFactIFCalData = new System.Windows.Forms.Button();
            this.btnDebugBackToSys = new System.Windows.Forms.Button();
            this.btnLockDetectData = new System.Windows.Forms.Button();
            this.btnDebugMore = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.btnGetIFNormData = new System.Windows.Forms.Button();
            this.btnViewSweepData = new System.Windows.Forms.Button();
            this.btnGetVCOCalData = new System.Windows.Forms.Button();
            this.btnFrequencyList = new System.Windows.Forms.Button();
            this.txtServiceData = new System.Windows.Forms.TextBox();
            this.btnSaveData = new System.Windows.Forms.Button();
            this.lblMeasPerPoint = new System.Windows.Forms.Label();
            this.pnlCalBtnsMore = new System.Windows.Forms.Panel();
            this.btnS11CalData = new System.Windows.Forms.Button();
            this.btnCalCoefficients = new System.Windows.Forms.Button();
            this.rbShortEnable = new System.Windows.Forms.RadioButton();
            this.rbOpenEnable = new System.Windows.Forms.RadioButton();
            this.rbLoadEnable = new System.Windows.Forms.RadioButton();
            this.btnDeleteFactoryCalData = new System.Windows.Forms.Button();
            this.btnSaveFactoryCalData = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.btnCalBack = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.pnlDebugBtnsMore = new System.Windows.Forms.Panel();
            this.btnFrmBootstrap = new System.Windows.Forms.Button();
            this.btnFactoryFrequencyList = new System.Windows.Forms.Button();
            this.btnDiagnostics = new System.Windows.Forms.Button();
            this.btnDebugBack = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.btnSysInfo = new System.Windows.Forms.Button();
            this.btnStatus = new System.Windows.Forms.Button();
            this.pnlSysButtons = new System.Windows.Forms.Panel();
            this.btnFirmwareUpdate = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.cboSelfTestFormat = new System.Windows.Forms.ComboBox();
            this.chkVerboseSelfTestResults = new System.Windows.Forms.CheckBox();
            this.rbPostSelfTest = new System.Windows.Forms.RadioButton();
            this.rbExtendedSelfTest = new System.Windows.Forms.RadioButton();
            this.rbStdSelfTest = new System.Windows.Forms.RadioButton();
            this.chkLoopSelfTest = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.btnSelfTest = new System.Windows.Forms.Button();
            this.pnlDiagnostics = new System.Windows.Forms.Panel();
            this.chkExtRefMonitoring = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.chkContinuousSpiMeasurement = new System.Windows.Forms.CheckBox();
            this.txtNumSpiMeasurements = new System.Windows.Forms.TextBox();
            this.btnSpiCapture = new System.Windows.Forms.Button();
            this.txtSpiData = new System.Windows.Forms.TextBox();
            this.btnSingleBlackbirdReading = new System.Windows.Forms.Button();
            this.btnSinglePwrSnsrReading = new System.Windows.Forms.Button();
            this.lblElapsedSensorReading = new System.Windows.Forms.Label();
            this.buttonReadSensor = new System.Windows.Forms.Button();
            this.txtSensorReading = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtHourOfOperation = new System.Windows.Forms.TextBox();
            this.btnZeroHourOfOperation = new System.Windows.Forms.Button();
            this.btnFpgaUserReconfig = new System.Windows.Forms.Button();
            this.btnSanitize = new System.Windows.Forms.Button();
            this.btnFpgaFactoryReconfig = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbRfOff = new System.Windows.Forms.RadioButton();
            this.rbLoPwr = new System.Windows.Forms.RadioButton();
            this.rbHiPwr = new System.Windows.Forms.RadioButton();
            this.chkEncoderSilent = new System.Windows.Forms.CheckBox();
            this.chkCursorEnable = new System.Windows.Forms.CheckBox();
            this.chkTouchEnable = new System.Windows.Forms.CheckBox();
            this.btnBatteriesPresent = new System.Windows.Forms.Button();
            this.pnlDiagnosticsChild = new System.Windows.Forms.Panel();
            this.chkOsPllOverride = new System.Windows.Forms.CheckBox();
            this.chkLoPllOverride = new System.Windows.Forms.CheckBox();
            this.chkSrcPllOverride = new System.Windows.Forms.CheckBox();
            this.chkLmxPllOverride = new System.Windows.Forms.CheckBox();
            this.btnApplyPllOverride = new System.Windows.Forms.Button();
            this.btnOsPllOverride = new System.Windows.Forms.Button();
            this.btnLOPllOverride = new System.Windows.Forms.Button();
            this.btnSrcPllOverride = new System.Windows.Forms.Button();
            this.btnLmxPllOverride = new System.Windows.Forms.Button();
            this.btnShutdown = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.txtFpgaVersion = new System.Windows.Forms.TextBox();
            this.progressBarBATTERY = new System.Windows.Forms.ProgressBar();
            this.pnlBattKnub = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.timerExtRefDetect = new System.Windows.Forms.Timer();
            this.label18 = new System.Windows.Forms.Label();
            this.txtExtRefLockStatus = new System.Windows.Forms.TextBox();
            this.pnlVVM = new System.Windows.Forms.Panel();
            this.label26 = new System.Windows.Forms.Label();
            this.txtVvmMeasDelay = new System.Windows.Forms.TextBox();
            this.rbPort2Reference = new System.Windows.Forms.RadioButton();
            this.rbPort1Reference = new System.Windows.Forms.RadioButton();
            this.lblReferencePort = new System.Windows.Forms.Label();
            this.txtVvmB2RatioB1i = new System.Windows.Forms.TextBox();
            this.txtVvmB2i = new System.Windows.Forms.TextBox();
            this.txtVvmB1i = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtVvmB2RatioB1r = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtVvmB2r = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.txtVvmB1r = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtVvmSamplesPerPoint = new System.Windows.Forms.TextBox();
            this.btnStartVvmSweep = new System.Windows.Forms.Button();
            this.label21 = new System.Windows.Forms.Label();
            this.txtVvmPhase = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtVvmMagnitude = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtVvmFrequency = new System.Windows.Forms.TextBox();
            this.chkPwrMonService = new System.Windows.Forms.CheckBox();
            this.pnlCalBtns.SuspendLayout();
            this.pnlFreqBtns.SuspendLayout();
            this.pnlFreqBtnsMore.SuspendLayout();
            this.pnlResponseBtns.SuspendLayout();
            this.pnlFunctionButtons.SuspendLayout();
            this.pnlAmplitudeBtns.SuspendLayout();
            this.pnlDebugBtns.SuspendLayout();
            this.pnlCalBtnsMore.SuspendLayout();
            this.pnlDebugBtnsMore.SuspendLayout();
            this.pnlSysButtons.SuspendLayout();
            this.pnlDiagnostics.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlDiagnosticsChild.SuspendLayout();
            this.pnlVVM.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnIFCal
            // 
            this.btnIFCal.Location = new System.Drawing.Point(3, 258);
            this.btnIFCal.Name = "btnIFCal";
            this.btnIFCal.Size = new System.Drawing.Size(79, 41);
            this.btnIFCal.TabIndex = 13;
            this.btnIFCal.Tag = "3:1";
            this.btnIFCal.Text = "IF Norm";
            this.btnIFCal.Click += new System.EventHandler(this.btnIFCal_Click);
            // 
            // btnVCOCal
            // 
            this.btnVCOCal.Location = new System.Drawing.Point(3, 168);
            this.btnVCOCal.Name = "btnVCOCal";
            this.btnVCOCal.Size = new System.Drawing.Size(79, 41);
            this.btnVCOCal.TabIndex = 14;
            this.btnVCOCal.Tag = "3:3";
            this.btnVCOCal.Text = "VCO Cal";
            this.btnVCOCal.Click += new System.EventHandler(this.btnVCOCal_Click);
            // 
            // btnF1
            // 
            this.btnF1.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(192)));
            this.btnF1.Location = new System.Drawing.Point(3, 27);
            this.btnF1.Name = "btnF1";
            this.btnF1.Size = new System.Drawing.Size(79, 41);
            this.btnF1.TabIndex = 17;
            this.btnF1.Tag = "1:1";
            this.btnF1.Text = "F1";
            this.btnF1.Click += new System.EventHandler(this.btnF1_Click);
            // 
            // btnF2
            // 
            this.btnF2.Location = new System.Drawing.Point(3, 74);
            this.btnF2.Name = "btnF2";
            this.btnF2.Size = new System.Drawing.Size(79, 41);
            this.btnF2.TabIndex = 18;
            this.btnF2.Tag = "1:2";
            this.btnF2.Text = "F2";
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            // 
            // btnNumPoints
            // 
            this.btnNumPoints.Location = new System.Drawing.Point(3, 121);
            this.btnNumPoints.Name = "btnNumPoints";
            this.btnNumPoints.Size = new System.Drawing.Size(79, 41);
            this.btnNumPoints.TabIndex = 19;
            this.btnNumPoints.Tag = "1:3";
            this.btnNumPoints.Text = "Num Points";
            this.btnNumPoints.Click += new System.EventHandler(this.btnNumPoints_Click);
            // 
            // btnSamplesPerPoint
            // 
            this.btnSamplesPerPoint.Location = new System.Drawing.Point(3, 168);
            this.btnSamplesPerPoint.Name = "btnSamplesPerPoint";
            this.btnSamplesPerPoint.Size = new System.Drawing.Size(79, 41);
            this.btnSamplesPerPoint.TabIndex = 20;
            this.btnSamplesPerPoint.Tag = "1:4";
            this.btnSamplesPerPoint.Text = "Meas/Pt";
            this.btnSamplesPerPoint.Click += new System.EventHandler(this.btnSamplesPerPoint_Click);
            // 
            // lblStartFreq
            // 
            this.lblStartFreq.Location = new System.Drawing.Point(81, 365);
            this.lblStartFreq.Name = "lblStartFreq";
            this.lblStartFreq.Size = new System.Drawing.Size(88, 16);
            this.lblStartFreq.Text = "0.1 MHz";
            // 
            // lblPoints
            // 
            this.lblPoints.Location = new System.Drawing.Point(301, 11);
            this.lblPoints.Name = "lblPoints";
            this.lblPoints.Size = new System.Drawing.Size(88, 16);
            this.lblPoints.Text = "517 Points";
            // 
            // chkSingleSweep
            // 
            this.chkSingleSweep.Location = new System.Drawing.Point(3, 215);
            this.chkSingleSweep.Name = "chkSingleSweep";
            this.chkSingleSweep.Size = new System.Drawing.Size(92, 41);
            this.chkSingleSweep.TabIndex = 30;
            this.chkSingleSweep.Text = "Sngl Swp";
            this.chkSingleSweep.CheckedChanged += new System.EventHandler(this.chkSingleSweep_CheckStateChanged);
            // 
            // pnlCalBtns
            // 
            this.pnlCalBtns.Controls.Add(this.chkInstaCal);
            this.pnlCalBtns.Controls.Add(this.btnCalMore);
            this.pnlCalBtns.Controls.Add(this.btnFactoryIfCal);
            this.pnlCalBtns.Controls.Add(this.label4);
            this.pnlCalBtns.Controls.Add(this.chkApplyCal);
            this.pnlCalBtns.Controls.Add(this.btnS11Cal);
            this.pnlCalBtns.Controls.Add(this.btnIFCal);
            this.pnlCalBtns.Controls.Add(this.btnVCOCal);
            this.pnlCalBtns.Location = new System.Drawing.Point(501, 32);
            this.pnlCalBtns.Name = "pnlCalBtns";
            this.pnlCalBtns.Size = new System.Drawing.Size(93, 354);
            this.pnlCalBtns.Tag = "3";
            // 
            // chkInstaCal
            // 
            this.chkInstaCal.Location = new System.Drawing.Point(3, 108);
            this.chkInstaCal.Name = "chkInstaCal";
            this.chkInstaCal.Size = new System.Drawing.Size(87, 41);
            this.chkInstaCal.TabIndex = 34;
            this.chkInstaCal.Text = "Insta Cal";
            // 
            // btnCalMore
            // 
            this.btnCalMore.Location = new System.Drawing.Point(3, 303);
            this.btnCalMore.Name = "btnCalMore";
            this.btnCalMore.Size = new System.Drawing.Size(79, 41);
            this.btnCalMore.TabIndex = 34;
            this.btnCalMore.Tag = "7";
            this.btnCalMore.Text = "More >>";
            this.btnCalMore.Click += new System.EventHandler(this.btnCalMore_Click);
            // 
            // btnFactoryIfCal
            // 
            this.btnFactoryIfCal.Location = new System.Drawing.Point(3, 215);
            this.btnFactoryIfCal.Name = "btnFactoryIfCal";
            this.btnFactoryIfCal.Size = new System.Drawing.Size(79, 41);
            this.btnFactoryIfCal.TabIndex = 32;
            this.btnFactoryIfCal.Tag = "3:4";
            this.btnFactoryIfCal.Text = "Factory IF\r\nCal\r\n";
            this.btnFactoryIfCal.Click += new System.EventHandler(this.btnFactoryIfCal_Click);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label4.Location = new System.Drawing.Point(3, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.Text = "Cal";
            // 
            // chkApplyCal
            // 
            this.chkApplyCal.Location = new System.Drawing.Point(3, 74);
            this.chkApplyCal.Name = "chkApplyCal";
            this.chkApplyCal.Size = new System.Drawing.Size(87, 41);
            this.chkApplyCal.TabIndex = 31;
            this.chkApplyCal.Text = "Apply Cal";
            this.chkApplyCal.CheckedChanged += new System.EventHandler(this.chkApplyCal_CheckStateChanged);
            // 
            // btnS11Cal
            // 
            this.btnS11Cal.Location = new System.Drawing.Point(3, 27);
            this.btnS11Cal.Name = "btnS11Cal";
            this.btnS11Cal.Size = new System.Drawing.Size(79, 41);
            this.btnS11Cal.TabIndex = 15;
            this.btnS11Cal.Tag = "3:2";
            this.btnS11Cal.Text = "S11 Cal";
            this.btnS11Cal.Click += new System.EventHandler(this.btnS11Cal_Click);
            // 
            // pnlFreqBtns
            // 
            this.pnlFreqBtns.Controls.Add(this.checkNormalize);
            this.pnlFreqBtns.Controls.Add(this.label3);
            this.pnlFreqBtns.Controls.Add(this.btnFreqMore);
            this.pnlFreqBtns.Controls.Add(this.btnF1);
            this.pnlFreqBtns.Controls.Add(this.btnF2);
            this.pnlFreqBtns.Controls.Add(this.btnNumPoints);
            this.pnlFreqBtns.Controls.Add(this.btnSamplesPerPoint);
            this.pnlFreqBtns.Controls.Add(this.chkSingleSweep);
            this.pnlFreqBtns.Location = new System.Drawing.Point(11, 32);
            this.pnlFreqBtns.Name = "pnlFreqBtns";
            this.pnlFreqBtns.Size = new System.Drawing.Size(93, 354);
            this.pnlFreqBtns.Tag = "1";
            // 
            // checkNormalize
            // 
            this.checkNormalize.Location = new System.Drawing.Point(3, 256);
            this.checkNormalize.Name = "checkNormalize";
            this.checkNormalize.Size = new System.Drawing.Size(92, 41);
            this.checkNormalize.TabIndex = 35;
            this.checkNormalize.Text = "Normalize";
            this.checkNormalize.CheckedChanged += new System.EventHandler(this.checkNormalize_CheckStateChanged);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label3.Location = new System.Drawing.Point(3, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 15);
            this.label3.Text = "Frequency";
            // 
            // btnFreqMore
            // 
            this.btnFreqMore.Location = new System.Drawing.Point(3, 305);
            this.btnFreqMore.Name = "btnFreqMore";
            this.btnFreqMore.Size = new System.Drawing.Size(79, 41);
            this.btnFreqMore.TabIndex = 31;
            this.btnFreqMore.Tag = "4";
            this.btnFreqMore.Text = "More >>";
            this.btnFreqMore.Click += new System.EventHandler(this.btnFreqMore_Click);
            // 
            // pnlFreqBtnsMore
            // 
            this.pnlFreqBtnsMore.Controls.Add(this.txtMeasPerBlock);
            this.pnlFreqBtnsMore.Controls.Add(this.label16);
            this.pnlFreqBtnsMore.Controls.Add(this.chkRfInHoldMode);
            this.pnlFreqBtnsMore.Controls.Add(this.label2);
            this.pnlFreqBtnsMore.Controls.Add(this.txtDitherPoints);
            this.pnlFreqBtnsMore.Controls.Add(this.lblDitherPoints);
            this.pnlFreqBtnsMore.Controls.Add(this.chkHiRes);
            this.pnlFreqBtnsMore.Controls.Add(this.btnFreqBack);
            this.pnlFreqBtnsMore.Controls.Add(this.chkDitherEnable);
            this.pnlFreqBtnsMore.Location = new System.Drawing.Point(149, 32);
            this.pnlFreqBtnsMore.Name = "pnlFreqBtnsMore";
            this.pnlFreqBtnsMore.Size = new System.Drawing.Size(93, 354);
            this.pnlFreqBtnsMore.Tag = "4";
            // 
            // txtMeasPerBlock
            // 
            this.txtMeasPerBlock.Location = new System.Drawing.Point(7, 238);
            this.txtMeasPerBlock.Name = "txtMeasPerBlock";
            this.txtMeasPerBlock.Size = new System.Drawing.Size(74, 23);
            this.txtMeasPerBlock.TabIndex = 42;
            this.txtMeasPerBlock.Text = "1";
            this.txtMeasPerBlock.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMeasPerBlock_KeyPress);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(10, 218);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(81, 17);
            this.label16.Text = "Meas/Block";
            // 
            // chkRfInHoldMode
            // 
            this.chkRfInHoldMode.Checked = true;
            this.chkRfInHoldMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRfInHoldMode.Location = new System.Drawing.Point(7, 157);
            this.chkRfInHoldMode.Name = "chkRfInHoldMode";
            this.chkRfInHoldMode.Size = new System.Drawing.Size(79, 41);
            this.chkRfInHoldMode.TabIndex = 38;
            this.chkRfInHoldMode.Text = "On in Hold Mode";
            this.chkRfInHoldMode.CheckStateChanged += new System.EventHandler(this.chkRfInHoldMode_CheckStateChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label2.Location = new System.Drawing.Point(6, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 16);
            this.label2.Text = "Freq (More)";
            // 
            // txtDitherPoints
            // 
            this.txtDitherPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtDitherPoints.Location = new System.Drawing.Point(6, 105);
            this.txtDitherPoints.Name = "txtDitherPoints";
            this.txtDitherPoints.Size = new System.Drawing.Size(36, 23);
            this.txtDitherPoints.TabIndex = 36;
            this.txtDitherPoints.Text = "200";
            this.txtDitherPoints.WordWrap = false;
            // 
            // lblDitherPoints
            // 
            this.lblDitherPoints.Location = new System.Drawing.Point(42, 108);
            this.lblDitherPoints.Name = "lblDitherPoints";
            this.lblDitherPoints.Size = new System.Drawing.Size(48, 20);
            this.lblDitherPoints.Text = "Points";
            // 
            // chkHiRes
            // 
            this.chkHiRes.Checked = true;
            this.chkHiRes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHiRes.Location = new System.Drawing.Point(3, 27);
            this.chkHiRes.Name = "chkHiRes";
            this.chkHiRes.Size = new System.Drawing.Size(79, 41);
            this.chkHiRes.TabIndex = 33;
            this.chkHiRes.Text = "Hi Res";
            this.chkHiRes.CheckStateChanged += new System.EventHandler(this.chkHiRes_CheckStateChanged);
            // 
            // btnFreqBack
            // 
            this.btnFreqBack.Location = new System.Drawing.Point(3, 305);
            this.btnFreqBack.Name = "btnFreqBack";
            this.btnFreqBack.Size = new System.Drawing.Size(79, 41);
            this.btnFreqBack.TabIndex = 17;
            this.btnFreqBack.Tag = "1";
            this.btnFreqBack.Text = "<< Back";
            this.btnFreqBack.Click += new System.EventHandler(this.btnFreqBack_Click);
            // 
            // chkDitherEnable
            // 
            this.chkDitherEnable.Location = new System.Drawing.Point(3, 74);
            this.chkDitherEnable.Name = "chkDitherEnable";
            this.chkDitherEnable.Size = new System.Drawing.Size(92, 41);
            this.chkDitherEnable.TabIndex = 32;
            this.chkDitherEnable.Text = "Dither";
            this.chkDitherEnable.CheckStateChanged += new System.EventHandler(this.chkDitherEnable_CheckStateChanged);
            // 
            // pnlResponseBtns
            // 
            this.pnlResponseBtns.Controls.Add(this.btnShowHideVVM);
            this.pnlResponseBtns.Controls.Add(this.rbRawB1);
            this.pnlResponseBtns.Controls.Add(this.rbRawA1);
            this.pnlResponseBtns.Controls.Add(this.label1);
            this.pnlResponseBtns.Controls.Add(this.rbSMag);
            this.pnlResponseBtns.Controls.Add(this.rbS11S21);
            this.pnlResponseBtns.Controls.Add(this.rbRawForward);
            this.pnlResponseBtns.Controls.Add(this.rbS11);
            this.pnlResponseBtns.Location = new System.Drawing.Point(387, 32);
            this.pnlResponseBtns.Name = "pnlResponseBtns";
            this.pnlResponseBtns.Size = new System.Drawing.Size(93, 354);
            this.pnlResponseBtns.Tag = "2";
            this.pnlResponseBtns.Visible = false;
            // 
            // btnShowHideVVM
            // 
            this.btnShowHideVVM.Location = new System.Drawing.Point(7, 210);
            this.btnShowHideVVM.Name = "btnShowHideVVM";
            this.btnShowHideVVM.Size = new System.Drawing.Size(79, 41);
            this.btnShowHideVVM.TabIndex = 48;
            this.btnShowHideVVM.Tag = "Show";
            this.btnShowHideVVM.Text = "VVM";
            this.btnShowHideVVM.Click += new System.EventHandler(this.btnShowHideVVM_Click);
            // 
            // rbRawB1
            // 
            this.rbRawB1.Location = new System.Drawing.Point(5, 168);
            this.rbRawB1.Name = "rbRawB1";
            this.rbRawB1.Size = new System.Drawing.Size(79, 41);
            this.rbRawB1.TabIndex = 37;
            this.rbRawB1.TabStop = false;
            this.rbRawB1.Text = "Raw b1";
            this.rbRawB1.CheckedChanged += new System.EventHandler(this.rbRawB1_CheckedChanged);
            // 
            // rbRawA1
            // 
            this.rbRawA1.Location = new System.Drawing.Point(5, 121);
            this.rbRawA1.Name = "rbRawA1";
            this.rbRawA1.Size = new System.Drawing.Size(79, 41);
            this.rbRawA1.TabIndex = 36;
            this.rbRawA1.TabStop = false;
            this.rbRawA1.Text = "Raw a1";
            this.rbRawA1.CheckedChanged += new System.EventHandler(this.rbRawA1_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label1.Location = new System.Drawing.Point(5, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 16);
            this.label1.Text = "Response";
            // 
            // rbSMag
            // 
            this.rbSMag.Location = new System.Drawing.Point(5, 303);
            this.rbSMag.Name = "rbSMag";
            this.rbSMag.Size = new System.Drawing.Size(87, 41);
            this.rbSMag.TabIndex = 35;
            this.rbSMag.Text = "Fwd/Rev";
            this.rbSMag.Visible = false;
            // 
            // rbS11S21
            // 
            this.rbS11S21.Location = new System.Drawing.Point(5, 256);
            this.rbS11S21.Name = "rbS11S21";
            this.rbS11S21.Size = new System.Drawing.Size(79, 41);
            this.rbS11S21.TabIndex = 34;
            this.rbS11S21.Text = "S11/S21";
            this.rbS11S21.Visible = false;
            // 
            // rbRawForward
            // 
            this.rbRawForward.Location = new System.Drawing.Point(5, 74);
            this.rbRawForward.Name = "rbRawForward";
            this.rbRawForward.Size = new System.Drawing.Size(79, 41);
            this.rbRawForward.TabIndex = 33;
            this.rbRawForward.TabStop = false;
            this.rbRawForward.Text = "Raw Fwd";
            this.rbRawForward.CheckedChanged += new System.EventHandler(this.rbRawForward_CheckedChanged);
            // 
            // rbS11
            // 
            this.rbS11.Checked = true;
            this.rbS11.Location = new System.Drawing.Point(3, 27);
            this.rbS11.Name = "rbS11";
            this.rbS11.Size = new System.Drawing.Size(79, 41);
            this.rbS11.TabIndex = 32;
            this.rbS11.Text = "S11";
            this.rbS11.CheckedChanged += new System.EventHandler(this.rbS11_CheckedChanged);
            // 
            // pnlFunctionButtons
            // 
            this.pnlFunctionButtons.Controls.Add(this.btnHold);
            this.pnlFunctionButtons.Controls.Add(this.lblAvailVirtualMem);
            this.pnlFunctionButtons.Controls.Add(this.lblAvailMem);
            this.pnlFunctionButtons.Controls.Add(this.label15);
            this.pnlFunctionButtons.Controls.Add(this.btnSystem);
            this.pnlFunctionButtons.Controls.Add(this.pnlLockIndicator);
            this.pnlFunctionButtons.Controls.Add(this.label8);
            this.pnlFunctionButtons.Controls.Add(this.label5);
            this.pnlFunctionButtons.Controls.Add(this.pnlPort2);
            this.pnlFunctionButtons.Controls.Add(this.pnlPort1);
            this.pnlFunctionButtons.Controls.Add(this.label29);
            this.pnlFunctionButtons.Controls.Add(this.btnResponse);
            this.pnlFunctionButtons.Controls.Add(this.btnCal);
            this.pnlFunctionButtons.Controls.Add(this.btnAmplitude);
            this.pnlFunctionButtons.Controls.Add(this.btnFrequency);
            this.pnlFunctionButtons.Controls.Add(this.btnSweep);
            this.pnlFunctionButtons.Location = new System.Drawing.Point(14, 392);
            this.pnlFunctionButtons.Name = "pnlFunctionButtons";
            this.pnlFunctionButtons.Size = new System.Drawing.Size(769, 73);
            // 
            // btnHold
            // 
            this.btnHold.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(224)), ((byte)(255)));
            this.btnHold.Enabled = false;
            this.btnHold.Location = new System.Drawing.Point(581, 14);
            this.btnHold.Name = "btnHold";
            this.btnHold.Size = new System.Drawing.Size(79, 41);
            this.btnHold.TabIndex = 67;
            this.btnHold.Tag = "0";
            this.btnHold.Text = "Hold";
            this.btnHold.Click += new System.EventHandler(this.btnHold_Click);
            // 
            // lblAvailVirtualMem
            // 
            this.lblAvailVirtualMem.Location = new System.Drawing.Point(558, 52);
            this.lblAvailVirtualMem.Name = "lblAvailVirtualMem";
            this.lblAvailVirtualMem.Size = new System.Drawing.Size(102, 19);
            this.lblAvailVirtualMem.Text = "0";
            this.lblAvailVirtualMem.Visible = false;
            // 
            // lblAvailMem
            // 
            this.lblAvailMem.Location = new System.Drawing.Point(558, 33);
            this.lblAvailMem.Name = "lblAvailMem";
            this.lblAvailMem.Size = new System.Drawing.Size(102, 19);
            this.lblAvailMem.Text = "0";
            this.lblAvailMem.Visible = false;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(558, 14);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(102, 19);
            this.label15.Text = "Avail Memory";
            this.label15.Visible = false;
            // 
            // btnSystem
            // 
            this.btnSystem.Location = new System.Drawing.Point(460, 14);
            this.btnSystem.Name = "btnSystem";
            this.btnSystem.Size = new System.Drawing.Size(79, 41);
            this.btnSystem.TabIndex = 60;
            this.btnSystem.Tag = "9";
            this.btnSystem.Text = "System";
            this.btnSystem.Click += new System.EventHandler(this.btnSystem_Click);
            // 
            // pnlLockIndicator
            // 
            this.pnlLockIndicator.BackColor = System.Drawing.Color.White;
            this.pnlLockIndicator.Location = new System.Drawing.Point(4, 3);
            this.pnlLockIndicator.Name = "pnlLockIndicator";
            this.pnlLockIndicator.Size = new System.Drawing.Size(12, 7);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(22, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(54, 19);
            this.label8.Text = "Locked";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Underline);
            this.label5.Location = new System.Drawing.Point(0, 29);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(79, 16);
            this.label5.Text = "Active Port";
            // 
            // pnlPort2
            // 
            this.pnlPort2.BackColor = System.Drawing.Color.White;
            this.pnlPort2.Location = new System.Drawing.Point(32, 48);
            this.pnlPort2.Name = "pnlPort2";
            this.pnlPort2.Size = new System.Drawing.Size(12, 7);
            // 
            // pnlPort1
            // 
            this.pnlPort1.BackColor = System.Drawing.Color.White;
            this.pnlPort1.Location = new System.Drawing.Point(4, 48);
            this.pnlPort1.Name = "pnlPort1";
            this.pnlPort1.Size = new System.Drawing.Size(12, 7);
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(1, 57);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(54, 19);
            this.label29.Text = "1      2";
            // 
            // btnResponse
            // 
            this.btnResponse.Location = new System.Drawing.Point(272, 14);
            this.btnResponse.Name = "btnResponse";
            this.btnResponse.Size = new System.Drawing.Size(79, 41);
            this.btnResponse.TabIndex = 49;
            this.btnResponse.Tag = "2";
            this.btnResponse.Text = "Response";
            this.btnResponse.Click += new System.EventHandler(this.btnResponse_Click);
            // 
            // btnCal
            // 
            this.btnCal.Location = new System.Drawing.Point(366, 14);
            this.btnCal.Name = "btnCal";
            this.btnCal.Size = new System.Drawing.Size(79, 41);
            this.btnCal.TabIndex = 47;
            this.btnCal.Tag = "3";
            this.btnCal.Text = "Cal";
            this.btnCal.Click += new System.EventHandler(this.btnCal_Click);
            // 
            // btnAmplitude
            // 
            this.btnAmplitude.Location = new System.Drawing.Point(178, 14);
            this.btnAmplitude.Name = "btnAmplitude";
            this.btnAmplitude.Size = new System.Drawing.Size(79, 41);
            this.btnAmplitude.TabIndex = 46;
            this.btnAmplitude.Tag = "5";
            this.btnAmplitude.Text = "Amplitude";
            this.btnAmplitude.Click += new System.EventHandler(this.btnAmplitude_Click);
            // 
            // btnFrequency
            // 
            this.btnFrequency.Location = new System.Drawing.Point(84, 14);
            this.btnFrequency.Name = "btnFrequency";
            this.btnFrequency.Size = new System.Drawing.Size(79, 41);
            this.btnFrequency.TabIndex = 45;
            this.btnFrequency.Tag = "1";
            this.btnFrequency.Text = "Frequency";
            this.btnFrequency.Click += new System.EventHandler(this.btnFrequency_Click);
            // 
            // btnSweep
            // 
            this.btnSweep.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(255)));
            this.btnSweep.Location = new System.Drawing.Point(676, 14);
            this.btnSweep.Name = "btnSweep";
            this.btnSweep.Size = new System.Drawing.Size(79, 41);
            this.btnSweep.TabIndex = 44;
            this.btnSweep.Tag = "0:1";
            this.btnSweep.Text = "Start Sweep";
            this.btnSweep.Click += new System.EventHandler(this.btnSweep_Click);
            // 
            // btnDebug
            // 
            this.btnDebug.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(192)), ((byte)(192)));
            this.btnDebug.Location = new System.Drawing.Point(3, 303);
            this.btnDebug.Name = "btnDebug";
            this.btnDebug.Size = new System.Drawing.Size(79, 41);
            this.btnDebug.TabIndex = 48;
            this.btnDebug.Tag = "6";
            this.btnDebug.Text = "Debug >>";
            this.btnDebug.Click += new System.EventHandler(this.btnDebug_Click);
            // 
            // lblFreqGhz
            // 
            this.lblFreqGhz.Location = new System.Drawing.Point(301, 365);
            this.lblFreqGhz.Name = "lblFreqGhz";
            this.lblFreqGhz.Size = new System.Drawing.Size(88, 16);
            this.lblFreqGhz.Text = "Freq (MHz)";
            this.lblFreqGhz.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblStopFreq
            // 
            this.lblStopFreq.Location = new System.Drawing.Point(536, 365);
            this.lblStopFreq.Name = "lblStopFreq";
            this.lblStopFreq.Size = new System.Drawing.Size(88, 16);
            this.lblStopFreq.Text = "6000 MHz";
            this.lblStopFreq.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnExit
            // 
            this.btnExit.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnExit.Location = new System.Drawing.Point(759, 0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(33, 26);
            this.btnExit.TabIndex = 9;
            this.btnExit.Text = "X";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // lblCalStatus
            // 
            this.lblCalStatus.ForeColor = System.Drawing.Color.Red;
            this.lblCalStatus.Location = new System.Drawing.Point(11, 13);
            this.lblCalStatus.Name = "lblCalStatus";
            this.lblCalStatus.Size = new System.Drawing.Size(88, 16);
            this.lblCalStatus.Text = "Cal OFF";
            // 
            // pnlAmplitudeBtns
            // 
            this.pnlAmplitudeBtns.Controls.Add(this.txtScalePerDiv);
            this.pnlAmplitudeBtns.Controls.Add(this.btnAmplitudeAutoScale);
            this.pnlAmplitudeBtns.Controls.Add(this.rb0p5dB);
            this.pnlAmplitudeBtns.Controls.Add(this.rb1dB);
            this.pnlAmplitudeBtns.Controls.Add(this.rb5dB);
            this.pnlAmplitudeBtns.Controls.Add(this.rb10dB);
            this.pnlAmplitudeBtns.Controls.Add(this.btnRefLevel);
            this.pnlAmplitudeBtns.Controls.Add(this.label6);
            this.pnlAmplitudeBtns.Location = new System.Drawing.Point(248, 32);
            this.pnlAmplitudeBtns.Name = "pnlAmplitudeBtns";
            this.pnlAmplitudeBtns.Size = new System.Drawing.Size(93, 354);
            this.pnlAmplitudeBtns.Tag = "5";
            // 
            // txtScalePerDiv
            // 
            this.txtScalePerDiv.Location = new System.Drawing.Point(3, 262);
            this.txtScalePerDiv.Name = "txtScalePerDiv";
            this.txtScalePerDiv.Size = new System.Drawing.Size(79, 23);
            this.txtScalePerDiv.TabIndex = 43;
            this.txtScalePerDiv.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtScalePerDiv_KeyDown);
            this.txtScalePerDiv.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtScalePerDiv_KeyPress);
            // 
            // btnAmplitudeAutoScale
            // 
            this.btnAmplitudeAutoScale.Location = new System.Drawing.Point(3, 305);
            this.btnAmplitudeAutoScale.Name = "btnAmplitudeAutoScale";
            this.btnAmplitudeAutoScale.Size = new System.Drawing.Size(79, 41);
            this.btnAmplitudeAutoScale.TabIndex = 41;
            this.btnAmplitudeAutoScale.Tag = "3:2";
            this.btnAmplitudeAutoScale.Text = "Auto Scale";
            this.btnAmplitudeAutoScale.Click += new System.EventHandler(this.btnAmplitudeAutoScale_Click);
            // 
            // rb0p5dB
            // 
            this.rb0p5dB.Location = new System.Drawing.Point(3, 215);
            this.rb0p5dB.Name = "rb0p5dB";
            this.rb0p5dB.Size = new System.Drawing.Size(87, 41);
            this.rb0p5dB.TabIndex = 40;
            this.rb0p5dB.TabStop = false;
            this.rb0p5dB.Text = "0.5dB/Div";
            this.rb0p5dB.CheckedChanged += new System.EventHandler(this.rb0p5dB_CheckedChanged);
            // 
            // rb1dB
            // 
            this.rb1dB.Location = new System.Drawing.Point(3, 168);
            this.rb1dB.Name = "rb1dB";
            this.rb1dB.Size = new System.Drawing.Size(87, 41);
            this.rb1dB.TabIndex = 38;
            this.rb1dB.TabStop = false;
            this.rb1dB.Text = "1dB/Div";
            this.rb1dB.CheckedChanged += new System.EventHandler(this.rb1dB_CheckedChanged);
            // 
            // rb5dB
            // 
            this.rb5dB.Location = new System.Drawing.Point(3, 121);
            this.rb5dB.Name = "rb5dB";
            this.rb5dB.Size = new System.Drawing.Size(79, 41);
            this.rb5dB.TabIndex = 37;
            this.rb5dB.TabStop = false;
            this.rb5dB.Text = "5dB/Div";
            this.rb5dB.CheckedChanged += new System.EventHandler(this.rb5dB_CheckedChanged);
            // 
            // rb10dB
            // 
            this.rb10dB.Checked = true;
            this.rb10dB.Location = new System.Drawing.Point(3, 74);
            this.rb10dB.Name = "rb10dB";
            this.rb10dB.Size = new System.Drawing.Size(79, 41);
            this.rb10dB.TabIndex = 36;
            this.rb10dB.Text = "10dB/Div";
            this.rb10dB.CheckedChanged += new System.EventHandler(this.rb10dB_CheckedChanged);
            // 
            // btnRefLevel
            // 
            this.btnRefLevel.Location = new System.Drawing.Point(3, 27);
            this.btnRefLevel.Name = "btnRefLevel";
            this.btnRefLevel.Size = new System.Drawing.Size(79, 41);
            this.btnRefLevel.TabIndex = 16;
            this.btnRefLevel.Tag = "3:2";
            this.btnRefLevel.Text = "Ref Level";
            this.btnRefLevel.Click += new System.EventHandler(this.btnRefLevel_Click);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label6.Location = new System.Drawing.Point(3, 7);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(76, 16);
            this.label6.Text = "Amplitude";
            // 
            // pnlDebugBtns
            // 
            this.pnlDebugBtns.Controls.Add(this.btnFactIFCalData);
            this.pnlDebugBtns.Controls.Add(this.btnDebugBackToSys);
            this.pnlDebugBtns.Controls.Add(this.btnLockDetectData);
            this.pnlDebugBtns.Controls.Add(this.btnDebugMore);
            this.pnlDebugBtns.Controls.Add(this.label7);
            this.pnlDebugBtns.Controls.Add(this.btnGetIFNormData);
            this.pnlDebugBtns.Controls.Add(this.btnViewSweepData);
            this.pnlDebugBtns.Controls.Add(this.btnGetVCOCalData);
            this.pnlDebugBtns.Location = new System.Drawing.Point(844, 32);
            this.pnlDebugBtns.Name = "pnlDebugBtns";
            this.pnlDebugBtns.Size = new System.Drawing.Size(93, 354);
            this.pnlDebugBtns.Tag = "6";
            // 
            // btnFactIFCalData
            // 
            this.btnFactIFCalData.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnFactIFCalData.Location = new System.Drawing.Point(3, 74);
            this.btnFactIFCalData.Name = "btnFactIFCalData";
            this.btnFactIFCalData.Size = new System.Drawing.Size(79, 41);
            this.btnFactIFCalData.TabIndex = 42;
            this.btnFactIFCalData.Tag = "3:1";
            this.btnFactIFCalData.Text = "View Factory \r\nIF Gain Data";
            this.btnFactIFCalData.Click += new System.EventHandler(this.btnFactIFCalData_Click);
            // 
            // btnDebugBackToSys
            // 
            this.btnDebugBackToSys.Location = new System.Drawing.Point(3, 303);
            this.btnDebugBackToSys.Name = "btnDebugBackToSys";
            this.btnDebugBackToSys.Size = new System.Drawing.Size(79, 41);
            this.btnDebugBackToSys.TabIndex = 40;
            this.btnDebugBackToSys.Tag = "9";
            this.btnDebugBackToSys.Text = "<< Back";
            this.btnDebugBackToSys.Click += new System.EventHandler(this.btnDebugBackToSys_Click);
            // 
            // btnLockDetectData
            // 
            this.btnLockDetectData.Location = new System.Drawing.Point(3, 210);
            this.btnLockDetectData.Name = "btnLockDetectData";
            this.btnLockDetectData.Size = new System.Drawing.Size(79, 41);
            this.btnLockDetectData.TabIndex = 36;
            this.btnLockDetectData.Tag = "3:2";
            this.btnLockDetectData.Text = "Lock Detect \r\nInfo";
            this.btnLockDetectData.Click += new System.EventHandler(this.btnLockDetectData_Click);
            // 
            // btnDebugMore
            // 
            this.btnDebugMore.Location = new System.Drawing.Point(3, 258);
            this.btnDebugMore.Name = "btnDebugMore";
            this.btnDebugMore.Size = new System.Drawing.Size(79, 41);
            this.btnDebugMore.TabIndex = 32;
            this.btnDebugMore.Tag = "8";
            this.btnDebugMore.Text = "More >>";
            this.btnDebugMore.Click += new System.EventHandler(this.btnDebugMore_Click);
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label7.Location = new System.Drawing.Point(3, 7);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 16);
            this.label7.Text = "Debug";
            // 
            // btnGetIFNormData
            // 
            this.btnGetIFNormData.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnGetIFNormData.Location = new System.Drawing.Point(3, 27);
            this.btnGetIFNormData.Name = "btnGetIFNormData";
            this.btnGetIFNormData.Size = new System.Drawing.Size(79, 41);
            this.btnGetIFNormData.TabIndex = 13;
            this.btnGetIFNormData.Tag = "3:1";
            this.btnGetIFNormData.Text = "View \r\nIF Gain Data";
            this.btnGetIFNormData.Click += new System.EventHandler(this.btnGetIFNormData_Click);
            // 
            // btnViewSweepData
            // 
            this.btnViewSweepData.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnViewSweepData.Location = new System.Drawing.Point(3, 166);
            this.btnViewSweepData.Name = "btnViewSweepData";
            this.btnViewSweepData.Size = new System.Drawing.Size(79, 41);
            this.btnViewSweepData.TabIndex = 14;
            this.btnViewSweepData.Tag = "3:2";
            this.btnViewSweepData.Text = "View Sweep Data";
            this.btnViewSweepData.Click += new System.EventHandler(this.btnViewSweepData_Click);
            // 
            // btnGetVCOCalData
            // 
            this.btnGetVCOCalData.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnGetVCOCalData.Location = new System.Drawing.Point(3, 119);
            this.btnGetVCOCalData.Name = "btnGetVCOCalData";
            this.btnGetVCOCalData.Size = new System.Drawing.Size(79, 41);
            this.btnGetVCOCalData.TabIndex = 14;
            this.btnGetVCOCalData.Tag = "3:2";
            this.btnGetVCOCalData.Text = "View \r\nVCO Cal Data";
            this.btnGetVCOCalData.Click += new System.EventHandler(this.btnGetVCOCalData_Click);
            // 
            // btnFrequencyList
            // 
            this.btnFrequencyList.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnFrequencyList.Location = new System.Drawing.Point(3, 27);
            this.btnFrequencyList.Name = "btnFrequencyList";
            this.btnFrequencyList.Size = new System.Drawing.Size(79, 41);
            this.btnFrequencyList.TabIndex = 42;
            this.btnFrequencyList.Tag = "3:2";
            this.btnFrequencyList.Text = "View Freq List";
            this.btnFrequencyList.Click += new System.EventHandler(this.btnFrequencyList_Click);
            // 
            // txtServiceData
            // 
            this.txtServiceData.AcceptsTab = true;
            this.txtServiceData.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular);
            this.txtServiceData.Location = new System.Drawing.Point(1051, 0);
            this.txtServiceData.Multiline = true;
            this.txtServiceData.Name = "txtServiceData";
            this.txtServiceData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtServiceData.Size = new System.Drawing.Size(107, 23);
            this.txtServiceData.TabIndex = 19;
            this.txtServiceData.Text = "txtServiceData";
            // 
            // btnSaveData
            // 
            this.btnSaveData.Location = new System.Drawing.Point(959, 0);
            this.btnSaveData.Name = "btnSaveData";
            this.btnSaveData.Size = new System.Drawing.Size(75, 21);
            this.btnSaveData.TabIndex = 32;
            this.btnSaveData.Text = "Save";
            this.btnSaveData.Visible = false;
            this.btnSaveData.Click += new System.EventHandler(this.btnSaveData_Click);
            // 
            // lblMeasPerPoint
            // 
            this.lblMeasPerPoint.Location = new System.Drawing.Point(536, 11);
            this.lblMeasPerPoint.Name = "lblMeasPerPoint";
            this.lblMeasPerPoint.Size = new System.Drawing.Size(88, 16);
            this.lblMeasPerPoint.Text = "10 Meas/Pnt";
            // 
            // pnlCalBtnsMore
            // 
            this.pnlCalBtnsMore.Controls.Add(this.btnS11CalData);
            this.pnlCalBtnsMore.Controls.Add(this.btnCalCoefficients);
            this.pnlCalBtnsMore.Controls.Add(this.rbShortEnable);
            this.pnlCalBtnsMore.Controls.Add(this.rbOpenEnable);
            this.pnlCalBtnsMore.Controls.Add(this.rbLoadEnable);
            this.pnlCalBtnsMore.Controls.Add(this.btnDeleteFactoryCalData);
            this.pnlCalBtnsMore.Controls.Add(this.btnSaveFactoryCalData);
            this.pnlCalBtnsMore.Controls.Add(this.label9);
            this.pnlCalBtnsMore.Controls.Add(this.btnCalBack);
            this.pnlCalBtnsMore.Location = new System.Drawing.Point(621, 32);
            this.pnlCalBtnsMore.Name = "pnlCalBtnsMore";
            this.pnlCalBtnsMore.Size = new System.Drawing.Size(93, 354);
            this.pnlCalBtnsMore.Tag = "7";
            // 
            // btnS11CalData
            // 
            this.btnS11CalData.Location = new System.Drawing.Point(3, 165);
            this.btnS11CalData.Name = "btnS11CalData";
            this.btnS11CalData.Size = new System.Drawing.Size(79, 41);
            this.btnS11CalData.TabIndex = 49;
            this.btnS11CalData.Tag = "3:4";
            this.btnS11CalData.Text = "S11 Cal Data";
            this.btnS11CalData.Click += new System.EventHandler(this.btnS11CalData_Click);
            // 
            // btnCalCoefficients
            // 
            this.btnCalCoefficients.Location = new System.Drawing.Point(3, 121);
            this.btnCalCoefficients.Name = "btnCalCoefficients";
            this.btnCalCoefficients.Size = new System.Drawing.Size(79, 41);
            this.btnCalCoefficients.TabIndex = 47;
            this.btnCalCoefficients.Tag = "3:4";
            this.btnCalCoefficients.Text = "Cal Coefficients";
            this.btnCalCoefficients.Click += new System.EventHandler(this.btnCalCoefficients_Click);
            // 
            // rbShortEnable
            // 
            this.rbShortEnable.Location = new System.Drawing.Point(9, 277);
            this.rbShortEnable.Name = "rbShortEnable";
            this.rbShortEnable.Size = new System.Drawing.Size(65, 16);
            this.rbShortEnable.TabIndex = 45;
            this.rbShortEnable.TabStop = false;
            this.rbShortEnable.Text = "Short";
            this.rbShortEnable.CheckedChanged += new System.EventHandler(this.rbShortEnable_CheckedChanged);
            // 
            // rbOpenEnable
            // 
            this.rbOpenEnable.Location = new System.Drawing.Point(9, 255);
            this.rbOpenEnable.Name = "rbOpenEnable";
            this.rbOpenEnable.Size = new System.Drawing.Size(65, 16);
            this.rbOpenEnable.TabIndex = 44;
            this.rbOpenEnable.TabStop = false;
            this.rbOpenEnable.Text = "Open";
            this.rbOpenEnable.CheckedChanged += new System.EventHandler(this.rbOpenEnable_CheckedChanged);
            // 
            // rbLoadEnable
            // 
            this.rbLoadEnable.Checked = true;
            this.rbLoadEnable.Location = new System.Drawing.Point(9, 233);
            this.rbLoadEnable.Name = "rbLoadEnable";
            this.rbLoadEnable.Size = new System.Drawing.Size(65, 16);
            this.rbLoadEnable.TabIndex = 42;
            this.rbLoadEnable.Text = "Load";
            this.rbLoadEnable.CheckedChanged += new System.EventHandler(this.rbLoadEnable_CheckedChanged);
            // 
            // btnDeleteFactoryCalData
            // 
            this.btnDeleteFactoryCalData.Location = new System.Drawing.Point(3, 74);
            this.btnDeleteFactoryCalData.Name = "btnDeleteFactoryCalData";
            this.btnDeleteFactoryCalData.Size = new System.Drawing.Size(79, 41);
            this.btnDeleteFactoryCalData.TabIndex = 35;
            this.btnDeleteFactoryCalData.Tag = "3:4";
            this.btnDeleteFactoryCalData.Text = "Delete\r\nFactory Cal\r\n";
            this.btnDeleteFactoryCalData.Click += new System.EventHandler(this.btnDeleteFactoryCalData_Click);
            // 
            // btnSaveFactoryCalData
            // 
            this.btnSaveFactoryCalData.Location = new System.Drawing.Point(3, 27);
            this.btnSaveFactoryCalData.Name = "btnSaveFactoryCalData";
            this.btnSaveFactoryCalData.Size = new System.Drawing.Size(79, 41);
            this.btnSaveFactoryCalData.TabIndex = 33;
            this.btnSaveFactoryCalData.Tag = "3:4";
            this.btnSaveFactoryCalData.Text = "Save\r\nFactory Cal\r\n";
            this.btnSaveFactoryCalData.Click += new System.EventHandler(this.btnSaveFactoryCalData_Click);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label9.Location = new System.Drawing.Point(6, 8);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(87, 16);
            this.label9.Text = "Cal (More)";
            // 
            // btnCalBack
            // 
            this.btnCalBack.Location = new System.Drawing.Point(3, 305);
            this.btnCalBack.Name = "btnCalBack";
            this.btnCalBack.Size = new System.Drawing.Size(79, 41);
            this.btnCalBack.TabIndex = 17;
            this.btnCalBack.Tag = "3";
            this.btnCalBack.Text = "<< Back";
            this.btnCalBack.Click += new System.EventHandler(this.btnCalBack_Click);
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.label10.Location = new System.Drawing.Point(1095, 405);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(86, 26);
            this.label10.Text = "_____________";
            // 
            // pnlDebugBtnsMore
            // 
            this.pnlDebugBtnsMore.Controls.Add(this.btnFrmBootstrap);
            this.pnlDebugBtnsMore.Controls.Add(this.btnFactoryFrequencyList);
            this.pnlDebugBtnsMore.Controls.Add(this.btnDiagnostics);
            this.pnlDebugBtnsMore.Controls.Add(this.btnFrequencyList);
            this.pnlDebugBtnsMore.Controls.Add(this.btnDebugBack);
            this.pnlDebugBtnsMore.Controls.Add(this.label11);
            this.pnlDebugBtnsMore.Controls.Add(this.btnSysInfo);
            this.pnlDebugBtnsMore.Controls.Add(this.btnStatus);
            this.pnlDebugBtnsMore.Location = new System.Drawing.Point(952, 32);
            this.pnlDebugBtnsMore.Name = "pnlDebugBtnsMore";
            this.pnlDebugBtnsMore.Size = new System.Drawing.Size(93, 354);
            this.pnlDebugBtnsMore.Tag = "8";
            // 
            // btnFrmBootstrap
            // 
            this.btnFrmBootstrap.Location = new System.Drawing.Point(3, 255);
            this.btnFrmBootstrap.Name = "btnFrmBootstrap";
            this.btnFrmBootstrap.Size = new System.Drawing.Size(79, 41);
            this.btnFrmBootstrap.TabIndex = 92;
            this.btnFrmBootstrap.Text = "Bootstrap";
            this.btnFrmBootstrap.Click += new System.EventHandler(this.btnFrmBootstrap_Click);
            // 
            // btnFactoryFrequencyList
            // 
            this.btnFactoryFrequencyList.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnFactoryFrequencyList.Location = new System.Drawing.Point(3, 74);
            this.btnFactoryFrequencyList.Name = "btnFactoryFrequencyList";
            this.btnFactoryFrequencyList.Size = new System.Drawing.Size(79, 41);
            this.btnFactoryFrequencyList.TabIndex = 46;
            this.btnFactoryFrequencyList.Tag = "3:2";
            this.btnFactoryFrequencyList.Text = "View Factory Freq List";
            this.btnFactoryFrequencyList.Click += new System.EventHandler(this.btnFactoryFrequencyList_Click);
            // 
            // btnDiagnostics
            // 
            this.btnDiagnostics.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnDiagnostics.Location = new System.Drawing.Point(3, 210);
            this.btnDiagnostics.Name = "btnDiagnostics";
            this.btnDiagnostics.Size = new System.Drawing.Size(79, 41);
            this.btnDiagnostics.TabIndex = 44;
            this.btnDiagnostics.Tag = "3:1";
            this.btnDiagnostics.Text = "Diagnostics";
            this.btnDiagnostics.Click += new System.EventHandler(this.btnDiagnostics_Click);
            // 
            // btnDebugBack
            // 
            this.btnDebugBack.Location = new System.Drawing.Point(3, 303);
            this.btnDebugBack.Name = "btnDebugBack";
            this.btnDebugBack.Size = new System.Drawing.Size(79, 41);
            this.btnDebugBack.TabIndex = 40;
            this.btnDebugBack.Tag = "6";
            this.btnDebugBack.Text = "<< Back";
            this.btnDebugBack.Click += new System.EventHandler(this.btnDebugBack_Click);
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label11.Location = new System.Drawing.Point(3, 7);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(101, 17);
            this.label11.Text = "Debug (More)";
            // 
            // btnSysInfo
            // 
            this.btnSysInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnSysInfo.Location = new System.Drawing.Point(3, 166);
            this.btnSysInfo.Name = "btnSysInfo";
            this.btnSysInfo.Size = new System.Drawing.Size(79, 41);
            this.btnSysInfo.TabIndex = 13;
            this.btnSysInfo.Tag = "3:1";
            this.btnSysInfo.Text = "System Info";
            this.btnSysInfo.Click += new System.EventHandler(this.btnSysInfo_Click);
            // 
            // btnStatus
            // 
            this.btnStatus.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnStatus.Location = new System.Drawing.Point(3, 121);
            this.btnStatus.Name = "btnStatus";
            this.btnStatus.Size = new System.Drawing.Size(79, 41);
            this.btnStatus.TabIndex = 14;
            this.btnStatus.Tag = "3:2";
            this.btnStatus.Text = "Battery Status";
            this.btnStatus.Click += new System.EventHandler(this.btnStatus_Click);
            // 
            // pnlSysButtons
            // 
            this.pnlSysButtons.Controls.Add(this.btnFirmwareUpdate);
            this.pnlSysButtons.Controls.Add(this.label13);
            this.pnlSysButtons.Controls.Add(this.cboSelfTestFormat);
            this.pnlSysButtons.Controls.Add(this.chkVerboseSelfTestResults);
            this.pnlSysButtons.Controls.Add(this.rbPostSelfTest);
            this.pnlSysButtons.Controls.Add(this.rbExtendedSelfTest);
            this.pnlSysButtons.Controls.Add(this.rbStdSelfTest);
            this.pnlSysButtons.Controls.Add(this.chkLoopSelfTest);
            this.pnlSysButtons.Controls.Add(this.label12);
            this.pnlSysButtons.Controls.Add(this.btnSelfTest);
            this.pnlSysButtons.Controls.Add(this.btnDebug);
            this.pnlSysButtons.Location = new System.Drawing.Point(733, 32);
            this.pnlSysButtons.Name = "pnlSysButtons";
            this.pnlSysButtons.Size = new System.Drawing.Size(93, 354);
            this.pnlSysButtons.Tag = "9";
            // 
            // btnFirmwareUpdate
            // 
            this.btnFirmwareUpdate.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnFirmwareUpdate.Location = new System.Drawing.Point(3, 258);
            this.btnFirmwareUpdate.Name = "btnFirmwareUpdate";
            this.btnFirmwareUpdate.Size = new System.Drawing.Size(79, 41);
            this.btnFirmwareUpdate.TabIndex = 60;
            this.btnFirmwareUpdate.Tag = "3:1";
            this.btnFirmwareUpdate.Text = "Firmware Update";
            this.btnFirmwareUpdate.Click += new System.EventHandler(this.btnFirmwareUpdate_Click);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(8, 210);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(72, 16);
            this.label13.Text = "Format";
            // 
            // cboSelfTestFormat
            // 
            this.cboSelfTestFormat.Items.Add("CtlPanel");
            this.cboSelfTestFormat.Items.Add("Std");
            this.cboSelfTestFormat.Items.Add("SCPI");
            this.cboSelfTestFormat.Location = new System.Drawing.Point(3, 226);
            this.cboSelfTestFormat.Name = "cboSelfTestFormat";
            this.cboSelfTestFormat.Size = new System.Drawing.Size(78, 23);
            this.cboSelfTestFormat.TabIndex = 58;
            // 
            // chkVerboseSelfTestResults
            // 
            this.chkVerboseSelfTestResults.Location = new System.Drawing.Point(3, 186);
            this.chkVerboseSelfTestResults.Name = "chkVerboseSelfTestResults";
            this.chkVerboseSelfTestResults.Size = new System.Drawing.Size(79, 20);
            this.chkVerboseSelfTestResults.TabIndex = 56;
            this.chkVerboseSelfTestResults.Text = "Verbose";
            // 
            // rbPostSelfTest
            // 
            this.rbPostSelfTest.Location = new System.Drawing.Point(3, 128);
            this.rbPostSelfTest.Name = "rbPostSelfTest";
            this.rbPostSelfTest.Size = new System.Drawing.Size(87, 21);
            this.rbPostSelfTest.TabIndex = 54;
            this.rbPostSelfTest.TabStop = false;
            this.rbPostSelfTest.Text = "Post";
            // 
            // rbExtendedSelfTest
            // 
            this.rbExtendedSelfTest.Checked = true;
            this.rbExtendedSelfTest.Location = new System.Drawing.Point(3, 101);
            this.rbExtendedSelfTest.Name = "rbExtendedSelfTest";
            this.rbExtendedSelfTest.Size = new System.Drawing.Size(87, 21);
            this.rbExtendedSelfTest.TabIndex = 53;
            this.rbExtendedSelfTest.Text = "Extnd";
            // 
            // rbStdSelfTest
            // 
            this.rbStdSelfTest.Location = new System.Drawing.Point(3, 74);
            this.rbStdSelfTest.Name = "rbStdSelfTest";
            this.rbStdSelfTest.Size = new System.Drawing.Size(87, 21);
            this.rbStdSelfTest.TabIndex = 52;
            this.rbStdSelfTest.TabStop = false;
            this.rbStdSelfTest.Text = "Standard";
            // 
            // chkLoopSelfTest
            // 
            this.chkLoopSelfTest.Location = new System.Drawing.Point(3, 155);
            this.chkLoopSelfTest.Name = "chkLoopSelfTest";
            this.chkLoopSelfTest.Size = new System.Drawing.Size(79, 20);
            this.chkLoopSelfTest.TabIndex = 49;
            this.chkLoopSelfTest.Text = "Loop ST";
            this.chkLoopSelfTest.CheckStateChanged += new System.EventHandler(this.chkLoopSelfTest_CheckStateChanged);
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label12.Location = new System.Drawing.Point(3, 7);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(56, 16);
            this.label12.Text = "System";
            // 
            // btnSelfTest
            // 
            this.btnSelfTest.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnSelfTest.Location = new System.Drawing.Point(3, 27);
            this.btnSelfTest.Name = "btnSelfTest";
            this.btnSelfTest.Size = new System.Drawing.Size(79, 41);
            this.btnSelfTest.TabIndex = 13;
            this.btnSelfTest.Tag = "3:1";
            this.btnSelfTest.Text = "Self-Test";
            this.btnSelfTest.Click += new System.EventHandler(this.btnSelfTest_Click);
            // 
            // pnlDiagnostics
            // 
            this.pnlDiagnostics.Controls.Add(this.chkPwrMonService);
            this.pnlDiagnostics.Controls.Add(this.chkExtRefMonitoring);
            this.pnlDiagnostics.Controls.Add(this.label17);
            this.pnlDiagnostics.Controls.Add(this.chkContinuousSpiMeasurement);
            this.pnlDiagnostics.Controls.Add(this.txtNumSpiMeasurements);
            this.pnlDiagnostics.Controls.Add(this.btnSpiCapture);
            this.pnlDiagnostics.Controls.Add(this.txtSpiData);
            this.pnlDiagnostics.Controls.Add(this.btnSingleBlackbirdReading);
            this.pnlDiagnostics.Controls.Add(this.btnSinglePwrSnsrReading);
            this.pnlDiagnostics.Controls.Add(this.lblElapsedSensorReading);
            this.pnlDiagnostics.Controls.Add(this.buttonReadSensor);
            this.pnlDiagnostics.Controls.Add(this.txtSensorReading);
            this.pnlDiagnostics.Controls.Add(this.panel2);
            this.pnlDiagnostics.Controls.Add(this.btnFpgaUserReconfig);
            this.pnlDiagnostics.Controls.Add(this.btnSanitize);
            this.pnlDiagnostics.Controls.Add(this.btnFpgaFactoryReconfig);
            this.pnlDiagnostics.Controls.Add(this.panel1);
            this.pnlDiagnostics.Controls.Add(this.chkEncoderSilent);
            this.pnlDiagnostics.Controls.Add(this.chkCursorEnable);
            this.pnlDiagnostics.Controls.Add(this.chkTouchEnable);
            this.pnlDiagnostics.Controls.Add(this.btnBatteriesPresent);
            this.pnlDiagnostics.Controls.Add(this.pnlDiagnosticsChild);
            this.pnlDiagnostics.Controls.Add(this.btnShutdown);
            this.pnlDiagnostics.Controls.Add(this.label14);
            this.pnlDiagnostics.Location = new System.Drawing.Point(1062, 32);
            this.pnlDiagnostics.Name = "pnlDiagnostics";
            this.pnlDiagnostics.Size = new System.Drawing.Size(564, 354);
            this.pnlDiagnostics.Visible = false;
            // 
            // chkExtRefMonitoring
            // 
            this.chkExtRefMonitoring.Checked = true;
            this.chkExtRefMonitoring.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkExtRefMonitoring.Location = new System.Drawing.Point(450, 198);
            this.chkExtRefMonitoring.Name = "chkExtRefMonitoring";
            this.chkExtRefMonitoring.Size = new System.Drawing.Size(130, 51);
            this.chkExtRefMonitoring.TabIndex = 124;
            this.chkExtRefMonitoring.Text = "Ext Ref Monitor";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(357, 233);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(100, 20);
            this.label17.Text = "Num Meas:";
            // 
            // chkContinuousSpiMeasurement
            // 
            this.chkContinuousSpiMeasurement.Location = new System.Drawing.Point(464, 283);
            this.chkContinuousSpiMeasurement.Name = "chkContinuousSpiMeasurement";
            this.chkContinuousSpiMeasurement.Size = new System.Drawing.Size(100, 42);
            this.chkContinuousSpiMeasurement.TabIndex = 118;
            this.chkContinuousSpiMeasurement.Text = "Continuous";
            this.chkContinuousSpiMeasurement.CheckStateChanged += new System.EventHandler(this.chkContinuousSpiMeasurement_CheckStateChanged);
            // 
            // txtNumSpiMeasurements
            // 
            this.txtNumSpiMeasurements.Location = new System.Drawing.Point(357, 255);
            this.txtNumSpiMeasurements.Name = "txtNumSpiMeasurements";
            this.txtNumSpiMeasurements.Size = new System.Drawing.Size(40, 23);
            this.txtNumSpiMeasurements.TabIndex = 117;
            this.txtNumSpiMeasurements.Text = "1";
            // 
            // btnSpiCapture
            // 
            this.btnSpiCapture.Location = new System.Drawing.Point(357, 283);
            this.btnSpiCapture.Name = "btnSpiCapture";
            this.btnSpiCapture.Size = new System.Drawing.Size(92, 36);
            this.btnSpiCapture.TabIndex = 111;
            this.btnSpiCapture.Tag = "0";
            this.btnSpiCapture.Text = "Go";
            this.btnSpiCapture.Click += new System.EventHandler(this.btnSpiCapture_Click);
            // 
            // txtSpiData
            // 
            this.txtSpiData.Location = new System.Drawing.Point(357, 320);
            this.txtSpiData.Name = "txtSpiData";
            this.txtSpiData.Size = new System.Drawing.Size(92, 23);
            this.txtSpiData.TabIndex = 110;
            // 
            // btnSingleBlackbirdReading
            // 
            this.btnSingleBlackbirdReading.Location = new System.Drawing.Point(454, 101);
            this.btnSingleBlackbirdReading.Name = "btnSingleBlackbirdReading";
            this.btnSingleBlackbirdReading.Size = new System.Drawing.Size(92, 42);
            this.btnSingleBlackbirdReading.TabIndex = 102;
            this.btnSingleBlackbirdReading.Tag = "1";
            this.btnSingleBlackbirdReading.Text = "Single Reading (Blackbird)";
            this.btnSingleBlackbirdReading.Click += new System.EventHandler(this.btnSingleBlackbirdReading_Click);
            // 
            // btnSinglePwrSnsrReading
            // 
            this.btnSinglePwrSnsrReading.Location = new System.Drawing.Point(455, 51);
            this.btnSinglePwrSnsrReading.Name = "btnSinglePwrSnsrReading";
            this.btnSinglePwrSnsrReading.Size = new System.Drawing.Size(92, 42);
            this.btnSinglePwrSnsrReading.TabIndex = 94;
            this.btnSinglePwrSnsrReading.Tag = "0";
            this.btnSinglePwrSnsrReading.Text = "Single Reading";
            this.btnSinglePwrSnsrReading.Click += new System.EventHandler(this.btnSinglePwrSnsrReading_Click);
            // 
            // lblElapsedSensorReading
            // 
            this.lblElapsedSensorReading.Location = new System.Drawing.Point(453, 4);
            this.lblElapsedSensorReading.Name = "lblElapsedSensorReading";
            this.lblElapsedSensorReading.Size = new System.Drawing.Size(89, 16);
            this.lblElapsedSensorReading.Text = "Elapsed Time...";
            // 
            // buttonReadSensor
            // 
            this.buttonReadSensor.Location = new System.Drawing.Point(455, 149);
            this.buttonReadSensor.Name = "buttonReadSensor";
            this.buttonReadSensor.Size = new System.Drawing.Size(92, 30);
            this.buttonReadSensor.TabIndex = 87;
            this.buttonReadSensor.Tag = "0";
            this.buttonReadSensor.Text = "Start Reading";
            this.buttonReadSensor.Visible = false;
            this.buttonReadSensor.Click += new System.EventHandler(this.buttonReadSensor_Click);
            // 
            // txtSensorReading
            // 
            this.txtSensorReading.Location = new System.Drawing.Point(450, 23);
            this.txtSensorReading.Name = "txtSensorReading";
            this.txtSensorReading.Size = new System.Drawing.Size(96, 23);
            this.txtSensorReading.TabIndex = 86;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtHourOfOperation);
            this.panel2.Controls.Add(this.btnZeroHourOfOperation);
            this.panel2.Location = new System.Drawing.Point(207, 159);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(104, 89);
            // 
            // txtHourOfOperation
            // 
            this.txtHourOfOperation.Location = new System.Drawing.Point(3, 54);
            this.txtHourOfOperation.Name = "txtHourOfOperation";
            this.txtHourOfOperation.Size = new System.Drawing.Size(99, 23);
            this.txtHourOfOperation.TabIndex = 81;
            // 
            // btnZeroHourOfOperation
            // 
            this.btnZeroHourOfOperation.Location = new System.Drawing.Point(3, 5);
            this.btnZeroHourOfOperation.Name = "btnZeroHourOfOperation";
            this.btnZeroHourOfOperation.Size = new System.Drawing.Size(98, 42);
            this.btnZeroHourOfOperation.TabIndex = 80;
            this.btnZeroHourOfOperation.Text = "Clear Hours of Operation";
            this.btnZeroHourOfOperation.Click += new System.EventHandler(this.btnZeroHourOfOperation_Click);
            // 
            // btnFpgaUserReconfig
            // 
            this.btnFpgaUserReconfig.Location = new System.Drawing.Point(205, 312);
            this.btnFpgaUserReconfig.Name = "btnFpgaUserReconfig";
            this.btnFpgaUserReconfig.Size = new System.Drawing.Size(105, 42);
            this.btnFpgaUserReconfig.TabIndex = 80;
            this.btnFpgaUserReconfig.Text = "uFPGA Reconfig";
            this.btnFpgaUserReconfig.Click += new System.EventHandler(this.btnFpgaUserReconfig_Click);
            // 
            // btnSanitize
            // 
            this.btnSanitize.Location = new System.Drawing.Point(44, 309);
            this.btnSanitize.Name = "btnSanitize";
            this.btnSanitize.Size = new System.Drawing.Size(105, 42);
            this.btnSanitize.TabIndex = 64;
            this.btnSanitize.Text = "Sanitize";
            this.btnSanitize.Click += new System.EventHandler(this.btnSanitize_Click);
            // 
            // btnFpgaFactoryReconfig
            // 
            this.btnFpgaFactoryReconfig.Location = new System.Drawing.Point(205, 260);
            this.btnFpgaFactoryReconfig.Name = "btnFpgaFactoryReconfig";
            this.btnFpgaFactoryReconfig.Size = new System.Drawing.Size(105, 42);
            this.btnFpgaFactoryReconfig.TabIndex = 59;
            this.btnFpgaFactoryReconfig.Text = "fFPGA Reconfig";
            this.btnFpgaFactoryReconfig.Click += new System.EventHandler(this.btnFpgaFactoryReconfig_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbRfOff);
            this.panel1.Controls.Add(this.rbLoPwr);
            this.panel1.Controls.Add(this.rbHiPwr);
            this.panel1.Location = new System.Drawing.Point(206, 27);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(106, 122);
            // 
            // rbRfOff
            // 
            this.rbRfOff.Location = new System.Drawing.Point(18, 93);
            this.rbRfOff.Name = "rbRfOff";
            this.rbRfOff.Size = new System.Drawing.Size(70, 19);
            this.rbRfOff.TabIndex = 2;
            this.rbRfOff.Text = "RF Off";
            this.rbRfOff.CheckedChanged += new System.EventHandler(this.rbRfOff_CheckedChanged);
            // 
            // rbLoPwr
            // 
            this.rbLoPwr.Location = new System.Drawing.Point(18, 56);
            this.rbLoPwr.Name = "rbLoPwr";
            this.rbLoPwr.Size = new System.Drawing.Size(86, 19);
            this.rbLoPwr.TabIndex = 1;
            this.rbLoPwr.Text = "Low Pwr";
            this.rbLoPwr.CheckedChanged += new System.EventHandler(this.rbLoPwr_CheckedChanged);
            // 
            // rbHiPwr
            // 
            this.rbHiPwr.Location = new System.Drawing.Point(18, 17);
            this.rbHiPwr.Name = "rbHiPwr";
            this.rbHiPwr.Size = new System.Drawing.Size(70, 19);
            this.rbHiPwr.TabIndex = 0;
            this.rbHiPwr.Text = "Hi Pwr";
            this.rbHiPwr.CheckedChanged += new System.EventHandler(this.rbHiPwr_CheckedChanged);
            // 
            // chkEncoderSilent
            // 
            this.chkEncoderSilent.Checked = true;
            this.chkEncoderSilent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEncoderSilent.Location = new System.Drawing.Point(331, 189);
            this.chkEncoderSilent.Name = "chkEncoderSilent";
            this.chkEncoderSilent.Size = new System.Drawing.Size(76, 28);
            this.chkEncoderSilent.TabIndex = 55;
            this.chkEncoderSilent.Text = "Encoder Silent";
            this.chkEncoderSilent.CheckStateChanged += new System.EventHandler(this.chkEncoderClicks_CheckStateChanged);
            // 
            // chkCursorEnable
            // 
            this.chkCursorEnable.Checked = true;
            this.chkCursorEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCursorEnable.Location = new System.Drawing.Point(331, 155);
            this.chkCursorEnable.Name = "chkCursorEnable";
            this.chkCursorEnable.Size = new System.Drawing.Size(76, 28);
            this.chkCursorEnable.TabIndex = 51;
            this.chkCursorEnable.Text = "Cursor";
            this.chkCursorEnable.CheckStateChanged += new System.EventHandler(this.chkCursorEnable_CheckStateChanged);
            // 
            // chkTouchEnable
            // 
            this.chkTouchEnable.Checked = true;
            this.chkTouchEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTouchEnable.Location = new System.Drawing.Point(331, 120);
            this.chkTouchEnable.Name = "chkTouchEnable";
            this.chkTouchEnable.Size = new System.Drawing.Size(76, 28);
            this.chkTouchEnable.TabIndex = 50;
            this.chkTouchEnable.Text = "Touch";
            this.chkTouchEnable.CheckStateChanged += new System.EventHandler(this.chkTouchEnable_CheckStateChanged);
            // 
            // btnBatteriesPresent
            // 
            this.btnBatteriesPresent.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnBatteriesPresent.Location = new System.Drawing.Point(329, 64);
            this.btnBatteriesPresent.Name = "btnBatteriesPresent";
            this.btnBatteriesPresent.Size = new System.Drawing.Size(79, 41);
            this.btnBatteriesPresent.TabIndex = 42;
            this.btnBatteriesPresent.Tag = "3:2";
            this.btnBatteriesPresent.Text = "Batteries Present";
            this.btnBatteriesPresent.Click += new System.EventHandler(this.btnBatteriesPresent_Click);
            // 
            // pnlDiagnosticsChild
            // 
            this.pnlDiagnosticsChild.Controls.Add(this.chkOsPllOverride);
            this.pnlDiagnosticsChild.Controls.Add(this.chkLoPllOverride);
            this.pnlDiagnosticsChild.Controls.Add(this.chkSrcPllOverride);
            this.pnlDiagnosticsChild.Controls.Add(this.chkLmxPllOverride);
            this.pnlDiagnosticsChild.Controls.Add(this.btnApplyPllOverride);
            this.pnlDiagnosticsChild.Controls.Add(this.btnOsPllOverride);
            this.pnlDiagnosticsChild.Controls.Add(this.btnLOPllOverride);
            this.pnlDiagnosticsChild.Controls.Add(this.btnSrcPllOverride);
            this.pnlDiagnosticsChild.Controls.Add(this.btnLmxPllOverride);
            this.pnlDiagnosticsChild.Location = new System.Drawing.Point(14, 27);
            this.pnlDiagnosticsChild.Name = "pnlDiagnosticsChild";
            this.pnlDiagnosticsChild.Size = new System.Drawing.Size(174, 253);
            // 
            // chkOsPllOverride
            // 
            this.chkOsPllOverride.Location = new System.Drawing.Point(91, 159);
            this.chkOsPllOverride.Name = "chkOsPllOverride";
            this.chkOsPllOverride.Size = new System.Drawing.Size(85, 21);
            this.chkOsPllOverride.TabIndex = 54;
            this.chkOsPllOverride.Text = "Override";
            // 
            // chkLoPllOverride
            // 
            this.chkLoPllOverride.Location = new System.Drawing.Point(91, 110);
            this.chkLoPllOverride.Name = "chkLoPllOverride";
            this.chkLoPllOverride.Size = new System.Drawing.Size(85, 23);
            this.chkLoPllOverride.TabIndex = 53;
            this.chkLoPllOverride.Text = "Override";
            // 
            // chkSrcPllOverride
            // 
            this.chkSrcPllOverride.Location = new System.Drawing.Point(91, 65);
            this.chkSrcPllOverride.Name = "chkSrcPllOverride";
            this.chkSrcPllOverride.Size = new System.Drawing.Size(85, 23);
            this.chkSrcPllOverride.TabIndex = 52;
            this.chkSrcPllOverride.Text = "Override";
            // 
            // chkLmxPllOverride
            // 
            this.chkLmxPllOverride.Location = new System.Drawing.Point(91, 17);
            this.chkLmxPllOverride.Name = "chkLmxPllOverride";
            this.chkLmxPllOverride.Size = new System.Drawing.Size(85, 23);
            this.chkLmxPllOverride.TabIndex = 51;
            this.chkLmxPllOverride.Text = "Override";
            // 
            // btnApplyPllOverride
            // 
            this.btnApplyPllOverride.Location = new System.Drawing.Point(42, 203);
            this.btnApplyPllOverride.Name = "btnApplyPllOverride";
            this.btnApplyPllOverride.Size = new System.Drawing.Size(79, 41);
            this.btnApplyPllOverride.TabIndex = 50;
            this.btnApplyPllOverride.Tag = "3:2";
            this.btnApplyPllOverride.Text = "Apply";
            // 
            // btnOsPllOverride
            // 
            this.btnOsPllOverride.Location = new System.Drawing.Point(3, 146);
            this.btnOsPllOverride.Name = "btnOsPllOverride";
            this.btnOsPllOverride.Size = new System.Drawing.Size(79, 41);
            this.btnOsPllOverride.TabIndex = 49;
            this.btnOsPllOverride.Tag = "3:2";
            this.btnOsPllOverride.Text = "OS PLL Settings";
            // 
            // btnLOPllOverride
            // 
            this.btnLOPllOverride.Location = new System.Drawing.Point(3, 99);
            this.btnLOPllOverride.Name = "btnLOPllOverride";
            this.btnLOPllOverride.Size = new System.Drawing.Size(79, 41);
            this.btnLOPllOverride.TabIndex = 48;
            this.btnLOPllOverride.Tag = "3:2";
            this.btnLOPllOverride.Text = "LO PLL Settings";
            // 
            // btnSrcPllOverride
            // 
            this.btnSrcPllOverride.Location = new System.Drawing.Point(3, 52);
            this.btnSrcPllOverride.Name = "btnSrcPllOverride";
            this.btnSrcPllOverride.Size = new System.Drawing.Size(79, 41);
            this.btnSrcPllOverride.TabIndex = 47;
            this.btnSrcPllOverride.Tag = "3:2";
            this.btnSrcPllOverride.Text = "SRC PLL Settings";
            // 
            // btnLmxPllOverride
            // 
            this.btnLmxPllOverride.Location = new System.Drawing.Point(3, 5);
            this.btnLmxPllOverride.Name = "btnLmxPllOverride";
            this.btnLmxPllOverride.Size = new System.Drawing.Size(79, 41);
            this.btnLmxPllOverride.TabIndex = 46;
            this.btnLmxPllOverride.Tag = "3:2";
            this.btnLmxPllOverride.Text = "LMX PLL Settings";
            this.btnLmxPllOverride.Click += new System.EventHandler(this.btnLmxPllOverride_Click);
            // 
            // btnShutdown
            // 
            this.btnShutdown.Location = new System.Drawing.Point(329, 17);
            this.btnShutdown.Name = "btnShutdown";
            this.btnShutdown.Size = new System.Drawing.Size(79, 41);
            this.btnShutdown.TabIndex = 35;
            this.btnShutdown.Tag = "3:2";
            this.btnShutdown.Text = "System \r\nShutdown";
            this.btnShutdown.Click += new System.EventHandler(this.btnShutdown_Click);
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
            this.label14.Location = new System.Drawing.Point(14, 8);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(105, 16);
            this.label14.Text = "Diagnostics";
            // 
            // txtFpgaVersion
            // 
            this.txtFpgaVersion.Location = new System.Drawing.Point(444, 270);
            this.txtFpgaVersion.Name = "txtFpgaVersion";
            this.txtFpgaVersion.Size = new System.Drawing.Size(101, 23);
            this.txtFpgaVersion.TabIndex = 86;
            // 
            // progressBarBATTERY
            // 
            this.progressBarBATTERY.Location = new System.Drawing.Point(99, 10);
            this.progressBarBATTERY.Name = "progressBarBATTERY";
            this.progressBarBATTERY.Size = new System.Drawing.Size(60, 16);
            this.progressBarBATTERY.Value = 75;
            // 
            // pnlBattKnub
            // 
            this.pnlBattKnub.BackColor = System.Drawing.Color.Silver;
            this.pnlBattKnub.Location = new System.Drawing.Point(159, 14);
            this.pnlBattKnub.Name = "pnlBattKnub";
            this.pnlBattKnub.Size = new System.Drawing.Size(6, 7);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(67, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(20, 18);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(866, 3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(60, 20);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.Visible = false;
            // 
            // timerExtRefDetect
            // 
            this.timerExtRefDetect.Interval = 1000;
            this.timerExtRefDetect.Tick += new System.EventHandler(this.timerExtRefDetect_Tick);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(202, 9);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(48, 17);
            this.label18.Text = "Ext Ref";
            // 
            // txtExtRefLockStatus
            // 
            this.txtExtRefLockStatus.Enabled = false;
            this.txtExtRefLockStatus.Location = new System.Drawing.Point(248, 6);
            this.txtExtRefLockStatus.Name = "txtExtRefLockStatus";
            this.txtExtRefLockStatus.Size = new System.Drawing.Size(21, 23);
            this.txtExtRefLockStatus.TabIndex = 46;
            // 
            // pnlVVM
            // 
            this.pnlVVM.BackColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(255)), ((byte)(192)));
            this.pnlVVM.Controls.Add(this.label26);
            this.pnlVVM.Controls.Add(this.txtVvmMeasDelay);
            this.pnlVVM.Controls.Add(this.rbPort2Reference);
            this.pnlVVM.Controls.Add(this.rbPort1Reference);
            this.pnlVVM.Controls.Add(this.lblReferencePort);
            this.pnlVVM.Controls.Add(this.txtVvmB2RatioB1i);
            this.pnlVVM.Controls.Add(this.txtVvmB2i);
            this.pnlVVM.Controls.Add(this.txtVvmB1i);
            this.pnlVVM.Controls.Add(this.label25);
            this.pnlVVM.Controls.Add(this.txtVvmB2RatioB1r);
            this.pnlVVM.Controls.Add(this.label24);
            this.pnlVVM.Controls.Add(this.txtVvmB2r);
            this.pnlVVM.Controls.Add(this.label23);
            this.pnlVVM.Controls.Add(this.txtVvmB1r);
            this.pnlVVM.Controls.Add(this.label22);
            this.pnlVVM.Controls.Add(this.txtVvmSamplesPerPoint);
            this.pnlVVM.Controls.Add(this.btnStartVvmSweep);
            this.pnlVVM.Controls.Add(this.label21);
            this.pnlVVM.Controls.Add(this.txtVvmPhase);
            this.pnlVVM.Controls.Add(this.label20);
            this.pnlVVM.Controls.Add(this.txtVvmMagnitude);
            this.pnlVVM.Controls.Add(this.label19);
            this.pnlVVM.Controls.Add(this.txtVvmFrequency);
            this.pnlVVM.Location = new System.Drawing.Point(1632, 32);
            this.pnlVVM.Name = "pnlVVM";
            this.pnlVVM.Size = new System.Drawing.Size(301, 425);
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(31, 220);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(77, 16);
            this.label26.Text = "Delay (ms)";
            this.label26.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtVvmMeasDelay
            // 
            this.txtVvmMeasDelay.Location = new System.Drawing.Point(42, 239);
            this.txtVvmMeasDelay.Name = "txtVvmMeasDelay";
            this.txtVvmMeasDelay.Size = new System.Drawing.Size(66, 23);
            this.txtVvmMeasDelay.TabIndex = 37;
            this.txtVvmMeasDelay.Text = "1000";
            // 
            // rbPort2Reference
            // 
            this.rbPort2Reference.Location = new System.Drawing.Point(217, 265);
            this.rbPort2Reference.Name = "rbPort2Reference";
            this.rbPort2Reference.Size = new System.Drawing.Size(100, 20);
            this.rbPort2Reference.TabIndex = 36;
            this.rbPort2Reference.TabStop = false;
            this.rbPort2Reference.Text = "Port 2";
            // 
            // rbPort1Reference
            // 
            this.rbPort1Reference.Checked = true;
            this.rbPort1Reference.Location = new System.Drawing.Point(217, 239);
            this.rbPort1Reference.Name = "rbPort1Reference";
            this.rbPort1Reference.Size = new System.Drawing.Size(100, 20);
            this.rbPort1Reference.TabIndex = 35;
            this.rbPort1Reference.Text = "Port 1";
            // 
            // lblReferencePort
            // 
            this.lblReferencePort.Location = new System.Drawing.Point(189, 221);
            this.lblReferencePort.Name = "lblReferencePort";
            this.lblReferencePort.Size = new System.Drawing.Size(98, 21);
            this.lblReferencePort.Text = "Reference Port";
            this.lblReferencePort.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtVvmB2RatioB1i
            // 
            this.txtVvmB2RatioB1i.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVvmB2RatioB1i.Location = new System.Drawing.Point(175, 173);
            this.txtVvmB2RatioB1i.Name = "txtVvmB2RatioB1i";
            this.txtVvmB2RatioB1i.ReadOnly = true;
            this.txtVvmB2RatioB1i.Size = new System.Drawing.Size(101, 23);
            this.txtVvmB2RatioB1i.TabIndex = 32;
            // 
            // txtVvmB2i
            // 
            this.txtVvmB2i.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVvmB2i.Location = new System.Drawing.Point(175, 139);
            this.txtVvmB2i.Name = "txtVvmB2i";
            this.txtVvmB2i.ReadOnly = true;
            this.txtVvmB2i.Size = new System.Drawing.Size(101, 23);
            this.txtVvmB2i.TabIndex = 31;
            // 
            // txtVvmB1i
            // 
            this.txtVvmB1i.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVvmB1i.Location = new System.Drawing.Point(175, 101);
            this.txtVvmB1i.Name = "txtVvmB1i";
            this.txtVvmB1i.ReadOnly = true;
            this.txtVvmB1i.Size = new System.Drawing.Size(101, 23);
            this.txtVvmB1i.TabIndex = 30;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(3, 178);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(45, 16);
            this.label25.Text = "b2 /b1";
            this.label25.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtVvmB2RatioB1r
            // 
            this.txtVvmB2RatioB1r.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVvmB2RatioB1r.Location = new System.Drawing.Point(53, 173);
            this.txtVvmB2RatioB1r.Name = "txtVvmB2RatioB1r";
            this.txtVvmB2RatioB1r.ReadOnly = true;
            this.txtVvmB2RatioB1r.Size = new System.Drawing.Size(101, 23);
            this.txtVvmB2RatioB1r.TabIndex = 23;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(3, 146);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(45, 16);
            this.label24.Text = "b2";
            this.label24.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtVvmB2r
            // 
            this.txtVvmB2r.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVvmB2r.Location = new System.Drawing.Point(53, 139);
            this.txtVvmB2r.Name = "txtVvmB2r";
            this.txtVvmB2r.ReadOnly = true;
            this.txtVvmB2r.Size = new System.Drawing.Size(101, 23);
            this.txtVvmB2r.TabIndex = 20;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(3, 108);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(45, 16);
            this.label23.Text = "b1";
            this.label23.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtVvmB1r
            // 
            this.txtVvmB1r.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVvmB1r.Location = new System.Drawing.Point(53, 101);
            this.txtVvmB1r.Name = "txtVvmB1r";
            this.txtVvmB1r.ReadOnly = true;
            this.txtVvmB1r.Size = new System.Drawing.Size(101, 23);
            this.txtVvmB1r.TabIndex = 17;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(178, 33);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(109, 15);
            this.label22.Text = "Samples";
            // 
            // txtVvmSamplesPerPoint
            // 
            this.txtVvmSamplesPerPoint.Location = new System.Drawing.Point(175, 51);
            this.txtVvmSamplesPerPoint.Name = "txtVvmSamplesPerPoint";
            this.txtVvmSamplesPerPoint.Size = new System.Drawing.Size(101, 23);
            this.txtVvmSamplesPerPoint.TabIndex = 14;
            this.txtVvmSamplesPerPoint.Text = "300";
            this.txtVvmSamplesPerPoint.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtVvmSamplesPerPoint_KeyPress);
            // 
            // btnStartVvmSweep
            // 
            this.btnStartVvmSweep.Location = new System.Drawing.Point(92, 381);
            this.btnStartVvmSweep.Name = "btnStartVvmSweep";
            this.btnStartVvmSweep.Size = new System.Drawing.Size(117, 39);
            this.btnStartVvmSweep.TabIndex = 9;
            this.btnStartVvmSweep.Tag = "NotSweeping";
            this.btnStartVvmSweep.Text = "Start";
            this.btnStartVvmSweep.Click += new System.EventHandler(this.btnStartVvmSweep_Click);
            // 
            // label21
            // 
            this.label21.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.label21.Location = new System.Drawing.Point(6, 333);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(148, 22);
            this.label21.Text = "Phase (Degrees)";
            this.label21.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtVvmPhase
            // 
            this.txtVvmPhase.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVvmPhase.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtVvmPhase.Location = new System.Drawing.Point(164, 331);
            this.txtVvmPhase.Name = "txtVvmPhase";
            this.txtVvmPhase.ReadOnly = true;
            this.txtVvmPhase.Size = new System.Drawing.Size(112, 29);
            this.txtVvmPhase.TabIndex = 7;
            // 
            // label20
            // 
            this.label20.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.label20.Location = new System.Drawing.Point(48, 294);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(106, 24);
            this.label20.Text = "Magnitude (dB)";
            this.label20.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtVvmMagnitude
            // 
            this.txtVvmMagnitude.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtVvmMagnitude.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtVvmMagnitude.Location = new System.Drawing.Point(164, 294);
            this.txtVvmMagnitude.Name = "txtVvmMagnitude";
            this.txtVvmMagnitude.ReadOnly = true;
            this.txtVvmMagnitude.Size = new System.Drawing.Size(112, 29);
            this.txtVvmMagnitude.TabIndex = 4;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(45, 33);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(109, 15);
            this.label19.Text = "Frequency (MHz)";
            // 
            // txtVvmFrequency
            // 
            this.txtVvmFrequency.Location = new System.Drawing.Point(42, 51);
            this.txtVvmFrequency.Name = "txtVvmFrequency";
            this.txtVvmFrequency.Size = new System.Drawing.Size(112, 23);
            this.txtVvmFrequency.TabIndex = 0;
            this.txtVvmFrequency.Text = "1000.0";
            this.txtVvmFrequency.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtVvmFrequency_KeyPress);
            // 
            // chkPwrMonService
            // 
            this.chkPwrMonService.Checked = true;
            this.chkPwrMonService.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPwrMonService.Location = new System.Drawing.Point(450, 230);
            this.chkPwrMonService.Name = "chkPwrMonService";
            this.chkPwrMonService.Size = new System.Drawing.Size(130, 51);
            this.chkPwrMonService.TabIndex = 131;
            this.chkPwrMonService.Text = "Pwr Mon Service";
            this.chkPwrMonService.CheckStateChanged += new System.EventHandler(this.chkPwrMonService_CheckStateChanged);
            // 
            // frmSweep
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(2023, 460);
            this.ControlBox = false;
            this.Controls.Add(this.pnlVVM);
            this.Controls.Add(this.txtExtRefLockStatus);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pnlBattKnub);
            this.Controls.Add(this.progressBarBATTERY);
            this.Controls.Add(this.pnlDiagnostics);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.pnlSysButtons);
            this.Controls.Add(this.pnlDebugBtnsMore);
            this.Controls.Add(this.pnlCalBtnsMore);
            this.Controls.Add(this.lblMeasPerPoint);
            this.Controls.Add(this.btnSaveData);
            this.Controls.Add(this.txtServiceData);
            this.Controls.Add(this.pnlDebugBtns);
            this.Controls.Add(this.pnlAmplitudeBtns);
            this.Controls.Add(this.lblCalStatus);
            this.Controls.Add(this.lblFreqGhz);
            this.Controls.Add(this.lblStopFreq);
            this.Controls.Add(this.pnlFunctionButtons);
            this.Controls.Add(this.lblStartFreq);
            this.Controls.Add(this.pnlResponseBtns);
            this.Controls.Add(this.pnlFreqBtns);
            this.Controls.Add(this.pnlCalBtns);
            this.Controls.Add(this.lblPoints);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.pnlFreqBtnsMore);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmSweep";
            this.Text = "Sonic";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmSweep_Load);
            this.DoubleClick += new System.EventHandler(this.frmSweep_DoubleClick);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSweep_Closing);
            this.pnlCalBtns.ResumeLayout(false);
            this.pnlFreqBtns.ResumeLayout(false);
            this.pnlFreqBtnsMore.ResumeLayout(false);
            this.pnlResponseBtns.ResumeLayout(false);
            this.pnlFunctionButtons.ResumeLayout(false);
            this.pnlAmplitudeBtns.ResumeLayout(false);
            this.pnlDebugBtns.ResumeLayout(false);
            this.pnlCalBtnsMore.ResumeLayout(false);
            this.pnlDebugBtnsMore.ResumeLayout(false);
            this.pnlSysButtons.ResumeLayout(false);
            this.pnlDiagnostics.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlDiagnosticsChild.ResumeLayout(false);
            this.pnlVVM.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
