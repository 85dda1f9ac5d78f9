/*
 * Wraps a USB power sensor behind the power-sensor and channel interfaces, and runs a background
 * thread that polls readings and publishes them through OnRawMeasurementData. The USB device's
 * attach and detach events build, connect and sync a sensor controller, or tear it down. The new
 * controller is published to _currentSensor only after its settings are read back. Callers start,
 * stop, single-step or zero the polling thread through pairs of auto-reset events: each request is
 * signalled and the caller blocks until the thread acknowledges it. Setters for the inline
 * measurement settings forward to the device first and keep the new value only if the device
 * accepts it.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using ZENDARO.Core.Ham;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Common.Events;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.Ham.USBDevices;

namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// The cached inline settings (modes, VBW, duty cycle, threshold, modulation) always hold the
    /// last value the device accepted, or the value read from it in SyncSensorSettings.
    /// </summary>
    public class HiPMHam : IPowerSensorInline, IPowerSensorMeasurement, IHamChannel, IPowerMeasurement
    {
        #region Sensor Spdecific Setting
        /// <summary>
        /// Divisor between the Hz values exposed here and the GHz values the controller takes; for
        /// example, 2.5e9 Hz is sent as 2.5.
        /// </summary>
        private const double GHz = 1e9;

        private MeasurementModeEnum _forwardMode;
        /// <summary>
        /// True for two inline models, but the inline setters and GetSummary below act only when
        /// the controller is an MA24105A instance.
        /// </summary>
        public bool IsSensorInline => _sensorModel == SensorModelEnum.MA24105A || _sensorModel == SensorModelEnum.MA24104A;

        public MeasurementModeEnum ForwardMode 
        { 
            get { return _forwardMode; }
            set 
            {
                // Setting the same mode again sends nothing to the device.
                if (_forwardMode == value) return;

                // Any other controller type, or no sensor at all, leaves the setter without effect
                // and the old mode cached.
                var newSensor = _currentSensor as MA24105A;
                if (newSensor == null) return;

                // If the device rejects the mode, the cached value is not updated, so the getter
                // keeps reporting what the device last confirmed.
                if (!newSensor.SetForwardMode(value)) return;

                _forwardMode = value;
            }
        }

        private MeasurementModeEnum _reverseMode;
        public MeasurementModeEnum ReverseMode
        {
            get { return _reverseMode; }
            set
            {
                if (_reverseMode == value) return;

                var newSensor = _currentSensor as MA24105A;
                if (newSensor == null) return;

                if (!newSensor.SetReverseMode(value)) return;

                _reverseMode = value;
            }
        }

        private VBWEnum _vbw;
        public VBWEnum VBW
        {
            get { return _vbw; }
            set
            {
                if (_vbw == value) return;

                var newSensor = _currentSensor as MA24105A;
                if (newSensor == null) return;

                if (!newSensor.SetVideoBandwidth(value)) return;

                _vbw = value;
            }
        }

        private float _dutyCycle;
        public float DutyCycle
        {
            get { return _dutyCycle; }
            set
            {
                // Floats go through Comparison.EssentiallyEqual instead of ==, so a value that
                // this helper treats as equal to the current one sends no command.
                if (Comparison.EssentiallyEqual(_dutyCycle, value)) return;

                var newSensor = _currentSensor as MA24105A;
                if (newSensor == null)  return;

                if (!newSensor.SetDutyCycle(value)) return;

                _dutyCycle = value;
            }
        }

        /// <summary>
        /// Value of Threshold Off Value
        /// </summary>
        private float _threshold;
        public float Threshold 
        {
             get { return _threshold; }
            set
            {
                if (Comparison.EssentiallyEqual(_threshold, value)) return;

                var newSensor = _currentSensor as MA24105A;
                if (newSensor == null) return;

                if (!newSensor.SetCCDFThreshold(value)) return;

                _threshold = value;
            }
        }

        private ModulationEnum _modulation;
        public ModulationEnum Modulation 
        {
            get { return _modulation; }
            set
            {
                if (_modulation == value) return;

                var newSensor = _currentSensor as MA24105A;
                if (newSensor == null) return;

                if (!newSensor.SetModulationType(value)) return;

                _modulation = value;
            }
        }

        private bool _summaryMode;
        public bool SummaryMode 
        {
            get { return _summaryMode; }
            set
            {
                // Unlike the other setters, the flag is stored even when no inline controller is
                // present, and it is passed on only when one exists.
                _summaryMode = value;
                var MA24105A = _currentSensor as MA24105A;
                if (MA24105A == null) return;

                MA24105A.InSummaryMode = _summaryMode;
            }
        }

        /// <summary>
        /// Reads one record straight from an inline controller. It returns null when there is no
        /// inline controller, when the read fails, or when the payload is not an
        /// InlineSensorMeasurements.
        /// </summary>
        public InlineSensorMeasurements? GetSummary()
        {
            var sensor = _currentSensor as MA24105A;
            if (sensor == null) return null;

            object dataObject;
            if (!sensor.UpdatePowerReading(out dataObject)) return null;

            if (!(dataObject is InlineSensorMeasurements)) return null;

            return (InlineSensorMeasurements)dataObject;
        }

        #endregion

        public event EventHandler OnRawDisplayMessage;
        public DspConst.CHANNEL_TYPE ChannelIndex { get; set; }
        public int NumPoints { get; set; }
        public EventHandler NotifyRawMeasurementData { get; set; }
        public EventHandler NotifyRawMessage { get; set; }
       

        #region Low Level Sensor Control

        // The Sensor Model that is found, if detect sensor return SensorModelEnum.Unknown
        private SensorModelEnum _sensorModel;

        // The sensor serial number that is found 
        private string _serialNumber;

        // The sensor firmware version found
        private string _firmwareVersion;
        /// <summary>
        /// Stored in Hz. It is 0 after a frequency set is attempted while no sensor is ready.
        /// </summary>
        private double _frequency;

        /// <summary>
        /// The first pair of events is the start handshake: StartSweep or SingleSweep signals, and
        /// the worker acknowledges once _threadState is Run.
        /// </summary>
        private readonly AutoResetEvent _sweepStartEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent _ackSweepStartedEvent = new AutoResetEvent(false);
        /// <summary>
        /// The stop handshake is polled by the worker without blocking. The caller of StopSweep
        /// blocks until the worker has set Stop and breaks out of its inner loop.
        /// </summary>
        private readonly AutoResetEvent _pendingStopEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent _ackPendingStopEvent = new AutoResetEvent(false);
        /// <summary>
        /// Signalled when a single-sweep pass ends, whether it ended after a reading or after
        /// zeroing.
        /// </summary>
        private readonly AutoResetEvent _ackSingleSweepEvent = new AutoResetEvent(false);
        private readonly Thread _powerSensorThread;

        enum HIPMThreadStateEnum
        {
            Stop,
            Run,
        }
        /// <summary>
        /// Written only by the worker thread. StartSweep, StopSweep, GetReading and ZeroSensor read
        /// it to decide whether a handshake is needed.
        /// </summary>
        private HIPMThreadStateEnum _threadState;

        // A boolean used to execute a single sweep during the idle thread state
        private bool _singleSweep;

        // The current sensor being used
        private ISensorController _currentSensor;

        // The port name used to access sensor
        private string _sensorPortName;

        private readonly USBSensor _sensorDevice;

        #endregion

        #region Sensor Zeroing

        /// <summary>
        /// Set by ZeroSensor and cleared by the worker, which does the zeroing on its own thread
        /// and then signals _ackZeroingCompleteEvent.
        /// </summary>
        private bool _requestZeroSensor;
        private bool _zeroingResult;
        /// <summary>
        /// Guards only the check and assignment of _sensorPortName in SensorAttachedEvent, so two
        /// attach notifications cannot both claim the port.
        /// </summary>
        private readonly object _sensorAssignLock = new object();
        private readonly AutoResetEvent _ackZeroingCompleteEvent = new AutoResetEvent(false);

        #endregion
        public HiPMHam()
        {
            // The default modes hold only until SyncSensorSettings overwrites them with the values
            // read from an inline sensor.
            Zero = false;
            _forwardMode = MeasurementModeEnum.Burst;
            _reverseMode = MeasurementModeEnum.CCDF;

            // Hooks the device events before the worker starts, so an attach can assign
            // _currentSensor while the thread is still waiting to be started.
            _sensorDevice = (USBSensor)USBSensor.Instance;
            _sensorDevice.DeviceAttachedEvent += SensorAttachedEvent;
            _sensorDevice.DeviceDetachedEvent += SensorDetachedEvent;

            ResetSensorInfo();
            // It is a background thread, so it does not keep the process alive. It idles on
            // _sweepStartEvent until a sweep is requested.
            _powerSensorThread = new Thread(PowerSensorThread) { IsBackground = true, Name = "HiPMActivityThread" };
            _powerSensorThread.Start();

            OnRawDisplayMessage += NotifyRawMessage;
        }

        private void PowerSensorThread()
        {
            while (true)
            {
                // Outer loop: each pass waits for a start request, marks the state Run and
                // releases the caller blocked in StartSweep or SingleSweep.
                _sweepStartEvent.WaitOne();
                _threadState = HIPMThreadStateEnum.Run;
                _ackSweepStartedEvent.Set();

                while (true)
                {
                    // A zeroing request is served before the stop check and before the sensor
                    // check. The waiter in ZeroSensor is therefore released even when no sensor is
                    // ready, and _zeroingResult then stays false.
                    if (_requestZeroSensor)
                    {
                        _requestZeroSensor = false;
                        _zeroingResult = false;

                        PerformSensorZeroing();

                        _ackZeroingCompleteEvent.Set();

                        // When ZeroSensor starts the thread through SingleSweep, the pass ends
                        // right after zeroing without taking a reading.
                        if (_singleSweep)
                        {
                            _singleSweep = false;
                            _threadState = HIPMThreadStateEnum.Stop;
                            _ackSingleSweepEvent.Set();
                            break;
                        }
                    }

                    // A zero timeout makes this a non-blocking poll, so the stop handshake is
                    // checked once per iteration.
                    if (_pendingStopEvent.WaitOne(0, false))
                    {
                        _threadState = HIPMThreadStateEnum.Stop;
                        _ackPendingStopEvent.Set();
                        break;
                    }
                    // Verify the sensor is connected
                    if (_currentSensor == null || !_currentSensor.IsInitialized)
                    {
                        // With no initialized sensor the loop keeps polling every 2 seconds, so a
                        // stop request is seen within about that delay.
                        Thread.Sleep(2000);
                        continue;
                    }

                    GetPowerAndSendout();

                    // A single sweep ends after one published reading: the state returns to Stop
                    // and SingleSweep is released.
                    if (_singleSweep)
                    {
                        _singleSweep = false;
                        _threadState = HIPMThreadStateEnum.Stop;
                        _ackSingleSweepEvent.Set();
                        break;
                    }

                    // Roughly a 50 ms pause between readings, plus the time the read itself takes.
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Takes one reading, wraps it as IRawMeasurementData according to the model found at
        /// attach, and raises OnRawMeasurementData.
        /// </summary>
        private void GetPowerAndSendout()
        {
            // A local copy is used because a detach on another thread can set _currentSensor to
            // null in the middle of this call.
            var sensor = _currentSensor;
            if (sensor == null) return;

            object dataObject;
            if (!sensor.UpdatePowerReading(out dataObject)) return;

            IRawMeasurementData rawData;
            // Models not listed here, such as SC8268 or Unknown, only log a debug message and
            // publish nothing.
            switch (_sensorModel)
            {
                case SensorModelEnum.PSN50:
                case SensorModelEnum.MA24106A:
                case SensorModelEnum.MA24104A:
                case SensorModelEnum.MA24118A:
                case SensorModelEnum.MA24108A:
                case SensorModelEnum.MA24126A:
                case SensorModelEnum.MA24240A:
                case SensorModelEnum.MA24140A:
                case SensorModelEnum.MA24218A:
                case SensorModelEnum.MA24208A:
                case SensorModelEnum.MA24330A:
                case SensorModelEnum.MA24331A:
                case SensorModelEnum.MA24340A:
                case SensorModelEnum.MA24341A:
                case SensorModelEnum.MA24350A: 
                case SensorModelEnum.MA24351A:
                    // These scalar models return a boxed float. The value is also kept in
                    // RawPowerValue for direct reads.
                    RawPowerValue = (float)dataObject;
                    rawData = new RawDataImp(RawPowerValue);
                    break;

                case SensorModelEnum.MA24105A:
                    // A payload of any other type is dropped without an event.
                    if (!(dataObject is InlineSensorMeasurements)) return;
                    var dataInline = (InlineSensorMeasurements)dataObject;
                    rawData = new RawDataImp(dataInline);
                    break;

                default:
                    MessageCenter.Instance.LogDebugMessage("HiPMHam", "GetPowerAndSendout() Sensor Model is Unknown");
                    return;
            }

            if (OnRawMeasurementData != null)
            {
                // Copy the actual power value raw data to the generic interface
                OnRawMeasurementData(this, new GenericEventArgs
                {
                    RawData = rawData,
                });
            }
        }

        #region Plugin and Unplug Event

        public event EventHandler DeviceLoadingEvent;
        public event EventHandler DeviceAttachedEvent;
        public event EventHandler DeviceDetachedEvent;

        public virtual event EventHandler<GenericEventArgs> OnRawMeasurementData;

        /// <summary>
        /// Clears the identity and the port name, so a later attach passes the port-name check
        /// again. It then disconnects USB, disposes the current controller and announces the
        /// detach.
        /// </summary>
        private void SensorDetachedEvent(object sender, EventArgs e)
        {
            ResetSensorInfo();
            USBComm.Disconnect();
            if (_currentSensor != null) _currentSensor.Dispose();
            _currentSensor = null;
            MessageCenter.Instance.LogDebugMessage("HiPMHam", "Power Sensor Disconnected", MessageTypeEnum.Info);
            DeviceDetachedEvent.Fire(this);
        }

        private void SensorAttachedEvent(object sender, EventArgs e)
        {
            // The model is first taken from the device ID string. Unknown models are ignored
            // completely.
            var modelNumber = SimpleSensor.GetSensorModelNum(_sensorDevice.ID);
            if (modelNumber == SensorModelEnum.Unknown) return;

            ISensorController newSensor;

            // Lock to ensure thread safe use of _sensorPortName
            lock (_sensorAssignLock)
            {
                // Port name is either assigned instantly or assigned when the port to SensorId mapping is established
                if (!String.IsNullOrEmpty(_sensorPortName)) return;

                // A controller is created inside the lock so that the port is claimed only when a
                // controller exists for the model.
                newSensor = SensorFactory.CreateObject(modelNumber);
                if (newSensor == null) return;

                _sensorPortName = _sensorDevice.ComPort;
            }

            // Attach sequence: connect and read identity, possibly rebuild the controller for the
            // reported model, read settings back, then publish. A failure in any step undoes the
            // attach.
            DeviceLoadingEvent.Fire(this);

            if (!StartSensorComms(newSensor))
            {
                HandleSensorAttachFailed();
                return;
            }

            // The identity read may report a model that differs from the device ID. In that case
            // the controller can be replaced with one built for the reported model.
            DeriveSensorFromModelString(ref newSensor, _sensorModel);

            if (!SyncSensorSettings(newSensor))
            {
                HandleSensorAttachFailed();
                return;
            }

            // Recording the model name as the device ID lets a later attach for the same device
            // skip the rebuild in DeriveSensorFromModelString.
            _sensorDevice.ID = _sensorModel.ToString();
            // Assigned last, so the worker and the public members see the controller only after it
            // is connected and synced.
            _currentSensor = newSensor;

            if (DeviceAttachedEvent != null)
            {
                MessageCenter.Instance.LogDebugMessage("HiPMHam", "Power Sensor Connected", MessageTypeEnum.Info);
            }

            DeviceAttachedEvent.Fire(this);
        }

        private void HandleSensorAttachFailed()
        {
            // Reuses the detach path to free the port name and close USB. Clearing the device ID
            // afterwards makes the next attach derive the model afresh.
            SensorDetachedEvent(null, null);
            _sensorDevice.ID = string.Empty;
        }

        /// <summary>
        /// Rebuilds the controller through ref when the model name reported by the sensor differs
        /// from the device ID. For example, an ID that does not match the identity string yields a
        /// controller built for the identity model.
        /// </summary>
        private void DeriveSensorFromModelString(ref ISensorController newSensor, SensorModelEnum sensorModel)
        {
            // A device ID that already matches the model keeps the controller created in
            // SensorAttachedEvent.
            if (sensorModel.ToString() == _sensorDevice.ID) return;

            // Force derive the option based on the model number
            if (sensorModel == SensorModelEnum.SC8268) return;

            newSensor = SensorFactory.CreateObject(sensorModel);
            // If the rebuilt controller fails to initialize, the method returns early. newSensor
            // still refers to the new object, and SyncSensorSettings then rejects it through
            // IsInitialized.
            if (!newSensor.InitializeSensor()) return;

            _sensorModel = sensorModel;
        }

        /// <summary>
        /// Connects to the USB port of a sensor and grabs some basic sensor info
        /// </summary>
        /// <param name="newSensor"></param>
        /// <returns> Returns true if successfull, otherwise it returns false.  </returns>
        private bool StartSensorComms(ISensorController newSensor)
        {
            // USB must be connected on the claimed port before the controller is initialized and
            // asked for its identity.
            if (!USBComm.TryConnectToUSB(_sensorPortName)) return false;
            if (!newSensor.InitializeSensor()) return false;

            // Obtain sensor identity information
            SensorIDNInfo? idnInfo;
            if (!newSensor.GetSensorIdentity(out idnInfo)) return false;
            // A successful call can still return no identity, and that counts as a failure.
            if (!idnInfo.HasValue) return false;
       
            // These fields feed SensorModelNumber, SensorSerialNumber and SensorFWVersion, and the
            // model also selects the payload handling in GetPowerAndSendout.
            _sensorModel = idnInfo.Value.Model;
            _serialNumber = idnInfo.Value.SerialNumber;
            _firmwareVersion = idnInfo.Value.FirmwareVersion;

            return true;
        }

        /// <summary>
        /// To synchronize the sensor setting between the GUI and the actual sensor
        /// </summary>
        /// <returns>Returns true if all the sensor settings are read successfully from the sensor, otherwise it returns false</returns>
        private bool SyncSensorSettings(ISensorController newSensor)
        {
            if (newSensor == null || !newSensor.IsInitialized) return false;

            // Force sync the GUI value by read the values directly from the sensor
            double frequency = 0;
            // The sensor reports in GHz. For example, 1.8 becomes 1.8e9 Hz in _frequency.
            if (!newSensor.GetFrequency(ref frequency)) return false;    //Unit is in frequency Gigahertz
            _frequency = frequency * GHz;     // Convert from GHz to Hz

            // Only the cached accuracy is set here; nothing is sent to the device. StartSweep
            // later applies Medium, which maps to the accurate reading mode.
            _accuracy = SensorAccuracy.High;

            // The inline settings are read only from an MA24105A controller. Any failed read fails
            // the whole attach.
            var MA24105 = newSensor as MA24105A;
            if (MA24105 != null)
            {
                if (!MA24105.GetForwardMode(ref _forwardMode)) return false;
                if (!MA24105.GetReverseMode(ref _reverseMode)) return false;
                if (!MA24105.GetVideoBandwidth(ref _vbw)) return false;
                if (!MA24105.GetDutyCycle(ref _dutyCycle)) return false;
                if (!MA24105.GetCCDFThreshold(ref _threshold)) return false;
                if (!MA24105.GetModulationType(ref _modulation)) return false;
            }

            return true;
        }

        /// <summary>
        /// Leaves the model as Unknown and the strings empty. An empty port name is what allows the
        /// next attach to claim the port.
        /// </summary>
        private void ResetSensorInfo()
        {
            _sensorModel = SensorModelEnum.Unknown;
            _serialNumber = string.Empty;
            _firmwareVersion = string.Empty;
            _sensorPortName = string.Empty;
        }
        #endregion

        #region Rf Setting

        /// <summary>
        /// Returns the model name for the listed models, and an empty string for Unknown or any
        /// model not listed.
        /// </summary>
        public string SensorModelNumber
        {
            get
            {
                switch (_sensorModel)
                {
                    case SensorModelEnum.PSN50:
                    case SensorModelEnum.MA24106A:
                    case SensorModelEnum.MA24104A:
                    case SensorModelEnum.MA24118A:
                    case SensorModelEnum.MA24108A:
                    case SensorModelEnum.MA24126A:
                    case SensorModelEnum.MA24240A:
                    case SensorModelEnum.MA24105A:
                    case SensorModelEnum.SC8268:
                    case SensorModelEnum.MA24140A:
                    case SensorModelEnum.MA24218A:
                    case SensorModelEnum.MA24208A:
                    case SensorModelEnum.MA24330A:
                    case SensorModelEnum.MA24331A:
                    case SensorModelEnum.MA24340A:
                    case SensorModelEnum.MA24341A:
                    case SensorModelEnum.MA24350A: 
                    case SensorModelEnum.MA24351A:
                        return _sensorModel.ToString();
                }
                return string.Empty;
            }
        }

        public string SensorSerialNumber
        {
            get { return _serialNumber; }
        }

        public string SensorFWVersion
        {
            get { return _firmwareVersion; }
        }

        public float RawPowerValue { get; private set; }

        /// <summary>
        /// The value is given in Hz and compared with the controller's MinFrequency and
        /// MaxFrequency, so those limits are also in Hz.
        /// </summary>
        public double TargetFrequency
        {
            get { return _frequency; }
            set
            {
                // With no ready sensor the frequency reads back as 0, not as the requested value.
                if (!IsSensorReady())
                {
                    _frequency = 0;
                    return;
                }

                var targetFrequency = value;
                // Clamp frequency value
                if (targetFrequency < _currentSensor.MinFrequency)
                {
                    // Values outside the range are clamped and reported. For example, a request
                    // below the minimum is sent as the minimum, and the getter then returns that
                    // minimum.
                    targetFrequency = _currentSensor.MinFrequency;
                    MessageCenter.Instance.LogMessage(SourceEnum.HAM, ParamEnum.TARGET_FREQUENCY, MessageEnum.OutOfAbsoluteRange);
                }
                else if (targetFrequency > _currentSensor.MaxFrequency)
                {
                    targetFrequency = _currentSensor.MaxFrequency;
                    MessageCenter.Instance.LogMessage(SourceEnum.HAM, ParamEnum.TARGET_FREQUENCY, MessageEnum.OutOfAbsoluteRange);
                }

                // Convert Receiver Center Frequency
                if (!_currentSensor.SetFrequency(targetFrequency / GHz)) return;

                // Updated only after the device accepts the value. A rejected value leaves the
                // previous frequency in place.
                _frequency = targetFrequency;
            }
        }

        /// <summary>
        /// Same clamping and Hz-to-GHz conversion as TargetFrequency, without out-of-range
        /// messages, and it uses the controller's SetFrequencyIgnoreFeedback.
        /// </summary>
        public void SetFrequencyIgnoreFeedback(double freq)
        {
            if (!IsSensorReady())
            {
                _frequency = 0;
                return;
            }

            // Clamp frequency value
            if (freq < _currentSensor.MinFrequency)
            {
                freq = _currentSensor.MinFrequency;
            }
            else if (freq > _currentSensor.MaxFrequency)
            {
                freq = _currentSensor.MaxFrequency;
            }

            if (!_currentSensor.SetFrequencyIgnoreFeedback(freq / GHz)) return;
           
            _frequency = freq;
        }

        public float DynamicRangeUpper
        {
            get
            {
                if (IsSensorReady()) return _currentSensor.MaxPowerRange;
                // Without a ready sensor the range limits fall back to the extremes of float, and
                // the frequency limits to the extremes of double.
                return float.MaxValue;
            }
        }

        public float DynamicRangeLower
        {
            get
            {
                if (IsSensorReady()) return _currentSensor.MinPowerRange;
                return float.MinValue;
            }
        }

        public double MaxFreq
        {
            get
            {
                if (IsSensorReady()) return _currentSensor.MaxFrequency;
                return double.MaxValue;
            }
        }

        public double MinFreq
        {
            get
            {
                if (IsSensorReady()) return _currentSensor.MinFrequency;
                return double.MinValue;
            }
        }

        private SensorAccuracy _accuracy;
        /// <summary>
        /// A new accuracy is stored and sent only when a sensor is ready. Otherwise the old value
        /// is kept.
        /// </summary>
        public SensorAccuracy ReadingAccuracy
        {
            get { return _accuracy; }
            set
            {
                if (_accuracy == value) return;
                if (!IsSensorReady()) return;

                _accuracy = value;
                SetReadingAccuracy(_accuracy);
            }
        }

        public bool Zero { get; set; }

        public double MinSensorFrequency
        {
            get
            {
                // Unlike MinFreq and MaxFreq, these need only an assigned controller, not an
                // initialized one, and they fall back to 0.
                if (_currentSensor != null)
                    return _currentSensor.MinFrequency;
                return 0;
            }
        }

        public double MaxSensorFrequency
        {
            get
            {
                if (_currentSensor != null)
                    return _currentSensor.MaxFrequency;
                return 0;
            }
        }

        public void SetAperture(int apertureInMilliSec)
        {
            if (!IsSensorReady()) return;

            _currentSensor.SetAperture(apertureInMilliSec);
        }

        public void SetReadingAccuracy(SensorAccuracy accuracy)
        {
            if (!IsSensorReady()) return;

            // Only Low selects fast reading. Medium and High both select accurate reading.
            if (accuracy == SensorAccuracy.Low)
            {
                _currentSensor.SetToFastReading();
            }
            else
            {
                _currentSensor.SetToAccurateReading();
            }
        }

        /// <summary>
        /// Re-reads the identity. If the query fails, the previous model, serial and firmware
        /// values stay.
        /// </summary>
        public void UpdateSensorInfo()
        {
            if (_currentSensor == null) return;

            SensorIDNInfo? sensorIDNInfo;
            if (_currentSensor.GetSensorIdentity(out sensorIDNInfo) && sensorIDNInfo != null)
            {
                _sensorModel = sensorIDNInfo.Value.Model;
                _serialNumber = sensorIDNInfo.Value.SerialNumber;
                _firmwareVersion = sensorIDNInfo.Value.FirmwareVersion;
            }
            
        }

        public bool TryConnectingToSensor()
        {
            if (_currentSensor == null)
            {
                // Asks the USB device to raise its attach path again. The return value is whether
                // a controller is assigned once that call returns.
                _sensorDevice.OnSensorAttached();
            }
            return _currentSensor != null;
        }

        /// <summary>
        /// Reads one value on the calling thread. A running sweep is paused first so the worker and
        /// this call do not use the controller at the same time.
        /// </summary>
        public float GetReading()
        {
            var result = float.NaN;
            if (_currentSensor != null)
            {
                // Records whether a sweep was running, so that state is restored after the read.
                // Restarting through StartSweep also reapplies Medium accuracy and auto detector
                // range.
                var resumeSweep = _threadState == HIPMThreadStateEnum.Run;
                if (resumeSweep)
                {
                    StopSweep();
                }

                if (_currentSensor.IsInitialized)
                {
                    object dataObject;
                    // The success flag is ignored, so a failed read gives NaN only if dataObject
                    // is neither of the types below.
                    _currentSensor.UpdatePowerReading(out dataObject);
                    
                    // Inline sensors give the forward average power; other models return a float,
                    // and the result stays NaN if no reading was returned.
                    if (dataObject is InlineSensorMeasurements)
                    {
                        result = ((InlineSensorMeasurements)dataObject).ForwardAveragePower;
                    }
                    else if (dataObject is float)
                    {
                        result = (float)dataObject;
                    }
                }

                if (resumeSweep)
                {
                    StartSweep();
                }
            }

            return result;
        }

        /// <summary>
        /// Calls TriggerPowerReading directly, without pausing the sweep thread. It returns NaN
        /// when no sensor is ready or the payload is of another type.
        /// </summary>
        public float TriggerReading()
        {
            var result = float.NaN;
            if (_currentSensor != null)
            {
                if (_currentSensor.IsInitialized)
                {
                    object dataObject;
                    _currentSensor.TriggerPowerReading(out dataObject);
                    // Inline records give the forward average power; otherwise a float is expected,
                    // and the result stays NaN if no reading was returned.
                    if (dataObject is InlineSensorMeasurements)
                        result = ((InlineSensorMeasurements)dataObject).ForwardAveragePower;
                    else if (dataObject is float)
                        result = (float)dataObject;
                }
            }

            return result;
        }


        public void StartSweep()
        {
            // Starting an already running sweep does nothing. From Stop it applies Medium accuracy
            // and auto range, then blocks until the worker reports Run.
            if (_threadState == HIPMThreadStateEnum.Stop)
            {
                this.ReadingAccuracy=SensorAccuracy.Medium;
                SetDetectorMode(DetectorRangeMode.Auto);
                _sweepStartEvent.Set();
                _ackSweepStartedEvent.WaitOne();
            }
        }

        public void StopSweep()
        {
            if (_threadState == HIPMThreadStateEnum.Run)
            {
                // Blocks until the worker has left its inner loop. Calling this from the worker
                // thread itself would wait forever.
                _pendingStopEvent.Set();
                _ackPendingStopEvent.WaitOne();
            }
        }

        /// <summary>
        /// Sets the flag before any handshake, so a worker that is already running stops after its
        /// next published reading.
        /// </summary>
        public void SingleSweep()
        {
            _singleSweep = true;
            if (_threadState == HIPMThreadStateEnum.Stop)
            {
                _sweepStartEvent.Set();
                _ackSweepStartedEvent.WaitOne();
            }
            // Returns only after the worker finishes one pass, either a reading or a zeroing.
            _ackSingleSweepEvent.WaitOne();
        }
        #endregion

        #region Calibration Functions

        /// <summary>
        /// The calibration members always report valid data and no detector table.
        /// </summary>
        public bool QueryCalValidStatus()
        {
            return true;
        }

        public bool VerifyCalData()
        {
            return true;
        }

        /// <summary>
        /// A USB sensor has no option board detector table: the table is empty and valid.
        /// </summary>
        public List<OptionBoardDetectorCalStruct> QueryDetectorCalData(out bool isValid)
        {
            isValid = true;
            return new List<OptionBoardDetectorCalStruct>();
        }

        public bool QueryCalValidStatus(List<OptionBoardDetectorCalStruct> calData)
        {
            return true;
        }

        #endregion

        #region Zeroing

        /// <summary>
        /// Zeroing is refused when no reading is available or the current reading is above the
        /// controller's MaxZeroLevel. The user is then asked to remove RF input, and false is
        /// returned.
        /// </summary>
        public bool ZeroSensor(bool showWaitBar)
        {
            // GetReading returns NaN when _currentSensor is null, so the check below exits before
            // MaxZeroLevel is read from a missing controller.
            var currentReading = GetReading();
            if (float.IsNaN(currentReading) || currentReading > _currentSensor.MaxZeroLevel)
            {
                MessageCenter.Instance.ShowMessageBox("Zero Sensor Error", "Remove any RF input to the sensor", 0, new List<string> { "Dismiss" });
                return false;    // Unsuccessful
            }
    
            if (showWaitBar)
            {
                MessageCenter.Instance.ShowWaitBar("Sensor is zeroing. Please wait ", _currentSensor.ZeroingDuration);
            }
            // The flag is set before the worker is started. When stopped, SingleSweep runs exactly
            // one zeroing pass. When running, the worker serves the flag at the top of its next
            // iteration and keeps sweeping.
            _requestZeroSensor = true;
            if (_threadState == HIPMThreadStateEnum.Stop)
            {
                SingleSweep();
            }

            // If the single-sweep path already signalled zeroing completion, this auto-reset event
            // is still set, so the wait returns at once.
            _ackZeroingCompleteEvent.WaitOne();
            ZeroCompleteEvent.Fire(this, _zeroingResult);

            if (showWaitBar)
            {
                MessageCenter.Instance.HideWaitBar();
            }
            return _zeroingResult;
        }

        private void PerformSensorZeroing()
        {
            if (!IsSensorReady()) return;

            // The result stays false if no sensor is ready, because the worker clears it before
            // this call.
            _zeroingResult = _currentSensor.ZeroSensor();
        }

        /// <summary>
        /// Sets the detector range of the sensor
        /// </summary>
        /// <param name="range">1 for low and 2 for high and 3 for mid, anything else will be treated as auto</param>
        public void SetDetectorMode(DetectorRangeMode range)
        {
            if (!IsSensorReady()) return;

            // Set the detector range acording to the setting specified on the user interface
            DetectorRange detRange;
            // Low, Mid and High map one to one. Any other mode, including Auto, becomes
            // DetectorRange.Auto.
            switch (range)
            {
                case DetectorRangeMode.Low: detRange = DetectorRange.Low;
                    break;
                case DetectorRangeMode.Mid: detRange = DetectorRange.Mid;
                    break;
                case DetectorRangeMode.High: detRange = DetectorRange.High;
                    break;
                default: detRange = DetectorRange.Auto;
                    break;
            }
            _currentSensor.SetDetectorRange(detRange);
        }

        #endregion

        #region Utility Function
        /// <summary>
        /// Ready means a controller is assigned and reports itself initialized. Most device calls
        /// in this class are guarded by this check.
        /// </summary>
        private bool IsSensorReady()
        {
            return _currentSensor != null && _currentSensor.IsInitialized;
        }

        public void ResetSensor()
        {
            if (_currentSensor != null) _currentSensor.Reset();
        }

        /// <summary>
        /// Needs an assigned controller, because _currentSensor is not null-checked before these
        /// queries.
        /// </summary>
        public void GetSensorStatus()
        {
            double frequency = 0;
            _currentSensor.GetFrequency(ref frequency);
            int apertureMS = 0;
            _currentSensor.GetApertureTime(ref apertureMS);
            int autoAverage = 0;
            _currentSensor.GetAutoAverage(ref autoAverage);
            int avgCount = 0;
            _currentSensor.GetAverageCount(ref avgCount);
            int avgResolution = 0;
            _currentSensor.GetAveragingResolution(ref avgResolution);
        }

        public void EnterApplication()
        {
            // Replays the attach path for an existing controller. While a port name is still
            // recorded, that path returns at the port-name check.
            if (_currentSensor != null)
                SensorAttachedEvent(this, null);
            // Update the Reading Accuracy to default value
            ReadingAccuracy = SensorAccuracy.Medium;
        }

        /// <summary>
        /// Leaving the application changes no state here.
        /// </summary>
        public void ExitApplication(){}

        // IPowerMeasurement interface method
        public event EventHandler<OneParamEventArg<bool>> ZeroCompleteEvent;

        #endregion
        
    }
}
