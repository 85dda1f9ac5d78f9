/*
 * Holds the seven colours a TrackBar paints with, each starting from a shared default that the
 * static constructor assigns. Each setter compares the new colour with the stored one and, only
 * when they differ, stores it and asks the owning TrackBar to redraw both cached layers. The
 * ShouldSerialize methods follow the Windows Forms designer convention: a colour is persisted only
 * when it differs from its default.
 */
using EvreRex.Common;
using System.Drawing;

namespace EvreRex.TrackBar
{
	public class ColorPalette
	{
		/// <summary>
		/// The static constructor assigns the defaults once, and the instance constructor copies
		/// them into each palette. The ShouldSerialize methods compare against them, so changing a
		/// default also changes which values the designer writes.
		/// </summary>
		private static Color DefaultIndicatorColor1;

		private static Color DefaultIndicatorColor2;

		private static Color DefaultBorderColor;

		private static Color DefaultBarColor1;

		private static Color DefaultBarColor2;

		private static Color DefaultThumbColor1;

		private static Color DefaultThumbColor2;

		private Color borderColor;

		private Color indicatorColor1;

		private Color indicatorColor2;

		private Color barColor1;

		private Color barColor2;

		private Color thumbColor1;

		private Color thumbColor2;

		/// <summary>
		/// Setters call RequestRedraw on this without a null check, so it must refer to a TrackBar
		/// before any colour changes.
		/// </summary>
		private EvreRex.TrackBar.TrackBar parent;

		public Color BorderColor
		{
			get
			{
				return borderColor;
			}
			set
			{
				// Equal colours are skipped, so assigning the current value causes no redraw;
				// every setter below follows the same pattern.
				if (borderColor != value)
				{
					borderColor = value;
					parent.RequestRedraw();
				}
			}
		}

		public Color IndicatorColor1
		{
			get
			{
				return indicatorColor1;
			}
			set
			{
				if (indicatorColor1 != value)
				{
					indicatorColor1 = value;
					parent.RequestRedraw();
				}
			}
		}

		public Color IndicatorColor2
		{
			get
			{
				return indicatorColor2;
			}
			set
			{
				if (indicatorColor2 != value)
				{
					indicatorColor2 = value;
					parent.RequestRedraw();
				}
			}
		}

		public Color BarColor1
		{
			get
			{
				return barColor1;
			}
			set
			{
				if (barColor1 != value)
				{
					barColor1 = value;
					parent.RequestRedraw();
				}
			}
		}

		public Color BarColor2
		{
			get
			{
				return barColor2;
			}
			set
			{
				if (barColor2 != value)
				{
					barColor2 = value;
					parent.RequestRedraw();
				}
			}
		}

		public Color ThumbColor1
		{
			get
			{
				return thumbColor1;
			}
			set
			{
				if (thumbColor1 != value)
				{
					thumbColor1 = value;
					parent.RequestRedraw();
				}
			}
		}

		public Color ThumbColor2
		{
			get
			{
				return thumbColor2;
			}
			set
			{
				if (thumbColor2 != value)
				{
					thumbColor2 = value;
					parent.RequestRedraw();
				}
			}
		}

		/// <summary>
		/// Fields are assigned directly rather than through the properties, so construction never
		/// calls parent.RequestRedraw. TrackBar builds its palette inside its own constructor.
		/// </summary>
		public ColorPalette(EvreRex.TrackBar.TrackBar aParent)
		{
			indicatorColor1 = DefaultIndicatorColor1;
			indicatorColor2 = DefaultIndicatorColor2;
			borderColor = DefaultBorderColor;
			barColor1 = DefaultBarColor1;
			barColor2 = DefaultBarColor2;
			thumbColor1 = DefaultThumbColor1;
			thumbColor2 = DefaultThumbColor2;
			parent = aParent;
		}

		/// <summary>
		/// Returns true only for a non-default colour. For example, after IndicatorColor1 is set
		/// back to Blue this returns false and the designer leaves the property out.
		/// </summary>
		protected virtual bool ShouldSerializeIndicatorColor1()
		{
			return indicatorColor1 != DefaultIndicatorColor1;
		}

		protected virtual bool ShouldSerializeIndicatorColor2()
		{
			return indicatorColor2 != DefaultIndicatorColor2;
		}

		protected virtual bool ShouldSerializeBorderColor()
		{
			return borderColor != DefaultBorderColor;
		}

		protected virtual bool ShouldSerializeBarColor1()
		{
			return barColor1 != DefaultBarColor1;
		}

		protected virtual bool ShouldSerializeBarColor2()
		{
			return barColor2 != DefaultBarColor2;
		}

		protected virtual bool ShouldSerializeThumbColor1()
		{
			return thumbColor1 != DefaultThumbColor1;
		}

		protected virtual bool ShouldSerializeThumbColor2()
		{
			return thumbColor2 != DefaultThumbColor2;
		}

		/// <summary>
		/// Runs before the first instance is built, so the instance constructor always copies
		/// defaults that are already filled in.
		/// </summary>
		static ColorPalette()
		{
			DefaultIndicatorColor1 = Color.Blue;
			DefaultIndicatorColor2 = Color.Cyan;
			DefaultBorderColor = Color.Gray;
			DefaultBarColor1 = Color.FromArgb(201, 201, 201);
			DefaultBarColor2 = Color.White;
			DefaultThumbColor1 = Color.FromArgb(214, 214, 214);
			DefaultThumbColor2 = Color.White;
		}
	}
}
