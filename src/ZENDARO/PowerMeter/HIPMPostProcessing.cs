/*
 * Post-processes power meter readings before they are published through DataReady.
 * PerformProcessing sends an InlineSensorMeasurements context down the two-port path and converts
 * any other context to a single float for the one-port path. Both paths apply either max hold or a
 * trailing running average, then subtract relative and offset corrections; the one-port path also
 * runs a linear-power zero step when Zero is set. The two paths share the first trailing queue,
 * the MaxHold, RunningAverage and OffsetValue settings, and the AveragingCount result. Changing
 * RunningAverage, or setting RunMode while SingleMode is on, empties the trailing queues so
 * averaging restarts.
 */
namespace ZENDARO.PowerMeter
{
    #region Using Directives
    using System;
    using System.Collections.Generic;

    using ZENDARO.Common.Events;
    using ZENDARO.Common.Extensions;
    using ZENDARO.Core;
    using ZENDARO.Core.PostProcessings;
    using ZENDARO.Core.Interfaces.Common.Constants;

    using ZENDARO.PowerMeter.App;
    #endregion

    /// <summary>
    /// Both DataReady calls pass this instance as the data argument, so handlers read the latest
    /// results from its own properties.
    /// </summary>
    internal sealed class HIPMPostProcessing
        : PostProcessingControl,
        IPowerMeterConfig,
        IPowerSensorInlineConfig,
        IInLineSensorFinalData
    {
        #region Constants

        /// <summary>
        /// Readings at or below this level get special handling: with MaxHold off the reading is
        /// remembered in _lastPowerValue, and with MaxHold on it is replaced by that remembered
        /// value.
        /// </summary>
        private const float MinimumPower = -40.0F;

        #endregion

        #region Fields

        /// <summary>
        /// Last one-port reading at or below MinimumPower seen while MaxHold was off; it starts at
        /// 0.
        /// </summary>
        private float _lastPowerValue;
        /// <summary>
        /// Latest one-port value after max hold or averaging but before the zero step and the
        /// relative and offset corrections; RelativeMode captures it as its reference.
        /// </summary>
        private float _currentPowerValue;
        /// <summary>
        /// Stays false until the first one-port reading, so max hold does not compare against the
        /// default 0 in _currentPowerValue.
        /// </summary>
        private bool _hasCurrentPowerValue;
        /// <summary>
        /// Trailing window of recent one-port values or two-port forward values, capped at
        /// RunningAverage entries.
        /// </summary>
        private readonly Queue<float> _trailingReading1;

        /// <summary>
        /// Reverse values for the two-port path, enqueued and dequeued together with
        /// _trailingReading1 there so both windows hold the same count.
        /// </summary>
        private readonly Queue<float> _trailingReading2;

        /// <summary>
        /// Subtracted in linear units during the zero step; it is set to 0 in the constructor and
        /// not changed afterwards.
        /// </summary>
        private readonly float _referencePowerValue;

        #endregion

        #region Events

        public event EventHandler RelativeValueChanged;

        public event EventHandler ForwardRelativeValueChanged;

        public event EventHandler ReverseRelativeValueChanged;

        /// <summary>
        /// The accessors are empty, so subscribed handlers are not stored and this class cannot
        /// raise the event.
        /// </summary>
        public event EventHandler<OneParamEventArg<bool>> ZeroCompleteEvent
        {
            add
            {
            }

            remove
            {
            }
        }

        public event EventHandler<OneParamEventArg<IPowerFinalData>> DataReady;

        #endregion

        #region Constructor

        public HIPMPostProcessing()
        {
            IsOn = true;
            _referencePowerValue = 0f;
            _trailingReading1 = new Queue<float>();
            _trailingReading2 = new Queue<float>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Dispatch is by the runtime type of context.Context; any other value must be convertible
        /// by Convert.ToSingle, otherwise the conversion throws.
        /// </summary>
        public override void PerformProcessing(IApplicationContext context)
        {
            if (context.Context is InlineSensorMeasurements)
            {
                ProcessTwoPortSensor((InlineSensorMeasurements)context.Context);
            }
            else
            {
                ProcessOnePortSensor(context);
            }
        }

        #endregion

        #region Properties

        public float PowerValue { get; set; }

        public bool MaxHold { get; set; }

        public float OffsetValue { get; set; }

        private bool _relativeMode;
        public bool RelativeMode
        {
            get
            {
                return _relativeMode;
            }

            set
            {
                if (value)
                {
                    // Capturing _currentPowerValue minus OffsetValue makes later one-port output
                    // equal to the new reading minus the captured one, because ComputePowerValue
                    // subtracts both RelativeValue and OffsetValue. For example, a captured -10
                    // with offset 1 gives RelativeValue -11, and a next reading of -10 yields -10
                    // + 11 - 1 = 0.
                    RelativeValue = _currentPowerValue - OffsetValue;
                }
                else
                {
                    RelativeValue = 0.0f;
                }

                // The event fires before _relativeMode is assigned, so handlers that read
                // RelativeMode still see the previous mode while RelativeValue already holds the
                // new value.
                RelativeValueChanged.Fire(this);

                _relativeMode = value;
            }
        }

        public float RelativeValue { get; set; }

        private int _runningAverage;
        public int RunningAverage
        {
            get
            {
                return _runningAverage;
            }

            set
            {
                _runningAverage = value;
                // A new window size invalidates the stored readings, so both queues are emptied
                // and the average rebuilds from the next reading.
                ClearAveragingBuffers();
            }
        }

        internal void ClearAveragingBuffers()
        {
            _trailingReading1.Clear();
            _trailingReading2.Clear();
        }

        public bool Zero { get; set; }

        private bool _runMode;
        public bool RunMode
        {
            get
            {
                return _runMode;
            }

            set
            {
                _runMode = value;
                // The property is read after assignment, so the queues clear whenever run is set
                // to true while single mode is active.
                if (RunMode && SingleMode)
                {
                    ClearAveragingBuffers();
                }
            }
        }

        public bool SingleMode { get; set; }

        public MeasurementModeEnum ForwardMode { get; set; }

        public MeasurementModeEnum ReverseMode { get; set; }

        private float _forwardRelativeValue;
        public float ForwardRelativeValue
        {
            get
            {
                return _forwardRelativeValue;
            }
            set
            {
                _forwardRelativeValue = value;
                // Fires on every assignment, even when the value is unchanged; the reverse setter
                // below behaves the same way.
                ForwardRelativeValueChanged.Fire(this);
            }
        }

        private float _reverseRelativeValue;
        public float ReverseRelativeValue
        {
            get
            {
                return _reverseRelativeValue;
            }
            set
            {
                _reverseRelativeValue = value;
                ReverseRelativeValueChanged.Fire(this);
            }
        }

        public bool IsNoSignalDetected { get; set; }

        public bool ZeroingDisabled { get; set; }

        /// <summary>
        /// Reports how many readings the last average used. It holds the queue length when
        /// RunningAverage exceeds 1 and holds 1 when RunningAverage equals 1. It is left unchanged
        /// under max hold and when RunningAverage is 0 or negative.
        /// </summary>
        public int AveragingCount { get; set; }

        /// <summary>
        /// Holds the measurements as received, while PostInLineData holds the result from
        /// ComputePowerValue; both are set just before DataReady fires.
        /// </summary>
        public InlineSensorMeasurements InLineData { get; set; }

        public InlineSensorMeasurements PostInLineData { get; set; }

        public bool IsInLineSensor { get; set; }

        #endregion

        #region Methods

        private void ProcessOnePortSensor(IApplicationContext context)
        {
            // Both flags are reset on every reading, and this class never sets them to true.
            IsNoSignalDetected = false;
            ZeroingDisabled = false;
            PowerValue = ComputePowerValue(Convert.ToSingle(context.Context));

            DataReady.Fire(this, this);
        }

        /// <summary>
        /// The steps run in a fixed order: weak-signal handling, then max hold or averaging, then
        /// storing _currentPowerValue, then the zero step, then relative and offset subtraction.
        /// Storing the value before the corrections keeps RelativeMode's reference free of its own
        /// correction.
        /// </summary>
        private float ComputePowerValue(float contextValue)
        {
            var inLinePowerValue = contextValue;

            // With MaxHold on, a reading at or below the threshold is swapped for _lastPowerValue
            // before the hold comparison below.
            if (inLinePowerValue <= MinimumPower)
            {
                if (MaxHold)
                {
                    inLinePowerValue = _lastPowerValue;
                }
                else
                {
                    _lastPowerValue = inLinePowerValue;
                }
            }

            if (MaxHold)
            {
                // Keeps the larger of the new value and the previously held value: with -5 held, a
                // new -8 keeps -5, while a new -3 replaces it.
                if (_hasCurrentPowerValue && inLinePowerValue < _currentPowerValue)
                {
                    inLinePowerValue = _currentPowerValue;
                }
            }
            else
                if (RunningAverage > 1)
                {
                    // Dropping the oldest entry before enqueuing caps the window at
                    // RunningAverage. With RunningAverage 3 and readings -10, -12, -14, -16, the
                    // window becomes -12, -14, -16 and the average is -14.
                    if (_trailingReading1.Count >= RunningAverage)
                    {
                        _trailingReading1.Dequeue();
                    }

                    _trailingReading1.Enqueue(inLinePowerValue);
                    AveragingCount = _trailingReading1.Count;
                    inLinePowerValue = GetAverage(_trailingReading1.ToArray());
                }
                else
                    if (RunningAverage == 1)
                    {
                        AveragingCount = RunningAverage;
                    }

            _currentPowerValue = inLinePowerValue;
            _hasCurrentPowerValue = true;

            if (Zero)
            {
                // Converts the dB value to linear power (-20 gives 0.01), subtracts the reference,
                // and converts back with 10·log10. A result of zero or below has no logarithm, so
                // it is reported as -100.
                inLinePowerValue = (float)Math.Pow(10, inLinePowerValue / 10);
                inLinePowerValue -= _referencePowerValue;

                if (inLinePowerValue <= 0)
                {
                    inLinePowerValue = -100.0f;
                }
                else
                {
                    inLinePowerValue = 10.0f * (float)Math.Log10(inLinePowerValue);
                }
            }

            // The relative and offset corrections apply after _currentPowerValue is stored, so
            // neither affects max hold or the averaging window.
            inLinePowerValue = inLinePowerValue - RelativeValue;
            inLinePowerValue = inLinePowerValue - OffsetValue;

            return inLinePowerValue;
        }

        private void ProcessTwoPortSensor(InlineSensorMeasurements preInlineData)
        {
            IsNoSignalDetected = false;
            ZeroingDisabled = false;
            var postInlineData = ComputePowerValue(ref preInlineData);

            // IsInLineSensor is true only while the DataReady handlers run and is restored to
            // false afterward, so it tells handlers which path produced the data.
            IsInLineSensor = true;
            InLineData = preInlineData;
            PostInLineData = postInlineData;
            
            DataReady.Fire(this, this);

            IsInLineSensor = false;
        }

        /// <summary>
        /// Held forward value kept per ForwardMode, so switching modes never compares one quantity
        /// against another's maximum. The dictionary is created lazily, and a mode read before any
        /// write starts at -100.
        /// </summary>
        private float LastForwardReading
        {
            get
            {
                if (_lastFwdReading == null) _lastFwdReading = new Dictionary<MeasurementModeEnum, float>();
                if (!_lastFwdReading.ContainsKey(ForwardMode)) _lastFwdReading.Add(ForwardMode, -100.0f);
                return _lastFwdReading[ForwardMode];
            }
            set
            {
                if (_lastFwdReading == null) _lastFwdReading = new Dictionary<MeasurementModeEnum, float>();
                if (_lastFwdReading.ContainsKey(ForwardMode)) _lastFwdReading[ForwardMode] = value;
                else _lastFwdReading.Add(ForwardMode, value);
            }
        }
        /// <summary>
        /// Same per-mode storage for the held reverse value, keyed by ReverseMode.
        /// </summary>
        private float LastReverseReading
        {
            get
            {
                if (_lastRevReading == null) _lastRevReading = new Dictionary<MeasurementModeEnum, float>();
                if (!_lastRevReading.ContainsKey(ReverseMode)) _lastRevReading.Add(ReverseMode, -100.0f);
                return _lastRevReading[ReverseMode];
            }
            set
            {
                if (_lastRevReading == null) _lastRevReading = new Dictionary<MeasurementModeEnum, float>();
                if (_lastRevReading.ContainsKey(ReverseMode)) _lastRevReading[ReverseMode] = value;
                else _lastRevReading.Add(ReverseMode, value);
            }
        }

        private Dictionary<MeasurementModeEnum, float> _lastFwdReading;
        private Dictionary<MeasurementModeEnum, float> _lastRevReading;

        /// <summary>
        /// Picks one forward and one reverse quantity by mode, applies max hold or averaging to
        /// both, and writes the corrected values into the returned data. Any mode outside the
        /// listed cases throws ArgumentOutOfRangeException, both when reading and when writing.
        /// </summary>
        private InlineSensorMeasurements ComputePowerValue(ref InlineSensorMeasurements preProcessedData)
        {
            var data = preProcessedData;

            float powerPNew;
            switch (ForwardMode)
            {
                case MeasurementModeEnum.FwdAveragePower:
                    powerPNew = preProcessedData.ForwardAveragePower;
                    break;
                case MeasurementModeEnum.CrestFactor:
                    powerPNew = preProcessedData.CrestFactor;
                    break;
                case MeasurementModeEnum.BurstAverageManual:
                    powerPNew = preProcessedData.BurstAverageManual;
                    break;
                case MeasurementModeEnum.BurstAverageAuto:
                    powerPNew = preProcessedData.BurstAverageAuto;
                    break;
                case MeasurementModeEnum.PeakEnvelopePower:
                    powerPNew = preProcessedData.PeakEnvelopePower;
                    break;
                case MeasurementModeEnum.CCDF:
                    powerPNew = preProcessedData.CCDF;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            float reflectionCoefficientNew;
            switch (ReverseMode)
            {
                case MeasurementModeEnum.RevAveragePower:
                    reflectionCoefficientNew = preProcessedData.ReverseAveragePower;
                    break;
                case MeasurementModeEnum.ReflectionCoeff:
                    reflectionCoefficientNew = preProcessedData.ReflectionCoefficient;
                    break;
                case MeasurementModeEnum.ReturnLoss:
                    reflectionCoefficientNew = preProcessedData.ReturnLoss;
                    break;
                case MeasurementModeEnum.VSWR:
                    reflectionCoefficientNew = preProcessedData.StandingWaveRatio;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (MaxHold)
            {
                // Unlike the one-port path, there is no MinimumPower check here; the hold compares
                // directly against the stored per-mode value.
                if (powerPNew < LastForwardReading)
                {
                    powerPNew = LastForwardReading;
                }
                else
                {
                    LastForwardReading = powerPNew;
                }

                if (reflectionCoefficientNew < LastReverseReading)
                {
                    reflectionCoefficientNew = LastReverseReading;
                }
                else
                {
                    LastReverseReading = reflectionCoefficientNew;
                }
            }
            else if (RunningAverage > 1)
            {
                // Only the first queue's count is checked because this method always enqueues and
                // dequeues both queues together.
                if (_trailingReading1.Count >= RunningAverage)
                {
                    _trailingReading1.Dequeue();
                    _trailingReading2.Dequeue();
                }

                _trailingReading1.Enqueue(powerPNew);
                _trailingReading2.Enqueue(reflectionCoefficientNew);
                AveragingCount = _trailingReading1.Count;
                powerPNew = GetAverage(_trailingReading1.ToArray());
                reflectionCoefficientNew = GetAverage(_trailingReading2.ToArray());
            }
            else if (RunningAverage == 1)
            {
                AveragingCount = RunningAverage;
            }

            // Only the power-type forward modes receive the corrected value. For CrestFactor and
            // CCDF, the held or averaged number is not written back, so data keeps the incoming
            // field.
            switch (ForwardMode)
            {
                case MeasurementModeEnum.FwdAveragePower:
                    data.ForwardAveragePower = powerPNew - ForwardRelativeValue - OffsetValue;
                    break;
                case MeasurementModeEnum.BurstAverageManual:
                    data.BurstAverageManual = powerPNew - ForwardRelativeValue - OffsetValue;
                    break;
                case MeasurementModeEnum.BurstAverageAuto:
                    data.BurstAverageAuto = powerPNew - ForwardRelativeValue - OffsetValue;
                    break;
                case MeasurementModeEnum.PeakEnvelopePower:
                    data.PeakEnvelopePower = powerPNew - ForwardRelativeValue - OffsetValue;
                    break;
                case MeasurementModeEnum.CrestFactor:
                case MeasurementModeEnum.CCDF:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The reverse average power is corrected by ReverseRelativeValue alone, without
            // OffsetValue. The other three reverse modes are left as received.
            switch (ReverseMode)
            {
                case MeasurementModeEnum.RevAveragePower:
                    data.ReverseAveragePower = reflectionCoefficientNew - ReverseRelativeValue;
                    break;
                case MeasurementModeEnum.ReflectionCoeff:
                case MeasurementModeEnum.ReturnLoss:
                case MeasurementModeEnum.VSWR:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return data;
        }

        /// <summary>
        /// Arithmetic mean in float. Callers pass the queue right after enqueuing, so the count is
        /// at least 1. For example, -10, -12 and -14 sum to -36 and average to -12.
        /// </summary>
        private static float GetAverage(IList<float> readings)
        {
            float sum = 0.0f;

            for (var i = 0; i < readings.Count; i++)
            {
                sum += readings[i];
            }

            return sum / readings.Count;
        }

        #endregion
    }
}
