namespace ZENDARO.SysServices
{
    using System;
    using ZENDARO.Core.Interfaces.SysServices.GPS;
    using ZENDARO.Core.Interfaces.SysServices.HidControl;
    using ZENDARO.Core.Interfaces.SysServices.NetworkConectivity;
    using ZENDARO.Core.Interfaces.SysServices.ExternalSensor;
    using ZENDARO.Core.Interfaces.SysServices.USBDevices;
    using ZENDARO.Core.Interfaces.SysServices.ExternalStorage;
    using ZENDARO.SysServices.BatteryExtPowerMonitors;
    using ZENDARO.SysServices.Diagnostics;
    using ZENDARO.SysServices.EventLogs;
    using ZENDARO.SysServices.LCDBrightness;
    using ZENDARO.SysServices.PowerManagement;
    using ZENDARO.SysServices.SaveRecall;
    using ZENDARO.SysServices.SystemClock;
    using ZENDARO.SysServices.SystemLogs;
    using ZENDARO.SysServices.SystemUnits;
    using ZENDARO.SysServices.TemperatureMonitors;
    using ZENDARO.SysServices.VolumeControl;
    using ZENDARO.SysServices.FanMonitor;
    using ZENDARO.SysServices.ExternalReference;
    using ZENDARO.Core.Interfaces.SysServices;

    /// <summary>
    /// Provides the interface of all system services.
    /// Such services are often low level.
    /// </summary>
    public interface ISystemServices
    {
        /// <summary>
        /// Gets the access to Hid Controller
        /// </summary>
        IHidController HidController { get; }

        /// <summary>
        /// Gets the access to System logs
        /// </summary>
        ISystemLog SystemLog { get; }

        /// <summary>
        /// Gets the access to system units
        /// </summary>
        ISystemUnit SystemUnit { get; }

        /// <summary>
        /// Gets  the monitor of battery and external power
        /// </summary>
        IBatteryExtPowerMonitor BatteryExtPwrMonitor { get; }

        /// <summary>
        /// Gets the temperature monitor
        /// </summary>
        ITemperatureMonitor MBTemperatureAccess { get; }

        /// <summary>
        /// Gets temperature monitor with check points
        /// </summary>
        Func<ITempCheckPointsMonitor> CreateTempCheckPointMonitor { get; }

        /// <summary>
        /// Gets the event log manager
        /// </summary>
        IEventLogManager EventLogManager { get; }

        /// <summary>
        /// Gets the lcd brightness
        /// </summary>
        ILCDBrightness LCDBrightness { get; }

        /// <summary>
        /// Gets the system time
        /// </summary>
        ITime SystemTime { get; }

        /// <summary>
        /// Gets the volume
        /// </summary>
        IVolume Volume { get; }

        /// <summary>
        /// Gets the save recall 
        /// </summary>
        ISaveRecallHandler SaveRecallHandler { get; }

        /// <summary>
        /// Gets the self test 
        /// </summary>
        ISelfTest SelfTest { get; }

        /// <summary>
        /// Gets the power manager
        /// </summary>
        IPowerManager PowerManager { get; }

        /// <summary>
        /// Gets debug device
        /// </summary>
        IDebug Debug { get; }

        /// <summary>
        /// Gets the GPS monitor
        /// </summary>
        IGPSMonitor GpsMonitor { get; }

        /// <summary>
        /// Gets Ethernet resource
        /// </summary>
        IEthernetAccess Ethernet { get; }

        /// <summary>
        /// Gets the Manager of Fan
        /// </summary>
        IFanControl FanManager { get; }

        /// <summary>
        /// Gets External Reference STL
        /// </summary>
        IExternalReference ExtReference { get; }

        /// <summary>
        /// Gets external sensor resource
        /// </summary>
        IExternalSensor ExtSensor { get; }

        /// <summary>
        /// Gets External storage handler
        /// </summary>
        IExternalStorage ExtStorage { get; }

        /// <summary>
        /// Gets the vna USB device
        /// </summary>
        IVnaDevice USBVna { get; }

        /// <summary>
        /// Gets the SCPI service
        /// </summary>
        ISCPIService SCPIService { get; }

        /// <summary>
        /// Disable all service instances exposed by this service object, but only the service instances that are Disable-able.
        /// </summary>
        void DisableAllServices();

        /// <summary>
        /// Enable all service instances exposed by this service object, but only the service instances that are enable-able.
        /// </summary>
        void EnableAllServices();
    }
}
