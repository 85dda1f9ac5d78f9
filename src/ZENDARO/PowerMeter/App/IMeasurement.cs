/*
 * Application-level power meter contract combining IApplication and IPowerMeterConfig. It adds
 * sensor identity strings, the final data, target frequency and dynamic range, a calibration
 * sequence and measurement start and stop. IPowerMeasurementSensor is a separate single-method
 * contract that validates a target frequency and returns a double.
 */
using ZENDARO.Common.Events;
using ZENDARO.Core.Channels;
using ZENDARO.Ham.PowerSensor;
using System;
using System.Collections.Generic;

namespace ZENDARO.PowerMeter.App
{
    public interface IPowerMeasurement : IApplication, IPowerMeterConfig
    {
        string SensorModelNumber { get; }
        string SensorSerialNumber { get; }
        string SensorFWVersion { get; }

        IPowerFinalData FinalData { get; }

        double TargetFrequency { get; set; }
        float DynamicRangeUpper { get; }
        float DynamicRangeLower { get; }

        float PrecalDone();
        void StartCal();
        void AbortCal();
        void CalComplete();
        void StartMeasurement();
        void StopMeasurement();

        event EventHandler DeviceAttachedEvent;
        event EventHandler DeviceDetachedEvent;
        event EventHandler<OneParamEventArg<bool>> RunModeChanged;
        void SingleSweepAndHold();
        /// <summary>
        /// Returns a frequency and power pair and signals through the ref flag whether this was the
        /// last calibration point.
        /// </summary>
        KeyValuePair<double, float> GetFrequencyPowerLevel(ref bool isLastCalPoint);
        event EventHandler<OneParamEventArg<double>> TargetFrequencyChanged;

        /// <summary>
        /// The query and validate calls work on the same detector calibration list type, so a
        /// queried list can be passed straight to validation.
        /// </summary>
        List<OptionBoardDetectorCalStruct> QueryDectorCalData(out bool isValid);
        bool ValidateDectorCalData(List<OptionBoardDetectorCalStruct> calData);
    }

    public interface IPowerMeasurementSensor
    {
        double ValidateTargetFrequency(double targetFreq);
    }
}
