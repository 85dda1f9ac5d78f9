/*
 * Forwards time-domain transform calls to one of two engine objects, chosen by a single instrument
 * flag. Setup, processing, abort and one-port initialisation are stored as delegates when the
 * engine is chosen. Every later call goes through those delegates, so the constructor binds them
 * before any call can arrive. Setting IsKittyHawk swaps all four delegates at once.
 */
using System;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using static ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.VnaHam.ManagedDspTypes.DspConst;

namespace ZENDARO.Vna.App.Components.TimeDomains
{
    internal class TimeDomainWrapper
    {

        #region Sample Engine Activity

        internal void InitializeForOnePort()
        {
            _doInitOnePort();
        }

        /// <summary>
        /// Bound only by UpdateServerDll, which always assigns all four together, so calls never
        /// reach a mix of the two engines.
        /// </summary>
        Func<TimeDomainParams, TDGateParams, TDLowpassParams, int> _doSetup;
        Func<IntPtr, IntPtr, int> _doProcess;
        Action _doAbort;
        Action _doInitOnePort;

        internal TimeDomainWrapper(bool isKittyHawk)
        {
            UpdateServerDll(isKittyHawk);
        }

        /// <summary>
        /// The native engines (TdmServer32.dll, DtfServer32.dll) are not available; their managed
        /// stand-ins (stubs/TimeDomain) compute the transform. TdmServer is the KittyHawk's engine,
        /// DtfServer the other instruments'.
        /// </summary>
        void UpdateServerDll(bool isKittyHawk)
        {
            if (isKittyHawk)
            {
                var server = TimeDomainServer.Tdm;
                _doSetup = server.tdCalcSetup;
                _doProcess = server.ProcessTDData;
                _doAbort = server.AbortTDProcess;
                _doInitOnePort = server.InitializeForOnePort;
            }
            else
            {
                var server = TimeDomainServer.Dtf;
                // The Dtf setup takes only the time-domain parameters, so this lambda drops the
                // gate and lowpass arguments to fit the shared three-argument delegate shape.
                _doSetup = (a, b, c) => server.tdCalcSetup(a);
                _doProcess = server.ProcessTDData;
                _doAbort = server.AbortTDProcess;
                _doInitOnePort = server.InitializeForOnePort;
            }
        }

        internal bool IsKittyHawk
        {
            // Write-only: rebinding does not replay any earlier setup on the newly chosen engine.
            set { UpdateServerDll(value); }
        }

        internal int tdCalcSetup(TimeDomainParams tdSetup, TDGateParams gate, TDLowpassParams lowpass)
        {
            // Returns the engine's integer result unchanged.
            return _doSetup.Invoke(tdSetup, gate, lowpass);
        }

        internal int ProcessTDData(IntPtr data_in, IntPtr data_out)
        {
            return _doProcess.Invoke(data_in, data_out);
        }

        internal void AbortTDProcess()
        {
            _doAbort.Invoke();
        }
        #endregion
    }
}
