using System;
using System.Collections.Generic;
using System.ComponentModel;

using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Extensions;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Validations;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.CrossCutting;

using ZENDARO.Core.View;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.CrossCutting;

using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.VnaGui.View
{
    #region RFCal

    /// <summary>
    ///  Class for operation of RF CAL 
    /// </summary>
    [NotifyPropertyChanged]
    class RFCal : PropertyChangedInStep, IIRFCal, ICloneable, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        /// <summary>
        /// The event raised when property changed
        /// </summary>
        [field: NonSerialized]
        public new event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// 
        /// <remarks>
        /// Note: This method exists for convenience of child types.
        /// </remarks>
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Changes raised by derived types go the same path as the woven notifications.
            PropertyChanged.Fire(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private IValidationSpec<double> _lineLengthValidationSpec = default(IValidationSpec<double>);

        /// <summary>
        /// user cal status
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public CoreGuiEnum.OnOffStatus UserCalStatus { get; set; }

        /// <summary>
        /// ready cal status
        /// </summary>
        public CoreGuiEnum.OnOffStatus ReadyCalStatus { get; set; }

        /// <summary>
        /// cal valid status
        /// </summary>
        public GuiEnum.CalValidStatus CalValidStatus { get; set; }

        /// <summary>
        /// temperature tolerance
        /// </summary>
        public float TemperatureTolerance { get; set; }

        /// <summary>
        /// temperature tolerance in celcuis
        /// </summary>
        public string TemperatureToleranceInCelcuis
        {
            // The float is widened to decimal for the Format extension.
            get { return ((decimal)TemperatureTolerance).Format(TerminatorType.TemperatureCelcuis); }
        }

        /// <summary>
        /// temperature tolerance in farenheit
        /// </summary>
        public string TemperatureToleranceInFarenheit
        {
            // The stored tolerance is in Celsius. The Fahrenheit text converts it first, then
            // formats the result with the degree terminator.
            get { return ((decimal)(double)UnitConversion.ConvertCelcuisToFarenheit(TemperatureTolerance)).Format(TerminatorType.TemperatureFarenheit); }
        }

        /// <summary>
        /// string format of the thru offset value
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public string ThruOffset { get; set; }

        /// <summary>
        /// string format of the line delay value
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public string LineDelay { get; set; }

        /// <summary>
        /// spec for length validation
        /// </summary>
        public IValidationSpec<double> ThruOffsetLengthValidationSpec { get { return _lineLengthValidationSpec; }
            set {
                _lineLengthValidationSpec = value;
                // Assigning a new spec always replaces the validator, so ThruOffsetValidator
                // always checks against the current spec.
                ThruOffsetValidator = new RangeValidator<double>(_lineLengthValidationSpec);
            }
        }

        /// <summary>
        /// the validator for thru validation
        /// </summary>
        public IValidator<double> ThruOffsetValidator { get; set; }

        CoreGuiEnum.OnOffStatus _flexCal;

        /// <summary>
        /// indicater whether user cal is on with flexable test port
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public CoreGuiEnum.OnOffStatus FlexCal
        {
            get { return _flexCal; }
            set { _flexCal = value; }
        }

        /// <summary>
        /// indicater whether user cal is on and interpolation needes to be done
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public CoreGuiEnum.OnOffStatus Interpolation { get; set; }

        /// <summary>
        /// indicater whether interpolation is allowed
        /// </summary>
        public Boolean InterploationAllowed
        {
            // Interpolation is offered only while the user cal is on, whatever Interpolation
            // itself is set to.
            get { return (UserCalStatus == CoreGuiEnum.OnOffStatus.On); }
        }

        /// <summary>
        /// indicater whether an existing user cal exists
        /// </summary>
        public Boolean UserCalExist { get; set; }

        /// <summary>
        /// indicater whether an existing ready cal exists
        /// </summary>
        public Boolean ReadyCalExist { get; set; }

        GuiEnum.CalMode _calMode;

        /// <summary>
        /// cal mode
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public GuiEnum.CalMode CalMode
        {
            get { return _calMode; }
            set { _calMode = value; }
        }

        GuiEnum.SonicCalMethod _sonicCalMethod;

        /// <summary>
        /// cal mode
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public GuiEnum.SonicCalMethod SonicCalMethod
        {
            get { return _sonicCalMethod; }
            set
            {
                // Setting the same method again is a no-op.
                if (_sonicCalMethod == value)
                    return;
                else
                    _sonicCalMethod = value;
            }
        }

        /// <summary>
        /// reponse type used for OSL cal
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public CalMeasurementType OSLResponseType { get; set; }

        /// <summary>
        /// reponse type used for SS cal
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public CalMeasurementType SSLResponseType { get; set; }

        /// <summary>
        /// Calibration type user wants to go through
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public GuiEnum.CalType CalType { get; set; }

        /// <summary>
        /// Calibration apprach user wants to go through
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public CalMethod CalMethod { get; set; }

        /// <summary>
        /// Calibration line type user wants to go through
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public LineType LineType { get; set; }

        /// <summary>
        /// The collection of cal coefficients for current user cal
        /// </summary>
        public IExistingRFCal ExistingCal { get; set; }

        /// <summary>
        /// The collection of cal coefficients for ready cal
        /// </summary>
        public IExistingRFCal ReadyCal { get; set; }

        /// <summary>
        /// The collection of cal measurement table for each cal mode
        /// </summary>
        public IDictionary<CalMeasurementType, ICalMeasurementCollection> MeasurementsCompletedTable { get; set; }

        /// <summary>
        /// Indicates whether the frequency range change is allowed
        /// </summary>
        public Boolean FreqChangeAllowed
        {
            get
            {
                // Frequency may change freely when no user cal is applied. With a user cal on, it
                // may change only when flexible port or interpolation is on, because those let the
                // cal follow a new range.
                return (UserCalStatus == CoreGuiEnum.OnOffStatus.Off
                    || FlexCal == CoreGuiEnum.OnOffStatus.On
                    || Interpolation == CoreGuiEnum.OnOffStatus.On);
            }
        }

        /// <summary>
        /// Indicates whether the thru update operation is allowed
        /// </summary>
        public Boolean ThruUpdateCalibrationAvailable
        {
            get
            {
                Boolean available = false;
                // Conditions are checked in order, so ThruTermCalibrated runs only when a table
                // exists and the user cal is on and valid. It reads ExistingCal, which must be set
                // by then.
                if (MeasurementsCompletedTable != null && UserCalStatus == CoreGuiEnum.OnOffStatus.On
                    && CalValidStatus == GuiEnum.CalValidStatus.Ok
                    && ThruTermCalibrated())
                {
                    available = true;
                }

                return available;
            }
        }

        private Boolean ThruTermCalibrated()
        {
            // A thru update is offered when either the forward transmission or the forward
            // reflection term has been calibrated.
            return (ExistingCal.CalibratedTerms.Contains(SparamSXPEnum.S21)
                        || ExistingCal.CalibratedTerms.Contains(SparamSXPEnum.S11));
        }

        /// <summary>
        /// indicates whether the current VNA is in Cal state
        /// </summary>
        public Boolean InCalState { get; set; }

        /// <summary>
        /// indicates whether current cal is thru update
        /// </summary>
        public Boolean IsThruUpdate { get; set; }

        /// <summary>
        /// indicates whether current cal can be aborted
        /// </summary>
        public Boolean CalAbortAllowed { get; set; }

        /// <summary>
        /// For UI to request VNA to do cal
        /// 
        /// <para>Step</para>
        /// <list type="">
        ///     <item>
        ///         Update user specified settings
        ///     </item>
        ///     <item>
        ///         Notify acquisition thread to execute aquisition
        ///     </item>
        /// </list>
        /// <remarks>is called in UI level, the level in which the update to collections and dictionaries happen.</remarks>
        /// </summary>
        /// <param name="port">port to perform measurement</param>
        /// <param name="measurement">measurement to be performed</param>
        [LogUserCalledMethod(AspectPriority = 2)]
        public void Measure(PortNumberEnum port, CalMeasurementType measurement)
        {
            // An isolation phase measurement cannot be aborted. Any other measurement can. The
            // flag is set back to true by OnCalStepCompleted, OnCalCompleted and
            // ClearMeasurementCompletedTable.
            CalAbortAllowed = measurement != CalMeasurementType.Isol;
            MeasureEvent.Fire(this, port, measurement);
        }

        /// <summary>
        /// For UI to abort a measurement in PRSPM mode
        /// <remarks>is called when a user requests to abort an ongoing cal measurement in PRSPM cal mode.</remarks>
        /// </summary>
        [LogUserCalledMethod(AspectPriority = 2)]
        public void Abort(PortNumberEnum port, CalMeasurementType measurement)
        {
            // Without subscribers the abort request is dropped silently.
            if (AbortEvent != null)
            {
                AbortEvent(this, new TwoParamEventArgs<PortNumberEnum, CalMeasurementType>(port, measurement));
            }
        }

        /// <summary>
        /// Notify cal completion of the current user cal request
        /// <remarks>is called when either the cal is against VNA or the cal is a thru update.</remarks>
        /// </summary>
        [LogUserCalledMethod(AspectPriority = 2)]
        public void SetCalComplete()
        {
            // Without subscribers nothing happens, and CalAbortAllowed is not changed here.
            if (SetCalCompleteEvent != null)
            {
                SetCalCompleteEvent(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Notify the intention of the abort of the current user cal request
        /// <remarks>is called when a user requests to abort a cal instead of CU mode.</remarks>
        /// </summary>
        [LogUserCalledMethod(AspectPriority = 2)]
        public void AbortCal()
        {
            // While the current measurement is not abortable, AbortCal does nothing and no event
            // is raised.
            if (CalAbortAllowed)
            {
                if (AbortCalEvent != null)
                {
                    AbortCalEvent(this, EventArgs.Empty);
                }
            }
        }

        ///<summary>
        /// Revise the scpi type settings prior to the insta cal
        /// </summary>
        [LogUserCalledMethod(AspectPriority = 2)]
        public void BeginInstaCal()
        {
            if (BeginInstaCalEvent != null)
            {
                BeginInstaCalEvent(this, EventArgs.Empty);
            }
        }

        ///<summary>
        /// Revise setting when instacal was aborted
        /// <remarks>is called when a user requests to abort instacal.</remarks>
        /// </summary>
        [LogUserCalledMethod(AspectPriority = 2)]
        public void AbortInstaCal()
        {
            if (AbortInstaCalEvent != null)
            {
                AbortInstaCalEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indicates the user cal was recalled
        /// </summary>
        public void RecallCal()
        {
            if (RecallCalEvent != null)
            {
                RecallCalEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indicates the user cal was cleared
        /// </summary>
        public void ClearCal()
        {
            if (ClearCalEvent != null)
            {
                ClearCalEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indicates user cal is toggled off through UI
        /// </summary>
        public void ForceOff()
        {
            if (ForceOffEvent != null)
            {
                ForceOffEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indicates measurement collection table is cleared
        /// </summary>
        public void ClearMeasurementCompletedTable()
        {
            // Clearing the table resets the abort permission before subscribers are told.
            CalAbortAllowed = true;

            if (ClearMeasurementCompletedTableEvent != null)
            {
                ClearMeasurementCompletedTableEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// cal kit active
        /// </summary>
        public ICalKit CalKit { get; set; }
        
        /// <summary>
        /// user cal kit active
        /// </summary>
        public IUserCalKit UserCalKit { get; set; }
        
        /// <summary>
        /// port to cal kit table
        /// </summary>
        public Dictionary<PortNumberEnum, CalKitConst.ConnectorId> PortConnectors { get; set; }
        
        /// <summary>
        /// available connector type table
        /// </summary>
        public List<GuiEnum.ConnectorType> AvailableConnectorType { get; set; }
        
        /// <summary>
        /// available cal kit table
        /// </summary>
        public List<CalKitConst.ConnectorId> AvailableKits { get; set; }

        /// <summary>
        /// available cal type table
        /// </summary>
        public List<GuiEnum.CalType> AvailableCalTypes { get; set; }
        
        /// <summary>
        /// available line type table
        /// </summary>
        public List<LineType> AvailableLineTypes{ get; set; }

        /// <summary>
        /// available cal method table
        /// </summary>
        public List<CalMethod> AvailableCalMethods { get; set; }
        
        /// <summary>
        /// available port table 
        /// </summary>
        public List<PortNumberEnum> AvailableCalPorts { get; set; }

        /// <summary>
        /// fired when the measure was invoked
        /// </summary>
        public event EventHandler<TwoParamEventArgs<PortNumberEnum, CalMeasurementType>> MeasureEvent;
        /// <summary>
        /// fired when the abort was invoked
        /// </summary>
        public event EventHandler<TwoParamEventArgs<PortNumberEnum, CalMeasurementType>> AbortEvent;
        /// <summary>
        /// fired when the setCalComplete was invoked
        /// </summary>
        public event EventHandler SetCalCompleteEvent;
        /// <summary>
        /// fired when the abortCal was invoked
        /// </summary>
        public event EventHandler AbortCalEvent;
        /// <summary>
        /// fired when the beginInstaCal was invoked
        /// </summary>
        public event EventHandler BeginInstaCalEvent;
        /// <summary>
        /// fired when the abortInstCal was invoked
        /// </summary>
        public event EventHandler AbortInstaCalEvent;
        /// <summary>
        /// fired when the recallCal was invoked
        /// </summary>
        public event EventHandler RecallCalEvent;
        /// <summary>
        /// fired when the clearCal was invoked
        /// </summary>
        public event EventHandler ClearCalEvent;
        /// <summary>
        /// fired when the ForceOff was invoked
        /// </summary>
        public event EventHandler ForceOffEvent;
        /// <summary>
        /// fired when the ClearMeasurementCompletedTable was invoked
        /// </summary>
        public event EventHandler ClearMeasurementCompletedTableEvent;

        /// <summary>
        /// Although this can be done complete in VNA (by injection), since VNA will need to get match/switch
        /// to do such communication, where VM class handles the action under CU situation, we let RFCal handles simlar job
        /// to generate an event for VM
        /// </summary>
        public event EventHandler<TwoParamEventArgs<PortNumberEnum, CalMeasurementType>> CalStepCompleted;

        /// <summary>
        /// Notifys the completion of the said cal step (port/measurement)
        /// <remarks>is called when one needed measuremnt is done. </remarks>
        /// </summary>
        /// <param name="calPort">port</param>
        /// <param name="measurement">measurement</param>
        public void OnCalStepCompleted(PortNumberEnum calPort, CalMeasurementType measurement)
        {
            // Finishing a step makes the calibration abortable again, even after an isolation
            // phase measurement.
            CalAbortAllowed = true;
            if (CalStepCompleted != null)
            {
                CalStepCompleted(this, new TwoParamEventArgs<PortNumberEnum, CalMeasurementType>(calPort, measurement));
            }
        }

        /// <summary>
        /// Notifys that all needed measurements have been done
        /// <remarks>is called when all needed measurement measurements are completed. </remarks>
        /// </summary>
        public event EventHandler CompleteNeededMeasurementEvent;

        /// <summary>
        /// Notifys that all needed measurements have been done
        /// <remarks>is called when all needed measurement measurements are completed. </remarks>
        /// </summary>
        public void OnCompleteNeededMeasurement() { CompleteNeededMeasurementEvent.Fire(this); }

        public event EventHandler CalCompletedEvent;
        /// <summary>
        /// Fires cal completed event
        /// <remarks>is called when user has requested to complete cal and cal is about to complete. </remarks>
        /// </summary>
        public void OnCalCompleted()
        {
            // Completion also makes the calibration abortable again, so the next calibration
            // starts from an abortable state.
            CalAbortAllowed = true;
            if (CalCompletedEvent != null)
            {
                CalCompletedEvent(this, EventArgs.Empty);
            }
        }

        public event EventHandler CalAbortedEvent;
        /// <summary>
        /// Notifys that user cal has been aborted
        /// <remarks>is called when user has requested to abort cal. </remarks>
        /// </summary>
        public void OnCalAborted()
        {
            if (CalAbortedEvent != null)
            {
                CalAbortedEvent(this, EventArgs.Empty);
            }
        }

        public event EventHandler CalInfoRecalledEvent;
        /// <summary>
        /// Notifys that user cal has been recalled, fires associated event
        /// <remarks>is called when user has recalled saved user cal. </remarks>
        /// </summary>
        public void OnCalInfoRecalled()
        {
            if (CalInfoRecalledEvent != null)
            {
                CalInfoRecalledEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Resets the user cal collections and cal results in GUI layer
        /// </summary>
        public void OnClearUserCal()
        {
            // cali data
            ExistingCal = new ExistingRFCal()
            {
                CalCoefficients = new RFCalCoefficientCollection(),
                CalibratedTerms = new List<SparamSXPEnum>(4),
                CalKitSetups = new Dictionary<PortNumberEnum, CalKitConst.ConnectorId>(),
            };

            // The existing cal is replaced with an empty one before the flags are lowered, so
            // observers of the status change never see the old coefficients.
            UserCalExist = false;

            // The status is written only when it is currently On, so no change is logged when it
            // is already Off.
            if (UserCalStatus == CoreGuiEnum.OnOffStatus.On)
            {
                UserCalStatus = CoreGuiEnum.OnOffStatus.Off;
            }
        }

        /// <summary>
        /// Resets the ready cal collections and cal results in GUI layer
        /// </summary>
        public void OnClearReadyCal()
        {
            // cali data
            ReadyCal = new ExistingRFCal()
            {
                CalCoefficients = new RFCalCoefficientCollection(),
                CalibratedTerms = new List<SparamSXPEnum>(4),
                CalKitSetups = new Dictionary<PortNumberEnum, CalKitConst.ConnectorId>(),
            };

            // This mirrors OnClearUserCal for the ready cal.
            ReadyCalExist = false;

            // The status is switched off only when it was on, which avoids a redundant set.
            if (ReadyCalStatus == CoreGuiEnum.OnOffStatus.On)
            {
                ReadyCalStatus = CoreGuiEnum.OnOffStatus.Off;
            }
        }

        /// <summary>
        /// Create a RFCalCoefficient instance given parameters
        /// <remarks>is called when a user tries to do save/recall.</remarks>
        /// </summary>
        public IRFCalCoefficient CreateRFCoeffErrorTerm(ErrorTerms errorTerm, List<Single> realList, List<Single> imagList)
        {
            // The real and imaginary lists are stored by reference, so later changes to the
            // caller's lists show up in the coefficient.
            RFCalCoefficient errorTermCals = new RFCalCoefficient();
            {
                errorTermCals.Real = realList;
                errorTermCals.Imag = imagList;
                errorTermCals.ErrorTerm = errorTerm;
            }
            return errorTermCals;
        }

        /// <summary>
        /// Create a RFCalCoefficient instance given parameters
        /// <remarks>is called when a user tries to do save/recall.</remarks>
        /// </summary>
        public IRFCalCoefficientCollection CreateRFCoeffColl(List<Double> freqList,
                Dictionary<ErrorTerms, IRFCalCoefficient> coeffs,
                DateTime timeStamp)
        {
            // If either the frequency list or the coefficients are null, an empty collection is
            // returned that still carries the timestamp.
            if (freqList != null && coeffs != null)
            {
                return new RFCalCoefficientCollection(coeffs) { Frequency = freqList, TimeStamp = timeStamp };
            }
            else
            {
                return new RFCalCoefficientCollection()
                {
                    TimeStamp = timeStamp,
                };
            }
        }

        #region Clone related

        /// <summary>
        /// Create a clone
        /// </summary>
        public Object Clone()
        {
            // If ExistingCal or the table is null, the clone keeps its own defaults for that
            // member.
            IRFCal clonedCal = CloneCurrentSetting();
            if (ExistingCal != null)
            {
                // Clone takes a full copy of the existing cal through its Clone method.
                // CloneSetting below uses CloneSetting on the existing cal instead.
                clonedCal.ExistingCal = (IExistingRFCal)ExistingCal.Clone();
            }

            if (MeasurementsCompletedTable != null)
            {
                // The measurement table is assigned by reference, not copied. The original and the
                // clone share one dictionary, and changes made through either are seen by both.
                clonedCal.MeasurementsCompletedTable = MeasurementsCompletedTable;
            }

            return clonedCal;
        }

        /// <summary>
        /// Create a clone
        /// </summary>
        public Object CloneSetting()
        {
            IRFCal clonedCal = CloneCurrentSetting();
            if (ExistingCal != null)
            {
                clonedCal.ExistingCal = (IExistingRFCal)ExistingCal.CloneSetting();
            }

            if (MeasurementsCompletedTable != null)
            {
                // This is the same shared reference as in Clone.
                clonedCal.MeasurementsCompletedTable = MeasurementsCompletedTable;
            }

            return clonedCal;
        }

        /// <summary>
        /// Create a unreferenced clone
        /// </summary>
        private IRFCal CloneCurrentSetting()
        {
            // The clone copies the settings listed here and the handler delegates of the listed
            // events. Raising one of those events on the clone therefore reaches the same
            // subscribers as the original.
            var cloneCal = new RFCal()
            {
                UserCalStatus = this.UserCalStatus,
                CalValidStatus = this.CalValidStatus,
                TemperatureTolerance = this.TemperatureTolerance,
                Interpolation = this.Interpolation,
                FlexCal = this.FlexCal,
                UserCalExist = this.UserCalExist,
                CalType = this.CalType,
                CalMethod = this.CalMethod,
                CalMode = this.CalMode,
                SonicCalMethod = this.SonicCalMethod,
                SetCalCompleteEvent = this.SetCalCompleteEvent,
                AbortCalEvent = this.AbortCalEvent,
                BeginInstaCalEvent = this.BeginInstaCalEvent,
                AbortInstaCalEvent = this.AbortInstaCalEvent,
                RecallCalEvent = this.RecallCalEvent,
                ClearCalEvent = this.ClearCalEvent,
                ForceOffEvent = this.ForceOffEvent,
                CalStepCompleted = this.CalStepCompleted,
                CalCompletedEvent = this.CalCompletedEvent,
                CalAbortedEvent = this.CalAbortedEvent,
                CalInfoRecalledEvent = this.CalInfoRecalledEvent,
            };

            return cloneCal;
        }

        #endregion Clone related

        #region Hardware interaction

        /// <summary>
        /// Fired when the connector setting is changed on UI
        /// </summary>
        public event EventHandler<TwoParamEventArgs<GuiEnum.ConnectorType, ConnectorSex>> GetAvailableKitsEvent;
        /// <summary>
        /// Retrieves available kits
        /// </summary>
        public List<CalKitConst.ConnectorId> GetAvailableKits(GuiEnum.ConnectorType connType, ConnectorSex connSex)
        {
            // The returned list is whatever AvailableKits holds after the event. Handlers are
            // expected to assign it synchronously before Fire returns, otherwise the caller gets
            // the previous list.
            GetAvailableKitsEvent.Fire(this, connType, connSex);
            return AvailableKits;
        }
        /// <summary>
        /// Fired when the connector setting is changed on UI
        /// </summary>
        public event EventHandler<CalKitEventArgs> GetAvailableConnectorTypeEvent;
        /// <summary>
        /// Retrieves available connector type
        /// </summary>
        public List<GuiEnum.ConnectorType> GetAvailableConnectorType(CalMethod calMethod, LineType lineType, GuiEnum.CalType calType)
        {
            // With no subscriber, the previously stored AvailableConnectorType is returned
            // unchanged.
            if (GetAvailableConnectorTypeEvent != null)
            {
                GetAvailableConnectorTypeEvent(this, new CalKitEventArgs(calMethod, lineType, calType));
            }
            return AvailableConnectorType;
        }

        /// <summary>
        /// Sets the cal kit
        /// </summary>
        /// <param name="portNum">port number</param>
        /// <param name="kitId">connector id</param>
        public void SetCalKit(PortNumberEnum portNum, CalKitConst.ConnectorId kitId)
        {
            // Selecting cc_cc_USER_1 returns at once and leaves the port parameters and
            // PortConnectors unchanged.
            if (kitId == CalKitConst.ConnectorId.CoaxSolxUserDefined1)
                return;

            // The original connector kit and sex are read before the try block so the catch block
            // can put both back if any step of the change fails.
            CalKitConst.ConnectorId originalkit = PortParams[portNum].ConnectorType;
            ConnectorSex originalGender = PortParams[portNum].ConnectorSex;

            // If any step throws, the port parameters and PortConnectors are rolled back to the
            // original kit. The exception is swallowed, so callers cannot tell whether the change
            // succeeded.
            try
            {
                // revise cal gender
                ConnectorSex gender = CalKitConst.ToConnectorSex(kitId);
                // The connector sex is derived from the kit id and set before the kit itself, so
                // both are committed together by the one CommitChanges call below.
                PortParams[portNum].ConnectorSex = gender;

                // cal kit change
                PortParams[portNum].ConnectorType = kitId;
                PortParams[portNum].CommitChanges();

                // PortConnectors is updated only after CommitChanges returns, so it keeps the old
                // kit if the commit throws.
                PortConnectors[portNum] = kitId;
            }
            catch (Exception)
            {
                PortParams[portNum].ConnectorSex = originalGender;
                PortParams[portNum].ConnectorType = originalkit;
                PortParams[portNum].CommitChanges();

                PortConnectors[portNum] = originalkit;
            }
        }

        /// <summary>
        /// Gets the name of the cal kit
        /// </summary>
        /// <param name="portNum">port number</param>
        public String GetCalKitName(PortNumberEnum portNum)
        {
            try
            {
                if (PortConnectors != null && PortConnectors.ContainsKey(portNum))
                {
                    // This call is made only for its side effect: the handlers of
                    // GetAvailableKitsEvent refresh AvailableKits for this port's connector type
                    // and sex, and the check below reads that list.
                    GetAvailableKits(GuiEnum.ToConnectorType(PortConnectors[portNum]),
                        CalKitConst.ToConnectorSex(PortConnectors[portNum]));

                    // A port whose stored kit is no longer among the available kits shows "--",
                    // the same as a port with no kit entry.
                    return AvailableKits.Contains(PortConnectors[portNum])
                            ? GuiEnum.ToCalKitName(PortConnectors[portNum], GetCalKitInfo) : "--";
                }
                else
                {
                    return "--";
                }
            }
            catch (Exception ex)
            {
                MessageCenter.Instance.LogDebugMessage(this, ex);
                return "--";
            }
        }

        /// <summary>
        /// Gets the cal kit info of the given port
        /// </summary>
        /// <param name="portNum">port number</param>
        /// <returns></returns>
        public ICalKit GetCalKitInfo(PortNumberEnum portNum)
        {
            // The port must already have an entry in PortParams. No lookup guard is made here.
            return PortParams[portNum].ConnectorInfo;
        }

        /// <summary>
        /// Gets the cal kit info given the connector id
        /// </summary>
        /// <param name="connectorId">connector id</param>
        /// <returns></returns>
        public ICalKit GetCalKitInfo(CalKitConst.ConnectorId connectorId)
        {
            // The handler of GetCalKitInfoEvent is expected to assign CalKit. The method returns
            // that property, not a value computed here.
            GetCalKitInfoEvent.Fire(this, connectorId);
            return CalKit;
        }

        /// <summary>
        /// Gets user cal kit info
        /// </summary>
        public IUserCalKit GetUserCalKitInfo(CalKitConst.ConnectorId connectorId, LineType lineType, CalMethod calMethod)
        {
            // The result comes through UserCalKit, which the subscriber sets while handling the
            // event.
            GetUserCalKitInfoWithLineTypeEvent.Fire(this, connectorId, lineType, calMethod);

            return UserCalKit;
        }

        /// <summary>
        /// gets cal kit info
        /// </summary>
        public event EventHandler<OneParamEventArg<CalKitConst.ConnectorId>> GetCalKitInfoEvent;
        /// <summary>
        /// gets user cal kit info by connecor id and line type
        /// </summary>
        public event EventHandler<ThreeGenericEventArgs<CalKitConst.ConnectorId, LineType, CalMethod>> GetUserCalKitInfoWithLineTypeEvent;
        /// <summary>
        /// fired when the SaveUserCalKits was invoked
        /// </summary>
        public event EventHandler SaveUserCalKitsEvent;
        /// <summary>
        /// gets user cal kit info by connecor id
        /// </summary>
        public event EventHandler<OneParamEventArg<CalKitConst.ConnectorId>> GetUserCalKitInfoEvent;

        /// <summary>
        /// Gets user cal kit info
        /// </summary>
        public IUserCalKit GetUserCalKitInfo(CalKitConst.ConnectorId connectorId)
        {
            // This works the same way as the overload with line type and method: the subscriber
            // fills UserCalKit, and it is returned as it stands.
            GetUserCalKitInfoEvent.Fire(this, connectorId);
            return UserCalKit;
        }

        /// <summary>
        /// Saves User Cal Kits
        /// </summary>
        public void SaveUserCalKits() { SaveUserCalKitsEvent.Fire(this); }

        /// <summary>
        /// RF port params 
        /// </summary>
        public ICalPortCollection PortParams { get; set; }

        /// <summary>
        /// Thru recipo related odel
        /// </summary>
        public IThruRecipModel ThruRecipParams { get; set; }
        /// <summary>
        /// Indicates CalKitsUpdated event was raised
        /// </summary>
        public event EventHandler CalKitsUpdatedEvent;
        /// <summary>
        /// fire the CalKitsUpdatedEvent event
        /// </summary>
        public void FireCalKitsUpdatedEvent() { CalKitsUpdatedEvent.Fire(this); }

        #endregion Hardware interaction

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RFCal" /> class.
        /// </summary>
        public RFCal()
        {
        }

        protected virtual void InitializeAspects()
        {
        }
        #endregion Constructor
    }


    #endregion RFCal

}
