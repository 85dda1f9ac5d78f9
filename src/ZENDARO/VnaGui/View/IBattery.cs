/*
 * Declares battery and external power status for display: battery count and level as strings,
 * power, charging and warning flags, and a fault state. It also has one update event and a notify
 * method named for it.
 */
using System;
using ZENDARO.SysServices;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaGui.View
{
    public interface IBattery
    {
        string NumOfBattery { get; set; }

        string BatteryLevel { get; set; }

        bool PowerConnected { get; set; }

        bool IsCharging { get; set; }

        bool BatteryLowWarning { get; set; }

        bool BatteryLevelCritical { get; set; }

        GuiEnum.FaultState BatteryFaultState { get; set; }
        
        event EventHandler BattExtPwrInfoUpdatedEvent;

        void NotifyBattExtPwrInfoUpdated();
    }
}
