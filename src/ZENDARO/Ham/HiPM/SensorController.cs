/*
 * Declares the shared vocabulary for the power-sensor layer: enums for detector range, command
 * outcomes, sensor commands and sensor models, an identity record, and the ISensorController
 * contract. Controller methods report success through a bool return and hand data back through ref
 * or out parameters, so a caller should check the bool before using the value. SensorModelEnum is
 * also used by PowerCal, which stores its numeric value as a byte in the saved calibration stamp
 * and turns it back into a name when it reads the stamp.
 */
using System;
using System.Collections.Generic;

using ZENDARO.Ham.USBDevices;

namespace ZENDARO.Ham.HiPM
{
    public enum DetectorRange
    {
        Auto,
        Low,
        High,
        Mid
    }

    public enum HIPMCmdStatusEnum
    {
        CMD_OK,
        CMD_FAILED,
        CMD_RETURNED_ERR,
        CMD_RETURNED_E_PREFIX,
        CMD_INVALID_DATA,
        SENSOR_UNPLUG
    }

    internal enum HiPMCommand
    {
        Identity,
        Power,
        PowerPSN50,
        AllMeasurements,
        Frequency,
        FrequencyPSN50,
        Temperature,
        Status,
        ForwardMode,
        ReverseMode,
        DutyCycle,
        VideoBandwidth,
        CCDFThreshold,
        ModulationType,
        Zero,
        Start,
        Stop,
        HighApertureTime,
        LowApertureTime,
        ChannelAperture,
        Reset,
        AverageCount,
        AverageReset,
        AverageResolution,
        CalDate,
        DetectorRange,
        AutoAverage,
        TriggerImmediate,
        NewPower
    }

    public interface ISensorController : IDisposable
    {
        double DefaultFrequency { get; }
        double MinFrequency { get; }
        double MaxFrequency { get; }
        int FrequencyGHzResolution { get; }
        float MinPowerRange { get; }
        float MaxPowerRange { get; }
        bool IsInitialized { get; }
        int ZeroingDuration { get; }
        int MaxZeroLevel { get; }
        bool GetSensorIdentity(out SensorIDNInfo? info);
        bool InitializeSensor();
        bool GetErrorStatus(out bool hasErrors, out object errorCode);
        bool GetFrequency(ref double frequencyInGHz);
        bool GetCalibrationDate(ref DateTime calDate);
        bool GetTemperature(ref List<float> temperature);
        bool SetFrequency(double frequencyInGHz);
        bool SetFrequencyIgnoreFeedback(double frequencyInGHz);
        bool UpdatePowerReading(out object reading);
        bool TriggerPowerReading(out object reading);
        bool ZeroSensor();
        void SetToFastReading();
        void SetToAccurateReading();
        void SetAperture(int apertureInMilliSec);
        bool SetDetectorRange(DetectorRange detectorRange);
        bool Reset();
        bool GetApertureTime(ref int apertureTimeInMilliseconds);
        bool GetAverageCount(ref int avgCount);
        bool GetAutoAverage(ref int isOn);
        bool GetAveragingResolution(ref int digitsAfterDecimal);
    }

    /// <summary>
    /// Identity record handed back through the nullable out parameter of GetSensorIdentity; Model
    /// uses the numbering of SensorModelEnum.
    /// </summary>
    public struct SensorIDNInfo
    {
        public SensorModelEnum Model;
        public string SerialNumber;
        public string FirmwareVersion;
    }

    /// <summary>
    /// The explicit numbers are persisted: PowerCal writes them as a byte sensor ID into the
    /// hardware calibration stamp and casts them back on read, so existing values must stay fixed
    /// and a new model needs a new number.
    /// </summary>
    public enum SensorModelEnum
    {
        Unknown = 0,
        PSN50 = 1,
        MA24106A = 2,
        MA24104A = 3,
        MA24118A = 4,
        MA24108A = 5,
        MA24126A = 6,
        MA24240A = 7,
        MA24105A = 8,
        SC8268 = 9,
        MA24140A = 10,
        MA24218A = 11,
        MA24208A = 12,
        MA24330A = 13,
        MA24331A = 14,
        MA24340A = 15,
        MA24341A = 16,
        MA24350A = 17,
        MA24351A = 18
    }
}
