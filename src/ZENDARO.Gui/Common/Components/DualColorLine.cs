/*
 * A Windows Forms control that paints itself as two solid bands of color, stacked as top and
 * bottom halves by default or set side by side when VerticalLine is true. Each property setter
 * stores its value and calls Invalidate, so the next OnPaint draws the change.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Components
{
    public class DualColorLine : Control
    {
        #region Fields
        /// <summary>
        /// Color of the first band; in vertical mode this is the left half, not the top.
        /// </summary>
        private Color _topColor = Color.Black;
        private Color _bottomColor = Color.White;
        private bool _isVerticalLine;
        private IContainer components;
        #endregion Fields

        public DualColorLine()
        {
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// Switches the split from top and bottom halves to left and right halves.
        /// </summary>
        public bool VerticalLine
        {
            get
            {
                return _isVerticalLine;
            }

            set
            {
                _isVerticalLine = value;
                Invalidate();
            }
        }

        public Color ColorTop
        {
            get
            {
                return _topColor;
            }

            set
            {
                _topColor = value;
                Invalidate();
            }
        }

        public Color ColorBottom
        {
            get
            {
                return _bottomColor;
            }

            set
            {
                _bottomColor = value;
                Invalidate();
            }
        }
        #endregion Properties

        #region Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            {
                // Halves come from integer division, so odd sizes leave a strip. With Height 5,
                // each band is 5/2 = 2 rows, and row 4 keeps this BackColor.
                g.Clear(BackColor);

                SolidBrush sb = new SolidBrush(_topColor);
                if (!_isVerticalLine)
                {
                    g.FillRectangle(sb, 0, 0, this.Width, this.Height / 2);
                    // One brush serves both bands; only its color changes between fills.
                    sb.Color = _bottomColor;
                    g.FillRectangle(sb, 0, this.Height / 2, this.Width, this.Height / 2);
                }
                else
                {
                    g.FillRectangle(sb, 0, 0, this.Width / 2, this.Height);
                    sb.Color = _bottomColor;
                    g.FillRectangle(sb, Width / 2, 0, this.Width / 2, this.Height);
                }
            }
        }
        #endregion Overrides

        #region Disposal

        protected override void Dispose(bool disposing)
        {
            // The container made in InitializeComponent is disposed only on an explicit Dispose,
            // not from the finalizer.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
        #endregion Disposal
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
