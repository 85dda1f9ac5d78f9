/*
 * Declares one parameterless callback, TimerCallBack, for implementers to run when invoked.
 */
namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    public interface ITimerHandler
    {
        void TimerCallBack();
    }
}
