using System;
using System.Drawing;
using System.ComponentModel;
using System.Resources;

using EvreRex.Common.Layout;
using EvreRex.Common.TextRenderer;

namespace EvreRex
{
	/// <summary>
	/// An example of editable item style. Its design is like item style using the text.
	/// </summary>
	public class EditableItemStyleText : EditableItemStyle
	{
		private Font m_InternalFont;
		private bool m_bDisposed;
		private Font m_Font = new Font("Tahoma", 8, FontStyle.Regular);
		private Color m_ForeColor = SystemColors.ControlText;
		private Color m_BackgroundColor = Color.White;
		private Color m_BorderColor = Color.Transparent;
		private bool m_bTextWrapEnabled = true;
		private string m_strFormatString = string.Empty;


		/// <summary>
		/// Initializes a new EditableItemStyleText class.
		/// </summary>
		public EditableItemStyleText()
		{
			// Clone so that disposing the internal font never affects the default template.
			m_InternalFont = (Font) m_Font.Clone();
		}


		/// <summary>
		/// Initializes a new EditableItemStyleText class by cloning its original.
		/// </summary>
		public EditableItemStyleText(EditableItemStyleText original) : base(original)
		{
			Font = (Font) original.Font.Clone();
			ForeColor = original.ForeColor;
			FormatString = original.FormatString;
			TextWrapEnabled = original.TextWrapEnabled;
			DisplayMember = original.DisplayMember;
			Converter = original.Converter;
		}



		#region Font Properties

		/// <summary>
		/// Gets or sets the text font associated with this row item.
		/// </summary>				
		[Description("Gets or sets the text font associated with this row item.")]
		[Browsable(true)]
		[Category("Appearance")]
		public Font Font
		{
			get
			{
				if (m_bDisposed)
					throw new System.ObjectDisposedException("ItemStyle");

				return m_InternalFont;
			}
			set
			{
				// Reference comparison. While DisposeFont is true, the previous font is disposed, so
				// the caller must not reuse it.
				if (m_InternalFont != value)
				{
					if (m_InternalFont != null && m_bDisposeFont)
						m_InternalFont.Dispose();

					m_InternalFont = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Font"));
				}
			}
		}

		protected virtual bool ShouldSerializeFont()
		{
			// Only size, style and name are compared against the default.
			return (this.Font.Size != m_Font.Size || 
				this.Font.Style != m_Font.Style ||
				this.Font.Name != m_Font.Name);
		}

		protected virtual void ResetFont()
		{
			this.Font = (Font) m_Font.Clone();
		}


		#endregion


		#region ForeColor Properties

		/// <summary>
		/// Gets or sets the text's fore color.
		/// </summary>		
		[Description("Gets or sets the text's fore color.")]
		[Browsable(true)]
		[Category("Appearance")]
		public Color ForeColor
		{
			get
			{
				return m_ForeColor;
			}
			set
			{
				if (m_ForeColor != value)
				{
					m_ForeColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ForeColor"));
				}
			}
		}

		protected virtual bool ShouldSerializeForeColor()
		{			
			return (this.ForeColor != SystemColors.ControlText);
		}

		protected virtual void ResetForeColor()
		{
			this.ForeColor = SystemColors.ControlText;
		}


		#endregion

		/// <summary>
		/// Enables or disables the text wrapping.
		/// </summary>		
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Enables or disables the text wrapping.")]
		public bool TextWrapEnabled
		{
			get
			{
				return m_bTextWrapEnabled;
			}
			set
			{
				m_bTextWrapEnabled = value;
				OnPropertyChanged(new PropertyChangedEventArgs("TextWrapEnabled"));
			}
		}

		protected virtual bool ShouldSerializeTextWrapEnabled()
		{
			return m_bTextWrapEnabled == false;
		}

		protected virtual void ResetTextWrapEnabled()
		{
			this.TextWrapEnabled = true;
		}

		/// <summary>
		/// The string that is used to format the output text via String.Format(String, Object) method.
		/// </summary>
		[Browsable(true)]
		[Category("Data Binding")]
		[Description("The string that is used to format the output text via String.Format(String, Object) method.")]
		public string FormatString
		{
			get
			{
				return m_strFormatString;
			}
			set
			{
				m_strFormatString = value;
			}
		}

		protected virtual bool ShouldSerializeFormatString()
		{
			return (String.Empty.Equals(this.FormatString)==false);
		}

		protected virtual void ResetFormatString()
		{
			this.FormatString = String.Empty;
		}




		/// <summary>
		/// Draws the name of the item in the designer.
		/// </summary>
		public override void  DrawInDesigner(Graphics gr, Point anOffset)
		{
			base.DrawInDesigner(gr, anOffset);
			FillItemBackground(gr, anOffset);

			DrawText(gr, Name, anOffset);
			
		}

