/*
 * Combines settable upper and lower temperature limits and a hysteresis value with a temperature
 * reader. A warning event carries the temperature and a warning enum value.
 */
using System;
using ZENDARO.Common.Events;
using SSEnum = ZENDARO.SysServices.SysServicesEnumerations;

namespace ZENDARO.SysServices.TemperatureMonitors
{
    public interface IAbsoluteTempChange
    {
        float UpperTemperatureLimit { get; set; }

        float LowerTemperatureLimit { get; set; }

        float LimitHysteresis { get; set; }

        float GetTemperature();

        event EventHandler<TwoParamEventArgs<float, SSEnum.TempWarningEnum>>
                WarningTemperatureEvent;
    }
}
