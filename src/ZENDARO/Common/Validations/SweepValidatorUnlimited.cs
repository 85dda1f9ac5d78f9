using System;
using ZENDARO.Common.Calculator;

namespace ZENDARO.Common.Validations
{
    /// <summary>
    /// A base class is used to validate
    /// given minimum span is less then or equal to startVale - stopValue
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SweepValidatorUnlimited<T> : ISweepValidator<T> where T : IComparable
    {
        #region Private member variables
        private readonly T _minSpan;
        private IValidationSpec<T> _startValSpec;
        private IValidationSpec<T> _stopValSpec;
	    private ICalculator<T> _calculator;

		#endregion Private member variables

        #region Constructors
        /// <summary>
        /// Constructor.
		/// Do not set default validationspec inside this constructor, avoid sliding
        /// </summary>
        /// <param name="startValSpec">Defines the limits start value</param>
        /// <param name="stopValSpec">Defines the limits stop value</param>
        /// <param name="minSpan">The delta between startValue and StopValue for a certain sweep parameter</param>
        public SweepValidatorUnlimited(IValidationSpec<T> startValSpec, IValidationSpec<T> stopValSpec, T minSpan)
        {
            _startValSpec = startValSpec;
            _stopValSpec = stopValSpec;
            _minSpan = minSpan;
	       InitCalculator();
        }

		private  void InitCalculator()
	    {
			// Any T other than Int32 or Double gets a FloatCalculator; for types that are not
			// float the cast yields null.
			if (typeof(T) == typeof(Int32))
			{
				_calculator = new IntCalculator() as ICalculator<T>;
			}
			else if (typeof (T) == typeof(Double))
			{
                _calculator = new DoubleCalculator() as ICalculator<T>;
			}
            else
            {
                _calculator = new FloatCalculator() as ICalculator<T>;
            }
	    }

        #endregion
        public IValidationSpec<T> StartValidationSpec
        {
            set { _startValSpec = value; }
            get { return _startValSpec; }
        }

        public IValidationSpec<T> StopValidationSpec
        {
            set { _stopValSpec = value; }
            get { return _stopValSpec; }
        }

        /// <summary>
        /// Adjusts both spec limits according to the spans relations between each other.
        /// </summary>
        /// <param name="stop"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        private bool AdjustStartAndStopSpecAccordingly(T stop, ref T start)
        {
            // Example: stop 100, minSpan 10 gives a highest allowed start of 90; a start of 95 is
            // pulled down to 90.
            T minStartValue = _calculator.Subtract(stop, _minSpan);
            if (_calculator.GreaterThan(start, minStartValue))
            {
		        // Only the caller's start is changed; the rejected value is not kept.
		        start = minStartValue; 
                _stopValSpec.Min = stop;
                return true;
            }
            return false;
        }

        private bool AdjustStopAndStartSpecAccordingly(T start, ref T stop)
        {
            // Example: start 50, minSpan 10 gives a lowest allowed stop of 60; a stop of 55 is
            // pushed up to 60.
            T minStopValue =  _calculator.Add(start, _minSpan); 
            if (_calculator.LessThan(stop, minStopValue))
            {
                stop = minStopValue;
                _startValSpec.Max = start;
                return true;
            }
            return false;
        }



        /// <summary>
        /// Validates a new start value and adjacts the values.
        /// </summary>
        /// 
        /// <param name="newValue"> New start value used for validation.</param>
        /// <param name="stopValue"> Defines the limits stop value.</param>
        /// <param name="result"> Contains the validate value</param>
        /// <returns>It returns ValidationResult.AdjustedMaxAndMin if the
        /// stop value had to be adjusted, otherwise ValidationResult.Passed.</returns>

        public ValidationResult ValidateStart(T newValue, ref T stopValue, out T result)
        {
            // The new start is always accepted as given; only the stop value may move to keep the
            // span.
            T start = newValue;
            var bResult = AdjustStopAndStartSpecAccordingly(start, ref stopValue) ? ValidationResult.AdjustedMaxAndMin : ValidationResult.Passed;
            //sync StartValidationSpec
            _stopValSpec.Min = _calculator.Add(start, _minSpan);
            result = start;
            return bResult;
        }

        /// <summary>
        /// Validates a new value and adjacts the values.
        /// </summary>
        /// 
        /// <param name="newValue"> New stop value passed to validate with this specifictaion.</param>
        /// <param name="startValue"> Defines the limits start value.</param>
        /// <param name="result"> Contains the validate value</param>
        /// <returns>It returns ValidationResult.AdjustedMaxAndMin if the
        /// start value had to be adjusted, otherwise ValidationResult.Passed.</returns>
        public ValidationResult ValidateStop(T newValue, ref T startValue, out T result)
        {
            // The new stop is always accepted as given; only the start value may move to keep the
            // span.
            T stop = newValue;
            var bResult = AdjustStartAndStopSpecAccordingly(stop, ref startValue) ? ValidationResult.AdjustedMaxAndMin : ValidationResult.Passed;
            //sync StopValidationSpec
            _startValSpec.Max = _calculator.Subtract(stop, _minSpan); 
            result = stop;
            return bResult;
        }
    }
}
