
/*
 * Exposes an ITimerHandler through a single read-only property.
 */
namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    internal interface IWithTimer
    {
        ITimerHandler TimerHandler { get; }
    }
}
