using System.Collections.Generic;
using System.ComponentModel;
using static ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// ChannelCollection interface.
    /// </summary>
    public interface IChannelCollection : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets and sets the active channel number.
        /// </summary>
        ChannelEnum ActiveChannelNumber { get; set; }

        /// <summary>
        /// Gets the active channel.
        /// </summary>
        IChannel ActiveChannel { get; }

        /// <summary>
        /// Gets or sets channel display layout.
        /// </summary>
        GuiEnum.DisplayLayout ChannelLayout { get; set; }

        /// <summary>
        /// Gets or sets the number of display channels.
        /// </summary>
        int NumOfDisplayChannels { get; set; }

        /// <summary>
        /// Gets the enumerator of Channel contained in this collection.
        /// </summary>
        IEnumerable<IChannel> Channels { get; }
    }
}
