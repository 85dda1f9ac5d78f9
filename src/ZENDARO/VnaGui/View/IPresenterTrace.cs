namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;

    using ZENDARO.Core.View;

    #endregion

    /// <summary>
    /// Exposed to IPresenter
    /// </summary>
    public interface IPresenterTrace : ITrace
    {
        #region METHODS

        /// <summary>
        /// Fires the marker collection changed event.
        /// </summary>
        void FireMarkerCollectionChangedEvent();

        /// <summary>
        /// Fires the average cable loss update event.
        /// </summary>
        /// <param name="val">The value.</param>
        void FireAverageCableLossUpdateEvent(float val);

        /// <summary>
        /// Sets the flag to depict whether smoothing is enabled or disabled
        /// </summary>
        /// <param name="isEnabled">
        /// true if smoothing is enabled; otherwise, false
        /// </param>
        void SetSmoothingFlag(bool isEnabled);

        /// <summary>
        /// Sets the trace calibration status.
        /// </summary>
        /// <param name="status">The status.</param>
        void SetTraceCalStatus(CoreGuiEnum.UserCalStatus status);

        #endregion METHODS

        #region EVENT

        /// <summary>
        /// Event raised when user click "COPY DATA->MEM" button
        /// </summary>
        event EventHandler CopyTraceEvent;

        /// <summary>
        /// Event raised when user click "CLEAR MEMORY TRACE" button
        /// </summary>
        event EventHandler ClearMemoryTraceEvent;

        /// <summary>
        /// Event raised when calibration complete
        /// </summary>
        event EventHandler GetRawDataEvent;

        /// <summary>
        /// Event raised when the view need the measurement data to perform calculations. 
        /// </summary>
        event EventHandler GetMemoryRawDataEvent;

        /// <summary>
        /// Event raised when the view need the user tracedefine data 
        /// </summary>
        event EventHandler SetUserDefinedResponseEvent;

        /// <summary>
        /// Event raised when the data is sent to sweepcontrol to initiate a sweep
        /// </summary>
        event EventHandler GetSweepListEvent;

        #endregion EVENT
    }
}
