/*
 * A validator that accepts every value: Validate copies the input to result and reports Valid
 * without reading the stored spec.
 */
using System;

namespace ZENDARO.Common.Validations
{
	#region

    public class ValidatorBypass<T> : Validator<T> where T : IComparable
    {
        public ValidatorBypass(IValidationSpec<T> validationSpec)
        {
            this.ValidationSpec = validationSpec;
        }
        
        #region Member Functions

        public override ValidationResult Validate(T newValue, out T result)
        {
            result = newValue;

            return ValidationResult.Valid;
        }

        #endregion
    }

    #endregion
}
