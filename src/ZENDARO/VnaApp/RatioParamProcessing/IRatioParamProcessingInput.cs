/*
 * Input side of ratio parameter processing: post-processing parameters, trace points grouped per
 * port in a dictionary, the displayed traces, and a call assigning trace in/out buffers for an
 * index range.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.DataQueues;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    public interface IRatioParamProcessingInput
    {
        IVnaPostProcessingParam PostProcessingParam { get; }
        System.Collections.Generic.Dictionary<PortNumberEnum, List<ITracePoint>> TracePoints { get; }
        IDisplayTraceCollection DisplayedTraceCollection { get; }

        void AssignTraceInOutBuffer(int startIndex, int stopIndex);
    }
}
