namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// OvenMonitor Interface
    /// </summary>
    public interface IOvenMonitor
    {
        /// <summary>
        /// Gets or sets the user ID.
        /// </summary>
        /// <value>
        /// The user ID.
        /// </value>
        string UserID { get; set; }

        /// <summary>
        /// Gets or sets the key code.
        /// </summary>
        /// <value>
        /// The key code.
        /// </value>
        OvenMonitorKeyCode KeyCode { get; set; }

        /// <summary>
        /// Ovens the monitor request.
        /// </summary>
        /// <param name="userid">The userid.</param>
        /// <param name="code">The code.</param>
        void OvenMonitorRequest(string userid, OvenMonitorKeyCode code);

        /// <summary>
        /// Shows the oven monitor screen again with the user ID and key code it has.
        /// </summary>
        void OvenMonitorRequest();

        /// <summary>
        /// Event raised when oven monitor button is clicked
        /// </summary>
        event EventHandler OvenMonitorRequestEvent;
    }
}
