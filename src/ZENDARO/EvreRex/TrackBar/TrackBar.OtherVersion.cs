/*
 * Slider control drawn on the double-buffered base. Properties that affect appearance call
 * RequestRedraw, which marks both cached layers dirty; Draw then paints the track, the filled
 * indicator and the thumb through a GdiRenderer, using geometry from SliderLayout. Value is
 * clamped to Minimum..Maximum. Mouse input either jumps the value to the clicked point or, when
 * the press lands on the thumb, drags it by collecting pixel movement in a DragState and turning
 * it into whole steps. Dispose releases the renderer's native handle at most once.
 */
using EvreRex.Common;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.TrackBar
{
	public class TrackBar : DoubleBufferingControl
	{
		private GdiRenderer renderer;

		private Orientation orientation;

		private int minimum;

		private int maximum;

		private int value;

		private DragState dragState;

		private ColorPalette colors;

		private bool disposed;

		private PngImageList pngImageList;

		private int imageIndex;

		public static bool UseManagedGradient;

		private EventHandler valueChanged;

		public event EventHandler ValueChanged
		{
			add
			{
				valueChanged = (EventHandler)Delegate.Combine(valueChanged, value);
			}
			remove
			{
				valueChanged = (EventHandler)Delegate.Remove(valueChanged, value);
			}
		}

		public ColorPalette Colors
		{
			get
			{
				return colors;
			}
		}

		public Orientation Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				// Changing orientation resets the size to 150x18 or 18x150, replacing any size set
				// earlier.
				if (orientation != value)
				{
					orientation = value;
					if (orientation == Orientation.Horizontal)
					{
						base.Size = new Size(150, 18);
					}
					else
					{
						base.Size = new Size(18, 150);
					}
					RequestRedraw();
				}
			}
		}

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
					// A minimum above the maximum is pinned to the maximum, so Minimum never
					// exceeds Maximum. For example, with Maximum 100, setting 150 stores 100 and
					// then raises Value to 100 through its setter, which raises ValueChanged.
					if (value > maximum)
					{
						minimum = maximum;
					}
					else
					{
						minimum = value;
					}
					if (minimum > Value)
					{
						Value = minimum;
					}
					RequestRedraw();
				}
			}
		}

		public int Maximum
		{
			get
			{
				return maximum;
			}
			set
			{
				if (maximum != value)
				{
					// Mirrors Minimum: a value below the minimum collapses the range onto the
					// minimum, and Value is lowered through its setter.
					if (value < minimum)
					{
						maximum = minimum;
					}
					else
					{
						maximum = value;
					}
					if (maximum < Value)
					{
						Value = maximum;
					}
					RequestRedraw();
				}
			}
		}

		public int Value
		{
			get
			{
				return this.value;
			}
			set
			{
				// The comparison uses the raw input, before clamping. For example, with range
				// 0..100 and Value already 100, assigning 150 passes the check, stores 100 and
				// still raises ValueChanged and a redraw.
				if (this.value != value)
				{
					if (value < minimum)
					{
						this.value = minimum;
					}
					else if (value > maximum)
					{
						this.value = maximum;
					}
					else
					{
						this.value = value;
					}
					OnValueChanged(EventArgs.Empty);
					RequestRedraw();
				}
			}
		}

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
					// Unlike the other setters, this calls Invalidate directly and leaves the
					// dirty flags as they are.
					base.Invalidate();
				}
			}
		}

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
					RequestRedraw();
				}
			}
		}

		public TrackBar()
		{
			disposed = false;
			// Orientation, Minimum and Value already hold these values as field defaults, so their
			// setters return early; only Maximum actually runs its setter here.
			Orientation = Orientation.Horizontal;
			Minimum = 0;
			Maximum = 100;
			Value = 0;
			if (Orientation == Orientation.Horizontal)
			{
				base.Width = 150;
				base.Height = 18;
			}
			else
			{
				base.Width = 18;
				base.Height = 150;
			}
			// The palette and drag state are created after the range setters run; those setters
			// only call RequestRedraw, which uses neither of them.
			colors = new ColorPalette(this);
			dragState = new DragState();
			dragState.akz = false;
			dragState.ala = new Point(0, 0);
			renderer = new GdiRenderer();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!disposed)
			{
				// The flag keeps a second Dispose call from releasing the native handle again.
				renderer.ReleaseNativeHandle();
				disposed = true;
			}
		}

		protected override void Draw(Graphics gxOff)
		{
			base.Draw(gxOff);
			// Windows CE gets anti-aliased drawing; every other platform uses the default
			// smoothing mode.
			if (Environment.OSVersion.Platform == PlatformID.WinCE)
			{
				DrawTrackBar(gxOff, SmoothingMode.SmoothingModeAntiAlias);
			}
			else
			{
				DrawTrackBar(gxOff, SmoothingMode.SmoothingModeDefault);
			}
		}

		/// <summary>
		/// These defaults (Horizontal, 0, 100, 0) match what the constructor sets, so the designer
		/// writes only values that differ.
		/// </summary>
		protected virtual bool ShouldSerializeOrientation()
		{
			return Orientation != Orientation.Horizontal;
		}

		protected virtual bool ShouldSerializeMinimum()
		{
			return Minimum != 0;
		}

		protected virtual bool ShouldSerializeMaximum()
		{
			return Maximum != 100;
		}

		protected virtual bool ShouldSerializeValue()
		{
			return Value != 0;
		}

		protected virtual bool ShouldSerializePngImageList()
		{
			return pngImageList != null && pngImageList.Images.Count > 0;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Point point = new Point(e.X, e.Y);
			// A press off the thumb jumps Value in proportion to where the pointer is across the
			// whole control. For example, width 150, range 0..100 and x 75 give 0 + 75/150*100 =
			// 50. The vertical case measures from the bottom, so y 0 gives Maximum.
			bool onThumb = IsOnThumb(point);
			if (!onThumb)
			{
				if (Orientation == Orientation.Horizontal)
				{
					Value = (int)Math.Round((double)((float)Minimum + (float)e.X / (float)base.Width * (float)(Maximum - Minimum)));
				}
				else
				{
					Value = (int)Math.Round((double)((float)Minimum + (float)(base.Height - e.Y) / (float)base.Height * (float)(Maximum - Minimum)));
				}
			}
			// The thumb is tested again after the jump, so a press that brings the thumb under the
			// pointer starts a drag straight away.
			if (onThumb || IsOnThumb(point))
			{
				dragState.akz = true;
				// The drag reference is the thumb centre, not the pointer, so the first move also
				// adds the pointer's offset from that centre.
				dragState.ala = GetThumbCenter();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (dragState.akz)
			{
				if (Orientation == Orientation.Horizontal)
				{
					Rectangle track = SliderLayout.GetTrackRectangle(base.Width, base.Height, Orientation);
					// Pixels per unit of value; for example, a 150-pixel track over 0..100 gives
					// 1.5. When Maximum equals Minimum the division gives infinity or NaN, so the
					// half-step test below never passes and no step is taken.
					float step = (float)track.Width / (float)(Maximum - Minimum);
					dragState.alb += e.X - dragState.ala.X;
					// Movement collects in alb until it exceeds half a step, then becomes whole
					// steps, and the pixels used are subtracted so the rest carries over. For
					// example, at step 1.5 a 5-pixel move gives round(3.33) = 3 steps;
					// Math.Round(4.5) rounds to even and removes 4 pixels, leaving 1.
					if (Math.Abs(dragState.alb) > step / 2f)
					{
						int steps = (int)Math.Round((double)((float)dragState.alb / step));
						Value += steps;
						dragState.alb -= (int)Math.Round((double)((float)steps * step));
					}
				}
				else
				{
					Rectangle track = SliderLayout.GetTrackRectangle(base.Width, base.Height, Orientation);
					float step = (float)track.Height / (float)(Maximum - Minimum);
					dragState.alb += e.Y - dragState.ala.Y;
					if (Math.Abs(dragState.alb) > step / 2f)
					{
						int steps = (int)Math.Round((double)((float)dragState.alb / step));
						// Screen y grows downward while the value grows upward, so the steps are
						// subtracted.
						Value -= steps;
						dragState.alb -= (int)Math.Round((double)((float)steps * step));
					}
				}
				// The current pointer position becomes the reference for the next move.
				dragState.ala = new Point(e.X, e.Y);
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Ending a drag also discards any pixels not yet turned into a step.
			dragState.akz = false;
			dragState.alb = 0;
			base.OnMouseUp(e);
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (valueChanged != null)
			{
				valueChanged(this, e);
			}
		}

		/// <summary>
		/// Every appearance change, including those routed from ColorPalette, comes through here
		/// and marks both cached layers dirty.
		/// </summary>
		internal void RequestRedraw()
		{
			ReDrawBackground();
		}

		private bool IsOnThumb(Point point)
		{
			// The same 0..1 fraction GetPosition computes, used here to hit-test against
			// SliderLayout.GetThumbRectangle over the full control size.
			float position = (float)(Value - Minimum) / (float)(Maximum - Minimum);
			return SliderLayout.GetThumbRectangle(base.Width, base.Height, Orientation, position).Contains(point);
		}

		private void DrawTrackBar(Graphics graphics, SmoothingMode smoothingMode)
		{
			renderer.SetSmoothingMode(smoothingMode);
			float position = GetPosition();
			GradientFillDirection gradientFillDirection;
			if (Orientation == Orientation.Horizontal)
			{
				gradientFillDirection = GradientFillDirection.TopToBottom;
			}
			else
			{
				gradientFillDirection = GradientFillDirection.LeftToRight;
			}
			// An image is used as the thumb only when the list exists, the index is in range and
			// the entry is non-null; otherwise the layout uses a square gradient thumb.
			bool hasImage = pngImageList != null && imageIndex >= 0 && imageIndex < pngImageList.Images.Count && pngImageList.Images[imageIndex] != null;
			SliderGeometry geometry;
			if (hasImage)
			{
				geometry = SliderLayout.ComputeSliderLayoutWithImage(base.Width - 1, base.Height - 1, Orientation, position, pngImageList.Images[imageIndex].Size);
			}
			else
			{
				geometry = SliderLayout.ComputeSliderLayout(base.Width - 1, base.Height - 1, Orientation, position);
			}
			// One InkColor is reused for all three passes with only Color1 and Color4 set; Color2
			// and Color3 stay empty.
			InkColor item = new InkColor
			{
				Color1 = colors.BarColor1,
				Color4 = colors.BarColor2
			};
			// Drawing order decides overlap: the track first, then the indicator over its filled
			// part, then the thumb on top.
			renderer.FillGradientOval(graphics, geometry.ane, geometry.anf, item, colors.BorderColor, 1f, gradientFillDirection);
			item.Color1 = colors.IndicatorColor1;
			item.Color4 = colors.IndicatorColor2;
			if (Orientation == Orientation.Horizontal)
			{
				renderer.FillGradientBand(graphics, geometry.ank, geometry.anf, item, colors.BorderColor, 1f, gradientFillDirection);
			}
			else
			{
				renderer.FillGradientPanel(graphics, geometry.ank, geometry.anf, item, colors.BorderColor, 1f, gradientFillDirection);
			}
			if (hasImage)
			{
				PngImage pngImage = pngImageList.Images[imageIndex];
				pngImage.Draw(graphics, geometry.anj);
				// An image thumb replaces the gradient thumb, so the method returns before drawing
				// it.
				return;
			}
			item.Color1 = colors.ThumbColor1;
			item.Color4 = colors.ThumbColor2;
			renderer.RenderGradientRectangle(graphics, geometry.anj, item, colors.BorderColor, 1f, gradientFillDirection);
		}

		private float GetPosition()
		{
			// Guards an empty range against division by zero; for example, Value 25 in 0..100
			// gives 0.25.
			if (Maximum > Minimum)
			{
				return (float)(Value - Minimum) / (float)(Maximum - Minimum);
			}
			return 0f;
		}

		private Point GetThumbCenter()
		{
			Point result = default(Point);
			if (Orientation == Orientation.Horizontal)
			{
				result.Y = base.Height / 2;
				// The centre is proportional to the value across the full size; for example, Value
				// 50 in 0..100 on width 150 gives x 75. The vertical branch flips y so that the
				// minimum sits at the bottom.
				result.X = (int)((float)((Value - Minimum) * base.Width) / (float)(Maximum - Minimum));
			}
			else
			{
				result.X = base.Width / 2;
				result.Y = (int)((float)((Value - Minimum) * base.Height) / (float)(Maximum - Minimum));
				result.Y = base.Height - result.Y;
			}
			return result;
		}

		static TrackBar()
		{
			UseManagedGradient = false;
		}
	}
}
