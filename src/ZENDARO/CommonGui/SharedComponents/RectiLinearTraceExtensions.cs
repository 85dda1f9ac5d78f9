/*
 * Extension helpers that feed and draw a rectilinear trace's screen-point buffer. New data enters
 * through UpdateTraceDataBuffers, which calls UpdateInnner. That method syncs point counts with
 * SetDataPoints, reallocates TracePoints with ResizeTracePointBuffer when the scaler's graph-point
 * count changes, and then rescales all or some points through the trace's delegates. The Draw
 * overloads render TracePoints clipped to the graticule frame; when limit lines are active they
 * split the trace into in-limit and out-of-limit colours. Buffer reallocation and drawing both
 * take Scaling.BufferLock, and the static doDraw flag gates every DrawLines call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.Core;
using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;
using Trace = System.Diagnostics.Trace;

namespace ZENDARO.CommonGui.SharedComponents
{
    public static class RectiLinearTraceExtensions
    {
        #region Generator

        /// <summary>
        /// Yields every count-th item counting from one, so count 3 returns the items at positions
        /// 2, 5, 8 and so on. A count of zero or less yields nothing, since the counter is at least
        /// one after each increment.
        /// </summary>
        public static IEnumerable<T> Every<T>(this IEnumerable<T> source, int count)
        {
            int cnt = 0;
            foreach (T item in source)
            {
                cnt ++;
                if (cnt == count)
                {
                    cnt = 0;
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Yields list[startIndex], then list[startIndex + stepSize], and so on while the index is
        /// below Count. Because this is an iterator, the ArgumentException for a non-positive step
        /// is raised on first enumeration, not at the call.
        /// </summary>
        public static IEnumerable<T> Every<T>(this IList<T> list, int stepSize, int startIndex)
        {
            if (stepSize <= 0)
                throw new ArgumentException();

            for (int i = startIndex; i < list.Count; i += stepSize)
                yield return list[i];
        }

        #endregion

        /// <summary>
        /// Runs updater on the value and returns that same value, for chaining. For a value type
        /// the updater receives a copy, so its changes do not appear in the result.
        /// </summary>
        public static TSource Set<TSource>(this TSource input, Action<TSource> updater)
        {
            updater(input);
            return input;
        }

        #region Clamps

        /// <summary>
        /// The lower bound is checked first, so when min exceeds max the result can be min: value 7
        /// with min 10 and max 5 returns 10.
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
                return min;
            return value > max ? max : value;
        }

        /// <summary>
        /// Same rule as Clamp, callable as an extension method on a float.
        /// </summary>
        public static float ClampValue(this float value, float min, float max)
        {
            if (value < min)
                return min;
            return value > max ? max : value;
        }

        #endregion

        public static void Draw(this IRectiLinearTrace source, Graphics graphics, Pen pen)
        {
            if (source.TracePoints == null)
                return;

            // Clipping to the graticule frame keeps line segments that map outside the plot frame
            // from being drawn.
            Rectangle gridRect = DomainTexLabelExtension.GetGradiculeFrame(source.Scaling);
            using (Region drawingClipRegion = new Region(gridRect))
            {
                graphics.Clip = drawingClipRegion;
                // Holding the buffer lock keeps ResizeTracePointBuffer from replacing TracePoints
                // while it is being drawn.
                lock (source.Scaling.BufferLock)
            {
                try
                {
                    if (doDraw)
                        graphics.DrawLines(pen, source.TracePoints);
                }
                catch (ArgumentOutOfRangeException e)
                {
                    // An out-of-range error during drawing is only traced, so the clip is still
                    // reset and painting continues.
                    Trace.WriteLine(e.Message);
                }

            }
                // The clip is reset before the region is disposed at the end of the using block.
                graphics.ResetClip();
            }
        }

        /// <summary>
        /// When limit display and fail-point drawing are both on, draws the trace twice through
        /// complementary clips. The first pass draws in red outside a middle rectangle bounded by
        /// the first upper and first lower limit lines; the second draws with the caller's pen
        /// inside it. Otherwise this falls back to the plain Draw.
        /// </summary>
        public static void Draw(this IRectiLinearTrace source, IDisplayLimitLineController limitControl, Graphics graphics, Pen pen)
        {
            if (source.TracePoints == null)
                return;

            if (limitControl.IsOn && limitControl.EnableTraceFailPointsDraw)
            {
                Rectangle gridRect = DomainTexLabelExtension.GetGradiculeFrame(source.Scaling);
                
                // figure out the portion that is out of lower and upper limits
                int x = gridRect.Left;
                int y = gridRect.Top;
                int width = gridRect.Width;
                int height = gridRect.Height;

                // The first upper limit line's ScreenStart, kept no further left or up than the
                // grid, sets the middle rectangle's left and top edges. Width and height are then
                // the distances from there to the grid's right and bottom edges.
                if (limitControl.UpperLimits.Enabled && limitControl.UpperLimits.Limits.Count > 0)
                {
                    int lowerLeftCornerX = ((IDrawableLimitLine)limitControl.UpperLimits.Limits[0]).ScreenStart.X;
                    int lowerLeftCornerY = ((IDrawableLimitLine)limitControl.UpperLimits.Limits[0]).ScreenStart.Y;
                    x = (lowerLeftCornerX < gridRect.Left) ? gridRect.Left : lowerLeftCornerX;
                    y = (lowerLeftCornerY < gridRect.Top) ? gridRect.Top : lowerLeftCornerY;
                    width = gridRect.Left - x + gridRect.Width;
                    height = gridRect.Top - y + gridRect.Height;
                }

                if (limitControl.LowerLimits.Enabled && limitControl.LowerLimits.Limits.Count > 0)
                {
                    int upperRightCornerX = ((IDrawableLimitLine)limitControl.LowerLimits.Limits[0]).ScreenStop.X;
                    int upperRightCornerY = ((IDrawableLimitLine)limitControl.LowerLimits.Limits[0]).ScreenStop.Y;
                    // The first lower limit line's ScreenStop, capped at the grid's right and
                    // bottom edges, sets the far corner. For a grid at (50,20) sized 700 by 400,
                    // an upper start of (100,80) and a lower stop of (600,300) give a middle
                    // rectangle at (100,80) sized 500 by 220.
                    width = ((upperRightCornerX > gridRect.Right) ? gridRect.Right : upperRightCornerX) - x;
                    height = ((upperRightCornerY > gridRect.Bottom) ? gridRect.Bottom : upperRightCornerY) - y;
                }
                
                // A negative extent arises when the lower stop lies left of or above the upper
                // start. It is clamped to zero, so the middle rectangle is empty and the whole
                // grid counts as outside.
                Rectangle middleRect = new Rectangle(x, y, width < 0? 0 : width, height < 0 ? 0 : height);

                using (Region drawingClipRegion = new Region(gridRect))
                { 
                    // first draw the part out side the two limits
                    drawingClipRegion.Xor(middleRect);
                    // XOR of the grid with the middle rectangle leaves the grid minus the middle.
                    // If neither limit list is active, the middle equals the grid and no red part
                    // is drawn.
                    graphics.Clip = drawingClipRegion;
                    lock (source.Scaling.BufferLock)
                    {
                        try
                        {
                            if (doDraw)
                                graphics.DrawLines(new Pen(Color.Red, pen.Width), source.TracePoints.ToArray());
                        }
                        catch (ArgumentOutOfRangeException e)
                        {
                            Trace.WriteLine(e.Message);
                        }
                    }
                    graphics.ResetClip();
                }


                // second draw the remaining part within the two limits
                {
                    // The middle rectangle is used as the clip directly; its edges are kept within
                    // the grid by the clamps above.
                    using (Region drawingClipRegion = new Region(middleRect))
                    {
                        graphics.Clip = drawingClipRegion;
                        lock (source.Scaling.BufferLock)
                        {
                            try
                            {
                                if (doDraw)
                                    graphics.DrawLines(pen, source.TracePoints.ToArray());
                            }
                            catch (ArgumentOutOfRangeException e)
                            {
                                Trace.WriteLine(e.Message);
                            }
                        }
                        graphics.ResetClip();
                    }
                }
            }
            else
            {
                // With limit display off or fail-point drawing disabled, the trace is drawn in a
                // single pass with the caller's pen.
                source.Draw(graphics, pen);
            }
        }

        /// <summary>
        /// Returns at once when no debug entry is active. Otherwise draws each active entry's Text
        /// in red, stacked 30 pixels apart from y = 100, so the third active entry lands at y =
        /// 160.
        /// </summary>
        public static void DrawDebugString(this RectiLinearTrace source, Graphics graphics)
        {
            if (DebugStr.Instance().Where(m => m.IsOn).Count() == 0)
                return;

            using (var drawFont = new Font("Ariel", 15, FontStyle.Regular))
            using (var drawBrush = new SolidBrush(Color.Red))
                DebugStr.Instance()
                    .Where(m => m.IsOn)
                    .Select((n,i) => new {n,i})
                    .ForEach(m => graphics.DrawString(m.n.Text, drawFont, drawBrush, new RectangleF(10, 100 + m.i * 30, 400, 100)));
        }

        /// <summary>
        /// Runs action on each item immediately, unlike a deferred LINQ projection.
        /// </summary>
        public static void Update<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T s in source)
                action.Invoke(s);
        }

        /// <summary>
        /// Yields source[start] through source[stop] inclusive, with stop cut to the last index:
        /// Count 10, start 8, stop 20 yields items 8 and 9. The method is deferred, so the clamp
        /// uses Count at first enumeration.
        /// </summary>
        public static IEnumerable<T> SelectRange<T>(this IList<T> source, int start, int stop)
        {
            if (stop >= source.Count)
                stop = source.Count - 1;

            for (int i = start; i <= stop; i++)
                yield return source[i];
        }

        /// <summary>
        /// The buffer is reallocated first, so the full rescale writes into a buffer of the right
        /// length. IsResized is then cleared and the trace marked in sync, so UpdateInnner later
        /// takes the incremental path.
        /// </summary>
        public static void ReScaleTrace(this IRectiLinearTrace targetTrace)
        {
            // Need to resize if buffersize and tracepoint buffer size are different (due to switching between log & linear mag)

            if (targetTrace.Scaling.NumberOfGraphPoints != targetTrace.TracePoints.Length)
                ResizeTracePointBuffer(targetTrace);
            
            if (!targetTrace.IsTraceSyncWithScaling)
            {
                targetTrace.ScaleAllTracePointsDelegate();
                targetTrace.Scaling.IsResized = false;
                targetTrace.IsTraceSyncWithScaling = true;
            }
        }

        /// <summary>
        /// Discards every queued final data item without processing it.
        /// </summary>
        public static void ResetInner(this IRectiLinearTrace targetTrace)
        {
            while (targetTrace.ViewFinalData.FinalDataQueue.Count > 0)
                targetTrace.ViewFinalData.FinalDataQueue.Dequeue();
        }

        /// <summary>
        /// Runs its steps in a fixed order: sync the data point count, reallocate TracePoints if
        /// the graph-point count changed, then rescale. Any earlier step can set IsResized, and
        /// that flag decides between a full and an incremental rescale at the end.
        /// </summary>
        private static void UpdateInnner(IRectiLinearTrace targetTrace)
        {
            // This routine is basically called everytime a new finaldata is available (or queued) by incoming thread

            if (targetTrace.ViewFinalData == null)
                return;

            IScaling vizScaler = targetTrace.Scaling;
            IFinalData finalData = targetTrace.ViewFinalData; 

            if (targetTrace.PointsToProcess != finalData.PointsToProcess)
            {
                // This check is required so that we can avoid making unnecessary decimation
                // step due to new dequeued finaldata has NumberOfPointPerSweep implicitly invoked
                // when other codes are accessing it (even though it is not result of changed number of points)
                // This only happens when triggering source is off or triggered infrequently while VNA is being
                // actively sweeping (e.g. This would happen when physically connecting and disconnecting
                // a connector coupler while traces are being updated)

                targetTrace.PointsToProcess = finalData.PointsToProcess;
                // SetDataPoints may create a new decimator and change NumberOfGraphPoints; the
                // buffer-length check below picks up that change.
                targetTrace.SetDataPoints(finalData.NumPoints);
            }

            if (targetTrace.GraphTypeChange)
            {
                // Applied under the buffer lock, so drawing, which holds the same lock, cannot run
                // between setting IsResized and updating the counts. The flag itself is cleared
                // only after the lock is released.
                lock (targetTrace.Scaling.BufferLock)
                {
                    vizScaler.IsResized = true;
                    targetTrace.SetDataPoints(finalData.NumPoints);
                }
                targetTrace.GraphTypeChange = false;
            }

            // A final-data point count that differs from the scaler's DataPoint takes the same
            // resize path.
            if (targetTrace.ViewFinalData.NumPoints != targetTrace.Scaling.DataPoint)
            {
                lock (targetTrace.Scaling.BufferLock)
                {
                    vizScaler.IsResized = true;
                    targetTrace.SetDataPoints(targetTrace.ViewFinalData.NumPoints);
                }
            }

            // Compared after the count updates above, so the new buffer matches the latest
            // NumberOfGraphPoints.
            if (targetTrace.TracePoints.Length != targetTrace.Scaling.NumberOfGraphPoints)
                ResizeTracePointBuffer(targetTrace);

            // IsResized, whether set above or left set from before, selects a rescale of all
            // points. It is then cleared, so the next update takes the incremental path.
            if (vizScaler.IsResized)
            {
                targetTrace.ScaleAllTracePointsDelegate();
                targetTrace.Scaling.IsResized = false;
                targetTrace.IsTraceSyncWithScaling = true;
            }
            else
                // this is the place where all index to positional mapping occurs (vertices of line segments)
                targetTrace.ScaleTracePointsDelegate();
        }

        /// <summary>
        /// Allocates a new TracePoints array of NumberOfGraphPoints entries, each placed at its own
        /// index at the scaler's bottom value, so the trace starts as a flat line. The cursor is
        /// then reset to span the whole buffer; a size of 0 gives StopIndex -1.
        /// </summary>
        private static void ResizeTracePointBuffer(IRectiLinearTrace targetTrace)
        {
            // This also need to be protected since getpoints and removepoints can access in parallel
            IScaling scaler = targetTrace.Scaling;
            lock (scaler.BufferLock)
            {
                float bottomValue = targetTrace.Scaling.BottomValue;
                int bufferSize = scaler.NumberOfGraphPoints;
                targetTrace.TracePoints = new Point[bufferSize];

                for (int i = 0; i < bufferSize; i++)
                    targetTrace.TracePoints[i] = targetTrace.Scaling.ToScreenPosition(new PointF(i, bottomValue));

                targetTrace.GraphCursor.StartIndex = 0;
                targetTrace.GraphCursor.StopIndex = bufferSize - 1;
            }
        }

        /// <summary>
        /// With default data, returns NumberOfGraphPoints copies of the first real value and sets
        /// the cursor to the full buffer; the list is empty when RealValues is null. Otherwise
        /// copies the decimator's cursor range and returns its decimated values.
        /// </summary>
        public static IEnumerable<float> DownSampleData(this IRectiLinearTrace targetTrace, int start, int stop)
        {
            IList<float> source = targetTrace.ViewFinalData.RealValues;

            if (targetTrace.ViewFinalData.UsingDefaultData)
            {
                int ds = targetTrace.Scaling.NumberOfGraphPoints;
                List<float> ret = new List<float>(ds);
                for(int i = 0; i < ds; i++)
                    if (source != null)
                        ret.Add(source[0]);

                // note that just setting range below 0 to 0 so that we will not get crash
                // in scalePointTrace method below
                targetTrace.GraphCursor.StartIndex = 0;
                targetTrace.GraphCursor.StopIndex = ds - 1;

                return ret;
            }

            // This is to keep track of corresponding screen positions
            targetTrace.GraphCursor.StartIndex = targetTrace.Decimator.GraphCursorStartIndex;
            targetTrace.GraphCursor.StopIndex = targetTrace.Decimator.GraphCursorStopIndex;

            // ToList computes the decimated values once, here, rather than on each enumeration by
            // the caller.
            return targetTrace.Decimator.PeformDecimation(targetTrace.ViewFinalData.RealValues).ToList();
        }

        /// <summary>
        /// Integer division picks the bucket: with 4 points per bucket, index 10 falls in slot 2. A
        /// bucket size of zero throws DivideByZeroException.
        /// </summary>
        public static int FindDataSlotIndex(int numberOfPointPerBucket, int index)
        {
            return index / numberOfPointPerBucket;
        }

        /// <summary>
        /// Sets the scaler's data point count and derives NumberOfGraphPoints from it. With
        /// down-sampling, a reduction factor above 1 installs a new Decimator and uses its
        /// decimated size. A factor of 1 or less, or zero points to process, leaves
        /// NumberOfGraphPoints unchanged. Without down-sampling, graph points equal data points.
        /// </summary>
        public static void SetDataPoints(this IRectiLinearTrace trace, int datapoints)
        {
            if (trace.Scaling.DataPoint != datapoints)
                trace.Scaling.DataPoint = datapoints;

            if (trace.IsDownSamplingOn)
            {
                if (trace.ViewFinalData.PointsToProcess == 0)
                    return;

                // The factor compares the data point count with the client rectangle's width in
                // pixels.
                int reductionFactor = Decimator.CalculateApproximateReduction(datapoints, trace.Scaling.DrawSpec.ClientRect.Width);
                
                if (reductionFactor > 1)
                {
                    trace.Decimator = new Decimator(datapoints, trace.ViewFinalData.PointsToProcess, reductionFactor);
                    int ds = trace.Decimator.DecimatedBuffersize;
                    trace.Scaling.NumberOfGraphPoints = ds;
                }
            }
            else
            {
                trace.Scaling.NumberOfGraphPoints = trace.Scaling.DataPoint;
            }
        }

        /// <summary>
        /// Writes screen points into TracePoints. With down-sampling, it enumerates sourceValues
        /// and stores each point at its index plus GraphCursor.StartIndex, stopping at the buffer
        /// end. Otherwise the scaler converts sourceStart through sourceStop of the list directly
        /// into TracePoints.
        /// </summary>
        public static void ScaleTracePoints(this IRectiLinearTrace targetTrace, IEnumerable<float> sourceValues, int sourceStart, int sourceStop, int offset)
        {
            IScaling scaler = targetTrace.Scaling;
            // In the down-sampling path, values are negated before conversion when IsLostType is
            // set.
            bool isLostType = scaler.IsLostType;

            // Noticed occational crash here (although unrelated to this)
            // Quick fix is to trap index out of range here -> when outside range, just ignore
            // and continue the drawing. Assuming the targetTrace is swtiching between log & linear format

            int tracePointSize = targetTrace.TracePoints.Length;

            if (targetTrace.IsDownSamplingOn)
            {
                // There seemed to be VS bug involved with yield return and try/catch block .. therefore splitting this
                // into a plain automatic function 

                try
                {
                    int i = 0;
                    foreach (var value in sourceValues)
                    {
                        float v = value;
                        Point pt = scaler.ToScreenPosition(new PointF(i + targetTrace.GraphCursor.StartIndex, isLostType ? -v : v));

                        // An index at or beyond the length of TracePoints ends the loop, so writes
                        // never go past the buffer.
                        if (i + targetTrace.GraphCursor.StartIndex >= tracePointSize)
                            break;
                        else
                            targetTrace.TracePoints[i + targetTrace.GraphCursor.StartIndex] = pt;

                        i++;
                    }
                }
                catch (OverflowException)
                {
                    // These four exceptions are only traced. Points written before the failure
                    // stay in TracePoints, and the rest keep their previous positions.
                    Trace.WriteLine("Got OverflowException in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                }
                catch (InvalidOperationException)
                {
                    Trace.WriteLine("Got InvalidOperationException in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                }
                catch (ArgumentOutOfRangeException)
                {
                    Trace.WriteLine("Got OutOfRange exception in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                }
                catch (IndexOutOfRangeException)
                {
                    Trace.WriteLine("Got IndexOutOfRange exception in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                }
            }
            else
            {
                // Non downsample situation .. buffer size of underlying bufferIndex == number of graph points
                // and tracepoint size == graph points size as well (but to be safe, we check again and again)

                IList<float> safeList = sourceValues as IList<float>;
                // This check sits outside the try, so a non-list source propagates
                // InvalidOperationException to the caller.
                if(safeList == null)
                    throw new InvalidOperationException("sourceValue parameter must be type of IList<float>");

                int sourceBufferSize = safeList.Count;
                // A stop index past the end of the source returns without changing any point; with
                // 100 values, a sourceStop of 100 or more is skipped.
                if(sourceBufferSize - 1 < sourceStop)
                    return;

                try
                {
                    scaler.LogicalToScreenPosition(safeList, targetTrace.TracePoints, sourceStart, sourceStop);
                }
                catch (OverflowException)
                {
                    Trace.WriteLine("Got OverflowException in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                }
                catch (InvalidOperationException)
                {
                    Trace.WriteLine("Got InvalidOperationException in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                }
                catch (ArgumentOutOfRangeException)
                {
                    Trace.WriteLine("Got OutOfRange exception in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                }
                catch(IndexOutOfRangeException)
                {
                    Trace.WriteLine("Got IndexOutOfRange exception in ScaleTracePoints - Due to the timing differences when multiple threads accessing the data buffer - so let go");
                }
            }
        }

        /// <summary>
        /// For i from start to stop inclusive, yields a point with x = i + offset and y = value,
        /// negated when isLostType is set, ending early at the list end. Start 2, stop 5, offset 10
        /// over four values yields x 12 and 13. Because this is an iterator, the cast check runs on
        /// first enumeration.
        /// </summary>
        public static IEnumerable<PointF> ToPointF(this IEnumerable<float> source, int start, int stop, int offset, bool isLostType)
        {
            IList<float> list = source as IList<float>;
            if (list == null)
                throw new InvalidCastException("Unable to down cast to IList");

            int bufferSize = list.Count;
            for (int i = start; i <= stop; i++)
            {
                
                if (i >= bufferSize)
                    break;

                yield return new PointF(i + offset, isLostType ? -list[i] : list[i]);
            }
        }

        /// <summary>
        /// Null-reference and index errors from the update are traced and swallowed so the caller
        /// keeps running; any other exception propagates.
        /// </summary>
        public static void UpdateTraceDataBuffers(this IRectiLinearTrace targetTrace)
        {
            try
            {
                UpdateInnner(targetTrace);
            }
            catch (NullReferenceException ne)
            {
                Trace.WriteLine(ne);
            }
            catch (IndexOutOfRangeException ie)
            {
                Trace.WriteLine(ie);
            }
        }

        /// <summary>
        /// Only the two Smith chart groups count as circular; IsRectangular checks the two
        /// rectilinear groups, and any other group is neither.
        /// </summary>
        public static bool IsCircular(this GraphTypeGroup graphGroup)
        {
            return (graphGroup == GraphTypeGroup.SmithChartImpedance || graphGroup == GraphTypeGroup.SmithChartAdmitance);
        }

        public static bool IsRectangular(this GraphTypeGroup graphGroup)
        {
            return (graphGroup == GraphTypeGroup.RectilinearTopGreaterThanBottom || graphGroup == GraphTypeGroup.RectilinearBottomGreaterThanTop);
        }

        /// <summary>
        /// Handles only traces that also implement IDisplayLimitLineController. Every upper and
        /// lower limit line, and every upper and lower link segment value, is told the frame
        /// changed. Each must be an IDrawableLimitLine, or the cast throws InvalidCastException.
        /// </summary>
        public static void LimitResize(this IRectiLinearTrace targetTrace)
        {
            IDisplayLimitLineController limitLineControl = targetTrace as IDisplayLimitLineController;

            if (limitLineControl == null)
                return;

            IDisplayLimitLineCollection upperLimits = limitLineControl.UpperLimits;
            IDisplayLimitLineCollection lowerLimits = limitLineControl.LowerLimits;

            upperLimits.Limits.ForEach(l => ((IDrawableLimitLine)l).OnFrameChanged());
            lowerLimits.Limits.ForEach(l => ((IDrawableLimitLine)l).OnFrameChanged());

            limitLineControl.UpperLinkSegments.ForEach(kp => ((IDrawableLimitLine)kp.Value).OnFrameChanged());
            limitLineControl.LowerLinkSegments.ForEach(kp => ((IDrawableLimitLine)kp.Value).OnFrameChanged());
        }

        /// <summary>
        /// Shared by all traces; when false, each Draw call still sets and resets the clip but
        /// skips DrawLines.
        /// </summary>
        public static bool doDraw = true;
    }
}
