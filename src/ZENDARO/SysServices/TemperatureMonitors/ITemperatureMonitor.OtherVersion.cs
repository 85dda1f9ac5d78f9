/*
 * Declares polling-rate, enable and disable controls, a temperature read, and an event carrying
 * each new float temperature.
 */
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.SysServices.TemperatureMonitors
{
    public interface ITemperatureMonitor
    {
        /// <summary>
        /// The rate is given in milliseconds, for example 1000 for once a second.
        /// </summary>
        int TemperaturePollingRateInMs { get; set; }

        float GetTemperature();

        void DisableTemperaturePolling();

        void EnableTemperaturePolling();

        event EventHandler<OneParamEventArg<float>> TemperatureChangedEvent;
    }
}
