/*
 * Answers SCPI queries and applies SCPI settings for the time-domain view, the VVM measurement
 * view and the active or numbered trace's limit lines. Queries read view properties and return the
 * reply as a char array. Setters take a cProgramData whose DataString holds the argument. The
 * nested command classes keep a Device back-reference plus a status field that the Device helpers
 * update by ref, and each setter writes to the view only while that status stays None. Segment
 * edits go through the controller's SampleLimitSegment and EditLimitSegment. A new segment is
 * filled field by field and added only by CompleteNewSegment.
 */
namespace ZENDARO.VnaApp.SCPI
{
    using ZENDARO.Common;
    using static ZENDARO.Common.Terminator;
    using ZENDARO.Common.Utilities;
    using ZENDARO.CommonApp;
    using ZENDARO.CommonApp.SCPI.Commands;
    using ZENDARO.CommonApp.SCPI.Parser;
    using ZENDARO.SCPI.Handler;
    using ZENDARO.Vna;
    using ZENDARO.Vna.Extensions;
    using ZENDARO.Vna.View;
    using ZENDARO.Vna.View.VVM;
    using ZENDARO.VnaGui.View;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using VnaEnum = ZENDARO.VnaApp.VnaEnum;
    using VnaGuiEnum = ZENDARO.VnaGui.View.GuiEnum;

    /// <summary>
    /// cVnaDeviceFunctions class
    /// </summary>
    public partial class cVnaDeviceFunctions
    {
        /// <summary>
        /// Takes the parsed program data and does nothing with it, so it fits any slot that needs a
        /// handler of this signature but no action.
        /// </summary>
        private static void DoNothing(cProgramData d)
        {
        }

        private char[] GetAutoOnQuery()
        {
            // Returns the time-domain AutoOn setting through CommandHelper.ToQueryForm, the same
            // conversion the limit on/off queries below use for their replies.
            return CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(this.TimeDomainView.AutoOn);
        }

        /// <summary>
        /// Builds a comma-separated list from TimeDomainView.TimeList. For example, entries 2.5e-9
        /// and 1.23456789e-8 become "2.5,12.3457" before the header is added.
        /// </summary>
        private char[] GetTimeListQuery()
        {
            var distanceString = new StringBuilder();
            foreach (var distance in TimeDomainView.TimeList)
            {
                // Each entry is multiplied by 1e9 before formatting, so the reply is in units a
                // billion times smaller than the stored values.
                var nsValue = distance * 1e9;
                // The "0.####" pattern keeps at most four decimals and drops trailing zeros, so
                // 12.3456789 gives "12.3457" and 3.0 gives "3". The invariant culture keeps the
                // decimal point a '.' on every locale, which matters because ',' is the list
                // separator.
                var distanceStr = string.Format(CultureInfo.InvariantCulture, "{0:0.####}", nsValue);
                distanceString.Append(distanceStr.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",");
            }

            var returnString = distanceString.ToString();
            // An empty TimeList leaves an empty string. Without this guard, Remove would be called
            // with index -1 and throw ArgumentOutOfRangeException.
            if (!string.IsNullOrEmpty(returnString))
            {
                // Drops the single trailing comma added after the last entry.
                returnString = returnString.Remove(returnString.Length - 1, 1);
            }

            // The joined list goes through AddHeaderToFormattedData, so the reply carries that
            // header, including when the list is empty.
            return AddHeaderToFormattedData(returnString).ToCharArray();
        }

        /// <summary>
        /// GetDTFAidInfo is called first and its return value is discarded, so only any effect it
        /// has on the view matters before TMax is read. GetTResolutionQuery below follows the same
        /// order.
        /// </summary>
        private char[] GetTMaxQuery()
        {
            ((IDistance)TimeDomainView).GetDTFAidInfo();

            // TMax is passed to MKSParseWithAppropDecimalAndTerminator and the resulting string
            // becomes the reply.
            return TmUtilities.MKSParseWithAppropDecimalAndTerminator(TimeDomainView.TMax).ToCharArray();
        }

        private char[] GetTResolutionQuery()
        {
            ((IDistance)TimeDomainView).GetDTFAidInfo();

            return TmUtilities.MKSParseWithAppropDecimalAndTerminator(TimeDomainView.TResolution).ToCharArray();
        }

        private char[] GetCwFrequencyQuery()
        {
            // The CW frequency view string is parsed into a number using the freqTerminator unit,
            // so any unit suffix in the view string is resolved into a plain numeric value.
            var tempDoubleVal = TmUtilities.MSKParse(VVMView.Frequency.CWFreq, freqTerminator);
            // Invariant culture keeps a '.' decimal separator in the reply regardless of the
            // machine's regional settings.
            var tempString = tempDoubleVal.ToString(CultureInfo.InvariantCulture);
            return tempString.ToCharArray();
        }

