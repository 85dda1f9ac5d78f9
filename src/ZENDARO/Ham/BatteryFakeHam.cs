/*
 * Simulates a battery behind the IBatteryHam interface. Each reading comes from a field that the
 * matching settable property writes, so tests can stage values and read them back through the Read
 * and Is methods. Charge starts at a random 0 to 99 and lives in one field shared by ChargeLevel
 * and RelativeCharge. When BGUITestMode is on, each ReadRelativeCharge call moves the charge one
 * step. It steps up while the charger is enabled, and down while the charger is disabled and the
 * injected external-power source reports none, so repeated polling animates a charge or a drain.
 */
using System;

namespace ZENDARO.Ham
{
    /// <summary>
    /// battery mock class
    /// </summary>
    public class BatteryFakeHam : IBatteryHam
    {
        /// <summary>
        /// Reported by IsBatteryPresent and required for the charge to move in test mode; the
        /// constructor sets it to true.
        /// </summary>
        private bool connection;
        private bool chargerEnabled;
        private bool bChargingFault;
        /// <summary>
        /// Percentage shared by ChargeLevel and RelativeCharge. ReadRelativeCharge keeps it within
        /// 0 to 100 when it steps it, but the setters store any value as given.
        /// </summary>
        private int chargeLevel;

        /// <summary>
        /// Queried only by ReadRelativeCharge, and only after the other drain conditions hold, so
        /// any side effect of the query happens at most once per read.
        /// </summary>
        private IExtPowerHam extPwrHam;

        /// <summary>
        /// When false, ReadRelativeCharge returns the stored charge without changing it.
        /// </summary>
        private bool bGUITestMode;

        /// <summary>
        /// These fields stay at zero or false until set through their properties, and each Read
        /// method returns them exactly as stored.
        /// </summary>
        float temperature;
        int voltage;
        int current;
        int absoluteCharge;
        int time2Empty;
        int cycleCount;
        int designCapacity;
        int fullChargeCapacity;
        int remainingCapacity;
        int statusRegister;
        bool calibrated;

        public BatteryFakeHam(IExtPowerHam extPwrHam)
        {
            this.extPwrHam = extPwrHam;
            connection = true;
            Random rand = new Random();
            // Random.Next excludes its upper bound, so the start value is 0 to 99 and
            // HasChargingStopped stays false until the charge reaches 100.
            chargeLevel = rand.Next(0, 100);
        }

        public bool BGUITestMode
        {
            get { return bGUITestMode; }
            set { bGUITestMode = value; }
        }

        public bool Connection
        {
            get { return connection; }
            set { connection = value; }
        }
        public bool BChargingFault
        {
            get { return bChargingFault; }
            set { bChargingFault = value; }
        }
        public int ChargeLevel
        {
            get { return chargeLevel; }
            set { chargeLevel = value; }
        }

        public bool ChargerEnabled
        {
            get { return chargerEnabled; }
            set { chargerEnabled = value; }
        }

        public float Temperature
        {
            get
            {
                return temperature;
            }
            set
            {
                temperature = value;
            }
        }
        public int Voltage
        {
            get
            {
                return voltage;
            }
            set
            {
                voltage = value;
            }
        }
        public int Current
        {
            get
            {
                return current;
            }
            set
            {
                current = value;
            }
        }
        public int RelativeCharge
        {
            get
            {
                return chargeLevel;
            }
            set
            {
                chargeLevel = value;
            }
        }
        public int AbsoluteCharge
        {
            get
            {
                return absoluteCharge;
            }
            set
            {
                absoluteCharge = value;
            }
        }
        public int Time2Empty
        {
            get
            {
                return time2Empty;
            }
            set
            {
                time2Empty = value;
            }
        }
        public int CycleCount
        {
            get
            {
                return cycleCount;
            }
            set
            {
                cycleCount = value;
            }
        }
        public int DesignCapacity
        {
            get
            {
                return designCapacity;
            }
            set
            {
                designCapacity = value;
            }
        }
        public int FullChargeCapacity
        {
            get
            {
                return fullChargeCapacity;
            }
            set
            {
                fullChargeCapacity = value;
            }
        }
        public int RemainingCapacity
        {
            get
            {
                return remainingCapacity;
            }
            set
            {
                remainingCapacity = value;
            }
        }
        public int StatusRegister
        {
            get
            {
                return statusRegister;
            }
            set
            {
                statusRegister = value;
            }
        }
        public bool Calibrated
        {
            get
            {
                return calibrated;
            }
            set
            {
                calibrated = value;
            }
        }
        public bool IsBatteryPresent()
        {
            return connection;
        }

        public bool HasChargingStopped()
        {
            // Only exactly 100 counts, so a value above 100 set through a setter reports charging
            // as not stopped.
            if (chargeLevel == 100)
                return true;
            return false;
        }

        public bool IsChargingFault()
        {
            return bChargingFault;
        }

        public float ReadTemperature()
        {
            return temperature;
        }

        public int ReadVoltage()
        {
            return voltage;
        }

        public int ReadCurrent()
        {
            return current;
        }

        public int ReadRelativeCharge()
        {
            if (bGUITestMode)
            {
                // Charging step: 42 becomes 43 and 43 is returned. At 100 this branch is skipped,
                // and the drain branch also fails because the charger is enabled, so 100 is held.
                if (connection && chargerEnabled && chargeLevel < 100)
                {
                    ++chargeLevel;
                }
                else
                    if (connection && !chargerEnabled &&
                        chargeLevel > 0 && !extPwrHam.IsExtPowerPresent())
                {
                    // A drain starting at 100 reports the pre-decrement 100 for this read while
                    // storing 99.
                    if (chargeLevel == 100)
                    {
                        --chargeLevel;
                        return 100;
                    }
                    // Otherwise the lowered value is returned, e.g. 50 becomes 49 and 49 is
                    // returned. The guard requiring a value above 0 stops the drain at 0.
                    --chargeLevel;
                }
            }
            return chargeLevel;
        }

        public int ReadAbsoluteCharge()
        {
            return absoluteCharge;
        }

        public int ReadTime2Empty()
        {
            return time2Empty;
        }

        public int ReadCycleCount()
        {
            return cycleCount;
        }

        public int ReadDesignCapacity()
        {
            return designCapacity;
        }

        public int ReadFullChargeCapacity()
        {
            return fullChargeCapacity;
        }

        public int ReadRemainingCapacity()
        {
            return remainingCapacity;
        }

        public int ReadStatusRegister()
        {
            return statusRegister;
        }

        public bool IsCalibrated()
        {
            return calibrated;
        }

        public void WakeBattery()
        {
            throw new NotImplementedException();
        }


        public int NumOfBattery
        {
            // Fixed at 2, whatever the state of this instance.
            get { return 2; }
        }

        public int BatteryCount
        {
            get { throw new NotImplementedException(); }
        }

        #region IBatteryHam Members


        public bool IsCharging
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsTempFault
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsBatteryFault
        {
            get { throw new NotImplementedException(); }
        }

        public ISingleBatteryHam this[int key]
        {
            get { throw new NotImplementedException(); }
        }

        #endregion
    }
}
