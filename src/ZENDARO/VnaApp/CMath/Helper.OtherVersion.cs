namespace ZENDARO.VnaApp.CMath
{
    internal class Helper
    {
        internal const double minDenominator = 1e-20;
        /// <summary>
        /// Revise the denominator of a float value to avoid divide by 0
        /// </summary>
        /// <param name="denominator">the denominator</param>
        internal static void CheckForDivide0(ref float denominator)
        {
            if (denominator == 0.0f)
            {
                // 1e-20 fits within float range, so the cast gives a nonzero value and not zero.
                denominator = (float)minDenominator;
            }
        }
        /// <summary>
        /// Revise the denominator of a double value to avoid divide by 0
        /// </summary>
        /// <param name="denominator">the denominator</param>
        internal static void CheckForDivide0(ref double denominator)
        {
            if (denominator == 0.0)
            {
                denominator = minDenominator;
            }
        }
    }
}
