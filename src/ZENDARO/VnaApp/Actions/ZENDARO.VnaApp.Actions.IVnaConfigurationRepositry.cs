/*
 * Extends IConfigurationRepositry with channel-level configuration members. It exposes the action
 * context, the application name and the time domain setup, and keeps a readable and writable list
 * of doubles. Most methods either build DspConst structures (frequency index and list,
 * measurement, sweep and time domain setups) or act on a caller-supplied IHamQuery or
 * IVnaHamChannel. Implementations decide how these are filled and in what order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using ZENDARO.Core.Actions;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Vna.App.TimeDomains;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaHam.ManagedDspTypes;
using ZENDARO.Ham.Vna;
using ZENDARO.VnaApp.Datas;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum; 

#endregion

namespace ZENDARO.VnaApp.Actions
{
    public interface IVnaConfigurationRepositry : IConfigurationRepositry
    {
        IActionContext ActionContext { get; }

        ApplicationEnum AppName { get; }

        ITimeDomainSetup TimeDomainSetup { get; }

        /// <summary>
        /// Has a public setter, so any caller can replace the whole list instead of changing it in
        /// place.
        /// </summary>
        List<Double> LastSendFreqList { get; set; }

        /// <summary>
        /// Uses the same element type as IActionContext.RFCalContext, so an implementation can hand
        /// out the same per-port list.
        /// </summary>
        List<IRFCalActionContext> RFCalContext { get; }

        void ConfigDataBuffers(IVnaHamChannel DspChannel);

        DspConst.FREQ_INDEX GetFrequencyIndex();

        DspConst.FREQ_LIST GetFrequencyList();

        DspConst.MEAS_CONFIG GetMeasConfig();

        DspConst.MEAS_TRANSLATION_TABLE GetMeasTranslationConfig();

        void HandleRegeneratePCFromZero();

        void HandleUpdateFreqList(IHamQuery hamQuery);

        void HandleUpdateFreqIndex();

        void ResetSweepCount();

        void ResetChannelInSyncWithHardware();

        DspConst.SWEEP_CONFIG GetSweepConfig();
        
        DspConst.SWEEP_CONFIG GetNonFreqSweepConfig();

        /// <summary>
        /// Takes an IHamQuery and returns a plain list of doubles, not a DspConst structure.
        /// </summary>
        List<Double> GetBandswitchFreqList(IHamQuery hamQuery);

        DspConst.TimeDomainParams GetTDSetup();

        void UpdateTimeList();

        void UpdatePointsToProcess(IVnaHamChannel hamChannel);

        void UpdateSweepAveraging();

        void UpdateResponses();

        void SetIFFrequency(IHamQuery hamQuery);
    }
}
