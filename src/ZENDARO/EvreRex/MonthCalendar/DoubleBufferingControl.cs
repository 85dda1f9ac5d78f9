/*
 * Abstract control that paints through two cached bitmaps: a background bitmap filled by
 * DrawBackground, and an offscreen bitmap that starts as a copy of it and receives the subclass's
 * Draw. Two dirty flags choose which layer is rebuilt on the next paint; ReDrawBackground marks
 * both, ReDrawForeground only the foreground. Each of these calls Invalidate at most once until
 * OnPaint runs and enables it again. Resizing discards both bitmaps so they are rebuilt at the new
 * client size, and in design mode the control paints directly onto the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EvreRex.MonthCalendar
{
	[DesignTimeVisibleAttribute(false)]
	public abstract class DoubleBufferingControl : UserControl
	{
		private IContainer components;
		protected Bitmap m_BmpBackground;
		protected Bitmap m_BmpOffscreen;
		protected bool DirtyBackground;
		protected bool DirtyForeground;
		private bool isDoubleBufferingEnabled;
		private bool invalidateIsEnabled = true;

		public DoubleBufferingControl()
		{
			// This calls is required by the Windows.Forms Designer.
			InitializeComponent();

			isDoubleBufferingEnabled = true;
			m_BmpBackground = null;

			DirtyBackground = true;
			DirtyForeground = true;
		}

		private void InitializeComponent()
		{
			components = new Container();
			this.AutoScaleMode = AutoScaleMode.Dpi;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (m_BmpOffscreen != null)
                {
                    m_BmpOffscreen.Dispose();
                    m_BmpOffscreen = null;
                }
                if (m_BmpBackground != null)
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

        /// <summary>
        /// Left empty so the framework does not erase the area before OnPaint, which covers it with
        /// the cached bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

		protected override void OnPaint(PaintEventArgs e)
		{
			// Once a design-time site is seen, buffering stays off for this instance; nothing sets
			// the flag back to true.
			if ( (this.Site != null) && this.Site.DesignMode)
			{
				isDoubleBufferingEnabled = false;
			}

			if (isDoubleBufferingEnabled)
			{
				// Created lazily at the current client size; OnResize sets it to null so that it
				// is recreated here.
				if (m_BmpBackground == null)
				{
					m_BmpBackground = new Bitmap( this.ClientSize.Width, this.ClientSize.Height );
				}

				if (DirtyBackground)
				{
					Graphics gxOff = Graphics.FromImage( m_BmpBackground );
					try
					{
						DrawBackground( gxOff );
						DirtyBackground = false;
					}
					finally
					{
						if (gxOff != null)
						{
							((IDisposable)gxOff).Dispose();
						}
					}
				}
				if (DirtyForeground)
				{
					// The foreground is rebuilt on a fresh clone of the background each time, so
					// Draw starts from a clean background and no earlier foreground pixels remain.
					if ( m_BmpOffscreen != null) m_BmpOffscreen.Dispose();
					// copy transparent - background
					m_BmpOffscreen = (Bitmap)m_BmpBackground.Clone();
					Graphics gx = Graphics.FromImage( m_BmpOffscreen );

					try
					{
						Draw( gx );
						DirtyForeground = false;

					}
					finally
					{
						if (gx != null)
						{
							((IDisposable) gx).Dispose();
						}
					}
				}

				e.Graphics.DrawImage( m_BmpOffscreen, 0, 0 );
			}
			else
			{
				// Without buffering, both layers are painted straight onto the screen graphics on
				// every paint.
				DirtyBackground = true;
				DrawBackground( e.Graphics );
				Draw( e.Graphics );

			}
			base.OnPaint(e);

            // Allows the next ReDraw call to invalidate again; flags set since the last Invalidate
            // have already been consumed by this paint.
            invalidateIsEnabled = true;

		}

		protected virtual void DrawBackground( Graphics gxOff )
		{

			// The type is looked up by name; when it cannot be resolved or the parent does not
			// implement it, the background is cleared with the parent's BackColor.
			Type pbType = Type.GetType("System.Windows.Forms.IPaintBackgroundService");
			if (pbType == null || ! pbType.IsInstanceOfType(Parent))
			{
				// simple case, when their is no special background to be drawn -
				// we simply clear our background bitmap
				gxOff.Clear( Parent.BackColor );
			}
			else
			{
				// more advanced case - the parent provides its background image through the
				// background service interface, so the matching part of it is drawn
				PerformPaintBackgroundService(pbType, gxOff);
			}
		}

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            if (this.Parent is INotifyPropertyChanged)
            {
                INotifyPropertyChanged npcParent = this.Parent as INotifyPropertyChanged;
                npcParent.PropertyChanged +=
                    new PropertyChangedEventHandler(delegate(object s, PropertyChangedEventArgs pe)
                    {
                        // Only a "BackgroundImage" change on the parent forces both layers to be
                        // rebuilt.
                        if (pe.PropertyName.Equals("BackgroundImage"))
                        {
                            ReDrawBackground();
                        }
                    });
            }
        }

        /// <summary>
        /// Draws nothing by default; subclasses paint their foreground onto the offscreen bitmap
        /// passed here.
        /// </summary>
        protected virtual void Draw( Graphics gxOff )
		{

		}

		protected void ReDrawBackground()
		{
			DirtyBackground = true;
			DirtyForeground = true;

            // Guards against repeated Invalidate calls before the pending paint happens.
            if (invalidateIsEnabled)
            {
                this.Invalidate();
                invalidateIsEnabled = false;
            }
		}

		protected void ReDrawForeground()
		{
			DirtyForeground = true;

            if (invalidateIsEnabled)
            {
                this.Invalidate();
                invalidateIsEnabled = false;
            }
		}

		protected override void OnResize( EventArgs e )
		{
			if (m_BmpOffscreen != null) m_BmpOffscreen.Dispose();
            if (m_BmpBackground != null) m_BmpBackground.Dispose();
			m_BmpOffscreen = null;
			m_BmpBackground = null;

			DirtyBackground = true;
			DirtyForeground = true;

			base.OnResize( e );
		}

		private void PerformPaintBackgroundService(Type pbType, Graphics gxOff)
		{
			// Reads the parent's BackgroundImage by reflection; if the value is not a Bitmap,
			// nothing is drawn, and a missing property throws MissingMethodException.
			System.Reflection.PropertyInfo pi = pbType.GetProperty("BackgroundImage");
			if (pi != null)
			{
				Bitmap bgImg = pi.GetValue(Parent, null) as Bitmap;

				if (bgImg != null)
				{
					// Copies the part of the parent image that lies under this control: at
					// Location (10,20) with a 100x50 client area, source pixels (10,20)-(110,70)
					// go to (0,0)-(100,50).
					Rectangle rc = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
					Rectangle rs = rc;
					rs.Location = this.Location;
					gxOff.DrawImage(bgImg, rc, rs, GraphicsUnit.Pixel);
				}
			}
			else
				throw new MissingMethodException("The background don't have a BackgroundImage property");
		}
	}
}
