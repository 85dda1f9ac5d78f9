namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
    /// <summary>
    /// This interface provides synchronous functions to read relevant information from the battery
    /// It also provides attributes that can be read asynchrnously
    /// </summary>
    public interface IBatteryDiagnostics
    {
        /// <summary>
        /// Reads temperature of the battery in C
        /// </summary>
        /// <returns>Temperature in C</returns>
        float ReadTemperature();

        /// <summary>
        /// Reads the battery voltage in mV
        /// </summary>
        /// <returns>Battery voltage in mV</returns>
        int ReadVoltage();

        /// <summary>
        /// Reads battery current
        /// </summary>
        /// <returns>Battery current in mAh</returns>
        int ReadCurrent();

        /// <summary>
        /// Reads relative charge level of battery
        /// </summary>
        /// <returns>Relative charge level in percent</returns>
        int ReadRelativeCharge();

        /// <summary>
        /// Reads absolute charge level of battery
        /// </summary>
        /// <returns>Absolute charge level in percent</returns>
        int ReadAbsoluteCharge();

        /// <summary>
        /// Reads time to empty state in minutes
        /// </summary>
        /// <returns>Time to empty state in minutes</returns>
        int ReadTime2Empty();

        /// <summary>
        /// Reads charge/discharge cycle count
        /// </summary>
        /// <returns>Charge/discharge cycle count</returns>
        int ReadCycleCount();

        /// <summary>
        /// Reads battery design capacity in mAh
        /// </summary>
        /// <returns>Design capacity in mAh</returns>
        int ReadDesignCapacity();

        /// <summary>
        /// Reads battery fullcharge capacity in mAh
        /// </summary>
        /// <returns>Fullcharge capacity in mAh</returns>
        int ReadFullChargeCapacity();

        /// <summary>
        /// Reads battery remaining capacity in mAh
        /// </summary>
        /// <returns>Remaining capacity in mAh</returns>
        int ReadRemainingCapacity();

        /// <summary>
        /// Reads battery charging status
        /// </summary>
        /// <returns>Battery charging status</returns>
        bool ReadIsChargingStatus();

        /// <summary>
        /// Reads battery fault status
        /// </summary>
        /// <returns>Battery fault status</returns>
        bool ReadIsFaultStatus();

        /// <summary>
        /// Reads battery installed status
        /// </summary>
        /// <returns>Battery installed status</returns>
        bool ReadIsInstalledStatus();

        /// <summary>
        /// Gets whether the battery is calibrated
        /// </summary>
        /// <returns>True is calibrated, false is not</returns>
        bool IsCalibrated();

        /// <summary>
        /// Gets the remaining capacity in mAh
        /// </summary>
        int RemainingCapacity { get; }
        /// <summary>
        /// Gets true if the battery is installed
        /// </summary>
        bool IsInstalled { get; }
        /// <summary>
        /// Gets true if the battery is being charged
        /// </summary>
        bool IsCharging { get; }
        /// <summary>
        /// Gets true if the battery is faulted
        /// </summary>
        bool IsFault { get; }
        /// <summary>
        /// Gets the battery temperature in degrees C
        /// </summary>
        int Temperature { get; }
        /// <summary>
        /// Gets the battery voltage in mV
        /// </summary>
        int Voltage { get; }
        /// <summary>
        /// Gets the battery current in mAh
        /// </summary>
        int Current { get; }
        /// <summary>
        /// Gets the relative charge in percentage
        /// </summary>
        int RelativeCharge { get; }
        /// <summary>
        /// Gets the absolute charge in percentage
        /// </summary>
        int AbsoluteCharge { get; }
        /// <summary>
        /// Gets the time left in mins before the battery is empty
        /// </summary>
        int TimeToEmpty { get; }
        /// <summary>
        /// Gets the number of charge/discharge cycles the battery has undergone so far
        /// </summary>
        int CycleCount { get; }
        /// <summary>
        /// Gets the maximum errors the battery has undergone
        /// </summary>
        int MaxErrors { get; }
        /// <summary>
        /// Gets the full charge capacity in mAh
        /// </summary>
        int FullChargeCapacity { get; }
        /// <summary>
        /// Gets the battery design capacity in mAh
        /// </summary>
        int DesignCapacity { get; }
        /// <summary>
        /// Gets the raw status register of the battery
        /// </summary>
        int BatteryStatus { get; }
        /// <summary>
        /// Gets the raw calibration data of the battery
        /// </summary>
        int BatteryCal { get; }
        /// <summary>
        /// Gets the battery serial number
        /// </summary>
        int BatterySerialNumber { get; }
        /// <summary>
        /// Gets the battery manufacturer's date
        /// </summary>
        int BatteryMfgDate { get; }
    }
}
