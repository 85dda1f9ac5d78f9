namespace ZENDARO.SysServices.TemperatureMonitors
{
    using System;
    using Common.Events;

    /// <summary>
    /// This exposes the access to the relative temperature change.
    /// </summary>
    public interface IRelativeTempChange
    {
        /// <summary>
        /// Gets and Sets the temperature delta at which a change is reported.
        /// </summary>
        float DeltaTemperature { get; set; }

        /// <summary>
        /// Gets the current temperature
        /// </summary>
        /// <returns>Current temperature</returns>
        float GetTemperature();

        /// <summary>
        /// Raised when the temperature has changed by the delta
        /// </summary>
        event EventHandler<OneParamEventArg<float>> DeltaTemperatureChangedEvent;
    }
}
