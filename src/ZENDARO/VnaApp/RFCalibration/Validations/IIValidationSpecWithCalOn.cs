/*
 * Extends IValidationActions over IntMTConstants.ActionFlag with a list of calibrated frequencies
 * and settable index bounds and spacing.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp;
using ZENDARO.Common.Validations;

namespace ZENDARO.VnaApp.RFCalibration.Validations
{
    public interface IIValidationSpecWithCalOn : IValidationActions <IntMTConstants.ActionFlag>
    {
        List<double> CalibratedFreqs { get; set; }
        int IndexSpacing { get; set; }
        int MinIndex { get; set; }
        int MaxIndex { get; set; }
    }
}
