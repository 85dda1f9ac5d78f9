using System;

namespace ZENDARO.Common.Validations
{
    /// <summary>
    /// The Range and Precision Validator first validates that the specified value is within the allowed range,
    /// then validates the precision of the value against the resolution of the validation spec.
    /// </summary>
    /// <typeparam name="T">The type of the value to validate</typeparam>
    public class RangeAndPrecisionValidator<T> : Validator<T> where T : IComparable
    {
        /// <summary>
        /// Constructor for RangeAndPrecisionValidator
        /// </summary>
        /// <param name="valSpec">The validation spec that contains the resolution, max, min and val of the parameter</param>
        public RangeAndPrecisionValidator(IValidationSpec<T> valSpec) : base(valSpec) { }
        /// <summary>
        /// Validate the value first with range validation then with precision validation.
        /// </summary>
        /// <param name="newValue">new value to validate</param>
        /// <param name="result">validated value</param>
        /// <returns>result value of the validate</returns>
        public override ValidationResult Validate( T newValue, out T result)
        {
            // The range check runs first; precision is only checked when the range check succeeds,
            // so an out-of-range value returns the range result unchanged.
            RangeValidator<T> rangeValidator = new RangeValidator<T>(ValidationSpec);
            ValidationResult validResult = rangeValidator.Validate(newValue, out result);
            if (validResult == ValidationResult.Success)
            {
                PrecisionValidator<T> precisionValidator = new PrecisionValidator<T>(ValidationSpec);
                // The precision check is given newValue, and its
                // result overwrites the one set by the range check.
                validResult = precisionValidator.Validate(newValue, out result);
            }
            return validResult;
        }
    }
}
