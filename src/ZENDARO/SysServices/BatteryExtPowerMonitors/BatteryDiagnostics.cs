/*
 * Reads the diagnostic values of one battery, chosen by its index, in two ways. The Read* methods
 * and IsCalibrated query the system hardware layer on every call and return a fresh value. The
 * properties instead hold a snapshot, which changes only when TriggerBatteryStatusUpdate copies it
 * from a battery layer that the caller supplies. Through IBattery the object hands itself out as
 * its own diagnostics.
 */
using ZENDARO.Ham;

namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    internal class BatteryDiagnostics : IBattery, IBatteryDiagnostics
    {
        /// <summary>
        /// Source for the live Read* queries. Each query calls GetBatteryInfo_Manufacturing again,
        /// so values read by two separate calls may come from different readings.
        /// </summary>
        private readonly ISonicHamSystem sysHam;
        /// <summary>
        /// Index of this battery in the battery layer, used both for the live reads and for the
        /// snapshot copy.
        /// </summary>
        private readonly int batteryNum;

        internal BatteryDiagnostics(ISonicHamSystem sysHam, int batteryNum)
        {
            this.sysHam = sysHam;
            this.batteryNum = batteryNum;
        }

        #region IBatteryDiagnostics Members

        public bool IsCalibrated()
        {
            // Only a BatteryCal value of exactly 1 counts as calibrated; 0, 2 or any other value
            // returns false.
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].BatteryCal == 1;
        }

        public int ReadAbsoluteCharge()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].AbsoluteCharge;
        }

        public int ReadCurrent()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].Current;
        }

        public int ReadCycleCount()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].CycleCount;
        }

        public int ReadDesignCapacity()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].DesignCapacity;
        }

        public int ReadFullChargeCapacity()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].FullChargeCapacity;
        }

        public int ReadRelativeCharge()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].RelativeCharge;
        }

        public int ReadRemainingCapacity()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].RemainingCapacity;
        }

        public bool ReadIsChargingStatus()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].IsCharging;
        }

        public bool ReadIsFaultStatus()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].IsFault;
        }

        public bool ReadIsInstalledStatus()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].IsInstalled;
        }

        public float ReadTemperature()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].Temperature;
        }

        public int ReadTime2Empty()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].TimeToEmpty;
        }

        public int ReadVoltage()
        {
            return sysHam.GetBatteryInfo_Manufacturing()[batteryNum].Voltage;
        }

        /// <summary>
        /// The snapshot properties start at zero or false and keep those defaults until the first
        /// TriggerBatteryStatusUpdate that gets past its index check.
        /// </summary>
        public int RemainingCapacity { get; private set; }

        public bool IsInstalled { get; private set; }

        public bool IsCharging { get; private set; }

        public bool IsFault { get; private set; }

        public int Temperature { get; private set; }

        public int Voltage { get; private set; }

        public int Current { get; private set; }

        public int RelativeCharge { get; private set; }

        public int AbsoluteCharge { get; private set; }

        public int TimeToEmpty { get; private set; }

        public int CycleCount { get; private set; }

        public int MaxErrors { get; private set; }

        public int FullChargeCapacity { get; private set; }

        public int DesignCapacity { get; private set; }

        public int BatteryStatus { get; private set; }

        public int BatteryCal { get; private set; }

        /// <summary>
        /// Unlike the other snapshot values, the serial number and manufacturing date have public
        /// setters, so outside code can overwrite them between updates.
        /// </summary>
        public int BatterySerialNumber { get; set; }

        public int BatteryMfgDate { get; set; }

        #endregion

        #region IBattery Members

        public IBatteryControl BatteryControl
        {
            get { throw new System.NotImplementedException(); }
        }

        public IBatteryDiagnostics Diagnostics
        {
            // Returns this same object, so diagnostics callers reach the Read* methods and the
            // snapshot properties above.
            get { return this; }
        }

        public IBatteryInfo BatteryInfo
        {
            get { throw new System.NotImplementedException(); }
        }

        #endregion

        /// <summary>
        /// The monitor calls this with the layer taken from a SimpleBatteryControl, and it copies
        /// every field for this battery into the snapshot properties. When the index is not below
        /// BatteryCount, for example index 1 with a count of 1, it returns at once and the previous
        /// snapshot stays unchanged.
        /// </summary>
        public void TriggerBatteryStatusUpdate(IBatteryHam batteryHam)
        {
            if (batteryNum >= batteryHam.BatteryCount)
            {
                return;
            }

            RemainingCapacity = batteryHam[batteryNum].RemainingCapacity;
            IsFault = batteryHam[batteryNum].IsFault;
            IsCharging = batteryHam[batteryNum].IsCharging;
            IsInstalled = batteryHam[batteryNum].IsInstalled;
            Temperature = batteryHam[batteryNum].Temperature;
            Voltage = batteryHam[batteryNum].Voltage;
            Current = batteryHam[batteryNum].Current;
            RelativeCharge = batteryHam[batteryNum].RelativeCharge;
            AbsoluteCharge = batteryHam[batteryNum].AbsoluteCharge;
            TimeToEmpty = batteryHam[batteryNum].TimeToEmpty;
            CycleCount = batteryHam[batteryNum].CycleCount;
            MaxErrors = batteryHam[batteryNum].MaxErrors;
            FullChargeCapacity = batteryHam[batteryNum].FullChargeCapacity;
            DesignCapacity = batteryHam[batteryNum].DesignCapacity;
            BatteryStatus = batteryHam[batteryNum].BatteryStatus;
            BatteryCal = batteryHam[batteryNum].BatteryCal;
            BatterySerialNumber = batteryHam[batteryNum].BatterySerialNumber;
            BatteryMfgDate = batteryHam[batteryNum].BatteryMfgDate;
        }
    }
}
