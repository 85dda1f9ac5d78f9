/*
 * Holds a pair of gradient colors, and each setter raises PropertyChanged with its own property
 * name on every assignment, even when the value is unchanged. ColorSettings listens to this event
 * and re-raises it as "Pallete".
 */
using System.Drawing;
using System.ComponentModel;

namespace EvreRex.MonthCalendar
{
	public class GradientColors : INotifyPropertyChanged
	{
		#region Fields

		private Color color1;
		private Color color2;

		#endregion

		#region Constructors

		public GradientColors()
		{}

		#endregion

		#region Properties

		public Color Color1
		{
			get { return color1; }
			set 
			{ 
				color1 = value;
				// Fires even when the same color is assigned again.
				OnPropertyChanged(new PropertyChangedEventArgs("Color1"));
			}
		}

		public Color Color2
		{
			get { return color2; }
			set 
			{ 
				color2 = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Color2"));
			}
		}

		#endregion

		#region Public methods

		public override string ToString()
		{
			return "GradientColors";
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		#endregion
	}
}
