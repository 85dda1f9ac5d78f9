/*
 * Declares an IF calibration handler. It exposes four Complex receiver gain ratios (forward and
 * reverse for two IF settings), two spur-dodge angles and raw arrays, a CalibrationComplete event,
 * a revision flag, and routines to run and save calibration.
 */
using System;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    public interface IifCalibrationHandler
    {
        Complex If3p5M_ReceiverGainRatio_Fwd { get; }

        Complex If3p5M_ReceiverGainRatio_Rev { get; }

        Complex If280K_ReceiverGainRatio_Fwd { get; }

        Complex If280K_ReceiverGainRatio_Rev { get; }

        float B1_spurdodge_deg { get; }
        
        float B2_spurdodge_deg { get; }

        Complex[] FwdSpurdodge_Raw { get; }
        
        Complex[] RevSpurdodge_Raw { get; }

        event EventHandler CalibrationComplete;

        bool CalibrateIF(bool join);

        bool CalculateAndSaveIFRecieverGainRatios();

        /// <summary>
        /// This overload takes the four ratios by ref, so the caller receives them directly rather
        /// than through the read-only properties.
        /// </summary>
        bool CalculateAndSaveIFRecieverGainRatios(ref Complex if_3p5M_ReceiverGainRatio_Fwd,
                                                  ref Complex if_3p5M_ReceiverGainRatio_Rev,
                                                  ref Complex if_280K_ReceiverGainRatio_Fwd,
                                                  ref Complex if_280K_ReceiverGainRatio_Rev);

        void SaveIfDacPotDataToTextFile();

		bool IsRev2
		{
			get;
			set;
		}
    };
}
