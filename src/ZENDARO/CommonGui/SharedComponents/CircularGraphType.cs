/*
 * Keeps a buffer of screen points for a trace plotted as real against imaginary values on a
 * circular chart, and draws that buffer as one polyline clipped to the graticule frame.
 * OnUpdateCircularTrace converts the parent trace's StartIndex..StopIndex range through the
 * circular scaler and writes the points back at their data indices. RescaleCircularScreenPoints
 * recomputes every point after a size change. ValidateCircularTracePointBuffer reallocates the
 * buffer under Scaling.BufferLock whenever the point count changes. Scaling, data and scaler are
 * all reached through ParentTrace, so it must be set before any other member is used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.Gui.SharedComponents.Components.CicularTrace;
using ZENDARO.VnaGui.View;
using ZENDARO.CommonGui.SharedComponents;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;
using Trace = System.Diagnostics.Trace;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class CircularGraphType
    {
        /// <summary>
        /// Starts with 251 points; RebuildCircularTraceBuffer replaces it whenever the data's point
        /// count differs from this length.
        /// </summary>
        private Point[] _circularTracePoints = new Point[251];
        /// <summary>
        /// Set by RescaleCircularScreenPoints and cleared only after a full rescale finishes, so
        /// OnUpdateCircularTrace keeps retrying the rescale while it stays set.
        /// </summary>
        private bool _isResized;

        public IScaling Scaling { get { return ParentTrace.Scaling; } }
        public IFinalData ViewFinalData { get { return ParentTrace.ViewFinalData; } }
        public IRectiLinearTrace ParentTrace { get; set; }
        public CircularTraceScaler CircularScaling
        {
            get
            {
                // Yields null when Scaling is not a Scaler, so every member that goes through
                // CircularScaling then fails with a NullReferenceException.
                var scaler = Scaling as Scaler;
                return scaler == null ? null : scaler.CirScaler;
            }
        }
        public Pen ForegroundPen { get; set; }
        public bool IsRescaleCircularScreenPointsPending { get; set; }

        internal void RebuildCircularTraceBuffer(IRectiLinearTrace trace, IFinalData dataSegment)
        {
            // Setting both counts to NumPoints makes the check in ValidateCircularTracePointBuffer
            // pass on the next update, so the buffer is not rebuilt again.
            Scaling.DataPoint = dataSegment.NumPoints;
            Scaling.NumberOfGraphPoints = dataSegment.NumPoints;
            _circularTracePoints = new Point[dataSegment.NumPoints];

            // Every point starts at the plot centre, e.g. X=10 and Width=200 give x=110, so points
            // not yet converted collapse to the centre instead of drawing to (0,0).
            int x = CircularScaling.PlotRectangle.X + (CircularScaling.PlotRectangle.Width / 2);
            int y = CircularScaling.PlotRectangle.Top + (CircularScaling.PlotRectangle.Height / 2);
            for (int i = 0; i < dataSegment.NumPoints; i++)
            {
                _circularTracePoints[i] = new Point(x, y);
            }
        }

        /// <summary>
        /// Zips two sequences until both are exhausted and pads the shorter one with default
        /// values. For example, [1,2,3] and [4,5] with (a,b)=&gt;a+b yield 5, 7, 3. The work is
        /// lazy, and both enumerators are disposed when enumeration ends.
        /// </summary>
        public static IEnumerable<T> Combine<A, B, T>(IEnumerable<A> seqA, IEnumerable<B> seqB, Func<A, B, T> func)
        {
            using (var iteratorA = seqA.GetEnumerator())
            using (var iteratorB = seqB.GetEnumerator())
            {
                bool hasValueA, hasValueB;
                do
                {
                    hasValueA = iteratorA.MoveNext();
                    hasValueB = iteratorB.MoveNext();
                    if (hasValueA || hasValueB)
                    {
                        var a = hasValueA ? iteratorA.Current : default(A);
                        var b = hasValueB ? iteratorB.Current : default(B);
                        yield return func(a, b);
                    }
                } while (hasValueA || hasValueB);

            }
        }

        public void OnUpdateCircularTrace()
        {
            // A resize that could not finish earlier is completed before the incremental update
            // writes over part of the buffer.
            if (_isResized && ViewFinalData != null)
            {
                RescaleCircularScreenPointsImp();
            }
            if (ViewFinalData != null)
            {
                var segment = ViewFinalData;
                ValidateCircularTracePointBuffer(segment);

                int start = segment.StartIndex;
                int end = segment.StopIndex;
                var realSeq = segment.RealValues.SelectRange(start, end);
                var imagSeq = segment.ImagValues.SelectRange(start, end);
                var points = Combine(realSeq, imagSeq, (float x, float y) => CircularScaling.ToScreenPoint(x, y));
                // The index i is offset by start, so each point lands at its own data index;
                // points outside the range keep their earlier screen positions.
                points.ForEach((p, i) => _circularTracePoints[start + i] = p);
                // Mirrors the range just converted into the cursor of the parent trace.
                ParentTrace.GraphCursor.StartIndex = start;
                ParentTrace.GraphCursor.StopIndex = end;

            }
        }

        private void ValidateCircularTracePointBuffer(IFinalData segment)
        {
            // The buffer is rebuilt when the segment's size differs from the recorded DataPoint,
            // or when the buffer length no longer matches NumberOfGraphPoints.
            if (segment.NumPoints != Scaling.DataPoint || Scaling.NumberOfGraphPoints != _circularTracePoints.Length)
            {
                lock (Scaling.BufferLock)
                {
                    RebuildCircularTraceBuffer(ParentTrace, segment);
                }
            }
        }

        public void DrawCircularTrace(Graphics graphics)
        {
            try
            {
                // A pending rescale runs on the painting path, so the points match the current
                // plot rectangle before they are drawn.
                if (IsRescaleCircularScreenPointsPending)
                {
                    RescaleCircularScreenPointsImp();
                    IsRescaleCircularScreenPointsPending = false;
                }

                Rectangle gradiculesFrameRect = Scaling.GetGradiculeFrame();

                // Clipping to the graticule frame keeps trace segments that fall outside the chart
                // from painting over its surroundings; the clip is reset before the region is
                // disposed.
                using (var traceClippingArea = new Region(gradiculesFrameRect))
                {
                    graphics.Clip = traceClippingArea;
                    if (_circularTracePoints != null && _circularTracePoints.Length > 0)
                    {
                        graphics.DrawLines(ForegroundPen, _circularTracePoints);
                    }
                    graphics.ResetClip();
                }
            }
            catch (Exception exception)
            {
                // Any drawing exception is written to the trace output and not rethrown, so one
                // bad paint does not stop later paints.
                Trace.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Re-Applies to all screen points that have been converted to vertical/low left for Circular Graph.
        /// if there has been a screen size change.
        /// </summary>
        public void RescaleCircularScreenPoints()
        {
            _isResized = true;
            RescaleCircularScreenPointsImp();
        }

        /// <summary>
        /// Recomputes points 0..n-1 from the full data, where n is the smaller of the data count
        /// and the buffer length. C# locks are re-entrant, so the nested lock taken inside
        /// ValidateCircularTracePointBuffer on the same object does not deadlock.
        /// </summary>
        private void RescaleCircularScreenPointsImp()
        {

            try
            {
                lock (Scaling.BufferLock)
                {
                    ValidateCircularTracePointBuffer(ViewFinalData);
                    var realValues = ViewFinalData.RealValues;
                    var imagValues = ViewFinalData.ImagValues;
                    // Returning here leaves _isResized set, so the rescale is tried again on the
                    // next update.
                    if (realValues == null || imagValues == null) return;

                    int sourceCount = realValues.Count;
                    int targetCount = _circularTracePoints.Length;
                    // For example, 201 values and a 251-point buffer give n = 201.
                    int n = (sourceCount < targetCount) ? sourceCount : targetCount;

                    for (int col = 0; col < n; col++)
                    {
                        if (col >= targetCount) return;
                        if (col >= sourceCount) return;

                        var real = realValues[col];
                        var img = imagValues[col];
                        var p = new PointF(real, img);
                        _circularTracePoints[col] = CircularScaling.ToScreenPoint(p);

                    }

                    // Reached only when the loop completes; each of the caught exceptions below
                    // leaves the flag set.
                    _isResized = false;
                }
            }
            catch (InvalidOperationException exception)
            {
                Trace.WriteLine(exception.Message);
            }
            catch (IndexOutOfRangeException exception)
            {
                Trace.WriteLine(exception.Message);
            }
            catch (ArgumentOutOfRangeException exception)
            {
                Trace.WriteLine(exception.Message);
            }
        }
    }
}
