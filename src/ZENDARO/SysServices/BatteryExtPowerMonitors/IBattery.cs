namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    /// <summary>
    /// Groups one battery's quick charge view, its diagnostic readings and its control settings
    /// behind a single instance.
    /// </summary>
    public interface IBattery
    {
        /// <summary>
        /// Gets the basic information about a battery instance
        /// </summary>
        IBatteryInfo BatteryInfo { get; }
        
        /// <summary>
        /// Gets the diagnostic utilities stub
        /// </summary>
        IBatteryDiagnostics Diagnostics { get; }
        
        /// <summary>
        /// Gets the battery control stub
        /// </summary>
        IBatteryControl BatteryControl { get; }
    }
}
