/*
 * Draws a thin rounded vertical position indicator for a scrollable parent and fades it in and
 * out. The parent, through IVerticallyScrollable, supplies the reserved area, the offset and the
 * view and document heights. GetScrollBarBounds turns these into a thumb rectangle, which Draw
 * paints into an offscreen bitmap and then alpha-blends onto the caller's Graphics at the current
 * Opacity. FadeIn and FadeOut start a threading timer whose callback marshals a fade step and a
 * repaint onto InvokingControl's thread. The back buffer is rebuilt whenever the area size, the
 * parent or the parent's size changes.
 */
using System;
using System.Drawing;

using System.Windows.Forms.Design;
using System.Reflection;
using System.Threading;
using System.ComponentModel;

using EvreRex.Common.Drawing;
using EvreRex.Common;
using HardwareParameters = EvreRex.Common.HardwareParameters;

namespace EvreRex
{	
	public class VerticalIndicatorScrollBar : IDisposable
	{		
		/// <summary>
		/// True when the executing assembly's file path contains "VisualStudio"; Opacity then
		/// reports full opacity.
		/// </summary>
		protected bool IsDesignMode
		{
			get
			{
				return System.Reflection.Assembly.GetExecutingAssembly().Location.Contains("VisualStudio");
			}
		}
		
		
		#region OffScreen Drawing
		
		
		/// <summary>
		/// Offscreen bitmap sized to the parent's scroll bar area, with m_graphics drawing into it;
		/// Draw creates both lazily and they are always released together.
		/// </summary>
		Bitmap m_backBuffer;
		Graphics m_graphics;
		
		
		
		#endregion
		
		
		#region Members
		
		int     m_Radius=2;
		Color   m_BackColor=KDefaultScrollBarColor;
		bool    m_IsVisible=true;
		
		#endregion
		
		IVerticallyScrollable m_Parent;
		
		/// <summary>
		/// Timer period in milliseconds, also used as the step length when deriving the opacity
		/// change per tick.
		/// </summary>
		int m_nFadeAnimInterval = 36;
		
		int m_propFadeInAnimDuration = 108; //in ms
		int m_propFadeOutAnimDuration = 219; //in ms
		
		/// <summary>
		/// Opacity at which fading in stops, clamped to 0..255 by MaxOpacity.
		/// </summary>
		int m_propMaxOpacity = 127;
		
		/// <summary>
		/// Current alpha used by the blend in Draw; it starts fully opaque until a fade changes it.
		/// </summary>
		int m_nOpacity = 255;
		
		internal static Color KDefaultScrollBarColor = Color.FromArgb(64, 64, 64);
		
		/// <summary>
		/// Positive opacity step per tick for fade-in, computed by FadeIn.
		/// </summary>
		int m_nChangeFactorFading = 0;
		/// <summary>
		/// Negative opacity step per tick for fade-out, computed by FadeOut.
		/// </summary>
		int m_nChangeFactorWhileFading = 0;
		
		/// <summary>
		/// Tells the shared fade handler which direction the running timer is animating.
		/// </summary>
		FadeDirection m_FadingKind = FadeDirection.FadeIn;		
		
		/// <summary>
		/// Control whose thread runs the fade and repaint steps via Invoke, and whose background,
		/// or TouchList painting, fills the buffer.
		/// </summary>
		System.Windows.Forms.Control m_InvokingControl = null;

		public System.Windows.Forms.Control InvokingControl
		{
			get { return m_InvokingControl; }
			set { m_InvokingControl = value; }
		}
		/// <summary>
		/// Created stopped in the constructor; FadeIn and FadeOut start it with no delay, and the
		/// fade handler stops it once the target opacity is reached.
		/// </summary>
		Timer m_FadingTimer = null;
		
		FadeStep m_FadeHandler = null;
		FadeStep m_InvalidateHandler = null;
		
		enum FadeDirection
		{
			FadeIn,
			FadeOut
		}
		
		int GetFadingTimerInterval()
		{
			return m_nFadeAnimInterval;
		}
		
		void SetFadingTimerInterval(int interval)
		{
			if (m_nFadeAnimInterval != interval)
			{
				m_nFadeAnimInterval = interval;
			}
		}
		
