using System;

namespace ZENDARO.Common.Calculator
{
	/// <summary>
    /// Concrete implementation for Double Calculations
	/// </summary>
	public class DoubleCalculator : ICalculator<double>
	{
		/// <summary>
		/// This is an absolute tolerance. 0.1+0.2 and 0.3 differ by about 5.6E-17, so they count as
		/// equal.
		/// </summary>
		private double _tolerance = 1E-15;

		/// <summary>
		/// Tolerance for CompareTo method
		/// </summary>
		public double Tolerance
		{
			get { return _tolerance; }
			set { _tolerance = value; }
		}

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public double Add(double a, double b)
		{
			return a + b;
		}

        /// <summary>
        /// Divide
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public double Divide(double a, double b)
		{
			// A b of 0 gives infinity or NaN, not an exception.
			return a / b;
		}

        /// <summary>
        /// Greater Equal Than comparison method
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool GreaterEqualThan(double a, double b)
		{
			return a >= b;
		}

        /// <summary>
        /// Greater Than comparison method
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool GreaterThan(double a, double b)
		{
			return a > b;
		}

        /// <summary>
        /// Less Equal Than comparison method
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool LessEqualThan(double a, double b)
		{
			return a <= b;
		}

        /// <summary>
        /// Less Than comparison method
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool LessThan(double a, double b)
		{
			return a < b;
		}

        /// <summary>
        /// Mod
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public double Mod(double a, double b)
		{
			// Keeps the sign of a: Mod(-7.5, 2) is -1.5.
			return a % b;
		}

        /// <summary>
        /// Multiple
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public double Multiple(double a, double b)
		{
			return a * b;
		}

        /// <summary>
        /// Subtract
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public double Subtract(double a, double b)
		{
			return a - b;
		}

        /// <summary>
        /// EualTo comparison method
        /// takes Tolerance into account
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool EqualTo(double a, double b)
		{
			// Going through decimal throws OverflowException for NaN, infinity, or |a - b| beyond
			// decimal's range (about 7.9E28). Differences under 1E-28 become 0.
			return Convert.ToDouble(Math.Abs(Convert.ToDecimal(a - b))) < _tolerance;
		}

		/// <summary>
		/// NotEqualTo comparison method
		/// takes Tolerance into account
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
        public bool NotEqualTo(double a, double b)
		{
			return Convert.ToDouble(Math.Abs(Convert.ToDecimal(a - b))) >= _tolerance;
		}

        /// <summary>
        /// Negative
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public double Negative(double a)
		{
			return -a;
		}

		/// <summary>
		/// RoundUp to next stepSize
		/// </summary>
		/// <param name="newValue"></param>
		/// <param name="stepSize"></param>
		/// <returns></returns>
        public double RoundUp(double newValue, double stepSize)
		{
			// A stepSize whose magnitude is below Tolerance counts as zero, and newValue is
			// returned unchanged.
			if (NotEqualTo(stepSize, 0.0))
			{
				// Dividing in decimal absorbs binary error. This throws OverflowException if
				// either value, or the quotient, is outside decimal's range.
				var d = Convert.ToDecimal(newValue) / Convert.ToDecimal(stepSize);
				var dRounded = Math.Ceiling(Convert.ToDouble(d));
				// The product is computed in double, so it can carry binary error: 3 * 0.1 gives
				// 0.30000000000000004.
				return dRounded * stepSize;
			}
			return newValue; 
		}

		/// <summary>
		/// RoundDown to next stepSize
		/// </summary>
		/// <param name="newValue"></param>
		/// <param name="stepSize"></param>
		/// <returns></returns>
        public double RoundDown(double newValue, double stepSize)
		{
			if (NotEqualTo(stepSize, 0.0))
			{
				// RoundDown(0.3, 0.1) gives exactly 3 steps here. In double the quotient is
				// 2.9999999999999996, and Floor would give 2.
				var d = Convert.ToDecimal(newValue) / Convert.ToDecimal(stepSize);
				var dRounded = Math.Floor(Convert.ToDouble(d));
				return dRounded*stepSize;
			}
			return newValue; 
		}

        /// <summary>
        /// Round to next stepSize
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="stepSize"></param>
        /// <returns></returns>
        public double Round(double newValue, double stepSize)
		{
		    // Rounds toward zero, with the same sign rule as IntCalculator.Round.
		    return newValue > 0 ? RoundDown(newValue, stepSize) : RoundUp(newValue, stepSize);
		}
	}
}
