/*
 * Builds change flags for a limit-line segment edit by comparing the new segment with the first
 * start point and last stop point of the previous segment list. A null list marks every endpoint
 * as changed. Comparisons use relative tolerances, so nearly equal values count as unchanged.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Vna.App.LimitLines;

namespace ZENDARO.Vna.App.Events
{
    /// <summary>
    ///     Provide data for the segment value is changed
    /// </summary>
    public class LimitLineSegmentEventArgs : EventArgs
    {
        private const double DubEpsilon = 1.0E-12;
        private const float FloEpsilon = 0.001F;

        public LimitLineSegmentEventArgs(int segmentIndex,
                                         List<ILimitLineSegment> oldSegments,
                                         ILimitLineSegment newSegment,
                                         float newStartY,
                                         float newStopY)
        {
            SegmentIndex = segmentIndex;

            // A non-null oldSegments must hold at least one element, because index 0 and Count - 1
            // are read directly.
            IsStartPointXChanged = oldSegments == null || !EssentiallyEqual(oldSegments[0].Start.X, newSegment.Start.X);
            IsStartPointYChanged = oldSegments == null || !EssentiallyEqual(oldSegments[0].Start.Y, newSegment.Start.Y);

            IsStopPointXChanged = oldSegments == null ||
                                  !EssentiallyEqual(oldSegments[oldSegments.Count - 1].Stop.X, newSegment.Stop.X);
            IsStopPointYChanged = oldSegments == null ||
                                  !EssentiallyEqual(oldSegments[oldSegments.Count - 1].Stop.Y, newSegment.Stop.Y);

            // This is also true when the requested Y values differ from what the new segment
            // holds, even if no endpoint Y changed.
            IsYValueSet = IsStartPointYChanged ||
                          IsStopPointYChanged ||
                          !EssentiallyEqual((double)newStartY, newSegment.Start.Y) ||
                          !EssentiallyEqual((double)newStopY, newSegment.Stop.Y);
        }

        public int SegmentIndex { get; private set; }
        public bool IsStartPointXChanged { get; private set; }
        public bool IsStartPointYChanged { get; private set; }
        public bool IsStopPointXChanged { get; private set; }
        public bool IsStopPointYChanged { get; private set; }
        public bool IsYValueSet { get; set; }

        /// <summary>
        /// The tolerance is the smaller magnitude times 1e-12. For example, 1000 and
        /// 1000.0000000005 differ by 5e-10, which is below 1e-9, so they match. If either value is
        /// 0, only an exact match passes.
        /// </summary>
        private static bool EssentiallyEqual(double value1, double value2)
        {
            return Math.Abs(value1 - value2) <=
                   (Math.Abs(value1) > Math.Abs(value2) ? Math.Abs(value2) : Math.Abs(value1)) * DubEpsilon;
        }

        private static bool EssentiallyEqual(float value1, float value2)
        {
            return Math.Abs(value1 - value2) <=
                   (Math.Abs(value1) > Math.Abs(value2) ? Math.Abs(value2) : Math.Abs(value1)) * FloEpsilon;
        }
    }
}
