/*
 * Provides string helpers. Replace matches text using a chosen StringComparison. TruncateString
 * cuts text to a maximum length and can add a suffix only when text was actually cut.
 */
using System;

namespace ZENDARO.Common.Extensions
{
    /// <summary>
    /// Provide extension method to string type
    /// </summary>
    public static class StringExtension
    {
        public static string Replace(this string originalString, string oldValue, string newValue, StringComparison comparisonType)
        {
            int startIndex = 0;

            while (true)
            {
                startIndex = originalString.IndexOf(oldValue, startIndex, comparisonType);
                if (startIndex == -1)
                {
                    break;
                }

                originalString = originalString.Substring(0, startIndex) + newValue + originalString.Substring(startIndex + oldValue.Length);
                // Moves the search past the inserted text so it is never searched again; e.g.
                // replacing "x" with "yy" in "aXbx" ignoring case finds index 1, then index 4, and
                // gives "ayybyy".
                startIndex += newValue.Length;
            }

            return originalString;
        }

        public static string TruncateString(this string str, int maxLength)
        {            
            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        public static string TruncateString(this string str, int maxLength, string deliminator)
        {
            // The suffix is added only when text is cut: "abcdef" with 3 and "..." gives "abc...",
            // while "abc" is returned unchanged.
            if (str.Length <= maxLength)
            {
                return str;
            }
            else
                return TruncateString(str, maxLength) + deliminator;
        }
    }
}
