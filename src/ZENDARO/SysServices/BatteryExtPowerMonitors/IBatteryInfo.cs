namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    using System;
    using Common.Events;
    using static SSEnum;

    /// <summary>
    /// This interface provides the access to the quick view of the charge status of the battery
    /// </summary>
    public interface IBatteryInfo
    {
        /// <summary>
        /// Gets the Battery Connection Status
        /// </summary>
        ConnectionEnum Connection { get; }

        /// <summary>
        /// Gets the Battery Charging Status
        /// </summary>
        BattChargeStatusEnum ChargeStatus { get; }

        /// <summary>
        /// Gets the Battery Charge Percentage Level
        /// </summary>
        int ChargeLevel { get; }

        /// <summary>
        /// Gets the External power supply status
        /// </summary>
        ConnectionEnum SupplyStatus { get; }

        /// <summary>
        /// Gets and sets the State of the Battery limit Event Firing
        /// </summary>
        /// <param name="notifyClient">True: to have the client notified, 
        /// false: to avoid clients from being notified</param>
        /// <returns>The battery warning happening</returns>
        BattWarningEnum TriggerChargeLimitCheck(bool notifyClient);

        /// <summary>
        /// Raised when connection status changed
        /// </summary>
        event EventHandler<OneParamEventArg<ConnectionEnum>> ConnectionEvent;

        /// <summary>
        /// Raised when Charge status changed
        /// </summary>
        event EventHandler<OneParamEventArg<BattChargeStatusEnum>> ChargeStatusEvent;

        /// <summary>
        /// Raised when charge level changed
        /// </summary>
        event EventHandler<OneParamEventArg<int>> ChargeLevelChangedEvent;

        /// <summary>
        /// Raised when charge level reach a certain limit
        /// </summary>
        event EventHandler<OneParamEventArg<BattWarningEnum>> ChargeLevelLimitEvent;

        /// <summary>
        /// Raise when supply status changes
        /// </summary>
        event EventHandler<OneParamEventArg<ConnectionEnum>> SupplyStatusEvent;

        /// <summary>
        /// Raised when battery info is updated
        /// </summary>
        event EventHandler BatteryInfoUpdatedEvent;
    }
}
