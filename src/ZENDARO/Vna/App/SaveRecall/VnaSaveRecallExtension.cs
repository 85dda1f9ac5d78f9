/*
 * Saves the analyzer view state as XML, restores it from that XML, and writes a legacy text export
 * of the active trace that is encoded by XOR. Saving starts at the top of the view. The
 * Application element nests frequency, distance, time-domain, sweep, DTF, trace collection,
 * calibration and reference-plane elements, and each is built by its own ToXElement overload.
 * Recall mirrors this: its helpers read the same tag names into an existing target object, and
 * most of them pass the target's current value as the fallback. The legacy export writes a fixed
 * sequence of CRLF-terminated lines, resamples the active trace into at most 517 rows with markers
 * placed on them, and XORs the ASCII bytes after the first 14.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Parameters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Vna.Extensions;
using ZENDARO.Vna.View;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.CalKits;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using SystemOptionBit = OptionManager.SystemOptionBit;
using static ZENDARO.Core.View.CoreGuiEnum;
using static ZENDARO.VnaGui.View.GuiEnum;
using FormatExtension = ZENDARO.Common.Utilities.FormatExtension;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;
using GraphTypeEnum = ZENDARO.VnaApp.VnaEnum.GraphTypeEnum;
using LineType = ZENDARO.VnaApp.VnaEnum.LineType;
using CalMethod = ZENDARO.VnaApp.VnaEnum.CalMethod;
using CalType = ZENDARO.VnaGui.View.GuiEnum.CalType;
using File = System.IO.File;
using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;

namespace ZENDARO.Vna.App.SaveRecall
{
    /// <summary>
    /// Has no fields of its own. Apart from the arguments, the methods read global state from
    /// SystemConfigurable, CableList, WaveguideList, ParameterFactory, MessageCenter and the user
    /// cal kit file on disk.
    /// </summary>
    internal static class VnaSaveRecallExtension
    {
        /// <summary>
        /// Builds the root Application element. includeData and includeMemoryBuffer are passed down
        /// to every saved trace. includeRFCalCoeff and includeUserCalKit are passed to the
        /// calibration element. ToIApplication reads back the same tag names, so renaming an
        /// element here needs the matching change on the recall side.
        /// </summary>
        public static XElement ToXElement(this IVnaView source, bool includeRFCalCoeff, bool includeData, bool includeMemoryBuffer, bool includeUserCalKit)
        {
            // force DTF pass by default.
            // Reason: recall will take DTF default (TIGER/KOGA). 
            // If set pass to useless value, recall will give random value such as -259 dB
            source.Distance.GetDTFAidInfo();

            // MeasurementType is taken from the first trace's TraceType only, so a view with an
            // empty trace list throws here. The DTF child writes the cable both as a Name
            // attribute and as an index value. Recall uses the name and falls back to the index
            // only when the attribute is absent. SuggestedSpan is always written as an empty
            // element.
            var result = new XElement("Application",
                new XElement("ApplicationType", source.ApplicationType.ToString()),
                new XElement("MeasurementType", source.LiveTraces.Traces.ElementAt(0).TraceType.ToMeasurementType().ToString()),
                source.Frequency.ToXElement(),
                source.Distance.ToXElement(),
                source.TimeDomain.ToXElement(),
                source.Sweep.ToXElement(),
                new XElement("FactorySweepOn", source.Diagnostics.FactoryFreqSweepEnabled.ToString()),
                new XElement("DiscreteSweepOn", source.Diagnostics.DiscreteFreqSweepEnabled.ToString()),
                new XElement("DTF",
                    new XElement("Window", source.Distance.WindowType),
                    new XElement("DUTLineType", source.Distance.DutLineType),
                    new XElement("Cable", new XAttribute("Name", source.Distance.CableName), source.Distance.CableNameIndex),
                    source.Distance.CableLoss.ToXElement("CableLoss"),
                    source.Distance.PropVelocity.ToXElement("PropVelocity"),
                    source.Distance.DMax.ToXElement("DMax"),
                    source.Distance.Resolution.ToXElement("FaultResolution"),
                    new XElement("SuggestedSpan"),
                    new XElement("WaveguideName", source.Distance.WaveguideName),
                    source.Distance.WaveguideLoss.ToXElement("WaveguideLoss"),
                    source.Distance.CutoffFrequency.ToXElement("CutoffFrequency")
                    ),
                source.LiveTraces.ToXElement("LiveTraces", includeData, includeMemoryBuffer),
                source.RFCal.ToXElement(includeRFCalCoeff, includeUserCalKit, source.ApplicationType),
                new XElement("RefImpedance", source.RefImpedance)
                );


            // The reference plane is optional on both sides. It is written only when the view has
            // one, and ToIApplication reads it back only when its target has one.
            if (source.ReferencePlane != null)
                result.Add(source.ReferencePlane.ToXElement("RefPlane"));

            return result;
        }

        /// <summary>
        /// Writes the LengthInTime flag and one SrcPort per reference port. PortIndex is the port's
        /// position in ReferencePorts, and ToIReferencePlane uses it directly as a list index, so
        /// the port order must stay the same between save and recall.
        /// </summary>
        public static XElement ToXElement(this IReferencePlane source, string refPlaneTag)
        {
            var result = new XElement(
                refPlaneTag,
                new XAttribute("LengthInTime", source.IsRefExtensionInTime.ToString())
                );

            for (int i = 0; i < source.ReferencePorts.Count; i++)
            {
                XElement refPort = source.ReferencePorts[i].ToXElement("SrcPort", i);
                result.Add(refPort);
            }
            return result;
        }

        /// <summary>
        /// Each setting is written through the value-to-element helper under the tags Distance,
        /// PortLoss, PhaseOffset and Time, which are the names ToIReferencePort looks up.
        /// </summary>
        public static XElement ToXElement(this IReferencePort source, string refPortTag, int portIndex)
        {
            var result =  new XElement(
                refPortTag,
                new XAttribute("PortIndex", portIndex),
                source.Distance.ToXElement("Distance"),
                source.Loss.ToXElement("PortLoss"),
                source.PhaseOffset.ToXElement("PhaseOffset"),
                source.Time.ToXElement("Time")
                );

            return result;
        }

        /// <summary>
        /// Writes only traces whose numeric TraceNumber is below NumOfDisplayTraces. With a count
        /// of 2, only the traces whose number casts to 0 or 1 are saved. Traces left out keep their
        /// current settings on recall, because ToITraceCollection only touches traces named in the
        /// XML.
        /// </summary>
        public static XElement ToXElement(this ITraceCollection source, string collectionTag, bool includeData, bool includeMemoryBuffer)
        {
            XElement traces = new XElement(
                        collectionTag,
                        new XElement("ActiveTrace", source.ActiveTraceNumber.ToString()),
                        new XElement("TraceLayout", source.TraceLayout.ToString()),
                        new XElement("NumberOfDisplayTraces", source.NumOfDisplayTraces.ToString()),
                        new XElement("DisplayFormat", source.DisplayFormat.ToString()),
                        source.Traces.Where(t => (int) t.TraceNumber < source.NumOfDisplayTraces)
                            .Select(t => t.ToXElement(false, includeData, includeMemoryBuffer))
                        );
            return traces;
        }

        /// <param name="defaultTraceNumber">set its value true for factory provisioning, so all channels default to TR-1</param>
        public static XElement ToXElement(this ITrace source,
            bool defaultTraceNumber, bool includeData, bool includeMemoryBuffer)
        {
            // ToITraceCollection picks the target trace by this TraceNumber element, so with
            // defaultTraceNumber true every saved trace is addressed to Tr1.
            TraceEnum traceNumber = defaultTraceNumber ? TraceEnum.Tr1 : source.TraceNumber;

            // Display attributes come first. The Equation and DataMathEquation attributes are
            // written only for non-default math operations, and ToITrace reads back only the
            // operation names.
            var result = new XElement("Trace",
                           new XAttribute("Color", source.TraceColor),
                           new XAttribute("LineWidth", source.TraceLineWidth),
                           new XAttribute("TracesShown", source.ViewTraceMode.ToString()),
                           new XAttribute("TraceMathOperation", source.TraceMathOperation.ToString())
                           );
            if (source.TraceMathOperation != TraceMathOperation.None)
                result.Add(new XAttribute("Equation", source.TraceMathOperation.ToEquation()));

            result.Add(new XAttribute("DataMathOperation", source.DataMathOperation.ToString()));
            if (source.DataMathOperation != DataMathOperation.Normal)
                result.Add(new XAttribute("DataMathEquation", source.DataMathOperation.ToEquation()));

            result.Add(new XAttribute("Title", source.GetTraceTitle()));
            result.Add(new XElement("TraceNumber", traceNumber.ToString()));
            result.Add(new XElement("TraceType", source.TraceType.ToString()));

            // Numerator, denominator and driving port travel as attributes of ResponseType.
            // ToITrace applies them only for user-defined response types, and only when debug is
            // enabled.
            var responseType = new XElement("ResponseType", source.ResponseType.ToString());
            responseType.Add(new XAttribute("Denominator", source.Denominator.ToString()));
            responseType.Add(new XAttribute("Numerator", source.Numerator.ToString()));
            responseType.Add(new XAttribute("DrivingPort", source.DrivingPort.ToString()));
            result.Add(responseType);

            result.Add(new XElement("GraphType", source.GraphType.ToString()));

            result.Add(new XElement("SweepDomain", source.SweepDomain.ToString()));
            result.Add(source.SmoothingPercentage.ToXElement("Smoothing"));
            result.Add(new XElement("TraceCalStatus", source.TraceCalStatus.ToString()));

            // The aperture is saved only for a group-delay graph that has an aperture object.
            // ToITrace restores it whenever the target trace has an aperture.
            if (source.AmplitudeCollection.GroupDelayAperture != null && source.GraphType == GraphTypeEnum.GroupDelay)
            {
                result.Add(source.AmplitudeCollection.GroupDelayAperture.ToXElement("Aperture"));
            }

            // With includeData the trace is written as a data snapshot: only the active amplitude,
            // one Markers element for the current domain, the limits and the measured values.
            // Without it the setup form is written instead: all amplitudes plus both the frequency
            // and DTF marker sets.
            if (includeData)
            {
                result.Add(source.AmplitudeCollection.ActiveAmplitude.ToXElement(source.AmplitudeCollection.ActiveAmplitudeType));
                // isTimeDomain is true for distance and time sweeps and decides how marker X
                // positions are formatted. The second argument false gives the generic Markers
                // tag, which ToITrace maps to the marker set of the trace's recalled sweep domain.
                result.Add(source.Markers.ToXElement(source.SweepDomain == SweepDomainEnum.Distance || source.SweepDomain == SweepDomainEnum.Time, false));
                result.Add(source.LimitLineController.ToXElement());

                // The call must come before RawData is read, so that the values written are
                // current.
                source.GetRawData(); //It doesn't happen automatically in smode

                // Raw real and imaginary values are written as base64 in CDATA under FinalData.
                // ToITrace later loads them into the trace's MemoryBuffer through ToIRawData.
                result.Add(source.RawData.ToXElement());
            }
            else
            {
                result.Add(source.AmplitudeCollection.ToXElement());

                // Both marker sets are written under domain-specific tags. FreqMarkers formats
                // positions as frequency, and DTFMarkers keeps the stored distance or time
                // strings.
                result.Add(source.FreqMarkers.ToXElement(false, true));

                result.Add(source.DTFMarkers.ToXElement(true, true));

                result.Add(source.LimitLineController.ToXElement());
            }

            // A memory buffer without valid data is skipped even when requested. ToIMemoryBuffer
            // then receives null and leaves the target buffer as it is.
            if (includeMemoryBuffer && source.MemoryBuffer.IsDataValid)
            {
                result.Add(source.MemoryBuffer.ToXElement());
            }
            // CableLossAvg and the time-domain setup are written whichever of the two modes above
            // was used.
            result.Add(source.AverageCableLoss.ToXElement("CableLossAvg"));
            result.Add(source.TimeDomainTraceSetup.ToXElement());
            return result;
        }

        /// <summary>
        /// Maps the four listed TDResponseType values to their names. Any other value yields an
        /// empty string, which is then written as an empty element.
        /// </summary>
        private static string EmumToString(this TDResponseType responseType)
        {
            string result = "";
            switch (responseType)
            {
                case TDResponseType.Bandpass:
                    result = "Bandpass";
                    break;

                case TDResponseType.BPPhasor:
                    result = "BPPhasor";
                    break;

                case TDResponseType.Lowpass:
                    result = "Lowpass";
                    break;

                case TDResponseType.LPStep:
                    result = "LPStep";
                    break;
            }
            return result;
        }
        public static XElement ToXElement(this ITimeDomainTraceSetup source)
        {
            // Writes three response-type fields under fixed tags. ToITimeDomainTrace reads the
            // same tags back.
            var result = new XElement("TimeDomainTraceSetup",
                new XElement("TdResponseType", EmumToString(source.ResponseType)),
                new XElement("LowPassResponseType", EmumToString(source.LPResponseType)),
                new XElement("BandPassResponseType", EmumToString(source.BPResponseType)));
            return result;
        }

        /// <summary>
        /// Display text for trace math. The trace serializer calls this only when the operation is
        /// not None. An operation without a case returns an empty string.
        /// </summary>
        public static string ToEquation(this TraceMathOperation traceMath)
        {
            switch (traceMath)
            {
                case TraceMathOperation.None:
                    return "Trace + Mem";
                case TraceMathOperation.Subtraction:
                    return "Trace - Mem";
                case TraceMathOperation.Average:
                    return "(Trace + Mem)/2";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Same pattern for data math. The trace serializer calls it only when the operation is not
        /// Normal, and unmatched values give an empty string.
        /// </summary>
        public static string ToEquation(this DataMathOperation dataMath)
        {
            switch (dataMath)
            {
                case DataMathOperation.Normal:
                    return "Trace + Mem";
                case DataMathOperation.Subtraction:
                    return "Trace - Mem";
                case DataMathOperation.Multiplication:
                    return "Trace x Mem";
                case DataMathOperation.Division:
                    return "Trace / Mem";
                default:
                    return "";
            }
        }


        /// <summary>
        /// ImaginaryValues comes before RealValues here, while MemoryBuffer uses the reverse order.
        /// Both readers look the elements up by name, so the order has no effect on recall.
        /// </summary>
        public static XElement ToXElement(this IRawData source)
        {
            return new XElement("FinalData",
                new XElement("ImaginaryValues", new XCData(source.ImagValues.ToBase64String())),
                new XElement("RealValues", new XCData(source.RealValues.ToBase64String())));
        }

        /// <summary>
        /// Stores the buffer's start, stop, response type and point count together with its raw
        /// values. ToIMemoryBuffer restores all of these and marks the buffer valid.
        /// </summary>
        public static XElement ToXElement(this IMemoryBuffer source)
        {
            var result = new XElement("MemoryBuffer",
                source.Start.ToXElement("Start"),
                source.Stop.ToXElement("Stop"),
                new XElement("ResponseType", source.ResponseType.ToString()),
                new XElement("DataPoints", source.DataPoints),
                new XElement("RealValues", new XCData(source.RawReal.ToBase64String())),
                new XElement("ImaginaryValues", new XCData(source.RawImag.ToBase64String())));
            return result;
        }

        /// <summary>
        /// Produces a Limits element. When LimitLines is present, one Limit is written for each
        /// non-null upper or lower line. When LimitLines is null, a single placeholder Limit is
        /// written from the classic IsOn state, with Upper type, zero points, and an empty
        /// LimitPoints element that carries only the line mode.
        /// </summary>
        public static XElement ToXElement(this ILimitLineController source)
        {
            List<object> xList = new List<object>();
            if (source.LimitLines != null)
            {
                if (source.LimitLines.Upper != null)
                    xList.Add(source.ToXElement(LimitTestType.Upper));

                if (source.LimitLines.Lower != null)
                    xList.Add(source.ToXElement(LimitTestType.Lower));
            }
            else
            {
                // The placeholder path casts the controller to ILimitLineClassic, so the
                // controller must implement that interface for this branch.
                var activeMode = source.LimitLineMode.ToString();
                xList.Add(
                    new XElement("Limit",
                            new XAttribute("Style", "SegmentBased"),
                            new XAttribute("SegmentLinked", true),
                            new XElement("State", ((ILimitLineClassic)source).IsOn.ToString()),
                            new XElement("Type", LimitTestType.Upper.ToString()),
                            new XElement("Alarm", source.HasAlarm.ToString()),
                            new XElement("Message", source.ShowMessage.ToString()),
                            new XElement("NumberOfPoints", 0),
                            new XElement("LimitPoints", new XAttribute("LineMode", activeMode)),
                            new XElement("ActiveLineMode", activeMode)
                          )
                  );
            }

            return new XElement("Limits", xList.ToArray());
        }

        /// <summary>
        /// Writes each segment as two LimitPoint elements, start then stop, with values formatted
        /// in the given terminator types. Adjacent segments that share an endpoint write it twice,
        /// so 3 segments give 6 points. GatherLimitPoint rebuilds segments by taking the points two
        /// at a time. An empty line yields just the tag with its LineMode attribute.
        /// </summary>
        public static XElement ToXElement(this IViewLimitLine source, string limitTag, LimitLineMode mode, TerminatorType xType, TerminatorType yType)
        {
            var result = new XElement(limitTag, new XAttribute("LineMode", mode.ToString()));
            if (source.Segments.Any())
            {
                foreach (var segment in source.Segments)
                {
                    string startX = TmUtilities.Format(segment.Start.X, xType);
                    string startY = TmUtilities.Format(segment.Start.Y, yType);
                    string stopX = TmUtilities.Format(segment.Stop.X, xType);
                    string stopY = TmUtilities.Format(segment.Stop.Y, yType);

                    result.Add(
                        new XElement("LimitPoint", 
                            startX.ToXElement("X"), 
                            startY.ToXElement("Y")),
                        new XElement("LimitPoint", 
                            stopX.ToXElement("X"),
                            stopY.ToXElement("Y")));
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one line for the active mode together with the same line in the other mode.
        /// Single pairs with Segmented, and Segmented pairs with Single.
        /// </summary>
        public static XElement ToXElement(this ILimitLineController source, LimitTestType limitType)
        {
            // limitLine is the live line of the requested type. inActiveLine is read from the
            // CloneLimitLines result, indexed by the mode that is not active.
            IViewLimitLine limitLine;
            OnOffStatus state;

            var activeMode = source.LimitLineMode;
            // Only Segmented maps to Single. Any other active mode pairs with Segmented.
            var inactiveMode = source.LimitLineMode == LimitLineMode.Segmented ? LimitLineMode.Single : LimitLineMode.Segmented;
            int addThis = 0;
            var clonedLines = ((ILimitLineAdvanced)source).CloneLimitLines();
            var inActiveLimits = clonedLines[inactiveMode];

            IViewLimitLine inActiveLine;
            // Every LimitTestType other than Upper takes the lower line, state and inactive line.
            if (limitType == LimitTestType.Upper)
            {
                limitLine = source.LimitLines.Upper;
                state = ((ILimitLineAdvanced)source).UpperIsOn;
                inActiveLine = inActiveLimits.Upper;
            }
            else
            {
                limitLine = source.LimitLines.Lower;
                state = ((ILimitLineAdvanced)source).LowerIsOn;
                inActiveLine = inActiveLimits.Lower;
            }

            var limitPoints = limitLine.ToXElement(
                "LimitPoints",
                activeMode,
                source.XTerminatorType,
                source.YTerminatorType);


            var limitPointsInactive = inActiveLine.ToXElement(
                 "LimitPointsInactive",
                 inactiveMode,
                 source.XTerminatorType,
                 source.YTerminatorType);

            // NumberOfPoints counts only the active line's points, two per segment, so 4 segments
            // give 8. The inactive points are not counted.
            if (limitLine.Segments.Any()) addThis = limitLine.Segments.Count() * 2;

            // ActiveLineMode is needed on recall. GatherLimitPoint sets the controller's mode from
            // each points element it reads, and ToILimitLineController restores the active mode
            // after reading both the active and inactive points.
            var result =
                new XElement("Limit",
                            new XAttribute("Style", "SegmentBased"),
                            new XAttribute("SegmentLinked", true),
                            new XElement("State", state.ToString()),
                            new XElement("Type", limitType.ToString()),
                            new XElement("Alarm", source.HasAlarm.ToString()),
                            new XElement("Message", source.ShowMessage.ToString()),
                            new XElement("NumberOfPoints", addThis),
                            new XElement("ActiveLineMode", activeMode),
                            limitPoints,
                            limitPointsInactive
                          );

            return result;
        }

        /// <summary>
        /// Builds a complete Limit element for one line from explicit state flags rather than from
        /// a controller, nesting the points under LimitPoints. Unlike the controller overload it
        /// writes no ActiveLineMode and no inactive points, so ToILimitLineController would recall
        /// this element in Single mode.
        /// </summary>
        public static XElement ToXElement(this IViewLimitLine source, LimitTestType limitType, OnOffStatus state, OnOffStatus hasAlarm, OnOffStatus showMessage, TerminatorType xType, TerminatorType yType)
        {
            var result = new XElement("LimitPoints");
            int addThis = 0;
            if (source.Segments.Any())
            {
                foreach (var segment in source.Segments)
                {
                    string startX = TmUtilities.Format(segment.Start.X, xType);
                    string startY = TmUtilities.Format(segment.Start.Y, yType);
                    string stopX = TmUtilities.Format(segment.Stop.X, xType);
                    string stopY = TmUtilities.Format(segment.Stop.Y, yType);

                    result.Add(
                        new XElement("LimitPoint",
                            startX.ToXElement("X"),
                            startY.ToXElement("Y")),
                        new XElement("LimitPoint",
                            stopX.ToXElement("X"),
                            stopY.ToXElement("Y")));
                }
                // Two points per segment, matching the LimitPoint elements just added.
                addThis = source.Segments.Count() * 2;
            }

            var retVal =
                new XElement("Limit",
                            new XAttribute("Style", "SegmentBased"),
                            new XAttribute("SegmentLinked", true),
                            new XElement("State", state.ToString()),
                            new XElement("Type", limitType.ToString()),
                            new XElement("Alarm", hasAlarm.ToString()),
                            new XElement("Message", showMessage.ToString()),
                            new XElement("NumberOfPoints", addThis),
                            result
                          );
            return retVal;
        }

        /// <summary>
        /// isDomainSpecificMarker picks the tag. With true it is DTFMarkers or FreqMarkers,
        /// depending on isTimeDomain; with false it is the generic Markers. DeltaStyle is always
        /// Sonic. RecallMarkers accepts that value, DSeries, or no attribute at all, and ignores
        /// the element for any other value.
        /// </summary>
        public static XElement ToXElement(this IMarkerCollection source, bool isTimeDomain, bool isDomainSpecificMarker)
        {
            string markerTag;
            if (isDomainSpecificMarker)
            {
                markerTag = isTimeDomain ? "DTFMarkers" : "FreqMarkers";
            }
            else
            {
                markerTag = "Markers";
            } 

            var result = new XElement(markerTag,
                         new XAttribute("DeltaStyle", "Sonic"),
                         new XElement("ActiveMarker", EnumExtension.ToString<MarkerEnum>(source.ActiveMarkerNumber, "Mkr")),
                         new XElement("DisplayMode", source.MarkerDisplayMode.ToString())
                         );
            // Only LazyMarkers are written. On recall, ToIMarkerCollection sets LazyMarkers to
            // exactly the markers that were found in the XML.
            foreach (IMarker item in source.LazyMarkers)
            {
                result.Add(item.ToXElement(!isTimeDomain));
            }
            return result;
        }

        public static XElement ToXElement(this IMarker source, bool isFreqDomain)
        {
            // In the frequency domain the position string is re-rendered without a unit prefix.
            // For distance and time it is written as stored. On recall, ToIMarker returns the
            // terminator of this X element to set the collection's X unit.
            var posn = isFreqDomain ? FormatExtension.ToPresentationStringWOPrefix(source.MarkerPosition) : source.MarkerPosition;
            var marker = new XElement("Marker",
                                      new XElement("MarkerNumber", EnumExtension.ToString<MarkerEnum>(source.MarkerNum, "Mkr")),
                                      new XElement("State", source.MarkerState),
                                      new XElement("Type", source.MarkerType.ToString()),
                                      posn.ToXElement("X"),
                                      new XElement("Point", source.MarkerPointIndex),
                                      new XElement("MarkerTrackingState", source.TrackingState.ToString()),
                                      new XElement("MarkerTrackingMode", source.TrackingMode.ToString())
                                      );
            return marker;
        }

        /// <summary>
        /// Writes the calibration setup, one CalPort per port connector, and a Status text. With
        /// includeRFCalCoeff it also writes the existing-cal details and the coefficients. With
        /// includeUserCalKit it embeds the root element of the user cal kit file.
        /// </summary>
        public static XElement ToXElement(this IRFCal source, bool includeRFCalCoeff, bool includeUserCalKit, CoreGuiEnum.ApplicationEnum applicationType)
        {
            var result = new XElement("RFCalibration",
                                      new XElement("CalMode", source.CalMode.ToString()),
                                      new XElement("FlexCal", source.FlexCal.ToString()),
                                      new XElement("CalValidStatus", source.CalValidStatus.ToString()),
                                      new XElement("CalMethod", source.CalMethod.ToString()),
                                      new XElement("LineType", source.LineType.ToString()),
                                      new XElement("CalType", source.CalType.ToString()),
                                      source.ThruOffset.ToXElement("ThruLineLength"),
                                      source.LineDelay.ToXElement("ThruLineDelay"),
                                      new XElement("CalStandard",
                                          new XElement("OSL", source.OSLResponseType.ToString()),
                                          new XElement("SSL", source.SSLResponseType.ToString())
                                      )
                );

            foreach (var p in source.PortConnectors)
            {
                // The connector is looked up again by key in the same dictionary, so it equals
                // p.Value.
                CalKitConst.ConnectorId connectorIndex = source.PortConnectors[p.Key];
                result.Add(
                           new XElement("CalPort",
                                        new XAttribute("PortNum", p.Key.ToString()),
                                        new XAttribute("Connector", connectorIndex.ToString())
                                        ));
            }

            // Status holds display text unless coefficients are included. Recall parses Status as
            // OnOffStatus only while restoring the setup, and ToIApplication ties that to the same
            // coefficient flag, so the display text is never parsed back as an enum.
            var status = "OFF";
            if (!includeRFCalCoeff)
            {
                if (source.UserCalExist && source.UserCalStatus == OnOffStatus.On)
                {
                    // RsbApplication path, worked example: not in cal, CalValidStatus Ok, FlexCal
                    // Off and Interpolation On gives OK (Interpolated). FlexCal takes precedence
                    // over interpolation for the suffix, and InCalState replaces the validity word
                    // with ??.
                    if (applicationType == CoreGuiEnum.ApplicationEnum.RsbApplication)
                    {
                        status = "--";

                        string interpolated = "";
                        if (source.ExistingCal.FlexCal == OnOffStatus.On)
                        {
                            interpolated = " (Flex)";
                        }
                        else if (source.Interpolation == OnOffStatus.On)
                        {
                            interpolated = " (Interpolated)";
                        }

                        if (source.InCalState)
                        {
                            status = "??" + interpolated;
                        }
                        else
                        {
                            switch (source.CalValidStatus)
                            {
                                case CalValidStatus.Ok: status = "OK" + interpolated; break;
                                case CalValidStatus.NotOk: status = "X" + interpolated; break;
                                case CalValidStatus.NA: status = source.UserCalExist ? "OFF" : "--"; break;
                            }
                        }
                    }
                    else
                    {
                        string flexCal;
                        string calStandard;
                        // For the two listed instruments the text names the method from
                        // SonicCalMethodToString followed by Flex or Std, for example On
                        // (method-Std). Other instruments show the short cal type name as On
                        // (name).
                        if (SystemConfigurable.InstrumentName == InstrumentEnum.Sonic
                            || SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk)
                        {
                            flexCal = source.ExistingCal.FlexCal == OnOffStatus.On ? "Flex" : "Std";

                            string calMethod =
                                GuiEnum.SonicCalMethodToString[
                                    GuiEnum.ToSonicCalMethod(source.CalType, source.ExistingCal.CalMode)];
                            status = "On (" + calMethod + "-" + flexCal + ")";
                        }
                        else
                        {
                            calStandard = GuiEnum.CalTypeNamesShortForm[source.ExistingCal.CalType];
                            status = "On (" + calStandard + ")";
                        }
                    }
                }
                else if (source.ReadyCalExist && source.ReadyCalStatus == OnOffStatus.On)
                {
                    status = "--";
                }
                else
                {
                    status = "OFF";
                }
            }
            else
            {
                // With coefficients included, Status is the enum name, so ToIRFCal can parse it
                // back.
                status = source.UserCalStatus.ToString();
            }
            result.Add(new XElement("CalExist", source.UserCalExist.ToString()));
            result.Add(new XElement("Status", status));
            result.Add(new XElement("Interpolation", source.Interpolation.ToString()));
            // Existing-cal details and coefficients are written only together, and only when a
            // user cal exists. ToIRFCal likewise reads them only when the recalled CalExist is
            // true.
            if (includeRFCalCoeff && source.UserCalExist)
            {
                var existingCalInfo = source.ExistingCal;
                var calInfo = new XElement("ExistingCalInfo",
                                           existingCalInfo.Temperature.ToXElement("Temperature"),
                                           new XElement("Frequency",
                                                        existingCalInfo.StartFreq.ToXElement("Start"),
                                                        existingCalInfo.StopFreq.ToXElement("Stop")),
                                           existingCalInfo.NumOfPoints.ToXElement("NumberOfPoints"),
                                           existingCalInfo.IFBW.ToXElement("IFBW"),
                                           new XElement("SrcPower", existingCalInfo.SrcPower.ToString()),
                                           new XElement("CalMode", existingCalInfo.CalMode.ToString()),
                                           new XElement("FlexCal", existingCalInfo.FlexCal.ToString()),
                                           new XElement("CalMethod", existingCalInfo.CalMethod.ToString()),
                                           new XElement("LineType", existingCalInfo.LineType.ToString()),
                                           new XElement("CalType", existingCalInfo.CalType.ToString()),
                                           new XElement("CalStandard", existingCalInfo.ResponseType.ToString()),
                                            existingCalInfo.CalibratedTerms.ToXElement("CalibratedTerms"),
                                           new XElement("IsScalar", existingCalInfo.IsScalar),
                                           new XElement("IncludeIsolation", existingCalInfo.IncludeIsolation),
                                           new XElement("Model", existingCalInfo.Model),
                                           new XElement("SerialNum", existingCalInfo.SerialNumber)
                    );

                // Same key-based lookup as for the live connectors. On recall, a repeated port
                // number keeps its first connector.
                foreach (var info in existingCalInfo.CalKitSetups)
                {
                    CalKitConst.ConnectorId connectorIndex = existingCalInfo.CalKitSetups[info.Key];
                    calInfo.Add(
                               new XElement("CalPort",
                                            new XAttribute("PortNum", info.Key.ToString()),
                                            new XAttribute("Connector", connectorIndex.ToString())
                                            ));
                }

                result.Add(calInfo);

                // Coefficients is written beside ExistingCalInfo, not inside it, and ToIRFCal
                // reads it from the RFCalibration element.
                result.Add(source.ExistingCal.CalCoefficients.ToXElement());
            }

            // Support Oasis, save and recall user cal kit file
            if (includeUserCalKit)
            {
                // The path is a fixed folder plus the configured cal kit file name. If the file
                // does not exist, the kit is simply left out. ToIRFCal overwrites this same path
                // when the element is present.
                string ucalKitFilename = "\\User\\Custom\\" + ZENDARO.Common.Utilities.Constants.CustomFileNames[FileNameEnum.UserCalKits];
                if (File.Exists(ucalKitFilename))
                {
                    XDocument document = XDocument.Load(ucalKitFilename);
                    // Only the document's UserCalKits root is embedded. If the root has another
                    // name, Element returns null and Add ignores the null content.
                    result.Add(document.Element("UserCalKits"));
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the timestamp and the frequency axis once, then the real and imaginary arrays of
        /// each error term as base64. Each coefficient is fetched through the collection indexer by
        /// its own ErrorTerm. ToIRFCalCoefficientCollection reads this layout back.
        /// </summary>
        public static XElement ToXElement(this IRFCalCoefficientCollection source)
        {
            var result = new XElement("Coefficients",
                                      new XElement("TimeStamp", source.TimeStamp.ToTimeStamp()),
                                      new XElement("Frequency", new XCData(source.Frequency.ToBase64String())));

            foreach (IRFCalCoefficient item in source)
            {
                var coefXml = new XElement("Coefficient",
                                           new XElement("ErrorTerm", source[item.ErrorTerm].ErrorTerm.ToString()),
                                           new XElement("ImaginaryValues", new XCData(source[item.ErrorTerm].Imag.ToBase64String())),
                                           new XElement("RealValues", new XCData(source[item.ErrorTerm].Real.ToBase64String())));
                result.Add(coefXml);
            }
            return result;
        }

        /// <summary>
        /// The ActiveAmplitude element names the active type. Each amplitude carries its type as an
        /// attribute so that ToAmplitudeCollection can match it to the target amplitude.
        /// </summary>
        public static XElement ToXElement(this IAmplitudeCollection source)
        {
            var result = new XElement("Amplitudes",
                      new XElement("ActiveAmplitude", source.ActiveAmplitudeType.ToString()));

            foreach (IAmplitude item in source.Amplitudes)
            {
                result.Add(item.ToXElement(item.AmplitudeType));
            }

            return result;
        }

        /// <summary>
        /// Handles two scale shapes. A SiteMasterScale writes only Top and Bottom; otherwise the
        /// VnaScale writes five values. ToIAmplitude tells them apart by whether Resolution,
        /// RefValue and RefLine are present.
        /// </summary>
        public static XElement ToXElement(this IAmplitude source, ScaleTypeEnum type)
        {
            XElement result;
            if (source.SiteMasterScale != null)
            {
                result = new XElement("Amplitude",
                                 new XAttribute("AmplitudeType", type.ToString()),
                                 source.SiteMasterScale.Top.ToXElement("Top"),
                                 source.SiteMasterScale.Bottom.ToXElement("Bottom"));
            }
            else
            {
                result = new XElement("Amplitude",
                    new XAttribute("AmplitudeType", type.ToString()),
                    source.VnaScale.Top.ToXElement("Top"),
                    source.VnaScale.Bottom.ToXElement("Bottom"),
                    source.VnaScale.Resolution.ToXElement("Resolution"),
                    source.VnaScale.RefValue.ToXElement("RefValue"),
                    new XElement("RefLine", source.VnaScale.RefLine));
            }
            return result;
        }

        /// <summary>
        /// Averaging writes State, Factor and Count, but ToISweep restores only Factor. IFBW is
        /// read through ISweepControl, so the sweep object must implement that interface.
        /// </summary>
        public static XElement ToXElement(this ISweep source)
        {
            var result = new XElement("Sweep",
                  new XAttribute("State", source.SweepState.ToString()),
                  new XAttribute("Type", source.SweepType.ToString()),
                                      new XAttribute("RFImmunityState", source.RFImmunityState.ToString()),
                                      new XElement("DataPoints", source.DataPoints),
                                      new XElement("RFInHold", source.RFInHold.ToString()),
                                      ((ISweepControl)source).IFBW.ToXElement("IFBW"),
                                      new XElement("SrcPower", source.SourcePower.ToString()),
                                      new XElement("Averaging",
                                                   new XElement("State", source.AveragingStatus),
                                                   new XElement("Factor", source.SweepAveraging),
                                                   new XElement("Count", source.AveragingCount))
                );

            return result;
        }
        /// <summary>
        /// The Unit element lets ToIDistance take the unit directly instead of inferring it from
        /// the Start value's terminator.
        /// </summary>
        public static XElement ToXElement(this IDistance source)
        {
            var result = new XElement("Distance",
                                      new XElement("Unit", source.DistanceUnit.ToString()),
                                      source.StartDistance.ToXElement("Start"),
                                      source.StopDistance.ToXElement("Stop")
                );
            return result;
        }

        /// <summary>
        /// ToTimeDomain reads this element back only when the time-domain option is installed.
        /// </summary>
        public static XElement ToXElement(this ITimeDomain source)
        {
            var result = new XElement("TimeDomain",
                                      new XElement("Time",
                                                   source.StartTime.ToXElement("Start"),
                                                   source.StopTime.ToXElement("Stop")),
                                      new XElement("AutoOn", source.AutoOn.ToString()),
                                      source.TMax.ToXElement("TMax"),
                                      source.TResolution.ToXElement("TimeResolution")
                );
            return result;
        }

        /// <summary>
        /// SignalStandard is always written with an empty Name and Link. ToIFrequency reads only
        /// the four frequencies.
        /// </summary>
        public static XElement ToXElement(this IFrequency source)
        {
            var result = new XElement("Frequency",
                                      source.StartFrequency.ToXElement("Start"),
                                      source.StopFrequency.ToXElement("Stop"),
                                      source.CenterFrequency.ToXElement("Center"),
                                      source.SpanFrequency.ToXElement("Span"),
                                      new XElement("SignalStandard",
                                                   new XElement("Name"),
                                                   new XElement("Link"))
                );
            return result;
        }

        #region Recall
        public static IFrequency ToIFrequency(this XElement source, IFrequency target)
        {
            // A missing element leaves target unchanged; this holds for every recall helper that
            // checks for null.
            if (source == null) return target;

            // Start, stop, center and span are assigned one after another in this order. Whether
            // setting one changes another depends on the target's setters.
            target.StartFrequency = source.ElementToValueStr("Start", target.StartFrequency);
            target.StopFrequency = source.ElementToValueStr("Stop", target.StopFrequency);
            target.CenterFrequency = source.ElementToValueStr("Center", target.CenterFrequency);
            target.SpanFrequency = source.ElementToValueStr("Span", target.SpanFrequency);

            return target;
        }

        public static IDistance ToIDistance(this XElement source, IDistance target)
        {
            if (source == null) return target;

            target.StartDistance = source.ElementToValueStr("Start", target.StartDistance);
            target.StopDistance = source.ElementToValueStr("Stop", target.StopDistance);
            // When Unit is absent the unit is inferred: a Start value whose terminator is Feet
            // gives Ft, and anything else gives Meter.
            if (source.Element("Unit") != null)
            {
                target.DistanceUnit = source.ElementToEnum<DistanceUnit>("Unit", target.DistanceUnit);
            }
            else
            {
                target.DistanceUnit = TmUtilities.GetTerminatorType(target.StartDistance) == TerminatorType.Feet
                                       ? DistanceUnit.Ft
                                       : DistanceUnit.Meter;
            }
            return target;
        }

        public static ITimeDomain ToTimeDomain(this XElement source, ITimeDomain target, out bool foundTimeDomainElement)
        {
            // Without the TimeDomain_2 option the stored time domain is ignored and AutoOn is
            // forced off. foundTimeDomainElement false then makes ToIApplication derive start and
            // stop times from the distances.
            bool isTdOptInstalled = SystemConfigurable.IsOptionInstalled(SystemOptionBit.TimeDomain_2);
            if ((source == null) || (!isTdOptInstalled))
            {
                target.AutoOn = false;
                foundTimeDomainElement = false;
                return target;
            }

            // Start and stop times are read from the Time child, while AutoOn, TMax and
            // TimeResolution come from the TimeDomain element itself. A TimeDomain element is
            // therefore expected to contain Time.
            XElement eltTime = source.Element("Time");
            target.StartTime = eltTime.ElementToValueStr("Start", target.StartTime);
            target.StopTime = eltTime.ElementToValueStr("Stop", target.StopTime);
            target.AutoOn = source.ElementToBoolean("AutoOn", target.AutoOn);
            target.TMax = source.ElementToValueStr("TMax", target.TMax);

            target.TResolution = source.ElementToValueStr("TimeResolution", target.TResolution);

            foundTimeDomainElement = true;

            return target;
        }
        public static ISweep ToISweep(this XElement source, ISweep target)
        {
            if (source == null) return target;

            // State, Type and RFImmunityState are read as attributes and the rest as child
            // elements, matching ToXElement(ISweep).
            target.SweepState = source.AttributeToEnum<SweepState>("State", target.SweepState);
            target.SweepType = source.AttributeToEnum<SweepType>("Type", target.SweepType);
            target.RFImmunityState = source.AttributeToEnum<RFImmunityState>("RFImmunityState", target.RFImmunityState);
            target.DataPoints = source.ElementToInt("DataPoints", target.DataPoints);
            target.RFInHold = source.ElementToEnum("RFInHold", target.RFInHold);
            ((ISweepControl)target).IFBW = source.ElementToValueStr("IFBW", ((ISweepControl)target).IFBW);
            target.SourcePower = source.ElementToEnum<PowerLevel>("SrcPower", target.SourcePower);
            var averaging = source.Element("Averaging");
            if (averaging != null)
            {
                target.SweepAveraging = averaging.ElementToInt("Factor", target.SweepAveraging);
            }

            return target;
        }

        /// <summary>
        /// First sets the active type, then applies each saved Amplitude to the target amplitude of
        /// the same type, skipping elements without the attribute. ActiveAmplitude is reselected at
        /// the end and becomes null when no amplitude has the active type. Single throws if two
        /// target amplitudes share a type.
        /// </summary>
        public static IAmplitudeCollection ToAmplitudeCollection(this XElement source, IAmplitudeCollection target)
        {
            if (source == null) return target;

            target.ActiveAmplitudeType = source.ElementToEnum<ScaleTypeEnum>("ActiveAmplitude", target.ActiveAmplitudeType);
            var elements = source.Elements("Amplitude");
            foreach (var element in elements)
            {
                var attr = element.Attribute("AmplitudeType");
                if (attr != null)
                {
                    var scaleType = attr.Value.ToEnum<ScaleTypeEnum>();
                    // An amplitude type not present in target is ignored.
                    if (target.Amplitudes.Any(amp => amp.AmplitudeType == scaleType))
                    {
                        element.ToIAmplitude(target.Amplitudes.Single(amp => amp.AmplitudeType == scaleType));
                    }
                }
            }

            target.ActiveAmplitude = target.Amplitudes.SingleOrDefault(amp => amp.AmplitudeType == target.ActiveAmplitudeType);
            
            return target;
        }

        public static IAmplitude ToIAmplitude(this XElement source, IAmplitude target)
        {
            if (source == null) return target;

            // The VnaScale form is recognized only when Resolution, RefValue and RefLine are all
            // present; otherwise the Top/Bottom form is tried.
            var resolution = source.Element("Resolution");
            var refValue = source.Element("RefValue");
            var refLine = source.Element("RefLine");
            if ((resolution != null) && (refValue != null) && (refLine != null))
            {
                target.VnaScale.Resolution = source.ElementToValueStr("Resolution", target.VnaScale.Resolution);
                target.VnaScale.RefValue = source.ElementToValueStr("RefValue", target.VnaScale.RefValue);
                target.VnaScale.RefLine = source.ElementToInt("RefLine", target.VnaScale.RefLine);
                
                ((IPresenterVnaScale)target.VnaScale).SetTop(source.ElementToValueStr("Top", target.VnaScale.Top));
                ((IPresenterVnaScale)target.VnaScale).SetBottom(source.ElementToValueStr("Bottom", target.VnaScale.Bottom));

                // The validators receive the same values, parsed with the invariant culture.
                // RefLine is parsed as a double and truncated toward zero, so 4.7 becomes 4. Their
                // out results are not assigned back to the scale here.
                float floatTarget = (float)Convert.ToDouble(resolution.Value, CultureInfo.InvariantCulture.NumberFormat);
                float appliedValue;
                target.ScaleValidator.ResolutionValidator.Validate(floatTarget, out appliedValue);
                floatTarget = (float) Convert.ToDouble(refValue.Value, CultureInfo.InvariantCulture.NumberFormat);
                target.ScaleValidator.RefValValidator.Validate(floatTarget, out appliedValue);



                int intTarget = (int)Convert.ToDouble(refLine.Value, CultureInfo.InvariantCulture.NumberFormat);
                int intApplied;
                target.ScaleValidator.RefLineValidator.Validate(intTarget, out intApplied);
            }
            else
            {
                // is it a Sonic amplitude element? expected Top and Bottom
                var top = source.Element("Top");
                var bottom = source.Element("Bottom");
                if ((top != null) && (bottom != null))
                {
                    target.SiteMasterScale.Top = source.ElementToValueStr("Top", target.SiteMasterScale.Top);
                    target.SiteMasterScale.Bottom = source.ElementToValueStr("Bottom", target.SiteMasterScale.Bottom);
                    float topTarget = (float)Convert.ToDouble(top.Value);
                    float bottomTarget = (float)Convert.ToDouble(bottom.Value);
                    float adjustedValue = 0;
                    target.ScaleValidator.ValidateTop(topTarget, ref bottomTarget, out adjustedValue);
                    target.ScaleValidator.ValidateBottom(bottomTarget, ref topTarget, out adjustedValue);
                    return target;
                }
            }
            return target;
        }

        /// <summary>
        /// Restores the calibration in stages. First the user cal kit file. Then the setup, status
        /// and existing-cal info when includeRFCalSetup is set. Last, the thru line length and
        /// delay, which are read regardless of the flags.
        /// </summary>
        public static IRFCal ToIRFCal(this XElement source, IRFCal target, bool includeRFCalSetup, bool includeRFCalCoeff, bool includeUserCalKit)
        {
            if (source == null) return target;

            if (includeUserCalKit)
            {
                var userCalKitFilename = "\\User\\Custom\\" + ZENDARO.Common.Utilities.Constants.CustomFileNames[FileNameEnum.UserCalKits];
                var ucalKit = source.Element("UserCalKits");
                if (ucalKit != null)
                {
                    // Any existing kit file is deleted before the embedded kit is saved to the
                    // same path, so the recalled kit replaces it completely.
                    if (File.Exists(userCalKitFilename))
                        File.Delete(userCalKitFilename);

                    var document = new XDocument(ucalKit);
                    using (var stream = new StreamWriter(userCalKitFilename))
                        document.Save(stream);
                }
            }

            if (includeRFCalSetup)
            {
                target.CalMode = source.ElementToEnum<CalMode>("CalMode", target.CalMode);
                target.FlexCal = source.ElementToEnum<OnOffStatus>("FlexCal", target.FlexCal);
                target.UserCalExist = source.ElementToBoolean("CalExist", target.UserCalExist);

                target.CalMethod = source.ElementToEnum<CalMethod>("CalMethod", target.CalMethod);

                target.LineType = source.ElementToEnum<LineType>("LineType", target.LineType);

                target.CalType = source.ElementToEnum<CalType>("CalType", target.CalType);

                var calOptions = source.Element("CalStandard");
                if (calOptions != null)
                {
                    target.OSLResponseType = calOptions.ElementToEnum<CalMeasurementType>("OSL", target.OSLResponseType);
                    target.SSLResponseType = calOptions.ElementToEnum<CalMeasurementType>("SSL", target.SSLResponseType);
                }

                // PortConnectors is replaced by a new dictionary, so ports not in the XML are
                // dropped. A CalPort without PortNum becomes Port1, and a repeated port number
                // keeps its first connector.
                target.PortConnectors = new Dictionary<PortNumberEnum, CalKitConst.ConnectorId>();
                var ports = source.Elements("CalPort");
                foreach (var port in ports)
                {
                    var key = port.AttributeToEnum("PortNum", PortNumberEnum.Port1);
                    var value = port.AttributeToEnum<CalKitConst.ConnectorId>("Connector", CalKitConst.ConnectorId.None);
                    if (!target.PortConnectors.ContainsKey(key))
                        target.PortConnectors.Add(key, value);
                }

                // Status, validity and existing-cal details are read only when the recalled
                // CalExist is true.
                if (target.UserCalExist)
                {

                    // Status must hold an OnOffStatus name here, which the save side writes only
                    // when coefficients are included.
                    target.UserCalStatus = source.ElementToEnum<OnOffStatus>("Status", target.UserCalStatus);
                    target.CalValidStatus = source.ElementToEnum<CalValidStatus>("CalValidStatus", target.CalValidStatus);
                    var existingCalInfo = source.Element("ExistingCalInfo");
                    if (existingCalInfo != null)
                    {
                        target.ExistingCal.Temperature = existingCalInfo.ElementToValueStr("Temperature", target.ExistingCal.Temperature);

                        var frequency = existingCalInfo.Element("Frequency");
                        if (frequency != null)
                        {
                            target.ExistingCal.StartFreq = frequency.ElementToValueStr("Start", target.ExistingCal.StartFreq);
                            target.ExistingCal.StopFreq = frequency.ElementToValueStr("Stop", target.ExistingCal.StopFreq);
                        }

                        target.ExistingCal.NumOfPoints = existingCalInfo.ElementToValueStr("NumberOfPoints", target.ExistingCal.NumOfPoints);
                        target.ExistingCal.IFBW = existingCalInfo.ElementToValueStr("IFBW", target.ExistingCal.IFBW);
                        target.ExistingCal.SrcPower = existingCalInfo.ElementToEnum<PowerLevel>("SrcPower", target.ExistingCal.SrcPower);
                        target.ExistingCal.CalMode = existingCalInfo.ElementToEnum<CalMode>("CalMode", target.ExistingCal.CalMode);
                        target.ExistingCal.FlexCal = existingCalInfo.ElementToEnum<OnOffStatus>("FlexCal", target.ExistingCal.FlexCal);
                        target.ExistingCal.CalMethod = existingCalInfo.ElementToEnum<CalMethod>("CalMethod", target.ExistingCal.CalMethod);
                        target.ExistingCal.LineType = existingCalInfo.ElementToEnum<LineType>("LineType", target.ExistingCal.LineType);
                        target.ExistingCal.CalType = existingCalInfo.ElementToEnum<CalType>("CalType", target.ExistingCal.CalType);
                        target.ExistingCal.ResponseType = existingCalInfo.ElementToEnum<CalMeasurementType>("CalStandard", target.ExistingCal.ResponseType);
                        target.ExistingCal.CalibratedTerms = existingCalInfo.ElementToList("CalibratedTerms", target.ExistingCal.CalibratedTerms);
                        target.ExistingCal.IsScalar = existingCalInfo.ElementToBoolean("IsScalar", target.ExistingCal.IsScalar);
                        target.ExistingCal.IncludeIsolation = existingCalInfo.ElementToBoolean("IncludeIsolation", target.ExistingCal.IncludeIsolation);
                        target.ExistingCal.Model = existingCalInfo.ElementToString("Model", target.ExistingCal.Model);
                        target.ExistingCal.SerialNumber = existingCalInfo.ElementToString("SerialNum", target.ExistingCal.SerialNumber);
                        // CalKitSetups is cleared before it is refilled, so it ends up holding
                        // exactly the saved ports, with the first occurrence of a port winning.
                        target.ExistingCal.CalKitSetups.Clear();
                        var xports = existingCalInfo.Elements("CalPort");
                        foreach (var port in xports)
                        {
                            var key = port.AttributeToEnum<PortNumberEnum>("PortNum", PortNumberEnum.Port1);
                            var value = port.AttributeToEnum<CalKitConst.ConnectorId>("Connector", CalKitConst.ConnectorId.None);
                            if (!target.ExistingCal.CalKitSetups.ContainsKey(key))
                                target.ExistingCal.CalKitSetups.Add(key, value);
                        }
                    }
                    // should not inclode Cal Coeff when recall, as those data are 
                    // already in cal data file and read out while command 'CALSetup'
                    if (includeRFCalCoeff)
                        target.ExistingCal.CalCoefficients = source.Element("Coefficients").ToIRFCalCoefficientCollection(target);
                }
                // Interpolation is read with the setup even when no user cal exists.
                target.Interpolation = source.ElementToEnum("Interpolation", target.Interpolation);
            }

            // The thru line settings are applied only when present, independent of the setup flag.
            if (source.Element("ThruLineLength") != null)
            {
                target.ThruOffset = source.ElementToValueStr("ThruLineLength", target.ThruOffset);
            }

            if (source.Element("ThruLineDelay") != null)
            {
                target.LineDelay = source.ElementToValueStr("ThruLineDelay", target.LineDelay);
            }
            return target;
        }

        /// <summary>
        /// Rebuilds the coefficient set through the target's factory methods. Frequency and
        /// TimeStamp must both be present, or null is returned. A Coefficient missing ErrorTerm,
        /// RealValues or ImaginaryValues is skipped, and a repeated error term makes Dictionary.Add
        /// throw. The element passed in must not be null.
        /// </summary>
        public static IRFCalCoefficientCollection ToIRFCalCoefficientCollection(this XElement source, IRFCal target)
        {
            var xFrequency = source.Element("Frequency");
            var xCoefficients = source.Elements("Coefficient");
            var xTimeStamp = source.Element("TimeStamp");
            if (xFrequency == null || xCoefficients == null || xTimeStamp == null) return null;

            var errorTerms = new Dictionary<ErrorTerms, IRFCalCoefficient>();
            foreach (var xCoeff in xCoefficients)
            {
                var xErrorTerm = xCoeff.Element("ErrorTerm");
                var xImag = xCoeff.Element("ImaginaryValues");
                var xReal = xCoeff.Element("RealValues");
                if ((xErrorTerm != null) && (xReal != null) && (xImag != null))
                {
                    ErrorTerms errorTerm = xErrorTerm.Value.ToEnum<ErrorTerms>();
                    IRFCalCoefficient coeff = target.CreateRFCoeffErrorTerm(errorTerm, xReal.Value.ToFloatList(), xImag.Value.ToFloatList());
                    errorTerms.Add(errorTerm, coeff);
                }
            }

            // The frequency axis is decoded as a double list, while each coefficient array was
            // decoded as a float list.
            return target.CreateRFCoeffColl(xFrequency.Value.ToDoubleList(), errorTerms, xTimeStamp.Value.ToDateTime());
        }

        /// <summary>
        /// Resets every marker to parameter defaults first, so markers absent from the XML end up
        /// in their default state. Each saved Marker is matched to a target marker by number, and
        /// entries that are unmatched or have no number are skipped. LazyMarkers becomes the
        /// matched markers in saved order. XTerminator takes the X terminator of the last matched
        /// marker and is left unchanged when none match.
        /// </summary>
        public static IMarkerCollection ToIMarkerCollection(this XElement source, IMarkerCollection target)
        {
            if (source == null) return target;
            // ActiveMarker is parsed with the Mkr prefix, matching how EnumExtension.ToString
            // wrote it.
            target.ActiveMarkerNumber = source.ElementToEnum("ActiveMarker", "Mkr", target.ActiveMarkerNumber);
            target.MarkerDisplayMode = source.ElementToEnum("DisplayMode", target.MarkerDisplayMode);
            var markerList = new List<IMarker>();

            foreach (var marker in target.Markers)
            {
                marker.ToDefaultIMarker();
            }

            var xmarkers = source.Elements("Marker");
            var terminatorType = target.XTerminator;
            foreach (var xmarker in xmarkers)
            {
                var xMarkerNumber = xmarker.Element("MarkerNumber");
                if (xMarkerNumber == null) continue;
                // The MarkerNumber text must be an integer string, since Convert.ToInt32 throws
                // otherwise.
                var markerNumber = (Convert.ToInt32(xMarkerNumber.Value)).ToEnum<MarkerEnum>("Mkr");
                var viewmarker = target.Markers.Select(markerNumber);
                if (viewmarker == null) continue;
                // Each matched marker overwrites terminatorType, so the last one decides the
                // collection's X unit.
                terminatorType = xmarker.ToIMarker(viewmarker, target.XTerminator);
                markerList.Add(viewmarker);
            }

            //assign the markers to the collection directly - which will NOT invoke the list changed event since
            //the markers are already part of the collection
            target.LazyMarkers = markerList;

            //assign the terminator type to the collection.
            target.XTerminator = terminatorType;

            return target;

        }

        /// <summary>
        /// Takes the defaults for state, type, tracking state and tracking mode from the parameter
        /// table. Position and point index are left as they are.
        /// </summary>
        public static IMarker ToDefaultIMarker(this IMarker target)
        {
            var parMain = ParameterFactory.GetParameters();

            target.MarkerState = parMain.GetEnum<OnOffStatus>("MarkerState").DefaultVal;
            target.MarkerType = parMain.GetEnum<MarkerType>("MarkerType").DefaultVal;
            target.TrackingState = parMain.GetEnum<OnOffStatus>("TrackingState").DefaultVal;
            target.TrackingMode = parMain.GetEnum<TrackingMode>("TrackingMode").DefaultVal;
            return target;
        }

        /// <summary>
        /// Returns the terminator found on the X element rather than storing it on the marker, so
        /// the caller can set the collection's X unit. When there is no element it returns the
        /// default it was given.
        /// </summary>
        public static TerminatorType ToIMarker(this XElement source, IMarker target, TerminatorType defaultXTerminator)
        {
            if (source == null) return defaultXTerminator;

            target.MarkerState = source.ElementToEnum("State", target.MarkerState);
            target.MarkerType = source.ElementToEnum("Type", target.MarkerType);
            target.MarkerPosition = source.ElementToValueStr("X", target.MarkerPosition);
            target.MarkerPointIndex = source.ElementToFloat("Point", target.MarkerPointIndex);
            target.TrackingState = source.ElementToEnum("MarkerTrackingState", target.TrackingState);
            target.TrackingMode = source.ElementToEnum("MarkerTrackingMode", target.TrackingMode);

            // will not track the X Terminator when bringing in old files,
            // since the units are obsolete anyway.
            return source.ElementToTerminator("X", defaultXTerminator);
        }

        /// <summary>
        /// Applies each saved Trace to the target trace with the same TraceNumber, skipping entries
        /// without one. The collection-level settings are restored after all traces have been
        /// recalled.
        /// </summary>
        public static ITraceCollection ToITraceCollection(this XElement source, ITraceCollection target, DistanceUnit distanceUnit,
                                                          bool includeData, bool includeMemoryBuffer, bool debugEnabled)
        {
            if (source == null) return target;

            var traces = source.Elements("Trace");
            foreach (var trace in traces)
            {
                if (trace == null) continue;
                var element = trace.Element("TraceNumber");
                if (element == null) continue;
                var traceNumber = element.Value.ToEnum<TraceEnum>();
                var viewTraceChannel = target.Traces.Select(traceNumber);
                // Passes the distance unit through, because ToITrace uses it to set the graph's X
                // axis unit for distance sweeps.
                trace.ToITrace(viewTraceChannel, distanceUnit, includeData, includeMemoryBuffer, debugEnabled);
            }

            target.ActiveTraceNumber = source.ElementToEnum("ActiveTrace", target.ActiveTraceNumber);
            target.TraceLayout = source.ElementToEnum("TraceLayout", target.TraceLayout);
            target.NumOfDisplayTraces = source.ElementToInt("NumberOfDisplayTraces", target.NumOfDisplayTraces);
            target.DisplayFormat = source.ElementToEnum("DisplayFormat", target.DisplayFormat);

            return target;
        }

        /// <summary>
        /// Restores one trace in a fixed order. Display attributes and math come first, then trace
        /// type, sweep domain and graph type, which feed the graph object's axis. After them come
        /// response type, smoothing, aperture, amplitudes, markers, limits, memory buffer and final
        /// data. Shown-trace mode, cable loss average and time-domain setup come last. Trace type
        /// must be read first, because sweep domain, graph type and response type are derived from
        /// it when their elements are missing.
        /// </summary>
        public static ITrace ToITrace(this XElement source, ITrace target, DistanceUnit distanceUnit,
                                      bool includeData, bool includeMemoryBuffer, bool debugEnabled)
        {
            if (source == null) return target;

            target.TraceColor = source.AttributeToString("Color", target.TraceColor);
            target.TraceLineWidth = source.AttributeToString("LineWidth", target.TraceLineWidth);
            target.TraceMathOperation = source.AttributeToEnum<TraceMathOperation>("TraceMathOperation", target.TraceMathOperation);

            #region trace math

            target.DataMathOperation = source.AttributeToEnum<DataMathOperation>("DataMathOperation", target.DataMathOperation);
            #endregion


            // this is backward-compatible, if 'TraceType' attribute exists, and it's lowercased, ignore the case,
            // this also allows alpha-chars to be case-insensitive.
            target.TraceType = source.ElementToEnumIgnoreCase("TraceType", target.TraceType);

            // from legacy logic in SA & SONIC, i.e. 3.16-
            // there is not 'SweepDomain' element in xml when save
            // sweep domain depends on trace type and save is only by one trace.
            // but newer version, there might be more traces and also should save the sweep domain within trace
            
            var sweepDomainElement = source.Element("SweepDomain");
            // When the element is absent, the domain is derived from the trace type recalled just
            // above, so these two steps must stay in this order.
            target.SweepDomain = sweepDomainElement != null
                                  ? source.ElementToEnum("SweepDomain", target.SweepDomain)
                                  : target.TraceType.ToSweepDomain();

            var graphTypeElement = source.Element("GraphType");
            // GraphType is parsed ignoring case; when it is absent, it is derived from the trace
            // type.
            target.GraphType = graphTypeElement != null
                                ? source.ElementToEnumIgnoreCase("GraphType", target.GraphType)
                                : target.TraceType.ToGraphType();
            // The graph object's X unit follows the recalled domain and the distance unit passed
            // in, which ToIApplication recalls before the traces.
            if (target.GraphObject != null)
            {
                target.GraphObject.GraphType = target.GraphType;
                target.GraphObject.XAxisUnit = target.SweepDomain.ToXTerminator(distanceUnit);
            }
            
            var responseTypeElement = source.Element("ResponseType");
            if (responseTypeElement != null)
            {
                target.ResponseType = source.ElementToEnum("ResponseType", target.ResponseType);
                // only when debug mode, response type (including user defined response types) are adjustable
                // otherwise, all PerUnit type is normalized to Log
                if (target.ResponseType.IsUserDefined())
                {
                    if (debugEnabled)
                    {
                        target.Denominator = responseTypeElement.AttributeToEnum("Denominator", target.Denominator);
                        target.Numerator = responseTypeElement.AttributeToEnum("Numerator", target.Numerator);
                        target.DrivingPort = responseTypeElement.AttributeToEnum("DrivingPort", target.DrivingPort);
                    }
                    else
                    {
                        // nornalize here
                        target.ResponseType = ResponseEnum.S11;
                    }
                }
            }
            else
            {
                // Without a ResponseType element the response is derived from the trace type. When
                // dirty comes back true, the port and ratio values returned by ref are applied
                // only in debug mode; otherwise the response is forced to S11.
                var drivingPort = target.DrivingPort;
                var numerator = target.Numerator;
                var denominator = target.Denominator;
                bool dirty = false;
                target.ResponseType = target.TraceType.ToResponseType(out dirty, ref drivingPort, ref numerator, ref denominator);
                if (dirty)
                {
                    if (debugEnabled)
                    {
                        target.DrivingPort = drivingPort;
                        target.Numerator = numerator;
                        target.Denominator = denominator;
                    }
                    else
                    {
                        // normalize here
                        target.ResponseType = ResponseEnum.S11;
                    }
                }
            }

            target.SmoothingPercentage = source.ElementToValueStr("Smoothing", target.SmoothingPercentage);
            // The aperture is read only when the target trace has one, and a null result leaves
            // the current aperture in place.
            if (target.AmplitudeCollection.GroupDelayAperture != null)
            {
                var aperture = source.ElementToValueStr("Aperture", target.AmplitudeCollection.GroupDelayAperture);
                if(aperture!=null)
                    target.AmplitudeCollection.GroupDelayAperture = aperture;
            }

            #region trace data

            // With includeData the single Amplitude element sets the active type and its scale.
            // Single requires exactly one target amplitude of the recalled type.
            if (includeData)
            {
                var ampElement = source.Element("Amplitude");
                target.AmplitudeCollection.ActiveAmplitudeType = ampElement.AttributeToEnum("AmplitudeType", target.AmplitudeCollection.ActiveAmplitudeType);
                target.AmplitudeCollection.ActiveAmplitude =
                    ampElement.ToIAmplitude(
                        target.AmplitudeCollection.Amplitudes.Single(amp => amp.AmplitudeType == target.AmplitudeCollection.ActiveAmplitudeType));
            }
            else
            {
                // Without data the full Amplitudes element is recalled. If it is missing, the
                // collection is returned unchanged.
                target.AmplitudeCollection = source.Element("Amplitudes").ToAmplitudeCollection(target.AmplitudeCollection);
            }

            // Sonic may loses the marker domain information, so try domain-specific marker first
            if (RecallMarkers("FreqMarkers", target.FreqMarkers, source))
            {
                // When FreqMarkers was accepted, DTFMarkers is recalled too. Otherwise the generic
                // Markers element goes to the marker set that matches the recalled sweep domain.
                RecallMarkers("DTFMarkers", target.DTFMarkers, source);
            }
            else
            {
                RecallMarkers("Markers", target.SweepDomain == SweepDomainEnum.Frequency ? target.FreqMarkers : target.DTFMarkers,
                              source);
            }

            // Limits are recalled into the existing controller only when the element exists.
            var limit = source.Element("Limits");
            if (limit != null)
            {
                target.LimitLineController = limit.ToILimitLineController(target.LimitLineController);
            }

            #endregion

            #region recall memory buffer

            // A requested but absent MemoryBuffer leaves the target buffer unchanged.
            if (includeMemoryBuffer)
            {
                XElement memoryBuffer = source.Element("MemoryBuffer");
                target.MemoryBuffer = memoryBuffer.ToIMemoryBuffer(target.MemoryBuffer);
            }

            #endregion

            #region Restore final data without memory buffer
            if (includeData)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.Recalling);
                // FinalData is loaded into the MemoryBuffer after any saved buffer. With both
                // flags set, the final data's arrays replace the buffer's raw arrays, while Start,
                // Stop and DataPoints keep the values read from MemoryBuffer.
                target.MemoryBuffer = source.Element("FinalData").ToIRawData(target.MemoryBuffer);
            }
            #endregion

            target.ViewTraceMode = source.AttributeToEnum<TracesShown>("TracesShown", target.ViewTraceMode);
            target.AverageCableLoss = source.ElementToValueStr("CableLossAvg", target.AverageCableLoss);

            // When the element is missing, ToITimeDomainTrace resets the setup to band-pass.
            if (target.TimeDomainTraceSetup != null)
                source.Element("TimeDomainTraceSetup").ToITimeDomainTrace(target.TimeDomainTraceSetup);
            return target;
        }

        /// <summary>
        /// A missing element resets the overall and band-pass response types to Bandpass and leaves
        /// the low-pass type alone.
        /// </summary>
        public static ITimeDomainTraceSetup ToITimeDomainTrace(this XElement source, ITimeDomainTraceSetup tdTrace)
        {
            if (source == null)
            {
                tdTrace.ResponseType = TDResponseType.Bandpass;
                tdTrace.BPResponseType = TDResponseType.Bandpass;
                return tdTrace;
            }
            tdTrace.ResponseType = source.ElementToEnum<TDResponseType>("TdResponseType", tdTrace.ResponseType);
            tdTrace.BPResponseType = source.ElementToEnum<TDResponseType>("BandPassResponseType", tdTrace.BPResponseType);
            tdTrace.LPResponseType = source.ElementToEnum<TDResponseType>("LowPassResponseType", tdTrace.LPResponseType);
            return tdTrace;
        }

        /// <summary>
        /// Returns true only when the tag exists with an accepted DeltaStyle, after recalling into
        /// the given collection. The caller uses the result to decide whether to fall back to the
        /// generic Markers tag.
        /// </summary>
        private static bool RecallMarkers(string tag, IMarkerCollection viewMarkers, XElement source)
        {
            var markers = source.Element(tag);
            if (markers != null)
            {
                var xAttribute = markers.Attribute("DeltaStyle");
                if (xAttribute == null || xAttribute.Value == "DSeries" || xAttribute.Value == "Sonic")
                {
                    viewMarkers = markers.ToIMarkerCollection(viewMarkers);
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Restores only the value arrays and the validity flag, not the range or point count. If
        /// either array element is missing, the buffer is returned untouched. Unequal lengths throw
        /// InvalidDataException, but only after both arrays have been assigned.
        /// </summary>
        public static IMemoryBuffer ToIRawData(this XElement source, IMemoryBuffer target)
        {
            #region restore data

            var imaginaryValues = source.Element("ImaginaryValues");
            var realValues = source.Element("RealValues");
            if (realValues == null || imaginaryValues == null) return target;

            target.RawImag = imaginaryValues.Value.ToFloatList();
            target.RawReal = realValues.Value.ToFloatList();

            int reals = target.RawReal.ToList().Count;
            int imags = target.RawImag.ToList().Count;
            if (reals != imags)
                throw new InvalidDataException(@"the number of real numbers and imaginary numbers don't match.");

            #endregion

            target.IsDataValid = true;
            return target;
        }

        /// <summary>
        /// Does the same array check as ToIRawData, then restores range, response type and point
        /// count. IsDataValid is set only after the counts match.
        /// </summary>
        public static IMemoryBuffer ToIMemoryBuffer(this XElement source, IMemoryBuffer target)
        {
            if (source == null) return target;

            #region restore data

            var realValues = source.Element("RealValues");
            var imaginaryValues = source.Element("ImaginaryValues");
            if ((realValues == null) || (imaginaryValues == null)) return target;

            target.RawReal = realValues.Value.ToFloatList();
            target.RawImag = imaginaryValues.Value.ToFloatList();

            if (target.RawReal.Count != target.RawImag.Count)
                throw new InvalidDataException(@"the number of real numbers and imaginary numbers don't match.");

            #endregion

            target.Start = source.ElementToValueStr("Start", target.Start);
            target.Stop = source.ElementToValueStr("Stop", target.Stop);
            target.ResponseType = source.ElementToEnum<ResponseEnum>("ResponseType", target.ResponseType);
            target.DataPoints = source.ElementToInt("DataPoints", target.DataPoints);
            target.IsDataValid = true;

            return target;
        }

        /// <summary>
        /// Processes each Limit element in turn. It sets the upper or lower on-state, the
        /// controller-wide alarm and message flags, and the offset taken from the first Y value. It
        /// then loads the points of the active and inactive lines. After the loop the classic view
        /// is derived: IsOn is On if either line is on, and SingleLimitValue takes the lower offset
        /// when lower is on, else the upper offset.
        /// </summary>
        public static ILimitLineController ToILimitLineController(this XElement source, ILimitLineController target)
        {
            if (source == null) return target;

            // Both states start Off, so a line missing from the XML counts as off when the classic
            // IsOn is computed.
            OnOffStatus upperisOn = OnOffStatus.Off;
            OnOffStatus lowerisOn = OnOffStatus.Off;
            string offset = "0,dB";

            var limitElements = source.Elements("Limit");
            foreach (var limit in limitElements)
            {
                if (limit == null) return target;
                // A Limit without a Type element counts as Upper.
                var permission = limit.ElementToEnum("Type", LimitTestType.Upper);
                //the only visible values for the checkbox are true and false...however the
                //LimitLineCommand sets up a tristate to also make it the lesser of the two if the pass/fail are on different
                //also part of this is the problem that a cancel doesn't remove the already executed limit line commands when
                //they're cancelled
                if (permission == LimitTestType.Lower)
                {
                    lowerisOn = limit.ElementToEnum("State", OnOffStatus.Off);
                    ((ILimitLineAdvanced)target).LowerIsOn = lowerisOn;
                }
                else
                {
                    upperisOn = limit.ElementToEnum("State", OnOffStatus.Off);
                    ((ILimitLineAdvanced)target).UpperIsOn = upperisOn;
                }

                // Alarm and Message belong to the whole controller, so the last Limit element
                // decides them.
                target.HasAlarm = limit.ElementToEnum("Alarm", target.HasAlarm);
                target.ShowMessage = limit.ElementToEnum("Message", target.ShowMessage);
                var mode = limit.ElementToEnum("ActiveLineMode", LimitLineMode.Single);

                var xpoints = limit.Element("LimitPoints");
                // A Limit without LimitPoints ends recall at once. The remaining limits and the
                // classic IsOn and SingleLimitValue update are then skipped.
                if (xpoints == null) return target;

                // The offset is the first point's Y, parsed with the invariant culture and
                // formatted in the controller's Y terminator. The offset variable carries over
                // between iterations, so a line with no Y values reuses the previous line's
                // offset, or 0,dB for the first line.
                foreach (var pt in xpoints.Elements("LimitPoint"))
                {
                    var xY = pt.Element("Y");
                    if (xY == null) continue;
                    offset = TmUtilities.Format(double.Parse(xY.Value, CultureInfo.InvariantCulture.NumberFormat), target.YTerminatorType);
                    break;
                }

                if (permission == LimitTestType.Lower)
                {
                    ((ILimitLineAdvanced)target).LowerLimitOffset = offset;
                }
                else
                {
                    ((ILimitLineAdvanced)target).UpperLimitOffset = offset;
                }
                // The active points load first and the inactive ones second. Each call sets
                // LimitLineMode from its own LineMode attribute, which is why the mode taken from
                // ActiveLineMode is applied last.
                xpoints.GatherLimitPoint(ref target, permission);

                // parse for the inactive limit line, might not always be there
                XElement inactive = limit.Element("LimitPointsInactive");
                if (inactive != null)
                {
                    inactive.GatherLimitPoint(ref target, permission);
                }

                target.LimitLineMode = mode;
            }

            //event if BOTH are specified, the two commands combined can only form one of the
            //two combinations, no true and false together
            (target as ILimitLineClassic).IsOn = (upperisOn == OnOffStatus.On || lowerisOn == OnOffStatus.On)
                                                                                  ? OnOffStatus.On
                                                                                  : OnOffStatus.Off;

            (target as ILimitLineClassic).SingleLimitValue = (lowerisOn == OnOffStatus.On)
                                                                     ? ((ILimitLineAdvanced)target).LowerLimitOffset
                                                                     : ((ILimitLineAdvanced)target).UpperLimitOffset;
            return target;
        }

        /// <summary>
        /// Turns a LimitPoints element back into segments by pairing points in order. Points 1 and
        /// 2 form the first segment, 3 and 4 the second, and a lone last point is dropped. Points
        /// missing X or Y are skipped. Segments are added for the line type given by limitType.
        /// </summary>
        public static void GatherLimitPoint(this XElement source, ref ILimitLineController target, LimitTestType limitType)
        {
            int count = 0;
            var pts = new List<IViewLimitLinePoint>(2);
            bool firstTime = true;
            TerminatorType xTerm = TerminatorType.Meter;
            var mode = source.AttributeToEnum("LineMode", LimitLineMode.Single);
            // The controller's mode is set from this element before any segment is added.
            target.LimitLineMode = mode;
            
            foreach (var ele in source.Elements("LimitPoint"))
            {
                var xX = ele.Element("X");
                if (xX == null) continue;
                double nX = Convert.ToDouble(xX.Value, CultureInfo.InvariantCulture.NumberFormat);
                var xY = ele.Element("Y");
                if (xY == null) continue;
                float nY = (float)Convert.ToDouble(xY.Value, CultureInfo.InvariantCulture.NumberFormat);

                // The terminators come from the first point that has Unit attributes on both X and
                // Y. Points before it are skipped entirely, and xTerm stays Meter if no point has
                // them.
                if (firstTime)
                {
                    var xmlXAttribute = xX.Attribute("Unit");
                    if (xmlXAttribute == null) continue;
                    xTerm = xmlXAttribute.Value.ToTerminatorType();
                    var xmlYAttribute = xY.Attribute("Unit");
                    if (xmlYAttribute == null) continue;
                    var yTerm = xmlYAttribute.Value.ToTerminatorType();
                    ((ILimitLineControllerPresenter)target).UpdateTerminatorType(xTerm, yTerm);
                    firstTime = false;
                }
                // Feet X values are converted to meters before the point is created.
                if (xTerm == TerminatorType.Feet)
                {
                    nX = UnitConversion.ConvertFtToMeter(nX);
                }

                pts.Add(target.CreateLimitPoint(nX, nY));

                count++;
                if (count != 2) continue;
                // The shared SampleLimitSegment is initialized from the pair and handed to
                // AddLimitSegment for each segment. pts is then cleared so the next pair starts
                // fresh.
                target.SampleLimitSegment.Initialize(pts[0], pts[1], limitType, false, false, target);
                target.AddLimitSegment(target.SampleLimitSegment);
                pts.Clear();
                count = 0;
            }
        }

        public static IReferencePort ToIReferencePort(this XElement source, IReferencePort target)
        {
            if (source == null) return target;

            target.Distance = source.ElementToValueStr("Distance", target.Distance);
            // Loss is read from PortLoss, the tag used on save.
            target.Loss = source.ElementToValueStr("PortLoss", target.Loss);
            target.PhaseOffset = source.ElementToValueStr("PhaseOffset", target.PhaseOffset);
            target.Time = source.ElementToValueStr("Time", target.Time);

            return target;
        }

        public static IReferencePlane ToIReferencePlane(this XElement source, IReferencePlane target)
        {
            if (source == null || target == null) return target;

            // LengthInTime defaults to false when absent, not to the target's current value.
            target.IsRefExtensionInTime = source.AttributeToBoolean("LengthInTime", false);
            var srcPorts = source.Elements("SrcPort");
            foreach (var srcPort in srcPorts)
            {
                // PortIndex defaults to 0 and indexes ReferencePorts directly, so an index beyond
                // the list throws.
                int portIndex = SaveRecallExtension.AttributeToInt(srcPort, "PortIndex", 0);
                srcPort.ToIReferencePort(target.ReferencePorts[portIndex]);
            }
            return target;
        }

        /// <summary>
        /// Restores the whole view in dependency order. Distance comes before traces so the graph
        /// axes get the recalled distance unit. Time domain comes before the DTF block so missing
        /// time settings can be derived. Traces come before the memory-buffer range fill and the
        /// final marker-set selection.
        /// </summary>
        public static IVnaView ToIApplication(this XElement source, IVnaView target, bool includeRFCalCoeff, bool includeData,
                                              bool includeMemoryBuffer, bool includeUserCalKit, bool debugEnabled)
        {
            if (source == null) return target;

            // MeasurementType is applied only when present.
            if (source.Element("MeasurementType") != null)
            {
                target.MeasurementType = source.ElementToEnum<MeasurementType>("MeasurementType", target.MeasurementType);
            }

            target.Frequency = source.Element("Frequency").ToIFrequency(target.Frequency);
            target.Distance = source.Element("Distance").ToIDistance(target.Distance);
            bool foundTimeDomainElement;
            target.TimeDomain = source.Element("TimeDomain").ToTimeDomain(target.TimeDomain, out foundTimeDomainElement);
            target.Sweep = source.Element("Sweep").ToISweep(target.Sweep);
            target.Diagnostics.FactoryFreqSweepEnabled = source.ElementToBoolean("FactorySweepOn", target.Diagnostics.FactoryFreqSweepEnabled);
            target.Diagnostics.DiscreteFreqSweepEnabled = source.ElementToBoolean("DiscreteSweepOn", target.Diagnostics.DiscreteFreqSweepEnabled);
            // The distance unit passed here is the one recalled just above.
            target.LiveTraces = source.Element("LiveTraces").ToITraceCollection(target.LiveTraces, target.Distance.DistanceUnit,
                                                                              includeData, includeMemoryBuffer, debugEnabled);

            var dtf = source.Element("DTF");
            if (dtf != null)
            {
                target.Distance.WindowType = dtf.ElementToEnum<TDWindowType>("Window", target.Distance.WindowType);
                target.Distance.DutLineType = dtf.ElementToEnum<LineType>("DUTLineType", target.Distance.DutLineType);
                // A Cable element without a Name attribute marks the legacy layout, and the
                // sentinel text then switches to index-based lookup.
                target.Distance.CableName = dtf.Element("Cable").AttributeToString("Name", "UsingLegacyIndexing");
                if (target.Distance.CableName == "UsingLegacyIndexing")
                {
                    // Legacy path: the state is CableNameGood when CableNameIndex is 0 after
                    // applying the saved index, and CableNameNotVerified otherwise. The index is
                    // then reset to 0 and the name is taken from entry 0 of the cable list.
                    target.Distance.SetCableIndex(dtf.ElementToInt("Cable", 0));
                    target.Distance.CableNameState = target.Distance.CableNameIndex == 0
                                                      ? CableInfoEnum.CableNameGood
                                                      : CableInfoEnum.CableNameNotVerified;
                    target.Distance.SetCableIndex(0);
                    target.Distance.CableName = CableList.Instance.GetNameFromIndex(target.Distance.CableNameIndex);
                }
                else if (CableList.Instance.IsCableNameExists(target.Distance.CableName))
                {
                    // A name found in the cable list sets the index from that name. An unknown
                    // name is flagged CableNameNotFound and the index is left as it was.
                    target.Distance.CableNameState = CableInfoEnum.CableNameGood;
                    target.Distance.SetCableIndex(CableList.Instance.GetIndexFromName(target.Distance.CableName));
                }
                else
                {
                    target.Distance.CableNameState = CableInfoEnum.CableNameNotFound;
                }

                target.Distance.CableLoss = dtf.ElementToValueStr("CableLoss", target.Distance.CableLoss);
                target.Distance.PropVelocity = dtf.ElementToValueStr("PropVelocity", target.Distance.PropVelocity);
                target.Distance.DMax = dtf.ElementToValueStr("DMax", target.Distance.DMax);
                target.Distance.Resolution = dtf.ElementToValueStr("FaultResolution", target.Distance.Resolution);
                target.Distance.WaveguideName = dtf.ElementToString("WaveguideName", target.Distance.WaveguideName);
                // The waveguide index is looked up from the name just recalled.
                target.Distance.WaveguideIndex = WaveguideList.Instance.GetIndexFromName(target.Distance.WaveguideName);
                target.Distance.WaveguideLoss = dtf.ElementToValueStr("WaveguideLoss", target.Distance.WaveguideLoss);
                target.Distance.CutoffFrequency = dtf.ElementToValueStr("CutoffFrequency", target.Distance.CutoffFrequency);

                // Derived times are computed only when no TimeDomain element was used, which also
                // happens when the time-domain option is not installed.
                if (!foundTimeDomainElement)
                {
                    source.HandleLegacySetupWithoutTimeDomainElement(target);
                }
            }

            // In this call both the setup and the coefficients are gated by includeRFCalCoeff.
            target.RFCal = source.Element("RFCalibration").ToIRFCal(target.RFCal, includeRFCalCoeff, includeRFCalCoeff, includeUserCalKit);
            target.RefImpedance = source.ElementToInt("RefImpedance", target.RefImpedance);

            if (target.ReferencePlane != null)
            {
                target.ReferencePlane = source.Element("RefPlane").ToIReferencePlane(target.ReferencePlane);
            }

            // When data is recalled without a memory buffer, the buffer range is filled from the
            // live settings. Start and stop come from distance, time or frequency according to the
            // trace's domain, along with the sweep's point count and the trace's response type.
            // TakeWhile stops at the first trace whose buffer is not valid.
            if (includeData && !includeMemoryBuffer)
            {
                foreach (var trace in target.LiveTraces.Traces.TakeWhile(trace => trace.MemoryBuffer.IsDataValid))
                {
                    switch (trace.SweepDomain)
                    {
                        case SweepDomainEnum.Distance:
                            trace.MemoryBuffer.Start = target.Distance.StartDistance;
                            trace.MemoryBuffer.Stop = target.Distance.StopDistance;
                            trace.MemoryBuffer.DataPoints = target.Sweep.DataPoints;
                            trace.MemoryBuffer.ResponseType = trace.ResponseType;
                            break;
                        case SweepDomainEnum.Time:
                            trace.MemoryBuffer.Start = target.Distance.StartTime;
                            trace.MemoryBuffer.Stop = target.Distance.StopTime;
                            trace.MemoryBuffer.DataPoints = target.Sweep.DataPoints;
                            trace.MemoryBuffer.ResponseType = trace.ResponseType;
                            break;
                        default:
                            trace.MemoryBuffer.Start = target.Frequency.StartFrequency;
                            trace.MemoryBuffer.Stop = target.Frequency.StopFrequency;
                            trace.MemoryBuffer.DataPoints = target.Sweep.DataPoints;
                            trace.MemoryBuffer.ResponseType = trace.ResponseType;
                            break;
                    }
                }
            }

            // Points each trace's active marker set at the frequency or DTF set according to its
            // recalled domain. The time domain uses the DTF set.
            foreach (var trace in target.LiveTraces.Traces)
            {
                trace.Markers = trace.SweepDomain == SweepDomainEnum.Frequency ? trace.FreqMarkers : trace.DTFMarkers;
            }

            return target;
        }

        /// <summary>
        /// Handles setups saved without time-domain data. It parses the start and stop distances in
        /// the recalled unit. The propagation velocity is 1 for waveguide lines, otherwise the
        /// stored PropVelocity parsed in its parameter's terminator. Both distances are converted
        /// to times and stored, formatted in seconds, on Distance.StartTime and StopTime.
        /// </summary>
        private static void HandleLegacySetupWithoutTimeDomainElement(this XElement source, IVnaView target)
        {
            TerminatorType distanceTerminator = target.Distance.DistanceUnit == DistanceUnit.Meter
                                                    ? TerminatorType.Meter
                                                    : TerminatorType.Feet;
            double startDistance = target.Distance.StartDistance.MSKParse(distanceTerminator);
            double stopDistance = target.Distance.StopDistance.MSKParse(distanceTerminator);
            double propVelocity;
            if (target.Distance.DutLineType == LineType.Waveguide)
            {
                propVelocity = 1d;
            }
            else
            {
                TerminatorType propVelocityTerminator = ParameterFactory.GetParameters().GetDouble("PropVelocity").Terminator;
                propVelocity = target.Distance.PropVelocity.MSKParse(propVelocityTerminator);
            }

            double startTime = UnitConversion.ConvertDistanceToTimeWPropVel(startDistance, propVelocity);
            double stopTime = UnitConversion.ConvertDistanceToTimeWPropVel(stopDistance, propVelocity);
            target.Distance.StartTime = TmUtilities.Format(startTime, TerminatorType.Second);
            target.Distance.StopTime = TmUtilities.Format(stopTime, TerminatorType.Second);
        }

        #endregion
        #region Write DAT Files
        /// <summary>
        /// Entry point for the legacy DAT export. It refuses to run when the active trace has no
        /// final real values, and logs a failure message for any exception from the builder before
        /// rethrowing it.
        /// </summary>
        public static byte[] CreateLegacyDat(this IVnaView source, string sFilename, IViewController viewController)
        {
            // refuse to create legacy dat files if there's no final data to write 
            if (!source.LiveTraces.ActiveTrace.FinalData.RealValues.Any())
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.LegacyDataSaveFailure);
                throw new InvalidDataException(@"FinalData RealValues is null");
            }

            try
            {
                return CreateLegacyDataByteArray(source, sFilename, viewController);
            }
            catch (Exception)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.LegacyDataSaveFailure);
                throw;
            }
        }

        /// <summary>
        /// Builds the DAT text line by line from the active trace, sweep, distance, calibration and
        /// system log. It then appends one row per resampled point, converts the text to ASCII and
        /// XORs it. The line order is fixed, so inserting or removing a line shifts every field
        /// after it.
        /// </summary>
        private static byte[] CreateLegacyDataByteArray(IVnaView source, string sFilename, IViewController viewController)
        {
            string strdata = string.Empty;
            string sTempString = string.Empty;
            string sCustomCableName = string.Empty;
            double dStopFreq;
            double dStartFreq;
            double dStartLength;
            double dStopLength;

            string[] delimitStrings = new string[2];
            // HHST_Data has room for 517 rows, the most the format carries, and HHSTInterp fills
            // them. iMkrPoint reserves eight marker slots, of which the code uses six.
            HHST_Data_t[] HHST_Data = new HHST_Data_t[517];
            int[] iMkrPoint = new int[8];

            // Write the DAT file
            // GRAPH section
            strdata = "\"GRAPH 4.1\"\r\n1\r\n1,1\r\n";
            // Chooses the title line by trace type. Any type not listed is written as Return Loss.
            switch (source.LiveTraces.ActiveTrace.TraceType)
            {
                case TraceTypeEnum.CableLoss:
                    strdata += "\"CABLE LOSS\"\r\n";
                    break;
                case TraceTypeEnum.DTFReturnLoss:
                    strdata += "\"Distance-To-Fault-RL\"\r\n";
                    break;
                case TraceTypeEnum.SWR:
                    strdata += "\"VSWR\"\r\n";
                    break;
                case TraceTypeEnum.DTFSwr:
                    strdata += "\"Distance-To-Fault-SWR\"\r\n";
                    break;
                default:
                    strdata += "\"Return Loss\"\r\n";
                    break;
            }
            strdata += "\"" + sFilename + "\"\r\n";
            strdata += "\"" + sFilename + "\"\r\n";
            // The current time and date are written, with the date padded to 15 characters.
            strdata = strdata + "1" + "," + "\"" + DateTime.Now.ToString("HH:mm:ss") + "\"";
            strdata = strdata + "," + "\"";
            sTempString = DateTime.Now.ToString("MM/dd/yyyy");
            sTempString = sTempString.PadRight(15, ' ');
            strdata = strdata + sTempString + "\"\r\n";
            var systemLogger = ((ISystemControl)viewController.CurrentView.SystemControl).SystemLog;
            sTempString = systemLogger.ModelNumberProperty;
            strdata = strdata + "\"" + sTempString.PadRight(10, ' ') + "\"" + ",";
            sTempString = systemLogger.PackageInfoProperty;
            // Drops the first character (the "V") of the package info.
            sTempString = sTempString.Substring(1);
            // The model and package strings are padded to 10 characters inside quotes. The serial
            // number is followed by fixed fields.
            strdata = strdata + "\"" + sTempString.PadRight(10, ' ') + "\"" + ",";
            sTempString = systemLogger.ExternalSerialNumberProperty.ToString();
            strdata = strdata + sTempString + ",17,\"-\"\r\n";
            // First flag: 1 for the two DTF trace types, 0 otherwise. Second value: 6 for cable
            // loss, 1 for either SWR type, 0 otherwise.
            switch (source.LiveTraces.ActiveTrace.TraceType)
            {
                case TraceTypeEnum.DTFReturnLoss:
                case TraceTypeEnum.DTFSwr:
                    strdata += "1,";
                    break;
                default:
                    strdata += "0,";
                    break;
            }
            switch (source.LiveTraces.ActiveTrace.TraceType)
            {
                case TraceTypeEnum.CableLoss:
                    strdata += "6\r\n";
                    break;
                case TraceTypeEnum.SWR:
                case TraceTypeEnum.DTFSwr:
                    strdata += "1\r\n";
                    break;
                default:
                    strdata += "0\r\n";
                    break;
            }

            // The channel count in the header is capped at 517, so a 1033-point sweep is written
            // as 517.
            int numChannels = source.Sweep.DataPoints;
            if (numChannels > 517) numChannels = 517;
            strdata = strdata + "1," + numChannels + "\r\n";
            // Frequencies are converted from hertz to MHz: a start of 2,000,000,000 Hz becomes
            // 2000. Center and span are recomputed from these values, so 2000 and 4000 MHz give a
            // center of 3000 and a span of 2000.
            dStartFreq = source.Frequency.StartFrequency.MSKParse(TerminatorType.Hertz);
            dStartFreq = dStartFreq / 1000000.0; //Convert to MHz
            strdata = (strdata+ dStartFreq) + ",";
            dStopFreq = source.Frequency.StopFrequency.MSKParse(TerminatorType.Hertz);
            dStopFreq = dStopFreq / 1000000.0; //Convert to MHz
            strdata = (strdata + dStopFreq) + "\r\n";
            double dCenterFreq = (dStopFreq + dStartFreq) / 2;
            double dSpanFreq = dStopFreq - dStartFreq;
            strdata = strdata + dCenterFreq + "," + dSpanFreq + "\r\n";
            // StartDistance is split on commas, and the part after the first comma sets the unit
            // flag below. The numeric values come from MKSParseWithAppropDecimalAndTerminator,
            // parsed with the invariant culture.
            delimitStrings = source.Distance.StartDistance.Split(',');
            dStartLength = Convert.ToDouble(source.Distance.StartDistance.MKSParseWithAppropDecimalAndTerminator(), CultureInfo.InvariantCulture.NumberFormat);
            strdata = (strdata + dStartLength) + ",";
            dStopLength = Convert.ToDouble(source.Distance.StopDistance.MKSParseWithAppropDecimalAndTerminator(), CultureInfo.InvariantCulture.NumberFormat);
            strdata = (strdata + dStopLength) + "\r\n";
            strdata = strdata + ".1" + "\r\n";

            strdata = strdata + "\"MHz\",";
            // The unit flag is 1 when that part is exactly m, else 0.
            if (delimitStrings[1].Equals("m"))
            {
                strdata = strdata + "1" + "\r\n";
            }
            else
            {
                strdata = strdata + "0" + "\r\n";
            }
            // iSign is +1 for the two SWR types and -1 for every other type. Every amplitude,
            // limit and marker Y value written below is multiplied by it.
            int iSign = 1;
            switch (source.LiveTraces.ActiveTrace.TraceType)
            {
                case TraceTypeEnum.SWR:
                case TraceTypeEnum.DTFSwr:
                    iSign = 1;
                    break;
                default:
                    iSign = -1; 
                    break;
            } 
            // Scale row: a 0 followed by the signed bottom and top of whichever scale the active
            // amplitude uses.
            strdata = strdata + "0" + ",";
            var amp = source.LiveTraces.ActiveTrace.AmplitudeCollection.ActiveAmplitude;
            if (amp.SiteMasterScale != null)
            {
                strdata = (strdata + amp.SiteMasterScale.Bottom.MSKParse(TerminatorType.NONE)*iSign) + ",";
                strdata = (strdata + amp.SiteMasterScale.Top.MSKParse(TerminatorType.NONE)*iSign) + "\r\n";
            }
            else
            {
                strdata = (strdata + amp.VnaScale.Bottom.MSKParse(TerminatorType.NONE)*iSign) + ",";
                strdata = (strdata + amp.VnaScale.Top.MSKParse(TerminatorType.NONE)*iSign) + "\r\n";
            }
            // Limit marker set start
            string configLimitStatus = source.LiveTraces.ActiveTrace.LimitLineController.ConfigLimitStatusString(
                 (int)source.ApplicationType == (int)ApplicationEnum.TRClassic, iSign,
                 source.LiveTraces.ActiveTrace.AmplitudeCollection.ActiveAmplitudeType);
            // One limit-status line built by ConfigLimitStatusString.
            strdata += configLimitStatus;

            // For the two DTF types, the X range passed to the resampler and to the limit rows
            // becomes the distance range instead of MHz.
            if (source.LiveTraces.ActiveTrace.TraceType.Equals(TraceTypeEnum.DTFSwr) || source.LiveTraces.ActiveTrace.TraceType.Equals(TraceTypeEnum.DTFReturnLoss))
            {
                dStartFreq = dStartLength;
                dStopFreq = dStopLength;
            }

            // Interpolate data to HHST.MM.XX file format
            source.HHSTInterp(ref HHST_Data, iSign, ref iMkrPoint, dStartFreq, dStopFreq);

            // The marker rows cover the first six markers. They hold the on flags, the slot
            // indexes from HHSTInterp (-1 when off), then a leading 0 followed by delta flags for
            // markers two to six by position. The list must hold at least six markers.
            var markerList = source.LiveTraces.ActiveTrace.Markers.Markers;
            var markerState = markerList.ElementAt(0).MarkerState;
            for (int i = 0; i < 6; i++)
            {
                markerState = markerList.ElementAt(i).MarkerState;
                if (markerState == OnOffStatus.On) strdata += "1";
                else strdata += "0";
                if (i < 5) strdata += ",";
                else strdata += "\r\n";
            }
            for (int i = 0; i < 6; i++)
            {
                markerState = markerList.ElementAt(i).MarkerState;
                if (markerState == OnOffStatus.On) strdata = strdata + iMkrPoint[i];
                else strdata += "-1";
                if (i < 5) strdata += ",";
                else strdata += "\r\n";
            }
            strdata += "0,";

            var markerType = markerList.ElementAt(0).MarkerType;
            for (int i = 1; i < 6; i++)
            {
                markerType = markerList.ElementAt(i).MarkerType;
                markerState = markerList.ElementAt(i).MarkerState;
                if (markerState == OnOffStatus.On)
                {
                    if (markerType == MarkerType.Delta) strdata += "1";
                    else strdata += "0";
                }
                else strdata += "0";
                if (i < 5) strdata += ",";
                else strdata += "\r\n";
            }

            int data;
            // data is 1 when trace math is active, and it is also written into the calibration row
            // below.
            if (source.LiveTraces.ActiveTrace.TraceMathOperation == TraceMathOperation.None)
            {
                data = 0;
                strdata += "0,0,0,0,0" + "\r\n";
            }
            else
            {
                data = 1;
                strdata += "0,0,1,0,0" + "\r\n";
            }
            strdata += "0,0,\"\"" + "\r\n";
            strdata += "\"---\",0\r\n";
            strdata += "-1\r\n";
            strdata = strdata + "0,"  + source.LiveTraces.ActiveTrace.AverageCableLoss + ",0,0,0,0\r\n";
            var rfCal = source.RFCal.ExistingCal;
            // Calibration code: 4 for flex cal one-way and 3 for other flex modes, 2 for standard
            // cal one-way and 1 for other standard modes, and 0 when the user cal is off.
            if (source.RFCal.UserCalStatus == OnOffStatus.On)
            {
                if (rfCal.FlexCal == OnOffStatus.On)
                {
                    if (rfCal.CalMode == CalMode.OneWay)
                    {
                        strdata = strdata + "4,"  + "0,"  + data + ","  + "0\r\n";
                    }
                    else
                    {
                        strdata = strdata + "3,"  + "0,"  + data + ","  + "0\r\n";
                    }
                }
                else
                {
                    if (rfCal.CalMode == CalMode.OneWay)
                    {
                        strdata = strdata + "2,"  + "0,"  + data + ","  + "0\r\n";
                    }
                    else
                    {
                        strdata = strdata + "1,"  + "0,"  + data + ","  + "0\r\n";
                    }
                }
            }
            else
            {
                strdata = strdata + "0,"  + "0,"  + data + ","  + "0\r\n";
            }
            strdata += "\"dB    \",0,0\r\n";
            strdata += "0,\"\",0,0,0,0\r\n";
            strdata += "0,0,0,0\r\n";
            strdata += "0\r\n";
            strdata += "0,0,0,0,0\r\n";
            strdata += "0,0,0\r\n";
            strdata += "0.0,0.0,0.0\r\n";
            strdata += "0.0,0.0\r\n";
            // The user cal status is written as its integer value. The next field is 1 when
            // RFImmunityState has an underlying value of zero and 0 otherwise, because
            // Convert.ToBoolean is applied to the enum.
            strdata = strdata + (int)source.RFCal.UserCalStatus + ",0," + Convert.ToInt32(!Convert.ToBoolean(source.Sweep.RFImmunityState)) + ",0\r\n";
            // Only the part of CableLoss before the first comma is written, followed by the
            // integer value of the window type.
            delimitStrings = source.Distance.CableLoss.Split(',');
            strdata = strdata + "0,0,"  + delimitStrings[0] + ","  + (int)source.Distance.WindowType + "\r\n";
            // The cable name is looked up by index and padded to 20 characters. The custom cable
            // name is always 20 spaces.
            int iCableIndex = Convert.ToInt32(source.Distance.CableNameIndex);
            var info = CableList.Instance.GetCableInfo(iCableIndex);
            sTempString = info.CableName;
            sTempString = sTempString.PadRight(20, ' ');
            sCustomCableName = String.Empty;
            sCustomCableName = sCustomCableName.PadRight(20, ' ');
            strdata = strdata + "0,0,\"" + sTempString + "\",\"" + sCustomCableName + "\"\r\n";
            strdata += "0,0,0\r\n";
            strdata += "0,-30" + "\r\n";
            strdata += "0,0" + "\r\n";
            strdata += "0\r\n";
            // The propagation velocity is written as its stored string.
            strdata = strdata + "1,1,1,1," + source.Distance.PropVelocity + "\r\n";
            string configLimitString = source.LiveTraces.ActiveTrace.LimitLineController.ConfigLimitString(
                 (int)source.ApplicationType == (int)ApplicationEnum.TRClassic,
                iSign, 
                dStartFreq,
                dStopFreq,
                source.LiveTraces.ActiveTrace.AmplitudeCollection.ActiveAmplitudeType);
            // Ten limit rows plus a trailing flag line, built by ConfigLimitString.
            strdata += configLimitString;
            strdata += "0\r\n";
            strdata += "0,0,0\r\n";
            // The version checks compare the package text after its first character as strings,
            // character by character, not as numbers. A value above 3.15 adds one line, and a
            // value above 4.2 adds two more.
            sTempString = systemLogger.PackageInfoProperty;
            sTempString = sTempString.Substring(1);
            if (string.Compare(sTempString.Trim(), "3.15") > 0)
            {
                strdata += "0,0,0,0\r\n";
            }
            if (string.Compare(sTempString, "4.2") > 0)
            {
                strdata += "1\r\n";
            }
            if (string.Compare(sTempString, "4.2") > 0)
            {
                strdata += "0\r\n";
            }
            // Nine empty quoted strings, then a fixed value line, come before the data rows.
            for (int i = 0; i < 9; i++)
            {
                strdata += "\"\"\r\n";
            }
            strdata += "6.61\r\n";
            // Writes one row per channel up to the capped count: X position, signed magnitude, and
            // phase in degrees.
            for (int i = 0; i < numChannels; i++)
            {
                strdata = strdata + HHST_Data[i].dFreq + "," + HHST_Data[i].dMag + "," + HHST_Data[i].dPh + "\r\n";
            }

            strdata += "\"\"";
            strdata += "\r\nEndOfFile\r\n";
            // ASCII encoding produces one byte per character, so strdata.Length is the byte count
            // passed to HHSTEncrypt.
            byte[] returnVal = new byte[strdata.Length];
            returnVal = Encoding.ASCII.GetBytes(strdata);
            //This function will take in the byte array function and then
            //will encrypt or decrypt that byte array passed.
            HHSTEncrypt(ref returnVal, strdata.Length);

            return returnVal;
        }

        /// <summary>
        /// Builds the single limit-status line. In classic mode it uses the classic on-state and
        /// SingleLimitValue. Otherwise it picks the upper or lower line according to
        /// ToClassicModeActiveLimitType for the scale type. A state whose underlying value is 1 is
        /// written as 3, any other value as it is, followed by the signed limit value.
        /// </summary>
        private static string ConfigLimitStatusString(this ILimitLineController limController, bool isClassic, int iSign, ScaleTypeEnum scaleType)
        {
            string retString = string.Empty;

            if (isClassic)
            {
                int iTempChkBoxVal = Convert.ToInt32(((ILimitLineClassic)limController).IsOn.ToString("d"));
                if (iTempChkBoxVal == 1) iTempChkBoxVal = 3;

                retString = retString + iTempChkBoxVal + "," + (((ILimitLineClassic)limController).SingleLimitValue.MSKParse(TerminatorType.NONE) * iSign) + "\r\n";
            }
            else
            {
                var isEntireScaleOn = scaleType.ToClassicModeActiveLimitType();
                var tempState = isEntireScaleOn == LimitTestType.Upper
                                                                ? ((ILimitLineAdvanced)limController).UpperIsOn
                                                                : ((ILimitLineAdvanced)limController).LowerIsOn;
                var tempLimit = isEntireScaleOn == LimitTestType.Upper
                                                                ? ((ILimitLineAdvanced)limController).UpperLimitOffset
                                                                : ((ILimitLineAdvanced)limController).LowerLimitOffset;

                int iTempChkBoxVal = Convert.ToInt32(tempState.ToString("d"));

                if (iTempChkBoxVal == 1) iTempChkBoxVal = 3;

                retString = retString + iTempChkBoxVal + "," + (tempLimit.MSKParse(TerminatorType.NONE) * iSign) + "\r\n";
            }
            return retString;
        }

        /// <summary>
        /// Writes exactly ten limit rows. In classic mode: one flat row at the single limit across
        /// the whole range when on, then padding. Otherwise: up to ten segments of the chosen line,
        /// only when that line is on. For example, 3 segments that are on give 3 rows and 7 rows of
        /// zeros, and 12 segments give only the first 10. The last line is .1 when the classic IsOn
        /// is On, else 0.
        /// </summary>
        private static string ConfigLimitString(this ILimitLineController limController, bool isClassic, int iSign, double dStart, double dStop, ScaleTypeEnum scaleType)
        {
            int limitUsed = 0;
            var retString = string.Empty;
            if (isClassic)
            {
                var currState = ((ILimitLineClassic)limController).IsOn;
                if (currState == OnOffStatus.On)
                {
                    var singleLimitArray = ((ILimitLineClassic)limController).SingleLimitValue.Split(',');
                    // The part of the single limit value before the first comma is parsed with the
                    // invariant culture and written at both the start and stop X.
                    retString = (retString + "1" + "," + dStart + "," +
                        (Convert.ToDouble(singleLimitArray[0], CultureInfo.InvariantCulture.NumberFormat) * iSign) + "," + dStop + "," +
                        (Convert.ToDouble(singleLimitArray[0], CultureInfo.InvariantCulture.NumberFormat) * iSign) + "\r\n");
                    limitUsed = 1;
                }
                for (int i = limitUsed; i < 10; i++)
                {
                    retString += "0,0,0,0,0\r\n";
                }
            }
            else
            {
                var isEntireScaleOn = scaleType.ToClassicModeActiveLimitType();
                var segments = isEntireScaleOn == LimitTestType.Upper
                                    ? limController.LimitLines.Upper.Segments
                                    : limController.LimitLines.Lower.Segments;

                var thisState = isEntireScaleOn == LimitTestType.Upper
                                    ? ((ILimitLineAdvanced)limController).UpperIsOn
                                    : ((ILimitLineAdvanced)limController).LowerIsOn;

                var numOfLines = thisState == OnOffStatus.Off ? 0 : segments.Count > 10 ? 10 : segments.Count;
                var diff = 10 - numOfLines;
                for (int i = 0; i < numOfLines; i++)
                {
                    // Segment X values are written as stored and Y values are multiplied by iSign.
                    // X is not converted to MHz here.
                    retString = (retString + "1" + "," + segments[i].Start.X + "," +
                        (segments[i].Start.Y * iSign) + "," + segments[i].Stop.X + "," +
                        (segments[i].Stop.Y * iSign) + "\r\n");
                }

                for (int i = 0; i < diff; i++)
                {
                    retString += "0,0,0,0,0\r\n";
                }
            }

            retString += ((ILimitLineClassic)limController).IsOn == OnOffStatus.On ? ".1\r\n" : "0\r\n";

            return retString;
        }

        /// <summary>
        /// XORs each byte from index 14 up to iByteCnt with a repeating cycle of seven key bytes.
        /// Byte 14 uses the first key byte, byte 20 the seventh, and byte 21 the first again. The
        /// first 14 bytes stay as written.
        /// </summary>
        private static void HHSTEncrypt(ref byte[] datByteAry, int iByteCnt)
        {
            int i = 0;
            int iLoops = 0;

            // first 14 bytes are not encrypted
            i = 14;

            for (; i < iByteCnt; i++)
            {
                if (i >= 14)
                {
                    byte bXOR;
                    byte txt = datByteAry[i];

                    switch (iLoops)
                    {
                        case 0:
                            bXOR = 0x5C;
                            datByteAry[i] = (byte)(bXOR ^ txt);
                            break;
                        case 1:
                            bXOR = 0x27;
                            datByteAry[i] = (byte)(bXOR ^ txt);
                            break;
                        case 2:
                            bXOR = 0xBA;
                            datByteAry[i] = (byte)(bXOR ^ txt);
                            break;
                        case 3:
                            bXOR = 0x7B;
                            datByteAry[i] = (byte)(bXOR ^ txt);
                            break;
                        case 4:
                            bXOR = 0xF2;
                            datByteAry[i] = (byte)(bXOR ^ txt);
                            break;
                        case 5:
                            bXOR = 0x32;
                            datByteAry[i] = (byte)(bXOR ^ txt);
                            break;
                        case 6:
                            bXOR = 0xA5;
                            datByteAry[i] = (byte)(bXOR ^ txt);
                            break;
                    }
                    iLoops++;
                    if (iLoops == 7) iLoops = 0;
                }
            }
        }

        /// <summary>
        /// Resamples the active trace into HHST_Data and places the first six markers on the
        /// resulting slots, recording each marker's slot in iMkrPoint.
        /// </summary>
        private static void HHSTInterp(this IVnaView source, ref HHST_Data_t[] HHST_Data, int iSign, ref int[] iMkrPoint, double dStart, double dStop)
        {
            int numChannels = source.Sweep.DataPoints;
            int scale = 1;
            int factor;
            double itempreal;
            double itempimag;
            double itemp;
            double Stop_Start = dStop - dStart;
            // dResolution is the X step between the original points: 2000 to 4000 MHz over 201
            // points gives 10 MHz. With one point the divisor is 0, and the double division gives
            // a non-finite step.
            double dResolution = Stop_Start / (numChannels - 1);

            ITrace selectTrace = source.LiveTraces.ActiveTrace;
            selectTrace.GetRawData(); //It doesn't happen automatically in smode

            // scale is the stride through the original points, and factor is the number of slots
            // searched for markers. 1033 points use stride 2 and 2065 points stride 4, each
            // filling 517 slots. Other counts above 517 use the ceiling of points/517, so 1001
            // points give stride 2 and 501 filled slots. Counts up to 517 keep stride 1.
            factor = numChannels;
            double stepRatio = 0;
            if (numChannels == 1033)
            {
                scale = 2;
                factor = 517;
            }
            else if (numChannels == 2065)
            {
                scale = 4;
                factor = 517;
            }
            else if (factor > 517)
            {
                stepRatio = numChannels / 517d;
                scale = (int)Math.Ceiling(stepRatio);
                factor = 517;
            }
            var tempchannel = 0;
            int iLoops = 0;
            // Magnitude comes from the final real values times iSign. Phase is atan2 of the raw
            // imaginary and real values, in degrees, and 0 when both are zero. X uses the original
            // channel index times the step, so strided slots keep their true positions.
            while (tempchannel < numChannels)
            {
                HHST_Data[iLoops].dMag = iSign * selectTrace.FinalData.RealValues[tempchannel];

                itempreal = selectTrace.RawData.RealValues.ElementAt(tempchannel);
                itempimag = selectTrace.RawData.ImagValues.ElementAt(tempchannel);

                if (itempreal == 0 && itempimag == 0) itemp = 0;
                else
                {
                    double imag = (double)itempimag;
                    double real = (double)itempreal;
                    itemp = Math.Atan2(imag, real);
                }

                itemp = itemp * 180d / Math.PI;
                HHST_Data[iLoops].dPh = itemp;

                HHST_Data[iLoops].dFreq = dStart + tempchannel * dResolution;
                HHST_Data[iLoops].iMkrPresent = 0;

                tempchannel += scale;
                iLoops++;
            }

            var markerList = source.LiveTraces.ActiveTrace.Markers.Markers;

            var markerState = markerList.Select(0).MarkerState;
            // Only the first six markers are considered, and only those that are on. A marker
            // whose X lies outside the filled slot range is neither placed nor recorded, so its
            // iMkrPoint entry keeps its earlier value.
            for (int i = 0; i < 6; i++)
            {
                var marker = markerList.Select(i);
                markerState = marker.MarkerState;
                if (markerState == OnOffStatus.On)
                {
                    // Marker X is parsed in the graph's X unit and divided by one million when
                    // that unit is hertz, to match the MHz slots. A readout of -- gives a Y of 0.
                    double xpos = marker.MarkerPosition.MSKParse(source.LiveTraces.ActiveTrace.GraphObject.XAxisUnit);

                    if (source.LiveTraces.ActiveTrace.GraphObject.XAxisUnit == TerminatorType.Hertz) xpos /= 1000000;

                    double ypos = marker.ValueReadout == "--" ? 0 : iSign * marker.ValueReadout.MSKParse(source.LiveTraces.ActiveTrace.GraphObject.YAxisUnit);
                    // An exact X match only flags that slot. Otherwise, in the gap between slots
                    // j-1 and j, the marker goes to the nearer slot, with ties going to j-1, by
                    // overwriting its X and magnitude while keeping its phase. Example: with slots
                    // at 100.0 and 100.5, a marker at 100.2 goes to the 100.0 slot.
                    for (int j = 0; j < factor; j++)
                    {
                        if (xpos == HHST_Data[j].dFreq)
                        {
                            HHST_Data[j].iMkrPresent = 1;
                            iMkrPoint[i] = j;
                            break;
                        }
                        else if (j > 0 && HHST_Data[j].dFreq > xpos && xpos > HHST_Data[j - 1].dFreq)
                        {
                            if ((HHST_Data[j].dFreq - xpos) < (xpos - HHST_Data[j - 1].dFreq))
                            {
                                if (HHST_Data[j].iMkrPresent == 0)
                                {     //if unused point
                                    HHST_Data[j].dFreq = xpos;
                                    HHST_Data[j].dMag = ypos;
                                    HHST_Data[j].iMkrPresent = 1;
                                    iMkrPoint[i] = j;
                                    break;
                                }
                                else
                                {
                                    // Slot j already holds a marker, so the nearest free slot
                                    // above is found and the rows from j up to it are shifted one
                                    // place up. Any iMkrPoint entry that pointed to a moved row
                                    // follows it.
                                    int b = j + 1;
                                    for (; b < factor; b++)
                                    {
                                        if (HHST_Data[b].iMkrPresent == 0)
                                        { break; }
                                    }
                                    // With no free slot above, the marker is not placed and its
                                    // index is recorded as the last slot.
                                    if (b != factor)
                                    {
                                        for (int a = b; a > j; a--)
                                        {
                                            HHST_Data[a].dMag = HHST_Data[a - 1].dMag;
                                            HHST_Data[a].dPh = HHST_Data[a - 1].dPh;
                                            HHST_Data[a].iMkrPresent = HHST_Data[a - 1].iMkrPresent;
                                            if (HHST_Data[a - 1].iMkrPresent == 1)
                                            {
                                                for (int k = 0; k < 6; k++)
                                                {
                                                    if (iMkrPoint[k] == (a - 1)) { iMkrPoint[k] = a; }
                                                }
                                            }
                                            HHST_Data[a].dFreq = HHST_Data[a - 1].dFreq;
                                        }
                                        HHST_Data[j].dFreq = xpos;
                                        HHST_Data[j].dMag = ypos;
                                        HHST_Data[j].iMkrPresent = 1;
                                        iMkrPoint[i] = j;
                                        break;
                                    }
                                    else
                                    {
                                        iMkrPoint[i] = factor - 1;
                                        break;
                                    }
                                }
                            }
                            else if (HHST_Data[j - 1].iMkrPresent == 0)
                            {
                                HHST_Data[j - 1].dFreq = xpos;
                                HHST_Data[j - 1].dMag = ypos;
                                HHST_Data[j - 1].iMkrPresent = 1;
                                iMkrPoint[i] = j - 1;
                                break;
                            }
                            else
                            {
                                // Slot j-1 already holds a marker, so the nearest free slot below
                                // is found and the rows between it and j-1 are shifted one place
                                // down, updating the iMkrPoint entries that move.
                                int b = j - 2;
                                for (; b >= 0; b--)
                                {
                                    if (HHST_Data[b].iMkrPresent == 0)
                                    { break; }
                                }
                                // With no free slot below, the marker is not placed and its index
                                // is recorded as 0.
                                if (b != -1)
                                {
                                    for (int a = b; a < (j - 1); a++)
                                    {
                                        HHST_Data[a].dMag = HHST_Data[a + 1].dMag;
                                        HHST_Data[a].dPh = HHST_Data[a + 1].dPh;
                                        HHST_Data[a].iMkrPresent = HHST_Data[a + 1].iMkrPresent;
                                        HHST_Data[a].dFreq = HHST_Data[a + 1].dFreq;
                                        if (HHST_Data[a + 1].iMkrPresent == 1)
                                        {
                                            for (int k = 0; k < 6; k++)
                                            {
                                                if (iMkrPoint[k] == (a + 1)) { iMkrPoint[k] = a; }
                                            }
                                        }
                                    }
                                    HHST_Data[j - 1].dFreq = xpos;
                                    HHST_Data[j - 1].dMag = ypos;
                                    HHST_Data[j - 1].iMkrPresent = 1;
                                    iMkrPoint[i] = j - 1;
                                    break;
                                }
                                else
                                {
                                    iMkrPoint[i] = 0;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One resampled output row. It holds the X position in MHz or distance, the signed
        /// magnitude, the phase in degrees, and a flag set to 1 once a marker has been placed
        /// there, so that later markers shift around it.
        /// </summary>
        private struct HHST_Data_t
        {
            public int iMkrPresent;
            public double dFreq;
            public double dMag;
            public double dPh;
        }

        #endregion
    }
}
