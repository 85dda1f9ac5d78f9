namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Used by external reference module to expose API
    /// </summary>
    public interface IPresenterExternalReference : IExternalReference
    {
        /// <summary>
        /// Fires the ext freq reference event.
        /// This event is handled by System Settings to update UI message
        /// </summary>
        /// <param name="present">if set to <c>true</c> [present].</param>
        void FireExtFreqReferenceEvent(bool present);
    }
}
