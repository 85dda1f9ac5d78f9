/*
 * A TLabel variant that moves a single line of text. A Windows Forms timer fires every Delay
 * milliseconds on the UI thread, OnTick asks the current IAnimator for a new TextLocation, and
 * setting that property redraws the foreground. Draw places the text at the vertical position
 * chosen by TextAlignment plus the TextLocation offset, clipped to TextBounds and without
 * wrapping. Mode installs a built-in animator, while assigning an object of another type to
 * Animator switches Mode to Custom and keeps that object. TextSize is remeasured whenever the text
 * or font changes, and ticks only arrive between StartAnimation and StopAnimation.
 */
using System.Timers;
using System.Drawing;
using System.ComponentModel;
using EvreRex.Common.Layout;
using System;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using EvreRex.Common;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// Signature of handlers for IAnimator.AnimationCycleCompleted.
    /// </summary>
    public delegate void AnimationCycleCompletedHandler(object sender, AnimationCycleArgs e);
    // Animation mode
    public enum Mode
    {
        LeftToRight,
        RightToLeft,
        BackAndForth,
        /// <summary>
        /// The animator was assigned directly through Animator, and choosing this mode leaves it in
        /// place.
        /// </summary>
        Custom
    }
	/// <summary>
	/// Animated label
	/// </summary>
    [ToolboxBitmap("EvreRex.TransparentControls.TLabelAnimated.bmp")]
	public class TLabelAnimated : TLabel
    {
        #region Private fields

        /// <summary>
        /// Offset added to the aligned text position in Draw; animators move the text by returning
        /// a new value for it.
        /// </summary>
        Point  textLocation;
        /// <summary>
        /// Pixel size of the whole unwrapped Text in the current Font, refreshed by MeasureText.
        /// </summary>
        System.Drawing.Size textSize;
        /// <summary>
        /// Created in the constructor and set to null on disposal; every member that touches it
        /// checks for null, so those members do nothing afterwards.
        /// </summary>
        System.Windows.Forms.Timer animationTimer;
        Mode mode;
        /// <summary>
        /// Set by the constructor through Mode; the Animator and Mode setters never store null
        /// here.
        /// </summary>
        IAnimator animator;
		IContainer components;
        #endregion

        #region Public properties

        /// <summary>
        /// Mode is set before the timer exists, so ChooseAnimationMode installs the left-to-right
        /// animator first. Delay must come after the timer is created, because its setter ignores
        /// assignments while the timer is null. The timer stays stopped until StartAnimation is
        /// called.
        /// </summary>
        public TLabelAnimated()
        {
        	Mode = Mode.LeftToRight;
            textLocation = new Point(0, 0);
            animationTimer = new System.Windows.Forms.Timer();
            Delay=100;
            animationTimer.Tick += new EventHandler (OnTick);
        }
		
        public System.Drawing.Size TextSize
        {
            get { return textSize; }
        }
        
        [RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),NotifyParentProperty(true),   
		Browsable(true)]
		public override System.Drawing.Font Font {
			get { return base.Font; }
			set { 
				base.Font = value;
				// The TLabel setter already requests a foreground redraw; MeasureText refreshes
				// TextSize and requests another.
				MeasureText();
			}
		}
	
        public IAnimator Animator
        {
            get { return animator; }
            set 
            {
                // A non-null animator is kept. If it is not one of the two single-direction
                // built-ins, Mode becomes Custom, so ChooseAnimationMode leaves it in place. A
                // BackAndForthAnimator assigned here therefore also sets Mode to Custom, while a
                // built-in single-direction animator leaves Mode as it was.
                if (value != null)
                {
	                this.animator = value;
	                if ( !(animator is RightToLeftAnimator) && !(animator is LeftToRigthAnimator))
	                {
	                	this.Mode = EvreRex.TransparentControls.Mode.Custom;
	                }
                }
                else
                {
                	// Null is not stored: switching Mode to LeftToRight installs a new
                	// left-to-right animator instead.
                	this.Mode = EvreRex.TransparentControls.Mode.LeftToRight;
                }
            }
        }
        
        protected virtual bool ShouldSerializeAnimator()
        {
        	// Never serialized; Mode carries the designer setting.
        	return false;
        }

        [Category("Animation")]
        [Browsable(true), Description("Gets or sets the time interval for animation.")]
        public int Delay
        {
            get 
            { 
            	// Reads 0 once the timer has been disposed.
            	if (animationTimer != null)
            	{
	                return animationTimer.Interval;
            	}
            	else return 0;
            }
            set 
            {
            	if (animationTimer != null)
	                animationTimer.Interval = value;
            }
        }
        
        protected virtual bool ShouldSerializeDelay()
        {
            // 100 ms is the interval the constructor sets.
            return Delay != 100;
        }

        public Point TextLocation
        {
            get { return textLocation; }
            set 
            {
                // No change check: each tick's assignment redraws, even when the position is
                // unchanged.
                textLocation = value;
                RedrawForeground();
            }
        }
        
        [Category("Animation"), 
        Browsable(true), Description("Gets or sets animation mode.")]
        public Mode Mode
        {
            get { return mode; }
            set 
            { 
                // Setting any mode, even the current one, runs ChooseAnimationMode, which replaces
                // the animator with a new object for the built-in modes; Custom keeps the existing
                // one.
                mode = value;
                ChooseAnimationMode();
            }
        }
		
        protected virtual bool ShouldSerializeMode()
        {
            return Mode != EvreRex.TransparentControls.Mode.LeftToRight;
        }
        
        protected void ResetMode()
        {
        	this.Mode = EvreRex.TransparentControls.Mode.LeftToRight;
		}

        #endregion

        #region Public methods

        public void StartAnimation()
        {
            // Does nothing after disposal, when the timer is null.
            if (animationTimer != null)
            {
                animationTimer.Enabled = true;
            }
        }

        public void StopAnimation()
        {
            if (animationTimer != null)
            {
                // Does nothing after disposal, when the timer is null.
                animationTimer.Enabled = false;
            }
        }

        #endregion

        #region Protected methods

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Keeps TextSize in step with the new text.
            MeasureText();
        }

        protected override string ControlText
        {
            // Used by ResetText, so a new animated label starts with this text.
            get { return "TLabelAnimated"; }
        }

		protected override void Draw(Graphics gxOff)
		{
			// If no text, return
			if (Color.Transparent.Equals(ForeColor) || String.IsNullOrEmpty(Text))
				return;

	        using (Region textRegion = new Region(TextBounds))
	        {
				// Clipping to TextBounds cuts off any text that has moved past the margins.
				gxOff.Clip = textRegion;
				using(SolidBrush brush = new SolidBrush(ForeColor))
				{
                    Point p = PositionTextVertical(gxOff.MeasureString(Text, Font));
                    // The horizontal position is the left edge of TextBounds plus TextLocation.X
                    // only, because PositionTextVertical always returns x = 0; TextAlignment
                    // changes only the vertical offset.
                    gxOff.DrawString(Text, Font, brush, TextBounds.X + p.X + TextLocation.X, TextBounds.Y + p.Y + TextLocation.Y);
				}
				gxOff.ResetClip();
	        }
		}
		
		#endregion
		
		#region Private methods
		
        private void MeasureText()
        {
            textSize = System.Drawing.Size.Empty;
            // Measures with a Graphics created for the control itself, which is disposed right
            // after.
            using (Graphics g = this.CreateGraphics())
            {
                textSize = g.MeasureString(Text, Font).ToSize();
        	}
            RedrawForeground();
        }

        // Chooses correct animation mode
        private void ChooseAnimationMode()
        {
        	// Each built-in mode installs a new animator object; Custom and any other value keep
        	// the current one.
        	switch(mode)
        	{
        		case EvreRex.TransparentControls.Mode.LeftToRight:
        			this.animator = new LeftToRigthAnimator();
        			break;
        		case EvreRex.TransparentControls.Mode.RightToLeft:
        			this.animator = new RightToLeftAnimator();
        			break;
        		case EvreRex.TransparentControls.Mode.BackAndForth:
        			this.animator = new BackAndForthAnimator();
        			break; 
        		case EvreRex.TransparentControls.Mode.Custom:
        		default:
        			break; 
        	}
        }

        // Occurs each time timer ticks
        private void OnTick(object sender,EventArgs e)
        {
			// Without an animator the timer stops itself, and StartAnimation is needed to resume.
			if (this.animator==null)
			{
				this.animationTimer.Enabled=false;
				return;
			}
            // The returned point replaces TextLocation, whose setter redraws the text.
            TextLocation = Animator.ChangeTextLocation(this);
        }
        
        private void DisposeTimer()
        {
            if (animationTimer != null)
            {
                animationTimer.Dispose();
                // Nulled after disposal so Delay, StartAnimation and StopAnimation see no timer.
                animationTimer = null;
            }
        }
		#endregion

        #region Private methods

        // Positions text vertically
        private Point PositionTextVertical(SizeF g)
        {
            Size s = g.ToSize();
            int x = 0;
            int y = 0;

            // Example with a TextBounds height of 12 and a text 15 pixels high: Top gives y = 0,
            // Middle gives (12 - 15) / 2 = -1 because integer division truncates toward zero, and
            // Bottom gives 12 - 15 = -3.
            if (TextAlignment == Alignment.TopLeft ||
                    TextAlignment == Alignment.TopCenter ||
                    TextAlignment == Alignment.TopRight
                    )
                y = 0;
            else if (TextAlignment == Alignment.MiddleLeft ||
                TextAlignment == Alignment.MiddleCenter ||
                TextAlignment == Alignment.MiddleRight
                )
            {
                Rectangle r = TextBounds;
                y = (r.Height - s.Height) / 2;
            }
            else
                y = TextBounds.Height - s.Height;

            return new Point(x, y);
        }


        #endregion
		#region Disposal
		
		protected override void Dispose(bool disposing){
			// The timer is disposed first so no further tick reaches a control being torn down,
			// then the components, and finally the base class.
			if(disposing){
				DisposeTimer();
			}
			if(disposing)
			{
				if(components!=null)
					components.Dispose();
			
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// TLabelAnimated
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "TLabelAnimated";
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
    }
}
