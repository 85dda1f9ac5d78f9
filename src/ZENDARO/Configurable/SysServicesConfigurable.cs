using System.Xml.Schema;
using ZENDARO.Common.Parameters;
using OptionManager;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;

namespace ZENDARO.Configurable
{
    /// <summary>
    /// SysServicesConfigurable
    /// </summary>
    public class SysServicesConfigurable
    {
        /// <summary>
        /// Exclude Sensitive Information
        /// </summary>
        public const bool ExcludeSensitiveInformation = false; // Please set true only for Beta Release

        /// <summary>
        /// These flags are fixed when the type is first used, and the private setters keep them
        /// read-only from outside.
        /// </summary>
        static SysServicesConfigurable()
        {
            BatteryMonitor = false;
            EventLog = true;
            TemperatureMonitor = false;
            USBConnectivity = false;
            SCPIsupport = true;
            // The maximum number of batteries is set here and is independent of the BatteryMonitor
            // flag.
            MaxNumberOfBatteries = 2;
        }

        /// <summary>
        /// Flag to enable BatteryMonitor.
        /// </summary>
        public static bool BatteryMonitor { get; private set; }

        /// <summary>
        /// Flag to Enable the Event Log
        /// </summary>
        public static bool EventLog { get; private set; }

        /// <summary>
        /// Maximum number of batteries can be installed
        /// </summary>
        public static int MaxNumberOfBatteries { get; private set; }

        /// <summary>
        /// Flag to enable temperature monitoring
        /// </summary>
        public static bool TemperatureMonitor { get; private set; }

        /// <summary>
        /// Flag to enable USBConnectivity.
        /// </summary>
        public static bool USBConnectivity { get; private set; }

        /// <summary>
        /// Flag to enable SCPI support
        /// </summary>
        public static bool SCPIsupport { get; private set; }
    }
}
