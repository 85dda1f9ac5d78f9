/*
 * A view-side channel with its number and its application views. It is a separate type from the
 * IChannel in ZENDARO.Core.Channels.
 */
namespace ZENDARO.Core.View
{
    public interface IChannel
    {
        MTEnum.ChannelEnum ChannelNumber { get;}
        IApplicationViewCollection ApplicationCollection { get; set; }
    }

}