        /// <summary>
        /// Maps the VVM measurement format to its SCPI mnemonic: LogMagAndPhase to LMP,
        /// LinMagAndPhase to LNMP, VSWR to VSWR and Impedance to IMP.
        /// </summary>
        private char[] GetMeasurementFormatQuery()
        {
            switch (VVMView.Measurement.MeasurementFormat)
            {
                case VnaGuiEnum.MeasurementFormat.LogMagAndPhase:
                    return "LMP".ToCharArray();
                case VnaGuiEnum.MeasurementFormat.LinMagAndPhase:
                    return "LNMP".ToCharArray();
                case VnaGuiEnum.MeasurementFormat.VSWR:
                    return "VSWR".ToCharArray();
                case VnaGuiEnum.MeasurementFormat.Impedance:
                    return "IMP".ToCharArray();
                default:
                    // Any other format returns the enum name "ExecutionError" as the reply text.
                    // The status field is not set, so the caller receives this as ordinary data.
                    return cParser.eStatus.ExecutionError.ToString().ToCharArray();
            }
        }

        /// <summary>
        /// Maps the VVM measurement type to its mnemonic (REFL, TRAN, A/B, B/A). Unmatched values
        /// reply with the text "ExecutionError", the same as the format query.
        /// </summary>
        private char[] GetMeasurementTypeQuery()
        {
            switch (VVMView.Measurement.MeasurementType)
            {
                case VnaGuiEnum.VVMMeasurementType.Reflection:
                    return "REFL".ToCharArray();
                case VnaGuiEnum.VVMMeasurementType.Transmission:
                    return "TRAN".ToCharArray();
                case VnaGuiEnum.VVMMeasurementType.AOverB:
                    return "A/B".ToCharArray();
                case VnaGuiEnum.VVMMeasurementType.BOverA:
                    return "B/A".ToCharArray();
                default:
                    return cParser.eStatus.ExecutionError.ToString().ToCharArray();
            }
        }

        private void SaveReferenceCommand()
        {
            VVMView.Measurement.SaveReference();
        }

        private void ClearReferenceCommand()
        {
            VVMView.Measurement.ClearReference();
        }

        /// <summary>
        /// Reference data is always formatted as FinalAbsolute, whatever FinalDataType is currently
        /// selected.
        /// </summary>
        private char[] GetReferenceDataQuery()
        {
            return FormatData(VVMView.Measurement.ReferenceData, VVMDataType.FinalAbsolute).ToCharArray();
        }

        /// <summary>
        /// Relative gives "REL", Absolute gives "ABS", and any other DataType value gives the text
        /// "ExecutionError".
        /// </summary>
        private char[] GetFinalDataTypeQuery()
        {
            return VVMView.Measurement.FinalDataType == VnaGuiEnum.DataType.Relative ? "REL".ToCharArray() : VVMView.Measurement.FinalDataType == VnaGuiEnum.DataType.Absolute ? "ABS".ToCharArray() : cParser.eStatus.ExecutionError.ToString().ToCharArray();
        }

        private char[] GetFinalDataQuery()
        {
            VVMDataType type;
            // Relative selects FinalRelative, and every other value, not only Absolute, falls back
            // to FinalAbsolute. The final-data query therefore always formats something, even
            // where GetFinalDataTypeQuery would reply "ExecutionError".
            type = VVMView.Measurement.FinalDataType == VnaGuiEnum.DataType.Relative ? VVMDataType.FinalRelative : VVMDataType.FinalAbsolute;
            return FormatData(VVMView.Measurement.FinalData, type).ToCharArray();
        }

        private char[] GetReadoutResolutionQuery()
        {
            // Uses the parameterless ToString, unlike the invariant-culture conversions used
            // elsewhere in this file. GetRefImpedanceQuery below does the same.
            return VVMView.Amplitude.ReadoutResolution.ToString().ToCharArray();
        }

        private char[] GetRefImpedanceQuery()
        {
            return VVMView.Amplitude.RefImpedance.ToString().ToCharArray();
        }

        /// <summary>
        /// The reply is "TABL" when the table view is on and "CW" otherwise.
        /// </summary>
        private char[] GetTableViewQuery()
        {
            return VVMView.Measurement.IsTableViewOn ? "TABL".ToCharArray() : "CW".ToCharArray();
        }

        /// <summary>
        /// Writes every stored VVM measurement to the file path given in d.DataString. Each
        /// measurement becomes one line of the form
        /// "MeasurementN&lt;TAB&gt;absolute&lt;TAB&gt;relative". With no stored measurements, an
        /// empty file is still created.
        /// </summary>
        private void ExportStoredMeasurements(cProgramData d)
        {
            var fileInfo = string.Empty;

            for (var i = 0; i < VVMView.Measurement.StoredMeasurements.Count; i++)
            {
                // The label index is one-based, so the first stored entry is written as
                // "Measurement1".
                var j = i + 1;
                // Both columns come from the same stored entry, formatted once as FinalAbsolute
                // and once as FinalRelative with units attached.
                var fileString = string.Format("{0}\t{1}\t{2}", "Measurement" + j, FormatDataWithUnit(VVMView.Measurement.StoredMeasurements[i], VVMDataType.FinalAbsolute), FormatDataWithUnit(VVMView.Measurement.StoredMeasurements[i], VVMDataType.FinalRelative));
                fileInfo = fileInfo + fileString + Environment.NewLine;
            }

            var info = fileInfo.ToCharArray();
            // The text is encoded with Windows code page 1252, so the file bytes do not depend on
            // the platform's default encoding.
            var saveFileAsBytes = Encoding.GetEncoding(1252).GetBytes(info, 0, info.Length);

            // FileMode.Create truncates an existing file or creates a new one. The using block
            // disposes the stream even if Write throws.
            using (var stream = new FileStream(d.DataString, FileMode.Create, FileAccess.ReadWrite))
            {
                stream.Write(saveFileAsBytes, 0, saveFileAsBytes.Length);
            }
        }

