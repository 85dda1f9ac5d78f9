/*
 * Holds the shared numeric constants for calibration. These are the speed of light, two
 * decibel-per-neper factors, 2π and 2π divided by the speed of light, and integer slot indices
 * into error-term and standard arrays. It also defines enums for the standard kind, the DC option
 * and the DSP window.
 */
namespace ZENDARO.VnaApp.Calibrations.Core
{
    public class CalConstants
    {
        public const double Light_Speed = 299792458.0;
        /// <summary>
        /// 8.68589 is 20/ln(10), so a value in nepers times this factor gives decibels. The next
        /// line holds the same factor written as 20·log10(e) and rounded to four places.
        /// </summary>
        public const double Nepers = 8.68589;
        public const double log10_e_x20 = 8.6859;
        public const float NearZero = 0.00000001F;

        public const double TwoPi = 6.2831853071795862;
        /// <summary>
        /// Equals TwoPi / Light_Speed (6.2831853… / 299792458 ≈ 2.0958e-8). Multiplying it by a
        /// frequency in hertz and a length in metres gives 2πfL/c.
        /// </summary>
        public const double TwoPidC = 2.09584502195168237E-08;

        //12 terms (full 2 port 12 term cal)
        public const int ED1 = 0;
        /// <summary>
        /// Together with ED1 these twelve names take the distinct slots 0 through 11 of one
        /// twelve-entry array.
        /// </summary>
        public const int EP1S = 1;
        public const int ET11 = 2;
        public const int ET21 = 3;
        public const int EP2L = 4;
        public const int EX21 = 5;
        public const int ED2 = 6;
        public const int EP2S = 7;
        public const int ET22 = 8;
        public const int ET12 = 9;
        public const int EP1L = 10;
        public const int EX12 = 11;

        //6 terms (2 port 12 term cal)
        public const int T11 = 6;
        /// <summary>
        /// The six-term names reuse slots 6 to 11, so T11 shares index 6 with ED2 and X12 shares
        /// index 11 with EX12. An array indexed by both sets sees those entries alias.
        /// </summary>
        public const int T21 = 7;
        public const int X21 = 8;
        public const int T12 = 9;
        public const int T22 = 10;
        public const int X12 = 11;

        /// <summary>
        /// Ten slots, 0 to 9, five per port: the port-2 index of each standard is its port-1 index
        /// plus 5.
        /// </summary>
        public const int L1 = 0;
        public const int O1 = 1;
        public const int S1 = 2;
        public const int SS1 = 3;
        public const int SSS1 = 4;
        public const int L2 = 5;
        public const int O2 = 6;
        public const int S2 = 7;
        public const int SS2 = 8;
        public const int SSS2 = 9;


        public enum CalStandard
        {
            Load_Fixed,
            Short,
            Open,
            Thru,
            Short1,
            Short2,
            Short3
        }


        public enum DCOption
        {
            Auto,
            Line,
            Open,
            Short,
            Custom
        }

        public enum DSPWindow
        {
            rectWindow = 0,
            nominalWindow = 1,
            lowWindow = 2,
            minWindow = 3
        }

    }
}
