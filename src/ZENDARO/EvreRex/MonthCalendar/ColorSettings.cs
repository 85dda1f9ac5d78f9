/*
 * Holds a gradient background and re-raises any change to it as its own PropertyChanged event
 * named "Pallete", so a listener on the settings object hears gradient edits without subscribing
 * to the inner object. Equals compares only the two gradient colors.
 */
using System.ComponentModel;

namespace EvreRex.MonthCalendar
{
	public class ColorSettings : INotifyPropertyChanged
	{
		#region Fields

		private GradientColors gradientBackground;

		#endregion

		#region Constructors

		public ColorSettings()
		{
			gradientBackground = new GradientColors();

			// Subscribed once here; GradientBackground has no setter, so this forwarding stays
			// attached for the object's lifetime.
			gradientBackground.PropertyChanged += 
				new PropertyChangedEventHandler(delegate(object sender, PropertyChangedEventArgs e) 
				{ 
					OnPropertyChanged(new PropertyChangedEventArgs("Pallete")); 
				});
		}

		#endregion

		#region Properties

		public GradientColors GradientBackground
		{
			get { return gradientBackground; }
		}

		#endregion

		#region Public functions

		public override bool Equals(object obj)
		{
			// Any derived instance also passes this test, so a plain ColorSettings compared with a
			// ColorSettingsDay whose gradients match returns true.
			if(obj is ColorSettings)
			{
				ColorSettings cs = obj as ColorSettings;

				return
					this.GradientBackground.Color1 == cs.GradientBackground.Color1 &&
					this.GradientBackground.Color2 == cs.GradientBackground.Color2;
			}
			else
			{
				return false;
			}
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

		public override string ToString()
		{
			return "ColorSettings";
		}
	}
}
