using ZENDARO.SysServices.Config;
using ZENDARO.SysServices.BatteryExtPowerMonitors;
using ZENDARO.SysServices.TemperatureMonitors;
using ZENDARO.SysServices.LCDBrightness;
using ZENDARO.SysServices.VolumeControl;
using ZENDARO.SysServices.SystemClock;
using ZENDARO.SysServices.EventLogs;
using ZENDARO.SysServices.SystemLogs;

namespace ZENDARO.SysServices
{
    public interface ISystemServices
    {
        /// <summary>
        /// Get the system configuration object
        /// </summary>
        ISystemConfiguration SystemConfiguration { get; }

        /// <summary>
        /// Get the system log object
        /// </summary>
        ISystemLog SystemLog { get; }

        /// <summary>
        /// Get the battery external power monitor object
        /// </summary>
        IBatteryExtPowerMonitor BatteryExtPwrMonitor { get; }
        
        /// <summary>
        /// For thermister on the main board
        /// </summary>
        ITemperatureMonitor MBTemperatureAccess { get; }

        /// <summary>
        /// Manages the event logs, which are named by SSEnum.EventLogNameEnum.
        /// </summary>
        IEventLogManager EventLogManager{ get; }

        ILCDBrightness LCDBrightness { get; }

        /// <summary>
        /// Access to the system clock.
        /// </summary>
        ITime SystemTime { get; }

        IVolume Volume { get; }
    }
}
