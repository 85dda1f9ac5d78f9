/*
 * Builds a two-slot battery view from one power monitor reading and answers combined questions
 * about both slots. The constructor copies the installed, charging, fault and percent-remaining
 * values for slot 1 and slot 2 into SingleBatteryHam entries, and the other fields of those
 * entries stay at zero. Each property then loops over both entries. The readings are copied once
 * in the constructor and nothing here refreshes them.
 */
using System;
using System.Collections.Generic;
using SonicHWLib;
using SonicVnaCommon = SonicHWLib.SonicVnaCommon;

namespace ZENDARO.Ham
{
    // No SMBus battery info
    class SimpleBatteryHam : IBatteryHam
    {
        private List<ISingleBatteryHam> batteries;

        internal SimpleBatteryHam(SonicVnaCommon.PowerMonitorStruct pmStruct)
        {
            batteries = new List<ISingleBatteryHam>();
            // Slot 1 is added first, so index 0 of the indexer is battery 1 and index 1 is battery
            // 2.
            batteries.Add(new SingleBatteryHam
            {
                IsInstalled = Convert.ToBoolean(pmStruct.Batt1Installed),
                IsCharging = Convert.ToBoolean(pmStruct.Batt1Charging),
                IsFault = Convert.ToBoolean(pmStruct.Batt1Fault),
                RemainingCapacity = pmStruct.PercentChargeRemaining1
            });

            batteries.Add(new SingleBatteryHam
            {
                IsInstalled = Convert.ToBoolean(pmStruct.Batt2Installed),
                IsCharging = Convert.ToBoolean(pmStruct.Batt2Charging),
                IsFault = Convert.ToBoolean(pmStruct.Batt2Fault),
                RemainingCapacity = pmStruct.PercentChargeRemaining2
            });
        }

        // public helper
        public int ChargeLevel
        {
            get
            {
                int maxCapacity = 0;
                foreach (ISingleBatteryHam b in batteries)
                {
                    // Reports the fuller battery rather than a sum or an average: with 40 and 75
                    // the result is 75, and if no battery is above 0 the result stays 0.
                    if (b.RemainingCapacity > maxCapacity) maxCapacity = b.RemainingCapacity;
                }

                return maxCapacity;
            }
        }

        public bool IsCharging
        {
            get
            {
                bool chg = false;
                foreach (ISingleBatteryHam b in batteries)
                {
                    if (b.IsCharging) { chg = true; break; }
                }

                return chg;
            }
        }

        public bool IsTempFault
        {
            get
            {
                bool fault = false;
                foreach (ISingleBatteryHam b in batteries)
                {
                    // A fault flagged while charging counts as a temperature fault. The same flag
                    // while not charging counts toward IsBatteryFault instead, so one battery
                    // never sets both.
                    if (b.IsCharging && b.IsFault)
                    {
                        fault = true;
                        break;
                    }
                }

                return fault;
            }
        }

        public bool IsBatteryFault
        {
            get
            {
                bool fault = false;
                foreach(ISingleBatteryHam b in batteries)
                {
                    if (!b.IsCharging && b.IsFault)
                    {
                        fault = true;
                        break;
                    }
                }

                return fault;
            }
        }

        public int NumOfBattery
        {
            get
            {
                int installedCount = 0;
                foreach(ISingleBatteryHam b in batteries)
                {
                    // Counts only the slots that report a battery installed, so the result can be
                    // lower than BatteryCount.
                    if (b.IsInstalled) installedCount++;
                }

                return installedCount;
            }
        }

        public int BatteryCount
        {
            // Always 2, because the constructor adds both slots whether or not a battery is
            // installed.
            get { return batteries.Count; }
        }

        public ISingleBatteryHam this[int key]
        {
            get { return batteries[key]; }
        }
    }
}