		public int FadeInAnimationDuration
		{
			get { return m_propFadeInAnimDuration; }
			set
			{
				if (value != m_propFadeInAnimDuration)
				{
					m_propFadeInAnimDuration = value;
				}
			}
		}
		
		public int FadeOutAnimationDuration
		{
			get { return m_propFadeOutAnimDuration; }
			set
			{
				if (value != m_propFadeOutAnimDuration)
				{
					m_propFadeOutAnimDuration = value;
				}
			}
		}
		
		public int MaxOpacity
		{
			get { return m_propMaxOpacity; }
			set
			{
				if (m_propMaxOpacity != value)
				{
					if (value < 0)
						m_propMaxOpacity = 0;
					else if (value > 255)
						m_propMaxOpacity = 255;
					else
						m_propMaxOpacity = value;
				}
			}
		}

		/// <summary>
		/// The getter reports 255 in design mode whatever is stored; the setter clamps to 0..255.
		/// </summary>
		public int Opacity
		{
			get
			{
				// at DesignTime we must always set that property to 255
				if (IsDesignMode)
					return 255;
				
				return m_nOpacity;
			}
			set
			{
				if (m_nOpacity != value)
				{
					if (value < 0)
						m_nOpacity = 0;
					else if (value > 255)
						m_nOpacity = 255;
					else
						m_nOpacity = value;
				}
			}
		}

		/// <summary>
		/// Raised by the appearance setters with the property's name, except that Visible reports
		/// "Visibility".
		/// </summary>
		public event PropertyChangedEventHandler  PropertyChanged;
		
		protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(sender, e);
		}
		
		/// <summary>
		/// Restarts the timer and sets the per-tick step to floor(MaxOpacity * interval /
		/// duration). With the defaults 127, 36 and 108 ms that is floor(42.33) = 42, so opacity
		/// climbs by 42 per tick until the handler clamps it at 127.
		/// </summary>
		public void FadeIn()
		{
			m_FadingKind = FadeDirection.FadeIn;
			m_FadingTimer.Change(0, GetFadingTimerInterval());
			
			//5) Calculate value changing factor
			m_nChangeFactorFading = (int)System.Math.Floor((double)this.MaxOpacity * GetFadingTimerInterval() / FadeInAnimationDuration);
		}
		
		/// <summary>
		/// Same as FadeIn, but the step is negative. With the defaults, floor(127 * 36 / 219) =
		/// floor(20.88) = 20, so opacity falls by 20 per tick until it is clamped to 0.
		/// </summary>
		public void FadeOut()
		{
			m_FadingKind = FadeDirection.FadeOut;
			m_FadingTimer.Change(0, GetFadingTimerInterval());

			//5) Calculate value changing factor
			m_nChangeFactorWhileFading = -(int)System.Math.Floor((double)this.MaxOpacity * GetFadingTimerInterval() / FadeOutAnimationDuration);
		}

		/// <summary>
		/// Runs on a thread-pool thread with state set to this instance. Each step is marshalled to
		/// InvokingControl's thread inside its own try, so an exception from the fade step does not
		/// keep the repaint from running; exceptions are ignored.
		/// </summary>
		void FadingTimerCallback(Object state)
		{
			try
			{
				(state as VerticalIndicatorScrollBar).InvokingControl.Invoke(m_FadeHandler);
			}
			catch(Exception ex)
			{
			}
			
			try
			{
				(state as VerticalIndicatorScrollBar).InvokingControl.Invoke(m_InvalidateHandler);
			}
			catch(Exception ex)
			{
			}
		}
		
		/// <summary>
		/// Draws a vertical line through the horizontal centre of the scroll bar area, spanning its
		/// full height; offset shifts it within the target surface.
		/// </summary>
		void DrawTrackLine(Graphics gr, Point offset)
		{
			
			using(Pen pen = new Pen(TrackLineColor, TrackLineWidth))
				gr.DrawLine(pen, offset.X + Parent.VerticalScrollBarArea.Width/2, offset.Y, offset.X + Parent.VerticalScrollBarArea.Width/2, offset.Y + Parent.VerticalScrollBarArea.Height);
		}
		
		public void Draw(Graphics gr)
		{
			Draw(gr, Point.Empty);
		}
		
