/*
 * Bundles what ratio parameter processing reads from a channel: its post-processing params, the
 * trace points by port, and the displayed traces. These are captured once from the channel context
 * in the constructor, so later replacements on the context are not seen here.
 * AssignTraceInOutBuffer passes the buffer assignment back to the channel context.
 */
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.DataQueues;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Traces;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    public class RatioParamProcessingInput : IRatioParamProcessingInput
    {
        private IVnaAppContext channelContext { get; set; }
        public IVnaPostProcessingParam PostProcessingParam { get; private set; }
        public Dictionary<PortNumberEnum, List<ITracePoint>> TracePoints { get; private set; }
        public IDisplayTraceCollection DisplayedTraceCollection { get; private set; }

        #region Constructor
        public RatioParamProcessingInput(IVnaAppContext channelContext)
        {
            this.channelContext = channelContext;
            PostProcessingParam = channelContext.PostProcessingContext.PostProcessingParam;
            TracePoints = channelContext.PostProcessingContext.ApplicationData.TracePoints;
            DisplayedTraceCollection = channelContext.DisplayedTraceCollection;
        }
        #endregion
        public void AssignTraceInOutBuffer(int startIndex, int stopIndex)
        {
            channelContext.AssignResponseToInOutBuffer(startIndex, stopIndex);
        }
    }
}
