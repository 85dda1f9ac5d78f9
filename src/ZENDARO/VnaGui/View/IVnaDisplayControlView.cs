namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// This interface contains all channel view.
    /// </summary>
    public interface IVnaDisplayControlView
    {
        /// <summary>
        /// Gets or sets the instance of ChannelCollectionView class.
        /// </summary>
        IChannelCollection ChannelCollection { get; set; }
    }
}
