/*
 * Checks a pair of float amplitude limits by passing each check to one SweepAndPrecisionValidator.
 * That validator is built with the min spec as the start, the max spec as the stop, and a minimum
 * separation between them. ValidateMax goes to the stop check and ValidateMin to the start check.
 * Each call also takes the opposite limit by ref, so that bound can come back changed as well as
 * the out result.
 */
using ZENDARO.Common.Validations;

namespace ZENDARO.PowerMeterGui.Presenter
{
    public class AmplitudeValidator : IAmplitudeValidator
    {
        public AmplitudeValidator(IValidationSpec<float> maxValidationSpec, IValidationSpec<float> minValidationSpec, float minSeperation)
        {
            MaxValidationSpec = maxValidationSpec;
            MinValidationSpec = minValidationSpec;
            MinSeperation = minSeperation;

            // The min spec is passed first, in the start position, and the max spec second, in the
            // stop position.
            PMAmplitudeValidator = new SweepAndPrecisionValidator<float>(MinValidationSpec, MaxValidationSpec, minSeperation);
        }

        public AmplitudeValidator(IValidationSpec<float> maxValidationSpec, IValidationSpec<float> minValidationSpec)
        {
            this.MaxValidationSpec = maxValidationSpec;
            this.MinValidationSpec = minValidationSpec;
            // With no separation given, the max spec's step size is used, here and in the
            // validator below.
            this.MinSeperation = MaxValidationSpec.StepSize;

            PMAmplitudeValidator = new SweepAndPrecisionValidator<float>(MinValidationSpec, MaxValidationSpec, MaxValidationSpec.StepSize);
        }

        protected ISweepValidator<float> PMAmplitudeValidator { get; set; }

        public IValidationSpec<float> MaxValidationSpec { get; private set; }

        public IValidationSpec<float> MinValidationSpec { get; private set; }

        public float MinSeperation { get; private set; }

        public ValidationResult ValidateMax(float newValue, ref float minValue, out float result)
        {
            var isInvalid = PMAmplitudeValidator.ValidateStop(newValue, ref minValue, out result);

            return isInvalid;
        }

        public ValidationResult ValidateMin(float newValue, ref float maxValue, out float result)
        {
            var isInvalid = PMAmplitudeValidator.ValidateStart(newValue, ref maxValue, out result);

            return isInvalid;
        }
    }
}
