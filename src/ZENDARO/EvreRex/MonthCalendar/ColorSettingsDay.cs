/*
 * Adds a foreground color to ColorSettings and reports it under the same "Pallete" name that the
 * base uses for gradient changes. Equals compares both gradient colors and ForeColor.
 */
using System.Drawing;
using System.ComponentModel;

namespace EvreRex.MonthCalendar
{
	public class ColorSettingsDay : ColorSettings
	{
		#region Fields

		private Color foreColor;

		#endregion

		#region Constructors

		public ColorSettingsDay()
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
			// A plain ColorSettings argument gives false even when its gradients match.
			if(obj is ColorSettingsDay)
			{
				ColorSettingsDay csd = obj as ColorSettingsDay;

				return
					this.GradientBackground.Color1 == csd.GradientBackground.Color1 &&
					this.GradientBackground.Color2 == csd.GradientBackground.Color2 &&
					this.ForeColor == csd.ForeColor;

			}
			else
			{
				return false;
			}
		}

		#endregion

	}
}
