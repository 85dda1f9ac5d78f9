using System;

namespace ZENDARO.Common.Validations
{
    /// <summary>
    /// Base of the validators that check a value against one validation spec.
    /// </summary>
    public abstract class Validator<T> : IValidator<T> where T : IComparable
    {
        protected Validator()
        {
        }

        protected Validator(IValidationSpec<T> validationSpec)
        {
            ValidationSpec = validationSpec;
        }

        public IValidationSpec<T> ValidationSpec { get; set; }

        public abstract ValidationResult Validate(T newValue, out T result);
    }
}
