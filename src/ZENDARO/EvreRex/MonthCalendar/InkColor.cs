using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EvreRex.MonthCalendar
{
	/// <summary>
	/// Four colors with change notification, where each setter raises an event named after its
	/// property on every assignment. Only Color2 and Color3 decide ToString's result.
	/// </summary>
	public class InkColor : INotifyPropertyChanged
	{
		#region Fields

		private Color color1;
		private Color color2;
		private Color color3;
		private Color color4;

		#endregion

		#region Constructors
		public InkColor()
		{ }
		
		/// <summary>
		/// Goes through the setters, so events fire, though no handler can be attached yet.
		/// </summary>
		public InkColor(Color aColor1, Color aColor2, Color aColor3, Color aColor4)
		{
			this.Color1 = aColor1;
			this.Color2= aColor2;
			this.Color3= aColor3;
			this.Color4= aColor4;
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Fires the PropertyChanged event if there is any object listening for it
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		#endregion		
 
		#region Properties

		public Color Color1
		{
			get { return color1; }
			set 
			{ 
				color1 = value;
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

		public Color Color3
		{
			get { return color3; }
			set 
			{ 
				color3 = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Color3"));
			}
		}

		public Color Color4
		{
			get { return color4; }
			set 
			{ 
				color4 = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Color4"));
			}
		} 

		#endregion

		public override string ToString()
		{
			// A new InkColor() has all four colors equal to Color.Empty and returns
			// "GradientColors"; once both Color2 and Color3 are set to non-empty colors it returns
			// "MultipleColors", whatever Color1 and Color4 hold.
			if (color2.Equals(Color.Empty) || color3.Equals(Color.Empty))
				return "GradientColors";
			else
				return "MultipleColors";
		}
	}
}
