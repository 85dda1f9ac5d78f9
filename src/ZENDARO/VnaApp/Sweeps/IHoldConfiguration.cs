/*
 * Hold settings per channel, reached through an indexer keyed by ChannelEnum. Methods apply
 * continuous, single-sweep hold, hold or unhold to all channels at once.
 */
using ZENDARO.VnaApp;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.Sweeps
{
    public interface IHoldConfiguration
    {
        VnaEnum.HoldFunctionEnum Function { get; }
        IHold this[ChannelEnum key] { get; set; }

        void ContinuosAllChannels();
        void SingleSweepHoldAllChannels();
        void HoldAllChannels();
        void UnHoldAllChannels();
    }
}
