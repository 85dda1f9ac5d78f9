/*
 * Wraps the VNA hardware interface, its power monitor and its self-test component in one object
 * that a control panel form drives. The constructor gets all three interfaces, reads the power
 * monitor status and the instrument configuration, and sets the default sweep parameters.
 * StartSweep or StartVVMSweep then resizes the public per-point result arrays, builds a
 * SweepConfigStruct from the private fields and starts a list sweep. StopSweep, HoldSweep and
 * UnHoldSweep keep the m_bSweeping flag in step while polling the hardware busy state. The
 * self-test methods run the tests, format the results as text and keep the text in
 * m_strSelfTestResults; the diagnostic methods decode raw register blocks into frequency lists,
 * cal tables and configuration text and can write text dumps to removable storage, and the static
 * helpers read and write registry values.
 */
#region using statements

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using SonicHWLib;
using SonicVnaCommon = SonicHWLib.SonicVnaCommon;
using Vna_Self_Test;

using System.Threading;
using System.IO;
using Microsoft.Win32;

using Sonic.PublicInterfaces;			// Sonic configurable global settings
using Sonic.PublicInterfaces.Channels.Application;

#endregion //using statements

namespace SonicControlPanelCE
{
    /// <summary>
    /// Dispose is the only cleanup path: it closes the hardware connection and disposes the
    /// self-test object, so the owner must call it once it is done with the instrument.
    /// </summary>
    class clsFrmSweep : IDisposable
    {
        #region Private/Protected Attributes
        // VNA Data
        private double m_StartFrequency = 2;                          // PARAM DATA, 2 MHz to 4 GHz = 4000 MHz
        /// <summary>
        /// Stop frequency in MHz, like the start frequency. StartSweep multiplies both by MHZ
        /// before handing them to the hardware.
        /// </summary>
        private double m_StopFrequency = 4000;
        /// <summary>
        /// Holds the step in MHz. StartSweep recalculates it from start, stop and point count, so a
        /// value set beforehand is replaced when a sweep starts.
        /// </summary>
        private double m_FrequencyStep = 1;
        /// <summary>
        /// Sets the length of every per-point array that StartSweep allocates, and the first
        /// dimension of LockTable.
        /// </summary>
        private uint m_NumberOfPoints = 501;
        /// <summary>
        /// Sent as SamplesPerPoint. When dithering is enabled StartSweep first replaces it with
        /// m_NumDitherPoints, and it is not restored afterwards.
        /// </summary>
        private uint m_MeasurementsPerPoint = 100;
        /// <summary>
        /// When dithering is on, StartSweep copies this into the samples per point and writes it to
        /// the hardware cast to a byte, so only its low eight bits reach that write (300 arrives as
        /// 44).
        /// </summary>
        private uint m_NumDitherPoints = 200;
        /// <summary>
        /// Sent to the hardware as a ushort in every StartSweep. No property in this class changes
        /// it.
        /// </summary>
        private uint m_DitherTableSize = 200;                         // PARAM DATA, only valid with dithering
        private bool m_bNormalize;
        private bool m_HiResEnable = false;
        private bool m_DitherEnable = false;
        /// <summary>
        /// VVM frequency in MHz. StartVVMSweep uses it as both the start and the stop frequency of
        /// its one-point sweep.
        /// </summary>
        private double m_vvmFrequency = 1000;
        private bool m_SingleSweep = false;
        private bool m_DoIFCal = false;
        /// <summary>
        /// Filled from the field defaults in the constructor. Later changes to the sweep fields are
        /// not copied into it by this class.
        /// </summary>
        private DoWorkEventDataParams m_DataParams = new DoWorkEventDataParams();
        /// <summary>
        /// Factor between the MHz values kept in the fields and the Hz values exchanged with the
        /// hardware configuration.
        /// </summary>
        private const uint MHZ = (uint)1000000;
        /// <summary>
        /// Number of lock captures kept per point. It is the second dimension of LockTable and the
        /// number of lock columns in the lock-table dump.
        /// </summary>
        private const uint numLockCaptures = 5;
        /// <summary>
        /// Exposed through MaxSweepPoints. The methods here do not check NumberOfPoints against it.
        /// </summary>
        private const uint MAX_SWEEP_POINTS = 16001;
        private bool m_bApplySparamCal = false;
        private float m_refLevel = -20.0F;
        private float m_scalePerDiv = 10.0F;
        private int m_numGraticuleDivisions = 10;
        /// <summary>
        /// One configuration struct reused by StartSweep and StartVVMSweep. Each start method
        /// assigns every baseConfig field before PrepareForStartSweep, so no value carries over
        /// between sweeps.
        /// </summary>
        private SonicVnaCommon.SweepConfigStruct swpConfigStruct = new SonicVnaCommon.SweepConfigStruct();
        /// <summary>
        /// Byte flag where 1 means sweep the factory calibration frequencies. StartSweep copies it
        /// into the config and, when it is 1, replaces start, stop and point count with the
        /// instrument limits.
        /// </summary>
        private byte m_SweepFactoryCalFreqs = 0;
        /// <summary>
        /// Response type chosen for display. StartSweep maps it to a hardware measurement type, and
        /// StartVVMSweep maps it to a sweep type.
        /// </summary>
        private DisplayResponseType m_Response = DisplayResponseType.Response_RawFwd;
        /// <summary>
        /// Tracks whether this object believes a sweep is running. The start, stop and hold methods
        /// set it; the hardware is not re-queried when it is read.
        /// </summary>
        private bool m_bSweeping = false;
        /// <summary>
        /// Last formatted self-test text. RunSelfTestLoop writes it under SelfTestDataLock; the
        /// other self-test methods assign it without the lock.
        /// </summary>
        private string m_strSelfTestResults = string.Empty;
        /// <summary>
        /// CSV text built by GetHWDataSet and GetSweepDataSet and then converted to a byte array
        /// for saving.
        /// </summary>
        private string strFileOutputData = "";
        /// <summary>
        /// Instrument configuration read from the hardware in the constructor. Its frequency limits
        /// and factory point count drive factory-frequency sweeps, and the eInstrumentConfig and
        /// eBandswitch dumps overwrite it with a fresh read.
        /// </summary>
        private SonicVnaCommon.InstrumentConfiguration InstrConfig = new SonicVnaCommon.InstrumentConfiguration();
        /// <summary>
        /// Guards m_strSelfTestResults while RunSelfTestLoop updates it between iterations.
        /// </summary>
        private object SelfTestDataLock = new object();

        public object VNADataLock = new object();
        public object DisplayDataLock = new object();

        public bool SetNewStartIdx = true;
        /// <summary>
        /// Filled by the constructor with the power monitor status at creation time.
        /// </summary>
        public SonicVnaCommon.PowerMonitorStruct pwrMonStruct = new SonicVnaCommon.PowerMonitorStruct();


        /// <summary>
        /// ASCII bytes of the last cal-table CSV built by GetHWDataSet. It stays null until a dump
        /// succeeds, and SaveHWCalibrationData refuses to save while it is null.
        /// </summary>
        private byte[] IFGainCalData;
        /// <summary>
        /// Character copy of the cal-table CSV, used only to produce IFGainCalData.
        /// </summary>
        private char[] CalDataChars;
        /// <summary>
        /// ASCII bytes of the last sweep-data CSV produced by GetSweepDataSet.
        /// </summary>
        private byte[] SweepDataBytes;
        /// <summary>
        /// Hardware interface obtained in the constructor. Almost every method calls through it,
        /// and Dispose closes its connection.
        /// </summary>
        private ISonicHW SonicHW;
        /// <summary>
        /// Power monitor interface. Subscriptions, pause and resume, battery queries and OS
        /// shutdown all go through it.
        /// </summary>
        private IHwPowerMonitor PowerMon;
        /// <summary>
        /// Self-test component. It may be null if the factory returns none; the constructor and
        /// Dispose check for that.
        /// </summary>
        private VnaSelfTest Vna_SelfTest;

        /// <summary>
        /// Cached option register value. The getter refreshes it from the hardware, and the setter
        /// stores it before sending its low 16 bits.
        /// </summary>
        private UInt32 OptRegVal;

        // Arrays the store current measurement results
        public SonicVnaCommon.VNAMeasurementData[] VNAMeasurementArray;
        /// <summary>
        /// One flag per sweep point. StartSweep and StartVVMSweep allocate a new array, so every
        /// flag is false when a sweep starts.
        /// </summary>
        public Boolean[] VNADataUpdated;
        public double[] NormalizationDataG1Mag;
        public double[] NormalizationDataG2Mag;
        /// <summary>
        /// Per-point normalization flags for the first direction. StartSweep replaces this array
        /// and the four normalization data arrays, so stored normalization does not survive a new
        /// sweep.
        /// </summary>
        public Boolean[] NormalizationDone;

        public double[] NormalizationDataG1Phase;
        public double[] NormalizationDataG2Phase;
        /// <summary>
        /// Per-point normalization flags for the second direction, reset together with the other
        /// normalization arrays.
        /// </summary>
        public Boolean[] NormalizationDoneDir2;

        /// <summary>
        /// Lock status bytes indexed [point, capture]. The constructor allocates it at the default
        /// point count and StartSweep at the current one; the eLockTable dump prints it row by row.
        /// </summary>
        public byte[,] LockTable;
        /// <summary>
        /// One value per point. GetMeasurementDataMinMaxValue scans it, and StartSweep and
        /// StartVVMSweep replace it with a zeroed array.
        /// </summary>
        public double[] MeasurementData;
        /// <summary>
        /// Filled by the hardware during StartSweep after the configuration has been prepared.
        /// </summary>
        public double[] FrequencyList;
        /// <summary>
        /// RawData and LogMagNPhase are resized by each start method. GetSweepDataSet reads both by
        /// point index.
        /// </summary>
        public SweepData mySweepData;
        /// <summary>
        /// Calibration used when ApplySparamCal is set. StartSweep creates a new one when the state
        /// is ReadOpenData, and FindAndValidateCalibration calculates error terms on it.
        /// </summary>
        public Calibration CalibrationData;
        /// <summary>
        /// Static, so every instance of this class shares the same calibration state through the
        /// CalibrationState property.
        /// </summary>
        private static CalibrationState m_CurrentCalibrationState;

        // for Streaming Data
        public FinalData currentData = new FinalData();
        #endregion //Private/Protected Attributes

        #region Static Attributes
        //for display
        public static string Degree;
        #endregion //Static Attributes

        #region Constructor and Implementation of IDiposable
        /// <summary>
        /// Sonic 3X constructor.
        /// </summary>
        /// <param name="BusType">Indicates the bus type for the Sonic vna.</param>
        public clsFrmSweep(ushort BusType)
        {
            // The hardware interface must be obtained first; every later step in the constructor
            // except the self-test lookup calls through it or through the power monitor.
            SonicHW = SonicHWLibFactory.GetSonicHwInterface();					// get the interface to the SonicVNA Hardware
            PowerMon = SonicHWLibFactory.GetHwPowerMonitorInterface();			// get the interface to the SonicVNA Power Monitor
            PowerMon.SetSleepIntervalPriorToSuspend(2000);
            Vna_SelfTest = Vna_Self_Test.SelfTestFactory.GetVnaSelfTest();
            // The results handler is attached only when the factory returned a self-test object.
            if (Vna_SelfTest != null)
            {
                Vna_SelfTest.SelfTestResultsReady += new EventHandler(SelfTestResultHandler);
            }

            // Captures the power monitor state at start-up into the public pwrMonStruct.
            PowerMon.GetPowerMonitorStatus(ref pwrMonStruct);						// Get the current status of the power monitor (for the power bar display)

            // Start to populate the sweep data object used to initialize the Sonic 3X.         
            currentData = new FinalData();
            // Start and stop indexes begin at zero for the streaming buffer, before any sweep has
            // filled it.
            currentData.StartIndx = 0;
            currentData.StopIndex = 0;
            // Copies the default sweep settings into DataParams. ContinuousSweep is the inverse of
            // SingleSweep, so the default is continuous.
            m_DataParams.StartFrequency = m_StartFrequency;
            m_DataParams.StepSize = this.m_FrequencyStep;
            m_DataParams.TotalPoints = m_NumberOfPoints;
            m_DataParams.SamplesPerPoint = m_MeasurementsPerPoint;
            m_DataParams.ContinuousSweep = !m_SingleSweep;
            m_DataParams.SaveDataToFile = false;
            m_DataParams.FilePath = "";
            m_DataParams.CurrentCalibrationState = SonicControlPanelCE.CalibrationState.NoCalibration;

            // Allocated here so that LockTable has the default size (501 by 5) even before the
            // first StartSweep.
            LockTable = new byte[m_NumberOfPoints, NumLockCaptures];

            // The measurement block size starts at one; nothing else in this class changes it.
            this.MeasurementBlockSize = 1;

            // Reads the configuration now so that SweepFactoryCalFrequencies and StartSweep have
            // valid frequency limits and a factory point count before any sweep.
            GetInstrumentConfiguration(ref InstrConfig);
        }

