/*
 * Groups the list of hardware channels with the single system-control object.
 */
using System.Collections.Generic;

namespace ZENDARO.Core.Ham
{
    public interface IHardwareAbstrationModule
    {
        List<IHamChannel> ChannelCollection { get; }
        IHamSystem SystemControl { get; }
    }
}
