/*
 * Singleton that implements the diagnostics contract by forwarding each call unchanged to a
 * hardware debug interface, which it obtains from SonicHWLibFactory when the instance is first
 * built. Every return value comes straight from that interface.
 */
using SonicHWLib;

namespace ZENDARO.Ham.Vna
{
    public class SonicHamDiagnostics : ISonicHamDiagnostics
    {
        /// <summary>
        /// Set once in the private constructor; every method depends on it.
        /// </summary>
        internal IKittyhawkHWDebug SonicHW;

        private static SonicHamDiagnostics _instance;
        public static SonicHamDiagnostics Instance
        {
            get { return _instance ?? (_instance = new SonicHamDiagnostics()); }
        }

        private SonicHamDiagnostics()
        {
            SonicHW = SonicHWLibFactory.GetKittyhawkHwDebugInterface();
        }

        public bool GetSensitiveThreshold(ref uint thresholdValue)
        {
            return SonicHW.GetSensitiveThreshold(ref thresholdValue);
        }

        public bool SetSensitiveThreshold(uint thresholdValue)
        {
            return SonicHW.SetSensitiveThreshold(thresholdValue);
        }

        public bool GetNormalThreshold(ref uint thresholdValue)
        {
            return SonicHW.GetNormalThreshold(ref thresholdValue);
        }

        public bool SetNormalThreshold(uint thresholdValue)
        {
            return SonicHW.SetNormalThreshold(thresholdValue);
        }

        /// <summary>
        /// Mode is passed through as the hardware gain-ranging override value.
        /// </summary>
        public void SetGainRangingMode(uint mode)
        {
            SonicHW.SetGainRangingOverride(mode);
        }

        /// <summary>
        /// Extra read-back that is not on the interface; it returns the same override setting that
        /// SetGainRangingMode writes.
        /// </summary>
        public uint GetGainRangingMode()
        {
            return SonicHW.GetGainRangingOverride();
        }
    }
}
