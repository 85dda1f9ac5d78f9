/*
 * Holds two contracts. The first is a channel extending Core.Ham.IHamChannel that carries a
 * measurement object and a calibration object. The second is the measurement itself, which raises
 * raw data through OnRawMeasurementData. It runs continuous or single sweeps, exposes sensor
 * frequency limits and checks detector calibration data.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Ham.PowerSensor
{
    public interface IPowerMeasurementChannel : Core.Ham.IHamChannel
    {
        IPowerMeasurement PowerMeasurement { get; set; }
        IPowerSensorCal PowerSensorCal { get; set; }
    }

    public interface IPowerMeasurement
    {
        event EventHandler<Core.Ham.GenericEventArgs> OnRawMeasurementData;
        bool Zero { get; set; }
        float RawPowerValue { get; }

        double TargetFrequency { get; set; }
        double MinSensorFrequency { get; }
        double MaxSensorFrequency { get;  }

        void StartSweep();
        void StopSweep();
        void SingleSweep();

        bool QueryCalValidStatus();
        /// <summary>
        /// This overload checks a supplied calibration list, such as one returned by
        /// QueryDetectorCalData, rather than querying its own.
        /// </summary>
        bool QueryCalValidStatus(List<OptionBoardDetectorCalStruct> calData);

        List<OptionBoardDetectorCalStruct> QueryDetectorCalData(out bool isValid);
        // Checks if the option board stamp is valid. It should be called when the sensor is attached
        bool VerifyCalData();
        void ResetSensor();
        void SetFrequencyIgnoreFeedback(double freq);
    }
}
