/*
 * Keeps a sweep's start and stop values at least a minimum span apart. ValidateStart and
 * ValidateStop each clamp the new value against the opposite spec's bound and push the other
 * endpoint if it is now too close. Each then range-checks the value through RangeValidator and
 * moves the opposite spec's limit to follow the accepted value. Both specs are therefore changed
 * by every call and carry state between calls. The arithmetic goes through an ICalculator chosen
 * from T at construction.
 */
using System;
using ZENDARO.Common.Calculator;

namespace ZENDARO.Common.Validations
{
    public class SweepValidator<T> : ISweepValidator<T> where T : IComparable
    {

        private readonly T _minSpan;
        private IValidationSpec<T> _startValSpec;
        private IValidationSpec<T> _stopValSpec;
        private ICalculator<T> _calculator;

        public SweepValidator(IValidationSpec<T> startValSpec, IValidationSpec<T> stopValSpec, T minSpan)
        {
            _startValSpec = startValSpec;
            _stopValSpec = stopValSpec;
            _minSpan = minSpan;
            InitCalculator();
        }

        private void InitCalculator()
        {
            // Picks the calculator by T. Any type other than int or double gets FloatCalculator,
            // so T is expected to be int, double or float.
            if (typeof (T) == typeof (int))
            {
                _calculator = (ICalculator<T>) (object) (new IntCalculator());
            }
            else if (typeof (T) == typeof (double))
            {
                _calculator = (ICalculator<T>) (object) (new DoubleCalculator());
            }
            else
                _calculator = (ICalculator<T>) (object) (new FloatCalculator());
        }

        public IValidationSpec<T> StartValidationSpec
        {
            get { return _startValSpec; }
            set { _startValSpec = value; }
        }

        public IValidationSpec<T> StopValidationSpec
        {
            get { return _stopValSpec; }
            set { _stopValSpec = value; }
        }

        private bool AdjustStartIfNeeded(T newStart, ref T result)
        {
            // This is the highest start that still leaves _minSpan below the stop spec's maximum.
            T maxStart = _calculator.Subtract(_stopValSpec.Max, _minSpan);
            if (_calculator.GreaterThan(newStart, maxStart))
            {
                result = maxStart;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Used by ValidateStop: if start is too close, it is pulled down to stop - _minSpan, and
        /// the stop spec's minimum is raised to this stop.
        /// </summary>
        private bool AdjustStartAndStopSpecAccordingly(T stop, ref T start)
        {
            T maxStart = _calculator.Subtract(stop, _minSpan);
            if (_calculator.GreaterThan(start, maxStart))
            {
                start = maxStart;
                _stopValSpec.Min = stop;
                return true;
            }
            else
                return false;
        }

       private bool AdjustStopIfNeeded(T newStop, ref T result)
        {
            T minStop = _calculator.Add(_startValSpec.Min, _minSpan);
            if (_calculator.LessThan(newStop, minStop))
            {
                result = minStop;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Used by ValidateStart: if stop is too close, it is pushed up to start + _minSpan, and
        /// the start spec's maximum is lowered to this start.
        /// </summary>
        private bool AdjustStopAndStartSpecAccordingly(T start, ref T stop)
        {
            T minStop = _calculator.Add(start, _minSpan);
            if (_calculator.LessThan(stop, minStop))
            {
                stop = minStop;
                _startValSpec.Max = start;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Example with stop spec max 100, _minSpan 10, stop 50 and new start 95. The start is
        /// clamped to 90 and the stop is pushed to 100. The start spec max becomes 90, the stop
        /// spec min becomes 100, and the result is Adjusted.
        /// </summary>
        public ValidationResult ValidateStart(T newValue, ref T stopValue, out T result)
        {
            T correctedValue = newValue;
            bool b1 = AdjustStartIfNeeded(newValue, ref correctedValue);
            bool b2 = AdjustStopAndStartSpecAccordingly(correctedValue, ref stopValue);
            var validator = new RangeValidator<T>(StartValidationSpec);
            // RangeValidator's verdict is kept unless an adjustment above occurred, in which case
            // Adjusted replaces it.
            ValidationResult ret = validator.Validate(correctedValue, out result);
            if (b2 || b1) ret = ValidationResult.Adjusted;
            //ValidateStop object
            _stopValSpec.Min = _calculator.Add(result, _minSpan);
            //return object
            return ret;
        }

        /// <summary>
        /// Example with start spec min 0, _minSpan 10, start 3 and new stop 5. The stop is raised
        /// to 10 and the start pulled to 0. The stop spec min becomes 10, the start spec max
        /// becomes 0, and the result is Adjusted.
        /// </summary>
        public ValidationResult ValidateStop(T newValue, ref T startValue, out T result)
        {
            T correctedValue = newValue;
            bool b1 = AdjustStopIfNeeded(newValue, ref correctedValue);
            bool b2 = AdjustStartAndStopSpecAccordingly(correctedValue, ref startValue);
            var validator = new RangeValidator<T>(StopValidationSpec);
            ValidationResult ret = validator.Validate(correctedValue, out result);
            if (b2 || b1) ret = ValidationResult.Adjusted;
            //ValidateStart object
            _startValSpec.Max = _calculator.Subtract(result, _minSpan);
            //return object
            return ret;
        }


        public bool Compare(T oldVal, T newVal)
        {
            // Equality, including any tolerance, is decided by the calculator for T.
            return _calculator.EqualTo(oldVal, newVal);
        }

    }


}
