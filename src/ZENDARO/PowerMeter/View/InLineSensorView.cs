using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Core.View;
using static ZENDARO.Common.PowerMeterTerminator;

namespace ZENDARO.PowerMeter.View
{
    /// <summary>
    /// The aspect raises PropertyChanged for the properties, separately from the explicit change
    /// events raised in the setters below.
    /// </summary>
    [NotifyPropertyChanged]
    internal class InLineSensorView
        : PropertyChangedInStep
        , IPresenterInLineSensor
        , IInLineSensorView
    {
        #region LocalVariables

        private MeasurementModeEnum _forwardDisplayMode;
        private MeasurementModeEnum _reverseDisplayMode;

        /// <summary>
        /// None means the forward unit follows Unit until a display mode sets one.
        /// </summary>
        private TerminatorType _fwdUnitType = TerminatorType.None;
        private TerminatorType _revUnitType = TerminatorType.None;
        private bool _summaryCollectionMode;
        private bool _fowardRelativeMode;
        private bool _reverseRelativeMode;
        private string _finalForwardReading;
        private string _finalReverseReading;

        #endregion

        #region Events

        /// <summary>
        /// Raised after readings are refreshed, and also directly through FireDataReadyEvent.
        /// </summary>
        public event EventHandler DataReadyEvent;
        public event EventHandler<OneParamEventArg<MeasurementModeEnum>> ForwardDisplayModeChangedEvent;
        public event EventHandler<OneParamEventArg<MeasurementModeEnum>> ReverseDisplayModeChangedEvent;
        public event EventHandler ForwardRelativeModeChanged;
        public event EventHandler ReverseRelativeModeChanged;
        public event EventHandler UpdateReadingsEvent;
        public event EventHandler<OneParamEventArg<bool>> SetDataCollectionModeEvent;

        #endregion

        #region Properties

        public TerminatorType Unit { get; set; }

        public TerminatorType FwdUnitType
        {
            get
            {
                // None means no mode-specific unit, so the getter falls back to the shared Unit.
                // Example: in CCDF this returns PercentageUnit; after switching to Average it
                // returns whatever Unit holds.
                if (_fwdUnitType != TerminatorType.None)
                {
                    return _fwdUnitType;
                }

                return Unit;
            }
            private set
            {
                _fwdUnitType = value;
            }
        }

        public TerminatorType RevUnitType
        {
            get
            {
                // Same fallback as FwdUnitType: None defers to Unit, any other value overrides it.
                if (_revUnitType != TerminatorType.None)
                {
                    return _revUnitType;
                }

                return Unit;
            }
            private set
            {
                _revUnitType = value;
            }
        }

        [LogUserSetProperty(AspectPriority=3)]
        public ModulationEnum ModulationType { get; set; }

        [LogUserSetProperty(AspectPriority=3)]
        public VBWEnum VBW { get; set; }

        /// <summary>
        /// Gets or sets Duty Cycle value, a valid value needs to be in one of 3 format: "0.1%", "1/1234", "on:off"
        /// </summary>
        [LogUserSetProperty(false,AspectPriority = 3)]
        public string DutyCycle { get; set; }

        /// <summary>
        ///  Gets or sets CCDF Thersold value, a valid value needs to be a double value.
        /// </summary>
        [LogUserSetProperty(false, AspectPriority = 3)]
        public string CCDFThreshold { get; set; }

        /// <summary>
        /// Gets or sets Forward display mode.
        /// </summary>
        [LogUserSetProperty(AspectPriority=3)]
        public MeasurementModeEnum ForwardDisplayMode
        {
            get
            {
                return _forwardDisplayMode;
            }

            set
            {
                // The field is stored before SetUnitType and the event, so handlers read the new
                // mode and its unit. If SetUnitType throws, the new mode stays stored but no event
                // is raised.
                _forwardDisplayMode = value;
                SetUnitType(_forwardDisplayMode);
                // The event is raised on every assignment, even when the value is unchanged.
                ForwardDisplayModeChangedEvent.Fire(this, _forwardDisplayMode);
            }
        }

        /// <summary>
        /// Gets or sets Reverse display mode.
        /// </summary>
        [LogUserSetProperty(AspectPriority=3)]
        public MeasurementModeEnum ReverseDisplayMode
        {
            get
            {
                return _reverseDisplayMode;
            }

            set
            {
                // Same order as the forward setter: store, derive the unit, then notify.
                _reverseDisplayMode = value;
                SetUnitType(_reverseDisplayMode);
                ReverseDisplayModeChangedEvent.Fire(this, _reverseDisplayMode);
            }
        }

        /// <summary>
        /// Gets or sets whether Forward is in relative mode, if yes, all displayed power value will be the difference of
        /// first reading and the new reading.
        /// </summary>
        [LogUserSetProperty(AspectPriority=3)]
        public bool FowardRelativeMode
        {
            get
            {
                return _fowardRelativeMode;
            }

            set
            {
                // Raised on every assignment, whether or not the value changed.
                _fowardRelativeMode = value;
                ForwardRelativeModeChanged.Fire(this);
            }
        }

        /// <summary>
        /// Gets or sets whether Reverse is in relative mode, if yes, all displayed power value will be the difference of
        /// first reading and the new reading.
        /// </summary>
        [LogUserSetProperty(AspectPriority=3)]
        public bool ReverseRelativeMode
        {
            get
            {
                return _reverseRelativeMode;
            }

            set
            {
                _reverseRelativeMode = value;
                ReverseRelativeModeChanged.Fire(this);
            }
        }

        /// <summary>
        /// Gets or sets Forward relative value.
        /// </summary>
        public string ForwardRelativeValue { get; set; }

        /// <summary>
        /// Gets or sets Reverse relative value.
        /// </summary>
        public string ReverseRelativeValue { get; set; }
        
        /// <summary>
        /// Gets or sets list of display modes supported for the forward power meter channel
        /// </summary>
        public List<MeasurementModeEnum> ForwardDisplayModes { get; set; }

        /// <summary>
        /// Gets or sets list of display modes supported for the reverse power meter channel
        /// </summary>
        public List<MeasurementModeEnum> ReverseDisplayModes { get; set; }
        
        /// <summary>
        /// Gets  the current forward display mode setup.
        /// </summary>
        public IInlineSensorDisplayView ForwardDisplaySetup
        {
            get
            {   
                // Returns null when no setups are loaded or the current mode has no entry, so
                // callers must check for null.
                if (DisplaySetups != null && DisplaySetups.ContainsKey(_forwardDisplayMode))
                {
                    return DisplaySetups[_forwardDisplayMode];
                }
                return null;
            }
        }
        /// <summary>
        /// Gets  the current Reverse display mode setup.
        /// </summary>
        public IInlineSensorDisplayView ReverseDisplaySetup
        {
            get
            {
                // Null when DisplaySetups is unset or holds no entry for the current reverse mode.
                if (DisplaySetups != null && DisplaySetups.ContainsKey(_reverseDisplayMode))
                {
                    return DisplaySetups[_reverseDisplayMode];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the display setup and value buffer for both forward and reverse modes
        /// </summary>
        public IDictionary<MeasurementModeEnum, IInlineSensorDisplayView> DisplaySetups { get; set; }

        /// <summary>
        /// Gets the final forward reading.
        /// </summary>
        public string FinalForwardReading
        {
            get { return _finalForwardReading; }
        }

        /// <summary>
        /// Gets the final reverse reading.
        /// </summary>
        public string FinalReverseReading
        {
            get { return _finalReverseReading; }
        }

        /// <summary>
        /// Set through a method rather than the property, so FinalForwardReading stays read-only to
        /// callers and raises no event of its own.
        /// </summary>
        public void SetFinalForwardReading(string val)
        {
            _finalForwardReading = val;
        }

        public void SetFinalReverseReading(string val)
        {
            _finalReverseReading = val;
        }

        /// <summary>
        /// Gets or sets the final Forward reading buffer for display mode
        /// </summary>
        public IDictionary<MeasurementModeEnum, string> ForwardReadings { get; set; }

        /// <summary>
        /// Gets or sets the final Reverse reading buffer for display mode
        /// </summary>
        public IDictionary<MeasurementModeEnum, string> ReverseReadings { get; set; }

        /// <summary>
        /// Gets or sets whether the data collection mode is set to summary.If set to false, 
        /// streaming mode is assumed.
        /// </summary>
        public bool SummaryCollectionMode
        {
            get
            {
                return _summaryCollectionMode;
            }

            set
            {
                _summaryCollectionMode = value;
                // Raised on every assignment; handlers get the new value, where true means summary
                // and false means streaming.
                SetDataCollectionModeEvent.Fire(this, _summaryCollectionMode);
            }
        }

        #endregion
        
        #region Methods
        /// <summary>
        /// Gets last collected summary measurement reading for all supported power meter display modes.
        /// </summary>
        public void GetInlineDataSummary()
        {
            // Readings are refreshed first so DataReadyEvent handlers see the updated values.
            UpdateReadingsEvent.Fire(this);
            FireDataReadyEvent();
        }

        /// <summary>
        /// Fires the DataReadyEvent Event
        /// </summary>
        public void FireDataReadyEvent()
        {
            DataReadyEvent.Fire(this);
        }

        internal void SetUnitType(MeasurementModeEnum mode)
        {
            // The mode alone picks the channel: forward modes write FwdUnitType, reverse modes
            // write RevUnitType, and the other channel's unit is left as it was. Any mode not
            // listed here throws, so a new MeasurementModeEnum value makes both display mode
            // setters throw before their change event fires.
            switch (mode)      
            {
                //check forward mode
                case MeasurementModeEnum.FwdAveragePower:
                case MeasurementModeEnum.BurstAverageManual:
                case MeasurementModeEnum.BurstAverageAuto:
                case MeasurementModeEnum.PeakEnvelopePower:
                case MeasurementModeEnum.PeakDelta:
                case MeasurementModeEnum.CrestFactor:
                    // None is not a unit of its own; it clears the override so FwdUnitType falls
                    // back to Unit.
                    FwdUnitType = TerminatorType.None;
                    break;
                case MeasurementModeEnum.CCDF:
                    FwdUnitType = TerminatorType.Percent;
                    break;
                case MeasurementModeEnum.Duty:
                    FwdUnitType = TerminatorType.Unitless;
                    break;
//check reverse mode
                case MeasurementModeEnum.RevAveragePower:
                    // Clearing to None makes RevUnitType report the shared Unit again.
                    RevUnitType = TerminatorType.None;
                    break;
                case MeasurementModeEnum.RevPeakPower:
                case MeasurementModeEnum.ReturnLoss:
                case MeasurementModeEnum.ReversePeakRatio:                
                    RevUnitType = TerminatorType.Power;
                    break;
                case MeasurementModeEnum.ReflectionCoeff:
                case MeasurementModeEnum.VSWR:
                    RevUnitType = TerminatorType.Unitless;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }
        #endregion
    }
}
