using System;

namespace ZENDARO.Common.Validations
{
    /// <summary>
    /// Validate writes the accepted value through the ref result rather than returning it, so the
    /// caller's variable is changed in place.
    /// </summary>
    public interface IValidator<T> where T : IComparable
    {
        IValidationSpec<T> ValidationSpec { get; set; }
        /// <summary>
        /// Performs validation on the new value and then assigns the new value into the 
        /// result parameter
        /// </summary>
        /// <param name="newValue">value to be validated</param>
        /// <param name="result">result variable</param>
        void Validate(T newValue, ref T result);
    }
}
