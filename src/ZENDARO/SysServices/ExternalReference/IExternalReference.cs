namespace ZENDARO.SysServices.ExternalReference
{
    using System;
    using ZENDARO.Common.Events;

    /// <summary>
    /// This interface provides the on-demand access to the detection of the external reference front panel setting.
    /// </summary>
    public interface IExternalReference
    {
        /// <summary>
        /// Gets whether external frequency reference is connected
        /// </summary>
        /// <returns>True if user is using the reference from the back panel, 
        /// otherwise it's false.</returns>
        bool IsExtFreqReferenceConnected();

        /// <summary>
        /// Raised when state of external frequency reference changes
        /// </summary>
        event EventHandler<OneParamEventArg<bool>> ExtFreqReferenceConnectedEvent;
    }
}
