/*
 * Gathers the system services into one object that the rest of the program reaches through
 * ISystemServices. Every property has an internal setter, so only code in this assembly can assign
 * it. Besides holding the services, the class offers two methods that switch the hardware polling
 * of the battery/external power monitor and of the main board temperature monitor off and on
 * together.
 */
using System;
using ZENDARO.Core.Interfaces.SysServices;
using ZENDARO.Core.Interfaces.SysServices.ExternalSensor;
using ZENDARO.Core.Interfaces.SysServices.ExternalStorage;
using ZENDARO.Core.Interfaces.SysServices.GPS;
using ZENDARO.Core.Interfaces.SysServices.HidControl;
using ZENDARO.Core.Interfaces.SysServices.NetworkConectivity;
using ZENDARO.Core.Interfaces.SysServices.USBDevices;
using ZENDARO.SysServices.BatteryExtPowerMonitors;
using ZENDARO.SysServices.Diagnostics;
using ZENDARO.SysServices.EventLogs;
using ZENDARO.SysServices.ExternalReference;
using ZENDARO.SysServices.FanMonitor;
using ZENDARO.SysServices.LCDBrightness;
using ZENDARO.SysServices.PowerManagement;
using ZENDARO.SysServices.SaveRecall;
using ZENDARO.SysServices.SystemClock;
using ZENDARO.SysServices.SystemLogs;
using ZENDARO.SysServices.SystemUnits;
using ZENDARO.SysServices.TemperatureMonitors;
using ZENDARO.SysServices.VolumeControl;

namespace ZENDARO.SysServices.Factory
{
    /// <summary>
    /// Holds the system services the builder makes. Of them, the battery and external power
    /// monitor and the main board temperature monitor poll the hardware on their own; they are
    /// the ones that can be disabled and enabled as a whole.
    /// </summary>
    internal class SystemServices : ISystemServices
    {
        public IHidController HidController { get; internal set; }

        public ISystemLog SystemLog { get; internal set; }

        public ISystemUnit SystemUnit { get; internal set; }

        public IBatteryExtPowerMonitor BatteryExtPwrMonitor { get; internal set; }

        public ITemperatureMonitor MBTemperatureAccess { get; internal set; }

        /// <summary>
        /// This is a factory rather than an instance: callers invoke the delegate to get a
        /// checkpoint monitor when they need one. It is null until it is assigned.
        /// </summary>
        public Func<ITempCheckPointsMonitor> CreateTempCheckPointMonitor { get; internal set; }

        public IEventLogManager EventLogManager { get; internal set; }

        public ILCDBrightness LCDBrightness { get; internal set; }

        public ITime SystemTime { get; internal set; }

        public IVolume Volume { get; internal set; }

        public ISaveRecallHandler SaveRecallHandler { get; internal set; }

        public ISelfTest SelfTest { get; internal set; }

        public IPowerManager PowerManager { get; internal set; }

        public IDebug Debug { get; internal set; }

        public IGPSMonitor GpsMonitor { get; internal set; }

        public IEthernetAccess Ethernet { get; internal set; }

        public IFanControl FanManager { get; internal set; }

        public IExternalReference ExtReference { get; internal set; }

        public IExternalSensor ExtSensor { get; internal set; }

        public IExternalStorage ExtStorage { get; internal set; }

        public IVnaDevice USBVna { get; internal set; }

        public ISCPIService SCPIService { get; internal set; }

        public void DisableAllServices()
        {
            // Both monitors must be assigned before this is called. If either is still null the
            // call throws a NullReferenceException, and a null battery monitor also leaves
            // temperature polling running.
            BatteryExtPwrMonitor.PollingEnabled = false;
            MBTemperatureAccess.DisableTemperaturePolling();
        }

        public void EnableAllServices()
        {
            // This mirrors DisableAllServices in the same order. The battery monitor is switched
            // through its property, the temperature monitor through a method call.
            BatteryExtPwrMonitor.PollingEnabled = true;
            MBTemperatureAccess.EnableTemperaturePolling();
        }
    }
}
