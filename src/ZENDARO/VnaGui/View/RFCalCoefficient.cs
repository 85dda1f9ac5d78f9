/*
 * Holds one calibration error term with its real and imaginary parts as separate, freely settable
 * float sequences.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp;

namespace ZENDARO.VnaGui.View {
  public class RFCalCoefficient : IRFCalCoefficient {
    #region IRFCalCoefficient Members

    #region Public Properties

    public VnaEnum.ErrorTerms ErrorTerm { get; set; }
    public IEnumerable<float> Imag { get; set; }
    public IEnumerable<float> Real { get; set; }

    #endregion
    #endregion
  }
}
