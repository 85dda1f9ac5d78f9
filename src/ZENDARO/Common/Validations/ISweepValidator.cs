/*
 * Validates a start/stop pair. Each method takes the opposite endpoint by ref, so an
 * implementation may adjust it together with the new value.
 */
using System;

namespace ZENDARO.Common.Validations
{
    public interface ISweepValidator<T> where T : IComparable
    {
         IValidationSpec<T> StartValidationSpec { get; set; }
         IValidationSpec<T> StopValidationSpec { get; set; }
         ValidationResult ValidateStart(T newValue, ref T stopValue, out T result);
         ValidationResult ValidateStop(T newValue, ref T startValue, out T result);
    }

}
