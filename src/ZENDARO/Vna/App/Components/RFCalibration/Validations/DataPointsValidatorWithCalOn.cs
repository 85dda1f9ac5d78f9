using ZENDARO.Common.Validations;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.RFCalibration.Validations;
namespace ZENDARO.Vna.App.Components.RFCalibration.Validations
{
    /// <summary>
    /// Based on the sweep init value checker when CORR_ON. This checker is used to verify and correct 
    /// the user input Sweep Points at initialization step. The checker will automatically correct 
    /// invalid Sweep Points to the closest possible Sweep Points that are supported. The valid Sweep 
    /// Points with CAL_ON are calculated as 
    /// Closest Sweep pts = {the acquired value according to the formula (theoracleTotalPts - 1)/(theabsloutPoint - 1)
    /// then convert the result to be integer, and calculate the maxPts as(theoracleTotalPts - 1)/convertedlength + 1}, 
    /// where the theabsloutPoint should be greater than theoracleTotalPts.
    /// e.g., when the theoracleTotalPts =11, theabsloutPoint >= 11, the valid setpoints are 101,51,35,26,21,18,16,15,13,12.
    /// </summary>
    /// <remarks>It can only be used on DoubleBoardNA product</remarks>
    internal class DataPointsValidatorWithCalOn : IValidator<int>
    {
        /// <summary>
        /// ValidationSpec must also implement IIValidationSpecWithCalOn, because Validate casts it
        /// directly.
        /// </summary>
        internal DataPointsValidatorWithCalOn(IValidationSpec<int> validationSpec)
        {
            ValidationSpec = validationSpec;
        }

        #region IValidator<int> Members

        public IValidationSpec<int> ValidationSpec { get; set; }

        public ValidationResult Validate(int newValue, out int result)
        {
            // verifies the botapi parameter value
            var validator = new RangeValidator<int>(ValidationSpec);
            // Out-of-range values return AutoCorrected right away, with whatever result the range
            // validator set. No index spacing is recomputed and Val is not written.
            ValidationResult validationResult = validator.Validate(newValue, out result);
            // check if the range validator failed
            if (validationResult == ValidationResult.RangeError)
            {
                validationResult = ValidationResult.AutoCorrected; // change the answer to be autocorrected
                return validationResult;
            }
            // calculate theabsloutPoint from the index range
            int theabsloutPoint = ((IIValidationSpecWithCalOn) ValidationSpec).MaxIndex
                                  - ((IIValidationSpecWithCalOn) ValidationSpec).MinIndex +
                                  1;
            // This is integer division, so the spacing is rounded down. A newValue of 1 divides by
            // zero here.
            int theoracleTotalPts = (theabsloutPoint - 1)/(newValue - 1);
            // Example with index range 0..100: theabsloutPoint is 101, and newValue 30 gives
            // 100/29 = 3.
            result = Helper.GetClosestDatapointsWithCalOn(theabsloutPoint, theoracleTotalPts);
            // Verifies whether the newValue is equal to one item of the oracle list with CAL_ON
            // If not, change the answer to the closest point in the oracle list with CAL_ON
            ((IIValidationSpecWithCalOn) ValidationSpec).IndexSpacing =
                Helper.CalculateIndexSpacing(result, theabsloutPoint);
            if (result != newValue)
            {
                validationResult = ValidationResult.AutoCorrected;
            }

            // Invoke the new and autocorrected/calculated value
            ValidationSpec.Val = result;

            return validationResult;
        }

        #endregion
    }
}