		/// <summary>
		/// Nothing is drawn when the bar is hidden or the area has no width or height. The buffer
		/// is reused while its size matches the area and recreated otherwise. It is then filled
		/// with the background, the optional track line and the rounded thumb, and the whole buffer
		/// is blended onto gr at the area's position plus offset, with Opacity as alpha.
		/// </summary>
		public void Draw(Graphics gr, Point offset)
		{
			if (!Visible)
				return;
			
			if (Parent.VerticalScrollBarArea.Width <= 0)
				return;
			
			if (Parent.VerticalScrollBarArea.Height <= 0)
				return;
			
			if (m_backBuffer != null)
			{
				if (Parent.VerticalScrollBarArea.Width != m_backBuffer.Width || Parent.VerticalScrollBarArea.Height != m_backBuffer.Height)
				{
					ReleaseOffscreenBitmap();
				}
			}
			
			if(m_backBuffer == null || m_graphics == null)
			{
				m_backBuffer = new Bitmap(Parent.VerticalScrollBarArea.Width, Parent.VerticalScrollBarArea.Height);
				m_graphics = Graphics.FromImage(m_backBuffer);
			}
			
			Rectangle scrollbarRect = GetScrollBarBounds();
			// Keeps the thumb's right and bottom edges inside the buffer, whose last pixel indices
			// are width - 1 and height - 1.
			scrollbarRect.Width -= 1;
			scrollbarRect.Height -= 1;
			
			//fill the point with the scrollbar color
			InkColor inkScollBar = new InkColor(this.ScrollBarColor, Color.Empty, Color.Empty, this.ScrollBarColor);
			
			// A thumb with no width or height skips the paint and the blend, so nothing reaches gr
			// on that call.
			if (scrollbarRect.Width > 0 && scrollbarRect.Height > 0)
			{
				// A TouchList paints its own background for the area into the buffer, given in
				// control coordinates with the offset applied; any other control just clears the
				// buffer to its BackColor.
				if (InvokingControl is TouchList)
				{
					(InvokingControl as TouchList).GetScrollbarBackground(m_graphics, new Rectangle(Parent.VerticalScrollBarArea.X + offset.X, Parent.VerticalScrollBarArea.Y + offset.Y, Parent.VerticalScrollBarArea.Width, Parent.VerticalScrollBarArea.Height));
				}
				else if (InvokingControl != null)
				{
					m_graphics.Clear(InvokingControl.BackColor);
				}
				
				//draw the track-line
				if (this.TrackLineVisible)
					DrawTrackLine(m_graphics, Point.Empty);
				
				DrawingHelper.FillRoundedRect(m_graphics, scrollbarRect, Radius, inkScollBar, this.ScrollBarColor, 1.0f, GradientFillDirection.Vertical);
				BmGraphics.DrawAlpha(gr, m_backBuffer, (byte)Opacity, Parent.VerticalScrollBarArea.X + offset.X, Parent.VerticalScrollBarArea.Y + offset.Y);
			}
			
		}
		
