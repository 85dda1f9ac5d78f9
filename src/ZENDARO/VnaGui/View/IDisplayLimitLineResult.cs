using System.Collections.Generic;

namespace ZENDARO.VnaGui.View
{
    // part of a limit line
    // has some data structures it shares with the parts of the same limit line
    public interface IDisplayLimitLineResult
    {
        /// <summary>
        /// Failure state for one segment. FailedPoints holds the indices of the failing trace
        /// points.
        /// </summary>
        bool IsDataFailed { get; set;}

        List<int> FailedPoints { get; set; }
    }
}
