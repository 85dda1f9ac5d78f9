/*
 * Holds a single public, writable static size value of 40.
 */
namespace SonicHWLib.Sonic_RFVna
{
    public static class BatteryPowerMonitor
    {
        public static int SIZEOF_POWER_MONITOR_STRUCT = 40;
    }
}
