/*
 * Draws a limit line on a plot: a segment between two points given in data units, clipped to the
 * gradicule frame, with a label at its right end. Setting X1/Y1 or X2/Y2 turns each pair into a
 * logical point, which in turn sets the matching screen point and the off-screen arrow in
 * Direction. Scaling, read through a delegate, supplies the client rectangle and value range for
 * these steps. UpdateScreenPoints reruns that chain from the stored inputs when the frame changes.
 * After the value changes, the label shows it for a fixed number of renders, then shows only the
 * name.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using static ZENDARO.Common.Terminator;
    using ZENDARO.Common.Utilities;
    using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
    using static ZENDARO.VnaApp.VnaEnum;
    using ZENDARO.VnaGui.View;

    using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

    public class LimitLine : UIElement, IDisplayLimitLine, IDrawableLimitLine
    {
        /// <summary>
        /// Number of renders for which the numeric value stays in the label after Y1 changes.
        /// </summary>
        private const int ShowTime = 8;

        /// <summary>
        /// Far alignment on both axes puts the label's bottom-right corner at the drawing point.
        /// </summary>
        private readonly StringFormat _stringFormatFar = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far };

        /// <summary>
        /// Last value drawn and the number of renders left to show it. DrawValueWithTimeLimit
        /// restarts the count whenever the value differs.
        /// </summary>
        private float _lastLimitValue;
        private long _timeRemain;
        private LimitTestType _limitType;

        // input values for constructing new LimitLine
        private float? _x1;
        private float? _y1;
        private float? _x2;
        private float? _y2;

        /// <summary>
        /// Data-space ends of the line. Setting them through the properties also recomputes the
        /// screen ends.
        /// </summary>
        private PointF _logicalStart;
        private PointF _logicalStop;
        private Point _screenStart;
        private Point _screenStop;

        /// <summary>
        /// Scaling is read through this delegate on every access; it is null for the coordinate
        /// constructor, so Scaling is null there.
        /// </summary>
        private Func<IScaling> _func;

        /// <summary>
        /// Sets a default pen width of 3 and no arrow. The four inputs start null, so no point is
        /// computed until both coordinates of a pair are set.
        /// </summary>
        private LimitLine()
        {
            _x1 = null;
            _x2 = null;
            _y1 = null;
            _y2 = null;

            PenWidth = 3;
            Direction = string.Empty;
        }

        private LimitLine(int penWidth)
        {
            _x1 = null;
            _x2 = null;
            _y1 = null;
            _y2 = null;

            PenWidth = penWidth;
            Direction = string.Empty;
        }

        /// <summary>
        /// Fields are assigned directly rather than through the X/Y setters, so LogicalStart and
        /// ScreenStart keep their defaults until a setter or UpdateScreenPoints runs.
        /// </summary>
        public LimitLine(int x1, int y1, int x2, int y2, LimitTestType limitType)
            : this()
        {
            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _y2 = y2;
            _limitType = limitType;
        }

        public LimitLine(Func<IScaling> func)
            : this()
        {
            _func = func;
        }

        public LimitLine(Func<IScaling> func, int penWidth)
            : this(penWidth)
        {
            _func = func;
        }

        public LimitTestType LimitType
        {
            get
            {
                return _limitType;
            }

            set
            {
                _limitType = value;
            }
        }

        public IDisplayLimitLineResult Result { get; set; }

        #region Properties

        public float? X1
        {
            get
            {
                return _x1;
            }

            set
            {
                _x1 = value;
                // A logical point needs both coordinates, so with either one null the previous
                // LogicalStart is kept. The Y1, X2 and Y2 setters follow the same rule.
                if (_x1 != null)
                {
                    if (_y1 != null)
                    {
                        LogicalStart = ToLogicalPointF(LogicalStart, _x1, _y1);
                    }
                }
            }
        }

        public float? Y1
        {
            get
            {
                return _y1;
            }

            set
            {
                _y1 = value;
                if (_x1 != null)
                {
                    if (_y1 != null)
                    {
                        LogicalStart = ToLogicalPointF(LogicalStart, _x1, _y1);
                    }
                }
            }
        }

        public float? X2
        {
            get
            {
                return _x2;
            }

            set
            {
                _x2 = value;
                if (_x2 != null)
                {
                    if (_y2 != null)
                    {
                        LogicalStop = ToLogicalPointF(LogicalStop, _x2, _y2);
                    }
                }
            }
        }

        public float? Y2
        {
            get
            {
                return _y2;
            }

            set
            {
                _y2 = value;
                if (_x2 != null)
                {
                    if (_y2 != null)
                    {
                        LogicalStop = ToLogicalPointF(LogicalStop, _x2, _y2);
                    }
                }
            }
        }

        /// <summary>
        /// Returns logicalPoint unchanged when a coordinate or Scaling is missing. Otherwise y is
        /// negated when Scaling.IsLostType is set, so x=3, y=5 becomes (3, -5).
        /// </summary>
        private PointF ToLogicalPointF(PointF logicalPoint, float? x, float? y)
        {
            if (x == null || y == null)
            {
                return logicalPoint;
            }

            if (Scaling == null)
            {
                return logicalPoint;
            }

            return new PointF((float)x, Scaling.IsLostType ? -(float)y : (float)y);
        }

        public PointF LogicalStart
        {
            get { return _logicalStart; }
            set
            {
                _logicalStart = value;
                // Assigning through ScreenStart rather than the field keeps Direction in step with
                // the new position.
                ScreenStart = ToScreenPoint(_screenStart, _logicalStart);
            }
        }

        public PointF LogicalStop
        {
            get { return _logicalStop; }
            set
            {
                _logicalStop = value;
                ScreenStop = ToScreenPoint(_screenStop, _logicalStop);
            }
        }

        /// <summary>
        /// Maps data to pixels. x is a point index spread over DataPoint - 1 intervals, and y is
        /// linear with BottomValue at the client bottom. With a client rect of 0..400 by 0..200,
        /// DataPoint 201, TopValue 0 and BottomValue -100, both scales are 2 px per step, so (50,
        /// -50) maps to x = 100 and y = 200 - 2*50 = 100. Results are rounded by adding 0.5 before
        /// the int cast.
        /// </summary>
        private Point ToScreenPoint(Point screenPoint, PointF logicalPoint)
        {
            if (Scaling == null)
            {
                return screenPoint;
            }

            var scaling = Scaling;
            var scalingYRange = Math.Abs((double)scaling.BottomValue - (double)scaling.TopValue);
            var yPixelPerValue = (scaling.DrawSpec.ClientRect.Bottom - scaling.DrawSpec.ClientRect.Top) / scalingYRange;
            var p = Convert.ToDouble(scaling.DrawSpec.ClientRect.Right - scaling.DrawSpec.ClientRect.Left) / Convert.ToDouble(scaling.DataPoint - 1);
            var eX = scaling.DrawSpec.ClientRect.X + Math.Floor(p * logicalPoint.X);
            var eV = logicalPoint.Y - scaling.BottomValue;
            var yLoc = yPixelPerValue * eV;
            var barY = scaling.DrawSpec.ClientRect.Bottom - yLoc;
            return new Point((int)(eX + 0.5), (int)(barY + 0.5));
        }

        public Point ScreenStart
        {
            get
            {
                return _screenStart;
            }

            set
            {
                _screenStart = value;
                SetDirection(_screenStop.Y);
            }
        }

        public Point ScreenStop
        {
            get
            {
                return _screenStop;
            }

            set
            {
                _screenStop = value;
                SetDirection(_screenStop.Y);
            }
        }

        /// <summary>
        /// Direction is an up arrow when y lies above the client rectangle and a down arrow when it
        /// lies below. It is empty inside the rectangle or when Scaling is null, and it prefixes
        /// the label text.
        /// </summary>
        private void SetDirection(int y)
        {
            if (Scaling == null)
            {
                return;
            }

            if (y < Scaling.DrawSpec.ClientRect.Top)
            {
                Direction = "↑";
            }
            else if (y > Scaling.DrawSpec.ClientRect.Bottom)
            {
                Direction = "↓";
            }
            else
            {
                Direction = string.Empty;
            }
        }

        public IScaling Scaling
        {
            get
            {
                return _func == null ? null : _func.Invoke();
            }
        }

        #endregion

        public Rectangle Frame { get; set; }
        public string LimitAnnotation { get; set; }
        public List<bool> TracePointsFailed { get; set; }
        public TerminatorType TermType { get; set; }

        private void ScalingPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateScreenPoints();
        }

        #region Overriden Methods

        protected override void OnRender(Graphics graphics)
        {
            base.OnRender(graphics);
            // A new pen is built on each render, so changes to Foreground or PenWidth show on the
            // next frame. The line's Name is passed as the label notation.
            ForegroundPen = new Pen(Foreground, PenWidth);

            DrawLimitLineWithValue(graphics, Name, ForegroundPen);
        }

        #endregion

        private void DrawLimitLineWithValue(Graphics graphics, string notation, Pen limitLinePen)
        {
            // Drawing needs both points and a Scaling.
            if (!HasPointValue() || Scaling == null)
            {
                return;
            }

            // Draw limit line clipped by gradicule frame.
            using (var region = new Region(Scaling.GradiculeFrame))
            {
                try
                {
                    graphics.Clip = region;
                    GraphicsExtension.DrawLine(graphics, limitLinePen, ScreenStart, ScreenStop);
                    // The label shows Y1, the value as set, not the possibly negated logical Y. It
                    // is drawn inside the same clip as the line.
                    this.DrawValueWithTimeLimit(graphics, (float)Y1, notation, limitLinePen.Color, ScreenStop.Y);
                    graphics.ResetClip();
                }
                catch (Exception)
                {
                    // Empty
                }
            }
        }


        private void DrawValueWithTimeLimit(Graphics graphics, float limitValue, string notation, Color brushColor, int limitLineYLoc)
        {
            // A changed value restarts the countdown. With ShowTime 8, the render that sees a new
            // value and the next seven show "name: value". From the ninth render on, only the
            // arrow and name appear until the value changes again.
            if (!_lastLimitValue.Equals(limitValue))
            {
                _lastLimitValue = limitValue;
                _timeRemain = ShowTime;
            }

            if (_timeRemain > 0)
            {
                _timeRemain--;
                // Power units use two decimals, and other terminator types use their predefined
                // decimal count. An empty notation leaves the bare value.
                var strLimit = TermType == TerminatorType.PowerUnit
                                   ? UnitConversion.GetDisplayValueAndUnitsWDecimal(_lastLimitValue, TerminatorType.PowerUnit, 2)
                                   : UnitConversion.GetDisplayValueAndUnitsWPredefinedDecimal(_lastLimitValue, this.TermType);
                DrawLimitValue(graphics, Direction + (notation != string.Empty ? notation + ": " + strLimit : strLimit), brushColor, limitLineYLoc);
            }
            else
            {
                DrawLimitValue(graphics, Direction + notation + " ", brushColor, limitLineYLoc);
            }
        }


        protected string Direction { get; set; }

        private void DrawLimitValue(Graphics graphics, string limitValue, Color brushColor, int limitLineYLoc)
        {
            using (var arial = new Font("Ariel", 12f))
            {
                using (var brush = new SolidBrush(brushColor))
                {
                    var stringSize = graphics.MeasureString(limitValue, arial);
                    var textHeight = stringSize.Height;
                    // Rectangle.Right equals ScreenStop.X, so the label ends at the line's right
                    // end.
                    var x = (float)Rectangle.Right;
                    float y = limitLineYLoc;
                    // Keeps the label inside the client area. A line above the top gets its label
                    // just inside the top, a line too close to the top gets its label below the
                    // line, and a line near the bottom has its label pinned 2 px above the bottom.
                    // With Top 10 and an 18 px text height, a line at 20 falls in the second case
                    // and its label bottom goes to 40.
                    if (limitLineYLoc < Scaling.DrawSpec.ClientRect.Top)
                    {
                        y = Scaling.DrawSpec.ClientRect.Top + 2 + textHeight;
                    }
                    else if (limitLineYLoc < Scaling.DrawSpec.ClientRect.Top + 2 + textHeight)
                    {
                        y = limitLineYLoc + 2 + textHeight;
                    }
                    else if (limitLineYLoc > Scaling.DrawSpec.ClientRect.Bottom - 2)
                    {
                        y = Scaling.DrawSpec.ClientRect.Bottom - 2;
                    }

                    graphics.DrawString(limitValue, arial, brush, x, y, _stringFormatFar);
                }
            }
        }

        #region Point Validation

        /// <summary>
        /// Determines whether line contains value or not.
        /// </summary>
        /// <returns>
        /// true if neither point is a null reference.
        /// </returns>
        private bool HasPointValue()
        {
            // If reading the points throws, they are then recomputed once and checked again,
            // which can throw again.
            try
            {
                return !LogicalStart.Equals(null) && !LogicalStop.Equals(null);
            }
            catch (NullReferenceException)
            {
                UpdateScreenPoints();
                return !LogicalStart.Equals(null) && !LogicalStop.Equals(null);
            }
        }

        #endregion

        #region Graphic Resources

        public override Rectangle Rectangle
        {
            get
            {
                return GetRectangle();
            }
        }

        /// <summary>
        /// The box spans the line horizontally from ScreenStart.X to ScreenStop.X and reaches 20 px
        /// above and below ScreenStart.Y.
        /// </summary>
        private Rectangle GetRectangle()
        {
            const int distance = 20;
            var y = (ScreenStart.Y == ScreenStop.Y)
                        ? ScreenStart.Y - distance
                        : ScreenStart.Y - distance;

            var width = ScreenStop.X - ScreenStart.X;
            var height = distance + distance;
            return new Rectangle(ScreenStart.X, y, width, height);
        }

        #endregion

        /// <summary>
        /// Rebuilds the screen points against the current Scaling after the frame changes.
        /// </summary>
        public void OnFrameChanged()
        {
            UpdateScreenPoints();
        }

        private void UpdateScreenPoints()
        {
            // Reassigning each stored input through its setter reruns the logical, screen and
            // direction steps. A pair with a null coordinate stays unchanged.
            X1 = _x1;
            Y1 = _y1;
            X2 = _x2;
            Y2 = _y2;
        }
    }
}
