/*
 * Holds the outcome of a limit test: whether the data failed, and the indices of the failing
 * points in a list that starts empty.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    using System.Collections.Generic;

    using ZENDARO.VnaGui.View;

    public class LimitLineResult : IDisplayLimitLineResult
    {
        public LimitLineResult()
        {
            FailedPoints = new List<int>();
        }

        public bool IsDataFailed { get; set; }
        public List<int> FailedPoints { get; set; }
    }
}
