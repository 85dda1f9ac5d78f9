using System;

using System.Drawing;
using System.ComponentModel;

using EvreRex.Common.Layout;
using EvreRex.Common.TextRenderer;

namespace EvreRex
{
    /// <summary>
    /// Text item style: draws the row item's data as text in its own font, colour, alignment and
    /// wrapping, and owns its font according to the static DisposeFont flag.
    /// </summary>
    public class ItemStyleText : ItemStyle
    {
        public ItemStyleText()
        {
            // The font has to be cloned to someplace else, because otherwise it would modify
            // the default value for the font (if it is not assigned a value and then use ResetFont)
            mFont = (Font)m_defaultFont.Clone();
        }

        /// <summary>
        /// Copy constructor used by Clone; the font is cloned so that disposing one style never
        /// disposes the font of the other.
        /// </summary>
        public ItemStyleText(ItemStyleText original)
            : base(original)
        {
            Font = (Font)original.Font.Clone();
            ForeColor = original.ForeColor;
            FormatString = original.FormatString;
            TextWrapEnabled = original.TextWrapEnabled;
       
            DisplayMember = original.DisplayMember;
            Converter = original.Converter;
        }

        #region Properties

        private Font mFont;

        [Browsable(false)]
        public Converter<object, string> Converter;

        private bool mDisposed = false;

        /// <summary>
        /// Each instance has its own default font, used for the designer's default checks and for
        /// ResetFont, so all instances stay independent.
        /// </summary>
        private Font m_defaultFont = new Font(StringResources.LookupString(146894390), 8f, FontStyle.Regular);

