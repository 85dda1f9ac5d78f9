/*
 * Exposes the hardware channels of one application as a sequence.
 */
using System.Collections.Generic;

namespace ZENDARO.Core.Ham
{
    public interface IHamChannelCollection
    {
        IEnumerable<IHamChannel> HamChannels {get;}
    }
}
