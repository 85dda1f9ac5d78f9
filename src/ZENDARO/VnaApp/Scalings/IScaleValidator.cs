/*
 * Validation specs and validators for scale settings. ValidateTop and ValidateBottom take the
 * opposite bound by ref, so it may change along with the new value. The accepted value comes back
 * through out result, and a ValidationResult reports the outcome.
 */
namespace ZENDARO.VnaApp.Scalings
{
    using Common.Validations;

    public interface IScaleValidator
    {
        IValidationSpec<float> TopValidationSpec { get; }

        IValidationSpec<float> BottomValidationSpec { get; }

        IValidationSpec<float> RefValueValidationSpec { get; set; }

        IValidationSpec<float> ResolutionValidationSpec { get; set; }

        IValidationSpec<int> RefLineValidationSpec { get; set; }

        IValidationSpec<int> NumOfDivisionValidationSpec { get; set; }
        
        IValidator<float> RefValValidator { get; set; }

        IValidator<float> ResolutionValidator { get; set; }

        IValidator<int> RefLineValidator { get; set; }

        IValidator<int> NumOfDivisionValidator { get; set; }

        bool IsTopGreaterThanBottom { get; }

        ValidationResult ValidateTop(float newValue, ref float bottomValue, out float result);

        ValidationResult ValidateBottom(float newValue, ref float topValue, out float result);

    	/// <summary>
    	/// Clone returns object, so callers cast the copy back.
    	/// </summary>
    	object Clone();
    }
}
