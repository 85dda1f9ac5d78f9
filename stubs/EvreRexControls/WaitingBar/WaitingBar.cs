// Replaces the missing vendor control library EvreRex.WaitingBar with the members the GUI calls:
// the "please wait" bar, a message over an indicator that runs back and forth until stopped.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using EvreRex.Common;
using EvreRex.Common.Drawing;
using EvreRex.Common.Layout;
using EvreRex.Common.TextRenderer;

namespace EvreRex.WaitingBar
{
    /// <summary>
    /// A waiting bar: the Text in the upper part, inside TextMargins, and below it a track line
    /// along which an indicator block runs from end to end and back while the animation runs.
    /// The body is a rounded rectangle (Radius) filled from BackColorTop to BackColorBottom with a
    /// BorderColor edge. Each animation step moves the indicator and waits SleepTime ms.
    /// </summary>
    public class WaitingBar : DoubleBufferingControl
    {
        /// <summary>
        /// Share of the track the indicator covers.
        /// </summary>
        private const int IndicatorParts = 5;

        private readonly Timer _timer = new Timer();
        private readonly Margins _textMargins = new Margins(0, 0, 0, 0);
        private Color _backColorTop = Color.White;
        private Color _backColorBottom = Color.White;
        private Color _borderColor = Color.Black;
        private Color _indicatorColor = Color.Green;
        private Color _lineColor = Color.Gray;
        private float _radius;
        private int _sleepTime = 50;
        private int _position;
        private int _direction = 1;

        public WaitingBar()
        {
            Size = new Size(200, 60);
            _timer.Interval = _sleepTime;
            _timer.Tick += (sender, e) => Step();
            _textMargins.PropertyChanged += (sender, e) => RedrawForeground();
        }

        public Color BackColorTop
        {
            get { return _backColorTop; }
            set { _backColorTop = value; RedrawBackground(); }
        }

        public Color BackColorBottom
        {
            get { return _backColorBottom; }
            set { _backColorBottom = value; RedrawBackground(); }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; RedrawBackground(); }
        }

        public Color IndicatorColor
        {
            get { return _indicatorColor; }
            set { _indicatorColor = value; RedrawForeground(); }
        }

        public Color LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; RedrawForeground(); }
        }

        /// <summary>
        /// Corner radius of the body and of the indicator.
        /// </summary>
        public float Radius
        {
            get { return _radius; }
            set { _radius = value; RedrawBackground(); }
        }

        /// <summary>
        /// Milliseconds between two steps of the indicator.
        /// </summary>
        public int SleepTime
        {
            get { return _sleepTime; }
            set
            {
                _sleepTime = value;
                _timer.Interval = Math.Max(1, value);
            }
        }

        /// <summary>
        /// Distance of the text from the edges.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Margins TextMargins
        {
            get { return _textMargins; }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                RedrawForeground();
            }
        }

        /// <summary>
        /// Starts the indicator from the left end of the track.
        /// </summary>
        public void AnimationStart()
        {
            _position = 0;
            _direction = 1;
            _timer.Start();
            RedrawForeground();
        }

        /// <summary>
        /// Stops the indicator where it is.
        /// </summary>
        public void AnimationStop()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Moves the indicator one step; at an end of the track it turns back.
        /// </summary>
        private void Step()
        {
            Rectangle track = TrackBounds;
            int free = track.Width - track.Width / IndicatorParts;
            if (free <= 0)
                return;
            int step = Math.Max(1, track.Width / 100);
            _position += _direction * step;
            if (_position >= free)
            {
                _position = free;
                _direction = -1;
            }
            else if (_position <= 0)
            {
                _position = 0;
                _direction = 1;
            }
            RedrawForeground();
        }

        /// <summary>
        /// The track of the indicator: across the width inside the text margins, in the lower
        /// third of the bar.
        /// </summary>
        private Rectangle TrackBounds
        {
            get
            {
                int height = Math.Max(4, Height / 6);
                return new Rectangle(TextMargins.Left, Height - height - Math.Max(TextMargins.Bottom, Height / 8),
                                     Width - TextMargins.Left - TextMargins.Right, height);
            }
        }

        protected override void DrawBackGround(Graphics gxBack)
        {
            Rectangle body = new Rectangle(0, 0, Width - 1, Height - 1);
            if (body.Width <= 0 || body.Height <= 0)
                return;
            gxBack.Clear(BackColor);
            DrawingHelper.FillRoundedRect(gxBack, body, _radius, new InkColor(_backColorTop, _backColorTop, _backColorBottom, _backColorBottom),
                                          _borderColor, 1, GradientFillDirection.TopToBottom);
        }

        protected override void Draw(Graphics gxOff)
        {
            Rectangle track = TrackBounds;
            Rectangle text = new Rectangle(TextMargins.Left, TextMargins.Top, track.Width, track.Top - TextMargins.Top);
            if (!string.IsNullOrEmpty(Text) && text.Height > 0)
            {
                gxOff.SetClip(text);
                TextWrapper.DrawText(gxOff, text, Text, Font, ForeColor, Alignment.MiddleLeft);
                gxOff.ResetClip();
            }
            if (track.Width <= 0)
                return;
            int middle = track.Top + track.Height / 2;
            using (Pen line = new Pen(_lineColor))
                gxOff.DrawLine(line, track.Left, middle, track.Right, middle);
            Rectangle indicator = new Rectangle(track.Left + _position, track.Top, track.Width / IndicatorParts, track.Height);
            DrawingHelper.FillRoundedRect(gxOff, indicator, Math.Min(_radius, track.Height / 2f),
                                          new InkColor(_indicatorColor, _indicatorColor, _indicatorColor, _indicatorColor),
                                          _indicatorColor, 1, GradientFillDirection.TopToBottom);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
