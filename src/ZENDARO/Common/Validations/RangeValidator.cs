using System;

namespace ZENDARO.Common.Validations
{
    /// <summary>
    /// Keeps a value within Min..Max of the spec: a value outside is clamped to the nearer bound and
    /// reported as OutOfAbsoluteRange. The validated value is also stored in the spec's Val.
    /// </summary>
    public class RangeValidator<T> : Validator<T> where T : IComparable
    {
        public RangeValidator(IValidationSpec<T> validationSpec) : base(validationSpec) { }

        public override ValidationResult Validate(T newValue, out T result)
        {
            var validationResult = ValidationResult.Valid;
            result = newValue;
            if (newValue.CompareTo(ValidationSpec.Min) < 0)
            {
                result = ValidationSpec.Min;
                validationResult = ValidationResult.OutOfAbsoluteRange;
            }
            else if (newValue.CompareTo(ValidationSpec.Max) > 0)
            {
                result = ValidationSpec.Max;
                validationResult = ValidationResult.OutOfAbsoluteRange;
            }
            ValidationSpec.Val = result;
            return validationResult;
        }
    }
}
