namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Provide interface for PowerCalInfo to query value to be displayed on GUI
    /// </summary>
    public interface IPowerCalInfo
    {
        #region Properties

        /// <summary>
        /// Gets or sets the status of the Port 1 system power cal.
        /// </summary>
        string Port1Status { get; set; }

        /// <summary>
        /// Gets or sets the time stamp of the Port 1 System PowerCal.
        /// </summary>
        string Port1TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the status of the Port 2 system power cal.
        /// </summary>
        string Port2Status { get; set; }

        /// <summary>
        /// Gets or sets the time stamp of the Port 2 System PowerCal.
        /// </summary>
        string Port2TimeStamp { get; set; }
        #endregion Properties
    }
}
