/*
 * Abstract full-screen control that paints a vertical list of ISlidingListItem into an off-screen
 * bitmap and scrolls it by mouse drag with inertial coasting. The constructor sizes the control to
 * the primary screen, creates the bitmap and its Graphics, then attaches the mouse handlers and
 * starts a timer whose ticks decay the velocity and keep scrolling. A drag shifts every item's
 * Location by the vertical delta, bounded by SlidingPanel_TranslateY and SlidingPanel_Height. A
 * release raises ExitAction, HelpAction or MainAction over their rectangles, or treats a short
 * movement as a click on the item under the press point. LoadData is abstract; the shown derived
 * list fills internalDataList and SlidingPanel_Height there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace ZENDARO.CommonGui.SharedComponents
{
	/// <summary>
	/// SlidingListControl.
	/// </summary>
	public abstract class SlidingListControl : UserControl
	{
		// Properties

		protected string btnHelp { get; set; }

		protected System.Drawing.Bitmap btnMain { get; set; }

		protected System.Drawing.Bitmap btnMain_Pressed { get; set; }

		/// <summary>
		/// Bottom of the last item in pixels. ScrollItems combines it with SlidingPanel_TranslateY
		/// to stop the list rising too far.
		/// </summary>
		protected int SlidingPanel_Height;

		protected System.Collections.Generic.List<ISlidingListItem> internalDataList { get; set; }

		protected bool isMainPressed { get; set; }

		/// <summary>
		/// Accumulated vertical offset applied to every item. ScrollItems discards any move that
		/// would push it above 20.
		/// </summary>
		protected int SlidingPanel_TranslateY;

		/// <summary>
		/// While true, ScrollItems ignores all movement, so items are not shifted while the list is
		/// being rebuilt.
		/// </summary>
		protected bool _IsDataLoading { get; set; }
		// Constructors

		public SlidingListControl ()
		{
			// Each tick multiplies the velocity by 0.3, so coasting dies quickly: 500 becomes 150,
			// then 45, then 13.5.
			this.deaccelerationFactor = 0.3f;
			// The release velocity is 50 times the last move delta, capped at ±500; a last move of
			// 4 pixels gives 200.
			this.dragDistanceFactor = 50.0f;
			this.maxVelocity = 500.0f;
			this.mouseDown = Point.Empty;
			this.mouseLast = Point.Empty;
			// Must come before Initialize_Graphics, because the back buffer is sized from
			// base.Width and base.Height.
			base.Size = new Size (Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
			Initialize_Graphics ();
			Initialize_Buttons ();
			Initialize_Scrolling ();
		}
		// Events

		public event EventHandler ExitAction {
			// The synchronized accessors lock the instance while delegates are combined or
			// removed.
			[MethodImpl (MethodImplOptions.Synchronized)]
			add {
				this.exitAction += value;
			}
			[MethodImpl (MethodImplOptions.Synchronized)]
			remove {
				this.exitAction -= value;
			}
		}

		public event EventHandler HelpAction {
			[MethodImpl (MethodImplOptions.Synchronized)]
			add {
				this.helpAction += value;
			}
			[MethodImpl (MethodImplOptions.Synchronized)]
			remove {
				this.helpAction -= value;
			}
		}

		public event EventHandler MainAction {
			[MethodImpl (MethodImplOptions.Synchronized)]
			add {
				this.mainAction += value;
			}
			[MethodImpl (MethodImplOptions.Synchronized)]
			remove {
				this.mainAction -= value;
			}
		}
		// Methods

		public abstract void LoadData ();

		/// <summary>
		/// Initialize the Scrolling specific properties.
		/// </summary>
		public void Initialize_Scrolling ()
		{
			// Prevents a repeated call from attaching the mouse handlers twice or creating a
			// second timer.
			if (this._IsScrollingActivated)
				return;

			this.MouseDown += this.SlidingPanel_MouseDown;
			this.MouseUp += this.SlidingPanel_MouseUp;
			this.MouseMove += this.SlidingPanel_MouseMove;

			// Instantiate ui components inside the Invoked Thread
			this.Invoke (new UIThreadDelegate (Initialize_InertialSystem));

			this._IsScrollingActivated = true;
		}

		protected void CustomInvalidate ()
		{
			// A parameterless wrapper, so it can be passed as a UIThreadDelegate through Invoke
			// from a worker thread.
			this.Invalidate ();
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			// Items draw into the back buffer's Graphics, not into e.Graphics. The whole buffer,
			// including the green background, is then copied to the screen in one DrawImage.
			if (this.internalDataList != null)
				for (int i = 0; i < this.internalDataList.Count; i++)
					this.internalDataList[i].Paint (this.graphics);

			e.Graphics.DrawImage (this.doubleBuffer, 0, 0);
		}

		protected override void OnPaintBackground (PaintEventArgs e)
		{
			// Clears the back buffer rather than the screen, so every paint starts from a green
			// canvas before the items draw on it.
			this.graphics.FillRectangle (new SolidBrush (Color.LightGreen), base.ClientRectangle);
		}
		// Private Methods

		private void animationTimer_Tick (object sender, EventArgs e)
		{
			// Clearing the flag lets the next MouseMove through, so drag scrolling runs at most
			// once per tick.
			this.renderLockFlag = false;

			this.DoAutomaticMotion ();
		}

		private void DoAutomaticMotion ()
		{
			// No coasting while the button is held, because dragging moves the items directly.
			if (this.mouseIsDown)
				return;

			this.velocity *= this.deaccelerationFactor;

			// Interval is in milliseconds. At the Timer default of 100 ms, a velocity of 200
			// decays to 60 and gives delta 6; the next tick gives 1.8, which becomes 1.
			float time_interval = this.intertialTimer.Interval / 1000.0f;
			float delta = time_interval * this.velocity;

			// Deltas below one pixel are dropped, which ends visible coasting even though the
			// velocity keeps shrinking.
			if (Math.Abs (delta) >= 1)
				ScrollItems ((int)delta);
		}

		private void Initialize_Buttons ()
		{
		}

		/// <summary>
		/// Initialize the Graphic parameters.
		/// </summary>
		private void Initialize_Graphics ()
		{
			this.doubleBuffer = new Bitmap (base.Width, base.Height);
			this.graphics = Graphics.FromImage (this.doubleBuffer);

			this.transparency = new ImageAttributes ();
			// Marks pure black as the transparent color key for any drawing that uses these
			// attributes.
			this.transparency.SetColorKey (Color.Black, Color.Black);
		}

		private void Initialize_InertialSystem ()
		{
			// A Windows Forms Timer raises Tick on the UI thread, which is why it is created
			// through Invoke.
			this.intertialTimer = new Timer ();
			this.intertialTimer.Tick += new EventHandler (this.animationTimer_Tick);
			this.intertialTimer.Enabled = true;

			this.heightPanel = base.Size.Height - rectMain_Passive.Height - rectClose_Passive.Height;
		}

		private void ScrollItems (int delta)
		{
			if (this._IsDataLoading)
				return;

			// Out-of-range moves are discarded entirely, not clamped. With TranslateY 10, a delta
			// of +15 gives 25 > 20 and becomes 0. With height 304 and TranslateY −40, a delta of
			// −10 gives 254 < 260 and also becomes 0.
			if (this.SlidingPanel_TranslateY + delta > 20)
				delta = 0;
			else if (this.SlidingPanel_TranslateY + this.SlidingPanel_Height + delta < 260)
				delta = 0;

			this.SlidingPanel_TranslateY += delta;

			if (this.internalDataList != null)
				this.internalDataList.ForEach (x => x.Location = new Point (x.Location.X, x.Location.Y + delta));

			this.CustomInvalidate ();
		}

		private void SlidingPanel_MouseDown (object sender, MouseEventArgs e)
		{
			// The press point is kept for click detection on release. mouseLast starts there, so
			// the first move is measured from the press.
			mouseIsDown = true;
			mouseDown = new Point (e.X, e.Y);
			mouseLast = mouseDown;

			// Close takes priority over Main where the rectangles overlap.
			if (rectClose_Active.Contains (mouseDown))
				isClosePressed = true;
			else if (rectMain_Active.Contains (mouseDown))
				isMainPressed = true;

			CustomInvalidate ();
		}

		private void SlidingPanel_MouseMove (object sender, MouseEventArgs e)
		{
			// Drops moves until the timer tick clears the flag, throttling drag scrolling to the
			// tick rate.
			if (this.renderLockFlag)
				return;

			renderLockFlag = true;

			var localDeltaY = e.Y - mouseLast.Y;
			mouseLast = new Point (e.X, e.Y);
			// Only the latest move delta is kept, and it alone sets the release velocity.
			draggedDistance = localDeltaY;
			ScrollItems (localDeltaY);
		}

		private void SlidingPanel_MouseUp (object sender, MouseEventArgs e)
		{
			var mouseUp = new Point (e.X, e.Y);

			// Close and Main fire only if the press also started on them; Help fires on the
			// release position alone.
			if (rectClose_Active.Contains (mouseUp) && isClosePressed)
			{
				if (exitAction != null)
					exitAction (this, null);
			}
			else if (rectHelp_Passive.Contains (mouseUp))
			{
				if (helpAction != null)
					helpAction (this, null);
			}
			else if (rectMain_Active.Contains (mouseUp) && isMainPressed)
			{
				if (mainAction != null)
				{
					mainAction (this, null);

					// Returns only when a handler is attached, which skips the velocity step and
					// the flag resets below.
					return;
				}
			}
			// Check if a click has been done inside a item rectangles
			else if (this.internalDataList != null && Math.Abs (e.X - mouseDown.X) < 10 && Math.Abs (e.Y - mouseDown.Y) < 10)
			{
				// Counts as a click if the release is within 10 pixels of the press on both axes.
				// The hit test uses the press point, and the first matching item wins.
				var selected = this.internalDataList.Where (iItem => iItem.Rectangle.Contains (this.mouseDown)).FirstOrDefault ();

				if (selected != null)
					selected.CallClickAction ();
			}

			// A set flag means a move was processed since the last tick, so a throw starts. For
			// example, a last delta of −12 gives −600, which is clamped to −500.
			if (this.renderLockFlag)
			{
				velocity = Math.Min (Math.Max (dragDistanceFactor * draggedDistance, -maxVelocity), maxVelocity);
				draggedDistance = 0;
				DoAutomaticMotion ();
			}

			mouseIsDown = false;
			isMainPressed = false;
			isClosePressed = false;

			CustomInvalidate ();
		}
		// Fields
		private float deaccelerationFactor;
		private Bitmap doubleBuffer;
		private float dragDistanceFactor;
		private int draggedDistance;
		private Graphics graphics;
		private int heightPanel;
		private Timer intertialTimer;
		private bool isClosePressed;
		private float maxVelocity;
		private Point mouseDown;
		private bool mouseIsDown;
		private Point mouseLast;
		private Rectangle rectClose_Passive;
		private Rectangle rectClose_Active;
		private Rectangle rectHelp_Passive;
		private Rectangle rectMain_Passive;
		private Rectangle rectMain_Active;
		private bool renderLockFlag;
		private ImageAttributes transparency;
		private float velocity;
		private bool _IsScrollingActivated;
		private EventHandler exitAction;
		private EventHandler helpAction;
		private EventHandler mainAction;

		/// <summary>
		/// Parameterless delegate used to marshal calls onto the UI thread through Invoke.
		/// </summary>
		protected delegate void UIThreadDelegate ();
	}
}
