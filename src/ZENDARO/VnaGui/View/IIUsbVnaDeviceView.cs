namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Extends the interface for View implements
    /// </summary>
    public interface IIUsbVnaDeviceView : IUsbVnaDeviceView
    {
        /// <summary>
        /// Fires the VNA device changed event.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="serialNo">The serial no.</param>
        void FireVnaDeviceChangedEvent(string model, string serialNo);
    }
}