        /// <summary>
        /// Closes the hardware connection and disposes the self-test object. The power monitor
        /// interface is left as it is.
        /// </summary>
        public void Dispose()
        {
            if (SonicHW != null)
            {
                SonicHW.CloseConnection();
            }

            if (Vna_SelfTest != null)
            {
                Vna_SelfTest.Dispose();
            }
        }
        #endregion //constructor and Implementation of IDiposable

        #region Public Attributes
        #region Properties
        /// <summary>
        /// Gets or sets the start frequency for a sweep.
        /// </summary>
        public double StartFrequency
        {
            get { return m_StartFrequency; }
            set { m_StartFrequency = value; }
        }

        /// <summary>
        /// Gets or sets the stop frequency for a sweep.
        /// </summary>
        public double StopFrequency
        {
            get { return m_StopFrequency; }
            set { m_StopFrequency = value; }
        }

        /// <summary>
        /// Gets or sets the frequency step value for a sweep.
        /// </summary>
        public double FrequencyStep
        {
            get { return m_FrequencyStep; }
            set { m_FrequencyStep = value; }
        }

        /// <summary>
        /// Gets or sets the number of points for a sweep.
        /// </summary>
        public uint NumberOfPoints
        {
            get { return m_NumberOfPoints; }
            set { m_NumberOfPoints = value; }
        }

        /// <summary>
        /// Gets or sets the number of measurange per point for a sweep.
        /// </summary>
        public uint MeasurementsPerPoint
        {
            get { return m_MeasurementsPerPoint; }
            set { m_MeasurementsPerPoint = value; }
        }

        /// <summary>
        /// Gets or sets the Normalize state (True/False) for a sweep.
        /// </summary>
        public bool Normalize
        {
            get { return m_bNormalize; }
            set { m_bNormalize = value; }
        }

        /// <summary>
        /// Gets or sets the State of the HiResEnable flag -- Used for Zero span 
        /// measurments.
        /// </summary>
        public bool HiResEnable
        {
            get { return m_HiResEnable; }
            set { m_HiResEnable = value; }
        }

        /// <summary>
        /// Gets or sets the state of the DitherEnable flag -- Used for Zero span 
        /// measurments.
        /// </summary>
        public bool DitherEnable
        {
            get { return m_DitherEnable; }
            set { m_DitherEnable = value; }
        }

        /// <summary>
        /// Gets or sets the number of dither points when DitherEnable is True.
        /// </summary>
        public uint NumDitherPoints
        {
            get { return this.m_NumDitherPoints; }
            set { this.m_NumDitherPoints = value; }
        }

        /// <summary>
        /// Gets or sets the SingleSweep state for a sweep.
        /// </summary>
        public bool SingleSweep
        {
            get { return this.m_SingleSweep; }
            set { this.m_SingleSweep = value; }
        }

        /// <summary>
        /// StartSweep clears this flag when no calibration object is available, so a caller that
        /// set it can find it false after the sweep starts.
        /// </summary>
        public bool ApplySparamCal
        {
            get { return m_bApplySparamCal; }
            set { m_bApplySparamCal = value; }
        }

        public DisplayResponseType ResponseType
        {
            get { return m_Response; }
            set { m_Response = value; }
        }

        public bool DoIFCal
        {
            get { return m_DoIFCal; }
            set { m_DoIFCal = value; }
        }

        /// <summary>
        /// Reads and writes the static state shared by all instances. StartSweep also changes it
        /// depending on ApplySparamCal.
        /// </summary>
        public CalibrationState CalibrationState
        {
            get { return m_CurrentCalibrationState; }
            set { m_CurrentCalibrationState = value; }
        }

        /// <summary>
        /// The setter changes only the local flag and sends nothing to the hardware.
        /// </summary>
        public bool IsSweeping
        {
            get { return m_bSweeping; }
            set { m_bSweeping = value; }
        }

        public int DataCaptureTime
        {
            get;
            set;
        }

        public int DataProcessingTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the number of Lock Status captures for one data point.
        /// This value is used to index into the LockTable array.
        /// </summary>
        public uint NumLockCaptures
        {
            // Always returns the constant capture count (5). It is used as the second dimension of
            // LockTable.
            get { return numLockCaptures; }
        }

        /// <summary>
        /// Gets or sets the reference level for the display in dB.
        /// </summary>
        public float ReferenceLevel
        {
            get { return m_refLevel; }
            set { m_refLevel = value; }
        }

        /// <summary>
        /// Gets or sets the scale per division for the display in dB.
        /// </summary>
        public float ScalePerDiv
        {
            get { return m_scalePerDiv; }
            set { m_scalePerDiv = value; }
        }

