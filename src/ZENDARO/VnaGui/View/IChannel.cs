using static ZENDARO.VnaApp.MTEnum;
using System.ComponentModel;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Channel interface.  
    /// </summary>
    public interface IChannel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the ChannelEnum.
        /// </summary>
        ChannelEnum ChannelNumber { get; }

        /// <summary>
        /// Gets or sets the instance of Application Collection.
        /// </summary>
        IApplicationCollection ApplicationCollection { get; set; }
    }
}
