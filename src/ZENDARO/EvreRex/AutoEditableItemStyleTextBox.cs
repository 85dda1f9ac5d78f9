using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;

using EvreRex.Common.Layout;
using EvreRex.Common.TextRenderer;
using EvreRex.RoundTextBox;

namespace EvreRex
{
	/// <summary>
	/// An item style for inline text editing purposes. When item is clicked in TouchList (when SelectedRowIndex is not -1), the editing textbox with text "Name" appears. After editing is finished, the text is stored in RowItem's Data member.
	/// </summary>
	public class AutoEditableItemStyleTextBox : AutoEditableItemStyle
	{
		/// <summary>
		/// Owned by this style: the Font setter and Dispose dispose it, so it must never be the
		/// same object as m_Font.
		/// </summary>
		private Font m_InternalFont;
		private bool m_bDisposed;
		/// <summary>
		/// Template for the default font. It is only cloned and compared against, never handed out,
		/// so it stays usable after the internal font is disposed.
		/// </summary>
		private Font m_Font = new Font("Tahoma", 8, FontStyle.Regular);
		private Color m_ForeColor = SystemColors.ControlText;
		private Color m_TextBoxBackColor = Color.White;
        private Color m_TextBoxBorderColor = Color.Transparent;
		private bool m_bTextWrapEnabled = true;
		private string m_strFormatString = string.Empty;

		private Margins m_marginsEdit = new Margins(4,4,4,4);  


		/// <summary>
		/// Initializes a new AutoEditableItemStyleTextBox class.
		/// </summary>
		public AutoEditableItemStyleTextBox()
		{
			// Clone so that replacing or disposing the internal font leaves the default template
			// intact for ShouldSerializeFont and ResetFont.
			m_InternalFont = (Font) m_Font.Clone();
			Alignment = Alignment.MiddleLeft;
			// The edit control must exist before ResetColors and ApplyTextBoxStyle. The colour
			// setters do nothing while EditControl is null, and ApplyTextBoxStyle casts and writes
			// to it.
			EditControl = new RoundTextBox.RoundTextBox();
			ResetColors();
			ApplyTextBoxStyle();
			RegisterTextBoxEvents(EditControl as RoundTextBox.RoundTextBox);
		}

		/// <summary>
		/// Initializes a new AutoEditableItemStyleTextBox class by cloning its original.
		/// </summary>
		public AutoEditableItemStyleTextBox(AutoEditableItemStyleTextBox original) : base(original)
		{
			EditControl = new RoundTextBox.RoundTextBox();
			Font = (Font) original.Font.Clone();
			Alignment = Alignment.MiddleLeft;
			ForeColor = original.ForeColor;
			FormatString = original.FormatString;
			TextWrapEnabled = original.TextWrapEnabled;
			DisplayMember = original.DisplayMember;
			Margin = original.Margin;

			// The text box colours live only on the edit control, so they can be copied only after
			// it has been created and registered.
			ApplyTextBoxStyle();
			RegisterTextBoxEvents(EditControl as RoundTextBox.RoundTextBox);

			TextBoxBackColor = original.TextBoxBackColor;
			TextBoxBorderColor = original.TextBoxBorderColor;
			TextBoxSelectionColor = original.TextBoxSelectionColor;
			Converter = original.Converter;
		}

		#region TextBox Properties

		/// <summary>
		/// Gets or sets the background color of the editing RoundTextBox.
		/// </summary>				
		[Category("Editing TextBox")]
		[Browsable(true)]
		[Description("Gets or sets the background color of the editing RoundTextBox.")]
		public Color TextBoxBackColor
		{
			get
			{
				if (EditControl != null)
				{
					// Reads the focused colour; the setter keeps the normal and focused colours
					// equal.
					return (EditControl as RoundTextBox.RoundTextBox).BackColorFocused;
				}
				return Color.Empty;
			}
			set
			{
				if (EditControl != null)
				{
					// Any other kind of edit control leaves the value unchanged.
					if (EditControl is RoundTextBox.RoundTextBox)
					{
						(EditControl as RoundTextBox.RoundTextBox).BackColor = value;
						(EditControl as RoundTextBox.RoundTextBox).BackColorFocused = value;
					}
				}
			}
		}

		protected virtual bool ShouldSerializeTextBoxBackColor()
		{
			return TextBoxBackColor != Color.White;
		}

		protected virtual void ResetTextBoxBackColor()
		{
			TextBoxBackColor = Color.White;
		}


		/// <summary>
		/// Gets or sets the color of the border around the editing textbox.
		/// </summary>
		[Description("Gets or sets the color of the border around the editing textbox.")]
		[Category("Appearance")]
		[Browsable(true)]
		public System.Drawing.Color TextBoxBorderColor
		{
			get
			{
				if (EditControl != null)
				{
					return (EditControl as RoundTextBox.RoundTextBox).BorderColorFocused;
				}
				return Color.Empty;
			}
			set
			{
				if (EditControl != null)
				{
					if (EditControl is RoundTextBox.RoundTextBox)
					{
						(EditControl as RoundTextBox.RoundTextBox).BorderColor = value;
						(EditControl as RoundTextBox.RoundTextBox).BorderColorFocused = value;
					}
				}
			}
		}

