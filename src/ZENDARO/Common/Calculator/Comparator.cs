/*
 * Checks whether two values of T differ by at most a tolerance, handing all arithmetic and
 * comparisons to an ICalculator<T> chosen once in the constructor from the runtime type of T. Both
 * methods subtract b from a and test the difference against the band from minus tolerance to plus
 * tolerance.
 */
using System;
using System.Diagnostics;

namespace ZENDARO.Common.Calculator
{
    /// <summary>
    /// Compares values within a set tolerance; types other than int, double and decimal go
    /// through FloatCalculator.
    /// </summary>
    public class Comparator<T> where T : IComparable
    {
        private readonly T _zero = default(T);
        private T _tolerance;
        private ICalculator<T> _calculator;


        public Comparator(T tolerance)
        {
            if (typeof(T) == typeof(int))
            {
                _calculator = (ICalculator<T>)(object)new IntCalculator();
            }
            else if (typeof(T) == typeof(double))
            {
                _calculator = (ICalculator<T>)(object)new DoubleCalculator();
            }
            else if (typeof(T) == typeof(decimal))
            {
                _calculator = (ICalculator<T>)(object)new DecimalCalculator();
            }
            else
                _calculator = (ICalculator<T>)(object)new FloatCalculator();

            // The non-negative tolerance check runs only in debug builds; release builds keep
            // whatever tolerance is passed.
            Debug.Assert(_calculator.GreaterEqualThan(tolerance, _zero), "Tolerance cannot be less than 0.");
            _tolerance = tolerance;
        }


        public bool EqualTo(T a, T b)
        {
            var difference = _calculator.Subtract(a, b);
            var negativeZero = _calculator.Negative(_tolerance);
            // The band is inclusive at both ends: with tolerance 0.5, a = 2.0 and b = 1.5 give a
            // difference of 0.5, which counts as equal.
            return _calculator.LessEqualThan(difference, _tolerance) && _calculator.GreaterEqualThan(difference, negativeZero);
        }

        public bool NotEqualTo(T a, T b)
        {
            var difference = _calculator.Subtract(a, b);
            var negativeZero = _calculator.Negative(_tolerance);
            // This is the exact complement of EqualTo: it is true only when the difference lies
            // strictly outside the band.
            return _calculator.GreaterThan(difference, _tolerance) || _calculator.LessThan(difference, negativeZero);
        }
    }
}
