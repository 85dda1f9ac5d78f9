using System;

namespace ZENDARO.Common
{
    /// <summary>
    /// Symbol Class for special symbols
    /// </summary>
    public class Symbol
    {
        /// <summary>
        /// The greek omega (Ω)
        /// </summary>
        public static string GreekOmega = new string(new Char[] { '\u2126' }, 0, 1);
        /// <summary>
        /// The degree symbol (°)
        /// </summary>
        public static string Degree = new string(new Char[] { '\u00B0' });
        /// <summary>
        /// The greek character delta (Δ)
        /// </summary>
        public static string GreekDelta = new string(new Char[] { '\u0394' });
        /// <summary>
        /// The up and down arrow (↕)
        /// </summary>
        public static string UpDownArrow = new string(new Char[] { '\u2195' });
        /// <summary>
        /// The Minutes (′)
        /// </summary>
        public static string Minutes = new string(new Char[] { '\u2032' });
        /// <summary>
        /// The Seconds (″)
        /// </summary>
        public static string Seconds = new string(new Char[] { '\u2033' });
        /// <summary>
        /// The trademark (™)
        /// </summary>
        public static string TradeMark = new string(new Char[] { '\u2122' });
        /// <summary>
        /// The micro (µ)
        /// </summary>
        public static string Micro = new string(new Char[] { '\u00B5' });
        /// <summary>
        /// The superscript 2 symbol (²)
        /// </summary>
        public static string SubscriptTwo = new string(new Char[] { '\u00B2' });

        /// <summary>
        /// Initializes a new instance of the <see cref="Symbol"/> class.
        /// </summary>
        public Symbol() { }
    }
}
