/*
 * Limit test outcome: sweep and chunk failure flags, failed point indices and per-segment checks.
 */
using System.Collections.Generic;
namespace ZENDARO.Vna.App.LimitLines
{
    public interface ILimitLineResult
    {
        bool IsFullSweepFailed { get; }
        bool IsChunkFailed { get; }
        List<int> FailedPoints { get; }

        bool IsSegmentFailed(int segmentIndex);
    }
}
