using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.DataQueues {
    /// <summary>
    /// Trace data shared between the acquisition side and the processing side. Hold DataSyncObject
    /// while reading or replacing TracePoints or TracePointBuffer.
    /// </summary>
    public interface IApplicationData {
        ///
        /// The only way to change the trace point is to call
        /// Channel.Processing(...)
        /// in this progress, the ApplicationData.TracePoinst is replaced 
        /// with new data from SDdb3Cal
        Dictionary<PortNumberEnum, List<ITracePoint>> TracePoints { get; set; }
        /// <summary>
        /// Staging buffer that is filled before it replaces TracePoints.
        /// </summary>
        Dictionary<PortNumberEnum, List<ITracePoint>> TracePointBuffer { get; set; }
        object DataSyncObject { get;}

        IDSPParamsList DspParams { get; set; }

        uint NumPoints { get; set; }
        PortNumberEnum RefChannel { get; set; }
    }
}
