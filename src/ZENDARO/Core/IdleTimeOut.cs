using Microsoft.Win32;

namespace ZENDARO.Core
{
    /// <summary>
    /// The power manager's user idle timeouts, in seconds, kept under the power manager's
    /// Timeouts key: one for external (AC) power and one for battery power.
    /// </summary>
    public static class IdleTimeOut
    {
        private const string TimeoutsKey = @"System\CurrentControlSet\Control\Power\Timeouts";

        public static void SetPowerACUserIdle(int seconds)
        {
            SetTimeout("ACUserIdle", seconds);
        }

        public static void SetPowerBatUserIdle(int seconds)
        {
            SetTimeout("BattUserIdle", seconds);
        }

        private static void SetTimeout(string name, int seconds)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(TimeoutsKey))
            {
                key.SetValue(name, seconds, RegistryValueKind.DWord);
            }
        }
    }
}
