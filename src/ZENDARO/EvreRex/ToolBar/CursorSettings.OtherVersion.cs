/*
 * Bundles the settings for drawing a cursor: margins, a four-color background, a corner radius, a
 * border color, a fill color and a gradient flag. Every setter raises PropertyChanged with its own
 * name. Changes inside the nested Margins or background object are re-raised as one "Cursor"
 * notification, so a single subscriber here hears both. The ShouldSerialize and Reset methods
 * follow the designer naming pattern and compare against the values the constructor assigns.
 */
namespace EvreRex.ToolBar
{
	using System;
	using System.Drawing;
	using System.ComponentModel;

	// Cursor rendering options
	public class CursorSettings : INotifyPropertyChanged
	{
	
		bool useGradient;
		Color borderColor;

		Color cursorColor;

		Margins cursorMargins;
		InkColor cursorBackground;
		int cursorRadius;

		public CursorSettings()
		{
			cursorMargins = new Margins( 3, 3, 3, 3 );

			cursorBackground = new InkColor( Color.White, Color.Empty, Color.Empty, Color.Gray );

            // The four-argument constructor records Empty as every default; SetColors makes the
            // defaults equal these colors, so the background's ShouldSerialize methods report
            // nothing changed.
            cursorBackground.SetColors(Color.White, Color.Empty, Color.Empty, Color.Gray);

			CursorRadius = 5;

			// Field initializers run before this body, so the reset colors are already White here.
			BorderColor = m_ResetBorderColor;

			UseGradient = true;
			
			CursorColor = m_ResetCursorColor;

			// Hooked up last, after the nested objects hold their initial values.
			cursorMargins.PropertyChanged += new PropertyChangedEventHandler( cursor_PropertyChanged );
			cursorBackground.PropertyChanged += new PropertyChangedEventHandler( cursor_PropertyChanged );
		}

		#region Public Properties

		public Margins Margins
		{
			set
			{
				if( cursorMargins != null )
				{
					// Removing a new delegate instance works because delegate equality compares
					// target and method; this detaches the old Margins so it no longer forwards
					// changes. A null value is stored and left unsubscribed.
					cursorMargins.PropertyChanged -= new PropertyChangedEventHandler( cursor_PropertyChanged );
				}
                cursorMargins = value;
				if( value != null )
				{
					cursorMargins.PropertyChanged += new PropertyChangedEventHandler( cursor_PropertyChanged );
				}
				OnPropertyChanged( new PropertyChangedEventArgs( "Margins" ) );
			}
			get
			{
				return cursorMargins;
			}
		}

		public int CursorRadius
		{
			set
			{
				cursorRadius = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "CursorRadius" ) );
			}
			get
			{
				return cursorRadius;
			}
		}

		public InkColor CursorBackground
		{
			get
			{
				return cursorBackground;
			}
		}

		public Color BorderColor
		{
			set
			{
				borderColor = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "BorderColor" ) );
			}
			get
			{
				return borderColor;
			}
		}

		public bool UseGradient
		{
			set
			{
				useGradient = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "UseGradient" ) );
			}
			get
			{
				return useGradient;
			}
		}

		public Color CursorColor
		{
			set
			{
				cursorColor = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "CursorColor" ) );
			}
			get
			{
				return cursorColor;
			}
		}

		#endregion

		#region Overrides
		public override string ToString()
		{
			return "Control";
		}
		#endregion
		#region Serializable overrides

		protected virtual bool ShouldSerializeCursorRadius()
		{
			// 5 matches the constructor's value, so only a changed radius is written.
			return CursorRadius != 5;
		}

		protected virtual bool ShouldSerializeBorderColor()
		{
			return BorderColor != m_ResetBorderColor;
		}

		protected virtual bool ShouldSerializeUseGradient()
		{
			// The constructor default is true, so only false is serialized.
			return !UseGradient;
		}

		protected virtual bool ShouldSerializeCursorColor()
		{
			return CursorColor != m_ResetCursorColor;
		}

		#endregion

		#region UI Designer overrides

		protected virtual void ResetBorderColor()
		{
			BorderColor = m_ResetBorderColor;
		}

		protected virtual void ResetCursorColor()
		{
			CursorColor = m_ResetCursorColor;
		}
		#endregion

		#region Colors to reset
		Color m_ResetBorderColor = Color.White;

		Color m_ResetCursorColor = Color.White;
		#endregion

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


 
		/// <summary>
		/// Every nested property name is collapsed into "Cursor", and the original name is lost.
		/// </summary>
		void cursor_PropertyChanged( object sender, EventArgs e )
		{
			OnPropertyChanged( new PropertyChangedEventArgs( "Cursor" ) );
		}
	}





 
}
