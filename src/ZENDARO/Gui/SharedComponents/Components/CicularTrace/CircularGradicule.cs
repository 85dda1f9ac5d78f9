/*
 * Builds and draws the grid of a Smith-style chart: resistance circles plus positive and negative
 * reactance arcs inside a unit boundary circle centred at the origin, together with labels for
 * each family. The constructor computes every curve once in logical units, normalising each value
 * against a system impedance of 50. For each value a factory creates a prototype circle, which is
 * then wrapped in an ImpedanceCircle that regenerates its points against the boundary. ReScale
 * later maps the curves to screen points through a CircularTraceScaler and rebuilds the three
 * annotation objects with a font sized to the plot. Render depends on that state, so the graphics
 * overload of ReScale must run before the first Render; until then the screen points and
 * annotation objects are null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace ZENDARO.Gui.SharedComponents.Components.CicularTrace
{
    internal class CircularGradicule : Drawable
    {
        protected List<ImpedanceCircle> CapacitiveCircle = new List<ImpedanceCircle>();

        protected List<PointF> CapactiveCircleAnnotationPoints = new List<PointF>(6);

        protected List<ImpedanceCircle> InductiveCircles = new List<ImpedanceCircle>();

        protected List<PointF> PolarCircleAnnotationPoints = new List<PointF>(8);

        protected List<ImpedanceCircle> PolarCircles = new List<ImpedanceCircle>();

        protected List<PointF> ReactiveCircleAnnotationPoints = new List<PointF>(6);
        protected List<ImpedanceCircle> ResistiveCircle = new List<ImpedanceCircle>();

        protected List<PointF> ResistiveCircleAnnotationPoints = new List<PointF>(6);
        protected SmithChart.GracticuleAnnotations CapacitiveAnnotations;

        protected Point[] HorizontalLine = new Point[2];

        protected bool IsAdmittance;
        protected SmithChart.GracticuleAnnotations ReactiveAnnotations;
        protected SmithChart.GracticuleAnnotations ResistiveAnnotations;
        protected ImpedanceCircle BoundaryCircle;

        /// <summary>
        /// Leaves BoundaryCircle null and every circle list empty, so no grid is built.
        /// </summary>
        public CircularGradicule()
        {
        }

        public CircularGradicule(bool isAdmittance)
        {
            for (int i = 0; i < 8; i++)
            {
                CapactiveCircleAnnotationPoints.Add(new PointF());
                ReactiveCircleAnnotationPoints.Add(new PointF());
                ResistiveCircleAnnotationPoints.Add(new PointF());
            }

            IsAdmittance = isAdmittance;
            // Unit radius at the origin: every circle size below is a multiple of this radius, and
            // every reactance circle is clipped against it.
            BoundaryCircle = new ImpedanceCircle(1, new PointF(0, 0));
            PopulateResistiveCircle();
            PopulateReactiveCircles();
            PopulateCapacitiveCircles();
        }

        protected CircularTraceScaler Scaling { get; set; }

        /// <summary>
        /// The factory returns a full circle. The copy constructor then rebuilds its points against
        /// BoundaryCircle, giving a full circle when the centre lies on the horizontal axis and a
        /// clipped arc otherwise. The annotation point is read from the rebuilt circle, because
        /// only the arc cases fill in its intersection points.
        /// </summary>
        private void PopulateCirclePoints(List<ImpedanceCircle> circles, List<PointF> annotationPoints, float impedance,
                                          float sysetemImpedance, Func<ImpedanceCircle, float, float, ImpedanceCircle> circleFactory, Func<ImpedanceCircle, PointF> getInterSectionPoint)
        {
            var circle = circleFactory.Invoke(BoundaryCircle, impedance, sysetemImpedance);
            circle = new ImpedanceCircle(circle, BoundaryCircle);
            circles.Add(circle);
            annotationPoints.Add(getInterSectionPoint.Invoke(circle));
        }

        /// <summary>
        /// Both output lists are cleared first, so a second call replaces their contents instead of
        /// appending. Circles and annotation points stay index-aligned, one of each per input
        /// value.
        /// </summary>
        private void PopulateImpedenceCircle(IEnumerable<float> impedenceList, List<ImpedanceCircle> circles,
                                              List<PointF> annotationPoints, float sysetemImpedance, Func<ImpedanceCircle, float, float, ImpedanceCircle> circleFactory, Func<ImpedanceCircle, PointF> getInterSectionPoint)
        {
            annotationPoints.Clear();
            circles.Clear();
            foreach (var v in impedenceList)
            {
                float value = (float) v;
                PopulateCirclePoints(circles, annotationPoints, value, sysetemImpedance, circleFactory, getInterSectionPoint);
            }
        }

        /// <summary>
        /// The annotation point is each circle's leftmost point. For 10, 25, 50, 100 and 250 that
        /// gives x = -0.667, -0.333, 0, 0.333 and 0.667. The boundary's two ends are then added at
        /// the front and back, so the list runs from -1 to 1 in seven points.
        /// </summary>
        private void PopulateResistiveCircle()
        {
            List<float> impedanceList = new List<float>() { 10.0f, 25.0f, 50.0f, 100.0f, 250.0f };
            PopulateImpedenceCircle(impedanceList, ResistiveCircle, ResistiveCircleAnnotationPoints, 50.0f,
                                     GetReistiveCircle,
                                     c =>
                                     new PointF(c.Center.X - c.Radius, c.Center.Y));

            ResistiveCircleAnnotationPoints.Insert(0, new PointF(BoundaryCircle.Center.X - BoundaryCircle.Radius, BoundaryCircle.Center.Y));
            ResistiveCircleAnnotationPoints.Add(new PointF(BoundaryCircle.Center.X + BoundaryCircle.Radius, BoundaryCircle.Center.Y));
        }

        /// <summary>
        /// Negative values make GetReactiveCircle put the centre below the axis, and the label
        /// point is p2 of the boundary intersection; for -50 the centre is (1, -1) and p2 is (0,
        /// -1).
        /// </summary>
        private void PopulateCapacitiveCircles()
        {
            List<float> impedenceList = new List<float>() { -10.0f, -25.0f, -50.0f, -100.0f, -250.0f };
            PopulateImpedenceCircle(impedenceList, CapacitiveCircle, CapactiveCircleAnnotationPoints, 50.0f,
                                    GetReactiveCircle,
                                    c =>
                                     c.CapacitiveCircleIntersectPoints.p2);
        }

        /// <summary>
        /// Positive values give arcs above the axis labelled at p1 of the boundary intersection;
        /// for 50 the centre is (1, 1) and p1 is (0, 1).
        /// </summary>
        private void PopulateReactiveCircles()
        {
            List<float> impedenceList = new List<float>() { 10.0f, 25.0f, 50.0f, 100.0f, 250.0f };
            PopulateImpedenceCircle(impedenceList, InductiveCircles, ReactiveCircleAnnotationPoints, 50.0f,
                GetReactiveCircle,
                c =>
                 c.ReactiveCircleIntersectPoints.p1);
        }

        /// <summary>
        /// Scales the given radius by 1/(1 + R/Z): on the unit boundary with Z = 50, R = 50 gives
        /// 0.5 and R = 10 gives about 0.833.
        /// </summary>
        private float GetResistiveCircleRadius(float boundaryCircleDiameter, float R, float Z)
        {
            float a = 1/(1 + R/Z);

            return boundaryCircleDiameter*a;
        }

        /// <summary>
        /// Scales the given radius by Z/|R|, so the sign of R plays no part here: R = ±50 gives 1,
        /// R = 10 gives 5 and R = 250 gives 0.2.
        /// </summary>
        private static float GetInductiveCircleRadius(float boundaryCircleDiameter, float R, float Z)
        {
            R = Math.Abs(R);
            float a = Z/R;

            return boundaryCircleDiameter*a;
        }

        /// <summary>
        /// The value returned into diameter becomes the new circle's radius. The centre's x equals
        /// the boundary radius, and its y is that radius above the axis for positive R and below it
        /// for negative R; for example, R = -50 gives centre (1, -1) with radius 1.
        /// </summary>
        private static ImpedanceCircle GetReactiveCircle(ImpedanceCircle outBoundCircle, float R, float Z)
        {
            float diameter = GetInductiveCircleRadius(outBoundCircle.Radius, R, Z);
            PointF pc;
            if (R > 0)
            {
                pc = new PointF(outBoundCircle.Radius, 0 + diameter);
            }
            else
            {
                pc = new PointF(outBoundCircle.Radius, 0 - diameter);
            }

            return new ImpedanceCircle(diameter, pc);
        }

        /// <summary>
        /// The centre is placed so that the circle touches the boundary's right edge: for R = 50
        /// the radius is 0.5 and the centre is (0.5, 0), so the circle passes through the origin.
        /// </summary>
        private ImpedanceCircle GetReistiveCircle(ImpedanceCircle outBoundCircle, float R, float Z)
        {
            float radius = GetResistiveCircleRadius(outBoundCircle.Radius, R, Z);

            PointF pc = new PointF(outBoundCircle.Radius - radius, 0);
            return new ImpedanceCircle(radius, pc);
        }

        /// <summary>
        /// Draws the resistive, then the positive, then the negative reactance curves, all with
        /// GridLinePen, which must be set before rendering.
        /// </summary>
        protected virtual void DrawGradiculeCircles(Graphics graphics)
        {
            DrawResistiveCircles(graphics, GridLinePen);
            DrawInductiveCircles(graphics, GridLinePen);
            DrawCapacitiveCircles(graphics, GridLinePen);
        }

        public Pen GridLinePen { get; set; }

        /// <summary>
        /// Each circle's ScreenPoints is drawn as an open polyline, so ReScale must have filled
        /// ScreenPoints before this runs.
        /// </summary>
        private void DrawCapacitiveCircles(Graphics graphics, Pen circlePen)
        {
            var capacitiveScreenCirclePoints =
                CapacitiveCircle.Select(nc => nc.ScreenPoints);
            foreach (var cp in capacitiveScreenCirclePoints)
            {
                graphics.DrawLines(circlePen, cp);
            }
        }

        private void DrawInductiveCircles(Graphics graphics, Pen circlePen)
        {
            var ps = InductiveCircles.Select(nc => nc.ScreenPoints);
            foreach (var cp in ps)
            {
                graphics.DrawLines(circlePen, cp);
            }
        }

        private void DrawResistiveCircles(Graphics graphics, Pen circlePen)
        {
            var rs = ResistiveCircle.Select(nc => nc.ScreenPoints);
            foreach (var cp in rs)
            {
                graphics.DrawLines(circlePen, cp);
            }
        }

        /// <summary>
        /// Grid curves are drawn before the labels so that the labels land on top of them.
        /// </summary>
        public override void Render(Graphics graphics)
        {
            DrawGradiculeCircles(graphics);
            DrawCapactiveAnnotations(graphics);
            DrawReactiveAnnotations(graphics);
            DrawResistiveAnnotation(graphics);
        }

        private void DrawReactiveAnnotations(Graphics graphics)
        {
            ReactiveAnnotations.Render(graphics);
        }

        private void DrawCapactiveAnnotations(Graphics graphics)
        {
            CapacitiveAnnotations.Render(graphics);
        }

        private void DrawResistiveAnnotation(Graphics graphics)
        {
            ResistiveAnnotations.Render(graphics);
        }

        public override void ReScale(List<float> realData, List<float> imagData, int np)
        {
            throw new NotImplementedException();
        }

        public override void ReScale(CircularTraceScaler scaling, List<PointF> data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Scaling is stored first because RescaleLabelFont reads it and each OnResize call is
        /// passed it. The circles are mapped to the screen next, and then each annotation object is
        /// replaced by a new one with its own new font.
        /// </summary>
        public override void ReScale(CircularTraceScaler scaling, System.Drawing.Graphics graphics, bool isInverted, System.Drawing.Brush labelBrush)
        {
            Scaling = scaling;
            RescaleReistiveCircles(scaling);
            RescaleInductiveCircles(scaling);
            RescaleCapacitiveCircles(scaling);
            RescaleCapacitiveAnnotations(graphics, isInverted, labelBrush);
            ResscaleReactiveAnnotations(graphics, isInverted, labelBrush);
            RescaleResistiveAnnotations(graphics, isInverted, labelBrush);
        }

        private void ResscaleReactiveAnnotations(System.Drawing.Graphics graphics, bool isInverted, System.Drawing.Brush labelBrush)
        {
            ReactiveAnnotations = new ReactiveGracticuleAnnotations(RescaleLabelFont());
            ReactiveAnnotations.OnResize(graphics, BoundaryCircle, Scaling, isInverted, ReactiveCircleAnnotationPoints,
                                       labelBrush);
        }

        private void RescaleCapacitiveAnnotations(System.Drawing.Graphics graphics, bool isInverted, System.Drawing.Brush labelBrush)
        {
            CapacitiveAnnotations = new CapacitiveGracticuleAnnotations(RescaleLabelFont());
            CapacitiveAnnotations.OnResize(graphics, BoundaryCircle, Scaling, isInverted,
                                       CapactiveCircleAnnotationPoints,
                                       labelBrush);
        }

        private void RescaleResistiveAnnotations(System.Drawing.Graphics graphics, bool isInverted, System.Drawing.Brush labelBrush)
        {
            ResistiveAnnotations = new ResistiveGracticuleAnnotations(RescaleLabelFont());
            ResistiveAnnotations.OnResize(graphics, BoundaryCircle, Scaling, isInverted,
                                       ResistiveCircleAnnotationPoints,
                                       labelBrush);
        }

        /// <summary>
        /// A plot taller than 175 pixels gets 11-point Arial, otherwise 9-point; each call creates
        /// a new Font.
        /// </summary>
        private Font RescaleLabelFont()
        {
            if (Scaling.PlotRectangle.Height > 175)
            {
                return new Font("Arial", 11f, FontStyle.Regular);
            }
            return new Font("Arial", 9f, FontStyle.Regular);
        }

        /// <summary>
        /// Only ScreenPoints is refreshed here; the logical geometry set in the constructor stays
        /// unchanged.
        /// </summary>
        private void RescaleCapacitiveCircles(CircularTraceScaler scaling)
        {
            foreach (ImpedanceCircle impedanceCircle in CapacitiveCircle)
                impedanceCircle.Rescale(scaling);
        }

        private void RescaleInductiveCircles(CircularTraceScaler scaling)
        {
            foreach (ImpedanceCircle impedanceCircle in InductiveCircles)
                impedanceCircle.Rescale(scaling);
        }

        private void RescaleReistiveCircles(CircularTraceScaler scaling)
        {
            foreach (ImpedanceCircle impedanceCircle in ResistiveCircle)
                impedanceCircle.Rescale(scaling);
        }
    }
}
