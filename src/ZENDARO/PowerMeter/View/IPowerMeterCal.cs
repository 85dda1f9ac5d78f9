/*
 * Calibration view contract that pairs each action (start, precal done, frequency-power request,
 * complete, abort) with an event. The frequency-power event carries a PowerCalFrequencyPowerPair.
 */
using ZENDARO.Common.Events;
using System;

namespace ZENDARO.PowerMeter.View
{
    public interface IPowerMeterCal
    {
        float RawCalValue { get; set; }

        void AbortCal();
        void CalComplete();
        PowerCalFrequencyPowerPair GetFrequencyPowerLevel();
        float PrecalDone();
        void StartCal();

        event EventHandler AbortCalEvent;
        event EventHandler CalCompleteEvent;
        event EventHandler<OneParamEventArg<PowerCalFrequencyPowerPair>> GetFrequencyPowerLevelEvent;
        event EventHandler PrecalDoneEvent;
        event EventHandler StartCalEvent;
    }
}
