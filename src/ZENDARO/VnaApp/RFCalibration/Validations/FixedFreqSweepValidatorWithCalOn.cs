using ZENDARO.Common.Comparison;
using ZENDARO.Common.Validations;

namespace ZENDARO.VnaApp.RFCalibration.Validations
{
    /// <summary>
    /// Start/stop validator while a calibration without adjustment is on: the sweep stays on the
    /// calibrated start and stop frequencies, so any other entry is restricted back to them.
    /// </summary>
    internal class FixedFreqSweepValidatorWithCalOn : ISweepValidator<double>
    {
        public FixedFreqSweepValidatorWithCalOn(IValidationSpec<double> startValSpec, IValidationSpec<double> stopValSpec, IValidationSpec<int> datapointValSpec)
        {
            StartValidationSpec = startValSpec;
            StopValidationSpec = stopValSpec;
            DataPointValidationSpec = datapointValSpec;
        }

        public IValidationSpec<double> StartValidationSpec { get; set; }

        public IValidationSpec<double> StopValidationSpec { get; set; }

        internal IValidationSpec<int> DataPointValidationSpec { get; set; }

        /// <summary>
        /// The result is the first calibrated frequency in use.
        /// </summary>
        public ValidationResult ValidateStart(double newValue, ref double stopValue, out double result)
        {
            result = StartValidationSpec.Min;
            return result.EssentiallyEqual(newValue) ? ValidationResult.Valid : ValidationResult.RestrictedByCal;
        }

        /// <summary>
        /// The result is the last calibrated frequency in use.
        /// </summary>
        public ValidationResult ValidateStop(double newValue, ref double startValue, out double result)
        {
            result = StopValidationSpec.Max;
            return result.EssentiallyEqual(newValue) ? ValidationResult.Valid : ValidationResult.RestrictedByCal;
        }
    }
}
