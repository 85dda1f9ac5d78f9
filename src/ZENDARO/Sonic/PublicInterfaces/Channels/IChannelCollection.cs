using System;
using System.Collections.Generic;
using Sonic.PublicInterfaces.Channels.Application;
using Sonic.PublicInterfaces.Events;
using Sonic.PublicInterfaces.Globals;

namespace Sonic.PublicInterfaces.Channels
{
    /// <summary>
    /// Expose some method, properties and events for Channels. 
    /// Usually, System uses this interface to pass any events, properites to its child.
    /// </summary>
    public interface IChannelCollection
    {
        /// <summary>
        /// Raised when the active channel changes, for example after NextChanActive or
        /// PrevChanActive.
        /// </summary>
        event EventHandler ActiveChannelChangeEvent;
        event EventHandler ChannelLayoutEvent;
        event EventHandler NumberOfChanDisplayEvent;
        int Count { get; }
        IChannel ActiveChannel { get; }
        
        ChannelEnum ActiveChannelNumber { get; set; }
        /// <summary>
        /// Key type is object, so the allowed key types depend on the implementation.
        /// </summary>
        IChannel this[object key] { get; set; }
        int NumOfDisplayChannels { get; set; }
        IEnumerator<IChannel> GetEnumerator();
        void NextChanActive();
        void PrevChanActive();

        /// <summary>
        /// Copies the number of divisions of the active channel to every channel.
        /// </summary>
        void SetActiveChannelDivToAllChan();
    }
}
