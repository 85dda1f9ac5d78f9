/*
 * Word-wraps text to a pixel width and draws it with System.Drawing, measuring every candidate
 * line through the caller's Graphics and Font. Text is first cut at the newline sequence (when the
 * breaking list holds it) and at backslashes. Each piece is then greedily packed into lines
 * narrower than the limit, and an over-wide word is cut character by character. The drawing
 * overloads measure the finished lines and use the tallest one as a fixed row height. They shift
 * the block vertically for the alignment and draw one row at a time, and one variant keeps only
 * the rows that fit the height and ends a cut text with "...".
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using EvreRex.Common.Layout;

namespace EvreRex.Common.TextRenderer
{
    public partial class TextWrapper
    {
        /// <summary>
        /// Default separators for MeasureWrappedText and DrawText. When a piece is too wide,
        /// WrapTextNew turns every entry except the space into a space before splitting into words,
        /// so these characters vanish from wrapped lines. The newline entry also lets WrapText
        /// pre-split the text into lines.
        /// </summary>
        public static readonly string[] GeneralBreakingStrings = new string[]
        {
            "\\",
            "/",
            "&",
            "?",
            " ",
            ",",
            ".",
            ";",
            FetchNewLineCharacter()
        };

        /// <summary>
        /// With this list WrapTextNew turns only backslashes into spaces, and text still breaks at
        /// the spaces it already has.
        /// </summary>
        public static readonly string[] FolderPathBreakingStrings = new string[]
        {
            "\\"
        };

        /// <summary>
        /// Token boundaries for Split in FineSplitTextByBreakStrings: whitespace becomes its own
        /// token, while ',', ';' and '.' stay attached to the word before them.
        /// </summary>
        private static readonly char[] trimChars = new char[] { ' ', ',', ';', '\n', '\r', '\t', '.' };

        /// <summary>
        /// The characters IsItOnBreakStrings accepts, so TrimStartWhiteSpaceCharacters strips
        /// exactly these from the start of a new line.
        /// </summary>
        private static readonly char[] whiteSpaceChars = new char[] { ' ', '\n', '\r', '\t' };

        /// <summary>
        /// Wraps to a width with no height limit, returning at least one line for each
        /// newline-separated piece except a too-wide piece made only of spaces.
        /// </summary>
        public static string[] WrapText(Graphics gr, Font aFont, string sText, int nMaxWidth, string[] breakingStrings)
        {
            List<string> sList = new List<string>();
            string[] sTmpArr;
            // replace characters newline with \n string
            string newlineSymbol = System.Environment.NewLine;
            // Environment.NewLine is the separator only if the text contains it; otherwise "\n" is
            // tried.
            if (sText.IndexOf(newlineSymbol, StringComparison.Ordinal) < 0)
            {
                newlineSymbol = "\n"; // if not found, maybe the text is defined with \n instead
            }

            // The split needs an exact match in breakingStrings, so where NewLine is "\r\n", a
            // text holding only "\n" is not pre-split here.
            if (IsBreakLineDefined(newlineSymbol, breakingStrings)) // if user set breaking lines into the array the text could be splited more times
                sTmpArr = SplitString(sText, newlineSymbol);
            else
                sTmpArr = new string[] { sText }; // set string array with the default text if breaking lines are not set
            // Pieces are wrapped independently, so a newline always ends a line, and an empty
            // piece from two newlines in a row comes back as an empty line because it measures 0
            // wide.
            foreach (string sSubString in sTmpArr)
            {
                string[] reformattedStrings = ReformatString(gr, aFont, sSubString, nMaxWidth, breakingStrings); // if the text is splited in two lines every from these lines will be reformated
                sList.AddRange(reformattedStrings);
            }

            return sList.ToArray();
        }

        /// <summary>
        /// Returns null when wrapping yields no lines; otherwise returns the leading lines that fit
        /// the height and sets bCut if any were dropped.
        /// </summary>
        public static string[] WrapText(Graphics gr, Font aFont, string sText, Size aMaxSize, string[] breakingStrings, out bool bCut)
        {
            bCut = false;
            var reformattedStrings = WrapText(gr, aFont, sText, aMaxSize.Width, breakingStrings);
            if (reformattedStrings.Length > 0)
            {
                // The first line's height stands for every line. A line measured taller than it is
                // not allowed for. An empty line is a line high (libgdiplus measures it 0 high, which
                // gave an infinite, then negative, line count).
                float stringHeight = gr.MeasureString(reformattedStrings[0].Length > 0 ? reformattedStrings[0] : " ", aFont).Height;
                // Example: Height 50 and a 14-high first line give floor(3.57) = 3, so 5 wrapped
                // lines become 3 and bCut is true. A height below one line keeps 0 lines and
                // returns an empty array.
                int i = Math.Min((int)Math.Floor(aMaxSize.Height / stringHeight), reformattedStrings.Length);
                if (i < reformattedStrings.Length)
                    bCut = true;
                string[] result = new string[i];
                for (int j = 0; j < result.Length; j++)
                {
                    result[j] = reformattedStrings[j];
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Same newline pre-split as WrapText, but each piece goes through SplitTextByBreakStrings,
        /// which keeps punctuation and whitespace as written instead of turning break strings into
        /// spaces.
        /// </summary>
        private static string[] CalculateBestLabelFit(Graphics gr, Font aFont, string sText, Size aMaxSize, string[] breakingStrings)
        {
            List<string> strs = new List<string>();
            string[] strArray;
            // replace characters newline with \n string
            string newlineSymbol = System.Environment.NewLine;
            if (sText.IndexOf(newlineSymbol, StringComparison.Ordinal) < 0)
            {
                newlineSymbol = "\n"; // if not found, maybe the text is defined with \n instead
            }

            if (IsBreakLineDefined(newlineSymbol, breakingStrings)) // if user set breaking lines into the array the text could be splited more times
                strArray = SplitString(sText, newlineSymbol);
            else
                strArray = new string[] { sText }; // set string array with the default text if breaking lines are not set
            foreach (string str in strArray)
            {
                string[] reformattedStrings = SplitTextByBreakStrings(gr, aFont, str, aMaxSize.Width, breakingStrings);
                strs.AddRange(reformattedStrings);
            }

            return strs.ToArray();
        }

        /// <summary>
        /// Calculates dimensions of text wrapped using <see cref="WrapText"/> function
        /// </summary>
        /// <param name="gr">Graphics used for text measure</param>
        /// <param name="aBounds">Bounds, where result text will be drawn using <see cref="DrawText(Graphics, Rectangle, string, Font, Color, Alignment)"/></param>
        /// <param name="sText">Measured text</param>
        /// <param name="aFont">Font, which will be used for text rendering</param>
        /// <returns>Dimensions of measured text</returns>
        public static Size MeasureWrappedText(Graphics gr, Rectangle aBounds, string sText, Font aFont)
        {
            // Null or empty text or a non-positive width measures as Size.Empty; the bounds height
            // is not consulted, so the result may be taller than aBounds.
            if (sText == null || sText.Length <= 0 || aBounds.Width <= 0) return Size.Empty;
            var wrappedText = WrapText(gr, aFont, sText, aBounds.Width, GeneralBreakingStrings);
            var wrappedTextSize = new SizeF(0, 0);
            var maxWidth = 0.0f;
            var maxHeight = 0.0f;

            var totalHeight = 0.0f;
            for (int i = 0; i < wrappedText.Length; i++)
            {
                wrappedTextSize = gr.MeasureString(wrappedText[i], aFont);
                totalHeight += wrappedTextSize.Height;
                if (maxWidth < wrappedTextSize.Width) maxWidth = wrappedTextSize.Width;
                if (maxHeight < wrappedTextSize.Height) maxHeight = wrappedTextSize.Height;
            }

            return new Size((int)maxWidth, (int)totalHeight);
        }

        /// <summary>
        /// Draws text split into lines with regarding alignment
        /// </summary>
        /// <param name="gr">Graphics for draw</param>
        /// <param name="aBounds">Bounds for draw</param>
        /// <param name="sText">Drawing text</param>
        /// <param name="aFont">Drawing font for text</param>
        /// <param name="aForeColor">Color of text</param>
        /// <param name="anAlignment">Alignment for draw</param>
        public static void DrawText(Graphics gr, Rectangle aBounds, string sText, Font aFont, Color aForeColor, Alignment anAlignment)
        {
            if (sText == null || sText.Length <= 0 || aBounds.Width <= 0) return;

            using (StringFormat sFormat = GetStringFormat(anAlignment))
            using (SolidBrush aTextBrush = new SolidBrush(aForeColor))
            {
                // Wraps at the bounds width with GeneralBreakingStrings.
                var strings = WrapText(gr, aFont, sText, aBounds.Width, GeneralBreakingStrings);
                var stringSize = new SizeF(0, 0);
                var maxWidth = 0.0f;
                var maxHeight = 0.0f;
                for (int i = 0; i < strings.Length; i++)
                {
                    stringSize = gr.MeasureString(strings[i], aFont);
                    if (maxWidth < stringSize.Width) maxWidth = stringSize.Width;
                    if (maxHeight < stringSize.Height) maxHeight = stringSize.Height;
                }

                // The block is the tallest line times the line count, matching the row step used
                // below.
                var textSize = new SizeF(maxWidth, maxHeight * strings.Length);

                Rectangle curRect;
                int startX = aBounds.X;
                int startY = aBounds.Y;
                // Example: bounds height 100 and 3 rows of 15 give 45; Center adds (100 - 45) / 2
                // = 27 after truncation, and Far adds 55. When the block is taller than the bounds
                // the offset is negative and drawing starts above the top.
                if (sFormat.LineAlignment != StringAlignment.Near)
                {
                    if (sFormat.LineAlignment == StringAlignment.Center)
                        startY += (int)((aBounds.Height - textSize.Height) / 2);
                    else
                        startY += (int)(aBounds.Height - textSize.Height);
                }
                // Each row spans the full bounds width, so StringFormat.Alignment places the text
                // horizontally inside its row.
                curRect = new Rectangle(startX, startY, aBounds.Width, (int)maxHeight);
                curRect.Height = (int)maxHeight;
                for (int i = 0; i < strings.Length; ++i)
                {
                    gr.DrawString(strings[i], aFont, aTextBrush, curRect, sFormat);
                    // Rows advance by the truncated tallest height, e.g. 15.7 becomes 15 pixels
                    // per row.
                    curRect.Y += (int)maxHeight;
                }
            }
        }
        /// <summary>
        /// Lays out and draws the given lines like the wrapping overload, but without wrapping them
        /// first.
        /// </summary>
        public static void DrawText(Graphics gr, Rectangle aBounds, string[] sTexts, Font aFont, Color aForeColor, Alignment anAlignment)
        {
            // A null or empty array or a non-positive width draws nothing.
            if (sTexts == null || sTexts.Length <= 0 || aBounds.Width <= 0) return;

            using (StringFormat sFormat = GetStringFormat(anAlignment))
            using (SolidBrush aTextBrush = new SolidBrush(aForeColor))
            {
                var strings = sTexts;
                var stringSize = new SizeF(0, 0);
                var maxWidth = 0.0f;
                var maxHeight = 0.0f;
                for (int i = 0; i < strings.Length; i++)
                {
                    stringSize = gr.MeasureString(strings[i], aFont);
                    if (maxWidth < stringSize.Width) maxWidth = stringSize.Width;
                    if (maxHeight < stringSize.Height) maxHeight = stringSize.Height;
                }

                var textSize = new SizeF(maxWidth, maxHeight * strings.Length);

                Rectangle curRect;
                int startX = aBounds.X;
                int startY = aBounds.Y;
                if (sFormat.LineAlignment != StringAlignment.Near)
                {
                    if (sFormat.LineAlignment == StringAlignment.Center)
                        startY += (int)((aBounds.Height - textSize.Height) / 2);
                    else
                        startY += (int)(aBounds.Height - textSize.Height);
                }
                curRect = new Rectangle(startX, startY, aBounds.Width, (int)maxHeight);
                curRect.Height = (int)maxHeight;
                for (int i = 0; i < strings.Length; ++i)
                {
                    gr.DrawString(strings[i], aFont, aTextBrush, curRect, sFormat);
                    curRect.Y += (int)maxHeight;
                }
            }
        }

        /// <summary>
        /// Draws text split into lines with regarding alignment and margins
        /// </summary>
        /// <param name="gr">Graphics for draw</param>
        /// <param name="aBounds">Bounds for draw</param>
        /// <param name="sText">Drawing text</param>
        /// <param name="aFont">Drawing font for text</param>
        /// <param name="aForeColor">Color of text</param>
        /// <param name="anAlignment">Alignment for draw</param>
        /// <param name="aWrapMode">Text wrapping mode - <see cref="TextWrappingModes"/></param>
        /// <param name="aMargins">Margins to aBounds</param>
        public static void DrawText(Graphics gr, Rectangle aBounds, string sText, Font aFont, Color aForeColor, Alignment anAlignment, TextWrappingModes aWrapMode, Margins aMargins)
        {
            // Example: width 200 with left margin 10 and right margin 5 becomes 185, drawn 10
            // pixels further right. Nothing clamps the result; a width of zero or less makes the
            // called overload draw nothing.
            aBounds.Width = aBounds.Width - (aMargins.Right + aMargins.Left);
            aBounds.Height = aBounds.Height - (aMargins.Bottom + aMargins.Top);
            aBounds.X = aBounds.X + aMargins.Left;
            aBounds.Y = aBounds.Y + aMargins.Top;
            DrawText(gr, aBounds, sText, aFont, aForeColor, anAlignment, aWrapMode);
        }

        /// <summary>
        /// Draws text with the given wrapping mode: Auto wraps into lines, NoWrap draws the text's own
        /// lines unwrapped, Shorten keeps the lines that fit aBounds and ends a cut text with "...".
        /// </summary>
        public static void DrawText(Graphics gr, Rectangle aBounds, string sText, Font aFont, Color aForeColor, Alignment anAlignment, TextWrappingModes aWrapMode)
        {
            if (sText == null || sText.Length <= 0 || aBounds.Width <= 0) return;
            // Auto is the plain wrapping overload.
            if (aWrapMode == TextWrappingModes.Auto)
            {
                DrawText(gr, aBounds, sText, aFont, aForeColor, anAlignment);
                return;
            }
            string[] lines;
            // NewLine is normalised first, so both "\r\n" and "\n" end a line; lines are not
            // wrapped to the width.
            if (aWrapMode == TextWrappingModes.NoWrap)
                lines = sText.Replace(System.Environment.NewLine, "\n").Split('\n');
            else
            {
                // Every mode other than Auto and NoWrap takes this shortening branch.
                bool bCut;
                // A null result (no wrapped lines) becomes an empty array.
                lines = WrapText(gr, aFont, sText, aBounds.Size, GeneralBreakingStrings, out bCut) ?? new string[0];
                // When the height fits no row, the first wrapped line is still shown and treated
                // as cut.
                if (lines.Length == 0 && sText.Length > 0)
                {
                    lines = new string[] { WrapText(gr, aFont, sText, aBounds.Width, GeneralBreakingStrings)[0] };
                    bCut = true;
                }
                // Trailing whitespace is trimmed, then characters are dropped from the end until
                // the line plus "..." is no wider than the bounds. Example: "Quarterly" might
                // become "Quart...". If no character fits, the line is just "...".
                if (bCut && lines.Length > 0)
                {
                    string last = lines[lines.Length - 1].TrimEnd();
                    while (last.Length > 0 && gr.MeasureString(last + "...", aFont).Width > aBounds.Width)
                        last = last.Substring(0, last.Length - 1);
                    lines[lines.Length - 1] = last + "...";
                }
            }
            DrawText(gr, aBounds, lines, aFont, aForeColor, anAlignment);
        }

        /// <summary>
        /// Top/Middle/Bottom set LineAlignment to Near/Center/Far, and Left/Center/Right set
        /// Alignment the same way. An unlisted value keeps a new StringFormat's defaults, and the
        /// caller must dispose the result.
        /// </summary>
        private static StringFormat GetStringFormat(Alignment anAlignment)
        {
            StringFormat sFormat = new StringFormat();

            switch (anAlignment)
            {
                case Alignment.TopLeft:
                    sFormat.LineAlignment = StringAlignment.Near;
                    sFormat.Alignment = StringAlignment.Near;
                    break;
                case Alignment.TopCenter:
                    sFormat.LineAlignment = StringAlignment.Near;
                    sFormat.Alignment = StringAlignment.Center;
                    break;
                case Alignment.TopRight:
                    sFormat.LineAlignment = StringAlignment.Near;
                    sFormat.Alignment = StringAlignment.Far;
                    break;

                case Alignment.MiddleLeft:
                    sFormat.LineAlignment = StringAlignment.Center;
                    sFormat.Alignment = StringAlignment.Near;
                    break;
                case Alignment.MiddleCenter:
                    sFormat.LineAlignment = StringAlignment.Center;
                    sFormat.Alignment = StringAlignment.Center;
                    break;
                case Alignment.MiddleRight:
                    sFormat.LineAlignment = StringAlignment.Center;
                    sFormat.Alignment = StringAlignment.Far;
                    break;

                case Alignment.BottomLeft:
                    sFormat.LineAlignment = StringAlignment.Far;
                    sFormat.Alignment = StringAlignment.Near;
                    break;
                case Alignment.BottomCenter:
                    sFormat.LineAlignment = StringAlignment.Far;
                    sFormat.Alignment = StringAlignment.Center;
                    break;
                case Alignment.BottomRight:
                    sFormat.LineAlignment = StringAlignment.Far;
                    sFormat.Alignment = StringAlignment.Far;
                    break;
            }
            return sFormat;
        }

        /// <summary>
        /// Splits at every ordinal occurrence of toSplit, dropping the separators and keeping empty
        /// pieces, and returns at least one element. Example: "a/b/" split at "/" gives "a", "b",
        /// "". toSplit must be non-empty, because an empty separator matches at index 0 forever.
        /// </summary>
        private static string[] SplitString(string source, string toSplit)
        {
            List<string> strs = new List<string>();
            string rest = source;
            int index = rest.IndexOf(toSplit, StringComparison.Ordinal);
            while (index > -1)
            {
                strs.Add(rest.Substring(0, index));
                rest = rest.Remove(0, index + toSplit.Length);
                index = rest.IndexOf(toSplit, StringComparison.Ordinal);
            }

            strs.Add(rest);
            return strs.ToArray();
        }

        /// <summary>
        /// Cuts the text at backslashes, which are removed, then wraps each piece with WrapTextNew.
        /// </summary>
        private static string[] ReformatString(Graphics gr, Font aFont, string sText, int nMaxWidth, string[] breakingStrings)
        {
            List<string> exitStrings = new List<string>();

            sText.Replace("\\", String.Empty);
            string[] sTmpArr;
            // The check reads the shared GeneralBreakingStrings, not the breakingStrings argument,
            // so the backslash split follows that array's contents whichever list the caller
            // passed.
            if (IsBreakLineDefined("\\", GeneralBreakingStrings)) // means if there is defined default GeneralBreakingStrings which includes / or \ character
            {
                sTmpArr = SplitString(sText, "\\");
            }
            else
                sTmpArr = new string[] { sText };

            foreach (string sTmpItem in sTmpArr)
            {
                string[] newFormatedStrings = WrapTextNew(gr, aFont, sTmpItem, nMaxWidth, breakingStrings);
                exitStrings.AddRange(newFormatedStrings);
            }

            return exitStrings.ToArray();
        }

        /// <summary>
        /// Exact ordinal string equality, so "\n" does not match "\r\n"; an empty array gives
        /// false.
        /// </summary>
        private static bool IsBreakLineDefined(string separator, string[] arrayOfBreakingStringes)
        {
            foreach (string breakingChar in arrayOfBreakingStringes)
            {
                if (breakingChar == separator)
                {
                    return true;
                }
            }

            return false;
        }

        // this function wraps the text if the width of label is more then nMaxWidth
        private static string[] WrapTextNew(Graphics gr, Font aFont, string sText, int nMaxWidth, string[] breakingStrings)
        {
            SizeF aOriginalSize = gr.MeasureString(sText, aFont);
            // Strictly narrower returns the text unchanged with its break characters kept; a text
            // exactly nMaxWidth wide is wrapped.
            if (aOriginalSize.Width < nMaxWidth) // (label_width is smaller than wrapping position    
                return new string[] { sText };

            // sets the type of break string (di, atd...)
            foreach (string breakString in breakingStrings)
            {
                // Example: with GeneralBreakingStrings, "a/b&c" becomes "a b c" before the word
                // split.
                if (breakString != " ")
                {
                    sText = sText.Replace(breakString, " ");
                }
            }

            string[] words = sText.Split(new char[] { ' ' }); // splits the text into words
            // The capacity divides by nMaxWidth, so a zero width throws DivideByZeroException.
            List<string> exitText = new List<string>(sText.Length / nMaxWidth);
            string sTmpText = string.Empty;

            foreach (string word in words)
            {
                if (word.Length > 0)
                {
                    // The candidate is measured with a joining space even for the first word, so
                    // that word's fit test includes a space's width.
                    SizeF sTmpSize = gr.MeasureString(sTmpText + " " + word, aFont);
                    if (sTmpSize.Width < nMaxWidth)
                    {
                        // Only the very first word of the text is stored without a leading space.
                        if (exitText.Count == 0 && sTmpText.Length == 0)
                        {
                            sTmpText = word;
                        }
                        else
                        {
                            sTmpText = sTmpText + " " + word;
                        }
                    }
                    else
                    {
                        // Character splitting runs only when nothing is pending, i.e. the
                        // over-wide word would start the line. A word moved to a new line by the
                        // else branch below is kept whole.
                        if (sTmpText == string.Empty) // text is empty and second cycle
                        {
                            string sRest = word;

                            bool firstWord = false;
                            do
                            {
                                string sPart = string.Empty;
                                // Characters are added while the part stays no wider than
                                // nMaxWidth, so a part may reach the limit exactly.
                                for (int j = 0; j < sRest.Length; j++)
                                {
                                    SizeF tmpSize = gr.MeasureString(sPart + sRest[j], aFont);
                                    if (tmpSize.Width > nMaxWidth)
                                        break;
                                    sPart = sPart + sRest[j];
                                }
                                // If even one character is too wide, the whole space-replaced text
                                // is returned as one line and the lines gathered so far are
                                // dropped.
                                if (sPart.Length == 0) return new string[] { sText };
                                exitText.Add(sPart);
                                sRest = sRest.Remove(0, sPart.Length);

                                SizeF textSize = gr.MeasureString(sRest, aFont);
                                // Example: if 10 characters fit and the word has 25, parts of 10
                                // and 10 are emitted and the 5-character rest becomes the pending
                                // line, which can take following words.
                                if (textSize.Width <= nMaxWidth)
                                    firstWord = true;
                            } while (!firstWord);

                            sTmpText = sRest;
                        }
                        else
                        {
                            exitText.Add(sTmpText);
                            sTmpText = word;
                        }
                    }
                }
            }

            // The pending line is emitted last unless empty, so an all-space piece can yield no
            // lines.
            if (sTmpText != string.Empty) exitText.Add(sTmpText);
            return exitText.ToArray();
        }

        /// <summary>
        /// Uses the same backslash split as ReformatString, then FineSplitTextByBreakStrings, which
        /// keeps the text's own characters.
        /// </summary>
        private static string[] SplitTextByBreakStrings(Graphics gr, Font aFont, string sText, int nMaxWidth, string[] breakingStrings)
        {
            List<string> exitStrings = new List<string>();

            string[] sTmpArr;
            if (IsBreakLineDefined("\\", GeneralBreakingStrings))
            {
                sTmpArr = SplitString(sText, "\\");
            }
            else
                sTmpArr = new string[] { sText };

            foreach (string sTmpItem in sTmpArr)
            {
                string[] newFormatedStrings = FineSplitTextByBreakStrings(gr, aFont, sTmpItem, nMaxWidth, breakingStrings);
                exitStrings.AddRange(newFormatedStrings);
            }

            return exitStrings.ToArray();
        }

        // This function returns the texts as an array
        private static string[] FineSplitTextByBreakStrings(Graphics gr, Font aFont, string sText, int nMaxWidth, string[] breakingStrings)
        {
            SizeF aOriginalSize = gr.MeasureString(sText, aFont);
            if (aOriginalSize.Width < nMaxWidth) // (label_width is smaller than wrapping position    
                return new string[] { sText };

            // Split always returns at least one token, so items[0] below exists.
            string[] items = Split(sText, trimChars);
            List<string> resultText = new List<string>();
            int index = 0;
            StringBuilder line = new StringBuilder();
            bool isLineStart = true;

            do
            {
                // A space is added for the fit test but not appended; whitespace tokens from Split
                // supply the real spacing. Widths are truncated, so 99.8 counts as 99 and fits a
                // limit of 100.
                SizeF lineSize = gr.MeasureString(line.ToString() + (isLineStart ? items[index] : " " + items[index]), aFont);
                // The first token of a line is always taken, even if it alone is too wide.
                if ((int)lineSize.Width < nMaxWidth || isLineStart)
                {
                    line.Append(items[index]);
                    index++;
                    if (isLineStart)
                    {
                        // Leading whitespace is removed, so a whitespace token that starts a line
                        // becomes empty.
                        TrimStartWhiteSpaceCharacters(line);
                        SizeF startSize = gr.MeasureString(line.ToString(), aFont);
                        // An over-wide start is cut by moving characters from its end to remainder
                        // until the line fits or one character is left. Each fitting piece is
                        // emitted, and remainder becomes the line until nothing is left. Example:
                        // 25 characters with 10 fitting give 10, 10 and 5, leaving the line empty.
                        if ((int)startSize.Width > nMaxWidth)
                        {
                            StringBuilder remainder = new StringBuilder();
                            do
                            {
                                // move characters from the end of the line to the remainder until the line fits
                                while ((int)gr.MeasureString(line.ToString(), aFont).Width > nMaxWidth && line.ToString().Length > 1)
                                {
                                    string lineText = line.ToString();
                                    remainder.Insert(0, lineText.Substring(lineText.Length - 1, 1));
                                    line.Remove(lineText.Length - 1, 1);
                                }

                                resultText.Add(line.ToString());
                                line.Remove(0, line.Length);
                                line.Append(remainder.ToString());
                                // The line now holds exactly remainder's text, so this empties
                                // remainder.
                                remainder.Remove(0, line.Length);
                            } while (line.Length > 0);
                        }
                        // Reached only when isLineStart is true, so this sets it to false.
                        isLineStart = !isLineStart;
                    }
                }
                else
                {
                    // The token is not consumed; the next pass retries it as the start of a new
                    // line.
                    resultText.Add(line.ToString());
                    line.Remove(0, line.Length);
                    isLineStart = true;
                }
            } while (index < items.Length);

            // The last line is added even when empty, e.g. after a character split consumed it.
            resultText.Add(line.ToString());
            return resultText.ToArray();
        }

        /// <summary>
        /// Returns true for the four characters in whiteSpaceChars.
        /// </summary>
        private static bool IsItOnBreakStrings(char sCharacter)
        {
            foreach (var trimChar in whiteSpaceChars)
            {
                if (trimChar == sCharacter)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Strips in place, stopping at the first non-whitespace character or when the builder is
        /// empty.
        /// </summary>
        private static void TrimStartWhiteSpaceCharacters(StringBuilder sText)
        {
            while (sText.Length > 0 && IsItOnBreakStrings(sText[0]))
            {
                sText.Remove(0, 1);
            }
        }

        /// <summary>
        /// Supplies GeneralBreakingStrings' newline entry, so that array holds the running
        /// platform's NewLine.
        /// </summary>
        private static string FetchNewLineCharacter()
        {
            return System.Environment.NewLine;
        }

        // This function splits string to items, by defined array of break characters
        private static string[] Split(string str, char[] breakingChars)
        {
            List<string> retStrArray = new List<string>();
            int startIndex = 0;
            while (true)
            {
                int index = str.IndexOfAny(breakingChars, startIndex);
                if (index == -1)
                {
                    retStrArray.Add(str.Substring(startIndex));
                    return retStrArray.ToArray();
                }

                string brokenString = str.Substring(startIndex, index - startIndex);
                char breakingChar = str.Substring(index, 1)[0];

                if (Char.IsWhiteSpace(breakingChar))
                {
                    retStrArray.Add(brokenString);
                    retStrArray.Add(breakingChar.ToString());
                }
                else
                {
                    retStrArray.Add(brokenString + breakingChar);
                }

                // Moves past the single break character, so the next search starts right after it.
                startIndex = index + 1;
            }
        }
    }
}
