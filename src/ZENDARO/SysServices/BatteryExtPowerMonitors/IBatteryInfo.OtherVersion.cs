/*
 * Declares a read-only battery view made of a connection state, a charge status and an integer
 * charge level. Each of these comes with an event whose one-parameter argument carries the new
 * value.
 */
using System;
using ZENDARO.Common.Events;
using SSEnum = ZENDARO.SysServices.SysServicesEnumerations;
namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    public interface IBatteryInfo
    {
        SSEnum.ConnectionEnum Connection { get; }

        SSEnum.BattChargeStatusEnum ChargeStatus { get; }

        int ChargeLevel { get; }

        event EventHandler<OneParamEventArg<SSEnum.ConnectionEnum>> ConnectionEvent;

        event EventHandler<OneParamEventArg<SSEnum.BattChargeStatusEnum>>
            ChargeStatusEvent;

        event EventHandler<OneParamEventArg<int>> ChargeLevelChangedEvent;

        /// <summary>
        /// The limit event carries a warning enum rather than the level, so a handler that needs
        /// the number reads ChargeLevel back.
        /// </summary>
        event EventHandler<OneParamEventArg<SSEnum.BattWarningEnum>> ChargeLevelLimitEvent;
    }
}
