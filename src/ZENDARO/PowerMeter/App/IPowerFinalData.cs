/*
 * Extends IFinalData with a power value, no-signal and zeroing-disabled flags, an averaging count,
 * and a DataReady event whose argument is an IPowerFinalData.
 */
using ZENDARO.Common.Events;
using System;

namespace ZENDARO.PowerMeter.App
{
    public interface IPowerFinalData : IFinalData
    {
        float PowerValue { get; set; }

        bool IsNoSignalDetected { get; set; }

        bool ZeroingDisabled { get; set; }

        int AveragingCount { get; set; }

        event EventHandler<OneParamEventArg<IPowerFinalData>> DataReady;
    }
}
