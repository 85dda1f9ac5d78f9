/*
 * Extends IPowerFinalData with two InlineSensorMeasurements values, InLineData and PostInLineData,
 * plus an IsInLineSensor flag.
 */
using ZENDARO.Core.Interfaces.Common.Constants;

namespace ZENDARO.PowerMeter.App
{
    public interface IInLineSensorFinalData : IPowerFinalData
    {
        InlineSensorMeasurements InLineData { get; set; }
        InlineSensorMeasurements PostInLineData { get; set; }
        bool IsInLineSensor { get; set; }
    }
}
