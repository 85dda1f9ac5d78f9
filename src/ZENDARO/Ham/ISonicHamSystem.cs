/*
 * Extends Core.Ham.IHamSystem with system-level hardware access. It offers battery, external power
 * and temperature sub-interfaces, LCD brightness, and fan and LED control. It also covers FPGA
 * image programming, reconfiguration and version queries, and reading or saving system
 * configuration through DspConst types. Many operations return a bool outcome and deliver their
 * actual values through out or ref parameters.
 */
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham
{
    public interface ISonicHamSystem : Core.Ham.IHamSystem
    {
        IBatteryHam GetBatteryInfo();
        IBatteryHam GetBatteryInfo_Manufacturing();
        IExtPowerHam ExtPower { get; }
        ITemperatureHam Temperature { get; }
        int LCDBrightness { get; set; }

        // apply default power level cal stored in eeprom of MB
        void ApplyDefaultPowerLevelCal();
        bool SetFanControlValue(uint Value);
        bool GetExtReferenceConnectionStatus(out bool isConnected);
        bool TriggerFpgaFactoryReconfiguration();
        bool TriggerFpgaUserReconfiguration();
        bool ProgramFpgaUserConfiguration(string filepath);
        bool ProgramFpgaFactoryConfiguration(string filepath);
        int GetCurrentFPGAImageRunning();
        bool IsRev2Hw();
        bool IsFpgaUpdateAllowed(string boardIdString);

        #region new DLL
        DspConst.SystemConfigFields GetSystemConfiguration();
        void SaveSystemConfiguration(DspConst.SystemConfigFields Fields, DspConst.SYSCONFIG_UPDATE_EXTENT extent);
        void SaveHoursOfOperation(uint hoursOfOper);
        /// <summary>
        /// Major and minor versions come back through the ref arguments, while the bool return
        /// gives the outcome of the call.
        /// </summary>
        bool GetFPGAVersion(ref int FPGAMajor, ref int FPGAMinor);
        string GetMainboardID();
        bool GetSysVoltage(ref double sysVoltage);
        bool SetUsbSerialNumber(string serialNumberID);
        string GetBSPVersion();
        bool IsPowerMonitorHardwarePresent();
        bool SetPowerLED(Core.Ham.DspConst.LEDState state);
        bool SetChargingLED(Core.Ham.DspConst.LEDColor color);
        bool SetBacklightLED(Core.Ham.DspConst.LEDState state);
        /// <summary>
        /// Pause and Resume act as a pair on the power monitor service.
        /// </summary>
        bool PausePowerMonitorService();
        bool ResumePowerMonitorService();
        bool SendHardwareConfig(DspConst.HardwareConfig hwConfig);
        #endregion
    }
}
