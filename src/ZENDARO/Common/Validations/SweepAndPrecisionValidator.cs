using System;

namespace ZENDARO.Common.Validations
{
    /// <summary>
    /// A sweep validator that first brings the new start or stop to a whole number of its spec's
    /// StepSize (PrecisionValidator), then validates it as SweepValidator does. A sweep result
    /// other than Valid wins; otherwise the precision result is returned.
    /// </summary>
    public class SweepAndPrecisionValidator<T> : ISweepValidator<T> where T : IComparable
    {
        private readonly SweepValidator<T> _sweepValidator;

        public SweepAndPrecisionValidator(IValidationSpec<T> startValSpec, IValidationSpec<T> stopValSpec, T minSpan)
        {
            _sweepValidator = new SweepValidator<T>(startValSpec, stopValSpec, minSpan);
        }

        public IValidationSpec<T> StartValidationSpec
        {
            get { return _sweepValidator.StartValidationSpec; }
            set { _sweepValidator.StartValidationSpec = value; }
        }

        public IValidationSpec<T> StopValidationSpec
        {
            get { return _sweepValidator.StopValidationSpec; }
            set { _sweepValidator.StopValidationSpec = value; }
        }

        public ValidationResult ValidateStart(T newValue, ref T stopValue, out T result)
        {
            T rounded;
            var precision = new PrecisionValidator<T>(StartValidationSpec).Validate(newValue, out rounded);
            var sweep = _sweepValidator.ValidateStart(rounded, ref stopValue, out result);
            return sweep == ValidationResult.Valid ? precision : sweep;
        }

        public ValidationResult ValidateStop(T newValue, ref T startValue, out T result)
        {
            T rounded;
            var precision = new PrecisionValidator<T>(StopValidationSpec).Validate(newValue, out rounded);
            var sweep = _sweepValidator.ValidateStop(rounded, ref startValue, out result);
            return sweep == ValidationResult.Valid ? precision : sweep;
        }
    }
}
