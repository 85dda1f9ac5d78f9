using ZENDARO.Common.Validations;

namespace ZENDARO.PowerMeterGui.Presenter
{
    /// <summary>
    /// Interface for Amplitude validators.
    /// </summary>
    public interface IAmplitudeValidator
    {
        /// <summary>
        /// Validation spec for the min amplitude.
        /// </summary>
        IValidationSpec<float> MinValidationSpec { get; }

        /// <summary>
        /// Validation spec for the max amplitude.
        /// </summary>
        IValidationSpec<float> MaxValidationSpec { get; }

        /// <summary>
        /// The minimum seperation threshold between max and min amplitude.
        /// </summary>
        float MinSeperation { get; }

        /// <summary>
        /// Validate the max value.
        /// </summary>
        ValidationResult ValidateMax(float newValue, ref float minValue, out float result);
 
        /// <summary>
        /// Validate the min value.
        /// </summary>
        ValidationResult ValidateMin(float newValue, ref float maxValue, out float result);
    }
}
