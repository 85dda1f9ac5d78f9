/*
 * Contracts for drawing a power meter. Enums give display modes and meter units, and a text layout
 * sets label text by index. The meter has an amplitude range, unit, sensor limit bounds,
 * limit-pass flags for primary and secondary readings, and LED blinking. A label exposes text,
 * font, colors and alignment.
 */
using System;
using System.Drawing;

namespace ZENDARO.PwrGui.View
{
    public enum TextDisplayEnum
    {
        NoSensor, HiAccuracySensor, InlineSensor, NoSignal, Unsupported
    };

    public enum AnalogMeterUnitEnum
    {
        DecibelsPerMilliWatt, Watts, Decibels, Percent, Unitless
    };

    public interface ITextLayout
    {
        void SetLabelText(int index, string text);
    }

    public interface IDisplayPowerMeter
    {
        /// <summary>
        /// ShowSensorLimitRange is write-only.
        /// </summary>
        Boolean ShowSensorLimitRange { set; }
        AnalogMeterUnitEnum Unit { get; set; }
        float MaxAmplitude { get; set; }
        float MinAmplitude { get; set; }
        IPowerSensorLimit PowerSensorLimit { get; set; }
        TextDisplayEnum Display { get; set; }
        ITextLayout SelectedLayout { get; }
        string SensorName {get; set;}
        bool BlinkLED { get; set; }
        bool IsLimitsEnabled { get; set; }

        bool IsPrimaryReadingPassedLimits { get; set; }
        bool IsSecondaryReadingPassedLimits { get; set; }

        void SetCalFrequencyDisplayString(String calFrequency);
        void SetPowerValue(float rawPowerValue);

        /// <summary>
        /// Each display limit takes both the float value and its already formatted string.
        /// </summary>
        void SetLowerDisplayLimit(float lowerLimit, string lowerLimitFormattedString);
        void SetUpperDisplayLimit(float upperLimit, string upperLimitFormattedString);

        void TriggerLEDBlink(int times);

        /// <summary>
        /// AutoScaling updates the min and max amplitudes passed by ref and returns a bool.
        /// </summary>
        bool AutoScaling(ref float minAmplitude, ref float maxAmplitude);
    }

    public interface IPowerSensorLimit
    {
        float UpperBound { get; set; }
        float LowerBound { get; set; }
    }

    public interface ILabel
    {
        string Text { get; set; }
        System.Drawing.Font LabelFont { get; }
        /// <summary>
        /// Box and TextColorSetter are delegates, so bounds and text color are computed each time
        /// they are invoked.
        /// </summary>
        Func<RectangleF> Box { get; set; }
        Func<Color> TextColorSetter { get; set; }

        Color BrushColor { get; }
        StringFormat TextAlignment { get; }
    }
}
