using ZENDARO.VnaApp.Channels;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp
{
    /// <summary>
    /// Entry point to channels and instrument control.
    /// </summary>
    public interface IVnaAppAccess
    {
        /// <summary>
        /// Read only Access to the ChannelCollection
        /// </summary>
        IChannelCollection ChannelCollection { get; }

        /// <summary>
        /// Read only VNAControl
        /// </summary>
        IVnaControl VnaControl { get; }

        /// <summary>
        /// Centered Channel Resolver.
        /// </summary>
        /// <param name="chanNum">Only Resolve to either CH_1-CH_4 </param>
        IChannel ResolveChannel(MTEnum.ChannelEnum chanNum);

        /// <summary>
        /// Trace resolver.
        /// </summary>
        Traces.ITrace ResolveTrace(MTEnum.ChannelEnum chanNum, MTEnum.TraceEnum traceNum);

        /// <summary>
        /// Turns validation on or off.
        /// </summary>
        void SetValidateEnabled(bool enabled);
    }
}
