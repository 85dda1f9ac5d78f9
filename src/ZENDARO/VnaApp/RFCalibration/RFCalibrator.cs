/*
 * Coordinates an RF calibration session by forwarding client requests (measure, abort, recall,
 * clear, complete) to a cal state controller and re-raising that controller's events to clients as
 * this object's own events. It keeps the user-cal, factory-cal, validity and forced-off flags and
 * copies the user and factory flags into the post-processing control so that correction follows
 * them. Reports from the temperature monitor set CalValidStatus, and a cal that was forced off is
 * turned back on when the monitor reports an in-range temperature again. Each completed step is
 * marked in the current cal's completed table, and CompleteNeededMeasurement is set once only
 * optional measurements remain.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities.Debug;
using ZENDARO.VnaApp.Actions;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.RFCalibration.Factory;
using ZENDARO.VnaApp.RFCalibration.StateController;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// Implements INotifyAction so that action requests from both cal repositories and the factory
    /// cal come out through the single ActionNeededEvent, still carrying the sender that raised
    /// them.
    /// </summary>
    internal class RFCalibrator : IRFCalibrator, INotifyAction
    {
        private readonly ICalStateController _stateController;
        private readonly ICalModuleCreator _calCreator;
        private readonly IRFCalProcessingControl _calProcessingControl;
        private readonly ICalTemperatureMonitor _temperatureAccess;
        private readonly IRFCalContext _rfCalContext;
        private readonly IFactoryCal _factoryCal;
        /// <summary>
        /// Set by AbortCal and TerminateCal and cleared when a new cal state begins; while it is
        /// set, CallBack sends no CalMeasureTableEvent.
        /// </summary>
        private bool _calAborted;
        /// <summary>
        /// Set only by ForceCalOff. While it is set, turning user cal off skips the monitor's
        /// SetCalOff, and the next CalValidStatus of true turns user cal back on. The UserCalStatus
        /// setter, ClearCal and that recovery all clear it.
        /// </summary>
        private bool _calForcedOff;

        // events sent to clients to post process the measurements (e.g. plot on a graph)
        private CalMeasurementEventArgs _currentMeasurement;

        // Cal Setting
        private IRFCalSetting _calSetting;

        // Correction status
        private RFCalApplyStatusEnum _calCorrectedStatus;

        // Determines if a calibration has been done.  Measurements are corrected for cal errors.
        private bool _userCalStatus;

        // Determines if the RF path has stayed constant since calibration was done.
        private bool _calValidStatus;

        /// <summary>
        /// Backing fields for the pass-through properties below. Each setter also writes the value
        /// into the repositories or cal objects, but the getter returns only this cached copy.
        /// </summary>
        private bool _allowPointsAndFreqAdjustmentWithCalOn;
        private bool _useCurrentDataPointForCal;
        private bool _allowCalCoeffValidateSkipped;
        private bool _completeNeededMeasurement;

        /// <summary>
        /// The processing control and both repositories are cast to IRFCalProcessingControl and
        /// INotifyAction here, so objects that don't implement those interfaces throw
        /// InvalidCastException during construction.
        /// </summary>
        internal RFCalibrator(ICalStateController stateController,
            ICalModuleCreator calCreator,
            IPostProcessingControl calProcessingControl,
            ICalTemperatureMonitor temperatureAccess,
            IRFCalContext rfCalContext,
            IFactoryCal factoryCal)
        {
            _rfCalContext = rfCalContext;
            _temperatureAccess = temperatureAccess;
            _stateController = stateController;
            _calCreator = calCreator;

            _calProcessingControl = (IRFCalProcessingControl)calProcessingControl;

            // Subscribe all CalState events
            stateController.CalStatusChangedEvent += StateControllerCalStatusChangedEvent;
            stateController.InterpolationChangedEvent += StateControllerInterpolationChangedEvent;
            stateController.CalStateChangedEvent += StateControllerCalStateChangedEvent;
            stateController.CalStepCompletedEvent += StateControllerCalStepCompletedEvent;
            stateController.CalStepFailedEvent += StateControllerCalStepFailedEvent;
            stateController.RecallStateChangedEvent += StateControllerRecallStateChangedEvent;
            stateController.CalCompletedEvent += StateControllerCalCompletedEvent;
            stateController.CalClearedEvent += StateControllerCalClearedEvent;

            // Can't put this in the StateController's constructor because it depends on StateControllerStateStack.Initilize
            // Subscribe RFCalibrator.ActionNeededEvent
            ((INotifyAction)stateController.StandardCalRepositry).ActionNeededEvent += RFCalibratorActionNeededEvent;
            ((INotifyAction)stateController.InterpolatedCalRepositry).ActionNeededEvent += RFCalibratorActionNeededEvent;

            // Subscribe only to TemperatureAccess events
            temperatureAccess.TemperatureOutOfRangeEvent += TemperatureAccessTemperatureOutOfRangeEvent;

            // Set factory cal, if required
            if (factoryCal != null)
            {
                // The factory cal is optional; when it is null, FactoryCalStatus reads false and
                // both its setter and ClearFactoryCal do nothing.
                _factoryCal = factoryCal;
                ((INotifyAction)_factoryCal).ActionNeededEvent += RFCalibratorActionNeededEvent;
            }

            // Seeds the processing control with the starting flags: factory status from the
            // factory cal (false if there is none) and user status from _userCalStatus, which is
            // still false at this point.
            _calProcessingControl.FactoryCalStatus = FactoryCalStatus;
            _calProcessingControl.UserCalStatus = UserCalStatus;
        }

        /// <summary>
        /// Clears correction in the processing control before clients hear CalClearedEvent, so
        /// handlers already see uncorrected processing.
        /// </summary>
        private void StateControllerCalClearedEvent(object sender, EventArgs e)
        {
            // No need to updated User cal status since CalStateful will reset status to false
            _calProcessingControl.ClearCal();

            CalClearedEvent.Fire(this);
        }

        private void TemperatureAccessTemperatureOutOfRangeEvent(object sender, EventArgs e)
        {
            // The args must be OneParamEventArg<bool>; any other type throws. Arg1 means out of
            // range, so validity is its negation: Arg1 false gives CalValidStatus true, which also
            // restores a forced-off cal.
            var outOfRange = ((OneParamEventArg<bool>)e).Arg1;
            CalValidStatus = !outOfRange;
        }

        private void StateControllerCalCompletedEvent(object sender, EventArgs e)
        {
            // Arg1 reports whether saving the cal succeeded. On success the user cal info takes
            // the current validity, a message is logged, and then clients get CalCompleteEvent
            // with the same flag.
            var args = (OneParamEventArg<bool>)e;
            if (args.Arg1)
            {
                UserCal.CalValidStatus = CalValidStatus;
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.SaveCompleted);
            }
            else
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.SaveFailed);
            }
            CalCompleteEvent.Fire(this, args.Arg1);
        }

        private void RFCalibratorActionNeededEvent(object sender, EventArgs e)
        {
            // Re-raises with the original sender and args so subscribers can tell which repository
            // or the factory cal asked for the action.
            ActionNeededEvent.Fire(sender, e);
        }

        private void StateControllerRecallStateChangedEvent(object sender, EventArgs e)
        {
            var args = (OneParamEventArg<bool>)e;
            // Only a false Arg1 produces RFCalRecalledEvent; changes with Arg1 true are dropped.
            // The controller's args are passed through unchanged.
            if (!args.Arg1)
            {
                RFCalRecalledEvent.Fire(this, e);
            }
        }

        private void StateControllerCalStepFailedEvent(object sender, EventArgs e)
        {
            // Arg1 is the port and Arg2 the measurement type. The failure is stored as a
            // measurement that is not done, and CallBack runs at once on this thread, while the
            // completed path queues it. The object argument is ignored.
            var args = (TwoParamEventArgs<PortNumberEnum, CalMeasurementType>)e;
            _currentMeasurement = new CalMeasurementEventArgs(args.Arg2, args.Arg1, false);
            CallBack(new object());
        }

        private void StateControllerCalStepCompletedEvent(object sender, EventArgs e)
        {
            var args = (TwoParamEventArgs<PortNumberEnum, CalMeasurementType>)e;
            // InformCalMeasurementComplete takes the type first and the port second, the reverse
            // of the order in the args.
            InformCalMeasurementComplete(args.Arg2, args.Arg1);
        }

        /// <summary>
        /// Marks the step done in the completed table. The finally block still publishes the result
        /// and checks completion if that lookup throws, for example on a type or port missing from
        /// the table, and the exception then propagates.
        /// </summary>
        private void InformCalMeasurementComplete(CalMeasurementType type, PortNumberEnum calPort)
        {
            try
            {
                MeasurementsCompletedTable[type].Measurement[calPort].IsDone = true;
            }
            finally
            {
                // if the measurement fails because of 'user abort' it will throw an ObjectDisposedException in the call back below
                _currentMeasurement = new CalMeasurementEventArgs(type, calPort, true);
                // CallBack reads the shared _currentMeasurement field when the pool thread runs
                // it, not at the moment it is queued.
                ThreadPool.QueueUserWorkItem(new WaitCallback(CallBack));

                // Check if all the required measurements are complete
                if (CurrentCal.MeasurementsNeeded.Count == 0)
                {
                    // With nothing left in MeasurementsNeeded, completion is reached right away.
                    CompleteNeededMeasurement = true;
                }
                else
                {
                    // Loop through the other measurements and check their status
                    bool optionalAll = true;
                    foreach (var itemMCT in CurrentCal.MeasurementsNeeded)
                    {
                        foreach (ICalMeasurement item in itemMCT.Value)
                        {
                            optionalAll &= item.IsOptional;
                        }
                    }

                    if (optionalAll)
                    {
                        CompleteNeededMeasurement = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// The parameter is unused and exists only to fit WaitCallback. The event is sent only when
        /// it has subscribers and the cal is not aborted; an ObjectDisposedException from a handler
        /// is swallowed, and other exceptions are not.
        /// </summary>
        private void CallBack(object bal)
        {
            try
            {
                if (CalMeasureTableEvent != null && !_calAborted)
                    CalMeasureTableEvent(this, _currentMeasurement);
            }
            catch (ObjectDisposedException)
            {
                // Calibration aborted by user while calibration measurement is in progress
            }
        }

        private void StateControllerCalStateChangedEvent(object sender, EventArgs e)
        {
            // Arg1 true means a cal is starting: the abort and completion flags are reset and
            // factory correction is switched off while measuring. Arg1 false switches factory
            // correction back on. Clients then get IsCalStateChangedEvent with the same flag.
            bool begin = ((OneParamEventArg<bool>)e).Arg1;

            if (begin)
            {
                _calAborted = false;
                CompleteNeededMeasurement = false;
                FactoryCalStatus = false;
            }
            else
            {
                FactoryCalStatus = true;
            }
            IsCalStateChangedEvent.Fire(this, begin);
        }

        private void StateControllerInterpolationChangedEvent(object sender, EventArgs e)
        {
            var interpolation = ((OneParamEventArg<bool>)e).Arg1;
            CalInterpolationEvent.Fire(this, interpolation);
        }

        private void StateControllerCalStatusChangedEvent(object sender, EventArgs e)
        {
            // The controller's event is what changes the user status: the field and the processing
            // control are updated here, not in the UserCalStatus setter. When cal turns off
            // without being forced, the monitor is told SetCalOff; a forced-off cal skips that
            // call, and CalValidStatus can later turn the cal back on.
            bool userCalStatus = ((OneParamEventArg<bool>)e).Arg1;
            _userCalStatus = userCalStatus;
            _calProcessingControl.UserCalStatus = userCalStatus;
            UserCalStatusEvent.Fire(this, _userCalStatus);
            if (!userCalStatus)
            {
                if (!_calForcedOff)
                {
                    _temperatureAccess.SetCalOff();
                }
            }
            else
            {
                // When user activates cal, the temperature must be valid
                ValidateCalibrationTemperature();
            }
        }

        /// <summary>
        /// Fetched from the creator on every access, so the completed table and the completion
        /// checks follow whichever cal the creator returns at that moment.
        /// </summary>
        private IRFCalBase CurrentCal
        {
            get { return _calCreator.GetCurrentCal(); }
        }

        #region IRFCalibrator Members

        public ICalKitAccess CalKitAccess { get; internal set; }

        /// <summary>
        /// Moves the FlexCalEvent subscription from the old setting to the new one, so only the
        /// current setting drives Interpolation; null detaches it. ValidateCalSetting dereferences
        /// this, so it must be set before user cal is turned on while UserCal exists.
        /// </summary>
        public IRFCalSetting CalSetting
        {
            get { return _calSetting; }
            internal set
            {
                if (_calSetting != null)
                    _calSetting.FlexCalEvent -= CalSettingFlexCalEvent;

                _calSetting = value;

                if (_calSetting != null)
                    _calSetting.FlexCalEvent += CalSettingFlexCalEvent;
            }
        }

        private void CalSettingFlexCalEvent(object sender, EventArgs e)
        {
            // A flex-cal change on the setting becomes the state controller's interpolation flag.
            Interpolation = _calSetting.FlexCal;
        }

        public IExistingRFCalInfo UserCal
        {
            get { return _rfCalContext.UserCalInfo; }
        }

        public IExistingRFCalInfo FactoryCal
        {
            get { return _rfCalContext.FactoryCalInfo; }
        }

        public IRFCalCoefficientCollection CoefficientsCollection
        {
            get { return _rfCalContext.CalibratedCoefficients; }
        }

        public IRFCalCoefficientCollection FactoryCalCoefficients
        {
            get { return _rfCalContext.FactoryCalCoefficients; }
        }

        public RFCalApplyStatusEnum CalCorrectedStatus
        {
            get { return _calCorrectedStatus; }
            // Every assignment raises RFCalCorrectedEvent, even when the value is unchanged.
            private set
            {
                _calCorrectedStatus = value;
                RFCalCorrectedEvent.Fire(this, _calCorrectedStatus);
            }
        }

        /// <summary>
        /// Updates the calibration status, user controlled, also displayed on front panel.
        /// </summary>
        public bool UserCalStatus
        {
            get { return _userCalStatus; }
            set
            {
                // Setting the value it already has does nothing. Before turning on while a stored
                // user cal exists, the flex setting is first matched to how that cal was made.
                if (value == _userCalStatus)
                    return;

                if (value && UserCal != null)
                {
                    ValidateCalSetting();
                }

                // Any explicit user request ends the forced-off state, so a later user-off calls
                // SetCalOff on the monitor as usual.
                _calForcedOff = false;
                
                _stateController.SetUserCalStatus(value);
            }
        }

        public bool FactoryCalStatus
        {
            get { return _factoryCal != null && _factoryCal.CalStatus; }
            set
            {
                // Without a factory cal, or when the value is unchanged, no state is written and
                // no event is raised.
                if (_factoryCal == null || value == _factoryCal.CalStatus)
                    return;

                _factoryCal.CalStatus = value;
                _calProcessingControl.FactoryCalStatus = value;
                FactoryCalStatusEvent.Fire(this, _factoryCal.CalStatus);
            }
        }

        /// <summary>
        /// Updates the calibration valid status, automatically updated.  A cal is valid when only flex caltype is allowed or,
        /// if regular cal (non-flex), then the temperature is in valid range.
        /// </summary>
        public bool CalValidStatus
        {
            get { return _calValidStatus; }
            private set
            {
                // Recovery path: ForceCalOff sets the flag, the monitor later reports in range,
                // CalValidStatus becomes true, and user cal is requested on again. The flag is
                // cleared first, so if turning the cal on leads back into this setter, this branch
                // doesn't run again.
                if (value && _calForcedOff)
                {
                    _calForcedOff = false;
                    UserCalStatus = true;
                }

                _calValidStatus = value;
                // The event is raised on every assignment, including one that keeps the same
                // value.
                CalValidStatusChangedEvent.Fire(this, _calValidStatus);
            }
        }

        /// <summary>
        /// Determines whether or not points and frequency adjustments allowed while cal is on
        /// </summary>
        public bool AllowPointsAndFreqAdjustmentWithCalOn
        {
            get { return _allowPointsAndFreqAdjustmentWithCalOn; }
            set
            {
                _allowPointsAndFreqAdjustmentWithCalOn = value;
                // Only the standard repository gets this value; the interpolated repository is not
                // updated.
                _stateController.StandardCalRepositry.
                    AllowPointsAndFreqAdjustmentWithCalOn = value;
            }
        }

        /// <summary>
        /// Determines whether or not to use the current data point for cal
        /// </summary>
        public bool UseCurrentDataPointForCal
        {
            get { return _useCurrentDataPointForCal; }
            set
            {
                _useCurrentDataPointForCal = value;
                // Pushed to both the standard and the flex cal objects so that either path uses
                // the same choice.
                _rfCalContext.StandardCal.UseCurrentDataPointForCal = value;
                _rfCalContext.FlexCal.UseCurrentDataPointForCal = value;
            }
        }

        /// <summary>
        /// Determines whether or not a calibration is allowed 
        /// to be turned on if coeff count validation is skipped.
        /// </summary>
        public bool AllowCalCoeffValidateSkipped
        {
            get { return _allowCalCoeffValidateSkipped; }
            set
            {
                _allowCalCoeffValidateSkipped = value;
                // Pushed to both repositories, unlike AllowPointsAndFreqAdjustmentWithCalOn.
                _stateController.StandardCalRepositry.
                    AllowCalCoeffValidateSkipped = value;
                _stateController.InterpolatedCalRepositry.
                    AllowCalCoeffValidateSkipped = value;
            }
        }

        /// <summary>
        /// If the stored user cal was made as flex cal but the setting says otherwise, or the
        /// reverse, the setting's FlexCal is switched to match the cal; matching values are left as
        /// they are.
        /// </summary>
        private void ValidateCalSetting()
        {
            //Cal type validation
            bool isFlexCal = UserCal.IsFlexCal;
            if (isFlexCal != CalSetting.FlexCal)
            {
                SetFlexCal(isFlexCal);
            }
        }

        private void ValidateCalibrationTemperature()
        {
            // The monitor receives the temperature recorded with the user cal, and its boolean
            // result becomes the cal's validity.
            CalValidStatus = _temperatureAccess.SetCalOn(UserCal.CalibratedTemperature);
        }

        private void SetFlexCal(bool isOn)
        {
            CalSetting.FlexCal = isOn;
        }

        public bool CompleteNeededMeasurement
        {
            get { return _completeNeededMeasurement; }
            // Raised on every set, with the value wrapped in OneParamEventArg<bool>. The event is
            // declared as a plain EventHandler, so subscribers have to cast the args.
            internal set
            {
                _completeNeededMeasurement = value;
                if (CompleteNeededMeasurementEvent != null)
                {
                    CompleteNeededMeasurementEvent(this,
                        new OneParamEventArg<bool>(_completeNeededMeasurement));
                }
            }
        }

        public bool Interpolation
        {
            // No local copy is kept; the state controller holds the interpolation flag.
            get { return _stateController.Interpolation; }
            set { _stateController.Interpolation = value; }
        }

        public bool RestoreUserSweepSetting
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public IDictionary<CalMeasurementType, ICalMeasurementCollection> MeasurementsCompletedTable
        {
            // A live view of the current cal's table, not a snapshot; it changes when the creator
            // returns a different cal.
            get { return CurrentCal.MeasurementsCompleted; }
        }

        public void ClearMeasurementsCompletedTable()
        {
            CurrentCal.ClearMeasurementCompletedTable();
        }

        public void ClearCal()
        {
            // Clears the forced-off state first, so a cleared cal is not turned back on later by a
            // temperature recovery.
            _calForcedOff = false;
            _stateController.ClearCal();
        }

        public IRFCalCoefficientCollection
            CreateRFCalCoefficientCollectionInstance(
            List<ErrorTerms> errorTerms, int numOfPoints, 
            DateTime timeStamp, CalStatus calStatus)
        {
            // Builds a coefficient collection stamped with the time and status, a coefficient
            // table for the given error terms, and a frequency list, both sized by numOfPoints.
            RFCalCoefficientCollection coefColl =
                new RFCalCoefficientCollection(timeStamp, calStatus);
            coefColl.CreateCoefficientTable(errorTerms, numOfPoints);
            coefColl.CreateFreqList(numOfPoints);
            return coefColl;
        }

        public IExistingRFCalInfo CreateRFCalInfoInstance()
        {
            // A new cal info gets the context's cal-off sweep and point-count validators.
            var calInfo = new ExistingRFCalInfo();
            calInfo.SweepValidator = _rfCalContext.CalOffSweepValidator;
            calInfo.NumPointsValidator = _rfCalContext.CalOffNumPointsValidator;
            return calInfo;
        }

        /// <summary>
        /// To know the measurement type which is used to create the cal. (Standard, Flex, Auto)
        /// </summary>
        public GraphTypeEnum MeasurementGraphType { get; set; }

        /// <summary>
        /// The graph type is given to both repositories before StartCal, so whichever repository
        /// handles the step sees the current type.
        /// </summary>
        public void Measure(PortNumberEnum port, CalMeasurementType measurement)
        {
            //Pass the measurement type (to know Standard, Flex, Auto) to state controller
            _stateController.StandardCalRepositry.MeasurementGraphType = MeasurementGraphType;

            //Pass the measurement type (to know Standard, Flex, Auto) to state controller
            _stateController.InterpolatedCalRepositry.MeasurementGraphType = MeasurementGraphType;

            _stateController.StartCal(port, measurement);
        }

        public void Abort(PortNumberEnum port, CalMeasurementType measurement)
        {
            // Aborts only the given step. AbortCal and TerminateCal abort the whole cal.
            _stateController.AbortCalStep(port, measurement);
        }

        /// <summary>
        /// This API should only be used only at the termination of DCA 
        ///     Set it to a measurement stage, while abort is performed.
        /// </summary>
        bool _processingCalibrationComplete = false;
        /// <summary>
        /// Ignored while SetCalComplete is inside the controller's completion call. Otherwise the
        /// abort flag is set before the controller aborts, so CallBack stops sending table events.
        /// </summary>
        public void AbortCal()
        {
            if (_processingCalibrationComplete)
            {
                return;
            }
            _calAborted = true;
            _stateController.AbortCal();
        }

        /// <summary>
        /// Unlike AbortCal, this has no completion guard. It forces the controller's previous state
        /// to MeasurementState before aborting.
        /// </summary>
        public void TerminateCal()
        {
            _calAborted = true;
            _stateController.PreviousStateName = CalStateEnum.MeasurementState;
            _stateController.AbortCal();
        }

        public void RecallCal(IExistingRFCalInfo calInfo, IRFCalCoefficientCollection coefColl, bool calStatus)
        {
            // Forwarded as is; clients learn of the result through RFCalRecalledEvent when the
            // controller reports a recall change with false.
            _stateController.RecallCal(calInfo, coefColl, calStatus);
        }

        public void SaveCal(string fileName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The flag is set before the controller turns user cal off, so the status handler, when it
        /// runs, skips the monitor's SetCalOff. A CalOff message is then logged and
        /// CalForcedOffEvent is raised.
        /// </summary>
        public void ForceCalOff()
        {
            _calForcedOff = true;
            _stateController.SetUserCalStatus(false);
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.CalOff);
            CalForcedOffEvent.Fire(this);
        }

        public event EventHandler<OneParamEventArg<bool>> CalCompleteEvent;
        public event EventHandler<OneParamEventArg<bool>> CalInterpolationEvent;
        public event EventHandler<CalMeasurementEventArgs> CalMeasureTableEvent;
        public event EventHandler<OneParamEventArg<bool>> UserCalStatusEvent;
        public event EventHandler<OneParamEventArg<RFCalApplyStatusEnum>> RFCalCorrectedEvent;
        public event EventHandler CompleteNeededMeasurementEvent;
        public event EventHandler<OneParamEventArg<bool>> IsCalStateChangedEvent;
        public event EventHandler RFCalRecalledEvent;
        public event EventHandler CalValidStatusChangedEvent;
        public event EventHandler CalClearedEvent;
        public event EventHandler CalForcedOffEvent;
        public event EventHandler FactoryCalClearedEvent;
        public event EventHandler<OneParamEventArg<bool>> FactoryCalStatusEvent;
        public event EventHandler ActionNeededEvent;

        /// <summary>
        /// Does nothing until CompleteNeededMeasurement is true. The flag around the controller
        /// call makes AbortCal do nothing while completion is being processed.
        /// </summary>
        public void SetCalComplete()
        {
            //For processing completion of the calibration kit measurement
            if (CompleteNeededMeasurement == false)
                return;
            _processingCalibrationComplete = true;
            _stateController.SetCalComplete();
            _processingCalibrationComplete = false;
        }

        /// <summary>
        /// Clears the factory cal and the processing control's cal before clients hear
        /// FactoryCalClearedEvent; without a factory cal it does nothing.
        /// </summary>
        public void ClearFactoryCal()
        {
            if (_factoryCal == null)
                return;

            _factoryCal.ClearCal();
            _calProcessingControl.ClearCal();
            FactoryCalClearedEvent.Fire(this);
        }

        public void PerformFactoryIFCal()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Testing for S2P and ErrorCoef

       public void SaveCorrectedSParamData()
        {
            // Forwards to the processing control, which holds the corrected S-parameter data.
            _calProcessingControl.SaveCorrectedSParamData();
        }

       public void SaveErrorCoefficients()
       {
           // Returns when no active coefficients exist. Otherwise each block takes one
           // coefficient's data list and writes it, together with the collection's shared
           // frequency list, through FileHelper.WriteStandard under the label string given in that
           // call.
           if (_rfCalContext.RFCalActiveCoefficients == null)
                return;

           List<FloatComplex> ed1 = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.ED1].DataValue;
           FileHelper.WriteStandard("ED1",
               ed1, _rfCalContext.RFCalActiveCoefficients.FrequencyList);
           
           List<FloatComplex> ep1s = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.EP1S].DataValue;
            FileHelper.WriteStandard("EP1S",
                ep1s, _rfCalContext.RFCalActiveCoefficients.FrequencyList);

            List<FloatComplex> et11 = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.ET21].DataValue;
            FileHelper.WriteStandard("ET11",
                et11, _rfCalContext.RFCalActiveCoefficients.FrequencyList);

            List<FloatComplex> ep2l = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.EP2L].DataValue;
           FileHelper.WriteStandard("EP2L",
               ep2l, _rfCalContext.RFCalActiveCoefficients.FrequencyList);

           List<FloatComplex> et21 = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.ET21].DataValue;
            FileHelper.WriteStandard("ET21",
                et21, _rfCalContext.RFCalActiveCoefficients.FrequencyList);

            List<FloatComplex> ex12 = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.EP2L].DataValue;
            FileHelper.WriteStandard("EX21",
                ex12, _rfCalContext.RFCalActiveCoefficients.FrequencyList);

            List<FloatComplex> ed2 = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.ED2].DataValue;
           FileHelper.WriteStandard("ED2",
               ed2, _rfCalContext.RFCalActiveCoefficients.FrequencyList);

           List<FloatComplex> ep2s = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.EP2S].DataValue;
            FileHelper.WriteStandard("EP2S",
                ep2s, _rfCalContext.RFCalActiveCoefficients.FrequencyList);

            List<FloatComplex> et22 = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.ET12].DataValue;
            FileHelper.WriteStandard("ET22",
                et22, _rfCalContext.RFCalActiveCoefficients.FrequencyList);

            List<FloatComplex> ep1l = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.EP1L].DataValue;
            FileHelper.WriteStandard("EP1L",
                ep1l, _rfCalContext.RFCalActiveCoefficients.FrequencyList);

            List<FloatComplex> et12 = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.ET12].DataValue;
            FileHelper.WriteStandard("ET12",
                et12, _rfCalContext.RFCalActiveCoefficients.FrequencyList);

            List<FloatComplex> ex21 = _rfCalContext.RFCalActiveCoefficients[ErrorTerms.EP1L].DataValue;
            FileHelper.WriteStandard("EX12",
                ex21, _rfCalContext.RFCalActiveCoefficients.FrequencyList);
        }

        #endregion
    }
}
