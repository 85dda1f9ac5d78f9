using System;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// Refactored from VNADef.Vna.Cal.CalMeasurement
    /// </summary>
    public interface ICalMeasurement 
        : ICloneable
    {
        /// <summary>
        /// Shwo it has finished a measurement portion.
        /// </summary>
        bool IsDone { get; set; }

        /// <summary>
        /// Is this measurement an optional measurement?
        /// </summary>
        bool IsOptional { get; set; }

    }
}
