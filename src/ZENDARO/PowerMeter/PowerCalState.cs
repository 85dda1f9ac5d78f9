/*
 * Calibration state. It builds a list of frequency/power points from the sensor's calibration
 * table and hands them to the caller one at a time; the caller measures each point and reports
 * back. The expected order is StartCal, then GetFrequencyPowerLevel followed by PrecalDone for
 * each point, then CalComplete to save or AbortCal to discard. Both of those rewind the index and
 * send the controller back to its previous state. Measurement controls are no-ops here and most
 * mode setters ignore writes, while offset, averaging and max hold still reach the config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Channels;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.PowerMeter.App;
using IPowerMeasurement = ZENDARO.PowerMeter.App.IPowerMeasurement;

namespace ZENDARO.PowerMeter
{
    internal class PowerCalState : CommonState, IPowerMeasurement
    {
        #region Private members

        #region Internal Properties

        /// <summary>
        /// Reads at _index, which GetFrequencyPowerLevel has already advanced past the point it
        /// returned. CurrentFrequencyPowerPair holds the point actually returned.
        /// </summary>
        internal KeyValuePair<double, float> CurrentFrequencyPower
        {
            get { return _frequencyPowerList[_index]; }
        }

        #endregion

        #region Private members

        private readonly ZENDARO.Ham.PowerSensor.IPowerMeasurement _measHam;
        private readonly IPowerMeterConfig _postProcessingModule;
        private readonly IPowerSensorCal _calHam;

        /// <summary>
        /// Built on the first StartCal and reused on later calls. The order is every frequency at
        /// the first power level, then every frequency at the second, and so on.
        /// </summary>
        private List<KeyValuePair<double, float>> _frequencyPowerList;
        /// <summary>
        /// _index is the next point to hand out. _lastIndex is the point most recently returned,
        /// and it is passed to the sensor along with that point's measurement.
        /// </summary>
        private int _index;
        private int _lastIndex;

        #endregion

        #endregion

        #region Constructors

        public PowerCalState(IPowerMeterConfig postProcessingModule, ZENDARO.Ham.PowerSensor.IPowerMeasurement measHam, IPowerSensorCal calHam)
        {
            _postProcessingModule = postProcessingModule;
            _measHam = measHam;
            _calHam = calHam;
        }

        #endregion

        public void StartCal()
        {
            // Rewinds to the first point on every call, even when the list already exists.
            _index = 0;
            if (_frequencyPowerList == null)
            {
                // The as-cast yields null when the table is null or not an IList of the cal
                // struct, and that case is turned into an exception here.
                var freqPowerList = (_calHam.GetFrequencyPowerTable() as IList<OptionBoardDetectorCalStruct>);
                if (freqPowerList == null)
                {
                    throw new NullReferenceException(
                        $"Could not get a list of {nameof(OptionBoardDetectorCalStruct)} from HAM");
                }

                _frequencyPowerList = new List<KeyValuePair<double, float>>();

                // The five power levels come from the first table entry only; the remaining
                // entries contribute just their frequencies.
                var calStruct = freqPowerList[0];
                var powerLevel1 = calStruct.PowerLevel1;
                var powerLevel2 = calStruct.PowerLevel2;
                var powerLevel3 = calStruct.PowerLevel3;
                var powerLevel4 = calStruct.PowerLevel4;
                var powerLevel5 = calStruct.PowerLevel5;
                var powerLevels = new List<float> {powerLevel1, powerLevel2, powerLevel3, powerLevel4, powerLevel5};

                // The outer loop runs over power levels and the inner loop over frequencies, with
                // each frequency multiplied by 1e6. For example, entries at 10, 20 and 30 give 15
                // pairs: 10e6, 20e6 and 30e6 at level 1, then the same three frequencies at level
                // 2, and so on.
                var selectMany =
                    powerLevels.SelectMany(
                        p =>
                            freqPowerList.Select(
                                s => new KeyValuePair<double, float>(s.Frequency*1e6, p)));
                _frequencyPowerList.AddRange(selectMany);
            }
        }

        /// <summary>
        /// Holds the pair last returned by GetFrequencyPowerLevel so that PrecalDone measures that
        /// same point.
        /// </summary>
        internal KeyValuePair<double, float> CurrentFrequencyPowerPair { get; set; }

        #region Implementation of IPowerMeasurement

        KeyValuePair<double, float> IPowerMeasurement.GetFrequencyPowerLevel(ref bool isLastCalPoint)
        {
            // Throws if StartCal has not built the list yet.
            if (_frequencyPowerList == null)
            {
                throw new NullReferenceException("frequency power list is null");
            }
            if (_frequencyPowerList.Count == 0)
            {
                throw new InvalidOperationException("No entry in frequency power list");
            }
            // Past the end, the index is clamped, so extra calls keep returning the last point
            // with isLastCalPoint true instead of throwing.
            if (_index >= _frequencyPowerList.Count)
            {
                _index = _frequencyPowerList.Count - 1;
            }

            // Example with 15 points: the call at index 14 returns the last pair and sets the
            // flag. The index then becomes 15, and the next call clamps it back to 14.
            isLastCalPoint = _index >= (_frequencyPowerList.Count - 1);
            var freqPower = _frequencyPowerList[_index];
            _lastIndex = _index;
            CurrentFrequencyPowerPair = freqPower;
            _index++;
            return freqPower;
        }

        float IPowerMeasurement.PrecalDone()
        {
            // _index is 0 only before the first point is fetched, because StartCal, AbortCal and
            // CalComplete all reset it. This check therefore requires a point to be fetched before
            // it is measured.
            if (_index == 0)
            {
                throw new InvalidOperationException("Need to call frequency power before PrecalDone");
            }
            var freqPower = CurrentFrequencyPowerPair;
            // The frequency is narrowed from double to float for the sensor call, and _lastIndex
            // identifies the point. The sensor's float result is returned to the caller unchanged.
            return _calHam.PerformMeasurement((float) freqPower.Key, freqPower.Value, _lastIndex);
        }

        void IPowerMeasurement.AbortCal()
        {
            _index = 0;
            // The controller is used here without a null check, so it must be set before this
            // call.
            Controller.GotoPreviousState();
        }

        void IPowerMeasurement.CalComplete()
        {
            _index = 0;
            // The calibration is saved before leaving the state. The point list is kept, so a
            // later StartCal reuses it without rereading the table.
            _calHam.SaveCal();
            Controller.GotoPreviousState();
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
            // Writes to relative mode, relative value, run mode, single mode and zero are ignored
            // during calibration, while reads still return the config's values.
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
            // Averaging and max hold writes still reach the config during calibration.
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
            return _measHam.QueryDetectorCalData(out isValid);
        }

        public bool ValidateDectorCalData(List<OptionBoardDetectorCalStruct> calData)
        {
            return _measHam.QueryCalValidStatus(calData);
        }

        IPowerFinalData IPowerMeasurement.FinalData
        {
            get { throw new NotImplementedException(); }
        }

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

        public event EventHandler<OneParamEventArg<double>> TargetFrequencyChanged;

        #endregion
    }
}
