using System.ComponentModel;
using static ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaGui.View
{
    public interface IApplication : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the application GUI type.
        /// </summary>
        GuiEnum.ApplicationEnum ApplicationType { get; }

        /// <summary>
        /// Get/Sets measurement type.
        /// </summary>
        GuiEnum.MeasurementType MeasurementType { get; set; }

        /// <summary>
        /// Gets or sets the instance of frequency class containing GUI frequency parameters.
        /// </summary>
        IFrequency Frequency { get; set; }

        /// <summary>
        /// Gets or sets the instance of Distance class containing GUI distance parameters.
        /// </summary>
        IDistance Distance { get; set; }

        /// <summary>
        /// Gets or sets the instance of Sweep class containing GUI sweep parameters.
        /// </summary>
        ISweep Sweep { get; set; }

        /// <summary>
        /// Gets or sets the instance of the LiveTrace class.
        /// </summary>
        ITraceCollection LiveTrace { get; set; }

        /// <summary>
        /// Gets or sets the instance of the MemoryTrace class.
        /// </summary>
        ITraceCollection MemoryTrace { get; set; }

        /// <summary>
        /// Gets or sets the instance of RFCal class.
        /// </summary>
        IRFCal RFCal { get; set; }
    }
}
