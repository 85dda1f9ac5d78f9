/*
 * Converts meter readings between dBm and watts and turns numbers into display text with SI
 * prefixes. Most formatters take the decade of the value with floor(log10(|d|)), put every three
 * decades into one bucket, and pick a scale and a prefix letter for that bucket. Some methods
 * return a finished string. Others return a Func<float,string> that keeps the scale chosen from d
 * and applies it to any value passed in later, so a whole set of readings can share one prefix.
 * GetDecimal returns only that scale factor, and GetFormatterwithUnitOnly returns only the prefix.
 * ToWatt and ToDBm chain their arithmetic through Into and convert types through the private
 * Convert<T> cast.
 */
using System;
using System.Globalization;

namespace ZENDARO.Common.Extensions
{
    /// <summary>
    /// The class has no fields, so every result depends only on the arguments and on the current
    /// culture used by ToString calls that take no format provider.
    /// </summary>
    public static class AnalogMeterExtension
    {
        /// <summary>
        /// Applies selector to source and returns the result, so steps can be written left to right
        /// in one chain. ToWatt and ToDBm are built this way. A null selector throws when it is
        /// invoked.
        /// </summary>
        public static TResult Into<TSource, TResult>(this TSource source, Func<TSource, TResult> selector)
        {
            return selector(source);
        }

        /// <summary>
        /// Treats the input as dBm and returns watts. Worked example: 30 dBm is divided by 10 to
        /// give 3, and 0.001 * 10^3 gives 1 W. Likewise 0 dBm gives 0.001 W and -10 dBm gives
        /// 0.0001 W.
        /// </summary>
        public static T ToWatt<T>(this T input)
        {
            // The first step unboxes the input as float, so the chain only works when T is float.
            // A double or int input fails this cast with an InvalidCastException at run time.
            var w = input
                .Into(dbM => Convert<float>(dbM) / 10)
                .Into(p10 => (float)(0.001 * Math.Pow(10, p10)));
            // w is a float, so the cast back to T needs T to be float for the same reason.
            return Convert<T>(w);
        }

        /// <summary>
        /// Treats the input as watts and returns dBm as 10 * log10(W * 1000). Worked example: 1 W
        /// gives log10(1000) = 3, so the result is 30 dBm, and 0.001 W gives 0 dBm.
        /// </summary>
        public static T ToDBm<T>(this T input)
        {
            var dbM = input
                .Into(w => Convert<float>(w))
                .Into(w => w <= 0 ? -10 : Math.Log10(w * 1000))
                .Into(w => (float)(w * 10));
            return Convert<T>(dbM);
        }

        /// <summary>
        /// The object parameter boxes value types. An unboxing cast succeeds only when the boxed
        /// type is exactly T, so a float is not widened to double here; the cast throws. A null val
        /// with a value-type T throws as well.
        /// </summary>
        private static T Convert<T>(object val)
        {
            return (T)val;
        }

        

