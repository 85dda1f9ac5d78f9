/*
 * Holds the appearance settings of one toolbar item: image indices for its normal, selected and
 * highlighted states, text, alignments, margins, three fonts, three colors and a free tag. Every
 * setter except Tag raises PropertyChanged with the property name, so a host can react to each
 * edit. Changes made inside either Margins object are passed on as a PropertyChanged named
 * "InnerImmutable". The ShouldSerialize and Reset methods compare against static defaults, so the
 * designer writes only non-default values. The tool owns its fonts: a replaced font is disposed,
 * and Dispose releases the current ones.
 */
namespace EvreRex.ToolBar		
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using EvreRex.Common.Layout;
	
	[DesignTimeVisible(true)]
	public class Tool: INotifyPropertyChanged, IDisposable
	{
		public Tool()
		{
			Tag = new object();
			this.Enabled = true;
			font = new Font(fontFamily, fontSize, fontStyle);
			// Cloning gives the selected and highlighted fonts their own instances. Disposing one
			// of them in a setter or in Dispose therefore leaves the others usable.
			fontSelected = (Font)this.Font.Clone();
			fontHighlighted = (Font)this.Font.Clone();
			foreColor = foreColorValue;
			foreColorSelected = foreColorSelectedValue;
			foreColorHighlighted = foreColorHighlightedValue;
			textAlignment = textAlignmentValue;
			imageAlignment = imageAlignmentValue;
			imageMargins= new Margins(3, 3, 3, 3);
			textMargins= new Margins(3, 3, 3, 3);
			stretchImage = true;
            // Subscribes through the getters to the fields just assigned, because the setters
            // would also raise PropertyChanged.
            ImageMargins.PropertyChanged += ImmutableChanged; 
            TextMargins.PropertyChanged +=ImmutableChanged; 
            disposed = false;
        }

        /// <summary>
        /// These statics serve both as the construction defaults and as the reference for the
        /// ShouldSerialize methods. Changing one moves the default and also what counts as
        /// non-default.
        /// </summary>
        private static Alignment textAlignmentValue = Alignment.MiddleCenter;
        private static Alignment imageAlignmentValue = Alignment.MiddleLeft;
		private static string textValue = string.Empty;
		private static string fontFamily = "Segoe UI";

		private static float fontSize = 9;
		private static FontStyle fontStyle = FontStyle.Regular;
		private static Color foreColorValue = Color.White;
		private static Color foreColorSelectedValue = Color.Black;
		
		
		private bool enabled;
		private int imageIndex;
		private int imageSelectedIndex;
		private int imageHighlightedIndex;
		private bool stretchImage;
		private string text;
		private Alignment imageAlignment;
		private Alignment textAlignment;
		private Margins imageMargins;
		private Margins textMargins;
		private Font font;
		private Font fontSelected;
		private Font fontHighlighted;
		private Color foreColor;
		private Color foreColorSelected;
		private Color foreColorHighlighted;
		private Color foreColorHighlightedValue = Color.Black;
		private object tag;
		/// <summary>
		/// Makes Dispose(bool) run its release logic only once, however many times it is called.
		/// </summary>
		private bool disposed = false;
		
		[Description("Determines if SelectedToolIndexChanged event fires after click.")]
		[Browsable(true)]
		[Category("Behavior")]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			    OnPropertyChanged(new PropertyChangedEventArgs("Enabled"));      
			}
		}
		
		/// <summary>
		/// Enabled defaults to true, so only false is written by the designer.
		/// </summary>
		protected virtual bool ShouldSerializeEnabled()
		{
			return (!this.Enabled);
		}
		
		[Description("Specifies index for image from PngImageCollection.")]
		[Browsable(true)]
		[Category("Image")]
		public int ImageIndex
		{
			get
			{
				return imageIndex;
			}
			set
			{
				imageIndex = value;
			    OnPropertyChanged(new PropertyChangedEventArgs("ImageIndex"));
			}
		}
		
		/// <summary>
		/// Zero counts as the default here because the index field starts at zero.
		/// </summary>
		protected virtual bool ShouldSerializeImageIndex()
		{
			return (this.ImageIndex != 0);
		}
		
		[Description("Specifies which image from PngImageCollection should be painted if Tool is selected.")]
		[Browsable(true)]
		[Category("Image")]
		public int ImageSelectedIndex
		{
			get
			{
				return imageSelectedIndex;
			}
			set
			{
				imageSelectedIndex = value;
			    OnPropertyChanged(new PropertyChangedEventArgs("ImageSelectedIndex"));
			}
		}
		
		protected virtual bool ShouldSerializeImageSelectedIndex()
		{
			return (this.ImageSelectedIndex != 0);
		}
		
		[Description("Specifies which image from PngImageCollection should be painted if the Tool is highlighted.")]
		[Category("Image")]
		public int ImageHighlightedIndex
		{
			get
			{
				return imageHighlightedIndex;
			}
			set
			{
				imageHighlightedIndex = value;
			    OnPropertyChanged(new PropertyChangedEventArgs("ImageHighlightedIndex"));
			}
		}
		
		protected virtual bool ShouldSerializeImageHighlightedIndex()
		{
			return (this.ImageHighlightedIndex != 0);
		}
		
		[Description("Specifies if image should be resized to size of area for image.")]
		[Browsable(true)]
		[Category("Image")]
		public bool StretchImage
		{
			get
			{
				return stretchImage;
			}
			set
			{
				stretchImage = value;
			    OnPropertyChanged(new PropertyChangedEventArgs("StretchImage"));
			}
		}

		protected virtual bool ShouldSerializeStretchImage()
		{
			return !StretchImage;
		}
		
		[Description("Specifies text position in Text area.")]
		[Browsable(true)]
		[Category("Text")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Margins TextMargins
		{
			get
			{
				return textMargins;
			}
			set
			{
			    // The handler is removed from the old Margins before the field is replaced, so
			    // edits to that old object no longer raise InnerImmutable on this tool. A null
			    // value is accepted and leaves no subscription.
			    if (textMargins != null)
			    {
                    //remove handler from old value
			        textMargins.PropertyChanged -= ImmutableChanged;
			    }

				textMargins = value;

			    if (value != null)
			    {
                    //add handler to new value
			        textMargins.PropertyChanged += ImmutableChanged;
			    }

			    OnPropertyChanged(new PropertyChangedEventArgs("TextMargins"));
			}
		}

		/// <summary>
		/// Puts back the constructor's 3,3,3,3 margins. The old instance is unhooked and the new
		/// one hooked, so exactly one TextMargins object is being listened to afterwards.
		/// </summary>
		public virtual void ResetTextMargins()
		{
            if (textMargins != null)
            {
                //remove handler from old value
                textMargins.PropertyChanged -= ImmutableChanged;
            }

			textMargins = new Margins(3, 3, 3, 3);
            textMargins.PropertyChanged += ImmutableChanged;

            OnPropertyChanged(new PropertyChangedEventArgs("TextMargins"));
		}
		
		[Description("Defines text which should by displayed in Tool.")]
		[Browsable(true)]
		[Bindable(true)]
		[Category("Text")]
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			    OnPropertyChanged(new PropertyChangedEventArgs("Text"));
			}
		}
		
		/// <summary>
		/// Compares against the static textValue. The text field itself is not set by the
		/// constructor.
		/// </summary>
		protected virtual bool ShouldSerializeText()
		{
			return (this.Text != textValue);
		}
		
		[Description("Defines Image alignment within its area.")]
		[Browsable(true)]
		[Category("Image")]
		public Alignment ImageAlignment
		{
			get
			{
				return imageAlignment;
			}
			set
			{
				imageAlignment = value;
			    OnPropertyChanged(new PropertyChangedEventArgs("ImageAlignment"));
			}
		}
		
		protected virtual bool ShouldSerializeImageAlignment()
		{
			return (this.ImageAlignment != imageAlignmentValue);
		}
		
		[Description("Specifies image position within Tool's client area.")]
		[Browsable(true)]
		[Category("Image")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Margins ImageMargins
		{
			get
			{
				return imageMargins;
			}
			set
			{
			    // Does the same unhook-then-hook swap as TextMargins, so only the current
			    // ImageMargins relays its changes.
			    if (imageMargins != null)
			    {
                    //remove handler from old value
			        imageMargins.PropertyChanged -= ImmutableChanged;
			    }

				imageMargins = value;

			    if (value != null)
			    {
                    //add handler to new value
			        imageMargins.PropertyChanged += ImmutableChanged;
			    }

			    OnPropertyChanged(new PropertyChangedEventArgs("ImageMargins"));
			}
		}

		/// <summary>
		/// Does the same as ResetTextMargins, for the image area.
		/// </summary>
		public virtual void ResetImageMargins()
		{
            if (imageMargins != null)
            {
                //remove handler from old value
                imageMargins.PropertyChanged -= ImmutableChanged;
            }

			imageMargins = new Margins(3, 3, 3, 3);
            imageMargins.PropertyChanged += ImmutableChanged;

            OnPropertyChanged(new PropertyChangedEventArgs("ImageMargins"));
		}
		
		[Description("Define Text alignment in area for text.")]
		[Browsable(true)]
		[Category("Text")]
		public Alignment TextAlignment
		{
			get
			{
				return textAlignment;
			}
			set
			{
				textAlignment = value;
			    OnPropertyChanged(new PropertyChangedEventArgs("TextAlignment"));
			}
		}
		
		protected virtual bool ShouldSerializeTextAlignment()
		{
			return (this.TextAlignment != textAlignmentValue);
		}
		
		[Description("Defines the font used for drawing Text.")]
		[Browsable(true)]
		[Category("Text")]
		public Font Font
		{
			get
			{
				return font;
			}
			set
			{
				// A null value or the same instance is silently ignored. Otherwise the previous
				// font is disposed before it is replaced. Callers must not keep using the old Font
				// object, and the font passed in will be disposed by this tool later.
				if (font != value && value != null)
				{
					font.Dispose();
					font = value;
				    OnPropertyChanged(new PropertyChangedEventArgs("Font"));
				}
			}
		}
		
		protected virtual bool ShouldSerializeFont()
		{
			// Only the family name, size and style are compared. For example, Segoe UI 9 Bold
			// differs only in Style, so it returns true; a font differing only in unit would
			// return false.
			return (this.Font.Name != fontFamily || this.Font.Size != fontSize || this.Font.Style != fontStyle);
		}
		
		[Description("Defines the font used for drawing Text when tool is selected.")]
		[Browsable(true)]
		[Category("Text")]
		public Font FontSelected
		{
			get
			{
				return fontSelected;
			}
			set
			{
				if (fontSelected != value && value != null)
				{
					fontSelected.Dispose();
					fontSelected = value;
				    OnPropertyChanged(new PropertyChangedEventArgs("FontSelected"));
				}
			}
		}
		
		protected virtual bool ShouldSerializeFontSelected()
		{
			// Applies the same three-part test as ShouldSerializeFont, with the shared Segoe UI 9
			// Regular defaults.
			if (this.FontSelected.Name != fontFamily || this.FontSelected.Size != fontSize || this.FontSelected.Style != fontStyle)
				{
					return true;
				}
			
			return false;
		}
		
		[Description("Defines the font used for drawing the tool title, when the tool is highlighted.")]
		[Browsable(true)]
		[Category("Text")]
		public Font FontHighlighted
		{
			get
			{
				return fontHighlighted;
			}
			set
			{
				// Uses the same rule as the Font setter: null or the same instance is ignored, and
				// the previous highlighted font is disposed.
				if (fontHighlighted != value && value != null)
				{
					fontHighlighted.Dispose();
					fontHighlighted = value;
				    OnPropertyChanged(new PropertyChangedEventArgs("FontHighlighted"));
				}
			}
		}
		
		protected virtual bool ShouldSerializeFontHighlighted()
		{
			// Uses the same name, size and style comparison as the other two fonts.
			if (this.FontHighlighted.Name != fontFamily || this.FontHighlighted.Size != fontSize || this.FontHighlighted.Style != fontStyle)
				{
					return true;
				}
			
			return false;
		}
		
		[Description("Define color used for drawing Text.")]
		[Browsable(true)]
		[Category("Text")]
		public Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				foreColor = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ForeColor"));
			}
		}

		
		protected virtual bool ShouldSerializeForeColor()
		{
			// System.Drawing Color equality also compares the named or unnamed state.
			// Color.FromArgb(255, 255, 255) is therefore not equal to Color.White and is written
			// out.
			return (this.ForeColor != foreColorValue);
		}
		
		[Description("Define color used for drawing Text when tool is selected.")]
		[Browsable(true)]
		[Category("Text")]
		public Color ForeColorSelected
		{
			get
			{
				return foreColorSelected;
			}
			set
			{
				foreColorSelected = value;
			    OnPropertyChanged(new PropertyChangedEventArgs("ForeColorSelected"));
			}
		}
		
		protected virtual bool ShouldSerializeForeColorSelected()
		{
			return (this.ForeColorSelected != foreColorSelectedValue);
		}
		
		[Description("Define color used for drawing the title, when tool is selected.")]
		[Category("Text")]
		public Color ForeColorHighlighted
		{
			get
			{
				return foreColorHighlighted;
			}
			set
			{
				foreColorHighlighted = value;
			    OnPropertyChanged(new PropertyChangedEventArgs("ForeColorHighlighted"));
			}
		}
		
		protected virtual bool ShouldSerializeForeColorHighlighted()
		{
			// Compares against the instance field rather than a static, unlike ForeColor and
			// ForeColorSelected.
			return (this.ForeColorHighlighted != this.foreColorHighlightedValue);
		}
		
		[Description("User defined data.")]
		[Browsable(false)]
		[Category("Data")]
		public object Tag
		{
			get
			{
				return tag;
			}
			// Unlike every other setter, this raises no PropertyChanged. ShouldSerializeTag
			// returning false keeps the designer from ever writing the tag.
			set
			{
				tag = value;
			}
		}
		
		protected virtual bool ShouldSerializeTag()
		{
			return false;
		}
		
		public override string ToString()
		{
			// Returns the text as the display string, for example in designer lists. It returns
			// null until Text is assigned.
			return this.Text;
		}

        /// <summary>
        /// Edits to either margins object are reported under the single name "InnerImmutable", so a
        /// listener cannot tell from the event which margins changed.
        /// </summary>
        private void ImmutableChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("InnerImmutable")); 
        }

        #region INotifyPropertyChanged interface

        /// <summary>
        /// The explicit add and remove store subscribers in this private delegate. Removing a
        /// handler that was never added has no effect.
        /// </summary>
        private PropertyChangedEventHandler handlers;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { handlers += value; }
            remove { handlers -= value; }
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Handlers run synchronously inside the setter. If one throws, the exception reaches
            // the caller after the new value has already been stored.
            if (handlers != null)
                handlers(this, e);
        }

        #endregion

        #region IDisposable interface
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called from Dispose, with the flag true, the three fonts are disposed and set to
        /// null, so the font getters return null afterwards. When called from the finalizer, with
        /// the flag false, only the flag is set, because other managed objects may already be
        /// finalized.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (!this.disposed)
            {
                if (bDisposing)
                {
                    if (font != null)
                    {
                        font.Dispose();
                        font = null;
                    }
                    if (fontSelected != null)
                    {
                        fontSelected.Dispose();
                        fontSelected = null;
                    }
                    if (fontHighlighted != null)
                    {
                        fontHighlighted.Dispose();
                        fontHighlighted = null;
                    }
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called. It skips the managed release and just marks the
        /// tool as disposed.
        /// </summary>
        ~Tool()
        {
            this.Dispose(false);
        }
        #endregion IDisposable interface

    }
}
