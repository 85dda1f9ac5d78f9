using System;

namespace ZENDARO.Common.Calculator
{
    /// <summary>
    /// Concrete implementation for Integer Calculations
    /// </summary>
    public class IntCalculator : ICalculator<int>
	{
		/// <summary>
		/// Defaults to 0. At 0, EqualTo is never true and NotEqualTo is always true, because |a-b|
		/// &lt; 0 cannot hold. At 1, both mean exact equality.
		/// </summary>
		private int _tolerance;

		/// <summary>
		/// Tolerance value for CompareTo method
		/// </summary>
		public int Tolerance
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
        public int Add(int a, int b)
		{
			// Overflow wraps unless compiled with checked arithmetic.
			return a + b;
		}

        /// <summary>
        /// Divide
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public int Divide(int a, int b)
		{
			// Truncates toward zero. A b of 0 throws DivideByZeroException.
			return a / b;
		}

        /// <summary>
        /// Greater Equal Than comparison method
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool GreaterEqualThan(int a, int b)
		{
			return a >= b;
		}

        /// <summary>
        /// Greater Than comparison method
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool GreaterThan(int a, int b)
		{
			return a > b;
		}

        /// <summary>
        /// Less Eqaul Than comparison method
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool LessEqualThan(int a, int b)
		{
			return a <= b;
		}

        /// <summary>
        /// Less Than comparison method
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool LessThan(int a, int b)
		{
			return a < b;
		}

        /// <summary>
        /// Mod
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public int Mod(int a, int b)
		{
			// The result takes the sign of a: Mod(-7, 5) is -2.
			return a % b;
		}

        /// <summary>
        /// Multiple
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public int Multiple(int a, int b)
		{
			return a * b;
		}

        /// <summary>
        /// Subtract
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public int Subtract(int a, int b)
		{
			return a - b;
		}

        /// <summary>
        /// EqualTo comparison method
        /// Takes Tolerance into account
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool EqualTo(int a, int b)
		{
			// With tolerance 2, EqualTo(5, 6) is true (|-1| < 2), but EqualTo(5, 7) is false.
			return Math.Abs(a - b) < _tolerance;
		}

        /// <summary>
        /// NotEqualTo comparison method
        /// Takes Tolerance into account
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool NotEqualTo(int a, int b)
		{
			return Math.Abs(a - b) >= _tolerance;
		}

        /// <summary>
        /// Negative
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public int Negative(int a)
		{
			return -a;
		}

        /// <summary>
        /// RoundUp to next stepSize
        /// i.e. RoundUp(2500MHz, 1MHz) --> 2500MHz
        ///      RoundUp(2500.3MHz, 1MHz) --> 2501MHz
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="stepSize"></param>
        /// <returns></returns>
        public int RoundUp(int newValue, int stepSize)
		{
			// stepSize 0 returns newValue unchanged only when Tolerance is at least 1.
			if (NotEqualTo(stepSize, 0))
			{
				// The division is done in double so Ceiling sees the fraction. RoundUp(7, 5): 1.4
				// → 2 → 10. RoundUp(-7, 5): -1.4 → -1 → -5.
				var d = Math.Ceiling(Convert.ToDouble(newValue) / Convert.ToDouble(stepSize));
				return (int)d * stepSize;
			}
			return newValue;
		}

        /// <summary>
        /// RoundDown to next stepSize
        /// i.e. RoundDown(2500MHz, 1MHz) --> 2500MHz
        ///      RoundDown(2500.3MHz, 1MHz) --> 2500MHz
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="stepSize"></param>
        /// <returns></returns>
        public int RoundDown(int newValue, int stepSize)
		{
			if (NotEqualTo(stepSize, 0))
			{
				// RoundDown(7, 5): 1.4 → 1 → 5. RoundDown(-7, 5): -1.4 → -2 → -10.
				var d = Math.Floor(Convert.ToDouble(newValue) / Convert.ToDouble(stepSize));
				return (int)d * stepSize;
			}
			return newValue;
		}

        /// <summary>
        /// Round to next stepSize
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="stepSize"></param>
        /// <returns></returns>
        public int Round(int newValue, int stepSize)
		{
			// Rounds toward zero: positive values go down, zero and negatives go up. Round(7, 5)
			// is 5 and Round(-7, 5) is -5.
			return newValue > 0 ? RoundDown(newValue, stepSize) : RoundUp(newValue, stepSize);
		}
	}
}
