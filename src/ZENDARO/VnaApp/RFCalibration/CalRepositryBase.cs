using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZENDARO.Configurable;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Common.DebugTool;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.RFCalibration.Factory;
using ZENDARO.VnaApp.RFCalibration.Validations;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Calibrations.Core;
using ZENDARO.Common.Validations;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.SysServices.TemperatureMonitors;
using ZENDARO.VnaApp.Actions;


namespace ZENDARO.VnaApp.RFCalibration
{
  // This class implements the RFCalibrationInterface, which will be used as a base class for
  // each RFCalibration type. This class needs a particular RFCalibration as a member variable to
  // obtain calibration parameters to execute the calibration. Based on Composite design
  // pattern. The concrete classes inside this class are RFCalibration classes.

    /// <summary>
    /// This is a component class for RFCalibator. Its line of thought is based on Composite design pattern. RFCalibrator
    /// exposes this class to GUI layer and inside RFCalibrator's implementation, calibration procedure is accomplished 
    /// with referencing to a CalRepository inside an RFCalibrator.
    /// </summary>
    internal abstract class CalRepositryBase : ICalRepositry, IRFCalActionContext, INotifyAction
    {
        /// <summary>
        /// This holds the coefficients passed to RecallCal until RecoverCoefficient consumes them,
        /// and it is null otherwise.
        /// </summary>
        private IRFCalCoefficientCollection _tempCoeff;// a place holder to hold coef when recalling a cal
        private readonly ICalModuleCreator _calCreator;//used to attach to raw cal devices.
        protected IRFCalInput RFCalInput; //User input. This input gathers all the stuffs from Mt
        private readonly ITemperatureMonitor _temperatureAccess; //access to temperature
        /// <summary>
        /// This is valid only between SetToSynchronousCommitState and SetToAsynchronousCommitState.
        /// </summary>
        private bool _savedSynchronizeState;//a little hant here so that when calibration is going on we can have commit to synchronous. This variable stores the original sync status
        private ICalSaveSetup _savedSetup; //save the setup for narrow IFBW and also for restoration use.
        private IRFCalSetting _calSetting;// cal setting

        #region abstract function
        protected abstract void SetCalObject(bool isFlexCal);
        protected abstract void HandleFreqIndexUpdateWithCalOn(IRFCalCoefficientCollection activeCoefColl);
        protected abstract void UpdateCalOnSweepValidator();
        public abstract void ValidateCalCoeffs();
        public abstract void PerformInterpolation();
        #endregion

        #region constructor
        
        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="rfCalInput">User's input </param>
        /// <param name="calCreator">raw device factory</param>
        /// <param name="calSetting"> cal setting</param>
        /// <param name="rfCalContext"> storage medium for validators, coefficient etc</param>
        internal CalRepositryBase(IRFCalInput rfCalInput, ICalModuleCreator calCreator, IRFCalSetting calSetting, IRFCalContext rfCalContext)
        {
            RfCalContext = rfCalContext;
            RFCalInput = rfCalInput;
            SweepContext = rfCalInput.SweepContext;//this is the storage that holds user's start, stop and number of point input.
            _calCreator = calCreator;//the autocreator which attaches it to raw device
            CalSetting = calSetting;//cal setting that helps to find out what kind of cal 

            //Grab all the validator
            CalOffSweepValidator = SweepContext.SweepValidator;
            CalOffNumPointsValidator = SweepContext.NumPointsValidator;
            CalOnSweepValidator = rfCalContext.FixedCalOnSweepValidator;
            CalOnNumPointsValidator = rfCalContext.FixedCalOnNumPointsValidator;
            InterpolatedCalNumPointsValidator = rfCalContext.InterpolatedCalNumPointsValidator;
            InterpolatedCalSweepValidator = rfCalContext.InterpolatedCalSweepValidator;

            CoefficientsCollection = rfCalContext.CalibratedCoefficients;//pointer to the storage of calibrated cal coefficients.
            InterpolativeCoefficientCollection = rfCalContext.InterpolatedCoefficients;//pointer to the storage of interpolated cal coefficients.

            _temperatureAccess = rfCalInput.TemperatureAccess; 
            UpdateFreqIndexWithCalOffDelegate = SweepContext.UpdateFreqIndexDelegate;

            AllowCalCoeffValidateSkipped = false;

            //Start using flex cal or standard cal object. Since revision03 this is dynamic. 
            CalObject = calSetting.FlexCal ? RfCalContext.FlexCal : RfCalContext.StandardCal;
        }
        #endregion
        #region properties
        public PortNumberEnum CalPort { get; private set; }
        /// <summary>
        /// Use this to decide whether caliration skips coeef validate.
        /// </summary>
        public bool AllowCalCoeffValidateSkipped { get; set; }
        /// <summary>
        /// This is the keep track of the current calibration mesurement step
        /// </summary>
        public CalMeasurementType Measurement { get; private set; }
        /// <summary>
        /// Get the active base cal from AutoCreator. Essentially AutoCreator create base cal based on calInfo and store it for 
        /// current use.
        /// </summary>
        public IRfCalCore BaseCal {get{return CalAccess.GetCurrentCal();}}
        /// <summary>
        /// Cal setting with call back
        /// </summary>
        internal IRFCalSetting CalSetting {
            get { return _calSetting; }
            private set
            {
                // The old setting is unsubscribed before the new one is hooked up, so a replaced
                // setting can no longer switch CalObject, and a handler is never added twice.
                if (_calSetting != null)
                    _calSetting.FlexCalEvent -= CalSettingFlexCalEvent;
                _calSetting = value;
                if(_calSetting != null)
                    _calSetting.FlexCalEvent += CalSettingFlexCalEvent;
            }
        }
        private void CalSettingFlexCalEvent(object sender, EventArgs e)
        {
            // A FlexCal change on the setting reselects the cal object through the derived class.
            // The constructor makes only the initial choice.
            SetCalObject(_calSetting.FlexCal);
        }
        
