/*
 * Binds two native DLLs through P/Invoke, each exposing the same four entry points: initialize for
 * one port, set up time-domain calculation, process a data block, and abort. The DtfServer32 setup
 * takes only the time-domain parameters, while the TdmServer32 setup also takes gate and lowpass
 * parameters.
 */
using System.Runtime.InteropServices;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Vna.App.Components.TimeDomains {
    internal static class DtfServerMethods {
        #region DtfServer32.dll

        [DllImport("DtfServer32.dll")]
        internal extern static void InitializeForOnePort();


        [DllImport("DtfServer32.dll")]
        internal extern static int tdCalcSetup(DspConst.TimeDomainParams tdSetup);

        /// <summary>
        /// Input and output are raw pointers, so the caller must pass memory that stays fixed and
        /// valid for the whole native call; the int result comes straight from the native side.
        /// </summary>
        [DllImport("DtfServer32.dll")]
        internal extern static int ProcessTDData(global::System.IntPtr data_in, global::System.IntPtr data_out);

        [DllImport("DtfServer32.dll")]
        internal extern static void AbortTDProcess();
        #endregion

    }
    internal static class TimeDomainServerMethods {
        #region TdmServer32.dll

        [DllImport("TdmServer32.dll")]
        internal extern static void InitializeForOnePort();

        [DllImport("TdmServer32.dll")]
        internal extern static int tdCalcSetup(DspConst.TimeDomainParams tdSetup, DspConst.TDGateParams gate, DspConst.TDLowpassParams lowpass);

        [DllImport("TdmServer32.dll")]
        internal extern static int ProcessTDData(global::System.IntPtr data_in, global::System.IntPtr data_out);

        [DllImport("TdmServer32.dll")]
        internal extern static void AbortTDProcess();
        #endregion
    }
}
