/*
 * Runs VNA sweeps on a background thread and turns each per-point hardware measurement into
 * segmented trace messages for the channels. SetConfiguration, SetPointsToCollect and the
 * ConfigToRead methods pick the segment size, the per-segment reader delegate and the sweep mode,
 * and they push a sweep configuration to the hardware. Start and Stop hand off to the data thread
 * through pairs of auto-reset events. For each segment the thread fills a buffer point by point,
 * normalizes and gain-corrects the values, packs them behind a header and raises OnRawTraceData,
 * until the run ends or a stop is requested. In power-sensor mode each point also sets the USB
 * sensor to that point's frequency and stores its reading, and a tick counter advanced by the
 * thread lets IsAlive act as a watchdog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using ZENDARO.Common;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.Ham;
using ZENDARO.Core.Interfaces;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.VnaHam.ManagedDspTypes;
using OpenNETCF.Threading;
using SonicHWLib;
using SonicHWLib.SonicVnaCommon;
using Complex = SonicHWLib.Sonic_uWaveVnaNios.Complex;
using DspConst = ZENDARO.VnaHam.ManagedDspTypes.DspConst;

namespace ZENDARO.Ham.Vna
{
    /// <summary>
    /// One object serves the sweep, sonic-sweep and power-sensor controller interfaces. The
    /// ChannelCollection setter must run before any sweep can start, because it creates the data
    /// thread that answers Start and Stop.
    /// </summary>
    internal class SonicHamSweepController : ISweepController, ISonicSweepController, IPowerSensorController
    {
        #region private variables

        /// <summary>
        /// Compared with SonicHW.GetDriverID in Init. Only on a match are the root path, the power
        /// calibration data and the IF calibration handler set up, and ApplyGainCorrection depends
        /// on that handler.
        /// </summary>
        private const int KittyHawkNiosDriver = 3;
        /// <summary>
        /// SweepType values. A single sweep ends the run after _sweepCountNeeded sweeps. An
        /// externally triggered sweep is turned into continuous type 0 by SetConfiguration and is
        /// paced by the trigger instead.
        /// </summary>
        private const uint SingleSweep = 1;
        private const uint ExternalTriggeredSweep = 2;
        private const uint NORMAL_GAIN_SETTING = 0;
        /// <summary>
        /// Bit masks tested against GainSetting in GetVnaDataPoint. A setting of 3 has both bits
        /// set, so both receivers get corrected.
        /// </summary>
        private const uint SENSITIVE_GAIN_SETTING = 1;
        private const uint SENSITIVE_REFLECT_GAIN_SETTING = 2;
        /// <summary>
        /// Lock-fail bits that FilterLockErrors clears on external-source VVM data. They are the
        /// same two bits ReferenceSignalDetected tests, so once a missing reference has been
        /// reported they do not also raise a lock-failure event.
        /// </summary>
        private const short integratorError = 128;
        private const short IFLockError = 8;

        private List<IHamChannel> channelCollection;
        private int channelIndex;
        private FakeCircularPorts circularPorts;

        /// <summary>
        /// Updated from the direction of each measurement that does not look corrupt. It picks the
        /// port mapping in NormalizeVnaData, chooses which receiver GetVnaDataPoint corrects, and
        /// is written as the reference channel of every message header.
        /// </summary>
        private DspConst.PORT_NUM_TYPE drivingPort; //MEASURE_FROM
        private DspConst.ACTIVE_CHANNEL_CONFIG g_ActiveChannel;
        /// <summary>
        /// Segment buffer that the reader delegate fills from index 0 and that CreateMessage then
        /// copies out. SetPointsToCollect reallocates it to the segment size.
        /// </summary>
        private DspConst.TRACE_PER_POINT[] port1Data; //port1Buffer

        private IVNAMeasurement VNAMeasurement;
        private ISonicHW SonicHW;
        private Thread2 DataGenerationThread;

        private bool ThreadIsStarted;
        private bool DataIsBeingCollected;

        private float _samplesPerPoint;
        private long _sweepTimeInMilliSeconds;
        private uint _sweepCountNeeded; // Total sweeps told to do instead of being infinite;
        private SonicHWLib.Sonic_uWaveVnaNios.IifCalibrationHandler _ifCalibration;

        private DspConst.SWEEP_CONFIG _sweepConfig;
        private bool HoldSweep;

        // For watch dog
        private ulong _tickCount; // We just want to detect a change in this value, not where the actual count stands.
        /// <summary>
        /// Starts at 0 while _tickCount starts at 1, so the first IsAlive call reports alive.
        /// </summary>
        private ulong _previousTickCount;

        private bool _includePowerSensorReading;
        private bool _synchronizeSweep;

        /// <summary>
        /// Turning sensor reading on or off resends the stored sweep configuration to the hardware.
        /// Assigning the current value again does nothing.
        /// </summary>
        private bool IncludePowerSensorReading
        {
            get { return _includePowerSensorReading; }
            set
            {
                if (value == _includePowerSensorReading) { return; }
                _includePowerSensorReading = value;
                this.ResendSweepConfig();
            }
        }

        /// <summary>
        /// The hardware is told only when SonicHW exists. The constructor assigns this before Init
        /// creates SonicHW, so that first assignment only records the value.
        /// </summary>
        private bool SynchronizeSweep
        {
            get { return _synchronizeSweep; }
            set
            {
                _synchronizeSweep = value;
                if (SonicHW != null)
                {
                    SonicHW.SetSynchronousSweepMode(value);
                }
            }
        }

        /// <summary>
        /// Stop handshake. Stop sets pendingStopEvent and waits on ackPendingStopEvent, which the
        /// data thread sets after leaving the sweep loop or while it is idle.
        /// </summary>
        private readonly AutoResetEvent pendingStopEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent ackPendingStopEvent = new AutoResetEvent(false);
        /// <summary>
        /// Start handshake. Start sets sweepStartEvent and blocks on ackSweepStartedEvent until the
        /// data thread has marked itself as collecting.
        /// </summary>
        private readonly AutoResetEvent sweepStartEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent ackSweepStartedEvent = new AutoResetEvent(false);

        private EventHandler onRawTraceData;
        private readonly ManualResetEvent _signalThreadExitEvent = new ManualResetEvent(false);
        private bool _abortThread;
        /// <summary>
        /// Holds the latest measurement. Each GetVnaDataPoint copies into it, and the readers check
        /// its lock-fail and point-number fields afterwards.
        /// </summary>
        private VNAMeasurementData myData = new VNAMeasurementData();
        /// <summary>
        /// Inclusive range of sweep point indexes that the current segment covers. DataFilterThread
        /// advances both ends by the segment size and clamps them at the end of the sweep.
        /// </summary>
        private int SegmentStartIndex;
        private int SegmentStopIndex;
        /// <summary>
        /// The application sweep timer is restarted for every run. The StopWatch sweepTimer below
        /// times the span from point 0 to the last point, which gives SweepTimeInMilliSeconds.
        /// </summary>
        private Stopwatch _sweepTimer;
        private bool _stopSweepPending;
        private bool _waitOnExternalTrigger;
        /// <summary>
        /// Written into each message header. It is 1 for the first segment of a run and the first
        /// segment after an external trigger, and 0 otherwise.
        /// </summary>
        private int _syncDisplay;
        private float _normalizationFactor;
        /// <summary>
        /// InitNormalizationFactors sets this to 3000 times ADCMax on hardware that is not Rev2.
        /// Otherwise it stays 1.
        /// </summary>
        private float _below10MHzNormalizationFactor = 1f;
        private StopWatch sweepTimer = new StopWatch();
        /// <summary>
        /// Milliseconds GetVnaAndPMDataPoint sleeps before the sensor reading on the first point of
        /// each sweep.
        /// </summary>
        private int _firstPtTransDelay = 500;
        private float _sensorReading;
        /// <summary>
        /// Index into _freqList.Freq for the next sensor point. It is reset to 0 when a synchronous
        /// sweep starts and whenever a sweep wraps.
        /// </summary>
        private int _freqPointIndex;
        private StopWatch stopWatch = new StopWatch();
        /// <summary>
        /// Per-segment reader chosen by the ConfigToRead methods: GetVnaData, GetVnaAndPMData or
        /// GetVVMExtSrcData.
        /// </summary>
        private Action<int, DspConst.TRACE_PER_POINT[], int, IHamChannel> GetDataDelegate;
        private DspConst.FREQ_LIST _freqList;
        private bool _sensorInitialized;
        /// <summary>
        /// Starts as a no-op, so GetVnaAndPMDataPoint can call it before InitSensor has chosen the
        /// per-frequency detector switch.
        /// </summary>
        private Action<int> _selectiveSetDetectorDelegate = (index) => { };
        private DetectorRangeMode _detectorRange;

        /// <summary>
        /// Static, so all instances share it. It guards only _sweepTimeInMilliSeconds, which the
        /// data thread writes while other threads read it.
        /// </summary>
        private static Mutex mut = new Mutex();
        /// <summary>
        /// Static, and 1 until the data thread reads the hardware ADC maximum. A SamplesPerPoint
        /// set before that gives a normalization factor equal to the sample count, for example 6.
        /// </summary>
        private static int _ADCMax = 1;

        #endregion private variables

        #region constructor

        /// <summary>
        /// SamplesPerPoint and SynchronizeSweep are set before Init connects, so neither setter
        /// reaches the hardware yet. Six samples give an initial normalization factor of 6 while
        /// _ADCMax is still 1. The one-entry 50 MHz frequency list and the sweep count of 1 are
        /// used until a synchronous sweep and SetConfiguration replace them.
        /// </summary>
        public SonicHamSweepController()
        {
            this.g_ActiveChannel = new DspConst.ACTIVE_CHANNEL_CONFIG();
            this._sweepCountNeeded = 1;

            this._tickCount = 1;
            this._freqList = new DspConst.FREQ_LIST();
            this._freqList.Freq = new double[] { 50e6 };

            _sweepTimer = ApplicationTimers.Instance().Timers[AppTimerEnums.Sweep];
            this.SamplesPerPoint = 6;
            this.SynchronizeSweep = false;
            this.Init();
        }

        #endregion constructor

        /// <summary>
        /// Acts only if the data thread was created. It aborts the thread and then calls DeInit,
        /// which walks the channel collection that created the thread.
        /// </summary>
        ~SonicHamSweepController()
        {
            if (DataGenerationThread != null)
            {
                DataGenerationThread.Abort();
                this.DeInit();
            }
        }

        #region public members

        /// <summary>
        /// Reads the factory-frequency flag of the stored configuration; any nonzero value counts
        /// as true.
        /// </summary>
        public bool FactoryFreqSweepEnabled
        {
            get { return Convert.ToBoolean(this._sweepConfig.SweepFactoryFrequencies); }
        }

        /// <summary>
        /// Setting the sample count recomputes the normalization factor as samples times _ADCMax;
        /// for example, 6 samples with an ADC maximum of 1000 give 6000. While sensor reading is on
        /// it also re-sends the aperture, which then needs CurrentSensor to be set.
        /// </summary>
        internal float SamplesPerPoint
        {
            get { return this._samplesPerPoint; }
            set
            {
                this._samplesPerPoint = value;
                this._normalizationFactor = this._samplesPerPoint * _ADCMax;
                if (this.IncludePowerSensorReading)
                {
                    this.SetAperture();
                }
            }
        }

        public bool ExternalTriggerEnabled { get; set; }

        /// <summary>
        /// The list must not be empty and every entry must be a SonicVnaHamChannel, because each
        /// one is cast and subscribed to OnRawTraceData and the data thread reads the first entry.
        /// Setting the list again subscribes its channels again but starts no second thread.
        /// </summary>
        public List<IHamChannel> ChannelCollection
        {
            set
            {
                this.channelCollection = value;

                foreach (IHamChannel channel in this.channelCollection)
                {
                    SonicVnaHamChannel temp = (SonicVnaHamChannel)channel;

                    OnRawTraceData += temp.NotifyRawMeasurementData;
                }

                SonicVnaHamChannel activeChannel = (SonicVnaHamChannel)this.channelCollection[0];

                if (false == ThreadIsStarted)
                {
                    // The thread runs in the background, so it does not keep the process alive.
                    // Its managed ID is written to the hardware serial port as eight hex digits.
                    this.DataGenerationThread = new Thread2(this.DataFilterThread);
                    this.DataGenerationThread.IsBackground = true;
                    this.DataGenerationThread.Name = "SweepDataThread";
                    this.DataGenerationThread.Start();
                    ThreadIsStarted = true;

                    string threadMessageText = "SonicHam Sweep Controller ThreadID: " +
                                                             this.DataGenerationThread.ManagedThreadId.ToString("X8") + "\r\n";

                    if (this.SonicHW != null)
                    {
                        SonicHW.WriteToSerialPort(threadMessageText);
                    }   //if SonicHW != null
                } // if thread not started
            }
        }

        /// <summary>
        /// The data thread resets this to 0 at the start of each run and sets it again when the
        /// last point of a sweep is read.
        /// </summary>
        public long SweepTimeInMilliSeconds
        {
            get
            {
                mut.WaitOne();
                try
                {
                    return this._sweepTimeInMilliSeconds;
                }
                finally { mut.ReleaseMutex(); }
            }
            internal set
            {
                mut.WaitOne();
                try
                {
                    this._sweepTimeInMilliSeconds = value;
                }
                finally { mut.ReleaseMutex(); }
            }
        }

        #endregion public members

        #region private members

        /// <summary>
        /// Packs one segment into a DSP data message: a TRACE_HEAD at the start of m_Segment,
        /// followed by the segment's points copied field by field from PortBuffer. m_Segment_Words
        /// counts only the point bytes divided by four, not the header. Reading starts at
        /// TracePointOffset and wraps to index 0 at fileNumPoints; with offset 40, five points and
        /// fileNumPoints 42 it reads 40, 41, 0, 1, 2. The header plus the points must fit in the
        /// array allocated below.
        /// </summary>
        private unsafe Core.Ham.DspConst.PCMSG CreateMessage(long StartIndex, long StopIndex,
                                                             uint SweepCount,
                                                             long TracePointOffset,
                                                             int channelIndex,
                                                             uint drivingPort,
                                                             DspConst.TRACE_PER_POINT[] PortBuffer,
                                                             long fileNumPoints, uint SyncDisplay)
        {
            Core.Ham.DspConst.PCMSG rtnData = new Core.Ham.DspConst.PCMSG();
            rtnData.m_Segment = new uint[2223];

            rtnData.pcmsg_header.m_channel_Num = (uint)(channelIndex);
            rtnData.pcmsg_header.m_Id = 0;
            rtnData.pcmsg_header.m_Type = (uint)(Core.Ham.DspConst.DSP_CMDs.TYPE_DSP_DATA);
            rtnData.pcmsg_header.m_Start_Segment = 0;
            rtnData.pcmsg_header.m_Status = 3;
            rtnData.pcmsg_header.m_SubStatus = 4;
            rtnData.pcmsg_header.m_Value = 12.34;
            rtnData.pcmsg_header.m_Value_Type = default(Core.Ham.DspConst.DSP_DATA_TYPE);
            rtnData.pcmsg_header.m_Remain_Segment_Words = 0;


            int TracePerPointSize = Marshal.SizeOf(typeof(DspConst.TRACE_PER_POINT));

            // The range is inclusive: start 168 and stop 200 give 33 points.
            int NumberOfPoints = (int) StopIndex - (int)StartIndex + 1;
            int copyLen = TracePerPointSize * NumberOfPoints;
            rtnData.pcmsg_header.m_Segment_Words = (uint)(copyLen / Marshal.SizeOf(typeof(UInt32)));

            // The array is pinned so the header and point pointers stay valid while they are
            // written through.
            fixed (uint* rtnBuf = rtnData.m_Segment)
            {
                DspConst.TRACE_HEAD* pHead = (DspConst.TRACE_HEAD*)rtnBuf;

                pHead->SweepCount = SweepCount;
                pHead->Refchannel = (DspConst.PORT_NUM_TYPE)(drivingPort);
                pHead->TraceStartIndex = (uint)StartIndex;
                pHead->TraceStopIndex = (uint)StopIndex;
                pHead->Synchronize_Display = SyncDisplay;

                // Incrementing the head pointer steps past one whole TRACE_HEAD, so the points
                // begin right after the header.
                ++pHead;

                DspConst.TRACE_PER_POINT* TraceBufPtr = (DspConst.TRACE_PER_POINT*)pHead;

                //Calculate left overs from overage of points to act upon
                fixed (DspConst.TRACE_PER_POINT* FixedPortBuffer = PortBuffer)
                {
                    DspConst.TRACE_PER_POINT* dataPtr = (DspConst.TRACE_PER_POINT*)((long)FixedPortBuffer + (int)(TracePointOffset * sizeof(DspConst.TRACE_PER_POINT)));
                    //Copy the chunk size
                    for (int i = 0; i < NumberOfPoints; ++i)
                    {
                        // Only these five fields go into the message. The per-point
                        // measurementDirection and gainSettingBitmap stay in the buffer.
                        TraceBufPtr->a1 = dataPtr->a1;
                        TraceBufPtr->a2 = dataPtr->a2;
                        TraceBufPtr->b1 = dataPtr->b1;
                        TraceBufPtr->b2 = dataPtr->b2;
                        TraceBufPtr->pm = dataPtr->pm;
                        ++TraceBufPtr;
                        ++dataPtr;
                        //If over the max file number points, start back at zero index
                        if (dataPtr >= ((DspConst.TRACE_PER_POINT*)((long)FixedPortBuffer + (int)(fileNumPoints * sizeof(DspConst.TRACE_PER_POINT)))))
                        {
                            dataPtr = FixedPortBuffer;
                        }
                    }
                }
            }
            return rtnData;
        }

        #region private object variables

        /// <summary>
        /// Connects to the instrument chosen by the configured instrument name. The
        /// instrument-specific setup runs only when the driver ID matches KittyHawkNiosDriver.
        /// Measurements come from the shared FPGA measurement instance, and plain VNA reading is
        /// the default segment reader.
        /// </summary>
        private void Init()
        {
            this.g_ActiveChannel.ActiveChannel = new uint[16];

            this.channelIndex = 0;

            this.circularPorts = new FakeCircularPorts();

            this.drivingPort = DspConst.PORT_NUM_TYPE.fPORT_1;

            SonicHWLibFactory.InstrumentName = Common.Extensions.EnumExtension.ToEnum<SonicHWLibFactory.InstrumentEnum>(SystemConfigurable.InstrumentName.ToString());
            this.SonicHW = SonicHWLibFactory.GetSonicHwInterface();
            this.SonicHW.ConnectToSonic();

            if (SonicHW.GetDriverID() == KittyHawkNiosDriver)
            {
                SonicHW.RootFileSystemPath = Constants.S820ERootDirectory;
                SonicHW.InitPowerCalData();
                _ifCalibration = SonicHWLib.Sonic_uWaveVnaNios.ifCalibrationHandler.Instance();
                SonicHWLib.SonicHWLibFactory.GetSonicHwSystemInterface().EstablishInterpolationDelegate(false);
            }
            this.VNAMeasurement = VNAMeasurementFPGA.Instance;

            this.GetDataDelegate = this.GetVnaData;
        }

        /// <summary>
        /// Removes the subscriptions that the ChannelCollection setter added and closes the
        /// hardware connection. It reads channelCollection, which only that setter assigns.
        /// </summary>
        private void DeInit()
        {
            foreach (IHamChannel channel in this.channelCollection)
            {
                SonicVnaHamChannel temp = (SonicVnaHamChannel)channel;

                this.OnRawTraceData -= temp.NotifyRawMeasurementData;
            }

            this.VNAMeasurement = null;

            this.SonicHW.CloseConnection();
        }

        /// <summary>
        /// Handlers run synchronously on the data thread, so they finish before the next segment is
        /// read.
        /// </summary>
        private void OnTraceData(Core.Ham.DspConst.PCMSG rawData)
        {
            var gea = new GenericEventArgs { RawData = new RawDataImp(rawData) };

            if (this.onRawTraceData != null)
            {
                this.onRawTraceData(this, gea);
            }
        }

        #endregion private object variables

        #endregion private members

        #region public interface methods

        /// <summary>
        /// Advances the watchdog count. At ulong.MaxValue the post-increment has already wrapped to
        /// 0, and the assignment keeps it at 0.
        /// </summary>
        private void Tick()
        {
            if (this._tickCount++ == ulong.MaxValue) { this._tickCount = 0; }
        }

        /// <summary>
        /// Reports whether any Tick happened since the previous call and records the current count.
        /// For example, counts 5 then 7 give true, and a second call while the count is still 7
        /// gives false.
        /// </summary>
        public bool IsAlive()
        {
            bool rtn = this._tickCount != this._previousTickCount;
            this._previousTickCount = this._tickCount;

            return rtn;
        }

        /// <summary>
        /// Blocks until the data thread acknowledges the start, and returns at once if collection
        /// is already running. The thread waits for this event only after ChannelCollection has
        /// started it.
        /// </summary>
        public void Start()
        {
            try
            {
                if (!DataIsBeingCollected)
                {
                    sweepStartEvent.Set();
                    ackSweepStartedEvent.WaitOne();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Waits in 100 ms slices for the data thread's acknowledgement. Each pass ends any wait on
        /// the external trigger, so a thread blocked in HandleWaitOnExternalTrigger can reach its
        /// stop check. After the acknowledgement it polls the hardware every millisecond until the
        /// hardware no longer reports busy.
        /// </summary>
        private void WaitPendingStop()
        {
            this.pendingStopEvent.Set();

            do
            {
                if (this.ExternalTriggerEnabled)
                {
                    this.SonicHW.TerminateWaitOnExternalTrigger();
                }
            } while (!this.ackPendingStopEvent.WaitOne(100, false));

            int remainingSweep = 0;
            while (this.SonicHW.Busy(ref remainingSweep)) { Thread.Sleep(1); }
        }

        /// <summary>
        /// Resetting sweepStartEvent first drops a start the thread has not taken yet. When nothing
        /// is being collected, nothing would acknowledge a stop, so it returns without the
        /// handshake.
        /// </summary>
        public void Stop()
        {
            try
            {
                this.sweepStartEvent.Reset();
                if (!DataIsBeingCollected) { return; }
                WaitPendingStop();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// The flag makes the data thread call SonicHW.Hold instead of StopSweep when it leaves the
        /// sweep loop. UnHold clears the flag before starting again.
        /// </summary>
        public void Hold()
        {
            this.HoldSweep = true;
            this.Stop();
        }

        public void UnHold()
        {
            this.HoldSweep = false;
            this.Start();
        }

        /// <summary>
        /// Stores the flag as 0 or 1 and pushes the whole stored configuration back through
        /// SetConfiguration.
        /// </summary>
        public void SetFactoryFreqSweep(bool isOn)
        {
            this._sweepConfig.SweepFactoryFrequencies = Convert.ToUInt16(isOn);
            this.SetConfiguration(this._sweepConfig);
        }

        /// <summary>
        /// Publishes the segment size and point count to the shared SweepConfig, reallocates the
        /// segment buffer and tells the active channel its segment size. The segment range is
        /// cleared until the data thread sets it at the next start, and ChannelCollection must
        /// already be set.
        /// </summary>
        public void SetPointsToCollect(uint samplesPerPoint, uint numOfPts)
        {
            int pointsToCollect = this.CalculatePointsToCollect(samplesPerPoint, numOfPts);

            Core.Ham.SweepConfig.PointToCollect = pointsToCollect;
            Core.Ham.SweepConfig.NumberOfDataPoint = numOfPts;

            this.port1Data = new DspConst.TRACE_PER_POINT[pointsToCollect];

            ((Ham.Vna.SonicVnaHamChannel)this.channelCollection[channelIndex]).NumProcessPoints = pointsToCollect;

            this.SegmentStartIndex = 0;
            this.SegmentStopIndex = 0;
        }

        /// <summary>
        /// Calculates the number of points to collect as defined by the interface
        /// for the DSP based on the known states of the hardware.
        /// </summary>
        /// <param name="samplesPerPoint">The number of samples per point</param>
        /// <param name="numOfPts">The requested number of points in the sweep</param>
        /// <returns>The number of points to collect</returns>
        private int CalculatePointsToCollect(uint samplesPerPoint, uint numOfPts)
        {
            const uint CW_POINTS_PER_SEGMENT = 21;
            const uint CC_POINTS_PER_SEGMENT = 51;
            const uint CW_POINTS_PER_SYNC_SEGMENT = 101;
            const uint MAX_POINTS_BEFORE_AUTO_CC = 2065; // per DSP MAX_NUM_PTS + 1
            const uint MAX_THRESHOLD_FOR_AUTO_CW = 517; // because:  BW factor=decrease @ 259 pts & need at least 2 segments
            const uint MAX_POINTS_FOR_SYNC_SWEEP_SEGMENTS = 259; // because: BW factor = decrease @ 259
            const uint MAX_SAMPLES_PER_POINT_FOR_CC = 300;

            // Worked cases without a sensor: 201 points give 21 * 2 = 42. For 401 points, 6
            // samples per point give 51 * 2 = 102 and 300 or more samples give 42. 1001 points
            // give 102, and 4001 points give 101. numBytesOfPts acts only as a factor of 2.
            int rtnPts;
            int numBytesOfPts = 2;

            // This check has to come first. A sensor reading takes time for every point, so sensor
            // sweeps use the 21-point chunk unless the sweep has fewer points than that.
            if (this.IncludePowerSensorReading)
            {
                // With a sensor and an 11-point sweep, 21 exceeds 11, so the shortening rule below
                // turns it into 1.
                rtnPts = (int)CW_POINTS_PER_SEGMENT;
            }

            else if (numOfPts <= MAX_POINTS_FOR_SYNC_SWEEP_SEGMENTS) { rtnPts = (int)CW_POINTS_PER_SEGMENT * numBytesOfPts; }
            else if (numOfPts <= MAX_THRESHOLD_FOR_AUTO_CW) { rtnPts = (samplesPerPoint < MAX_SAMPLES_PER_POINT_FOR_CC) ? (int)CC_POINTS_PER_SEGMENT * numBytesOfPts : (int)CW_POINTS_PER_SEGMENT * numBytesOfPts; }
            else if (numOfPts < MAX_POINTS_BEFORE_AUTO_CC) { rtnPts = (int)CC_POINTS_PER_SEGMENT * numBytesOfPts; }
            else { rtnPts = (int)CW_POINTS_PER_SYNC_SEGMENT; }

            // VNA will produce the correct number of points, but we won't be able to provide a large enough buffer if total is smaller than a segment
            if (numOfPts < rtnPts)
            {
                // A sweep shorter than the chosen size falls to a tenth of its point count, using
                // integer division. For example, 11 points first give 42 and then 11 / 10 = 1,
                // while 5 points give 0, which is raised to 1 below.
                rtnPts = (int)numOfPts / 10;
            }

            if (rtnPts < 1) { rtnPts = 1; }

            return rtnPts;
        }

        /// <summary>
        /// Sends the stored configuration to the hardware again as it is. Its SweepCount is doubled
        /// for dual-direction sweeps, as in SetConfiguration.
        /// </summary>
        public void ResendSweepConfig()
        {
            // The doubled count goes only into the structure sent to the hardware. _sweepConfig
            // and _sweepCountNeeded keep their values.
            clsSweepConfigStruct lclsSweepConfigStruct = new clsSweepConfigStruct(this._sweepConfig);
            SweepConfigStruct lSweepConfigStruct = lclsSweepConfigStruct.Config;
            lSweepConfigStruct.SweepCount = (ushort)((this._sweepConfig.SweepDir == (uint)DspConst.SWEEP_DIR.DUAL_DIR_SWEEP) ? 2 * this._sweepConfig.SweepCount : this._sweepConfig.SweepCount);

            // A discrete frequency list is sent before PrepareForStartSweep, in the same order
            // SetConfiguration uses.
            if (lclsSweepConfigStruct.Config.baseConfig.SweepFactoryFrequencies == (uint)DataList.FREQ_DISCRETE)
            {
                this.SonicHW.SetDiscreteFreqList(lclsSweepConfigStruct.DiscreteFrequencyList);
            }
            this.SonicHW.PrepareForStartSweep(lSweepConfigStruct);
        }

        /// <summary>
        /// Order matters here. The range comparison and the arming of sensor validation must run
        /// before _sweepConfig is overwritten at the end, and SetPointsToCollect reads
        /// IncludePowerSensorReading.
        /// </summary>
        public void SetConfiguration(DspConst.SWEEP_CONFIG config)
        {
            if (this.IncludePowerSensorReading && FreqSweepRangeChanged(config))
            {
                this.ValidateSensorFreqDelegate = this.ValidateSensorAgainstConfiguration;
            }

            // Dual-direction sweeps count each direction separately; for example, SweepCount 3
            // becomes 6 sweeps to collect.
            this._sweepCountNeeded = (config.SweepDir == (uint)DspConst.SWEEP_DIR.DUAL_DIR_SWEEP) ? 2 * config.SweepCount : config.SweepCount;
            this.SetPointsToCollect(config.SamplesPerPoint, config.NumberOfPoints);

            // The stored configuration then holds SweepType 0, so the data thread never ends such
            // a run on the sweep count. Instead it resets the count and re-arms the trigger wait.
            if (config.SweepType == ExternalTriggeredSweep)
            {
                this.ExternalTriggerEnabled = true;
                config.SweepType = 0;      //Switch to Continuous mode since this is software triggered mode using ext.lines as trigger
            }
            else
            {
                this.ExternalTriggerEnabled = false;
            }
            this.SonicHW.ExternalTriggerEnabled = this.ExternalTriggerEnabled;
            clsSweepConfigStruct lclsSweepConfigStruct = new clsSweepConfigStruct(config);
            SweepConfigStruct lSweepConfigStruct = lclsSweepConfigStruct.Config;
            lSweepConfigStruct.SweepCount = (ushort)this._sweepCountNeeded;

            if (lclsSweepConfigStruct.Config.baseConfig.SweepFactoryFrequencies == (uint)DataList.FREQ_DISCRETE)
            {
                this.SonicHW.SetDiscreteFreqList(lclsSweepConfigStruct.DiscreteFrequencyList);
            }
            this.SonicHW.PrepareForStartSweep(lSweepConfigStruct);

            // Applied after PrepareForStartSweep. In sensor mode this also re-sends the aperture.
            this.SamplesPerPoint = config.SamplesPerPoint;
            this._sweepConfig = config;
        }

        /// <summary>
        /// A stored start and stop that are both essentially zero count as no previous range, so
        /// the first configuration never arms validation here. Otherwise a change at either end of
        /// the range does.
        /// </summary>
        private bool FreqSweepRangeChanged(DspConst.SWEEP_CONFIG config)
        {
            if (Comparison.EssentiallyEqual(this._sweepConfig.StartFrequency, 0) && Comparison.EssentiallyEqual(this._sweepConfig.StopFrequency, 0))
            {
                return false;
            }
            return !(Comparison.EssentiallyEqual(config.StartFrequency, this._sweepConfig.StartFrequency)) || !(Comparison.EssentiallyEqual(config.StopFrequency, this._sweepConfig.StopFrequency));
        }

        public DspConst.SWEEP_CONFIG GetConfiguration()
        {
            return this._sweepConfig;
        }

        /// <summary>
        /// IncludePowerSensorReading is set before SetPointsToCollect so that the sensor segment
        /// size is chosen, and the change also re-sends the sweep configuration. Validation is
        /// cleared before connecting, and InitSensor re-arms it after a successful connection. If
        /// the first connection fails, the same sensor is tried once more; a second failure only
        /// logs a timeout and leaves the sensor reader delegate in place.
        /// </summary>
        public void ConfigToReadSensor()
        {
            this.NotifyNewData = true;
            this.SynchronizeSweep = true;
            this.IncludePowerSensorReading = true;
            this.SetPointsToCollect(this._sweepConfig.SamplesPerPoint, this._sweepConfig.NumberOfPoints);
            this.GetDataDelegate = this.GetVnaAndPMData;

            // Assigning CurrentSensor moves the attach and detach handlers onto this sensor.
            this.CurrentSensor = this.PowerSensor;
            this.ValidateSensorFreqDelegate = null;
            if (!this.CurrentSensor.TryConnectingToSensor())
            {
                this.GetDataDelegate = this.GetVnaAndPMData;

                this.CurrentSensor = this.PowerSensor;
                if (!this.CurrentSensor.TryConnectingToSensor())
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.SensorTimeout_NoUsb);
                }
                else
                {
                    this.InitSensor();
                }
            }
            else
            {
                this.InitSensor();
            }
            this.VNAMeasurement.MeasurementMode = VnaMeasurementMode.Normal;
        }

        /// <summary>
        /// Plain VNA mode: a list sweep with no sensor. _sensorInitialized is cleared so that the
        /// next sensor mode runs a full InitSensor.
        /// </summary>
        public void ConfigToReadVnaData()
        {
            this.NotifyNewData = true;
            this.SynchronizeSweep = false;
            this.IncludePowerSensorReading = false;
            this.SetPointsToCollect(this._sweepConfig.SamplesPerPoint, this._sweepConfig.NumberOfPoints);

            this.CurrentSensor = null;
            this.GetDataDelegate = this.GetVnaData;
            this._sensorInitialized = false;
            this.VNAMeasurement.MeasurementMode = VnaMeasurementMode.Normal;
            this.ValidateSensorFreqDelegate = null;
        }

        /// <summary>
        /// Internal VVM mode differs from plain VNA mode only in using a synchronous sweep and a
        /// different measurement mode.
        /// </summary>
        public void ConfigToReadIntVVMData()
        {
            this.NotifyNewData = true;
            this.IncludePowerSensorReading = false;
            this.SynchronizeSweep = true;
            this.SetPointsToCollect(this._sweepConfig.SamplesPerPoint, this._sweepConfig.NumberOfPoints);

            this.CurrentSensor = null;
            this.GetDataDelegate = this.GetVnaData;
            this._sensorInitialized = false;

            this.VNAMeasurement.MeasurementMode = VnaMeasurementMode.VVM_INT;
            this.ValidateSensorFreqDelegate = null;
        }

        /// <summary>
        /// External-source VVM mode uses a list sweep and the reader that reports a missing
        /// reference signal and holds back those segments.
        /// </summary>
        public void ConfigToReadExtVVMData()
        {
            this.NotifyNewData = true;
            this.IncludePowerSensorReading = false;
            this.SynchronizeSweep = false;
            this.SetPointsToCollect(this._sweepConfig.SamplesPerPoint, this._sweepConfig.NumberOfPoints);

            this.CurrentSensor = null;
            this.GetDataDelegate = this.GetVVMExtSrcData;
            this._sensorInitialized = false;

            this.VNAMeasurement.MeasurementMode = VnaMeasurementMode.VVM_EXT;
            this.ValidateSensorFreqDelegate = null;
        }

        //This event could block if subscribers are not very careful.  Keep it fast!
        public event EventHandler OnRawTraceData
        {
            // Add and remove lock on this instance, so subscription changes from several threads
            // do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.onRawTraceData += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.onRawTraceData -= value;
            }
        }

        #endregion public interface methods

        #region private helper methods

        /// <summary>
        /// Arming the wait clears the hardware trigger event, so only a trigger that arrives after
        /// arming releases HandleWaitOnExternalTrigger.
        /// </summary>
        private bool WaitOnExternalTrigger
        {
            get { return this._waitOnExternalTrigger; }
            set
            {
                this._waitOnExternalTrigger = value;
                if (this._waitOnExternalTrigger) 
                {
                    this.SonicHW.ExternalTriggerEvent.Reset();
                }
            }
        }

        /// <summary>
        /// Runs on the data thread before the first sweep. It replaces the shared _ADCMax with the
        /// hardware value and recomputes the factor; for example, 6 samples with an ADCMax of 2048
        /// give 12288.
        /// </summary>
        private void InitNormalizationFactors()
        {
            _ADCMax = this.SonicHW.ADCMax;
            this._normalizationFactor = this._samplesPerPoint * _ADCMax;

            if (!this.SonicHW.IsRev2HW)
            {
                this._below10MHzNormalizationFactor = 3000 * _ADCMax;
            }
        }

        /// <summary>
        /// Set at each sweep start, so GetVnaAndPMDataPoint waits _firstPtTransDelay before the
        /// first sensor reading.
        /// </summary>
        private bool IsFirstFrequencyPoint { get; set; }
        private int NumChannelPoints
        {
            get
            {
                return this.channelCollection[this.channelIndex].NumPoints;
            }
        }

        /// <summary>
        /// Runs for the life of the controller. Each outer pass stops or holds the hardware,
        /// acknowledges a pending stop, then idles until Start. Each inner pass reads one segment
        /// through GetDataDelegate, packs it with CreateMessage, raises it, and moves the segment
        /// range on. The inner loop ends when a single-sweep run completes, the data look corrupt
        /// or a stop is requested.
        /// </summary>
        private void DataFilterThread()
        {
            this.InitNormalizationFactors();
            IHamChannel activeChannel = this.channelCollection[channelIndex];
            SonicVnaHamChannel temp = (SonicVnaHamChannel)activeChannel;
            int pointsToProcess = temp.NumProcessPoints;
            // The number of measurements to return is set once here, from the segment size at the
            // time the thread starts.
            this.VNAMeasurement.NumberMeasurementsToReturn = pointsToProcess;

            this.port1Data = new DspConst.TRACE_PER_POINT[pointsToProcess];
            while (!this._abortThread)
            {
                this.Tick();

                // Hold leaves the hardware held for a later UnHold; otherwise the sweep is
                // stopped.
                if (this.HoldSweep) { this.SonicHW.Hold(); } else { this.SonicHW.StopSweep(); }
                
                this.DataIsBeingCollected = false;
                temp.SweepCount = 0;

                // A stop that broke the inner loop is acknowledged here, after the hardware has
                // been stopped or held.
                if (this._stopSweepPending)
                {
                    this.ackPendingStopEvent.Set();
                }

                // Waiting in 2 s slices keeps the watchdog ticking while idle. It also
                // acknowledges stop requests that arrive while no sweep runs, so their caller is
                // released.
                while (!sweepStartEvent.WaitOne(2000, false))
                {
                    this.Tick();
                    if (pendingStopEvent.WaitOne(0, false))
                    {
                        this.ackPendingStopEvent.Set();
                    }
                }
                this._sweepTimer.Stop();
                this._sweepTimer.Reset();
                this._sweepTimer.Start();

                this.DataIsBeingCollected = true;
                this.ackSweepStartedEvent.Set();
                SweepTimeInMilliSeconds = 0;

                // A synchronous sweep needs the frequency list before it starts, because the
                // sensor reader sets the sensor to each point's frequency. Pending sensor
                // validation runs once the sweep has started.
                if (this.SynchronizeSweep)
                {
                    this.GetFrequencyList(ref this._freqList);
                    this.IsFirstFrequencyPoint = true;
                    this.SonicHW.StartSynchronousSweep();
                    if (this.IncludePowerSensorReading && this.ValidateSensorFreqDelegate != null) { this.ValidateSensorFreqDelegate(); }
                    this._freqPointIndex = 0;
                }
                else
                {
                    this.SonicHW.StartListSweep();
                }

                // Each run clears the measurement source and any stale stop flag. It then covers
                // points 0 to segment size minus 1, with display sync on for the first segment.
                this.VNAMeasurement.ResetVNAMeasurements();
                this._stopSweepPending = false;

                this.SegmentStartIndex = 0;
                this.SegmentStopIndex = temp.NumProcessPoints - 1;
                pointsToProcess = temp.NumProcessPoints;
                this._syncDisplay = 1; // New graph sweep so need to sync display
                WaitOnExternalTrigger = this.ExternalTriggerEnabled;

                this.VNAMeasurement.TotalPointsInSweep = (ushort)temp.NumPoints;
                while (!this._abortThread)
                {
                    if (!this._sweepTimer.IsRunning) { this._sweepTimer.Start(); }

                    // The channel and its point count are read again for every segment.
                    IHamChannel channel = this.channelCollection[this.channelIndex];
                    temp = (SonicVnaHamChannel)channel;
                    int np = temp.NumPoints;

                    //Does the further processing needing to occur
                    this.GetDataDelegate(np, this.port1Data, pointsToProcess, channel);

                    // Corrupt data restarts the run. Setting sweepStartEvent lets the outer loop
                    // start a new sweep at once without a Start call, and IsPendingStop takes up
                    // any stop request so that it is still acknowledged.
                    if (this.VNAMeasurement.DataAppearsCorrupt)
                    {
                        MessageCenter.Instance.LogMessage(SourceEnum.HAM, "Measurement data appears to be corrupted", MessageEnum.CommunicationContentError);
                        this.sweepStartEvent.Set();
                        this.IsPendingStop();
                        break;
                    }

                    // A stop seen inside the reader leaves the partly filled segment unsent.
                    if (this._stopSweepPending) { break; }

                    Core.Ham.DspConst.PCMSG rtn;
                    try
                    {
                        // The buffer is read from offset 0, with the segment size as the wrap
                        // length, so the message points come straight from the start of the
                        // buffer.
                        rtn = this.CreateMessage(this.SegmentStartIndex, this.SegmentStopIndex,
                                                  (uint)temp.SweepCount, 0, this.channelIndex,
                                                  (uint)drivingPort, this.port1Data, (uint)temp.NumProcessPoints, (uint)this._syncDisplay);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        throw;
                    }
                    
                    // The queue counter rises for every packed segment, whether or not
                    // NotifyNewData lets it be raised.
                    ApplicationCounters.Instance().Counters[AppCounterEnums.VnaRawDataQueue].Value++;

                    if (this.NotifyNewData) { this.OnTraceData(rtn); }

                    // Sleep(0) gives the processor to other ready threads between segments.
                    Thread.Sleep(0);
                    this.Tick();
                    this._syncDisplay = 0;

                    // Worked case with 201 points and segments of 42: 0-41, 42-83, 84-125,
                    // 126-167, then 168-209 clamped to 168-200 with 33 points. The next step gives
                    // start 210, which wraps to 0-41 and counts one finished sweep. With 43
                    // points, the second segment starts at 42, the last point, and covers only
                    // that point.
                    this.SegmentStartIndex += temp.NumProcessPoints;
                    this.SegmentStopIndex += temp.NumProcessPoints;
                    if (this.SegmentStartIndex > np - 1)
                    {
                        this.SegmentStartIndex = 0;
                        this.SegmentStopIndex = temp.NumProcessPoints - 1;
                        this.IsFirstFrequencyPoint = true;
                        pointsToProcess = temp.NumProcessPoints;
                        ++(temp.SweepCount);

                        // Only single sweeps end the run when the needed count is reached.
                        // Continuous and trigger-paced runs reset the count and re-arm the trigger
                        // wait.
                        if ((this._sweepConfig.SweepType == SingleSweep) && (temp.SweepCount == this._sweepCountNeeded))
                        {
                            this.IsPendingStop();
                            break;
                        }

                        if (temp.SweepCount == this._sweepCountNeeded) { temp.SweepCount = 0; WaitOnExternalTrigger = this.ExternalTriggerEnabled; } // Do not want to wait for last sweep
                        this._freqPointIndex = 0;
                    }
                    else if (this.SegmentStartIndex == np - 1) // Do not want to go beyond last sweep
                    {
                        this.SegmentStopIndex = this.SegmentStartIndex;
                        pointsToProcess = 1;
                    }
                    else if (this.SegmentStopIndex > np - 1)
                    {
                        this.SegmentStopIndex = np - 1;
                        pointsToProcess = this.SegmentStopIndex - this.SegmentStartIndex + 1;
                    }
                    temp.StartIndex = this.SegmentStartIndex;
                    temp.StopIndex = this.SegmentStopIndex;

                    if (temp.StopIndex >= np)
                    {
                        throw new InvalidOperationException("numpoint and stop index doesn't  not match");
                    }
                    // Checked after the range update, so a stop between segments is acknowledged
                    // by the outer loop.
                    if (this.IsPendingStop()) { break; }
                } // while we have data
            } // while this is not a thread abort
            // Signals that the thread has left both loops.
            this._signalThreadExitEvent.Set();
        }

        /// <summary>
        /// Fills up to pointsToProcess buffer entries starting at index 0, with one trigger wait
        /// per segment while the wait is armed. Reading stops early when a stop is pending, or when
        /// the hardware point number reaches the last point of the sweep, so a segment never runs
        /// past the sweep end. Each point with any lock-fail bit set raises a lock-failure message
        /// to the channel.
        /// </summary>
        private void GetVnaData(int np, DspConst.TRACE_PER_POINT[] myPortBuffer, int pointsToProcess, IHamChannel channel)
        {
            if (this.WaitOnExternalTrigger) { this.HandleWaitOnExternalTrigger(); }
            if (this.IsPendingStop()) { return; }

            for (int i = 0; i < pointsToProcess; ++i)
            {
                this.GetVnaDataPoint(np, ref myPortBuffer[i]);

                if (this.myData.MeasBase.LockFail != 0)
                {
                    channel.NotifyRawMessage(this, new LockFailureEventArgs(this.myData.MeasBase.LockFail, this.myData.MeasBase.PointNumber));
                }

                if (this.myData.MeasBase.PointNumber == np - 1) { return; }
                if (this.IsPendingStop()) { return; }
            }
        }

        /// <summary>
        /// Same flow as GetVnaData, plus one sensor reading per point. Here the last-point return
        /// comes before the lock-failure check, so a lock failure on the sweep's last point is not
        /// reported.
        /// </summary>
        private void GetVnaAndPMData(int np, DspConst.TRACE_PER_POINT[] myPortBuffer, int pointsToProcess, IHamChannel channel)
        {
            if (this.WaitOnExternalTrigger) { this.HandleWaitOnExternalTrigger(); }
            if (this.IsPendingStop()) { return; }

            for (int i = 0; i < pointsToProcess; ++i)
            {
                this.GetVnaAndPMDataPoint(np, ref myPortBuffer[i]);
                if (this.myData.MeasBase.PointNumber == np - 1) { return; }
                if (this.myData.MeasBase.LockFail != 0)
                {
                    channel.NotifyRawMessage(this, new LockFailureEventArgs(this.myData.MeasBase.LockFail, this.myData.MeasBase.PointNumber));
                }
                if (this.IsPendingStop()) { return; }
            }
        }

        /// <summary>
        /// When false, DataFilterThread still packs segments but does not raise them. Every
        /// ConfigToRead method sets it back to true.
        /// </summary>
        public bool NotifyNewData { get; set; }

        /// <summary>
        /// Unlike the other readers, this one has no trigger wait and no last-point return.
        /// NotifyNewData is set true for each segment and cleared if any point lacks a reference
        /// signal, so that segment is not raised. Worked case: LockFail 0x88 reports no signal and
        /// filters to 0, so no lock failure follows; 0x89 reports no signal and then a lock failure
        /// with value 1.
        /// </summary>
        private void GetVVMExtSrcData(int np, DspConst.TRACE_PER_POINT[] myPortBuffer, int pointsToProcess, IHamChannel channel)
        {
            this.NotifyNewData = true;

            for (int i = 0; i < pointsToProcess; ++i)
            {
                this.GetVnaDataPoint(np, ref myPortBuffer[i]);
                if (!ReferenceSignalDetected(this.myData.MeasBase.LockFail))
                {
                    this.NotifyNewData = false;
                    channel.NotifyRawMessage(this, new NoSignalEventArgs());
                }
                this.FilterLockErrors(this.myData.MeasBase.LockFail);

                if (this.myData.MeasBase.LockFail != 0)
                {
                    channel.NotifyRawMessage(this, new LockFailureEventArgs(this.myData.MeasBase.LockFail, this.myData.MeasBase.PointNumber));
                }

                if (this.IsPendingStop()) { return; }
            }
        }

        /// <summary>
        /// This function is designed to keep porting the DSP code to the C# layer.
        /// It is meant to act as a placeholder to access and test the more abstract function on the HW side.
        /// </summary>
        private bool ReferenceSignalDetected(ushort lockFail)
        {
            const ushort NORMAL_REF_LEVEL_DETECTED = 0x80; // 128
            const ushort NORMAL_VVM_LEVEL_DETECTED = 0x08; // 8

            bool returnValue = true;

            // Either bit marks a missing signal: 0x80 alone or 0x08 alone gives false, and 0x01
            // gives true.
            if (((lockFail & NORMAL_REF_LEVEL_DETECTED) == NORMAL_REF_LEVEL_DETECTED) || ((lockFail & NORMAL_VVM_LEVEL_DETECTED) == NORMAL_VVM_LEVEL_DETECTED))
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// This function is designed to keep porting the DSP code to the C# layer.
        /// It is meant to act as a placeholder to access and test the more abstract function on the HW side.
        /// </summary>
        private void FilterLockErrors(ushort lockFail)
        {
            // Clears the bits on the stored measurement itself, which the caller reads right after
            // this.
            this.myData.MeasBase.LockFail = (ushort)(this.myData.MeasBase.LockFail & ~integratorError);
            this.myData.MeasBase.LockFail = (ushort)(this.myData.MeasBase.LockFail & ~IFLockError);
        }

        /// <summary>
        /// Copies field by field into the shared myData, which the readers and NormalizeVnaData
        /// read after each point.
        /// </summary>
        private static void CopyRawVnaData(ref VNAMeasurementData source, ref VNAMeasurementData target)
        {
            target.MeasBase.PointNumber             = source.MeasBase.PointNumber;
            target.MeasBase.LockFail                = source.MeasBase.LockFail;
            target.MeasBase.RFGainBitmap            = source.MeasBase.RFGainBitmap;
            target.MeasBase.IFGainValue             = source.MeasBase.IFGainValue;
            target.MeasBase.IncdReal                = source.MeasBase.IncdReal;
            target.MeasBase.IncdImag                = source.MeasBase.IncdImag;
            target.MeasBase.ReflReal                = source.MeasBase.ReflReal;
            target.MeasBase.ReflImag                = source.MeasBase.ReflImag;
            target.MeasBase.MeasurementDirection    = source.MeasBase.MeasurementDirection;
            target.MeasBase.Reserved                = source.MeasBase.Reserved;

            target.Meas_Good                        = source.Meas_Good;
            target.GainSetting                      = source.GainSetting;
            target.TransReal                        = source.TransReal;
            target.TransImag                        = source.TransImag;
            target.InvertPhase                      = source.InvertPhase;
            target.Frequency                        = source.Frequency;
        }

        /// <summary>
        /// Reads one measurement, normalizes it into pDest, applies gain correction on KittyHawk,
        /// and returns the point's frequency. A failed read is only logged at debug level, and the
        /// values copied from the fresh structure are still used.
        /// </summary>
        private double GetVnaDataPoint(int np, ref DspConst.TRACE_PER_POINT pDest)
        {
            VNAMeasurementData lraw = new VNAMeasurementData();

            if (!this.VNAMeasurement.GetNextMeasurement(ref lraw)) { MessageCenter.Instance.LogDebugMessage("SonicHamSweepController", "Unable to get Measurement Data", MessageTypeEnum.Info); }

            CopyRawVnaData(ref lraw, ref this.myData);

            // Corrupt data keeps the previous driving port, so the port mapping below does not
            // follow a bad direction.
            if (!this.VNAMeasurement.DataAppearsCorrupt)
            {
                pDest.measurementDirection = this.myData.MeasBase.MeasurementDirection;
                this.drivingPort = (DspConst.PORT_NUM_TYPE)this.myData.MeasBase.MeasurementDirection;
            }

            //Normalize the data based on gain settings
            if (SystemConfigurable.InstrumentName == ZENDARO.Configurable.InstrumentEnum.KittyHawk)
            {
                this.NormalizeVnaData(ref pDest, this._normalizationFactor);
                //Sensitive gain setting, apply gain correction
                if ((this.myData.GainSetting & SENSITIVE_GAIN_SETTING) == SENSITIVE_GAIN_SETTING)
                {
                    // With port 1 driving, b2 is the transmission receiver, so b2 is the one
                    // corrected. A GainSetting of 3 also passes the reflect check below and
                    // corrects both receivers.
                    if (drivingPort == DspConst.PORT_NUM_TYPE.fPORT_1)
                    {
                        this.ApplyGainCorrection(this.myData, drivingPort, ref pDest.b2);
                    }
                    else
                    {
                        this.ApplyGainCorrection(this.myData, drivingPort, ref pDest.b1);
                    }
                }
                //Sensitive Gain Reflective, apply gain correction
                if ((this.myData.GainSetting & SENSITIVE_REFLECT_GAIN_SETTING) == SENSITIVE_REFLECT_GAIN_SETTING)
                {
                    // The reflect bit corrects the driving port's own receiver: b1 for port 1 and
                    // b2 for port 2.
                    if (drivingPort == DspConst.PORT_NUM_TYPE.fPORT_1)
                    {
                        this.ApplyGainCorrection(this.myData, drivingPort, ref pDest.b1);
                    }
                    else
                    {
                        this.ApplyGainCorrection(this.myData, drivingPort, ref pDest.b2);
                    }
                }
            }
            else
            {
                this.NormalizeVnaData(ref pDest, this._normalizationFactor);
            }

            pDest.gainSettingBitmap = this.myData.GainSetting;

            pDest.pm = 0.00001f; //-100dBm

            //Calculate Sweep Time
            if (this.myData.MeasBase.PointNumber == 0)
            {
                // Sweep time runs from the point numbered 0 to the last point. A sweep joined
                // partway through gets no new time until the timer has been started at a point 0.
                sweepTimer.Go();
            }
            if (this.myData.MeasBase.PointNumber == np - 1)
            {
                this.SweepTimeInMilliSeconds = sweepTimer.Elapsed_ms();
            }

            return this.myData.Frequency;
        }

        /// <summary>
        /// Divides the incident, reflected and transmitted readings by the factor and stores them
        /// under the driving port's fields. With port 1 driving, incident goes to a1, reflected to
        /// b1 and transmitted to b2; port 2 mirrors that. The other port's incident field is not
        /// written. Example: IncdReal 1200 with a factor of 6 gives a1.real 200.
        /// </summary>
        private void NormalizeVnaData(ref DspConst.TRACE_PER_POINT pDest, float normalizationFactor)
        {
            //Port 1 driving PM, Port 2 reading PM
            if (drivingPort == DspConst.PORT_NUM_TYPE.fPORT_1)
            {
                pDest.a1.real = Convert.ToSingle(this.myData.MeasBase.IncdReal / normalizationFactor);
                pDest.a1.imag = Convert.ToSingle(this.myData.MeasBase.IncdImag / normalizationFactor);
                pDest.b1.real = Convert.ToSingle(this.myData.MeasBase.ReflReal / normalizationFactor);
                pDest.b1.imag = Convert.ToSingle(this.myData.MeasBase.ReflImag / normalizationFactor);
                pDest.b2.real = Convert.ToSingle(this.myData.TransReal / normalizationFactor);
                pDest.b2.imag = Convert.ToSingle(this.myData.TransImag / normalizationFactor);
            }
            //Port 2 driving PM, Port 1 reading PM
            else
            {
                pDest.a2.real = Convert.ToSingle(this.myData.MeasBase.IncdReal / normalizationFactor);
                pDest.a2.imag = Convert.ToSingle(this.myData.MeasBase.IncdImag / normalizationFactor);
                pDest.b2.real = Convert.ToSingle(this.myData.MeasBase.ReflReal / normalizationFactor);
                pDest.b2.imag = Convert.ToSingle(this.myData.MeasBase.ReflImag / normalizationFactor);
                pDest.b1.real = Convert.ToSingle(this.myData.TransReal / normalizationFactor);
                pDest.b1.imag = Convert.ToSingle(this.myData.TransImag / normalizationFactor);
            }
        }

        /// <summary>
        /// Multiplies one receiver value by a calibration ratio chosen by frequency and port, using
        /// the ratio's conjugate when InvertPhase is 1. Points at or below 10 MHz use the If280K
        /// ratios and higher ones the If3p5M ratios; port 2 uses the Rev ratio and any other port
        /// the Fwd ratio. Example: value (2, 0) times ratio (0.5, 0.5) gives (1, 1), and with the
        /// conjugate (0.5, -0.5) it gives (1, -1).
        /// </summary>
        private void ApplyGainCorrection(VNAMeasurementData myData, DspConst.PORT_NUM_TYPE portNum, ref DspConst.CMPLX param)
        {
            const uint WITHOUT_INVERTING_PHASE = 0;
            const uint WITH_INVERTING_PHASE = 1;

            // Any InvertPhase other than 0 or 1 is treated as 0, meaning no conjugate.
            if ((myData.InvertPhase != WITH_INVERTING_PHASE) && (myData.InvertPhase != WITHOUT_INVERTING_PHASE)) { myData.InvertPhase = WITHOUT_INVERTING_PHASE; }

            Complex localGainCorr;

            if (myData.Frequency <= 10000000)
            {
                switch (portNum)
                {
                    case DspConst.PORT_NUM_TYPE.fPORT_2:
                        localGainCorr = (myData.InvertPhase == WITHOUT_INVERTING_PHASE) ? new Complex(_ifCalibration.If280K_ReceiverGainRatio_Rev) : new Complex(_ifCalibration.If280K_ReceiverGainRatio_Rev.Conjugate());
                        break;
                    //Default just use port 1
                    case DspConst.PORT_NUM_TYPE.fPORT_1:
                    default:
                        localGainCorr = (myData.InvertPhase == WITHOUT_INVERTING_PHASE) ? new Complex(_ifCalibration.If280K_ReceiverGainRatio_Fwd) : new Complex(_ifCalibration.If280K_ReceiverGainRatio_Fwd.Conjugate());
                        break;
                }
            }
            else
            {
                // Above 10 MHz the port comes from the drivingPort field rather than the
                // parameter. The callers pass drivingPort, so both branches pick the same port.
                switch (drivingPort)
                {
                    case DspConst.PORT_NUM_TYPE.fPORT_2:
                        localGainCorr = (myData.InvertPhase == WITHOUT_INVERTING_PHASE) ? new Complex(_ifCalibration.If3p5M_ReceiverGainRatio_Rev) : new Complex(_ifCalibration.If3p5M_ReceiverGainRatio_Rev.Conjugate());
                        break;
                    //Default just use port 1
                    case DspConst.PORT_NUM_TYPE.fPORT_1:
                    default:
                        localGainCorr = (myData.InvertPhase == WITHOUT_INVERTING_PHASE) ? new Complex(_ifCalibration.If3p5M_ReceiverGainRatio_Fwd) : new Complex(_ifCalibration.If3p5M_ReceiverGainRatio_Fwd.Conjugate());
                        break;
                }
            }
            var localData = new Complex(param.real, param.imag) * localGainCorr;
            param.real = (float)localData.Real;
            param.imag = (float)localData.Imaginary;
        }

        /// <summary>
        /// Sets the sensor to the point's frequency before the VNA reading, and ticks first so the
        /// watchdog stays alive through slow sensor reads. The frequency index advances once per
        /// point and must stay inside _freqList.Freq; it is reset when a sweep wraps. The first
        /// point of each sweep waits 500 ms before reading.
        /// </summary>
        private void GetVnaAndPMDataPoint(int np, ref DspConst.TRACE_PER_POINT pDest)
        {
            this.Tick();
            this._selectiveSetDetectorDelegate(this._freqPointIndex);

            this.SetPowerSensorFrequency(this._freqList.Freq[this._freqPointIndex]);
            ++this._freqPointIndex;

            if (this.IsFirstFrequencyPoint)
            {
                this.IsFirstFrequencyPoint = false;
                Thread.Sleep(this._firstPtTransDelay);
            }
            this._sensorReading = this.GetPowerSensorReading();

            this.GetVnaDataPoint(np, ref pDest);

            if (float.IsNaN(this._sensorReading))
            {
                pDest.pm = 0.00001f; //Low power to catch problems
                MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.SensorTimeout_NoUsb);
            }
            else
            {
                // Converts the reading to a linear value: -20 gives 0.1 and 0 gives 1. The NaN
                // fallback 0.00001 sits at -100 on this scale.
                pDest.pm = (float)Math.Pow(10, this._sensorReading / 20);
            }
        }

        /// <summary>
        /// Polls the auto-reset stop event without waiting, and a hit takes the signal. The
        /// _stopSweepPending flag then carries the request out through the reader and segment loops
        /// to the outer loop, which acknowledges it. A later call returns false unless Stop signals
        /// again.
        /// </summary>
        private bool IsPendingStop()
        {
            if (this.pendingStopEvent.WaitOne(0, false))
            {
                return this._stopSweepPending = true;
            }

            return false;
        }

        /// <summary>
        /// Blocks with no timeout until the hardware trigger fires or WaitPendingStop ends the
        /// wait. It then disarms the wait and asks for a display sync on the next message.
        /// </summary>
        private void HandleWaitOnExternalTrigger()
        {
            this.SonicHW.ExternalTriggerEvent.WaitOne();
            this.WaitOnExternalTrigger = false;
            this._syncDisplay = 1; // Start of a new data processing step so need to sync display
        }

        /// <summary>
        /// Spins on the stopwatch instead of sleeping, so the thread keeps the processor for the
        /// whole delay.
        /// </summary>
        private void Delay_uS(int usTimeout)
        {
            stopWatch.Go();
            do
            {
            } while (stopWatch.Elapsed_us() < usTimeout);
        }

        /// <summary>Retrieves an array of frequencies.</summary>
        /// <param name="rtnList">Receives the frequency list of the current sweep</param>
        public void GetFrequencyList(ref DspConst.FREQ_LIST rtnList)
        {
            // If the hardware list cannot be read, the list gets one 50 MHz entry per channel
            // point, so the sensor reader still has a frequency for every index.
            if (!this.SonicHW.GetFrequencyList(QueriableDataEnum.Frequency_List, ref rtnList.Freq))
            {
                rtnList.Freq = new double[NumChannelPoints];
                for (int ctr = 0; ctr < NumChannelPoints; ++ctr) { rtnList.Freq[ctr] = 50e6; } // Something default that is no too terrible to start with        
            }
        }
        #endregion private helper methods

        #region IPowerSensorController

        /// <summary>
        /// Readable only inside the assembly. ConfigToReadSensor makes it the CurrentSensor.
        /// </summary>
        public IPowerSensorMeasurement PowerSensor { internal get; set; }

        IPowerSensorMeasurement _currentSensor;
        /// <summary>
        /// Moves the attach and detach handlers from the old sensor to the new one; assigning null
        /// only unsubscribes.
        /// </summary>
        public IPowerSensorMeasurement CurrentSensor
        {
            get { return this._currentSensor; }
            set
            {
                if (this._currentSensor != null)
                {
                    this._currentSensor.DeviceAttachedEvent -= this.PowerSensorDeviceAttachedEvent;
                    this._currentSensor.DeviceDetachedEvent -= this.PowerSensorDeviceDetachedEvent;
                }

                this._currentSensor = value;

                if (this._currentSensor != null)
                {
                    this._currentSensor.DeviceAttachedEvent += this.PowerSensorDeviceAttachedEvent;
                    this._currentSensor.DeviceDetachedEvent += this.PowerSensorDeviceDetachedEvent;
                }
            }
        }

        private Action _validateSensorFreqDelegate;
        /// <summary>
        /// A one-shot check. ValidateSensorAgainstConfiguration clears it after running, and every
        /// caller tests it for null before invoking it.
        /// </summary>
        internal Action ValidateSensorFreqDelegate
        {
            get { return this._validateSensorFreqDelegate; }
            set { this._validateSensorFreqDelegate = value; }
        }
        
        #endregion
        
        #region ISensorController

        public void EnterApplication() { }
        /// <summary>
        /// Clearing CurrentSensor also removes the device event handlers.
        /// </summary>
        public void ExitApplication()
        {
            this.CurrentSensor = null;
            this._sensorInitialized = false;
        }

        /// <summary>
        /// A reattached sensor is reinitialized and its range checked right away, not at the next
        /// sweep start.
        /// </summary>
        private void PowerSensorDeviceAttachedEvent(object sender, EventArgs e)
        {
            this.InitSensor();

            if (this.ValidateSensorFreqDelegate != null) { this.ValidateSensorFreqDelegate(); }
        }

        private void PowerSensorDeviceDetachedEvent(object sender, EventArgs e)
        {
            // Marks the sensor so that the next InitSensor, on attach or on a mode change, runs
            // the full setup including the first test reading.
            this._sensorInitialized = false;
        }

        /// <summary>
        /// Reset, aperture and detector setup run on every call. The first test reading runs once
        /// and not again until a detach or a mode change clears _sensorInitialized. The thread
        /// priority is raised only around that reading and then set to Normal, not back to its
        /// earlier value. A NaN reading shows a not-supported message but still marks the sensor
        /// initialized and arms range validation.
        /// </summary>
        public void InitSensor()
        {
            if (this.CurrentSensor == null) { return; }
            this.CurrentSensor.ResetSensor();
            this.SetAperture();
            this.InitDetectorMode();
            this.SetUpDetectorRangeDelegate();
            
            if (this._sensorInitialized) { return; }

            Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
            SetPowerSensorFrequency(this._sweepConfig.StartFrequency);
            float firstSensorReading = this.GetPowerSensorReading();

            if (Single.IsNaN(firstSensorReading))
            {
                MessageCenter.Instance.ShowMessageBox("Sensor Not Supported",
                                                      "Sensor " + this.CurrentSensor.SensorModelNumber + " is not supported in this mode.",
                                                      0, new List<String>() { { "Dismiss" } });
            }
            Thread.CurrentThread.Priority = ThreadPriority.Normal;
            this.ValidateSensorFreqDelegate = this.ValidateSensorAgainstConfiguration;
            this._sensorInitialized = true;
        }

        private void SetUpDetectorRangeDelegate()
        {
            // Only IsS820E_Rev2HW hardware with a 100-series sensor, other than the model
            // IsSC8268Sensor checks for, switches the detector at each point. Every other case
            // gets a no-op.
            if (IsS820E_Rev2HW() && Is100SeriesSensor() && !IsSC8268Sensor())
            {
                this._selectiveSetDetectorDelegate = (index) => { this.SelectivelySetDetectorMode((this._freqList.Freq[index])); };
            }
            else
            {
                this._selectiveSetDetectorDelegate = (index) => { };
            }
        }

        private void ValidateSensorAgainstConfiguration()
        {
            // With no sensor it returns before clearing itself, so validation stays armed.
            if (this.CurrentSensor == null) { return; }

            bool freqOutOfRange = FrequenciesAreOutOfSensorsRange();
            if (freqOutOfRange)
            {
                MessageCenter.Instance.ShowMessageBox("Frequency Setting Outside Range of USB Sensor",
                                                      "Measurement performance is not specified or guaranteed outside the range of the sensor.  " +
                                                      "It is recommended to keep Start and Stop frequencies within range listed on sensor.",
                                                      10, new List<String>() { { "Dismiss" } });
            }
            this.ValidateSensorFreqDelegate = null;
        }

        /// <summary>
        /// A zero stored range is never out of range. Otherwise a start below the sensor's minimum
        /// or a stop above its maximum is; for example, a 10 MHz start against a 50 MHz minimum is
        /// out of range.
        /// </summary>
        private bool FrequenciesAreOutOfSensorsRange()
        {
            if (Comparison.EssentiallyEqual(this._sweepConfig.StartFrequency, 0) && Comparison.EssentiallyEqual(this._sweepConfig.StopFrequency, 0)) { return false; }

            return this._sweepConfig.StartFrequency < this.CurrentSensor.MinFreq || this._sweepConfig.StopFrequency > this.CurrentSensor.MaxFreq;
        }

        /// <summary>
        /// These checks combine the configured instrument name with the hardware revision flag.
        /// </summary>
        private bool IsS331L() { return SystemConfigurable.InstrumentName == InstrumentEnum.Sonic; }
        private bool IsS820E_Rev2HW() { return this.SonicHW.IsRev2HW && SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk; }
        private bool IsS820E_Rev1HW() { return !this.SonicHW.IsRev2HW && SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk; }
        private bool IsS331P() { return SystemConfigurable.InstrumentName == InstrumentEnum.SonicUSB; }

        /// <summary>
        /// Any model number not in the list below counts as 100-series.
        /// </summary>
        private bool Is100SeriesSensor() { return !Is200SeriesSensor(); }
        private bool Is200SeriesSensor() 
        {
            switch (this.CurrentSensor.SensorModelNumber)
            {
                case "MA24208A":
                case "MA24218A":
                case "MA24330A":
                case "MA24331A":
                case "MA24340A":
                case "MA24341A":
                case "MA24350A":
                case "MA24351A":
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        private bool IsSC8268Sensor() { return this.CurrentSensor.SensorModelNumber == "SC8268"; }

        /// <summary>
        /// Rev1 KittyHawk hardware with a 100-series sensor starts in high-power mode, and every
        /// other combination starts in low-power mode. _detectorRange caches the mode that was
        /// sent.
        /// </summary>
        private void InitDetectorMode()
        {
            if (IsS820E_Rev1HW() && Is100SeriesSensor())
            {
                this.CurrentSensor.SetDetectorMode(DetectorRangeMode.HighPower);
                this._detectorRange = DetectorRangeMode.HighPower;
                return;
            }

            this.CurrentSensor.SetDetectorMode(DetectorRangeMode.LowPower);
            this._detectorRange = DetectorRangeMode.LowPower;
        }

        /// <summary>
        /// Maps the truncated sample count to a sensor aperture code, first scaling it by 3/4 with
        /// integer math on IsS820E_Rev2HW hardware. On that hardware, 4 samples give 3 and code 0,
        /// 4000 give 3000 and code 5, 40000 give 30000 and code 25, and 6 give 4 and code 1. Other
        /// hardware matches 3, 3000 and 30000 directly, and any other value gets code 1.
        /// </summary>
        private void SetAperture()
        {
            int apertureSetting = (int)this.SamplesPerPoint;

            if (this.IsS820E_Rev2HW())
            {
                apertureSetting = apertureSetting * 3 / 4; //Interagation timing Setting & read time : ratio 3 : 4
            }

            switch (apertureSetting)
            {
                case 3:
                    this.CurrentSensor.SetAperture(0);
                    break;
                case 3000:
                    this.CurrentSensor.SetAperture(5);
                    break;
                case 30000:
                    this.CurrentSensor.SetAperture(25);
                    break;
                default:
                    this.CurrentSensor.SetAperture(1);
                    break;
            }
        }

        /// <summary>
        /// Skipped when there is no sensor. On hardware other than IsS820E_Rev2HW it is also
        /// skipped whenever the detector is not in low-power mode, so a Rev1 unit left in
        /// high-power mode never receives point frequencies.
        /// </summary>
        private void SetPowerSensorFrequency(double frequencyInHz)
        {
            if (this._currentSensor == null) { return; }
            if (!this.IsS820E_Rev2HW() && this._detectorRange != DetectorRangeMode.LowPower) { return; }
            
            this._currentSensor.SetFrequencyIgnoreFeedback(frequencyInHz);
        }

        const double _8GHz = 8e9;        //Internal Power Detector Switch Between High/Low Power Mode
        /// <summary>
        /// Frequencies up to and including 8 GHz use low-power mode and higher ones use high-power
        /// mode; 8e9 gives LowPower and 8.5e9 gives HighPower.
        /// </summary>
        public void SelectivelySetDetectorMode(double frequencyInHz)
        {
            this.SetSensorDetectorMode((frequencyInHz <= _8GHz) ? DetectorRangeMode.LowPower : DetectorRangeMode.HighPower);
        }

        /// <summary>
        /// Sends a command only when the mode changes, so stepping through points on the same side
        /// of 8 GHz causes no sensor traffic.
        /// </summary>
        private void SetSensorDetectorMode(DetectorRangeMode mode)
        {
            if (this._detectorRange == mode) { return; }
            this.CurrentSensor.SetDetectorMode(mode);
            this._detectorRange = mode;
        }

        /// <summary>
        /// Callers treat a NaN result as no valid reading.
        /// </summary>
        private float GetPowerSensorReading()
        {
            return this.CurrentSensor.TriggerReading();
        }

        /// <summary>
        /// These forwards, ZeroSensor and ZeroCompleteEvent all need a CurrentSensor.
        /// </summary>
        public double GetPowerSensorMaxFreq()
        {
            return this.CurrentSensor.MaxFreq;
        }

        public double GetPowerSensorMinFreq()
        {
            return this.CurrentSensor.MinFreq;
        }

        public bool ZeroSensor() { return this.CurrentSensor.ZeroSensor(false); }
        /// <summary>
        /// Handlers are added to and removed from whichever sensor is current at that moment. A
        /// removal after CurrentSensor has changed therefore goes to the new sensor.
        /// </summary>
        public event EventHandler<ZENDARO.Common.Events.OneParamEventArg<bool>> ZeroCompleteEvent
        {
            add { this.CurrentSensor.ZeroCompleteEvent += value; }
            remove { this.CurrentSensor.ZeroCompleteEvent -= value; }
        }
        #endregion
    }
}
