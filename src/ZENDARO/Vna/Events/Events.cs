/*
 * Event argument types that carry results to subscribers: the status at the end of a calibration,
 * a zeroing pass/fail flag, and a power-monitor snapshot. The power arguments copy the battery
 * summary at construction and keep the battery source so single batteries can be read later.
 */
using System;
using ZENDARO.VnaApp;

namespace ZENDARO.Vna.Events
{
    public class EndCalEventArgs : EventArgs
    {
        public EndCalEventArgs(ZENDARO.VnaApp.VnaEnum.CalStatus calStatus)
        {
            CalStatus = calStatus;
        }

        public ZENDARO.VnaApp.VnaEnum.CalStatus CalStatus { get; private set; }
    }

    public class ZeroingCompletedEventArgs : EventArgs
    {
        public ZeroingCompletedEventArgs (bool zeroingResult)
        {
            ZeroingResult = zeroingResult;
        }

        public bool ZeroingResult { get; private set; }
    }

    public class PowerMonitorStatusChangeEventArgs : EventArgs
    {
        public int ChargeLevel { get; private set; }
        public bool IsCharging { get; private set; }
        public bool IsTempFault { get; private set; }
        public bool IsBatteryFault { get; private set; }
        public int NumOfBattery { get; private set; }
        
        /// <summary>
        /// Goes to the stored battery source on every read, not to the values copied at
        /// construction.
        /// </summary>
        public ZENDARO.Ham.ISingleBatteryHam this[int key]
        {
            get { return BatteryHam[key]; }
        }

        public bool IsExtPwrFault {get;private set;} 
        public bool IsExtPwrPresent {get;private set;}
        
        internal ZENDARO.Ham.IBatteryHam BatteryHam { get; private set; }

        public PowerMonitorStatusChangeEventArgs(ZENDARO.Ham.IBatteryHam BatteryHam, bool isExtPowerFault, bool isExtPowerPresent)
        {
            // The summary values are read once here, so a null battery source throws at this line.
            ChargeLevel = BatteryHam.ChargeLevel;
            IsCharging = BatteryHam.IsCharging;
            IsTempFault = BatteryHam.IsTempFault;
            IsBatteryFault = BatteryHam.IsBatteryFault;
            NumOfBattery = BatteryHam.NumOfBattery;

            this.BatteryHam = BatteryHam;
            IsExtPwrFault = isExtPowerFault;
            IsExtPwrPresent = isExtPowerPresent;
        }

    }
}