		protected virtual bool ShouldSerializeTextBoxBorderColor()
		{
			return TextBoxBorderColor != Color.Gray;
		}

		protected virtual void ResetTextBoxBorderColor()
		{
			TextBoxBorderColor = Color.Gray;
		}


		/// <summary>
		/// Gets or sets the color of the selected text background in editing textbox.
		/// </summary>
		[Description("Gets or sets the color of the selected text background in editing textbox.")]
		[Browsable(true)]
		[Category("Appearance")]
		public System.Drawing.Color TextBoxSelectionColor
		{
			get
			{
				if (EditControl != null)
				{
					return (EditControl as RoundTextBox.RoundTextBox).SelectionColor;
				}
				return Color.Empty;
			}
			set
			{
				if (EditControl != null)
				{
					if (EditControl is RoundTextBox.RoundTextBox)
					{
						(EditControl as RoundTextBox.RoundTextBox).SelectionColor = value;
					}
				}
			}
		}

		protected virtual bool ShouldSerializeTextBoxSelectionColor()
		{
			return TextBoxSelectionColor != Color.Gray;
		}

		protected virtual void ResetTextBoxSelectionColor()
		{
			TextBoxSelectionColor = Color.Gray;
		}

		/// <summary>
		/// Gets or sets the margin of the text from the bounds.
		/// </summary>		
		[Description("Gets or sets the margin of the text from the bounds.")]
		[Browsable(true)]
		[Category("Appearance")]
		public Margins Margin
		{
			get
			{
				return m_marginsEdit;
			}
			set
			{
				// Only a real change of some side restyles the text box and raises
				// PropertyChanged.
				if ( (Margin.Bottom != value.Bottom) || (Margin.Top != value.Top) || (Margin.Left != value.Left) || (Margin.Right != value.Right))
				{
					m_marginsEdit = value;
				    ApplyTextBoxStyle();
					OnPropertyChanged(new PropertyChangedEventArgs("Margin"));
				}
			}
		}

		/// <summary>
		/// Four on every side is the default set by the field initialiser.
		/// </summary>
		protected virtual bool ShouldSerializeMargin()
		{
			return (Margin.Bottom != 4) || (Margin.Top != 4) || (Margin.Left != 4) || (Margin.Right != 4);
		}

		protected virtual void ResetMargin()
		{
			Margin.Top = 4;
			Margin.Bottom = 4;	
			Margin.Left = 4;
			Margin.Right = 4;
		}


		#endregion

		/// <summary>
		/// The RowItem's data. This member can be used to gets some data from RowItem that should be edited, or can be set by some default data - in both cases the value is set to editing control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object EditData
		{
			get
			{
				return EditControl.Text;
			}
			set
			{
				// Non-string values are ignored and the edit text is left as it was.
				if (value is string)
				{
					EditControl.Text  = value as string;
				}
			}
		}


		#region Font Properties

		/// <summary>
		/// Gets or sets the text font associated with this row item.
		/// </summary>				
		[Browsable(true)]
		[Description("Gets or sets the text font associated with this row item.")]
		[Category("Appearance")]
		public Font Font
		{
			get
			{
				if (m_bDisposed)
					throw new ObjectDisposedException("ItemStyle");

				return m_InternalFont;
			}
			set
			{
				// Reference comparison: assigning the current instance again neither disposes it
				// nor raises the event.
				if (m_InternalFont != value)
				{
					// While DisposeFont is true, the setter takes ownership of the new font and
					// disposes the one it replaces.
					if (m_InternalFont != null && m_bDisposeFont)
						m_InternalFont.Dispose();

					m_InternalFont = value;
					ApplyTextBoxStyle();
					OnPropertyChanged(new PropertyChangedEventArgs("Font"));
				}
			}
		}

