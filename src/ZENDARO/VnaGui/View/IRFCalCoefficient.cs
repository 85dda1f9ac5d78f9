namespace ZENDARO.VnaGui.View
{
    using System.Collections.Generic;
    using static ZENDARO.VnaApp.VnaEnum;

    /// <summary>
    /// A simple interface to encapsulate a calibration term
    /// </summary>
    public interface IRFCalCoefficient
    {
        /// <summary>
        /// Gets or sets the real component.
        /// </summary>
        /// <value>The real.</value>
        IEnumerable<float> Real { get; set; }

        /// <summary>
        /// Gets or sets the imaginary component.
        /// </summary>
        /// <value>The imag.</value>
        IEnumerable<float> Imag { get; set; }

        /// <summary>
        /// Gets the error term.
        /// </summary>
        /// <value>The error term.</value>
        ErrorTerms ErrorTerm { get; set; }
    }
}
