namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    using static SSEnum;

    /// <summary>
    /// This interface represents all battery operations that a client can trigger or query
    /// </summary>
    public interface IBatteryControl
    {
        /// <summary>
        /// Gets or Sets the charge delta value at which an update will occur
        /// </summary>
        int DeltaChargeLevel { get; set; }

        /// <summary>
        /// Gets or sets the low charge level warning limit, at which point the battery icon will display low battery indicator.
        /// </summary>
        int LowChargeLevelWarningLimit { get; set; }

        ///<summary>
        /// Gets or sets the low charge level limit, at which point the analyzer will go into shutdown or standby mode.
        /// </summary>
        int LowChargeLevelLimit { get; set; }

        /// <summary>
        /// Gets the Battery Enabled state.  If disabled, no new Battery Information should be delivered via callback, and no new information is displayed to the end user.
        /// </summary>
        bool ChargerEnabled { get; set; }

        /// <summary>
        /// Gets and sets the Charge rate
        /// </summary>
        BattChargeRateEnum ChargeRate { get; set; }
        
        /// <summary>
        /// Raises an InitBattery event
        /// </summary>
        void InitBatteryStatus();
    }
}