		/// <summary>
		/// Returns the thumb in buffer coordinates with X = 0. Its height is view / nMaximum of the
		/// area height, capped at the area height and raised to at least the area width plus twice
		/// Radius. Its top is the spare height times OffsetY / (document - view), kept inside the
		/// area. Example: area 6x200, Radius 2, view 400, document 1000 and OffsetY 300 give
		/// nMaximum 1000, height 80 and top 120 * 300 / 600 = 60.
		/// </summary>
		Rectangle GetScrollBarBounds()
		{
			// With no content or no view the thumb has zero height, which Draw treats as nothing
			// to paint.
			if (Parent.VerticalDocumentDimension <= 0 || Parent.VerticalViewDimension <= 0)
				return new Rectangle(0, 0, Parent.VerticalScrollBarArea.Width, 0);

			// calculates the maximum y-axis value in pixels
			int nMaximum;
			// The total range grows when the parent is scrolled past either end, so the thumb
			// shrinks during overscroll. For example, OffsetY -100 with document 1000 and view 400
			// gives nMaximum 1100 and a height of 400 / 1100 * 200 = 72.
			if (Parent.OffsetY < 0)
				nMaximum = Parent.VerticalDocumentDimension - Parent.OffsetY;
			else if (Parent.OffsetY + Parent.VerticalViewDimension > Parent.VerticalDocumentDimension)
				nMaximum = Parent.OffsetY + Parent.VerticalViewDimension;
			else
				nMaximum = Parent.VerticalDocumentDimension;		
					
			// calculates the scroll-bar height
			int nScrollBarHeight = (int) ((float) Parent.VerticalViewDimension / nMaximum * Parent.VerticalScrollBarArea.Height);
			// The minimum keeps the thumb at least as tall as its width plus both rounded corners,
			// for example 6 + 2 * 2 = 10 pixels.
			if (nScrollBarHeight > Parent.VerticalScrollBarArea.Height)
				nScrollBarHeight = Parent.VerticalScrollBarArea.Height;
			else if (nScrollBarHeight < Parent.VerticalScrollBarArea.Width + Radius*2)
				nScrollBarHeight = Parent.VerticalScrollBarArea.Width + Radius*2;
			else if (nScrollBarHeight < 0)
				nScrollBarHeight = 0;

			// calculates the scroll-bar offset
			int nOffset = (int) ((Parent.VerticalScrollBarArea.Height - nScrollBarHeight) * ((float) Parent.OffsetY / (Parent.VerticalDocumentDimension - Parent.VerticalViewDimension)));
			// A negative OffsetY gives a negative top, clamped to 0 here; scrolling past the end
			// is clamped so the thumb's bottom meets the area's bottom.
			if (nOffset < 0)
				nOffset = 0;
			else if (nOffset + nScrollBarHeight > Parent.VerticalScrollBarArea.Height)
				nOffset = Parent.VerticalScrollBarArea.Height - nScrollBarHeight;

			return new Rectangle(0, nOffset, Parent.VerticalScrollBarArea.Width, nScrollBarHeight);
		}
		
		Rectangle GetCoordinatesClass()
		{
			if (Parent.VerticalDocumentDimension <= 0 || Parent.VerticalViewDimension <= 0)
				return new Rectangle(Parent.VerticalScrollBarArea.X, Parent.VerticalScrollBarArea.Y,  Parent.VerticalScrollBarArea.Width, 0);
			
			// calculates the maximum y-axis value in pixels
			int nMaximum;
			if (Parent.OffsetY < 0)
				nMaximum = Parent.VerticalDocumentDimension - Parent.OffsetY;
			else if (Parent.OffsetY + Parent.VerticalViewDimension > Parent.VerticalDocumentDimension)
				nMaximum = Parent.OffsetY + Parent.VerticalViewDimension;
			else
				nMaximum = Parent.VerticalDocumentDimension;		
					
			// calculates the scroll-bar height
			int nScrollBarHeight = (int) ((float) Parent.VerticalViewDimension / nMaximum * Parent.VerticalScrollBarArea.Height);
			if (nScrollBarHeight > Parent.VerticalScrollBarArea.Height)
				nScrollBarHeight = Parent.VerticalScrollBarArea.Height;
			else if (nScrollBarHeight < Parent.VerticalScrollBarArea.Width + Radius*2)
				nScrollBarHeight = Parent.VerticalScrollBarArea.Width + Radius*2;
			else if (nScrollBarHeight < 0)
				nScrollBarHeight = 0;

			// calculates the scroll-bar offset
			int nOffset = (int) ((Parent.VerticalScrollBarArea.Height - nScrollBarHeight) * ((float) Parent.OffsetY / (Parent.VerticalDocumentDimension - Parent.VerticalViewDimension)));
			if (nOffset < 0)
				nOffset = 0;
			else if (nOffset + nScrollBarHeight > Parent.VerticalScrollBarArea.Height)
				nOffset = Parent.VerticalScrollBarArea.Height - nScrollBarHeight;

			return new Rectangle(Parent.VerticalScrollBarArea.X, Parent.VerticalScrollBarArea.Y + nOffset, Parent.VerticalScrollBarArea.Width, nScrollBarHeight);
			
		}

		
		
		[Category("Appearance")]
		public bool Visible
		{
			get { return m_IsVisible;}
			set
			{
				if (m_IsVisible!= value)
				{
					m_IsVisible= value;
					OnPropertyChanged(this, new PropertyChangedEventArgs("Visibility"));
				}
			}
		}

