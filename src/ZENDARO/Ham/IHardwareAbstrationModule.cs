/*
 * Narrows the core module's channel list and system control to the Ham-specific interfaces by
 * hiding them with new.
 */
using System.Collections.Generic;

namespace ZENDARO.Ham
{
    public interface IHardwareAbstrationModule : Core.Ham.IHardwareAbstrationModule
    {
        new List<IHamChannel> ChannelCollection { get; }
        new IHamSystem SystemControl { get; }
    }
}
