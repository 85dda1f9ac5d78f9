/*
 * Checks a trace's real values point by point against per-point upper and lower limit tables built
 * from a collection of limit lines. UpdateBuffer stores the sweep context and domain, swaps in the
 * new lines and arms a one-shot rebuild. The next Validate runs CreateValidationList, which
 * disarms itself, sizes the tables to the sweep's point count and fills them by interpolating each
 * enabled line's segments at every swept frequency. Validate then scans either the data's chunk or
 * the full sweep, and attaches one shared result object per limit type to each enabled line. Later
 * Validate calls reuse the tables until UpdateBuffer is called again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZENDARO.Common.Comparison;

using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Datas;
using ZENDARO.Vna.App.LimitLines;

namespace ZENDARO.Vna.App.Components.LimitLines
{
    internal class TraceWithLimitValidator
    {
        /// <summary>
        /// Per-point limit entry. Because it is a struct, code that edits an entry taken from a
        /// dictionary must write the copy back.
        /// </summary>
        private struct LimitInfo
        {
            /// <summary>
            /// Position of the matching segment in the line's Segments list, or -1 when no enabled
            /// segment covers the point.
            /// </summary>
            public int SegmentIndex;
            public float LimitValue;
        }

        /// <summary>
        /// No rebuild is armed at first. Until UpdateBuffer runs, _sweepContext is null, so
        /// Validate returns null.
        /// </summary>
        public TraceWithLimitValidator()
        {
            _createValidationList = DoNothing;
        }

        public void UpdateBuffer(ILimitLineCollection limitLines, ISweepContext sweepContext, SweepDomainEnum sweepDomain)
        {
            _sweepContext = sweepContext;
            _sweepDomain = sweepDomain;
            // The new collection is swapped in and the rebuild re-armed under the same lock that
            // CreateValidationList uses to disarm it, so the two steps cannot interleave.
            lock (_syncObject)
            {
                _currLimitLines = limitLines;
                _createValidationList = CreateValidationList;
            }
        }

        public ILimitLineCollection Validate(IFinalData data, bool validateFullSweep)
        {
            // A missing context, or a point count that differs from the data's, means the tables
            // don't match the trace, so nothing is validated.
            if (_sweepContext == null || _sweepContext.NumPoints != data.NumPoints)
            {
                return null;
            }

            // Rebuilds the tables on the first call after UpdateBuffer; otherwise it only returns
            // the current lines.
            ILimitLineCollection validationList = _createValidationList();
            if (validationList == null)
            {
                return null;
            }

            int startIndex = data.StartIndex;
            int stopIndex = data.StopIndex;
            // Full-sweep validation ignores the data's chunk bounds. For example, with 201 points
            // it scans indices 0 to 200.
            if (validateFullSweep)
            {
                startIndex = 0;
                stopIndex = data.NumPoints - 1;
            }

            var values = new List<float>(data.RealValues);

            foreach (ILimitLine limitLine in validationList)
            {
                // Clearing the result first leaves disabled lines with a null result.
                limitLine.Result = null;
                if (!limitLine.Enabled)
                {
                    continue;
                }

                if (limitLine.LimitType == LimitTestType.Lower)
                {
                    // Each result object is shared by every line of its type, so enabled lines of
                    // the same type share one failed-index set. IsChunkFailed is cleared before
                    // each comparison and cleared again after a full-sweep pass.
                    _lowerResult.IsChunkFailed = false;
                    limitLine.Result = CompareLowerLimitLineWithTraceData(startIndex, stopIndex, values);
                    if (validateFullSweep)
                    {
                        _lowerResult.IsChunkFailed = false;
                    }
                }
                else
                {
                    _upperResult.IsChunkFailed = false;
                    limitLine.Result = CompareUpperLimitLineWithTraceData(startIndex, stopIndex, values);
                    if (validateFullSweep)
                    {
                        _upperResult.IsChunkFailed = false;
                    }
                }
            }

            return validationList;
        }

        /// <summary>
        /// A point fails unless its value is strictly below the limit, so a value equal to the
        /// limit, or NaN, fails. Uncovered points hold float.MaxValue. Failures are added and
        /// passes removed, so the result keeps its state across chunks, and a later pass at an
        /// index clears an earlier failure there.
        /// </summary>
        private ILimitLineResult CompareUpperLimitLineWithTraceData(int startIndex, int stopIndex, List<float> traceData)
        {
            for (int i = startIndex; i <= stopIndex; ++i)
            {
                var value = traceData[i];
                if (!(value < _upperList[i].LimitValue))
                {
                    _upperResult.AddFailedIndex(i, _upperList[i].SegmentIndex);
                    continue;
                }
                _upperResult.RemoveFailedIndex(i, _upperList[i].SegmentIndex);
            }
            return _upperResult;
        }

        /// <summary>
        /// Mirror of the upper check: a point passes only when its value is strictly above the
        /// limit. Uncovered points hold float.MinValue.
        /// </summary>
        private ILimitLineResult CompareLowerLimitLineWithTraceData(int startIndex, int stopIndex, List<float> traceData)
        {
            for (int i = startIndex; i <= stopIndex; ++i)
            {
                var value = traceData[i];
                if (!(value > _lowerList[i].LimitValue))
                {
                    _lowerResult.AddFailedIndex(i, _lowerList[i].SegmentIndex);
                    continue;
                }
                _lowerResult.RemoveFailedIndex(i, _lowerList[i].SegmentIndex);
            }
            return _lowerResult;
        }

        private ILimitLineCollection CreateValidationList()
        {
            lock (_syncObject)
            {
                // Disarmed at once, so later Validate calls reuse these tables until UpdateBuffer
                // arms a rebuild again.
                _createValidationList = DoNothing;
            }
            if (_upperList == null || _lowerList == null)
            {
                _upperList = new Dictionary<int, LimitInfo>();
                _lowerList = new Dictionary<int, LimitInfo>();
            }
            if (_upperResult == null || _lowerResult == null)
            {
                _upperResult = new LimitLineResult();
                _lowerResult = new LimitLineResult();
            }
            else
            {
                // Existing result objects are kept and notified of the segment change rather than
                // replaced.
                _upperResult.OnSegmentsChanged();
                _lowerResult.OnSegmentsChanged();
            }

            int numPoints = _sweepContext.NumPoints;
            // The tables only grow. Entries are appended from the current count up to numPoints:
            // with 101 existing entries and 201 points, keys 101 to 200 are added. A smaller point
            // count leaves the extra keys unused.
            int index = _upperList.Count;
            // Ensure that the dictionaries have an entry for every possible frequency that could be swept
            while (_upperList.Count < numPoints)
            {
                _upperList.Add(index, new LimitInfo { LimitValue = float.MaxValue });
                _lowerList.Add(index, new LimitInfo { LimitValue = float.MinValue });
                index++;
            }

            // Read into a local once, so the loop and the return value use the same collection.
            ILimitLineCollection limitLines = _currLimitLines;
            foreach (ILimitLine limitLine in limitLines)
            {
                if (!limitLine.Enabled)
                {
                    continue;
                }
                // Each enabled line rewrites every point of its type's table, so when several
                // lines of one type are enabled, the last one in the collection sets the limits.
                PopulateListWithLimitLineData(limitLine, numPoints);
            }

            return limitLines;
        }

        /// <summary>
        /// For each point, resets the entry to the unlimited default. It then takes the first
        /// enabled segment whose X range holds the point's frequency within comparison tolerance,
        /// and stores that segment's interpolated limit.
        /// </summary>
        private void PopulateListWithLimitLineData(ILimitLine limitLine, int numPoints)
        {
            var dictionary = (limitLine.LimitType == LimitTestType.Upper) ? _upperList : _lowerList;
            var initialLimitValue = (limitLine.LimitType == LimitTestType.Upper) ? float.MaxValue : float.MinValue;
            for (int i = 0; i < numPoints; ++i)
            {
                var limitInfo = dictionary[i];
                limitInfo.LimitValue = initialLimitValue;
                limitInfo.SegmentIndex = -1;

                // Frequency of point i, taken from the sweep list of the configured domain.
                var freq = _sweepContext.SweepLists[_sweepDomain][i];

                try
                {
                    int segmentCount = limitLine.Segments.Count;
                    int idx = -1;
                    for (int j = 0; j < segmentCount; ++j)
                    {
                        // idx also advances for disabled segments, so it always equals j.
                        ++idx;
                        if (!limitLine.Segments[j].Enabled)
                        {
                            continue;
                        }

                        if (freq.SignificantlyLessThan(limitLine.Segments[j].Start.X)
                            || limitLine.Segments[j].Stop.X.SignificantlyLessThan(freq))
                        {
                            continue;
                        }

                        limitInfo.LimitValue = GetYCoordinate(limitLine.Segments[j], freq);
                        limitInfo.SegmentIndex = idx;
                        break;
                    }

                    // The write-back sits inside the try, so a point whose lookup throws keeps its
                    // previous entry, and only the stack trace is written.
                    dictionary[i] = limitInfo;
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Returns Start.Y for a flat segment or for x at the start, Stop.Y for x at the stop, and
        /// otherwise interpolates linearly. Example: start (1e9, -10), stop (2e9, -20), x = 1.5e9
        /// gives slope 10 / -1e9 = -1e-8, then -1e-8 * 0.5e9 + -10 = -15.
        /// </summary>
        private float GetYCoordinate(ILimitLineSegment segment, double xCoordinate)
        {
            if (segment.Start.Y.EssentiallyEqual(segment.Stop.Y) || segment.Start.X.EssentiallyEqual(xCoordinate))
            {
                return segment.Start.Y;
            }
            if (segment.Stop.X.EssentiallyEqual(xCoordinate))
            {
                return segment.Stop.Y;
            }

            // YCoordinate = (Y2 - Y1) / (X2 - X1) x (XCoordinate - X1) + Y1;
            double slope = (segment.Start.Y - segment.Stop.Y) / (segment.Start.X - segment.Stop.X);

            return (float)((slope * (xCoordinate - segment.Start.X)) + segment.Start.Y);
        }

        /// <summary>
        /// Used whenever no rebuild is pending.
        /// </summary>
        private ILimitLineCollection DoNothing()
        {
            return _currLimitLines;
        }

        private Func<ILimitLineCollection> _createValidationList;
        private ILimitLineCollection _currLimitLines;
        private ISweepContext _sweepContext;
        private SweepDomainEnum _sweepDomain;
        private Dictionary<int, LimitInfo> _upperList;
        private Dictionary<int, LimitInfo> _lowerList;
        private LimitLineResult _upperResult;
        private LimitLineResult _lowerResult;
        private readonly object _syncObject = new object();
    }
}
