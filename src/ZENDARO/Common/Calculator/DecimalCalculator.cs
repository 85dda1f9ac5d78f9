/*
 * Implements the generic calculator contract for decimal values. Arithmetic and ordering map
 * straight onto the decimal operators. Equality is tested against a configurable tolerance, and
 * that tolerance test also guards step rounding. Round picks a direction by sign so that results
 * move toward zero.
 */
using System;


namespace ZENDARO.Common.Calculator
{
    public class DecimalCalculator : ICalculator<decimal>
    {
        /// <summary>
        /// Starts at zero. At zero, EqualTo can never be true because an absolute difference is
        /// never below zero, and NotEqualTo is always true.
        /// </summary>
        private decimal _tolerance;

        #region ICalculator Members
        public decimal Tolerance
        {
            get { return _tolerance; }
            set { _tolerance = value; }
        }

        public decimal Add(decimal a, decimal b)
        {
            return a + b;
        }

        public decimal Divide(decimal a, decimal b)
        {
            return a / b;
        }

        public bool GreaterEqualThan(decimal a, decimal b)
        {
            return a >= b;
        }

        public bool GreaterThan(decimal a, decimal b)
        {
            return a > b;
        }

        public bool LessEqualThan(decimal a, decimal b)
        {
            return a <= b;
        }

        public bool LessThan(decimal a, decimal b)
        {
            return a < b;
        }

        public decimal Mod(decimal a, decimal b)
        {
            return a % b;
        }

        public decimal Multiple(decimal a, decimal b)
        {
            return a * b;
        }

        public decimal Subtract(decimal a, decimal b)
        {
            return a - b;
        }

        public bool EqualTo(decimal a, decimal b)
        {
            // The comparison is strict. With tolerance 0.01, the values 1.00 and 1.01 differ by
            // exactly the tolerance, so they count as not equal.
            return (Math.Abs(a - b) < _tolerance);
        }

        public bool NotEqualTo(decimal a, decimal b)
        {
            return (Math.Abs(a - b) >= _tolerance);
        }

        public decimal Negative(decimal a)
        {
            return -a;
        }

        public decimal RoundUp(decimal newValue, decimal stepSize)
        {
            // A step within the tolerance of zero, or exactly zero, leaves the value unrounded,
            // which avoids dividing by zero.
            if (NotEqualTo(stepSize, 0) && stepSize != 0)
            {
                // The quotient goes through double because Math.Ceiling is called with a double
                // here. For example, 7.3 with step 0.5 gives 14.6, which rounds up to 15, so the
                // result is 7.5.
                var stepCount = (decimal)Math.Ceiling((double)(newValue / stepSize));
                return stepCount * stepSize;
            }
            return newValue;
        }

        public decimal RoundDown(decimal newValue, decimal stepSize)
        {
            if (NotEqualTo(stepSize, 0) && stepSize != 0)
            {
                // For example, 7.3 with step 0.5 gives 14.6, which floors to 14, so the result is
                // 7.0.
                var stepCount = (decimal)Math.Floor((double)(newValue / stepSize));
                return stepCount * stepSize;
            }
            return newValue;
        }
        public decimal Round(decimal newValue, decimal stepSize)
        {            
            // Positive values floor and other values take the ceiling, so results move toward
            // zero. For example, -7.3 with step 0.5 gives ceiling(-14.6) = -14, so the result is
            // -7.0. Zero goes to RoundUp and stays 0.
            return newValue > 0 ? RoundDown(newValue, stepSize) : RoundUp(newValue, stepSize);
        }
        #endregion

       
    }
}
