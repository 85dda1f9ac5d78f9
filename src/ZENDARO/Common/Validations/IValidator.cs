/*
 * Checks a new value against ValidationSpec and hands back the value to use through result.
 */
using System;

namespace ZENDARO.Common.Validations
{
    public interface IValidator<T> where T : IComparable
    {
         IValidationSpec<T> ValidationSpec { get; set; }
         ValidationResult Validate(T newValue, out T result);
    }
}
