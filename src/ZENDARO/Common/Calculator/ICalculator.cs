/*
 * Generic arithmetic and comparison contract over T, so SweepValidatorUnlimited can add, subtract
 * and compare int, double or float values without knowing the type; it chooses the implementation
 * from T.
 */
namespace ZENDARO.Common.Calculator
{
    /// <summary>
    /// Interface defining common comparisons
    /// </summary>
    public interface ICalculator<T>
    {
        T Tolerance {set; get;}
        T Add(T a, T b);
        T Divide(T a, T b);
        bool GreaterEqualThan(T a, T b);
        bool GreaterThan(T a, T b);
        bool LessEqualThan(T a, T b);
        bool LessThan(T a, T b);
        T Mod(T a, T b);
        T Multiple(T a, T b);
        T Subtract(T a, T b);
        bool EqualTo(T a, T b);
        bool NotEqualTo(T a, T b);

        T Negative(T a);
        T RoundUp(T newValue, T stepSize);
        T RoundDown(T newValue, T stepSize);
        T Round(T newValue, T stepSize);
    }
}
