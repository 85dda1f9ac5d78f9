/*
 * Presents a power meter screen by joining a presenter view, a power measurement and a power-meter
 * channel of a display control. Per-property handlers registered through the base class validate
 * the view's text edits and push the results to the measurement. Measurement events such as final
 * data, run mode, target frequency, relative value and sensor attach or detach flow back into the
 * view and the display channel. Final data always stores the raw reading first and then redraws
 * labels, the analog meter and the limit pass state. For the inline sensor model the work goes to
 * an InlineSensorApplication and to per-mode display setup containers. Writes made from code are
 * kept from looping back, either by unregistering a handler around them or by the IsUpdatingView
 * flag.
 */
namespace ZENDARO.PowerMeterGui.Presenter
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;

    using ZENDARO.Common;
    using ZENDARO.Common.Calculator;
    using ZENDARO.Common.Events;
    using ZENDARO.Common.Extensions;
    using ZENDARO.Common.MessageCenters;
    using ZENDARO.Common.Parameters;
    using ZENDARO.Common.Utilities;
    using ZENDARO.Common.Validations;
    using ZENDARO.Core.Channels;
    using ZENDARO.Core.CrossCutting;
    using ZENDARO.Core.Interfaces.Common.Constants;
    using ZENDARO.Core.Presenter;
    using ZENDARO.Core.View.LinqExressionExtension;
    using ZENDARO.PowerMeter.App;
    using ZENDARO.PowerMeter.View;
    using ZENDARO.PwrGui.View;
    using ZENDARO.VnaGui.View;

    using PowerMeterTerminator = ZENDARO.Common.PowerMeterTerminator;
    using TerminatorType = ZENDARO.Common.Terminator.TerminatorType;

    #endregion

    /// <summary>
    /// The base class holds View and App and binds a handler to a view property name through
    /// Register and UnRegister. Each handler receives the view and the measurement. Most Set
    /// methods here detach their own handler while they write the view, then attach it again.
    /// </summary>
    internal class PowerMeterApplication : PropertyContainer<IPresenterPowerMeter, IPowerMeasurement>
    {
        #region Const

        private const float DefaultUpperBound = 20f;

        private const float DefaultLowerBound = -40f;

        #endregion

        #region Fields

        /// <summary>
        /// The handlers are stored in fields so that the same delegate instance can be registered
        /// again after an UnRegister. The Registrate helpers, SetOffset and the twiddle code all
        /// rely on this.
        /// </summary>
        private readonly Action<IPresenterPowerMeter, IPowerMeasurement> _lowerLimitAction;

        private readonly Action<IPresenterPowerMeter, IPowerMeasurement> _maxAction;

        private readonly Action<IPresenterPowerMeter, IPowerMeasurement> _minAction;

        private readonly Action<IPresenterPowerMeter, IPowerMeasurement> _offsetAction;

        /// <summary>
        /// This calibration view's events are subscribed at the end of the constructor and removed
        /// in Dispose; each one is forwarded to the measurement.
        /// </summary>
        private readonly IPowerMeterCal _pmCalView;

        /// <summary>
        /// The parameter collection is kept so that ConfigureInLineView can pass it to the inline
        /// sensor application.
        /// </summary>
        private readonly IParameterCollection _parameters;

        private readonly Action<IPresenterPowerMeter, IPowerMeasurement> _runningAverageyAction;

        private readonly Action<IPresenterPowerMeter, IPowerMeasurement> _targetFrequencyAction;

        private readonly Action<IPresenterPowerMeter, IPowerMeasurement> _upperLimitAction;

        /// <summary>
        /// Holds one container per inline measurement mode. BuildDisplaySetupContainer fills it on
        /// attach and HiPmDeviceDetachedEvent clears it, so an empty dictionary means no inline
        /// setups are active. The LimitOn handler and ConvertViewUnits both test for that case.
        /// </summary>
        private readonly IDictionary<MeasurementModeEnum, InLineSensorDisplaySetupContainer> _displaySetupContainer =
            new Dictionary<MeasurementModeEnum, InLineSensorDisplaySetupContainer>();

        /// <summary>
        /// These validators are keyed by measurement mode. The non-inline Set methods always look
        /// up the FwdAveragePower entry, and BuildDisplaySetupContainer looks up the entry for
        /// every inline display mode.
        /// </summary>
        private IDictionary<MeasurementModeEnum, IAmplitudeValidator> _ampValidator;

        private IDictionary<MeasurementModeEnum, IValidator<float>> _lmtValidator;
        
        /// <summary>
        /// Does the float division and multiplication for the relative-mode percent reading.
        /// </summary>
        private readonly FloatCalculator _calc = new FloatCalculator();

        /// <summary>
        /// The power meter channel of the display control. InitDisplayControl sets it before any
        /// other method uses it, so it must not be touched earlier in the constructor.
        /// </summary>
        private IDisplayPowerMeter _dcPowerMeter;

        private bool _initialization;

        /// <summary>
        /// Selects how the OffsetValue text is parsed. Only the PowerOffsetUnit handler sets it;
        /// until that handler runs, the enum's default value is used.
        /// </summary>
        private TerminatorType _powerOffsetUnit;

        /// <summary>
        /// Holds the last reading taken from final data, or the value parsed back from the view at
        /// construction. Autoscale, the limit check and redraws without new data all read it, so it
        /// is only as fresh as the last DataReady event.
        /// </summary>
        private float _rawPowerValue;

        /// <summary>
        /// Copied from every final data packet. When it is set, the Zero handler refuses to start
        /// zeroing.
        /// </summary>
        private bool _zeroingDisabled;

        /// <summary>
        /// Built by InitSweepHandler, which must run before these are passed to Register for
        /// RunMode and SingleMode.
        /// </summary>
        private Action<IPresenterPowerMeter, IPowerMeasurement> _runModeFunc;

        private Action<IPresenterPowerMeter, IPowerMeasurement> _sweepModeFunc;

        /// <summary>
        /// Created only in ConfigureInLineView, and only when the inline view is also an
        /// IPresenterInLineSensor; otherwise it stays null.
        /// </summary>
        private InlineSensorApplication _inlineSensorApplication;

        /// <summary>
        /// Holds the handler that is attached to FinalData.DataReady. UnSubscribeAppEvents removes
        /// whatever this field holds at that moment.
        /// </summary>
        private EventHandler<OneParamEventArg<IPowerFinalData>> _activeFinalDataHandler;

        /// <summary>
        /// Range validators for the offset and the averaging count, looked up by parameter name.
        /// Both clamp a value into their range through their out argument.
        /// </summary>
        private readonly IValidator<float> _offsetValidator;

        private readonly IValidator<int> _runningAverageValidator;

        /// <summary>
        /// These offset bounds start from the PM_OffsetLimits parameter and are replaced by the
        /// sensor's dynamic range on attach. SetOffset shifts them by the offset to draw the sensor
        /// limit band.
        /// </summary>
        private float _maxOffset;

        private float _minOffset;

        /// <summary>
        /// Amplitude bounds in dBm, read once from the parameters' default values. Autoscale clamps
        /// to them, and full scale sets the axis to them.
        /// </summary>
        private readonly float _maxAmplitudeIndBm;

        private readonly float _minAmplitudeIndBm;

        private IISystemControl _systemControl;
        #endregion

        #region Properties

        /// <summary>
        /// Formats a dBm value for the view in its current unit. With the unit in watts, 10 dBm
        /// becomes 0.01 W before formatting; in dBm, 10 stays 10.
        /// </summary>
        private Func<float, string> ToViewForm
        {
            get
            {
                return
                    (p) =>
                    {
                        // Values are kept in dBm and converted to watts only when the view unit is
                        // watts.
                        var rslt = p;

                        rslt = View.Unit == PowerMeterTerminator.TerminatorType.Watts
                                   ? rslt.ToWatt()
                                   : rslt;

                        // The unit passed here is the view unit, so a watt value gets watt
                        // formatting.
                        return PowerMeterHelper.ToViewFormat(this.View.Unit, rslt);
                    };
            }
        }

        private bool IsSensorInline
        {
            get
            {
                // Inline handling is chosen only by this exact model string.
                return App.SensorModelNumber.Equals("MA24105A");
            }
        }

        /// <summary>
        /// The setter subscribes to the new control at once, so assigning it is what enables
        /// remote-mode handling for this presenter.
        /// </summary>
        internal IISystemControl SystemControl
        {
            get
            {
                return _systemControl;
            }

            set
            {
                // The handler is removed from the old control before the new one is hooked up, so
                // a replaced control no longer raises remote-mode changes here. The new value must
                // not be null.
                if (_systemControl != null)
                {
                    _systemControl.RemoteModeChangedEvent -= new EventHandler<TwoParamEventArgs<bool, bool>>(SystemControlRemoteModeChangedEvent);
                }

                _systemControl = value;
                _systemControl.RemoteModeChangedEvent += new EventHandler<TwoParamEventArgs<bool, bool>>(SystemControlRemoteModeChangedEvent);
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Step order matters. InitDisplayControl must come first because the inline view and
        /// attach setup use _dcPowerMeter. The action fields are assigned before the Register calls
        /// that pass them, and InitSweepHandler runs before RunMode and SingleMode are registered.
        /// </summary>
        internal PowerMeterApplication(
            IPresenterPowerMeter view,
            IPowerMeterCal pmCal,
            IPowerMeasurement app,
            IDisplayControlView dc,
            IParameterCollection parameters,
            IDictionary<MeasurementModeEnum, IAmplitudeValidator> ampValidator,
            IDictionary<MeasurementModeEnum, IValidator<float>> lmtValidator)
            : base(view, app)
        {
            // The internal-sensor handler is only a default; SubscribeAppEvents replaces it
            // according to the measurement type.
            _activeFinalDataHandler = FinalDataHandlerForInternalSensor;
            _ampValidator = ampValidator;
            _lmtValidator = lmtValidator;
            _parameters = parameters;
            // The parameter names select the ranges; a missing name would surface here at
            // construction.
            _offsetValidator = PowerMeterHelper.GetFloatTypeRangeValidator("PM_AbsolutePowerOffset");
            _runningAverageValidator = PowerMeterHelper.GetIntTypeRangeValidator("PM_RunningAverage");
            _maxOffset = parameters.GetFloat("PM_OffsetLimits").Max;
            _minOffset = parameters.GetFloat("PM_OffsetLimits").Min;

            // Only the DefaultVal of these parameters is used, as the dBm limits for autoscale and
            // full scale.
            _maxAmplitudeIndBm = parameters.GetFloat("PM_AbsolutePowerTop").DefaultVal;
            _minAmplitudeIndBm = parameters.GetFloat("PM_AbsolutePowerBottom").DefaultVal;

            // notNull is the inline view of the measurement, or null for a plain measurement.
            // inLineMode is true only when that inline measurement reports an external sensor
            // connected.
            var notNull = app as IPowerMeasurementInline;
            var inLineMode = false;

            if (notNull != null)
            {
                inLineMode = notNull.IsExternalSensorConnected();
            }

            var pSensor = view.InLineSensor;

            InitDisplayControl(app, dc);

            // The inline view exists only on screens that support inline sensors; without it the
            // screen starts as an internal sensor with no signal and not zeroed.
            if (pSensor != null)
            {
                // notNull can be null here when the measurement is not inline; it is passed
                // through to the inline application as is.
                this.ConfigureInLineView(pSensor, notNull, this._dcPowerMeter);

              
                // Both handlers are removed in Dispose through the same View.InLineSensor
                // property.
                pSensor.ForwardDisplayModeChangedEvent += this.InLineSensor_ForwardDisplayModeChangedEvent;
                pSensor.ReverseDisplayModeChangedEvent += this.InLineSensor_ReverseDisplayModeChangedEvent;
            }
            else
            {

                view.CurrentSensorType = SensorType.HiAccuracySensor;
                view.SetInternalSensorNoSignal(true);
                view.ZeroState = ZeroStateEnum.Off;
            }

            if (!string.IsNullOrEmpty(view.FinalPowerValue))
            {
                TerminatorType parsedType;
                if (view.RelativeMode)
                {
                    parsedType = view.Unit == PowerMeterTerminator.TerminatorType.Watts
                                            ? TerminatorType.PowerUnit
                                            : TerminatorType.PowerUnit;
                }
                else
                {
                    // In absolute mode the text is parsed as watts or as dBm, matching the unit
                    // the view currently shows.
                    parsedType = view.Unit == PowerMeterTerminator.TerminatorType.Watts
                                            ? TerminatorType.WattUnit
                                            : TerminatorType.AbsolutePowerUnit;
                }

                // The last shown reading is parsed back so that autoscale and the limit checks
                // have a value before the first data arrives. In relative mode it is parsed as
                // relative dB.
                _rawPowerValue = (float)view.FinalPowerValue.MSKParse(parsedType);
            }

            // An attached external sensor is set up at once; an inline-capable measurement with no
            // sensor starts in the detached state.
            if (inLineMode)
            {
                // Display and view setup come before FireSensorConnected, so listeners see the
                // sensor's model and type already filled in.
                SetupSensorForDisplay();
                view.FireSensorConnected();
            }
            else if (notNull != null)
            {
                // Both the view fields and the display channel are put into the no-sensor state.
                UpdateViewOnDetach();
                UpdateDisplayControlOnDetach();
            }

            // Assigned before the calibration event subscriptions further down, which dereference
            // it.
            _pmCalView = pmCal;

            // Parses the view's max amplitude in the view unit and passes it to SetMaxAmplitude,
            // which validates it against the current minimum.
            _maxAction =
                (v, a) =>
                    {
                        var maxAmp = PowerMeterHelper.ToFloat(view.Unit, v.MaxAmplitude);
                        SetMaxAmplitude(maxAmp);
                    };

            _minAction =
                (v, a) =>
                    {
                        var minAmp = PowerMeterHelper.ToFloat(view.Unit, v.MinAmplitude);
                        SetMinAmplitude(minAmp);
                    };

            // Uses whatever offset unit is current when the handler runs, so a unit change takes
            // effect on the next offset entry.
            _offsetAction =
                (v, a) =>
                    {
                        double finalValue = v.OffsetValue.MSKParse(_powerOffsetUnit);

                        SetOffset(finalValue);
                    };

            _targetFrequencyAction =
                (v, a) =>
                    {
                        var finalValue = v.TargetFrequency.MSKParse(TerminatorType.FreqUnit);

                        SetTargetFrequency(finalValue);
                    };

            // The averaging text is parsed as a unitless number and cast to int, so "4.7" becomes
            // 4 before validation.
            _runningAverageyAction =
                (v, a) =>
                    {
                        var finalValue = (int)v.RunningAverage.MSKParse(TerminatorType.UnitLessUnit);

                        SetRunningAverage(finalValue);
                    };

            // Converts the upper limit text using the unit from the handler's view argument;
            // SetUpperLimit then validates and rewrites it.
            _upperLimitAction =
                (v, a) =>
                    {
                        float value = PowerMeterHelper.ToFloat(v.Unit, v.UpperLimit);

                        SetUpperLimit(value);
                    };

            _lowerLimitAction =
                (v, a) =>
                    {
                        float value = PowerMeterHelper.ToFloat(view.Unit, v.LowerLimit);

                        SetLowerLimit(value);
                    };
            
            // Registered through the helper so that the twiddle and frequency-change code can
            // detach and reattach the same handler.
            this.RegistrateViewTargetFrequency(view);

            this.Register(
                LinqExressionExtension.GetPropertyName(view, i => i.MaxHold), 
                (v, a) =>
                    {
                        // Max hold cannot be turned on without a signal; DisableMaxHold turns it
                        // off on both the measurement and the view.
                        if (v.InternalSensorNoSignal)
                        {
                            DisableMaxHold();
                            return;
                        }

                        // Max hold is only passed on when the sensor reports a signal.
                        a.MaxHold = v.MaxHold;
                    });

            // For the internal sensor, the stored limit texts are run through the limit actions
            // again, so they are validated and drawn. For the inline sensor the forward setup and
            // the forward mode's container limits are applied instead. In both cases the enabled
            // flag is set and the pass state is recomputed from the last reading.
            this.Register(
                LinqExressionExtension.GetPropertyName(view, i => i.LimitOn), (v, a) =>
                    {
                        if (v.CurrentSensorType == SensorType.HiAccuracySensor)
                        {
                            _upperLimitAction(v, a);
                            _lowerLimitAction(v, a);
                        }
                        else if (v.CurrentSensorType == SensorType.InLineSensor)
                        {
                            this.SyncForwardDisplaySetup();
                            // The limits are applied only once the display setup container has
                            // been built on attach; the current forward display mode must be a key
                            // in it.
                            if ((this._displaySetupContainer != null) && (_displaySetupContainer.Count > 0))
                            {
                                this._displaySetupContainer[v.InLineSensor.ForwardDisplayMode].SetLimits();
                            }
                        }

                        // This line runs for every sensor type, including NoSensor and Unknown,
                        // where neither branch above applies.
                        this._dcPowerMeter.IsLimitsEnabled = v.LimitOn;
                        UpdateLimitDisplay(_rawPowerValue);
                    });
            
            this.Register(
                LinqExressionExtension.GetPropertyName(view, i => i.PowerOffsetUnit), (v, a) =>
                    {
                        // Any unit other than W parses the offset as dB.
                        _powerOffsetUnit = v.PowerOffsetUnit == OffsetUnitEnum.W
                                               ? TerminatorType.WattUnit
                                               : TerminatorType.PowerUnit;

                        // Need to be considerate of what's set on the device when the page is first entered.
                        if (!_initialization)
                        {
                            // The offset is written back from the measurement in dB format, so the
                            // view shows the device value rather than the typed one.
                            v.OffsetValue = PowerMeterHelper.ToViewFormat(
                                PowerMeterTerminator.TerminatorType.Power, 
                                a.OffsetValue);
                        }

                        _initialization = false;
                    });

            // SetOffset detaches and reattaches this same delegate around its own view write.
            this.Register(LinqExressionExtension.GetPropertyName(view, i => i.OffsetValue), _offsetAction);

            this.Register(
                LinqExressionExtension.GetPropertyName(view, i => i.RelativeMode), 
                (v, a) =>
                    {
                        // Relative mode needs a signal as well; without one it is forced off and
                        // the reference value is shown again.
                        if (v.InternalSensorNoSignal)
                        {
                            DisableRelativeMode();
                            return;
                        }

                        a.RelativeMode = v.RelativeMode;
                    });

            this.Register(
                LinqExressionExtension.GetPropertyName(view, i => i.RelativeValue), 
                (v, a) =>
                    {
                        // The reference value is parsed as absolute power in dBm and stored on the
                        // measurement as a float.
                        var value = v.RelativeValue.MSKParse(TerminatorType.AbsolutePowerUnit);
                        a.RelativeValue = (float)value;
                    });

            // The running average handler is registered through its helper, because
            // SetRunningAverage detaches and reattaches it.
            this.RegistrateRunningAverage(view);

            // Creates _runModeFunc and _sweepModeFunc; the two Register calls below would pass
            // null delegates if this ran later.
            this.InitSweepHandler();

            this.Register(LinqExressionExtension.GetPropertyName(view, i => i.RunMode), _runModeFunc);

            this.Register(LinqExressionExtension.GetPropertyName(view, i => i.SingleMode), this._sweepModeFunc);

            this.Register(
                LinqExressionExtension.GetPropertyName(view, i => i.Zero), 
                (v, a) =>
                    {
                        // Inline measurements are zeroed through View_ZeroSensorEvent instead, so
                        // this handler does nothing for them.
                        if (a is IPowerMeasurementInline)
                        {
                            return;
                        }

                        // Turning zero on goes through the checks below; turning it off is passed
                        // straight to the measurement.
                        if (v.Zero)
                        {
                            // _zeroingDisabled comes from the last final data. When set, the
                            // request is undone in the view and refused.
                            if (_zeroingDisabled)
                            {
                                // The view is reset before the message is shown, so the zero
                                // control goes back to off.
                                v.Zero = false;
                                v.ZeroState = ZeroStateEnum.Off;
                                MessageCenter.Instance.ShowMessage(" ", "Signal too high, Zeroing not allowed!", MessageTypeEnum.Info, DisplayLocationEnum.StatusBar);
                                return;
                            }

                          MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.SensorZeroing);

                            // With no signal the wait still happens but the request is not passed
                            // to the measurement; in both cases the state becomes IsZeroing.
                            if (v.InternalSensorNoSignal)
                            {
                                // These sleeps run on the caller's thread and block it for the
                                // whole wait.
                                Thread.Sleep(2000);
                            }
                            else
                            {
                                Thread.Sleep(1000);
                                a.Zero = v.Zero;
                            }

                            // ZeroState goes to On only after the blocking wait has finished.
                            v.ZeroState = ZeroStateEnum.On;

                          MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.SensorZeroed);
                        }
                        else
                        {
                            // Clearing zero is passed to the measurement with no wait and no
                            // check.
                            a.Zero = v.Zero;
                            v.ZeroState = ZeroStateEnum.Off;
                        }
                    });

            // Registers the min and max amplitude and the upper and lower limit handlers;
            // ConvertViewUnits detaches and reattaches this same set.
            RegisterViewSettings(view);
            this.RegistrateUnitChange(view);

            // Every view and calibration event subscribed here is removed in Dispose.
            this.View.PresetEvent += this.View_PresetEvent;
            view.AutoScalingHandler += this.View_AutoScalingHandler;
          view.FullScaleHandler += this.View_FullScaleHandler;

            this.View.ZeroSensorEvent += this.View_ZeroSensorEvent;

            _pmCalView.StartCalEvent += this.PmCalStartCalEvent;
            _pmCalView.AbortCalEvent += this.PmCalAbortCalEvent;
            _pmCalView.CalCompleteEvent += this.PmCalCalCompleteEvent;
            _pmCalView.PrecalDoneEvent += this.PmCalPrecalDoneEvent;
            _pmCalView.GetFrequencyPowerLevelEvent += this.PmCalViewGetFrequencyPowerLevelEvent;

            // Starts with zeroing off so the screen never opens with a zero request pending.
            view.Zero = false;

            // The twiddler starts with the non-frequency step; only the frequency field switches
            // to frequency steps, and only for a single step.
            this.SetNonFrequencyTwiddlerStep();
        }

        /// <summary>
        /// Turns a formatted reading into label text. For example "1,234.5" in dBm becomes "1
        /// 234.5", and a percent "1,234.5 %" becomes "1234.5%", because the spaces are stripped
        /// after the commas turn into spaces.
        /// </summary>
        private string GetReadingForDisplay(string viewReading, PowerMeterTerminator.TerminatorType termType)
        {
            switch (termType)
            {
                case PowerMeterTerminator.TerminatorType.AbsolutePower:
                case PowerMeterTerminator.TerminatorType.Watts:
                case PowerMeterTerminator.TerminatorType.Power:
                case PowerMeterTerminator.TerminatorType.Unitless:
                    // Thousands separators become spaces; a percent value also has its spaces
                    // removed so it stays in one piece.
                    return viewReading.Replace(",", " ");
                case PowerMeterTerminator.TerminatorType.Percent:
                    return viewReading.Replace(",", " ").Replace(" ", "");
                default:
                    // Only the five display units are handled; any other unit throws.
                    throw new ArgumentOutOfRangeException("termType");
            }
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Calls the base Dispose first, then removes every handler this class added to the view,
        /// the calibration view, the inline view and the system control. It also disposes the
        /// inline application and each display setup container.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            View.PresetEvent -= View_PresetEvent;
          View.AutoScalingHandler -= this.View_AutoScalingHandler;
          View.FullScaleHandler -= this.View_FullScaleHandler;
            View.ZeroSensorEvent -= this.View_ZeroSensorEvent;

            _pmCalView.StartCalEvent -= this.PmCalStartCalEvent;
            _pmCalView.AbortCalEvent -= this.PmCalAbortCalEvent;
            _pmCalView.CalCompleteEvent -= this.PmCalCalCompleteEvent;
            _pmCalView.PrecalDoneEvent -= this.PmCalPrecalDoneEvent;
            _pmCalView.GetFrequencyPowerLevelEvent -= this.PmCalViewGetFrequencyPowerLevelEvent;

            var pSensor = View.InLineSensor;
            if (pSensor != null)
            {
                pSensor.ForwardDisplayModeChangedEvent -= InLineSensor_ForwardDisplayModeChangedEvent;
                pSensor.ReverseDisplayModeChangedEvent -= InLineSensor_ReverseDisplayModeChangedEvent;
            }

            if (_inlineSensorApplication != null)
            {
                _inlineSensorApplication.Dispose();
            }

            // Each container is disposed, but the dictionary itself is not cleared.
            if (this._displaySetupContainer != null)
            {
                foreach (var item in this._displaySetupContainer)
                {
                    item.Value.Dispose();
                }
            }

            if (_systemControl != null)
            {
                _systemControl.RemoteModeChangedEvent -= new EventHandler<TwoParamEventArgs<bool, bool>>(SystemControlRemoteModeChangedEvent);
            }
        }

        /// <summary>
        /// The inline application was already initialised once in ConfigureInLineView; InitApp
        /// initialises it again along with the base.
        /// </summary>
        public override void InitApp()
        {
            base.InitApp();

            if (_inlineSensorApplication != null)
            {
                _inlineSensorApplication.InitApp();
            }

            // The target frequency is copied from the measurement, so the view starts out showing
            // the device value.
            View.TargetFrequency = App.TargetFrequency.Format(TerminatorType.FreqUnit);
        }

        /// <summary>
        /// The final data handler is chosen by whether the measurement is inline. The same handler
        /// instance must stay in the field until UnSubscribeAppEvents so that the removal matches
        /// the subscription.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            var inLine = App as IPowerMeasurementInline;
            if (inLine != null)
            {
                _activeFinalDataHandler = FinalDataHandlerForHiPm;
            }
            else
            {
                _activeFinalDataHandler = FinalDataHandlerForInternalSensor;
            }


          // The sensor limit range is shown every time events are subscribed.
          _dcPowerMeter.ShowSensorLimitRange = true;

            if (_activeFinalDataHandler != null)
            {
                // Only one final data handler is attached at a time, so internal and inline data
                // never go through both paths.
                this.App.FinalData.DataReady += _activeFinalDataHandler;
            }

            this.App.RelativeValueChanged += this.App_RelativeValueChanged;
            this.App.RunModeChanged += this.App_RunModeChanged;
            this.App.TargetFrequencyChanged += this.App_TargetFrequencyChanged;

            var hiPwrApp = App as IPowerMeasurementInline;

            if (hiPwrApp != null)
            {
                // Attach and detach events exist only on inline measurements.
                hiPwrApp.DeviceDetachedEvent += this.HiPmDeviceDetachedEvent;
                hiPwrApp.DeviceAttachedEvent += this.HiPmDeviceAttachedEvent;
            }
        }

        public override void UnSubscribeAppEvents()
        {
            // The handler that was active at subscription is removed, so _activeFinalDataHandler
            // must not change between subscribing and unsubscribing.
            this.App.FinalData.DataReady -= _activeFinalDataHandler;
            this.App.RelativeValueChanged -= this.App_RelativeValueChanged;
            this.App.RunModeChanged -= this.App_RunModeChanged;
            this.App.TargetFrequencyChanged -= this.App_TargetFrequencyChanged;

            var hiPwrApp = App as IPowerMeasurementInline;

            if (hiPwrApp != null)
            {
                hiPwrApp.DeviceDetachedEvent -= this.HiPmDeviceDetachedEvent;
                hiPwrApp.DeviceAttachedEvent -= this.HiPmDeviceAttachedEvent;
            }

            // The inline application subscribed itself in ConfigureInLineView; it is unsubscribed
            // here together with this presenter.
            if (_inlineSensorApplication != null)
            {
                _inlineSensorApplication.UnSubscribeAppEvents();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// sender is the name of the view property being stepped. TwiddleBackward returns a
        /// function whose call gives the current step. Each case reads the current view text,
        /// converts it to a number, subtracts the step and passes the result through the same Set
        /// method a typed entry uses, so validation and clamping apply. For example, a MaxAmplitude
        /// of 10 with a step of 1 goes to SetMaxAmplitude as 9.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
        {
            var name = (string)sender;

            // The twiddler is stepped before the null check, so it advances even when no field
            // name is given.
            double step = this.Twiddler.TwiddleBackward()();

            if (name == null)
            {
                return;
            }

            switch (name)
            {
                    case "MaxAmplitude":

                    // The stepped value goes to SetMaxAmplitude, which returns early for an inline
                    // sensor, so stepping has no effect there.
                    var maxAmpFloat = PowerMeterHelper.ToFloat(View.Unit, View.MaxAmplitude) - (float)step;
                    this.SetMaxAmplitude(maxAmpFloat);
                    break;

                    case "MinAmplitude":
                    var minAmpFloat = PowerMeterHelper.ToFloat(View.Unit, View.MinAmplitude) - (float)step;
                    this.SetMinAmplitude(minAmpFloat);
                    break;

                    case "OffsetValue":
                    // The offset text is parsed with the current offset unit, and the step is
                    // subtracted in that unit before SetOffset clamps it.
                    var offsetFloat = View.OffsetValue.MSKParse(_powerOffsetUnit) - step;
                    this.SetOffset(offsetFloat);
                    break;

                    case "TargetFrequency":
                    // The current frequency is read before the twiddler switches to frequency
                    // steps, and the step is taken a second time from that frequency twiddler; the
                    // first step value is not used in this case.
                    var targetFreq = View.TargetFrequency.MSKParse(TerminatorType.FreqUnit);

                    this.SetFrequencyTwiddlerStep();

                    // This call uses the frequency accelerator set just above; the step taken at
                    // the start of the method was computed with the non-frequency accelerator.
                    var stepVal = this.Twiddler.TwiddleBackward()();

                    var finalValue = targetFreq - stepVal;

                    // The handler is detached while the view is written, so the write does not
                    // send the value through _targetFrequencyAction a second time. The
                    // non-frequency step is restored afterwards.
                    this.UnRegister("TargetFrequency");
                    // A sensor measurement validates the stepped frequency itself and the view
                    // shows the validated value; otherwise the value goes straight to the
                    // measurement.
                    if (this.App is IPowerMeasurementSensor)
                    {
                        // ValidateTargetFrequency returns the allowed frequency, and only the view
                        // is written here. A sensor measurement therefore receives the new
                        // frequency by some route other than SetTargetFrequency in this method.
                        finalValue = ((IPowerMeasurementSensor)this.App).ValidateTargetFrequency(finalValue);
                        View.TargetFrequency = finalValue.Format(TerminatorType.FreqUnit);
                    }
                    else
                    {
                        this.SetTargetFrequency(finalValue);
                    }

                    // The handler is attached again before the twiddler step is restored, leaving
                    // the presenter in its normal registered state.
                    this.RegistrateViewTargetFrequency(View);

                    this.SetNonFrequencyTwiddlerStep();
                    break;

                    case "RunningAverage":
                    // The averaging count is parsed as a linear factor and truncated to int.
                    // SetRunningAverage clamps the result, so stepping below the lower bound stays
                    // at the bound.
                    var currentAverage = (int)View.RunningAverage
                        .MSKParse(TerminatorType.UnitLessUnit);

                    // The step is truncated to int before it is subtracted, so a step below 1
                    // changes nothing.
                    currentAverage = currentAverage - (int)step;

                    this.SetRunningAverage(currentAverage);
                    break;

                case "UpperLimit":
                    // Limits are stepped in the view unit and then validated by SetUpperLimit or
                    // SetLowerLimit, which return early for inline sensors.
                    var upperLimitFloat = PowerMeterHelper.ToFloat(View.Unit, View.UpperLimit) - (float)step;

                    this.SetUpperLimit(upperLimitFloat);
                    break;
                case "LowerLimit":
                    var lowerLimitFloat = PowerMeterHelper.ToFloat(View.Unit, View.LowerLimit) - (float)step;

                    this.SetLowerLimit(lowerLimitFloat);
                    break;
            }
        }

        /// <summary>
        /// The forward counterpart of OnTwiddleBackward. Each case adds the step, and the same
        /// setter validates and clamps the result.
        /// </summary>
        protected override void OnTwiddleForWard(object sender)
        {
            var name = (string)sender;

            // Same as OnTwiddleBackward with the step added instead of subtracted.
            double step = this.Twiddler.TwiddleForWard()();

            if (name == null)
            {
                return;
            }

            switch (name)
            {
                case "MaxAmplitude":

                    var maxAmpFloat = PowerMeterHelper.ToFloat(View.Unit, View.MaxAmplitude) + (float)step;
                    this.SetMaxAmplitude(maxAmpFloat);
                    break;

                case "MinAmplitude":
                    var minAmpFloat = PowerMeterHelper.ToFloat(View.Unit, View.MinAmplitude) + (float)step;
                    this.SetMinAmplitude(minAmpFloat);
                    break;
                    
                case "OffsetValue":
                    var offsetFloat = View.OffsetValue.MSKParse(_powerOffsetUnit) + step;
                    this.SetOffset(offsetFloat);
                    break;

                case "TargetFrequency":
                    // As in the backward case, the frequency is read before the accelerator
                    // changes and is stepped with a frequency-sized step.
                    var targetFreq = View.TargetFrequency.MSKParse(TerminatorType.FreqUnit);

                    this.SetFrequencyTwiddlerStep();

                    var stepVal = this.Twiddler.TwiddleForWard()();

                    var finalValue = targetFreq + stepVal;

                    // The handler is detached so that the view write below does not reach
                    // _targetFrequencyAction.
                    this.UnRegister("TargetFrequency");
                    if (this.App is IPowerMeasurementSensor)
                    {
                        finalValue = ((IPowerMeasurementSensor)this.App).ValidateTargetFrequency(finalValue);
                        View.TargetFrequency = finalValue.Format(TerminatorType.FreqUnit);
                    }
                    else
                    {
                        this.SetTargetFrequency(finalValue);
                    }

                    this.RegistrateViewTargetFrequency(View);

                    this.SetNonFrequencyTwiddlerStep();
                    break;

                case "RunningAverage":
                    var currentAverage = (int)View.RunningAverage
                        .MSKParse(TerminatorType.UnitLessUnit);

                    // The sum is clamped by SetRunningAverage, so stepping above the validator's
                    // upper bound stays at that bound.
                    currentAverage = currentAverage + (int)step;
                    this.SetRunningAverage(currentAverage);
                    break;

                case "UpperLimit":
                    var upperLimitFloat = PowerMeterHelper.ToFloat(View.Unit, View.UpperLimit) + (float)step;

                    this.SetUpperLimit(upperLimitFloat);
                    break;
                case "LowerLimit":
                    var lowerLimitFloat = PowerMeterHelper.ToFloat(View.Unit, View.LowerLimit) + (float)step;

                    this.SetLowerLimit(lowerLimitFloat);
                    break;
            }
        }

        private void SystemControlRemoteModeChangedEvent(object sender, TwoParamEventArgs<bool, bool> e)
        {
            IApplication application = App;

            // Arg1 means remote mode was entered and Arg2 sets the global synchronisation; leaving
            // remote mode always turns synchronisation off and closes the remote connection.
            if (e.Arg1)
            {
                application.SynchronizeGlobally = e.Arg2;
                _systemControl.FireEnteredRemoteModeEvent();
                return;
            }

            application.SynchronizeGlobally = false;
            // Leaving remote mode closes the connection held by the TMC communication portal
            // before the exit event fires.
            TmcCommPortal.TmcCommPortalFactory.GetTmcCommPortal().CloseConnection();
            _systemControl.FireExitedRemoteModeEvent();
        }

        /// <summary>
        /// A new forward mode changes the amplitudes, limits and unit shown, so the forward setup
        /// is pushed to the display and the analog meter unit is reselected.
        /// </summary>
        private void InLineSensor_ForwardDisplayModeChangedEvent(object sender, OneParamEventArg<MeasurementModeEnum> e)
        {
            this.SyncForwardDisplaySetup();
            this.ChangeAnalogMeterUnits();
        }

        private void InLineSensor_ReverseDisplayModeChangedEvent(object sender, OneParamEventArg<MeasurementModeEnum> e)
        {
        }

        private void App_RelativeValueChanged(object sender, EventArgs e)
        {
            // The reference value is written with the invariant culture, so it always uses a dot
            // as the decimal separator.
            View.RelativeValue = this.App.RelativeValue.ToString(CultureInfo.InvariantCulture);
        }

        private void App_RunModeChanged(object sender, OneParamEventArg<bool> e)
        {
            bool runMode = e.Arg1;
            // The view follows the measurement; the RunMode handler registered on the view may run
            // in response.
            View.RunMode = runMode;
        }

        private void App_TargetFrequencyChanged(object sender, OneParamEventArg<double> e)
        {
            var freq = e.Arg1;

            // The handler is detached so that a frequency coming from the measurement is not sent
            // back to it.
            this.UnRegister("TargetFrequency");

            var viewValue = freq.Format(TerminatorType.FreqUnit);

            View.TargetFrequency = viewValue;

          this.RegistrateViewTargetFrequency(View);
          // The calibration frequency label on the display channel follows every frequency change
          // reported by the measurement.
          _dcPowerMeter.SetCalFrequencyDisplayString(freq.ToFrequencyString());
        }

        /// <summary>
        /// The inline model autoscales through the inline application, which is created in
        /// ConfigureInLineView; every other sensor uses PerformAutoScale.
        /// </summary>
        private void View_AutoScalingHandler(object sender, EventArgs e)
        {
            if (IsSensorInline)
            {
                _inlineSensorApplication.PerformAutoScale();
              return;
            }

          this.PerformAutoScale();
        }

      private void View_FullScaleHandler(object sender, EventArgs e)
      {
        if (IsSensorInline)
        {
          _inlineSensorApplication.PerformFullScale();
          return;
        }

        this.PerformFullScale();
      }
      private void PerformAutoScale()
        {
          // Autoscale is refused when the reading is outside the default amplitude range.
          if (_rawPowerValue < _minAmplitudeIndBm || _rawPowerValue > _maxAmplitudeIndBm)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.AutoScaleOutOfBounds);
                return;
            }

            // The amplitude handlers are detached so that writing the view does not send the
            // values back through validation.
            UnRegister("MinAmplitude");
            UnRegister("MaxAmplitude");

            // AutoScaling writes the new bounds through these ref arguments and returns false when
            // it could not fit them.
            float minAmp = 0f, maxAmp = 0f;

            var rslt = this._dcPowerMeter.AutoScaling(ref minAmp, ref maxAmp);

            // A failed autoscale is logged but the returned bounds are still clamped and applied.
            if (!rslt)
            {
                MessageCenter.Instance.LogMessage(
                    SourceEnum.MT, MessageEnum.AutoScaleOutOfBounds);
            }

            // Clamps the returned bounds to the parameter limits; with a top of 20 dBm, a returned
            // maximum of 25 becomes 20.
            if (maxAmp > _maxAmplitudeIndBm)
            {
                maxAmp = _maxAmplitudeIndBm;
            }

            if (minAmp < _minAmplitudeIndBm)
            {
                minAmp = _minAmplitudeIndBm;
            }

            // The display channel takes dBm, while the view takes text formatted in its own unit
            // by ToViewForm.
            _dcPowerMeter.MaxAmplitude = maxAmp;
            _dcPowerMeter.MinAmplitude = minAmp;
            View.MaxAmplitude = ToViewForm(maxAmp);
            View.MinAmplitude = ToViewForm(minAmp);
            // The amplitude handlers are attached again only after both view writes, so neither
            // write triggers validation.
            RegistrateMaxAmplitude(View);
            RegistrateMinAmplitude(View);
        }

        /// <summary>
        /// Sets the axis to the full parameter range in dBm, with the same detach, write and
        /// reattach order as autoscale.
        /// </summary>
        private void PerformFullScale()
        {
            UnRegister("MinAmplitude");
            UnRegister("MaxAmplitude");

            _dcPowerMeter.MaxAmplitude = _maxAmplitudeIndBm;
            _dcPowerMeter.MinAmplitude = _minAmplitudeIndBm;
            View.MaxAmplitude = ToViewForm(_maxAmplitudeIndBm);
            View.MinAmplitude = ToViewForm(_minAmplitudeIndBm);
            RegistrateMaxAmplitude(View);
            RegistrateMinAmplitude(View);
        }

        /// <summary>
        /// Preset is bracketed by a presetting message and a completion message in the log.
        /// </summary>
        private void View_PresetEvent(object sender, EventArgs e)
        {
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.Presetting);
            App.Preset();
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.PresetCompleted);
        }

        /// <summary>
        /// The Async attribute runs zeroing away from the UI thread. Only inline measurements are
        /// zeroed here.
        /// </summary>
        [Async]
        private void View_ZeroSensorEvent(object sender, EventArgs e)
        {
            var hiPwrMeter = this.App as IPowerMeasurementInline;

            if (hiPwrMeter != null)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT,MessageEnum.SensorZeroing);

                // ZeroSensor returns whether zeroing succeeded; the zero state becomes Zeroed or
                // Error accordingly.
                var rslt = hiPwrMeter.ZeroSensor();

                if (rslt)
                {
                    this.View.ZeroState = ZeroStateEnum.Zeroed;
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.SensorZeroed);
                }
                else
                {
                    this.View.ZeroState = ZeroStateEnum.Error;
                    // A failed zero sets ZeroFailed and logs the same message as
                    // ZeroingSensorComplete.
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.SensorZeroed);
                }
            }
        }

        /// <summary>
        /// When the inline view does not implement IPresenterInLineSensor, no inline application is
        /// created and _inlineSensorApplication stays null. When it does, the new application is
        /// initialised and subscribed at once.
        /// </summary>
        private void ConfigureInLineView(
            IInLineSensorView view,
            IPowerMeasurementInline app,
            IDisplayPowerMeter dc)
        {
            var presenter = view as IPresenterInLineSensor;

            if (presenter != null)
            {
                _inlineSensorApplication = new InlineSensorApplication(View, presenter, app, dc, _parameters);
                _inlineSensorApplication.InitApp();
                _inlineSensorApplication.SubscribeAppEvents();
            }
        }
        
        /// <summary>
        /// Both delegates compare the view state, which is the requested state, with the
        /// measurement state, which is the current one, to decide what changes.
        /// </summary>
        private void InitSweepHandler()
        {
            _runModeFunc = (v, a) =>
                {
                    // Which branch runs depends on both the view and the measurement single mode;
                    // a single sweep also blinks the LED once.
                    if (v.RunMode && !a.RunMode && !v.SingleMode && !a.SingleMode)
                    {
                        // From false to true single run mode
                        a.RunMode = true;
                        // The first three branches all set RunMode and start the measurement; they
                        // differ only in the LED blink for a single sweep.
                        a.StartMeasurement();
                    }
                    else if (v.RunMode && !a.RunMode && v.SingleMode && a.SingleMode)
                    {
                        // From false to true single sweep
                     _dcPowerMeter.BlinkLED = true;
                        _dcPowerMeter.TriggerLEDBlink(1);
                        a.RunMode = true;
                        a.StartMeasurement();
                    }
                    else if (v.RunMode)
                    {
                        // From false to true in any test
                        a.RunMode = true;
                        a.StartMeasurement();
                    }
                    else if (!v.RunMode)
                    {
                        // From to true to false
                        a.StopMeasurement();
                        a.RunMode = false;
                    }

                 // After every branch, the LED blink flag follows the view's run mode.
                 this._dcPowerMeter.BlinkLED = v.RunMode;
                };

            // These checks read App.SingleMode rather than the handler's measurement argument.
            _sweepModeFunc = (v, a) =>
                {
                    if (v.SingleMode && !App.SingleMode)
                    {
                        a.SingleMode = true;
                    }

                    // Leaving single mode starts the measurement running again.
                    if (!v.SingleMode && App.SingleMode)
                    {
                        a.SingleMode = false;
                        // Setting RunMode on the view can reach the RunMode handler, which starts
                        // the measurement again.
                        v.RunMode = true;
                    }
                };
        }

        /// <summary>
        /// Runs for non-inline measurements. Averaging text is updated first, then the packet is
        /// captured into the shared fields, and only then is the display redrawn from those fields.
        /// </summary>
        private void FinalDataHandlerForInternalSensor(
            object sender,
            OneParamEventArg<IPowerFinalData> e)
        {
            ProcessAveraging(e.Arg1.AveragingCount);

            CaptureFinalDataToProperties(e.Arg1);

            this.View.CurrentSensorType = SensorType.HiAccuracySensor;

            // With no signal a text message is shown and the reading is still stored, so limits
            // and readings are not refreshed.
            if (this.View.InternalSensorNoSignal)
            {
              // In the no-signal case the reading is shown as absolute power, whatever the view
              // unit is.
              this._dcPowerMeter.Display = TextDisplayEnum.NoSignal;
                _dcPowerMeter.SetPowerValue(_rawPowerValue);
                View.SetFinalPowerValue(PowerMeterHelper.ToViewFormat(PowerMeterTerminator.TerminatorType.AbsolutePower, _rawPowerValue));
                return;
            }

          this._dcPowerMeter.Display = TextDisplayEnum.HiAccuracySensor;
          // The internal sensor shows no sensor name.
          this._dcPowerMeter.SensorName = string.Empty;

            // A NaN reading leaves the previous readings and limit state on screen.
            if (!float.IsNaN(_rawPowerValue))
            {
                this.UpdateDisplayControlReadings(this._rawPowerValue);
                this.UpdateLimitDisplay(this._rawPowerValue);
            }
        }

        /// <summary>
        /// Runs for inline-capable measurements. Data from the inline sensor goes to the inline
        /// path; any other data is shown as a high accuracy reading labelled with the sensor's
        /// model number.
        /// </summary>
        private void FinalDataHandlerForHiPm(
            object sender,
            OneParamEventArg<IPowerFinalData> e)
        {
            ProcessAveraging(e.Arg1.AveragingCount);

            var inlineData = e.Arg1 as IInLineSensorFinalData;

            // Inline data is passed on only when it reports an inline sensor; otherwise it is
            // shown like internal sensor data.
            if ((inlineData != null) && inlineData.IsInLineSensor)
            {
                FinalDataHandlerForInLineSensor(inlineData);
                return;
            }
            
            CaptureFinalDataToProperties(e.Arg1);

            this.View.CurrentSensorType = SensorType.HiAccuracySensor;

            this._dcPowerMeter.Display = TextDisplayEnum.HiAccuracySensor;
            this._dcPowerMeter.SensorName = App.SensorModelNumber;

            if (!float.IsNaN(_rawPowerValue))
            {
                this.UpdateDisplayControlReadings(this._rawPowerValue);
                this.UpdateLimitDisplay(this._rawPowerValue);
            }
        }

        /// <summary>
        /// The Async attribute runs this away from the UI thread. In single mode the run stops once
        /// the averaging count reaches the set running average.
        /// </summary>
        [Async]
        private void ProcessAveraging(int averagingCount)
        {
            // With a running average of 1 only "1" is shown; otherwise the text is count over
            // target, for example 4 of 16 gives "4/16". In single mode, a count of 16 or more then
            // stops the run through the view.
            if (this.App.RunningAverage == 1)
            {
                this.View.AveragingCount = "1";
            }
            else
            {
              this.View.AveragingCount = (averagingCount + "/" + this.App.RunningAverage);
            }

            if (View.SingleMode && (averagingCount >= this.App.RunningAverage))
            {
                this.View.RunMode = false;
            }
        }

        /// <summary>
        /// Captures the packet and marks the view and display as inline, then hands the data to the
        /// inline application when one exists.
        /// </summary>
        private void FinalDataHandlerForInLineSensor(IInLineSensorFinalData inLineSensor)
        {
            // Inline data is dropped unless the connected model is the inline one.
            if (!IsSensorInline)
            {
                return;
            }

            CaptureFinalDataToProperties(inLineSensor);

            this.View.CurrentSensorType = SensorType.InLineSensor;

            this._dcPowerMeter.Display = TextDisplayEnum.InlineSensor;
            this._dcPowerMeter.SensorName = App.SensorModelNumber;

            if (this._inlineSensorApplication != null)
            {
                this._inlineSensorApplication.FinalDataHandlerForInLineSensor(inLineSensor);
            }
        }

        /// <summary>
        /// Redraws from the stored reading with no new data. SetupSensorForDisplay and the unit
        /// change handler call it so that the display matches the current state at once.
        /// </summary>
        private void RefreshDisplay()
        {
            if (this.View.CurrentSensorType == SensorType.NoSensor)
            {
                this.UpdateDisplayControlOnDetach();
                return;
            }

            if (this.View.CurrentSensorType == SensorType.Unknown)
            {
                this._dcPowerMeter.Display = TextDisplayEnum.Unsupported;
                return;
            }

            if (this.View.CurrentSensorType == SensorType.HiAccuracySensor)
            {
                if (this.View.InternalSensorNoSignal)
                {
                    this._dcPowerMeter.Display = TextDisplayEnum.NoSignal;
                    this._dcPowerMeter.SetPowerValue(_rawPowerValue);
                    return;
                }

                this._dcPowerMeter.Display = TextDisplayEnum.HiAccuracySensor;
            }

            // The inline display modes fall through to here and refresh the reading without
            // changing the display type.
            this.UpdateDisplayControlReadings(this._rawPowerValue);
        }

        /// <summary>
        /// Builds the three label rows and the analog meter value from a reading. In absolute mode
        /// with the unit in dBm, 10 dBm gives a primary row of 10 dBm and a secondary row of 0.01
        /// W, and the third row is empty.
        /// </summary>
        private void UpdateDisplayControlReadings(float readingIndBm)
        {
            PowerMeterTerminator.TerminatorType primaryTermType = View.Unit;
            // Any view unit other than dBm counts as watts for the primary reading, so the
            // secondary unit is always the other one of dBm and watts.
            PowerMeterTerminator.TerminatorType secondaryTermType = 
                View.Unit == PowerMeterTerminator.TerminatorType.AbsolutePower ? PowerMeterTerminator.TerminatorType.Watts : PowerMeterTerminator.TerminatorType.AbsolutePower;

            var readingWatts = readingIndBm.ToWatt();

            var primaryReading = View.Unit
                                        == PowerMeterTerminator.TerminatorType.AbsolutePower ? readingIndBm : readingWatts;

            var secondaryReading = View.Unit
                                      == PowerMeterTerminator.TerminatorType.AbsolutePower ? readingWatts : readingIndBm;

            var viewFormatForPrimaryReading = PowerMeterHelper.ToViewFormat(primaryTermType, primaryReading);
            var viewFormatForSecondaryReading = PowerMeterHelper.ToViewFormat(secondaryTermType, secondaryReading);

            string primaryDisplaySensorReading;
            string secondaryDisplaySensorReading;
            string tertiaryDisplaySensorReading;

            var powerMeasurement = readingIndBm;

            if (View.RelativeMode)
            {
                var fromDependentPower = readingIndBm;

                var viewFormatForFromDependent = PowerMeterHelper.ToViewFormat(PowerMeterTerminator.TerminatorType.Power, fromDependentPower);

                var plainForFromDependent = GetReadingForDisplay(viewFormatForFromDependent, PowerMeterTerminator.TerminatorType.Power);

                var refLvl = App.RelativeValue;

                // In relative mode the incoming reading is treated as dB relative to the reference
                // level, so adding the reference turns it back into an absolute dBm value for the
                // analog meter.
                powerMeasurement = fromDependentPower + refLvl;

                // Relative readings are dB, so the percent is the linear ratio of (reading +
                // reference) to the reference: with a reading of 3 dB on a 0 dBm reference, 3 dBm
                // is about 2 mW against 1 mW, so the display shows about 200 percent.
                var imputDisplayVal = _calc.Multiple(_calc.Divide(powerMeasurement.ToWatt(), refLvl.ToWatt()), 100f);

                var viewFormatForInputDisplay = PowerMeterHelper.ToViewFormat(PowerMeterTerminator.TerminatorType.Percent, imputDisplayVal);

                var plainForInputDisplay = GetReadingForDisplay(viewFormatForInputDisplay, PowerMeterTerminator.TerminatorType.Percent);
          
                // When the view unit is watts, the percent reading becomes the primary row and the
                // dB reading the secondary one; otherwise the order is reversed.
                if (this.View.Unit == PowerMeterTerminator.TerminatorType.Watts)
                {
                    primaryDisplaySensorReading = plainForInputDisplay;
                    secondaryDisplaySensorReading = plainForFromDependent;
                    View.SetFinalPowerValue(viewFormatForInputDisplay);
                }
                else
                {
                    primaryDisplaySensorReading = plainForFromDependent;
                    secondaryDisplaySensorReading = plainForInputDisplay;
                    View.SetFinalPowerValue(viewFormatForFromDependent);
                }

                // The reference level is formatted in dBm and then converted into the view unit
                // for the third row.
                var formattedReferenceLevel = PowerMeterHelper.ToViewFormat(PowerMeterTerminator.TerminatorType.AbsolutePower, App.RelativeValue);
                var viewReference = PowerMeterHelper.View_ConvertPowerString(formattedReferenceLevel, this.View.Unit);

              
                tertiaryDisplaySensorReading = "Reference Level: " + GetReadingForDisplay(viewReference, View.Unit);
            }
            else
            {
                primaryDisplaySensorReading =
                    GetReadingForDisplay(viewFormatForPrimaryReading, primaryTermType);

                secondaryDisplaySensorReading =
                    GetReadingForDisplay(viewFormatForSecondaryReading, secondaryTermType);

                tertiaryDisplaySensorReading = string.Empty;

                View.SetFinalPowerValue(viewFormatForPrimaryReading);
            }

            // Label indexes 0, 1 and 2 are the primary, secondary and reference rows of the
            // selected layout.
            _dcPowerMeter.SelectedLayout.SetLabelText(0, primaryDisplaySensorReading);
            _dcPowerMeter.SelectedLayout.SetLabelText(1, secondaryDisplaySensorReading);
            _dcPowerMeter.SelectedLayout.SetLabelText(2, tertiaryDisplaySensorReading);

            // The meter always gets the absolute dBm value, in relative mode as well.
            _dcPowerMeter.SetPowerValue(powerMeasurement);
        }
        
        /// <summary>
        /// Stores the three values every display path reads afterwards. Every final data handler
        /// calls it before drawing anything.
        /// </summary>
        private void CaptureFinalDataToProperties(IPowerFinalData powerFinalData)
        {
            this._rawPowerValue = powerFinalData.PowerValue;
            this._zeroingDisabled = powerFinalData.ZeroingDisabled;
            this.View.SetInternalSensorNoSignal(powerFinalData.IsNoSignalDetected);
        }

        /// <summary>
        /// While limits are off, the pass flag is left as it was and is not cleared.
        /// </summary>
        private void UpdateLimitDisplay(float readingIndBm)
        {
            if (!this.View.LimitOn)
            {
                return;
            }

            // The limits are parsed from the view text in the view unit each time, so they follow
            // the latest validated entries.
            var upper = PowerMeterHelper.ToFloat(View.Unit, View.UpperLimit);
            var lower = PowerMeterHelper.ToFloat(View.Unit, View.LowerLimit);

            var readingCalc = readingIndBm;

            if (View.RelativeMode)
            {
                // The limits are compared against the absolute level, so in relative mode the
                // reference is added back first, matching the value that
                // UpdateDisplayControlReadings passes to the meter.
                readingCalc = readingIndBm + App.RelativeValue;
            }

            // Both bounds are inclusive: a reading exactly equal to a limit still passes.
            if (readingCalc < lower || readingCalc > upper)
            {
                _dcPowerMeter.IsPrimaryReadingPassedLimits = false;
                return;
            }

            _dcPowerMeter.IsPrimaryReadingPassedLimits = true;
        }

        private void HiPmDeviceAttachedEvent(object sender, EventArgs e)
        {
            // A newly attached sensor starts with its zero state Off.
            this.View.ZeroState = ZeroStateEnum.Off;
            this.SetupSensorForDisplay();

            this.View.FireSensorConnected();

            // Settings are copied from the device after FireSensorConnected, so the view ends up
            // showing what the attached sensor reports.
            this.SyncSensorSettingsWithView();
        }

        private void SetupSensorForDisplay()
        {
            // No model number means the sensor is not recognised, so nothing else is set up.
            if (string.IsNullOrEmpty(App.SensorModelNumber))
            {
                this._dcPowerMeter.Display = TextDisplayEnum.Unsupported;
                return;
            }

            this.UpdateViewOnAttach();
            this.UpdateDisplayControlOnAttach();

            if (IsSensorInline)
            {
                var hiPmApp = App as IPowerMeasurementInline;

                // Without an inline measurement or an inline view the display containers cannot be
                // built, and setup stops.
                if ((hiPmApp == null) || (View.InLineSensor == null))
                {
                    return;
                }

                // The containers are rebuilt from the inline view's setups on every attach.
                this.BuildDisplaySetupContainer(hiPmApp);

                this.SyncForwardDisplaySetup();
                this._inlineSensorApplication.RefreshDisplay();
            }
            else
            {
                // The non-inline path pushes the view's amplitudes and limits to the display and
                // then redraws the reading.
                this.SyncDisplaySetup();
                this.RefreshDisplay();
            }
        }

        /// <summary>
        /// Parses the view's amplitude and limit strings in the view unit and pushes them to the
        /// display channel. The limits are drawn with empty labels.
        /// </summary>
        private void SyncDisplaySetup()
        {
            this._dcPowerMeter.MaxAmplitude = PowerMeterHelper.ToFloat(View.Unit, this.View.MaxAmplitude);
            this._dcPowerMeter.MinAmplitude = PowerMeterHelper.ToFloat(View.Unit, this.View.MinAmplitude);
            this._dcPowerMeter.SetUpperDisplayLimit(PowerMeterHelper.ToFloat(View.Unit, this.View.UpperLimit), string.Empty);
            this._dcPowerMeter.SetLowerDisplayLimit(PowerMeterHelper.ToFloat(View.Unit, this.View.LowerLimit), string.Empty);
        }

        /// <summary>
        /// Uses the forward setup and its own unit type rather than the main view unit, so each
        /// string is converted to that unit and then parsed. It needs View.InLineSensor to be
        /// non-null.
        /// </summary>
        private void SyncForwardDisplaySetup()
        {
            
            var unitType = this.View.InLineSensor.FwdUnitType;
            var displaySetup = this.View.InLineSensor.ForwardDisplaySetup;

            this._dcPowerMeter.MaxAmplitude = 
                PowerMeterHelper.ToFloat(unitType, PowerMeterHelper.View_ConvertPowerString(displaySetup.MaxAmplitude, unitType));

            this._dcPowerMeter.MinAmplitude =
                PowerMeterHelper.ToFloat(unitType, PowerMeterHelper.View_ConvertPowerString(displaySetup.MinAmplitude, unitType));

            this._dcPowerMeter.SetUpperDisplayLimit(
                PowerMeterHelper.ToFloat(unitType, PowerMeterHelper.View_ConvertPowerString(displaySetup.UpperLimit, unitType)),
                string.Empty);

            this._dcPowerMeter.SetLowerDisplayLimit(
                PowerMeterHelper.ToFloat(unitType, PowerMeterHelper.View_ConvertPowerString(displaySetup.LowerLimit, unitType)),
                string.Empty);

        }

        private void UpdateDisplayControlOnAttach()
        {
            // The model number is shown and the stored reading drawn before the range and
            // calibration frequency are updated.
            this._dcPowerMeter.SensorName = App.SensorModelNumber;
            _dcPowerMeter.SetPowerValue(_rawPowerValue);

            // The sensor dynamic range replaces the configured offset limits, and SetOffset later
            // shifts it by the offset.
            _maxOffset = App.DynamicRangeUpper;
            _minOffset = App.DynamicRangeLower;
          this._dcPowerMeter.PowerSensorLimit.UpperBound = _maxOffset;
          this._dcPowerMeter.PowerSensorLimit.LowerBound = _minOffset;

            // The display type depends only on the model check, not on the received data.
            this._dcPowerMeter.Display = IsSensorInline ? TextDisplayEnum.InlineSensor : TextDisplayEnum.HiAccuracySensor;
            _dcPowerMeter.SetCalFrequencyDisplayString(App.TargetFrequency.ToFrequencyString());
        }

        /// <summary>
        /// Copies the sensor's identity into the view and sets the averaging text to the current
        /// running average setting.
        /// </summary>
        private void UpdateViewOnAttach()
        {
            this.View.SensorInfo.Model = this.App.SensorModelNumber;
            this.View.SensorInfo.SerialNumber = this.App.SensorSerialNumber;
            this.View.SensorInfo.FirmwareVersion = this.App.SensorFWVersion;
            this.View.CurrentSensorType = IsSensorInline ? SensorType.InLineSensor : SensorType.HiAccuracySensor;
            this.View.AveragingCount = View.RunningAverage;
        }

        /// <summary>
        /// Creates one container per display setup. Each mode must be a key in both validator
        /// dictionaries, and each setup view must cast to IPresenterInLineSensorDisplay.
        /// </summary>
        private void BuildDisplaySetupContainer(IPowerMeasurementInline hiPmApp)
        {
            IDictionary<MeasurementModeEnum, IInlineSensorDisplayView> inlineSetups = this.View.InLineSensor.DisplaySetups;

            this._displaySetupContainer.Clear();

            foreach (var item in inlineSetups)
            {
                var isFwd = false;
                // Only the forward measurement modes listed below are marked forward; every other
                // mode is treated as reverse.
                switch (item.Key)
                {
                    case MeasurementModeEnum.FwdAveragePower:
                    case MeasurementModeEnum.CCDF:
                    case MeasurementModeEnum.PeakEnvelopePower:
                    case MeasurementModeEnum.FwdMaxPeakPower:
                    case MeasurementModeEnum.FwdMinPeakPower:
                    case MeasurementModeEnum.FwdWaveform:
                        isFwd = true;
                        break;
                }

                var view = item.Value;

                InLineSensorDisplaySetupContainer container =
                    new InLineSensorDisplaySetupContainer(
                        this.View,
                        (IPresenterInLineSensorDisplay)view,
                        hiPmApp,
                        this._dcPowerMeter,
                        isFwd,
                        this._ampValidator[item.Key],
                        this._lmtValidator[item.Key]);
                
                // Keys come from another dictionary and the container is cleared first, so each
                // mode is added only once.
                this._displaySetupContainer.Add(new KeyValuePair<MeasurementModeEnum, InLineSensorDisplaySetupContainer>(item.Key, container));

            }

        }

        /// <summary>
        /// Copies the frequency and, for the inline model, the forward and reverse modes, VBW, duty
        /// cycle as a percent, threshold converted to watts, and modulation into the view.
        /// </summary>
        private void SyncSensorSettingsWithView()
        {
            this.View.TargetFrequency = App.TargetFrequency.Format(TerminatorType.FreqUnit);

            if (IsSensorInline)
            {
                var inlineApp = App as IPowerMeasurementInline;

                if (inlineApp != null)
                {
                    this.View.InLineSensor.ForwardDisplayMode = inlineApp.ForwardMode;
                    this.View.InLineSensor.ReverseDisplayMode = inlineApp.ReverseMode;
                    this.View.InLineSensor.VBW = inlineApp.VBW;
                    this.View.InLineSensor.DutyCycle = PowerMeterHelper.ToViewFormat(PowerMeterTerminator.TerminatorType.Percent, inlineApp.DutyCycle);
                    this.View.InLineSensor.CCDFThreshold = PowerMeterHelper.ToViewFormat(PowerMeterTerminator.TerminatorType.Watts, inlineApp.Threshold.ToWatt());
                    this.View.InLineSensor.ModulationType = inlineApp.Modulation;
                }
            }
        }

        private void HiPmDeviceDetachedEvent(object sender, EventArgs e)
        {
            this.UpdateViewOnDetach();

            // The same connected event is fired on detach as on attach, after the view fields have
            // been reset.
            this.View.FireSensorConnected();

            this.UpdateDisplayControlOnDetach();

            // The containers are cleared on detach, which keeps limit updates and unit conversion
            // away from inline setups until the sensor is attached again.
            this._displaySetupContainer.Clear();
        }

        /// <summary>
        /// Shows the no-sensor text, clears the name, redraws the last stored reading and shows "0"
        /// as the calibration frequency.
        /// </summary>
        private void UpdateDisplayControlOnDetach()
        {
            this._dcPowerMeter.Display = TextDisplayEnum.NoSensor;
            this._dcPowerMeter.SensorName = string.Empty;
            this._dcPowerMeter.SetPowerValue(_rawPowerValue);
            this._dcPowerMeter.SetCalFrequencyDisplayString("0");
        }

        private void UpdateViewOnDetach()
        {
            this.View.RelativeMode = false;
            // Detaching resets relative mode, frequency and averaging so a later attach starts
            // with neutral settings.
            this.View.TargetFrequency = 0d.Format(TerminatorType.FreqUnit);
            this.View.RunningAverage = "1";
            this.View.CurrentSensorType = SensorType.NoSensor;
        }

        private void InitDisplayControl(IPowerMeasurement app, IDisplayControlView dc)
        {
            // The power meter is always the display channel at index 1.
            _dcPowerMeter = (IDisplayPowerMeter)dc.ChannelCollection[1];

            // Only a channel that is also a display window gets a title and a sensor name; for any
            // other channel the display shows no sensor.
            var ioc = _dcPowerMeter as IDisplayWindow;

            if (ioc != null)
            {
                if (app is IPowerMeasurementInline)
                {
                    // The inline measurement is titled as a high accuracy meter and shows its
                    // model number; otherwise the title is generic and the name is left empty.
                    ioc.SetMeasurementTitleText("High Accuracy Power Meter");
                    _dcPowerMeter.SensorName = app.SensorModelNumber;
                    _dcPowerMeter.Display = TextDisplayEnum.HiAccuracySensor;
                }
                else
                {
                    ioc.SetMeasurementTitleText("Power Meter");
                    _dcPowerMeter.SensorName = string.Empty;
                    _dcPowerMeter.Display = TextDisplayEnum.HiAccuracySensor;
                }
            }
            else
            {
                _dcPowerMeter.Display = TextDisplayEnum.NoSensor;
            }
        }

        /// <summary>
        /// The calibration handlers forward each calibration view event to the matching measurement
        /// call.
        /// </summary>
        private void PmCalAbortCalEvent(object sender, EventArgs e)
        {
            this.App.AbortCal();
        }

        private void PmCalCalCompleteEvent(object sender, EventArgs e)
        {
            this.App.CalComplete();
        }

        private void PmCalPrecalDoneEvent(object sender, EventArgs e)
        {
            // PrecalDone runs on the measurement first, and its result is written back to the
            // calibration view that raised the event.
            var rslt = this.App.PrecalDone();
            // This cast throws if the sender is not a calibration view; the null check only
            // handles a null sender.
            var calView = (IPowerMeterCal)sender;

            if (calView != null)
            {
                calView.RawCalValue = rslt;
            }
        }

        private void PmCalStartCalEvent(object sender, EventArgs e)
        {
            this.App.StartCal();
        }

        private void PmCalViewGetFrequencyPowerLevelEvent(
            object sender,
            OneParamEventArg<PowerCalFrequencyPowerPair> e)
        {
            var pair = e.Arg1;

            var rslt = false;
            // GetFrequencyPowerLevel returns the next frequency and power pair and sets rslt
            // through its ref argument.
            var frPwr = this.App.GetFrequencyPowerLevel(ref rslt);

            // The measurement reports whether this is the last calibration point through the ref
            // flag.
            pair.KeyAndValue = frPwr;
            pair.IsLastCalPoint = rslt;
        }

        /// <summary>
        /// Each Registrate helper binds one view property to its stored action. Because the
        /// delegate is shared, any UnRegister and Registrate pair restores exactly the same
        /// handler.
        /// </summary>
        private void RegistrateUpperLimit(IPowerMeterView view)
        {
            this.Register(
                LinqExressionExtension.GetPropertyName(view, i => i.UpperLimit),
                this._upperLimitAction);
        }

        private void RegistrateLowerLimit(IPowerMeterView view)
        {
            this.Register(
                LinqExressionExtension.GetPropertyName(view, i => i.LowerLimit),
                this._lowerLimitAction);
        }
        
        private void RegistrateMaxAmplitude(IPowerMeterView view)
        {
            this.Register(LinqExressionExtension.GetPropertyName(view, i => i.MaxAmplitude), this._maxAction);
        }

        private void RegistrateMinAmplitude(IPowerMeterView view)
        {
            this.Register(LinqExressionExtension.GetPropertyName(view, i => i.MinAmplitude), this._minAction);
        }
        
        private void RegistrateRunningAverage(IPowerMeterView view)
        {
            this.Register(
                LinqExressionExtension.GetPropertyName(view, i => i.RunningAverage),
                this._runningAverageyAction);
        }

        /// <summary>
        /// On a unit change the inline view receives the new unit first. The matching set of
        /// strings is then converted and redrawn, and finally the analog meter unit is updated.
        /// </summary>
        private void RegistrateUnitChange(IPowerMeterView view)
        {
            this.Register(
                LinqExressionExtension.GetPropertyName(view, i => i.Unit),
                (v, a) =>
                {
                    if (v.InLineSensor != null)
                    {
                        // The unit comes from View, which is the presenter's view and the same
                        // object as the handler's view argument.
                        v.InLineSensor.Unit = View.Unit;
                    }

                    if (IsSensorInline)
                    {
                        this.ConvertViewUnits(v.InLineSensor);
              this._inlineSensorApplication.RefreshDisplay();
                    }
                    else
                    {
                        this.ConvertViewUnits(v);
              this.RefreshDisplay();
                    }

                    this.ChangeAnalogMeterUnits();
                });
        }

        /// <summary>
        /// For the inline model, the forward unit type decides when it is Unitless, Percent or
        /// Power; any other forward unit falls through to the main view unit. With a Percent
        /// forward unit the meter shows percent whatever the view unit is.
        /// </summary>
        private void ChangeAnalogMeterUnits()
        {
            if (IsSensorInline && (View.InLineSensor != null))
            {
                var displayUnitType = View.InLineSensor.FwdUnitType;
                switch (displayUnitType)
                {
                    case PowerMeterTerminator.TerminatorType.Unitless:
                      this._dcPowerMeter.Unit = AnalogMeterUnitEnum.Unitless;
                        return;

                    case PowerMeterTerminator.TerminatorType.Percent:
                      this._dcPowerMeter.Unit = AnalogMeterUnitEnum.Percent;
                        return;

                    case PowerMeterTerminator.TerminatorType.Power:
                      this._dcPowerMeter.Unit = AnalogMeterUnitEnum.Decibels;
                        return;
                }
            }

            switch (View.Unit)
            {
                case PowerMeterTerminator.TerminatorType.AbsolutePower:
                  this._dcPowerMeter.Unit = AnalogMeterUnitEnum.DecibelsPerMilliWatt;
                    break;
                case PowerMeterTerminator.TerminatorType.Watts:
                  this._dcPowerMeter.Unit = AnalogMeterUnitEnum.Watts;
                    break;
                case PowerMeterTerminator.TerminatorType.Power:
                  this._dcPowerMeter.Unit = AnalogMeterUnitEnum.Decibels;
                    break;
                case PowerMeterTerminator.TerminatorType.Percent:
                  this._dcPowerMeter.Unit = AnalogMeterUnitEnum.Percent;
                    break;
                default:
                  // Any view unit not listed above shows the meter as unitless.
                  this._dcPowerMeter.Unit = AnalogMeterUnitEnum.Unitless;
                    break;
            }
        }

        /// <summary>
        /// RegisterViewSettings and UnregisterViewSettings cover the same four properties, and
        /// ConvertViewUnits uses them as a pair.
        /// </summary>
        private void RegisterViewSettings(IPresenterPowerMeter pmView)
        {
            this.RegistrateMinAmplitude(pmView);
            this.RegistrateMaxAmplitude(pmView);
            this.RegistrateUpperLimit(pmView);
            this.RegistrateLowerLimit(pmView);
        }

        private void UnregisterViewSettings()
        {
            this.UnRegister("MinAmplitude");
            this.UnRegister("MaxAmplitude");
            this.UnRegister("UpperLimit");
            this.UnRegister("LowerLimit");
        }

        private void ConvertViewUnits(IPresenterPowerMeter pmView)
        {
            // The handlers are detached while the stored strings are converted to the new unit, so
            // the conversion is not validated and sent back as new values.
            this.UnregisterViewSettings();

            // Each stored string is rewritten into the new unit with View_ConvertPowerString,
            // while no handlers are attached.
            pmView.MinAmplitude =
                PowerMeterHelper.View_ConvertPowerString(
                pmView.MinAmplitude, pmView.Unit);

            pmView.MaxAmplitude =
                PowerMeterHelper.View_ConvertPowerString(
                pmView.MaxAmplitude, pmView.Unit);

            pmView.UpperLimit =
                PowerMeterHelper.View_ConvertPowerString(
                pmView.UpperLimit, pmView.Unit);

            pmView.LowerLimit =
                PowerMeterHelper.View_ConvertPowerString(
                pmView.LowerLimit, pmView.Unit);

            this.RegisterViewSettings(pmView);
        }

        /// <summary>
        /// Converts the inline forward and reverse setup strings into the new unit. It leaves early
        /// for ratio modes, or when no containers exist because no inline sensor is attached.
        /// </summary>
        private void ConvertViewUnits(IInLineSensorView inlineView)
        {
            var forwardType = inlineView.ForwardDisplayMode;

            // Ratio display modes have no power unit to convert, so a unit change leaves them
            // untouched.
            if (forwardType == MeasurementModeEnum.CCDF
                || forwardType == MeasurementModeEnum.FwdWaveform)
            {
                return;
            }

            var reverseType = inlineView.ReverseDisplayMode;

            switch ((reverseType))
            {
                case MeasurementModeEnum.ReturnLoss:
                case MeasurementModeEnum.VSWR:
                case MeasurementModeEnum.ReflectionCoeff:
                    return;
            }

            IInlineSensorDisplayView fwdView;

            // With no containers nothing is converted, so a unit change while detached leaves the
            // inline setup strings as they were.
            if (this._displaySetupContainer.Count == 0)
            {
                return;
            }
            
            if (!this._displaySetupContainer.ContainsKey(inlineView.ForwardDisplayMode))
            {
                // Both current modes must already have containers; a missing one is an error
                // because the containers are built from the same setups.
                throw new ArgumentException("Forward display setups does not contain " + inlineView.ForwardDisplayMode);
            }

            if (!this._displaySetupContainer.ContainsKey(inlineView.ReverseDisplayMode))
            {
                throw new ArgumentException("Reverse display setups does not contain " + inlineView.ReverseDisplayMode);
            }

              fwdView = inlineView.ForwardDisplaySetup;

            // The forward container's handlers are detached around the conversion and attached
            // again to the same setup view afterwards.
            this._displaySetupContainer[inlineView.ForwardDisplayMode].UnregisterViewSettings();

            // Only the bypassed forward modes have amplitudes and limits in power units; any other
            // forward mode throws.
            switch (inlineView.ForwardDisplayMode)
            {
                case MeasurementModeEnum.FwdAveragePower:
                  case MeasurementModeEnum.PeakEnvelopePower:
                  case MeasurementModeEnum.FwdMaxPeakPower:
                  case MeasurementModeEnum.FwdMinPeakPower:
                fwdView.MinAmplitude =
                    PowerMeterHelper.View_ConvertPowerString(
                    fwdView.MinAmplitude, View.Unit);

                  fwdView.MaxAmplitude =
                    PowerMeterHelper.View_ConvertPowerString(
                    fwdView.MaxAmplitude, View.Unit);

                  fwdView.UpperLimit =
                    PowerMeterHelper.View_ConvertPowerString(
                    fwdView.UpperLimit, View.Unit);

                  fwdView.LowerLimit =
                    PowerMeterHelper.View_ConvertPowerString(
                    fwdView.LowerLimit, View.Unit);
                  break;
                default:

                  throw new ArgumentOutOfRangeException();
            }

            this._displaySetupContainer[inlineView.ForwardDisplayMode].RegisterViewSettings((IPresenterInLineSensorDisplay)fwdView);


            // The reverse setup follows the same detach, convert and reattach order as the forward
            // setup.
            var revView = inlineView.ReverseDisplaySetup;

            this._displaySetupContainer[inlineView.ReverseDisplayMode].UnregisterViewSettings();

            // Only the bypassed reverse mode is converted, and only its limits; any other reverse
            // mode throws.
            switch (inlineView.ReverseDisplayMode)
            {
                case MeasurementModeEnum.RevAveragePower:
            revView.UpperLimit =
                PowerMeterHelper.View_ConvertPowerString(
                revView.UpperLimit, View.Unit);

            revView.LowerLimit =
                PowerMeterHelper.View_ConvertPowerString(
                revView.LowerLimit, View.Unit);
                    break;
                default:

                    throw new ArgumentOutOfRangeException();
            }

            this._displaySetupContainer[inlineView.ReverseDisplayMode].RegisterViewSettings((IPresenterInLineSensorDisplay)revView);
        }

        /// <summary>
        /// Used by the constructor and by every path that writes TargetFrequency from code, to
        /// attach the handler again.
        /// </summary>
        private void RegistrateViewTargetFrequency(IPowerMeterView view)
        {
            this.Register(LinqExressionExtension.GetPropertyName(view, i => i.TargetFrequency), this._targetFrequencyAction);
        }


        /// <summary>
        /// For example, level 15 gives a step of 10000 and level 45 gives 100000.
        /// SetNonFrequencyTwiddlerStep swaps this accelerator out again after each frequency step.
        /// </summary>
        private void SetFrequencyTwiddlerStep()
        {
            // Frequency steps grow with the twiddle acceleration level, from 1000 at level 2..10
            // up to 10000000 at level 61..100; level 1 or below, and above 100, fall through to
            // 1000000.
            Twiddler.AcceleratorProc = ((level) =>
                                        {
                                            if (level > 1 && level <= 10)
                                            {
                                                return 1000;
                                            }

                                            if (level > 10 && level <= 20)
                                            {
                                                return 10000;
                                            }

                                            if (level > 20 && level <= 30)
                                            {
                                                return 10000;
                                            }

                                            if (level > 30 && level <= 40)
                                            {
                                                return 10000;
                                            }

                                            if (level > 40 && level <= 50)
                                            {
                                                return 100000;
                                            }

                                            if (level > 50 && level <= 60)
                                            {
                                                return 1000000;
                                            }

                                            if (level > 60 && level <= 100)
                                            {
                                                return 10000000;
                                            }

                                            return 1000000;
                                        });
        }

        private void SetMaxAmplitude(float newValIndBm)
        {
            // Returns early while the view is being written from code, and for an inline sensor,
            // whose amplitudes are handled by the inline display containers.
            if (IsUpdatingView)
            {
                return;
            }

            if (IsSensorInline)
            {
                return;
            }

            // The current minimum is the bound the new maximum is checked against.
            var minVal = PowerMeterHelper.ToFloat(View.Unit, View.MinAmplitude);
            var workingBound = minVal;

            // The ExBypassed validator is used for the internal sensor, because that is the key
            // both dictionaries are looked up with for non-inline setups.
            var valRslt = this._ampValidator[MeasurementModeEnum.FwdAveragePower].ValidateMax(newValIndBm, ref workingBound, out newValIndBm);

            if (valRslt == ValidationResult.Adjusted)
            {
              MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.MaxAmplitude, MessageEnum.ParamValueAdjustedToClosestAllowableValue);

                // When the validator reports that the bound had to move, the maximum is placed
                // exactly the minimum separation above the current minimum, so the two never
                // cross.
                newValIndBm = minVal + this._ampValidator[MeasurementModeEnum.FwdAveragePower].MinSeperation;
            }
            else if (valRslt == ValidationResult.OutOfAbsoluteRange)
            {
              MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.MaxAmplitude, MessageEnum.OutOfAbsoluteRange);
            }

            // IsUpdatingView keeps the property handler from calling back into this method while
            // the view string is written.
            this.IsUpdatingView = true;
            View.MaxAmplitude = this.ConvertResultToViewString(newValIndBm);
            this.IsUpdatingView = false;

            // The display channel always gets the validated value in dBm.
            this._dcPowerMeter.MaxAmplitude = newValIndBm;
        }

        private void SetMinAmplitude(float newValIndBm)
        {
            if (IsUpdatingView)
            {
                return;
            }

            if (IsSensorInline)
            {
                return;
            }

            // The current maximum is the bound the new minimum is checked against.
            var maxVal = PowerMeterHelper.ToFloat(View.Unit, View.MaxAmplitude);
            var workingBound = maxVal;

            var valRslt = _ampValidator[MeasurementModeEnum.FwdAveragePower].ValidateMin(newValIndBm, ref workingBound, out newValIndBm);

            if (valRslt == ValidationResult.Adjusted)
            {
              MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.MinAmplitude, MessageEnum.ParamValueAdjustedToClosestAllowableValue);

                // This mirrors SetMaxAmplitude: the minimum is placed the minimum separation below
                // the current maximum.
                newValIndBm = maxVal - this._ampValidator[MeasurementModeEnum.FwdAveragePower].MinSeperation;
            }
            else if (valRslt == ValidationResult.OutOfAbsoluteRange)
            {
              MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.MinAmplitude, MessageEnum.OutOfAbsoluteRange);
            }

            this.IsUpdatingView = true;
            View.MinAmplitude = this.ConvertResultToViewString(newValIndBm);
            this.IsUpdatingView = false;

            // The display channel always gets the validated value in dBm.
            this._dcPowerMeter.MinAmplitude = newValIndBm;
        }

        private void SetOffset(double rawValue)
        {
            // The OffsetValue handler is detached while the view is rewritten, so the write below
            // does not re-enter SetOffset; it is attached again at the end.
            this.UnRegister("OffsetValue");

            float validatedVal;
            // The validator's result is ignored and only the clamped value in validatedVal is
            // used, so an out-of-range entry is applied as its clamped value with no message.
            this._offsetValidator.Validate((float)rawValue, out validatedVal);

            // The measurement receives the clamped offset before the view shows it in dB format.
            App.OffsetValue = validatedVal;

            View.OffsetValue = PowerMeterHelper.ToViewFormat(PowerMeterTerminator.TerminatorType.Power, validatedVal);


            if (_dcPowerMeter.PowerSensorLimit != null)
          {
            // The sensor limit band shifts against the offset: with a dynamic range of -60..20 dBm
            // and a 10 dB offset, the band becomes -70..10.
            this._dcPowerMeter.PowerSensorLimit.UpperBound = _maxOffset - validatedVal;
            this._dcPowerMeter.PowerSensorLimit.LowerBound = _minOffset - validatedVal;
          }

          this.Register(LinqExressionExtension.GetPropertyName(View, i => i.OffsetValue), _offsetAction);
        }

        /// <summary>
        /// Clamps the count with the range validator, writes it to the view with its handler
        /// detached, and then passes it to the measurement.
        /// </summary>
        private void SetRunningAverage(int val)
        {
            int validatedRunningAverage;

            _runningAverageValidator.Validate(val, out validatedRunningAverage);

            UnRegister("RunningAverage");

            // The view gets the clamped value before the measurement does, so the screen and the
            // averaging agree.
            View.RunningAverage = validatedRunningAverage.ToString(CultureInfo.InvariantCulture);

            RegistrateRunningAverage(View);

            App.RunningAverage = validatedRunningAverage;
        }

        /// <summary>
        /// No validation happens here; the measurement receives the frequency as given.
        /// </summary>
        private void SetTargetFrequency(double cf)
        {
            App.TargetFrequency = cf;
        }

        /// <summary>
        /// Validates a new upper limit in dBm. Both adjusted and out-of-range results are logged,
        /// and the returned value is used either way. The view string and the display limit are
        /// then rewritten, and the pass state is recomputed against the last reading.
        /// </summary>
        private void SetUpperLimit(float newValIndBm)
        {
            if (IsUpdatingView)
            {
                return;
            }

            if (IsSensorInline)
            {
                return;
            }

            // Non-inline limits always use the FwdAveragePower validator.
            var validator = this._lmtValidator[MeasurementModeEnum.FwdAveragePower];

            float result;
            var valRslt = validator.Validate(newValIndBm, out result);

            if (valRslt == ValidationResult.Adjusted)
            {
              MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.UpperLimit, MessageEnum.ParamValueAdjustedToClosestAllowableValue);
            }
            else if (valRslt == ValidationResult.OutOfAbsoluteRange)
            {
              MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.UpperLimit, MessageEnum.OutOfAbsoluteRange);
            }

            this.IsUpdatingView = true;
            View.UpperLimit = this.ConvertResultToViewString(result);
            this.IsUpdatingView = false;
            this._dcPowerMeter.SetUpperDisplayLimit(result, string.Empty);

            this.UpdateLimitDisplay(this._rawPowerValue);
        }

        /// <summary>
        /// The lower limit counterpart of SetUpperLimit, with the same validation, logging and
        /// redraw steps.
        /// </summary>
        private void SetLowerLimit(float newValIndBm)
        {
            if (IsUpdatingView)
            {
                return;
            }

            if (IsSensorInline)
            {
                return;
            }

            var validator = this._lmtValidator[MeasurementModeEnum.FwdAveragePower];

            float result;
            var valRslt = validator.Validate(newValIndBm, out result);

            if (valRslt == ValidationResult.Adjusted)
            {
              MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.LowerLimit, MessageEnum.ParamValueAdjustedToClosestAllowableValue);
            }
            else if (valRslt == ValidationResult.OutOfAbsoluteRange)
            {
              MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.LowerLimit, MessageEnum.OutOfAbsoluteRange);
            }

            this.IsUpdatingView = true;
            View.LowerLimit = this.ConvertResultToViewString(result);
            this.IsUpdatingView = false;

            this._dcPowerMeter.SetLowerDisplayLimit(result, "");
            this.UpdateLimitDisplay(this._rawPowerValue);
        }

        /// <summary>
        /// The status bar message appears only if relative mode was on. The view then mirrors the
        /// measurement and shows its reference value again.
        /// </summary>
        private void DisableRelativeMode()
        {
            if (View.RelativeMode)
            {
                MessageCenter.Instance.ShowMessage(" ", "No signal - setting Relative Mode off", MessageTypeEnum.Info, DisplayLocationEnum.StatusBar);
            }

            App.RelativeMode = false;
            View.RelativeMode = App.RelativeMode;
            View.RelativeValue = App.RelativeValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The message appears only if max hold was on; the view then copies the measurement's max
        /// hold, which is now off.
        /// </summary>
        private void DisableMaxHold()
        {
            if (View.MaxHold)
            {
                MessageCenter.Instance.ShowMessage(" ", "No signal - setting Max Hold off", MessageTypeEnum.Info, DisplayLocationEnum.StatusBar);
            }

            App.MaxHold = false;
            View.MaxHold = App.MaxHold;
        }

        /// <summary>
        /// For example, -30 dBm in the watts unit is converted to 0.000001 W before formatting; in
        /// any other unit the dBm value is formatted as is.
        /// </summary>
        private string ConvertResultToViewString(float result)
        {
            // Values are held in dBm and turned into watts only for display when the view unit is
            // watts.
            if (this.View.Unit == PowerMeterTerminator.TerminatorType.Watts)
            {
                var convertedResults = result.ToWatt();
                return PowerMeterHelper.ToViewFormat(PowerMeterTerminator.TerminatorType.Watts, convertedResults);
            }

            return PowerMeterHelper.ToViewFormat(View.Unit, result);
        }

        #endregion
    }
}
