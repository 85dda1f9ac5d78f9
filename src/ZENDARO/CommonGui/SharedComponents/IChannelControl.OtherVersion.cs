/*
 * Contract for a channel's control state: its ChannelEnum id, window layout, IsActive and
 * IsTraceMax flags, largest trace number and last active ITrace. It also has callbacks for making
 * a trace active, by ITrace or by TraceEnum, and for double-clicks on a trace or on its
 * annotation.
 */
using ZENDARO.Core.MTEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface IChannelControl
    {
        ZENDARO.Core.MTEnum.ChannelEnum ChannelId { get; set; }
        WindowLayoutEnum ChannelLayout { get; set; }
        bool IsActive { get; set; }
        bool IsTraceMax { get; set; }
        VnaApp.VnaEnum.TraceEnum LargestTraceNumber { get; set; }
        ITrace LastActiveTrace { get; set; }
        void OnActiveTrace(ITrace trace);
        void OnActiveTrace(VnaApp.VnaEnum.TraceEnum trace);
        void OnTraceAnnotationDoubleClicked(ITrace trace);
        void OnTraceDoubleClicked(ITrace trace);
    }
}
