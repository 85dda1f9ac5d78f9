using System;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.Diagnostics {
    // THis has nothing to do with repair the equipment, repair the equipment 
    // Refer to Repair
    // Diagnostics is extending the functionality and abilities to the user fiddle
    // with the internal 
    public interface IDiagnostics : ZENDARO.VnaApp.Actions.INotifyAction {
        /// <summary>
        /// Factory IF calibration. Its completion and abort events come from IHardwareCal.
        /// </summary>
        IHardwareCal FactoryIFCal { get; }

        int FreqRefDACValue { get; set;}
        /// <summary>
        /// Diagnostics access is gated by this password check.
        /// </summary>
        bool ValidatePassword(string psswd);
        /// <summary>
        /// Recall restores the stored DAC value and Save stores the current one. Both affect
        /// FreqRefDACValue.
        /// </summary>
        void RecallFreqRefDACValue();
        void SaveFreqRefDACValue();

        event EventHandler FreqRefDACValueChangedEvent;

        IEnumerable<double> FrequencySweepList { get; }
        event EventHandler FrequencySweepListChangedEvent;
    }
}