        private char[] GetProcessingTypeQuery()
        {
            // Lowpass replies "LPAS", and every other response type replies "BPAS".
            return TimeDomainView.ProcessingType == VnaEnum.TDResponseType.Lowpass ? "LPAS".ToCharArray() : "BPAS".ToCharArray();
        }

        #region LimitTestSingleCommands Code
        /// <summary>
        /// Handles the on/off state of the active trace's currently selected limit line. isClassic
        /// decides whether the controller is cast to ILimitLineClassic or ILimitLineAdvanced. If
        /// the flag does not match the controller's actual type, the cast throws
        /// InvalidCastException.
        /// </summary>
        private class ActiveLimitStateCommand
        {
            /// <summary>
            /// CheckForOnOff writes into this field by ref. Any value other than None stops the
            /// setter before the view changes, and that value remains in the field after the call.
            /// </summary>
            public CommonApp.SCPI.Parser.cParser.eStatus status;

            public bool isClassic;

            public cVnaDeviceFunctions Device;

            public char[] QueryLimitState()
            {
                // In advanced mode the reply follows ActiveLimit: Upper reports UpperIsOn, and any
                // other limit reports LowerIsOn. In classic mode the single IsOn flag is reported.
                return !this.isClassic ? this.Device.ViewActiveTrace.LimitLineController.ActiveLimit == VnaEnum.LimitTestType.Upper ? CommandHelper.ToQueryForm(((ILimitLineAdvanced)this.Device.ViewActiveTrace.LimitLineController).UpperIsOn) : CommandHelper.ToQueryForm(((ILimitLineAdvanced)this.Device.ViewActiveTrace.LimitLineController).LowerIsOn) : CommandHelper.ToQueryForm(((ILimitLineClassic)this.Device.ViewActiveTrace.LimitLineController).IsOn);
            }

            public void SetLimitState(cProgramData d)
            {
                // Parses the on/off argument first, so malformed input never reaches either branch
                // below.
                var check = this.Device.CheckForOnOff(d, ref this.status);
                if (this.status != CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    return;
                }

                // Classic mode sets IsOn directly. Advanced mode hands the parsed value to
                // SetSingleLimitStateInAdvanceMode, which decides which limit it applies to.
                if (this.isClassic)
                {
                    ((ILimitLineClassic)this.Device.ViewActiveTrace.LimitLineController).IsOn = CommandHelper.ToOnOffStatus(check);
                }
                else
                {
                    this.Device.SetSingleLimitStateInAdvanceMode(check);
                }
            }

            /// <summary>
            /// Runs the same parse-then-write steps as SetLimitState on the same controller.
            /// </summary>
            public void ApplyLimitState(cProgramData d)
            {
                var check = this.Device.CheckForOnOff(d, ref this.status);
                if (this.status != CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    return;
                }

                if (this.isClassic)
                {
                    ((ILimitLineClassic)this.Device.ViewActiveTrace.LimitLineController).IsOn = CommandHelper.ToOnOffStatus(check);
                }
                else
                {
                    this.Device.SetSingleLimitStateInAdvanceMode(check);
                }
            }
        }

        /// <summary>
        /// Selects or reports which limit, upper or lower, is active on the active trace. The
        /// numeric form is 0 for upper and 1 for lower.
        /// </summary>
        private class ActiveLimitTypeCommand
        {
            public CommonApp.SCPI.Parser.cParser.eStatus status;

            public bool isClassic;

            public cVnaDeviceFunctions Device;

            public char[] QueryLimitType()
            {
                // In advanced mode the reply is "0" for Upper and "1" for any other active limit.
                // Classic mode has no selectable limit and replies with the text "ExecutionError".
                return !this.isClassic ? this.Device.ViewActiveTrace.LimitLineController.ActiveLimit == VnaEnum.LimitTestType.Upper ? "0".ToCharArray() : "1".ToCharArray() : CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError.ToString().ToCharArray();
            }

            public void SetLimitType(cProgramData d)
            {
                // In classic mode status is preset to ExecutionError before parsing. The write
                // below happens only if status reads None after ToInt.
                if (this.isClassic)
                {
                    this.status = CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
                }

                // ToInt reports parse failures through the same status field, which the check
                // below then tests.
                var limitIndex = CommandHelper.ToInt(d.DataString, ref this.status);
                if (this.status != CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    return;
                }

                // Only 0 selects Upper. Any other integer, such as 1, 5 or -1, selects Lower.
                this.Device.ViewActiveTrace.LimitLineController.ActiveLimit = limitIndex == 0 ? VnaEnum.LimitTestType.Upper : VnaEnum.LimitTestType.Lower;
            }
        }

