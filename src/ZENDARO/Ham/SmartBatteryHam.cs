/*
 * Wraps one smart battery, combining the detailed readings from a SmartBatteryInfoStruct with the
 * charging and fault bits of power monitor slot 1. The constructor builds a list with one entry,
 * and every property reads entry 0 directly instead of looping. Each answer follows the same rules
 * SimpleBatteryHam applies to a single battery. BatteryCount is always 1, even when the battery is
 * not installed, so only index 0 is valid for the indexer.
 */
using System;
using System.Collections.Generic;
using SonicHWLib;
using SonicVnaCommon = SonicHWLib.SonicVnaCommon;

namespace ZENDARO.Ham
{
    class SmartBatteryHam : IBatteryHam
    {
        private List<ISingleBatteryHam> batteries;

        internal SmartBatteryHam(SonicVnaCommon.PowerMonitorStruct pmStruct, SmartBatteryInfoStruct smartBattery)
        {
            batteries = new List<ISingleBatteryHam>();
            // The installed state comes from the smart battery info, but charging and fault come
            // from power monitor slot 1, so one entry mixes two sources.
            batteries.Add(new SingleBatteryHam
            {
                IsInstalled = Convert.ToBoolean(smartBattery.Installed),
                IsCharging = Convert.ToBoolean(pmStruct.Batt1Charging), //from PM
                IsFault = Convert.ToBoolean(pmStruct.Batt1Fault),  // from PM

                RemainingCapacity = smartBattery.RemainingCapacity,
                Temperature = smartBattery.Temperature,
                Voltage = smartBattery.Voltage,
                Current = smartBattery.Current,
                RelativeCharge = smartBattery.RelativeCharge,
                AbsoluteCharge = smartBattery.AbsoluteCharge,
                TimeToEmpty = smartBattery.TimeToEmpty,
                CycleCount = smartBattery.CycleCount,
                MaxErrors = smartBattery.MaxErrors,
                FullChargeCapacity = smartBattery.FullChargeCapacity,
                DesignCapacity = smartBattery.DesignCapacity,
                BatteryStatus = smartBattery.BatteryStatus,
                BatteryCal = smartBattery.BatteryCal,
                BatterySerialNumber = smartBattery.BatterySerialNumber,
                BatteryMfgDate = smartBattery.BatteryMfgDate
            });
        }

        // public helpers
        public int ChargeLevel
        {
            // Uses RemainingCapacity as the charge level; RelativeCharge and AbsoluteCharge are
            // not used here.
            get { return batteries[0].RemainingCapacity; }
        }

        public bool IsCharging
        {
            get { return batteries[0].IsCharging; }
        }

        public bool IsTempFault
        {
            get
            {
                bool fault = false;
                // Same split as SimpleBatteryHam: a fault while charging is a temperature fault,
                // and a fault while not charging is a battery fault.
                if (batteries[0].IsCharging && batteries[0].IsFault) fault = true;

                return fault;
            }
        }

        public bool IsBatteryFault
        {
            get
            {
                bool fault = false;
                if (!batteries[0].IsCharging && batteries[0].IsFault) fault = true;

                return fault;
            }
        }

        public int NumOfBattery
        {
            // Gives 0 or 1, while BatteryCount stays 1 either way.
            get { return batteries[0].IsInstalled ? 1 : 0; }
        }

        public int BatteryCount
        {
            get { return batteries.Count; }
        }

        public ISingleBatteryHam this[int key]
        {
            get { return batteries[key]; }
        }
    }
}
