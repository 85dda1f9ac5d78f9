/*
 * View contract for an in-line power sensor display, split into forward and reverse sides. Each
 * side has a unit type, a display mode with its list of choices, a relative mode and value, a
 * display setup, and final and per-mode readings. DisplaySetups also maps each measurement mode to
 * its setup, and every IInlineSensorDisplayView holds the limits, relative value and amplitude
 * bounds for one mode. User-entered values such as duty cycle and threshold are strings, while
 * modes and units are enums; events report display-mode and relative-mode changes.
 */
using ZENDARO.Common.Events;
using static ZENDARO.Common.PowerMeterTerminator;
using ZENDARO.Core.Interfaces.Common.Constants;
using System;
using System.Collections.Generic;

namespace ZENDARO.PowerMeter.View
{
    public enum InlinePowerSensorUnitTypeEnum
    {
        Power = 0,
        Unitless = 1,
        Percent = 2,
        AbsolutePower = 3,
    }

    public interface IInLineSensorView
    {
        /// <summary>
        /// Unit is settable, but FwdUnitType and RevUnitType are read-only per side.
        /// </summary>
        TerminatorType Unit { get; set; }
        TerminatorType FwdUnitType { get; }
        TerminatorType RevUnitType { get; }

        ModulationEnum ModulationType { get; set; }
        VBWEnum VBW { get; set; }
        string DutyCycle { get; set; }
        string CCDFThreshold { get; set; }

        MeasurementModeEnum ForwardDisplayMode { get; set; }
        MeasurementModeEnum ReverseDisplayMode { get; set; }

        List<MeasurementModeEnum> ForwardDisplayModes { get; }
        List<MeasurementModeEnum> ReverseDisplayModes { get; }

        bool FowardRelativeMode { get; set; }
        bool ReverseRelativeMode { get; set; }

        string ForwardRelativeValue { get; set; }
        string ReverseRelativeValue { get; set; }

        IInlineSensorDisplayView ForwardDisplaySetup { get; }
        IInlineSensorDisplayView ReverseDisplaySetup { get; }
        IDictionary<MeasurementModeEnum, IInlineSensorDisplayView> DisplaySetups { get; }

        string FinalForwardReading { get; }
        string FinalReverseReading { get; }
        /// <summary>
        /// Final readings are read through properties but written only through these setters.
        /// </summary>
        void SetFinalForwardReading(string val);
        void SetFinalReverseReading(string val);

        IDictionary<MeasurementModeEnum, string> ForwardReadings { get; } 
        IDictionary<MeasurementModeEnum, string> ReverseReadings { get; }
        bool SummaryCollectionMode { get; set; }  
        void GetInlineDataSummary();

        event EventHandler<OneParamEventArg<MeasurementModeEnum>> ForwardDisplayModeChangedEvent;
        event EventHandler<OneParamEventArg<MeasurementModeEnum>> ReverseDisplayModeChangedEvent;
        event EventHandler ForwardRelativeModeChanged;
        event EventHandler ReverseRelativeModeChanged;
        event EventHandler DataReadyEvent;
    }

    public interface IInlineSensorDisplayView
    {
        MeasurementModeEnum DisplayMode { get; }
        string MaxAmplitude { get; set; }
        string MinAmplitude { get; set; }
        string UpperLimit { get; set; }
        string LowerLimit { get; set; }
        string RelativeValue { get; set; }

        void FullScale();
    }
}
