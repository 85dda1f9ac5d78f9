/*
 * Reports the batteries, their count and the external power source. It also exposes a polling rate
 * in milliseconds and a switch that turns polling on or off.
 */
using System.Collections.Generic;

namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    public interface IBatteryExtPowerMonitor
    {
        int NumOfBattery
        {
            get;
        }

        IExtPower ExtPwr
        {
            get;
        }

        List<IBattery> Batteries
        {
            get;
        }

        int PollingRateInMs
        {
            get;
            set;
        }

        bool PollingEnabled
        {
            get;
            set;
        }

    }
}
