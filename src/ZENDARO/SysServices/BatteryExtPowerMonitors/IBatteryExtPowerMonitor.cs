namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface opens up the access to the battery and power supply status.
    /// </summary>
    public interface IBatteryExtPowerMonitor
    {
        /// <summary>
        /// Gets the number of batteries this system has
        /// </summary>
        int NumOfBattery { get; }

        /// <summary>
        /// Gets the system external power object
        /// </summary>
        IExtPower ExtPwr { get; }

        /// <summary>
        /// Gets the List of Battery instances in this system
        /// </summary>
        List<IBattery> Batteries { get; }

        /// <summary>
        /// Gets or sets the Polling Rate in milliseconds
        /// </summary>
        int PollingRateInMs { get; set; }

        /// <summary>
        /// Controls whether or not the system polls the battery status.
        /// </summary>
        bool PollingEnabled { get; set; }

        /// <summary>
        /// Triggers the updating of the battery status or triggers a batteryStatus reading.
        /// </summary>
        void TriggerBatteryStatusUpdate();
    }
}
