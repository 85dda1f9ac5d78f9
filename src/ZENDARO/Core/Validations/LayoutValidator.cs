/*
 * Validates the number of displays and the channel layout against range specifications and keeps
 * the two consistent. A changed count rewrites the layout, while a changed layout that no longer
 * matches the count makes the result invalid. The private mappings convert between counts 1 to 4
 * and the four layouts.
 */
using ZENDARO.Common;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;

namespace ZENDARO.Core.Validations
{
    public class LayoutValidator : ILayoutValidator
    {
        /// <summary>
        /// The specs are only stored here; each validate call builds a fresh RangeValidator from
        /// the current property, so replacing a spec affects the next call.
        /// </summary>
        public LayoutValidator(IValidationSpec<int> numOfDisplaysValidationSpec, IValidationSpec<MTEnum.ChannelSubChannelLayoutEnum> layoutValidationSpec)
        {
            NumOfDisplaysValidationSpec = numOfDisplaysValidationSpec;
            LayoutValidationSpec = layoutValidationSpec;

        }
        public IValidationSpec<int> NumOfDisplaysValidationSpec { get; set; }

        public IValidationSpec<MTEnum.ChannelSubChannelLayoutEnum> LayoutValidationSpec { get; set; }

        public ValidationResult ValidateNumOfDisplay(int newVal, ref MTEnum.ChannelSubChannelLayoutEnum layout, out int result)
        {
            int validatedValue;

            var numDisplayValidator = new RangeValidator<int>(NumOfDisplaysValidationSpec);
            ValidationResult validationResult = numDisplayValidator.Validate(newVal, out validatedValue);
            // If the range validator changed the count, the layout is replaced to match it; for
            // example, a validated count of 3 gives R2C2C1. An unchanged count leaves the
            // layout as passed in.
            if (validationResult == ValidationResult.Valid && validatedValue != newVal)
            {
                layout = DefineLayout(validatedValue);
            }
            // result is set to the validated value whatever the outcome.
            result = validatedValue;
            return validationResult;
        }

        public ValidationResult ValidateLayout(MTEnum.ChannelSubChannelLayoutEnum newVal, ref int numOfDisplays, out MTEnum.ChannelSubChannelLayoutEnum result)
        {
            MTEnum.ChannelSubChannelLayoutEnum validatedValue;

            var layoutValidator = new RangeValidator<MTEnum.ChannelSubChannelLayoutEnum>(LayoutValidationSpec);
            ValidationResult validationResult = layoutValidator.Validate(newVal, out validatedValue);
            // A layout that passes unchanged skips the count check entirely.
            if (validationResult == ValidationResult.Valid && validatedValue != newVal)
            {
                int numOfDisplaysTemp = DefineNumOfDisplays(validatedValue);
                // numOfDisplays is only compared, never written; a layout changed to R2C2 while
                // the count is 3 gives Invalid, with result still R2C2.
                if (numOfDisplays != numOfDisplaysTemp)
                {
                    validationResult = ValidationResult.Invalid;
                }
            }
            result = validatedValue;
            return validationResult;
        }

        private static MTEnum.ChannelSubChannelLayoutEnum DefineLayout(int numOfDisplays)
        {
            switch (numOfDisplays)
            {
                // A count of 0, 1 or anything outside 2 to 4 maps to R1C1.
                case 0:
                case 1:
                default:
                    return MTEnum.ChannelSubChannelLayoutEnum.R1C1;
                case 2:
                    return MTEnum.ChannelSubChannelLayoutEnum.R2C1;
                case 3:
                    return MTEnum.ChannelSubChannelLayoutEnum.R2C2C1;
                case 4:
                    return MTEnum.ChannelSubChannelLayoutEnum.R2C2;
            }
        }

        /// <summary>
        /// Inverse of DefineLayout for counts 1 to 4.
        /// </summary>
        private static int DefineNumOfDisplays(MTEnum.ChannelSubChannelLayoutEnum layout)
        {
            switch (layout)
            {
                case MTEnum.ChannelSubChannelLayoutEnum.R2C1:
                    return 2;
                case MTEnum.ChannelSubChannelLayoutEnum.R2C2C1:
                    return 3;
                case MTEnum.ChannelSubChannelLayoutEnum.R2C2:
                    return 4;
                // R1C1 and any unlisted layout both count as one display.
                case MTEnum.ChannelSubChannelLayoutEnum.R1C1:
                default:
                    return 1;
            }
        }
    }
}
