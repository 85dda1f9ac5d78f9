/*
 * Adapts a power-sensor ham to the application framework as an inline power-measurement
 * application. Settings have two owners. Averaging, offset, relative, hold and run settings live
 * on the post-processing module. Frequency, zeroing, mode, VBW, duty cycle, threshold and
 * modulation go to the ham, and the forward and reverse mode setters write both owners so they
 * stay in step. The constructor subscribes to the sensor's attach, detach and loading events, and
 * several events are forwarded through add/remove accessors straight to the module or the sensor.
 * Measurement control pairs each base-class sweep call with the matching ham call.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Actions;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Interfaces.Common.Constants;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Core.StateMachine;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.PowerMeter.App;
using IPowerMeasurement = ZENDARO.Ham.PowerSensor.IPowerMeasurement;

namespace ZENDARO.PowerMeter
{
    internal class HIPMApp : AbstractApplication, IPowerMeasurementInline
    {
        #region Members

        /// <summary>
        /// Set by casting the IPowerMeterConfig given to the constructor, so any other
        /// implementation makes construction fail with InvalidCastException; FinalData also returns
        /// this object.
        /// </summary>
        protected readonly HIPMPostProcessing PostProcessingModule;
        protected readonly IPowerMeasurement HiPMHam;
        /// <summary>
        /// Same object as HiPMHam, seen through the sensor interface; attach and detach events,
        /// sensor info, dynamic range and zeroing go through this view.
        /// </summary>
        protected readonly IPowerSensorMeasurement HiPMSensor;

        #endregion


        #region Constructors


        #endregion

      
        #region Properties


        /// <summary>
        /// Casts again on every access and throws rather than returning null, so every inline-only
        /// property fails with InvalidCastException when the ham lacks IPowerSensorInline.
        /// </summary>
        private IPowerSensorInline InLineSensorPowerSensor
        {
            get
            {
                IPowerSensorInline pwrHam = HiPMHam as IPowerSensorInline;
                if (pwrHam == null)
                {
                    throw new InvalidCastException("IPowerSensorInline not implemented");
                }
                return pwrHam;
            }
        }
        #endregion

        #region Methods

        #endregion


        #region Constructors

        /// <summary>
        /// The appType argument is ignored and the base always gets ApplicationEnum.HiAccuracyPM. The ham
        /// must implement IPowerSensorInline, or the casts below throw.
        /// </summary>
        public HIPMApp(IStateController stateController, IActionController actionController, 
            IApplicationProcessingController processingController, 
            ApplicationEnum appType, 
            IPowerMeterConfig postProcessingModule, 
            IPowerMeasurement ham)
            : base(stateController, actionController, processingController, ApplicationEnum.HiAccuracyPM)
        {
            // This cast runs first, so if it throws no sensor events have been subscribed yet.
            PostProcessingModule = (HIPMPostProcessing)postProcessingModule;
            HiPMHam = ham;
            HiPMSensor = (IPowerSensorMeasurement)ham;

            // Each attach also clears the module's averaging buffers before it is re-raised, while
            // loading only logs a message.
            HiPMSensor.DeviceAttachedEvent += FireDeviceAttachedEvent;
            HiPMSensor.DeviceDetachedEvent += FireDeviceDetachedEvent;
            HiPMSensor.DeviceLoadingEvent += HiPMHam_DeviceLoadingEvent;

            // Starting state: relative mode on, single mode off, and the module's forward and
            // reverse modes copied from the ham so the module matches the hardware from the start.
            PostProcessingModule.RelativeMode = true;
            PostProcessingModule.SingleMode = false;
            PostProcessingModule.ForwardMode = ((IPowerSensorInline)HiPMHam).ForwardMode;
            PostProcessingModule.ReverseMode = ((IPowerSensorInline)HiPMHam).ReverseMode;
        }


        #endregion

    
        #region Properties

        public string SensorModelNumber { get { return HiPMSensor.SensorModelNumber; } }
        public string SensorSerialNumber { get { return HiPMSensor.SensorSerialNumber; } }
        public string SensorFWVersion { get { return HiPMSensor.SensorFWVersion; } }

        
        /// <summary>
        /// Returns the module itself rather than a copy, so callers read its current state.
        /// </summary>
        public IPowerFinalData FinalData { get { return PostProcessingModule; } }

        #region IPowerMeasurementConfig

        public bool MaxHold { get { return PostProcessingModule.MaxHold; } set { PostProcessingModule.MaxHold = value; } }
        public float OffsetValue { get { return PostProcessingModule.OffsetValue; } set { PostProcessingModule.OffsetValue = value; } }
        public bool RelativeMode { get { return PostProcessingModule.RelativeMode; } set { PostProcessingModule.RelativeMode = value; } }
        public float RelativeValue { get { return PostProcessingModule.RelativeValue; } set { PostProcessingModule.RelativeValue = value; } }
        public int RunningAverage { get { return PostProcessingModule.RunningAverage; } set { PostProcessingModule.RunningAverage = value; } }

        public double TargetFrequency
        {
            get
            {
                return HiPMHam.TargetFrequency;
            }
            set
            {
                // Writes and raises TargetFrequencyChanged only when the new value is not
                // essentially equal to the current one, so setting the same frequency twice raises
                // the event once. The event carries the value read back from the ham. This setter
                // does not clamp; ValidateTargetFrequency does that separately.
                if (!Comparison.EssentiallyEqual(HiPMHam.TargetFrequency, value))
                {
                    double freq = value;
                    HiPMHam.TargetFrequency = freq; 
                    TargetFrequencyChanged.Fire(this, TargetFrequency);
                }
            }
        }

        public float DynamicRangeUpper { get { return HiPMSensor.DynamicRangeUpper; } }
        public float DynamicRangeLower { get { return HiPMSensor.DynamicRangeLower; } }

        public bool RunMode
        {
            get
            {
                return PostProcessingModule.RunMode;
            }
            set
            {
                // Unlike the other forwarders, this raises RunModeChanged on every assignment,
                // even when the value is unchanged; ResumeSweep reads this flag to choose between
                // starting and stopping.
                PostProcessingModule.RunMode = value;
                if (RunModeChanged != null)
                {
                    RunModeChanged(this, new OneParamEventArg<bool>(value));
                }
            }
        }
        public bool SingleMode { get { return PostProcessingModule.SingleMode; } set { PostProcessingModule.SingleMode = value; } }
        /// <summary>
        /// Goes straight to the ham, while ZeroSensor goes through the sensor view and returns a
        /// result.
        /// </summary>
        public bool Zero { get { return HiPMHam.Zero; } set { HiPMHam.Zero = value; } }

        #endregion

        #region IPowerMeasurementInlineConfig

        /// <summary>
        /// Sets the ham first, then copies the mode the ham reports back into the module, so the
        /// module follows whatever the ham holds after the write.
        /// </summary>
        public MeasurementModeEnum ForwardMode { get { return InLineSensorPowerSensor.ForwardMode;} set { InLineSensorPowerSensor.ForwardMode = value; PostProcessingModule.ForwardMode = InLineSensorPowerSensor.ForwardMode; } }
        public MeasurementModeEnum ReverseMode { get { return InLineSensorPowerSensor.ReverseMode; } set { InLineSensorPowerSensor.ReverseMode = value; PostProcessingModule.ReverseMode = InLineSensorPowerSensor.ReverseMode; } }
        public float ForwardRelativeValue { get { return PostProcessingModule.ForwardRelativeValue; } set { PostProcessingModule.ForwardRelativeValue = value; } }
        public float ReverseRelativeValue { get { return PostProcessingModule.ReverseRelativeValue; } set { PostProcessingModule.ReverseRelativeValue = value; } }

        /// <summary>
        /// These four settings are held only by the ham; the module keeps no copy.
        /// </summary>
        public VBWEnum VBW { get { return InLineSensorPowerSensor.VBW; } set { InLineSensorPowerSensor.VBW = value; } }
        public float DutyCycle { get { return InLineSensorPowerSensor.DutyCycle; } set { InLineSensorPowerSensor.DutyCycle = value; } }
        public float Threshold { get { return InLineSensorPowerSensor.Threshold; } set { InLineSensorPowerSensor.Threshold = value; } }
        public ModulationEnum Modulation { get { return InLineSensorPowerSensor.Modulation; } set { InLineSensorPowerSensor.Modulation = value; } }
        #endregion

        #endregion

     
        #region Events

        public event EventHandler OnHoldSweepEvent;
        public event EventHandler OnResumeSweepEvent;
        public event EventHandler PresetCompletedEvent;
        public event EventHandler<OneParamEventArg<bool>> RunModeChanged;
        public event EventHandler<OneParamEventArg<double>> TargetFrequencyChanged;

        #region IPowerMeasurementConfig

        /// <summary>
        /// Add and remove forward handlers to the module, so they are stored there and run when the
        /// module raises the event.
        /// </summary>
        public event EventHandler RelativeValueChanged
        {
            add
            {
                PostProcessingModule.RelativeValueChanged += value;
            }

            remove
            {
                PostProcessingModule.RelativeValueChanged -= value;
            }
        }

        #endregion

        #region IPowerMeasurementInlineConfig

        public event EventHandler ForwardRelativeValueChanged
        {
            add
            {
                PostProcessingModule.ForwardRelativeValueChanged += value;
            }

            remove
            {
                PostProcessingModule.ForwardRelativeValueChanged -= value;
            }
        }

        public event EventHandler ReverseRelativeValueChanged
        {
            add
            {
                PostProcessingModule.ReverseRelativeValueChanged += value;
            }

            remove
            {
                PostProcessingModule.ReverseRelativeValueChanged -= value;
            }
        }

        #endregion

        #region IPowerMeasurement

        /// <summary>
        /// Handlers are attached directly to the sensor, which raises this event itself.
        /// </summary>
        public event EventHandler<OneParamEventArg<bool>> ZeroCompleteEvent
        {
            add
            {
                HiPMSensor.ZeroCompleteEvent += value;
            }

            remove
            {
                HiPMSensor.ZeroCompleteEvent -= value;
            }
        }

        #endregion

        #region IPowerSensorMeasurement

        /// <summary>
        /// Re-raised from the sensor's own events, passing the sensor's sender.
        /// </summary>
        public event EventHandler DeviceAttachedEvent;
        public event EventHandler DeviceDetachedEvent;

        #endregion


        private void HiPMHam_DeviceLoadingEvent(object sender, EventArgs e)
        {
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.PowerMeasurement);
        }
        private void FireDeviceAttachedEvent(object sender, EventArgs e)
        {
            // Clearing before notifying keeps readings from a newly attached sensor out of
            // averages built from earlier data.
            PostProcessingModule.ClearAveragingBuffers();
            // Throws InvalidCastException if the sender does not implement IPowerMeasurement.
            IPowerMeasurement pm = (IPowerMeasurement)sender;
            DeviceAttachedEvent.Fire(pm);
        }

        private void FireDeviceDetachedEvent(object sender, EventArgs e)
        {
            IPowerMeasurement pm = (IPowerMeasurement)sender;
            DeviceDetachedEvent.Fire(pm);
        }
        #endregion


        #region Methods


        #region IApplication

   
        public override void HoldSweep()
        {
            // Stops the framework sweep and the ham before announcing the hold.
            StopMeasurement();
            OnHoldSweepEvent.Fire(this);
        }
   
        public override void Preset()
        {
            // Changes no setting; it only announces completion.
            PresetCompletedEvent.Fire(this);
        }
   
        public override void ResumeSweep()
        {
            // True restarts measuring and false keeps it stopped; the resume event is raised in
            // both cases.
            if (RunMode)
            {
                StartMeasurement();
            }
            else
            {
                StopMeasurement();
            }
        
            OnResumeSweepEvent.Fire(this);
        }


        #endregion


        #region IPowerMeasurement
   
        public override void InitApplication()
        {
            // Base initialisation runs before the sensor is reset.
            base.InitApplication();
            HiPMHam.ResetSensor();
        }

        #region IPowerMeasurementConfig
   
        /// <summary>
        /// The calibration members do nothing. GetFrequencyPowerLevel returns a default pair
        /// (frequency 0, power 0) and leaves isLastCalPoint unchanged, and PrecalDone returns
        /// float.MaxValue.
        /// </summary>
        public void AbortCal()
        {
           //empty
        }

   
        public void CalComplete()
        {
            //empty
        }

   
        public KeyValuePair<double, float> GetFrequencyPowerLevel(ref bool isLastCalPoint)
        {
            //empty
            return new KeyValuePair<double, float>();
        }

   
        public float PrecalDone()
        {
            //empty
            return float.MaxValue;
        }

   
        public void SingleSweepAndHold()
        {
            // Starts the framework sweep, then asks the ham for one sweep instead of continuous
            // ones.
            StartSweep();
            HiPMHam.SingleSweep();
        }

   
        public void StartCal()
        {
            //empty
        }

   
        public void StartMeasurement()
        {
            // Framework sweep first, then the ham; StopMeasurement stops them in the same order.
            StartSweep();
            HiPMHam.StartSweep();
        }

   
        public void StopMeasurement()
        {
            base.StopSweep();
            HiPMHam.StopSweep();
        }

        public List<OptionBoardDetectorCalStruct> QueryDectorCalData(out bool isValid)
        {
            // The ham sets isValid and supplies the list.
            return HiPMHam.QueryDetectorCalData(out isValid);
        }

        public bool ValidateDectorCalData(List<OptionBoardDetectorCalStruct> calData)
        {
            // The ham's QueryCalValidStatus decides validity for the given list.
            return HiPMHam.QueryCalValidStatus(calData);
        }

        #endregion


        #region IPowerMeasurementInline

   
        public InlineSensorMeasurements? UpdateReadings()
        {
            // Unlike InLineSensorPowerSensor, this tolerates a ham without IPowerSensorInline and
            // returns null instead of throwing.
            IPowerSensorInline pwrHam = HiPMHam as IPowerSensorInline;
            if (pwrHam != null)
            {
                return pwrHam.GetSummary();
            }
            return null;
        }

        #endregion


        #region IPowerMeasurementSensor


   
        public bool IsExternalSensorConnected()
        {
            // Delegates to the sensor's TryConnectingToSensor, so this check goes through a
            // connection attempt.
            return HiPMSensor.TryConnectingToSensor ();
        }

   
        public void UpdateSensorInfo()
        {
            HiPMSensor.UpdateSensorInfo ();
        }

   
        /// <summary>
        /// The direct cast throws InvalidCastException when the ham lacks IPowerSensorInline.
        /// </summary>
        public void SetSummaryDataMode(bool needSummaryData)
        {
            ((IPowerSensorInline)HiPMHam).SummaryMode = needSummaryData;
        }

   
        public bool ZeroSensor()
        {
            // Passes true to the sensor's ZeroSensor and returns its result.
            return HiPMSensor.ZeroSensor (true);
        }

   
        /// <summary>
        /// Validates the target frequency.
        /// </summary>
        /// <param name="targetFreq">The target freq.</param>
        public double ValidateTargetFrequency (double targetFreq)
        {
            // Clamps into [MinSensorFrequency, MaxSensorFrequency] and logs an adjustment message
            // only when clamping happens. With limits 10 and 8000, an input of 5 returns 10 and
            // logs, and 100 returns 100 silently. The ham's frequency is left unchanged.
            double testFreq = targetFreq;
            if (testFreq < HiPMHam.MinSensorFrequency)
            {
                testFreq = HiPMHam.MinSensorFrequency;
                MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.TARGET_FREQUENCY, MessageEnum.ParamValueAdjustedToClosestAllowableValue);
            }
            else if (testFreq > HiPMHam.MaxSensorFrequency)
            {
                testFreq = HiPMHam.MaxSensorFrequency;
                MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.TARGET_FREQUENCY, MessageEnum.ParamValueAdjustedToClosestAllowableValue);
            }
            return  testFreq;
        }

        #endregion


        #endregion

        #endregion
    }
}
