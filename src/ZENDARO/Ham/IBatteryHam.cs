/*
 * Read-only battery summary: pack-wide charge and fault flags, plus an integer indexer yielding
 * one ISingleBatteryHam per battery.
 */
using ZENDARO.Core.Ham;

namespace ZENDARO.Ham
{
    public interface IBatteryHam
    {
        int ChargeLevel { get; }
        bool IsCharging { get; }
        bool IsTempFault { get; }
        bool IsBatteryFault { get; }
        int NumOfBattery { get; }
        int BatteryCount { get; }

        ISingleBatteryHam this[int key] { get; }
        
    }
}
