using ZENDARO.Core.View;

namespace ZENDARO.Core.View
{
    using System;
    using System.Collections.Generic;
    using static MTEnum;

    /// <summary>
    /// This interface define the behavior of a channel collection
    /// </summary>
    public interface IChannelCollection
    {
        /// <summary>
        /// Get or set the active channel
        /// </summary>
        ChannelEnum ActiveChannelNumber { get; set; }

        /// <summary>
        /// Gets the active channel
        /// </summary>
        IChannel ActiveChannel { get; }

        /// <summary>
        /// Gets a collection of channel instance under this session
        /// </summary>
        IEnumerable<IChannel> Channels { get; }

        /// <summary>
        /// Gets or sets the DisplayLayout for the Vna Channel
        /// </summary>
        CoreGuiEnum.DisplayLayout ChannelLayout { get; set; }

        /// <summary>
        /// Gets or Sets the number of measurements to display. 
        /// The return value will be the maximum number of measurements
        /// contained by this collection if the argument is larger than the maximum number of measurements.
        /// The return value will be 1 if the argument is less than 1.
        /// </summary>
        int NumOfDisplayChannels { get; set; }

        /// <summary>
        /// Notifies the event to end user, in this case some client
        /// </summary>
        /// <param name="channelNum">The channel number</param>
        void NotifyActiveChannelChanged(ChannelEnum channelNum);

        /// <summary>
        /// Event when changing active channel
        /// </summary>
        event EventHandler ActiveChannelChangedEvent;
    }
}
