using System;
using System.Collections.Generic;
using ZENDARO.Common;
using ZENDARO.Core;

namespace ZENDARO.Core.Channels
{
    /// <summary>
    /// Interface that represents a collection of channels.
    /// </summary>
    public interface IChannelCollection
    {
        /// <summary>
        /// Number of channels in the collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// What channel is active
        /// </summary>
        IChannel ActiveChannel { get;}

        /// <summary>
        /// Get the actual channel number that is active
        /// </summary>
        MTEnum.ChannelEnum ActiveChannelNumber { get; set; }

        /// <summary>
        /// Get or set number of channels displayed
        /// </summary>
        int NumOfDisplayChannels { get; set; }

        /// <summary>
        /// Channel layout
        /// </summary>
        MTEnum.ChannelSubChannelLayoutEnum ChannelLayout { get;set; }

        /// <summary>
        /// Goes to the next channel
        /// </summary>
        void NextChanActive();

        /// <summary>
        /// Goes to the previous channel
        /// </summary>
        void PrevChanActive();

        /// <summary>
        /// Used to provide access to the physical channels
        /// </summary>
        /// <param name="key">Which channel</param>
        /// <returns></returns>
        IChannel this[object key] { get;set;}

        /// <summary>
        /// Gets an enumerator for IChannels
        /// </summary>
        /// <returns></returns>
        IEnumerator<IChannel> GetEnumerator();
        #region Events
        /// <summary>
        /// Events take plain EventArgs; handlers must read the new state from this collection.
        /// </summary>
        event EventHandler ActiveChannelChangeEvent;
        event EventHandler ChannelLayoutEvent;
        event EventHandler NumberOfChanDisplayEvent;
        #endregion
    }
}
