/*
 * Owner-drawn list that shows StringItem lines, each with its own text, font and colours. When a
 * text is wider than the control, AddItem word-wraps it into several items. FindMaxItemLength
 * measures how many characters fit, using pieces from SplitString. WordWrap then breaks the text
 * at that character count with help from BreakLine. Adding happens between BeginUpdate and
 * EndUpdate, so a batch is drawn once. OnDrawItem paints each item with its own background, font
 * and colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using OpenNETCF.Windows.FormsPlus;
using System.Diagnostics.Contracts;

namespace ZENDARO.Gui.Common.Components.TextViewer
{
    /// <summary>
    /// String Item
    /// </summary>
    public class StringItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StringItem()
        {
            // Defaults: a single space, bold Arial 10, system control-text colour and a light grey
            // background. The text constructor overrides only Text.
            Text = " ";
            Font = new Font("Arial", 10.0f, FontStyle.Bold);
            ForeColor = SystemColors.ControlText;
            BackgroundColor = Color.FromArgb(201, 201, 201);
        }

        public StringItem(String text)
            : this()
        {
            Text = text;
        }

        /// <summary>
        /// this is string property
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// this is color of text
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// this is font of text
        /// </summary>
        public Font Font { get; set; }

        /// <summary>
        /// this is background color of text.
        /// </summary>
        public Color BackgroundColor { get; set; }
    }

    public sealed class TextViewerList : OwnerDrawnList
    {
        #region Fields
        private const int DrawOffset = 4;
        private const String Newline = "\r\n";
        private static readonly char[] SplitChars = new[] { ' ', '-', '\t' };
        #endregion

        #region Constuctor & Destructors
        public TextViewerList()
        {
            Font = new Font("Arial", 16.0f, FontStyle.Regular);
            using (Graphics objGraphics = CreateGraphics())
            {
                // Row height is the larger of the measured height of "A" in Arial 16 and the base
                // ItemHeight, plus 2 pixels of spacing.
                ItemHeight = Math.Max((int)objGraphics.MeasureString("A", Font).Height, ItemHeight) + 2;
                ShowScrollbar = true;
                ScrollbarWidth = ScrollbarWidth * 2;
                objGraphics.Dispose();
            }
        }
        #endregion

        #region Proeprties

        public IList Items
        {
            get { return BaseItems;}
        }
        #endregion

        #region Operations
        public void AddItem(StringItem item, bool isClean)
        {
            BeginUpdate();
            try
            {
                // With isClean the list is emptied first, so the new item replaces everything.
                // Unlike the list overload, this one does not scroll back to the top.
                if (isClean) BaseItems.Clear();
                PerformWordWrapIfNeeded(item);
            }
            finally
            {
                EndUpdate();
            }
        }

        public void AddItem(List<StringItem> itemList, bool isClean)
        {
            BeginUpdate();
            try
            {
                if (isClean) BaseItems.Clear();
                foreach (var stringItem in itemList)
                {
                    PerformWordWrapIfNeeded(stringItem);
                }
                // After a clean reload the view returns to the first row. Appended batches keep
                // the current position.
                if(isClean) ShowTop();
            }
            finally
            {
                EndUpdate();
            }
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void ShowTop()
        {
            SelectedIndex = 0;
            EnsureVisible(SelectedIndex);
        }

        public void ShowMiddle()
        {
            // Integer division picks the middle row: with 7 items, index 3 is selected and
            // scrolled into view.
            SelectedIndex = Items.Count / 2;
            EnsureVisible(SelectedIndex);
        }

        public void ShowBottom()
        {
            SelectedIndex = Items.Count - 1;
            EnsureVisible(SelectedIndex);
        }

        #endregion

        #region Event Functions

        /// <summary>
        /// calculate max chars int the width.
        /// </summary>
        private int FindMaxItemLength(StringItem item, Graphics gObj)
        {
            // Adds SplitString pieces one at a time and measures the growing prefix. It stops at
            // the first prefix wider than the width minus half the scrollbar and 5 pixels, and
            // returns the character count of the last prefix that fit. If even the first piece is
            // too wide, it returns 0.
            int numberOfChars = 0;
            var strings = SplitString(item.Text, SplitChars);
            var strBuilder = new StringBuilder();
            for (var i = 0; i < strings.Length; i++)
            {
                strBuilder.Append(strings[i]);
                SizeF measureSize = gObj.MeasureString(strBuilder.ToString(), item.Font);
                if (measureSize.Width > Width - (ScrollbarWidth / 2) - (DrawOffset + 1))
                {
                    break;
                }
                numberOfChars = strBuilder.Length;
            }
            return numberOfChars;
        }

        /// <summary>
        /// Splits at spaces, hyphens and tabs while keeping every character. A hyphen stays
        /// attached to the word before it, and whitespace becomes its own piece. For example,
        /// "ab-cd ef" gives "ab-", "cd", " " and "ef", which concatenate back to the input.
        /// </summary>
        private String[] SplitString(String text, char[] splitChars)
        {
            var strings = new List<string>();
            int numberOfChars = 0;

            while(true)
            {
                int firstBreakIndex = text.IndexOfAny(splitChars, numberOfChars);
                if (firstBreakIndex == -1)
                {
                    strings.Add(text.Substring(numberOfChars));
                    break;
                }
                String currentString = text.Substring(numberOfChars, firstBreakIndex-numberOfChars);
                Char currentBreakChar = text.Substring(firstBreakIndex, 1)[0];
                if (Char.IsWhiteSpace(currentBreakChar))
                {
                    strings.Add(currentString);
                    strings.Add(currentBreakChar.ToString());
                }
                else
                {
                    strings.Add(currentString + currentBreakChar);
                }
                numberOfChars = firstBreakIndex + 1;
            }
            return strings.ToArray();
        }

        /// <summary>
        /// break string by using string(not char) as delimiter charaters
        /// </summary>
        private String WordWrap(String text, int width)
        {
            // Width is a character count, not pixels. Existing "\r\n" breaks are kept, and each
            // line longer than width is cut through BreakLine. Whitespace after each cut is
            // skipped, and every output line ends in "\r\n". A width below 1, such as a 0 from
            // FindMaxItemLength, returns the text unchanged.
            int pos, next;
            var sb = new System.Text.StringBuilder();

            // Lucidity check
            if (width < 1)
                return text;

            // Parse each line of text
            for (pos = 0; pos < text.Length; pos = next)
            {
                // Find end of line
                int eol = text.IndexOf(Newline, pos);

                if (eol == -1){next = eol = text.Length;}
                else{next = eol + Newline.Length;}

                // Copy this line of text, breaking into smaller lines as needed
                if (eol > pos)
                {
                    do
                    {
                        int len = eol - pos;
                        // Cuts at the last whitespace that fits. For "hello world" with width 7,
                        // BreakLine returns 5, giving "hello". The space is then skipped, and
                        // "world" fits on the next line.
                        if (len > width) len = BreakLine(text, pos, width);
                        sb.Append(text, pos, len);
                        sb.Append(Newline);

                        // Trim whitespace following break
                        pos += len;
                        while (pos < eol && Char.IsWhiteSpace(text[pos]))pos++;

                    } while (eol > pos);
                }
                else{sb.Append(Newline);}	// Empty line
            }
            return sb.ToString();
        }

        /// <summary>
        /// Scans backwards from position max - 1 for whitespace, then past that whitespace run, and
        /// returns the length of the text before it. A line with no whitespace in the first max
        /// characters is cut hard at max.
        /// </summary>
        private  int BreakLine(String text, int pos, int max)
        {
            // Find last whitespace in line
            int i = max - 1;
            while (i >= 0 && !Char.IsWhiteSpace(text[pos + i])) i--;

            // If no whitespace found, break at maximum length
            if (i < 0)return max;

            // Find start of whitespace
            while (i >= 0 && Char.IsWhiteSpace(text[pos + i])) i--;

            // Return length of text before whitespace
            return i + 1;
        }

        private void PerformWordWrapIfNeeded(StringItem item)
        {
            using (Graphics gObj = CreateGraphics())
            {
                // The first check measures the whole text against the full control width. The
                // per-character fit inside FindMaxItemLength is stricter, because it also
                // subtracts the scrollbar and draw margins.
                if (gObj.MeasureString(item.Text, item.Font).Width > Width)
                {
                    int maxCharLength = FindMaxItemLength(item, gObj);
                    string wordWrappedString = WordWrap(item.Text, maxCharLength);
                    // Splitting on the characters '\r' and '\n' produces empty strings between
                    // each pair. These, together with whitespace-only lines, are skipped in the
                    // loop below.
                    var parsedString = wordWrappedString.Split(Environment.NewLine.ToCharArray());

                    foreach (var stringItem in parsedString)
                    {
                        if(stringItem.Trim() == "") continue;
                        // Wrapped lines copy ForeColor and Font from the source item.
                        // BackgroundColor is not copied, so they keep the StringItem default grey.
                        Items.Add(new StringItem() { ForeColor = item.ForeColor, Font = item.Font, Text = stringItem });
                    }
                }
                else
                {
                    Items.Add(item);
                }
                gObj.Dispose();
            }
        }

        protected override void OnDrawItem(object sender, OpenNETCF.Windows.FormsPlus.DrawItemEventArgs e)
        {
            // The text is inset 4 pixels from the left and 2 from the top of the row, while the
            // background fills the whole row in the item's own colour.
            Rectangle r = e.Bounds;
            r.X += DrawOffset;
            r.Y += 2;

            if (Items != null)
            {
                var currentItem = (StringItem)Items[e.Index];
                e.DrawBackground(currentItem.BackgroundColor);
                e.Graphics.DrawString(currentItem.Text, currentItem.Font, new SolidBrush(currentItem.ForeColor), r);
            }
            base.OnDrawItem(sender, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The base selects the row under the tap: the first row shown plus the tap's Y over
            // the row height. With ItemHeight 20, Y = 45 selects the third row shown.
            base.OnMouseDown(e);
            // Repaints the list so that the row just selected by the base is redrawn.
            Invalidate();
        }

        protected override object BuildItemForRow(object row)
        {
            // Throws for every call. Items reach this list only as StringItem objects added
            // through Items.
            throw new NotSupportedException();
        }

        #endregion
    }
}
