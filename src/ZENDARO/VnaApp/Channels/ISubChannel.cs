/*
 * Holds the visibility and layout settings of a sub-channel, with its trace collection reached
 * through a method rather than a property.
 */
using ZENDARO.VnaApp.Traces;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Channels
{
    public interface ISubChannel
    {
        bool IsVisible { get; set; }

        MTEnum.ChannelSubChannelLayoutEnum Layout { get; set; }

        ITraceCollection GetAssociatedTraceCollection();
    }
}
