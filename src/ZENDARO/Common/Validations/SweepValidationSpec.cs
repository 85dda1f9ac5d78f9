using System;
using ZENDARO.Common.Calculator;

namespace ZENDARO.Common.Validations
{
	/// <summary>
	/// A Validation Specification for Sweep Parameters (Start, Stop)
	/// also contains HW defined StepSize value (i.e. Start + N * StepSize, Start=-100 dBm , Stop=16 dBm)
	/// </summary>
	/// <typeparam name="T">T must be IComparable</typeparam>
	public class SweepValidationSpec<T>: ValidationSpec<T> where T: IComparable
	{
		private ICalculator<T> _calculator;
		/// <summary>
		/// Sweep Validation Spec Constructor without step size
		/// </summary>
		/// <param name="min"></param>
		/// <param name="max"></param>
		public SweepValidationSpec(T min, T max) :
			base(min, max) 
		{
			// Base constructors write the fields directly, so the overridden setters, which need
			// _calculator, never run before this.
			InitCalculator();
		}

		/// <summary>
		/// Sweep Validation Spec Constructor up with step size
		/// </summary>
		/// <param name="min"></param>
		/// <param name="max"></param>
		/// <param name="stepSize"></param>
		public SweepValidationSpec(T min, T max, T stepSize) :
			base(min, max, stepSize)
		{
			InitCalculator();
		}

        /// <summary>
        /// Helper method to initialize the private Calculator
        /// - Supports: int, float, double
        /// </summary>
        private void InitCalculator()
		{
			// Any T other than int or double gets the float calculator; the cast throws
			// InvalidCastException unless T is float.
			if (typeof(T) == typeof(int))
			{
				_calculator = (ICalculator<T>)(new IntCalculator());
			}
			else if(typeof(T) == typeof(double))
			{
				_calculator = (ICalculator<T>)(new DoubleCalculator());
			}
			else _calculator = (ICalculator<T>)(new FloatCalculator());
		}

		/// <summary>
		/// Sweep Validation Maximum value
		/// </summary>
		public override T Max
		{
			get
			{
				return base.Max;
			}
			set
			{
				base.Max = value;
				// If Max drops below Min, Min becomes Max - StepSize. For example, Min 10, step 1,
				// Max set to 5 gives Min 4. With StepSize 0, Min becomes equal to Max.
				if (_calculator.LessThan(base.Max, base.Min) )
					base.Min = _calculator.Subtract(base.Max, StepSize);
			}
		}

		/// <summary>
		/// Sweep Validation Minimum value
		/// </summary>
		public override T Min
		{
			get
			{
				return base.Min;
			}
			set
			{
				base.Min = value;
				// Mirror rule: if Min rises above Max, Max becomes Min + StepSize.
				if(_calculator.GreaterThan(base.Min, base.Max))
					base.Max = _calculator.Add(base.Min, StepSize);
			}
		}
	}
}
