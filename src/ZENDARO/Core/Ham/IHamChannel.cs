/*
 * One hardware channel, with its index, point count, sweep control and application entry and exit,
 * and raw data delivered through both delegate properties and events.
 */
using System;
using static ZENDARO.Core.Ham.DspConst;

namespace ZENDARO.Core.Ham
{
    public interface IHamChannel
    {
        CHANNEL_TYPE ChannelIndex { get;set; }

        int NumPoints { get; set; }

        /// <summary>
        /// These are plain delegate properties, not events, so assigning one replaces any handler
        /// set before.
        /// </summary>
        EventHandler NotifyRawMeasurementData { get; set; }
        EventHandler NotifyRawMessage { get; set; }

        void StartSweep();
        void StopSweep();
        void EnterApplication();
        void ExitApplication();

        event EventHandler<GenericEventArgs> OnRawMeasurementData;
        event EventHandler OnRawDisplayMessage;
    }
}
