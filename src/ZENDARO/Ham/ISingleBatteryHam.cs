/*
 * Read-only status of one battery, as yielded by the IBatteryHam indexer. It gives installed,
 * charging and fault flags and integer readings for charge, capacity, temperature, voltage,
 * current and cycle count, plus status, calibration, serial number and date fields.
 */
using ZENDARO.Core.Ham;

namespace ZENDARO.Ham
{
    public interface ISingleBatteryHam
    {
        bool IsInstalled { get; }
        bool IsCharging { get; }
        bool IsFault { get; }
        int RemainingCapacity { get; }
        int Temperature { get; }
        int Voltage { get; }
        int Current { get; }
        int RelativeCharge { get; }
        int AbsoluteCharge { get; }
        int TimeToEmpty { get; }
        int CycleCount { get; }
        int MaxErrors { get; }
        int FullChargeCapacity { get; }
        int DesignCapacity { get; }
        int BatteryStatus { get; }
        int BatteryCal { get; }
        int BatterySerialNumber { get; }
        int BatteryMfgDate { get; }
    }
}
