/*
 * Entry point to the hardware layer: channel collections keyed by ApplicationEnum, plus system
 * control.
 */
using System.Collections.Generic;

namespace ZENDARO.Core.Ham
{
    public interface IHardwareAbstrationModule
    {
        Dictionary<MTEnum.ApplicationEnum, IHamChannelCollection> ApplicationChannels { get; }

        IHamSystem SystemControl { get; }
    }
}
