/*
 * Forward and reverse halves of in-line sensor config: a measurement mode and a relative value
 * each, with a change event per relative value.
 */
using ZENDARO.Core.Interfaces.Common.Constants;
using System;

namespace ZENDARO.PowerMeter.App
{
    public interface IPowerSensorInlineConfig
    {
        MeasurementModeEnum ForwardMode { get; set; }
        MeasurementModeEnum ReverseMode { get; set; }
        float ForwardRelativeValue { get; set; }
        float ReverseRelativeValue { get; set; }

        event EventHandler ForwardRelativeValueChanged;
        event EventHandler ReverseRelativeValueChanged;
    }
}
