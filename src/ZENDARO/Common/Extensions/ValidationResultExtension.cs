/*
 * Maps a validation result to the message reported for it; the three out-of-range results each get
 * a message, with fixed range mapping to absolute range.
 */
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Validations;

namespace ZENDARO.Common.Extensions
{
    public static class ValidationResultExtension
    {
        public static MessageEnum ToMessage(this ValidationResult vresult)
        {
            if (vresult == ValidationResult.OutOfFixedRange) return MessageEnum.OutOfAbsoluteRange;
            else if (vresult == ValidationResult.OutOfRelativeRange) return MessageEnum.OutOfRelativeRange;
            else if (vresult == ValidationResult.OutOfCalibrationRange) return MessageEnum.OutOfCalibrationRange;

            // Any other result, Valid included, yields None.
            return MessageEnum.None;
        }
    }
}