        /// <summary>
        /// Gets and sets the current measurement block size.
        /// </summary>
        public uint MeasurementBlockSize
        {
            // Auto-property that the constructor sets to 1.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of divisions for the display.
        /// </summary>
        public int NumGraticuleDivisions
        {
            get { return m_numGraticuleDivisions; }
            set { m_numGraticuleDivisions = value; }
        }

        /// <summary>
        /// Gets or sets the DoWorkEvent struct that defines the sweep.
        /// </summary>
        public DoWorkEventDataParams DataParams
        {
            // The setter replaces the whole parameter object. The sweep fields are not updated
            // from it.
            get { return m_DataParams; }
            set { m_DataParams = value; }
        }

        /// <summary>
        /// Gets the instance of ISonicHW.
        /// </summary>
        public ISonicHW HWInstance
        {
            // Returns the same interface as SonicInterface.
            get { return SonicHW; }
        }

        /// <summary>
        /// Gets the maximum allowable sweep points.  This is a constant value = 16001.
        /// </summary>
        public uint MaxSweepPoints
        {
            get { return MAX_SWEEP_POINTS; }
        }

        /// <summary>
        /// Setting the flag to 1 immediately replaces start, stop and point count with the
        /// instrument limits converted to MHz and the factory point count. Any other value only
        /// stores the flag and does not restore the earlier settings.
        /// </summary>
        public byte SweepFactoryCalFrequencies
        {
            get { return m_SweepFactoryCalFreqs; }
            set
            {
                m_SweepFactoryCalFreqs = value;
                if (value == 1) //setting = TRUE
                {
                    // The limits in InstrConfig are in Hz, so dividing by MHZ gives the MHz units
                    // that the fields use.
                    m_StartFrequency = InstrConfig.MaxMinSettings.LowerFrequencyLimit / (UInt64)MHZ;       //start sweep at the lowest frequency
                    m_StopFrequency = InstrConfig.MaxMinSettings.UpperFrequencyLimit / (UInt64)MHZ;        //stop sweep at highest frequency point
                    m_NumberOfPoints = InstrConfig.FactoryConfig.NumPoints;         //number of steps in this "sweep" is the number of entries in the Factory Cal
                }
            }
        }

        /// <summary>
        /// Gets or sets the SonicVnaCommon.InstrumentConfiguration struct that contains 
        /// the desired sweep settings for the next sweep.
        /// </summary>
        public SonicVnaCommon.InstrumentConfiguration InstrumentConfig
        {
            get { return InstrConfig; }
            set { InstrConfig = value; }
        }

        /// <summary>
        /// Gets and sets the current option register value.  The default                     
        /// value is 0 unless a value is written to the option register.
        /// </summary>
        public uint OptionRegisterValue
        {
            // Every read queries the hardware, so the cached OptRegVal always reflects the last
            // read or write.
            get
            {
                SonicHW.GetOptionRegValue(ref OptRegVal);
                return OptRegVal;
            }

            set
            {
                // Sends the value as two bytes, low byte first. For example, 0x1234 goes out as
                // 0x34, 0x12; bits above 16 are not sent but stay in OptRegVal until the next get.
                byte[] bytes = new byte[2];
                this.OptRegVal = value;
                bytes[0] = (byte)OptRegVal;
                bytes[1] = (byte)(OptRegVal >> 8);
                SonicHW.SetOptionRegValue(bytes, 2);
            }
        }
        #endregion AttributeProperties
        #endregion //Public Attributes

        #region Public Methods
        /// <summary>
        /// RF output state when VNA is in Hold Mode. 
        /// RF OFF or RF ON.
        /// </summary>
        public enum RfOnOffEnum
        {
            /// <summary>
            /// The numeric values are cast to uint and written to the RFInHold field by
            /// SetRfStateForHoldMode.
            /// </summary>
            Rf_OFF = 0,
            Rf_ON = 1
        }

        #region Power Monitor Methods
        /// <summary>
        /// Used to subscribe a method to receive the PowerMonitorStatusChanged event from the PowerMonitor thread.
        /// </summary>
        /// <param name="changeHandler"></param>
        public void Set_PowerMonStatusChangeHandler(ref EventHandler changeHandler)
        {
            // Adds the handler with +=, so calling this twice with the same handler subscribes it
            // twice.
            PowerMon.PowerMonitorStatusChanged += changeHandler;
        }

        /// <summary>
        /// Used to subscribe a method to receive the PowerButtonPressed event from the PowerMonitor thread.
        /// </summary>
        /// <param name="buttonHandler"></param>
        public void Set_PowerButtonHandler(ref EventHandler buttonHandler)
        {
            // Same subscription pattern as the status handler: repeated calls add repeated
            // subscriptions.
            PowerMon.PowerButtonPressed += buttonHandler;
        }

        /// <summary>
        /// This property will start or pause the PowerMonitor thread as needed.  The thread
        /// must be in the paused state to run the factory IF cal.  When setting true/false
        /// the value is not checked to make sure it is not the same as internal value.
        /// The GetPowerMonitorStatus method must be called after reseting this to true.
        /// </summary>
        public bool PowerMonitorEnabled
        {
            // Write-only: true resumes the monitor thread and false pauses it. Nothing records
            // which state was requested last.
            set { PowerMon.PauseResumePowerMonitor(value ? PowerMonPauseResume.eResume : PowerMonPauseResume.ePause); }
        }

        public ISonicHW SonicInterface
        {
            // Same interface as HWInstance.
            get { return SonicHW; }
        }

        #endregion //Power Monitor Methods



        public double VvmFrequency
        {
            get { return m_vvmFrequency; }
            // Value in MHz. StartVVMSweep multiplies it by MHZ.
            set { m_vvmFrequency = value; }
        }

        /// <summary>
        /// Samples per point for the VVM sweep. It defaults to 0 until a caller sets it.
        /// </summary>
        public uint NumVvmSamplesPerPoint
        { get; set; }

        /// <summary>
        /// Kicks off the sweep to the SonicVNA given the values the SweepData object.
        /// </summary>
        public void StartSweep()
        {
            // Remove all of the items, dataBuffer will allow us to delay the drawing of the display
            if (currentData.dataBuffer != null)
            {
                // The old list is cleared before being replaced, so any holder of the old list
                // reference also sees it empty.
                currentData.dataBuffer.Clear();
            }

            // We have to initialize the datbuffer since it is basically blank
            currentData.dataBuffer = new List<float>((int)m_NumberOfPoints);
            // Fills one -9999.9 placeholder per point so that every index exists before data
            // arrives; with 501 points the list holds 501 placeholders.
            for (int initialValue = 0; initialValue < m_NumberOfPoints; initialValue++)
            {
                currentData.dataBuffer.Add(-9999.9f);
            }

            // These hold the most recent data, one for each point in the sweep.
            VNAMeasurementArray = new SonicVnaCommon.VNAMeasurementData[m_NumberOfPoints];
            // These arrays are replaced rather than cleared, so a reference kept from an earlier
            // sweep still points at the old data.
            VNADataUpdated = new Boolean[m_NumberOfPoints];

            // This structure holds the most current data set.            
            mySweepData.RawData = new SonicVnaCommon.VNAMeasurementData[m_NumberOfPoints];
            
            // Sized by the current point count; GetSweepDataSet later reads it by point index.
            mySweepData.LogMagNPhase = new LogPhaseData[m_NumberOfPoints];


            // Will contain normalization data.
            NormalizationDone = new Boolean[m_NumberOfPoints];
            // New normalization arrays mean that any normalization taken before this sweep is
            // discarded.
            NormalizationDataG1Mag = new double[m_NumberOfPoints];
            NormalizationDataG1Phase = new double[m_NumberOfPoints];
            NormalizationDataG2Mag = new double[m_NumberOfPoints];
            NormalizationDataG2Phase = new double[m_NumberOfPoints];
            NormalizationDoneDir2 = new Boolean[m_NumberOfPoints];

            // Reallocated with the current point count so the lock-table dump matches this sweep.
            LockTable = new byte[m_NumberOfPoints, NumLockCaptures];

            // Starts as all zeros for every point of the new sweep.
            MeasurementData = new double[m_NumberOfPoints];

            // Goes through the FrequencyStep property. With start 2, stop 4000 and 501 points the
            // step is 3998 / 500 = 7.996 MHz; one is subtracted because the first point sits on
            // the start frequency.
            FrequencyStep = ((m_StopFrequency - m_StartFrequency) / (m_NumberOfPoints - 1));  // -1 points because we start at the beginning

            // With dithering, the samples per point become the dither point count, and the same
            // count is written as the number of dither ramp steps.
            if (m_DitherEnable == true)   // dithering control
            {
                m_MeasurementsPerPoint = m_NumDitherPoints;
                SonicHW.WriteNumberOfDitherRampSteps((byte)(m_NumDitherPoints));
            }

            // Only whether CalibrationData is null decides the state here; error terms are
            // calculated only for a three-term calibration inside FindAndValidateCalibration.
            if (m_bApplySparamCal)
            {
                FindAndValidateCalibration();

                // A calibration object exists, so the measurement is corrected during this sweep.
                if (CalibrationData != null)
                    m_CurrentCalibrationState = SonicControlPanelCE.CalibrationState.CalibrateMeasurement;
                else
                {
                    // Without a calibration the state falls back to no calibration and the apply
                    // flag is cleared, so the next StartSweep takes the uncalibrated branches.
                    m_CurrentCalibrationState = SonicControlPanelCE.CalibrationState.NoCalibration;
                    m_bApplySparamCal = false;
                }
            }

            // Added this so that the user can get back to uncalibrated data after clicking 'Apply S-param cal'
            else if (m_CurrentCalibrationState == SonicControlPanelCE.CalibrationState.CalibrateMeasurement)
            {
                // Runs only when ApplySparamCal is false, returning a previously calibrated state
                // to raw data.
                m_CurrentCalibrationState = SonicControlPanelCE.CalibrationState.NoCalibration;
            }

            else if (m_CurrentCalibrationState == SonicControlPanelCE.CalibrationState.ReadOpenData)
            {
                // Opens a new calibration with the start, step and point count of this sweep,
                // using the step just calculated above.
                CalibrationData = new Calibration(StartFrequency, FrequencyStep, (int)NumberOfPoints);

                if (m_Response == DisplayResponseType.Response_S11S21 || m_Response == DisplayResponseType.Response_S11)
                {
                    // S11 and S11/S21 responses set direction 1, and S22/S12 sets direction 2; any
                    // other response leaves the calibration's own default.
                    CalibrationData.Direction = 1;
                }
                else if (m_Response == DisplayResponseType.Response_S22S12)
                {
                    CalibrationData.Direction = 2;
                }
            }

            // SweepType goes into the config struct and may differ from the measurement type
            // written. APhase writes measurement type 4 but uses sweep type 1, and a response not
            // listed writes nothing and leaves SweepType at 0.
            ushort SweepType = 0;
            // Short pauses separate the measurement-type, IF-cal and configuration writes to the
            // hardware.
            Thread.Sleep(10);
            if (m_Response == DisplayResponseType.Response_FwdRev)
            {
                SonicHW.WriteMeasurementType(3);
                SweepType = 3;              
            }
            else if (m_Response == DisplayResponseType.Response_APhase)
            {
                SonicHW.WriteMeasurementType(4);
                SweepType = 1;              
            }
            else if (m_Response == DisplayResponseType.Response_RawFwd ||
                     m_Response == DisplayResponseType.Response_S11 ||
                     m_Response == DisplayResponseType.Response_S11S21)
            {
                SonicHW.WriteMeasurementType(1);
                SweepType = 1;
            }
            else if (m_Response == DisplayResponseType.Response_RawRev ||
                     m_Response == DisplayResponseType.Response_S22S12 )
            {
                SonicHW.WriteMeasurementType(2);
                SweepType = 2;
            }
            swpConfigStruct.SweepType = SweepType;
            
            Thread.Sleep(10);

            if (m_DoIFCal)
            {
                // Writes the IF-cal flag to the hardware, and the same choice is also placed in
                // the config struct below.
                SonicHW.WriteDoIFCal(1);
            }
            else
            {
                SonicHW.WriteDoIFCal(0);
            }

            Thread.Sleep(10);
            
            bool RetVal = false;
            // HiRes and dither flags are sent as single bytes, 0x01 for on and 0x00 for off.
            byte hiResEnableByte = 0x00;
            if (m_HiResEnable)
            {
                hiResEnableByte = 0x01;
            }

            byte ditherEnableByte = 0x00;
            if (m_DitherEnable)
            {
                ditherEnableByte = 0x01;
            }
            // Converts MHz to Hz for the hardware: a start of 2 becomes 2,000,000 and a stop of
            // 4000 becomes 4,000,000,000.
            swpConfigStruct.baseConfig.StartFrequency = m_StartFrequency * MHZ;
            swpConfigStruct.baseConfig.StopFrequency = m_StopFrequency * MHZ;
            swpConfigStruct.baseConfig.NumberOfPoints = m_NumberOfPoints;
            // The same step as above, in Hz: 7.996 MHz becomes 7,996,000.
            swpConfigStruct.baseConfig.FrequencyStep = ((m_StopFrequency - m_StartFrequency) / (double)(m_NumberOfPoints - 1)) * MHZ;
            swpConfigStruct.baseConfig.SamplesPerPoint = m_MeasurementsPerPoint;
            swpConfigStruct.baseConfig.SingleSweep = (byte)(m_SingleSweep ? 0x01 : 0x00);
            swpConfigStruct.baseConfig.DitherEnable = ditherEnableByte;
            swpConfigStruct.baseConfig.HiResolutionEnable = hiResEnableByte;
            swpConfigStruct.baseConfig.DoIfCal = (byte)(m_DoIFCal ? 0x01 : 0x00);
            swpConfigStruct.baseConfig.DitherTableSize = (ushort)m_DitherTableSize;
            swpConfigStruct.baseConfig.SweepFactoryFrequencies = (byte)m_SweepFactoryCalFreqs;
            // No IF gain override is requested for a normal sweep.
            swpConfigStruct.baseConfig.IncdIFGainOverride = 0x00;

            // For factory-frequency sweeps the struct takes the instrument limits in Hz directly,
            // and the fields are set back from them in MHz so that the properties report the swept
            // range.
            if (swpConfigStruct.baseConfig.SweepFactoryFrequencies == 1)
            {
                //Start Frequency
                swpConfigStruct.baseConfig.StartFrequency = InstrConfig.MaxMinSettings.LowerFrequencyLimit;         //start sweep at the lowest frequency
                m_StartFrequency = swpConfigStruct.baseConfig.StartFrequency / (UInt64)MHZ;

                //Stop Frequency
                swpConfigStruct.baseConfig.StopFrequency = InstrConfig.MaxMinSettings.UpperFrequencyLimit;             //stop sweep at highest frequency point
                m_StopFrequency = swpConfigStruct.baseConfig.StopFrequency / (UInt64)MHZ;

                //Number of Points
                m_NumberOfPoints = InstrConfig.FactoryConfig.NumPoints;         //number of steps in this "sweep" is the number of entries in the Factory Cal
                // The factory point count replaces the one in the struct, so the hardware sweeps
                // every factory cal entry.
                swpConfigStruct.baseConfig.NumberOfPoints = m_NumberOfPoints;
            }

            // The configuration must be prepared before the frequency list is read and the sweep
            // is started, because both depend on it.
            SonicHW.PrepareForStartSweep(swpConfigStruct);
            SonicHW.GetFrequencyList(SonicVnaCommon.QueriableDataEnum.eFreqList, ref FrequencyList);
            
            // Starts the list sweep that was just prepared.
            RetVal = SonicHW.StartListSweep();
         
            // On failure a message box is shown and the method returns without setting
            // m_bSweeping.
            if (RetVal == false)
            {
                MessageBox.Show("Error starting sweep.");
                return;
            }
            Thread.Sleep(1);

            // Set only after the hardware accepted the start.
            m_bSweeping = true;
        }

        /// <summary>
        /// Starts the list sweep on the SonicVNA with the current settings.
        /// </summary>
        public bool StartSweepOnly()
        {
            // Restarts with whatever configuration was last prepared. No arrays or settings are
            // rebuilt.
            bool RetVal = false;

            RetVal = SonicHW.StartListSweep();

            if (RetVal == false)
            {
                MessageBox.Show("Error starting sweep.");
            }
            Thread.Sleep(1);

            // Unlike StartSweep, the flag mirrors the result, so a failed start also clears it.
            m_bSweeping = RetVal;

            return RetVal;
        }

        /// <summary>
        /// Stops a sweep that is running on the SonicVNA.
        /// </summary>
        public bool StopSweep()
        {
            bool RetVal = true;
            int BusyStatus = 0;

            // The stop command is sent only when the hardware reports busy; otherwise the method
            // returns true and just clears the flag.
            if (SonicHW.Busy(ref BusyStatus) == true)
            {
                RetVal = SonicHW.StopSweep();

                // Polls every 150 ms until the hardware is idle. Application.DoEvents keeps the UI
                // processing messages, so other UI handlers can run during this wait.
                while (SonicHW.Busy(ref BusyStatus) == true)
                {
                    Application.DoEvents();
                    Thread.Sleep(150);
                }
            }

            m_bSweeping = false;
            
            return RetVal;
        }

        /// <summary>
        /// Stops a sweep that is running on the SonicVNA - will Force stop if the flga is true.
        /// </summary>
        public bool StopSweep(bool bForceStop)
        {
            bool RetVal = true;
            int BusyStatus = 0;

            // A forced stop sends StopSweep even when the hardware is idle. If it is still busy
            // afterwards, a second stop is sent and its result becomes the return value.
            if (bForceStop == true)
            {
                RetVal = SonicHW.StopSweep();
            }
                
            if (SonicHW.Busy(ref BusyStatus) == true)
            {
                RetVal = SonicHW.StopSweep();

                // Same 150 ms busy poll with message pumping as the plain StopSweep.
                while (SonicHW.Busy(ref BusyStatus) == true)
                {
                    Application.DoEvents();
                    Thread.Sleep(150);
                }
            }            

            m_bSweeping = false;

            return RetVal;
        }

        /// <summary>
        /// Will stop the sweep and remain at the current frequency.  Use this to adjust cals.
        /// </summary>
        /// <returns></returns>
        public bool HoldSweep()
        {
            int BusyStatus = 0;

            // Hold is sent only while this object believes a sweep is running and the hardware
            // reports busy. The method always returns true.
            if (m_bSweeping)
            {
                if (SonicHW.Busy(ref BusyStatus) == true)
                {
                    SonicHW.Hold();

                    while (SonicHW.Busy(ref BusyStatus) == true)
                    {
                        Application.DoEvents();
                        Thread.Sleep(150);
                    }
                }

                // Cleared even if the hardware was not busy, so the next UnHoldSweep will send
                // UnHold.
                m_bSweeping = false;
            }

            return true;
        }

        /// <summary>
        /// Will restart a stop sweep at the current frequency.
        /// </summary>
        /// <returns></returns>
        public bool UnHoldSweep()
        {
            // UnHold is sent whenever the flag is false, which includes after StopSweep as well as
            // after HoldSweep. The method always returns true.
            if (!m_bSweeping)
            {
               SonicHW.UnHold();

                Thread.Sleep(1);

                m_bSweeping = true;
            }

            return true;
        }

        /// <summary>
        /// Starts the VVM sweep.  This is just like a normal sweep, but it sets 1 point with both the start and stop
        /// frequencies set to the VVM frequency.
        /// ONLY USED WHEN TAKING VVM MEASUREMENTS AND ONLY RAWFWD/RAWREV CHOICES
        /// </summary>
        public void StartVVMSweep()
        {
            // A VVM sweep is always a single point; the NumberOfPoints field is not changed.
            uint NumberOfPoints = 1;
            // Defaults to sweep type 1. It changes to 2 only for RawRev, so any response other
            // than RawRev sweeps type 1.
            swpConfigStruct.SweepType = 1;

            // Remove all of the items, dataBuffer will allow us to delay the drawing of the display
            if (currentData.dataBuffer != null)
            {
                currentData.dataBuffer.Clear();
            }

            // We have to initialize the datbuffer since it is basically blank
            currentData.dataBuffer = new List<float>((int)NumberOfPoints);
            // One placeholder, matching the single VVM point.
            currentData.dataBuffer.Add(-9999.9f);

            // Only the measurement and sweep-data arrays are rebuilt here. The normalization
            // arrays and LockTable keep their sizes from the last StartSweep.
            VNAMeasurementArray = new SonicVnaCommon.VNAMeasurementData[NumberOfPoints];
            VNADataUpdated = new Boolean[NumberOfPoints];

            mySweepData.RawData = new SonicVnaCommon.VNAMeasurementData[NumberOfPoints];
            mySweepData.LogMagNPhase = new LogPhaseData[NumberOfPoints];

            MeasurementData = new double[NumberOfPoints];

            // Goes through the property, so after a VVM sweep FrequencyStep reads 0 until
            // StartSweep recalculates it.
            FrequencyStep = 0;

            byte hiResEnableByte = 0x00;
            if (m_HiResEnable)
            {
                hiResEnableByte = 0x01;
            }

            byte ditherEnableByte = 0x00;
            if (m_DitherEnable)
            {
                ditherEnableByte = 0x01;
            }

            // Determine SweepType enumeration based on display settings
            if (this.m_Response == DisplayResponseType.Response_RawFwd)
            {
                swpConfigStruct.SweepType = 1;
            }
            else if (this.m_Response == DisplayResponseType.Response_RawRev)
            {
                swpConfigStruct.SweepType = 2;
            }

            // Start and stop are the same frequency in Hz: 1000 MHz becomes 1,000,000,000 for
            // both.
            swpConfigStruct.baseConfig.StartFrequency = VvmFrequency * MHZ;
            swpConfigStruct.baseConfig.StopFrequency = VvmFrequency * MHZ;
            swpConfigStruct.baseConfig.NumberOfPoints = NumberOfPoints;
            swpConfigStruct.baseConfig.FrequencyStep = 0;
            // Uses NumVvmSamplesPerPoint instead of m_MeasurementsPerPoint, so the dither override
            // in StartSweep does not apply here.
            swpConfigStruct.baseConfig.SamplesPerPoint = this.NumVvmSamplesPerPoint;
            swpConfigStruct.baseConfig.SingleSweep = (byte)(this.m_SingleSweep ? 0x01 : 0x00);
            swpConfigStruct.baseConfig.DitherEnable = ditherEnableByte;
            swpConfigStruct.baseConfig.HiResolutionEnable = hiResEnableByte;
            // IF cal, dither table size and factory-frequency sweeping are forced off for VVM.
            swpConfigStruct.baseConfig.DoIfCal = (byte)0x00;
            swpConfigStruct.baseConfig.DitherTableSize = 0;
            swpConfigStruct.baseConfig.SweepFactoryFrequencies = 0;
            swpConfigStruct.baseConfig.IncdIFGainOverride = 0x00;

            // No frequency list is read for a VVM sweep, so FrequencyList keeps its last contents.
            SonicHW.PrepareForStartSweep(swpConfigStruct);
            bool RetVal = SonicHW.StartListSweep();

            if (RetVal == false)
            {
                MessageBox.Show("Error starting sweep.");
                return;
            }
            Thread.Sleep(1);

            this.m_bSweeping = true;
        }

        /// <summary>
        /// Set the RF output state when VNA is in Hold Mode. 
        /// </summary>
        /// <param name="rfState"></param>
        public void SetRfStateForHoldMode(RfOnOffEnum rfState)
        {
            // A new MEAS_CONFIG is written with only RFInHold set, so every other field goes out
            // at its default value.
            SonicVnaCommon.MEAS_CONFIG config = new SonicVnaCommon.MEAS_CONFIG();
            // The enum value goes straight into the field: Rf_OFF writes 0 and Rf_ON writes 1.
            config.RFInHold = (uint)rfState;

            SonicHW.WriteMeasurementConfiguration(config);
        }

        /// <summary>
        /// Set the output power level; Hi or Low 
        /// </summary>
        /// <param name="level"></param>
        public void SetRfOutputLevel(RfPowerLevelEnum level)
        {
            // The enum's numeric value is written as the output level.
            SonicHW.WriteOutputLevel((uint)level);
        }

        #region Calibrate Implementation

        private bool FindAndValidateCalibration()
        {
            // Returns false both for a missing calibration, which shows a warning, and for a
            // calibration type other than three-term, which shows nothing.
            bool RetVal = false;

            // In case the calibration was deleted from the Calibration Class.
            if (CalibrationData == null)
            {
                MessageBox.Show("No valid calibration!", "Sonic Sweep", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
            }

            // Only 3-term cal is supported.
            else if (CalibrationData.CalibrationType == CalibrationTypeEnum.ThreeTermCal)
            {
                // Error terms are calculated only for the one-port three-term case before the
                // sweep uses the calibration.
                CalibrationData.CalculateErrorTerms_1Port();
                RetVal = true;
            }

            return (RetVal);
        }

        #endregion // calibrate implementation

        #region Factory IF Cal

        /// <summary>
        /// Runs the VCO calibration.
        /// </summary>
        public bool RunVcoCal()
        {
            // Passes straight through to the hardware and returns its result.
            return SonicHW.StartVCOCal();
        }

        public bool RunFactoryIFCal()
        {
            // Passes straight through to the hardware. Pausing the power monitor, as the
            // PowerMonitorEnabled notes require, is left to the caller.
            return SonicHW.RunFactoryIFCal();
        }

        #endregion //Factory IF Cal

        #region Self-Test Implementations

        /// <summary>
        /// Runs the SonicVNA internal self-test and prepares the self test results as a string.
        /// </summary>
        public string RunSelfTest(SelfTestConst.SELF_TEST_LEVEL SelfTestLevel)
        {
            // Builds a text report from the raw result structs. Unlike RunSelfTest3 and
            // RunSelfTest4, which take text from the self-test component, this method does its own
            // formatting.
            string szText = "";
            int index = 0;
            int NumberOfResults = 0;
            byte RetVal = 0;
            string CurrentTestName = "";

            SelfTestConst.SelfTestResultStruct_Raw[] RawResults = null;
            // RetVal receives the overall result byte that is used in the report header.
            this.Vna_SelfTest.RunSelfTest(SelfTestLevel, out RetVal);               // Does not return until all tests have been completed.
            this.Vna_SelfTest.GetSelfTestResults_Raw(ref RawResults);                                      // Now that the test is complete, get the resultsf
            // The result count comes from the array the component returned.
            NumberOfResults = RawResults.GetLength(0);

            {


                // Format the output text for the control panel and console.  This is done as follows:
                //      - The overall result is displayed
                //      - Each test is sequentially displayed with the pass/fail indication
                //      - Failed tests are broken out to make it easier to identify them..

                // Overall Result
                szText += "Overall Status: " + ((Vna_Self_Test.SelfTestConst.TestResultEnum)(~RetVal)).ToString() + "\r\n\r\n"; //~ is there to get the QT and Windopws application to behave the same

                // A header line is written whenever the test type changes from the previous
                // result, so results are grouped only if the component returns them in consecutive
                // order.
                for (index = 0; index < NumberOfResults; index++)
                {
                    // Add Test Type Header if this is a different test
                    if (RawResults[index].TestType.ToString() != CurrentTestName)
                    {
                        szText += RawResults[index].TestType.ToString() + "\r\n";
                        CurrentTestName = RawResults[index].TestType.ToString();
                    }

                    switch (RawResults[index].TestType)
                    {
                        case Vna_Self_Test.SelfTestConst.TestTypeEnum.PowerSupply:
                            // Power supply lines show measured, nominal and tolerance values, each
                            // followed by its units.
                            szText += "   " + RawResults[index].TestID.ToString() + "\t\t\t\t\t" + RawResults[index].Result.ToString() + "\r\n";
                            szText += "      MeasuredValue: " + RawResults[index].MeasuredValue.ToString() + " " + RawResults[index].ValueUnits.ToString() + "\r\n";
                            szText += "      NominalValue:  " + RawResults[index].NominalValue.ToString() + " " + RawResults[index].ValueUnits.ToString() + "\r\n";
                            szText += "      Tolerance:     " + RawResults[index].ToleranceBounds.ToString() + " " + RawResults[index].Tolerance.ToString() + RawResults[index].ValueUnits.ToString() + "\r\n";
                            szText += "\r\n";
                            break;

                        case Vna_Self_Test.SelfTestConst.TestTypeEnum.RandomFrequencySweep:
                        case Vna_Self_Test.SelfTestConst.TestTypeEnum.FactoryFrequencySweep:
                            // Sweep limits arrive in Hz and are printed in MHz with six decimals:
                            // 1,500,000,000 prints as 1500.000000 MHz.
                            szText += "   " + RawResults[index].TestID.ToString() + " - " + (RawResults[index].SwpStartFreq / 1000000f).ToString("F6") + " MHz" +
                                "  To  " + (RawResults[index].SwpStopFreq / 1000000f).ToString("F6") + " MHz\r\n";
                            szText += "      MeasuredValue: " + RawResults[index].MeasuredValue.ToString();
                            szText += "\t\t\t(" + RawResults[index].Result.ToString() + ")\r\n";

                            // For Frequency Sweep Tests, Output Lock Fail info if Test Failed
                            if (RawResults[index].Result == Vna_Self_Test.SelfTestConst.TestResultEnum.Failed)
                            {
                                szText += "      LOCKFAIL:   ";
                                // For a failed sweep the measured value is treated as a bit mask
                                // of StatusFail_PLL1 flags. Every flag that is set appends its own
                                // label, so a trailing separator can remain after the last one.
                                if (((uint)RawResults[index].MeasuredValue & (uint)StatusFail_PLL1.RF_FAIL) == (uint)StatusFail_PLL1.RF_FAIL)
                                    szText += "PLL1 (RF) Unlocked  &  ";

                                if (((uint)RawResults[index].MeasuredValue & ((uint)StatusFail_PLL1.LO_FAIL)) == (uint)StatusFail_PLL1.LO_FAIL)
                                    szText += "PLL2 (LO) Unlocked  &  ";

                                if (((uint)RawResults[index].MeasuredValue & ((uint)StatusFail_PLL1.OS_FAIL)) == (uint)StatusFail_PLL1.OS_FAIL)
                                    szText += "PLL3 (OS) Unlocked  &  ";

                                if (((uint)RawResults[index].MeasuredValue & ((uint)StatusFail_PLL1.VR_FAIL)) == (uint)StatusFail_PLL1.VR_FAIL)
                                    szText += "PLL VR Unlocked  &  ";

                                if (((uint)RawResults[index].MeasuredValue & ((uint)StatusFail_PLL1.IF_FAIL)) == (uint)StatusFail_PLL1.IF_FAIL)
                                    szText += "IF Unlocked  ";

                                // The failing frequency follows the lock labels, converted from Hz
                                // to MHz in the same way.
                                szText += (RawResults[index].FailedFreq / 1000000f).ToString("F6") + " MHz";
                                szText += "\r\n";
                            }
                            szText += "\r\n";
                            break;


                        case Vna_Self_Test.SelfTestConst.TestTypeEnum.RFOutputIncidentTest:
                            // Prints bytes 3 down to 0 of the measured value, separated by dots.
                            // For a 32-bit value 0x01020304 on a little-endian machine this gives
                            // 1.2.3.4.
                            unsafe
                            {
                                byte[] tmpChar = BitConverter.GetBytes(RawResults[index].MeasuredValue);
                                szText += "   " + RawResults[index].TestID.ToString() + "  " + RawResults[index].Result.ToString() + "\r\n";
                                szText += "      MeasuredValue: " + tmpChar[3]+"."+tmpChar[2]+"."+tmpChar[1]+"."+tmpChar[0] + ".\r\n";
                                szText += "\r\n";
                            }
                            break;

                        case Vna_Self_Test.SelfTestConst.TestTypeEnum.Temperature:
                            // Divides the measured value by 1000, so 25500 is shown as 25.5
                            // followed by the Degree sign built in the static constructor.
                            szText += "   " + RawResults[index].TestType.ToString() + "  " + (RawResults[index].MeasuredValue / 1000f).ToString();
                            szText += Degree + " C\r\n";
                            szText += "\r\n";
                            break;

                        default:
                            // Any other test type prints just its ID and result.
                            szText += "   " + RawResults[index].TestID.ToString() + "  " + RawResults[index].Result.ToString() + "\r\n";
                            szText += "\r\n";
                            break;
                    }

                }

            }
            // Stored so the latest report is available after the method returns.
            m_strSelfTestResults = szText;
            return (szText);
        }

        /// <summary>
        /// Uses the structured results from the component. Tests are numbered by family and item,
        /// for example 2.3 for the third item of the second test type.
        /// </summary>
        public string RunSelfTest2(SelfTestConst.SELF_TEST_LEVEL SelfTestLevel)
        {
            string szText = "";
            int TestNumber = 0;
            int index = 1;
            byte RetVal = 0;

            // populate the test result structure with test results from the DLL/DSP Calls
            SelfTestConst.SelfTestResultStruct SelfTestResult;
            SelfTestResult.OverallResult = "";
            SelfTestResult.SelfTestResults = null;

            // OverallResult is for use by any test automation

            this.Vna_SelfTest.RunSelfTest(SelfTestLevel, out RetVal);                 // Run the self test (takes time)
            // The overall result byte is cast directly, without the complement that RunSelfTest
            // and RunSelfTestLoop apply.
            SelfTestResult.OverallResult = ((SelfTestConst.TestResultEnum)RetVal).ToString();
            szText = "Overall Status: " + SelfTestResult.OverallResult + "\r\n\r\n";    // Capture the results
            this.Vna_SelfTest.GetSelfTestResults(ref SelfTestResult);


            string CurrentTestName = "";

            foreach (SelfTestConst.SelfTestItem myResult in SelfTestResult.SelfTestResults)
            {
                // A new type string starts the next family number and resets the item counter to
                // 1.
                if (myResult.TestType != CurrentTestName)
                {
                    TestNumber++;                                           // Header for new test
                    szText += "\r\n" + TestNumber.ToString() + ". " + myResult.TestType + "\r\n";
                    CurrentTestName = myResult.TestType;
                    index = 1;
                }                                                            // Detail for each line
                szText += TestNumber.ToString() + "." + index.ToString() + "  ";   // Number the test within the family
                szText += myResult.TestName + "  ";
                szText += "NOMINAL:" + myResult.NominalValue + "  ";
                szText += "TOLERANCE:" + myResult.Tolerance + "  ";
                szText += "MEASURED:" + myResult.MeasuredValue + "  ";
                szText += "(" + myResult.Result + ")";
                // Failed items append their error code; all other results just end the line.
                if (myResult.Result == SelfTestConst.TestResultEnum.Failed.ToString())
                    szText += "Error: " + myResult.ErrorCode + "\r\n";
                else
                    szText += "\r\n";

                index++;
            }

            m_strSelfTestResults = szText;
            return (szText);
        }

        /// <summary>
        /// Formatting is left to the self-test component in its standard format, with Verbose
        /// passed through.
        /// </summary>
        public string RunSelfTest3(SelfTestConst.SELF_TEST_LEVEL SelfTestLevel, bool Verbose)
        {
            string szText = "";
            byte RetVal = 0;

            Vna_SelfTest.RunSelfTest(SelfTestLevel, out RetVal);			                    // Run the self test (takes time)
            Vna_SelfTest.GetSelfTestResults(ref szText, SelfTestConst.SELF_TEST_RESULT_FORMAT.STD_FORMAT, Verbose);    // Capture the results

            m_strSelfTestResults = szText;
            return (szText);
        }

        /// <summary>
        /// Format names are compared case-sensitively: "Std" selects the control panel format,
        /// "SCPI" the SCPI format, and anything else the standard format.
        /// </summary>
        public string RunSelfTest4(SelfTestConst.SELF_TEST_LEVEL SelfTestLevel, bool Verbose, string CtrlPanelFormat)
        {
            string szText = "";
            byte RetVal = 0;

            Vna_SelfTest.RunSelfTest(SelfTestLevel, out RetVal);			                    // Run the self test (takes time)
            if (CtrlPanelFormat == "Std")
                Vna_SelfTest.GetSelfTestResults(ref szText, SelfTestConst.SELF_TEST_RESULT_FORMAT.CTRL_PNL_FORMAT, Verbose);    // Capture the results
            else if (CtrlPanelFormat == "SCPI")
                Vna_SelfTest.GetSelfTestResults(ref szText, SelfTestConst.SELF_TEST_RESULT_FORMAT.SCPI_FORMAT, Verbose);    // Capture the results
            else
                Vna_SelfTest.GetSelfTestResults(ref szText, SelfTestConst.SELF_TEST_RESULT_FORMAT.STD_FORMAT, Verbose);    // Capture the results
            
            m_strSelfTestResults = szText;
            return (szText);
        }

        /// <summary>
        /// Converts raw results into string items. The array passed in is returned unchanged if it
        /// is empty, and it is replaced by a new array of the raw length if the two lengths differ.
        /// </summary>
        private void ParseSelfTestResults(SelfTestConst.SelfTestResultStruct_Raw[] ST_Results_raw,
                                          ref SelfTestConst.SelfTestItem[] ST_FinalResults)
        {
            int Index = 0;

            if (ST_FinalResults.GetLength(0) == 0)
                return;

            if (ST_FinalResults.GetLength(0) != ST_Results_raw.GetLength(0))
            {
                ST_FinalResults = new SelfTestConst.SelfTestItem[ST_Results_raw.GetLength(0)];
            }

            // The loop runs over the target length, which matches the raw length after the resize
            // above.
            int NumberOfTests = ST_FinalResults.GetLength(0);
            for (Index = 0; Index < NumberOfTests; Index++)
            {
                switch (ST_Results_raw[Index].TestType)
                {
                    case Vna_Self_Test.SelfTestConst.TestTypeEnum.PowerSupply:
                        ST_FinalResults[Index].TestType = ST_Results_raw[Index].TestType.ToString();
                        ST_FinalResults[Index].TestName = ST_Results_raw[Index].TestID.ToString();
                        ST_FinalResults[Index].MeasuredValue = ST_Results_raw[Index].MeasuredValue.ToString();
                        ST_FinalResults[Index].NominalValue = ST_Results_raw[Index].NominalValue.ToString();
                        // The power supply tolerance text combines bounds, tolerance and units,
                        // separated by spaces.
                        ST_FinalResults[Index].Tolerance = ST_Results_raw[Index].ToleranceBounds.ToString() + " " + ST_Results_raw[Index].Tolerance.ToString() + " " + ST_Results_raw[Index].ValueUnits.ToString();
                        ST_FinalResults[Index].Result = ST_Results_raw[Index].Result.ToString();
                        ST_FinalResults[Index].ErrorCode = ST_Results_raw[Index].ErrorCode.ToString();
                        break;

                    case Vna_Self_Test.SelfTestConst.TestTypeEnum.RandomFrequencySweep:
                    case Vna_Self_Test.SelfTestConst.TestTypeEnum.FactoryFrequencySweep:
                        ST_FinalResults[Index].TestType = ST_Results_raw[Index].TestType.ToString();
                        ST_FinalResults[Index].TestName = ST_Results_raw[Index].TestID.ToString() + " - " + (ST_Results_raw[Index].SwpStartFreq / 1000000f).ToString("F6") + " MHz" +
                                                 "  To  " + (ST_Results_raw[Index].SwpStopFreq / 1000000f).ToString("F6") + " MHz";
                        // A failed sweep replaces the measured value with the decoded lock-failure
                        // text and the failing frequency in MHz; a passing sweep keeps the plain
                        // measured value.
                        if (ST_Results_raw[Index].Result == Vna_Self_Test.SelfTestConst.TestResultEnum.Failed)
                        {
                            ST_FinalResults[Index].MeasuredValue = "LOCKFAIL:   ";
                            if (((uint)ST_Results_raw[Index].MeasuredValue & (uint)StatusFail_PLL1.RF_FAIL) == (uint)StatusFail_PLL1.RF_FAIL)
                                ST_FinalResults[Index].MeasuredValue += "PLL1 (RF) Unlocked  &  ";

                            if (((uint)ST_Results_raw[Index].MeasuredValue & ((uint)StatusFail_PLL1.LO_FAIL)) == (uint)StatusFail_PLL1.LO_FAIL)
                                ST_FinalResults[Index].MeasuredValue += "PLL2 (LO) Unlocked  &  ";

                            if (((uint)ST_Results_raw[Index].MeasuredValue & ((uint)StatusFail_PLL1.OS_FAIL)) == (uint)StatusFail_PLL1.OS_FAIL)
                                ST_FinalResults[Index].MeasuredValue += "PLL3 (OS) Unlocked  &  ";

                            if (((uint)ST_Results_raw[Index].MeasuredValue & ((uint)StatusFail_PLL1.VR_FAIL)) == (uint)StatusFail_PLL1.VR_FAIL)
                                ST_FinalResults[Index].MeasuredValue += "PLL VR Unlocked  &  ";

                            if (((uint)ST_Results_raw[Index].MeasuredValue & ((uint)StatusFail_PLL1.IF_FAIL)) == (uint)StatusFail_PLL1.IF_FAIL)
                                ST_FinalResults[Index].MeasuredValue += "IF Unlocked  ";

                            ST_FinalResults[Index].MeasuredValue += (ST_Results_raw[Index].FailedFreq / 1000000f).ToString("F6") + " MHz";
                        }
                        else
                        {
                            ST_FinalResults[Index].MeasuredValue = ST_Results_raw[Index].MeasuredValue.ToString();
                        }

                        ST_FinalResults[Index].NominalValue = ST_Results_raw[Index].NominalValue.ToString();
                        ST_FinalResults[Index].Tolerance = ST_Results_raw[Index].Tolerance.ToString();
                        ST_FinalResults[Index].Result = ST_Results_raw[Index].Result.ToString();
                        ST_FinalResults[Index].ErrorCode = ST_Results_raw[Index].ErrorCode.ToString();
                        break;

                    // Output, ADC and power meter tests all use the plain field-by-field
                    // conversion.
                    case Vna_Self_Test.SelfTestConst.TestTypeEnum.RFOutputIncidentTest:
                    case Vna_Self_Test.SelfTestConst.TestTypeEnum.IFOutputRefTest:
                    case Vna_Self_Test.SelfTestConst.TestTypeEnum.IFOutputMeasTest:
                    case Vna_Self_Test.SelfTestConst.TestTypeEnum.MeasurementADCTest:
                    case Vna_Self_Test.SelfTestConst.TestTypeEnum.PowerMeterTest:
                        ST_FinalResults[Index].TestType = ST_Results_raw[Index].TestType.ToString();
                        ST_FinalResults[Index].TestName = ST_Results_raw[Index].TestID.ToString();
                        ST_FinalResults[Index].MeasuredValue = ST_Results_raw[Index].MeasuredValue.ToString();
                        ST_FinalResults[Index].NominalValue = ST_Results_raw[Index].NominalValue.ToString();
                        ST_FinalResults[Index].Tolerance = ST_Results_raw[Index].Tolerance.ToString();
                        ST_FinalResults[Index].Result = ST_Results_raw[Index].Result.ToString();
                        ST_FinalResults[Index].ErrorCode = ST_Results_raw[Index].ErrorCode.ToString();
                        break;

                    case Vna_Self_Test.SelfTestConst.TestTypeEnum.Temperature:
                        ST_FinalResults[Index].TestType = ST_Results_raw[Index].TestType.ToString();
                        ST_FinalResults[Index].TestName = ST_Results_raw[Index].TestID.ToString();
                        ST_FinalResults[Index].MeasuredValue = ST_Results_raw[Index].MeasuredValue.ToString();
                        ST_FinalResults[Index].NominalValue = ST_Results_raw[Index].NominalValue.ToString();
                        ST_FinalResults[Index].Tolerance = ST_Results_raw[Index].Tolerance.ToString();
                        ST_FinalResults[Index].Result = ST_Results_raw[Index].Result.ToString();
                        ST_FinalResults[Index].ErrorCode = ST_Results_raw[Index].ErrorCode.ToString();

                        // When the units are milli-degrees the value is divided by 1000 and given
                        // the degree sign (code point 0xB0): 25500 becomes "25.5 °".
                        if (ST_Results_raw[Index].ValueUnits == Vna_Self_Test.SelfTestConst.ValueUnitsEnum.mDegrees)
                        {
                            ST_FinalResults[Index].MeasuredValue = (ST_Results_raw[Index].MeasuredValue / 1000d).ToString() + " " + Convert.ToChar(0xB0);
                        }
                        break;
                    // Any unlisted test type is converted field by field in the same way as the
                    // plain cases.
                    default:    // For those tests that we do not know too much about or they are not a pass fail test
                        ST_FinalResults[Index].TestType = ST_Results_raw[Index].TestType.ToString();
                        ST_FinalResults[Index].TestName = ST_Results_raw[Index].TestID.ToString();
                        ST_FinalResults[Index].MeasuredValue = ST_Results_raw[Index].MeasuredValue.ToString();
                        ST_FinalResults[Index].NominalValue = ST_Results_raw[Index].NominalValue.ToString();
                        ST_FinalResults[Index].Tolerance = ST_Results_raw[Index].Tolerance.ToString();
                        ST_FinalResults[Index].Result = ST_Results_raw[Index].Result.ToString();
                        ST_FinalResults[Index].ErrorCode = ST_Results_raw[Index].ErrorCode.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Repeats the self-test until the caller's bExitLoop becomes true. Because it is a ref
        /// parameter, a UI handler running during Application.DoEvents can set the caller's
        /// variable and end the loop.
        /// </summary>
        public string RunSelfTestLoop(SelfTestConst.SELF_TEST_LEVEL SelfTestLevel, ref System.Windows.Forms.TextBox txtOut, ref bool bExitLoop)
        {
            SelfTestConst.SelfTestResultStruct SelfTestResult = new SelfTestConst.SelfTestResultStruct();
            string szText = "";
            string szFinal = "";
            int index = 1;
            int i = 0;
            // Starts at 0xff and is set to 0 once any failure is seen, so the complemented value
            // in the header reflects the failures.
            byte RetVal = 0xff;
            string CurrentTestName = "";

            SelfTestConst.SelfTestResultStruct_Raw[] SelfTestResult_raw = null;

            while (bExitLoop == false)
            {
                // Counts iterations for the header lines and controls how often the inner loop
                // pumps messages.
                index++;
                CurrentTestName = "";
                Vna_SelfTest.RunSelfTest(SelfTestLevel, out RetVal);                // Run the self test (takes time)
                Vna_SelfTest.GetSelfTestResults_Raw(ref SelfTestResult_raw);                                                          // Capture the results
                int NumberOfTests = SelfTestResult_raw.GetLength(0);
                // A fresh array of the raw length is passed in, so ParseSelfTestResults fills it
                // without resizing.
                SelfTestResult.SelfTestResults = new SelfTestConst.SelfTestItem[NumberOfTests];

                ParseSelfTestResults(SelfTestResult_raw, ref SelfTestResult.SelfTestResults);

                i = 0;

                foreach (SelfTestConst.SelfTestItem myResult in SelfTestResult.SelfTestResults)                // Create the text with the result of the test
                {
                    // Only failed items are added to the report, and the report text accumulates
                    // over all iterations.
                    if (myResult.Result == "Failed")
                    {
                        RetVal = 0x00;
                        // A separator with the iteration number is written the first time each
                        // failing test type appears in an iteration.
                        if (myResult.TestType != CurrentTestName)
                        {
                            szText += "\r\n---------------------Iteration " + (index).ToString() + " --------------------------\r\n";
                            szText += myResult.TestType + "\t\t\t*** Failed ***\r\n";
                            CurrentTestName = myResult.TestType;
                        }

                        switch (myResult.TestType)
                        {
                            case "PowerSupply":
                                szText += "\t" + myResult.TestName + " = " + myResult.MeasuredValue + "\r\n";
                                szText += "\t\tTolerance: " + myResult.Tolerance + "\r\n";
                                break;

                            case "RandomFrequencySweep":
                            case "FactoryFrequencySweep":
                                szText += "\t" + myResult.TestName + "\r\n";
                                szText += "\t\t" + myResult.MeasuredValue + "\r\n";
                                break;
                            default:
                                szText += "\t" + myResult.TestName + "  -  Failed" + "\r\n ";
                                break;

                        }

                    }

                    // True when index is 15, 31, 47 and so on. On those iterations messages are
                    // pumped after every result.
                    if ((index & 0x0F) == 0x0F)             // Do this every 16 points to allow screen and other updates to occur.  i.e. Screen Saver
                        Application.DoEvents();
                }

                szFinal = "Self-Test Iterations: " + (index).ToString() + "\r\n";  // Add the start-up data that gets persisted on the screen even when the test fails
                szFinal += "Overall Result:       " + ((Vna_Self_Test.SelfTestConst.TestResultEnum)(~RetVal)).ToString() + "\r\n";

                // General Persistant Data goes onto the screen only when the UI is updated
                txtOut.Text = szFinal + szText;
                Application.DoEvents();

                // Update the global - Accesable by the LogMag Window

                lock (SelfTestDataLock)
                {
                    m_strSelfTestResults = szFinal + szText;
                }
            }
            // Returns only the accumulated failure text, without the iteration header.
            return (szText);
        }

        #endregion //Self-Test Implementations

        #region Factory Diagnostics Implementation
        /// <summary>
        /// Get the Frequency List for the current sweep.  If this is not the currect 
        /// sweep, use the next Read...Data... command.
        /// </summary>
        /// <param name="FrequencyList"></param>
        /// <param name="NumberOfPoints"></param>
        /// <returns></returns>
        private bool GetFrequencyList(ref double[] FrequencyList, int NumberOfPoints)
        {
            bool RetVal = true;
            byte[] RawData = new byte[128008];
            int NumberOfBytes = 0;
            int FrequencyCnt = 0;
            int cnt = 0;
            ulong Frequency = 0;
            int ByteHandlingIndex = 0;
            int Indx = 0;

            SonicHW.ReadRegisterData(SonicVnaCommon.QueriableDataEnum.eFreqList, ref RawData, ref NumberOfBytes);

            // When no bytes are read, the list becomes a zero-filled array of NumberOfPoints and
            // the method returns false.
            if (NumberOfBytes > 0)
            {
                // Only whole 8-byte groups count; leftover bytes are read but never stored.
                FrequencyList = new double[NumberOfBytes / 8];
                for (Indx = 0; Indx < NumberOfBytes; Indx++)
                {
                    if ((Indx % 8) == 0)
                    {
                        ByteHandlingIndex = 0;
                        Frequency = 0;
                        cnt = 0;
                    }

                    // Shifts each byte into place by 0, 8, ..., 56 bits. The bytes 00 CA 9A 3B 00
                    // 00 00 00 give 0x3B9ACA00 = 1,000,000,000 Hz, stored as 1000 MHz.
                    Frequency = Frequency + ((ulong)RawData[Indx] << ByteHandlingIndex);
                    ByteHandlingIndex += 8;

                    cnt++;
                    if ((cnt % 8) == 0)
                    {
                        FrequencyList[FrequencyCnt] = ((double)Frequency) / 1000000;
                        FrequencyCnt++;
                    }
                }
            }
            else
            {
                FrequencyList = new double[NumberOfPoints];
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Reads data that has been stored the SonicVNA registers requested via the queriableDataEnum.
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="txtServiceData"></param>
        public unsafe void GetHWDataSet(SonicVnaCommon.QueriableDataEnum dataType,
                                        ref TextBox txtServiceData)
        {
            string szText = "";

            // Sweep Variables
            double SweepFrequency = StartFrequency;

            bool RetVal = false;

            // Frequency List
            double[] Frequency = null;

            if (dataType == SonicVnaCommon.QueriableDataEnum.eFactoryCalTable ||                                       // IFGain Cal Table - 1025 bytes of data ( 512 12bit data = 514 bytes )
                dataType == SonicVnaCommon.QueriableDataEnum.eFactoryCalTableTwoByte)
            {
                // Holds a total byte count (two bytes per point), not a per-point size.
                int BytesPerPoint = 0;           // Data is twobytes wide * number of points + 2 bytes for net length
                SonicVnaCommon.QueriableDataEnum inType = SonicVnaCommon.QueriableDataEnum.eFactoryCalTable;

                if (dataType == SonicVnaCommon.QueriableDataEnum.eFactoryCalTableTwoByte)
                {
                    // Two-byte factory table: the instrument configuration is read into a local
                    // struct by copying raw bytes over it through a pointer, to get the factory
                    // point count.
                    inType = SonicVnaCommon.QueriableDataEnum.eFactoryCalTableTwoByte;
                    SonicVnaCommon.InstrumentConfiguration instrCfg = new SonicVnaCommon.InstrumentConfiguration();
                    SonicVnaCommon.InstrumentConfiguration* iCfg = &instrCfg;
                    byte* ptrData = (byte*)(iCfg);
                    // The read may update numBytes, and the copy loop uses the updated count.
                    int numBytes = sizeof(SonicVnaCommon.InstrumentConfiguration);

                    byte[] data = new byte[numBytes];
                    this.SonicHW.ReadRegisterData(SonicVnaCommon.QueriableDataEnum.eInstrumentConfig, ref data, ref numBytes);

                    for (int i = 0; i < numBytes; ++i)
                    {
                        *ptrData = data[i];
                        ptrData++;
                    }

                    //Sweeping Factory cal data in this case
                    BytesPerPoint = (int)instrCfg.FactoryConfig.NumPoints * 2;

                    //Get Frequency List of Factory Cal for this unit
                    this.GetFactoryFreqList(ref Frequency);
                }
                else
                {
                    //Sween whatever you're currently set to sweep
                    inType = SonicVnaCommon.QueriableDataEnum.eFactoryCalTable;
                    // With 501 points this requests 1002 bytes.
                    BytesPerPoint = (int)this.NumberOfPoints * 2;
                }

                // Instantiate dataArray
                byte[] dataArray = new byte[BytesPerPoint];
                // The count is passed by ref, so after the call it holds the number of bytes
                // returned, and the loops below use that.
                RetVal = this.SonicHW.ReadRegisterData(inType, ref dataArray, ref BytesPerPoint);

                int NumberOfCalPoints = BytesPerPoint;

                if (RetVal == true)
                {
                    szText = "Point,\t\tFrequency(MHz),\tDACPOT Value,\tAmpGain\r\n";
                    strFileOutputData = "Point,Frequency(MHz),DACPOT Value,AmpGain\r\n";
                    if (dataType == SonicVnaCommon.QueriableDataEnum.eFactoryCalTable)
                    {
                        int i = 0;
                        int ByteCount = 0;
                        // Each point takes two bytes, printed as the DACPOT value and the AmpGain
                        // value. Frequencies are derived from StartFrequency plus FrequencyStep,
                        // for example 2, 9.996, 17.992 MHz for a 7.996 MHz step.
                        for (; i < NumberOfCalPoints / 2; i++)
                        {
                            szText += (ByteCount / 2) + "\t\t" + SweepFrequency.ToString("F6") + "\t\t" + dataArray[ByteCount] + "\t\t" + dataArray[ByteCount + 1] + "\r\n";

                            strFileOutputData += i + "," + SweepFrequency.ToString("F6") + "," + dataArray[ByteCount] + "," + dataArray[ByteCount + 1] + "\r\n";
                            SweepFrequency += this.FrequencyStep;
                            ByteCount += 2;
                        }
                    }
                    else
                    {
                        int i = 0;
                        int ByteCount = 0;
                        for (; i < NumberOfCalPoints / 2; i++)
                        {
                            // The factory branch prints the decoded factory frequencies instead of
                            // deriving them from start and step.
                            szText += (ByteCount / 2) + "\t\t" + Frequency[i].ToString("F6") + "\t\t" + dataArray[ByteCount] + "\t\t" + dataArray[ByteCount + 1] + "\r\n";

                            strFileOutputData += i + "," + Frequency[i].ToString() + "," + dataArray[ByteCount] + "," + dataArray[ByteCount + 1] + "\r\n";
                            ByteCount += 2;
                        }
                    }

                    txtServiceData.Text += szText;

                    // Convert the strFileOutputData (which needs to be a string array to write out the .txt file from the thumb drive
                    // to a char array.
                    CalDataChars = new char[strFileOutputData.Length];
                    // Each character becomes one byte. Convert.ToByte throws for any character
                    // above 255, which the ASCII labels and numbers written here never produce.
                    CalDataChars = strFileOutputData.ToCharArray();

                    // The file writer end point needs a byte array, so convert the char array to a byte array to pass into the save method.
                    IFGainCalData = new byte[strFileOutputData.Length];
                    for (int i = 0; i < strFileOutputData.Length; i++)
                    {
                        IFGainCalData[i] = Convert.ToByte(CalDataChars[i]);
                    }
                }
                else
                {
                    txtServiceData.Text += "Unable to read the IF Calibration Data.\r\n";
                }
            }
            else if (dataType == SonicVnaCommon.QueriableDataEnum.eLockTable)
            {

                // One row per point with five lock columns, matching numLockCaptures. Frequencies
                // are derived from start and step as in the cal-table dump.
                szText = "Point, Frequency(MHz), Sweep 1 Lock, Sweep 2 " + "Lock, Sweep 3 Lock, Sweep 4 Lock, Sweep 5 Lock\r\n";
                for (uint i = 0; i < m_NumberOfPoints; i++)
                {
                    szText += i.ToString() + "," + SweepFrequency.ToString() + ",";
                    for (uint j = 0; j < numLockCaptures; j++)
                    {
                        // The last capture column has no trailing comma.
                        if (j == numLockCaptures - 1)
                            szText += LockTable[i, j].ToString();
                        else
                            szText += LockTable[i, j].ToString() + ",";
                    }
                    szText += "\r\n";
                    SweepFrequency += FrequencyStep;
                }
                // Replaces the text box contents, while the cal-table dump appends to them.
                txtServiceData.Text = szText;

            }
            else if (dataType == SonicVnaCommon.QueriableDataEnum.eFreqList ||
                     dataType == SonicVnaCommon.QueriableDataEnum.eFactoryFreqList)
            {
                int NumberOfBytes = 0;
                int FrequencyCnt = 0;
                int cnt = 0;
                ulong FrequencyValue = 0;
                int ByteHandlingIndex = 0;
                int Indx = 0;

                byte[] dataArray = new byte[128008];

                if (dataType == SonicVnaCommon.QueriableDataEnum.eFreqList)
                    szText = "Current Frequency List: \r\n";
                else
                    szText = "Factory Frequency List: \r\n";

                // NumberOfBytes is updated by the read and controls how many 8-byte values are
                // decoded.
                SonicHW.ReadRegisterData(dataType, ref dataArray, ref NumberOfBytes);

                Frequency = new double[NumberOfBytes / 8];

                for (Indx = 0; Indx < NumberOfBytes; Indx++)
                {
                    if ((Indx % 8) == 0)
                    {
                        ByteHandlingIndex = 0;
                        FrequencyValue = 0;
                        cnt = 0;
                    }

                    // Same little-endian assembly as GetFrequencyList. The values are stored in Hz
                    // and divided by 1,000,000 only for display.
                    FrequencyValue = FrequencyValue + ((ulong)dataArray[Indx] << ByteHandlingIndex);
                    ByteHandlingIndex += 8;

                    cnt++;
                    if ((cnt % 8) == 0)
                    {
                        Frequency[FrequencyCnt] = FrequencyValue;
                        szText += (Frequency[FrequencyCnt] / 1000000.0f).ToString("F6") + " MHz\r\n";
                        FrequencyCnt++;
                    }
                }

                // Display the results to the service window.
                txtServiceData.Text += szText;
            }
            else if (dataType == SonicVnaCommon.QueriableDataEnum.eInstrumentConfig)
            {
                // The fixed statement pins the InstrConfig field of this object so its address
                // stays valid while raw register bytes are copied over it. This dump replaces the
                // cached configuration used by factory-frequency sweeps.
                fixed (SonicVnaCommon.InstrumentConfiguration* ptrConfig = &InstrConfig)
                {
                    byte* ptrData = (byte*)(ptrConfig);
                    int numBytes = sizeof(SonicVnaCommon.InstrumentConfiguration);

                    byte[] data = new byte[numBytes];
                    this.SonicHW.ReadRegisterData(SonicVnaCommon.QueriableDataEnum.eInstrumentConfig, ref data, ref numBytes);

                    for (int i = 0; i < numBytes; ++i)
                    {
                        *ptrData = data[i];
                        ptrData++;
                    }

                    szText = "Sweep Config:\r\n";
                    // Prints the raw struct values, with frequencies in the units the hardware
                    // stored.
                    szText += "\tStartFrequency: " + InstrConfig.SweepConfig.baseConfig.StartFrequency.ToString() + "\r\n";
                    szText += "\tStopFrequency: " + InstrConfig.SweepConfig.baseConfig.StopFrequency.ToString() + "\r\n";
                    szText += "\tNumberOfPoints: " + InstrConfig.SweepConfig.baseConfig.NumberOfPoints.ToString() + "\r\n";
                    szText += "\tFrequencyStep: " + InstrConfig.SweepConfig.baseConfig.FrequencyStep.ToString() + "\r\n";
                    szText += "\tSamplesPerPoint: " + InstrConfig.SweepConfig.baseConfig.SamplesPerPoint.ToString() + "\r\n";
                    szText += "\tDoIfCal: " + InstrConfig.SweepConfig.baseConfig.DoIfCal.ToString() + "\r\n";
                    szText += "\tSingleSweep: " + InstrConfig.SweepConfig.baseConfig.SingleSweep.ToString() + "\r\n";
                    szText += "\tHiResolutionEnable: " + InstrConfig.SweepConfig.baseConfig.HiResolutionEnable.ToString() + "\r\n";
                    szText += "\tDitherEnable: " + InstrConfig.SweepConfig.baseConfig.DitherEnable.ToString() + "\r\n";
                    szText += "\tDitherTableSize: " + InstrConfig.SweepConfig.baseConfig.DitherTableSize.ToString() + "\r\n";

                    szText += "\r\nFactory Config:\r\n";
                    szText += "\tNumPoints: " + InstrConfig.FactoryConfig.NumPoints.ToString() + "\r\n";
                    szText += "\tNumBands: " + InstrConfig.FactoryConfig.NumBands.ToString() + "\r\n";

                    szText += "\r\nMax/Min Settings:\r\n";
                    szText += "\tDefaultStartFrequency: " + InstrConfig.MaxMinSettings.DefaultStartFrequency.ToString() + "\r\n";
                    szText += "\tDefaultStopFrequency: " + InstrConfig.MaxMinSettings.DefaultStopFrequency.ToString() + "\r\n";
                    szText += "\tMaxPoints: " + InstrConfig.MaxMinSettings.MaxPoints.ToString() + "\r\n";
                    szText += "\tLowerFrequencyLimit: " + InstrConfig.MaxMinSettings.LowerFrequencyLimit.ToString() + "\r\n";
                    szText += "\tUpperFrequencyLimit: " + InstrConfig.MaxMinSettings.UpperFrequencyLimit.ToString() + "\r\n";
                }

                // Display the results to the service window.
                txtServiceData.Text = szText;
            }
            else if (dataType == SonicVnaCommon.QueriableDataEnum.eBandswitch)
            {

                // The configuration is re-read first because NumBands decides how many bandswitch
                // frequencies to request.
                fixed (SonicVnaCommon.InstrumentConfiguration* l_instrConfig = &InstrConfig)
                {
                    byte* ptrData = (byte*)(l_instrConfig);
                    int numBytes = sizeof(SonicVnaCommon.InstrumentConfiguration);

                    byte[] data = new byte[numBytes];
                    this.SonicHW.ReadRegisterData(SonicVnaCommon.QueriableDataEnum.eInstrumentConfig, ref data, ref numBytes);

                    for (int i = 0; i < numBytes; ++i)
                    {
                        *ptrData = data[i];
                        ++ptrData;
                    }

                    // There is one fewer bandswitch frequency than bands: with 4 bands, 3
                    // frequencies of 8 bytes each, 24 bytes in total, are requested.
                    int numBandswitchFreqs = ((int)InstrConfig.FactoryConfig.NumBands) - 1;
                    int bandswitchFreqsBytes = numBandswitchFreqs * sizeof(double);

                    byte[] bandswitchDataRaw = new byte[bandswitchFreqsBytes];
                    this.SonicHW.ReadRegisterData(SonicVnaCommon.QueriableDataEnum.eBandswitch, ref bandswitchDataRaw, ref bandswitchFreqsBytes);

                    double[] bandswitchFreqs = new double[numBandswitchFreqs];

                    // Pins the double array and copies the raw bytes into it, so each 8-byte group
                    // is read as a double.
                    fixed (double* ptrBandswitchFreqs = bandswitchFreqs)
                    {
                        ptrData = (byte*)(ptrBandswitchFreqs);
                        for (int i = 0; i < bandswitchFreqsBytes; ++i)
                        {
                            *ptrData = bandswitchDataRaw[i];
                            ++ptrData;
                        }
                    }

                    szText = "Bandswitch Frequencies: \r\n";
                    for (int i = 0; i < numBandswitchFreqs; ++i)
                    {
                        // Bandswitch values are shown in MHz with six decimals.
                        szText += "\t" + ((double)bandswitchFreqs[i] / 1000000.0f).ToString("F6") + " MHz\r\n";
                    }
                    txtServiceData.Text = szText;
                }
            }
        }

        /// <summary>
        /// Get Factory Cal Frequency List
        /// </summary>
        /// <param name="FactoryFrequency"></param>
        /// <returns></returns>
        private bool GetFactoryFreqList(ref double[] FactoryFrequency)
        {
            int i = 0;
            int j = 0;
            ulong Frequency = 0;
            int cnt = 0;
            int ByteHandlingIndex = 0;
            bool RetVal = false;

            byte[] RawData = new byte[128008];

            // The variable i is reused as the byte count that the read fills in.
            RetVal = SonicHW.ReadRegisterData(SonicVnaCommon.QueriableDataEnum.eFactoryFreqList, ref RawData, ref i);

            if (RetVal == true && i > 0)
            {
                FactoryFrequency = new double[i / 8];
                for (int indx = 0; indx < i; indx++)
                {
                    if ((indx % 8) == 0)
                    {
                        ByteHandlingIndex = 0;
                        Frequency = 0;
                        cnt = 0;
                    }

                    // Assembles each 8-byte little-endian value, as in GetFrequencyList, but
                    // without converting to MHz.
                    Frequency = Frequency + ((ulong)RawData[indx] << ByteHandlingIndex);
                    ByteHandlingIndex += 8;

                    cnt++;
                    if ((cnt % 8) == 0)
                    {
                        FactoryFrequency[j] = Frequency;
                        j++;
                    }
                }
            }

            return RetVal;
        }

        /// <summary>
        /// Saves Calibration data to thumb drive.
        /// </summary>
        public void SaveHWCalibrationData(SonicVnaCommon.QueriableDataEnum Cal)
        {
            string szFilePath = "";
            string szFileSuffix = "";
            string szDefaultPath = @"\USB\";
            string szAltPath = @"\USB2\";
            string szFilename = "";
            string szFileExt = ".txt";
            uint fileIndex = 1;
            FileStream FileStream;

            if (Cal == SonicVnaCommon.QueriableDataEnum.eFactoryCalTable)
            {
                szFileSuffix = "IFGainData";
                {
                    // A cal-table dump from GetHWDataSet must have run first to produce the bytes.
                    if (IFGainCalData == null)
                    {
                        MessageBox.Show("There is no calibration data.", "Save IF Cal Data");
                        return;
                    }

                    // The first existing root is used, checked in order \USB\ then \USB2\.
                    if (Directory.Exists(szDefaultPath))
                        szFilePath = szDefaultPath;
                    else if (Directory.Exists(szAltPath))
                        szFilePath = szAltPath;
                    else
                    {
                        MessageBox.Show("There are no USB Thumb drives installed", "Save Cal Data Error");
                        return;
                    }

                    // Picks the first unused numbered name. If IFGainData1.txt and IFGainData2.txt
                    // exist, the file becomes IFGainData3.txt.
                    while (fileIndex < 0xFFFFFFFF)
                    {
                        szFilename = szFilePath + szFileSuffix + fileIndex.ToString() + szFileExt;
                        if (File.Exists(szFilename))
                            fileIndex++;
                        else
                            break;
                    }

                    if (fileIndex >= 0xFFFFFFFF)
                    {
                        MessageBox.Show("Dude, clean up your thumb drive.  There are way too many " + szFileSuffix + ".txt files!", "Can't create a new file ", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);
                    }

                    // File.Create creates the file, or truncates it if one already exists at that
                    // path.
                    FileStream = File.Create(szFilename);
                    if (FileStream != null)
                    {
                        FileStream.Write(IFGainCalData, 0, IFGainCalData.GetLength(0));
                        FileStream.Flush();
                    }

                    if (FileStream != null)
                    {
                        FileStream.Close();
                        FileStream.Dispose();
                    }

                    // The success message is shown once the stream has been written and closed.
                    MessageBox.Show("Saved data to " + szFilename, "Data saved Successfully");
                }
            }
        }


        /// <summary>
        /// A utility function to find a qualified USB/Compact Flash Path to update the 
        /// stored sweep data
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="QualifiedPath"></param>
        /// <returns></returns>
        private bool GetQualifiedPath(string FileName, ref string QualifiedPath)
        {
            bool Status = true;

            string szDefaultPath = @"\Hard Disk\";
            string szAltPath = @"\Hard Disk2\";
            string szAdditionalPath = @"\YAFFS_PART1\";

            string szFilePath = "";
            string szFileExt = ".txt";
            uint fileIndex = 1;


            if (Directory.Exists(szDefaultPath))
                szFilePath = szDefaultPath;
            else if (Directory.Exists(szAltPath))
                szFilePath = szAltPath;
            else if (Directory.Exists(szAdditionalPath))
                szFilePath = szAdditionalPath;
            else
            {
                MessageBox.Show("There are no USB Thumb drives installed", "Save Sweep Data Error");
                // Returns false without changing QualifiedPath when no root exists.
                return false;
            }
            
            while (fileIndex < 0xFFFFFFFF)
            {
                QualifiedPath = szFilePath + FileName + fileIndex.ToString() + szFileExt;
                if (File.Exists(QualifiedPath))
                    fileIndex++;
                else
                    break;
            }

            if (fileIndex >= 0xFFFFFFFF)
            {
                MessageBox.Show("Dude, clean up your thumb drive.  There are way too many SweepData.txt files!", "Can't create a new file ", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                 MessageBoxDefaultButton.Button1);
                return false;
            }

            return Status;
        }

        /// <summary>
        /// Saves data that is stored in a byte array into the file indicated by the input QualifiedPath.
        /// </summary>
        /// <param name="QualifiedPath"></param>
        /// <returns></returns>
        private bool SaveDataToFile(string QualifiedPath, ref byte[] DataBytes)
        {
            bool RetVal = true;

            if (QualifiedPath == "" || DataBytes.GetLength(0) == 0 )
              return false; 

            FileStream FileStream;
            FileStream = File.Create(QualifiedPath);

            if (FileStream != null)
            {
                FileStream.Write(DataBytes, 0, DataBytes.GetLength(0));
                FileStream.Flush();
            }

            if (FileStream != null)
            {
                FileStream.Close();
                FileStream.Dispose();
            }

            return RetVal;
        }

        /// <summary>
        /// Gets the sweep data after a successful sweep so that it can be stored.
        /// for use in a service window.
        /// </summary>
        /// <param name="strServiceData"></param>
        public void GetSweepDataSet(ref string strServiceData)
        {
            string szText = "";

            int i = 0;

            // Rows are formatted only when the last sweep produced log-magnitude data; otherwise
            // the output reports that no sweep data is available.
            if (mySweepData.LogMagNPhase.Length > 0)
            {
                // Fixed-width columns for the service window. The CSV copy below uses each value's
                // default string form instead.
                szText = string.Format("{0,-7}  {1,-12}    {2,-7}  {3,-10}  {4,-7}  {5,-7}  {6,-7}  {7,-7}", "Point", "Freq(MHz)", "S11 Mag", "S11 Phase", "a1_real", "a1_imag", "b1_real", "b1_imag") + "\r\n";
                strFileOutputData = "Point,Frequency(MHz),S11 Mag,S11 Phase,a1_real,a1_imag,b1_real,b1_imag\r\n";

                // Iterates over the current NumberOfPoints, reading LogMagNPhase and RawData at
                // the same index.
                for (i = 0; i < NumberOfPoints; i++)
                {
                    szText = szText + string.Format("{0,-7}  {1,-12:F7}    {2,-7:F3}  {3,-10:F3}  {4,-7}  {5,-7}  {6,-7}  {7,-7}",
                        i, mySweepData.LogMagNPhase[i].Frequency, mySweepData.LogMagNPhase[i].LogData,
                            mySweepData.LogMagNPhase[i].PhaseData, mySweepData.RawData[i].MeasBase.IncdReal,
                            mySweepData.RawData[i].MeasBase.IncdImag,
                            mySweepData.RawData[i].MeasBase.ReflReal, mySweepData.RawData[i].MeasBase.ReflImag) + "\r\n";
                    strFileOutputData = strFileOutputData + i + "," + mySweepData.LogMagNPhase[i].Frequency + "," +
                    mySweepData.LogMagNPhase[i].LogData + "," + mySweepData.LogMagNPhase[i].PhaseData + "," + mySweepData.RawData[i].MeasBase.IncdReal +
                    "," + mySweepData.RawData[i].MeasBase.IncdImag + "," + mySweepData.RawData[i].MeasBase.ReflReal + "," + mySweepData.RawData[i].MeasBase.ReflImag + "\r\n";
                }

                char[] SweepDataChars = strFileOutputData.ToCharArray();

                // The CSV is converted one character per byte into SweepDataBytes, in the same way
                // as the cal-table dump.
                SweepDataBytes = new byte[strFileOutputData.Length];
                for (i = 0; i < strFileOutputData.Length; i++)
                {
                    SweepDataBytes[i] = Convert.ToByte(SweepDataChars[i]);
                }
                strServiceData = szText;
                return;
            }

            strServiceData = "No Sweep Data Available.";
        }


        /// <summary>
        /// MeasurementData must hold at least one element, because both results start from index 0.
        /// For {3, -1, 7} the method returns a minimum of -1 and a maximum of 7.
        /// </summary>
        public void GetMeasurementDataMinMaxValue(
                    ref double dMinVal,
                    ref double dMaxVal)
        {
            dMinVal = MeasurementData[0];
            dMaxVal = MeasurementData[0];

            foreach (double x in MeasurementData)
            {
                double Element = x;

                if (Element < dMinVal)    // find minimum data value
                    dMinVal = Element;

                if (Element > dMaxVal)    // find maximum data value
                    dMaxVal = Element;
            }
        }
        #endregion //  factory diagnostics

        #region Service
        /// <summary>
        /// Sets the option register in the FPGA.  This is temporary.
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="NumberOfBytes"></param>
        public void SetOptionRegisterForCal(byte[] Data, int NumberOfBytes)
        {
            // Writes the bytes directly and leaves OptRegVal alone; the next OptionRegisterValue
            // get reads the register back.
            SonicHW.SetOptionRegValue(Data, NumberOfBytes);
        }
        #endregion //service

        #region PowerMon

        public void GetRemainingBatteryCharge(ref int ChargeRemaining)
        {
            // Battery charge is filled in by the power monitor through the ref parameter.
            PowerMon.GetBatteryCharge(ref ChargeRemaining);
        }

        public bool IsExtSupplyPresent()
        {
            bool RetVal = false;

            // RetVal starts false and is set by the power monitor.
            PowerMon.IsExtSupplyPresent(ref RetVal);
            return RetVal;
        }

        public void GetPowerMonitorStatus(ref SonicVnaCommon.PowerMonitorStruct pmStruct, ref bool bCharging)
        {
            // Fills both the status struct and the charging flag from the power monitor.
            PowerMon.GetPowerMonitorStatus(ref pmStruct);
            PowerMon.IsBatteryCharging(ref bCharging);
        }

        /// <summary>
        /// Gets the power monitor status (charge levels, ext power, and battery status) but does not clear the
        /// current fault if present.  Must be called when resuming power monitor after instrument is suspended.
        /// </summary>
        /// <param name="pmStruct"></param>
        /// <param name="bCharging"></param>
        public void GetPowerMonitorStatus_Manufacturing(ref SonicVnaCommon.PowerMonitorStruct pmStruct, ref bool bCharging)
        {
            // Same as GetPowerMonitorStatus but uses the manufacturing status read, which leaves a
            // pending fault in place.
            PowerMon.GetPowerMonitorStatus_Manufacturing(ref pmStruct);
            PowerMon.IsBatteryCharging(ref bCharging);
        }
        #endregion // PowerMon

        #endregion // Public Methods

        #region event Handlers

        /// <summary>
        /// A SelfTest is complete, so process the results and pass them out.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelfTestResultHandler(object sender, EventArgs e)
        {
            // Casts the arguments to SelfTestEventArgs and does nothing else. An argument of any
            // other type throws InvalidCastException.
            SelfTestEventArgs SelfTestData = (SelfTestEventArgs)e;
            // Test data available
        }

        /// <summary>
        /// For the current status of the power manager via a PowerMonitorStatusChange PowerMonitor event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PowerMonStatusChangeHandler(object sender, EventArgs e)
        {
            // Only casts the arguments to the status-change type.
            PowerMonitorStatusChangeEventArgs arg = (PowerMonitorStatusChangeEventArgs)e;
        }
        #endregion //event Handlers

        #region Static Methods

        /// <summary>
        /// Shutdown the instrument.
        /// </summary>        
        /// <param name="extent">The extent of the OS shutdown.</param>
        public void ShutDown(OS_ShutdownExtent extent)
        {
            // Asks the power monitor to shut the OS down to the given extent.
            PowerMon.TriggerOSShutdown(extent);
        }

        // AppSettings - helps us write to the registry and save our settings (SHDeviceProcessor)
        #region Constants

        public const int CURRENT_USER = 1;
        /// <summary>
        /// Selector values accepted by SetRegistry and GetRegistry. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public const int LOCAL_MACHINE = 2;

        #endregion Constants

        static clsFrmSweep()
        {
            // Builds the degree sign (U+00B0) once for the temperature lines in the self-test
            // reports.
            char[] encoder = new char[1] { '\x00B0' };
            
            Degree = new string(encoder);
        }

        /// <summary>
        /// Validates the arguments, opens the subkey for writing and creates it if it is missing,
        /// then writes the value under keyName.
        /// </summary>
        public static void SetRegistry(int mainKey, string subKey, string keyName, object value)
        {
            if ((mainKey != CURRENT_USER) && (mainKey != LOCAL_MACHINE))
            {
                throw new ArgumentOutOfRangeException("mainKey", "'mainKey' argument can only be AppUtils.CURRENT_USER or AppUtils.LOCAL_MACHINE values");
            }
            
            if (subKey == null)
            {
                throw new ArgumentNullException("subKey", "'subKey' argument cannot be null");
            }
            
            if (keyName == null)
            {
                throw new ArgumentNullException("keyName", "'keyName' argument cannot be null");
            }

            RegistryKey rk = null;
            if (mainKey == CURRENT_USER)
            {
                // OpenSubKey with true requests write access; a null result means the key does not
                // exist yet, so it is created.
                rk = Registry.CurrentUser.OpenSubKey(subKey, true);
                if (rk == null)
                {
                    rk = Registry.CurrentUser.CreateSubKey(subKey);
                }
            }
            else if (mainKey == LOCAL_MACHINE)
            {
                rk = Registry.LocalMachine.OpenSubKey(subKey, true);
                if (rk == null)
                {
                    rk = Registry.LocalMachine.CreateSubKey(subKey);
                }
            }

            rk.SetValue(keyName, value);
        }

        /// <summary>
        /// Opens the subkey read-only and returns defaultValue when either the key or the named
        /// value is missing.
        /// </summary>
        public static object GetRegistry(int mainKey, string subKey, string keyName, object defaultValue)
        {
            if ((mainKey != CURRENT_USER) && (mainKey != LOCAL_MACHINE))
            {
                throw new ArgumentOutOfRangeException("mainKey", "'mainKey' argument can only be AppUtils.CURRENT_USER or AppUtils.LOCAL_MACHINE values");
            }

            if (subKey == null)
            {
                throw new ArgumentNullException("subKey", "'subKey' argument cannot be null");
            }

            if (keyName == null)
            {
                throw new ArgumentNullException("keyName", "'keyName' argument cannot be null");
            }

            RegistryKey rk = Registry.CurrentUser.OpenSubKey(subKey);
            if (mainKey == CURRENT_USER)
            {
                // The key is reopened under the hive that mainKey selects.
                rk = Registry.CurrentUser.OpenSubKey(subKey);
            }
            else if (mainKey == LOCAL_MACHINE)
            {
                rk = Registry.LocalMachine.OpenSubKey(subKey);
            }

            object res = defaultValue;
            if (rk != null)
            {
                // RegistryKey.GetValue returns defaultValue when the named value does not exist.
                res = rk.GetValue(keyName, defaultValue);
            }

            return res;
        }
        #endregion StaticMethods

        #region Digital I/O controls

        /// <summary>
        /// Gets the Instrument Configuration (sweep/factory/max-min) from the FPGA.
        /// </summary>
        /// <param name="InstrumentConfig"></param>
        /// <returns></returns>
        public unsafe bool GetInstrumentConfiguration(ref SonicVnaCommon.InstrumentConfiguration InstrumentConfig)
        {
            bool RetVal = false;

            // Pins the ref struct so its address stays valid while the raw register bytes are
            // copied over it.
            fixed (SonicVnaCommon.InstrumentConfiguration* ptrConfig = &InstrumentConfig)
            {
                //
                // Get the start and stop frequency that will make up the frequency list
                //
                byte[] data = new byte[sizeof(SonicVnaCommon.InstrumentConfiguration)];
                byte* ptrData = (byte*)(ptrConfig);
                int numBytes = 0;

                // Only as many bytes as the read reports in numBytes are copied. If the read
                // reports none, the struct keeps its previous contents.
                RetVal = SonicHW.ReadRegisterData(SonicVnaCommon.QueriableDataEnum.eInstrumentConfig, ref data, ref numBytes);

                for (int i = 0; i < numBytes; i++)
                {
                    *ptrData = data[i];
                    ptrData++;
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Sets the position of the option board switch.
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public bool SetOptOSLCompnent(CalComponent component)
        {
            // Each of these calls fetches its interface from the factory at call time instead of
            // using the SonicHW field.
            return SonicHWLibFactory.GetSonicHwInstacalInterface().SetOptionBoardCalComponent(component);
        }

        /// <summary>
        /// Default is enabled.
        /// </summary>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        public bool EnableOptionBoard(bool bEnable)
        {
            return SonicHWLibFactory.GetSonicHwInternalModuleBoardInterface().EnableOptionBoard(bEnable);
        }

        public bool SetKeypadLEDBacklight_ON()
        {
            return (SonicHWLibFactory.GetSonicPeripheralControlInterface()).SetKeypadBacklight_ON();
        }

        public bool SetKeypadLEDBacklight_OFF()
        {
            return (SonicHWLibFactory.GetSonicPeripheralControlInterface()).SetKeypadBacklight_OFF();		
        }

        /// <summary>
        /// Sets intensity of backlight between 0 and 256, with 256 being the brightest
        /// </summary>
        /// <param name="intensity"></param>
        /// <returns></returns>
        public bool SetKeypadLEDBacklight_Intensity(uint intensity)
        {
            // The intensity goes to the PWM setting unchecked; the documented range is 0 to 256.
            return (SonicHWLibFactory.GetSonicPeripheralControlInterface()).SetKeypadBacklightPWM_Value(intensity);
        }

        /// <summary>
        /// Control the behavior of the Charge and power LEDs.  If externa power is removed,
        /// these values are ignored and the LEDs will display the current blink patter. 
        /// </summary>
        /// <param name="LED_Value"></param>
        /// <returns></returns>
        public bool SetPowerChargeLED_Value(KeypadLEDBacklightValues LED_Value)
        {
            // Passes the LED value to the peripheral interface and returns its result.
            return (SonicHWLibFactory.GetSonicPeripheralControlInterface()).SetKeypadLedValue(LED_Value);
        }
        #endregion

        #region VNA/VVM Measurement Modes
        public void SetMeasurementModeTo_VNA()
        {
            // Configure for VNA measurements
            SonicVnaCommon.MEAS_CONFIG MeasConfig = new SonicVnaCommon.MEAS_CONFIG();
            // A new MEAS_CONFIG is written with only the mode set, so every other field, including
            // RFInHold, goes out at its default.
            MeasConfig.MeasurementMode = VnaMeasurementMode.Vna;

            SonicHWLib.SonicHWLibFactory.GetSonicHwInterface().WriteMeasurementConfiguration(MeasConfig);
        }

        public void SetMeasurementModeTo_VVM()
        {
            // Configure for VVM measurements
            SonicVnaCommon.MEAS_CONFIG MeasConfig = new SonicVnaCommon.MEAS_CONFIG();
            // VVM mode also sets RFInHold to 0 explicitly in the same write.
            MeasConfig.MeasurementMode = VnaMeasurementMode.Vvm;
            MeasConfig.RFInHold = 0;

            SonicHWLib.SonicHWLibFactory.GetSonicHwInterface().WriteMeasurementConfiguration(MeasConfig);
        }
        #endregion
    }
}
