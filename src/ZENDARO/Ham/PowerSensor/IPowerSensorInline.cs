/*
 * In-line sensor settings: forward and reverse modes, VBW, duty cycle, threshold, modulation and
 * summary mode. GetSummary returns a nullable value, so it may yield no summary.
 */
using ZENDARO.Core.Interfaces.Common.Constants;

namespace ZENDARO.Ham.PowerSensor
{
    public interface IPowerSensorInline
    {
        bool IsSensorInline {get;}
        MeasurementModeEnum ForwardMode { get; set; }
        MeasurementModeEnum ReverseMode { get; set; }
        VBWEnum VBW { get; set; }
        float DutyCycle { get; set; }
        float Threshold { get; set; }
        ModulationEnum Modulation { get; set; }
        bool SummaryMode { get; set; }

        InlineSensorMeasurements? GetSummary();
    }
}
