/*
 * Exposes only the external power connection state and an event that carries each new connection
 * value.
 */
using System;
using ZENDARO.Common.Events;
using SSEnum = ZENDARO.SysServices.SysServicesEnumerations;

namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    public interface IExtPower
    {
        SSEnum.ConnectionEnum Connection { get; }

        event EventHandler<OneParamEventArg<SSEnum.ConnectionEnum>> ConnectionEvent;
    }
}
