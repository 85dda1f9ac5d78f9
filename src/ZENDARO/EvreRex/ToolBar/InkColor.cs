/*
 * Stores four colors plus a second InkColor that holds their baseline values, and raises
 * PropertyChanged whenever one of the four is assigned. The designer-pattern ShouldSerialize
 * methods compare each color with its baseline, and the Reset methods copy the baseline back. Both
 * depend on DefaultColors having been set by the four-argument constructor or by SetColors.
 */
namespace EvreRex.ToolBar
{
	using System;
	using System.ComponentModel;
	using System.Drawing;

    // This class contains the color of the control
	public class InkColor : INotifyPropertyChanged
	{
		public InkColor()
		{ 
		}

		public InkColor( Color aColor1, Color aColor2, Color aColor3, Color aColor4 )
		{
			// Baselines are all Empty here, so any non-empty argument counts as changed for
			// serialization.
			DefaultColors = new InkColor();
			DefaultColors.Color1 = Color.Empty;
			//Gradient Color
			Color1 = aColor1;
			//Gradient Fade Color
			DefaultColors.Color2 = Color.Empty;
			Color2 = aColor2;
			//Ink Color Fade
			DefaultColors.Color3 = Color.Empty;
			Color3 = aColor3;
			//Ink Color
			DefaultColors.Color4 = Color.Empty;
			Color4 = aColor4;
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
		{
			if( PropertyChanged != null )
			{
				PropertyChanged( this, e );
			}
		}
		#endregion
		#region public properties
		//Gradient Color
		public Color Color1
		{
			get
			{
				return color1;
			}
			set
			{
				color1 = value;
				// The event names are "background1", "background2", "ink" and "inkFade" rather
				// than the property names, and each is raised even when the value is unchanged.
				OnPropertyChanged( new PropertyChangedEventArgs( "background1" ) );
			}
		}

		//For Serializable
		protected virtual bool ShouldSerializeColor1()
		{
			return !Color1.Equals( DefaultColors.Color1 );
		}

		//For UI Designer
		protected virtual void ResetColor1()
		{
			Color1 = DefaultColors.Color1;
		}

		//Gradient Fade Color
		public Color Color2
		{
			get
			{
				return color2;
			}
			set
			{
				color2 = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "background2" ) );
			}
		}

		//For Serializable
		protected virtual bool ShouldSerializeColor2()
		{
			return !Color2.Equals( DefaultColors.Color2 );
		}

		//For UI Designer
		protected virtual void ResetColor2()
		{
			Color2 = DefaultColors.Color2;
		}


		//Ink Color Fade
		public Color Color3
		{
			get
			{
				return color3;
			}
			set
			{
				color3 = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "ink" ) );
			}
		}

		//For Serializable
		protected virtual bool ShouldSerializeColor3()
		{
			return !Color3.Equals( DefaultColors.Color3 );
		}

		//For UI Designer
		protected virtual void ResetColor3()
		{
			Color3 = DefaultColors.Color3;
		}

		//Ink Color
		public Color Color4
		{
			get
			{
				return color4;
			}
			set
			{
				color4 = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "inkFade" ) );
			}
		}

		//For Serializable
		protected virtual bool ShouldSerializeColor4()
		{
			return !Color4.Equals( DefaultColors.Color4 );
		}

		//For UI Designer
		protected virtual void ResetColor4()
		{
			Color4 = DefaultColors.Color4;
		}

		#endregion
		#region initial values
		Color color1;
		Color color2;
		Color color3;
		Color color4;
		/// <summary>
		/// Holds the baseline colors; it is an InkColor itself whose own DefaultColors stays null.
		/// </summary>
		internal InkColor DefaultColors;
		#endregion
		#region internal methods
		internal void SetColors( Color aColor1, Color aColor2, Color aColor3, Color aColor4 )
		{
			if( DefaultColors == null )
			{
				DefaultColors = new InkColor();
			}
			// Baseline and current value are assigned as pairs, so afterwards every
			// ShouldSerializeColorN returns false, and four change events are raised on this
			// instance.
			DefaultColors.Color1 = aColor1;
			Color1 = aColor1;
			DefaultColors.Color2 = aColor2;
			Color2 = aColor2;
			DefaultColors.Color3 = aColor3;
			Color3 = aColor3;
			DefaultColors.Color4 = aColor4;
			Color4 = aColor4;
		}

		#endregion
  
		#region Overrides
		public override string ToString()
		{
			// For example, White, Empty, Empty, Gray yields "Control" because the second color is
			// Empty; "InkColor" is returned only when both middle colors are set.
			if( color2.Equals( Color.Empty ) || color3.Equals( Color.Empty ) )
			{
				return "Control";
			}
			else
			{
				return "InkColor";
			}
		}
		#endregion
	}
}
