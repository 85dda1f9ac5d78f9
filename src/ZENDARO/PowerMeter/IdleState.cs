/*
 * Idle state of the power meter. It forwards settings such as offset, relative mode, averaging and
 * max hold to the config object, and it forwards detector calibration queries to the sensor
 * interface. Starting calibration, starting a measurement while run mode is on, turning run mode
 * on, or requesting zero each ask the controller for another state. Calibration stepping calls
 * return fixed placeholder values here. Target frequency writes go to the sensor interface and are
 * then announced through TargetFrequencyChanged.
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
    internal class IdleState : CommonState, IPowerMeasurement
    {
        #region Constructors

        /// <summary>
        /// Both dependencies are stored as given and used without null checks by the forwarding
        /// members below.
        /// </summary>
        public IdleState(IPowerMeterConfig postProcessingModule, ZENDARO.Ham.PowerSensor.IPowerMeasurement measHam)
        {
            _postProcessingModule = postProcessingModule;
            _measHam = measHam;
        }

        #endregion

        /// <summary>
        /// Only requests the transition to the calibration state. With no controller attached, the
        /// call does nothing.
        /// </summary>
        void IPowerMeasurement.StartCal()
        {
            if (Controller != null)
            {
                Controller.SetNextState(PowerStateEnum.CalibrationState);
            }
        }

        /// <summary>
        /// Idle has no calibration points, so it returns a default pair (frequency 0, power 0) and
        /// leaves isLastCalPoint as passed.
        /// </summary>
        KeyValuePair<double, float> IPowerMeasurement.GetFrequencyPowerLevel(ref bool isLastCalPoint)
        {
            return new KeyValuePair<double, float>();
        }

        /// <summary>
        /// No calibration measurement is taken in this state, so a fixed float.MaxValue is
        /// returned.
        /// </summary>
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
        /// Run mode is read from the config object, and if it is off the call is ignored. The
        /// RunMode setter below makes the same transition on its own when set to true.
        /// </summary>
        void IPowerMeasurement.StartMeasurement()
        {
            if (RunMode)
            {
                if (Controller != null)
                {
                    Controller.SetNextState(PowerStateEnum.MeasurementState);
                }
            }
        }

        /// <summary>
        /// Stops the hardware sweep but requests no state change.
        /// </summary>
        void IPowerMeasurement.StopMeasurement()
        {
            _measHam.StopSweep();
        }

        void IPowerMeasurement.SingleSweepAndHold()
        {
        }

        double IPowerMeasurement.TargetFrequency
        {
            get { return _measHam.TargetFrequency; }
            set
            {
                _measHam.TargetFrequency = value;
                // The event carries the value read back from the sensor interface after the write,
                // so listeners see whatever that interface reports, not necessarily the requested
                // value.
                TargetFrequencyChanged.Fire(this, _measHam.TargetFrequency);
            }
        }

        public float DynamicRangeUpper
        {
            get { throw new NotImplementedException(); }
        }

        public float DynamicRangeLower
        {
            get { throw new NotImplementedException(); }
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
                // The config is written before the transition, so the measurement state entered
                // next already reads run mode as on.
                _postProcessingModule.RunMode = value;
                if (value)
                {
                    if (Controller != null)
                    {
                        Controller.SetNextState(PowerStateEnum.MeasurementState);
                    }
                }
            }
        }

        public bool SingleMode
        {
            get { return _postProcessingModule.SingleMode; }
            set { _postProcessingModule.SingleMode = value; }
        }

        public bool Zero
        {
            get { return _postProcessingModule.Zero; }

            set
            {
                // A false-to-true change leaves the config flag untouched and asks for the zeroing
                // state. A true-to-false change clears the flag directly. Writing the current
                // value does nothing.
                if (!_postProcessingModule.Zero && value)
                {
                    if (Controller != null)
                    {
                        Controller.SetNextState(PowerStateEnum.ZeroingState);
                    }
                }
                else if (_postProcessingModule.Zero && !value)
                {
                    _postProcessingModule.Zero = false;
                }
            }
        }

        public List<OptionBoardDetectorCalStruct> QueryDectorCalData(out bool isValid)
        {
            // Returns the sensor's detector calibration table, with isValid passed through from
            // the sensor interface.
            return _measHam.QueryDetectorCalData(out isValid);
        }

        public bool ValidateDectorCalData(List<OptionBoardDetectorCalStruct> calData)
        {
            return _measHam.QueryCalValidStatus(calData);
        }

        #region Implementation of IPowerMeasurement

        IPowerFinalData IPowerMeasurement.FinalData
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region Private members

        private readonly ZENDARO.Ham.PowerSensor.IPowerMeasurement _measHam;

        private readonly IPowerMeterConfig _postProcessingModule;

        public event EventHandler RelativeValueChanged
        {
            add {}
            remove { }
        }

        public event EventHandler<OneParamEventArg<bool>> ZeroCompleteEvent
        {
            add {}
            remove { }
        }

        public event EventHandler<OneParamEventArg<bool>> RunModeChanged
        {
            add {}
            remove { }
        }

        /// <summary>
        /// This is the only event here that stores handlers. The three events above accept and
        /// discard subscriptions.
        /// </summary>
        public event EventHandler<OneParamEventArg<double>> TargetFrequencyChanged;

        #endregion
    }
}
