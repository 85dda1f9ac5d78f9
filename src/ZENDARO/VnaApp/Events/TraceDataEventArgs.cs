/*
 * Event data passing a list of float trace values with start and stop counts and an optional graph
 * type. The list reference is stored as given rather than copied. The three-argument constructor
 * leaves GraphType at its default.
 */
using System.Collections.Generic;
using ZENDARO.Core.Ham;

namespace ZENDARO.VnaApp.Events
{
    public class TraceDataEventArgs : GenericEventArgs
    {
        /// <summary>
        /// Graph type
        /// </summary>
        public VnaEnum GraphType;

        /// <summary>
        /// Used for data count
        /// </summary>
        public int Start;

        /// <summary>
        /// Used for data count
        /// </summary>
        public int Stop;

        public List<float> TraceData;

        public TraceDataEventArgs(List<float> traceData, int start, int stop)
        {
            TraceData = traceData;
            Start = start;
            Stop = stop;
        }

        public TraceDataEventArgs(List<float> traceData, int start, int stop, VnaEnum graphType)
        {
            TraceData = traceData;
            Start = start;
            Stop = stop;
            GraphType = graphType;
        }
    }
}