		/// <summary>
		/// Changing the parent moves the Resize subscription from the old parent to the new one
		/// when they are Controls, and drops the back buffer so Draw rebuilds it for the new area.
		/// Assigning the same parent does nothing.
		/// </summary>
		[Browsable(false)]
		public IVerticallyScrollable Parent
		{
			get { return m_Parent; }
			set	
			{
				if (m_Parent != value)
				{
					if (m_Parent!=null)
						if (m_Parent is System.Windows.Forms.Control)
							(m_Parent as System.Windows.Forms.Control).Resize -= VerticalIndicatorScrollBar_SizeChanged;
					
					m_Parent =  value;
					
					if (m_backBuffer != null)
					{
						m_backBuffer.Dispose();
						m_backBuffer = null;
					}
					if (m_graphics != null)
					{
						m_graphics.Dispose();
						m_graphics = null;
					}
					
					if (m_Parent is System.Windows.Forms.Control)
						(m_Parent as System.Windows.Forms.Control).Resize += VerticalIndicatorScrollBar_SizeChanged;
				}
			}
		}
		
		/// <summary>
		/// Releases the buffer on each parent resize; Draw then creates a new one at the current
		/// area size.
		/// </summary>
		private void VerticalIndicatorScrollBar_SizeChanged(object sender, EventArgs e)
		{
			if (m_graphics != null)
			{
				m_graphics.Dispose();
				m_graphics = null;
			}
			
			if (m_backBuffer != null)
			{
				m_backBuffer.Dispose();
				m_backBuffer = null;
			}
		}

		/// <summary>
		/// The track line settings are read by Draw and DrawTrackLine; their setters raise
		/// PropertyChanged even when the value is unchanged.
		/// </summary>
		bool m_bVisibleTrackLine = false;

		[Category("Track Line")]
		[Description("Gets or sets whether the track-line have to be visible.")]
		public	bool TrackLineVisible
		{
			get { return m_bVisibleTrackLine; }
			set
			{
				m_bVisibleTrackLine = value;
				OnPropertyChanged(this, new PropertyChangedEventArgs("TrackLineVisible"));
			}
		}

		Color m_colorTrackLine = Color.Silver;

		[Category("Track Line")]
		[Description("Gets or sets the track-line color.")]
		public Color TrackLineColor
		{
			get { return m_colorTrackLine; }
			set
			{
				m_colorTrackLine = value;
				OnPropertyChanged(this, new PropertyChangedEventArgs("TrackLineColor"));
			}
		}

		float m_fTrackLineWidth = 1.0f;

		[Category("Track Line")]
		[Description("Gets or sets the track-line thickness.")]
		public float TrackLineWidth
		{
			get { return m_fTrackLineWidth; }
			set
			{
				m_fTrackLineWidth = value;
				OnPropertyChanged(this, new PropertyChangedEventArgs("TrackLineWidth"));
			}
		}

		[Category("Appearance")]
		public Color ScrollBarColor
		{
			get { return m_BackColor; }
			set
			{
				if (m_BackColor != value)
				{
					m_BackColor = value;
					OnPropertyChanged(this, new PropertyChangedEventArgs("ScrollBarColor"));
				}
			}
		}
		
		/// <summary>
		/// Follows the WinForms ShouldSerialize naming pattern: the designer writes ScrollBarColor
		/// only when it differs from KDefaultScrollBarColor.
		/// </summary>
		protected virtual bool ShouldSerializeScrollBarColor()
		{
			return !KDefaultScrollBarColor.Equals(ScrollBarColor);
		}
		
		public Color BorderColor = Color.FromArgb(64, 64, 64);
		
		/// <summary>
		/// Stores an unscaled radius and returns it multiplied by the hardware scale factor's
		/// width, truncated; with a factor of 1.5 the default 2 reads back as 3. The setter
		/// compares against the unscaled value.
		/// </summary>
		[Category("Appearance")]
		public int Radius
		{
			get { return (int)(m_Radius*HardwareParameters.ScaleFactor.ScaleDimensions.Width); }
			set
			{
				if (m_Radius!=value)
				{
					m_Radius=value;
					OnPropertyChanged(this, new PropertyChangedEventArgs("Radius"));
				}
			}
		}
		
