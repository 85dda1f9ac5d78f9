namespace ZENDARO.Core.View
{
    using System;

    /// <summary>
    /// Reperesnt the current
    /// GUI context. The GUI context is 
    /// the combined information of all GUI elements. In this way, we can make sure 
    /// the  content of storage is corresponding to experienced GUI presentation.
    /// </summary>
    public interface ISystemView : IView, ICloneable
    {
        /// <summary>
        /// Gets or sets the channel collection for this system
        /// </summary>
        IChannelCollection ChannelCollection { get; set; }

        /// <summary>
        /// This would be the cloned object of SystemControl.ActiveApplication
        /// </summary>
        IView SystemControl { get; set; }
    }
}
