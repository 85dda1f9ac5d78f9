using ZENDARO.Common;
using ZENDARO.Core;

namespace ZENDARO.Core.Channels
{
    /// <summary>
    /// Interface that represents a channel,
    /// </summary>
    public interface IChannel
    {
        /// <summary>
        /// Channel Number
        /// </summary>
        MTEnum.ChannelEnum ChannelNum { get; }

        /// <summary>
        /// true if this channel is displayed,
        /// false otherwise
        /// </summary>
        bool IsDisplay { get;}

        /// <summary>
        /// What is the active application on this channel
        /// </summary>
        IApplication ActiveApplication { get; set; }
    }
}
