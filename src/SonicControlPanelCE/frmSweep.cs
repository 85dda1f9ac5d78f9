/*
 * Declares the native Windows CE time and window calls, the string identifiers of the form's
 * button panels, the direction, port, reference and gain constants, the designer control fields,
 * and the state shared between the form, its threads and its background workers. The normalization
 * arrays and their completion flags are public static, so every frmSweep instance and any other
 * class sees the same arrays. Dispose releases the designer's component container and then lets
 * the base Form finish its own cleanup.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using OpenNETCF;
using System.ComponentModel;
using OpenNETCF.WindowsCE;
using PInvoke;
using SonicHWLib;
using Sonic.GuiFramework.UIComponents;
using SonicHWLib.Sonic_uWaveVnaNios;

namespace SonicControlPanelCE
{
	public partial class frmSweep : System.Windows.Forms.Form
	{
        #region Private Struct
        //	run-time platform invoke to the Win CE API to get and set the system time

        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint="SetSystemTime", SetLastError=true)]
        internal static extern bool WinCESetSystemTime(ref SystemTime st);

        /// <summary>
        /// Like the SetSystemTime import above it, this binds by explicit EntryPoint to
        /// coredll.dll, the Windows CE system library. The SystemTime struct passed by ref must
        /// match the native SYSTEMTIME field layout. GetSystemTime reports UTC, not local time.
        /// SetLastError=true keeps the native error code so Marshal.GetLastWin32Error can read it
        /// after a call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint="GetSystemTime", SetLastError=true)]
        internal static extern void WinCEGetSystemTime(ref SystemTime st);

        #endregion

        #region Private Constants
        /// <summary>
        /// Panel identifiers are strings, so they are compared by string equality, and each value
        /// must stay unique. The numbering does not follow the order of declaration: Response is
        /// "2" and Cal is "3".
        /// </summary>
        private const string FreqPanel = "1"; 
        /// <summary>
        /// The secondary frequency panel has its own identifier, "4", separate from the primary
        /// frequency panel's "1".
        /// </summary>
        private const string FreqPanelMore = "4";
        private const string CalPanel = "3";
		private const string ResponsePanel = "2";
        /// <summary>
        /// Amplitude, Debug and the secondary calibration panel take "5", "6" and "7", so the seven
        /// panel identifiers run from "1" to "7" with no gaps.
        /// </summary>
        private const string AmplitudePanel = "5";
        private const string DebugPanel = "6";
        private const string CalPanelMore = "7";
        /// <summary>
        /// Forward and reverse are single-bit values, 1 and 2.
        /// </summary>
        private const ushort FORWARD = 1;
        private const ushort REVERSE = 2;
        /// <summary>
        /// The combined direction equals FORWARD | REVERSE (1 | 2 = 3), so a bitwise AND with
        /// either single direction is non-zero for this value.
        /// </summary>
        private const ushort FORWARD_REVERSE = 3;
        /// <summary>
        /// 0x100 is bit 8 (256) and 0x04 is bit 2. The two bits do not overlap, so both can be
        /// tested in one integer with a bitwise AND.
        /// </summary>
        private const int REF_LCK = 0x100;
        private const int REF_DET = 0x04;
        /// <summary>
        /// The two gain settings are the uint values 0 and 1.
        /// </summary>
        private const uint NORMAL_GAIN_SETTING = 0;
        private const uint SENSITIVE_GAIN_SETTING = 1;
        /// <summary>
        /// PORT_1 has the same value and type (ushort 1) as FORWARD, so the compiler cannot catch
        /// one being passed where the other is meant.
        /// </summary>
        private const ushort PORT_1 = 1;
    
        #endregion

        #region Private Member Fields
        /// <summary>
        /// Holds the designer-created components. It stays null if the designer adds none, which is
        /// why Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private DisplayControl displayControl1;
        private System.Windows.Forms.Button btnIFCal;
        private System.Windows.Forms.Button btnVCOCal;
        private System.Windows.Forms.Button btnF1;
        private System.Windows.Forms.Button btnF2;
        private System.Windows.Forms.Button btnNumPoints;
        private System.Windows.Forms.Button btnSamplesPerPoint;
        private System.Windows.Forms.Label lblStartFreq;
        private System.Windows.Forms.Label lblPoints;
        private System.Windows.Forms.CheckBox chkSingleSweep;
        private System.Windows.Forms.Panel pnlCalBtns;
        /// <summary>
        /// Thread reference kept in a field so the form can reach it again after starting it.
        /// </summary>
        private System.Threading.Thread displayUpdateThread;  
        private System.Windows.Forms.Panel pnlFreqBtns;
        private System.Windows.Forms.Panel pnlFreqBtnsMore;
        private System.Windows.Forms.Button btnFreqBack;
        private System.Windows.Forms.CheckBox chkDitherEnable;
        private System.Windows.Forms.Button btnFreqMore;
        private System.Windows.Forms.TextBox txtDitherPoints;
        private System.Windows.Forms.Label lblDitherPoints;
        private System.Windows.Forms.CheckBox chkHiRes;
        private System.Windows.Forms.Panel pnlResponseBtns;
        private System.Windows.Forms.RadioButton rbS11;
        private System.Windows.Forms.RadioButton rbS11S21;
        private System.Windows.Forms.RadioButton rbRawForward;
        private System.Windows.Forms.RadioButton rbSMag;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkApplyCal;
        private System.Windows.Forms.Button btnS11Cal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlFunctionButtons;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel pnlPort2;
        private System.Windows.Forms.Panel pnlPort1;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Button btnResponse;
        private System.Windows.Forms.Button btnDebug;
        private System.Windows.Forms.Button btnCal;
        private System.Windows.Forms.Button btnAmplitude;
        private System.Windows.Forms.Button btnFrequency;
        private System.Windows.Forms.Button btnSweep;
        private System.Windows.Forms.Label lblFreqGhz;
        private System.Windows.Forms.Label lblStopFreq;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label lblCalStatus;
        private System.Windows.Forms.Panel pnlAmplitudeBtns;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton rb1dB;
        private System.Windows.Forms.RadioButton rb5dB;
        private System.Windows.Forms.RadioButton rb10dB;
        private System.Windows.Forms.Button btnRefLevel;
        private System.Windows.Forms.RadioButton rbRawB1;
        private System.Windows.Forms.RadioButton rbRawA1;
        private System.Windows.Forms.CheckBox checkNormalize;
        private System.Windows.Forms.Panel pnlDebugBtns;
        private System.Windows.Forms.Button btnDebugMore;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnGetIFNormData;
        private System.Windows.Forms.Button btnGetVCOCalData;
        private System.Windows.Forms.TextBox txtServiceData;
        private System.Windows.Forms.Button btnLockDetectData;
        private System.Windows.Forms.Button btnSaveData;
        private System.Windows.Forms.Panel pnlLockIndicator;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblMeasPerPoint;
        private System.Windows.Forms.Button btnAmplitudeAutoScale;
        private System.Windows.Forms.RadioButton rb0p5dB;
        private System.Windows.Forms.Button btnFactoryIfCal;
        private System.Windows.Forms.CheckBox chkInstaCal;
        private System.Windows.Forms.Button btnCalMore;
        private System.Windows.Forms.Panel pnlCalBtnsMore;
        private System.Windows.Forms.Button btnSaveFactoryCalData;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnCalBack;
        private System.Windows.Forms.Button btnDeleteFactoryCalData;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel pnlDebugBtnsMore;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnSysInfo;
        private System.Windows.Forms.Button btnViewSweepData;
        private System.Windows.Forms.Button btnDebugBack;
        private System.Windows.Forms.Panel pnlSysButtons;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btnSelfTest;
        private System.Windows.Forms.Button btnStatus;
        private System.Windows.Forms.Button btnDebugBackToSys;
        private System.Windows.Forms.Button btnSystem;
        private System.Windows.Forms.RadioButton rbLoadEnable;
        private System.Windows.Forms.RadioButton rbShortEnable;
        private System.Windows.Forms.RadioButton rbOpenEnable;
        private System.Windows.Forms.Button btnFrequencyList;
        private System.Windows.Forms.Panel pnlDiagnostics;
        private System.Windows.Forms.CheckBox chkLoopSelfTest;
        private System.Windows.Forms.RadioButton rbPostSelfTest;
        private System.Windows.Forms.RadioButton rbExtendedSelfTest;
        private System.Windows.Forms.RadioButton rbStdSelfTest;
        private System.Windows.Forms.ProgressBar progressBarBATTERY;
        private System.Windows.Forms.Panel pnlBattKnub;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.CheckBox chkVerboseSelfTestResults;
        private System.Windows.Forms.Button btnCalCoefficients;
        private System.Windows.Forms.Button btnS11CalData;
        private System.Windows.Forms.ComboBox cboSelfTestFormat;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnFactIFCalData;
        private System.Windows.Forms.Button btnShutdown;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel pnlDiagnosticsChild;
        private System.Windows.Forms.Button btnOsPllOverride;
        private System.Windows.Forms.Button btnLOPllOverride;
        private System.Windows.Forms.Button btnSrcPllOverride;
        private System.Windows.Forms.Button btnLmxPllOverride;
        private System.Windows.Forms.CheckBox chkOsPllOverride;
        private System.Windows.Forms.CheckBox chkLoPllOverride;
        private System.Windows.Forms.CheckBox chkSrcPllOverride;
        private System.Windows.Forms.CheckBox chkLmxPllOverride;
        private System.Windows.Forms.Button btnApplyPllOverride;
        private System.Windows.Forms.Button btnDiagnostics;
        private System.Windows.Forms.Label lblAvailMem;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lblAvailVirtualMem;
        private System.Windows.Forms.Button btnBatteriesPresent;
        private System.Windows.Forms.CheckBox chkCursorEnable;
        private System.Windows.Forms.CheckBox chkTouchEnable;
        private System.Windows.Forms.Button btnFirmwareUpdate;
        private System.Windows.Forms.Button btnFactoryFrequencyList;
        private System.Windows.Forms.CheckBox chkEncoderSilent;
        private System.Windows.Forms.TextBox txtScalePerDiv;
        private System.Windows.Forms.Button btnHold;
        private System.Windows.Forms.CheckBox chkRfInHoldMode;
        private System.Windows.Forms.TextBox txtMeasPerBlock;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbRfOff;
        private System.Windows.Forms.RadioButton rbLoPwr;
        private System.Windows.Forms.RadioButton rbHiPwr;
        private System.Windows.Forms.Button btnFpgaFactoryReconfig;
        private System.Windows.Forms.Button btnSanitize;
        private System.Windows.Forms.Button btnZeroHourOfOperation;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox txtHourOfOperation;
        private System.Windows.Forms.Button btnFpgaUserReconfig;
        private System.Windows.Forms.TextBox txtFpgaVersion;
        private System.Windows.Forms.Button btnFrmBootstrap;
        private System.Windows.Forms.Button buttonReadSensor;
        private System.Windows.Forms.TextBox txtSensorReading;
        private System.Windows.Forms.Label lblElapsedSensorReading;
        private System.Windows.Forms.Button btnSinglePwrSnsrReading;
        private System.Windows.Forms.Button btnSingleBlackbirdReading;
        private System.Windows.Forms.Button btnSpiCapture;
        private System.Windows.Forms.TextBox txtSpiData;
        private System.Windows.Forms.CheckBox chkContinuousSpiMeasurement;
        private System.Windows.Forms.TextBox txtNumSpiMeasurements;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox chkExtRefMonitoring;
        /// <summary>
        /// A Windows Forms Timer raises Tick on the UI thread, so its handler can update controls
        /// directly without Invoke.
        /// </summary>
        private System.Windows.Forms.Timer timerExtRefDetect;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtExtRefLockStatus;
        private System.Windows.Forms.Panel pnlVVM;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtVvmFrequency;
        private System.Windows.Forms.Button btnStartVvmSweep;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtVvmPhase;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtVvmMagnitude;
        private System.Windows.Forms.Button btnShowHideVVM;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtVvmSamplesPerPoint;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txtVvmB1r;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtVvmB2RatioB1r;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtVvmB2r;
        private System.Windows.Forms.TextBox txtVvmB2RatioB1i;
        private System.Windows.Forms.TextBox txtVvmB2i;
        private System.Windows.Forms.TextBox txtVvmB1i;
        private System.Windows.Forms.RadioButton rbPort2Reference;
        private System.Windows.Forms.RadioButton rbPort1Reference;
        private System.Windows.Forms.Label lblReferencePort;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtVvmMeasDelay;
        private System.Windows.Forms.CheckBox chkPwrMonService;
        private clsFrmSweep clsSweep;
        /// <summary>
        /// Three separate BackgroundWorker instances, so each one can be busy or idle independently
        /// of the others.
        /// </summary>
        private BackgroundWorker bkgdGetData;
        private BackgroundWorker bkgdProcessData;
        private BackgroundWorker bkgdDoVvmMeasurement;
        
        /// <summary>
        /// Typed by interface, so the form depends only on the members IVNAMeasurement exposes, not
        /// on a concrete measurement class.
        /// </summary>
        IVNAMeasurement VNAMeasurement;
        /// <summary>
        /// Static fields outlive any single form instance and are null until some code assigns
        /// them. Indexing them before that throws NullReferenceException.
        /// </summary>
        public static double[] NormalizationDataGraph1;
        public static double[] NormalizationDataGraph2;
        /// <summary>
        /// Completion flags stored as an array of bool. Every element starts false when the array
        /// is created.
        /// </summary>
        public static bool[] NormalizationDone;
        public static double[] NormalizationDataGraph3;
        public static double[] NormalizationDataGraph4;
        /// <summary>
        /// A second completion-flag array, declared alongside graph arrays 3 and 4.
        /// </summary>
        public static bool[] NormalizationDoneDir2;
        /// <summary>
        /// Keeping the delegates in fields lets the form unsubscribe the same delegate instances it
        /// subscribed, because removing a handler needs a delegate equal to the one added.
        /// </summary>
        EventHandler BatteryStatusHandler;
        EventHandler PowerButtonHandler;
        /// <summary>
        /// The initializer runs when the form is constructed. DateTime.Now is local time, unlike
        /// the UTC value GetSystemTime returns.
        /// </summary>
        DateTime LastTime = DateTime.Now;
        /// <summary>
        /// Both sweep flags start false for each new form instance.
        /// </summary>
        bool FirstSweepDone = false;
        bool SecondSweepDone = false;
        /// <summary>
        /// Progress starts at 0 for each new form.
        /// </summary>
        int LastProgress = 0;
        private System.Threading.Thread selfTestThread;
        /// <summary>
        /// Starts false, so a newly created form begins with this flag cleared.
        /// </summary>
        private bool bExitSelfTestLoop = false;
        /// <summary>
        /// Null until a bootstrap form is created and assigned.
        /// </summary>
        private frmBootstrap formBootstrap = null;
        #endregion

        #region Windows CE Native Code
        /// <summary>
        /// GetCapture returns the handle of the window that holds mouse capture on the calling
        /// thread, or IntPtr.Zero if none does.
        /// </summary>
        [DllImport("coredll.dll")]
        static extern IntPtr GetCapture();

        /// <summary>
        /// nIndex selects which window value to read, such as the style word.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// SetWindowLong replaces the whole value selected by nIndex and returns the previous one.
        /// To change single style bits, read the value with GetWindowLong, combine the bits, and
        /// write the result back.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        #endregion
        
        /// <summary>
        /// Like displayUpdateThread, this thread is kept in a field so it can be referenced after
        /// it starts.
        /// </summary>
        private System.Threading.Thread powerSensorUpdateThread;
        /// <summary>
        /// Both sensor flags default to false until code sets them.
        /// </summary>
        private bool _stopReadingSensor;
        private bool _sensorInitialized;
        private bool _loopSpiMeasurement;
        /// <summary>
        /// Defaults to 0 until assigned.
        /// </summary>
        private int _vvmMeasDelay;
        /// <summary>
        /// An enum field starts at the enum's zero value until it is assigned.
        /// </summary>
        private TracePoint.TracePoint.RatioEnums _b1b2Ratio;
        private float _normalizationFactor;
        /// <summary>
        /// Interface-typed calibration handler. It is null until assigned.
        /// </summary>
        private IifCalibrationHandler _ifCalibration;

        /// <summary>
        /// Follows the Dispose(bool) pattern: disposing is true on an explicit Dispose and false
        /// when called from a finalizer.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Managed members are touched only when disposing is true, because during finalization
			// they may already have been finalized.
			if( disposing )
			{
				// Guards against the case where the designer never created the container.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Runs whether disposing is true or false, so the base Form always releases its own
			// resources.
			base.Dispose( disposing );
		}
	}
}
