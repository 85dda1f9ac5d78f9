namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    using System;
    using Common.Events;
    using static SSEnum;

    /// <summary>
    /// This interface provides the access to the external power status
    /// </summary>
    public interface IExtPower
    {
        /// <summary>
        /// Gets the External power supply status
        /// </summary>
        ConnectionEnum SupplyStatus { get; }

        /// <summary>
        /// Raises this event when the state of the external power supply changes
        /// </summary>
        event EventHandler<OneParamEventArg<ConnectionEnum>> SupplyStatusEvent;

        /// <summary>
        /// Initializes external power supply status
        /// </summary>
        void InitExtSupplyStatus();
    }
}