        /// <summary>
        /// Shortens a number into a string with a prefix letter after a space. Worked example:
        /// 12345 has log10 4.09, floor 4, so it is divided by 1000 and printed as "12.3 k". Any
        /// value whose magnitude is below 1, zero included, returns "0".
        /// </summary>
        public static string ToPercentString(this float d)
        {
            // The guard keeps Log10 from ever seeing zero or a negative value. In that case the
            // decade is taken as 0.
            double log10 = d <= 0 ? 0 : Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                // Flooring and casting to int gives the decade. The cases group decades 0-2, 3-5
                // and so on, so each group shares one prefix. Any decade above 23 falls to the
                // default Y bucket.
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        // In the custom format "0.0 ", the space is a literal. So 42 becomes "42.0
                        // " with a trailing space, and in the branches below the prefix letter
                        // follows that space.
                        return string.Format("{0:0.0 }", d);
                    case 3:
                    case 4:
                    case 5:
                        return string.Format("{0:0.0 }", d / 1000d) + "k";
                    case 6:
                    case 7:
                    case 8:
                        return string.Format("{0:0.0 }", d / 1e6) + "M";
                    case 9:
                    case 10:
                    case 11:
                        return string.Format("{0:0.0 }", d / 1e9) + "G";
                    case 12:
                    case 13:
                    case 14:
                        return string.Format("{0:0.0 }", d / 1e12) + "T";
                    case 15:
                    case 16:
                    case 17:
                        return string.Format("{0:0.0 }", d / 1e15) + "P";
                    case 18:
                    case 19:
                    case 20:
                        return string.Format("{0:0.0 }", d / 1e18) + "E";
                    case 21:
                    case 22:
                    case 23:
                        return string.Format("{0:0.0 }", d / 1e21) + "Z";
                    default:
                        return string.Format("{0:0.0 }", d / 1e24) + "Y";
                }
            }
            else
            {
                // A format string with no placeholders comes back unchanged, so this returns the
                // text "0".
                return string.Format("0");
            }
        }

        /// <summary>
        /// The receiver d is never read; it only selects this extension on a float.
        /// numberOfDigitPlace 2 allows up to two decimals. Every other value, including 0 or 3,
        /// allows at most one decimal.
        /// </summary>
        public static Func<float, string> GetFormatterWithNoPrefix(this float d, int numberOfDigitPlace)
        {
            var formatString = "0.#";
            switch (numberOfDigitPlace)
            {
                case 2:
                    formatString = "0.##";
                    break;
            }
            // The lambda captures formatString and formats with the current culture, so the
            // decimal separator follows the culture of the thread that calls it.
            return (f) => f.ToString(formatString);
        }

        /// <summary>
        /// Returns a formatter that scales by the prefix bucket of d but appends no prefix letter.
        /// Pair it with GetFormatterwithUnitOnly or GetDecimal on the same d to show or apply the
        /// matching prefix. Worked example: d = 2500 gives floor(3.40) = 3, so values are divided
        /// by 1000; f = 600 prints "0.6" and f = 2500 prints "2.5".
        /// </summary>
        public static Func<float, string> GetFormatter(this float d, int numberOfDigitPlace)
        {
            var formatString = "0.#";
            switch (numberOfDigitPlace)
            {
                case 2:
                    formatString = "0.##";
                    break;
            }

            // Log10 of zero is negative infinity. That value is only switched on after the
            // magnitude checks below have ruled zero out. A NaN d fails both checks and reaches
            // the final branch.
            double log10 = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        // Values from 1 up to 999 keep their own scale.
                        return (f) => f.ToString(formatString);
                    case 3:
                    case 4:
                    case 5:
                        return (f) => (f / 1000d).ToString(formatString);
                    case 6:
                    case 7:
                    case 8:
                        return (f) => (f / 1e6).ToString(formatString);
                    case 9:
                    case 10:
                    case 11:
                        return (f) => (f / 1e9).ToString(formatString);
                    case 12:
                    case 13:
                    case 14:
                        return (f) => (f / 1e12).ToString(formatString);
                    case 15:
                    case 16:
                    case 17:
                        return (f) => (f / 1e15).ToString(formatString);
                    case 18:
                    case 19:
                    case 20:
                        return (f) => (f / 1e18).ToString(formatString);
                    case 21:
                    case 22:
                    case 23:
                        return (f) => (f / 1e21).ToString(formatString);
                    default:
                        return (f) => (f / 1e24).ToString(formatString);
                }
            }
            else if (Math.Abs(d) > 0)
            {
                // The branch for magnitudes between 0 and 1 multiplies up instead. Worked example:
                // d = 0.02 has log10 -1.70, floor -2, so the factor is 1000 and f = 0.02 prints
                // "20".
                switch ((int)Math.Floor(log10))
                {
                    case -3:
                    case -2:
                    case -1:
                        return (f) => (f * 1000d).ToString(formatString);
                    case -6:
                    case -5:
                    case -4:
                        return (f) => (f * 1e6).ToString(formatString);
                    case -9:
                    case -8:
                    case -7:
                        return (f) => (f * 1e9).ToString(formatString);
                    case -12:
                    case -11:
                    case -10:
                        return (f) => (f * 1e12).ToString(formatString);
                    case -15:
                    case -14:
                    case -13:
                        return (f) => (f * 1e15).ToString(formatString);
                    case -18:
                    case -17:
                    case -16:
                        return (f) => (f * 1e15).ToString(formatString);
                    case -21:
                    case -20:
                    case -19:
                        return (f) => (f * 1e15).ToString(formatString);
                    default:
                        return (f) => (f * 1e15).ToString(formatString);
                }
            }
            else
            {
                // When d is zero or NaN, formatString is not used. f is printed with the invariant
                // culture and its default precision.
                return (f) => f.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Returns one string with the prefix letter joined straight to the number, with no space.
        /// Worked example: 0.0047 has floor(-2.33) = -3, so it gives "4.7m". 1500000 has
        /// floor(6.18) = 6, so it gives "1.5M". The "0.#" pattern drops a zero fraction, so 2000
        /// gives "2k".
        /// </summary>
        public static string ToAnalogNotattion(this float d)
        {
            double log10 = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        return d.ToString("0.#");
                    case 3:
                    case 4:
                    case 5:
                        return (d / 1000d).ToString("0.#") + "k";
                    case 6:
                    case 7:
                    case 8:
                        return (d / 1e6).ToString("0.#") + "M";
                    case 9:
                    case 10:
                    case 11:
                        return (d / 1e9).ToString("0.#") + "G";
                    case 12:
                    case 13:
                    case 14:
                        return (d / 1e12).ToString("0.#") + "T";
                    case 15:
                    case 16:
                    case 17:
                        return (d / 1e15).ToString("0.#") + "P";
                    case 18:
                    case 19:
                    case 20:
                        return (d / 1e18).ToString("0.#") + "E";
                    case 21:
                    case 22:
                    case 23:
                        return (d / 1e21).ToString("0.#") + "Z";
                    default:
                        return (d / 1e24).ToString("0.#") + "Y";
                }
            }
            // Every case of the first branch returns, so control reaches here only for magnitudes
            // below 1 or for NaN.
            if (Math.Abs(d) > 0)
            {
                switch ((int)Math.Floor(log10))
                {
                    case -3:
                    case -2:
                    case -1:
                        return (d * 1000d).ToString("0.#") + "m";
                    case -6:
                    case -5:
                    case -4:
                        // The other operand is a string, so the char literal is concatenated as a
                        // character and not as its numeric code.
                        return (d * 1e6).ToString("0.#") + '\x03BC';
                    case -9:
                    case -8:
                    case -7:
                        return (d * 1e9).ToString("0.#") + 'n';
                    case -12:
                    case -11:
                    case -10:
                        return (d * 1e12).ToString("0.#") + 'p';
                    case -15:
                    case -14:
                    case -13:
                        return (d * 1e15).ToString("0.#") + 'f';
                    case -18:
                    case -17:
                    case -16:
                        return (d * 1e15).ToString("0.#") + 'a';
                    case -21:
                    case -20:
                    case -19:
                        return (d * 1e15).ToString("0.#") + 'z';
                    default:
                        return (d * 1e15).ToString("0.#") + 'y';
                }
            }
            else
            {
                // Zero, and NaN that fails the check above, both print as "0".
                return "0";
            }
        }

        /// <summary>
        /// Values from 1 to 999 and values below 1 are rounded by a "0.#" pattern. Values of 1000
        /// and up use the default double ToString with no pattern. Worked example: 12345f divided
        /// by 1000d gives 12.345, printed in full as "12.345k".
        /// </summary>
        public static string ToEngineeringNotation(this float d)
        {
            double log10 = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        // The literal space in "0.# " leaves a trailing space, so 42 prints as "42
                        // ".
                        return string.Format("{0:0.# }", d);
                    case 3:
                    case 4:
                    case 5:
                        // The 1000d literal promotes the float to double before the division, so
                        // the default double formatting is what prints the quotient.
                        return (d / 1000d).ToString() + 'k';
                    case 6:
                    case 7:
                    case 8:
                        return (d / 1e6).ToString() + 'M';
                    case 9:
                    case 10:
                    case 11:
                        return (d / 1e9).ToString() + 'G';
                    case 12:
                    case 13:
                    case 14:
                        return (d / 1e12).ToString() + 'T';
                    case 15:
                    case 16:
                    case 17:
                        return (d / 1e15).ToString() + 'P';
                    case 18:
                    case 19:
                    case 20:
                        return (d / 1e18).ToString() + 'E';
                    case 21:
                    case 22:
                    case 23:
                        return (d / 1e21).ToString() + 'Z';
                    default:
                        return (d / 1e24).ToString() + 'Y';
                }
            }
            if (Math.Abs(d) > 0)
            {
                switch ((int)Math.Floor(log10))
                {
                    case -3:
                    case -2:
                    case -1:
                        // In a custom numeric format the space and the letter m are copied
                        // literally. Worked example: 0.0047 has floor(-2.33) = -3, so it prints
                        // "4.7 m". The u, n, p and f patterns below work the same way.
                        return string.Format("{0:0.# m}", d * 1000d);
                    case -6:
                    case -5:
                    case -4:
                        return string.Format("{0:0.# u}", d * 1e6);
                    case -9:
                    case -8:
                    case -7:
                        return string.Format("{0:0.# n}", d * 1e9);
                    case -12:
                    case -11:
                    case -10:
                        return string.Format("{0:0.# p}", d * 1e12);
                    case -15:
                    case -14:
                    case -13:
                        return string.Format("{0:0.# f}", d * 1e15);
                    case -18:
                    case -17:
                    case -16:
                        return (d * 1e15).ToString() + 'a';
                    case -21:
                    case -20:
                    case -19:
                        return (d * 1e15).ToString() + 'z';
                    default:
                        return (d * 1e15).ToString() + 'y';
                }
            }
            else
            {
                // Zero and NaN print as "0".
                return "0";
            }
        }

        /// <summary>
        /// Widens the float to double and forwards to the double overload. A float such as 1234.1f
        /// is not exactly 1234.1, so the kHz branch, which uses a plain ToString, can print a long
        /// tail of extra digits.
        /// </summary>
        public static string ToFrequencyString(this float d)
        {
            double dd = System.Convert.ToDouble(d);
            return ToFrequencyString(dd);
        }

        /// <summary>
        /// Same decade bucketing, with Hz unit names for the k, M and G buckets. Worked example:
        /// 2.4e9 has floor(9.38) = 9, so the result is 2.4 followed by " GHz".
        /// </summary>
        public static string ToFrequencyString(this double d)
        {
            double log10 = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        return string.Format("{0:0.# } Hz", d);
                    case 3:
                    case 4:
                    case 5:
                        // The int literal is converted to double, so the division is done in
                        // floating point and keeps the fraction.
                        return (d / 1000).ToString() + " kHz";
                    case 6:
                    case 7:
                    case 8:
                        return (d / 1000000).ToString() + " MHz";
                    case 9:
                    case 10:
                    case 11:
                        return (d / 1000000000).ToString() + " GHz";
                    case 12:
                    case 13:
                    case 14:
                        return (d / 1000000000000).ToString() + 'T';
                    case 15:
                    case 16:
                    case 17:
                        return (d / 1000000000000000).ToString() + 'P';
                    case 18:
                    case 19:
                    case 20:
                        return (d / 1000000000000000000).ToString() + 'E';
                    case 21:
                    case 22:
                    case 23:
                        return (d / 1e21).ToString() + 'Z';
                    default:
                        return (d / 1e24).ToString() + 'Y';
                }
            }
            if (Math.Abs(d) > 0)
            {
                switch ((int)Math.Floor(log10))
                {
                    case -3:
                    case -2:
                    case -1:
                        // Worked example for a value below one hertz: 0.5 has floor(-0.30) = -1,
                        // so 500 is printed with the pattern as "500 m".
                        return string.Format("{0:0.# m}", d * 1000);
                    case -6:
                    case -5:
                    case -4:
                        return string.Format("{0:0.# u}", d * 1000000);
                    case -9:
                    case -8:
                    case -7:
                        return string.Format("{0:0.# n}", d * 1000000000);
                    case -12:
                    case -11:
                    case -10:
                        return string.Format("{0:0.# p}", d * 1000000000000);
                    case -15:
                    case -14:
                    case -13:
                        return string.Format("{0:0.# f}", d * 1000000000000000);
                    case -18:
                    case -17:
                    case -16:
                        return (d * 1000000000000000).ToString() + 'a';
                    case -21:
                    case -20:
                    case -19:
                        return (d * 1000000000000000).ToString() + 'z';
                    default:
                        return (d * 1000000000000000).ToString() + 'y';
                }
            }
            else
            {
                // Zero and NaN print as "0".
                return "0";
            }
        }

        /// <summary>
        /// Like GetFormatterFull, but with up to two decimals, and a space always separates the
        /// number from the prefix. Worked example: d = 0.0033 has floor(-2.48) = -3, so f = 0.0033
        /// is multiplied by 1000 and prints "3.3 m".
        /// </summary>
        public static Func<float, string> GetFormatterFullDoublePrecision(this float d)
        {
            double log10 = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        return (f) => f.ToString("0.##");
                    case 3:
                    case 4:
                    case 5:
                        // The scale and the suffix are fixed when the formatter is built. A later
                        // f from a different decade keeps this prefix, so 50 would print as "0.05
                        // k".
                        return (f) => (f / 1000d).ToString("0.##") + " k";
                    case 6:
                    case 7:
                    case 8:
                        return (f) => (f / 1e6).ToString("0.##") + " M";
                    case 9:
                    case 10:
                    case 11:
                        return (f) => (f / 1e9).ToString("0.##") + " G";
                    case 12:
                    case 13:
                    case 14:
                        return (f) => (f / 1e12).ToString("0.##") + " T";
                    case 15:
                    case 16:
                    case 17:
                        return (f) => (f / 1e15).ToString("0.##") + " P";
                    case 18:
                    case 19:
                    case 20:
                        return (f) => (f / 1e18).ToString("0.##") + " E";
                    case 21:
                    case 22:
                    case 23:
                        return (f) => (f / 1e21).ToString("0.##") + " Z";
                    default:
                        return (f) => (f / 1e24).ToString("0.##") + " Y";
                }
            }
            if (Math.Abs(d) > 0)
            {
                switch ((int)Math.Floor(log10))
                {
                    case -3:
                    case -2:
                    case -1:
                        return (f) => (f * 1000d).ToString("0.##") + " m";
                    case -6:
                    case -5:
                    case -4:
                        return (f) => (f * 1e6).ToString("0.##") + " " + '\x03BC';
                    case -9:
                    case -8:
                    case -7:
                        return (f) => (f * 1e9).ToString("0.##") + " " + 'n';
                    case -12:
                    case -11:
                    case -10:
                        return (f) => (f * 1e12).ToString("0.##") + " " + 'p';
                    case -15:
                    case -14:
                    case -13:
                        return (f) => (f * 1e15).ToString("0.##") + " " + 'f';
                    case -18:
                    case -17:
                    case -16:
                        return (f) => (f * 1e15).ToString("0.##") + " " + 'a';
                    case -21:
                    case -20:
                    case -19:
                        return (f) => (f * 1e15).ToString("0.##") + "" + 'z';
                    default:
                        return (f) => (f * 1e15).ToString("0.##") + "" + 'y';
                }
            }
            else
            {
                // A zero or NaN d yields a formatter that prints f with default ToString
                // formatting and no scaling.
                return (f) => f.ToString();
            }
        }

        /// <summary>
        /// Returns a formatter with up to one decimal and a spaced prefix, both fixed by the decade
        /// of d. Worked example: d = 1500000 has floor(6.18) = 6, so f = 1234567 prints "1.2 M".
        /// </summary>
        public static Func<float, string> GetFormatterFull(this float d)
        {
            double log10 = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        return (f) => f.ToString("0.#");
                    case 3:
                    case 4:
                    case 5:
                        return (f) => (f / 1000d).ToString("0.#") + " k";
                    case 6:
                    case 7:
                    case 8:
                        return (f) => (f / 1e6).ToString("0.#") + " M";
                    case 9:
                    case 10:
                    case 11:
                        return (f) => (f / 1e9).ToString("0.#") + " G";
                    case 12:
                    case 13:
                    case 14:
                        return (f) => (f / 1e12).ToString("0.#") + " T";
                    case 15:
                    case 16:
                    case 17:
                        return (f) => (f / 1e15).ToString("0.#") + " P";
                    case 18:
                    case 19:
                    case 20:
                        return (f) => (f / 1e18).ToString("0.#") + " E";
                    case 21:
                    case 22:
                    case 23:
                        return (f) => (f / 1e21).ToString("0.#") + " Z";
                    default:
                        return (f) => (f / 1e24).ToString("0.#") + " Y";
                }
            }
            if (Math.Abs(d) > 0)
            {
                switch ((int)Math.Floor(log10))
                {
                    case -3:
                    case -2:
                    case -1:
                        return (f) => (f * 1000d).ToString("0.#") + " m";
                    case -6:
                    case -5:
                    case -4:
                        return (f) => (f * 1e6).ToString("0.#") + " " + '\x03BC';
                    case -9:
                    case -8:
                    case -7:
                        return (f) => (f * 1e9).ToString("0.#") + " " + 'n';
                    case -12:
                    case -11:
                    case -10:
                        return (f) => (f * 1e12).ToString("0.#") + " " + 'p';
                    case -15:
                    case -14:
                    case -13:
                        return (f) => (f * 1e15).ToString("0.#") + " " + 'f';
                    case -18:
                    case -17:
                    case -16:
                        return (f) => (f * 1e15).ToString("0.#") + " " + 'a';
                    case -21:
                    case -20:
                    case -19:
                        return (f) => (f * 1e15).ToString("0.# ") + "" + 'z';
                    default:
                        return (f) => (f * 1e15).ToString("0.# ") + "" + 'y';
                }
            }
            else
            {
                // A zero or NaN d yields a formatter that prints f with default ToString
                // formatting and no scaling.
                return (f) => f.ToString();
            }
        }

        /// <summary>
        /// Returns a formatter whose output is the number, a comma, then the prefix. The comma is
        /// added even when there is no prefix. Buckets below T use "0.0", which always shows one
        /// decimal; T and above use "0.#". Worked example: d = 2500 gives f = 1234 as "1.2,k".
        /// </summary>
        public static Func<float, string> GetViewFormater(this float d)
        {
            double log10 = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        return (f) => f.ToString("0.0") + ",";
                    case 3:
                    case 4:
                    case 5:
                        return (f) => (f / 1000d).ToString("0.0") + ",k";
                    case 6:
                    case 7:
                    case 8:
                        return (f) => (f / 1e6).ToString("0.0") + ",M";
                    case 9:
                    case 10:
                    case 11:
                        return (f) => (f / 1e9).ToString("0.0") + ",G";
                    case 12:
                    case 13:
                    case 14:
                        return (f) => (f / 1e12).ToString("0.#") + ",T";
                    case 15:
                    case 16:
                    case 17:
                        return (f) => (f / 1e15).ToString("0.#") + ",P";
                    case 18:
                    case 19:
                    case 20:
                        return (f) => (f / 1e18).ToString("0.#") + ",E";
                    case 21:
                    case 22:
                    case 23:
                        return (f) => (f / 1e21).ToString("0.#") + ",Z";
                    default:
                        return (f) => (f / 1e24).ToString("0.#") + ",Y";
                }
            }
            if (Math.Abs(d) > 0)
            {
                switch ((int)Math.Floor(log10))
                {
                    case -3:
                    case -2:
                    case -1:
                        // Worked example for a small value: d = 0.5 has floor -1, so f = 0.25 is
                        // multiplied by 1000 and prints "250.0,m".
                        return (f) => (f * 1000d).ToString("0.0") + ",m";
                    case -6:
                    case -5:
                    case -4:
                        return (f) => (f * 1e6).ToString("0.0") + ",\x03BC";
                    case -9:
                    case -8:
                    case -7:
                        return (f) => (f * 1e9).ToString("0.0") + ",n";
                    case -12:
                    case -11:
                    case -10:
                        return (f) => (f * 1e12).ToString("0.0") + ",p";
                    case -15:
                    case -14:
                    case -13:
                        return (f) => (f * 1e15).ToString("0.0") + ",f";
                    case -18:
                    case -17:
                    case -16:
                        return (f) => (f * 1e15).ToString("0.#") + ",a";
                    case -21:
                    case -20:
                    case -19:
                        return (f) => (f * 1e15).ToString("0.#") + ",z";
                    default:
                        return (f) => (f * 1e15).ToString("0.#") + ",y";
                }
            }
            else
            {
                // For a zero or NaN d, values are not scaled but keep the trailing comma, so f = 3
                // prints "3.0,".
                return (f) => f.ToString("0.0") + ",";
            }
        }

        /// <summary>
        /// Gives the same number-comma layout as GetViewFormater but never scales, and d is not
        /// read. So f = 1234 prints "1234.0,".
        /// </summary>
        public static Func<float, string> GetViewFormaterWithNoPrefix(this float d)
        {
            return (f) => f.ToString("0.0") + ",";
        }




        /// <summary>
        /// Same layout as GetViewFormater, but the caller supplies the numeric pattern, which every
        /// returned lambda captures. An empty pattern is replaced by "0.#". A null pattern throws a
        /// NullReferenceException at format.Equals.
        /// </summary>
        public static Func<float, string> GetViewFormater(this float d, string format)
        {
            if (format.Equals(string.Empty)) format = "0.#";
            double log10 = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        return (f) => f.ToString(format) + ",";
                    case 3:
                    case 4:
                    case 5:
                        return (f) => (f / 1000d).ToString(format) + ",k";
                    case 6:
                    case 7:
                    case 8:
                        return (f) => (f / 1e6).ToString(format) + ",M";
                    case 9:
                    case 10:
                    case 11:
                        return (f) => (f / 1e9).ToString(format) + ",G";
                    case 12:
                    case 13:
                    case 14:
                        return (f) => (f / 1e12).ToString(format) + ",T";
                    case 15:
                    case 16:
                    case 17:
                        return (f) => (f / 1e15).ToString(format) + ",P";
                    case 18:
                    case 19:
                    case 20:
                        return (f) => (f / 1e18).ToString(format) + ",E";
                    case 21:
                    case 22:
                    case 23:
                        return (f) => (f / 1e21).ToString(format) + ",Z";
                    default:
                        return (f) => (f / 1e24).ToString(format) + ",Y";
                }
            }
            if (Math.Abs(d) > 0)
            {
                switch ((int)Math.Floor(log10))
                {
                    case -3:
                    case -2:
                    case -1:
                        return (f) => (f * 1000d).ToString(format) + ",m";
                    case -6:
                    case -5:
                    case -4:
                        return (f) => (f * 1e6).ToString(format) + ",\x03BC";
                    case -9:
                    case -8:
                    case -7:
                        return (f) => (f * 1e9).ToString(format) + ",n";
                    case -12:
                    case -11:
                    case -10:
                        return (f) => (f * 1e12).ToString(format) + ",p";
                    case -15:
                    case -14:
                    case -13:
                        return (f) => (f * 1e15).ToString(format) + ",f";
                    case -18:
                    case -17:
                    case -16:
                        return (f) => (f * 1e15).ToString(format) + ",a";
                    case -21:
                    case -20:
                    case -19:
                        return (f) => (f * 1e15).ToString(format) + ",z";
                    default:
                        return (f) => (f * 1e15).ToString(format) + ",y";
                }
            }
            else
            {
                // A zero or NaN d formats f unscaled with the chosen pattern and the comma.
                return (f) => f.ToString(format) + ",";
            }
        }

        /// <summary>
        /// Returns the scale factor for the bucket of d. Dividing a value by it gives the number
        /// the scaling formatters print for the same d. Worked example: d = 2500 gives 1000, and d
        /// = 0.02 gives 0.001, so 0.02 / 0.001 = 20.
        /// </summary>
        public static float GetDecimal(this float d)
        {
            double log10 = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        return (1);
                    case 3:
                    case 4:
                    case 5:
                        return (1000);
                    case 6:
                    case 7:
                    case 8:
                        return (1000000);
                    case 9:
                    case 10:
                    case 11:
                        return (1000000000);
                    case 12:
                    case 13:
                    case 14:
                        // The integer literal converts implicitly to float, which rounds it to the
                        // nearest value a float can hold. For 1e12 that is not exactly 1e12.
                        return (1000000000000);
                    case 15:
                    case 16:
                    case 17:
                        return (1000000000000000);
                    case 18:
                    case 19:
                    case 20:
                        return (1000000000000000000);
                    case 21:
                    case 22:
                    case 23:
                        return (1e23f);
                    default:
                        return (1e24f);
                }
            }
            if (Math.Abs(d) > 0)
            {
                switch ((int)Math.Floor(log10))
                {
                    case -3:
                    case -2:
                    case -1:
                        return (0.001f);
                    case -6:
                    case -5:
                    case -4:
                        return (0.000001f);
                    case -9:
                    case -8:
                    case -7:
                        return (0.000000001f);
                    case -12:
                    case -11:
                    case -10:
                        return (0.000000000001f);
                    case -15:
                    case -14:
                    case -13:
                        return (0.000000000000001f);
                    case -18:
                    case -17:
                    case -16:
                        return (0.000000000000000001f);
                    case -21:
                    case -20:
                    case -19:
                        return (0.000000000000000000001f);
                    default:
                        return (0.000000000000000000001f);
                }
            }
            else
            {
                // Zero and NaN return 1, so dividing by the result leaves the value unchanged.
                return (1);
            }
        }

        /// <summary>
        /// Returns a formatter that ignores its argument and yields only the prefix letter for the
        /// bucket of d. Worked example: with d = 2500 this gives "k", while GetFormatter on the
        /// same d prints f = 2500 as "2.5".
        /// </summary>
        public static Func<float, string> GetFormatterwithUnitOnly(this float d)
        {
            double log10 = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(log10))
                {
                    case 0:
                    case 1:
                    case 2:
                        // Values from 1 to 999 need no prefix, so the formatter returns an empty
                        // string.
                        return (f) => "";
                    case 3:
                    case 4:
                    case 5:
                        return (f) => "k";
                    case 6:
                    case 7:
                    case 8:
                        return (f) => "M";
                    case 9:
                    case 10:
                    case 11:
                        return (f) => "G";
                    case 12:
                    case 13:
                    case 14:
                        return (f) => "T";
                    case 15:
                    case 16:
                    case 17:
                        return (f) => "P";
                    case 18:
                    case 19:
                    case 20:
                        return (f) => "E";
                    case 21:
                    case 22:
                    case 23:
                        return (f) => "Z";
                    default:
                        return (f) => "Y";
                }
            }
            // An exact zero gets an empty prefix. NaN passes neither this check nor the next, so
            // it reaches the final branch.
            if (Math.Abs(d) <= 0) return (f) => "";
            if (Math.Abs(d) > 0)
            {
                switch ((int)Math.Floor(log10))
                {
                    case -3:
                    case -2:
                    case -1:
                        return (f) => "m";
                    case -6:
                    case -5:
                    case -4:
                        // The escaped char literal is returned as a one-character string.
                        return (f) => "\x03BC";
                    case -9:
                    case -8:
                    case -7:
                        return (f) => "n";
                    case -12:
                    case -11:
                    case -10:
                        return (f) => "p";
                    case -15:
                    case -14:
                    case -13:
                        return (f) => "f";
                    case -18:
                    case -17:
                    case -16:
                        return (f) => "a";
                    case -21:
                    case -20:
                    case -19:
                        return (f) => "z";
                    default:
                        return (f) => "y";
                }
            }
            else
            {
                // Only NaN reaches here. That formatter prints f itself with the invariant culture
                // rather than a prefix.
                return (f) => f.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Always yields an empty string, and d is not read. It has the same delegate type as
        /// GetFormatterwithUnitOnly, so it fits anywhere that one is used.
        /// </summary>
        public static Func<float, string> GetFormatterwithNoPrefix(this float d)
        {
            return (f) => "";
        }
    }
}
