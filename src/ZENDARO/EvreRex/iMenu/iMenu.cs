using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using EvreRex.Common.Layout;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using EvreRex.Common;
using EvreRex.Common.TextRenderer;

namespace EvreRex.iMenu
{
	/// <summary>
	/// Represents an iMenu control.
	/// </summary>
	[Designer("EvreRex.iMenu.Designer.iMenuDesigner, EvreRex.iMenu.Designer.NET35, Version=3.5.1.0, Culture=neutral, PublicKeyToken=d07520d8a3e7b282")]
    [DefaultProperty("Pages")]
	[ToolboxBitmap("EvreRex.iMenu.iMenu.bmp")]
    [DefaultEvent("ItemClicked")]
	public partial class iMenu : DoubleBufferingControl
	{
        /// <summary>
        /// A delegate type for hooking up ActivePageIndexChanged events.
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">An IndexChangedEventArgs contains the old index and new index.</param>
        public delegate void ActivePageIndexChangedEventHandler(Object sender, IndexChangedEventArgs e);
        /// <summary>
        /// A delegate type for hooking up ItemClicked events.
        /// </summary>
        /// <param name="SelectedMenuItems">Clicked iMenuItem</param>
        public delegate void ItemClickedHandler(iMenuItem SelectedMenuItems);

		private IContainer containerMenu;
        private iMenuPages lPages = new iMenuPages();
        private AnimationTypesOnClick lAnimationOnClick = AnimationTypesOnClick.ZoomOut;
        private int lOldPageIndex;
        private Color lColorScrollSelected;
        private Color lColorScrollUnselected;
        private Color lColorScrollBorder;
        private Image lBackgroundImage;
        private Size lTileDimension;
        private ScrollModes lScrollMode;
        private Alignment lTextAlignment;
        private Margins lMarginsPosition = new Margins();
        private Margins lMarginsPageOffsets = new Margins();
        private System.Windows.Forms.Timer lTimerAnimation = new System.Windows.Forms.Timer();
        private ScrollManager lScroll = new ScrollManager();
        private int lThreshold = 50;
        //Variables for ActiveZoom mode
        private Rectangle lZoomRectangle;

        /// <summary>
        /// A constructor that initialize properties defaults.
        /// </summary>
		public iMenu()
		{
			// The container is created before defaults are applied so that components added during
			// construction have an owner to be disposed with.
			InitializeComponentContainter();

			this.DoubleBuffered = true;
            
			// Defaults go through the Reset methods so the constructor and the designer's reset
			// share one set of values; handlers are attached afterwards, so these first
			// assignments raise no redraw or page-change event through them.
			SetPropertiesDefaults();

            if (Pages != null)
            {
                Pages.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
            }
            if (lMarginsPosition != null)
            {
                lMarginsPosition.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnMarginPropertyChanged);
            }
            if (lMarginsPageOffsets != null)
            {
                // Page margin changes only need a repaint; this anonymous handler is never
                // detached in Dispose.
                lMarginsPageOffsets.PropertyChanged += delegate { this.RedrawForeground(); };
            }

            if (lScroll != null)
            {
                lScroll.OffsetChanged += new EventHandler(OnOffsetChanged);
            }

            if (lTimerAnimation != null)
            {
                lTimerAnimation.Tick += new EventHandler(OnTimerAnimationTick);
            }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (containerMenu != null))
			{
				containerMenu.Dispose();
			}

