/*
 * Builds and draws text labels at chart points. Each OnResize turns the caller's chart-space
 * points into screen positions through the scaler, measures each string into a box anchored there,
 * shifts the box by a per-label offset, and stores a drawing closure in AnnotationTable. Render
 * later replays those closures. CreateAnnotationParams and CreateAnnotationRect are the virtual
 * hooks that subclasses replace to change the label texts, how many points are needed, and how
 * inversion mirrors the box. IsIntersected and IsPointInCircle are standalone geometry helpers for
 * circle hit tests.
 */
using System.Drawing;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using System.Collections.Generic;
using System;
using SmithChart;
using System.Linq;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace ZENDARO.Gui.SharedComponents.Components.CicularTrace
{
    class CapacitiveGracticuleAnnotations : GracticuleAnnotations
    {
        internal CapacitiveGracticuleAnnotations(Font labelFont)
        {
            LabelFont = labelFont;
        }

        /// <summary>
        /// Everything CreateAnnotation needs for one label. AdjustFinalPosition gets the measured
        /// rectangle by ref, so each label can move itself after it has been sized.
        /// </summary>
        protected class AnnotationParam
        {
            public Graphics Graphics { get; set; }

            public CircularTraceScaler CircularTraceScaler { get; set; }

            public bool IsInverted { get; set; }

            public PointF Location { get; set; }

            public string AnnotationString { get; set; }

            public ActionRef<Rectangle> AdjustFinalPosition { get; set; }

            public Font Font { get; set; }
        }

        /// <summary>
        /// Lets a lambda change a struct such as Rectangle in place; a plain
        /// Action&lt;Rectangle&gt; would receive a copy, and its changes would be lost.
        /// </summary>
        protected delegate void ActionRef<T>(ref T item);

        /// <summary>
        /// Anchors the measured text box at p, with sizes truncated to int. When inverted, width
        /// and height are both negated, so the box extends left and up from p. For example, a 20x12
        /// string at (100,50) gives (100,50,-20,-12), which covers x 80..100 and y 38..50.
        /// </summary>
        protected virtual Rectangle CreateAnnotationRect(Graphics graphics, Point p, string str, Font labelFont, bool isInverted)
        {
            var strSize = graphics.MeasureString(str, labelFont);
            var x = p.X;
            var y = p.Y;

            var rect = !isInverted ? new Rectangle(x, y, (int)strSize.Width, (int)strSize.Height) :
                                     new Rectangle(x, y, -(int)strSize.Width, -(int)strSize.Height);
            return rect;
        }

        /// <summary>
        /// Circle–rectangle overlap test. It compares the circle centre with the rectangle centre
        /// and half extents, then falls back to a nearest-corner distance check.
        /// </summary>
        public static bool IsIntersected(PointF circle, float radius, RectangleF rectangle)
        {
            var rectangleCenter = new PointF
                (
                    (rectangle.X + rectangle.Width / 2),
                    (rectangle.Y + rectangle.Height / 2)
                );

            var w = rectangle.Width / 2;
            var h = rectangle.Height / 2;

            var dx = Math.Abs(circle.X - rectangleCenter.X);
            var dy = Math.Abs(circle.Y - rectangleCenter.Y);

            // Quick reject: on one axis the centres are farther apart than the radius plus the
            // half extent, so the shapes cannot touch.
            if (dx > (radius + w) || dy > (radius + h)) return false;

            // These are the same offsets as dx and dy, measured from the rectangle centre.
            var circleDistance = new PointF
            {
                X = Math.Abs(circle.X - rectangle.X - w),
                Y = Math.Abs(circle.Y - rectangle.Y - h)
            };

            // Having passed the reject test, a centre that lies inside the rectangle's horizontal
            // or vertical band must overlap along that side.
            if (circleDistance.X <= (w)) return true;
            if (circleDistance.Y <= (h)) return true;

            // Otherwise only a corner can touch. For rect (0,0,10,10) and a circle at (13,13) with
            // radius 5, the offsets are 8,8 and the corner distance is (3,3), giving 18 <= 25,
            // which is true.
            var cornerDistanceSq = Math.Pow(circleDistance.X - w, 2) + Math.Pow(circleDistance.Y - h, 2);

            return (cornerDistanceSq <= (Math.Pow(radius, 2)));
        }

        /// <summary>
        /// The distance is truncated to int before comparing. So (0,0) to (3,4) gives 5 and passes
        /// radius 5, and a true distance of 5.9 also counts as 5.
        /// </summary>
        protected static bool IsPointInCircle(Point center, Point point, int radius)
        {
            var d = (int)Math.Sqrt((center.X - point.X) * (center.X - point.X) + (center.Y - point.Y) * (center.Y - point.Y));
            return d <= radius;
        }

        protected void BuildImpedanceAnnotations(List<AnnotationParam> annotationParams, Brush labelBrush)
        {
            // Clearing first makes a rebuild replace the previous labels rather than add to them.
            // The table order follows the param list order.
            AnnotationTable.Clear();

            foreach (var annotation in annotationParams.Select(annotationParam => CreateAnnotation(annotationParam, labelBrush)))
            {
                AnnotationTable.Add(annotation);
            }
        }

        private AnnotationWord CreateAnnotation(AnnotationParam annotationParam, Brush labelBrush)
        {
            var scaling = annotationParam.CircularTraceScaler;
            var location = annotationParam.Location;
            var graphics = annotationParam.Graphics;
            var annotationString = annotationParam.AnnotationString;
            var labelFont = annotationParam.Font;

            // Location is in chart coordinates; the scaler turns it into the pixel point that
            // anchors the box.
            var p = scaling.ToScreenPoint(location.X, location.Y);
            var rect = CreateAnnotationRect(graphics, p, annotationString, labelFont, annotationParam.IsInverted);

            var annotation = new AnnotationWord(annotationString, rect);

            var s = annotation.Content;
            var dim = annotation.Dim;

            // dim is a local Rectangle copy, so the offset moves only the box the render closure
            // draws into. The Dim kept on annotation stays unshifted.
            annotationParam.AdjustFinalPosition(ref dim);

            Action<Graphics> render = g =>
            {
                // Centring on both axes keeps the text in the middle of dim, whichever way the
                // offset moved it.
                var f = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };

                // Draws with the class's LabelFont at render time, not annotationParam.Font, which
                // served only for measuring.
                g.DrawString(s, LabelFont, labelBrush, dim, f);
            };

            annotation.Render = render;
            return annotation;
        }


        /// <summary>
        /// Rebuilds every label for the new scaler and graphics; Render shows only what the last
        /// rebuild produced.
        /// </summary>
        public override void OnResize(Graphics graphics, ImpedanceCircle boundaryCircle, CircularTraceScaler scaling, bool isInverted, List<PointF> annotationPoints, Brush labelBrush)
        {
            Rescale(graphics, boundaryCircle, scaling, isInverted, annotationPoints, labelBrush);
        }

        /// <summary>
        /// Needs at least five annotationPoints, indexed 0 to 4, or the list indexer throws. The
        /// first two labels shift by minus their width, so a 20-wide box at x 100 moves to x 80 and
        /// ends at its point. When inverted the width is negative, so the same offset moves the box
        /// right. The other three stay anchored at their point.
        /// </summary>
        protected virtual List<AnnotationParam> CreateAnnotationParams(Graphics graphics, ImpedanceCircle boundaryCircle, CircularTraceScaler scaling, bool isInverted, List<PointF> annotationPoints)
        {
            var annotationParams = new List<AnnotationParam>();

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "-.2",
                    IsInverted = isInverted,
                    Location = annotationPoints[0],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, 0),
                    Font = LabelFont,
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "-.5",
                    IsInverted = isInverted,
                    Location = annotationPoints[1],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(-r.Width, 0),
                    Font = LabelFont,
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "-1",
                    IsInverted = isInverted,
                    Location = annotationPoints[2],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(0, 0),
                    Font = LabelFont,
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "-2",
                    IsInverted = isInverted,
                    Location = annotationPoints[3],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(0, 0),
                    Font = LabelFont,
                });

            annotationParams.Add(new AnnotationParam
                {
                    Graphics = graphics,
                    AnnotationString = "-5",
                    IsInverted = isInverted,
                    Location = annotationPoints[4],
                    CircularTraceScaler = scaling,
                    AdjustFinalPosition = (ref Rectangle r) => r.Offset(0, 0),
                    Font = LabelFont,
                });

            return annotationParams;
        }

        /// <summary>
        /// The label params are rebuilt from scratch on each call, so the new labels use the
        /// scaler, graphics and inversion flag passed in this time.
        /// </summary>
        protected virtual void Rescale(Graphics graphics, ImpedanceCircle boundaryCircle, CircularTraceScaler scaling, bool isInverted, List<PointF> annotationPoints, Brush labelBrush)
        {
            var annotationParams = CreateAnnotationParams(graphics, boundaryCircle, scaling, isInverted, annotationPoints);
            BuildImpedanceAnnotations(annotationParams, labelBrush);
        }

        /// <summary>
        /// Replays the closures from the last rebuild in table order; no measuring or layout
        /// happens here.
        /// </summary>
        public override void Render(Graphics graphics)
        {
            foreach (var a in AnnotationTable)
            {
                a.Render(graphics);
            }
        }

        protected ImpedanceCircle BoundaryCircle { get; set; }
    }
}
