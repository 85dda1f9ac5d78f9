/*
 * Joins the application power measurement with in-line sensor config, adding in-line settings,
 * zeroing, a connection check, and UpdateReadings, whose nullable result can hold no readings.
 */
using ZENDARO.Core.Interfaces.Common.Constants;

namespace ZENDARO.PowerMeter.App
{
    public interface IPowerMeasurementInline : IPowerMeasurement, IPowerSensorInlineConfig
    {
        VBWEnum VBW { get; set; }
        InlineSensorMeasurements? UpdateReadings();
        bool IsExternalSensorConnected();
        void UpdateSensorInfo();
        void SetSummaryDataMode(bool needSummaryData);
        bool ZeroSensor();
        float DutyCycle { get; set; }
        float Threshold { get; set; }
        ModulationEnum Modulation { get; set; }
    }
}
