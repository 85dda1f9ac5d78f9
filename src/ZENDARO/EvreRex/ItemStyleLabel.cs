namespace EvreRex
{
#region REF
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Collections.Generic;
	using EvreRex.Common.Layout;
	using EvreRex.Common;
#endregion

#region item style label

	/// <summary>
	/// Provides text (or label) row item style capability
	/// </summary>
	public class ItemStyleLabel : ItemStyle
	{
		/// <summary>
		/// Set by Dispose(bool). From then on the Font getter throws ObjectDisposedException.
		/// </summary>
		private bool	m_isDisposed;	
		private string	m_text			= "";
		/// <summary>
		/// Each instance starts with its own font. ShouldSerializeFont treats 8 pt Regular as the
		/// default and checks only size and style, not the family.
		/// </summary>
		private Font	m_font			= new Font("Tahoma", 8, FontStyle.Regular);
		private Color	m_ForeColor		= SystemColors.ControlText;
		private bool	m_TextWrapEnabled = true;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemStyleLabel"/> class
		/// </summary>
		public ItemStyleLabel()
		{}

		// we need copy constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemStyleLabel"/> class
		/// </summary>
		/// <param name="original">original object used to initialize this one</param>
		public ItemStyleLabel( ItemStyleLabel original ) : base( original )
		{
			// copy the rest
			this.DisplayMember = original.DisplayMember;
			// Cloning gives the copy its own Font, so disposing either style later cannot dispose
			// the other's font. The Font setter disposes the default font the copy was created
			// with.
			this.Font  = (Font)original.Font.Clone();
			
			this.ForeColor     = original.ForeColor;
			this.Text          = original.Text;
			this.TextWrapEnabled = original.TextWrapEnabled;
		}

#region data properties region

		/// <summary>
		/// Specifies whether the <see cref="Font"/> should be dispose in #Dispose method.
		/// Default value - true
		/// </summary>
		[Browsable(true)]
		[Description("Static property - specifies, whether the font should be disposed on ItemStyle disposing.")]
		[Category("Behavior")]
		public static bool DisposeFont
		{
			get { return m_disposeFont; }
			set { m_disposeFont = value; }
		}
		/// <summary>
		/// Static, so it applies to every ItemStyleLabel at once, including ones already created.
		/// </summary>
		private static bool m_disposeFont = true;

		/// <summary>
		/// Gets or sets the text associated with this row item
		/// It can be either a static text or a selection from any object, containing Text property
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Specifies the text font associated with this row item.")]
		public string Text
		{
			get{
				return m_text;
			}			
			set
			{
				// Strings compare by value, so assigning equal text raises no event.
				if (m_text != value)
				{
					m_text = value;
					this.OnPropertyChanged( new PropertyChangedEventArgs("Text") );
				}
			} 
		}

		/// <summary>
		/// Gets a value indicating whether the Text property should be persisted
		/// </summary>
		protected virtual bool ShouldSerializeText()
		{
			// A null Text is not equal to "" and is therefore persisted.
			return !"".Equals(Text);
		}
	
		/// <summary>
		/// Resets the Text property to its default value
		/// </summary>
		protected virtual void ResetText()
		{
			this.Text = "";
		}

#endregion


#region ui properties

		/// <summary>
		/// Gets or sets the text font associated with this row item.
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Gets or sets the text font associated with this row item.")]
		public Font Font
		{
			get
			{
				if (m_isDisposed)
					throw new ObjectDisposedException("ItemStyleLabel");

				return m_font;
			}
			
			set 
			{
				// When DisposeFont is true, the previous font is disposed as soon as a different one
				// is assigned. A font passed here should then not be used elsewhere after it has been replaced.
				if (ReferenceEquals(m_font, value) == false)
				{
					if (m_font != null && DisposeFont)
						m_font.Dispose();

					m_font = value;
					this.OnPropertyChanged( new PropertyChangedEventArgs("Font") );
				}
			} 
		}

		/// <summary>
		/// Gets a value indicating whether the Font property should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializeFont()
		{
			return (this.Font.Size != 8.0F) || (this.Font.Style != FontStyle.Regular);
		}
	
		/// <summary>
		/// Gets or sets the foreground color for the label
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Specifies the label's fore color.")]
		public Color ForeColor
		{
			get { return this.m_ForeColor; }
			set
			{
				if (this.m_ForeColor != value)
				{
					this.m_ForeColor = value;
					this.OnPropertyChanged( new PropertyChangedEventArgs("ForeColor") );
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ForeColor property should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializeForeColor()
		{
			return this.ForeColor != SystemColors.ControlText;
		}

		/// <summary>
		/// Resets the ForeColor property to its default value
		/// </summary>
		protected virtual void ResetForeColor()
		{
			this.ForeColor = SystemColors.ControlText;
		}

		/// <summary>
		/// Enables or disables text wrapping.
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Enables or disables the label text wrapping.")]
		public bool TextWrapEnabled
		{
			get {
				return this.m_TextWrapEnabled;
			}

			set 
			{
				// Raises PropertyChanged on every assignment, even when the value does not change.
				this.m_TextWrapEnabled = value;
				this.OnPropertyChanged( new PropertyChangedEventArgs("TextWrapEnabled") );
			}
		}

		/// <summary>
		/// Gets a value indicating whether the TextWrapEnabled property should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializeTextWrapEnabled()
		{
			return !this.TextWrapEnabled;
		}
	
		/// <summary>
		/// Resets the TextWrapEnabled property to its default value
		/// </summary>
		protected virtual void ResetTextWrapEnabled()
		{
			this.TextWrapEnabled = true;
		}

#endregion


#region methods

		/// <summary>
		/// Draws all the aspects of this item style at given offset
		/// </summary>
		/// <param name="gr">A <see cref="Graphics"/> object, where it should paint</param>
		/// <param name="anOffset">Offset to be used in drawing</param>
		public override void DrawInDesigner( Graphics gr, Point anOffset )
		{
			base.DrawInDesigner( gr, anOffset );
			this.FillItemBackground(gr, anOffset);
			this.DrawText( gr, this.Text, anOffset );
		}

		/// <summary>
		/// Draws all the aspects of this item style at given offset
		/// </summary>
		/// <param name="gr">A <see cref="Graphics"/> object, where it should paint</param>
		/// <param name="rowItem">The <see cref="RowItem"/>, where this item style is associata</param>
		/// <param name="anOffset">Offset to be used in drawing</param>
		/// <param name="pressed">Indicates, if drawing is pressed</param>
		public override void Draw( Graphics gr, RowItem rowItem, Point anOffset, bool pressed )
		{
			this.FillItemBackground(gr, anOffset);
			this.DrawText( gr, this.Text, anOffset );
			base.Draw( gr, rowItem, anOffset, pressed );
		}

		/// <summary>
		/// Nothing is drawn when the font is null or the text is null or empty. With wrapping on,
		/// WriteWrappedText lays the text out line by line. With wrapping off, a single DrawString
		/// call with NoWrap draws it into the bounds. The StringFormat is created here and disposed
		/// at the end.
		/// </summary>
		internal void DrawText( Graphics gr, string text, Point anOffset )
		{
			string t = text;
			// do not draw if there is no font
			if ( this.Font == null || t == null || t.Length == 0 )
				return;

			// Create string drawing rect
			StringFormat format = GetCurrentTextFormat();


			if ( this.TextWrapEnabled )
			{
				this.WriteWrappedText( gr, this.Font, t, 
					new Rectangle(Bounds.X + anOffset.X, Bounds.Y + anOffset.Y, Bounds.Width, Bounds.Height),
					format );
			}
			else
			{
				// Replaces all format flags. The alignment set by GetCurrentTextFormat is kept.
				format.FormatFlags = StringFormatFlags.NoWrap;
				SolidBrush textColor = PenBrushUtils.GetSolidBrush( this.ForeColor );
				
				gr.DrawString( t, Font, textColor,
					new Rectangle(Bounds.X + anOffset.X, Bounds.Y + anOffset.Y, Bounds.Width, Bounds.Height),
					format );
			}
 
			if ( format != null )
			{
				format.Dispose();
				format = null;
			}
		}

		/// <summary>
		/// Each line is drawn in its own strip, one tallest-measured-line high. Because every
		/// DrawString layout rect is only one line tall, vertical alignment is worked out here for
		/// the whole block. A zero width draws nothing.
		/// </summary>
		private void WriteWrappedText( Graphics gr, Font font, string s, Rectangle rect, StringFormat format )
		{
			if ( s == null || s.Length == 0 || rect.Width == 0 )
				return;

			SolidBrush textColor = new SolidBrush( this.ForeColor );
			string[] lines = WrapText( gr, font, s, rect.Width );

			// calculate the max size
			SizeF size = new SizeF(0,0);
			// strMaxHeight becomes the line pitch for every line, not just the tallest.
			float strMaxWidth = 0;
			float strMaxHeight = 0;

			for( int i = 0; i < lines.Length; i++ ) // calculate maximum used rect
			{
				size = gr.MeasureString( lines[i], font );

				if ( strMaxWidth < size.Width ) strMaxWidth = size.Width;
				if ( strMaxHeight < size.Height ) strMaxHeight = size.Height;
			}

			// total height of all lines
			SizeF strSize = new SizeF( strMaxWidth, strMaxHeight * lines.Length );

			Rectangle strRect;

			// adjust text vertical position
			int top  = rect.Y;
			int left = rect.X;

			// Example: rect height 40 and two lines of height 13 give 26. Center moves top down by
			// (40-26)/2 = 7, and Far moves it down by 14. Text taller than the rect gives a
			// negative shift, so the first lines start above the rect.
			if (format.LineAlignment != StringAlignment.Near)
			{
				if (format.LineAlignment == StringAlignment.Center)
					top += (int)((rect.Height - strSize.Height)/2);
				else
					top +=(int)(rect.Height - strSize.Height);
			}
			
			strRect = new Rectangle(left, top, rect.Width, (int) strMaxHeight );

			// Clipping region for text, in case it is still too long for the rect
			Region stringRegion = new Region(rect);
			// The clip confines lines that run below the rect or are wider than it. ResetClip
			// afterwards leaves the Graphics with no clip at all.
			gr.Clip = stringRegion;

			// One line at a time until you run out of room.
			// We don't need the layout rect, because already have clipping region
			strRect.Height = (int) strMaxHeight;

			for (int i=0; i < lines.Length; i++)
			{
				gr.DrawString(lines[i], font, textColor, strRect, format);
				strRect.Y += (int) strMaxHeight;
			}

			gr.ResetClip();
			stringRegion.Dispose();
			stringRegion = null;

			textColor.Dispose();
			textColor = null;
		}

		/// <summary>
		/// Splits the given text using the given token and returns an array of strings
		/// </summary>
		/// <param name="text">A string with the text to split</param>
		/// <param name="splitStr">A string with the token to split it with</param>
		/// <returns>A string array of the split text</returns>
		internal string[] SplitText( string text, string splitStr )
		{
			// Always returns at least one element. Example: "a\n\nb" split on "\n" gives "a", "",
			// "b". A trailing separator gives a trailing empty string, and empty text gives one
			// empty string.
			List<string> strings = new List<string>();

			int position1;

			string all = text;
			position1 = all.IndexOf(splitStr);

			while( position1 > -1 )
			{
				strings.Add( all.Substring(0, position1) );
				all = all.Remove(0, position1 + splitStr.Length);
				position1 = all.IndexOf(splitStr);
			}

			strings.Add( all );

			return strings.ToArray();
		}

		/// <summary>
		/// Wraps the given try to fit to the given width using given font
		/// </summary>
		/// <param name="gr">A <see cref="Graphics"/> object - the graphics context</param>
		/// <param name="font">A <see cref="Font"/> object - the font for the text to wrap</param>
		/// <param name="text">A string with the text to wrap</param>
		/// <param name="width">An integer - the width to fit text to</param>
		/// <returns>A word-wrapped string array.</returns>
		internal string[] WrapText( Graphics gr, Font font, string text, int width )
		{
			// Each paragraph becomes at least one line. An empty paragraph comes back from Wrap as
			// one empty line, so blank lines are kept.
			List<string> strings = new List<string>();

			// Convert Windows \r\n to \n (for spliting purposes)
			string wrap = text.Replace("\r\n", "\n");
        
			// split each paragraph up
			foreach( string aStr in this.SplitText( wrap, "\n" ) )
			{
				string[] wrapSplit = this.SubWrapText( gr, font, aStr, width );
				strings.AddRange( wrapSplit );
			}

			return strings.ToArray();
		}

		internal string[] SubWrapText( Graphics gr, Font font, string text, int width )
		{
			// Each tab-separated segment is wrapped on its own, so a tab starts a new line rather
			// than indenting.
			List<string> strings = new List<string>();

			// split each tab-character up
			foreach( string tabStr in this.SplitText( text, "\t" ) )
			{
				string[] wrapSplit = this.Wrap(gr, font, tabStr, width);
				strings.AddRange( wrapSplit );
			}

			return strings.ToArray();
		}

		/// <summary>
		/// Wraps the given text to fit to the given width using the given font
		/// </summary>
		/// <param name="gr">A <see cref="Graphics"/> object - the graphics context</param>
		/// <param name="font">A <see cref="Font"/> object - the font for the text to wrap</param>
		/// <param name="text">A string with the text to wrap</param>
		/// <param name="width">An integer - the width to fit text to</param>
		/// <returns>A word wrapped line string array</returns>
		internal string[] Wrap( Graphics gr, Font font, string text, int width )
		{
			// Text narrower than width is returned unchanged as a single line. The comparison is
			// strict, so text exactly width wide goes through word splitting.
			string[] words;
			List<string> strings;
            
			// if it fits on one line just return without processing
			SizeF size = gr.MeasureString( text, font );
			if( size.Width < width )
			{
				string[] retVal = new string[1];
				retVal[0] = text;
				return retVal;
			}

			// Replace CRLF, CR, LF, Tabs with spaces
			text = text.Replace('\n', ' ');
			text = text.Replace('\r', ' ');
			text = text.Replace('\t', ' ');
			// Two passes reduce runs of up to four spaces to one. Longer runs leave empty words,
			// which the loop below skips.
			text = text.Replace("  ", " ");
			text = text.Replace("  ", " ");

			// split the text into words
			words = text.Split(' ');

			// capacity - so that List doesn't have to dynamically grow too much (performance)
			strings = new List<string>(text.Length / width);
			string currentLine = string.Empty;

			foreach( string strTemp in words )
			{
				if ( strTemp.Length > 0 )
				{
					// against the strings total width
					if ( gr.MeasureString( currentLine + ' ' + strTemp, font ).Width < width )    
					{
						// Only the very first word goes in without a leading space.
						if (strings.Count == 0 && currentLine.Length == 0)
							currentLine = strTemp;
						else
							currentLine = currentLine + ' ' + strTemp;
					}
					else
					{
						// A word that alone is wider than width still gets its own line, unbroken.
						// The clip in WriteWrappedText trims it.
						if (currentLine.Length > 0)
							strings.Add( currentLine );
						currentLine = strTemp;
					}
				}
			} // for every word

			// The last line is added here only when it is not empty.
			if (currentLine != "")
			{
				strings.Add(currentLine);
			}

			return strings.ToArray();
		}

		/// <summary>
		/// Maps Alignment to StringFormat, with None meaning top-left. A value without a case keeps
		/// the StringFormat defaults, which are Near for both. The caller disposes the returned
		/// format.
		/// </summary>
		private StringFormat GetCurrentTextFormat()
		{
			StringFormat format = new StringFormat();
			switch (this.Alignment)
			{
				case Alignment.None:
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

		/// <summary>
		/// Makes the object to clone itself.
		/// </summary>
		/// <returns>A new <see cref="ItemStyleLabel"/> object</returns>
		public override object Clone()
		{
			return new ItemStyleLabel( this );
		}

	#region dispose

		/// <summary>
		/// Releases resources used by the itemstyle.
		/// </summary>
		/// <param name="bDisposing">true if managed AND native resources should be released</param>
		protected override void Dispose( bool bDisposing )
		{
			// m_isDisposed makes later calls skip the font release, while base.Dispose still runs
			// on each call. With DisposeFont false, the font is left for its owner to dispose.
			if (!m_isDisposed )
			{
				// release managed items when we're being called by
				// programmer's explicit call to Dispose()
				if( bDisposing && m_font != null && DisposeFont )
				{
					m_font.Dispose();
					m_font = null;
				}
				
				m_isDisposed = true;
			}

			base.Dispose( bDisposing );
		}
		#endregion

#endregion
	}

#endregion
}
