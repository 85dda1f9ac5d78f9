/*
 * Nested handler classes for the SCPI commands of the VNA device layer, covering calibration,
 * scale, trace, sweep, marker and math settings. A caller fills each handler's public fields (the
 * owning cVnaDeviceFunctions, and where needed a trace or marker number or a scale terminator),
 * then calls one query or set method. Set methods pass the command's DataString to a parse or
 * check helper that takes `status` by ref, and most write to the view or calibration model only
 * while `status` is still None. Queries format a model value as a char array, and some return the
 * status enum's name as text on failure. Errors go back to the caller through the `status` field,
 * not through exceptions.
 */
using ZENDARO.CommonApp.SCPI.Parser;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.Presenter;
using ZENDARO.VnaGui.View;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        /// <summary>
        /// Handles the cutoff frequency of the user cal kit.
        /// </summary>
        private sealed partial class CalKitCutoffHandler
        {
            /// <summary>
            /// Reads the user cal kit's stored cutoff, parses it with `termType`, divides by 1e9 to
            /// give GHz, and parses that text again to get the reply, formatted with the invariant
            /// culture. For example, a stored value that parses to 3e9 becomes "3" before the
            /// second parse. The else branch only marks an ExecutionError and leaves the reply
            /// empty.
            /// </summary>
            public char[] QueryCutoffFrequency()
            {
                // The first ToString uses the current culture, while the final reply uses the
                // invariant culture.
                string cutoff = (TmUtilities.MSKParse(userCalKit.CutoffFreq, termType) / 1e+09).ToString();
                string result = string.Empty;
                if (!string.IsNullOrEmpty(cutoff))
                {
                    result = TmUtilities.MSKParse(cutoff, termType).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    status = cParser.eStatus.ExecutionError;
                }
                return result.ToCharArray();
            }

            /// <summary>
            /// Takes the parameter in GHz and stores it in Hz, then writes the user cal kits back
            /// through Device.RFCal.SaveUserCalKits. For example, "2.5" becomes 2.5e9 before
            /// formatting with `termType`.
            /// </summary>
            public void SetCutoffFrequency(cProgramData programData)
            {
                // When the kit has no cutoff stored yet, the command returns here without parsing,
                // storing or saving anything, and `status` is not changed.
                if (string.IsNullOrEmpty(userCalKit.CutoffFreq))
                {
                    return;
                }
                // double.Parse uses the current culture and throws FormatException on text that is
                // not a number; `status` is not used here.
                double userCFreq = double.Parse(programData.DataString) * 1e+09;
                userCalKit.CutoffFreq = TmUtilities.Format(userCFreq, termType);
                Device.RFCal.SaveUserCalKits();
            }
        }

        private sealed class RefImpedanceHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetRefImpedance(cProgramData programData)
            {
                // CommandHelper.ToInt reports a bad number through `status`; the view impedance is
                // assigned only if that stays None.
                int impedance = CommandHelper.ToInt(programData.DataString, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.VnaView.RefImpedance = impedance;
                }
            }
        }

        private sealed class InterpolationHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetInterpolation(cProgramData programData)
            {
                // CheckForOnOff turns the on/off parameter into a bool and sets `status` when the
                // parameter is neither.
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.RFCal.Interpolation = CommandHelper.ToOnOffStatus(isOn);
                }
            }

            /// <summary>
            /// Takes the same steps as SetInterpolation and writes the same RFCal.Interpolation
            /// property.
            /// </summary>
            public void SetInterpolationRepeat(cProgramData programData)
            {
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.RFCal.Interpolation = CommandHelper.ToOnOffStatus(isOn);
                }
            }
        }

        private sealed class ThruOffsetHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetThruOffset(cProgramData programData)
            {
                // The meter-unit check returns the unit text, which ToViewString then joins with
                // the numeric DataString to form the string the calibration model stores.
                string unit = deviceFunctions.CheckForMeterUnitTerminator(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.RFCal.ThruOffset = CommandHelper.ToViewString(programData.DataString, unit);
                }
            }
        }

        private sealed class LineDelayHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetLineDelay(cProgramData programData)
            {
                // Same pattern as the thru offset, but the unit must be a time terminator.
                string unit = deviceFunctions.CheckForTimeTerminator(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.RFCal.LineDelay = CommandHelper.ToViewString(programData.DataString, unit);
                }
            }
        }

        private sealed class CalMeasureFirstHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// The Thru_LineSweep measurement may start only if MeasurementsCompletedTable already
            /// has an entry for that type; otherwise the command fails with ExecutionError and
            /// nothing is measured.
            /// </summary>
            public void StartFirstCalMeasure()
            {
                if (deviceFunctions.RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.Thru_LineSweep))
                {
                    // The calibration status flag is set to InProcess before Measure is started on
                    // Port1.
                    deviceFunctions._calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                    deviceFunctions.RFCal.Measure(PortNumberEnum.Port1, VnaEnum.CalMeasurementType.Thru_LineSweep);
                    return;
                }
                status = cParser.eStatus.ExecutionError;
            }
        }

        private sealed class CalMeasureSecondHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Same as the first cal measurement, but keyed on and measuring the Thru type on
            /// Port1.
            /// </summary>
            public void StartSecondCalMeasure()
            {
                if (deviceFunctions.RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.Thru))
                {
                    deviceFunctions._calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                    deviceFunctions.RFCal.Measure(PortNumberEnum.Port1, VnaEnum.CalMeasurementType.Thru);
                    return;
                }
                status = cParser.eStatus.ExecutionError;
            }
        }

        private sealed class CalTypeFilter
        {
            public string uppParam;

            /// <summary>
            /// Predicate for searching a cal-type name table. `==` on strings is an ordinal,
            /// case-sensitive comparison, so `uppParam` must already be in the same case as the
            /// stored names.
            /// </summary>
            public bool MatchesCalType(KeyValuePair<GuiEnum.CalType, string> kp)
            {
                return kp.Value == uppParam;
            }
        }

        private sealed class DataFormatHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetDataFormat(cProgramData programData)
            {
                // The result of GetDataFormatType is stored whatever `status` becomes; any parse
                // error travels back only in `status`.
                deviceFunctions._dataFormat = deviceFunctions.GetDataFormatType(programData.DataString, ref status);
            }

            public void SetFormatBitValue(cProgramData programData)
            {
                // As with the data format, the bit value is assigned unconditionally and errors
                // are reported in `status`.
                deviceFunctions._formatBitValue = deviceFunctions.GetFormatBitValue(programData.DataString, ref status);
            }
        }

        private sealed class LiveTraceMultiplierHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetLiveTraceMultiplier(cProgramData programData)
            {
                // Convert.ToInt16 parses the number before the suffix is checked, so text that is
                // not an integer, or is outside -32768..32767, throws instead of setting `status`.
                // The integer is scaled by the suffix factor. For example, "5" with a factor of
                // 1000 gives 5000, and the later cast to int drops any fraction.
                double multiplier = Convert.ToInt16(programData.DataString) * deviceFunctions.CheckForNumericSuffix(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.VnaView.LiveTraces.SCPIDataMultiplier = (int)multiplier;
                }
            }
        }

        private sealed class LiveTraceMultiplierAltHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetLiveTraceMultiplierAlt(cProgramData programData)
            {
                // Identical to LiveTraceMultiplierHandler.SetLiveTraceMultiplier and writes the
                // same SCPIDataMultiplier.
                double multiplier = Convert.ToInt16(programData.DataString) * deviceFunctions.CheckForNumericSuffix(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.VnaView.LiveTraces.SCPIDataMultiplier = (int)multiplier;
                }
            }
        }

        private sealed class RfInHoldHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Turns the on/off parameter into the sweep's RF-in-hold setting; it is applied only
            /// when the parameter parses.
            /// </summary>
            public void SetRfInHold(cProgramData programData)
            {
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.ViewSweep.RFInHold = CommandHelper.ToOnOffStatus(isOn);
                }
            }

            /// <summary>
            /// Same steps as SetRfInHold.
            /// </summary>
            public void SetRfInHoldRepeat(cProgramData programData)
            {
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.ViewSweep.RFInHold = CommandHelper.ToOnOffStatus(isOn);
                }
            }
        }

        private sealed class CharacterizationHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Sets whether InstaCal verification applies characterization; it is written only when
            /// the on/off check leaves `status` at None.
            /// </summary>
            public void SetCharacterization(cProgramData programData)
            {
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.InstaCalVerification.ApplyCharacterization = CommandHelper.ToOnOffStatus(isOn);
                }
            }

            /// <summary>
            /// Same steps as SetCharacterization.
            /// </summary>
            public void SetCharacterizationRepeat(cProgramData programData)
            {
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.InstaCalVerification.ApplyCharacterization = CommandHelper.ToOnOffStatus(isOn);
                }
            }
        }

        private sealed class SiteMasterScaleBottomHandler
        {
            public cParser.eStatus status;
            public TerminatorType scaleTerminator;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Parses the stored bottom value with the caller's `scaleTerminator`. The plain
            /// ToString uses the current culture, unlike the trace queries below, which use the
            /// invariant culture.
            /// </summary>
            public char[] QuerySiteMasterScaleBottom()
            {
                return TmUtilities.MSKParse(deviceFunctions.ViewAmplitude.SiteMasterScale.Bottom, scaleTerminator).ToString().ToCharArray();
            }

            public void SetSiteMasterScaleBottom(cProgramData programData)
            {
                // CheckForScaleTerminator gives the unit; the bottom is replaced only if that
                // check passes.
                string unit = deviceFunctions.CheckForScaleTerminator(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.ViewAmplitude.SiteMasterScale.Bottom = CommandHelper.ToViewString(programData.DataString, unit);
                }
            }
        }

        private sealed class SiteMasterScaleTopHandler
        {
            public cParser.eStatus status;
            public TerminatorType scaleTerminator;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Mirrors QuerySiteMasterScaleBottom for the top of the Site Master scale.
            /// </summary>
            public char[] QuerySiteMasterScaleTop()
            {
                return TmUtilities.MSKParse(deviceFunctions.ViewAmplitude.SiteMasterScale.Top, scaleTerminator).ToString().ToCharArray();
            }

            public void SetSiteMasterScaleTop(cProgramData programData)
            {
                // Mirrors SetSiteMasterScaleBottom for the top value.
                string unit = deviceFunctions.CheckForScaleTerminator(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.ViewAmplitude.SiteMasterScale.Top = CommandHelper.ToViewString(programData.DataString, unit);
                }
            }
        }

        private sealed class VnaScaleBottomHandler
        {
            public TerminatorType scaleTerminator;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Query only: returns the VNA scale bottom parsed with `scaleTerminator` and formatted
            /// with the current culture.
            /// </summary>
            public char[] QueryVnaScaleBottom()
            {
                return TmUtilities.MSKParse(deviceFunctions.ViewAmplitude.VnaScale.Bottom, scaleTerminator).ToString().ToCharArray();
            }
        }

        private sealed class VnaScaleTopHandler
        {
            public TerminatorType scaleTerminator;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Query only: returns the VNA scale top in the same way as QueryVnaScaleBottom.
            /// </summary>
            public char[] QueryVnaScaleTop()
            {
                return TmUtilities.MSKParse(deviceFunctions.ViewAmplitude.VnaScale.Top, scaleTerminator).ToString().ToCharArray();
            }
        }

        private sealed class TraceResolutionHandler
        {
            public cParser.eStatus status;
            public TerminatorType scaleTerminator;
            public int traceNum;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// `traceNum` is checked first. An invalid trace turns the reply into the status enum's
            /// name (for example "ExecutionError") instead of a number, so the caller must inspect
            /// `status` to tell the two apart.
            /// </summary>
            public char[] QueryTraceResolution()
            {
                deviceFunctions.CheckTraceNumber(traceNum, ref status);
                if (status == cParser.eStatus.None)
                {
                    ITrace trace = deviceFunctions.GetTrace(traceNum);
                    return TmUtilities.MSKParse(trace.AmplitudeCollection.ActiveAmplitude.VnaScale.Resolution, scaleTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray();
                }
                return status.ToString().ToCharArray();
            }

            /// <summary>
            /// The trace number is checked before the unit. Either check failing leaves the
            /// resolution unchanged, and the trace's active amplitude, not the active trace, is the
            /// one updated.
            /// </summary>
            public void SetTraceResolution(cProgramData programData)
            {
                deviceFunctions.CheckTraceNumber(traceNum, ref status);
                if (status == cParser.eStatus.None)
                {
                    ITrace trace = deviceFunctions.GetTrace(traceNum);
                    // CheckForScaleTerminatorVna may overwrite `status`, so it is tested again
                    // before the write.
                    string unit = deviceFunctions.CheckForScaleTerminatorVna(programData, ref status);
                    if (status != cParser.eStatus.None)
                    {
                        return;
                    }
                    trace.AmplitudeCollection.ActiveAmplitude.VnaScale.Resolution = CommandHelper.ToViewString(programData.DataString, unit);
                }
            }
        }

        private sealed class TraceRefValueHandler
        {
            public cParser.eStatus status;
            public TerminatorType scaleTerminator;
            public int traceNum;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Same structure as QueryTraceResolution, but reads RefValue from the trace's active
            /// amplitude scale.
            /// </summary>
            public char[] QueryTraceRefValue()
            {
                deviceFunctions.CheckTraceNumber(traceNum, ref status);
                if (status == cParser.eStatus.None)
                {
                    ITrace trace = deviceFunctions.GetTrace(traceNum);
                    return TmUtilities.MSKParse(trace.AmplitudeCollection.ActiveAmplitude.VnaScale.RefValue, scaleTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray();
                }
                return status.ToString().ToCharArray();
            }

            /// <summary>
            /// Same order of checks as SetTraceResolution: trace number, then scale unit, then the
            /// RefValue write.
            /// </summary>
            public void SetTraceRefValue(cProgramData programData)
            {
                deviceFunctions.CheckTraceNumber(traceNum, ref status);
                if (status == cParser.eStatus.None)
                {
                    ITrace trace = deviceFunctions.GetTrace(traceNum);
                    string unit = deviceFunctions.CheckForScaleTerminatorVna(programData, ref status);
                    if (status != cParser.eStatus.None)
                    {
                        return;
                    }
                    trace.AmplitudeCollection.ActiveAmplitude.VnaScale.RefValue = CommandHelper.ToViewString(programData.DataString, unit);
                }
            }
        }

        private sealed class TraceRefLineHandler
        {
            public cParser.eStatus status;
            public int traceNum;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// RefLine is formatted as is, with no terminator parsing; an invalid trace number
            /// returns the status name text.
            /// </summary>
            public char[] QueryTraceRefLine()
            {
                deviceFunctions.CheckTraceNumber(traceNum, ref status);
                if (status == cParser.eStatus.None)
                {
                    ITrace trace = deviceFunctions.GetTrace(traceNum);
                    return trace.AmplitudeCollection.ActiveAmplitude.VnaScale.RefLine.ToString(CultureInfo.InvariantCulture).ToCharArray();
                }
                return status.ToString().ToCharArray();
            }

            /// <summary>
            /// Needs both a valid trace number and an integer parameter; GetTrace is called only
            /// after both checks pass.
            /// </summary>
            public void SetTraceRefLine(cProgramData programData)
            {
                deviceFunctions.CheckTraceNumber(traceNum, ref status);
                if (status == cParser.eStatus.None)
                {
                    int refLine = CommandHelper.ToInt(programData.DataString, ref status);
                    if (status == cParser.eStatus.None)
                    {
                        ITrace trace = deviceFunctions.GetTrace(traceNum);
                        trace.AmplitudeCollection.ActiveAmplitude.VnaScale.RefLine = refLine;
                    }
                }
            }
        }

        private sealed class TraceModeHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetTraceMode(cProgramData programData)
            {
                // The parsed display mode is assigned even if CommandHelper.ToTraceDisplay sets an
                // error `status`.
                deviceFunctions.ViewActiveTrace.ViewTraceMode = CommandHelper.ToTraceDisplay(programData.DataString, ref status);
            }
        }

        private sealed class TraceLayoutHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetTraceLayout(cProgramData programData)
            {
                // As with the trace mode, the layout is written unconditionally and parse errors
                // come back in `status`.
                deviceFunctions.VnaView.LiveTraces.TraceLayout = CommandHelper.ToDisplayFormat(programData.DataString, ref status);
            }
        }

        private sealed class GroupDelayApertureHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Nothing in this method sets `status`, so the guard depends only on the value the
            /// field already has when the method is called.
            /// </summary>
            public void SetGroupDelayAperture(cProgramData programData)
            {
                if (status == cParser.eStatus.None)
                {
                    // Convert.ToInt32 throws on text that is not an integer. The integer is
                    // formatted as a Points value; for example, "10" becomes 10.0 formatted with
                    // TerminatorType.Points.
                    deviceFunctions.ViewActiveTrace.AmplitudeCollection.GroupDelayAperture = TmUtilities.Format((double)Convert.ToInt32(programData.DataString), TerminatorType.Points);
                }
            }
        }

        private sealed class DisplayStatusHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Passes the parsed on/off state to ViewSystemControl.SetDisplayStatus when the
            /// parameter is valid.
            /// </summary>
            public void SetDisplayStatus(cProgramData programData)
            {
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.ViewSystemControl.SetDisplayStatus(CommandHelper.ToOnOffStatus(isOn));
                }
            }

            /// <summary>
            /// Same steps as SetDisplayStatus.
            /// </summary>
            public void SetDisplayStatusRepeat(cProgramData programData)
            {
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.ViewSystemControl.SetDisplayStatus(CommandHelper.ToOnOffStatus(isOn));
                }
            }
        }

        private sealed class SweepTypeHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Hands the parsed on/off bool to the owner's SetSweepType, which decides what each
            /// value means.
            /// </summary>
            public void SetSweepType2(cProgramData programData)
            {
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.SetSweepType(isOn);
                }
            }
        }

        private sealed class SweepStateHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// While the sweep type is Hold, the command is rejected with ExecutionError before its
            /// parameter is even read.
            /// </summary>
            public void SetSweepState2(cProgramData programData)
            {
                if (deviceFunctions.ViewSweep.SweepType == GuiEnum.SweepType.Hold)
                {
                    status = cParser.eStatus.ExecutionError;
                    return;
                }
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    deviceFunctions.SetSweepState(isOn);
                }
            }
        }

        private sealed class TraceDataQueryHandler
        {
            public cParser.eStatus status;
            public int trNum;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Errors collect in `status` rather than returning at once: a sweep type other than
            /// Continuous, or a missing trace, sets ExecutionError, and a value already left in
            /// `status` also causes the status name to be returned. Only when `status` is still
            /// None is the trace handed to SetAndWaitForData, whose string becomes the reply.
            /// </summary>
            public char[] QueryTraceData()
            {
                if (deviceFunctions.ViewSweep.SweepType != GuiEnum.SweepType.Continuous)
                {
                    status = cParser.eStatus.ExecutionError;
                }
                // A trace number above the displayed count is treated as missing without calling
                // GetTrace. For example, with 2 traces shown, `trNum` 3 gives null.
                ITrace trace = deviceFunctions.VnaView.LiveTraces.NumOfDisplayTraces < trNum ? null : deviceFunctions.GetTrace(trNum);
                if (trace == null)
                {
                    status = cParser.eStatus.ExecutionError;
                }
                if (status != cParser.eStatus.None)
                {
                    return status.ToString().ToCharArray();
                }
                string data = deviceFunctions.SetAndWaitForData(trace);
                return data.ToCharArray();
            }

            /// <summary>
            /// Stores the data type for later trace-data replies; the value is assigned even when
            /// GetDataType reports an error.
            /// </summary>
            public void SetTraceDataType(cProgramData programData)
            {
                deviceFunctions._dataType = deviceFunctions.GetDataType(programData.DataString, ref status);
            }
        }

        private sealed class WaitSweepDataHandler
        {
            public cParser.eStatus status;
            public int trNum;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Unlike QueryTraceData, this query does not check the sweep type. It returns the data
            /// from WaitForEndOfSweepData for a valid trace, or the status name otherwise.
            /// </summary>
            public char[] QueryWaitSweepData()
            {
                // `_sweepComplete` is reset before the trace is looked up, so it is reset even
                // when the query then fails.
                deviceFunctions._sweepComplete.Reset();
                ITrace trace = deviceFunctions.VnaView.LiveTraces.NumOfDisplayTraces < trNum ? null : deviceFunctions.GetTrace(trNum);
                if (trace == null)
                {
                    status = cParser.eStatus.ExecutionError;
                }
                if (status != cParser.eStatus.None)
                {
                    return status.ToString().ToCharArray();
                }
                string data = deviceFunctions.WaitForEndOfSweepData(trace);
                return data.ToCharArray();
            }

            /// <summary>
            /// Same as SetTraceDataType; both write the shared `_dataType` field.
            /// </summary>
            public void SetWaitSweepDataType(cProgramData programData)
            {
                deviceFunctions._dataType = deviceFunctions.GetDataType(programData.DataString, ref status);
            }
        }

        private sealed class MarkerStateHandler
        {
            public cParser.eStatus status;
            public int markerNumber;
            public cVnaDeviceFunctions deviceFunctions;

            public char[] QueryMarkerState()
            {
                // IEnumerableExtension.Select picks the active trace's marker at `markerNumber`,
                // and ToQueryForm turns its state into the reply text.
                return CommandHelper.ToQueryForm(IEnumerableExtension.Select(deviceFunctions.ViewActiveTrace.Markers.Markers, markerNumber).MarkerState);
            }

            /// <summary>
            /// Sets the state of the marker chosen by `markerNumber` on the active trace; it is
            /// left unchanged when the on/off parameter is invalid.
            /// </summary>
            public void SetMarkerState(cProgramData programData)
            {
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    IEnumerableExtension.Select(deviceFunctions.ViewActiveTrace.Markers.Markers, markerNumber).MarkerState = CommandHelper.ToOnOffStatus(isOn);
                }
            }

            /// <summary>
            /// Same steps as SetMarkerState.
            /// </summary>
            public void SetMarkerStateRepeat(cProgramData programData)
            {
                bool isOn = deviceFunctions.CheckForOnOff(programData, ref status);
                if (status == cParser.eStatus.None)
                {
                    IEnumerableExtension.Select(deviceFunctions.ViewActiveTrace.Markers.Markers, markerNumber).MarkerState = CommandHelper.ToOnOffStatus(isOn);
                }
            }
        }

        private sealed class MarkerTypeHandler
        {
            public cParser.eStatus status;
            public int markerNum;
            /// <summary>
            /// `markerNum` is used only for the Delta check below, while `markerNumber` selects
            /// which marker is written, so the caller must set both.
            /// </summary>
            public int markerNumber;
            public cVnaDeviceFunctions deviceFunctions;

            public char[] QueryMarkerType()
            {
                return CommandHelper.ToQueryForm(IEnumerableExtension.Select(deviceFunctions.ViewActiveTrace.Markers.Markers, markerNumber).MarkerType);
            }

            /// <summary>
            /// The marker's type is written in every case, even when ToMarkerType has reported an
            /// error. The one special case rejects Delta for markers 1, 5 and 6 in the
            /// TransmissionReflection application.
            /// </summary>
            public void SetMarkerType(cProgramData programData)
            {
                GuiEnum.MarkerType markerType = CommandHelper.ToMarkerType(programData.DataString, ref status);
                if (markerType == GuiEnum.MarkerType.Delta &&
                    deviceFunctions.SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType == CoreGuiEnum.ApplicationEnum.TransmissionReflection)
                {
                    // For these markers, Delta is refused with ExecutionError and Reference is
                    // written instead; for example, markerNum 5 asking for Delta ends up as a
                    // Reference marker.
                    if (markerNum == 1 || markerNum == 5 || markerNum == 6)
                    {
                        status = cParser.eStatus.ExecutionError;
                        markerType = GuiEnum.MarkerType.Reference;
                    }
                }
                IEnumerableExtension.Select(deviceFunctions.ViewActiveTrace.Markers.Markers, markerNumber).MarkerType = markerType;
            }
        }

        private sealed class MarkerDisplayModeHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetMarkerDisplayMode(cProgramData programData)
            {
                // Written unconditionally; a bad mode name is reported only through `status`.
                deviceFunctions.ViewActiveTrace.Markers.MarkerDisplayMode = CommandHelper.ToMarkerDisplayMode(programData.DataString, ref status);
            }
        }

        private sealed class MarkerPositionHandler
        {
            public cParser.eStatus status;
            public int markerNumber;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// A marker that is off gives an empty reply. Otherwise a Delta marker reports its
            /// delta position and any other type its absolute position, both formatted by
            /// MKSParseWithAppropDecimalAndTerminator.
            /// </summary>
            public char[] QueryMarkerPosition()
            {
                IMarker marker = IEnumerableExtension.Select(deviceFunctions.ViewActiveTrace.Markers.Markers, markerNumber);
                if (marker.MarkerState == CoreGuiEnum.OnOffStatus.Off)
                {
                    return "".ToCharArray();
                }
                string position = TmUtilities.MKSParseWithAppropDecimalAndTerminator(marker.MarkerType == GuiEnum.MarkerType.Delta ? marker.DeltaMarkerPosition : marker.MarkerPosition);
                return position.ToString(CultureInfo.InvariantCulture).ToCharArray();
            }

            /// <summary>
            /// The unit check depends on the active trace's X-axis unit: Hz needs a frequency
            /// terminator, Meter or Feet a distance unit, and Second a time terminator. For any
            /// other axis unit no case matches, so nothing is written and `status` is left
            /// unchanged.
            /// </summary>
            public void SetMarkerPosition2(cProgramData programData)
            {
                IMarker marker = IEnumerableExtension.Select(deviceFunctions.ViewActiveTrace.Markers.Markers, markerNumber);
                switch (deviceFunctions.ViewActiveTrace.GraphObject.XAxisUnit)
                {
                    case TerminatorType.Hz:
                        string freqUnit = deviceFunctions.CheckForFreqTerminator(programData, ref status);
                        if (status == cParser.eStatus.None)
                        {
                            deviceFunctions.SetMarkerPosition(marker, CommandHelper.ToViewString(programData.DataString, freqUnit));
                        }
                        break;
                    case TerminatorType.Meter:
                    case TerminatorType.Feet:
                        // CheckForDistUnit returns the whole position string, which is passed to
                        // SetMarkerPosition without going through ToViewString.
                        string distance = deviceFunctions.CheckForDistUnit(programData, ref status);
                        if (status == cParser.eStatus.None)
                        {
                            deviceFunctions.SetMarkerPosition(marker, distance);
                        }
                        break;
                    case TerminatorType.Second:
                        string timeUnit = deviceFunctions.CheckForTimeTerminator(programData, ref status);
                        // The view string is built before `status` is tested, but it is only used
                        // when the time unit is valid.
                        string position = CommandHelper.ToViewString(programData.DataString, timeUnit);
                        if (status == cParser.eStatus.None)
                        {
                            deviceFunctions.SetMarkerPosition(marker, position);
                        }
                        break;
                }
            }
        }

        private sealed class ActiveMarkerHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// Convert.ToInt16 throws on text that is not an integer. Numbers outside 1..8 are
            /// rejected with ExecutionError.
            /// </summary>
            public void SetActiveMarker(cProgramData programData)
            {
                short markerNum = Convert.ToInt16(programData.DataString);
                if (markerNum > 8 || markerNum <= 0)
                {
                    status = cParser.eStatus.ExecutionError;
                    return;
                }
                // The enum member is found by name, case-insensitively; for example, 3 becomes
                // "Mkr3" and parses to VnaEnum.MarkerEnum.Mkr3.
                VnaEnum.MarkerEnum marker = (VnaEnum.MarkerEnum)Enum.Parse(typeof(VnaEnum.MarkerEnum), "Mkr" + markerNum, true);
                deviceFunctions.ViewActiveTrace.Markers.ActiveMarkerNumber = marker;
            }
        }

        private sealed class MarkerTrackingHandler
        {
            public cParser.eStatus status;
            public IMarker marker;
            public cVnaDeviceFunctions deviceFunctions;

            /// <summary>
            /// A marker whose tracking is off replies "OFF"; otherwise the reply is its tracking
            /// mode in query form.
            /// </summary>
            public char[] QueryMarkerTracking()
            {
                return marker.TrackingState == CoreGuiEnum.OnOffStatus.Off ? "OFF".ToCharArray() : CommandHelper.ToQueryForm(marker.TrackingMode);
            }

            public void SetMarkerTracking(cProgramData programData)
            {
                // "OFF" is matched case-insensitively through ToUpper and only switches tracking
                // off; the tracking mode is left as it was.
                if (programData.DataString.ToUpper() == "OFF")
                {
                    marker.TrackingState = CoreGuiEnum.OnOffStatus.Off;
                    return;
                }
                // An unknown mode returns here, before TrackingState is touched.
                GuiEnum.TrackingMode trackingMode = CommandHelper.ToTrackingMode(programData.DataString, ref status);
                if (status != cParser.eStatus.None)
                {
                    return;
                }
                // Tracking is switched on before the marker is moved. If a between-markers mode
                // then fails, `status` becomes ExecutionError but the state stays On.
                marker.TrackingState = CoreGuiEnum.OnOffStatus.On;
                switch (trackingMode)
                {
                    case GuiEnum.TrackingMode.Peak:
                        marker.SetMarkerToPeak();
                        break;
                    case GuiEnum.TrackingMode.Valley:
                        marker.SetMarkerToValley();
                        break;
                    case GuiEnum.TrackingMode.PeakBetweenMarkers:
                        // Bounded modes need SetBoundaryMarker to succeed first; only then is the
                        // bounded peak or valley search run on this marker's number.
                        if (deviceFunctions.SetBoundaryMarker(marker))
                        {
                            deviceFunctions.ViewActiveTrace.Markers.SetBoundedMarkerToPeak(marker.MarkerNum);
                            return;
                        }
                        status = cParser.eStatus.ExecutionError;
                        break;
                    case GuiEnum.TrackingMode.ValleyBetweenMarkers:
                        if (deviceFunctions.SetBoundaryMarker(marker))
                        {
                            deviceFunctions.ViewActiveTrace.Markers.SetBoundedMarkerToVally(marker.MarkerNum);
                            return;
                        }
                        status = cParser.eStatus.ExecutionError;
                        break;
                }
            }
        }

        private sealed class TraceMathHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetTraceMathFunction(cProgramData programData)
            {
                // The math function is written even if parsing sets an error `status`.
                deviceFunctions.ViewActiveTrace.TraceMathOperation = CommandHelper.ToTraceMathFunction(programData.DataString, ref status);
            }
        }

        private sealed class DataMathHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetDataMathFunction(cProgramData programData)
            {
                // When the memory buffer holds no valid data, the current trace is copied to
                // memory first, so the data math has a memory trace to work against. The copy
                // happens even if the function name then fails to parse.
                if (!deviceFunctions.ViewActiveTrace.MemoryBuffer.IsDataValid)
                {
                    deviceFunctions.ViewActiveTrace.CopyTraceToMemory();
                }
                deviceFunctions.ViewActiveTrace.DataMathOperation = CommandHelper.ToDataMathFunction(programData.DataString, ref status);
            }
        }

        private sealed class DataPointsHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetDataPoints(cProgramData programData)
            {
                // The point count from ToDataPoints is assigned unconditionally; errors travel in
                // `status`.
                deviceFunctions.ViewSweep.DataPoints = CommandHelper.ToDataPoints(programData.DataString, ref status);
            }
        }

        private sealed class RfImmunityHandler
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions deviceFunctions;

            public void SetRfImmunityState(cProgramData programData)
            {
                // Sets the sweep's RF immunity state from the parameter; the parsed value is
                // assigned even when `status` reports an error.
                deviceFunctions.ViewSweep.RFImmunityState = CommandHelper.ToRFImmunityState(programData.DataString, ref status);
            }

            /// <summary>
            /// Same steps as SetRfImmunityState.
            /// </summary>
            public void SetRfImmunityStateRepeat(cProgramData programData)
            {
                deviceFunctions.ViewSweep.RFImmunityState = CommandHelper.ToRFImmunityState(programData.DataString, ref status);
            }
        }
    }
}
