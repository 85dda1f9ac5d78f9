/*
 * Header counterpart of ColorSettingsDay: it adds a foreground color, reports changes to it as
 * "Pallete", and compares both gradient colors and ForeColor in Equals.
 */
using System.Drawing;
using System.ComponentModel;

namespace EvreRex.MonthCalendar
{
	public class ColorSettingsHeader : ColorSettings
	{
		#region Fields

		private Color foreColor;

		#endregion

		#region Constructors

		public ColorSettingsHeader()
		{
		}

		#endregion

		#region Properties

		public Color ForeColor
		{
			get { return foreColor; }
			// Raises the event on every assignment, even when the value is unchanged.
			set 
			{ 
				foreColor = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Pallete"));
			}
		}

		#endregion

		#region Public functions

		public override bool Equals(object obj)
		{
			// Only a ColorSettingsHeader or derived instance can compare equal.
			if (obj is ColorSettingsHeader)
			{
				ColorSettingsHeader csh = obj as ColorSettingsHeader;

				return
					this.GradientBackground.Color1 == csh.GradientBackground.Color1 &&
					this.GradientBackground.Color2 == csh.GradientBackground.Color2 &&
					this.ForeColor == csh.ForeColor;
			}
			else
			{
				return false;
			}
		}
		#endregion

	}
}
