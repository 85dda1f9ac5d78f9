using System.Collections.Generic;
using System.ComponentModel;
using static ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// ApplicationCollection interface.
    /// </summary>
    public interface IApplicationCollection : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the active application.
        /// </summary>
        GuiEnum.ApplicationEnum ActiveApplicationType { get; set; }

        /// <summary>
        /// Gets the active Application.
        /// </summary>
        IApplication ActiveApplication { get; }

        /// <summary>
        /// Gets the enumerator of Application contained in this collection.
        /// </summary>
        IEnumerable<IApplication> Applications { get; }
    }
}
