/*
 * Hardware channel contract: channel index and point count, sweep start and stop, and raw display
 * and measurement events.
 */
using System;
using ZENDARO.Common;

namespace ZENDARO.Core.Ham
{
    public interface IHamChannel
    {
        DspConst.CHANNEL_TYPE ChannelIndex { get; set; }
        int NumPoints { get; set; }
        event EventHandler OnRawInfoDisplayData;
        event EventHandler<GenericEventArgs> OnRawMeasurementData;
        void StartSweep();
        void StopSweep();
    }
}