            if (disposing)
            {
                if (lMarginsPosition != null)
                {
                    // Each unsubscribe builds a new delegate over the same method, which removes
                    // the handler attached in the constructor because delegates compare by target
                    // and method.
                    lMarginsPosition.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnMarginPropertyChanged);
                }
                if (Pages != null)
                {
                    Pages.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnPropertyChanged);
                }
                if (lScroll != null)
                {
                    lScroll.OffsetChanged -= new EventHandler(OnOffsetChanged);
                    // The scroll manager and timer are nulled after disposal; every later use of
                    // them in this class checks for null, so a late event or property access after
                    // Dispose does nothing instead of touching a disposed object.
                    lScroll.Dispose();
                    lScroll = null;
                }
                if (lTimerAnimation != null)
                {
                    lTimerAnimation.Tick -= new EventHandler(OnTimerAnimationTick);
                    lTimerAnimation.Dispose();
                    lTimerAnimation = null;
                }
                // The zoom buffer is released here because nothing else owns the bitmap and its
                // Graphics.
                ReleaseZoomWholePageImages();
            }

			base.Dispose(disposing);
		}

		private void InitializeComponentContainter()
		{
			this.containerMenu = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
        
        #region Utility Methods

        /// <summary>
        /// Configures scroll manager with valid offset stops and scroll options.
        /// </summary>
        private void RecalculateIMenuDimension()
        {
            // Offsets are laid out as one page per control width or height, so page i starts at i
            // * Width. Example: Width 240 with 3 pages gives XMax 720 and stops 0, 240, 480, 720.
            if (lScroll != null)
            {
                if (this.ScrollingMode == ScrollModes.LeftAndRight)
                {
                    lScroll.AllowHorizontalScrolling = true;
                    lScroll.AllowVerticalScrolling = false;
                    lScroll.XMax = this.Width * this.Pages.Count;
                }
                else if (this.ScrollingMode == ScrollModes.UpAndDown)
                {
                    lScroll.AllowHorizontalScrolling = false;
                    lScroll.AllowVerticalScrolling = true;
                    lScroll.YMax = this.Height * this.Pages.Count;
                }

                if (lScroll.AllowHorizontalScrolling == true)
                {
                    lScroll.HorizontalScrollStops.Clear();
                    // The loop runs to Pages.Count inclusive, adding a stop one page past the
                    // last; CalculateRelativeOffset draws the first page there, which makes the
                    // strip wrap around.
                    for (int i = 0; i <= this.Pages.Count; i++)
                    {
                        lScroll.HorizontalScrollStops.Add(i * this.Width);
                    }
                }

                if (lScroll.AllowVerticalScrolling == true)
                {
                    lScroll.VerticalScrollStops.Clear();
                    for (int i = 0; i <= this.Pages.Count; i++)
                    {
                        lScroll.VerticalScrollStops.Add(i * this.Height);
                    }
                }
            }
        }

        private void OnTimerAnimationTick(object sender, EventArgs e)
        {
            //Calc new dimensions for source image.
            lZoomRectangle.Inflate(-(int)(this.Width * 0.05f), -(int)(this.Height * 0.05f));

            // The animation ends once either side falls below half the control size; this last
            // frame is still redrawn, now with the zoom cleared.
            if (lZoomRectangle.Width < (this.Width / 2) || lZoomRectangle.Height < (this.Height / 2))
            {
                //Stop animation and release images
                StopZoomWholePageAnimation();
            }
            RedrawForeground();
        }

        /// <summary>
        /// Stops Zoom whole page animation and resets the zoom rectangle.
        /// </summary>
        private void StopZoomWholePageAnimation()
        {
            lTimerAnimation.Enabled = false;

            ResetZoomRectangle();
            
            // Clearing this flag re-enables mouse input, which every mouse handler ignores while
            // the zoom runs.
            IsZoomWholePage = false;

        }

        /// <summary>
        /// Prepares for Zoom whole page animation and then starts it.
        /// </summary>
        private void StartZoomWholePageAnimation()
        {
            //Zoom will be clip on whole screen
            ResetZoomRectangle();

            lTimerAnimation.Enabled = true;
            IsZoomWholePage = true;
        }

        /// <summary>
        /// Notifies user or designer that the ActivePageIndex has changed.
        /// </summary>
        /// <param name="sender">The event source</param>
        /// <param name="e">An object that contains the event data.</param>
        private void OnOffsetChanged(object sender, EventArgs e)
        {
            // ActivePageIndex is derived from the scroll offset, so the event fires only when the
            // rounded page actually changes, not on every pixel of movement.
            if (this.ActivePageIndex != lOldPageIndex)
            {
                OnActivePageIndexChanged();
            }
            RedrawForeground();
        }

		#endregion

        #region Events

        private void OnMarginPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RedrawForeground();
        }
        /// <summary>
        /// Occurs when ActivePageIndex property of iMenu was changed. 
        /// </summary>
        [Category("Action")]
        [Browsable(true)]
        [Description("Occurs when ActivePageIndex property of iMenu was changed.")]
        public event ActivePageIndexChangedEventHandler ActivePageIndexChanged;
        
        /// <summary>
        /// Handles ActivePageIndexChanged events.
        /// </summary>
        protected virtual void OnActivePageIndexChanged()
        {

            if (this.ActivePageIndexChanged != null)
            {
                IndexChangedEventArgs ice = new IndexChangedEventArgs(lOldPageIndex, this.ActivePageIndex);
                this.ActivePageIndexChanged(this, ice);
            }
            // The old index is updated even with no subscribers, so the next event still reports
            // the right previous page.
            lOldPageIndex = ActivePageIndex;
        }

        /// <summary>
        /// Occurs when an iMenu item is clicked.
        /// </summary>
        [Category("Action")]
        [Browsable(true)]
        [Description("Occurs when an iMenu item is clicked.")]
        public event ItemClickedHandler ItemClicked;

        /// <summary>
        /// Handles ItemClicked event.
        /// </summary>
        protected virtual void OnItemClicked()
        {

            if (ItemClicked != null)
            {
                ItemClicked(lClickedMenuItemInfo);
            }

        }

		/// <summary>
		/// Handles changes made on collection with Pages.
		/// </summary>
		/// <param name="sender">The event source</param>
		/// <param name="e">An object that contains the event data</param>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only a change of page count can leave the active index out of range or change the
			// scroll extent; any other property change just needs a repaint.
			if(e.PropertyName.Equals("Count"))
				{
                    if (!IsValidPageIndex(ActivePageIndex))
                        ActivePageIndex = MaximumValidPageIndex();

                    RecalculateIMenuDimension();
				}
            RedrawForeground();

		}

        /// <summary>
        /// Returns true when location is in pre-set range.
        /// </summary>
        /// <param name="pageIndex">index of page </param>
        /// <returns>Returns true if pages exist and index is between 0 and Pages.Count-1.</returns>
        private bool IsValidPageIndex(int pageIndex)
        {
            return (HasValidPages() && (pageIndex >= 0 && pageIndex < this.Pages.Count));
        }

		#endregion

        #region Overide methods
        // Overide CreateParams to make iMenu control tranparent
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// 0x20 is the WS_EX_TRANSPARENT extended window style, which lets the parent show
				// through the control.
				cp.ExStyle |= 0x00000020;
				return cp;
			}
		}

		protected override void OnResize(EventArgs e)
		{
            // Page stops are multiples of the control size, so they must be rebuilt on every
            // resize, and the zoom buffer must match the new size.
            RecalculateIMenuDimension();
            ResetZoomWholePageGraphics();

			base.OnResize(e);
		}

		//Overide OnMouseDown in order to simulate a touch screen
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

            // Only a left press on a valid page starts a gesture; presses during the zoom
            // animation are ignored.
            if (e.Button != MouseButtons.Left || !this.HasValidPages() || !IsValidPageIndex(ActivePageIndex) || this.IsZoomWholePage)
				return;

			// Start follows the pointer for incremental drag deltas, while StartCatch keeps the
			// press point to measure the total travel against the click threshold.
			Start = new Point(e.X, e.Y);
			StartCatch = new Point(e.X, e.Y);
            lClickedMenuItemInfo = CalculateClickedMenuItem(new Point(e.X, e.Y));
            // this invalidates the control after the mouse down event
            this.RedrawForeground();
            this.IsMouseDown = true;
            // Environment.TickCount is in milliseconds and wraps, but the later subtraction of two
            // ints still gives the right elapsed time across the wrap.
            StartStopWatch = Environment.TickCount;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			// Wheel messages can be delivered while the pointer is outside the control; those are
			// ignored.
			if (this.ClientRectangle.Contains(e.Location) == false)
				return;

			if (this.ScrollingMode == ScrollModes.LeftAndRight)
			{
				// A negative delta (wheel toward the user) moves to the next page, a positive one
				// to the previous page.
				if (e.Delta < 0)
				{
					lScroll.ScrollToNextLargerHorizontalStop();
				}

				if (e.Delta > 0)
				{
					lScroll.ScrollToNextSmallerHorizontalStop();
				}
			}
            else if (this.ScrollingMode == ScrollModes.UpAndDown)
			{
				if (e.Delta < 0)
				{
					lScroll.ScrollToNextLargerVerticalStop();
				}
				if (e.Delta > 0)
				{
					lScroll.ScrollToNextSmallerVerticalStop();
				}
			}
		}

        /// <summary>
        /// Detects if moved distance on control touch produces scrolling.
        /// </summary>
        /// <param name="Current">The point on current location on control.</param>
        /// <returns>True if <code>ScrollMode</code> is <code>ScrollModes.LeftAndRight</code> and offset from start to 
        /// current x coordinate is grater than threshold value. Otherwise, it returns true when <code>ScrollModes.UpAndDown</code>
        /// is selected and vertical mouse offset is grater than defined threshold value</returns>
        private bool IsHandled(Point Current)
        {
            if (this.ScrollingMode == ScrollModes.LeftAndRight)
            {
                // This uses the total travel from the press point, not the last step, so a slow
                // drag still starts scrolling once it passes the threshold.
                return (System.Math.Abs(this.StartCatch.X - Current.X) > this.ThresholdForItemClick);
            }
            else if (this.ScrollingMode == ScrollModes.UpAndDown)
            {


                return (System.Math.Abs(this.StartCatch.Y - Current.Y) > this.ThresholdForItemClick);
            }
            // Any other scroll mode never scrolls.
            return false;
        }

        /// <summary>
        /// Handles OnMouseMove event. In case MovieMode is detected by user on curren iMenu item will
        /// scroll iMenu.
        /// </summary>
        /// <param name="e">An objec that contains the MouseMove event data.</param>
        /// <remarks>
        /// Opted to be setting ItemClicked event in original control to null when 
        /// horizontal or vertical difference from starting point is grater than <code>Threshold</code> property.
        /// </remarks>
		protected override void OnMouseMove(MouseEventArgs e)
		{
            if (!this.IsMouseDown || e.Button != MouseButtons.Left || !IsValidPageIndex(ActivePageIndex) || this.IsZoomWholePage)
            {
                base.OnMouseMove(e);
                return;
            }

			// Moving beyond the threshold on either axis cancels the pending click, even across
			// the scroll axis, so a slightly sideways drag does not click an item.
			if (System.Math.Abs(this.StartCatch.X - e.X) > this.ThresholdForItemClick || System.Math.Abs(this.StartCatch.Y - e.Y) > this.ThresholdForItemClick)
			{
				// Clearing the clicked item also stops DrawPage from showing its pressed image.
				if (this.lClickedMenuItemInfo != null) { lClickedMenuItemInfo = null; }
			}

            if (this.Pages.Count > 1 && lScroll != null && this.IsHandled(new Point(e.X, e.Y)))
            {
                // The scroll offset moves opposite to the pointer by the delta since the last
                // move: dragging left by 10 pixels adds 10 to X.
                lScroll.SetOffset(new Point(lScroll.X + (Start.X - e.X), lScroll.Y + (Start.Y - e.Y)));
            }

            Start.X = e.X;
            Start.Y = e.Y;
            
			base.OnMouseMove(e);
		}

        /// <summary>
        /// Detects if mouse up event is actually happened on iMenu item or it's scroll gesture.
        /// </summary>
        /// <param name="e">An object that contains the MouseUp event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

            // The release is ignored unless this control saw the matching left press; IsMouseDown
            // is left set in that case.
            if (!this.IsMouseDown || e.Button != MouseButtons.Left || !IsValidPageIndex(ActivePageIndex) || !HasValidPages() || IsZoomWholePage)
				return;

            this.IsMouseDown = false;

            int Threshold = this.ThresholdForItemClick;

			//Concerning Events
			if(this.lClickedMenuItemInfo!=null)
			{
				// The whole-page zoom starts before the click event so that handlers see
				// IsZoomWholePage already set and input already blocked.
				if(this.AnimationOnClick==AnimationTypesOnClick.ZoomOutWholePage)
                    StartZoomWholePageAnimation();

                OnItemClicked();

				this.lClickedMenuItemInfo = null;
                this.RedrawForeground();

                if (lScroll != null)
                {
                    if (this.ScrollingMode == ScrollModes.LeftAndRight)
                    {
                        // After a click the page snaps back to its nearest stop in case the press
                        // dragged it slightly.
                        lScroll.ScrollToNearestHorizontalStop();
                    }
                    else if (this.ScrollingMode == ScrollModes.UpAndDown)
                    {
                        lScroll.ScrollToNearestVerticalStop();
                    }
                }
			}
			else if (lScroll != null && this.Pages.Count > 1)
			{
				// Both axes measure the total pointer travel from the press point to the release
				// point.
				if(System.Math.Abs(e.X - StartCatch.X) > Threshold
					|| System.Math.Abs(e.Y - StartCatch.Y) > Threshold)
				{
                    //Offset is considered large enough so scrolling animation will be used.
					int StopWatch = Environment.TickCount;
					int elapsed = StopWatch - this.StartStopWatch;
					// A release within one second of the press counts as a flick and moves one
					// whole page in the drag direction; a slower drag settles on the nearest stop
					// instead.
					if( elapsed < 1000 )
					{
						if(this.ScrollingMode == ScrollModes.LeftAndRight && lScroll!=null)
						{
                            // Dragging left (press X greater than release X) moves to the
                            // following page.
                            if (StartCatch.X - e.X > 0)
                            {
                                lScroll.ScrollToNextLargerHorizontalStop();
                            }
                            else if (StartCatch.X - e.X < 0)
                            {
								lScroll.ScrollToNextSmallerHorizontalStop();
							}
						}
                        else if (this.ScrollingMode == ScrollModes.UpAndDown && lScroll != null)
						{
                            if (StartCatch.Y - e.Y > 0)
                            {
                                lScroll.ScrollToNextLargerVerticalStop();
                            }
                            else if (StartCatch.Y - e.Y < 0)
                            {
                                lScroll.ScrollToNextSmallerVerticalStop();
                            }
						}
					}
					else if (lScroll != null)
					{
						if(this.ScrollingMode == ScrollModes.LeftAndRight)
						{
							lScroll.ScrollToNearestHorizontalStop();
						}
						else if (this.ScrollingMode == ScrollModes.UpAndDown)
						{
							lScroll.ScrollToNearestVerticalStop();
						}
					}
				}
			}

            this.RedrawForeground();
		}

        #endregion

        #region Get/Set methods

        /// <summary>
        /// Specifies the threshold in pixels for <code>ItemClicked</code> event. If the mouse moves more pixels then the
        /// <code>Threshold</code> value is, then the <code>ItemClicked</code> event would not occur.  
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        [Description("Specifies the threshold in pixels for ItemClicked event. If the mouse moves more pixels then the Threshold value is, then the ItemClicked event would not occur.")]
        public int ThresholdForItemClick
        {
            // No range is enforced; zero or a negative value makes any movement cancel a click and
            // start scrolling.
            get { return lThreshold; }
            set { lThreshold = value; }
        }


        /// <summary>
        /// Stores all pages with iMenu items. 
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [Description("Stores all pages with iMenu items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public iMenuPages Pages
        {
            get { return lPages; }
        }


        /// <summary>
        /// Specifies the index of the actually selected/displayed page from Pages property. 
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [Description("Specifies the index of the actually selected/displayed page from Pages property.")]
        public int ActivePageIndex
        {
            // The index is not stored but derived from the scroll offset, so it reads -1 when
            // there are no pages or the control has no size.
            get { return CalculateActivePageIndex(); }
            set
            {
                // Out-of-range values are ignored silently and the current page is kept.
                if (HasValidPages() && IsValidPageIndex(value) && lScroll != null)
                    lScroll.SetOffset(CalculateOffset(value));
            }
        }

        /// <summary>
        /// Helper method for getting value for ActivePageIndex read-only property.
        /// </summary>
        /// <returns>Index inside Pages for currently visible page.</returns>
        private int CalculateActivePageIndex()
        {
            int Result = -1;
            if (this.ScrollingMode == ScrollModes.LeftAndRight && lScroll != null && this.Width != 0 && HasValidPages() == true)
            {
                // Rounding picks the page covering most of the view, and the modulo maps the
                // wrap-around stop back to page 0. Example: Width 240, 3 pages, X 700 gives
                // round(2.92) = 3, and 3 % 3 = 0.
                Result = (Int32)System.Math.Abs((System.Math.Round((double)lScroll.X / (double)this.Width)) % (double)this.Pages.Count);
            }
            else if (this.ScrollingMode == ScrollModes.UpAndDown && lScroll != null && this.Height != 0 && HasValidPages() == true)
            {
                Result = (Int32)System.Math.Abs((System.Math.Round((double)lScroll.Y / (double)this.Height)) % (double)this.Pages.Count);
            }
            return Result;
        }

        /// <summary>
        /// Determines whether to serialize <code>AnimationFrameInterval</code> property.
        /// </summary>
        /// <returns>True when new value is different from the default one.</returns>
        protected virtual bool ShouldSerializeAnimationFrameInterval()
        {
            // 36 is the frame interval applied by ResetAnimationFrameInterval during construction.
            return this.AnimationFrameInterval != 36;
        }

        /// <summary>
        /// Resets <code>AnimationFrameInterval</code> to its default property value.
        /// </summary>
        protected virtual void ResetAnimationFrameInterval()
        {
            this.AnimationFrameInterval = 36;
        }

        /// <summary>
        /// Determines wheter to serialize <code>ActivePageIndex</code> property.
        /// </summary>
        /// <returns>True if new value is different from the default one</returns>
        protected virtual bool ShouldSerializeActivePageIndex()
        {
            // A control without pages reads -1 here, so it still serializes an ActivePageIndex.
            return this.ActivePageIndex != 0;
        }

        /// <summary>
        /// Resets <code>ActivePageIndex</code> to its default property value.
        /// </summary>
        protected virtual void ResetActivePageIndex()
        {
            this.ActivePageIndex = 0;
        }

        [Category("Appearance")]
        [Browsable(true)]
        [Description("Gets or sets the scrollbar's color.")]
        public Color BulletColorSelected
        {
            get
            {
                return lColorScrollSelected;
            }
            set
            {
                lColorScrollSelected = value;
            }
        }


        [Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(typeof(Color), "Black")]
        [Description("Gets or sets the scrollbar's color.")]
        public Color BulletColorUnselected
        {
            get
            {
                return lColorScrollUnselected;
            }
            set
            {
                lColorScrollUnselected = value;
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [Description("Gets or sets the scrollbar's color.")]
        public Color BulletColorBorder
        {
            get
            {
                return lColorScrollBorder;
            }
            set
            {
                // Only the border color repaints at once; the fill colors appear on the next
                // repaint.
                lColorScrollBorder = value;
                this.RedrawForeground();
            }
        }

        
        [Category("Appearance")]
        [Browsable(true)]
        [Description("Stores bitmap used as background image for the iMenu.")]
        public Image BackgroundImage
        {
            get
            {
                return lBackgroundImage;
            }
            set
            {
                // The previous image is disposed when replaced, so the control owns any image
                // assigned here; a caller must not dispose it or reuse it after replacing it.
                if (lBackgroundImage != null && lBackgroundImage != value)
                {
                    lBackgroundImage.Dispose();
                    lBackgroundImage = null;
                }

                lBackgroundImage = value;
                RedrawBackground();
            }
        }

        /// <summary>
        /// Specifies the animation timer tick interval. 
        /// </summary>
        [Category("Animation")]
        [Browsable(true)]
        [Description("Specifies the animation timer tick interval.")]
        public Int32 AnimationFrameInterval
        {
            get
            {
                // One interval drives both the page scroll animation and the zoom timer; the
                // getter reports the scroll manager's value first.
                if (lScroll != null) { return lScroll.AnimationFrameInterval; }
                if (lTimerAnimation != null) { return lTimerAnimation.Interval; }
                return 0;
            }
            set
            {
                if (lScroll != null && lScroll.AnimationFrameInterval != value)
                {
                    lScroll.AnimationFrameInterval = value;
                }
                if (lTimerAnimation != null && lTimerAnimation.Interval != value)
                {
                    lTimerAnimation.Interval = value;
                }
            }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EasingFunctionDelegate EasingFunction
        {
            get
            {
                // Unlike most members here, this does not check the scroll manager for null, so
                // using it after Dispose throws.
                return lScroll.EasingFunction;
            }
            set
            {
                lScroll.EasingFunction = value;
            }
        }
        /// <summary>
        /// The name's lower-case "e" does not follow the ShouldSerialize pattern of the property
        /// name.
        /// </summary>
        protected virtual bool ShouldSerializeeasingFunction()
        {
            return false;
        }

        /// <summary>
        /// Specifies the step count of the scrolling animation between pages.
        /// </summary>
        [Category("Animation")]
        [Browsable(true)]
        [Description("Specifies the step count of the scrolling animation between pages.")]
        public int AnimationStepCount
        {
            get
            {
                return lScroll.AnimationStepCount;
            }
            set
            {
                lScroll.AnimationStepCount = value;
            }
        }

        protected virtual bool ShouldSerializeAnimationStepCount()
        {
            return this.AnimationStepCount != 10;
        }

        protected virtual void ResetAnimationStepCount()
        {
            this.AnimationStepCount = 10;
        }

        /// <summary>
        /// Ignored. Animation is more custumizable by properties <code>AnimationFrameInterval</code>, 
        /// <code>EasingFunction</code> and <code>AnimationStepCount</code>
        /// </summary>
        [Obsolete("Ignored. Animation is more custumizable by properties AnimationFrameInterval, EasingFunction and AnimationStepCount")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int AnimationStepOffset
        {
            get
            {
                // Always reads 0, so ShouldSerializeAnimationStepOffset is always true and the
                // reset has no effect.
                return 0;
            }
            set
            {
            }
        }

        protected virtual bool ShouldSerializeAnimationStepOffset()
        {
            return this.AnimationStepOffset != 15;
        }

        protected virtual void ResetAnimationStepOffset()
        {
            this.AnimationStepOffset = 15;
        }


        /// <summary>
        /// Specifies the size of the grid used for drawing the page items. 
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [Description("Specifies the size of the grid used for drawing the page items.")]
        public Size Dimension
        {
            get
            {
                return lTileDimension;
            }
            set
            {
                // Dimension is not checked; a zero width or height makes the cell layout and hit
                // testing divide by zero.
                if (this.Dimension != value)
                {
                    lTileDimension = value;
                    RedrawForeground();
                }
            }
        }


        
        /// <summary>
        /// Defines what scroll mode will be used in cooperation with the user.
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        [Description("Defines what scroll mode will be used in cooperation with the user.")]
        public ScrollModes ScrollingMode
        {
            get
            {
                return lScrollMode;
            }
            set
            {
                lScrollMode = value;
                // Switching mode rebuilds the scroll limits and stops only for the new axis; the
                // old axis keeps its previous limits.
                this.RecalculateIMenuDimension();
            }
        }


        /// <summary>
        /// Specifies the animation type on iMenu item click.
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        [Description("Specifies the animation type on iMenu item click.")]
        public AnimationTypesOnClick AnimationOnClick
        {
            get
            {
                return lAnimationOnClick;
            }
            set
            {
                if (lAnimationOnClick != value)
                {
                    lAnimationOnClick = value;

                    // The zoom buffer exists only while this mode is selected, so other modes hold
                    // no extra bitmap of the control's size.
                    if (lAnimationOnClick == AnimationTypesOnClick.ZoomOutWholePage)
                    {
                        ResetZoomWholePageGraphics();
                    }
                    else
                    {
                        ReleaseZoomWholePageImages();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the text's alignment
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [Description("Gets or sets the text's alignment")]
        public Alignment TextAlignment
        {
            get { return lTextAlignment; }
            set
            {
                if (value != lTextAlignment)
                {
                    lTextAlignment = value;
                    RedrawForeground();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text's margins
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [Description("Gets or sets the text's margins")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Margins TextMargins
        {
            get
            {
                return lMarginsPosition;
            }
            set
            {
                // Assigning a new Margins instance does not move the change subscription made in
                // the constructor, which stays on the original instance.
                if (lMarginsPosition != value)
                {
                    lMarginsPosition = value;
                    RedrawForeground();
                }
            }
        }

        /// <summary>
        /// Specifies the margins from the edges of the control, for drawing the menu items.
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [Description("Specifies the margins from the edges of the control, for drawing the menu items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Margins PageMargins
        {
            get
            {
                return lMarginsPageOffsets;
            }
            set
            {
                if (lMarginsPageOffsets != value)
                {
                    lMarginsPageOffsets = value;
                    RedrawForeground();
                }
            }
        }

        /// <summary>
        /// Helper method for calculation of bullet width.
        /// </summary>
        /// <returns>Bullet width.</returns>
        private int CalculateBulletWidth()
        {
            // Bullet sizes are specified for 96 DPI and scaled. Example: at 144 DPI the factor is
            // 1.5, so bullets are 12 pixels.
            return (int)(GetScaleFactor() * 8);
        }

        /// <summary>
        /// Helper method for calculation of vertical coordinate of the top side of the bullet.
        /// </summary>
        private int CalculateBulletTopPoint()
        {
            // The bullet row sits 13 scaled pixels above the bottom edge.
            return (int)(this.Height - 13 * GetScaleFactor());
        }

        /// <summary>
        /// Helper method for calculation of the space reserved below the menu items.
        /// </summary>
        private int CalculateOffsetBelowMenuItemItem()
        {
            return (int)(GetScaleFactor() * 15);
        }
        #endregion        
    }
}
