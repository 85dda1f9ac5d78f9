namespace ZENDARO.SysServices.TemperatureMonitors
{
    /// <summary>
    /// Provides the access to the temperature
    /// </summary>
    public interface ITemperatureAccess
    {
        /// <summary>
        /// Gets the current temperature
        /// </summary>
        /// <returns>Current temperature</returns>
        float GetTemperature();
    }
}
