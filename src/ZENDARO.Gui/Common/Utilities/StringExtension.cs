/*
 * Text helpers for fitting strings into a width. WordWrap and BreakLine cut text into lines of at
 * most a given number of characters, breaking at whitespace where they can, and
 * GetNumberOfLinesInString counts the resulting lines. FindMaxWidthLength converts a pixel width
 * into such a character count by measuring a growing prefix built from SplitString tokens.
 * BestFitText shortens text to a pixel width and appends a delimiter, while Slice and
 * TruncateString cut by index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace ZENDARO.Gui.Common.Utilities
{
    public static class StringExtension
    {
        private static readonly char[] SplitChars = { ' ', '-', '\t' };
        private const string Newline = "\r\n";

        /// <summary>
        /// Display the string in Newline if string length is over a given width
        /// </summary>
        /// <param name="text">String to display</param>
        /// <param name="width">Max string length</param>
        /// <returns>Dispay string</returns>
        public static string WordWrap(this string text, int width)
        {
            int pos, next;
            var stringBuilder = new StringBuilder();
            if (width < 1)
            {
                // Widths below 1 turn wrapping off and return the input unchanged.
                return text;
            }

            // Iterate through string
            for (pos = 0; pos < text.Length; pos = next)
            {
                // Find end of line
                var eol = text.IndexOf(Newline, pos);

                if (eol == -1)
                {
                    next = eol = text.Length;
                }
                else
                {
                    next = eol + Newline.Length;
                }

                // Copy this line of text, breaking into smaller lines as needed
                if (eol > pos)
                {
                    // Example: "aaa bbb ccc" with width 5 becomes "aaa\r\nbbb\r\nccc\r\n"; every
                    // output line, including the last, ends with Newline.
                    do
                    {
                        var length = eol - pos;
                        if (length > width)
                        {
                            length = BreakLine(text, pos, width);
                        }

                        stringBuilder.Append(text, pos, length);
                        stringBuilder.Append(Newline);

                        pos += length;

                        // Skip whitespace before the next line
                        while (pos < eol && Char.IsWhiteSpace(text[pos]))
                        {
                            pos++;
                        }
                    } while (eol > pos);
                }
                else
                {
                    stringBuilder.Append(Newline); // Empty line
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Requires pos + max to stay within text; WordWrap ensures this by calling only when the
        /// line is longer than max. Returns the length to keep: up to the last non-whitespace
        /// before the last whitespace within max characters, or max when there is no whitespace.
        /// Example: "aaa bbb" at pos 0 with max 5 returns 3.
        /// </summary>
        public static int BreakLine(string text, int pos, int max)
        {
            // Find last whitespace in line
            var i = max - 1;

            while (i >= 0 && !Char.IsWhiteSpace(text[pos + i]))
            {
                i--;
            }

            if (i < 0) return max; // No whitespace found; break at maximum length

            // Find start of whitespace
            while (i >= 0 && Char.IsWhiteSpace(text[pos + i]))
            {
                i--;
            }

            // Return length of text before whitespace
            return i + 1;
        }

        /// <summary>
        /// Returns the character count of the longest run of whole tokens from the start whose
        /// measured width fits in width pixels, or 0 if the first token is already too wide.
        /// Separator tokens count toward the length.
        /// </summary>
        public static int FindMaxWidthLength(this string text, Font stringFont, Graphics gObj, int width)
        {
            var maxWidth = 0;
            var textArray = SplitString(text, SplitChars);
            var sb = new StringBuilder();
            for (var i = 0; i < textArray.Length; i++)
            {
                sb.Append(textArray[i]);
                sb.ToString();
                var sz = (gObj.MeasureString(sb.ToString(), stringFont));
                if (sz.Width > width)
                {
                    break;
                }
                maxWidth = sb.Length;
            }
            return maxWidth;
        }

        public static string BestFitText(this string oldText, string delim, Font font, Graphics gObj, int width)
        {
            // Test if we have to clip the text.

            var textsize = gObj.MeasureString(oldText, font);

            var textwidth = textsize.Width;

            string newtext = null;

            float availablewidth = width - 1;

            if (textwidth > availablewidth)
            {
                // Clip the text
                newtext = oldText;

                // It is ok to clip characters.
                var length = (int)(newtext.Length * availablewidth / textwidth);

                // Example: 40 characters measuring 200 pixels with width 101 give length 40 * 100
                // / 200 = 20, so the first cut is 17 characters plus a 3-character delimiter. The
                // loop rebuilds from length and then decrements it, so each later pass is one
                // character shorter until the text fits or length reaches the delimiter's size.
                newtext = newtext.Substring(0, Math.Max(0, length - delim.Length)) + delim;
                while (length > delim.Length && gObj.MeasureString(newtext, font).Width > availablewidth)
                {
                    newtext = (newtext.Substring(0, length-- - delim.Length) + delim);
                }
            }
            return newtext ?? oldText;
        }

        /// <summary>
        /// Cuts before each separator. Whitespace becomes its own token, while other separators
        /// stay on the end of the preceding word, so joining the tokens restores the string.
        /// Example: "ab-cd ef" gives "ab-", "cd", " ", "ef".
        /// </summary>
        public static string[] SplitString(string str, char[] splitChars)
        {
            var parts = new List<string> { };

            int startIndex = 0;

            while (true)
            {

                int index = str.IndexOfAny(splitChars, startIndex);

 

                if (index == -1)
                {

                    parts.Add(str.Substring(startIndex));

                    return parts.ToArray();

                }

 

                string word = str.Substring(startIndex, index - startIndex);

                char nextChar = str.Substring(index, 1)[0];

                if (Char.IsWhiteSpace(nextChar))
                {

                    parts.Add(word);

                    parts.Add(nextChar.ToString());

                }
                else
                {

                    parts.Add(word + nextChar);

                }

 

                startIndex = index + 1;

            }
        }

        /// <summary>
        /// Counts '\n' characters only, so text without a newline gives 0.
        /// </summary>
        public static long GetNumberOfLinesInString(this string s)
        {
            long numOfLines = 0;
            int index = 0;
            while ((index = s.IndexOf('\n', index)) != -1)
            {
                numOfLines++;
                index += 1;
            }
            return numOfLines;
        }

        public static string Slice(this string source, int start, int end)
        {
            // Example: "abcdef".Slice(1, -1) sets end to 5 and returns "bcde"; a negative start is
            // not adjusted.
            if (end < 0) // Keep this for negative end support
            {
                end = source.Length + end;
            }
            var len = end - start;               // Calculate length
            return source.Substring(start, len); // Return Substring of length
        }

        public static string TruncateString(this string str, int maxLength)
        {
            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        /// <summary>
        /// Really simple TruncateString extension methods
        /// </summary>
        public static string TruncateString(this string str, int maxLength, string deliminator)
        {
            // The delimiter is added whenever the length reaches maxLength. Example: "abc" with 3
            // and "..." gives "abc...", while "ab" stays "ab".
            if (str.Length >= maxLength)
            {
                return TruncateString(str, maxLength) + deliminator;
            }

            return str;
        }
    }
}
