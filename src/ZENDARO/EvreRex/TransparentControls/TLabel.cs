/*
 * A label control drawn on a double-buffered surface in two layers. DrawBackGround paints the
 * background, either cleared to BackColor or filled as a rounded, bordered rectangle. Draw paints
 * the text, wrapped by TextWrapper inside TextBounds, which is the client area shrunk by the two
 * margins. Most appearance setters store a value only when it differs from the current one and
 * then ask the base class to redraw, so repeated assignments do no work. Each designer-visible
 * property has a ShouldSerialize/Reset pair that tells the Windows Forms designer which value
 * counts as the default. The obsolete horizontal and vertical alignment properties are views onto
 * the single nine-way TextAlignment value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using EvreRex.Common.TextRenderer;
using EvreRex.Common.Layout;
using System.Windows.Forms;

namespace EvreRex.TransparentControls
{
    [ToolboxBitmap("EvreRex.TransparentControls.TLabel.bmp")]
	public class TLabel : EvreRex.Common.DoubleBufferingControl
    {
        #region Private fields

        /// <summary>
        /// Horizontal inset in pixels, applied to both the left and right side of TextBounds; the
        /// constructor sets it to 4 through ResetMarginLeftRight.
        /// </summary>
        int marginLeftRight;
        /// <summary>
        /// Vertical inset in pixels, applied to both the top and bottom of TextBounds; the
        /// constructor sets it to 4 through ResetMarginTopBottom.
        /// </summary>
        int marginTopBottom;

        /// <summary>
        /// How TextWrapper shortens text that doesn't fit; it is passed straight to
        /// TextWrapper.DrawText in Draw.
        /// </summary>
        TextWrappingModes wrapperMode;

        /// <summary>
        /// Set once Dispose has run its release step, so a second Dispose call skips releasing
        /// components again.
        /// </summary>
        bool disposed = false;

        /// <summary>
        /// One of nine positions; the obsolete TextAlignHorizontal and TextAlignVertical properties
        /// read and write this same value through TextAlignment.
        /// </summary>
        Alignment textAlignment;
        Font font;
        /// <summary>
        /// Corner radius used by DrawBackGround; 0 together with a transparent border makes the
        /// background a plain Clear.
        /// </summary>
        int backgroundCorner;
        Color borderColor;
        /// <summary>
        /// Outline width passed to FillRoundedRect; it only matters when a border color or a radius
        /// is set.
        /// </summary>
        int borderWidth;

		/// <summary>
		/// Designer container released in Dispose; it may be null, which Dispose checks.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
        #endregion

        #region Public properties

        /// <summary>
        /// Fields are set directly first, then the Reset methods run through the property setters,
        /// so the Reset values win: textAlignment ends up MiddleLeft, not MiddleCenter, and both
        /// margins are 4. backgroundCorner stays 0, which differs from the default of 5 that
        /// ShouldSerializeBackgroundRadius compares against.
        /// </summary>
        public TLabel()
        {
            // Sets a default size
            Size = new Size(100, 20);
            // Goes through the overriding BackColor property, so its change check and redraw apply
            // already during construction.
            BackColor = Color.Transparent;
            borderColor = Color.Transparent;
            textAlignment = Alignment.MiddleCenter;
            backgroundCorner = 0;
            wrapperMode = TextWrappingModes.ThreeDots;
            borderColor = Color.Transparent;
            borderWidth = 1;
            disposed = false;

            ResetMarginLeftRight();
            ResetMarginTopBottom();
            ResetTextAlignment();
            // ResetText assigns the virtual ControlText, so a subclass override already decides
            // the starting text here; TLabelAnimated, for example, starts with its own name.
            ResetText();
            
        }

		#region Public Properties
		
		public override Color BackColor {
			get { return base.BackColor; }
			set {
				// Only a real change triggers a redraw; assigning the current color does nothing.
				if (value != base.BackColor) {
					base.BackColor = value;
					RedrawBackground();
				}
			}
		}
		
		protected virtual bool ShouldSerializeBackColor()
		{
			// Transparent is the constructor's value and the reset value, so only a visible back
			// color is written to designer code.
			return BackColor != System.Drawing.Color.Transparent;
		}
		protected virtual void ResetBackColor()
		{
			BackColor = System.Drawing.Color.Transparent;
		}
		
		
		public override Color ForeColor {
			get { return base.ForeColor; }
			set {
				// Same change check as BackColor; Draw skips painting text entirely while this
				// color is Transparent.
				if (value != base.ForeColor) {
					base.ForeColor = value;
					RedrawBackground();
				}
			}
		}

        #region Margins

        [Category("Appearance")]
        [Browsable(true), Description("Specifies the Top and Bottom margin for the text.")]
        public int MarginTopBottom
        {
            get { return marginTopBottom; }
            set
            {
                // No range check is made: the value goes straight into TextBounds and
                // MeasureStringEx, where it is subtracted twice from the height.
                if (marginTopBottom != value)
                {
                    marginTopBottom = value;
                    RedrawBackground();
                }
            }
        }
		
		protected virtual bool ShouldSerializeMarginTopBottom()
		{
			// 4 matches ResetMarginTopBottom, which the constructor calls, so a new label writes
			// no top/bottom margin to designer code.
			return !(MarginTopBottom == 4);
		}
        protected virtual void ResetMarginTopBottom()
        {
            MarginTopBottom = 4;
        }
		
        [Category("Appearance")]
        [Browsable(true), Description("Specifies the Left and the Right margin for the text.")]
        public int MarginLeftRight
        {
            get { return marginLeftRight; }
            set
            {
                // Same unchecked value: it is subtracted twice from the width in TextBounds and
                // MeasureStringEx.
                if (marginLeftRight != value)
                {
                    marginLeftRight = value;
                    RedrawBackground();
                }
            }
        }
		
		protected virtual bool ShouldSerializeMarginLeftRight()
		{
			// 4 matches ResetMarginLeftRight, which the constructor calls.
			return !(MarginLeftRight == 4);
		}
		
        protected virtual void ResetMarginLeftRight()
        {
            MarginLeftRight = 4;
        }
		
		#endregion
		
        [Category("Behavior")]
        [Browsable(true), Description("Specifies the mode how to wrap the text." )]
        public TextWrappingModes WrapperMode
        {
            get { return wrapperMode; }
            set
            {
                // Changing the mode only redraws; Draw hands it to TextWrapper.DrawText on the
                // next paint.
                if (wrapperMode != value)
                {
                    wrapperMode = value;
                    RedrawBackground();
                }
            }
        }
		
		protected virtual bool ShouldSerializeWrapperMode()
        {
            // ThreeDots is both the constructor's value and the reset value.
            return !(WrapperMode == TextWrappingModes.ThreeDots);
        }
		
        protected virtual void ResetWrapperMode()
        {
            WrapperMode = TextWrappingModes.ThreeDots;
        }

        #region Color + Alignment
		
		[Browsable(false)]
		[Obsolete("Obsolete, please use BackgroundOpacityPercent property instead.")]
		public byte BackColorOpacity
		{
			// Converts the base percent (0–100) to a 0–255 byte with truncation; for example 58
			// percent gives 58*255/100 = 147.9, returned as 147.
			get { return (byte)((float)base.BackgroundOpacityPercent*255/100); }
			set {
				// Converts back to a percent with truncation: 150 gives 150/255*100 ≈ 58.8, stored
				// as 58, so reading the property afterwards returns 147 rather than 150.
				base.BackgroundOpacityPercent = (byte)((float)value/255*100); 
				RedrawBackground(); 
			}
		}
		
		protected virtual bool ShouldSerializeBackColorOpacity()
		{
			// Never written by the designer; the opacity itself is held in
			// BackgroundOpacityPercent, which this property only converts.
			return false;
		}
		
        protected virtual void ResetBackColorOpacity()
        {
            // Through the setter's conversion 150 becomes 58 percent.
            BackColorOpacity = 150;
        }

        [Category("Appearance")]
        [Browsable(true), Description("Specifies the alignment of the text.")]
       
        public Alignment TextAlignment
        {
            get { return textAlignment; }
            set
            {
                // Every write to TextAlignment, including those from the obsolete alignment
                // properties below, passes this check and redraws at most once.
                if(textAlignment != value)
                {
                    textAlignment = value;
                    RedrawBackground();
                }
            }
        }
		
		protected virtual bool ShouldSerializeTextAlignment()
        {
            // MiddleLeft matches ResetTextAlignment, which the constructor calls last, so a new
            // label does not serialize its alignment.
            return !(TextAlignment == Alignment.MiddleLeft);
        }
		
        protected virtual void ResetTextAlignment()
        {
            TextAlignment = Alignment.MiddleLeft;
        }

        [Obsolete("Obsolete: Please use TextAlignment property instead.")]
        [Browsable(false), Description("Obsolete: Please use TextAlignment property instead.")]
        public StringAlignment TextAlignHorizontal
        {
            get
            {
                // Maps the column of the nine-way alignment: any Left value gives Near, any Center
                // value gives Center, any Right value gives Far.
                if (TextAlignment == Alignment.TopLeft || TextAlignment == Alignment.MiddleLeft || TextAlignment == Alignment.BottomLeft)
                    return StringAlignment.Near;
                else if (TextAlignment == Alignment.TopCenter || TextAlignment == Alignment.MiddleCenter || TextAlignment == Alignment.BottomCenter)
                    return StringAlignment.Center;
                else
                    return StringAlignment.Far;
            }
            set
            {
                // Keeps the current row (Top, Middle or Bottom) and replaces only the column; for
                // example BottomCenter set to Near becomes BottomLeft. Any value other than Near
                // and Center, Far included, selects the right column.
                switch (value)
                {
                    case (StringAlignment.Near):
                        if (TextAlignment == Alignment.TopCenter ||
                            TextAlignment == Alignment.TopLeft ||
                            TextAlignment == Alignment.TopRight
                            )
                            TextAlignment = Alignment.TopLeft;
                        else if (TextAlignment == Alignment.MiddleCenter ||
                            TextAlignment == Alignment.MiddleLeft ||
                            TextAlignment == Alignment.MiddleRight
                            )
                            TextAlignment = Alignment.MiddleLeft;
                        else
                            TextAlignment = Alignment.BottomLeft;
                        break;
                    case StringAlignment.Center:
                        if (TextAlignment == Alignment.TopCenter ||
                            TextAlignment == Alignment.TopLeft ||
                            TextAlignment == Alignment.TopRight
                            )
                            TextAlignment = Alignment.TopCenter;
                        else if (TextAlignment == Alignment.MiddleCenter ||
                            TextAlignment == Alignment.MiddleLeft ||
                            TextAlignment == Alignment.MiddleRight
                            )
                            TextAlignment = Alignment.MiddleCenter;
                        else
                            TextAlignment = Alignment.BottomCenter;
                        break;
                    default:
                        if (TextAlignment == Alignment.TopCenter ||
                            TextAlignment == Alignment.TopLeft ||
                            TextAlignment == Alignment.TopRight
                            )
                            TextAlignment = Alignment.TopRight;
                        else if (TextAlignment == Alignment.MiddleCenter ||
                            TextAlignment == Alignment.MiddleLeft ||
                            TextAlignment == Alignment.MiddleRight
                            )
                            TextAlignment = Alignment.MiddleRight;
                        else
                            TextAlignment = Alignment.BottomRight;
                        break;
                }
            }
        }
		
		protected virtual bool ShouldSerializeTextAlignHorizontal()
		{
			// Derived entirely from TextAlignment, so it is never written to designer code itself.
			return false;
		}
		
		public virtual void ResetTextAlignHorizontal()
		{
			// Moves to the left column while keeping the row, the same result as setting
			// TextAlignHorizontal to Near.
			if (TextAlignment == Alignment.TopCenter ||
		        TextAlignment == Alignment.TopLeft ||
		        TextAlignment == Alignment.TopRight
		       )
		        TextAlignment = Alignment.TopLeft;
		    else if (TextAlignment == Alignment.MiddleCenter ||
		        TextAlignment == Alignment.MiddleLeft ||
		        TextAlignment == Alignment.MiddleRight
		       )
		        TextAlignment = Alignment.MiddleLeft;
		    else
		        TextAlignment = Alignment.BottomLeft;
		}

        [ Description("Obsolete: Please use TextAlignment property instead."),  Browsable(false), Obsolete("Obsolete: Please use TextAlignment property instead.")]
        public StringAlignment TextAlignVertical
        {
            get
            {
                // Maps the row: any Top value gives Near, any Middle value gives Center, any
                // Bottom value gives Far.
                if (TextAlignment == Alignment.TopLeft ||
                    TextAlignment == Alignment.TopCenter ||
                    TextAlignment == Alignment.TopRight)
                    return StringAlignment.Near;
                else if (TextAlignment == Alignment.MiddleLeft ||
                    TextAlignment == Alignment.MiddleCenter ||
                    TextAlignment == Alignment.MiddleRight)
                    return StringAlignment.Center;
                else
                    return StringAlignment.Far;
            }
            set
            {
                // Keeps the current column and replaces only the row; for example TopRight set to
                // Center becomes MiddleRight. Any value other than Near and Center selects the
                // bottom row.
                switch (value)
                {
                    case StringAlignment.Near:
                        if (TextAlignment == Alignment.TopRight ||
                            TextAlignment == Alignment.MiddleRight ||
                            TextAlignment == Alignment.BottomRight)
                            TextAlignment = Alignment.TopRight;
                        else if (TextAlignment == Alignment.TopLeft ||
                            TextAlignment == Alignment.MiddleLeft ||
                            TextAlignment == Alignment.BottomLeft)
                            TextAlignment = Alignment.TopLeft;
                        else
                            TextAlignment = Alignment.TopCenter;
                        break;
                    case StringAlignment.Center:
                        if (TextAlignment == Alignment.TopRight ||
                            TextAlignment == Alignment.MiddleRight ||
                            TextAlignment == Alignment.BottomRight)
                            TextAlignment = Alignment.MiddleRight;
                        else if (TextAlignment == Alignment.TopLeft ||
                            TextAlignment == Alignment.MiddleLeft ||
                            TextAlignment == Alignment.BottomLeft)
                            TextAlignment = Alignment.MiddleLeft;
                        else
                            TextAlignment = Alignment.MiddleCenter;
                        break;
                    default:
                        if (TextAlignment == Alignment.TopRight ||
                            TextAlignment == Alignment.MiddleRight ||
                            TextAlignment == Alignment.BottomRight)
                            TextAlignment = Alignment.BottomRight;
                        else if (TextAlignment == Alignment.TopLeft ||
                            TextAlignment == Alignment.MiddleLeft ||
                            TextAlignment == Alignment.BottomLeft)
                            TextAlignment = Alignment.BottomLeft;
                        else
                            TextAlignment = Alignment.BottomCenter;
                        break;
                }
            }
        }
		
		protected virtual bool ShouldSerializeTextAlignVertical()
		{
			// Derived from TextAlignment like TextAlignHorizontal, so it is never serialized.
			return false;
		}

		public virtual void ResetTextAlignVertical()
		{
			// Moves to the middle row while keeping the column, the same result as setting
			// TextAlignVertical to Center.
			if (TextAlignment == Alignment.TopRight ||
		        TextAlignment == Alignment.MiddleRight ||
		        TextAlignment == Alignment.BottomRight)
		        TextAlignment = Alignment.MiddleRight;
		    else if (TextAlignment == Alignment.TopLeft ||
		        TextAlignment == Alignment.MiddleLeft ||
		        TextAlignment == Alignment.BottomLeft)
		        TextAlignment = Alignment.MiddleLeft;
		    else
		        TextAlignment = Alignment.MiddleCenter;
		}
												
		#endregion
		
		public override Font Font {
			get { return base.Font; }
			// No change check here: every assignment, even of the same font, calls
			// RedrawForeground.
			set { 
				base.Font = value;
				RedrawForeground();
			}
		}
		
        [Category("Data")]
        [Browsable(true), Description("Represents the text to be shown by TLabel.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Text
        {
            get { return base.Text; }
            set
            {
                if (base.Text != value)
                {
                    base.Text = value;
                    RedrawBackground();
                }
            }
        }
		
        protected virtual bool ShouldSerializeText()
        {
            // Always serialized, so even the ControlText default is written to designer code.
            return true;
        }

        public override void ResetText()
        {
        	// ControlText is virtual, so each subclass supplies its own default text.
        	Text = this.ControlText;
        }
		
        public Rectangle TextBounds
        {
            get
            {
                // Example: a 100×20 label with both margins 4 gives (4, 4, 92, 12).
                return new Rectangle(MarginLeftRight, MarginTopBottom, Width - 2 * MarginLeftRight, Height - 2 * MarginTopBottom);
            }
        }

        /// <summary>
        /// Size that text takes when this label draws it wrapped inside bounds less the label's
        /// margins (the margins are not included in the result).
        /// </summary>
        public Size MeasureStringEx(string text, Rectangle bounds)
        {
            // Applies the same margin inset as TextBounds, but to the caller's rectangle; for
            // example bounds (10, 10, 200, 50) with margins 4 give (14, 14, 192, 42).
            Rectangle textArea = new Rectangle(bounds.X + MarginLeftRight, bounds.Y + MarginTopBottom, bounds.Width - 2 * MarginLeftRight, bounds.Height - 2 * MarginTopBottom);
            // A 1×1 bitmap supplies a Graphics for measuring without needing the control's window
            // handle; both are disposed once the size is returned.
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics gr = Graphics.FromImage(bmp))
                return TextWrapper.MeasureWrappedText(gr, textArea, text, Font);
        }

        #region Background
		
        [Category("Appearance")]
        [Browsable(true), Description("Specifies the corner radius of te background rectangle.")]
        public int BackgroundRadius
        {
            get { return backgroundCorner; }
            set 
            {
                // Only a real change of radius triggers a background redraw.
                if (value != backgroundCorner)
                {
                    backgroundCorner = value;
                    RedrawBackground();
                }
            }
        }
		
		protected virtual bool ShouldSerializeBackgroundRadius()
        {
            // 5 is what ResetBackgroundRadius assigns; a new label starts at 0 from the
            // constructor, so its radius is written to designer code.
            return BackgroundRadius != 5;
        }
		
        protected virtual void ResetBackgroundRadius()
        {
            BackgroundRadius = 5;
        }

        [Category("Appearance")]
        [Browsable(true), Description("Specifies the border color of the background rectangle.")]
        public Color BackgroundBorderColor
        {
            get { return borderColor; }
            set 
            {
                // Only a real change of border color triggers a background redraw.
                if (value != borderColor)
                {
                    borderColor = value;
                    RedrawBackground();
                }
            }
        }
		
		protected virtual bool ShouldSerializeBackgroundBorderColor()
        {
            // Transparent matches both the constructor and ResetBackgroundBorderColor.
            return BackgroundBorderColor != Color.Transparent;
        }
		
        protected virtual void ResetBackgroundBorderColor()
        {
            BackgroundBorderColor = Color.Transparent;
        }

        [Category("Appearance")]
        [Browsable(true), Description("Specifies the border width of the background rectangle.")]
        public int BackgroundBorderWidth
        {
            get { return borderWidth; }
            set 
            {
                // Only a real change of border width triggers a background redraw.
                if (value != borderWidth)
                {
                    borderWidth = value;
                    RedrawBackground();
                }
            }
        }
		
		protected virtual bool ShouldSerializeBackgroundBorderWidth()
        {
            // 1 matches both the constructor and ResetBackgroundBorderWidth.
            return BackgroundBorderWidth != 1;
        }
		
        protected virtual void ResetBackgroundBorderWidth()
        {
            BackgroundBorderWidth = 1;
        }

        #endregion

        protected virtual string ControlText
        {
            // Default text applied by ResetText; subclasses override it to supply their own name.
            get { return "TLabel"; }
        }
		#endregion

        #endregion

        #region Protected methods

		protected override void Draw(Graphics gxOff)
		{
			// If no visible text color or no font, return
			if (this.ForeColor == Color.Transparent || Font == null)
				return;
			// Clips to the text area so wrapped or truncated text never paints into the margins;
			// the clip is reset afterwards so later drawing on the same Graphics is not limited to
			// it.
			using(Region textRegion = new Region(TextBounds))
			{
				gxOff.Clip = textRegion;
				TextWrapper.DrawText(gxOff, TextBounds, Text, Font, ForeColor, TextAlignment, WrapperMode);
				gxOff.ResetClip();
			}
		}

		protected override void DrawBackGround(Graphics gxBack)
		{
			// If BackColor is transparent, we don't need to draw the background, return directly
			if (BackColor == Color.Transparent)
				return;
            // A visible border or rounded corners need the rounded fill; otherwise a plain Clear
            // covers the whole surface.
            if (BackgroundBorderColor != Color.Transparent || BackgroundRadius != 0)
            {
                // The rectangle is Width-1 by Height-1, so its right and bottom edges fall on the
                // last pixel column and row. All four InkColor entries are BackColor, which gives
                // a solid fill whatever the gradient direction.
                EvreRex.Common.Drawing.DrawingHelper.FillRoundedRect(gxBack, new Rectangle(0, 0, Width-1, Height-1),
                    BackgroundRadius, new EvreRex.Common.Drawing.InkColor(BackColor, BackColor, BackColor, BackColor), BackgroundBorderColor, BackgroundBorderWidth, EvreRex.Common.Drawing.GradientFillDirection.TopToBottom);
            }
            else
                gxBack.Clear(BackColor);
		}
		
		
		 
		protected override void Dispose(bool disposing)
		{
			// The base class is disposed first; the disposed flag then limits the component
			// release to a single run even if Dispose is called again.
			base.Dispose (disposing);
			
			if(!disposed)
			{
		        if(disposing)
		        {
		          if(components!=null)
		            components.Dispose();
		        }
		
		        disposed = true;
			}
		}
		
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// TLabel
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "TLabel";
			this.ResumeLayout(false);
		}
		#endregion
		
		#endregion
	}
}
