/*
 * Holds channels as core IChannel objects with an active channel, layout and display count.
 * Navigation moves the active channel forward or back. Returned items are typed to the core
 * interface, so callers that need application members cast to the VnaApp IChannel.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Core.Channels;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Channels
{
    public interface IChannelCollection
    {
        ZENDARO.Core.Channels.IChannel ActiveChannel { get; }

        MTEnum.ChannelEnum ActiveChannelNumber { get; set; }

        MTEnum.ChannelSubChannelLayoutEnum ChannelLayout { get; set; }

        int Count { get; }

        int NumOfDisplayChannels { get; set; }

        /// <summary>
        /// The key is an untyped object, so a wrong key type is not caught at compile time.
        /// </summary>
        ZENDARO.Core.Channels.IChannel this[object key] { get; set; }

        void NextChanActive();

        void PrevChanActive();

        /// <summary>
        /// GetEnumerator is declared without IEnumerable. That is enough for foreach, which binds
        /// by pattern, but not for LINQ extension methods.
        /// </summary>
        IEnumerator<ZENDARO.Core.Channels.IChannel> GetEnumerator();

        /// <summary>
        /// The change events are plain EventHandler, so handlers read ActiveChannel, ChannelLayout
        /// or NumOfDisplayChannels back themselves.
        /// </summary>
        event EventHandler ActiveChannelChangeEvent;

        event EventHandler ChannelLayoutEvent;

        event EventHandler NumberOfChanDisplayEvent;
    }
}
