using System;
using ZENDARO.Common.Calculator;

namespace ZENDARO.Common.Validations
{
    /// <summary>
    /// Brings a value to a whole number of the spec's StepSize (the resolution), rounding toward
    /// zero; a value that had to be rounded is reported as BadPrecision. A StepSize of zero accepts
    /// every value. The validated value is also stored in the spec's Val.
    /// </summary>
    public class PrecisionValidator<T> : Validator<T> where T : IComparable
    {
        private readonly ICalculator<T> _calculator;

        public PrecisionValidator(IValidationSpec<T> validationSpec) : base(validationSpec)
        {
            // Any T other than int or double gets the float calculator, as in SweepValidator. The
            // int calculator compares exactly only with a tolerance of 1.
            if (typeof(T) == typeof(int))
                _calculator = (ICalculator<T>)(object)new IntCalculator { Tolerance = 1 };
            else if (typeof(T) == typeof(double))
                _calculator = (ICalculator<T>)(object)new DoubleCalculator();
            else
                _calculator = (ICalculator<T>)(object)new FloatCalculator();
        }

        public override ValidationResult Validate(T newValue, out T result)
        {
            result = _calculator.Round(newValue, ValidationSpec.StepSize);
            ValidationSpec.Val = result;
            return _calculator.EqualTo(result, newValue) ? ValidationResult.Valid : ValidationResult.BadPrecision;
        }
    }
}
