/*
 * Implements a double-buffered slider that maps an integer Value in Minimum..Maximum onto a thumb
 * position. DrawBackGround fills the bar and the indicator, and Draw paints the thumb as a
 * PngImageList image or a gradient circle; both take geometry from LayoutCalculator through
 * GetLayout. Setters clamp input and call RedrawBackground, as does any ColorPalette change. A
 * press off the thumb jumps Value to the pointer, and a press ending on the thumb starts a drag
 * that OnMouseMove turns into whole value steps until OnMouseUp.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.Common.Drawing;
using System.Drawing.Drawing2D;
using EvreRex.Common;
using System.Drawing.Imaging;
using System.ComponentModel;
using EvreRex.TrackBar;

namespace EvreRex.TrackBar
{
	public class TrackBar : DoubleBufferingControl
	{
		/// <summary>
		/// Drag flag, the last pointer position and the pixel distance not yet turned into value
		/// steps.
		/// </summary>
		private DragState dragState = new DragState();
		private Orientation orientation;
		private int minimum;
		private int maximum;
		private int value;
		private ColorPalette colors = new ColorPalette();
		private PngImageList pngImageList;
		private int imageIndex;
		private event EventHandler valueChanged;
		/// <summary>
		/// Set by each Value change and cleared at the end of Draw; mouse moves arriving while it
		/// is set are dropped without updating LastPoint, so their movement is counted on the next
		/// handled move.
		/// </summary>
		private bool redrawPending;

		public TrackBar()
		{
			if (colors != null)
				colors.PropertyChanged += (object sender, PropertyChangedEventArgs args) => this.RedrawBackground();
			// Horizontal is the enum's zero value, so ResetOrientation changes nothing and the
			// setter's sizing never runs; the size is set explicitly below. ResetMinimum and
			// ResetValue likewise find 0 already stored, while ResetMaximum raises maximum from 0
			// to 100.
			ResetOrientation();
			ResetMinimum();
			ResetMaximum();
			ResetValue();
			if (Orientation == Orientation.Horizontal)
			{
				Width = 150;
				Height = 18;
			}
			else
			{
				Width = 18;
				Height = 150;
			}
			if (dragState != null)
			{
				dragState.IsDragging = false;
				dragState.LastPoint = default(Point);
			}
		}

		[Category("Action")]
		[Description("Occurs when the value of component is changed.")]
		[Browsable(true)]
		public event EventHandler ValueChanged
		{
			add
			{
				valueChanged += value;
			}
			remove
			{
				valueChanged -= value;
			}
		}

		/// <summary>
		/// Read-only; Content visibility makes the designer write the palette's own properties
		/// instead of assigning a new palette.
		/// </summary>
		[Description("Defines colors which are used to paint TrackBar.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		[Browsable(true)]
		public ColorPalette Colors
		{
			get
			{
				return colors;
			}
		}

		[Description("Defines the orientation of TrackBar - horizontal or vertical.")]
		[Browsable(true)]
		[Category("Appearance")]
		public Orientation Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				if (orientation != value)
				{
					// A real orientation change replaces the size with that orientation's default,
					// discarding a custom size.
					orientation = value;
					if (orientation == Orientation.Horizontal)
						Size = new Size(150, 18);
					else
						Size = new Size(18, 150);
					this.RedrawBackground();
				}
			}
		}

		[Category("Behavior")]
		[Browsable(true)]
		[Description("The minimum value position for the position of the slider on the TrackBar.")]
		public int Minimum
		{
			get
			{
				return minimum;
			}
			set
			{
				if (minimum != value)
				{
					// Example: with range 0..100 and Value 10, setting Minimum to 150 stores 100
					// and pulls Value up to 100; Maximum mirrors this downward.
					if (value > maximum)
						minimum = maximum;
					else
						minimum = value;
					if (minimum > Value)
						Value = minimum;
					this.RedrawBackground();
				}
			}
		}

		[Category("Behavior")]
		[Description("The maximum value position for the position of the slider on the TrackBar.")]
		[Browsable(true)]
		public int Maximum
		{
			get
			{
				return maximum;
			}
			set
			{
				if(maximum != value)
				{
					if(value < minimum)
						maximum = minimum;
					else
						maximum = value;
					if(maximum < Value)
						Value = maximum;
					this.RedrawBackground();
				}
			}
		}

		[Category("Behavior")]
		[Description("The position of the slider.")]
		public int Value
		{
			get
			{
				return this.value;
			}
			set
			{
				// The test compares the raw input, so assigning 500 while Value already equals a
				// Maximum of 100 clamps to 100 and still raises ValueChanged and a redraw.
				if (this.value != value)
				{
					if (value < minimum)
						this.value = minimum;
					else if (value > maximum)
						this.value = maximum;
					else
						this.value = value;
					OnValueChanged(EventArgs.Empty);
					redrawPending = true;
					this.RedrawBackground();
				}
			}
		}

		[Description("Represents a reference to the transparent *.png image list.")]
		[Category("Images")]
		public PngImageList PngImageList
		{
			get
			{
				return pngImageList;
			}
			set
			{
				if (pngImageList != value)
				{
					pngImageList = value;
					RedrawBackground();
				}
			}
		}

		protected virtual bool ShouldSerializePngImageList()
		{
			return (pngImageList != null) && (pngImageList.Images.Count > 0);
		}

		protected virtual void ResetPngImageList()
		{
			PngImageList = null;
		}

		[Category("Images")]
		[Description("Gets or sets the index of the image used instead of trackbar's thumb.")]
		public int ImageIndex
		{
			get
			{
				return imageIndex;
			}
			set
			{
				if (imageIndex != value)
				{
					imageIndex = value;
					RedrawBackground();
				}
			}
		}

		protected virtual bool ShouldSerializeImageIndex()
		{
			return ImageIndex != 0;
		}

		protected virtual void ResetImageIndex()
		{
			ImageIndex = 0;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		protected override void Draw(Graphics gxOff)
		{
			DrawingHelper.SetSmoothingMode(SmoothingMode.AntiAlias);
			// The image replaces the circle only when HasThumbImage finds a valid entry; otherwise
			// the circle is filled with the thumb gradient and outlined in the border color.
			if (HasThumbImage())
			{
				PngImage image = PngImageList.Images[ImageIndex];
				image.Draw(gxOff, GetLayout().ThumbBounds);
			}
			else
				DrawingHelper.FillCircle(gxOff, GetLayout().ThumbBounds, colors.thumbColors, colors.BorderColor, 1f, GetGradientDirection());
			redrawPending = false;
		}

		protected override void DrawBackGround(Graphics gxBack)
		{
			DrawingHelper.SetSmoothingMode(SmoothingMode.AntiAlias);
			// The bar is filled first and the indicator over it with the same corner radius, so
			// the indicator covers the bar from its start to the thumb.
			DrawingHelper.FillRoundedRect(gxBack, GetLayout().BarBounds, GetLayout().CornerRadius, colors.barColors, colors.BorderColor, 1f, GetGradientDirection());
			DrawingHelper.FillRoundedRect(gxBack, GetLayout().IndicatorBounds, GetLayout().CornerRadius, colors.indicatorColors, colors.BorderColor, 1f, GetGradientDirection());
		}

		private bool HasThumbImage()
		{
			return (PngImageList != null) && (ImageIndex >= 0) && (ImageIndex < pngImageList.Images.Count) && (PngImageList.Images[ImageIndex] != null);
		}

		private ThumbLayout GetLayout()
		{
			// Layouts are computed for a box one pixel narrower and shorter than the control,
			// while hit tests and drag steps use the full Width and Height.
			if (!HasThumbImage())
				return LayoutCalculator.ComputeThumbLayout(this.Width - 1, this.Height - 1, this.Orientation, GetRelativePosition());
			else
				return LayoutCalculator.ComputeImageThumbLayout(this.Width - 1, this.Height - 1, this.Orientation, GetRelativePosition(), PngImageList.Images[ImageIndex].Size);
		}

		private GradientFillDirection GetGradientDirection()
		{
			if (Orientation == Orientation.Vertical)
				return GradientFillDirection.Vertical;
			else
				return GradientFillDirection.Horizontal;
		}

		protected virtual bool ShouldSerializeOrientation()
		{
			return Orientation != Orientation.Horizontal;
		}

		protected virtual void ResetOrientation()
		{
			Orientation = Orientation.Horizontal;
		}

		protected virtual bool ShouldSerializeMinimum()
		{
			return Minimum != 0;
		}

		protected virtual void ResetMinimum()
		{
			Minimum = 0;
		}

		protected virtual bool ShouldSerializeMaximum()
		{
			return Maximum != 100;
		}

		protected virtual void ResetMaximum()
		{
			Maximum = 100;
		}

		protected virtual bool ShouldSerializeValue()
		{
			return Value != 0;
		}

		protected virtual void ResetValue()
		{
			Value = 0;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Point location = new Point(e.X, e.Y);
			bool onThumb = IsOverThumb(location);
			if (!onThumb)
			{
				// Example: horizontal, Width 150, range 0..100, X 75 gives 0 + 75/150*100 = 50;
				// vertical counts from the bottom, so Height 150 and Y 30 give 120/150*100 = 80.
				if (Orientation == Orientation.Horizontal)
					Value = (int)Math.Round(Minimum + (float)e.X / this.Width * (Maximum - Minimum));
				else
					Value = (int)Math.Round(Minimum + (float)(this.Height - e.Y) / this.Height * (Maximum - Minimum));
			}
			// Re-tested after the jump so a click that moves the thumb under the pointer starts a
			// drag at once; LastPoint is the thumb center, not the click point.
			if (onThumb || IsOverThumb(location))
			{
				dragState.IsDragging = true;
				dragState.LastPoint = GetThumbCenter();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (redrawPending)
				return;
			if (dragState.IsDragging)
			{
				if (Orientation == Orientation.Horizontal)
				{
					Rectangle track = LayoutCalculator.ComputeTrackRectangle(Width, Height, Orientation);
					// Step is pixels per value unit. Example: track 150 wide, range 0..100 gives
					// 1.5; a 4-pixel move exceeds 0.75 and rounds to 3 steps, and round(4.5) = 4
					// pixels are consumed.
					float step = track.Width / (float)(Maximum - Minimum);
					dragState.PendingPixels += e.X - dragState.LastPoint.X;
					if (Math.Abs(dragState.PendingPixels) > step / 2f)
					{
						int steps = (int)Math.Round(dragState.PendingPixels / step);
						Value += steps;
						dragState.PendingPixels -= (int)Math.Round(steps * step);
					}
				}
				else
				{
					Rectangle track = LayoutCalculator.ComputeTrackRectangle(Width, Height, Orientation);
					float step = track.Height / (float)(Maximum - Minimum);
					dragState.PendingPixels += e.Y - dragState.LastPoint.Y;
					if (Math.Abs(dragState.PendingPixels) > step / 2f)
					{
						int steps = (int)Math.Round(dragState.PendingPixels / step);
						// Screen Y grows downward, so steps are subtracted to make upward movement
						// raise Value.
						Value -= steps;
						dragState.PendingPixels -= (int)Math.Round(steps * step);
					}
				}
				// Deltas are taken from move to move; the first is measured from the thumb center
				// stored on mouse down.
				dragState.LastPoint = new Point(e.X, e.Y);
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			dragState.IsDragging = false;
			dragState.PendingPixels = 0;
			base.OnMouseUp(e);
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (valueChanged != null)
				valueChanged(this, e);
		}

		private bool IsOverThumb(Point location)
		{
			float position = (Value - Minimum) / (float)(Maximum - Minimum);
			return LayoutCalculator.ComputeThumbHitArea(Width, Height, Orientation, position).Contains(location);
		}

		private float GetRelativePosition()
		{
			// An empty range places the thumb at the start, which is the left edge, or the bottom
			// when vertical.
			if (Maximum > Minimum)
				return (Value - Minimum) / (float)(Maximum - Minimum);
			else
				return 0f;
		}

		private Point GetThumbCenter()
		{
			Point center;
			center = new Point(); ;
			if (Orientation == Orientation.Horizontal)
			{
				center.Y = Height / 2;
				center.X = (int)((Value - Minimum) * Width / (float)(Maximum - Minimum));
			}
			else
			{
				center.X = Width / 2;
				// Example: Height 150, range 0..100, Value 80 gives 120 from the top, flipped to Y
				// 30 so larger values sit higher.
				center.Y = (int)((Value - Minimum) * Height / (float)(Maximum - Minimum));
				center.Y = Height - center.Y;
			}
			return center;
		}
	}
}