		/// <summary>
		/// Parent is assigned through the property so that the Resize subscription is made. The
		/// timer is created with an infinite due time, so it stays idle until FadeIn or FadeOut;
		/// its state argument is this instance, which the callback uses to reach InvokingControl.
		/// </summary>
		public VerticalIndicatorScrollBar(IVerticallyScrollable parent, System.Windows.Forms.Control invokingControl)
		{
			this.Parent = parent;
			this.InvokingControl = invokingControl;
			
			//1) Create Timer
			m_FadingTimer = new Timer(new TimerCallback(FadingTimerCallback), this, Timeout.Infinite, GetFadingTimerInterval());
			
			//2) Create Handler
			m_FadeHandler = new FadeStep(delegate
			                                {
			                                	// Moves Opacity one step toward the target and stops
			                                	// the timer once MaxOpacity (fade-in) or 0
			                                	// (fade-out) is reached. The step is clamped at the
			                                	// bound, so an opacity above MaxOpacity, such as the
			                                	// initial 255, drops straight to MaxOpacity on the
			                                	// first fade-in tick.
			                                	if (m_FadingKind == FadeDirection.FadeIn)
			                                	{
			                                		//4) Calculate current Opacity value
			                                		if (this.Opacity + m_nChangeFactorFading > this.MaxOpacity)
			                                			this.Opacity = this.MaxOpacity;
			                                		else
			                                			this.Opacity += m_nChangeFactorFading;
			                                		
			                                		if (this.Opacity >= this.MaxOpacity)
			                                			m_FadingTimer.Change(Timeout.Infinite, Timeout.Infinite);
			                                	}
			                                	else if (m_FadingKind == FadeDirection.FadeOut)
			                                	{
			                                		//4) Calculate current Opacity value
			                                		if (this.Opacity + m_nChangeFactorWhileFading < 0)
			                                			this.Opacity = 0;
			                                		else
			                                			this.Opacity += m_nChangeFactorWhileFading;
			                                		
			                                		if (this.Opacity <= 0)
			                                			m_FadingTimer.Change(Timeout.Infinite, Timeout.Infinite);
			                                	}	
			                                }
			                               );
			
			// A TouchList gets only its scroll bar area added to its invalid region before its
			// foreground is refreshed; any other control is invalidated entirely.
			m_InvalidateHandler = new FadeStep(delegate
			                                      {
			                                      	if (InvokingControl is TouchList)
			                                      	{			                                      		
			                                      		TouchList invokingControlRef = (InvokingControl as TouchList);
			                                      		invokingControlRef.InvalidRegion.Union(invokingControlRef.VerticalScrollBarArea);
			                                      		invokingControlRef.RefreshForeground();
			                                      	}
			                                      	else
			                                      	{
			                                      		InvokingControl.Invalidate();
			                                      	}
			                                      }
			                                     );

		}
		
		# region Disposing

		bool m_bDisposed;
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Stops the timer and releases the buffer once, and later calls do nothing; the finalizer
		/// runs the same steps.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (!m_bDisposed)
			{
				// dispose timer
				if (m_FadingTimer != null)
				{
					m_FadingTimer.Dispose();
					m_FadingTimer = null;
				}
				
				//dispose graphics buffer
				ReleaseOffscreenBitmap();
				
				m_bDisposed = true;
			}
			
		}
		~VerticalIndicatorScrollBar()
		{
			Dispose(false);
		}
		
		/// <summary>
		/// Disposes the Graphics before the bitmap it draws into, and nulls both so Draw recreates
		/// them.
		/// </summary>
		private void ReleaseOffscreenBitmap()
		{
			if(m_graphics != null)
			{
				m_graphics.Dispose();
				m_graphics = null;
			}
			
			if(m_backBuffer != null)
			{
				m_backBuffer.Dispose();
				m_backBuffer = null;
			}
		}
		
		#endregion
		
		/// <summary>
		/// Parameterless delegate for the fade and repaint steps passed to Control.Invoke.
		/// </summary>
		private delegate void FadeStep();
	}
}
