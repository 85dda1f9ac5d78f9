/*
 * Outcome codes of validation. Valid through Invalid are numbered 0 to 7, and the later names
 * reuse those values, except for one.
 */
namespace ZENDARO.Common.Validations
{
    public enum ValidationResult
    {
        Valid,
        OutOfAbsoluteRange,
        BadPrecision,
        OutOfRelativeRange,
        RestrictedByCal,
        Adjusted,
        AdjustedMaxAndMin,
        Invalid,
        /// <summary>
        /// Aliases share a value, so one switch cannot list both Valid and Success, and ToString on
        /// 0 may print any of its names.
        /// </summary>
        Success = Valid,
        Passed = Valid,
        OutOfFixedRange = OutOfAbsoluteRange,
        OutOfCalibrationRange = RestrictedByCal,
        /// <summary>
        /// Set explicitly to 8, one past Invalid at 7, so it is the only later name with a value of
        /// its own.
        /// </summary>
        InfiniteLoopPecentage = 8,
        NoError = Valid,
        NoViolation = Valid,
        Nominal = Valid,
        OK = Valid,
        Ok = Valid,
        Perfect = Valid,
        AutoCorrected = Adjusted,
        RangeError = OutOfAbsoluteRange
    }
}