        #endregion

        #region LimitStatusCommand Code
        /// <summary>
        /// Addresses the trace numbered traceNum instead of the active trace. The number is
        /// validated with CheckTraceNumber before GetTrace is called. The controller is always cast
        /// to ILimitLineAdvanced, with no classic-mode branch.
        /// </summary>
        private class TraceUpperLimitCommand
        {
            public CommonApp.SCPI.Parser.cParser.eStatus status;

            public int traceNum;

            public cVnaDeviceFunctions Device;

            /// <summary>
            /// Query Message to show Limit Test Status
            /// </summary>
            public char[] QueryUpperLimitOn()
            {
                // Validation runs on every call, so a traceNum that was valid earlier is checked
                // again against the current traces.
                this.Device.CheckTraceNumber(this.traceNum, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    var trace = this.Device.GetTrace(this.traceNum);
                    return CommandHelper.ToQueryForm(((ILimitLineAdvanced)trace.LimitLineController).UpperIsOn);
                }

                // On an invalid trace number, the reply is the status enum's name rather than a
                // query value.
                return this.status.ToString().ToCharArray();
            }

            /// <summary>
            /// Two checks must both leave status at None before UpperIsOn changes: first the trace
            /// number, then the on/off argument.
            /// </summary>
            public void SetUpperLimitOn(cProgramData d)
            {
                this.Device.CheckTraceNumber(this.traceNum, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    var trace = this.Device.GetTrace(this.traceNum);
                    // The trace is looked up before the argument is parsed. A bad argument
                    // therefore leaves the trace untouched even though it was already resolved.
                    var check = this.Device.CheckForOnOff(d, ref this.status);
                    if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                    {
                        ((ILimitLineAdvanced)trace.LimitLineController).UpperIsOn = CommandHelper.ToOnOffStatus(check);
                    }
                }
            }

            /// <summary>
            /// Performs exactly the same checks and write as SetUpperLimitOn.
            /// </summary>
            public void ApplyUpperLimitOn(cProgramData d)
            {
                this.Device.CheckTraceNumber(this.traceNum, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    var trace = this.Device.GetTrace(this.traceNum);

                    var check = this.Device.CheckForOnOff(d, ref this.status);
                    if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                    {
                        ((ILimitLineAdvanced)trace.LimitLineController).UpperIsOn = CommandHelper.ToOnOffStatus(check);
                    }
                }
            }
        }

        /// <summary>
        /// The lower-limit counterpart of TraceUpperLimitCommand. It follows the same
        /// validate-trace, parse and write order but acts on LowerIsOn.
        /// </summary>
        private class TraceLowerLimitCommand
        {
            public CommonApp.SCPI.Parser.cParser.eStatus status;

            public int traceNum;

            public cVnaDeviceFunctions Device;

            /// <summary>
            /// Replies with the numbered trace's LowerIsOn in query form, or with the status name
            /// when the trace number fails validation.
            /// </summary>
            public char[] QueryLowerLimitOn()
            {
                this.Device.CheckTraceNumber(this.traceNum, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    var trace = this.Device.GetTrace(this.traceNum);
                    return CommandHelper.ToQueryForm(((ILimitLineAdvanced)trace.LimitLineController).LowerIsOn);
                }

                return this.status.ToString().ToCharArray();
            }

            /// <summary>
            /// Writes LowerIsOn only when both the trace-number check and the on/off parse leave
            /// status at None. ApplyLowerLimitOn below repeats these steps.
            /// </summary>
            public void SetLowerLimitOn(cProgramData d)
            {
                this.Device.CheckTraceNumber(this.traceNum, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    var trace = this.Device.GetTrace(this.traceNum);
                    var check = this.Device.CheckForOnOff(d, ref this.status);
                    if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                    {
                        ((ILimitLineAdvanced)trace.LimitLineController).LowerIsOn = CommandHelper.ToOnOffStatus(check);
                    }
                }
            }

