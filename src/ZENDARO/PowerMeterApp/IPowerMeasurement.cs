/*
 * Power-meter application contract covering calibration start, abort and completion, measurement
 * control and a target frequency. Calibration yields frequency–power pairs, and a ref flag marks
 * the last point.
 */
using System.Collections.Generic;
using ZENDARO.Core.Channels;

namespace ZENDARO.PowerMeterApp
{
    public interface IPowerMeasurement : IApplication
    {
        void StartCal();
        KeyValuePair<double, float> GetFrequencyPowerLevel(ref bool isLastCalPoint);
        double TargetFrequency { get; set; }
        float PowerValue { get; }
        void PrecalDone();
        void AbortCal();
        void CalComplete();
        void StartMeasurement();
        void StopMeasurement();
        void SingleSweepAndHold();
    }
}
