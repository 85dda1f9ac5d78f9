using ZENDARO.Common.Events;
using System;

namespace ZENDARO.PowerMeter.App
{
    /// <summary>
    /// User settings of the power meter; the reading is adjusted by offset, relative and averaging
    /// settings.
    /// </summary>
    public interface IPowerMeterConfig 
    {
        float OffsetValue { get; set; }

        /// <summary>
        /// When true, readings are shown relative to RelativeValue.
        /// </summary>
        bool RelativeMode { get; set; }

        float RelativeValue { get; set; }

        /// <summary>
        /// Number of readings kept for the running average.
        /// </summary>
        int RunningAverage { get; set; }

        bool MaxHold { get; set; }

        /// <summary>
        /// Gets or sets the Run Mode. Setting the Run Mode will cause IPowerMeasurement to be notified.
        /// </summary>
        bool RunMode { get; set; }

        /// <summary>
        /// Gets or sets the Single Mode. Setting the Single Mode will cause IPowerMeasurement to be notified.
        /// </summary>
        bool SingleMode { get; set; }

        /// <summary>
        /// Gets or sets whether or not the power meter should be zeroed.
        /// </summary>
        bool Zero { get; set; }

        /// <summary>
        /// Will be raised when the zero event has completed
        /// </summary>
        event EventHandler<OneParamEventArg<bool>> ZeroCompleteEvent;

        /// <summary>
        /// Raised when Relative Value changes.
        /// </summary>
        event EventHandler RelativeValueChanged;
    }
}
