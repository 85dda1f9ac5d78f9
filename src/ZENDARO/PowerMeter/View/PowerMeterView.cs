/*
 * A view model for a power meter screen. It holds the user's display, limit, offset, averaging and
 * sensor settings as properties, with change notification and logging declared by attributes, and
 * it turns user actions (abort, autoscale, full scale, zero, preset and the calibration steps)
 * into events for listeners. Two calls are round trips through events: GetFrequencyPowerLevel
 * returns the object it passed to its listeners, and PrecalDone returns RawCalValue as it stands
 * once its event has been fired. Clone picks a cloning helper by the application type fixed at
 * construction.
 */
using System;
using System.Runtime.CompilerServices;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;

using System.ComponentModel;
namespace ZENDARO.PowerMeter.View
{
    [NotifyPropertyChanged]
    internal class PowerMeterView : PropertyChangedInStep, IPresenterPowerMeter, IPowerMeterView, INotifyPropertyChanged
    {
        //this is for storing the raw detector value for the offline calibration, don't want to mess with the RunningAverage.
        private float _rawCalValue=float.MaxValue;
        /// <summary>
        /// Backing field for FinalPowerValue, which has no setter; it changes only through
        /// SetFinalPowerValue.
        /// </summary>
        private string _finalPowerValue;
        private string _runningAverage;
        public PowerMeterView(CoreGuiEnum.ApplicationEnum appType)
        {
            // The application type is set only here and later decides which helper Clone uses.
            this.ApplicationType = appType;
        }
        #region IPowerMeterView members

        public event EventHandler AbortCalEvent;
        public event EventHandler AutoScalingHandler;
        public event EventHandler FullScaleHandler;
        public event EventHandler CalCompleteEvent;
        public event EventHandler<OneParamEventArg<PowerCalFrequencyPowerPair>> GetFrequencyPowerLevelEvent;
        public event EventHandler PrecalDoneEvent;
        public event EventHandler PresetEvent;
        public event EventHandler StartCalEvent;

        public CoreGuiEnum.ApplicationEnum ApplicationType { get; private set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public bool LimitOn { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(false, AspectPriority = 3)]
        public string LowerLimit { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(false, AspectPriority = 3)]
        public string MaxAmplitude { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public bool MaxHold { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(false, AspectPriority = 3)]
        public string MinAmplitude { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public string OffsetValue { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public OffsetUnitEnum PowerOffsetUnit { get; set; }

        [NotifyPropertyChanged]
        public string FinalPowerValue
        {
            get { return _finalPowerValue; }
        }

        //Special case ***NOT TO LOG***
        public float RawCalValue
        {
            // Plain field access with no logging attribute, so listeners can write the raw
            // detector value during the precal event without it being recorded.
            get { return _rawCalValue; }
            set { _rawCalValue = value; }
        }


        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public bool RelativeMode { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(false, AspectPriority = 3)]
        public string RelativeValue { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public bool RunMode { get; set; }

        [NotifyPropertyChanged]
        public string AveragingCount { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public string RunningAverage 
        { 
            get 
            {
                return _runningAverage;
            } 
            set 
            { 
                _runningAverage = value;
                // AveragingCount is derived here by removing commas and trimming, so " 1,024 "
                // gives "1024". The value must not be null, because Replace is called on it.
                AveragingCount = _runningAverage.Replace(",", "").Trim();
            } 
        }

        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public bool SingleMode { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(false, AspectPriority = 3)]
        public string TargetFrequency { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public ZENDARO.Common.PowerMeterTerminator.TerminatorType Unit { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(false, AspectPriority = 3)]
        public string UpperLimit { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public bool Zero { get; set; }

        [NotifyPropertyChanged]
        public ISensorInfoView SensorInfo { get; set; }

        [NotifyPropertyChanged]
        [LogUserSetProperty(AspectPriority = 3)]
        public SensorType CurrentSensorType { get; set; }

        [NotifyPropertyChanged]
        public IInLineSensorView InLineSensor { get; set; }

        [NotifyPropertyChanged]
        public ZeroStateEnum ZeroState { get; set; }

        private bool _internalSensorNoSignal;
        /// <summary>
        /// Read-only to callers; the field changes only through SetInternalSensorNoSignal.
        /// </summary>
        public bool InternalSensorNoSignal { get { return _internalSensorNoSignal; } }
        public void SetInternalSensorNoSignal(bool hasSignal)
        {
            // The argument is stored as given.
            _internalSensorNoSignal = hasSignal;
        }
        public void SetFinalPowerValue(string val)
        {
            // Takes the string as given, with no parsing or formatting.
            _finalPowerValue = val;
        }
        public void AbortCal()
        {
            AbortCalEvent.Fire(this);
        }
        [LogUserCalledMethod(AspectPriority = 2)]
        public void AutoScale()
        {
            AutoScalingHandler.Fire(this);
        }

        public void FullScale()
        {
            FullScaleHandler.Fire(this);
        }
        public event EventHandler ZeroSensorEvent;
        public void ZeroSensor()
        {
            ZeroSensorEvent.Fire(this);
        }
        public event EventHandler<OneParamEventArg<SensorType>> SensorConnectedEvent;
        public void FireSensorConnected()
        {
            // The payload is the current value of CurrentSensorType, so that property has to be
            // set before this call.
            SensorConnectedEvent.Fire(this, CurrentSensorType);
        }
        
        public void CalComplete()
        {
            CalCompleteEvent.Fire(this);
        }

        public object Clone()
        {            
            // Only HiAccuracyPM uses its own clone helper; every other application type goes
            // through the general one.
            if (ApplicationType == CoreGuiEnum.ApplicationEnum.HiAccuracyPM)
                return HiAccuracyPowerMeterViewClone.Clone(this);
            else
                return PowerMeterViewClone.Clone(this);
        }

        public PowerCalFrequencyPowerPair GetFrequencyPowerLevel()
        {
            // A new pair is created on each call and handed to the event's listeners. The same
            // object is returned afterwards, so whatever they set on it reaches the caller.
            PowerCalFrequencyPowerPair pair = new PowerCalFrequencyPowerPair();
            GetFrequencyPowerLevelEvent.Fire(this, pair);
            return pair;
        }

        public float PrecalDone()
        {
            // The event is fired first so that a listener can update RawCalValue before it is read
            // on the next line.
            PrecalDoneEvent.Fire(this);
            return RawCalValue;
        }

        public void Preset()
        {
            PresetEvent.Fire(this);
        }

        public void SingleSweepAndHold()
        {
            // Raises no event of its own. It only sets the single-sweep and run flags.
            SingleMode = true;
            RunMode = true;

        }

        public void StartCal()
        {
            // Only fires the start event; the calibration itself is carried out by the listeners.
            StartCalEvent.Fire(this);
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so the null check and the call use the same
            // delegate, even if a subscriber is removed between them.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
