/*
 * Declares what a channel view exposes: its channel id, layout, IsActive and IsTraceMax flags, its
 * largest trace number and last active trace, and handlers for trace double-clicks and activation.
 */
using System.IO.Ports;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IChannelControl
    {

        /// <summary>
        /// Uses the ZENDARO.Core.MTEnum type, not the ChannelEnum declared in this namespace.
        /// </summary>
        ZENDARO.Core.MTEnum.ChannelEnum ChannelId { get; set; }

        WindowLayoutEnum ChannelLayout { get; set; }

        bool IsActive { get; set; }

        bool IsTraceMax { get; set; }

        ZENDARO.VnaApp.VnaEnum.TraceEnum LargestTraceNumber { get; set; }

        ITrace LastActiveTrace { get; set; }

        void OnTraceDoubleClicked(ITrace trace);
        void OnTraceAnnotationDoubleClicked(ITrace trace);
        void OnActiveTrace(ITrace trace);

        /// <summary>
        /// Overload of OnActiveTrace that names the trace by its TraceEnum value rather than by an
        /// ITrace.
        /// </summary>
        void OnActiveTrace(ZENDARO.VnaApp.VnaEnum.TraceEnum traceEnum);




    }
}
