namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    /// <summary>
    /// This interface is used to provide access to any
    /// single battery operations
    /// </summary>
    public interface IBattery
    {
        /// <summary>
        /// Get Battery Information collection
        /// </summary>
        IBatteryInfo BatteryInfo { get; }
  
        /// <summary>
        /// Get battery diagnostic collection
        /// </summary>
        IBatteryDiagnostics BatteryDiagnostics { get; }

        /// <summary>
        /// Get battery control collection
        /// </summary>
        IBatteryControl BatteryControl { get; }
     }
}
