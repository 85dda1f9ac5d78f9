/*
 * Groups the settable display state of a channel for internal use. It holds the trace count and
 * layout, the per-trace setups, the point count, and the sweep hold state and function.
 */
#region Using Directives

using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.RFCalibration;
using static ZENDARO.VnaApp.VnaEnum;

#endregion

namespace ZENDARO.VnaApp.RFCalibration
{
    internal interface IChannelDisplaySetup
    {
        int NumberOfTrace { get; set; }

        ChannelSubChannelLayoutEnum TraceLayout { get; set; }

        List<ITraceDisplaySetup> Traces { get; set; }

        int NumPoints { get; set; }

        HoldStateEnum SweepState { get; set; }

        HoldFunctionEnum SweepFunction { get; set; }
    }
}
