#region

using System.Xml.Linq;
using ZENDARO.Common.Extensions;
using static ZENDARO.Common.PowerMeterTerminator;
using ZENDARO.PowerMeter.View;
using PowerMeterTerminator = ZENDARO.Common.Terminator;

#endregion

namespace ZENDARO.PowerMeter.App.SaveRecall
{
    /// <summary>
    /// The element names written here must match the names read back in ToIApplication.
    /// </summary>
    internal static class PowerMeterSaveRecallExtension
    {
        /// <summary>
        ///     Streams instrument data to an XElement without legacy information header.
        /// </summary>
        /// <param name="source">
        ///     A reference to an IPowerMeterView (the SourceView).
        /// </param>
        /// <param name="includeData">
        ///     A bool that indicates whether or not user data should be streamed.
        /// </param>
        /// <returns>
        ///     A reference to an XElement.
        /// </returns>
        public static XElement ToXElement(this IPowerMeterView source, bool includeData)
        {
            var retXml = new XElement(
                "Application",
                new XElement("ApplicationType", source.ApplicationType.ToString()),
                source.TargetFrequency.ToXElement("Frequency"),
                new XElement("Unit", source.Unit.ToString()),
                new XElement("Offset",
                             new XAttribute("Unit", PowerMeterTerminator.TerminatorTypeString[4]),
                             source.OffsetValue),
                source.RunningAverage.ToXElement("Averaging"),
                new XElement("MaxHold", source.MaxHold.ToString()),
                new XElement("Sweep",
                             new XElement("Type", source.SingleMode ? "Single" : "Continuos"),
                             new XElement("State", source.RunMode ? "Run" : "Hold")),
                new XElement("Zero",
                             new XElement("State", source.ZeroState.ToString())),
                new XElement("Amplitude",
                             source.MaxAmplitude.ToXElement("Top"),
                             source.MinAmplitude.ToXElement("Bottom")),
                new XElement("Limit",
                             source.UpperLimit.ToXElement("Top"),
                             source.LowerLimit.ToXElement("Bottom"),
                             new XElement("State", source.LimitOn.ToString())),
                new XElement("Relative",
                             source.RelativeValue.ToXElement("Value"),
                             new XElement("State", source.RelativeMode.ToString())));

            // The Power value is written only when includeData is set. Recall never reads it back.
            if (includeData)
            {
                retXml.Add(source.FinalPowerValue.ToXElement("Power"));
            }

            return retXml;
        }

        /// <summary>
        ///     Configures an IPowerMeterView with the streamed XML data supplied.
        /// </summary>
        /// <param name="source">
        ///     A reference to an XElement.
        /// </param>
        /// <param name="obj">
        ///     A reference to an IPowerMeterView Object (the Destination).
        /// </param>
        /// <returns>
        ///     A reference to an IPowerMeterView Object (obj).
        /// </returns>
        public static IPowerMeterView ToIApplication(this XElement source, IPowerMeterView obj, bool includeData)
        {
            if (source == null)
                return obj;

            obj.TargetFrequency = source.ElementToValueStr("Frequency", obj.TargetFrequency);
            obj.Unit = source.ElementToEnum("Unit", obj.Unit);
            obj.OffsetValue = source.ElementToValueStr("Offset", obj.OffsetValue);
            obj.RunningAverage = source.ElementToString("Averaging", obj.RunningAverage);
            obj.MaxHold = source.ElementToBoolean("MaxHold", obj.MaxHold);

            // Sweep, Zero, Amplitude, Limit and Relative are looked up without a null check. How a
            // missing parent behaves depends on the extension methods.
            XElement parentElem = source.Element("Sweep");
            string defaultSweepTypeStr = obj.SingleMode ? "Single" : "Continuous";
            string sweepTypeStr = parentElem.ElementToString("Type", defaultSweepTypeStr);
            obj.SingleMode = sweepTypeStr.Equals("Single");

            defaultSweepTypeStr = obj.RunMode ? "Run" : "Hold";
            sweepTypeStr = parentElem.ElementToString("State", defaultSweepTypeStr);
            obj.RunMode = sweepTypeStr.Equals("Run");

            parentElem = source.Element("Zero");
            // A missing zero state defaults to On rather than keeping the current value.
            obj.ZeroState = parentElem.ElementToEnum("State", ZeroStateEnum.On);

            parentElem = source.Element("Amplitude");
            obj.MaxAmplitude = parentElem.ElementToValueStr("Top", obj.MaxAmplitude);
            obj.MinAmplitude = parentElem.ElementToValueStr("Bottom", obj.MinAmplitude);

            parentElem = source.Element("Limit");
            obj.UpperLimit = parentElem.ElementToValueStr("Top", obj.UpperLimit);
            obj.LowerLimit = parentElem.ElementToValueStr("Bottom", obj.LowerLimit);
            obj.LimitOn = parentElem.ElementToBoolean("State", obj.LimitOn);

            parentElem = source.Element("Relative");
            obj.RelativeValue = parentElem.ElementToValueStr("Value", obj.RelativeValue);
            obj.RelativeMode = parentElem.ElementToBoolean("State", obj.RelativeMode);

            return obj;
        }
    }
}
