/*
 * Extends the day colors with a border color, and Equals compares all four colors: both gradients,
 * ForeColor and BorderColor.
 */
using System.Drawing;
using System.ComponentModel;

namespace EvreRex.MonthCalendar
{
	public class ColorSettingsSelectedDay : ColorSettingsDay
	{
		#region Fields

		private Color borderColor;

		#endregion

		#region Constructors

		public ColorSettingsSelectedDay()
		{ }

		#endregion

		#region Properties

		public Color BorderColor
		{
			get { return borderColor; }
			// Unlike the other color setters, this one raises the event only when the value
			// actually changes, and under the name "BorderColor" rather than "Pallete".
			set 
			{ 
				if (borderColor != value)
				{
					borderColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("BorderColor"));
				}
			}
		}

		#endregion

		#region Public functions

		public override bool Equals(object obj)
		{
			if (obj is ColorSettingsSelectedDay)
			{
				ColorSettingsSelectedDay cssd = obj as ColorSettingsSelectedDay;
				return
					this.GradientBackground.Color1 == cssd.GradientBackground.Color1 &&
					this.GradientBackground.Color2 == cssd.GradientBackground.Color2 &&
					this.ForeColor == cssd.ForeColor &&
					this.BorderColor == cssd.BorderColor;
			}
			else
			{
				return false;
			}
		}

		#endregion		 
	}
}
