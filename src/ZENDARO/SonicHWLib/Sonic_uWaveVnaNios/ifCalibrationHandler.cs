/*
 * Runs IF calibration on the VNA hardware and records the results. A background thread sweeps the
 * factory frequency list at three output levels with IF cal on. It reads back six byte tables per
 * frequency, writes them as CSV and checks them. A separate call measures complex receiver gain
 * ratios at single frequencies, checks them against limits chosen by hardware revision, stores
 * them through the hardware layer and appends them to files. Both paths capture the sweep settings
 * first and restore them last, and both report pass/fail through the shared _calResults.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading;
using SonicHWLib.SonicVnaCommon;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    /// <summary>
    /// Normally reached through Instance(), but the public constructor can also be called directly,
    /// and that call then replaces the shared instance.
    /// </summary>
    public class ifCalibrationHandler : IifCalibrationHandler
    {
        /// <summary>
        /// fields
        /// </summary>
        private SweepEngineUtility _sweepEngine = new SweepEngineUtility();
        /// <summary>
        /// Default ratio that stays in use until the constructor's EEPROM read succeeds or a
        /// calibration replaces it; all four fields start at the same value.
        /// </summary>
        private Complex _3p5M_ReceiverGainRatio_Fwd = new Complex(0.00371, -0.00371);
        private Complex _3p5M_ReceiverGainRatio_Rev = new Complex(0.00371, -0.00371);
        private Complex _280K_ReceiverGainRatio_Fwd = new Complex(0.00371, -0.00371);
        private Complex _280K_ReceiverGainRatio_Rev = new Complex(0.00371, -0.00371);

        /// <summary>
        /// Fixed at three elements; the properties below return these same array instances, so a
        /// caller writing into them changes this object's data.
        /// </summary>
        private Complex[] _fwdSpurdodge_Raw = new Complex[3];
        private Complex[] _revSpurdodge_Raw = new Complex[3];
        /// <summary>
        /// Cleared at the start of each calibration thread run; assigning its failure strings is
        /// what sets its pass flags.
        /// </summary>
        private IfGainCalResults _calResults = new IfGainCalResults();

        /// <summary>
        /// Filled by GetIfGainDacPotData and released by DeInitialize after each use, so its arrays
        /// are null between runs.
        /// </summary>
        private IFCalDataStruct _ifCalData = new IFCalDataStruct();

        private IVnaConfiguration _vnaConfig;
        private INiosHWControl _IOControl;
        private IVNAMeasurement _VNAMeasurement;

        public static StreamWriter Sw;

        /// <summary>
        /// Properties
        /// </summary>
        public Complex If3p5M_ReceiverGainRatio_Fwd
        {
            get { return _3p5M_ReceiverGainRatio_Fwd; }
            set { _3p5M_ReceiverGainRatio_Fwd = value; }
        }
        public Complex If3p5M_ReceiverGainRatio_Rev
        {
            get { return _3p5M_ReceiverGainRatio_Rev; }
            set { _3p5M_ReceiverGainRatio_Rev = value; }
        }
        public Complex If280K_ReceiverGainRatio_Fwd
        {
            get { return _280K_ReceiverGainRatio_Fwd; }
            set { _280K_ReceiverGainRatio_Fwd = value; }
        }
        public Complex If280K_ReceiverGainRatio_Rev
        {
            get { return _280K_ReceiverGainRatio_Rev; }
            set { _280K_ReceiverGainRatio_Rev = value; }
        }

        public float B1_spurdodge_deg { get; private set; }
        public float B2_spurdodge_deg { get; private set; }
        public Complex[] FwdSpurdodge_Raw
        {
            get { return _fwdSpurdodge_Raw; }
        }
        public Complex[] RevSpurdodge_Raw
        {
            get { return _revSpurdodge_Raw; }
        }

        /// <summary>
        /// Constants
        /// </summary>
        private const uint OutputPowerHigh = 2;
        private const uint OutputPowerLow = 3;
        private const uint OutputPowerMax = 4;
        /// <summary>
        /// Values passed to WriteCalModeType; MeasureApproxIFGain switches from normal to sensitive
        /// and ends at none.
        /// </summary>
        private const byte CAL_MODE_NONE = 0;
        private const byte CAL_MODE_NORMAL = 1;
        private const byte CAL_MODE_SENSITIVE = 2;
        /// <summary>
        /// Written as the measurement type in MeasureApproxIFGain and passed with the frequency
        /// list to select the drive direction.
        /// </summary>
        private const ushort FORWARD = 1;
        private const ushort REVERSE = 2;
        private const byte CalModeNone = 0;

        private const double MHZ = 1000000.0;

        public const string RootDirectory = "";
        private const string SystemDirectory = "\\YAFFS_PART1\\";

        /// <summary>
        /// As a struct it is copied when passed by value, but the copies share the same arrays;
        /// Initialize allocates new arrays, so methods that call it take the struct by ref so that
        /// the caller's copy sees them.
        /// </summary>
        private struct IFCalDataStruct
        {
            public int   numFactoryCalPoints;
            public byte[]  IFCalValuesF;
            public byte[]  IFCalValuesR;
            public byte[]  IFCalValuesF_n3dBm;
            public byte[]  IFCalValuesR_n3dBm;
            public byte[]  IFCalValuesF_LowPwr;
            public byte[]  IFCalValuesR_LowPwr;
            public UInt64[] Frequency;
            /// <summary>
            /// Allocates one entry per factory cal point in every table; zero points gives empty
            /// arrays, and a negative count throws from the array allocation.
            /// </summary>
            public void Initialize(int numPoints)
            {
                numFactoryCalPoints = numPoints;
                IFCalValuesF = new byte[numFactoryCalPoints];
                IFCalValuesR = new byte[numFactoryCalPoints];
                IFCalValuesF_n3dBm = new byte[numFactoryCalPoints];
                IFCalValuesR_n3dBm = new byte[numFactoryCalPoints];
                IFCalValuesF_LowPwr = new byte[numFactoryCalPoints];
                IFCalValuesR_LowPwr = new byte[numFactoryCalPoints];
                Frequency = new UInt64[numFactoryCalPoints];
            }
            /// <summary>
            /// Drops the array references but keeps numFactoryCalPoints, so a loop bounded by that
            /// count after this call would meet null arrays.
            /// </summary>
            public void DeInitialize()
            {
                IFCalValuesF = null;
                IFCalValuesR = null;
                IFCalValuesF_n3dBm = null;
                IFCalValuesR_n3dBm = null;
                IFCalValuesF_LowPwr = null;
                IFCalValuesR_LowPwr = null;
                Frequency = null;
            }
        }

        /// <summary>
        /// Upper limit for the -3dBm bytes that ValidateIfDacPotData checks; it checks only points
        /// at or above 20 MHz.
        /// </summary>
        private const byte MaxAllowableDacPotValue = 150;

        /// <summary>
        /// Each constructor call overwrites this, so Instance() returns the most recently
        /// constructed handler.
        /// </summary>
        private static ifCalibrationHandler _instance;
        public bool IsRev2 { get; set; }

        /// <summary>
        /// Binds to the hardware, measurement and configuration singletons and registers itself as
        /// the shared instance. It then tries to load stored gain ratios; if the stored data is not
        /// valid or the read fails, the default ratios stay.
        /// </summary>
        public ifCalibrationHandler()
        {
            _IOControl = KH_HWLib.Instance;
            _VNAMeasurement = VNAMeasurementFPGA.Instance;
            _vnaConfig = VnaConfiguration_KH.Instance;
            _instance = this;
            GetReceiverGainCalDataFromEeprom();
        }

        /// <summary>
        /// Creates the handler on the first call; later calls return the stored instance.
        /// </summary>
        public static ifCalibrationHandler Instance()
        {
            if (_instance == null)
                _instance = new ifCalibrationHandler();
            return _instance;
        }

        /// <summary>
        /// Events
        /// </summary>
        public event EventHandler CalibrationComplete;
        /// <summary>
        /// e must be a HwLibCalibrationEventArgs, because the cast throws InvalidCastException for
        /// any other type; handlers run only when at least one is subscribed.
        /// </summary>
        public virtual void OnCalibrationComplete(EventArgs e)
        {
            HwLibCalibrationEventArgs calEventArgs = (HwLibCalibrationEventArgs)e;
            if (CalibrationComplete != null)
            {
                CalibrationComplete(this, calEventArgs);
            }
        }

        /// <summary>
        /// Methods - public
        /// </summary>
        public bool CalibrateIF(bool join)
        {
            // Starts IFCalibrationThread and, when join is true, blocks until it finishes. It
            // returns true in every case, so the outcome has to be read from the calibration
            // results rather than from this value.
            Thread _cm = new Thread(IFCalibrationThread);
            _cm.IsBackground = true; //no orphan threads
            _cm.Name = "IF Calibration Thread";

            // Begin execution (go nonblocking and run the calibration code in a new thread)
            _cm.Start();
            if (join)
            {
                // wait for thread to die so get a blocking function
                _cm.Join();
            }
            return true;
        }

        /// <summary>
        /// Waits for the hardware to go idle and saves the current sweep settings. It then runs one
        /// reversing sweep at each of three output levels, switches IF cal off, reads back and
        /// saves the tables, records the check in _calResults, frees the tables and restores the
        /// settings. The levels run in the order Max, High, Low, the same order as the MAX, -3dBm
        /// and LOW column groups in the CSV header.
        /// </summary>
        private void IFCalibrationThread()
        {
            _sweepEngine.Port1IsOnLeft = _IOControl.Port1IsOnLeft;
            // Resets both failure strings and leaves both pass flags false until this run assigns
            // DacPotGainFailureString.
            _calResults.clear();
            // Polls every millisecond until the hardware reports it is not busy; there is no
            // timeout.
            while(_IOControl.Busy()){Thread.Sleep(1);}
            VnaSettingCaptureRestore vnaSettingCaptureRestore = VnaSettingCaptureRestore.Instance;
            vnaSettingCaptureRestore.CaptureExistingSweepSettings();

            // Each level gets a fresh hardware configuration and a 5 ms settle delay before its
            // sweep.
            ConfigureHardwareForIFGainCal(OutputPowerMax);
            Thread.Sleep(5);
            _sweepEngine.SingleFullReversingSweep();
            
            ConfigureHardwareForIFGainCal(OutputPowerHigh);
            Thread.Sleep(5);
            _sweepEngine.SingleFullReversingSweep();
            
            ConfigureHardwareForIFGainCal(OutputPowerLow);
            Thread.Sleep(5);
            _sweepEngine.SingleFullReversingSweep();

            _IOControl.WriteDoIFCal(0); //OFF

            // Fills _ifCalData here; the save call below reads the tables from the hardware again
            // into the same struct, overwriting these arrays.
            GetIfGainDacPotData(ref _ifCalData);

            SaveIfDacPotDataToTextFile(ref _ifCalData);
            // An empty string sets DacPotGainPassed true; any listed point sets it false.
            _calResults.DacPotGainFailureString = ValidateIfDacPotData(_ifCalData);
            _ifCalData.DeInitialize();
            vnaSettingCaptureRestore.RestoreSweepSettings();
        }

        /// <summary>
        /// Clears the USB FIFOs and both host/device FIFOs, then sets cal mode none, IF cal on,
        /// measurement type 3, gain ranging type 1 and the requested output level. It then sends
        /// the factory frequency list for that level and returns true in every case.
        /// </summary>
        private bool ConfigureHardwareForIFGainCal(uint OutputPowerLevel)
        {
            _IOControl.ResetUSBFifos(); 
            _IOControl.ResetFifo(FifoOperation.ClearH2NFifo);
            _IOControl.ResetFifo(FifoOperation.ClearN2HFifo);
            
            _IOControl.WriteCalModeType(CalModeNone);
            _IOControl.WriteDoIFCal(1); //On
            _IOControl.WriteMeasurementType(3); //both
            _IOControl.WriteGainRangingType(1);
            _IOControl.WriteOutputLevel(OutputPowerLevel);

            _IOControl.SetVnaMeasurementMode(VnaMeasurementMode.VNA_Measurement);
            // 10 ms pause after switching the measurement mode and before the frequency list is
            // sent.
            Thread.Sleep(10);

            _sweepEngine.CreateAndSendFactoryFrequencyList(100, true, OutputPowerLevel, 3);

            return true;
        }

        /// <summary>
        /// Measures forward and reverse ratios, validates them, writes them through the hardware
        /// layer, appends them and the overall pass/fail to files, and restores the sweep settings.
        /// The result is _calResults.OverallResult(), which also needs DacPotGainPassed. It
        /// therefore returns false unless a calibration thread run in this object passed its DAC
        /// pot check first.
        /// </summary>
        public bool CalculateAndSaveIFRecieverGainRatios()
        {
            VnaSettingCaptureRestore vnaSettingCaptureRestore = VnaSettingCaptureRestore.Instance;
            vnaSettingCaptureRestore.CaptureExistingSweepSettings();
            // Both values are in MHz; the constant named frequency280KHz (200.0) feeds the _3p5M
            // ratios, and frequency3p5MHz (9.0) feeds the _280K ratios.
            const double frequency280KHz = 200.0;
            const double frequency3p5MHz  = 9.0;
            _3p5M_ReceiverGainRatio_Fwd = MeasureApproxIFGain(FORWARD, frequency280KHz);
            _3p5M_ReceiverGainRatio_Rev = MeasureApproxIFGain(REVERSE, frequency280KHz);
            // On Rev2 hardware only one frequency is measured per direction, and the _280K ratios
            // are copies of the _3p5M ones.
            if (IsRev2)
            {
                _280K_ReceiverGainRatio_Fwd = _3p5M_ReceiverGainRatio_Fwd;
                _280K_ReceiverGainRatio_Rev = _3p5M_ReceiverGainRatio_Rev;
            }else
            {
                _280K_ReceiverGainRatio_Fwd = MeasureApproxIFGain(FORWARD, frequency3p5MHz);
                _280K_ReceiverGainRatio_Rev = MeasureApproxIFGain(REVERSE, frequency3p5MHz);
            }
            // The double parts are narrowed to float for storage; only the real parts are
            // range-checked later.
            ifGainRatioData data = new ifGainRatioData();
            
            data.if3p5M_Fwd = (float)_3p5M_ReceiverGainRatio_Fwd.Real;
            data.if3p5M_Fwd_i = (float)_3p5M_ReceiverGainRatio_Fwd.Imaginary;
            data.if3p5M_Rev = (float)_3p5M_ReceiverGainRatio_Rev.Real;
            data.if3p5M_Rev_i = (float)_3p5M_ReceiverGainRatio_Rev.Imaginary;
            data.if280K_Fwd = (float)_280K_ReceiverGainRatio_Fwd.Real;
            data.if280K_Fwd_i = (float)_280K_ReceiverGainRatio_Fwd.Imaginary;
            data.if280K_Rev = (float)_280K_ReceiverGainRatio_Rev.Real;
            data.if280K_Rev_i = (float)_280K_ReceiverGainRatio_Rev.Imaginary;
            // Its return value is not used here; the call matters because it sets
            // GainRatioFailureString and, through it, GainRatiosPassed, which OverallResult reads
            // below. The ratios are written to the hardware whether or not this check passes.
            ValidateGainRatioData(data);
            _IOControl.WriteApproxIFGainValues(data);
            // The file receives the ratios read back from the hardware, not these local values.
            SaveIfGainRatioDataToTextFile(ref data );
            SaveIfCalResultToTextFile(_calResults.OverallResult());
            vnaSettingCaptureRestore.RestoreSweepSettings();
            return _calResults.OverallResult(); 
        }

        /// <summary>
        /// Runs the parameterless overload and copies the four ratios out only when it returns
        /// true. On false the ref arguments keep their values, although the fields have still been
        /// updated.
        /// </summary>
        public bool CalculateAndSaveIFRecieverGainRatios(ref Complex if_3p5M_ReceiverGainRatio_Fwd, 
                                                         ref Complex if_3p5M_ReceiverGainRatio_Rev,
                                                         ref Complex if_280K_ReceiverGainRatio_Fwd, 
                                                         ref Complex if_280K_ReceiverGainRatio_Rev)
        {
            if (CalculateAndSaveIFRecieverGainRatios())
            {
               if_3p5M_ReceiverGainRatio_Fwd = _3p5M_ReceiverGainRatio_Fwd; 
               if_3p5M_ReceiverGainRatio_Rev = _3p5M_ReceiverGainRatio_Rev;
               if_280K_ReceiverGainRatio_Fwd = _280K_ReceiverGainRatio_Fwd;
               if_280K_ReceiverGainRatio_Rev = _280K_ReceiverGainRatio_Rev;
               return true;
            }
            return false;
        }

        #region private methods
        /// <summary>
        /// Takes two single-point readings at one frequency, the first in CAL_MODE_NORMAL and the
        /// second in CAL_MODE_SENSITIVE. Each reading becomes transmission divided by incident, and
        /// the method returns the first ratio divided by the second, leaving cal mode at none. The
        /// /100.0 scaling applies to numerator and denominator alike, so it cancels within each
        /// ratio.
        /// </summary>
        private Complex MeasureApproxIFGain(ushort Direction, double frequency_in_MHz)
        {
            VNAMeasurementData dataByteCount = new VNAMeasurementData();
            const uint reduceGainFactor = 3; 
            // Adding 0.1 guards against a product that comes out just under a whole number of
            // hertz; Convert.ToUInt64 rounds to nearest, so 9.0 gives 9000000.1 and then 9000000.
            ulong freq_in_hz = Convert.ToUInt64(frequency_in_MHz * MHZ + .1) ;
            
            _IOControl.ResetUSBFifos(); 
            _IOControl.ResetFifo(FifoOperation.ClearN2HFifo);
            _IOControl.ResetFifo(FifoOperation.ClearH2NFifo);

            _IOControl.SetVnaMeasurementMode(VnaMeasurementMode.VNA_Measurement);
            _sweepEngine.CreateAndSendFrequencyList(frequency_in_MHz, frequency_in_MHz, reduceGainFactor, 100, true, Direction,0, reduceGainFactor);

            while (_IOControl.Busy()) ; //loop while busy
            //Write Configuration
            _IOControl.WriteConfiguration(freq_in_hz, 0, 0, reduceGainFactor, 100, true, 0, 1); //freq_in_hz, start/stop freq, steps, 100 aver, port1IsLeft, power, 1 point
            _IOControl.WriteMeasurementType((byte)Direction); //forward :reverse
            _IOControl.WriteCalModeType(CAL_MODE_NORMAL);       //cal mode normal
            _IOControl.WriteOutputLevel(OutputPowerLow);
            _IOControl.SetSingleFrequency();
            while (_IOControl.Busy()) ; //loop while busy
            _IOControl.ConfigureIfGainRangingCal();
            while (_IOControl.Busy()) ; //loop while busy
            _IOControl.GetSingleReading(); //measdata needs to be in phase order fwd/rev per drive port
            while (_IOControl.Busy()) ; //loop while busy
            // The second reading below refills the same dataByteCount object, so the normal-mode
            // values are taken out of it first.
            _sweepEngine.GetSingleVnaMeasurement(ref dataByteCount);
            Complex result3dBm = new Complex((dataByteCount.TransReal / 100.0), (dataByteCount.TransImag / 100.0));
            Complex incdR1_3dBm = new Complex((dataByteCount.MeasBase.IncdReal / 100.0), (dataByteCount.MeasBase.IncdImag / 100.0));
            Complex g30_3dbm = result3dBm / incdR1_3dBm;
            _IOControl.WriteCalModeType(CAL_MODE_SENSITIVE); //Sensitive cal but output power runs back to ideal
            _IOControl.ConfigureIfGainRangingCal();
            while (_IOControl.Busy()) ; //loop while busy
            _IOControl.GetSingleReading(); //measdata needs to be in phase order fwd/rev per drive port
            while (_IOControl.Busy()) ; //loop while busy
            _sweepEngine.GetSingleVnaMeasurement(ref dataByteCount);
            Complex resultIdeal = new Complex((dataByteCount.TransReal / 100.0), (dataByteCount.TransImag / 100.0));
            Complex incdR1Ideal = new Complex((dataByteCount.MeasBase.IncdReal / 100.0), (dataByteCount.MeasBase.IncdImag / 100.0));
            Complex g30Ideal = resultIdeal / incdR1Ideal;
            _IOControl.WriteCalModeType( CAL_MODE_NONE); //back to no cal mode
            // For example, a normal-mode ratio of 0.06+0i over a sensitive-mode ratio of 1+0i
            // returns 0.06+0i.
            return g30_3dbm / g30Ideal;
        }

        /// <summary>
        /// Picks the Rev2 or Rev1 limits from IsRev2; either way the outcome is stored in
        /// _calResults and also returned.
        /// </summary>
        private bool ValidateGainRatioData(ifGainRatioData gainRatioData)
        {
            if (IsRev2)
                return ValidateGainRatioData_Rev2HW(gainRatioData);
            return ValidateGainRatioData_Rev1HW(gainRatioData);
        }

        /// <summary>
        /// Checks real parts only: both _280K values must lie within 0.23 to 0.29 and both _3p5M
        /// values within 0.05 to 0.07, bounds included. Any value outside lists all four in the
        /// failure string; otherwise the string is cleared, which sets GainRatiosPassed true.
        /// </summary>
        private bool ValidateGainRatioData_Rev1HW(ifGainRatioData gainRatioData)
        {
            const float NOMINAL_280K_RATIO = 0.26f;
            const float error280K = 0.03f;
            const float NOMINAL_3p5M_RATIO = 0.06f;
            const float error3p5m = 0.01f;

            if ((   gainRatioData.if280K_Fwd < (NOMINAL_280K_RATIO - error280K)) || (gainRatioData.if280K_Fwd > (NOMINAL_280K_RATIO+error280K))
                ||  (gainRatioData.if280K_Rev < (NOMINAL_280K_RATIO - error280K)) || (gainRatioData.if280K_Rev > (NOMINAL_280K_RATIO+error280K))
                ||  (gainRatioData.if3p5M_Fwd < (NOMINAL_3p5M_RATIO - error3p5m)) || (gainRatioData.if3p5M_Fwd > (NOMINAL_3p5M_RATIO + error3p5m))
                ||  (gainRatioData.if3p5M_Rev < (NOMINAL_3p5M_RATIO - error3p5m)) || (gainRatioData.if3p5M_Rev > (NOMINAL_3p5M_RATIO + error3p5m)))
            {
                _calResults.GainRatioFailureString = "Gain Ratio Cal Failed: \r\n" + "280k_F," + gainRatioData.if280K_Fwd.ToString() +"\r\n"
                                 + "280k_R," + gainRatioData.if280K_Rev.ToString() + "\r\n"
                                 + "3.5M_F," + gainRatioData.if3p5M_Fwd.ToString() + "\r\n"
                                 + "3.5M_R," + gainRatioData.if3p5M_Rev.ToString() + "\r\n";
            }
            else
            {
                _calResults.GainRatioFailureString = "";
            }
                return _calResults.GainRatiosPassed;
        }

        /// <summary>
        /// Checks only the _3p5M real parts, both of which must lie within 0.09 to 0.11; the
        /// failure text labels these values 400k.
        /// </summary>
        private bool ValidateGainRatioData_Rev2HW(ifGainRatioData gainRatioData)
        {
            const float NOMINAL_280K_RATIO = 0.10f;
            const float error280K = 0.01f;

            //ignore 280k for gain RATIOS
            if ((gainRatioData.if3p5M_Fwd < (NOMINAL_280K_RATIO - error280K)) || (gainRatioData.if3p5M_Fwd > (NOMINAL_280K_RATIO + error280K))
                || (gainRatioData.if3p5M_Rev < (NOMINAL_280K_RATIO - error280K)) || (gainRatioData.if3p5M_Rev > (NOMINAL_280K_RATIO + error280K)))
            {
                _calResults.GainRatioFailureString = "Gain Ratio Cal Failed: \r\n" +
                                                    "400k_F," + gainRatioData.if3p5M_Fwd.ToString() + "\r\n"
                                                    + "400k_R," + gainRatioData.if3p5M_Rev.ToString() + "\r\n";
            }
            else
            {
                _calResults.GainRatioFailureString = "";
            }
            return _calResults.GainRatiosPassed;
        }

        /// <summary>
        /// Loads the four complex ratios only when the hardware reports the stored data valid and
        /// the read succeeds. It returns true only in that case; otherwise the fields keep their
        /// current values.
        /// </summary>
        private bool GetReceiverGainCalDataFromEeprom()
        {
            bool result = false;
            if (_IOControl.IsIFReceiverGainCalValid())
            {
                ifGainRatioData data = new ifGainRatioData();
                if (_IOControl.ReadApproxIFGain(ref data))
                {
                    _3p5M_ReceiverGainRatio_Fwd = new Complex(data.if3p5M_Fwd, data.if3p5M_Fwd_i);
                    _3p5M_ReceiverGainRatio_Rev = new Complex(data.if3p5M_Rev, data.if3p5M_Rev_i); 
                    _280K_ReceiverGainRatio_Fwd = new Complex(data.if280K_Fwd, data.if280K_Fwd_i);
                    _280K_ReceiverGainRatio_Rev = new Complex(data.if280K_Rev, data.if280K_Rev_i);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds one CSV line per point, the frequency followed by the six table bytes, each line
        /// ending in \r\n. numBytes must not exceed the array lengths, or the indexing throws.
        /// </summary>
        private string BuildIFCalDataString(IFCalDataStruct calData,  int numBytes)
        {
            string txtStr = "";
            string finalString = "";

            for (int ii = 0; ii < numBytes; ii++)
            {
                txtStr = calData.Frequency[ii].ToString() + ",";
                txtStr = txtStr + calData.IFCalValuesF[ii].ToString() + ",";
                txtStr = txtStr + calData.IFCalValuesR[ii].ToString() + ",";
                txtStr = txtStr + calData.IFCalValuesF_n3dBm[ii].ToString() + ",";
                txtStr = txtStr + calData.IFCalValuesR_n3dBm[ii].ToString() + ",";
                txtStr = txtStr + calData.IFCalValuesF_LowPwr[ii].ToString() + ",";
                txtStr = txtStr + calData.IFCalValuesR_LowPwr[ii].ToString();
                finalString = finalString + txtStr + "\r\n";
            }
            return finalString;
        }

        /// <summary>
        /// Re-reads and saves the DAC pot tables, appends the stored gain ratios to the same file,
        /// validates both and appends the combined result. It updates GainRatioFailureString in
        /// _calResults but not DacPotGainFailureString.
        /// </summary>
        public void SaveIfDacPotDataToTextFile()
        {
            bool ifDacPotDataValid = false;
            SaveIfDacPotDataToTextFile(ref _ifCalData);

            if (ValidateIfDacPotData(_ifCalData) == "")
            {
                ifDacPotDataValid = true;
            }
            ifGainRatioData gainData = new ifGainRatioData();
            SaveIfGainRatioDataToTextFile(ref gainData);
            bool ifGainRatioDataValid = ValidateGainRatioData(gainData);
            SaveIfCalResultToTextFile(ifDacPotDataValid & ifGainRatioDataValid);
            _ifCalData.DeInitialize();
        }

        /// <summary>
        /// Re-reads the tables from the hardware, then replaces IfDacPotData.txt with a header and
        /// one line per point. The header swaps FWD and REV when Port1IsOnLeft is true, while the
        /// data order stays the same. Both callers pass _ifCalData, the struct that
        /// BuildIFCalDataString reads. Write errors are swallowed without any report.
        /// </summary>
        private void SaveIfDacPotDataToTextFile(ref IFCalDataStruct ifCalData) 
        {
            GetIfGainDacPotData(ref ifCalData);
            int numBytes = _vnaConfig.NumFactoryCalPoints;

            string output = "Frequency (Hz),FWD MAX,REV MAX,FWD -3dBm,REV -3dBm,FWD LOW,REV LOW\r\n"; //save to csv file
            if (_IOControl.Port1IsOnLeft)
                output = "Frequency (Hz),REV MAX,FWD MAX,REV -3dBm,FWD -3dBm,REV LOW,FWD LOW\r\n"; //save to csv file
            output += BuildIFCalDataString(_ifCalData, numBytes);
            // Deleting first makes the append-mode writer below start with an empty file, so each
            // run replaces the table section; the gain ratio section is then appended to it.
            if (File.Exists(S33LRootDirectory + "IfDacPotData.txt"))
            {
                FileInfo info = new FileInfo(S33LRootDirectory + "IfDacPotData.txt");
                info.Delete();
            }
            try
            {
                using (StreamWriter sw = new StreamWriter(S33LRootDirectory + "IfDacPotData.txt", true))
                {
                    sw.WriteLine(output);
                    sw.Flush();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Allocates tables for NumFactoryCalPoints points, asks the hardware for the data from
        /// address 0 and waits 250 ms. It then reads six blocks in a fixed order: fwd, rev, fwd
        /// -3dBm, rev -3dBm, fwd low and rev low. That read order decides which array each block
        /// lands in.
        /// </summary>
        private void GetIfGainDacPotData(ref IFCalDataStruct ifCalData) 
        {
            _IOControl.ResetFifo(FifoOperation.ClearN2HFifo);
            int numBytes = _vnaConfig.NumFactoryCalPoints;
            int numBytesReturned = numBytes;
            ifCalData.Initialize(numBytes);
            _IOControl.GetIfCalData(0, numBytes); //BASE ADDRESS
            System.Threading.Thread.Sleep(250);

            _IOControl.GetMeasurementData(ref ifCalData.IFCalValuesF, ref numBytesReturned);
            // The count is passed by ref and may be changed by the read, so it is reset before
            // each table.
            numBytesReturned = numBytes;
            _IOControl.GetMeasurementData(ref ifCalData.IFCalValuesR, ref numBytesReturned);
            numBytesReturned = numBytes;
            _IOControl.GetMeasurementData(ref ifCalData.IFCalValuesF_n3dBm, ref numBytesReturned);
            numBytesReturned = numBytes;
            _IOControl.GetMeasurementData(ref ifCalData.IFCalValuesR_n3dBm, ref numBytesReturned);
            numBytesReturned = numBytes;
            _IOControl.GetMeasurementData(ref ifCalData.IFCalValuesF_LowPwr, ref numBytesReturned);
            numBytesReturned = numBytes;
            _IOControl.GetMeasurementData(ref ifCalData.IFCalValuesR_LowPwr, ref numBytesReturned);
            // FactoryCalFrequencyList must hold at least NumFactoryCalPoints entries.
            for (int ix = 0; ix < numBytes; ix++)
            {
                ifCalData.Frequency[ix] = ((ulong)_vnaConfig.FactoryCalFrequencyList[ix]);
            }
        }

        /// <summary>
        /// Lists every point at or above 20 MHz whose fwd or rev -3dBm byte exceeds 150. For
        /// example, a point at 25000000 Hz with a fwd byte of 160 adds "25000000 fwd,160,". An
        /// empty result means pass; the MAX and LOW tables are not checked.
        /// </summary>
        private string ValidateIfDacPotData(IFCalDataStruct _ifCalData)
        {
            string str = "";
            for (int i = 0; i < _ifCalData.numFactoryCalPoints; i++)
            {
                if (_ifCalData.Frequency[i] >= 20000000) //20 MHz
                {
                    if (_ifCalData.IFCalValuesF_n3dBm[i] > MaxAllowableDacPotValue)
                        str = str + _ifCalData.Frequency[i] + " fwd," + _ifCalData.IFCalValuesF_n3dBm[i] + ",";
                    if (_ifCalData.IFCalValuesR_n3dBm[i] > MaxAllowableDacPotValue)
                        str = str + _ifCalData.Frequency[i] + " rev," + _ifCalData.IFCalValuesR_n3dBm[i] + ",";
                }
            }
            if (str != "")
                str = "DacPot Cal Failed: " + str;
            return str;
        }

        /// <summary>
        /// Folder under SystemDirectory, created whenever it is missing at the moment this property
        /// is read.
        /// </summary>
        private string S33LRootDirectory
        {
            get
            {
                string Dir = SystemDirectory + "S331L\\";
                if (!System.IO.Directory.Exists(Dir))
                {
                    System.IO.Directory.CreateDirectory(Dir);
                }
                return Dir;
            }
        }

        /// <summary>
        /// Reads the ratios back from the hardware into gainData, then appends a header and four
        /// lines of real and imaginary parts to IfDacPotData.txt. Because gainData is passed by
        /// ref, the caller can validate the values that were read. Write errors are swallowed.
        /// </summary>
        private void SaveIfGainRatioDataToTextFile(ref ifGainRatioData gainData)
        {
            _IOControl.ReadApproxIFGain(ref gainData);

            try
            {
                using (StreamWriter sw = new StreamWriter((S33LRootDirectory + "IfDacPotData.txt"), true))
                {
                    string output = "Gain Ratio Data";
                    sw.WriteLine(output);
                    output = "3.5MHz Fwd," + gainData.if3p5M_Fwd.ToString() + "," + gainData.if3p5M_Fwd_i.ToString() + "i";
                    sw.WriteLine(output);
                    output = "3.5MHz Rev," + gainData.if3p5M_Rev.ToString() + "," + gainData.if3p5M_Rev_i.ToString() + "i";
                    sw.WriteLine(output);
                    output = "280KHz Fwd," + gainData.if280K_Fwd.ToString() + "," + gainData.if280K_Fwd_i.ToString() + "i";
                    sw.WriteLine(output);
                    output = "280KHz Rev," + gainData.if280K_Rev.ToString() + "," + gainData.if280K_Rev_i.ToString() + "i";
                     sw.WriteLine(output);
                     sw.Flush();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends one Passed or Failed line per call, so IfGainCalResult.txt keeps a line for
        /// every run.
        /// </summary>
        private void SaveIfCalResultToTextFile(bool result)
        {
            ifGainRatioData gainData = new ifGainRatioData();
            _IOControl.ReadApproxIFGain(ref gainData);
            try
            {
                using (StreamWriter sw = new StreamWriter(S33LRootDirectory + "IfGainCalResult.txt", true))
                {
                    string output = result ? "Passed" : "Failed";
                    sw.WriteLine(output);
                    sw.Flush();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Math.Atan2 returns radians from -π to π, and the factor converts them to degrees; the
        /// branches fold anything beyond ±180 back by 360. The phase is returned as the real part,
        /// with zero imaginary.
        /// </summary>
        private Complex  ConvertToPhase(float real, float imag){
            double phase = 57.295780181884766 * Math.Atan2((double)imag,(double)real);
            if (phase >180)
                phase = phase - 360;
            else if (phase < -180)
                phase = phase + 360;
            return new Complex(phase,0);
        }
        /// <summary>
        /// Same degree conversion as ConvertToPhase but returned as a float; for example, real 0
        /// and imag 1 gives 90.
        /// </summary>
        private float  ConvertToPhase2(float real, float imag){
            double phase = 57.295780181884766 * Math.Atan2((double)imag,(double)real);
            if (phase >180)
                phase = phase - 360;
            else if (phase < -180)
                phase = phase + 360;
            return (float)phase;
        }
        #endregion
    }

    /// <summary>
    /// Carries the success flag and result text to CalibrationComplete handlers;
    /// OnCalibrationComplete casts to this type.
    /// </summary>
    public class HwLibCalibrationEventArgs : EventArgs
    {
        public bool CalibrationSucceeded;
        public string Results;
        /// <summary>
        /// This eventargs class defines two elements which are passed to the event handler upon
        ///  hardware events (calibration complete)
        /// </summary>
        /// <param name="CalCompletionStatus">true if calibration is successsfully completed</param>
        public HwLibCalibrationEventArgs(bool CalCompletionStatus)
        {
            CalibrationSucceeded = CalCompletionStatus;
            Results = "";
        }

        public HwLibCalibrationEventArgs(bool CalCompletionStatus, string result)
        {
            CalibrationSucceeded = CalCompletionStatus;
            Results = result;
        }
    }
    //this Class is used to store the results of the IF calibration
    public class IfGainCalResults
    {
        private bool   _dacPotGainPassed;
        private string _dacPotGainFailureString;

        private bool   _gainRatiosPassed;
        private string _gainRatioFailureString;

        private bool   _spurDodgeCalPassed;
        private string _spurDodgeCalFailureString;

        /// <summary>
        /// Calls clear, so every new instance starts with both checked pass flags false.
        /// </summary>
        public IfGainCalResults()
        {
            clear();
        }

        public bool DacPotGainPassed
        {
            get { return _dacPotGainPassed; }
            internal set { _dacPotGainPassed = value; }      //set only in DacPotGainFailureString                                      
        }
        
        /// <summary>
        /// Assigning this string is how DacPotGainPassed gets set: an empty string passes and
        /// anything else fails, including null, since null is not equal to "".
        /// </summary>
        public string DacPotGainFailureString
        {
            get { return _dacPotGainFailureString; }
            set {
                _dacPotGainFailureString = value;
                if (_dacPotGainFailureString == "")
                    DacPotGainPassed = true;
                else
                    DacPotGainPassed = false;
            }
        }

        public bool GainRatiosPassed
        {
            get { return _gainRatiosPassed; }
            internal set { _gainRatiosPassed = value; } //set only in GainRatioFailureString
        }

        public string GainRatioFailureString
        {
            get { return _gainRatioFailureString; }
            set
            {
                _gainRatioFailureString = value;
                if (_gainRatioFailureString == "")
                    GainRatiosPassed = true;
                else
                    GainRatiosPassed = false;
            }
        }

        public bool SpurDodgeCalPassed
        {
            get { return _spurDodgeCalPassed; }
            internal set { _spurDodgeCalPassed = value; }       //set only in SpurDodgeCalFailureString
        }

        public string SpurDodgeCalFailureString
        {
            get { return _spurDodgeCalFailureString; }
            set
            {
                _spurDodgeCalFailureString = value;
                if (_spurDodgeCalFailureString == "")
                    SpurDodgeCalPassed = true;
                else
                    SpurDodgeCalPassed = false;
            }
        }

        /// <summary>
        /// Setting the strings to "" marks both checks passed, so the flags are then forced back to
        /// false; a check counts as passed only after a real result is assigned. The spur dodge
        /// fields are left as they are.
        /// </summary>
        public void clear()
        {
            DacPotGainFailureString = "";
            GainRatioFailureString = "";
            DacPotGainPassed = false;
            GainRatiosPassed = false;
        }

        /// <summary>
        /// Spur dodge state does not count toward the overall result.
        /// </summary>
        public bool OverallResult()
        {
            return (DacPotGainPassed && GainRatiosPassed);
        }
 
        /// <summary>
        /// Joins both failure strings; the result is empty when both checks passed or right after
        /// clear.
        /// </summary>
        public string OverallResultString()
        {
            return (DacPotGainFailureString + GainRatioFailureString);
        }

    }

}
