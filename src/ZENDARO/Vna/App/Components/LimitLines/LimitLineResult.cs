/*
 * Records which trace points fail a limit test, both overall and grouped by segment, and keeps two
 * pass/fail flags in step with those records. AddFailedIndex sets both flags and records the
 * point. RemoveFailedIndex drops the point and recomputes only the full-sweep flag.
 * OnSegmentsChanged resets everything.
 */
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Vna.App.LimitLines;

namespace ZENDARO.Vna.App.Components.LimitLines
{
    public class LimitLineResult : ILimitLineResult
    {
        /// <summary>
        /// Used as a set of failed trace indices; every stored value is true.
        /// </summary>
        private readonly Dictionary<int, bool> _failedIndices;
        /// <summary>
        /// Per-segment sets of failed trace indices, keyed by segment index.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, bool>> _failedSegmentIndices;

        public LimitLineResult()
        {
            IsFullSweepFailed = false;
            _failedIndices = new Dictionary<int, bool>();
            _failedSegmentIndices = new Dictionary<int, Dictionary<int, bool>>();
        }

        public bool IsFullSweepFailed { get; private set; }

        /// <summary>
        /// Unlike IsFullSweepFailed, removing points never clears this flag. Inside this class only
        /// OnSegmentsChanged sets it back to false.
        /// </summary>
        public bool IsChunkFailed { get; internal set; }

        public List<int> FailedPoints
        {
            get { return _failedIndices.Keys.ToList(); }
        }

        public bool IsSegmentFailed(int segmentIndex)
        {
            // When all of a segment's points are removed, the segment keeps an empty set, so the
            // Count check is what makes it report as passing.
            return _failedSegmentIndices.ContainsKey(segmentIndex) && (_failedSegmentIndices[segmentIndex].Count > 0);
        }

        public void AddFailedIndex(int traceIndex, int segmentIndex)
        {
            IsFullSweepFailed = true;
            IsChunkFailed = true;

            if (!_failedIndices.ContainsKey(traceIndex))
            {
                _failedIndices.Add(traceIndex, true);
            }

            // A negative segment index records the point only in the overall set. For example,
            // AddFailedIndex(12, -1) adds 12 to FailedPoints but to no segment.
            if (segmentIndex >= 0)
            {
                if (!_failedSegmentIndices.ContainsKey(segmentIndex))
                {
                    _failedSegmentIndices.Add(segmentIndex, new Dictionary<int, bool>());
                }

                if (!_failedSegmentIndices[segmentIndex].ContainsKey(traceIndex))
                {
                    _failedSegmentIndices[segmentIndex].Add(traceIndex, true);
                }
            }
        }

        public void RemoveFailedIndex(int traceIndex, int segmentIndex)
        {
            if (_failedIndices.ContainsKey(traceIndex))
            {
                _failedIndices.Remove(traceIndex);
            }
            // Recomputed after each removal, so the flag stays true while any other failed point
            // remains.
            IsFullSweepFailed = _failedIndices.Count != 0;

            if (segmentIndex >= 0 && _failedSegmentIndices.ContainsKey(segmentIndex) &&
                _failedSegmentIndices[segmentIndex].ContainsKey(traceIndex))
            {
                _failedSegmentIndices[segmentIndex].Remove(traceIndex);
            }
        }

        public void OnSegmentsChanged()
        {
            _failedIndices.Clear();
            _failedSegmentIndices.Clear();
            IsFullSweepFailed = false;
            IsChunkFailed = false;
        }
    }
}
