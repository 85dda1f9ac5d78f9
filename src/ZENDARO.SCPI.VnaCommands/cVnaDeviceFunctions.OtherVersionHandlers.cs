/*
 * Handles a set of network-analyzer remote commands, each taking a parsed cProgramData and
 * applying its DataString to sweep, distance, frequency, trace, reference-plane, calibration or
 * discrete-sweep settings. Setter handlers follow one pattern: a Check* or CommandHelper parser
 * turns the text into a value and reports problems through a ref eStatus, the value is written to
 * a view only when the status is still OK, a failure is shown with DisplayCommandErrorToUser, and
 * the command is then logged. Query handlers instead fill _package.Response with a char array and
 * log through DisplayQueryInMessageLog. State kept across calls includes the discreteSweepState
 * field, set by one command and applied by the discrete list command, and the _sweepComplete wait
 * handle used while timing sweeps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using ZENDARO.CommonApp.SCPI.Parser;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.Utilities;
using ZENDARO.Core.View;
using ZENDARO.VnaApp.SCPI.VnaCommandSet;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using static ZENDARO.CommonApp.SCPI.Parser.cParser;

#pragma warning disable 1591

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions : cScpi
    {
        #region HIGH/LOW IF SWEEP RESOLUTION MODE

        /// <summary>
        /// The value from CheckForHighLowInput is written to ViewSweep.IsHighResolutionMode before
        /// the status is checked. The status only decides whether the error display is called. The
        /// command is logged whether or not parsing succeeded.
        /// </summary>
        public void SweepResolutionModeProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            ViewSweep.IsHighResolutionMode = CheckForHighLowInput(d.DataString, ref status);
            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion // HIGH/LOW IF SWEEP RESOLUTION MODE

        #region SWEEP BANDWIDTH AVERAGING

        /// <summary>
        /// Reads an IF bandwidth with its frequency terminator, limits it to the IFBWEnum members
        /// allowed in the current resolution mode, and stores the chosen value as formatted text on
        /// ViewSweep.IFBW.
        /// </summary>
        public void IFBWScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // The returned string is the terminator text split from the value; a missing or
            // unknown terminator leaves status not OK, and no view property is touched.
            String ifbw = CheckForFreqTerminator(d, ref status);
            if (status == eStatus.OK)
            {
                // ToViewString rejoins the number and its terminator, and MSKParse turns that text
                // into a double scaled by freqTerminator, so the filtering below compares plain
                // numbers against the enum's integer values.
                double result = TmUtilities.MSKParse(CommandHelper.ToViewString(d.DataString, ifbw), freqTerminator);
                var allowableIFBWs = new List<IFBWEnum>();

                // The resolution mode set by SweepResolutionModeProc decides which bandwidths may
                // be picked. Sending the resolution command first therefore changes how a later
                // bandwidth command is resolved.
                if (ViewSweep.IsHighResolutionMode == false)
                {
                    // Low-resolution mode keeps only members whose integer value is above 0 and
                    // below 1000. A member valued 1000 is therefore excluded here, but it is
                    // allowed in high-resolution mode.
                    allowableIFBWs = typeof(IFBWEnum).GetEnumTMTValues().Where(x => (int)x > 0 && (int)x < 1000).ToList();
                }
                else
                {
                    // High-resolution mode widens the upper bound to 10000 inclusive. The lower
                    // bound is still above 0, so members valued 0 or less are never candidates.
                    allowableIFBWs = typeof(IFBWEnum).GetEnumTMTValues().Where(x => (int)x > 0 && (int)x <= 10000).ToList();
                }

                // ToNearestIFBWValue receives both the parsed number and the filtered list, so the
                // stored bandwidth comes from GuiEnum rather than straight from the command text.
                double res = GuiEnum.ToNearestIFBWValue(result, allowableIFBWs);

                // The chosen number is turned back into text with the same freqTerminator, because
                // ViewSweep.IFBW holds a display string rather than a double.
                ViewSweep.IFBW = TmUtilities.Format(res, freqTerminator);
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion //IF BANDWIDTH AVERAGING

        #region SWEEP TYPE

        public void SweepTypeProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // CheckForSweepType maps the command text to a SweepType and reports unknown text
            // through status. In that case the view keeps its previous sweep type.
            SweepType sweepType = CheckForSweepType(d, ref status);

            if (status == eStatus.OK)
            {
                ViewSweep.SweepType = sweepType;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion // SWEEP TYPE

        #region POINTS

        public void PointsProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // The point count is parsed as an integer; any range limits beyond integer parsing are
            // left to whatever VnaView.Sweep.DataPoints does with the value.
            int res = CommandHelper.ToInt(d.DataString.ToString(), ref status);

            if (status == eStatus.OK)
            {
                VnaView.Sweep.DataPoints = res;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion

        #region DIST DOMAIN DISTANCE

        /// <summary>
        /// CheckForDistUnit returns the distance text, including its unit, and that string is
        /// stored as-is. StopDistanceProc below uses the same parser for the other end of the
        /// range.
        /// </summary>
        public void StartDistanceProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            String unit = CheckForDistUnit(d, ref status);

            if (status == eStatus.OK)
            {
                ViewDist.StartDistance = unit;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Mirrors StartDistanceProc but writes ViewDist.StopDistance. Neither handler compares
        /// start against stop here.
        /// </summary>
        public void StopDistanceProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            String unit = CheckForDistUnit(d, ref status);

            if (status == eStatus.OK)
            {
                ViewDist.StopDistance = unit;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        public void TDWindowTypeProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // The window type enum comes from CheckForWindowType, and ViewDist.WindowType changes
            // only on a successful parse.
            TDWindowType windowType = CheckForWindowType(d, ref status);

            if (status == eStatus.OK)
            {
                ViewDist.WindowType = windowType;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        public void DistLossMediaProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // The loss text from CheckForDistLossUnit goes to ViewDist.CableLoss.
            // DistLineLossMediaProc below writes the same property with the same parser.
            String dist = CheckForDistLossUnit(d, ref status);

            if (status == eStatus.OK)
            {
                ViewDist.CableLoss = dist;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Same parse and target property as DistLossMediaProc, so either command sets
        /// ViewDist.CableLoss.
        /// </summary>
        public void DistLineLossMediaProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            String dist = CheckForDistLossUnit(d, ref status);

            if (status == eStatus.OK)
            {
                ViewDist.CableLoss = dist;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        public void CutoffFrequencyProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // For the cutoff frequency only the terminator is checked. The number and terminator
            // are recombined by ToViewString and stored as text, without converting to a double
            // here.
            String freq = CheckForFreqTerminator(d, ref status);

            if (status == eStatus.OK)
            {
                ViewDist.CutoffFrequency = CommandHelper.ToViewString(d.DataString, freq);
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        public void DistWaveguideLossProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // Uses the loss-unit parser shared with the cable-loss commands, but stores the result
            // on ViewDist.WaveguideLoss.
            String dist = CheckForDistLossUnit(d, ref status);

            if (status == eStatus.OK)
            {
                ViewDist.WaveguideLoss = dist;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// The result of ToLineType is assigned even when status reports a failure. Unlike most
        /// handlers here, errors and the log entry use d.ToString() instead of the header plus
        /// DataString.
        /// </summary>
        public void LineTypeProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            //Gets the line type
            ViewDist.DutLineType = CommandHelper.ToLineType(d.DataString, ref status);

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(d.ToString(), status);

            _msgDisplay.DisplayCommandInMessageLog(d.ToString());
        }

        /// <summary>
        /// Like LineTypeProc, the parsed unit is assigned unconditionally, and d.ToString() is what
        /// gets displayed and logged.
        /// </summary>
        public void DistanceUnitProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            //Gets the distance measurement unit
            ViewDist.DistanceUnit = CommandHelper.ToDistanceUnit(d.DataString, ref status);

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(d.ToString(), status);

            _msgDisplay.DisplayCommandInMessageLog(d.ToString());
        }

        #endregion //DIST

        #region FREQ DOMAIN FREQUENCY

        /// <summary>
        /// The four frequency handlers share one shape. They validate the frequency terminator,
        /// rebuild the view text with ToViewString, and write one ViewFreq property; start, stop,
        /// center and span are each set on their own here.
        /// </summary>
        public void StartFrequencyScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            String freq = CheckForFreqTerminator(d, ref status);
            if (status == eStatus.OK)
            {
                ViewFreq.StartFrequency = CommandHelper.ToViewString(d.DataString, freq);
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Writes ViewFreq.StopFrequency only after the terminator check passes.
        /// </summary>
        public void StopFrequencyScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            String freq = CheckForFreqTerminator(d, ref status);
            if (status == eStatus.OK)
            {
                ViewFreq.StopFrequency = CommandHelper.ToViewString(d.DataString, freq);
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Writes ViewFreq.CenterFrequency only after the terminator check passes.
        /// </summary>
        public void CenterFrequencyScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            String freq = CheckForFreqTerminator(d, ref status);
            if (status == eStatus.OK)
            {
                ViewFreq.CenterFrequency = CommandHelper.ToViewString(d.DataString, freq);
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Writes ViewFreq.SpanFrequency only after the terminator check passes.
        /// </summary>
        public void SpanFrequencyScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            String freq = CheckForFreqTerminator(d, ref status);
            if (status == eStatus.OK)
            {
                ViewFreq.SpanFrequency = CommandHelper.ToViewString(d.DataString, freq);
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion // /FREQ DOMAIN FREQUENCY

        #region CORRECTION

        /// <summary>
        /// Index 0 of the cable list stands for no cable, which is why a name lookup that returns 0
        /// is treated as an unknown cable rather than a valid selection.
        /// </summary>
        public void CableSelectScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // Contains is a substring test, so any data text holding "NONE" clears the selection
            // without a name lookup.
            if (d.DataString.Contains("NONE"))
                ViewDist.SetCableIndex(0);
            else
            {
                // The full DataString is used as the cable name. For example, a name found at list
                // position 3 yields 3 and is passed to SetCableIndex.
                int retval = CableList.Instance.GetIndexFromName(d.DataString);
                // A zero index can only mean the lookup failed, because 0 is reserved for the NONE
                // case above. The selection is left unchanged and a range error is shown.
                if (retval == 0)
                {
                    status = eStatus.DataOutOfRangeError;    // Write the new scpi data status
                }
                else
                {
                    ViewDist.SetCableIndex(retval);
                }
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion //CORRECTION

        #region Average

        /// <summary>
        /// Sets the sweep averaging factor.
        /// </summary>
        public void SetAverageFactor(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // The averaging factor is parsed as a 32-bit integer. ViewSweep.SweepAveraging is
            // written only when parsing succeeds.
            Int32 averagingFactor = CommandHelper.ToInt(d.DataString, ref status);
            if (status == eStatus.OK)
            {
                ViewSweep.SweepAveraging = averagingFactor;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion

        #region SAVE CAL (SAV1*) AND RECALL CAL (RCL1*) COMMANDS

        /// <summary>
        /// The data must be exactly the text "1"; anything else, including "01" or "1.0", is
        /// rejected as out of range before the file name is examined.
        /// </summary>
        public void LoadCharacterizationFromFileScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            if (d.DataString != "1")
            {
                status = eStatus.DataOutOfRangeError;
            }
            else
            {
                // CheckFileName extracts and checks the file name from the same program data. Only
                // a good status allows the characterization file to be written to EEPROM.
                String file = CheckFileName(d, ref status);
                if (status == eStatus.OK)
                {
                    InstaCalVerification.LoadCharacterizationFileToEEPROM(file);
                }
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion //Save Cal and Recall Cal Commands

        #region SAVE CABLE AND RECALL CABLE LIST COMMANDS

        /// <summary>
        /// Same "1"-then-file-name gate as the characterization loader, here used to replace the
        /// cable list that CableSelectScpiProc looks names up in.
        /// </summary>
        public void LoadCableListFromFileScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            if (d.DataString != "1")
            {
                status = eStatus.DataOutOfRangeError;
            }
            else
            {
                String file = CheckFileName(d, ref status);
                if (status == eStatus.OK)
                {
                    CableList.Instance.LoadCableList(file);
                }
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion //Save Cable List and Recall Cable List Commands

        #region SAVE WAVEGUIDE AND RECALL WAVEGUIDE LIST COMMANDS

        /// <summary>
        /// Same "1"-then-file-name gate, loading the waveguide list singleton from the named file.
        /// </summary>
        public void LoadWaveguideListFromFileScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            if (d.DataString != "1")
            {
                status = eStatus.DataOutOfRangeError;
            }
            else
            {
                String file = CheckFileName(d, ref status);
                if (status == eStatus.OK)
                {
                    WaveguideList.Instance.LoadWaveguideList(file);
                }
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion //Save Waveguide List and Recall Waveguide List Commands

        #region LIVETRACES

        /// <summary>
        /// Sets the single or dual display format
        /// </summary>
        public void SingleDualDisplayFormatScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // ToUpper makes the match case-insensitive, so "single", "Sing" and "DUAL" are all
            // accepted.
            switch (d.DataString.ToUpper())
            {
                case "SINGLE":
                // "SING" is accepted as a short form and selects the same single-channel format as
                // "SINGLE".
                case "SING":
                    VnaView.LiveTraces.DisplayFormat = DisplayFormat.CHANNEL_1;
                    break;
                case "DUAL":
                    VnaView.LiveTraces.DisplayFormat = DisplayFormat.CHANNEL_1_AND_2;
                    break;
                // Any other word leaves the display format as it was and reports a range error.
                default:
                    status = eStatus.DataOutOfRangeError;
                    break;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Sets Trace Type
        /// </summary>
        public void TraceTypeScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // The trace type is parsed first, and the instrument check below can then override a
            // successful parse with an error.
            TraceTypeEnum tt = CommandHelper.ToTraceType(d.DataString, ref status);

            // On the ZV_TMDE and ZV_TM instruments an IMPEDANCE trace type is refused. On other
            // instruments any type that ToTraceType accepts is written.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.ZV_TMDE || SystemConfigurable.InstrumentName == InstrumentEnum.ZV_TM)
            {
                if (tt == TraceTypeEnum.IMPEDANCE)
                {
                    status = eStatus.DataOutOfRangeError; // Write the new scpi data status
                }
            }
            // This check sees failures from both the parser and the instrument rule, so
            // ViewActiveTrace is only written when neither fired.
            if (status == eStatus.OK)
            {
                ViewActiveTrace.TraceType = tt;      // Write the new trace type
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Returns the real and imaginary raw data of one trace as formatted text. The number must
        /// pass CheckTraceNumber and must not exceed the count of displayed traces; otherwise the
        /// response is empty.
        /// </summary>
        public void TraceData(cProgramData d)
        {
            eStatus status = eStatus.OK;
            ITrace trace = null;
            int num = CheckTraceNumber(d.DataString, ref status);
            if (status == eStatus.OK)
            {
                // A trace number above NumOfDisplayTraces gives no trace. For example, with 2
                // traces displayed, a request for trace 3 gets an empty response rather than data.
                trace = (VnaView.LiveTraces.NumOfDisplayTraces >= num) ? this.GetTrace(num) : null;
            }

            // Return SCPI response
            if (trace != null)
            {
                // GetRawData is called before RawData is read, so the values sent reflect the
                // trace at the time of the query.
                trace.GetRawData();
                // The formatter is chosen from _dataFormat, so the same trace can come back in
                // different text layouts depending on that setting.
                var formatData = GetFormatDataDelegateForRealImag(_dataFormat);
                // Real and imaginary arrays are formatted together, with the LiveTraces SCPI data
                // multiplier passed to the formatter.
                var s = formatData(trace.RawData.RealValues, trace.RawData.ImagValues, VnaView.LiveTraces.SCPIDataMultiplier);

                // AddHeaderToFormattedData wraps the formatted values before they are stored as
                // the response characters. The same text is then copied into the message log.
                _package.Response = AddHeaderToFormattedData(s).ToCharArray();
                _msgDisplay.DisplayQueryInMessageLog(this.GetHeader(), new string(_package.Response));
            }
            else
            {
                // An empty char array is still assigned so the response does not carry over data
                // from an earlier query.
                _package.Response = string.Empty.ToCharArray();
                _msgDisplay.DisplayQueryInMessageLog(this.GetHeader(), d.DataString);
            }
        }

        /// <summary>
        /// Sets The Number of Display Traces
        /// </summary>
        public void NumOfDisplayTracesScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // int.Parse throws a FormatException on non-integer text, so only integers reach the
            // range check.
            int num = int.Parse(d.DataString);
            // Accepts 1 through 4 displayed traces. For example, 0 or 5 leaves the current count
            // unchanged and reports a range error.
            if (num < 1 || num > 4)
            {
                status = eStatus.DataOutOfRangeError;
            }
            else
            {
                VnaView.LiveTraces.NumOfDisplayTraces = num;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Sets The Active Trace
        /// </summary>
        public void SelectedTraceScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // CheckTraceNumber yields a 1-based trace number.
            int selectedTrace = CheckTraceNumber(d.DataString, ref status);
            if (status == eStatus.OK)
            {
                // One is subtracted to make the 0-based TraceEnum value; trace 1 becomes enum
                // value 0.
                VnaView.LiveTraces.ActiveTraceNumber = (VnaEnum.TraceEnum)(selectedTrace - 1);
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Gets X axis data transform
        /// </summary>
        public void TraceSweepDomainProc(cProgramData d)
        {
            // Despite the Proc name, this is a query. It writes the trace's sweep domain in query
            // form to the response, or the status name when the trace number fails.
            eStatus status = eStatus.OK;

            // Get the sweep number
            var traceNum = CheckTraceNumber(d.DataString, ref status);

            // If the trace is OK to use
            if (status == eStatus.OK)
            {
                _package.Response = CommandHelper.ToQueryForm(this.GetTrace(traceNum).SweepDomain);
            }
            else
            {
                // On failure the response text is the eStatus name itself, so the caller sees the
                // error kind in place of a value.
                _package.Response = status.ToString().ToCharArray();
            }

            _msgDisplay.DisplayQueryInMessageLog(this.GetHeader() + d.DataString, new string(_package.Response));
        }

        /// <summary>
        /// Sets X axis data transform
        /// </summary>
        public void TraceSweepDomainQueryProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // Get the sweep number
            var traceNum = CheckTraceNumber(d.DataString, ref status);

            // The sweep domain is parsed from the same DataString as the trace number; the trace
            // is only changed when status is OK after both parsers have run.
            VnaEnum.SweepDomainEnum sweepDomainEnum = CommandHelper.ToSweepDomain(d.DataString, ref status);

            // If the trace is OK to use, assign the sweep domain enum value to the sweep domain property of the trace.
            if (status == eStatus.OK)
            {
                // The domain is set on the trace chosen by number through GetTrace, not on the
                // active trace.
                this.GetTrace(traceNum).SweepDomain = sweepDomainEnum;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Gets the response type
        /// </summary>
        public void TraceResponseTypeProc(cProgramData d)
        {
            // Query counterpart of the response-type setter. It returns the trace's ResponseType
            // in query form, or the status name when the trace number is rejected.
            eStatus status = eStatus.OK;

            // Get the trace number
            var traceNum = CheckTraceNumber(d.DataString, ref status);

            // If the trace is OK to use
            if (status == eStatus.OK)
            {
                _package.Response = CommandHelper.ToQueryForm(this.GetTrace(traceNum).ResponseType);
            }
            else
            {
                _package.Response = status.ToString().ToCharArray();
            }

            _msgDisplay.DisplayQueryInMessageLog(this.GetHeader() + d.DataString, new string(_package.Response));
        }

        /// <summary>
        /// Sets the response type
        /// </summary>
        public void TraceResponseTypeProcQuery(cProgramData d)
        {
            // Only one parser runs before the trace check; the response-type parser is reached
            // only when the trace number was valid.
            eStatus status = eStatus.OK;

            // Get the trace number
            var traceNum = CheckTraceNumber(d.DataString, ref status);

            // If the trace is OK to use, assign the response type enum value to the response type property of the trace.
            if (status == eStatus.OK)
            {
                // A response-type parse error is set only after the trace number passed. The
                // property is assigned only when the parse succeeds.
                var response = CommandHelper.ToResponseType(d.DataString, ref status);
                if (status == eStatus.OK)
                    this.GetTrace(traceNum).ResponseType = response;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Sets The Active Trace
        /// </summary>
        public void ActiveTraceScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // CheckTraceIndex is used here, and its result is cast straight to TraceEnum without
            // subtracting 1, unlike SelectedTraceScpiProc.
            int traceNum = CheckTraceIndex(d.DataString, ref status);
            if (status == eStatus.OK)
            {
                VnaView.LiveTraces.ActiveTraceNumber = (VnaEnum.TraceEnum)traceNum;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Sets The Active Trace
        /// </summary>
        public void RawTraceDataScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // The 1-based trace number is converted to the 0-based TraceEnum the same way as in
            // SelectedTraceScpiProc; trace 4 becomes enum value 3.
            int traceNum = CheckTraceNumber(d.DataString, ref status);
            if (status == eStatus.OK)
            {
                VnaView.LiveTraces.ActiveTraceNumber = (VnaEnum.TraceEnum)(traceNum - 1);
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion // LIVETRACES

        #region REFERENCE PLANE

        /// <summary>
        /// Sets port reference extension in distance
        /// </summary>
        public void SetRefPlaneExtensionInDistanceScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // The whole DataString is parsed as the port number; int.Parse throws a
            // FormatException on text that is not an integer.
            var refPortNumber = int.Parse(d.DataString);
            // GetPortNumber checks the number and yields the port value used as the ReferencePorts
            // index. A bad port stops the handler before the distance is read.
            var portNum = GetPortNumber(refPortNumber, ref status);
            if (status == eStatus.OK)
            {
                // The distance parser reads the same program data, so it runs only after the port
                // number has passed.
                var unit = CheckForDistUnit(d, ref status);
                if (status == eStatus.OK)
                {
                    // Writing a distance switches the reference extension mode to distance. The
                    // time setter sets the flag back to true, so the last of the two commands sent
                    // decides the mode.
                    ReferencePlaneView.IsRefExtensionInTime = false;
                    ReferencePlaneView.ReferencePorts[(int)portNum].Distance = unit;
                }
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Gets port reference extension in distance
        /// </summary>
        public void GetRefPlaneExtensionInDistanceScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            var refPortNumber = int.Parse(d.DataString);
            var portNum = GetPortNumber(refPortNumber, ref status);
            if (status == eStatus.OK)
            {
                // The stored distance text is converted by MKSParseWithAppropDecimalAndTerminator
                // into the response characters.
                _package.Response = TmUtilities.MKSParseWithAppropDecimalAndTerminator(ReferencePlaneView.ReferencePorts[(int)portNum].Distance).ToCharArray();;
                // The log shows the stored distance text plus _numeric.DistanceUnit, not the
                // converted response string.
                _msgDisplay.DisplayQueryInMessageLog(this.GetHeader() + d.DataString,
                    ReferencePlaneView.ReferencePorts[(int)portNum].Distance + _numeric.DistanceUnit);
            }
            else
            {
                // On a bad port only the response is set to the status name; this branch writes no
                // log entry.
                _package.Response = status.ToString().ToCharArray();
            }
        }

        /// <summary>
        /// Sets port reference extension in time
        /// </summary>
        public void SetRefPlaneExtensionInTimeScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            var refPortNumber = int.Parse(d.DataString);
            var portNum = GetPortNumber(refPortNumber, ref status);
            if (status == eStatus.OK)
            {
                // The time terminator is checked only after the port number passes, and the port's
                // Time changes only when both checks succeed.
                string time = CheckForTimeTerminator(d, ref status);
                if (status == eStatus.OK)
                {
                    // Setting a time sets IsRefExtensionInTime to true, the opposite of the
                    // distance setter.
                    ReferencePlaneView.IsRefExtensionInTime = true;
                    ReferencePlaneView.ReferencePorts[(int)portNum].Time = CommandHelper.ToViewString(d.DataString, time);
                }
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Gets port reference extension in time
        /// </summary>
        public void GetRefPlaneExtensionInTimeScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            var refPortNumber = int.Parse(d.DataString);
            var portNumber = GetPortNumber(refPortNumber, ref status);
            if (status == eStatus.OK)
            {
                // Same conversion as the distance query, applied to the port's stored Time text.
                _package.Response = TmUtilities.MKSParseWithAppropDecimalAndTerminator(
                                        ReferencePlaneView.ReferencePorts[(int)portNumber].Time).ToCharArray(); ;

                _msgDisplay.DisplayQueryInMessageLog(this.GetHeader() + d.DataString,
                    ReferencePlaneView.ReferencePorts[(int) portNumber].Time + _numeric.TimeUnit);
            }
            else
            {
                // Unlike the distance query, a bad port here is also logged, with the status name
                // as the reply.
                _package.Response = status.ToString().ToCharArray();
                _msgDisplay.DisplayQueryInMessageLog(this.GetHeader() + d.DataString, status.ToString());
            }
        }

        /// <summary>
        /// Sets port reference extension loss
        /// </summary>
        public void SetRefPlaneExtensionLossScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            var refPortNumber = int.Parse(d.DataString);
            var portNum = GetPortNumber(refPortNumber, ref status);
            if (status == eStatus.OK)
            {
                // The loss must carry a valid power terminator, and the text is rebuilt with
                // ToViewString before it is stored on the port.
                string power = CheckForPowerTerminator(d, ref status);
                if (status == eStatus.OK)
                {
                    // Setting loss does not touch IsRefExtensionInTime, so it applies in either
                    // extension mode.
                    ReferencePlaneView.ReferencePorts[(int)portNum].Loss = CommandHelper.ToViewString(d.DataString, power);
                }
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Gets port reference extension loss
        /// </summary>
        public void GetRefPlaneExtensionLossScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            var refPortNumber = int.Parse(d.DataString);
            var portNum = GetPortNumber(refPortNumber, ref status);
            // A bad port returns at once with the status name as the response; neither path of
            // this query writes a log entry.
            if (status != eStatus.OK)
            {
                _package.Response = (status.ToString().ToCharArray());
                return;
            }

            // The stored loss text is parsed as a power level and written with the invariant
            // culture, so the decimal separator is always a period whatever the system locale.
            _package.Response = TmUtilities.MSKParse(
                    ReferencePlaneView.ReferencePorts[(int)portNum].Loss, 
                    TerminatorType.PowerLevel).ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Executes automatic reference plane extension calculation
        /// </summary>
        public void DoAutoRefPlaneExtCalScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // The trace number is 1-based and must lie between VnaConfigurable.MinNumTraces and
            // the number of displayed traces, inclusive.
            int traceNum = int.Parse(d.DataString);

            // For example, with 2 traces displayed, 3 is rejected; any number below MinNumTraces
            // is rejected as well.
            if (traceNum > VnaView.LiveTraces.NumOfDisplayTraces || traceNum < VnaConfigurable.MinNumTraces)
            {
                status = eStatus.DataOutOfRangeError;
            }
            else
            {
                // The automatic extension runs on the trace taken from LiveTraces with a 0-based
                // position, so trace 1 selects position 0.
                ReferencePlaneView.AutoRefPlaneExtension(VnaView.LiveTraces.Traces.Select(traceNum - 1));
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion // REFERENCE PLANE

        #region POWER LEVEL (SOURCE POWER*)

        public void SourcePowerScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // The power level is written to ViewSweep.SourcePower even when the parser reports an
            // error; status only controls the error display.
            ViewSweep.SourcePower = CommandHelper.ToPowerLevel(d.DataString, ref status);

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion //POWER LEVEL (SOURCE POWER*)

        #region  TIME DOMAIN - START TIME

        public void StartTimeScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // The variable holds the time terminator returned by CheckForTimeTerminator, which
            // ToViewString recombines with the number below.
            var FrequencyIndex = CheckForTimeTerminator(d, ref status);

            if (status == eStatus.OK)
            {
                // The start time is stored on ViewDist as text with its terminator.
                ViewDist.StartTime = CommandHelper.ToViewString(d.DataString, FrequencyIndex);
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Query that reads the start time through the IDistance view of TimeDomainView and returns
        /// it converted by MKSParseWithAppropDecimalAndTerminator; no log entry is written.
        /// </summary>
        public void GetStartTimeProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            //Gets the start time 
            if (status != eStatus.OK)
                _package.Response = (status.ToString().ToCharArray());
            else
            {
                // The cast to IDistance is what exposes StartTime on TimeDomainView here.
                _package.Response =
                    TmUtilities.MKSParseWithAppropDecimalAndTerminator(( (IDistance) TimeDomainView).StartTime).ToCharArray();
            }
        }

        #endregion //TIME DOMAIN - START TIME

        #region TIME DOMAIN - RANGE

        /// <summary>
        /// Gets the Stop Time of Trace in Time domain
        /// </summary>
        public void GetStopTimeProc(cProgramData d)
        {
            // Companion of GetStartTimeProc that returns StopTime through the same IDistance cast
            // and conversion.
            eStatus status = eStatus.OK;
            //Gets the stop time 
            if (status != eStatus.OK)
                _package.Response = (status.ToString().ToCharArray());
            else
            {
                _package.Response =
                    TmUtilities.MKSParseWithAppropDecimalAndTerminator(((IDistance)TimeDomainView).StopTime).ToCharArray();
            }
        }

        #endregion //TIME DOMAIN - RANGE

        #region SWEEP TIME

        /// <summary>
        /// Measures the average sweep time in milliseconds over the requested number of sweeps.
        /// </summary>
        public void MeasSweepTimeScpiProc(cProgramData d)
        {
            // int.Parse throws on non-integer text, so an invalid count fails before anything is
            // measured.
            int sweepCount = int.Parse(d.DataString);
            // The count is clamped to 1 through 30 rather than rejected. For example, 0 becomes 1
            // and 50 becomes 30, and the lower bound also keeps the later division from dividing
            // by zero.
            if (sweepCount < 1)
            {
                sweepCount = 1;
            }
            else if (sweepCount > 30)
            {
                sweepCount = 30;
            }

            // The update handler is attached only for the length of the measuring loop and is
            // detached after it.
            VnaView.SweepTimeInMilliSecondsUpdatedEvent += VnaView_SweepTimeInMilliSecondsUpdatedEvent;

            long sweepTime = 0;
            for (int i = 0; i < sweepCount; i++)
            {
                // Each pass waits on _sweepComplete for at most 300000 ms, which is five minutes,
                // before reading the sweep time.
                _sweepComplete.WaitOne(300000, false);
                // Times are summed in a long. For example, sweeps of 100, 110 and 121 ms give 331.
                sweepTime += VnaView.GetSweepTimeInMilliSeconds();
            }

            VnaView.SweepTimeInMilliSecondsUpdatedEvent -= VnaView_SweepTimeInMilliSecondsUpdatedEvent;
            // Reset returns the wait handle to the non-signalled state, so the next measurement
            // starts waiting again.
            _sweepComplete.Reset();
            // Integer division truncates the average: 331 ms over 3 sweeps gives 110, not 110.33.
            sweepTime /= sweepCount;

            // The average is sent in milliseconds as invariant-culture integer text.
            _package.Response = sweepTime.ToString(CultureInfo.InvariantCulture).ToCharArray();

            _msgDisplay.DisplayQueryInMessageLog(this.GetHeader(), new string(_package.Response));
        }

        #endregion //SWEEP TIME

        #region FACTORY CALIBRATION
        public void RfPortCalibrationStatusScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // Only 1 and 0 are accepted, giving ON and OFF; Int32.Parse throws before the switch
            // on non-integer text, and any other integer is a range error.
            switch (Int32.Parse(d.DataString))
            {
                case 1:
                    VnaView.RFCal.ReadyCalStatus = CoreGuiEnum.OnOffStatus.ON;
                    break;
                case 0:
                    VnaView.RFCal.ReadyCalStatus = CoreGuiEnum.OnOffStatus.OFF;
                    break;
                default:
                    status = eStatus.DataOutOfRangeError;
                    break;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        public void RfPortCalibrationScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;

            // The raw port number is checked by GetPortNumber before any calibration is started.
            var portNo = GetPortNumber(int.Parse(d.DataString), ref status);

            if (status == eStatus.OK)
            {
                // Power calibration starts on the port value that GetPortNumber returns, and only
                // when the port was accepted.
                ViewDiagnostics.PowerCal.StartCalibration(portNo);
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        #endregion // FACTORY CALIBRATION

        #region FACTORY CAL FREQ SWEEP
        public void FrequencySweepStatusScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // CheckForOnOff turns the on or off text into a bool, and the factory frequency sweep
            // flag changes only on a good parse.
            bool res = CheckForOnOff(d, ref status);

            if (status == eStatus.OK)
            {
                ViewDiagnostics.FactoryFreqSweepEnabled = res;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        public void DiscreteFreqSweepStatusScpiProc(cProgramData d)
        {
            eStatus status = eStatus.OK;
            // Same on or off parse as the factory sweep command, applied to the discrete sweep
            // enable flag.
            bool res = CheckForOnOff(d, ref status);

            if (status == eStatus.OK)
            {
                ViewDiagnostics.DiscreteFreqSweepEnabled = res;
            }

            if (status != eStatus.OK)
                _msgDisplay.DisplayCommandErrorToUser(this.GetHeader() + d.DataString, status);

            _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
        }

        /// <summary>
        /// Discrete sweep state stored by Set_SensEnhDiscreteFreqSweepDataScpiProc and applied only
        /// when DiscreteFreqSweepDataScpiProc loads a non-empty list. It starts false, so a list
        /// sent before any state command leaves discrete sweep disabled.
        /// </summary>
        private bool discreteSweepState = false;

        /// <summary>
        /// Sets the discrete sweep state applied when a discrete frequency list is loaded
        /// </summary>
        public void Set_SensEnhDiscreteFreqSweepDataScpiProc(cProgramData d)
        {
            // The on or off value is only remembered here; ViewDiagnostics is not changed until a
            // frequency list arrives.
            eStatus status = eStatus.OK;
            bool currectDiscreetSweepState = CheckForOnOff(d, ref status);

            if (status == eStatus.OK)
            {
                // Overwrites the previous remembered state, so the last state command before a
                // list load wins.
                discreteSweepState = currectDiscreetSweepState;
                _msgDisplay.DisplayCommandInMessageLog(this.GetHeader() + d.DataString);
            }
            else
            {
                // A failed parse is logged through the query log with the status name, and the
                // remembered state is left as it was.
                _msgDisplay.DisplayQueryInMessageLog(this.GetHeader() + d.DataString, status.ToString());
            }
        }

        /// <summary>
        /// Allows a user to save hard coded values into a discreet sweep list
        /// </summary>
        public void DiscreteFreqSweepDataScpiProc(cProgramData d)
        {
            // Parses a block of frequencies separated by commas, each a number with an optional
            // unit after a space, into doubles.
            var dataList = new List<double>();

            // An empty block disables discrete sweep at once and leaves the stored frequency list
            // untouched.
            if (d.DataBlock.Count == 0)
            {
                //no data
                ViewDiagnostics.DiscreteFreqSweepEnabled = false;
                return;
            }

            // Characters of the current entry build up here. A space is stored as a comma, so "1
            // GHZ" becomes "1,GHZ" before it is parsed.
            string singleFreq = string.Empty;

            // The loop walks only the Count characters starting at Offset, so bytes of the backing
            // array outside that window are ignored.
            for (int i = d.DataBlock.Offset; i < (d.DataBlock.Count + d.DataBlock.Offset); i++)
            {
                char c = d.DataBlock.Array[i];
                switch (c)
                {
                    //these are eol characters...we ignore them
                    case '\0':
                    // Null and newline characters are skipped wherever they appear, so a
                    // terminated block parses the same as an unterminated one.
                    case '\n':
                        continue;
                    // A real comma ends an entry. For example, "1 GHZ, 2 GHZ" yields "1,GHZ" and
                    // then ",2,GHZ", because the space after the comma was stored as a comma.
                    case ',':
                        //remove the leading comma, if there is one
                        singleFreq = singleFreq.TrimStart(new Char[1] { ',' });

                        //remove any trailing commas
                        singleFreq = singleFreq.TrimEnd(new Char[1] { ',' });

                        // After trimming, an inner comma means a unit followed the number, so
                        // MSKParse scales "1,GHZ" as a frequency. For example, "5 ," becomes "5,,"
                        // and trims to "5", which is read as plain hertz.
                        if (singleFreq.Contains(","))
                        {
                            //we have a comma....so we found a speparator between freq and unit
                            dataList.Add(TmUtilities.MSKParse(singleFreq, TerminatorType.Frequency));
                        }
                        else
                        {
                            //No Comma between frequency and unit, so the default must be HZ frequency as the unit
                            dataList.Add(Convert.ToDouble(singleFreq, CultureInfo.InvariantCulture.NumberFormat));
                        }

                        // Clearing the buffer keeps text from the finished entry out of the next
                        // one.
                        singleFreq = string.Empty;
                        continue;
                    // The space is stored as a comma so the unit check above can use one separator
                    // for both forms.
                    case ' ':
                        //a blank separates the frequency from its unit
                        singleFreq = singleFreq + ',';
                        continue;
                }

                // Any other character, digits and unit letters alike, is appended unchanged.
                singleFreq = singleFreq + c;
            }

            // The last entry has no comma after it, so it is parsed here using the same trimming
            // and unit rules as inside the loop.
            if (!string.IsNullOrEmpty(singleFreq))
            {
                //remove the leading comma, if there is one
                singleFreq = singleFreq.TrimStart(new Char[1] { ',' });

                //remove any trailing commas
                singleFreq = singleFreq.TrimEnd(new Char[1] { ',' });

                if (singleFreq.Contains(","))
                {
                    //we have a comma....so we found a speparator between freq and unit
                    dataList.Add(TmUtilities.MSKParse(singleFreq, TerminatorType.Frequency));
                }
                else
                {
                    //No Comma between frequency and unit, so the default must be HZ frequency as the unit
                    dataList.Add(Convert.ToDouble(singleFreq, CultureInfo.InvariantCulture.NumberFormat));
                }
            }

            // Only a non-empty list replaces ViewDiagnostics.DiscreteFrequencyList, and only then
            // is the remembered discreteSweepState applied.
            if (dataList.Count > 0)
            {
                // The list keeps the order the frequencies were sent in; nothing here sorts it or
                // removes duplicates.
                ViewDiagnostics.DiscreteFrequencyList = dataList;
                //Set the status of discreet sweep method.
                ViewDiagnostics.DiscreteFreqSweepEnabled = discreteSweepState;
            }
        }

        #endregion //FACTORY CAL FREQ SWEEP
    }
}
