/*
 * An indexed set of channels with one active channel, chosen by number or stepped to with
 * NextChanActive and PrevChanActive. It also holds the layout and the number of displayed
 * channels, each with its own event.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.Channels
{
    public interface IChannelCollection
    {
        IChannel ActiveChannel { get; }
        MTEnum.ChannelEnum ActiveChannelNumber { get; set; }

        void NextChanActive();
        void PrevChanActive();

        int Count { get; }

        /// <summary>
        /// The indexer takes an object key, so the type of key is left to the implementation.
        /// </summary>
        IChannel this[object key] { get; set; }

        IEnumerator<IChannel> GetEnumerator();

        MTEnum.ChannelSubChannelLayoutEnum ChannelLayout { get; set; }
        int NumOfDisplayChannels { get; set; }

        event EventHandler ActiveChannelChangeEvent;
        event EventHandler ChannelLayoutEvent;
        event EventHandler NumberOfChanDisplayEvent;
    }
}
