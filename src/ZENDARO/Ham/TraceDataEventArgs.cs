using ZENDARO.VnaHam;
using DspConst = ZENDARO.Core.Ham.DspConst;

namespace ZENDARO.Ham
{
    /// <summary>
    /// Mutable public fields. channelIndex must agree with pcMessage, because routing uses
    /// channelIndex alone.
    /// </summary>
    public class TraceDataEventArgs
    {
        // first member of PCMSG, used to route the raw data packet to the apprpriate parsing method
        public DspConst.CHANNEL_TYPE channelIndex;

        // complete packet
        public DspConst.PCMSG pcMessage;

    }
}
