/*
 * Turns each raw power reading in dBm into the displayed value and publishes it through DataReady,
 * and also serves as the meter's settings object. PerformProcessing handles no-signal readings,
 * captures the zeroing reference, subtracts that reference in linear power, applies max hold or a
 * running average over a ring buffer, and finally subtracts the relative and offset values.
 * Setting Zero true starts a 16-sample reference capture that ends with ZeroCompleteEvent.
 * Changing RunningAverage, or turning run mode on while in single mode, clears the averaging
 * state.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core;
using ZENDARO.Core.PostProcessings;
using ZENDARO.PowerMeter.App;

namespace ZENDARO.PowerMeter
{
    internal sealed class PowerMeasurementPostProcessing : PostProcessingControl, IPowerFinalData, IPowerMeterConfig
    {
        /// <summary>
        /// Readings at or below this count as no signal. The same value is the floor used after
        /// zero subtraction.
        /// </summary>
        private const float MinimumPower = -100;
        /// <summary>
        /// A reading at or above this sets ZeroingDisabled for that sample.
        /// </summary>
        private const float MaxZeroingAllowableValue = -20;
        private const int NumOfSamples = 16;
        /// <summary>
        /// The ring buffer uses only its first RunningAverage slots.
        /// </summary>
        private const int PowerValuesArraySize = 100;
        private readonly float[] _powerValuesArray;
        private float _lastPowerValue;
        /// <summary>
        /// _nextIndex is shared by the zeroing capture and the averaging ring buffer, so starting
        /// or finishing a zero resets averaging progress as well.
        /// </summary>
        private int _nextIndex;
        private int _powerValuesCounter;
        private float _powerValuesSum;
        /// <summary>
        /// Mean of the zeroing samples in linear units (10^(dBm/10)).
        /// </summary>
        private float _referencePowerValue;
        private bool _relativeMode;
        private int _runningAverage;
        private bool _zero;
        private bool _zeroingStarted;

        public PowerMeasurementPostProcessing()
        {
            IsOn = true;
            _powerValuesArray = new float[PowerValuesArraySize];
            for (int i = 0; i < PowerValuesArraySize; i++)
            {
                _powerValuesArray[i] = 0;
            }
        }

        #region Implementation of IPowerFinalData

        public event EventHandler<OneParamEventArg<IPowerFinalData>> DataReady;

        public bool IsNoSignalDetected { get; set; }
        public bool MaxHold { get; set; }

        public int AveragingCount { get; set; }

        public float OffsetValue { get; set; }

        public float PowerValue { get; set; }

        public bool RelativeMode
        {
            get { return _relativeMode; }
            set
            {
                if (value)
                {
                    // The reference is taken from the last stored value, which excludes relative
                    // and offset, minus the offset. With a steady input the next reading then
                    // shows 0. For example, a last value of -30 with offset 2 gives RelativeValue
                    // -32, and -30 - (-32) - 2 = 0.
                    RelativeValue = (_lastPowerValue - OffsetValue);
                }
                else
                {
                    RelativeValue = 0;
                }
                // The event fires before _relativeMode changes. A handler reading RelativeMode
                // still sees the old value while RelativeValue is already new.
                RelativeValueChanged.Fire(this);
                _relativeMode = value;
            }
        }

        public event EventHandler RelativeValueChanged;

        public float RelativeValue { get; set; }

        public bool RunMode
        {
            get { return _runMode; }
            set
            {
                _runMode = value;
                // Averaging is cleared only when run mode is set on while single mode is also on,
                // so the following readings average from scratch.
                if (RunMode && SingleMode)
                {
                    ClearAveragingBuffers();
                }
            }
        }

        public int RunningAverage
        {
            get { return _runningAverage; }
            set
            {
                _runningAverage = value;
                // Any write, even of the same value, empties the average.
                ClearAveragingBuffers();
            }
        }

        public bool SingleMode { get; set; }

        public bool Zero
        {
            get { return _zero; }
            set
            {
                // Writing true always restarts the capture from zero samples. Writing false stops
                // subtraction but keeps the old reference and leaves an ongoing capture running.
                if (value)
                {
                    _zeroingStarted = true;
                    _powerValuesCounter = 0;
                    _nextIndex = 0;
                    _powerValuesSum = 0;
                }
                _zero = value;
            }
        }

        public bool ZeroingDisabled { get; set; }

        public event EventHandler<OneParamEventArg<bool>> ZeroCompleteEvent;

        public override void PerformProcessing(IApplicationContext context)
        {
            // Both flags are recomputed for every reading.
            IsNoSignalDetected = false;
            ZeroingDisabled = false;

            float calculatedPowerValue = Convert.ToSingle(context.Context);

            if (fake20dBM)
            {
                calculatedPowerValue = -20;
            }

            // With max hold, a no-signal reading is replaced by the last value, which is processed
            // normally below if it is above -100. Without max hold, the raw reading goes straight
            // to PowerValue with no relative or offset subtraction.
            if (calculatedPowerValue <= MinimumPower) //no signal is detected -100
            {
                if (MaxHold)
                {
                    calculatedPowerValue = _lastPowerValue;
                }
                else
                {
                    _lastPowerValue = calculatedPowerValue;
                    IsNoSignalDetected = true;
                }
            }

            if (calculatedPowerValue >= MaxZeroingAllowableValue) //this is marker for 20 dBm
            {
                ZeroingDisabled = true;
            }

            if (calculatedPowerValue > MinimumPower)
            {
                // During capture, each reading is converted to linear power and summed, and the
                // method returns early. DataReady does not fire for any capture sample, including
                // the last one.
                if (_zeroingStarted)
                {
                    calculatedPowerValue = (float)Math.Pow(10, (calculatedPowerValue / 10));
                    _powerValuesSum += calculatedPowerValue;
                    _nextIndex++;
                    // For example, 16 readings of -30 dBm each add 0.001, giving a reference of
                    // 0.001.
                    if (_nextIndex == NumOfSamples) //if done with delay samples
                    {
                        _referencePowerValue = _powerValuesSum / NumOfSamples;
                        _zeroingStarted = false;
                        _nextIndex = 0;
                        _powerValuesCounter = 0;
                        ZeroCompleteEvent.Fire(this, true);
                    }
                    return;
                }
                // The subtraction is done in linear units and then converted back to dB. For
                // example, a -20 dBm reading (0.01) minus a reference of 0.001 gives 0.009, about
                // -20.46 dBm. A result at or below 0 becomes -100.
                if (Zero)
                {
                    calculatedPowerValue = (float)Math.Pow(10, (calculatedPowerValue / 10));
                    calculatedPowerValue -= _referencePowerValue;
                    if (calculatedPowerValue <= 0)
                    {
                        calculatedPowerValue = MinimumPower;
                    }
                    else
                    {
                        calculatedPowerValue = 10*(float)Math.Log10(calculatedPowerValue);
                    }
                }

                if (MaxHold)
                {
                    // Max hold keeps the larger of this reading and the previous stored value,
                    // taken before relative and offset subtraction.
                    if (calculatedPowerValue < _lastPowerValue)
                    {
                        calculatedPowerValue = _lastPowerValue;
                    }
                }
                else if (RunningAverage > 1) //if ave_events>1
                {
                    // The counter grows to RunningAverage and then stays there while _nextIndex
                    // wraps, which makes the buffer a sliding window. For example, with
                    // RunningAverage 4, the fifth reading overwrites slot 0 and the mean covers
                    // the last four readings.
                    if (_powerValuesCounter < RunningAverage)
                    {
                        _powerValuesCounter++;
                    }
                    AveragingCount = _powerValuesCounter;
                    if (_nextIndex >= RunningAverage)
                    {
                        _nextIndex = 0;
                    }
                    _powerValuesArray[_nextIndex] = calculatedPowerValue;
                    _nextIndex++;
                    float acc = 0;
                    for (int i = 0; i < _powerValuesCounter; i++)
                    {
                        acc += _powerValuesArray[i];
                    }
                    // The average is taken over the dB values directly, not over linear power.
                    calculatedPowerValue = acc/_powerValuesCounter;
                }
                else if (RunningAverage == 1)
                {
                    AveragingCount = RunningAverage;
                }
                // The stored value excludes relative and offset, so max hold, averaging and
                // RelativeMode all work from the uncorrected level.
                _lastPowerValue = calculatedPowerValue;
                calculatedPowerValue -= RelativeValue;
                calculatedPowerValue -= OffsetValue;
            }
            // Still reached for no-signal readings that skipped the block above.
            PowerValue = calculatedPowerValue;
            DataReady.Fire(this, this);
        }

        private bool fake20dBM;
        private bool _runMode;

        private void ClearAveragingBuffers()
        {
            // _powerValuesSum also holds the zeroing sum, so clearing during a capture restarts
            // that capture's count.
            _powerValuesCounter = 0;
            _nextIndex = 0;
            _powerValuesSum = 0;
            AveragingCount = 0;
        }

        #endregion
    }
}
