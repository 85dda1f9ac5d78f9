namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using ZENDARO.Core.View;

    #endregion

    /// <summary>
    /// Extend the IVnaView interface, which implemented by MainForm
    /// </summary>
    public interface IIVnaView : IVnaView, IApplicationView, ICloneable
    {
        /// <summary>
        /// Fires the sweep time updated event.
        /// </summary>
        /// <param name="timeInMilliSeconds">The time in milli seconds.</param>
        void FireSweepTimeUpdatedEvent(long timeInMilliSeconds);

        /// <summary>
        /// Event raised when the user clicks either the
        /// "Sweep Stop" or "Pause Sweep" button.
        /// </summary>
        event EventHandler StopSweepEvent;

        /// <summary>
        /// Event raised when the user clicks either the
        /// "Resume Sweep" or "Continuous Sweep" button.
        /// </summary>
        event EventHandler ResumeSweepEvent;
    }
}
