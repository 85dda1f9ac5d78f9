using System.ComponentModel;
using System.Drawing;

namespace EvreRex.iMenu
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	/// <summary>
	/// Utility class for animating text and images by scrolling.
	/// </summary>
	public class ScrollManager : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScrollManager"/> class.
		/// </summary>
		public ScrollManager()
		{
			// Sets the timer interval to 36 ms; the default step count is zero, so animations do
			// nothing until AnimationStepCount is set.
			this.AnimationFrameInterval = 36;
			// The timer field is created by its initializer before this constructor body runs, so
			// this check always passes.
			if (this._animationTimer != null)
				this._animationTimer.Tick += this.OnTick;
		}

		/// <summary>
		/// The easing function used to compute the animation steps.
		/// </summary>
		public EasingFunctionDelegate EasingFunction = ExponentialEasing;

		private System.Windows.Forms.Timer _animationTimer = new System.Windows.Forms.Timer();
		private Point _nextOffset = Point.Empty;
		private int _animationCounter;

		/// <summary>
		/// Gets or sets the number of steps for an animation.
		/// </summary>
		/// <value>The count of the animation steps.</value>
		public int AnimationStepCount
		{
			get
			{
				return this._animationStepCount;
			}
			set
			{
				// Only a real change raises PropertyChanged, so repeated sets with the same value
				// stay silent.
				if (this._animationStepCount != value)
				{
					this._animationStepCount = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AnimationStepCount"));
				}
			}
		}
		private int _animationStepCount ;

		/// <summary>
		/// Gets or sets the interval used between two frames during an animation.
		/// </summary>
		/// <value>The interval.</value>
		public int AnimationFrameInterval
		{
			get
			{
				// After disposal the timer is null, so the interval reads as 0 and writes are
				// ignored.
				if (this._animationTimer != null) 
					return this._animationTimer.Interval;
				return 0;
			}
			set
			{
				if (this._animationTimer != null && this._animationTimer.Interval != value)
				{
					this._animationTimer.Interval = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AnimationFrameInterval"));
				}
			}
		}
		/// <summary>
		/// Enables horizontal scrolling.
		/// </summary>
		/// <value>If <c>true</c>, it enables horizontal scrolling, otherwise if <c>false</c> it does not. The default is <c>true</c></value>
		public bool AllowHorizontalScrolling
		{
			get
			{
				return this._allowHorizontalScrolling;
			}
			set
			{
				if (this._allowHorizontalScrolling != value)
				{
					this._allowHorizontalScrolling = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AllowHorizontalScrolling"));
				}
			}
		}
		private bool _allowHorizontalScrolling = true;

		/// <summary>
		/// Enables vertical scrolling.
		/// </summary>
		/// <value>If <c>true</c>, it enables vertical scrolling, otherwise if <c>false</c> it does not. The default is <c>true</c></value>
		public bool AllowVerticalScrolling
		{
			get
			{
				return this._allowVerticalScrolling;
			}
			set
			{
				if (this._allowVerticalScrolling != value)
				{
					this._allowVerticalScrolling = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AllowVerticalScrolling"));
				}
			}
		}
		private bool _allowVerticalScrolling = true;

		/// <summary>
		/// Gets the list of animation steps.
		/// </summary>
		private List<Point> Steps = new List<Point>();

		/// <summary>
		/// Gets the X coordinate of the current location.
		/// </summary>
		/// <value>The X coordinate.</value>
		public int X
		{
			get
			{
				return this._x;
			}
		}
		private int _x;

		/// <summary>
		/// Gets the Y coordinate of the current location.
		/// </summary>
		/// <value>The Y coordinate.</value>
		public int Y
		{
			get
			{
				return this._y;
			}
		}
		private int _y;

		/// <summary>
		/// Gets the current location.
		/// </summary>
		/// <value>The current location.</value>
		public Point Offset
		{
			get
			{
				return new Point(this.X, this.Y);
			}
		}

		/// <summary>
		/// Gets the stops available for vertical scrolling, containing the X coordinates of them.
		/// </summary>
		/// <value>The vertical scroll stops (X coordinates).</value>
		public List<int> VerticalScrollStops
		{
			// Callers can change this list directly; the stops are Y values compared against Y in
			// the vertical scroll methods.
			get
			{

				return this._verticalScrollStops;
			}
		}
		/// <summary>
		/// Gets the stops available for horizontal scrolling, containing the X coordinates of them.
		/// </summary>
		/// <value>The horizontal scroll stops (X coordinates).</value>
		public List<int> HorizontalScrollStops
		{
			get { return this._horizontalScrollStops; }
		}
		private List<int> _verticalScrollStops = new List<int>();
		private List<int> _horizontalScrollStops = new List<int>();


		/// <summary>
		/// Gets the minimum value of X used for scrolling.
		/// </summary>
		/// <value>The minimum value of X used for scrolling.</value>
		private int XMin
		{
			get
			{
				return this._xMin;
			}
			set
			{
				if (value != this._xMin)
				{
					this._xMin = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("XMin"));
				}
			}
		}
		private int _xMin;

		/// <summary>
		/// Gets the maxmim value of X used for scrolling.
		/// </summary>
		/// <value>The maxmim value of X used for scrolling.</value>
		public int XMax
		{
			get
			{
				return this._xMax;
			}
			set
			{
				if (value != this._xMax)
				{
					this._xMax = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("XMax"));
				}
			}
		}
		private int _xMax;

		/// <summary>
		/// Gets the minimum value of Y used for scrolling.
		/// </summary>
		/// <value>The minimum value of Y used for scrolling.</value>
		private int YMin
		{
			get
			{
				return this._yMin;
			}
			set
			{
				if (value != this._yMin)
				{
					this._yMin = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("YMin"));
				}
			}
		}
		private int _yMin;

		/// <summary>
		/// Gets the maxmim value of Y used for scrolling.
		/// </summary>
		/// <value>The maxmim value of Y used for scrolling.</value>
        public int YMax
		{
			get
			{
				return this._yMax;
			}
			set
			{
				if (value != this._yMax)
				{
					this._yMax = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("YMax"));
				}
			}
		}
		private int _yMax;

		#region Methods

		/// <summary>
		/// Sets the horizontal coordinate of the offset.
		/// </summary>
		/// <param name="offset">The offset of the X coordinate.</param>
		public void SetHorizontalOffset(int offset)
		{
			// When horizontal scrolling is off X stays unchanged, but OffsetChanged is still
			// raised.
			if (this.AllowHorizontalScrolling)
				this._x = this.GetCyclicCoordinateHorizontal(offset);
			this.OnOffsetChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Sets the vertical coordinate of the offset.
		/// </summary>
		/// <param name="offset">The offset of the Y coordinate.</param>
		public void SetVerticalOffset(int offset)
		{
			if (this.AllowVerticalScrolling)
				this._y = this.GetCyclicCoordinateVertical(offset);
			this.OnOffsetChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Sets the offset of both coordinates.
		/// </summary>
		/// <param name="offset">The offset pair.</param>
		public void SetOffset(Point offset)
		{
			// Each axis is wrapped into its range separately; a disabled axis keeps its current
			// value.
			if (this.AllowVerticalScrolling) this._y = this.GetCyclicCoordinateVertical(offset.Y);
			if (this.AllowHorizontalScrolling) this._x = this.GetCyclicCoordinateHorizontal(offset.X);
			this.OnOffsetChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Imitates when pressing a button to scroll (down) to the next larger vertical stop.
		/// </summary>
		public void ScrollToNextLargerVerticalStop()
		{
			// Picks the stop closest to Y that is at or above it; if no such stop exists, minValue
			// stays at Y and the animation targets the current position.
			int min = int.MaxValue;
			int minValue = this.Y;
			foreach (int i in this.VerticalScrollStops)
			{
				// Skips a stop that equals Y, so the scroll moves on to the next one.
				if (i == this.Y) continue;
				if (i >= this.Y && System.Math.Abs(i - this.Y) < min) { 
					minValue = i;
					min = System.Math.Abs(i - this.Y); 
				}
			}
			// The X target is set to the current X, so only Y moves.
			this._nextOffset.X = this.X;
			this._nextOffset.Y = minValue;
			this.StartAnimation();
		}

		/// <summary>
		/// Imitates when pressing a button to scroll (up) to the next smaller vertical stop.
		/// </summary>
		public void ScrollToNextSmallerVerticalStop()
		{
			int min = int.MaxValue;
			int minValue = this.Y;
			foreach (int i in this.VerticalScrollStops)
			{
				if (i == this.Y) continue;
				// Mirrors the larger-stop search but only accepts stops at or below Y.
				if (i <= this.Y && Math.Abs(i - this.Y) < min)
				{
					minValue = i;
					min = Math.Abs(i - this.Y);
				}
			}
			this._nextOffset.X = this.X;
			this._nextOffset.Y = minValue;
			this.StartAnimation();
		}

		/// <summary>
		/// Imitates when pressing a button to scroll (right) to the next larger horizontal stop.
		/// </summary>
		public void ScrollToNextLargerHorizontalStop()
		{
			int min = int.MaxValue;
			int minValue = this.X;
			foreach (int i in this.HorizontalScrollStops)
			{
				// Skips a stop that equals X, so the scroll moves on to the next one.
				if (i == this.X) continue;
				if (i >= this.X && Math.Abs(i - this.X) < min)
				{
					minValue = i;
					min = Math.Abs(i - this.X);
				}
			}
			// Only the X target is set, so Y animates toward whatever Y target was stored by an
			// earlier call.
			this._nextOffset.X = minValue;
			this.StartAnimation();
		}

		/// <summary>
		/// Imitates when pressing a button to scroll (left) to the next smaller horizontal stop.
		/// </summary>
		public void ScrollToNextSmallerHorizontalStop()
		{
			int min = int.MaxValue;
			int minValue = this.X;
			foreach (int i in this.HorizontalScrollStops)
			{
				if (i == this.X) continue;
				if (i <= this.X && Math.Abs(i - this.X) < min)
				{
					minValue = i;
					min = Math.Abs(i - this.X);
				}
			}
			this._nextOffset.X = minValue;
			this.StartAnimation();
		}

        /// <summary>
        /// Imitates when switching tabs to scroll to the nearest horizontal stop.
        /// </summary>
        public void ScrollToNearestHorizontalStop()
        {
            int min = int.MaxValue;
            int minValue = this.X;
            foreach (int i in this.HorizontalScrollStops)
            {
                if (i == this.X) return;
                // Any direction counts; with two stops equally close, the first one in the list
                // wins because the comparison is strict.
                if (Math.Abs(i - this.X) < min)
                {
                    minValue = i;
                    min = Math.Abs(i - this.X);
                }
            }
            this._nextOffset.X = minValue;
            this.StartAnimation();
        }

        /// <summary>
        /// Imitates when switching tabs to scroll to the nearest vertical stop.
        /// </summary>
        public void ScrollToNearestVerticalStop()
        {
            int min = int.MaxValue;
            int minValue = this.Y;
            foreach (int i in this.VerticalScrollStops)
            {
                if (i == this.Y) return;
                if (Math.Abs(i - this.Y) < min)
                {
                    minValue = i;
                    min = Math.Abs(i - this.Y);
                }
            }
            this._nextOffset.Y = minValue;
            this.StartAnimation();
        }


		/// <summary>
		/// Gets an X coordinate valid for the scrolling space.
		/// </summary>
		/// <param name="offset">The offset (X coordinate).</param>
		/// <returns></returns>
		public int GetCyclicCoordinateHorizontal(int offset)
		{
            // A zero XMax turns off wrapping and pins every offset to 0.
            if (this.XMax == 0) return 0;
			if (offset >= this.XMin && offset <= this.XMax) return offset;
			// Offsets above the range wrap by the modulus: with XMin 0 and XMax 300, 350 gives 0 +
			// 350 % 300 = 50.
			if (offset > this.XMax) return this.XMin + offset % this.XMax;
			// Offsets below the range count back from XMax: with XMin 0 and XMax 300, -20 gives
			// 300 - 20 = 280; this is a single wrap, so far-out values can stay out of range.
			return this.XMax - (this.XMin - offset);
		}

		/// <summary>
		/// Gets a Y coordinate valid for the scrolling space.
		/// </summary>
		/// <param name="offset">The offset (Y coordinate).</param>
		/// <returns></returns>
		public int GetCyclicCoordinateVertical(int offset)
		{
            if (this.YMax == 0) return 0;
			if (offset >= this.YMin && offset <= this.YMax) return offset;
			// Wraps the same way as the horizontal axis: with YMin 0 and YMax 200, 230 gives 30,
			// and -10 gives 190.
			if (offset > this.YMax) return this.YMin + offset % this.YMax;
			return this.YMax - (this.YMin - offset);
		}


		/// <summary>
		/// Starts the animation.
		/// </summary>
		public void StartAnimation()
		{
			// Steps start at the current Offset, so calling this again during an animation
			// restarts it from wherever it is now.
			this.FillInSteps(this.Offset, this._nextOffset, this.AnimationStepCount);
			this._animationTimer.Enabled = true;
		}

		/// <summary>
		/// Stops the animation.
		/// </summary>
		public void StopAnimation()
		{
			this._animationTimer.Enabled = false;
		}

		/// <summary>
		/// Occurs when [offset changed].
		/// </summary>
		public event EventHandler OffsetChanged;
		/// <summary>
		/// Raises the <see cref="E:OffsetChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnOffsetChanged(EventArgs e)
		{
			//The null check is important. If no one is listening to the event
			//we would get an unchecked null reference exception. Really bad.
			if (OffsetChanged != null)
				OffsetChanged(this, e);
		}
		#endregion

		#region AnimationEasingFunctions
		/// <summary>
		/// An easing function for an exponential animation.
		/// </summary>
		/// <param name="normalTime">Specifies the relative position in the easing process.
		/// This value must be between 0.0 and 1.0 inclusive.</param>
		/// <returns>The computed value.</returns>
		public static double ExponentialEasing(double normalTime)
		{
			int i = 2;
			// This normalizes e^(2t) so that t=0 gives 0 and t=1 gives 1; t=0.5 gives
			// (e-1)/(e^2-1), about 0.27, so motion starts slowly and speeds up.
			return (Math.Exp(i * normalTime) - 1d) / (Math.Exp(i) - 1d);
		}
		#endregion AnimationEasingFunctions

		#region INotifyPropertyChanged Members
		/// <summary>
		/// Occurs when [property changed].
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises the <see cref="E:PropertyChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void OnPropertyChanged(PropertyChangedEventArgs e) {
			//The null check is important. If no one is listening to the event
			//we would get an unchecked null reference exception. Really bad.
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, e);
		}
		#endregion

		/// <summary>
		/// Eventhandling the OnTick event for the timer.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Additional event arguments.</param>
		private void OnTick(object sender, EventArgs e)
		{
			// Ticks only stop the timer after the final step has been applied, which takes one
			// extra tick.
			if (this._animationCounter >= this.Steps.Count) 
			{
				this.StopAnimation();
			} 
			else 
			{
				// SetOffset wraps each step into the scroll range, so the coordinates stored in
				// Steps may lie outside it.
				SetOffset(this.Steps[this._animationCounter]);
				this._animationCounter++;
			}
		}

		/// <summary>
		/// Calculates the steps for an animation from a start to the end points.
		/// </summary>
		/// <param name="startpoint">The start point.</param>
		/// <param name="endpoint">The end point.</param>
		/// <param name="stepCount">The step count.</param>
		private void FillInSteps(Point startpoint, Point endpoint, int stepCount)
		{
			this.Steps.Clear();
			this._animationCounter = 0;
			// With zero steps the list stays empty and the first tick just stops the timer, so the
			// offset does not move.
			if (stepCount == 0)
				return;
			if (stepCount == 1)
			{
				this.Steps.Add(endpoint);
				return;
			}
			if (this.EasingFunction == null)
				this.EasingFunction = ExponentialEasing;
			// Splits the steps in two; for 5 steps Math.Round(2.5) rounds to even, giving 2 steps
			// in the first half and 3 in the second.
			int halfWayPoint1 = (int) Math.Round((double) stepCount / 2.0);
			int halfWayPoint2 = stepCount - halfWayPoint1;
			// Each half covers half the distance: moving from X 0 to 100 gives dx 50, and the
			// first half ends at 50.
			double dx = ((double) endpoint.X - (double) startpoint.X) / 2.0;
			double dy = ((double) endpoint.Y - (double) startpoint.Y) / 2.0;

			// generate the first half of the animation
			for (int i1 = 1; i1 <= halfWayPoint1; i1++)
			{
				int tempX = 0;
				int tempY = 0;
				// get distance coefficient, then multiply with the distance in both X and Y axis
				double normalTime = (double) i1 / (double) halfWayPoint1;
				// A disabled axis stores 0 here; SetOffset skips that axis, so the 0 is never
				// applied.
				if (this.AllowHorizontalScrolling)
					tempX = (int) Math.Round(startpoint.X + dx * this.EasingFunction(normalTime));
				if (this.AllowVerticalScrolling)
					tempY = (int) Math.Round(startpoint.Y + dy * this.EasingFunction(normalTime));
				this.Steps.Add(new Point(tempX, tempY));
			}

			// generate the second half of the animation
			for (int i2 = 1; i2 <= halfWayPoint2; i2++)
			{
				int tempX = 0;
				int tempY = 0;
				// get distance coefficient, then multiply with the distance in both X and Y axis
				double normalTime = 1d - (double) i2 / (double) halfWayPoint2;
				if (this.AllowHorizontalScrolling)
					tempX = (int) Math.Round(endpoint.X - dx * this.EasingFunction(normalTime));
				if (this.AllowVerticalScrolling)
					tempY = (int) Math.Round(endpoint.Y - dy * this.EasingFunction(normalTime));
				this.Steps.Add(new Point(tempX, tempY));
			}
		}

		/// <summary>
		/// The handler is removed before Dispose, and the field is set to null so the timer
		/// properties see it as gone.
		/// </summary>
		private void UnhookAnimationTimer()
		{
			if (this._animationTimer != null)
			{
				this._animationTimer.Tick -= this.OnTick;
				this._animationTimer.Dispose();
				this._animationTimer = null;
			}
		}

		private bool _disposedFlag;
		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedFlag)
			{
				if (disposing)
				{
					this.UnhookAnimationTimer();
				}
			}
			// The flag is set on both paths, so a second Dispose call does nothing.
			this._disposedFlag = true;
		}

		/// <summary>
		/// Disposes resources used by this class.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Suppressing finalization keeps the finalizer from running again once cleanup is
			// done.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Finalizer.
		/// </summary>
		~ScrollManager()
		{
			// The finalizer passes false, so the timer, a managed object, is not touched from the
			// finalizer thread.
			Dispose(false);
		}
	}

	/// <summary>
	/// Used to set the EasingFunction of the animation.
	/// </summary>
	public delegate double EasingFunctionDelegate(double normalTime);

	/// <summary>
	/// These names say which way the control scrolls; ScrollManager itself does not read this enum.
	/// </summary>
	public enum ScrollModes { 
		/// <summary>
		///  Mode where the iMenu control scrolls from left to right on regular use (e.g. when pressing Up/Down buttons). Usually combined with vertical items.
		/// </summary>
		LeftAndRight,
		/// <summary>
		/// Mode where the iMenu control scrolls from up and down on regular use (e.g. when pressing Up/Down buttons). Usually combined with horizontal items.
		/// </summary>
		UpAndDown
	}

}
