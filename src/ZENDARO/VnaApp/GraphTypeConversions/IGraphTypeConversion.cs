#region using

using System;
using ZENDARO.Common.Events;

    #endregion

namespace ZENDARO.VnaApp.GraphTypeConversions {
    /// <summary>
    /// Contract of GraphTypeConversion, refer to the ProcessingMode:Conversion:FinalData:GraphType
    /// </summary>
    public interface IGraphTypeConversion {
        /// <summary>
        /// Write-only. Sets the graph type that later conversions use.
        /// </summary>
        IGraphType GraphObject { set; }

        /// <summary>
        /// Raises the final data events for the start..stop range.
        /// </summary>
        void BroadcastFinalDataEvent(int start, int stop);

        event EventHandler<OneParamEventArg<float>> AverageCableLossUpdateEvent;
    }
}
