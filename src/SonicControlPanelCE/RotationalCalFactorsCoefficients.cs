/*
 * Holds rotational calibration values, two offsets and four coefficients, as public static fields
 * that any code in the process can read or overwrite.
 */
using PostSharp.Extensibility;

namespace SonicControlPanelCE
{
    public static class RotationalCalFactorsCoefficients
    {
        public static double offset_short = 0.0177;
        public static double offset_open = 0.0184;
        public static double c0 = 70;
        public static double c1 = -700;
        public static double c2 = 6;
        public static double c3 = 8;

    }
}
