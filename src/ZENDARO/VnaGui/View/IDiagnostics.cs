/*
 * Declares factory diagnostics: the frequency reference DAC value with save and recall, factory
 * and discrete sweep switches with their frequency lists, and factory IF calibration. It also
 * covers power calibration, per-port gain thresholds and the gain ranging mode.
 */
using System;
using System.Collections.Generic;

using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    public interface IDiagnostics
    {
        int FreqRefDACValue { get; set; }
        bool FactoryFreqSweepEnabled { get; set; }
        bool DiscreteFreqSweepEnabled { get; set; }
        IEnumerable<double> DiscreteFrequencyList { get; set; }
        IEnumerable<double> FrequencySweepList { get; set; }
        void SaveFreqRefDACValue();
        void RecallFreqRefDACValue();

        /// <summary>
        /// Factory IF calibration is started and finished by separate calls.
        /// SetFactoryIFCalComplete reports the outcome as a CalStatus, and each step has its own
        /// event.
        /// </summary>
        void StartFactoryIFCal();
        void SetFactoryIFCalComplete(CalStatus calStatus);
        IPowerCal PowerCal { get; set;}
        NormalSensitiveGainArgs Port1GainThresholds { get; set; }
        NormalSensitiveGainArgs Port2GainThresholds { get; set; }
        void SetPort1GainThresholds();
        void SetPort2GainThresholds();
        /// <summary>
        /// The mode is a raw uint, read back with GetGainRangingMode. No range is fixed here.
        /// </summary>
        void SetGainRangingMode(uint mode);
        uint GetGainRangingMode();

        event EventHandler FactoryIFCalCompletedEvent;
        event EventHandler FactoryIFCalEvent;
        event EventHandler RecallFreqRefDACEvent;
        event EventHandler SaveFreqRefDACEvent;
    }
}
