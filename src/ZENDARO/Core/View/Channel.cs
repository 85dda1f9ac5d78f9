using ZENDARO.Core.CrossCutting;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.Core.View
{
    /// <summary>
    /// Change notifications for binding come from the NotifyPropertyChanged aspect, not from code
    /// written here.
    /// </summary>
    [NotifyPropertyChanged]
    internal class Channel : IChannel
    {
        #region constructors

        public Channel(ChannelEnum channelNum)
        {
            ChannelNumber = channelNum;
        }

        #endregion constructors

        #region properties
        
        /// <summary>
        /// The channel number
        /// </summary>
        public ChannelEnum ChannelNumber { get; private set; }

        /// <summary>
        /// Contains a collection of all applications associated with this channel
        /// </summary>
        public IApplicationViewCollection ApplicationCollection { get; set; }

        #endregion properties
    }
}
