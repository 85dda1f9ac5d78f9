/*
 * Does float arithmetic by converting both operands to decimal, computing there and converting the
 * result back to float, while comparisons work on the float values directly. Equality is tolerance
 * based, and the step rounding methods build on Divide, Multiple and NotEqualTo, so they share the
 * same decimal conversion and its exceptions.
 */
using System;

namespace ZENDARO.Common.Calculator
{
    public class FloatCalculator : ICalculator<float>
    {
        /// <summary>
        /// Equality threshold: two values count as equal only when their absolute difference is
        /// strictly below this value.
        /// </summary>
        private float _tolerance = 0.000001f;

        public float Tolerance {
            get { return _tolerance; }
            set { _tolerance = value; }
        }

        #region ICalculator<float>

        public float Add(float a, float b)
        {
            // Converting NaN, infinity or a value beyond the decimal range to decimal throws
            // OverflowException, and the same holds for the other decimal-based methods.
            return (float)((decimal) a + (decimal) b);
        }

        public float Divide(float a, float b)
        {
            // A zero divisor throws DivideByZeroException from decimal division instead of giving
            // infinity.
            return (float)((decimal)a / (decimal)b);
        }

        public bool GreaterEqualThan(float a, float b)
        {
            return a >= b;
        }

        public bool GreaterThan(float a, float b)
        {
            return a > b;
        }

        public bool LessEqualThan(float a, float b)
        {
            return a <= b;
        }

        public bool LessThan(float a, float b)
        {
            return a < b;
        }

        public float Negative(float a)
        {
            return -a;
        }

        public float Mod(float a, float b)
        {
            return (float)((decimal)a % (decimal)b);
        }

        public float Multiple(float a, float b)
        {
            return (float)((decimal)a * (decimal)b);
        }

        public float Subtract(float a, float b)
        {
            return (float)((decimal)a - (decimal)b);
        }

        public bool EqualTo(float a, float b)
        {
            return (float)Math.Abs((decimal)(a - b)) < _tolerance;
        }

        public bool NotEqualTo(float a, float b)
        {
            return (float)Math.Abs((decimal)(a - b)) >= _tolerance;
        }

        public float RoundUp(float newValue, float stepSize)
        {
            if (NotEqualTo(stepSize, 0)) {
                float div = Divide(newValue, stepSize);
                float val = (float)Math.Ceiling(div);
                return Multiple(val, stepSize);
            }
            return newValue;
        }

        public float RoundDown(float newValue, float stepSize)
        {
            if (NotEqualTo(stepSize, 0)) {
                float div = Divide(newValue, stepSize);
                float val = (float)Math.Floor(div);
                return Multiple(val, stepSize);
            }
            return newValue;
        }

        public float Round(float newValue, float stepSize)
        {
            // Rounds toward zero. Round(7.5, 2) gives Floor(3.75) * 2 = 6, and Round(-7.5, 2)
            // gives Ceiling(-3.75) * 2 = -6; a step within Tolerance of zero returns the value
            // unchanged.
            return newValue > 0 ? RoundDown(newValue, stepSize) : RoundUp(newValue, stepSize);
        }

        #endregion
    }
}
