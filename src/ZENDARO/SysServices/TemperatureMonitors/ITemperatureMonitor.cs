namespace ZENDARO.SysServices.TemperatureMonitors
{
    using System;
    using ZENDARO.Common.Events;
    using static SSEnum;

    /// <summary>
    /// This interface describes temperature monitor functionality
    /// </summary>
    public interface ITemperatureMonitor
    {
        /// <summary>
        /// Gets or sets the temperature polling rate in milli sec
        /// </summary>
        int TemperaturePollingRateInMs { get; set; }

        /// <summary>
        /// Gets the current temperature
        /// </summary>
        /// <returns>The current temperature of the system</returns>
        float GetTemperature();

        /// <summary>
        /// Disables Temperature Polling
        /// </summary>
        void DisableTemperaturePolling();

        /// <summary>
        /// Enables Temperature Polling
        /// </summary>
        void EnableTemperaturePolling();

        /// <summary>
        /// Raised when Temerature is changed
        /// </summary>
        event EventHandler<OneParamEventArg<float>> TemperatureChangedEvent;
    }
}
