/*
 * Diagnostics contract for reading and writing the sensitive and normal threshold values and for
 * setting a gain-ranging mode in hardware.
 */
namespace ZENDARO.Ham.Vna
{
    public interface ISonicHamDiagnostics
    {
        bool GetSensitiveThreshold(ref uint thresholdValue);
        bool SetSensitiveThreshold(uint thresholdValue);
        bool GetNormalThreshold(ref uint thresholdValue);
        bool SetNormalThreshold(uint thresholdValue);
        void SetGainRangingMode(uint mode);
    }
}
