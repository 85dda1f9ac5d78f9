namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// A simple interface to the Presenter layer
    /// exposing necessary methods that need to be called when a sideeffect
    /// related to Sweep module was occurred
    /// </summary>
    public interface ISweepPresenter : ISweep, ICloneable
    {
        #region Methods

        /// <summary>
        /// Sets the averaging count.
        /// </summary>
        /// <param name="count">The count.</param>
        void SetAveragingCount(int count);

        /// <summary>
        /// Sets the averaging status.
        /// </summary>
        /// <param name="isAveragingOn">if set to <c>true</c> [is averaging on].</param>
        void SetAveragingStatus(bool isAveragingOn);

        #endregion Methods

        #region Events

        /// <summary>
        /// Event raised when sweep needs to be restarted
        /// </summary>
        event EventHandler RestartSweepEvent;

        #endregion
    }
}