		protected virtual bool ShouldSerializeFont()
		{
			// Only size, style and name count as a difference from the default, so unit or charset
			// changes are not serialised.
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
		[Category("Appearance")]
		[Browsable(true)]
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
					ApplyTextBoxStyle();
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


		private Rectangle GetEditTextRectangle()
		{
			Rectangle b = this.Bounds;
			// Insets Bounds by Margin, moving the top edge up by one and growing the height by
			// one. Bounds (0,0,100,30) with margins 4 gives (4,3,92,23).
			return new Rectangle(b.X + Margin.Left, Bounds.Y + Margin.Top-1, Bounds.Width - Margin.Left - Margin.Right, Bounds.Height - Margin.Top - Margin.Bottom+1);
		}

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
		[Description("The string that is used to format the output text via String.Format(String, Object) method.")]
		[Browsable(true)]
		[Category("Data Binding")]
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


		#region Editing Event Handlers

		private void RegisterTextBoxEvents(RoundTextBox.RoundTextBox control)
		{
			control.KeyDown += TextEventHandler;
			control.LostFocus += FocusLostHandler;
			control.HandleCreated += HandleCreatedHandler;
		}

		private void HandleCreatedHandler(object sender, System.EventArgs e)
		{
			ApplyTextBoxStyle();
		}

		/// <summary>
		/// Losing focus counts as confirming the edit, the same as Return.
		/// </summary>
		private void FocusLostHandler(object sender, System.EventArgs e)
		{
			OnEditingFinished(new EditingEventArgs(EditingFinishedType.Save));
		}
		
		private void TextEventHandler(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				OnEditingFinished(new EditingEventArgs(EditingFinishedType.Save));
				return;
			}

			if (e.KeyCode == Keys.Escape)
			{
				OnEditingFinished(new EditingEventArgs(EditingFinishedType.Discard));
				return;
			}
		}

		#endregion
        

        private void ApplyTextBoxStyle()
        {
	        RoundTextBox.RoundTextBox control = EditControl as RoundTextBox.RoundTextBox;
			control.Font = Font;
			control.ForeColor = ForeColor;
			control.BackColor = TextBoxBackColor;
			control.BackColorFocused = TextBoxBackColor;
			control.BorderColor = TextBoxBorderColor;
			control.BorderColorFocused = TextBoxBorderColor;
			control.SelectionColor = TextBoxSelectionColor;
			// Square corners, so the text box lines up with the rectangular row.
			control.Radius = 0;
			// Copied into a new Margins so the text box does not share this style's instance.
			control.Margins = new Margins(Margin);
        }

		#region ResetToDefault Methods

		/// <summary>
		/// Indicates whether the alignment member differs from its default value.
		/// </summary>
		protected override bool ShouldSerializeAlignment()
		{
			return (this.Alignment != Alignment.MiddleLeft);
		}

		/// <summary>
		/// Resets the alignment member to its default value.
		/// </summary>
		protected override void ResetAlignment()
		{
			this.Alignment = Alignment.MiddleLeft;
		}
	

		#endregion
		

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
			// The priority order is Converter, then a string value, then FormatString with an
			// IFormatProvider value, then FormatString, then ToString. The first that applies
			// wins.
			string toDraw = Name; // Name is the default data!
			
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
					}
					else if (FormatString != null && FormatString != String.Empty)
					{
						toDraw = string.Format(FormatString, rowItem.Data);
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
			
			// FormatString is applied here only when the data above was not already formatted
			// with it.
			if(!String.IsNullOrEmpty(FormatString) && (rowItem == null || rowItem.Data == null || Converter != null || rowItem.Data is string))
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

			// Null or empty text draws nothing.
			if (Font == null || toDraw == null || toDraw.Length == 0)
				return;

			StringFormat formatter = GetTextFormatter();


			// The wrapping path uses TextWrapper with Alignment directly. The StringFormat is used
			// only by DrawString.
			if (TextWrapEnabled)
			{
				TextWrapper.DrawText(g, new Rectangle(GetEditTextRectangle().X + anOffset.X, GetEditTextRectangle().Y + anOffset.Y, GetEditTextRectangle().Width, GetEditTextRectangle().Height),
					toDraw, Font, ForeColor, Alignment);
			}
			else
			{
				formatter.FormatFlags = StringFormatFlags.NoWrap;
				SolidBrush fontBrush = PenBrushUtils.GetSolidBrush(ForeColor);
				g.DrawString(toDraw, Font, fontBrush, new Rectangle(GetEditTextRectangle().X + anOffset.X, GetEditTextRectangle().Y + anOffset.Y, GetEditTextRectangle().Width, GetEditTextRectangle().Height), formatter);
			}

			if(formatter != null)
			{
				formatter.Dispose();
				formatter = null;
			}
		}


		/// <summary>
		/// Resets the member's color to default.
		/// </summary>
		private void ResetColors()
		{
			ResetTextBoxBackColor();
			ResetTextBoxBorderColor();
			ResetTextBoxSelectionColor();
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
			return new AutoEditableItemStyleTextBox(this);
		}


		#region Static Content
		/// <summary>
		/// Static: it applies to every instance of this style at once.
		/// </summary>
		private static bool m_bDisposeFont = true;
		/// <summary>
		/// Static property - specifies, whether the font should be disposed on ItemStyle disposing.
		/// </summary>
		[Category("Behavior")]
		[Browsable(true)]
		[Description("Static property - specifies, whether the font should be disposed on ItemStyle disposing.")]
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
			// Guards against disposing twice. When DisposeFont is false, the font is left to its
			// other holders.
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

		/// <summary>
		/// When set, takes precedence over FormatString and string handling in Draw.
		/// </summary>
		[Browsable(false)]
		public Converter<object, string> Converter;
	}
}
