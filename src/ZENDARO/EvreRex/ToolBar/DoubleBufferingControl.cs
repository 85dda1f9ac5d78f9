namespace EvreRex.ToolBar
{

	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Reflection;

	/// <summary>
	/// Paints into cached bitmaps: a background bitmap redrawn only when DirtyBackground is set,
	/// and a foreground copy of it redrawn when DirtyForeground is set.
	/// </summary>
	[DesignTimeVisible( false )]
	public abstract class DoubleBufferingControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;

		protected Bitmap m_BmpBackground;
		protected Bitmap m_BmpOffscreen;
		protected bool DirtyBackground;
		protected bool DirtyForeground;

		bool m_UseDoubleBuffering;
		bool m_WasPainted = true;

		public DoubleBufferingControl()
		{
			InitializeComponent();

			m_UseDoubleBuffering = true;
			m_BmpBackground = null;
			DirtyBackground = true;
			DirtyForeground = true;
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			// Required by the Win Form Designer
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Free other state (managed objects).
				if( m_BmpOffscreen != null )
				{
					m_BmpOffscreen.Dispose();
					m_BmpOffscreen = null;
				}
				if( m_BmpBackground != null )
				{
					m_BmpBackground.Dispose();
					m_BmpBackground = null;
				}
			}
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Overrides

		/// <summary>
		/// Left empty so the framework does not clear the control before the offscreen image is
		/// drawn, which would flicker.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs e )
		{
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			// Designer mode switches to direct drawing permanently for this instance.
			if( (this.Site != null) && this.Site.DesignMode )
			{
				m_UseDoubleBuffering = false;
			}

			if( m_UseDoubleBuffering )
			{
				if( m_BmpBackground == null )
				{
					// The bitmap is sized once from ClientSize; OnResize drops it so the next
					// paint recreates it at the new size.
					m_BmpBackground = new Bitmap( ClientSize.Width, ClientSize.Height );
				}

				if( DirtyBackground )
				{
					using( Graphics gxOff = Graphics.FromImage( m_BmpBackground ) )
					{
						DrawBackground( gxOff );

						DirtyBackground = false;
					}
				}

				if( DirtyForeground )
				{
					if( m_BmpOffscreen != null )
					{
						m_BmpOffscreen.Dispose();
					}
					// The foreground starts from a clone of the cached background, so Draw only
					// adds on top and the background bitmap stays untouched.
					m_BmpOffscreen = (Bitmap)m_BmpBackground.Clone();

					using( Graphics gxOff = Graphics.FromImage( m_BmpOffscreen ) )
					{
						Draw( gxOff );

						DirtyForeground = false;
					}
				}

				e.Graphics.DrawImage( m_BmpOffscreen, 0, 0 );
			}
			else
			{
				// Drawing directly keeps the background marked dirty so a later switch to
				// buffering repaints it.
				DirtyBackground = true;

				DrawBackground( e.Graphics );

				Draw( e.Graphics );
			}

			base.OnPaint( e );
			// Reset here so ReDraw calls between paints trigger only one Invalidate.
			m_WasPainted = true;
		}

		/// <summary>
		/// Draws background on a offscreen image, which is stored in m_BmpBackground
		/// </summary>
		protected virtual void DrawBackground( Graphics gxOff )
		{
			// When the parent is a EvreRex.ToolBar.Control its Background bitmap is copied through
			// reflection; any other parent is filled with its BackColor.
			Type ControlType = Type.GetType( "EvreRex.ToolBar.Control" );

			if( ControlType != null && ControlType.IsInstanceOfType( Parent ) )
			{
				ControlsBackground( ControlType, gxOff );
			}
			else
			{
				gxOff.Clear( Parent.BackColor );
			}
		}

		#region OnParentChanged
		/// <summary>
		/// Set event handlers to redraw background
		/// </summary>
		protected override void OnParentChanged( EventArgs e )
		{
			base.OnParentChanged( e );

			if( Parent is INotifyPropertyChanged )
			{
				INotifyPropertyChanged notify = Parent as INotifyPropertyChanged;

				notify.PropertyChanged += new PropertyChangedEventHandler( parentNotify_PropertyChanged );
			}
		}

		void parentNotify_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// Only a "Background" change from the parent forces the cached background to be
			// rebuilt.
			if( e.PropertyName.Equals( "Background" ) )
			{
				ReDrawBackground();
			}			
		}
		#endregion

		protected virtual void Draw( Graphics gxOff )
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Use this method when the background wants to be redraw
		/// </summary>
		protected void ReDrawBackground()
		{
			DirtyBackground = true;
			DirtyForeground = true;
			// Invalidate is skipped if a repaint is already pending; the dirty flags still make
			// that paint redraw everything.
			if( m_WasPainted )
			{
				Invalidate();
				m_WasPainted = false;
			}
		}

		/// <summary>
		/// Use this method when only the foreground wants to be redraw
		/// </summary>
		protected void ReDrawForeground()
		{
			DirtyForeground = true;
			if( m_WasPainted )
			{
				Invalidate();
				m_WasPainted = false;
			}
		}

		protected override void OnResize( EventArgs e )
		{
			if( m_BmpOffscreen != null )
			{
				m_BmpOffscreen.Dispose();
				m_BmpOffscreen = null;
			}
			if( m_BmpBackground != null )
			{
				m_BmpBackground.Dispose();
				m_BmpBackground = null;
			}

			DirtyBackground = true;
			DirtyForeground = true;
			
			base.OnResize( e );
		}
		
		#endregion

 
		/// <summary>
		/// This method finds the size of the parent so it can copy the parent's image into a blank image that the size of this control
		/// </summary>
		void ControlsBackground( Type ControlType, Graphics gxOff )
		{
            PropertyInfo propInfo = ControlType.GetProperty("Background");
			if( propInfo != null )
			{
				Bitmap b = propInfo.GetValue( Parent, null ) as Bitmap;
				if( b != null )
				{
					Rectangle dst = new Rectangle( 0, 0, ClientSize.Width, ClientSize.Height );
					Rectangle src = dst;
					// The source rectangle is offset by this control's Location, so the part of
					// the parent image under the control is copied, e.g. at (10,40) with size
					// 50x20 it copies parent pixels 10..60 by 40..60.
					src.Location = Location;
					//Copy image from parent 
					gxOff.DrawImage( b, dst, src, GraphicsUnit.Pixel );
				}
				else
				{
					gxOff.Clear( Parent.BackColor );
				}
			}
			else
			{
				// A parent of the expected type without a Background property is treated as an
				// error.
				throw new MissingMethodException( "Background" );
			}
		}

    }
}
