namespace ZENDARO.VnaGui.View
{
    #region Using Directives


    #endregion

    /// <summary>
    /// Interface for Sweep control
    /// Exposed to SCF
    /// </summary>
    public interface ISweepControl
    {
        /// <summary>
        /// Gets or sets the IFBW.
        /// </summary>
        /// <value>
        /// The IFBW.
        /// </value>
        string IFBW { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is high resolutio.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is high resolutio; otherwise, <c>false</c>.
        /// </value>
        bool IsHighResolutionMode { get; set; }
    }
}
