/*
 * Drives the power meter through a state machine in which each PowerStateEnum value maps to a
 * StateContext, registered through AddStateObject, that holds a state object and its entry and
 * exit actions. SetNextState and GotoPreviousState run the old exit action, swap
 * CurrentStateContext, record the state left behind and run the new entry action. Settings and
 * measurement calls forward to the current state object, so their effect depends on the active
 * state. Zero-complete and relative-value events are re-raised with the controller as sender.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Actions;
using ZENDARO.Core.Channels;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Core.StateMachine;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.PowerMeter.App;
using ApplicationEnum = ZENDARO.Core.MTEnum.ApplicationEnum;
using IPowerMeasurement = ZENDARO.PowerMeter.App.IPowerMeasurement;

namespace ZENDARO.PowerMeter
{
    //A Context Class
    internal class PowerMeterController : AbstractApplication,
        IPowerMeterStateController,
        IPowerMeasurement,
        IPowerMeterConfig
    {
        /// <summary>
        /// Builds the controller on the base application with the PowerMeter type; the appType
        /// argument is not used by this constructor.
        /// </summary>
        public PowerMeterController(
            IStateController stateController,
            IActionController actionController,
            IApplicationProcessingController processingController,
            ApplicationEnum appType,
            IPowerMeterConfig postProcessingModule)
            : base(
                stateController,
                actionController,
                processingController,
                ApplicationEnum.PowerMeter)
        {
            // FireRelativeValueChanged re-raises the module's relative value changes with the
            // controller as sender. A null module leaves the event unwired.
            if (postProcessingModule != null)
                postProcessingModule.RelativeValueChanged += FireRelativeValueChanged;
        }

        public event EventHandler RelativeValueChanged;
        public event EventHandler<OneParamEventArg<bool>> ZeroCompleteEvent;

        public event EventHandler DeviceAttachedEvent
        {
            add { }
            remove { }
        }

        public event EventHandler DeviceDetachedEvent
        {
            add { }
            remove { }
        }

        public event EventHandler<OneParamEventArg<bool>> RunModeChanged;
        public event EventHandler<OneParamEventArg<double>> TargetFrequencyChanged;

        public string SensorModelNumber
        {
            get { return String.Empty; }
        }

        public string SensorSerialNumber
        {
            get { return String.Empty; }
        }

        public string SensorFWVersion
        {
            get { return String.Empty; }
        }

        public IPowerFinalData FinalData
        {
            get { return PowerFinalData; }
        }

        public IPowerSensorCal HamPowerCal { get; set; }
        public ZENDARO.Ham.PowerSensor.IPowerMeasurement HamPowerMeasurement { get; set; }

        /// <summary>
        /// This and the setting properties below forward to CurrentStateContext.State, so they act
        /// on the active state's object and throw if no state has been entered yet.
        /// </summary>
        public bool MaxHold
        {
            get { return CurrentStateContext.State.MaxHold; }
            set { CurrentStateContext.State.MaxHold = value; }
        }

        public float OffsetValue
        {
            get { return CurrentStateContext.State.OffsetValue; }
            set { CurrentStateContext.State.OffsetValue = value; }
        }

        public bool RelativeMode
        {
            get { return CurrentStateContext.State.RelativeMode; }
            set { CurrentStateContext.State.RelativeMode = value; }
        }

        public float RelativeValue
        {
            get { return CurrentStateContext.State.RelativeValue; }
            set { CurrentStateContext.State.RelativeValue = value; }
        }

        public bool RunMode
        {
            get { return CurrentStateContext.State.RunMode; }

            // The event fires only on an actual change and after the value is stored, so handlers
            // reading RunMode see the new value.
            set
            {
                if (CurrentStateContext.State.RunMode != value)
                {
                    CurrentStateContext.State.RunMode = value;

                    if (RunModeChanged != null)
                        RunModeChanged(this, new OneParamEventArg<bool>(value));
                }
            }
        }

        public bool SingleMode
        {
            get { return CurrentStateContext.State.SingleMode; }
            set { CurrentStateContext.State.SingleMode = value; }
        }

        public int RunningAverage
        {
            get { return CurrentStateContext.State.RunningAverage; }
            set { CurrentStateContext.State.RunningAverage = value; }
        }

        public double TargetFrequency
        {
            get { return CurrentStateContext.State.TargetFrequency; }
            // Unlike RunMode, this calls Fire on every assignment, even when the frequency is
            // unchanged. The value passed on is read back through the getter, so it is whatever
            // the current state now reports.
            set
            {
                CurrentStateContext.State.TargetFrequency = value;
                TargetFrequencyChanged.Fire(this, TargetFrequency);
            }
        }

        public float DynamicRangeUpper
        {
            get { return 0; }
        }

        public float DynamicRangeLower
        {
            get { return 0; }
        }

        public bool Zero
        {
            get { return CurrentStateContext.State.Zero; }
            set { CurrentStateContext.State.Zero = value; }
        }

        /// <summary>
        /// Null until the first SetNextState or GotoPreviousState; every forwarding member
        /// dereferences it.
        /// </summary>
        StateContext CurrentStateContext { get; set; }

        private IPowerFinalData PowerFinalData
        {
            get { return PowerMeasurement.FinalData; }
        }

        /// <summary>
        /// Always reads the MeasurementState entry rather than the current one, so FinalData comes
        /// from the measurement state even while zeroing. The indexer throws KeyNotFoundException
        /// if that state was never registered.
        /// </summary>
        private IPowerMeasurement PowerMeasurement
        {
            get
            {
                return _stateObjects[PowerStateEnum.MeasurementState].State;
            }
        }

        public void AbortCal()
        {
            CurrentStateContext.State.AbortCal();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when a state is registered twice. Only the
        /// zeroing state's ZeroCompleteEvent is hooked, and FireZeroCompleteEvent re-raises it.
        /// </summary>
        public void AddStateObject(PowerStateEnum stateEnum, StateContext stateObject)
        {
            _stateObjects.Add(stateEnum, stateObject);

            //add events
            if (stateEnum == PowerStateEnum.ZeroingState)
                stateObject.State.ZeroCompleteEvent += FireZeroCompleteEvent;
        }

        public void CalComplete()
        {
            CurrentStateContext.State.CalComplete();
        }

        public void FireRelativeValueChanged(object sender, EventArgs e)
        {
            RelativeValueChanged.Fire(this);
        }

        public void FireZeroCompleteEvent(object sender, OneParamEventArg<bool> e)
        {
            ZeroCompleteEvent.Fire(this, e.Arg1);
        }

        public KeyValuePair<double, float> GetFrequencyPowerLevel(ref bool isLastCalPoint)
        {
            return CurrentStateContext.State.GetFrequencyPowerLevel(ref isLastCalPoint);
        }

        /// <summary>
        /// Example: going from Measurement to Zeroing with SetNextState leaves
        /// Zeroing.PreviousState = Measurement. This method then enters Measurement with
        /// PreviousState = Zeroing, so two calls in a row alternate between the same two states.
        /// With no current context it enters IdleState.
        /// </summary>
        public void GotoPreviousState()
        {
            PowerStateEnum tempState = PowerStateEnum.IdleState;
            PowerStateEnum currentState = PowerStateEnum.IdleState;
            if (CurrentStateContext != null)
            {
                tempState = CurrentStateContext.PreviousState;
                currentState = CurrentStateContext.CurrentState;
                CurrentStateContext.ExitAction();
            }

            CurrentStateContext = _stateObjects[tempState];
            CurrentStateContext.PreviousState = currentState;
            CurrentStateContext.CurrentState = tempState;
            // EntryAction and ExitAction are invoked without null checks, so every registered
            // context needs both of them set.
            CurrentStateContext.EntryAction();
        }

        public override void HoldSweep()
        {
            StopMeasurement();
            OnHoldSweep();
        }

        public float PrecalDone()
        {
            return CurrentStateContext.State.PrecalDone();
        }

        /// <summary>
        /// The measurement state is entered first, so SetDefaultValues writes into the measurement
        /// state's object and not into whichever state was active.
        /// </summary>
        public override void Preset()
        {
            SetNextState(PowerStateEnum.MeasurementState);
            SetDefaultValues();
            OnPresetCompleted();
        }

        /// <summary>
        /// HamPowerMeasurement has no default and must be assigned before this runs. The sensor is
        /// reset only after base initialization.
        /// </summary>
        public override void InitApplication()
        {
            base.InitApplication();
            HamPowerMeasurement.ResetSensor();
        }

        /// <summary>
        /// Picks start or stop from the active state's RunMode, then notifies through
        /// OnResumeSweep.
        /// </summary>
        public override void ResumeSweep()
        {
            if (CurrentStateContext.State.RunMode)
                StartMeasurement();

            else
                StopMeasurement();

            OnResumeSweep();
        }

        /// <summary>
        /// The state being left becomes PreviousState, or IdleState if nothing was active, so
        /// re-entering the active state records it as its own previous state. The indexer throws if
        /// nextState was never registered.
        /// </summary>
        public void SetNextState(PowerStateEnum nextState)
        {
            PowerStateEnum tempState = PowerStateEnum.IdleState;
            if (CurrentStateContext != null)
            {
                tempState = CurrentStateContext.CurrentState;
                CurrentStateContext.ExitAction();
            }

            CurrentStateContext = _stateObjects[nextState];
            CurrentStateContext.PreviousState = tempState;
            CurrentStateContext.CurrentState = nextState;
            CurrentStateContext.EntryAction();
        }

        public void SingleSweepAndHold()
        {
            SetNextState(PowerStateEnum.MeasurementState);
            CurrentStateContext.State.SingleSweepAndHold();
        }

        /// <summary>
        /// The hardware sweep is stopped before the active state starts calibrating.
        /// </summary>
        public void StartCal()
        {
            HamPowerMeasurement.StopSweep();
            CurrentStateContext.State.StartCal();
        }

        /// <summary>
        /// The switch to the idle context happens first, so StartMeasurement is called on the idle
        /// state's object and not on the state that was active before the call.
        /// </summary>
        public void StartMeasurement()
        {
            SetNextState(PowerStateEnum.IdleState);
            CurrentStateContext.State.StartMeasurement();
        }

        public void StopMeasurement()
        {
            CurrentStateContext.State.StopMeasurement();
        }

        /// <summary>
        /// Frequency, run mode and single mode are not reset and keep their current values.
        /// </summary>
        void SetDefaultValues()
        {
            RelativeMode = false;
            OffsetValue = 0;
            RelativeValue = 0;
            RunningAverage = 1;
            MaxHold = false;
            Zero = false;
        }

        public List<OptionBoardDetectorCalStruct> QueryDectorCalData(out bool isValid)
        {
            return CurrentStateContext.State.QueryDectorCalData(out isValid);
        }

        public bool ValidateDectorCalData(List<OptionBoardDetectorCalStruct> calData)
        {
            return CurrentStateContext.State.ValidateDectorCalData(calData);
        }

        //The state objects
        private readonly Dictionary<PowerStateEnum, StateContext> _stateObjects = new Dictionary<PowerStateEnum, StateContext>();
    }

    /// <summary>
    /// PreviousState is overwritten each time the state is entered, so it holds only the most
    /// recent predecessor.
    /// </summary>
    internal class StateContext
    {
        public IPowerMeasurement State { get; set; }
        public Action EntryAction { get; set; }
        public Action ExitAction { get; set; }
        public PowerStateEnum CurrentState { get; set; }
        public PowerStateEnum PreviousState { get; set; }
    }
}