        /// <summary>
        /// Shared by every ItemStyleText: it decides both here and in Dispose whether a replaced or
        /// owned font is disposed.
        /// </summary>
        private static bool s_disposeFont = true;
        [Browsable(true)]
        [Description("Gets or sets the text font associated with this row item.")]
        [Category("Appearance")]
        public Font Font
        {
            get
            {
                if (mDisposed)
                {
                    throw new ObjectDisposedException("Font");
                }
                return mFont;
            }

            // The old font is disposed before it is replaced while DisposeFont is true, so a font
            // given to this setter must not be shared with another style.
            set
            {
                if (mFont != value)
                {
                    if (mFont != null && DisposeFont)
                    {
                        mFont.Dispose();
                        mFont = null;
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
            // Compares size, style and name rather than the reference, because the font held is
            // always a clone of the default and never the same object.
            return
                this.Font.Size != m_defaultFont.Size ||
                this.Font.Style != m_defaultFont.Style ||
                this.Font.Name != m_defaultFont.Name;
        }

        /// <summary>
        /// Resets the property to its default value.
        /// </summary
        protected virtual void ResetFont()
        {
            this.Font = (Font)m_defaultFont.Clone();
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
            return this.ForeColor != SystemColors.ControlText;
        }

        /// <summary>
        /// Resets the property to its default value.
        /// </summary
        protected virtual void ResetForeColor()
        {
            this.ForeColor = SystemColors.ControlText;
        }


        private Color BackColor = Color.Transparent;

        private bool mTextWrapEnabled = true;

        [Description("Enables or disables the text wrapping.")]
        [Browsable(true)]
        [Category("Appearance")]
        public bool TextWrapEnabled
        {
            get
            {
                return mTextWrapEnabled;
            }
            set
            {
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
            // Wrapping is on by default, so only the false value is persisted.
            return TextWrapEnabled == false;
        }

        /// <summary>
        /// Resets the property to its default value.
        /// </summary
        protected virtual void ResetTextWrapEnabled()
        {
            this.TextWrapEnabled = true;
        }


        private string formatString = String.Empty;
        [Description("The string that is used to format the output text via String.Format(String, Object) method.")]
        [Browsable(true)]
        [Category("Data Binding")]
        public string FormatString
        {
            get { return formatString; }
            // Unlike the other properties this raises no PropertyChanged, so a change shows only
            // on the next repaint.
            set { formatString = value; }
        }

        /// <summary>
        /// Called from the designer to determine if the property should be persisted.
        /// </summary>
        /// <returns>true, if the value of the property differs from the default; otherwise false</returns>
        protected virtual bool ShouldSerializeFormatString()
        {
            return String.Empty.Equals(FormatString) == false;
        }

        /// <summary>
        /// Resets the property to its default value.
        /// </summary
        protected virtual void ResetFormatString()
        {
            this.FormatString = String.Empty;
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

            DrawText(gr, this.Name, anOffset);
        }

        /// <summary>
        /// Text source, in order: Converter, the string itself, an IFormatProvider with
        /// FormatString, FormatString alone, then ToString(); Name is used when there is no data.
        /// </summary>
        public override void Draw(Graphics gr, RowItem rowItem, Point offset, bool pressed)
        {
            FillItemBackground(gr, offset);

            string text = this.Name;
            try
            {
            if (rowItem != null && rowItem.Data != null)
            {
                if (Converter != null)
                {
                    text = Converter(rowItem.Data);
                }
                else if (rowItem.Data is string)
                {
                    text = rowItem.Data as string;
                }
                else if (rowItem.Data is IFormatProvider && FormatString != null && FormatString != string.Empty)
                {
                    text = string.Format(rowItem.Data as IFormatProvider, FormatString, rowItem.Data);
                }
                else if (FormatString != null && FormatString != string.Empty)
                {
                    text = string.Format(FormatString, rowItem.Data);
                }
                else
                {
                    text = rowItem.Data.ToString();
                }
            }
            }
            catch (FormatException)
            {
                // ignore invalid format
                return;
            }

            // FormatString is applied to the chosen text only when it was not already used
            // above, so a format given as "[{0}]" with data 5 gives "[5]".
            if (!string.IsNullOrEmpty(FormatString) && (rowItem == null || rowItem.Data == null || Converter != null || rowItem.Data is string))
            {
                try
                {
                    // Escape the caption text if format string is defined
                    text = string.Format(FormatString, text);
                }
                catch (FormatException)
                {
                    // ignore invalid format
                    return;
                }
            }

            StoreAndSetClipping(gr, offset);

            // Without a row item the offset is used as given.
            Point realOffset = rowItem != null ? new Point(offset.X - rowItem.Offset.X, offset.Y - rowItem.Offset.Y) : offset;

            // Evaluate text and then draw it
            DrawText(gr, text, realOffset);

            RestoreClipping(gr);

            base.Draw(gr, rowItem, offset, pressed);
        }

        internal void DrawText(Graphics e, string s, Point offset)
        {
            string text = s;
            if (Font == null || text == null || text.Length == 0)
            {
                return;
            }

            StringFormat format = GetStringFormat();

            if (TextWrapEnabled)
            {
                // With wrapping on, the StringFormat alignment is not used; TextWrapper receives
                // Alignment directly.
                TextWrapper.DrawText(e, new Rectangle(Bounds.X + offset.X, Bounds.Y + offset.Y, Bounds.Width, Bounds.Height), text, Font, ForeColor, Alignment);
            }
            else
            {
                // NoWrap replaces any other flags on the format; this is fine because
                // GetStringFormat sets none.
                format.FormatFlags = StringFormatFlags.NoWrap;

                // The brush comes from the shared cache in PenBrushUtils and must not be disposed
                // here.
                SolidBrush brush = PenBrushUtils.GetSolidBrush(this.ForeColor);
                e.DrawString(text, Font, brush, new Rectangle(Bounds.X + offset.X, Bounds.Y + offset.Y, Bounds.Width, Bounds.Height), format);
            }

            if (format != null)
            {
                format.Dispose();
                format = null;
            }
        }


        /// <summary>
        /// Maps EvreRex.Common.Layout.Alignment values
        /// used in the TouchList for text position properties
        /// to the flags used in System.Drawing.StringFormat
        /// </summary>
        /// <returns>mapped string format</returns>
        protected StringFormat GetStringFormat()
        {
            StringFormat format = new StringFormat();
            switch (Alignment)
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
            return new ItemStyleText(this);
        }
        #endregion Methods

        [Browsable(true)]
        [Category("Behavior")]
        [Description("Static property - specifies, whether the font should be disposed on ItemStyle disposing.")]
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
        /// The font is released only on explicit disposal and only while DisposeFont is true;
        /// mDisposed makes repeated calls harmless.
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
