using System.Collections.Generic;
using ZENDARO.Common.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.VnaApp.DataQueues {
    /// <summary>
    /// DSP parameters for each port. The indexer gives dictionary-style access to the same entries
    /// held in DspParams.
    /// </summary>
    public interface IDSPParamsList {
        List<IDspParam> DspParams { get; set; }

        // Dic style accessor
        IDspParam this[PortNumberEnum key] { get; set; }
    }

    /// <summary>
    /// Per-port DSP settings. Data returned before the first sweep completes is not valid. A sweep
    /// that loses power lock produces zero ratios.
    /// </summary>
    public interface IDspParam {

        // Notes from DSP
        /*
            There are two things that are out of sync.  The first is the initial
            translation parameter setup.  Until the first sweep index = junk is being
            returned in the buffer.  No channel should register for DMA until that
            sweep is complete.  Since the channel processing generally does a lot of
            stuff, including ratio computation waiting for that sweep will not have
            any performance penalty.
            
            The second out of sync event is loss of pwr lock.  When a sweep is done
            with loss of pwr lock, the ratio for that sweep is zero.
         */


        DspConst.MEAS_PARAM MeasTranslationParam { get; set; }


        // Auto incremented for every sweep of the Host 
        // MT- AutoIncremented in Wnd_StartSweep()
        uint MtSweepCount { get; set; }

        // Auto incremented for each sweep triggers in DSP.
        // The DSP sweep index is used to detect errors in the sweep
        // gen where a point would be delayed and prior sweep samples
        // dominate the accumulation.
        uint DspSweepCount { get; set; }

        /// Used when trace is configured as Power/Frequency
        /// Delay sweeping the power until this frequency index
        uint PwrSwp_FreqIndex { get; set; }

        // Sweep point when DC measurement is detected
        DspConst.DC_TYPE DCParam { get; set; }

        /// The point to start acquiring data-used for partial sweep processing
        uint TraceStartIndex { get; set; }

        /// The point to stop  acquiring data-used for partial sweep processing
        uint TraceStopIndex { get; set; }

        /// This value is either 4 or 16, it is also the stride of the number
        /// of samples from the DSP = 4 * point count.
        int PointCount { get; set; }
        
        /// <summary>
        /// This flag is referring to the Dsp display sync only,
        /// when the instrument is not in Sync mode, the flag is set-false.
        /// Otherwise, the flag is as it is..this means that when in non-sync 
        /// Mode, Vna.Dsp.Sync = 0, but continue through Vna.Dsp.Sync.QueueModel_1CH/2CH
        /// </summary>
        bool SynchronizeDisplay { get; set; }
    }

}
