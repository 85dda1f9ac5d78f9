/*
 * SCPI command handlers that connect remote commands to the VNA view models: detector-calibration
 * validity, RF calibration ready state, factory and discrete test sweeps, the frequency sweep
 * list, active-trace selection and per-port reference-plane distance or time. The attribute on
 * each handler gives the command string it serves. Each handler builds a QueryCommand,
 * CommandWithParam or CommandWithOptionalParam and runs it on the message unit, so query and set
 * share one entry point. A local status is captured by the delegates and also passed by ref to
 * Run. Validation helpers write errors into that status, and view properties change only while it
 * is still None. A separate event handler signals _sweepComplete whenever the sweep-time update
 * event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using ZENDARO.VnaGui.View;
using ZENDARO.Core.View;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.Common.Utilities;


namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        /// <summary>
        /// Query-only command: it has no parameter handlers, so a set form gets no handling here.
        /// </summary>
        [cCommandStringAttribute(":BASe:DEBug:DETValid", "CAA")]
        public cParser.eStatus BaseDETCalVALid(cProgramMessageUnit messageUnit){

            //--------------Query Branch---------  
            QueryCommand queryCommand = new QueryCommand
                {
                QueryDelegate = delegate
                                    {
                                        // QueryDetectorCal runs on each query, before
                                        // IsDetectorCalValid is read.
                                        ViewSystemControl.Debug.QueryDetectorCal();
                                        bool IsDetectorCalValid =
                                            ViewSystemControl.Debug.IsDetectorCalValid;

                                        // The boolean becomes the text "1" for valid and "0" for
                                        // invalid.
                                        if (!IsDetectorCalValid)
                                        {
                                            return "0".ToCharArray();
                                        }
                                        return "1".ToCharArray();
                                    }
                };


            // Uses the Run overload without a status argument, because no delegate here reports an
            // error.
            return queryCommand.Run(messageUnit);
       }

        /// <summary>
        /// This Command Sends a trigger to the Rf/LO board to generate power more optimized for RF/LO to RF/LO calibration.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandStringAttribute("[:SENSe]:DEBug:FRFCal")]
        public cParser.eStatus SetReadyCalStatus(cProgramMessageUnit messageUnit)
        {
            // Shared with the import delegate below, which sets CommandError for an unsupported
            // value; Run receives it by ref and reports it.
            var status = cParser.eStatus.None;
            // The query form reports ReadyCalStatus through ToQueryForm, and the set form accepts
            // only a decimal numeric argument.
            var query = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>
                        CommandHelper.ToQueryForm(VnaView.RFCal.ReadyCalStatus)
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        // The argument text is parsed as an integer, so only the
                                        // exact values 1 and 0 select a state.
                                        var value = int.Parse(d.DataString);
                                        switch (value)
                                        {
                                            // 1 maps to On.
                                            case 1:
                                                VnaView.RFCal.ReadyCalStatus = CoreGuiEnum.OnOffStatus.On;
                                                break;
                                            // 0 maps to Off.
                                            case 0:
                                                VnaView.RFCal.ReadyCalStatus = CoreGuiEnum.OnOffStatus.Off;
                                                break;
                                            // Any other integer, such as 2, leaves ReadyCalStatus
                                            // unchanged and marks the command as a CommandError.
                                            default:
                                                status = cParser.eStatus.CommandError;
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
            // A set that hits the default case comes back from Run carrying CommandError in
            // status.
            return query.Run(messageUnit, ref status);
        }


        /// <summary>
        /// The event's long value is ignored; the handler only signals _sweepComplete so code
        /// waiting on it can continue after a sweep-time update.
        /// </summary>
        private void VnaView_SweepTimeInMilliSecondsUpdatedEvent(object sender, Common.Events.OneParamEventArg<long> e)
        {
            _sweepComplete.Set();
        }

        /// <summary>
        /// Both character and decimal-numeric arguments go through CheckForOnOff, so ON/OFF style
        /// words and numeric forms reach the same flag.
        /// </summary>
        [cCommandStringAttribute(":TEST:INTernal:SWEep:FACTory[:STATe]", "CAA|Vna")]
        public cParser.eStatus TESTINTernalSWEepFACTorySTATe(cProgramMessageUnit messageUnit)
        {
            // Shared by both import delegates and Run; CheckForOnOff writes its verdict here.
            var status = cParser.eStatus.None;
            return (
                new CommandWithParam{
                    QueryHandler = new QueryCommand{
                        QueryDelegate = delegate{
                            //query
                            return CommonApp.SCPI.Commands.CommandHelper.ToQueryForm( ViewDiagnostics.FactoryFreqSweepEnabled);
                        }
                    },
                    ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler
                        {
                            // The two type handlers have the same body and differ only in the
                            // argument type they accept.
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                            {
                                {cProgramData.eType.Character, new TypeHandler
                                    {ImportDelegate = d =>
                            {
                                // The flag is written only when CheckForOnOff leaves status at
                                // None; a rejected argument leaves FactoryFreqSweepEnabled
                                // unchanged.
                                var value = CheckForOnOff(d, ref status);
                                if (status == cParser.eStatus.None)
                                {
                                    ViewDiagnostics.FactoryFreqSweepEnabled = value;
                                }
                            }
                                    }},
                                {cProgramData.eType.DecimalNumeric, new TypeHandler
                                    {ImportDelegate = d =>
                            {
                                var value = CheckForOnOff(d, ref status);
                                if (status == cParser.eStatus.None)
                                {
                                    ViewDiagnostics.FactoryFreqSweepEnabled = value;
                                }
                            }
                                    }}
                            }
                        }
                    }
                }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// Query-only: the reply is the current FrequencySweepList as one comma-separated line.
        /// </summary>
        [cCommandStringAttribute(":TEST:INTernal:SWEep:FREQuency", "CAA|Vna")]
        public cParser.eStatus TESTINTernalSWEepFREQuency(cProgramMessageUnit messageUnit){
            var status = cParser.eStatus.None;
            return
                (new QueryCommand
                {
                    QueryDelegate = delegate
                    {
                        // Each entry is converted to a whole number with Convert.ToInt64,
                        // formatted with the invariant culture and followed by a comma.
                        var sb = new StringBuilder();
                        foreach (var item in ViewDiagnostics.FrequencySweepList)
                        {
                            var f = item;
                            sb.Append(Convert.ToInt64(f).ToString(CultureInfo.InvariantCulture) + ",");
                        }

                        var returnString = sb.ToString();
                        // The guard stops Remove from running on an empty list, which would
                        // otherwise give Remove an index of -1.
                        if (!string.IsNullOrEmpty(returnString))
                        {
                            // Drops the final comma; for example, entries 1e9 and 2e9 give
                            // "1000000000,2000000000," and then "1000000000,2000000000".
                            returnString = returnString.Remove(returnString.Length - 1, 1);
                        }
                        // The joined text is passed through AddHeaderToFormattedData before it
                        // becomes the reply.
                        return AddHeaderToFormattedData(returnString).ToCharArray();
                    }
                }).Run(messageUnit, ref status);
        }


        /// <summary>
        /// Takes an on/off state followed by an optional arbitrary block of frequency points; the
        /// query reports only DiscreteFreqSweepEnabled.
        /// </summary>
        [cCommandStringAttribute(":TEST:INTernal:SWEep:DISCrete", "CAA|Vna")]
        public cParser.eStatus TESTINTernalSWEepDISCreteSTATe(cProgramMessageUnit messageUnit){
            var status = cParser.eStatus.None;
            // Holds the first argument until the block has been parsed, because the state is
            // applied only together with a non-empty point list.
            var discreteSweepState = false;

            return (
                    new CommandWithOptionalParam
                    {
                        QueryHandler = new QueryCommand
                        {
                            QueryDelegate = () => CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(ViewDiagnostics.DiscreteFreqSweepEnabled)
                        },

                        ParameterHandlers = new List<ParameterHandler>
                        {
                            new ParameterHandler
                            {
                                // The first parameter only validates and stores the on/off value;
                                // it touches no view property.
                                TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                {
                                    {cProgramData.eType.DecimalNumeric, new TypeHandler
                                        {ImportDelegate = d =>
                                                {
                                                    // A rejected value leaves discreteSweepState false,
                                                    // so a later valid block would still turn the
                                                    // discrete sweep off.
                                                    var state =CheckForOnOff(d, ref status);
                                                    if (status == cParser.eStatus.None)
                                                    {
                                                        discreteSweepState = state;
                                                    }
                            }

                                        }}
                                }
                            },

                            new ParameterHandler
                            {
                                TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                                {
                                    {cProgramData.eType.ArbitraryBlock, new TypeHandler
                                        {ImportDelegate = d =>
                                                    {
                                        // A block with no bytes turns the discrete sweep off
                                        // whatever state the first argument gave, and keeps the
                                        // previous frequency list.
                                        var points = new List<double>();
                                        if (d.DataBlock.Count == 0)
                                            {
                                                ViewDiagnostics.DiscreteFreqSweepEnabled = false;
                                                return;
                                        }

                                        // The block is a slice of a shared array, so iteration
                                        // runs from Offset up to, but not including, Offset plus
                                        // Count.
                                        var arraMax = (d.DataBlock.Count + d.DataBlock.Offset);

                                        var str = string.Empty;
                                        char ch;

                                        // Builds one token at a time: NUL and newline bytes are
                                        // dropped, a comma closes the token, and a space inside a
                                        // token is stored as a comma.
                                        for (var x = d.DataBlock.Offset; x < arraMax; x++)
                                        {
                                            ch = d.DataBlock.Array[x];
                                            switch (ch)
                                            {
                                                case '\0':
                                                    continue;
                                                case '\n':
                                                    continue;
                                                case ',':
                                                    str = str.TrimStart(',').TrimEnd(',');
                                                    if (str.Contains(","))
                                                    {
                                                        var point = TmUtilities.MSKParse(str, Common.Terminator.TerminatorType.NONE);
                                                        points.Add(point);
                                                    }
                                                    else
                                                    {
                                                        points.Add(Convert.ToDouble(str, CultureInfo.InvariantCulture.NumberFormat));
                                                    }

                                                    str = string.Empty;
                                                    continue;
                                                // Turning the space into a comma is what lets
                                                // MSKParse receive a value and its suffix as
                                                // separate parts.
                                                case ' ':
                                                    str += ',';
                                                    continue;
                                            }
                                            str += ch;
                                        }
                                        // The last token has no closing comma, so it is parsed
                                        // here with the same rules. For example, "1e9, 2 GHz"
                                        // yields 1e9 from the loop, and the remaining ",2,GHz" is
                                        // trimmed to "2,GHz" and parsed here.
                                        if (!string.IsNullOrEmpty(str))
                                        {
                                            str = str.TrimStart(',').TrimEnd(',');
                                            if (str.Contains(","))
                                            {
                                                var point = TmUtilities.MSKParse(str, Common.Terminator.TerminatorType.NONE);
                                                points.Add(point);
                                            }
                                            else
                                            {
                                                points.Add(Convert.ToDouble(str, CultureInfo.InvariantCulture.NumberFormat));
                                            }
                                        }

                                        // If nothing parsed (for example, a block of only
                                        // newlines), both the list and the enabled flag stay as
                                        // they were.
                                        if (points.Count > 0)
                                        {
                                            // The list is assigned before the enabled flag, so the
                                            // flag is set only after the new points are in place.
                                            ViewDiagnostics.DiscreteFrequencyList = points;
                                            ViewDiagnostics.DiscreteFreqSweepEnabled = discreteSweepState;
                                        }
                                    }
                                        }}
                                },
                            IsOptional = true,
                            DefaultValue = new cProgramData(cProgramData.eType.ArbitraryBlock, "")
                        }
                    }
                    }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// Serves a second command string by forwarding the message unit unchanged to
        /// CONFigureMEASureTRACe.
        /// </summary>
        [cCommandStringAttribute(":CONFigure:MEASure:ACTiveChan", "CAA|Vna")]
       public cParser.eStatus CONFigureMEASureACTiveChanOld(cProgramMessageUnit messageUnit){
            return CONFigureMEASureTRACe(messageUnit);
       }

        /// <summary>
        /// Works with the zero-based value of ActiveTraceNumber: the query returns the enum's
        /// integer value and a set casts the checked index back to the enum.
        /// </summary>
        [cCommandStringAttribute(":CONFigure:MEASure:TRACe", "CAA|Vna")]
       public cParser.eStatus CONFigureMEASureTRACe(cProgramMessageUnit messageUnit){
            var status = cParser.eStatus.None;
            return
                (new CommandWithParam
                {
                    QueryHandler = new QueryCommand
                    {
                        QueryDelegate = () => ((int) VnaView.LiveTraces.ActiveTraceNumber).ToString().ToCharArray()
                    },
                    ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                            {
                                {cProgramData.eType.DecimalNumeric, new TypeHandler
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // CheckTraceIndex parses the argument and reports
                                            // out-of-range input through status; the active trace
                                            // changes only when status stays None.
                                            int traceIndex = CheckTraceIndex(d.DataString, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                VnaView.LiveTraces.ActiveTraceNumber = (VnaEnum.TraceEnum) traceIndex;
                                            }
                                        }
                                    }}
                            }
                        }
                    }
                }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// One-based counterpart of :CONFigure:MEASure:TRACe: the query adds 1 to the enum value,
        /// so an enum value of 0 is reported as "1".
        /// </summary>
        [cCommandStringAttribute(":CONFigure:MEASure:ACTive:TRACe", "CAA")]
        public cParser.eStatus CONFigureMEASureACTiveTRACe(cProgramMessageUnit messageUnit){
            var status = cParser.eStatus.None;
            return
                (new CommandWithParam
                {
                    QueryHandler = new QueryCommand
                    {
                        QueryDelegate = () => (((int)VnaView.LiveTraces.ActiveTraceNumber+1)).ToString().ToCharArray()
                    },
                    ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                            {
                                {cProgramData.eType.DecimalNumeric, new TypeHandler
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // The number is checked by CheckTraceNumber and then
                                            // reduced by 1 before the cast, so sending 3 selects
                                            // the enum value 2.
                                            int traceNumber = CheckTraceNumber(d.DataString, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                VnaView.LiveTraces.ActiveTraceNumber = (VnaEnum.TraceEnum)(traceNumber-1);
                                            }
                                        }
                                    }}
                            }
                        }
                    }
                }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// The port comes from the numeric suffix in the command header.
        /// </summary>
        [cCommandStringAttribute(":CALCulate:REFPlane:PORT#:DISTance", "Vna")]
        public cParser.eStatus CALCulateREFPlanePORTDISTance(cProgramMessageUnit messageUnit){
            var status = cParser.eStatus.None;

            // A header without a suffix addresses port 1; a suffix such as PORT2 gives 2.
            var port = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            // Run sees this result later: a port that fails the check sets status before any
            // delegate runs.
            var portNum = CheckPortNumber(port, ref status);

            // The query delegate reads status when it runs, so an invalid port makes it reply with
            // the status name instead of a distance.
            return (
                new CommandWithParam
                {
                    QueryHandler = new QueryCommand
                    {
                        QueryDelegate = () => (status == cParser.eStatus.None) ? 
                                            TmUtilities.MKSParseWithAppropDecimalAndTerminator(ReferencePlaneView.ReferencePorts[portNum].Distance).ToCharArray() :
                                            status.ToString().ToCharArray()
                    },

                    ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                            {
                                {cProgramData.eType.DecimalNumeric, new TypeHandler
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // CheckForDistUnit turns the argument and any unit
                                            // into the value to store; a rejected argument leaves
                                            // status non-None.
                                            var data = CheckForDistUnit( d,ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                // Sets distance mode before writing the port
                                                // distance, so the reference extension is taken from
                                                // Distance instead of Time.
                                                ReferencePlaneView.IsRefExtensionInTime = false;
                                                ReferencePlaneView.ReferencePorts[portNum].Distance = data;
                                            }
                                        }
                                    }}
                            }
                        }
                    }
                }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// Time counterpart of the distance command: same port defaulting and port check, but it
        /// writes the port's Time and sets time mode.
        /// </summary>
        [cCommandStringAttribute(":CALCulate:REFPlane:PORT#:TIME", "Vna")]
        public cParser.eStatus CALCulateREFPlanePORTTIME(cProgramMessageUnit messageUnit){
            var status = cParser.eStatus.None;

            var port = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            // As with distance, a failed port check makes the query answer with the status name,
            // and the import delegate skips the assignment while status is not None.
            var portNum = CheckPortNumber(port, ref status);

            return (
                new CommandWithParam
                {
                    QueryHandler = new QueryCommand
                    {
                        QueryDelegate = () => (status == cParser.eStatus.None) ? 
                                            TmUtilities.MKSParseWithAppropDecimalAndTerminator(ReferencePlaneView.ReferencePorts[portNum].Time).ToCharArray() :
                                            status.ToString().ToCharArray()
                    },

                    ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                            {
                                {cProgramData.eType.DecimalNumeric, new TypeHandler
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // CheckForTimeTerminator checks the argument's time
                                            // suffix; its result and the raw argument text are
                                            // combined by CommandHelper.ToViewString.
                                            var data = CheckForTimeTerminator(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                // Time mode is set before the value is written, the
                                                // reverse of the distance command, so the last
                                                // command sent decides which quantity is in effect.
                                                ReferencePlaneView.IsRefExtensionInTime = true;
                                                ReferencePlaneView.ReferencePorts[portNum].Time = CommandHelper.ToViewString(d.DataString, data);
                                            }
                                        }
                                    }}
                            }
                        }
                    }
                }).Run(messageUnit, ref status);
        }
    }
}
