/*
 * Holds one grid curve in logical chart units together with its mapped screen points. A circle
 * built from a radius and a centre samples its whole circumference. A circle built from another
 * circle and a boundary keeps the whole circumference when its centre lies on the horizontal axis.
 * Otherwise it intersects the boundary, stores the intersection points for labelling, and samples
 * an arc with one end at an intersection point and the other directly above or below its centre.
 * Rescale maps the logical points through a CircularTraceScaler into ScreenPoints, which stays
 * null until Rescale is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;

namespace ZENDARO.Gui.SharedComponents.Components.CicularTrace
{
    public class ImpedanceCircle
    {
        /// <summary>
        /// Sample count; after an arc is generated, PopulateCirclePointsBuffer sets it to the arc's
        /// point count, one more than its earlier value.
        /// </summary>
        protected int NP = 80;
        /// <summary>
        /// The boundary that arcs are intersected with; only the copy constructor sets it.
        /// </summary>
        private readonly ImpedanceCircle _adjacentCircle;
        private PointF[] _logicalPoints;
        private float _radius;
        private Point[] _screenPoints;
        private InterSectPoints _cip = new InterSectPoints();
        private InterSectPoints _rip = new InterSectPoints();

        internal ImpedanceCircle()
        {
        }

        /// <summary>
        /// The centre's Y decides the shape. Within 0.00001 of zero gives a full circle; above zero
        /// gives an arc ending at p1 of the boundary intersection; below zero gives an arc starting
        /// at p2.
        /// </summary>
        internal ImpedanceCircle(ImpedanceCircle targetCircle, ImpedanceCircle adjacentCircle)
        {
            _adjacentCircle = adjacentCircle;
            Radius = targetCircle.Radius;
            Center = targetCircle.Center;

            float reactance = targetCircle.Center.Y;
            if (Math.Abs(reactance - 0) < 0.00001)
                Init();
            else if (reactance > 0)
            {
                GenerateReactiveArcPoints();
            }
            else
            {
                GenerateCapacitiveArcPoints();
            }
        }

        internal ImpedanceCircle(float radius, PointF center)
        {
            Radius = radius;
            Center = center;
            Init();
        }

        public PointF[] LogicalPoints
        {
            get { return _logicalPoints; }
            set { _logicalPoints = value; }
        }

        public Point[] ScreenPoints
        {
            get { return _screenPoints; }
            set { _screenPoints = value; }
        }

        public int Np
        {
            get { return NP; }
            set { NP = value; }
        }

        /// <summary>
        /// Returns the magnitude, so a negative stored value still yields a positive radius;
        /// GenerateCapacitiveArcPoints reads the raw field instead.
        /// </summary>
        public float Radius
        {
            get { return Math.Abs(_radius); }
            set { _radius = value; }
        }

        public PointF Center { get; set; }

        public InterSectPoints CapacitiveCircleIntersectPoints
        {
            get { return _cip; }
            set { _cip = value; }
        }

        public InterSectPoints ReactiveCircleIntersectPoints
        {
            get { return _rip; }
            set { _rip = value; }
        }

        protected void Init()
        {
            _logicalPoints = new PointF[NP];
            GenerateCircumferencePoints();
        }

        /// <summary>
        /// Samples NP points at equal angle steps, starting from (Center.X, Center.Y + Radius);
        /// with NP = 80 each step is 4.5 degrees.
        /// </summary>
        protected void GenerateCircumferencePoints()
        {
            if (_logicalPoints == null)
            {
                _logicalPoints = new PointF[NP];
            }

            float delta = (float) (2.0*Math.PI)/NP;
            for (int i = 0; i < NP; i++)
            {
                float x = Center.X + Radius*(float) Math.Sin(i*delta);
                float y = Center.Y + Radius*(float) Math.Cos(i*delta);

                _logicalPoints[i] = new PointF(x, y);
            }
            _logicalPoints[0] = _logicalPoints[NP - 1];
        }

        /// <summary>
        /// The sweep starts at angle π, the point straight below the centre, and turns through
        /// alpha degrees to reach p1. For centre (1, 1) and radius 1, p1 is (0, 1), level with the
        /// centre, so the else branch gives omega = 90 and alpha = 90, and the samples run from (1,
        /// 0) to (0, 1).
        /// </summary>
        protected void GenerateReactiveArcPoints()
        {
            InterSectPoints intersectionPoints = GetIntersectionPoints(_adjacentCircle, this);
            ReactiveCircleIntersectPoints = intersectionPoints;

            PointF p1 = intersectionPoints.p1;

            float yp = p1.Y;
            float y = yp;
            float offset = 90;

            double alpha = 0.0d;

            if (yp < Center.Y)
            {
                y = (Center.Y - yp);
                offset = 0;
                alpha = Math.Acos(y/Radius)/Math.PI*180 + offset;
            }
            else
            {
                y = (yp - Center.Y);
                double omega = Math.Acos(y/Radius)/Math.PI*180;
                alpha = offset - (float) omega + 90;
            }

            float gamma = (float) (alpha*Math.PI/180);
            float delta = gamma/NP;

            var arcPoints = new List<PointF>();
            float arcOffset = (float) Math.PI;
            CalculateArcSegmentPoints(delta, arcPoints, arcOffset);
            PopulateCirclePointsBuffer(arcPoints);
        }

        /// <summary>
        /// The sweep ends at angle 2π, the point straight above the centre, and starts gamma
        /// earlier at p2. For centre (1, -1) and radius 1, p2 is (0, -1), so alpha = 90 and the arc
        /// runs from (0, -1) to (1, 0).
        /// </summary>
        protected void GenerateCapacitiveArcPoints()
        {
            InterSectPoints intersectionPoints = GetIntersectionPoints(_adjacentCircle, this);
            CapacitiveCircleIntersectPoints = intersectionPoints;
            PointF p2 = intersectionPoints.p2;
            float yp = p2.Y;
            double y = yp;
            double alpha = 0.0d;

            if (yp < Center.Y)
            {
                y = Math.Abs(yp - Center.Y);
                alpha = Math.Acos(y/_radius)/Math.PI*180;
                alpha = 180 - alpha;
            }
            else
            {
                y = Math.Abs(Center.Y - yp);
                var vt = Math.Acos(y/_radius)/Math.PI*180;
                alpha = (float) vt;
            }

            float gamma = (float) (alpha*Math.PI/180);
            float delta = gamma/NP;

            var arcPoints = new List<PointF>();
            float offset = 2*(float) Math.PI - gamma;
            CalculateArcSegmentPoints(delta, arcPoints, offset);
            PopulateCirclePointsBuffer(arcPoints);
        }

        /// <summary>
        /// Np is set to the arc length before the array is allocated, so the array size, Np and any
        /// later loops all agree.
        /// </summary>
        private void PopulateCirclePointsBuffer(List<PointF> arcPoints)
        {
            Np = arcPoints.Count;
            _logicalPoints = new PointF[NP];
            int i = 0;
            foreach (var pI in arcPoints)
            {
                _logicalPoints[i] = new PointF(pI.X, pI.Y);
                i++;
            }
        }

        /// <summary>
        /// Adds NP + 1 samples, with i running from 0 to NP inclusive, so both ends of the arc are
        /// included; with NP = 80 that gives 81 points, the last at offset + NP*delta.
        /// </summary>
        private void CalculateArcSegmentPoints(float delta, List<PointF> arcPoints, float offset)
        {
            for (int i = 0; i <= NP; i++)
            {
                float x = Center.X + Radius*(float) Math.Sin(offset + i*delta);
                float y = Center.Y + Radius*(float) Math.Cos(offset + i*delta);
                arcPoints.Add(new PointF(x, y));
            }
        }

        /// <summary>
        /// Two-circle intersection: a is the distance from circle1's centre along the centre line
        /// to the common chord, h is half the chord length, and the two results lie h to either
        /// side of that line. Throws InvalidOperationException when the circles lie apart or one
        /// contains the other. With circle1 the unit circle at the origin and circle2 centred at
        /// (1, 1) with radius 1, a and h are both about 0.707, p1 is (0, 1) and p2 is (1, 0).
        /// </summary>
        protected InterSectPoints GetIntersectionPoints(ImpedanceCircle circle1, ImpedanceCircle circle2)
        {
            double centerdx = circle2.Center.X - circle1.Center.X;
            double centerdy = circle2.Center.Y - circle1.Center.Y;
            double R = Math.Sqrt(centerdy*centerdy + centerdx*centerdx);
            if (R > circle1.Radius + circle2.Radius)
            {
                throw new InvalidOperationException("no solution. circles do not intersect");
            }
            if (R < Math.Abs(circle1.Radius - circle2.Radius))
            {
                throw new InvalidOperationException("no solution. one circle is contained in the other ");
            }
            double a = (circle1.Radius*circle1.Radius - circle2.Radius*circle2.Radius + R*R)/(2.0*R);
            var x2 = circle1.Center.X + (centerdx*a/R);
            var y2 = circle1.Center.Y + (centerdy*a/R);
            double h = Math.Sqrt(circle1.Radius*circle1.Radius - a*a);

            double rx = -centerdy*(h/R);
            double ry = centerdx*(h/R);

            var result = new InterSectPoints();
            result.p1.X = (float) (x2 + rx);
            result.p2.X = (float) (x2 - rx);
            result.p1.Y = (float) (y2 + ry);
            result.p2.Y = (float) (y2 - ry);
            return result;
        }

        /// <summary>
        /// Builds a new array on each call, so it must run again after LogicalPoints changes for
        /// ScreenPoints to match.
        /// </summary>
        public void Rescale(CircularTraceScaler circularTraceScaler)
        {
            _screenPoints =
                LogicalPoints.Select(
                    logicalPoint =>
                    circularTraceScaler.ToScreenPoint(logicalPoint)).ToArray();
        }
    }
}
