// Replaces the missing vendor control library EvreRex.ProgressBar with the members the GUI calls:
// the progress bar of the start screen.
using System;
using System.Drawing;
using EvreRex.Common;
using EvreRex.Common.Layout;
using EvreRex.Common.TextRenderer;

namespace EvreRex.ProgressBar
{
    /// <summary>
    /// A progress bar with its title written across it. Value is the progress in percent: that
    /// share of the width, from the left, is filled in BorderColor, the colour of the frame too.
    /// The rest shows BackColor at Opacity percent over the parent's background. The title is
    /// drawn in ForeColor over the filled part and in ForeColorEmpty over the rest.
    /// </summary>
    public class ProgressBar : DoubleBufferingControl
    {
        private int _value;
        private string _title = string.Empty;
        private Color _borderColor = Color.Black;
        private Color _foreColorEmpty = Color.Black;

        public ProgressBar()
        {
            Size = new Size(200, 30);
        }

        /// <summary>
        /// Progress in percent, kept between 0 and 100.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                int percent = Math.Max(0, Math.Min(100, value));
                if (percent != _value)
                {
                    _value = percent;
                    RedrawForeground();
                }
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value ?? string.Empty;
                RedrawForeground();
            }
        }

        /// <summary>
        /// Colour of the frame and of the filled part.
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                RedrawForeground();
            }
        }

        /// <summary>
        /// Colour of the title over the part not yet filled.
        /// </summary>
        public Color ForeColorEmpty
        {
            get { return _foreColorEmpty; }
            set
            {
                _foreColorEmpty = value;
                RedrawForeground();
            }
        }

        /// <summary>
        /// Opacity in percent of the part not yet filled (BackColor) over the parent's background.
        /// </summary>
        public new int Opacity
        {
            get { return BackgroundOpacityPercent; }
            set { BackgroundOpacityPercent = (byte)Math.Max(0, Math.Min(100, value)); }
        }

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                RedrawForeground();
            }
        }

        /// <summary>
        /// The filled part of the bar for the current value.
        /// </summary>
        private Rectangle FilledBounds
        {
            get { return new Rectangle(0, 0, Width * _value / 100, Height); }
        }

        protected override void DrawBackGround(Graphics gxBack)
        {
            gxBack.Clear(BackColor);
        }

        protected override void Draw(Graphics gxOff)
        {
            Rectangle filled = FilledBounds;
            Rectangle bounds = new Rectangle(0, 0, Width, Height);
            if (filled.Width > 0)
            {
                using (Brush fill = new SolidBrush(_borderColor))
                    gxOff.FillRectangle(fill, filled);
            }
            if (_title.Length > 0)
            {
                gxOff.SetClip(filled);
                TextWrapper.DrawText(gxOff, bounds, _title, Font, ForeColor, Alignment.MiddleCenter);
                gxOff.SetClip(new Rectangle(filled.Right, 0, Width - filled.Width, Height));
                TextWrapper.DrawText(gxOff, bounds, _title, Font, _foreColorEmpty, Alignment.MiddleCenter);
                gxOff.ResetClip();
            }
            using (Pen frame = new Pen(_borderColor))
                gxOff.DrawRectangle(frame, 0, 0, Width - 1, Height - 1);
        }
    }
}