            public void ApplyLowerLimitOn(cProgramData d)
            {
                this.Device.CheckTraceNumber(this.traceNum, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    var trace = this.Device.GetTrace(this.traceNum);

                    var check = this.Device.CheckForOnOff(d, ref this.status);
                    if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                    {
                        ((ILimitLineAdvanced)trace.LimitLineController).LowerIsOn = CommandHelper.ToOnOffStatus(check);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the alarm flag of the active trace's limit controller. HasAlarm is reached on the
        /// controller without a cast, so there is no classic/advanced branch here.
        /// </summary>
        private class LimitAlarmCommand
        {
            public CommonApp.SCPI.Parser.cParser.eStatus status;

            public cVnaDeviceFunctions Device;

            /// <summary>
            /// HasAlarm changes only when CheckForOnOff leaves status at None. ApplyAlarm below
            /// performs the identical write.
            /// </summary>
            public void SetAlarm(cProgramData d)
            {
                var check = this.Device.CheckForOnOff(d, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    this.Device.ViewActiveTrace.LimitLineController.HasAlarm = CommandHelper.ToOnOffStatus(check);
                }
            }

            public void ApplyAlarm(cProgramData d)
            {
                var check = this.Device.CheckForOnOff(d, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    this.Device.ViewActiveTrace.LimitLineController.HasAlarm = CommandHelper.ToOnOffStatus(check);
                }
            }
        }

        /// <summary>
        /// Sets whether the active trace's limit controller shows its message. Like the alarm
        /// command, it goes through the controller without a mode-specific cast.
        /// </summary>
        private class LimitMessageCommand
        {
            public CommonApp.SCPI.Parser.cParser.eStatus status;

            public cVnaDeviceFunctions Device;

            /// <summary>
            /// ShowMessage changes only after a successful on/off parse. ApplyShowMessage repeats
            /// the same steps.
            /// </summary>
            public void SetShowMessage(cProgramData d)
            {
                var check = this.Device.CheckForOnOff(d, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    this.Device.ViewActiveTrace.LimitLineController.ShowMessage = CommandHelper.ToOnOffStatus(check);
                }
            }

            public void ApplyShowMessage(cProgramData d)
            {
                var check = this.Device.CheckForOnOff(d, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    this.Device.ViewActiveTrace.LimitLineController.ShowMessage = CommandHelper.ToOnOffStatus(check);
                }
            }
        }

        #endregion

        #region LimtiTestSinglePointCommand Code
        /// <summary>
        /// Reads or writes the value of the active trace's limit. In classic mode that is the
        /// single limit value. In advanced mode it is the upper or lower offset chosen by
        /// ActiveLimit.
        /// </summary>
        private class LimitValueCommand
        {
            public CommonApp.SCPI.Parser.cParser.eStatus status;
            /// <summary>
            /// The unit used when a query turns the stored view string back into a number. Setters
            /// ignore it and use the unit entered with the argument.
            /// </summary>
            public TerminatorType scaleTerminator;
            public bool isClassic;

            public cVnaDeviceFunctions Device;

            /// <summary>
            /// Each branch parses the stored view string with scaleTerminator and formats the
            /// number in invariant culture, so the reply is a plain number without a unit.
            /// </summary>
            public char[] QueryLimitValue()
            {
                VnaEnum.ScaleTypeEnum amplitudeType;
                VnaEnum.LimitTestType newLimitTestType;
                /// Handle for Classic mode
                if (this.isClassic)
                {
                    var offset = TmUtilities.MSKParse(((ILimitLineClassic)this.Device.ViewActiveTrace.LimitLineController).SingleLimitValue, this.scaleTerminator);
                    return offset.ToString(CultureInfo.InvariantCulture).ToCharArray();
                }
                else
                {
                    amplitudeType = this.Device.ViewActiveTrace.AmplitudeCollection.ActiveAmplitude.AmplitudeType;
                    newLimitTestType = this.isClassic ? amplitudeType.ToClassicModeActiveLimitType() : this.Device.ViewActiveTrace.LimitLineController.ActiveLimit;
                    // In advanced mode, Upper reads UpperLimitOffset, and any other limit type
                    // reads LowerLimitOffset.
                    if (newLimitTestType == VnaEnum.LimitTestType.Upper)
                    {
                        var offset = TmUtilities.MSKParse(((ILimitLineAdvanced)this.Device.ViewActiveTrace.LimitLineController).UpperLimitOffset, this.scaleTerminator);
                        return offset.ToString(CultureInfo.InvariantCulture).ToCharArray();
                    }
                    else
                    {
                        return TmUtilities.MSKParse(((ILimitLineAdvanced)this.Device.ViewActiveTrace.LimitLineController).LowerLimitOffset, this.scaleTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray();
                    }
                }
            }

            public void SetLimitValue(cProgramData d)
            {
                 // CheckForScaleTerminator validates the argument and returns the unit it carries.
                 // ToViewString later combines DataString with that unit to produce the string
                 // stored in the view.
                 var enteredTerminator = this.Device.CheckForScaleTerminator(d, ref this.status); 
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                { 
                /// Handle for Classic mode
                 if (this.isClassic)
                 {
                     ((ILimitLineClassic)this.Device.ViewActiveTrace.LimitLineController).SingleLimitValue = CommandHelper.ToViewString(d.DataString, enteredTerminator);
                 } 
                else
                 {
                     var amplitudeType = this.Device.ViewActiveTrace.AmplitudeCollection.ActiveAmplitude.AmplitudeType;
                     var newLimitTestType = this.isClassic ? amplitudeType.ToClassicModeActiveLimitType() : this.Device.ViewActiveTrace.LimitLineController.ActiveLimit;
                     if (this.isClassic)
                     {
                         this.Device.ViewActiveTrace.LimitLineController.ActiveLimit = newLimitTestType;
                     }

                     // In advanced mode the offset written matches the active limit: Upper updates
                     // UpperLimitOffset, and anything else updates LowerLimitOffset.
                     if (newLimitTestType == VnaEnum.LimitTestType.Upper)
                     {
                        ((ILimitLineAdvanced)this.Device.ViewActiveTrace.LimitLineController).UpperLimitOffset = CommandHelper.ToViewString(d.DataString, enteredTerminator);
                     }
                     else
                     {
                        ((ILimitLineAdvanced)this.Device.ViewActiveTrace.LimitLineController).LowerLimitOffset = CommandHelper.ToViewString(d.DataString, enteredTerminator);
                     }
                 }
                }
            }
        }

        #endregion

        #region LimitTestStatusCommand Code
        /// <summary>
        /// Reads or writes the upper limit offset of the trace numbered traceNum. Queries parse the
        /// stored string with scaleTerminator, and sets convert the argument with the unit the user
        /// entered.
        /// </summary>
        private class TraceUpperOffsetCommand
        {
            public CommonApp.SCPI.Parser.cParser.eStatus status;
            /// <summary>
            /// Used only by QueryUpperOffset to turn the stored offset string into a number.
            /// </summary>
            public TerminatorType scaleTerminator;

            public int traceNum;

            public cVnaDeviceFunctions Device;

            public char[] QueryUpperOffset()
            {
                this.Device.CheckTraceNumber(this.traceNum, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    var trace = this.Device.GetTrace(this.traceNum);
                    var offset = TmUtilities.MSKParse(((ILimitLineAdvanced)trace.LimitLineController).UpperLimitOffset, this.scaleTerminator);
                    return offset.ToString(CultureInfo.InvariantCulture).ToCharArray();
                }

                return this.status.ToString().ToCharArray();
            }

            /// <summary>
            /// The trace number is validated first, then the argument's unit. Either failure leaves
            /// the offset unchanged.
            /// </summary>
            public void SetUpperOffset(cProgramData d)
            {
                this.Device.CheckTraceNumber(this.traceNum, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    var trace = this.Device.GetTrace(this.traceNum);
                    // This uses CheckForScaleTerminatorVna, not the CheckForScaleTerminator used
                    // by LimitValueCommand, so the two commands may accept different units.
                    var enteredTerminator = this.Device.CheckForScaleTerminatorVna(d, ref this.status);

                    if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                    {
                        ((ILimitLineAdvanced)trace.LimitLineController).UpperLimitOffset = CommandHelper.ToViewString(d.DataString, enteredTerminator);
                    }
                }
            }
        }

        /// <summary>
        /// The lower-offset counterpart of TraceUpperOffsetCommand, with the same validation order
        /// and the same unit handling.
        /// </summary>
        private class TraceLowerOffsetCommand
        {
            public CommonApp.SCPI.Parser.cParser.eStatus status;
            public TerminatorType scaleTerminator;

            public int traceNum;

            public cVnaDeviceFunctions Device;

            public char[] QueryLowerOffset()
            {
                this.Device.CheckTraceNumber(this.traceNum, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    var trace = this.Device.GetTrace(this.traceNum);
                    var offset = TmUtilities.MSKParse(((ILimitLineAdvanced)trace.LimitLineController).LowerLimitOffset, this.scaleTerminator);
                    return offset.ToString(CultureInfo.InvariantCulture).ToCharArray();
                }

                return this.status.ToString().ToCharArray();
            }

            /// <summary>
            /// LowerLimitOffset is written only after both the trace check and
            /// CheckForScaleTerminatorVna leave status at None.
            /// </summary>
            public void SetLowerOffset(cProgramData d)
            {
                this.Device.CheckTraceNumber(this.traceNum, ref this.status);
                if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                {
                    var trace = this.Device.GetTrace(this.traceNum);
                    var enteredTerminator = this.Device.CheckForScaleTerminatorVna(d, ref this.status);

                    if (this.status == CommonApp.SCPI.Parser.cParser.eStatus.None)
                    {
                        ((ILimitLineAdvanced)trace.LimitLineController).LowerLimitOffset = CommandHelper.ToViewString(d.DataString, enteredTerminator);
                    }
                }
            }
        }

        #endregion

        #region LimitDisplayCommand
        /// <summary>
        /// Reports or sets whether the active trace's limit line is segmented or single.
        /// </summary>
        private class LimitLineModeCommand
        {
            /// <summary>
            /// Only element 0 is used. The array must be non-null with at least one element, or
            /// SetLimitLineMode throws on indexing.
            /// </summary>
            public CommonApp.SCPI.Parser.cParser.eStatus[] status;
            public string stringMode;

            public cVnaDeviceFunctions Device;

            /// <summary>
            /// Segmented maps to "SEGM" and Single maps to "SING". The switch has no default case,
            /// so for any other mode stringMode keeps whatever it held before.
            /// </summary>
            public char[] QueryLimitLineMode()
            {
                switch (this.Device.ViewActiveTrace.LimitLineController.LimitLineMode)
                {
                    case VnaEnum.LimitLineMode.Segmented:
                        this.stringMode = "SEGM";
                        break;

                    case VnaEnum.LimitLineMode.Single:
                        this.stringMode = "SING";
                        break;
                }

                return this.stringMode.ToCharArray();
            }

            public void SetLimitLineMode(cProgramData d)
            {
                // The mode is parsed first. Its status is written to element 0 of the array.
                var mode = this.Device.CheckForLimitMode(d, ref this.status[0]);
                var viewLimitLine = this.Device.ViewActiveTrace.LimitLineController as ILimitLineAdvanced;
                // The mode is written only when parsing succeeded and the controller implements
                // ILimitLineAdvanced. For a classic controller, the "as" cast yields null, so
                // nothing changes and no error status is set.
                if (this.status[0] == CommonApp.SCPI.Parser.cParser.eStatus.None && viewLimitLine != null)
                {
                    this.Device.ViewActiveTrace.LimitLineController.LimitLineMode = mode;
                }
            }
        }

        /// <summary>
        /// Replies with the number of segments in limitLine, formatted in invariant culture.
        /// </summary>
        private class SegmentCountQuery
        {
            public IViewLimitLine limitLine;

            public char[] QuerySegmentCount()
            {
                return this.limitLine.Segments.Count.ToString(CultureInfo.InvariantCulture).ToCharArray();
            }
        }

        /// <summary>
        /// Reads or edits the starting Y value of one existing segment. The segment is found by
        /// limitIndex and type through GetLimitSegment.
        /// </summary>
        private class SegmentStartYCommand
        {
            public ILimitLineController limitController;
            public int limitIndex;

            public cVnaDeviceFunctions Device;
            public VnaEnum.LimitTestType type;

            /// <summary>
            /// Start.Y is returned through a plain invariant ToString. The X queries, by contrast,
            /// pass their value through the controller's terminator formatting.
            /// </summary>
            public char[] QuerySegmentStartY()
            {
                return this.limitController.GetLimitSegment(this.limitIndex, this.type).Start.Y.ToString(CultureInfo.InvariantCulture).ToCharArray();
            }

            public void SetSegmentStartY(cProgramData d)
            {
                var yTerminatorType = this.limitController.YTerminatorType;
                // The existing segment is fetched and passed to InitializedSampleLimitSegment
                // before SampleLimitSegment is read. The sample is therefore prepared from that
                // segment, and only StartY is replaced.
                var segment = this.limitController.GetLimitSegment(this.limitIndex, this.type);
                this.Device.InitializedSampleLimitSegment(this.limitController, segment, this.type, false, false);
                // Uses invariant number rules. "1.5" gives 1.5, "1,5" gives 15 because ',' is read
                // as a group separator, text that is not a number throws FormatException, and a
                // null string gives 0.
                var dataValue = Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat);
                // The number is turned back into a view string using the controller's Y unit
                // before being stored in the sample.
                var getString = TmUtilities.Format(dataValue, yTerminatorType);
                var sampleSegment = this.limitController.SampleLimitSegment;
                sampleSegment.StartY = getString;
                // The edited sample replaces the segment at limitIndex. The same index is used
                // that GetLimitSegment read from.
                this.limitController.EditLimitSegment(this.limitIndex, sampleSegment);
            }
        }

        private class SegmentStopYCommand
        {
            public ILimitLineController limitController;
            public int limitIndex;

            public cVnaDeviceFunctions Device;
            public VnaEnum.LimitTestType type;

            /// <summary>
            /// Replies with Stop.Y in invariant culture, mirroring QuerySegmentStartY.
            /// </summary>
            public char[] QuerySegmentStopY()
            {
                return this.limitController.GetLimitSegment(this.limitIndex, this.type).Stop.Y.ToString(CultureInfo.InvariantCulture).ToCharArray();
            }

            /// <summary>
            /// Follows the same fetch, initialize, parse, format and edit sequence as
            /// SetSegmentStartY, replacing only StopY.
            /// </summary>
            public void SetSegmentStopY(cProgramData d)
            {
                var yTerminatorType = this.limitController.YTerminatorType;
                var segment = this.limitController.GetLimitSegment(this.limitIndex, this.type);
                this.Device.InitializedSampleLimitSegment(this.limitController, segment, this.type, false, false);
                var dataValue = Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat);
                var getString = TmUtilities.Format(dataValue, yTerminatorType);
                var sampleSegment = this.limitController.SampleLimitSegment;
                sampleSegment.StopY = getString;
                this.limitController.EditLimitSegment(this.limitIndex, sampleSegment);
            }
        }

        private class SegmentStartXCommand
        {
            public ILimitLineController limitController;
            public int limitIndex;

            public cVnaDeviceFunctions Device;
            public VnaEnum.LimitTestType type;

            /// <summary>
            /// Start.X is formatted with the controller's X unit, and that string is then passed
            /// through MKSParseWithAppropDecimalAndTerminator to produce the reply.
            /// </summary>
            public char[] QuerySegmentStartX()
            {
                var limit = this.limitController.GetLimitSegment(this.limitIndex, this.type).Start;
                return TmUtilities.MKSParseWithAppropDecimalAndTerminator(TmUtilities.Format(limit.X, this.limitController.XTerminatorType)).ToCharArray();
            }

            /// <summary>
            /// Same sequence as the Y setters, but the value is formatted with XTerminatorType and
            /// stored in StartX.
            /// </summary>
            public void SetSegmentStartX(cProgramData d)
            {
                var xTerminatorType = this.limitController.XTerminatorType;
                var segment = this.limitController.GetLimitSegment(this.limitIndex, this.type);
                this.Device.InitializedSampleLimitSegment(this.limitController, segment, this.type, false, false);
                var dataValue = Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat);
                var getString = TmUtilities.Format(dataValue, xTerminatorType);
                var sampleSegment = this.limitController.SampleLimitSegment;
                sampleSegment.StartX = getString;
                this.limitController.EditLimitSegment(this.limitIndex, sampleSegment);
            }
        }

        /// <summary>
        /// The stop-X counterpart of SegmentStartXCommand. It acts on the segment's Stop point.
        /// </summary>
        private class SegmentStopXCommand
        {
            public ILimitLineController limitController;
            public int limitIndex;

            public cVnaDeviceFunctions Device;
            public VnaEnum.LimitTestType type;

            public char[] QuerySegmentStopX()
            {
                var limit = this.limitController.GetLimitSegment(this.limitIndex, this.type).Stop;
                return TmUtilities.MKSParseWithAppropDecimalAndTerminator(TmUtilities.Format(limit.X, this.limitController.XTerminatorType)).ToCharArray();
            }

            /// <summary>
            /// Replaces only StopX in the prepared sample, then writes it back at limitIndex
            /// through EditLimitSegment.
            /// </summary>
            public void SetSegmentStopX(cProgramData d)
            {
                var xTerminatorType = this.limitController.XTerminatorType;
                var segment = this.limitController.GetLimitSegment(this.limitIndex, this.type);
                this.Device.InitializedSampleLimitSegment(this.limitController, segment, this.type, false, false);
                var dataValue = Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat);
                var getString = TmUtilities.Format(dataValue, xTerminatorType);
                var sampleSegment = this.limitController.SampleLimitSegment;
                sampleSegment.StopX = getString;
                this.limitController.EditLimitSegment(this.limitIndex, sampleSegment);
            }
        }

