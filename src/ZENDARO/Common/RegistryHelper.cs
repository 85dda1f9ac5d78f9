using System;
using System.Collections.Generic;
using Microsoft.Win32;
using ZENDARO.Common.Extensions;

namespace ZENDARO.Common
{
    /// <summary>
    /// Reads the instrument's state from the registry. Windows CE lists every loaded stream driver
    /// under HKLM\Drivers\Active\&lt;n&gt;: "Name" is its port ("COM5:"), "Key" the driver's own key
    /// under HKLM, whose last part names the device type ("GPS", "PowerSensor"), and "DeviceID" the
    /// identity the device reported (the sensor's model number).
    /// </summary>
    public static class RegistryHelper
    {
        private const string ActiveDriversKey = @"Drivers\Active";

        private static readonly Dictionary<DeviceType, string> DriverNames = new Dictionary<DeviceType, string>
        {
            { DeviceType.GPS, "GPS" },
            { DeviceType.PowerSensor, "PowerSensor" }
        };

        /// <summary>
        /// True when HKLM\HARDWARE "HeadlessMode" is set (the instrument runs without a display).
        /// </summary>
        public static bool IsHeadlessMode()
        {
            return IsFlagSet("HeadlessMode");
        }

        /// <summary>
        /// True when the touch screen has been calibrated (HKLM\HARDWARE\DEVICEMAP\TOUCH
        /// "CalDataValid" set).
        /// </summary>
        public static bool TouchCalDataValid()
        {
            return IsFlagSet("CalDataValid");
        }

        /// <summary>
        /// The port and identity of the active driver of the given device type, or null when no
        /// such device is attached.
        /// </summary>
        public static PortInfo? GetComPortInfoFromRegistry(DeviceType deviceType)
        {
            string driverName;
            if (!DriverNames.TryGetValue(deviceType, out driverName))
                return null;
            using (var active = Registry.LocalMachine.OpenSubKey(ActiveDriversKey, false))
            {
                if (active == null)
                    return null;
                foreach (var entryName in active.GetSubKeyNames())
                {
                    using (var entry = active.OpenSubKey(entryName, false))
                    {
                        var key = entry == null ? null : entry.GetValue("Key") as string;
                        var port = entry == null ? null : entry.GetValue("Name") as string;
                        if (key == null || port == null)
                            continue;
                        var driver = key.TrimEnd('\\');
                        driver = driver.Substring(driver.LastIndexOf('\\') + 1);
                        if (!string.Equals(driver, driverName, StringComparison.OrdinalIgnoreCase))
                            continue;
                        return new PortInfo { PortName = port.TrimEnd(':'), DeviceID = entry.GetValue("DeviceID") as string ?? string.Empty };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when a driver of the given device type is active.
        /// </summary>
        public static bool RegistryIndicatesConnection(DeviceType deviceType)
        {
            return GetComPortInfoFromRegistry(deviceType) != null;
        }

        private static bool IsFlagSet(string name)
        {
            object value;
            return Registry.LocalMachine.GetRegistry(name, out value) && Convert.ToInt32(value) != 0;
        }
    }
}
