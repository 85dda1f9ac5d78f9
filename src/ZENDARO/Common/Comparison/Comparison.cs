/*
 * Extension methods that compare floating-point and decimal values with a tolerance instead of
 * exact equality. ApproximatelyEqual and EssentiallyEqual scale a fixed fraction by one of the two
 * magnitudes. The Significantly methods call EssentiallyEqual first, so values within that
 * tolerance count as equal before the plain < or > is applied. EqualTo instead takes an absolute
 * tolerance from the caller.
 */
using System;

namespace ZENDARO.Common.Comparison
{
    public static class Comparison
    {
        /// <summary>
        /// ApproximatelyEqual allows a difference of 0.0001 times the larger magnitude.
        /// </summary>
        private const double PrecisionPercent = 0.0001;

        private const double DubEpsilon = 1e-13;
        private const decimal DecEpsilon = 1E-13m;
        private const float FloEpsilon = 1e-7f;

        public static bool ApproximatelyEqual(this double value1, double value2)
        {
            // Scaling by the larger magnitude makes this test looser: 100 and 100.005 differ by
            // 0.005, which is under 100.005 * 0.0001 ≈ 0.01, so they match.
            return Math.Abs(value1 - value2) <= ((Math.Abs(value1) < Math.Abs(value2) ? Math.Abs(value2) : Math.Abs(value1))*PrecisionPercent);
        }

        public static bool EssentiallyEqual(this double value1, double value2)
        {
            // Scaling by the smaller magnitude means a zero operand gives zero tolerance, so only
            // an exact match passes. For example, 1.0 and 1.0 + 1e-14 differ by 1e-14, which is
            // within 1e-13.
            return Math.Abs(value1 - value2) <= ((Math.Abs(value1) > Math.Abs(value2) ? Math.Abs(value2) : Math.Abs(value1))*DubEpsilon);
        }

        public static bool EssentiallyEqual(this decimal value1, decimal value2)
        {
            return Math.Abs(value1 - value2) <= ((Math.Abs(value1) > Math.Abs(value2) ? Math.Abs(value2) : Math.Abs(value1))*DecEpsilon);
        }

        public static bool EssentiallyEqual(this float value1, float value2)
        {
            return Math.Abs(value1 - value2) <= ((Math.Abs(value1) > Math.Abs(value2) ? Math.Abs(value2) : Math.Abs(value1))*FloEpsilon);
        }

        public static bool SignificantlyLessThan(this float value1, float value2)
        {
            // Values within EssentiallyEqual's tolerance are never reported as less, even if the
            // raw < would hold.
            if (EssentiallyEqual(value1, value2)) return false;

            return value1 < value2;
        }

        public static bool SignificantlyLessThan(this double value1, double value2)
        {
            if (EssentiallyEqual(value1, value2)) return false;

            return value1 < value2;
        }

        public static bool SignificantlyLessOrEqualThan(this double value1, double value2)
        {
            // This differs from SignificantlyLessThan only for essentially equal values, which
            // return true here.
            if (EssentiallyEqual(value1, value2)) return true;

            return value1 < value2;
        }

        public static bool SignificantlyGreaterOrEqualThan(this double value1, double value2)
        {
            if (EssentiallyEqual(value1, value2)) return true;

            return value1 > value2;
        }

        // comparers for floating type
        public static bool EqualTo(this decimal val1, decimal val2, decimal tolerance)
        {
            // The comparison is strict, so a difference exactly equal to tolerance fails, and a
            // tolerance of 0 or below always returns false.
            return Math.Abs(val1 - val2) < tolerance;
        }

        public static bool EqualTo(this double val1, double val2, double tolerance)
        {
            return Math.Abs(val1 - val2) < tolerance;
        }

        public static bool EqualTo(this float val1, float val2, double tolerance)
        {
            // The float difference is widened to double before it is compared with the double
            // tolerance.
            return Math.Abs(val1 - val2) < tolerance;
        }

    }
}
