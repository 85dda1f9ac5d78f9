using System;

namespace ZENDARO.Common.Validations
{
	/// <summary>
	/// Accepts every value as given. The result is newValue, the ref partner is never changed, and
	/// the specs are stored but never consulted.
	/// </summary>
	public class SweepValidatorBypass<T> : ISweepValidator<T> where T: IComparable 
	{
        /// <summary>
        /// Sweep Validator Bypass constructor
        /// </summary>
        /// <param name="startValSpec">Start ValidationSpec</param>
        /// <param name="stopValSpec">Stop Validation Spec</param>
        public SweepValidatorBypass(IValidationSpec<T> startValSpec, IValidationSpec<T> stopValSpec)
	    {
            // Kept only so callers can read them through the interface.
            StartValidationSpec = startValSpec;
            StopValidationSpec = stopValSpec;
	    }

        /// <summary>
        /// Start Validtion Spec
        /// </summary>
        public IValidationSpec<T> StartValidationSpec { get; set; }

        /// <summary>
        /// Stop Validtion Spec
        /// </summary>
        public IValidationSpec<T> StopValidationSpec { get; set; }

        /// <summary>
        /// Won't check a newvalue and updates startValue when setting startvalue
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="stopValue"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public ValidationResult ValidateStart(T newValue, ref T stopValue, out T result)
		{
			result = newValue;
			return ValidationResult.Valid;
		}

        /// <summary>
        /// Won't check a newvalue and updates stopValue when setting stopvalue
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="startValue"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public ValidationResult ValidateStop(T newValue, ref T startValue, out T result)
		{
			result = newValue;
			return ValidationResult.Valid;
		}
	}
}
