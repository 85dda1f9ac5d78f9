/*
 * Builder that stores the HAM system, message queue and system control given through the chained
 * With calls, then uses them to create service parts. The Create methods read these stored fields,
 * so WithHAM and WithMessageQueue must run before them. It owns one lazily created SystemServices
 * object, and BuildEventLogs fills that object with the event log manager when configuration
 * enables it.
 */
using System.Collections.Generic;
using ZENDARO.Core;
using ZENDARO.Core.MessageQueues;
using ZENDARO.SysServices.EventLogs;
using ZENDARO.Ham;
using ZENDARO.Configurable;
using ZENDARO.SysServices.BatteryExtPowerMonitors;
using ZENDARO.SysServices.TemperatureMonitor;
using ZENDARO.SysServices.TemperatureMonitors;

namespace ZENDARO.SysServices.Factory
{
    internal partial class SystemServiceBuilder : ISystemServiceBuilder
    {
        private ISonicHamSystem _sysHam;
        private IRawMessageQueue _messageQueue;
        private ISystemControl _systemControl;
        private static ISystemServiceBuilder _instance;
        private SystemServices _systemServices;

        public static ISystemServiceBuilder Instance
        {
            // The builder is created on first access and then reused, so every caller shares the
            // same stored dependencies.
            get { return _instance ?? (_instance = new SystemServiceBuilder()); }
        }
        internal SystemServices SystemServices
        {
            get { return _systemServices ?? (_systemServices = new SystemServices()); }
        }

        #region ISystemServiceBuilder Members

        public ISystemServiceBuilder WithAppName(string appName)
        {
            // The name is accepted so the call can be chained, but it is not stored.
            return this;
        }

        public ISystemServiceBuilder WithHAM(ISonicHamSystem systemHam)
        {
            _sysHam = systemHam;
            return this;
        }

        public ISystemServiceBuilder WithMessageQueue(IRawMessageQueue messageQueue)
        {
            _messageQueue = messageQueue;
            return this;
        }

        public ISystemServiceBuilder WithSystemControl(ISystemControl systemControl)
        {
            _systemControl = systemControl;
            return this;
        }

        public IEventLogManager BuildEventLogs()
        {
            if (SysServicesConfigurable.EventLog)
            {
                SystemServices.EventLogManager = ZENDAROEventLogManager.Instance();
                return SystemServices.EventLogManager;
            }
            // When configuration disables event logging, callers get null and the manager on
            // SystemServices is left unchanged.
            return null;
        }
        private IBatteryExtPowerMonitor CreateBatteryExtPwrMonitor()
        {
            var batteryControl = new SimpleBatteryControl(_sysHam, 10, 2);
            batteryControl.RawMessageQueue = _messageQueue;
            var systemBattery = new SystemBattery(batteryControl);
            // The system battery is entry 0, followed by one diagnostics entry per configured
            // battery index, so a maximum of 2 gives a list of 3 items.
            var batteries = new List<IBattery>();
            batteries.Add(systemBattery);
            for (var i = 0; i < SysServicesConfigurable.MaxNumberOfBatteries; i++)
            {
                batteries.Add(new BatteryDiagnostics(_sysHam, i));
            }

            var extPwrMonitor = new BatteryExtPowerMonitorImpl(batteryControl, batteries, 30000);
            // The monitor is handed back with polling switched off, so the caller has to turn it
            // on to get polling.
            extPwrMonitor.PollingEnabled = false;
            return extPwrMonitor;
        }

        public ITemperatureMonitor CreateMBTemperatureMonitor()
        {
            // This dereferences _sysHam, so WithHAM must have been called with a non-null system
            // first.
            return new MBTemperatureMonitor(_sysHam.Temperature, 60000);
        }

        #endregion
    }
}
