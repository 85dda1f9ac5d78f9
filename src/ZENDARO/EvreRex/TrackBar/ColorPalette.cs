/*
 * Stores the colors a track bar paints with, one border color plus three gradient pairs for the
 * indicator, the bar and the thumb, and reports each change through PropertyChanged. Each pair is
 * held in an InkColor object whose Color1 and Color4 back the public "1" and "2" properties. The
 * constructor applies every default first and only then attaches handlers to the three InkColor
 * objects, which forward their changes as "Colors", "BarColor" or "ThumbColor". Border changes are
 * raised directly as "BorderColor", and every color has a ShouldSerialize/Reset pair tied to the
 * static defaults.
 */
using System.Drawing;
using System.ComponentModel;
using EvreRex.Common.Drawing;
using EvreRex.TrackBar;

namespace EvreRex.TrackBar
{
	public class ColorPalette : INotifyPropertyChanged
	{
		/// <summary>
		/// Shared by the Reset and ShouldSerialize methods, so a color equal to its default is left
		/// out of designer-generated code.
		/// </summary>
		private static readonly Color defaultIndicatorColor1 = Color.Blue;
		private static readonly Color defaultIndicatorColor2 = Color.Cyan;
		private static readonly Color defaultBorderColor = Color.Gray;
		private static readonly Color defaultBarColor1 = Color.FromArgb(201, 201, 201);
		private static readonly Color defaultBarColor2 = Color.White;
		private static readonly Color defaultThumbColor1 = Color.FromArgb(214, 214, 214);
		private static readonly Color defaultThumbColor2 = Color.White;
		private Color borderColor;
		/// <summary>
		/// Internal so the owning TrackBar can pass whole InkColor objects to its drawing helpers;
		/// this class itself exposes only their Color1 and Color4.
		/// </summary>
		internal InkColor indicatorColors = new InkColor();
		internal InkColor barColors = new InkColor();
		internal InkColor thumbColors = new InkColor();
		private event PropertyChangedEventHandler propertyChanged;

		public ColorPalette()
		{
			// Defaults are assigned before the InkColor handlers below are attached, so these
			// assignments are not forwarded as palette notifications.
			ResetBarColor1();
			ResetBarColor2();
			ResetBorderColor();
			ResetIndicatorColor1();
			ResetIndicatorColor2();
			ResetThumbColor1();
			ResetThumbColor2();
			// Indicator changes are reported under the name "Colors" rather than a per-color name,
			// so a listener that needs the exact color must read the properties itself.
			if (indicatorColors != null)
				indicatorColors.PropertyChanged += (object sender, PropertyChangedEventArgs args) => this.RaisePropertyChanged(new PropertyChangedEventArgs("Colors"));
			if (thumbColors != null)
				thumbColors.PropertyChanged += OnThumbColorsChanged;
			if (barColors != null)
				barColors.PropertyChanged += OnBarColorsChanged;
		}

		[Description("BorderColor used to draw the border around TrackBar.")]
		[Category("Appearance")]
		public Color BorderColor
		{
			get
			{
				return borderColor;
			}
			set
			{
				// Assigning the current color raises nothing, so repeated resets are silent.
				if (borderColor != value)
				{
					borderColor = value;
					RaisePropertyChanged(new PropertyChangedEventArgs("BorderColor"));
				}
			}
		}

		[Category("Appearance")]
		[Description("Specifies the first color of gradient fill which is used to paint the indicator of TrackBar.")]
		public Color IndicatorColor1
		{
			get
			{
				return indicatorColors.Color1;
			}
			set
			{
				indicatorColors.Color1 = value;
			}
		}

		[Description("Specifies the second color of gradient fill which is used to paint the indicator of TrackBar.")]
		[Category("Appearnce")]
		public Color IndicatorColor2
		{
			get
			{
				// The second gradient color lives in Color4 of the InkColor, not Color2; the bar
				// and thumb pairs use the same mapping.
				return indicatorColors.Color4;
			}
			set
			{
				indicatorColors.Color4 = value;
			}
		}

