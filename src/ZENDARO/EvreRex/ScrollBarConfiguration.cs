/*
 * Holds the look of a scroll bar's track line and thumb (visibility, colors, line width, thumb
 * thickness and cap radius) and tells listeners through PropertyChanged when a setting is
 * assigned. Each property is paired with ShouldSerialize and Reset methods, which the Windows
 * Forms designer finds by name to decide whether to write a value and how to restore its default.
 * The Reset methods go through the setters, so a reset notifies listeners like any other
 * assignment.
 */
using System.ComponentModel;
using System.Drawing;

namespace EvreRex
{
	/// <summary>
	/// Summary description for ScrollBarConfiguration.
	/// </summary>
	public class ScrollBarConfiguration :
		INotifyPropertyChanged
	{
		#region Attributes

		private const bool DEFAULT_TRACK_LINE_VISIBLE = true;
		/// <summary>
		/// Color is a struct and cannot be a compile-time constant, so the color defaults are
		/// static readonly fields rather than const.
		/// </summary>
		private static readonly Color DEFAULT_TRACK_LINE_COLOR = Color.Silver;
		private const float DEFAULT_TRACK_LINE_WIDTH = 1f;
		private static readonly Color DEFAULT_SCROLLBAR_COLOR = Color.DarkGray;
		private const int DEFAULT_RADIUS = 3;
		private const int DEFAULT_WIDTH = 3;

		/// <summary>
		/// Fields start at the defaults that the ShouldSerialize methods compare against, so a
		/// fresh instance has nothing to serialize.
		/// </summary>
		private bool mTrackLineVisible = DEFAULT_TRACK_LINE_VISIBLE;
		private Color mTrackLineColor = DEFAULT_TRACK_LINE_COLOR;
		private float mTrackLineWidth = DEFAULT_TRACK_LINE_WIDTH;
		private Color mScrollBarColor = DEFAULT_SCROLLBAR_COLOR;
		private int mRadius = DEFAULT_RADIUS;
		private int mWidth = DEFAULT_WIDTH;

		private PropertyChangedEventHandler mPropertyChanged = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Reassigns the defaults already given by the field initializers; mWidth is not touched
		/// here and keeps its initializer value of DEFAULT_WIDTH.
		/// </summary>
		public ScrollBarConfiguration()
		{
			this.mTrackLineColor = DEFAULT_TRACK_LINE_COLOR;
			this.mTrackLineVisible = DEFAULT_TRACK_LINE_VISIBLE;
			this.mTrackLineWidth = DEFAULT_TRACK_LINE_WIDTH;
			this.mScrollBarColor = DEFAULT_SCROLLBAR_COLOR;
			this.mRadius = DEFAULT_RADIUS;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets whether the track-line have to be visible.
		/// </summary>
		[
		Browsable( true ),
		Category("Track Line"),
		Description("Gets or sets whether the track-line have to be visible.")
		]
		public bool TrackLineVisible 
		{
			get{ return mTrackLineVisible; }
			// Raises PropertyChanged on every assignment, even when the value is unchanged;
			// TrackLineColor, TrackLineWidth and Width do the same, while ScrollBarColor and
			// Radius raise it only on a real change.
			set
			{
				mTrackLineVisible = value; 
				// inform the listener
				this.OnPropertyChanged( this, new PropertyChangedEventArgs("TrackLineVisible" ) );	
			}
		}

		/// <summary>
		/// True only when the value differs from the default: since the default is true, setting
		/// false makes the designer write the property.
		/// </summary>
		protected virtual bool ShouldSerializeTrackLineVisible()
		{
			return !( this.TrackLineVisible == DEFAULT_TRACK_LINE_VISIBLE );
		}
		
		/// <summary>
		/// Assigns through the setter, so listeners receive a PropertyChanged for the reset as
		/// well.
		/// </summary>
		protected virtual void ResetTrackLineVisible()
		{
			this.TrackLineVisible = DEFAULT_TRACK_LINE_VISIBLE;
		}
		

		/// <summary>
		/// Gets or sets the track-line color.
		/// </summary>
		[
		Description("Gets or sets the track-line color."),
		Browsable( true ),
		Category("Track Line")
		]
		public Color TrackLineColor 
		{
			get{return mTrackLineColor;}
			set
			{
				mTrackLineColor = value; 
				// inform the listener
				this.OnPropertyChanged( this, new PropertyChangedEventArgs("TrackLineColor" ) );	
			}
		}
		
		protected virtual bool ShouldSerializeTrackLineColor()
		{
			return ( this.TrackLineColor != DEFAULT_TRACK_LINE_COLOR );
		}
		
		protected virtual void ResetTrackLineColor()
		{
			this.TrackLineColor = DEFAULT_TRACK_LINE_COLOR;
		}

		/// <summary>
		/// Gets or sets the track-line thickness.
		/// </summary>
		[
		Category("Track Line"),
		Description("Gets or sets the track-line thickness."),
		Browsable( true ),
		]
		public float TrackLineWidth 
		{
			get{ return mTrackLineWidth; }
			set
			{
				mTrackLineWidth = value; 
				// inform the listener
				this.OnPropertyChanged( this, new PropertyChangedEventArgs("TrackLineWidth" ) );	
			}
		}

		protected virtual bool ShouldSerializeTrackLineWidth()
		{
			// Exact float comparison: a width of 1f is not serialized, while 1.0001f is.
			return !( this.TrackLineWidth == DEFAULT_TRACK_LINE_WIDTH );
		}

		protected virtual void ResetTrackLineWidth()
		{
			this.TrackLineWidth = DEFAULT_TRACK_LINE_WIDTH;
		}
		
		/// <summary>
		/// Gets or sets the color of the scroll bar.
		/// </summary>
		[
		Category("ScrollBar Thumb"),
		Description("Gets or sets the color of the scroll bar."),
		Browsable( true ),
		] 
		public Color ScrollBarColor 
		{
			get{return mScrollBarColor;}
			set
			{
				// Only a real change raises the event, so assigning the current color, including a
				// reset when the color is already the default, stays silent.
				if ( mScrollBarColor != value )
				{
					mScrollBarColor = value;
					// inform the listener
					this.OnPropertyChanged( this, new PropertyChangedEventArgs("ScrollBarColor" ) );	
				}
			}
		}

		protected virtual bool ShouldSerializeScrollBarColor()
		{
			return ( this.ScrollBarColor != DEFAULT_SCROLLBAR_COLOR );
		}

		protected virtual void ResetScrollBarColor()
		{
			this.ScrollBarColor = DEFAULT_SCROLLBAR_COLOR;
		}

		/// <summary>
		/// Gets or sets the radius of the trackbar rounded cap.
		/// </summary>
		[
		Category("ScrollBar Thumb"),
		Browsable( true ),
		Description("Gets or sets the radius of the trackbar rounded cap.")
		] 
		public int Radius 
		{
			get {return mRadius;}
			set
			{
				if ( mRadius != value )
				{
					mRadius = value;
					// inform the listener
					this.OnPropertyChanged( this, new PropertyChangedEventArgs("Radius" ) );	
				}
			}
		}

		protected virtual bool ShouldSerializeRadius()
		{
			return ( this.Radius != DEFAULT_RADIUS );
		}

		protected virtual void ResetRadius()
		{
			this.Radius = DEFAULT_RADIUS;
		}

		/// <summary>
		/// Gets or sets the thickness of the scrollbar thumb.
		/// </summary>
		[
		Browsable( true ),
		Category("ScrollBar Thumb"),
		Description("Gets or sets the thickness of the scrollbar thumb.")
		]
		public int Width 
		{
			get { return mWidth; }
			set	
			{
				mWidth = value; 
				// inform the listener
				this.OnPropertyChanged( this, new PropertyChangedEventArgs("Width" ) );	
			}
		}

		protected virtual bool ShouldSerializeWidth()
		{
			return this.Width != DEFAULT_WIDTH;
		}

		protected virtual void ResetWidth()
		{
			this.Width = DEFAULT_WIDTH;
		}

		#endregion

		#region INotifyPropertyChanged Interface

		public event PropertyChangedEventHandler PropertyChanged 
		{
			add
			{
				// Adding and removing handlers both lock on this instance, so concurrent
				// subscriptions cannot overwrite each other's combined delegate.
				lock(this)
				{
					this.mPropertyChanged += value;
				}
			}
			remove
			{
				lock( this )
				{
					this.mPropertyChanged -= value;
				}
			}
		}

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="sender">An sender instance.</param>
		/// <param name="e">PropertyChangedEventArgs.</param>
		protected void OnPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// With no subscribers nothing happens; the sender is passed on as given, and the
			// setters pass this instance.
			if ( mPropertyChanged != null )
			{
				// call it
				mPropertyChanged(sender, e);
			} //end if
		}

		#endregion
	}
}
