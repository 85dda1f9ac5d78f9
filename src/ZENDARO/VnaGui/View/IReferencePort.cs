namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Provides interface to reference port
    /// </summary>
    public interface IReferencePort
    {
        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The time.</value>
        string Time { get; set; }

        /// <summary>
        /// Gets or sets the distance.
        /// </summary>
        /// <value>The distance.</value>
        string Distance { get; set; }

        /// <summary>
        /// Gets or sets the loss.
        /// </summary>
        /// <value>The loss.</value>
        string Loss { get; set; }

        /// <summary>
        /// Gets or sets the phase offset.
        /// </summary>
        /// <value>The phase offset.</value>
        string PhaseOffset { get; set; }
    }
}
