namespace ZENDARO.SysServices.TemperatureMonitors
{
    using System;
    using Common.Events;
    using static SSEnum;

    /// <summary>
    /// This exposes the access to the absolute temperature.
    /// </summary>
    public interface IAbsoluteTempChange
    {
        /// <summary>
        /// Gets and Sets the high end of the operating temperature.
        /// </summary>
        float UpperTemperatureLimit { get; set; }

        /// <summary>
        /// Gets and Sets the low end of the operating temperature.
        /// </summary>
        float LowerTemperatureLimit { get; set; }
        
        /// <summary>
        /// Gets and Sets the temperature range that the end user has to get into 
        /// below the low end operating temperature limits before we stop reporting about the temperature warnings.
        /// </summary>
        float LimitHysteresis { get; set; }
                
        /// <summary>
        /// Gets the current temperature
        /// </summary>
        /// <returns>Current temperature</returns>
        float GetTemperature();
        
        /// <summary>
        /// Raised when temperature limit is crossed - to warn client
        /// </summary>
        event EventHandler<TwoParamEventArgs<float, TempWarningEnum>> WarningTemperatureEvent;
    }
}