        /// <summary>
        /// cal object for standard cal and flex cal
        /// </summary>
        internal ICal CalObject { get; set; }
        /// <summary>
        /// Get the smart context here. This contain sweep related attributes. using composite pattern, each ISweepContext instance may 
        /// contain first level ISweepContext.
        /// </summary>
        public ISweepContext SweepContext { get; private set; }   
        /// <summary>
        /// Used as an interface to rf cal context to manipulate th ecalibration status
        /// </summary>
        internal IRFCalContext RfCalContext { get; private set; }
        /// <summary>
        /// This is a collection of cal coefficients being used in active cal
        /// </summary>
        internal IRFCalCoefficientCollection ActiveCoefficientsCollection { get { return RfCalContext.RFCalActiveCoefficients; }  set { RfCalContext.RFCalActiveCoefficients = value; } }
        
        /// <summary>
        /// Storage for interpolated cal coefficients
        /// </summary>
        internal IRFCalCoefficientCollection InterpolativeCoefficientCollection { get; private set; }
        /// <summary>
        /// Storage for calibrated coefficients
        /// </summary>
        internal IRFCalCoefficientCollection CoefficientsCollection { get; private set; }

        internal IRFCalCoefficientCollection FactoryCoefficientsCollection { get { return RfCalContext.FactoryCalCoefficients; } }

        /// <summary>
        /// Get active user cal
        /// </summary>
        internal IExistingRFCalInfo UserCal { get { return RfCalContext.UserCalInfo; } private set { RfCalContext.UserCalInfo = value; } }
        /// <summary>
        /// Get active factory cal
        /// </summary>
        internal IExistingRFCalInfo FactoryCal { get { return RfCalContext.FactoryCalInfo; } }
        /// <summary>
        /// Get current cal info based on RmtInfo collection. Essentially this is a way that avoid reffering FW in any calibrators.
        /// The RmtInfo will be used to function that recover base cal object.
        /// </summary>
        protected IRFCalBase CurrentCal { get { return _calCreator.GetCurrentCal(); } }
        /// <summary>
        /// Interface to base cal factory
        /// </summary>
        internal ICalAccess CalAccess { get; set; }
        #endregion
        #region validators
        /// <summary>
        /// Interpolated cal sweep validator
        /// </summary>
        internal ISweepValidator<Double> InterpolatedCalSweepValidator { get; private set; }
        /// <summary>
        /// There are 3 validators. Cal on validator. Cal off validator and interpolated validator. Get cal off sweep validator.
        /// </summary>
        internal ISweepValidator<Double> CalOffSweepValidator { get; private set; }
        /// <summary>
        /// Get cal off num point validator
        /// </summary>
        internal IValidator<Int32> CalOffNumPointsValidator { get; private set; }
        /// <summary>
        /// Get a cal on sweep validator. 
        /// </summary>
        internal ISweepValidator<Double> CalOnSweepValidator { get; private set; }
        /// <summary>
        /// Get cal on num points validator
        /// </summary>
        internal IValidator<Int32> CalOnNumPointsValidator { get; private set; }
        /// <summary>
        /// Get interpolated num points validator.
        /// </summary>
        internal IValidator<Int32> InterpolatedCalNumPointsValidator { get; private set; }
        /// <summary>
        /// Get a function pointer to Cal off freq index update function
        /// </summary>
        internal Action UpdateFreqIndexWithCalOffDelegate { get; private set; }
        /// <summary>
        /// Use this to ajust num points in cal on state
        /// </summary>
        public bool AllowPointsAndFreqAdjustmentWithCalOn
        {
            get { return _allowPointsAndFreqAdjustmentWithCalOn; }
            set
            {
                _allowPointsAndFreqAdjustmentWithCalOn = value;
                // The sweep validator is always the fixed one. Only the point count validator
                // switches, to the adjustable one when adjustment is allowed.
                CalOnSweepValidator = RfCalContext.FixedCalOnSweepValidator;
                CalOnNumPointsValidator = _allowPointsAndFreqAdjustmentWithCalOn
                                        ? RfCalContext.AdjustableCalOnNumPointsValidator
                                        : RfCalContext.FixedCalOnNumPointsValidator;
            }
        }
        private bool _allowPointsAndFreqAdjustmentWithCalOn;

        #endregion


