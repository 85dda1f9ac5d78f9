/*
 * Wraps one SimpleBatteryControl as an IBattery. It returns that same object as its control, its
 * info and the timer handler the monitor polls, so all three views share a single state.
 */
namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    internal class SystemBattery : IBattery,IWithTimer
    {
        private SimpleBatteryControl battery;

        internal SystemBattery(SimpleBatteryControl theBattery)
        {
            battery = theBattery;
        }

        #region IBattery Members

        public ITimerHandler TimerHandler
        {
            get { return battery; }
        }

        public IBatteryControl BatteryControl
        {
            get { return battery; }
        }

        public IBatteryDiagnostics Diagnostics
        {
            get { throw new System.NotImplementedException(); }
        }

        public IBatteryInfo BatteryInfo
        {
            get { return battery; }
        }

        #endregion
    }
}
