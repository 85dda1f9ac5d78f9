namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    /// <summary>
    ///  Provides an interface for managing a timer used for polling the battery BSR and external power supply
    /// </summary>
    public interface ITimerHandler
    {
        /// <summary>
        /// The callback to be fired when the timer is triggered
        /// </summary>
        void TimerCallBack();
    }
}
