/*
 * Extends the core system contract with battery, external power and temperature access, LCD
 * brightness, configuration load and save, and version, board ID and voltage reads. Each bool
 * method reports success and passes its value back through ref arguments. BattChargeRateEnum here
 * is a separate type from the one in SSEnum.
 */
using System;
using ZENDARO.Common;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham
{
    public enum BattChargeRateEnum
    {
        Fast, 
        Low
    }

    public interface IHamSystem : Core.Ham.IHamSystem
    {
        event EventHandler OnRawInfoDisplayData;

        ISimpleBatteryHam GetBatteryInfo();
        IExtPowerHam ExtPower{ get;}
        ITemperatureHam Temperature { get; }

        int LCDBrightness { get; set; }

        DspConst.SystemConfigFields GetSystemConfiguration();
        void SaveSystemConfiguration(DspConst.SystemConfigFields Fields);
        void SaveHoursOfOperation(uint HoursOfOper);
        bool GetFPGAVersion(ref int FPGAMajor, ref int FPGAMinor);
        bool GetBoardID(ref int BoardID);
        bool GetSysVoltage(ref double sysVoltage);
        bool SetUsbSerialNumber(string SerialNumberID);
        string GetBSPVersion();
       }
}
