/*
 * Handles the zeroing step of the power meter state machine. StartZeroing starts the hardware
 * sweep and sets Zero on the post-processing module. When that module raises ZeroCompleteEvent,
 * the sweep stops, the result is re-raised, and the controller returns to the previous state.
 * Settings read through to the post-processing module, most mode setters discard writes, and
 * measurement and calibration calls do nothing.
 */
#region

using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.PowerMeter.App;
using IPowerMeasurement = ZENDARO.PowerMeter.App.IPowerMeasurement;

#endregion

namespace ZENDARO.PowerMeter
{
    internal class ZeroingState : CommonState, IPowerMeasurement
    {
        public ZeroingState(
            IPowerMeterConfig postProcessingModule,
            ZENDARO.Ham.PowerSensor.IPowerMeasurement measHam)
        {
            _postProcessingModule = postProcessingModule;
            _measHam = measHam;
            // Completion comes from the post-processing module's event, not from a call on this
            // class.
            postProcessingModule.ZeroCompleteEvent += ZeroComplete;
        }

        public void StartZeroing()
        {
            _measHam.StartSweep();
            _postProcessingModule.Zero = true;
        }

        private void ZeroComplete(object sender, OneParamEventArg<bool> e)
        {
            // The result is re-raised while this state is still current, reaching listeners such
            // as the controller's FireZeroCompleteEvent. Only after that does the controller
            // return to the prior state. Without a Controller the state stays as it is.
            _measHam.StopSweep();
            ZeroCompleteEvent.Fire(this, e.Arg1);

            if (Controller != null)
                Controller.GotoPreviousState();
        }

        #region IPowerMeterConfig Members

        public event EventHandler RelativeValueChanged { add { } remove { } }
        public event EventHandler<OneParamEventArg<bool>> ZeroCompleteEvent;
        public event EventHandler<OneParamEventArg<bool>> RunModeChanged { add { } remove { } }
        public event EventHandler<OneParamEventArg<double>> TargetFrequencyChanged;

        void IPowerMeasurement.StartCal()
        {
        }

        /// <summary>
        /// Returns frequency 0 and level 0, and leaves isLastCalPoint unchanged.
        /// </summary>
        KeyValuePair<double, float> IPowerMeasurement.GetFrequencyPowerLevel(ref bool isLastCalPoint)
        {
            return new KeyValuePair<double, float>(default(double), default(float));
        }

        public float DynamicRangeLower
        {
            get { return 0; }
        }

        public float DynamicRangeUpper
        {
            get { return 0; }
        }

        float IPowerMeasurement.PrecalDone()
        {
            // Returns float.MaxValue without querying hardware.
            return float.MaxValue;
        }

        void IPowerMeasurement.AbortCal()
        {
        }

        void IPowerMeasurement.CalComplete()
        {
        }

        void IPowerMeasurement.StartMeasurement()
        {
        }

        void IPowerMeasurement.StopMeasurement()
        {
        }

        void IPowerMeasurement.SingleSweepAndHold()
        {
        }

        double IPowerMeasurement.TargetFrequency
        {
            get { return _measHam.TargetFrequency; }
            set { TargetFrequencyChanged.Fire(this, _measHam.TargetFrequency); }
        }

        public float OffsetValue
        {
            get { return _postProcessingModule.OffsetValue; }
            set { _postProcessingModule.OffsetValue = value; }
        }

        /// <summary>
        /// While zeroing, writes to this property and to the other empty setters below are
        /// discarded. Reads still come from the post-processing module.
        /// </summary>
        public bool RelativeMode
        {
            get { return _postProcessingModule.RelativeMode; }
            set { }
        }

        public float RelativeValue
        {
            get { return _postProcessingModule.RelativeValue; }
            set { }
        }

        public int RunningAverage
        {
            get { return _postProcessingModule.RunningAverage; }
            set { _postProcessingModule.RunningAverage = value; }
        }

        public bool MaxHold
        {
            get { return _postProcessingModule.MaxHold; }
            set { _postProcessingModule.MaxHold = value; }
        }

        public bool RunMode
        {
            get { return _postProcessingModule.RunMode; }
            set { }
        }

        public bool SingleMode
        {
            get { return _postProcessingModule.SingleMode; }
            set { }
        }

        public bool Zero
        {
            get { return _postProcessingModule.Zero; }
            set { }
        }

        public List<OptionBoardDetectorCalStruct> QueryDectorCalData(out bool isValid)
        {
            // Calls go straight to the hardware measurement object and bypass the post-processing
            // module.
            return _measHam.QueryDetectorCalData(out isValid);
        }

        public bool ValidateDectorCalData(List<OptionBoardDetectorCalStruct> calData)
        {
            return _measHam.QueryCalValidStatus(calData);
        }

        /// <summary>
        /// Returns null; the controller's FinalData reads the measurement state instead of this
        /// one.
        /// </summary>
        IPowerFinalData IPowerMeasurement.FinalData
        {
            get { return null; }
        }

        #endregion

        private readonly IPowerMeterConfig _postProcessingModule;
        private readonly ZENDARO.Ham.PowerSensor.IPowerMeasurement _measHam;
    }
}