        /// <summary>
        /// Builds a new segment across four calls. The three setters only fill fields of the held
        /// segment, and the segment reaches the controller only when CompleteNewSegment runs.
        /// </summary>
        private class NewSegmentCommand
        {
            public ILimitLineController limitController;
            public ISampleLimitSegment segment;

            public TerminatorType xTerminator;
            public TerminatorType yTerminator;

            public VnaEnum.LimitTestType type;

            /// <summary>
            /// X values stay double precision and are formatted with xTerminator.
            /// </summary>
            public void SetNewSegmentStartX(cProgramData d)
            {
                this.segment.StartX = TmUtilities.Format(Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat), this.xTerminator);
            }

            public void SetNewSegmentStopX(cProgramData d)
            {
                this.segment.StopX = TmUtilities.Format(Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat), this.xTerminator);
            }

            /// <summary>
            /// Y values are narrowed to float before formatting, keeping about seven significant
            /// digits. For example, -12.3456789 is held as roughly -12.345679.
            /// </summary>
            public void SetNewSegmentStartY(cProgramData d)
            {
                this.segment.StartY = TmUtilities.Format((float)Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat), this.yTerminator);
            }

            /// <summary>
            /// Sets StopY and LimitType, then adds the segment. Fields that earlier calls did not
            /// set go in with whatever value the held segment already had.
            /// </summary>
            public void CompleteNewSegment(cProgramData d)
            {
                this.segment.StopY = TmUtilities.Format((float)Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat), this.yTerminator);
                this.segment.LimitType = this.type;
                // The segment is added with the type assigned just above, so the caller's type
                // value decides which limit the segment belongs to.
                this.limitController.AddLimitSegment(this.segment);
            }
        }

        private partial class LimitSegmentEditor
        {
            public ILimitLineController limitController;
            public int limitIndex;

            public TerminatorType xTerminator;
            public TerminatorType yTerminator;

            public ISampleLimitSegment segment;
            public VnaEnum.LimitTestType type;

            /// <summary>
            /// Sets StartX on the held segment from the data string, using xTerminator. This setter
            /// does not call the controller.
            /// </summary>
            public void SetSampleStartX(cProgramData d)
            {
                this.segment.StartX = TmUtilities.Format(Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat), this.xTerminator);
            }

            /// <summary>
            /// Sets StopX the same way. The change stays in the held segment until something else
            /// writes that segment to a controller.
            /// </summary>
            public void SetSampleStopX(cProgramData d)
            {
                this.segment.StopX = TmUtilities.Format(Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat), this.xTerminator);
            }
        }
        #endregion
    }

}
