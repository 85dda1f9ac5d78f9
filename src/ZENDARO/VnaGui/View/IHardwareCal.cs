using static ZENDARO.VnaApp.MTEnum;
using System;
using System.ComponentModel;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Hardware Factory Calibration interface.
    /// </summary>
    public interface IHardwareCal : INotifyPropertyChanged
    {
        /// <summary>
        /// Get/Set Frequency Reference DAC value.
        /// </summary>
        int FreqRefDACValue { get; set; }

        /// <summary>
        /// Save Frequency Reference DAC value to file.
        /// </summary>
        void SaveFreqRefDACValue();

        /// <summary>
        /// Read/Recall Frequency Reference DAC value from file.
        /// </summary>
        void RecallFreqRefDACValue();

        /// <summary>
        /// Sart factory IF cal.
        /// </summary>
        void StartFactoryIFCal();

        /// <summary>
        /// Set status of Factory IF calibration.
        /// </summary>
        /// <param name="calStatus">Factory Cal status.</param>
        void SetFactoryIFCalComplete(CalStatus calStatus);

        /// <summary>
        /// FactoryIFCalComplete Event.
        /// </summary>
        event EventHandler FactoryIFCalCompletedEvent;

        /// <summary>
        /// FactoryIFCal Event.
        /// </summary>
        event EventHandler FactoryIFCalEvent;

        /// <summary>
        /// RecallFreqRefDAC Event.
        /// </summary>
        event EventHandler RecallFreqRefDACEvent;

        /// <summary>
        /// SaveFreqRefDAC Event.
        /// </summary>
        event EventHandler SaveFreqRefDACEvent;
    }
}
