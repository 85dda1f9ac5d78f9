/*
 * Renders a row item's value as text. Draw takes the item's Data, or the style's Name when there
 * is no data, passes it through FormatString and hands it to DrawText. DrawText either draws one
 * unwrapped line with a cached brush, or breaks the text into lines through WrapText, SplitText
 * and Wrap and stacks those lines inside Bounds according to Alignment. GetStringFormat turns
 * Alignment into the StringFormat that both paths use for horizontal placement. The style owns its
 * font, which is disposed when it is replaced and on Dispose unless the shared static DisposeFont
 * is turned off.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.ComponentModel;

using EvreRex.Common.Layout;

namespace EvreRex
{
    public class ItemStyleToString : ItemStyle
    {
        public ItemStyleToString()
        {}

        /// <summary>
        /// Copies the base style first and then every text setting. The font is cloned so that the
        /// copy and the original never hold one Font that either of them may dispose. Assigning
        /// Font here goes through the setter, so the default font made by the field initializer is
        /// disposed when DisposeFont is on.
        /// </summary>
        public ItemStyleToString(ItemStyleToString original)
            : base(original)
        {
            this.DisplayMember = original.DisplayMember;
            this.Font = (Font)original.Font.Clone();
            this.ForeColor = original.ForeColor;
            this.FormatString = original.FormatString;
            this.TextWrapEnabled = original.TextWrapEnabled;
        }

        #region Properties

        private bool mDisposed = false;

        /// <summary>
        /// Default font for a new style, built at size 8 with regular style; ShouldSerializeFont
        /// compares against exactly those two values.
        /// </summary>
        private Font mFont = new Font(StringResources.LookupString(146894390), 8f, FontStyle.Regular);

        /// <summary>
        /// Backing field for DisposeFont. It is static, so it is shared by every ItemStyleToString,
        /// and it is separate from the flag that ItemStyleText keeps for itself.
        /// </summary>
        private static bool s_disposeFont = true;
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Gets or sets the text font associated with this row item.")]
        public Font Font
        {
            get
            {
                // There is no disposed check here. After Dispose with DisposeFont on, this returns
                // null, and DrawText then draws nothing.
                return mFont;
            }
            // As in ItemStyleText, the old font is disposed only while DisposeFont is true.
            set
            {
                // Assigning the instance already held does nothing, so that font is not disposed
                // and then stored again. PropertyChanged is raised only when the reference
                // actually changes.
                if (mFont != value)
                {
                    if (mFont != null && DisposeFont)
                    {
                        mFont.Dispose();
                    }
                    mFont = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Font"));
                }
            }
        }

        /// <summary>
        /// Called from the designer to determine if the property should be persisted.
        /// </summary>
        /// <returns>true, if the value of the property differs from the default; otherwise false</returns>
        protected virtual bool ShouldSerializeFont()
        {
            // Only size and style are compared with the defaults, so a font that differs only in
            // family is not persisted. A null font is never persisted.
            return mFont != null && (mFont.Size != 8.0f || mFont.Style != FontStyle.Regular);
        }

        private Color mForeColor = SystemColors.ControlText;

        [Browsable(true)]
        [Category("Appearance")]
        [Description("Gets or sets the text's fore color.")]
        public Color ForeColor
        {
            get
            {
                return mForeColor;
            }
            set
            {
                if (mForeColor != value)
                {
                    mForeColor = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ForeColor"));
                }
            }
        }

        /// <summary>
        /// Called from the designer to determine if the property should be persisted.
        /// </summary>
        /// <returns>true, if the value of the property differs from the default; otherwise false</returns>
        protected virtual bool ShouldSerializeForeColor()
        {
            return mForeColor != SystemColors.ControlText;
        }

        private Color mSecondaryColor = Color.White;

        private Color BackColor = Color.Transparent;

        private bool mTextWrapEnabled = true;
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Enables or disables the text wrapping.")]
        public bool TextWrapEnabled
        {
            get
            {
                return mTextWrapEnabled;
            }
            set
            {
                // Unlike Font and ForeColor, this raises PropertyChanged on every assignment, even
                // when the value is unchanged.
                mTextWrapEnabled = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TextWrapEnabled"));
            }
        }


        /// <summary>
        /// Called from the designer to determine if the property should be persisted.
        /// </summary>
        /// <returns>true, if the value of the property differs from the default; otherwise false</returns>
        protected virtual bool ShouldSerializeTextWrapEnabled()
        {
            // Persisted only when false, because true is the default.
            return TextWrapEnabled == false;
        }

        private string formatString = String.Empty;
        [Browsable(true)]
        [Category("Data Binding")]
        [Description("The string that is used to format the output text via String.Format(String, Object) method.")]
        public string FormatString
        {
            get { return formatString; }
            // Setting the format raises no PropertyChanged, so listeners are not told when the
            // format changes.
            set { formatString = value; }
        }

        /// <summary>
        /// Called from the designer to determine if the property should be persisted.
        /// </summary>
        /// <returns>true, if the value of the property differs from the default; otherwise false</returns>
        protected virtual bool ShouldSerializeFormatString()
        {
            // Any value other than the empty string is persisted, null included.
            return String.Empty.Equals(formatString) == false;
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Draws the style in the TouchList designer.
        /// </summary>
        /// <param name="gr">The Graphics object to which the item will be drawn.</param>
        /// <param name="anOffset">The offset for row placement.</param>
        public override void DrawInDesigner(Graphics gr, Point anOffset)
        {
            base.DrawInDesigner(gr, anOffset);

            FillItemBackground(gr, anOffset);

            DrawText(gr, Name, anOffset);
        }

        /// <summary>
        /// Fills the background, picks the text, applies FormatString and then draws. The item's
        /// Offset is not applied here; the text is placed at the given offset plus Bounds.
        /// </summary>
        public override void Draw(Graphics gr, RowItem rowItem, Point offset, bool pressed)
        {
            FillItemBackground(gr, offset);

            string text = Name;
            // Data is shown through ToString. Without a row item, or when Data is null, the
            // style's Name is drawn instead.
            if (rowItem != null && rowItem.Data != null)
            {
                text = rowItem.Data.ToString();
            }

            // The chosen text, already a string, is the only format argument, so the format "{0}
            // kg" with Data 5 draws "5 kg". A format that refers to "{1}" throws FormatException,
            // which ends Draw before the text is drawn.
            if (!string.Empty.Equals(formatString))
            {
                try
                {
                    // Escape the caption text if format string is defined
                    text = string.Format(formatString, text);
                }
                catch (FormatException)
                {
                    // ignore invalid format
                    return;
                }
            }
            // base.Draw runs only after the text is drawn, so it is skipped whenever formatting
            // fails.
            DrawText(gr, text, offset);

            base.Draw(gr, rowItem, offset, pressed);
        }

        /// <summary>
        /// Shared by Draw and DrawInDesigner. It draws nothing when there is no font or when the
        /// text is null or empty.
        /// </summary>
        internal void DrawText(Graphics e, string s, Point offset)
        {
            string text = s;
            if (mFont == null || text == null || text.Length == 0)
            {
                return;
            }

            // A new StringFormat is built on each call and disposed at the end of this method.
            StringFormat format = GetStringFormat();

            if (mTextWrapEnabled)
            {
                // On the wrapped path, the private overload splits the text into lines and does
                // the vertical layout itself.
                DrawText(e, mFont, text, new Rectangle(Bounds.X + offset.X, Bounds.Y + offset.Y, Bounds.Width, Bounds.Height), format);
            }
            else
            {
                // Replacing the flags with NoWrap keeps the text on one line, cut at the edge of
                // the layout rectangle.
                format.FormatFlags = StringFormatFlags.NoWrap;

                // This brush comes from the shared PenBrushUtils cache, so it is not disposed
                // here.
                SolidBrush brush = PenBrushUtils.GetSolidBrush(this.mForeColor);
                e.DrawString(text, mFont, brush, new Rectangle(Bounds.X + offset.X, Bounds.Y + offset.Y, Bounds.Width, Bounds.Height), format);
            }

            if (format != null)
            {
                format.Dispose();
                format = null;
            }
        }

        /// <summary>
        /// Draws wrapped lines one below another inside r. Every line gets the same height, that of
        /// the tallest measured line, and the block's total height is that height times the line
        /// count. The early return on zero width also keeps Wrap from dividing by a zero width.
        /// </summary>
        private void DrawText(Graphics e, Font f, string s, Rectangle r, StringFormat format)
        {
            if (s == null || s.Length == 0 || r.Width == 0)
            {
                return;
            }

            // A brush of its own, disposed at the end, unlike the cached brush used on the
            // unwrapped path.
            SolidBrush brush = new SolidBrush(mForeColor);

            string[] lines = WrapText(e, f, s, r.Width);

            SizeF sizeOfOne = new SizeF(0f, 0f);
            float max = 0, height = 0;

            // Measures every line to find the widest and the tallest. Only the tallest height is
            // used below.
            for (int i = 0; i < lines.Length; i++)
            {
                sizeOfOne = e.MeasureString(lines[i], f);
                if (max < sizeOfOne.Width)
                {
                    max = sizeOfOne.Width;
                }
                if (height < sizeOfOne.Height)
                {
                    height = sizeOfOne.Height;
                }
            }

            // The size we need for drawing the whole lines
            SizeF realSize = new SizeF(max, height * lines.Length);

            Rectangle p1;
            int x = r.X;
            int y = r.Y;
            // Places the whole block vertically. For example, r.Height 40 with two lines of height
            // 13 gives a block of 26, so Center moves y down 7 and Far moves it down 14. A block
            // taller than r gives a negative shift, and the clip cuts off the overflow.
            if ((format.LineAlignment != StringAlignment.Near))
            {
                if (format.LineAlignment == StringAlignment.Center)
                {
                    y += (int)(((float)r.Height - realSize.Height) / 2);
                }
                else
                {
                    y += (int)((float)r.Height - realSize.Height);
                }
            }

            // Each line's rectangle spans the full width of r, so horizontal placement comes from
            // format.Alignment for each line.
            p1 = new Rectangle(x, y, r.Width, (int)height);
            Region r1 = new Region(r);
            // This replaces whatever clip the Graphics had. ResetClip below then leaves the
            // Graphics unclipped rather than restoring the earlier clip.
            e.Clip = r1;

            p1.Height = (int)height;
            for (int i = 0; i < lines.Length; i++)
            {
                e.DrawString(lines[i], f, brush, p1, format);
                // Lines step down by the truncated int height. A measured height of 13.6 advances
                // 13 per line, so the lines sit slightly closer together than measured.
                p1.Y += (int)height;
            }

            e.ResetClip();
            r1.Dispose();
            r1 = null;

            brush.Dispose();
            brush = null;
        }

        /// <summary>
        /// Cuts s at every occurrence of separator and keeps empty pieces, so "a|b|" with separator
        /// "|" gives "a", "b" and "". The last piece is always added, so a string without the
        /// separator comes back as one element.
        /// </summary>
        internal string[] SplitText(string s, string separator)
        {
            List<string> lines = new List<string>();

            string rest = s;
            for (int index = rest.IndexOf(separator); index > -1; index = rest.IndexOf(separator))
            {
                lines.Add(rest.Substring(0, index));
                rest = rest.Remove(0, index + separator.Length);
            }
            lines.Add(rest);

            return lines.ToArray();
        }

        /// <summary>
        /// Each paragraph is wrapped on its own and the lines are joined in order, so a paragraph
        /// break always starts a new line. An empty paragraph fits any positive width and yields
        /// one empty line.
        /// </summary>
        internal string[] WrapText(Graphics gr, Font f, string Text, int w)
        {
            List<string> tokens = new List<string>();

            // Ensure new lines are wrapped correctly and result in separated lines
            string enlargedText = Text.Replace(StringResources.LookupString(146894159), StringResources.LookupString(146894134));

            foreach (string block in SplitText(enlargedText, StringResources.LookupString(146894134)))
            {
                string[] textLines = SubWrapText(gr, f, block, w);
                tokens.AddRange(textLines);
            }

            return tokens.ToArray();
        }

        /// <summary>
        /// The whole paragraph is passed to Wrap, which packs its space-separated words greedily
        /// onto lines.
        /// </summary>
        internal string[] SubWrapText(Graphics gr, Font f, string Text, int w)
        {
            List<string> tokens = new List<string>();

            // The array holds only Text, so the loop body runs once and the result equals Wrap's
            // result.
            foreach (string token1 in new string[] { Text })
            {
                string[] wrappedText = Wrap(gr, f, token1, w);
                tokens.AddRange(wrappedText);
            }

            return tokens.ToArray();
        }

        /// <summary>
        /// Returns txt unchanged as one line when it already fits within width. Otherwise tabs and
        /// line breaks become spaces and the words are packed greedily: a word joins the current
        /// row while row, a space and the word together still measure narrower than width; if not,
        /// the row is closed and the word starts the next row.
        /// </summary>
        internal string[] Wrap(Graphics gr, Font f, string txt, int width)
        {
            // PRIMITIVNE ODSTRANENIE HTML TAG-OV Z DAT
            SizeF strViewSize = gr.MeasureString(txt, f);
            if (strViewSize.Width < width)
            {
                return new string[] { txt };
            }
            string text = txt.Replace('\n', ' ');
            text = text.Replace('\r', ' ');
            text = text.Replace('\t', ' ');
            text = text.Replace("<li>", "*");
            text = text.Replace("<br/>", "\n");

            // Splitting on spaces only, a run of spaces produces empty words, and the Length check
            // below skips them.
            string[] textExploded = text.Split(new char[] { ' ' });
            List<string> tokens = new List<string>(text.Length / width);
            string row = String.Empty;
            foreach (string substr in textExploded)
            {
                if (substr.Length > 0)
                {
                    // For example, with width 100, if " aa bb" measures 60 and " aa bb cc"
                    // measures 110, the rows are "aa bb" and "cc". The first word's measure
                    // includes a leading space, because row is still empty at that point.
                    if ((gr.MeasureString(row + " " + substr, f).Width) < width)
                    {
                        if ((tokens.Count == 0) && row.Length == 0)
                            row = substr;
                        else
                            row = row + " " + substr;
                    }
                    else
                    {
                        // A single word wider than width still becomes its own line, with no
                        // empty row before it when it is the first word.
                        if (row.Length > 0)
                            tokens.Add(row);
                        row = substr;
                    }
                }
            }

            // Adds the last open row, since rows are only closed when a following word does not
            // fit.
            if (row != String.Empty)
            {
                tokens.Add(row);
            }

            return tokens.ToArray();
        }

        /// <summary>
        /// Maps EvreRex.Common.Layout.Alignment values
        /// used in the TouchList for text position properties
        /// to the flags used in System.Drawing.StringFormat
        /// </summary>
        /// <returns>mapped string format</returns>
        private StringFormat GetStringFormat()
        {
            // Any Alignment value outside the nine cases keeps the StringFormat defaults, Near and
            // Near, which places the text at the top left. The caller owns the returned format and
            // must dispose it.
            StringFormat format = new StringFormat();
            switch(Alignment)
            {
                case Alignment.TopLeft:
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Near;
                    break;
                case Alignment.TopCenter:
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Center;
                    break;
                case Alignment.TopRight:
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Far;
                    break;
                case Alignment.MiddleLeft:
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Near;
                    break;
                case Alignment.MiddleCenter:
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Center;
                    break;
                case Alignment.MiddleRight:
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Far;
                    break;
                case Alignment.BottomLeft:
                    format.LineAlignment = StringAlignment.Far;
                    format.Alignment = StringAlignment.Near;
                    break;
                case Alignment.BottomCenter:
                    format.LineAlignment = StringAlignment.Far;
                    format.Alignment = StringAlignment.Center;
                    break;
                case Alignment.BottomRight:
                    format.LineAlignment = StringAlignment.Far;
                    format.Alignment = StringAlignment.Far;
                    break;
            }

            return format;
        }

        public override object Clone()
        {
            // Makes a deep copy through the copy constructor, with its own cloned font.
            return new ItemStyleToString(this);
        }
        #endregion Methods

        /// <summary>
        /// Static, so turning it off for one style turns it off for every ItemStyleToString. It
        /// governs both the Font setter and Dispose.
        /// </summary>
        public static bool DisposeFont
        {
            get
            {
                return s_disposeFont;
            }
            set
            {
                s_disposeFont = value;
            }
        }

        /// <summary>
        /// mDisposed makes the font release happen at most once, and the font is released only when
        /// bDisposing is true and DisposeFont is on. base.Dispose is reached on every call,
        /// repeated ones included.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            if (!mDisposed)
            {
                if (bDisposing)
                {
                    if (mFont != null && s_disposeFont)
                    {
                        mFont.Dispose();
                        mFont = null;
                    }
                }
                mDisposed = true;
            }

            base.Dispose(bDisposing);
        }
    }
}
