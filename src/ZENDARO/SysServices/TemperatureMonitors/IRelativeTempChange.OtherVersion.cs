/*
 * Pairs a settable delta temperature with a temperature reader and an event carrying a float.
 */
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.SysServices.TemperatureMonitors
{
    public interface IRelativeTempChange
    {
        float DeltaTemperature { get; set; }

        float GetTemperature();

        event EventHandler<OneParamEventArg<float>> DeltaTemperatureChangedEvent;
    }
}
