/*
 * Holds four non-negative margins in unscaled units and returns them multiplied by a DPI scale
 * shared by every instance through the static SetScale. Each setter clamps negatives to zero. It
 * raises PropertyChanged with a "margin_" name only when the stored value changes.
 */
namespace EvreRex.ToolBar
{
	using System.Drawing;
	using System.ComponentModel;

	// This class contains private fields that needs to be accessed from outside the toolbar control.	
	public class Margins: INotifyPropertyChanged
	{
		/// <summary>
		/// A default SizeF is zero by zero, so every getter returns 0 until SetScale runs.
		/// </summary>
		static SizeF screenDPI;
		int top;
		int left;
		int right;
		int bottom;

		internal static SizeF GetScale()
		{
			return screenDPI;
		}
		internal static void SetScale( SizeF dpi )
		{
			screenDPI = dpi;
		}

		public Margins()
		{
		}

		public Margins( int aLeft, int aTop, int aRight, int aBottom )
		{
			Left = aLeft;
			Top = aTop;
			Right = aRight;
			Bottom = aBottom;
		}

		#region Public Properties

		public int Left
		{
			get
			{
				// Truncates after scaling: left 3 with width 1.5 returns 4. The setter stores
				// unscaled input, so writing a read value back at scale 2 turns 3 into 6.
				return (int)( left * screenDPI.Width );
			}
			set
			{
				if( value != left )
				{
					// Example: left 5 set to -2 stores 0 and raises the event; a second -2 then
					// returns early.
					if( ( left == 0 ) && ( value <= 0 ) )
						return;

					if( value > 0 )
						left = value;
					else
						left = 0;

					OnPropertyChanged( new PropertyChangedEventArgs( "margin_left" ) );
				}
			}
		}

		public int Right
		{
			get
			{
				return (int)( right * screenDPI.Width );
			}
			set
			{
				if( value != right )
				{
					if( ( right == 0 ) && ( value <= 0 ) )
						return;

					if( value > 0 )
						right = value;
					else
						right = 0;

					OnPropertyChanged( new PropertyChangedEventArgs( "margin_right" ) );
				}
			}
		}

		public int Top
		{
			get
			{
				return (int)( top * screenDPI.Height );
			}
			set
			{
				if( value != top )
				{
					if( ( top == 0 ) && ( value <= 0 ) )
						return;

					if( value > 0 )
						top = value;
					else
						top = 0;

					OnPropertyChanged( new PropertyChangedEventArgs( "margin_top" ) );
				}
			}
		}

		public int Bottom
		{
			get
			{
				return (int)( bottom * screenDPI.Height );
			}
			set
			{
				if( value != bottom )
				{
					if( ( bottom == 0 ) && ( value <= 0 ) )
						return;

					if( value > 0 )
						bottom = value;
					else
						bottom = 0;

					OnPropertyChanged( new PropertyChangedEventArgs( "margin_bottom" ) );
				}
			}
		}

		#endregion

		#region Overrides

		public override string ToString()
		{			
			return Bottom.ToString() + ", " + Left.ToString() + ", " + Right.ToString() + ", "  + Top.ToString();
		}

		public override bool Equals( object obj )
		{
			return false;
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
		{
			if( PropertyChanged != null )
			{
				PropertyChanged(this, e );
			}
		}
		#endregion


		public Margins Clone()
		{
			// Uses the raw fields so the copy is not scaled twice, then shares this instance's
			// subscribers.
			Margins newMargin = new Margins(left, top, right, bottom);
			newMargin.PropertyChanged = this.PropertyChanged;
			return newMargin;
		}
	}

}