		[Category("Appearance")]
		[Description("Specifies the first color of gradient fill which is used to paint the main bar of TrackBar.")]
		public Color BarColor1
		{
			get
			{
				return barColors.Color1;
			}
			set
			{
				barColors.Color1 = value;
			}
		}

		[Category("Appearance")]
		[Description("Specifies the second color of gradient fill which is used to paint the main bar of TrackBar.")]
		public Color BarColor2
		{
			get
			{
				return barColors.Color4;
			}
			set
			{
				barColors.Color4 = value;
			}
		}

		[Category("Appearance")]
		[Description("Specifies the first color of gradient fill which is used to paint the thumb of TrackBar.")]
		public Color ThumbColor1
		{
			get
			{
				return thumbColors.Color1;
			}
			set
			{
				thumbColors.Color1 = value;
			}
		}

		[Category("Appearance")]
		[Description("Specifies the second color of gradient fill which is used to paint the thumb of TrackBar.")]
		public Color ThumbColor2
		{
			get
			{
				return thumbColors.Color4;
			}
			set
			{
				thumbColors.Color4 = value;
			}
		}

		private void OnBarColorsChanged(object sender, PropertyChangedEventArgs args)
		{
			RaisePropertyChanged(new PropertyChangedEventArgs("BarColor"));
		}

		private void OnThumbColorsChanged(object sender, PropertyChangedEventArgs args)
		{
			RaisePropertyChanged(new PropertyChangedEventArgs("ThumbColor"));
		}

		/// <summary>
		/// The WinForms designer finds ShouldSerialize&lt;Name&gt; and Reset&lt;Name&gt; methods by
		/// name; these return false while the color equals its default and restore that default on
		/// Reset.
		/// </summary>
		protected virtual bool ShouldSerializeIndicatorColor1()
		{
			return IndicatorColor1 != defaultIndicatorColor1;
		}

		protected virtual void ResetIndicatorColor1()
		{
			IndicatorColor1 = defaultIndicatorColor1;
		}

		protected virtual bool ShouldSerializeIndicatorColor2()
		{
			return IndicatorColor2 != defaultIndicatorColor2;
		}

		protected virtual void ResetIndicatorColor2()
		{
			IndicatorColor2 = defaultIndicatorColor2;
		}

		protected virtual bool ShouldSerializeBorderColor()
		{
			return BorderColor != defaultBorderColor;
		}

		protected virtual void ResetBorderColor()
		{
			BorderColor = defaultBorderColor;
		}

		protected virtual bool ShouldSerializeBarColor1()
		{
			return BarColor1 != defaultBarColor1;
		}

		protected virtual void ResetBarColor1()
		{
			BarColor1 = defaultBarColor1;
		}

		protected virtual bool ShouldSerializeBarColor2()
		{
			return BarColor2 != defaultBarColor2;
		}

		protected virtual void ResetBarColor2()
		{
			BarColor2 = defaultBarColor2;
		}

		protected virtual bool ShouldSerializeThumbColor1()
		{
			return ThumbColor1 != defaultThumbColor1;
		}

		protected virtual void ResetThumbColor1()
		{
			ThumbColor1 = defaultThumbColor1;
		}

		protected virtual bool ShouldSerializeThumbColor2()
		{
			return ThumbColor2 != defaultThumbColor2;
		}

		protected virtual void ResetThumbColor2()
		{
			ThumbColor2 = defaultThumbColor2;
		}

		/// <summary>
		/// Invokes subscribers with the given args and does nothing when none are attached.
		/// </summary>
		private void RaisePropertyChanged(PropertyChangedEventArgs e)
		{
			if (propertyChanged != null)
				propertyChanged(this, e);
		}

		/// <summary>
		/// Explicit accessors keep handlers in the private delegate that RaisePropertyChanged
		/// invokes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				propertyChanged += value;
			}
			remove
			{
				propertyChanged -= value;
			}
		}
	}
}
