using ZENDARO.Common.Events;
using static ZENDARO.Common.PowerMeterTerminator;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Core.View;
using System;

namespace ZENDARO.PowerMeter.View
{
    /// <summary>
    /// Tells which kind of sensor is attached; Unknown and NoSensor are different states.
    /// </summary>
    public enum SensorType
    {
        Unknown = 0,
        NoSensor = 1,
        HiAccuracySensor = 2,
        InLineSensor = 3,
        NrpIn1 = 4,
        NrpdxIn1 = 5,
        Peak = 6,
        // An in-line sensor that needs no zeroing (the GUI's in-line calibration menu).
        LP = 7,
        // A demonstration sensor, which has no sensor information (the SCPI sensor query).
        DEMO = 8
    }

    /// <summary>
    /// Zeroing state of the sensor as shown in the view; Error marks a failed zero.
    /// </summary>
    public enum ZeroStateEnum
    {
        Off, On, Unknown, Zeroed, Error,
    }

    public interface IPowerMeterViewController
    {
        IPowerMeterView CurrentView { get; set; }
    }

    /// <summary>
    /// View of the power meter screen; numeric fields are strings and must be parsed.
    /// </summary>
    public interface IPowerMeterView : IApplicationView, ICloneable
    {
        // measurement
        string TargetFrequency { get; set; }
        /// <summary>
        /// Read-only here; change it through SetFinalPowerValue.
        /// </summary>
        string FinalPowerValue { get; }
        string MaxAmplitude { get; set; }
        string MinAmplitude { get; set; }

        bool LimitOn { get; set; }
        string UpperLimit { get; set; }
        string LowerLimit { get; set; }

        TerminatorType Unit { get; set; }
        string OffsetValue { get; set; }

        /// <summary>
        /// Decides whether OffsetValue is taken as gain or as loss.
        /// </summary>
        OffsetUnitEnum PowerOffsetUnit { get; set; }

        bool RelativeMode { get; set; }
        string RelativeValue { get; set; }

        string AveragingCount { get; set; }

        string RunningAverage { get; set; }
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
        /// Will be raised when the zero event has occured
        /// </summary>
        event EventHandler ZeroSensorEvent;

        /// <summary>
        /// Carries the type of sensor that was detected.
        /// </summary>
        event EventHandler<OneParamEventArg<SensorType>> SensorConnectedEvent;

        ISensorInfoView SensorInfo { get; }

        SensorType CurrentSensorType { get; set; }

        IInLineSensorView InLineSensor { get; }
        ZeroStateEnum ZeroState { get; set; }

        void SingleSweepAndHold();

        void SetFinalPowerValue(string val);

        void AutoScale();
        void FullScale();
        void ZeroSensor();
        /// <summary>
        /// Raises SensorConnectedEvent for the sensor that is current.
        /// </summary>
        void FireSensorConnected();
    }

    /// <summary>
    /// Model, serial number and firmware of the attached sensor, as shown on screen.
    /// </summary>
    public interface ISensorInfoView
    {
        string Model { get; set; }
        string SerialNumber { get; set; }
        string FirmwareVersion { get; set; }
    }

    public enum OffsetUnitEnum
    {
        dBGain, dBLoss, W
    }
}
