/*
 * Gives markers a read-only view of one trace, reading every value from the trace on each access.
 */
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.GraphTypeConversions;
using ZENDARO.VnaApp.Scalings;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Markers
{
    internal class MarkerTraceInput : IMarkerTraceInput
    {
        private IITrace trace;

        internal MarkerTraceInput(IITrace trace)
        {
            this.trace = trace;
        }

        public TraceEnum TraceNum
        {
            get { return trace.TraceNum; }
        }

        public IFinalData TraceData
        {
            // Markers read ActiveFinalData, the data being viewed, rather than FinalData.
            get { return trace.ActiveFinalData; }
        }

        public IGraphType GraphObject
        {
            get { return trace.GraphObject; }
        }

        public ITraceDisplayMode DisplayMode
        {
            get { return trace.DisplayMode; }
        }
    }
}