        #region IRFCalActionContext Members
        public void Commit()
        {
            RFCalInput.Commit();
        }
        /// <summary>
        /// Setup for calibration. 1) Get the cal details so that we can reproduce cal if user wants to. 2) Overide user input extremes
        /// if necessary 3) set commit state to when cal is going on. 
        /// </summary>
        private void SetupForCal()
        {
            // Without a cal object, no setup is saved, so _savedSetup stays as before.
            if (CalObject == null)
                return;
            _savedSetup = CalObject.SetupForCal();
            InformApplicationAction(ActionFlag.ChannelInitialized);
        }
        /// <summary>
        /// Exit calibration and restore all the old settings.
        /// </summary>
        public void SetupForExitCal()
        {
            if (CalObject == null)
                return;
            // This restores the setup saved by SetupForCal. On an abort, it runs after responses
            // switch back to cal-off collection.
            CalObject.SetupForExitCal(_savedSetup);
            InformApplicationAction(ActionFlag.ChannelInitialized);
        }
        /// <summary>
        /// The saved state is overwritten on every call, so each call must be paired with
        /// SetToAsynchronousCommitState before the next one, or the original value is lost.
        /// </summary>
        public void SetToSynchronousCommitState()
        {
            // gature the commit state for later restoration.
            _savedSynchronizeState = RFCalInput.SynchronizeGlobally;
            // override the sync state to true so that LE will queue up settings and send out at one time.
            RFCalInput.SynchronizeGlobally = true;
        }
        public void SetToAsynchronousCommitState()
        {
            RFCalInput.SynchronizeGlobally = _savedSynchronizeState;
        }
        public void EnterIdleState()
        {
            RFCalInput.EnterIdleState();
        }
        public void ExitIdleState()
        {
            RFCalInput.ExitIdleState();
        }
        /// <summary>
        /// Get the cal start freq from user input
        /// </summary>
        public Double CalStartFreq
        {
            get { return RFCalInput.SweepContext.StartFreq; }
        }
        /// <summary>
        /// Get the cal stop freq from user input
        /// </summary>
        public Double CalStopFreq
        {
            get { return RFCalInput.SweepContext.StopFreq; }
        }
        /// <summary>
        /// Get the cal IFBW from user input.
        /// </summary>
        public Double CalIFBW
        {
            get { return RFCalInput.SweepContext.IFBW; }
        }
        /// <summary>
        /// Get the cal src pwer from user input.
        /// </summary>
        public PowerLevel CalSrcPower
        {
            get { return RFCalInput.SweepContext.SourcePower; }
        }
        public Boolean InitializeCal()
        {
            SetupForCal();//Setup for cal firstly.
            InformApplicationAction(ActionFlag.CalStarted);
            CurrentCal.ConfigMeasurementNeededTable();//loop up the raw device table to see what measurement we what.
            CurrentCal.ClearMeasurementCompletedTable();//clear devices done table.
            
            // By this point, SetupForCal has run, CalStarted has been sent and the tables have
            // been reset. Returning false leaves the caller to exit or abort the cal.
            if(CalSetting.IsScalar && !RFCalInput.ExtSensor.IsSensorConnected()) 
            {
                var btnList = new List<String> { "Dismiss" };
                MessageCenter.Instance.ShowMessageBox("Sensor Not Detected!", "USB sensor is required for this calibration.", 0, btnList);
                return false;
            }
            HandleResponseCollectionWithCalOff();
            DebugOutput.WriteLine("CalInitialized", CategoryEnum.RFCal);
            return true;
        }
        /// <summary>
        /// Apply cal on state
        /// </summary>
        public virtual void SetCalStatusOn()
        {
            SetCalStatusOn(CoefficientsCollection, UserCal.CalType);
        }
        protected void SetCalStatusOn(IRFCalCoefficientCollection activeCoefColl, CalType calType)
        {
            // Frequency indexes are updated before the active collection and validators change,
            // and the sweep is validated before responses are recollected with the new setting.
            HandleFreqIndexUpdateWithCalOn(activeCoefColl);
            ActiveCoefficientsCollection = activeCoefColl;

            UpdateCalOnSweepValidator();
            ValidateSweepSetting();
            InformApplicationAction(ActionFlag.SweepSettingsChanged);
            HandleResponseCollectionWithCal(calType);
            DebugOutput.WriteLine("CalOn", CategoryEnum.RFCal);
        }
        /// <summary>
        /// Apply cal off state
        /// </summary>
        public virtual void SetCalStatusOff()
        {
            // The cal-off index delegate and validators are put back before validation, so the
            // sweep range is checked against cal-off limits.
            HandleFreqIndexWithCalOffUpdate();
            UpdateCalOffSweepValidator();
            ValidateSweepSetting();
            InformApplicationAction(ActionFlag.SweepSettingsChanged);
            HandleResponseCollectionWithCalOff();
            DebugOutput.WriteLine("CalOff", CategoryEnum.RFCal);
        }
        /// <summary>
        /// Recover existing cal. Two activities: 1) Recover coefficients collection 2) assign it to active coefficients collections
        /// </summary>
        public Boolean RecoverExistingCal()
        {
            if (RecoverCoefficient())
            {
                ActiveCoefficientsCollection = CoefficientsCollection;
                InformApplicationAction(ActionFlag.CalRecovered);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Clean up cal so the underneath external sensor file get cleaned.
        /// </summary>
        public void ClearCal()
        {
            // The collections are emptied, not replaced, because RfCalContext holds the same
            // references. After this, IsCalExist returns false.
            CoefficientsCollection.Resize(0);//reset it so force the collection to be rebuilt.
            InterpolativeCoefficientCollection.Resize(0);
            UserCal = null;
            DebugOutput.WriteLine("CalCleared", CategoryEnum.RFCal);
        }
        /// <summary>
        /// Build cal coefficients and notify MT that cal is being applied.
        /// </summary>
        public void SetCalComplete()
        {
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.CalCompleted);
            ((RFCalCoefficientCollection)CoefficientsCollection).CreateCoefficientTable(BaseCal.GetErrorTerms(), RFCalInput.PostProcessingParam.ApplicationNumPoints);
            ActiveCoefficientsCollection = CoefficientsCollection;
            AssignExistingCal();
            InformApplicationAction(ActionFlag.CalCompleted);
            DebugOutput.WriteLine("AssignExistingCal", CategoryEnum.RFCal);
        }
        /// <summary>
        /// Restore everything back.
        /// </summary>
        public void SetCalAbort()
        {
            HandleResponseCollectionWithCalOff();
            SetupForExitCal();
            CurrentCal.ClearMeasurementCompletedTable();
            DebugOutput.WriteLine("CalAborted", CategoryEnum.RFCal);
        }
        /// <summary>
        /// Remove measurement if fail to measure for the first time. There is a loop in calibrator to repeatly measure the raw 
        /// device, at this time if cannnot, we have to clean up the raw base cal for next round use.
        /// </summary>
        /// <param name="measurement">cal measurement</param>
        /// <param name="calPort">cal port</param>
        public void AbortCalStep(CalMeasurementType measurement,PortNumberEnum calPort)
        {
            // Both the step record and the base cal data for this port and measurement are
            // cleared, so a repeat of the same step starts empty.
            CurrentCal.ClearMeasurementStep(calPort, measurement);
            BaseCal.ClearDataIn(measurement, calPort);
        }
        /// <summary>
        /// Stop the sweep and feed the measured data of the current step to the base cal.
        /// </summary>
        public void SendCalData()
        {
            StopSweep();
            // StopSweep only raises the StopSweep action and commits; nothing here waits for the
            // sweep to end, so this fixed one second pause is the only delay before the measured
            // data is read.
            Thread.Sleep(1000);
            // Thru_LineSweep data is never passed to the base cal, but the step is still marked
            // completed on the next line, so the measurement table treats it as done.
            if (Measurement != CalMeasurementType.Thru_LineSweep)
                BaseCal.CalDataIn(Measurement, this.CalPort);
            CurrentCal.SetMeasurementCompleted(this.CalPort, Measurement);
            DebugOutput.WriteLine("SendCalData", CategoryEnum.RFCal);
        }
        /// <summary>
        /// Verify if show be setup to a single freq setup or contonuous sweep.
        /// </summary>
        /// <param name="calPort"></param>
        /// <param name="measurement"></param>
        public void SetupForMeasurement(PortNumberEnum calPort, CalMeasurementType measurement)
        {
            // CalPort and Measurement change only when Measure returns true. Otherwise they keep
            // the previous step, and SendCalData would report that step again.
            if (CurrentCal.Measure(calPort, measurement))
            {
                CalPort = calPort;
                Measurement = measurement;

                List<ResponseEnum> responses;
                switch (measurement)
                {
                    case CalMeasurementType.Thru:
                    case CalMeasurementType.Thru_LineSweep:
                        responses = ConfigThruResponse();
                        // _savedSetup is set only by SetupForCal, which InitializeCal runs. That
                        // call must come before any measurement step, or this IFBW restore has
                        // nothing to read.
                        RFCalInput.SweepContext.IFBW = _savedSetup.IFBW;
                        break;
                    case CalMeasurementType.Isol:
                        responses = ConfigIsloationResponse();
                        // Isolation only narrows IFBW to at most 100 and never widens it. For
                        // example, 1000 becomes 100, while 30 stays at 30.
                        SetMiniIFBW(100);
                        break;
                    case CalMeasurementType.FourTerm_Line:
                        responses = ConfigThruResponse();
                        // Line reuses the sweep range and point count stored in UserCal, so a user
                        // cal must already be assigned or recalled when this step runs.
                        RFCalInput.SweepContext.StartFreq = UserCal.StartFrequency;
                        RFCalInput.SweepContext.StopFreq = UserCal.StopFrequency;
                        RFCalInput.SweepContext.NumPoints = UserCal.CalPoints;
                        //if Iso on, Iso and Line share the same response. While Line configured IFBW, Iso stays in 1kHz. 
                        //without the following line, Iso will end up seeing 1kHz and failed the cal weill setting to 1KHz. 
                        RFCalInput.SweepContext.IFBW = _savedSetup.IFBW;
                        break;
                    default:
                        responses = ConfigReflectionResponse(calPort);
                        RFCalInput.SweepContext.IFBW = _savedSetup.IFBW;
                        break;
                }
                SetupTraces(responses);
            }
            // The sweep notification is sent even when Measure returned false and no traces were
            // set up.
            if (measurement == CalMeasurementType.Thru_LineSweep) //line sweep
            {
                InformApplicationAction(ActionFlag.ContinuousSweepSettingChanged);
            }
            else
            {
                InformApplicationAction(ActionFlag.SweepSettingsChanged);
            }
            DebugOutput.WriteLine("StartMeasurement", CategoryEnum.RFCal);
        }
        private void SetMiniIFBW(double miniIFBW)
        {
            if (RFCalInput.SweepContext.IFBW > miniIFBW)
                RFCalInput.SweepContext.IFBW = miniIFBW;
        }
        private List<ResponseEnum> ConfigThruResponse()
        {
            List<ResponseEnum> responses;
            switch (CalSetting.CalType)
            {
                case CalType.B_A_TRANSMISSION_ONLY:
                    responses = ConfigTransResponse(PortNumberEnum.Port1, false);
                    break;
                case CalType.A_B_TRANSMISSION_ONLY:
                    responses = ConfigTransResponse(PortNumberEnum.Port1, true);
                    break;
                case CalType.B_A_TRANSMISSION_ONLY_ON_SECOND_SOURCE:
                    responses = ConfigTransResponse(PortNumberEnum.Port2, false);
                    break;
                case CalType.A_B_TRANSMISSION_ONLY_ON_SECOND_SOURCE:
                    responses = ConfigTransResponse(PortNumberEnum.Port2, true);
                    break;
                case CalType.FULL_TWO_PORT_ON_BOTH_SOURCE:
                    responses = ConfigTransResponse(PortNumberEnum.Port1, false);
                    responses.AddRange(ConfigTransResponse(PortNumberEnum.Port2, false));
                    break;
                default:
                    responses = ConfigTransResponse(PortNumberEnum.Port1, true);
                    responses.AddRange(ConfigTransResponse(PortNumberEnum.Port2, true));
                    break;
            }
            return responses;
        }
        private List<ResponseEnum> ConfigIsloationResponse()
        {
            switch (CalSetting.CalType)
            {
                case CalType.B_A_TRANSMISSION_ONLY:
                case CalType.A_B_TRANSMISSION_ONLY:
                    return ConfigTransResponse(PortNumberEnum.Port1, false);
                case CalType.B_A_TRANSMISSION_ONLY_ON_SECOND_SOURCE:
                case CalType.A_B_TRANSMISSION_ONLY_ON_SECOND_SOURCE:
                    return ConfigTransResponse(PortNumberEnum.Port2, false);
                default:
                    var responses = ConfigTransResponse(PortNumberEnum.Port1, false);
                    responses.AddRange(ConfigTransResponse(PortNumberEnum.Port2, false));
                    return responses;
            }
        }
        private List<ResponseEnum> ConfigReflectionResponse(PortNumberEnum calPort)
        {
            List<ResponseEnum> responses;
            var reflReponse = RFCalibratorHelper.FindProperReflectionSparam(calPort);
            responses = new List<ResponseEnum> { reflReponse };
            return responses;
        }
        private List<ResponseEnum> ConfigTransResponse(PortNumberEnum calPort, Boolean includeReflection)
        {
            List<ResponseEnum> responses;
            var reflReponse = RFCalibratorHelper.FindProperReflectionSparam(calPort);
            var transResponse = CalSetting.IsScalar ? ResponseEnum.S21 : RFCalibratorHelper.FindProperTransmissionSparam(calPort);
            if (includeReflection)
            {
                if (calPort == PortNumberEnum.Port1)
                    responses = new List<ResponseEnum> { reflReponse, transResponse };
                else
                    responses = new List<ResponseEnum> { transResponse, reflReponse };
            }
            else
                responses = new List<ResponseEnum> { transResponse };
            return responses;
        }
        private void SetupTraces(List<ResponseEnum> responses)
        {
            RFCalInput.NumberOfDisplayTrace = responses.Count;
            // One or two responses are overlaid in a single channel. Any other count, including 3
            // and the 4 of a full two port, uses the vertical two trace layout.
            switch (responses.Count)
            {
                  case 1:
                      RFCalInput.TraceLayout = ChannelSubChannelLayoutEnum.R1C1; 
                      break;
                  case 2:
                      RFCalInput.TraceLayout = ChannelSubChannelLayoutEnum.R1C1;
                      break;
                  case 4:
                  default:
                      RFCalInput.TraceLayout = ChannelSubChannelLayoutEnum.R2C1;
                      break;
              }
            
            // RFCalInput.Traces must hold at least responses.Count entries, or the index will run
            // past the end.
            for (var i = 0; i < responses.Count; i++)
            {
                //Special handling of scalar cable
                GraphTypeEnum graphType;
                // In DataofData mode, the scalar Transmission and Reflection responses are forced
                // to LogMag. Every other response keeps the user's graph type.
                if (MeasurementGraphType == GraphTypeEnum.DataofData && 
                    (responses[i] == ResponseEnum.S21 || responses[i] == ResponseEnum.S11))
                {
                    graphType = GraphTypeEnum.LogMag;//transmission response is always Log
                }
                else
                    graphType = MeasurementGraphType;
                
                RFCalInput.Traces[i].CommitTraceSettings(graphType, responses[i],false);
                RFCalInput.Traces[i].DefaultTraceScale();
            }
        }
        /// <summary>
        /// Cal on, freq and points are adjustable for narrow cal type
        /// </summary>
        /// <param name="activeCoefColl"></param>
        protected void UpdateFreqIndexWithCalOn(IRFCalCoefficientCollection activeCoefColl)
        {
            Int32 numPoints = SweepContext.NumPoints;
            // A single frequency sweep maps to calibrated indexes through the CW helper. Any other
            // sweep needs CalOnNumPointsValidator's spec to implement IIValidationSpecWithCalOn,
            // or the cast throws.
            List<int> indexes = SweepContext.IsSingleFrequencySweep ?
                Helper.GetCWCalibratedIndexes(numPoints, SweepContext.StartFreq, activeCoefColl.FrequencyList)
                : Helper.GetCalibratedIndexes(activeCoefColl.FrequencyList.Count, numPoints, ((IIValidationSpecWithCalOn)CalOnNumPointsValidator.ValidationSpec).MinIndex, ((IIValidationSpecWithCalOn)CalOnNumPointsValidator.ValidationSpec).MaxIndex);
            SweepContext.FreqIndexes = indexes;

        }
        /// <summary>
        /// Calloff anywhere.
        /// </summary>
        protected void HandleFreqIndexWithCalOffUpdate()
        {
            SweepContext.UpdateFreqIndexDelegate = UpdateFreqIndexWithCalOffDelegate;
            InformApplicationAction(ActionFlag.FrequcneyListChanged);
        }
        /// <summary>
        /// Recover the coefficients
        /// </summary>
        /// <returns></returns>
        private Boolean RecoverCoefficient()
        {
            if (_tempCoeff != null)
            {
                // The recalled data goes into the existing CoefficientsCollection, whose reference
                // RfCalContext also holds. _tempCoeff is then cleared, so a second call without a
                // new recall returns false.
                RFCalCoefficientCollection.CopyRFCalCollection(CoefficientsCollection, _tempCoeff);
                _tempCoeff = null;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Setup the existing cal based on cal setting from the GUI.
        /// </summary>
        private void AssignExistingCal()
        {
            // Start, stop, IFBW, power and points are read from the live sweep at completion time,
            // so this must run before SetupForExitCal restores the saved setup. The temperature is
            // also sampled at this moment.
            UserCal = new ExistingRFCalInfo(CalSetting, RFCalInput.ReferenceImpedance, _temperatureAccess.GetTemperature())
                          {
                              SweepValidator = CalOffSweepValidator,
                              NumPointsValidator = CalOffNumPointsValidator,
                              StartFrequency = CalStartFreq,
                              StopFrequency = CalStopFreq,
                              IFBW = CalIFBW,
                              SrcPower = CalSrcPower,
                              CalSweepType = SweepContext.ActiveSweepType,
                              CalPoints = SweepContext.NumPoints,
                              IncludeIsolation = BaseCal.IncludeIsolation,
                              Model = RFCalInput.SystemLog.ModelNumberProperty,
                              SerialNumber = RFCalInput.SystemLog.ExternalSerialNumberProperty.ToString()
                          };
            var portOne = PortNumberEnum.Port1;
            // A cal kit entry is stored only for ports the cal setting marks as used. A port that
            // is not used gets no CalKitSetups key.
            AddPortCalKitSettingIfNeeded(portOne);
            var portTwo = PortNumberEnum.Port2;
            AddPortCalKitSettingIfNeeded(portTwo);
            AssignFreqListToCoeff(CoefficientsCollection);
            CoefficientsCollection.CalInfo.LogCalStatus(CalStatus.CalPass);
            UpdateSweepValidationSpec(CoefficientsCollection);
        }

        private void AddPortCalKitSettingIfNeeded(PortNumberEnum port)
        {
            if (CalSetting.IsPortUsedInCal[port])
            {
                ((ExistingRFCalInfo)UserCal).CalKitSetups.Add(port, CalSetting.PortParams[port].ConnectorInfo.Id);
            }
        }

        protected void AssignFreqListToCoeff(IRFCalCoefficientCollection col)
        {
            // The coefficient frequency list is copied from the sweep's current frequency list, so
            // it must be taken while the cal sweep settings are still active.
            var numPoints = SweepContext.FreqList.Count;
            var freqs = SweepContext.FreqList;
            ((RFCalCoefficientCollection)col).CreateFreqList(numPoints, freqs);
        }
        /// <summary>
        /// Update sweep validation spec
        /// </summary>
        /// <param name="coefColl"></param>
        protected void UpdateSweepValidationSpec(IRFCalCoefficientCollection coefColl)
        {
            ((IIValidationSpecWithCalOn)CalOnSweepValidator.StartValidationSpec).CalibratedFreqs = coefColl.FrequencyList;
            ((IIValidationSpecWithCalOn)CalOnSweepValidator.StopValidationSpec).CalibratedFreqs = coefColl.FrequencyList;
            ((IIValidationSpecWithCalOn)CalOnNumPointsValidator.ValidationSpec).CalibratedFreqs = coefColl.FrequencyList;
            //min max for intepolation cal
            var interpolatedCalwithMin = Math.Max(coefColl.FrequencyList[0], SystemConfigurable.MinSystemFreq);
            // With one point, both limits come from FrequencyList[0]. Example: frequencies 1e6,
            // 3e9 and 6e9 give Min = max(1e6, MinSystemFreq) and Max = min(6e9, MaxSystemFreq).
            // FrequencyList must not be empty.
            var interpolatedCalwithMax = Math.Min(coefColl.NumPoints > 1 ? coefColl.FrequencyList[coefColl.NumPoints - 1] : coefColl.FrequencyList[0], SystemConfigurable.MaxSystemFreq);
            // Start and stop share the same window, so the interpolated cal can only sweep inside
            // the calibrated span, clamped to system limits.
            InterpolatedCalSweepValidator.StartValidationSpec.Min = interpolatedCalwithMin;
            InterpolatedCalSweepValidator.StartValidationSpec.Max = interpolatedCalwithMax;
            InterpolatedCalSweepValidator.StopValidationSpec.Min = interpolatedCalwithMin;
            InterpolatedCalSweepValidator.StopValidationSpec.Max = interpolatedCalwithMax;
        }
        /// <summary>
        /// This is calibration specific. Since users are free to temper with start, stop, num points, we have to validate the setting 
        /// if it breaks the calibration rules there is action attributes here so that we can inform MT to override the behaviour.
        /// </summary>
        private void ValidateSweepSetting()
        {
            SweepContext.ValidateAndUpdateSweepRange(SweepContext.StartFreq, SweepContext.StopFreq, SweepContext.NumPoints);
        }
        #endregion

        #region Actions
        public event EventHandler ActionNeededEvent;
        /// <summary>
        /// Inform MT the current application's action.
        /// </summary>
        /// <param name="flag">Action flag</param>
        protected void InformApplicationAction(ActionFlag flag)
        {
            ActionNeededEvent.Fire(this, flag);
        }

        private void UpdateCalOnActions(List<ActionFlag> destination, List<ActionFlag> calOffActions)
        {
            // When both arguments are the same list, clearing it first would wipe the source
            // before the copy. In that case the copy is skipped and the flags are only merged in.
            if (!ReferenceEquals(destination, calOffActions))
            {
                destination.Clear();
                calOffActions.ForEach(destination.Add);
            }
            // Cal-on flags are added only if missing, so repeated calls never create duplicates.
            RfCalContext.CalOnActions.ForEach(a =>
            {
                if (!destination.Contains(a))
                    destination.Add(a);
            });
        }
        private void UpdateCalOffActions(List<ActionFlag> destination, List<ActionFlag> calOnActions)
        {
            if (!ReferenceEquals(destination, calOnActions))
            {
                destination.Clear();
                calOnActions.ForEach(destination.Add);
            }
            
            // This removes every cal-on flag from the copy. Example: cal-on flags {A, B} and
            // source {A, C} leave {C}.
            RfCalContext.CalOnActions.ForEach(a =>
            {
                if (destination.Contains(a))
                    destination.Remove(a);
            });
        }
        protected void UpdateCalOnSweepActions(ISweepValidator<Double> sweepValidator, IValidator<Int32> numPointsValidator)
        {
            // Actions are synced only when both the target spec and the live sweep spec expose
            // IValidationActions. Otherwise that spec is left unchanged.
            var startSpecWithActions = sweepValidator.StartValidationSpec as IValidationActions<ActionFlag>;
            var startValidatorWithActions = SweepContext.SweepValidator.StartValidationSpec as IValidationActions<ActionFlag>; 
            if (startSpecWithActions != null && startValidatorWithActions != null)
            {
                UpdateCalOnActions(startSpecWithActions.ActionNeeded, startValidatorWithActions.ActionNeeded);
            }
            var stopSpecWithActions = sweepValidator.StopValidationSpec as IValidationActions<ActionFlag>;
            var stopValidatorWithActions = SweepContext.SweepValidator.StopValidationSpec as IValidationActions<ActionFlag>; 
            if (stopSpecWithActions != null && stopValidatorWithActions != null)
            {
                UpdateCalOnActions(stopSpecWithActions.ActionNeeded, stopValidatorWithActions.ActionNeeded);
            }
            var numPointSpecWithActions = numPointsValidator.ValidationSpec as IValidationActions<ActionFlag>;
            var numPointValidatorWithActions = SweepContext.NumPointsValidator.ValidationSpec as IValidationActions<ActionFlag>;
            if (numPointSpecWithActions != null && numPointValidatorWithActions != null)
            {
                UpdateCalOnActions(numPointSpecWithActions.ActionNeeded, numPointValidatorWithActions.ActionNeeded);
            }
        }
        protected void UpdateCalOffSweepActions(ISweepValidator<Double> sweepValidator, IValidator<Int32> numPointsValidator)
        {
            var startSpecWithActions = sweepValidator.StartValidationSpec as IValidationActions<ActionFlag>;
            var startValidatorWithActions = SweepContext.SweepValidator.StartValidationSpec as IValidationActions<ActionFlag>; 
            if (startSpecWithActions != null && startValidatorWithActions != null)
            {
                UpdateCalOffActions(startSpecWithActions.ActionNeeded, startValidatorWithActions.ActionNeeded);
            }
            var stopSpecWithActions = sweepValidator.StopValidationSpec as IValidationActions<ActionFlag>;
            var stopValidatorWithActions = SweepContext.SweepValidator.StopValidationSpec as IValidationActions<ActionFlag>; 
            if (stopSpecWithActions != null && stopValidatorWithActions != null)
            {
                UpdateCalOffActions(stopSpecWithActions.ActionNeeded, stopValidatorWithActions.ActionNeeded);
            }
            var numPointSpecWithActions = numPointsValidator.ValidationSpec as IValidationActions<ActionFlag>;
            var numPointValidatorWithActions = SweepContext.NumPointsValidator.ValidationSpec as IValidationActions<ActionFlag>;
            if (numPointSpecWithActions != null && numPointValidatorWithActions != null)
            {
                UpdateCalOffActions(numPointSpecWithActions.ActionNeeded, numPointValidatorWithActions.ActionNeeded);
            }
        }
        /// <summary>
        /// ResponseEnum. This is an indication (choices: Log or Phase) graph is used user since user was given control to do this. 
        /// If user is running scalar on S21, by default it sees both Transmission and Reflection, luckly Mt has support for Log and Phase
        /// those two are mapping to Transmission and Reflection 1 to 1. However our RMT got rid of phase for ours. For scalar we treat it 
        /// DataOfData
        /// </summary>
        public GraphTypeEnum MeasurementGraphType { get; set; }
        protected void UpdateCalOffSweepValidator()
        {
            UpdateCalOffSweepActions(CalOffSweepValidator, CalOffNumPointsValidator);
            SweepContext.SweepValidator = CalOffSweepValidator;
            SweepContext.NumPointsValidator = CalOffNumPointsValidator;
            DebugOutput.WriteLine("UpdateCalOffSweepValidator", CategoryEnum.RFCal);
        }
        public void AppFreqChange()
        {
            // Without a user cal, there is no base cal to update.
            if (!IsCalExist()) return;
            BaseCal.AppFreqChanged();
        }
        public Boolean RecallCal(IExistingRFCalInfo recalledCalInfo, IRFCalCoefficientCollection coefColl)
        {
            DebugOutput.WriteLine("CalRecalled", CategoryEnum.RFCal);
            _tempCoeff = coefColl;
            UserCal = recalledCalInfo;
            // UserCal is assigned before the recovery attempt. With a null coefColl, the call
            // returns false while UserCal keeps recalledCalInfo.
            if (RecoverExistingCal())
            {
                // The validation specs are refreshed only when the coefficients were recovered.
                UpdateSweepValidationSpec(CoefficientsCollection);
                return true;
            }
            return false;
        }
        #endregion
        public void InitializeBaseCal()
        {
            if(BaseCal!= null)
                cleanUpBaseCal();
            // A new base cal is ordered from the current setting, then attached to CurrentCal
            // before the cal kit is set up and the frequencies are adjusted.
            var baseCal = CalAccess.OrderCal(CalSetting.CalMethod, CalSetting.CalType, CalSetting.PortSelection, CalSetting.IsScalar, CalSetting.IsThruUpdate);
            baseCal.RefImpedance = RFCalInput.ReferenceImpedance;
            CurrentCal.BaseCal = baseCal;
            CurrentCal.SetupCalKit(RFCalInput.ReferenceImpedance, CalSetting.LineType);
            baseCal.AdjustFreqNow();
        }
        private void cleanUpBaseCal()
        {
        }
        /// <summary>
        /// Perform cal coef calculation internally
        /// </summary>
        public void PerformCal()
        {
            BaseCal.PerformCal();
        }

        public virtual Boolean RecallCal()
        {
            // RecallCal rebuilds the base cal only from the stored UserCal. With none stored, it
            // returns false and nothing changes.
            if (!IsCalExist()) return false;
            RecallBaseCal(UserCal);
            DebugOutput.WriteLine("RecallUserCal", CategoryEnum.RFCal);
            return true;
        }
        /// <summary>
        /// Recall the base cal with cal info
        /// </summary>
        /// <param name="calInfo"></param>
        protected void RecallBaseCal(IExistingRFCalInfo calInfo)
        {
            // The recalled base cal is built from the saved cal info, not the live CalSetting, so
            // it matches how the stored cal was made.
            var baseCal = CalAccess.RecallCal(calInfo.CalMethod, calInfo.CalType, calInfo.PortSelection, calInfo.IsScalar, calInfo.IncludeIsolation);
            baseCal.RefImpedance = calInfo.RefImpedance;
            CurrentCal.BaseCal = baseCal;
            DebugOutput.WriteLine("RecallBaseCal", CategoryEnum.RFCal);
        }
        /// <summary>
        /// Initialize cal coeff
        /// </summary>
        /// <param name="baseCal"></param>
        protected void InitBaseCalCoeff(IRfCalCore baseCal)
        {
            CalAccess.InitCalCoefBuffer(baseCal);
            DebugOutput.WriteLine("InitBaseCalCoeff", CategoryEnum.RFCal);
        }
        public void StopSweep()
        {
            InformApplicationAction(ActionFlag.StopSweep);//stop sweep can be controlled outside
            Commit();
        }

        #region read response and feed to cal
        public void HandleResponseCollectionWithCal(CalType calType)
        {
            // The collection mode depends on the cal type. A full two port collects all responses,
            // other two port variants and A_B transmission group traces by driving port, and the
            // rest collect per trace.
            switch (calType)
            {
                case CalType.FullTwoPort:
                    RFCalInput.ProcessAllDisplayTraces();
                    RFCalInput.CollectAllResponses();
                    break;
                case CalType.FULL_TWO_PORT_ON_BOTH_SOURCE:
                case CalType.FULL_TWO_PORT_ISO_ON_SECOND_SOURCE:
                case CalType.FULL_TWO_PORT_ON_BOTH_SOURCE_2KIT:
                case CalType.FULL_TWO_PORT_ISO_ON_SECOND_SOURCE_2KIT:
                    RFCalInput.ProcessDisplayTracesPerDrivingPort();//allocate driving port
                    RFCalInput.CollectAllResponses();
                    break;
                case CalType.A_B_TRANSMISSION_ONLY:
                case CalType.A_B_TRANSMISSION_ONLY_ON_SECOND_SOURCE:
                    RFCalInput.ProcessDisplayTracesPerDrivingPort();//allocate driving port
                    RFCalInput.CollectResponsePerDrivingPort();
                    break;
                default:
                    RFCalInput.ProcessDisplayTracesPerDrivingPort();//allocate driving port
                    RFCalInput.CollectResponsePerTrace();
                    break;
            }
            InformApplicationAction(ActionFlag.RefreshDot1PortCal);
            InformApplicationAction(ActionFlag.TraceDisplayChanged);
        }
        public void HandleResponseCollectionWithCalOff()
        {
            // With cal off, responses are collected per trace before the display traces are
            // assigned to driving ports.
            RFCalInput.CollectResponsePerTrace();
            RFCalInput.ProcessDisplayTracesPerDrivingPort();//allocate driving port
            InformApplicationAction(ActionFlag.RefreshDot1PortCal);
            InformApplicationAction(ActionFlag.TraceDisplayChanged);
        }
        #endregion
        public Boolean IsEndOfSweep()
        {
            if (RFCalInput.Averaging == null)
                return true;
            // A missing averaging object, or averaging turned off, counts as end of sweep.
            // Otherwise the sweep ends only when the count has reached the factor exactly.
            return !RFCalInput.Averaging.IsAveragingOn || RFCalInput.Averaging.AveragingCount == RFCalInput.Averaging.AveragingFactor;
        }
        public bool IsCalExist()
        {
            return UserCal != null;
        }
    }
}