		/// <summary>
		///		<para>Draws the RowItem's data using the style it is represented by.</para>
		/// </summary>
		/// <param name="offset">Used for scrolling the row content and lying it in update row.</param>		
		public override void Draw(Graphics gr, RowItem rowItem, Point offset, bool pressed)
		{
			FillItemBackground(gr, offset);
			// Priority is Converter, string value, FormatString with an IFormatProvider value,
			// FormatString, then ToString.
			string toDraw = Name; // Name is the default data!
			bool bFormatted = false;
			
			//Try to use the RowItem's data!
			try
			{
			if (rowItem != null)
				if (rowItem.Data != null)
				{
					if(Converter != null)
					{
						toDraw = Converter(rowItem.Data);					
					}
					else if (rowItem.Data is string)
					{
						toDraw = rowItem.Data as string;					
					} 
					else if (rowItem.Data is IFormatProvider && FormatString != null && FormatString != String.Empty)
					{
						IFormatProvider provider = rowItem.Data as IFormatProvider;
						toDraw = string.Format(provider, FormatString, new object[] {rowItem.Data});
						bFormatted = true;
					}
					else if (FormatString != null && FormatString != String.Empty)
					{
						toDraw = string.Format(FormatString, rowItem.Data);
						bFormatted = true;
					}
					else
					{
						toDraw = rowItem.Data.ToString();
					}
				}
			}
			catch(System.FormatException)
			{
				//FormatString is not valid - nothing is drawn.
				return;
			}
			
			// FormatString is applied to text that was not formatted yet.
			if(!bFormatted && FormatString != null && FormatString != String.Empty)
			{
				try
				{
					toDraw = string.Format(FormatString, toDraw);
				}
				catch(System.FormatException)
				{
					//FormatString is not valid - nothing is drawn.
					return;
				}
			}
			
            DrawText(gr, toDraw, offset);

			base.Draw(gr, rowItem, offset, pressed);
		}

		internal void DrawText(Graphics g, string Text, Point anOffset)
		{
			string toDraw = Text; 

			// Nothing is drawn for null or empty text.
			if (Font == null || toDraw == null || toDraw.Length == 0)
				return;

			StringFormat formatter = GetTextFormatter();


			if (TextWrapEnabled)
			{
				// Uses the whole Bounds, offset for scrolling, with no margins.
				TextWrapper.DrawText(g, new Rectangle(Bounds.X + anOffset.X, Bounds.Y + anOffset.Y, Bounds.Width, Bounds.Height),
					toDraw, Font, ForeColor, Alignment);
			}
			else
			{
				formatter.FormatFlags = StringFormatFlags.NoWrap;
				SolidBrush fontBrush = PenBrushUtils.GetSolidBrush(ForeColor);
				g.DrawString(toDraw, Font, fontBrush, new Rectangle(Bounds.X + anOffset.X, Bounds.Y + anOffset.Y, Bounds.Width, Bounds.Height), formatter);
			}

			if(formatter != null)
			{
				formatter.Dispose();
				formatter = null;
			}
		}



		private StringFormat GetTextFormatter() 
		{
			StringFormat formatter = new StringFormat();
			switch (this.Alignment)
			{
				case Alignment.TopLeft:
					formatter.LineAlignment = StringAlignment.Near;
					formatter.Alignment     = StringAlignment.Near;
					break;
				
				case Alignment.TopCenter:
					formatter.LineAlignment = StringAlignment.Near;
					formatter.Alignment     = StringAlignment.Center;
					break;
				   
				case Alignment.TopRight:
					formatter.LineAlignment = StringAlignment.Near;
					formatter.Alignment     = StringAlignment.Far;
					break;

				case Alignment.MiddleLeft:
					formatter.LineAlignment = StringAlignment.Center;
					formatter.Alignment     = StringAlignment.Near;
					break;
				
				case Alignment.MiddleCenter:
					formatter.LineAlignment = StringAlignment.Center;
					formatter.Alignment     = StringAlignment.Center;
					break;
				   
				case Alignment.MiddleRight:
					formatter.LineAlignment = StringAlignment.Center;
					formatter.Alignment     = StringAlignment.Far;
					break;

				case Alignment.BottomLeft:
					formatter.LineAlignment = StringAlignment.Far;
					formatter.Alignment     = StringAlignment.Near;
					break;
				   
				case Alignment.BottomCenter:
					formatter.LineAlignment = StringAlignment.Far;
					formatter.Alignment     = StringAlignment.Center;
					break;
				   
				case Alignment.BottomRight:
					formatter.LineAlignment = StringAlignment.Far;
					formatter.Alignment     = StringAlignment.Far;
					break;
			}

			return formatter;
		}

		/// <summary>
		/// Clones this object.
		/// </summary>
		/// <returns>A clone of this object.</returns>
		public override object Clone()
		{
			return new EditableItemStyleText(this);
		}


        #region Static Content
        /// <summary>
        /// Shared by all instances of this class.
        /// </summary>
        private static bool m_bDisposeFont = true;
		/// <summary>
		/// Static property - specifies, whether the font should be disposed on ItemStyle disposing.
		/// </summary>
		[Description("Static property - specifies, whether the font should be disposed on ItemStyle disposing.")]
		[Browsable(true)]
		[Category("Behavior")]
		public static bool DisposeFont
		{
			get
			{
				return m_bDisposeFont;
			}
			set
			{
				m_bDisposeFont = value;
			}
		}
		#endregion

		#region InternalFont Disposing

		protected override void Dispose(bool bDisposing)
		{
			// Dispose runs its body only once. The font is kept when DisposeFont is false.
			if (!m_bDisposed)
			{
				if (bDisposing && m_InternalFont != null && m_bDisposeFont)
				{
					m_InternalFont.Dispose();
					m_InternalFont = null; 
				}
				m_bDisposed = true;
			}
			base.Dispose(bDisposing);
		}

		#endregion

		[Browsable(false)]
		public Converter<object, string> Converter;
	}
}
