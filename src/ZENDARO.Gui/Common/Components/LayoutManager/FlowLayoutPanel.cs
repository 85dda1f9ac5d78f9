/*
 * A panel that places its child controls left to right and wraps to a new line when the next
 * control would pass its right edge. Each margin or gap change and each Add re-runs the layout
 * unless BeginUpdate has been called; EndUpdate clears the flag and lays out once, and painting is
 * skipped while updates are stopped. Callers adding many controls should bracket the adds with
 * BeginUpdate and EndUpdate.
 */
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Utilities;

namespace ZENDARO.Gui.Common.Components.LayoutManager
{
    public class FlowLayoutPanel : EvreRex.TransparentControls.TPanelVista
    {
        private int _leftMargin;
        private int _topMargin;
        private bool _bStopUpdate;
        private int _controlGap = 5;

        public FlowLayoutPanel()
        {
            InitializeComponent();
        }

        public int ControlGap
        {
            get { return _controlGap; }
            set
            {
                _controlGap = value;
                if (!_bStopUpdate)
                {
                    OnLayout();
                }
            }
        }

        public int LeftMargin
        {
            get { return _leftMargin; }
            set
            {
                _leftMargin = value;
                if (!_bStopUpdate)
                {
                    OnLayout();
                }
            }
        }

        public int TopMargin
        {
            get { return _topMargin; }
            set
            {
                _topMargin = value;
                if (!_bStopUpdate)
                {
                    OnLayout();
                }
            }
        }

        public new Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        public void BeginUpdate()
        {
            _bStopUpdate = true;
        }

        public void EndUpdate()
        {
            _bStopUpdate = false;
            OnLayout();
        }

       

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BorderColor = System.Drawing.Color.FromArgb(37, 37, 37);
            this.GradientBackground.Color1 = System.Drawing.Color.FromArgb(37, 37, 37);
            this.GradientBackground.Color2 = System.Drawing.Color.FromArgb(37, 37, 37);
            this.GradientBackground.Color3 = System.Drawing.Color.FromArgb(37, 37, 37);
            this.GradientBackground.Color4 = System.Drawing.Color.FromArgb(37, 37, 37);
            this.ResumeLayout(false);
        }

        public void Add(Control c)
        {
            // The anchor is set before positioning, but OnLayout still sets Top and Left on every
            // pass.
            c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(c);
            if (!_bStopUpdate)
            {
                OnLayout();
            }
        }

        /// <summary>
        /// Example: panel width 300, left margin 10, gap 5 and controls 90 wide are placed at 10,
        /// 105 and 200; the next would end at 385 &gt; 300, so it wraps to left 10, below the
        /// tallest control of the line plus _topMargin. x holds the vertical position.
        /// </summary>
        private void OnLayout()
        {
            var x = _topMargin;
            var left = _leftMargin;

            var maxHeight = 0;
            var maxWidth = Width;

            foreach (Control c in Controls)
            {
                // A control wider than the panel also wraps when it is first on a line, shifting
                // down by _topMargin alone because maxHeight is still 0, and is placed anyway.
                if (left + c.Width > maxWidth)
                {
                    x += maxHeight + _topMargin;
                    left = _leftMargin;
                    maxHeight = 0;
                }
                c.Top = x;
                c.Left = left;

                if (c.Height > maxHeight)
                {
                    maxHeight = c.Height;
                }
                left += c.Width + _controlGap;
            }

            // Scrolls back to the origin after all controls are repositioned.
            AutoScrollPosition = new Point(0, 0);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Skipping paint while updates are stopped avoids showing controls half laid out.
            if (_bStopUpdate)
            {
                return;
            }
            base.OnPaint(e);
        }
    }
}
