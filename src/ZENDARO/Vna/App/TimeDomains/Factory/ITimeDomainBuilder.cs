/*
 * Fluent builder for time-domain processing. It takes the channel name and the sweep,
 * post-processing and line-media inputs, along with per-trace buffers and processing-block
 * callbacks. Build returns the builder itself, and the channel and per-trace controls come from
 * separate getters.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.CMath;
using VnaEnum = ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.TimeDomains.Factory
{
    public interface ITimeDomainBuilder
    {
        ITimeDomainBuilder WithChanName(string chanName);
        ITimeDomainBuilder WithChanInputs(IVnaPostProcessingParam postProcessingParam, ISweepContext sweepContext,
         LineMediaSetup.ILineMediaSetup lineMediaSetup, IList<IList<FloatComplex>> traceInOutBuffers,
            List<Action<bool>> setTraceProcessingBlockDelegates);
        ITimeDomainBuilder Build();
        ITimeDomainSetup GetTimeDomainChanControl();
        ITimeDomainTraceSetup GetTimeDomainControl(VnaEnum.TraceEnum traceNum);
    }
}
