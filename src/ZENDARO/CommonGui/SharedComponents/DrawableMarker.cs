/*
 * Works out screen geometry for one plot marker and draws it on its gradicule frame. It draws a
 * numbered label, square or triangular, with a tip line to the marker's point, plus left and right
 * "parking" labels with dashed arrows at the frame edges. Update maps the marker's data position
 * to a screen point and refreshes the cached frame. CheckLeftRight and CheckTopBottom then decide
 * where the label goes, and Compose sizes, places and links it before Draw or DrawParkingMarker
 * renders it. A changed frame arms UpdateParkingMarkerDelegate, and calling it rebuilds both
 * parking labels. Pens, font and brushes are static and shared by every instance.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
    using ZENDARO.PublicInterfaces;
    using static ZENDARO.VnaApp.VnaEnum;
    using PointF = SupportLibrary.PointF;
    using RectangleF = System.Drawing.RectangleF;

    public class DrawableMarker : IDisposable
    {
        /// <summary>
        /// Lazily created by the MarkerReadingBrush getter, not by the constructor.
        /// </summary>
        private static System.Drawing.Brush _markerReadingBrush;

        #region Fields

        private const int SquareFrameMarkerRectWidth = 16;
        private const int SquareFrameMarkerRectHeight = 16;

        private const int TriangleFrameMarkerRectWidth = 24;
        private const int TriangleFrameMarkerRectHeight = 24;

        private const int TriangleFrameToNumWidthOffset = 4;
        private const int TriangleFrameToNumHeightOffset = 8;

        private const int SquareFrameLeftRightOffset = 8;
        private const int TriangleFrameLeftRightOffset = 12;
        private const int TopBottomOffset = 15;

        private const int PointingLineLength = 30;

        private const int HalfSquareFrameWidth = 8;
        private const int HalfSquareFrameHeight = 8;

        private const int HalfTriangleFrameWidth = 12;
        private const int HalfTriangleFrameHeight = 12;

        /// <summary>
        /// Vertical offset of this marker's parking labels from the frame's vertical centre, fixed
        /// at construction from the marker number.
        /// </summary>
        private readonly int _parkingMarkerVerticalAdjust;
        /// <summary>
        /// Holds the tip line that joins the label to the marker's screen point; rebuilt by every
        /// Compose.
        /// </summary>
        private readonly MarkerTip _markerTip = new MarkerTip();
        private readonly IMarker _source;

        private System.Drawing.Rectangle _gradiculeFrame;
        /// <summary>
        /// Copy of the previous frame, kept only so UpdateFrame can tell whether the frame moved or
        /// resized.
        /// </summary>
        private System.Drawing.Rectangle _lastGradiculeFrame;

        private int _markerBottom;
        private int _markerLeft;

        private System.Drawing.Rectangle _markerNumRect;
        private System.Drawing.Rectangle _markerNumFrameRect;

        private List<System.Drawing.Point> _markerNumTriangle;

        private System.Drawing.Point _markerScreenPoint;
        private int _markerTop;
        private MarkerXLocation _markerXLocation;
        private MarkerYLocation _markerYLocation;

        /// <summary>
        /// Horizontal shift applied to the tip line's label end when the label is pinned to a frame
        /// edge; zero while the label is inside.
        /// </summary>
        private int _tipAdjust;

        private ParkingMarker _leftParkingMarker;
        private ParkingMarker _rightParkingMarker;

        private static System.Drawing.Pen _markerPen;
        private static System.Drawing.Font _markerFont;
        private static System.Drawing.Brush _markerBrush;

        private static System.Drawing.Pen _markerThickPen;
        private static System.Drawing.Pen _markerThinPen;
        #endregion


        public DrawableMarker(IMarker source)
        {
            _source = source;

            // The shared static resources are created by the first instance only; later instances
            // reuse them, so the brush and pen take the first source's foreground colour.
            if (_markerThinPen == null)
            {
                _markerThinPen = new System.Drawing.Pen(System.Drawing.Color.Green, 1.0f);
            }

            if (_markerThickPen == null)
            {
                _markerThickPen = new System.Drawing.Pen(System.Drawing.Color.Red, 3.0f);
            }

            if (_markerFont == null)
            {
                _markerFont = new System.Drawing.Font("Arial", 11, System.Drawing.FontStyle.Regular);
            }

            if (_markerBrush == null)
            {
                _markerBrush = new System.Drawing.SolidBrush((source as UIElement).Foreground);
            }

            if (_markerPen == null)
            {
                _markerPen = new System.Drawing.Pen(((UIElement)_source).Foreground);
            }

            var markerNum = (int)source.MarkerContext.MarkerNum;
            // Odd marker numbers go above the centre (negative offset) and even ones below,
            // stacking outward: 1 gives -15, 2 gives +15, 3 gives -30, 4 gives +30, and 0 gives 0.
            var signValue = (markerNum % 2 == 1) ? -1 : 1;
            var nominator = (signValue == -1) ? (markerNum / 2) + 1 : (markerNum / 2);
            _parkingMarkerVerticalAdjust = TopBottomOffset * signValue * nominator;

            // Out-of-bound markers skip the screen mapping, so the frame stays at its default
            // empty rectangle until Update or UpdateFrame runs.
            if (source.MarkerContext.ValidState == MarkerValidState.InBound)
            {
                Update();
            }

            // Parking labels are built from the current frame and
            // MarkerRectWidth/MarkerRectHeight, which stay zero until Compose has run.
            LeftParkingMarker = ComposeParkingMarker(true);
            RightParkingMarker = ComposeParkingMarker(false);
        }

        #region Properties

        /// <summary>
        /// Acts as a dirty flag: non-null means the frame changed and the parking labels need
        /// rebuilding; UpdateParkingMarkers clears it after running.
        /// </summary>
        internal Action UpdateParkingMarkerDelegate { get; set; }

        /// <summary>
        /// Resets both locations to InsideFrame so that earlier CheckLeftRight/CheckTopBottom
        /// results never carry over to a new position.
        /// </summary>
        internal void Update()
        {
            _markerXLocation = MarkerXLocation.InsideFrame;
            _markerYLocation = MarkerYLocation.InsideFrame;

            if (_source.Scaling.IsCircularType == true)
            {
                var scaler = _source.Scaling as Scaler;
                // If scaling is circular but not a Scaler, the previous screen point is kept.
                if (scaler != null)
                {
                    var point = scaler.CirScaler.ToScreenPoint(_source.GetMarkerCurrentrPosition());
                    this._markerScreenPoint = point;
                }
            }
            else
            {
                this._markerScreenPoint = this._source.Scaling.ToScreenPositionFromDataPoint(this._source.GetMarkerCurrentrPosition());
            }
            UpdateFrame();
        }

        internal void UpdateFrame()
        {
            // Unlikely we'll need a gradicule rect unless
            // (a) scaling has changed - i.e. we did a resize
            // or (b) Bot= or Top +- have changed
            _lastGradiculeFrame = new System.Drawing.Rectangle(_gradiculeFrame.X, _gradiculeFrame.Y, _gradiculeFrame.Width, _gradiculeFrame.Height);
            _gradiculeFrame = _source.GetGradiculeFrame();

            // Any change in position or size arms the delegate; on the first call the cached frame
            // is empty, so any non-empty frame counts as a change.
            if ((_gradiculeFrame.X != _lastGradiculeFrame.X)
                || (_gradiculeFrame.Y != _lastGradiculeFrame.Y)
                || (_gradiculeFrame.Width != _lastGradiculeFrame.Width)
                || (_gradiculeFrame.Height != _lastGradiculeFrame.Height))
            {
                UpdateParkingMarkerDelegate = UpdateParkingMarkers;
            }
        }

        public System.Drawing.Rectangle MarkerNumRect { get { return _markerNumRect; } }

        public System.Drawing.Rectangle MarkerNumFrameRect { get { return _markerNumFrameRect; } }

        /// <summary>
        /// Defaults to Rectangle (value 0) until Compose sets it; Draw uses it to choose rectangle
        /// or polygon.
        /// </summary>
        public FrameShape MarkerNumberFrame { get; set; }

        public List<System.Drawing.Point> MarkerNumTriangle { get { return _markerNumTriangle; } }

        public ParkingMarker LeftParkingMarker
        {
            get { return _leftParkingMarker; }
            internal set { _leftParkingMarker = value; }
        }

        public ParkingMarker RightParkingMarker
        {
            get { return _rightParkingMarker; }
            internal set { _rightParkingMarker = value; }
        }

        /// <summary>
        /// Falls back to a pure green brush whenever the field is null, including after null is
        /// assigned.
        /// </summary>
        public static System.Drawing.Brush MarkerReadingBrush
        {
            get
            {
                return (_markerReadingBrush ??
                        (_markerReadingBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 255, 0))));
            }
            set { _markerReadingBrush = value; }
        }

        public static bool IsMarkerReadingBold { get; set; }

        public static System.Drawing.Pen MarkerPen { get { return _markerPen; } set { _markerPen = value; } }

        /// <summary>
        /// Instance property backed by a static field, so setting it through one marker changes it
        /// for all; the same holds for MarkerThickPen and MarkerThinPen.
        /// </summary>
        public System.Drawing.Font MarkerFont { get { return _markerFont; } set { _markerFont = value; } }

        public static System.Drawing.Brush MarkerBrush { get { return _markerBrush; } set { _markerBrush = value; } }

        public System.Drawing.Pen MarkerThickPen { get { return _markerThickPen; } set { _markerThickPen = value; } }

        public System.Drawing.Pen MarkerThinPen { get { return _markerThinPen; } set { _markerThinPen = value; } }

        public int MarkerRectHeight { get; set; }

        public int MarkerRectWidth { get; set; }

        public int LeftRightOffset { get; set; }

        public int HalfFrameWidth { get; set; }

        public int HalfFrameHeight { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Releases nothing; the pens, font and brushes are static and shared by every instance.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Uses HalfFrameWidth from the last Compose, so the shape in effect decides the margin.
        /// Example: frame 100 to 500 with half width 8. X=105 gives -3, which is OutsideLeft. X=495
        /// gives 3, which is OutsideRight. Returns this for chaining before Compose.
        /// </summary>
        public DrawableMarker CheckLeftRight()
        {
            _tipAdjust = _markerScreenPoint.X - _gradiculeFrame.Left - HalfFrameWidth;
            if (_tipAdjust <= 0)
            {
                _markerXLocation = MarkerXLocation.OutsideLeft;
                return this;
            }

            _tipAdjust = _markerScreenPoint.X - _gradiculeFrame.Right + HalfFrameWidth;
            if (_tipAdjust >= 0)
            {
                _markerXLocation = MarkerXLocation.OutsideRight;
                return this;
            }

            this._tipAdjust = 0;
            return this;
        }

        /// <summary>
        /// Only ever sets AboveTop; nothing here sets BelowBottom, and the inside case relies on
        /// Update's reset.
        /// </summary>
        public DrawableMarker CheckTopBottom()
        {
            if (MarkerExtensions.IsMarkerDrawnBeyondTopOfTheGradiculeFrame(_gradiculeFrame, _markerScreenPoint, MarkerRectHeight))
            {
                _markerYLocation = MarkerYLocation.AboveTop;
            }

            return this;
        }

        /// <summary>
        /// Reads the locations set by Update and the Check methods, so those must run first for the
        /// label to land where they decided.
        /// </summary>
        public DrawableMarker Compose(FrameShape frameShape)
        {
            switch (frameShape)
            {
                case FrameShape.UpPointingTriangle:
                case FrameShape.DownPointingTriangle:
                    {
                        MarkerRectHeight = TriangleFrameMarkerRectHeight;
                        MarkerRectWidth = TriangleFrameMarkerRectWidth;
                        LeftRightOffset = TriangleFrameLeftRightOffset;

                        HalfFrameWidth = 12;
                        HalfFrameHeight = 12;
                        break;
                    }

                case FrameShape.Rectangle:
                    {
                        MarkerRectHeight = SquareFrameMarkerRectHeight;
                        MarkerRectWidth = SquareFrameMarkerRectWidth;
                        LeftRightOffset = SquareFrameLeftRightOffset;

                        HalfFrameWidth = HalfSquareFrameWidth;
                        HalfFrameHeight = HalfSquareFrameHeight;
                        break;
                    }
            }

            // Both adjust steps depend on the size and offset just set for the shape.
            AdjustTopBottom();
            AdjustLeftRight();

            // The frame and number rectangles start identical; a square frame keeps them so, while
            // triangles inset the number.
            _markerNumFrameRect = new System.Drawing.Rectangle(_markerLeft, _markerTop, MarkerRectWidth, MarkerRectHeight);
            _markerNumRect = new System.Drawing.Rectangle(_markerLeft, _markerTop, MarkerRectWidth, MarkerRectHeight);

            MarkerNumberFrame = frameShape;

            // The apex is at the top, so the 16x16 number sits 4 px in (centred in the 24 px
            // width) and 8 px down, in the wider lower part.
            if (frameShape == FrameShape.UpPointingTriangle)
            {
                //rectangle for a 16x16 number inside of the frame (it fits)
                _markerNumRect = new System.Drawing.Rectangle(_markerLeft + TriangleFrameToNumWidthOffset,
                              _markerTop + TriangleFrameToNumHeightOffset,
                              16,
                              16);

                _markerNumTriangle = new List<System.Drawing.Point>
                    {
                        new System.Drawing.Point(_markerLeft+MarkerRectWidth/2,_markerTop),
                        new System.Drawing.Point(_markerLeft,_markerBottom),
                        new System.Drawing.Point(_markerLeft+MarkerRectWidth,_markerBottom)
                    };
            }
            else if (frameShape == FrameShape.DownPointingTriangle)
            {
                //rectangle for a 16x16 number inside of the frame (it fits)
                _markerNumRect = new System.Drawing.Rectangle(_markerLeft + TriangleFrameToNumWidthOffset, _markerTop, 16, 16);

                // For a Rectangle frame this list is not rebuilt and keeps the previous triangle,
                // which Draw then ignores.
                _markerNumTriangle = new List<System.Drawing.Point>
                    {
                        new System.Drawing.Point(_markerLeft,_markerTop),
                        new System.Drawing.Point(_markerLeft+MarkerRectWidth,_markerTop),
                        new System.Drawing.Point(_markerLeft+MarkerRectWidth/2,_markerBottom)
                    };
            }

            // Must follow the placement above because the tip line ends at _markerTop or
            // _markerBottom.
            BuildMarkerTip();

            return this;
        }

        public ParkingMarker ComposeParkingMarker(bool toLeft)
        {
            ParkingMarker parkingMkr = new ParkingMarker();

            // The line is built from the rectangle, so the rectangle has to be set first.
            parkingMkr.MarkerNumRect = BuildMarkerRect(toLeft);
            BuildPointingLines(toLeft, ref parkingMkr);

            return parkingMkr;
        }

        /// <summary>
        /// The value invoked through UpdateParkingMarkerDelegate; reassigns both rectangles and
        /// lines on the existing ParkingMarker objects.
        /// </summary>
        public void UpdateParkingMarkers()
        {
            LeftParkingMarker.MarkerNumRect = BuildMarkerRect(true);
            BuildPointingLines(true, ref _leftParkingMarker);

            RightParkingMarker.MarkerNumRect = BuildMarkerRect(false);
            BuildPointingLines(false, ref _rightParkingMarker);

            UpdateParkingMarkerDelegate = null;
        }

        public void Draw(System.Drawing.Graphics graphics, bool drawFrame)
        {
            if (drawFrame)
            {
                if (MarkerNumberFrame == FrameShape.Rectangle)
                {
                    // The frame uses the static MarkerPen, while the tip line below uses the
                    // _markerPen field behind it; both refer to the same pen.
                    graphics.DrawRectangle(MarkerPen, _markerNumFrameRect);
                }
                else
                {
                    graphics.DrawPolygon(MarkerPen, _markerNumTriangle.ToArray());
                }
            }

            DrawMarkerNumber(graphics, _markerNumRect);

            // Fetches the frame again rather than the cached one, so the tip is clipped to the
            // current frame; ResetClip afterwards drops any clip the caller had set.
            using (var region = new System.Drawing.Region(_source.GetGradiculeFrame()))
            {
                graphics.Clip = region;
                graphics.DrawLine(_markerPen, (int)_markerTip.Line.p1.X, (int)_markerTip.Line.p1.Y, (int)_markerTip.Line.p2.X, (int)_markerTip.Line.p2.Y);
                graphics.ResetClip();
            }
        }

        public void DrawParkingMarker(System.Drawing.Graphics graphics, bool drawFrame, bool toLeft)
        {
            // The left and right labels must have been built (constructor or UpdateParkingMarkers)
            // before drawing.
            ParkingMarker parkingMkr = toLeft ? LeftParkingMarker : RightParkingMarker;
            if (drawFrame)
            {
                graphics.DrawRectangle(MarkerPen, parkingMkr.MarkerNumRect);
            }

            DrawMarkerNumber(graphics, parkingMkr.MarkerNumRect);

            using (var region = new System.Drawing.Region(_source.GetGradiculeFrame()))
            {
                graphics.Clip = region;

                //draw pointing line
                _markerPen.DashStyle = DashStyle.Dash;
                graphics.DrawLine(MarkerPen, (int)parkingMkr.Line.p1.X, (int)parkingMkr.Line.p1.Y, (int)parkingMkr.Line.p2.X, (int)parkingMkr.Line.p2.Y);
                _markerPen.DashStyle = DashStyle.Solid;

                //arrow lines
                Line arrowLine = parkingMkr.ArrowLines[0];
                graphics.DrawLine(MarkerPen, (int)arrowLine.p1.X, (int)arrowLine.p1.Y, (int)arrowLine.p2.X, (int)arrowLine.p2.Y);
                arrowLine = parkingMkr.ArrowLines[1];
                graphics.DrawLine(MarkerPen, (int)arrowLine.p1.X, (int)arrowLine.p1.Y, (int)arrowLine.p2.X, (int)arrowLine.p2.Y);

                graphics.ResetClip();
            }
        }

        #endregion

        #region Helper Methods

        private void AdjustLeftRight()
        {
            switch (_markerXLocation)
            {
                // LeftRightOffset equals half the label width, so the label is centred on the
                // marker's X.
                case MarkerXLocation.InsideFrame:
                    _markerLeft = _markerScreenPoint.X - LeftRightOffset;
                    break;
                case MarkerXLocation.OutsideRight:
                    // Subtracting the offset twice removes a full label width, so the right edge
                    // touches the frame: 500 - 8 - 8 = 484 for a 16 px square.
                    _markerLeft = _gradiculeFrame.Right - LeftRightOffset;
                    _markerLeft = _markerLeft - LeftRightOffset;
                    break;
                case MarkerXLocation.OutsideLeft:
                    _markerLeft = _gradiculeFrame.Left;
                    break;
                default:
                    return;
            }
        }

        private void AdjustTopBottom()
        {
            switch (_markerYLocation)
            {
                // Clamps to the frame bottom, then places the label 15 px above that point: Y=200
                // with a square gives bottom 185 and top 169.
                case MarkerYLocation.InsideFrame:
                    {
                        var y = _markerScreenPoint.Y;
                        y = (_markerScreenPoint.Y >= _gradiculeFrame.Bottom) ? _gradiculeFrame.Bottom : _markerScreenPoint.Y;
                        _markerBottom = y - TopBottomOffset; // Nudge it up a little
                        _markerTop = _markerBottom - MarkerRectHeight;
                    }
                    break;

                case MarkerYLocation.AboveTop:
                    {
                        // Clamps to the frame top and hangs the label 15 px below, so a marker
                        // above the frame still gets a visible label.
                        var y = (_markerScreenPoint.Y <= _gradiculeFrame.Top) ? _gradiculeFrame.Top : _markerScreenPoint.Y;
                        _markerTop = y + TopBottomOffset; // Nudge it down a little

                        _markerBottom = _markerTop + MarkerRectHeight;
                    }
                    break;

                case MarkerYLocation.BelowBottom:
                    {
                        // Unlike the inside case, Y equal to Bottom is not clamped here; the
                        // result is the same.
                        var y = (_markerScreenPoint.Y > _gradiculeFrame.Bottom) ? _gradiculeFrame.Bottom : _markerScreenPoint.Y;
                        _markerBottom = y - TopBottomOffset; // Nudge it up a little
                        _markerTop = _markerBottom - MarkerRectHeight;
                    }
                    break;
                default:
                    break;
            }
        }

        private void BuildMarkerTip()
        {
            // Runs from the marker point to the label's bottom edge, which suits labels placed
            // above the point.
            _markerTip.Line = new Line(new PointF(_markerScreenPoint.X, _markerScreenPoint.Y),
                                        new PointF(_markerScreenPoint.X, _markerBottom));

            if (_markerYLocation == MarkerYLocation.AboveTop)
            {
                // For a label hung below the top, the line starts at the frame top when the point
                // is above it and ends at the label's top edge.
                _markerTip.Line = new Line(new PointF(_markerTip.Line.p1.X, _markerTip.Line.p1.Y = (_markerTip.Line.p1.Y < _gradiculeFrame.Top) ? _gradiculeFrame.Top : _markerTip.Line.p1.Y),
                                            new PointF(_markerTip.Line.p2.X, _markerTop));
            }

            // Shifts only the label end by -_tipAdjust, bending the line toward a label pinned at
            // an edge: _tipAdjust -3 moves that end 3 px right.
            _markerTip.Line = new Line(new PointF(_markerTip.Line.p1.X, _markerTip.Line.p1.Y),
                                        new PointF(_markerTip.Line.p2.X - _tipAdjust, _markerTip.Line.p2.Y));
        }

        private System.Drawing.Rectangle BuildMarkerRect(bool toLeft)
        {
            // Leaves PointingLineLength (30 px) between the frame edge and the label for the arrow
            // line.
            var left = toLeft ? _gradiculeFrame.Left + PointingLineLength
                              : _gradiculeFrame.Right - PointingLineLength - MarkerRectWidth;
            var yVertCenter = _gradiculeFrame.Bottom - _gradiculeFrame.Height / 2;
            // Uses the square half height whatever the shape, centring a 16 px label on centre
            // plus offset: frame top 0, height 400, marker 3 gives 200 - 30 - 8 = 162.
            var y = yVertCenter + _parkingMarkerVerticalAdjust - HalfSquareFrameHeight;
            return new System.Drawing.Rectangle(left, y, MarkerRectWidth, MarkerRectHeight);
        }

        private void BuildPointingLines(bool toLeft, ref ParkingMarker parkingMkr)
        {
            var parkingMkrLeftEdge = parkingMkr.MarkerNumRect.Left;
            var parkingMkrRightEdge = parkingMkr.MarkerNumRect.Right;
            // Vertical middle of a 16 px label; lines and arrowheads share this height.
            var yCenter = parkingMkr.MarkerNumRect.Top + HalfSquareFrameHeight;

            parkingMkr.ArrowLines = new List<Line>(2);

            if (toLeft)
            {
                // Both arrowhead strokes start at the frame edge and spread 6 px inward and 4 px
                // up or down, pointing outward.
                parkingMkr.Line = new Line(new PointF(_gradiculeFrame.Left, yCenter),
                                            new PointF(parkingMkrLeftEdge, yCenter));

                //arrow_line[0]
                parkingMkr.ArrowLines.Add(new Line(new PointF(_gradiculeFrame.Left, yCenter),
                                                    new PointF(_gradiculeFrame.Left + 6, yCenter - 4)));

                //arrow_line[1]
                parkingMkr.ArrowLines.Add(new Line(new PointF(_gradiculeFrame.Left, yCenter),
                                                    new PointF(_gradiculeFrame.Left + 6, yCenter + 4)));
            }
            else
            {
                parkingMkr.Line = new Line(new PointF(parkingMkrRightEdge, yCenter),
                                            new PointF(_gradiculeFrame.Right, yCenter));

                //arrow_line[0]
                parkingMkr.ArrowLines.Add(new Line(new PointF(_gradiculeFrame.Right - 6, yCenter - 4),
                                                    new PointF(_gradiculeFrame.Right, yCenter)));

                //arrow_line[1]
                parkingMkr.ArrowLines.Add(new Line(new PointF(_gradiculeFrame.Right - 6, yCenter + 4),
                                                    new PointF(_gradiculeFrame.Right, yCenter)));
            }
        }

        private void DrawMarkerNumber(System.Drawing.Graphics graphics, System.Drawing.Rectangle markerNumRect)
        {
            var rect = new RectangleF(markerNumRect.X, markerNumRect.Y, markerNumRect.Width, markerNumRect.Height);

            // The text drawn is the source element's Name, laid out in the given rectangle.
            MarkerExtensions.DrawNumber(this, graphics, rect, (_source as UIElement).Name);
        }

        #endregion

        public enum FrameShape
        {
            Rectangle = 0,
            UpPointingTriangle = 1,
            DownPointingTriangle = 2
        }

    }
}
