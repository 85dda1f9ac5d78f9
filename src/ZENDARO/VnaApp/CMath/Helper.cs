namespace ZENDARO.VnaApp.CMath    {
    internal class Helper   {
        /// <summary>
        /// A zero denominator is replaced by this value, so a division by it gives a very large
        /// finite result instead of infinity or NaN.
        /// </summary>
        internal const double minDenominator = 1e-20;

        internal static void CheckForDivide0(ref float denominator) {
            // Only exact 0.0f gets replaced, while tiny nonzero values and negative zero pass
            // through, because -0.0f == 0.0f is true. In float, 1e-20 is representable and
            // nonzero.
            if ( denominator == 0.0f )      // don't want to divide a float by 0.0
                denominator = (float)minDenominator;
        }

        internal static void CheckForDivide0(ref double denominator) {
            if ( denominator == 0.0d )      // don't want to divide by 0.0
                denominator = minDenominator;
        }
    }
}
