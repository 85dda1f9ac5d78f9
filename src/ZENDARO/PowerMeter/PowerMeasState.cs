/*
 * Measuring state. It starts, repeats or stops the sensor sweep and forwards display settings to
 * the config object. FinalData exposes that config object as the processed-result interface when
 * it implements it. Turning run mode off or stopping the measurement stops the sweep and asks the
 * controller for idle. A new zero request moves to the zeroing state, and starting calibration
 * moves to the calibration state.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Channels;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.PowerMeter.App;
using IPowerMeasurement = ZENDARO.PowerMeter.App.IPowerMeasurement;

namespace ZENDARO.PowerMeter
{
    internal class PowerMeasState : CommonState, IPowerMeasurement
    {
        #region Constructors

        public PowerMeasState(IPowerMeterConfig postProcessingModule, ZENDARO.Ham.PowerSensor.IPowerMeasurement measHam)
        {
            _postProcessingModule = postProcessingModule;
            _measHam = measHam;
        }

        #endregion

        /// <summary>
        /// Null when the config object does not implement IPowerFinalData. The value is not cached,
        /// so each read casts again.
        /// </summary>
        private IPowerFinalData PowerFinalData
        {
            get { return _postProcessingModule as IPowerFinalData; }
        }

        public IPowerFinalData FinalData
        {
            get { return PowerFinalData; }
        }

        void IPowerMeasurement.StartCal()
        {
            if (Controller != null)
            {
                Controller.SetNextState(PowerStateEnum.CalibrationState);
            }
        }

        /// <summary>
        /// There are no calibration points while measuring, so a default pair with frequency and
        /// power 0 is returned and the flag is left as passed.
        /// </summary>
        KeyValuePair<double, float> IPowerMeasurement.GetFrequencyPowerLevel(ref bool isLastCalPoint)
        {
            return new KeyValuePair<double, float>();
        }

        public float DynamicRangeUpper
        {
            get { throw new NotImplementedException(); }
        }
        public float DynamicRangeLower
        {
            get { throw new NotImplementedException(); }
        }

        float IPowerMeasurement.PrecalDone()
        {
            return float.MaxValue;
        }

        void IPowerMeasurement.AbortCal()
        {
        }

        void IPowerMeasurement.CalComplete()
        {
        }

        /// <summary>
        /// Public rather than an explicit implementation, so callers holding the class itself can
        /// start the sweep too. The hardware sweep starts after the controller's own start call.
        /// </summary>
        public void StartMeasurement()
        {
            ((IPowerMeasurement) Controller).StartSweep();
            _measHam.StartSweep();
        }

        void IPowerMeasurement.StopMeasurement()
        {
            ((IPowerMeasurement) Controller).StopSweep();
            _measHam.StopSweep();
            // The sweep is stopped before the transition, so idle is entered with the hardware
            // already stopped.
            if (Controller != null)
            {
                Controller.SetNextState(PowerStateEnum.IdleState);
            }
        }

        void IPowerMeasurement.SingleSweepAndHold()
        {
            ((IPowerMeasurement) Controller).StartSweep();
            // Runs one sweep instead of a continuous one and requests no state change.
            _measHam.SingleSweep();
        }

        double IPowerMeasurement.TargetFrequency
        {
            get { return _measHam.TargetFrequency; }
            set
            {
                _measHam.TargetFrequency = value;
                TargetFrequencyChanged.Fire(this, _measHam.TargetFrequency);
            }
        }

        public float OffsetValue
        {
            get { return _postProcessingModule.OffsetValue; }
            set { _postProcessingModule.OffsetValue = value; }
        }

        public bool RelativeMode
        {
            get { return _postProcessingModule.RelativeMode; }
            set { _postProcessingModule.RelativeMode = value; }
        }

        public float RelativeValue
        {
            get { return _postProcessingModule.RelativeValue; }
            set { _postProcessingModule.RelativeValue = value; }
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

            set
            {
                // Turning run mode on while measuring only updates the config. Turning it off
                // stops the sweep and returns to idle.
                _postProcessingModule.RunMode = value;
                if (!value)
                {
                    _measHam.StopSweep();
                    if (Controller != null)
                    {
                        Controller.SetNextState(PowerStateEnum.IdleState);
                    }
                }
            }
        }

        public bool SingleMode
        {
            get { return _postProcessingModule.SingleMode; }
            set
            {
                // Leaving single mode (true to false) restarts continuous sweeping. The old value
                // is checked before it is overwritten.
                if (_postProcessingModule.SingleMode && !value)
                {
                    _measHam.StartSweep();
                }
                _postProcessingModule.SingleMode = value;
            }
        }

        public bool Zero
        {
            get { return _postProcessingModule.Zero; }

            set
            {
                // Unlike idle, any write other than a false-to-true change is stored directly in
                // the config, so a true-to-true write also reaches the config's setter.
                if (!_postProcessingModule.Zero && value)
                {
                    if (Controller != null)
                    {
                        Controller.SetNextState(PowerStateEnum.ZeroingState);
                    }
                }
                else
                {
                    _postProcessingModule.Zero = value;
                }
            }
        }

        public List<OptionBoardDetectorCalStruct> QueryDectorCalData(out bool isValid)
        {
            return _measHam.QueryDetectorCalData(out isValid);
        }

        public bool ValidateDectorCalData(List<OptionBoardDetectorCalStruct> calData)
        {
            return _measHam.QueryCalValidStatus(calData);
        }

        #region Private members

        private readonly ZENDARO.Ham.PowerSensor.IPowerMeasurement _measHam;
        private readonly IPowerMeterConfig _postProcessingModule;

        public event EventHandler RelativeValueChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<OneParamEventArg<bool>> ZeroCompleteEvent
        {
            add { }
            remove { }
        }

        public event EventHandler<OneParamEventArg<bool>> RunModeChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// This is the only event here that stores handlers. The three events above discard
        /// subscriptions.
        /// </summary>
        public event EventHandler<OneParamEventArg<double>> TargetFrequencyChanged;

        #endregion
    }
}
