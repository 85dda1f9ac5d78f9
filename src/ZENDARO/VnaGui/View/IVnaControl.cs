using static ZENDARO.VnaApp.MTEnum;
using System;
using System.ComponentModel;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Defines Vna Control interface.
    /// </summary>
    public interface IVnaControl : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the instance of the File class.  This defines file IO functions used in the system.
        /// </summary>
        IFile File { get; set; }

        /// <summary>
        /// Gets or sets the instance of the SelfTest class.  This defines the functions used in hardware self test.
        /// </summary>
        ISelfTest SelfTest { get; set; }

        /// <summary>
        /// Gets or sets the instance of the HardwareCal interface.  This defines the functions used for hardware calibration.
        /// </summary>
        IHardwareCal HardwareCal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the InstaCalVerification class.
        /// </summary>
        IInstaCalVerification InstaCalVerification { get; set; }

        /// <summary>
        /// Gets or sets the marker readout.
        /// </summary>
        GuiEnum.MarkerReadout MarkerReadout { get; set; }

        /// <summary>
        /// Performs a preset.
        /// </summary>
        void Preset();

        /// <summary>
        /// Raised when a preset is done.
        /// </summary>
        event EventHandler PresetEvent;
    }
}
