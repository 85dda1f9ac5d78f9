/*
 * A channel holding several applications. The active one can be set either as an object or by its
 * ApplicationEnum type.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.Channels
{
    public interface IChannel
    {
        MTEnum.ChannelEnum ChannelNum { get; }
        bool IsDisplay { get; }
        IApplication ActiveApplication { get; set; }
        MTEnum.ApplicationEnum ActiveApplicationType { get; set; }
        IEnumerable<IApplication> ApplicationCollection { get; set; }
        event EventHandler ActiveApplicationChangedEvent;
    }
}
