/*
 * Handles the SCPI commands that read and set limit-line values on the VNA: the test limit,
 * per-trace upper and lower Y offsets, the test result, preset, the line mode, segment counts and
 * segment start or stop Y. Each handler builds a command object whose query delegate reads a value
 * from a trace's limit line controller and returns it as invariant-culture text. Where a setting
 * form exists, a DecimalNumeric or Character import delegate writes the parsed parameter back to
 * the controller. A local status is passed by reference from the handler into the delegates and
 * then into Run, so a failure found while validating is reported in the return value. Segment Y
 * edits copy the existing segment into the controller's SampleLimitSegment, change one endpoint,
 * and hand it back through EditLimitSegment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.View;
using ZENDARO.Vna.Extensions;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        /// <summary>
        /// Reads or sets the limit value of the active trace. The application type is checked once
        /// per call: in classic mode SingleLimitValue is used; otherwise the controller's
        /// ActiveLimit chooses between the upper and lower offset.
        /// </summary>
        [cCommandString(":CALCulate:LIMit:VALue", "CAA|Vna")]
        public cParser.eStatus CALCulateAdvanceLIMitVALue(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            // The active trace's Y-axis unit is captured once here, before Run, and every query
            // conversion in this handler uses it.
            var scaleTerminator = VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            var isClassic = false;
            // isClassic decides which interface the controller is cast to below: ILimitLineClassic
            // or ILimitLineAdvanced. Each cast assumes the controller implements the interface
            // that matches the application type.
            if (VnaView.ApplicationType == CoreGuiEnum.ApplicationEnum.TRClassic)
            {
                isClassic = true;
            }
            var command = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        if (isClassic)
                        {
                            // The stored value is converted with MSKParse and the captured unit,
                            // then printed with the invariant culture, so the decimal separator is
                            // always '.'. For example, 2.5 becomes "2.5" even when the machine
                            // locale uses commas.
                            double singleLimit = ((ILimitLineClassic) ViewActiveTrace.LimitLineController).SingleLimitValue.MSKParse(scaleTerminator);
                            return singleLimit.ToString(CultureInfo.InvariantCulture).ToCharArray();
                        }
                        else
                        {
                            var scaleType = ViewActiveTrace.AmplitudeCollection.ActiveAmplitude.AmplitudeType;
                            // On this path the controller's ActiveLimit decides which offset is
                            // reported.
                            var limitType = isClassic ? scaleType.ToClassicModeActiveLimitType() : ViewActiveTrace.LimitLineController.ActiveLimit;
                            // Only Upper reads UpperLimitOffset; every other limit type falls
                            // through to LowerLimitOffset.
                            if (limitType == VnaEnum.LimitTestType.Upper)
                            {
                                double upperLimit = ((ILimitLineAdvanced) ViewActiveTrace.LimitLineController).UpperLimitOffset.MSKParse(scaleTerminator);
                                return upperLimit.ToString(CultureInfo.InvariantCulture).ToCharArray();
                            }
                            else
                            {
                                double lowerLimit = ((ILimitLineAdvanced) ViewActiveTrace.LimitLineController).LowerLimitOffset.MSKParse(scaleTerminator);
                                return lowerLimit.ToString(CultureInfo.InvariantCulture).ToCharArray();
                            }
                        }
                    }
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        // Only a DecimalNumeric parameter has a handler, so the setting form
                        // accepts a plain number with an optional unit suffix.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = d =>
                                {
                                    // The unit suffix is taken from the parameter, and status may
                                    // be set. Nothing is written unless status is still None, and
                                    // a failure set here is returned by Run.
                                    var terminator = CheckForScaleTerminator(d, ref status);
                                    if (status == cParser.eStatus.None)
                                    {
                                        // Classic mode stores the parameter text, converted with
                                        // the parsed terminator, as the single limit value.
                                        if (isClassic)
                                        {
                                            ((ILimitLineClassic) ViewActiveTrace.LimitLineController).SingleLimitValue = d.DataString.ToViewString(terminator);
                                        }
                                        else
                                        {
                                            var scaleType = ViewActiveTrace.AmplitudeCollection.ActiveAmplitude.AmplitudeType;
                                            // Same selection as the query, so a setting changes
                                            // the same offset that a query reports.
                                            var limitType = isClassic ? scaleType.ToClassicModeActiveLimitType() : ViewActiveTrace.LimitLineController.ActiveLimit;
                                            if (isClassic)
                                            {
                                                ViewActiveTrace.LimitLineController.ActiveLimit = limitType;
                                            }
                                            // An Upper active limit writes the upper offset; any
                                            // other value writes the lower one.
                                            if (limitType == VnaEnum.LimitTestType.Upper)
                                            {
                                                ((ILimitLineAdvanced) ViewActiveTrace.LimitLineController).UpperLimitOffset = d.DataString.ToViewString(terminator);
                                            }
                                            else
                                            {
                                                ((ILimitLineAdvanced) ViewActiveTrace.LimitLineController).LowerLimitOffset = d.DataString.ToViewString(terminator);
                                            }
                                        }
                                    }
                                }
                            }
                            }
                        }
                    }
                }
            };
            // Run gets status by reference, so errors set inside either delegate become this
            // method's result.
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Upper Y offset of a trace chosen by the numeric suffix. The query and setting forms both
        /// validate the trace number when they run.
        /// </summary>
        [cCommandString(":CALCulate#:LIMit:UPPer:Y", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitUPPerVALueVna(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var scaleTerminator = VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            // The first numeric suffix picks the trace. For example, ":CALC2:LIM:UPP:Y?" has the
            // suffix list [2] and targets trace 2, while ":CALC:LIM:UPP:Y?" has no suffix and
            // targets trace 1.
            var traceNum = (messageUnit.NumericSuffixList.Count == 0) ? 1 : messageUnit.NumericSuffixList[0];
            var command = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        CheckTraceNumber(traceNum, ref status);
                        if (status == cParser.eStatus.None)
                        {
                            var trace = GetTrace(traceNum);
                            // The offset is converted with the unit captured from the active trace
                            // at the start of the call, not with the addressed trace's own unit.
                            double y = ((ILimitLineAdvanced) trace.LimitLineController).UpperLimitOffset.MSKParse(scaleTerminator);
                            return y.ToString(CultureInfo.InvariantCulture).ToCharArray();
                        }
                        else
                        {
                            // When the trace number is rejected, the reply text is the name of the
                            // status value instead of a number.
                            return status.ToString().ToCharArray();
                        }
                    }
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = d =>
                                {
                                    // The trace number is checked before the unit suffix, so an
                                    // invalid trace stops the setting before the parameter is
                                    // examined.
                                    CheckTraceNumber(traceNum, ref status);
                                    if (status == cParser.eStatus.None)
                                    {
                                        var trace = GetTrace(traceNum);
                                        // This setting uses CheckForScaleTerminatorVna; the
                                        // active-trace command above uses CheckForScaleTerminator.
                                        var terminator = CheckForScaleTerminatorVna(d, ref status);
                                        if (status == cParser.eStatus.None)
                                        {
                                            ((ILimitLineAdvanced) trace.LimitLineController).UpperLimitOffset = d.DataString.ToViewString(terminator);
                                        }
                                    }
                                }
                            }
                            }
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Lower Y offset of a trace chosen by the numeric suffix. It follows the upper form
        /// exactly but reads and writes LowerLimitOffset.
        /// </summary>
        [cCommandString(":CALCulate#:LIMit:LOWer:Y", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitLOWerVALueVna(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var scaleTerminator = VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            // With no suffix trace 1 is used; otherwise the first suffix value is used.
            var traceNum = (messageUnit.NumericSuffixList.Count == 0) ? 1 : messageUnit.NumericSuffixList[0];
            var command = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        CheckTraceNumber(traceNum, ref status);
                        if (status == cParser.eStatus.None)
                        {
                            var trace = GetTrace(traceNum);
                            double y = ((ILimitLineAdvanced) trace.LimitLineController).LowerLimitOffset.MSKParse(scaleTerminator);
                            return y.ToString(CultureInfo.InvariantCulture).ToCharArray();
                        }
                        else
                        {
                            // An invalid trace number gives the status name as the reply instead
                            // of a value.
                            return status.ToString().ToCharArray();
                        }
                    }
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = d =>
                                {
                                    CheckTraceNumber(traceNum, ref status);
                                    if (status == cParser.eStatus.None)
                                    {
                                        var trace = GetTrace(traceNum);
                                        // The unit is parsed only after the trace is known to be
                                        // valid; a failure leaves the offset unchanged.
                                        var terminator = CheckForScaleTerminatorVna(d, ref status);
                                        if (status == cParser.eStatus.None)
                                        {
                                            ((ILimitLineAdvanced) trace.LimitLineController).LowerLimitOffset = d.DataString.ToViewString(terminator);
                                        }
                                    }
                                }
                            }
                            }
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Query-only command with no parameter handlers. It reports the active trace's limit test
        /// result.
        /// </summary>
        [cCommandString(":CALCulate:LIMit:MESSage:RESult", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitMESSageRESult(cProgramMessageUnit messageUnit)
        {
            var command = new QueryCommand()
            {
                QueryDelegate = () =>
                {
                    // LimitLineResult is turned into an integer with Convert.ToInt32 and sent as
                    // invariant digits.
                    var y = Convert.ToInt32(ViewActiveTrace.LimitLineController.LimitLineResult);
                    return y.ToString(CultureInfo.InvariantCulture).ToCharArray();
                }
            };
            return command.Run(messageUnit);
        }

        /// <summary>
        /// Command-only: it has no query handler, and running it calls LimitPreset on the active
        /// trace's controller.
        /// </summary>
        [cCommandString(":CALCulate:LIMit:PRESet", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitPRESet(cProgramMessageUnit messageUnit)
        {
            var command = new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = () =>
                    {
                        ViewActiveTrace.LimitLineController.LimitPreset();
                    }
                }
            };
            return command.Run(messageUnit);
        }

        [cCommandString(":CALCulate:LIMit:MODe", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitLIneMode(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            // "SEGM" is the starting reply, so a mode matching neither case below is reported as
            // segmented.
            var stringMode = "SEGM";

            var command = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        // Segmented maps to "SEGM" and Single maps to "SING"; these are the only
                        // two mnemonics the query can return.
                        switch (ViewActiveTrace.LimitLineController.LimitLineMode)
                        {
                            case VnaEnum.LimitLineMode.Segmented:
                                stringMode = "SEGM";
                                break;
                            case VnaEnum.LimitLineMode.Single:
                                stringMode = "SING";
                                break;
                        }

                        return stringMode.ToCharArray();
                    }
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        // The mode is set with a Character mnemonic; no numeric parameter is
                        // handled.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.Character, new TypeHandler()
                            {
                                ImportDelegate = d =>
                                {
                                    // CheckForLimitMode turns the mnemonic into a LimitLineMode
                                    // and sets status if it cannot.
                                    var limitLineMode = CheckForLimitMode(d, ref status);

                                    var classicLineController = ViewActiveTrace.LimitLineController as ILimitLineAdvanced;

                                    // The mode is changed only when parsing succeeded and the
                                    // controller implements ILimitLineAdvanced. If the controller
                                    // does not implement it, the setting does nothing and status
                                    // stays None.
                                    if(status == cParser.eStatus.None && classicLineController != null)
                                    {
                                        ViewActiveTrace.LimitLineController.LimitLineMode = limitLineMode;
                                    }
                                }
                            }
                            }
                        }
                    }
                }
            };

            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Number of segments in the upper limit line of the trace chosen by the suffix.
        /// </summary>
        [cCommandString(":CALCulate#:LIMit:UPPer:SEGMent:TOTal", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitUPPerSEGMentTOTal(cProgramMessageUnit messageUnit)
        {
            return CALCulateLIMitSEGMentTOTal(messageUnit, VnaEnum.LimitTestType.Upper);
        }

        /// <summary>
        /// Shared helper for both segment-count commands. The trace is validated before any command
        /// object is built, and any validation failure is returned as CommandError, whatever status
        /// was set.
        /// </summary>
        private cParser.eStatus CALCulateLIMitSEGMentTOTal(cProgramMessageUnit messageUnit, VnaEnum.LimitTestType type)
        {
            var status = cParser.eStatus.None;
            var traceNum = (messageUnit.NumericSuffixList.Count == 0) ? 1 : messageUnit.NumericSuffixList[0];
            CheckTraceNumber(traceNum, ref status);
            if (status != cParser.eStatus.None)
            {
                return cParser.eStatus.CommandError;
            }
            var trace = GetTrace(traceNum);
            // Only Upper selects the upper line; any other type selects the lower line.
            var limitLine = type == VnaEnum.LimitTestType.Upper ? trace.LimitLineController.LimitLines.Upper : trace.LimitLineController.LimitLines.Lower;
            // Query only: with no parameter handlers there is no setting form. The count is
            // formatted with the invariant culture, for example 3 becomes "3".
            var command1 = new QueryCommand()
            {
                QueryDelegate = () => limitLine.Segments.Count.ToString(CultureInfo.InvariantCulture).ToCharArray()
            };

            return command1.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Lower-line counterpart of the upper segment-count command. It calls the same helper with
        /// Lower.
        /// </summary>
        [cCommandString(":CALCulate#:LIMit:LOWer:SEGMent:TOTal", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitLOWerSEGMentTOTal(cProgramMessageUnit messageUnit)
        {
            return CALCulateLIMitSEGMentTOTal(messageUnit, VnaEnum.LimitTestType.Lower);
        }

        /// <summary>
        /// Reinitializes the controller's SampleLimitSegment from two endpoints made by
        /// CreateLimitPoint. Because it acts on that one property, each call replaces what an
        /// earlier call set up.
        /// </summary>
        private void InitializedSampleLimitSegment(ILimitLineController limitController, double startX, double stopX, float startY, float stopY, VnaEnum.LimitTestType type, bool coupledX, bool coupledY)
        {
            IViewLimitLinePoint start = limitController.CreateLimitPoint(startX, startY);
            IViewLimitLinePoint stop = limitController.CreateLimitPoint(stopX, stopY);
            limitController.SampleLimitSegment.Initialize(start, stop, type, coupledX, coupledY, limitController);
        }

        /// <summary>
        /// Overload that copies both endpoints of an existing segment. An edit can then change one
        /// coordinate and keep the other three.
        /// </summary>
        private void InitializedSampleLimitSegment(ILimitLineController limitController, IViewLimitLineSegment segment, VnaEnum.LimitTestType type, bool coupledX, bool coupledY)
        {
            InitializedSampleLimitSegment(limitController, segment.Start.X, segment.Stop.X, segment.Start.Y, segment.Stop.Y, type, coupledX, coupledY);
        }


        /// <summary>
        /// Reads or sets the start Y of the active segment in the upper or lower line of the trace
        /// chosen by the suffix.
        /// </summary>
        private cParser.eStatus CALCulateLIMitSEGMentSTARtY(cProgramMessageUnit messageUnit, VnaEnum.LimitTestType type)
        {
            var status = cParser.eStatus.None;
            var traceNum = (messageUnit.NumericSuffixList.Count == 0) ? 1 : messageUnit.NumericSuffixList[0];
            CheckTraceNumber(traceNum, ref status);
            if (status != cParser.eStatus.None)
            {
                return cParser.eStatus.CommandError;
            }
            var trace = GetTrace(traceNum);
            var limitController = trace.LimitLineController;
            // The index dictionary is keyed by trace number. Its entry for traceNum is validated
            // by CheckActiveSegmentNumber, which returns the segment index used below.
            var segmentIndxDict = type == VnaEnum.LimitTestType.Upper ? GetUpperActiveSegmentIndexDict(traceNum) : GetLowerActiveSegmentIndexDict(traceNum);
            var limitIndex = CheckActiveSegmentNumber(traceNum, segmentIndxDict[traceNum], type, ref status);

            // Validation happens before the command is built, so an invalid trace or segment
            // returns CommandError and Run is never reached.
            if (status != cParser.eStatus.None)
            {
                return cParser.eStatus.CommandError;
            }

            var command1 = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {

                        // The Y value is printed with the invariant culture; no unit conversion is
                        // applied on the query path.
                        return limitController.GetLimitSegment(limitIndex, type).Start.Y.ToString(CultureInfo.InvariantCulture).ToCharArray();
                    }
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = d =>
                                {
                                    // The unit comes from the controller's YTerminatorType, not
                                    // from the parameter, so a suffix on the number is not read
                                    // here.
                                    var terminator = limitController.YTerminatorType;
                                    IViewLimitLineSegment segment = limitController.GetLimitSegment(limitIndex, type);
                                    // The sample is seeded from the current segment with both
                                    // couplings off, so after the next steps only StartY differs
                                    // from the stored segment.
                                    InitializedSampleLimitSegment(limitController, segment, type, false, false);
                                    // The number is parsed with invariant formatting, for example
                                    // "-3.5" gives -3.5.
                                    var yPoint = Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat);
                                    // The parsed number is formatted with the controller's Y
                                    // terminator before it is assigned to the sample.
                                    var formattedY = TmUtilities.Format(yPoint, terminator);
                                    var sampleLimitSegment = limitController.SampleLimitSegment;
                                    sampleLimitSegment.StartY = formattedY;
                                    // The modified sample replaces the segment at the same index,
                                    // so the start point's X and the whole stop point keep their
                                    // earlier values.
                                    limitController.EditLimitSegment(limitIndex, sampleLimitSegment);
                                }
                            }
                            }
                        }
                    }
                }
            };

            return command1.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Stop-Y counterpart of the start-Y handler: it validates the same way and edits through
        /// the sample segment in the same way, but reads and writes the stop point.
        /// </summary>
        private cParser.eStatus CALCulateLIMitSEGMentSTOPY(cProgramMessageUnit messageUnit, VnaEnum.LimitTestType type)
        {
            var status = cParser.eStatus.None;
            var traceNum = (messageUnit.NumericSuffixList.Count == 0) ? 1 : messageUnit.NumericSuffixList[0];
            CheckTraceNumber(traceNum, ref status);
            if (status != cParser.eStatus.None)
            {
                return cParser.eStatus.CommandError;
            }
            var trace = GetTrace(traceNum);
            var limitController = trace.LimitLineController;
            var segmentIndxDict = type == VnaEnum.LimitTestType.Upper ? GetUpperActiveSegmentIndexDict(traceNum) : GetLowerActiveSegmentIndexDict(traceNum);
            // An invalid active-segment number sets status, and the check below then returns
            // CommandError.
            var limitIndex = CheckActiveSegmentNumber(traceNum, segmentIndxDict[traceNum], type, ref status);

            if (status != cParser.eStatus.None)
            {
                return cParser.eStatus.CommandError;
            }

            var command1 = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        // Reports Stop.Y of the validated segment as invariant text.
                        return limitController.GetLimitSegment(limitIndex, type).Stop.Y.ToString(CultureInfo.InvariantCulture).ToCharArray();
                    }
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = d =>
                                {
                                    var terminator = limitController.YTerminatorType;
                                    IViewLimitLineSegment segment = limitController.GetLimitSegment(limitIndex, type);
                                    // The sample is seeded from the stored segment with couplings
                                    // off, so the edit changes only StopY.
                                    InitializedSampleLimitSegment(limitController, segment, type, false, false);
                                    var yPoint = Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat);
                                    var formattedY = TmUtilities.Format(yPoint, terminator);
                                    var sampleLimitSegment = limitController.SampleLimitSegment;
                                    sampleLimitSegment.StopY = formattedY;
                                    // The edited copy is written back at limitIndex; the start
                                    // point and stop X stay as they were.
                                    limitController.EditLimitSegment(limitIndex, sampleLimitSegment);
                                }
                            }
                            }
                        }
                    }
                }
            };

            return command1.Run(messageUnit, ref status);
        }

    }
}
