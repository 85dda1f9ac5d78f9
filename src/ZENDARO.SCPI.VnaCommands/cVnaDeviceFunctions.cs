/*
 * Implements the SCPI limit-line commands: overall limit state, the active limit type, the
 * per-trace upper and lower states, the alarm and the message. Each handler builds a
 * CommandWithParam with a query delegate that formats the current setting as characters, and one
 * parameter handler whose type handlers map the parsed data type to a setter. A local status
 * starts at None, is captured by every delegate, and is passed by ref to Run so a parse or range
 * error raised inside a delegate reaches the caller. The state, type, alarm and message commands
 * act on ViewActiveTrace, while the UPPer and LOWer commands use the numeric suffix to choose a
 * trace through CheckTraceNumber and GetTrace. In the TRClassic application the limit controller
 * is used as ILimitLineClassic with a single IsOn flag; otherwise it is cast to
 * ILimitLineAdvanced, which keeps separate upper and lower flags.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaGui.View;
using ZENDARO.Core.View;
using ZENDARO.CommonApp.SCPI.Commands;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        private const int SelfTestErrorCode = 255;
        private const int OneMillion = 1000000;
        private const int One = 1;
        private Dictionary<int, int> _upperActiveSegmentIndexDiectionary;
        private Dictionary<int, int> _lowerActiveSegmentIndexDictionary;
        private DataTypeEnum _dataType;
        private bool _initializeCompleted;
        private bool _saveCompleted;
        private Action _abortDelegate;
        private ZENDARO.Core.MTEnum.PortNumberEnum _portNum;
        private CommandHelper.CalStatusFlag _calStatusFlag;
        private bool _savedThruUpdateStatus;
        private DataFormatEnum _dataFormat;
        private bool _isExpectedEventReceived;
        /// <summary>
        /// Readonly, so it can only be assigned in a field initializer or a constructor of this
        /// class.
        /// </summary>
        private readonly bool _useMockDependency;
        private IVnaView _mockVnaView;
        private ZENDARO.Common.Terminator.TerminatorType freqTerminator;

        /// <summary>
        /// Limit Command - Part 1    
        /// </summary>
        [CommonApp.SCPI.Parser.cCommandString(":CALCulate:LIMit[:STATe]", "CAA|Vna")]
        public CommonApp.SCPI.Parser.cParser.eStatus CALCulateLIMitSTATe(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
        {
            // The delegates below report failures only by writing this captured variable, so Run
            // must receive it by ref rather than a copy.
            var status = CommonApp.SCPI.Parser.cParser.eStatus.None;
            // Computed once per command, before any delegate runs, so the query and both setters
            // agree on which limit interface to cast to.
            var isClassic = VnaView.ApplicationType == CoreGuiEnum.ApplicationEnum.TRClassic;
            // In advanced mode the query reports only the limit named by ActiveLimit, so a client
            // must set :CALCulate:LIMit:TYPE first to read the other one.
            var cmd = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>
                        isClassic
                            ? ((ILimitLineClassic)ViewActiveTrace.LimitLineController).IsOn.ToQueryForm()
                            : (ViewActiveTrace.LimitLineController.ActiveLimit == VnaEnum.LimitTestType.Upper)
                                ? ((ILimitLineAdvanced)ViewActiveTrace.LimitLineController).UpperIsOn.ToQueryForm()
                                : ((ILimitLineAdvanced)ViewActiveTrace.LimitLineController).LowerIsOn.ToQueryForm()
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // Character and DecimalNumeric data get identical bodies, so both a
                        // keyword argument and a numeric argument go through CheckForOnOff.
                        TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, TypeHandler>()
                        {
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.Character, new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                                     {
                                                         // CheckForOnOff may set status on an unusable
                                                         // argument; the check that follows stops the limit
                                                         // state from being changed in that case.
                                                         var isOn = CheckForOnOff(d, ref status);

                                                         if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                                         // Classic mode has one IsOn flag for the whole limit
                                                         // line, while advanced mode changes only the limit
                                                         // chosen by ActiveLimit and leaves the other
                                                         // untouched.
                                                         if (isClassic)
                                                             ((ILimitLineClassic) ViewActiveTrace.LimitLineController).IsOn =
                                                                 isOn.ToOnOffStatus();
                                                         else
                                                             SetSingleLimitStateInAdvanceMode(isOn);
                                                     }
                                }
                            },
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate =
                                        (d) =>
                                        {
                                            // Same logic as the Character branch, kept separate
                                            // because each data type needs its own TypeHandler
                                            // entry.
                                            var isOn =
                                                CheckForOnOff(d, ref status);

                                            if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                            if (isClassic)
                                                ((ILimitLineClassic) ViewActiveTrace.LimitLineController).IsOn =
                                                    isOn.ToOnOffStatus();
                                            else
                                                SetSingleLimitStateInAdvanceMode(isOn);
                                        }
                                }
                            }
                        }
                    }
                }
            };

            // Run dispatches to the query delegate or to the matching type handler and returns the
            // status those delegates leave behind.
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Limit Command - Part 2    
        /// </summary>
        [CommonApp.SCPI.Parser.cCommandString(":CALCulate:LIMit:TYPE", "CAA|Vna")]
        public CommonApp.SCPI.Parser.cParser.eStatus CALCulateLIMitTYPE(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
        {
            // Starts at None; it becomes CommandError in classic mode or whatever ToInt reports
            // for an unparsable number.
            var status = CommonApp.SCPI.Parser.cParser.eStatus.None;
            // Read once here and captured, so the query and the setter both branch on the same
            // application type.
            var isClassic = VnaView.ApplicationType == CoreGuiEnum.ApplicationEnum.TRClassic;
            // In classic mode the query answers with the text of the CommandError enum name rather
            // than a number; in advanced mode Upper answers "0" and Lower answers "1".
            var cmd = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => isClassic
                        ? CommonApp.SCPI.Parser.cParser.eStatus.CommandError.ToString().ToCharArray()
                        : (ViewActiveTrace.LimitLineController.ActiveLimit == VnaEnum.LimitTestType.Upper)
                            ? "0".ToCharArray()
                            : "1".ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // Only DecimalNumeric data is registered, so a keyword such as UPPer has
                        // no handler here.
                        TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, TypeHandler>()
                        {
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // The status is set before parsing, but ToInt still runs
                                        // with the same status by ref, and the check after it
                                        // returns whenever status is not None.
                                        if (isClassic)
                                        {
                                            status = CommonApp.SCPI.Parser.cParser.eStatus.CommandError;
                                        }
                                        // ToInt writes any conversion failure into status, leaving
                                        // the ActiveLimit assignment below unreached.
                                        var type = CommandHelper.ToInt(d.DataString, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        // Exactly 0 selects Upper; every other integer selects
                                        // Lower, so 1, 2 and -1 all give Lower.
                                        ViewActiveTrace.LimitLineController.ActiveLimit = (type == 0)
                                            ? VnaEnum.LimitTestType.Upper
                                            : VnaEnum.LimitTestType.Lower;
                                    }
                                }
                            }
                        }
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// In Advanced Mode, sets the state of the active limit line:
        /// the Upper Limit if the active limit is Upper, otherwise the Lower Limit.    
        /// </summary>
        private void SetSingleLimitStateInAdvanceMode(bool isOn)
        {
            // Both casts assume the controller implements ILimitLineAdvanced; an object that does
            // not would make the cast throw InvalidCastException.
            if (ViewActiveTrace.LimitLineController.ActiveLimit == VnaEnum.LimitTestType.Upper)
                ((ILimitLineAdvanced)ViewActiveTrace.LimitLineController).UpperIsOn = isOn.ToOnOffStatus();
            else
                ((ILimitLineAdvanced)ViewActiveTrace.LimitLineController).LowerIsOn = isOn.ToOnOffStatus();
        }

        /// <summary>
        /// Limit Command - Part 3    
        /// </summary>
        [CommonApp.SCPI.Parser.cCommandString(":CALCulate#:LIMit:UPPer[:STATe]", "CAA|Vna")]
        public CommonApp.SCPI.Parser.cParser.eStatus CALCulateLIMitUPPerSTATeVna(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
        {
            // Each delegate below checks CheckTraceNumber first and returns early when it sets
            // this status.
            var status = CommonApp.SCPI.Parser.cParser.eStatus.None;
            // The first numeric suffix picks the trace, defaulting to 1, so
            // ":CALCulate3:LIMit:UPPer ON" targets trace 3 and ":CALCulate:LIMit:UPPer ON" targets
            // trace 1; any further suffixes are ignored.
            var traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            var cmd = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>
                    {
                        // The trace number is validated on every query, and a failure is sent back
                        // as the status name instead of reading a trace.
                        CheckTraceNumber(traceNum, ref status);

                        return status != CommonApp.SCPI.Parser.cParser.eStatus.None
                            ? status.ToString().ToCharArray()
                            : ((ILimitLineAdvanced)GetTrace(traceNum).LimitLineController).UpperIsOn.ToQueryForm();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // Unlike the active-trace state command, there is no classic branch here:
                        // every path casts the chosen trace's controller to ILimitLineAdvanced.
                        TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, TypeHandler>()
                        {
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.Character, new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // The trace is validated before the argument is parsed, so
                                        // a bad suffix is reported even when the argument is also
                                        // invalid.
                                        CheckTraceNumber(traceNum, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        // The trace is resolved before CheckForOnOff runs, but
                                        // nothing on it changes until both checks have passed.
                                        var trace = GetTrace(traceNum);
                                        // An argument CheckForOnOff rejects leaves UpperIsOn
                                        // untouched, because the following check returns.
                                        var isOn = CheckForOnOff(d, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        ((ILimitLineAdvanced)trace.LimitLineController).UpperIsOn =  isOn.ToOnOffStatus();
                                    }
                                }
                            },
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // Mirrors the Character branch: validate the trace,
                                        // resolve it, parse the argument, then set UpperIsOn.
                                        CheckTraceNumber(traceNum, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        // Fetched only after the status check, so GetTrace is
                                        // never called with a trace number CheckTraceNumber
                                        // rejected.
                                        var trace = GetTrace(traceNum);

                                        // The same on/off parser serves numeric arguments, so the
                                        // result follows whatever CheckForOnOff accepts for a
                                        // number.
                                        var isOn = CheckForOnOff(d, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        ((ILimitLineAdvanced)trace.LimitLineController).UpperIsOn = isOn.ToOnOffStatus();
                                    }
                                }
                            }
                        }
                        
                    }
                }
            };

            // Run returns the status produced by trace validation, argument parsing or Run itself.
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Limit Command - Part 4    
        /// </summary>
        [CommonApp.SCPI.Parser.cCommandString(":CALCulate#:LIMit:LOWer[:STATe]", "CAA|Vna")]
        public CommonApp.SCPI.Parser.cParser.eStatus CALCulateLIMitLOWerSTATeVna(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
        {
            // Captured by every delegate of the LOWer command and handed to Run by ref.
            var status = CommonApp.SCPI.Parser.cParser.eStatus.None;
            // The trace is chosen by the first numeric suffix as in the UPPer command, with 1 when
            // no suffix is given.
            var traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            var cmd = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>
                    {
                        // A rejected trace number makes the query answer with the status text
                        // instead of the LowerIsOn value.
                        CheckTraceNumber(traceNum, ref status);

                        return status != CommonApp.SCPI.Parser.cParser.eStatus.None
                            ? status.ToString().ToCharArray()
                            : ((ILimitLineAdvanced)GetTrace(traceNum).LimitLineController).LowerIsOn.ToQueryForm();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // Mirrors the UPPer command but writes LowerIsOn, and likewise always uses
                        // ILimitLineAdvanced regardless of application type.
                        TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, TypeHandler>()
                        {
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.Character, new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // Validating before GetTrace keeps an out-of-range suffix
                                        // from reaching the trace lookup.
                                        CheckTraceNumber(traceNum, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        // Resolved ahead of parsing; a rejected argument still
                                        // returns before anything on the trace changes.
                                        var trace = GetTrace(traceNum);
                                        // The early return after this parse leaves LowerIsOn
                                        // unchanged for an argument CheckForOnOff rejects.
                                        var isOn = CheckForOnOff(d, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        ((ILimitLineAdvanced)trace.LimitLineController).LowerIsOn = isOn.ToOnOffStatus();
                                    }
                                }
                            },
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // The numeric path repeats the Character path: trace
                                        // check, lookup, on/off parse, then the LowerIsOn
                                        // assignment.
                                        CheckTraceNumber(traceNum, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        // Only reached when CheckTraceNumber left status at None.
                                        var trace = GetTrace(traceNum);

                                        // CheckForOnOff reports a bad numeric value through
                                        // status, so the check that follows returns before
                                        // LowerIsOn is written.
                                        var isOn = CheckForOnOff(d, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        ((ILimitLineAdvanced)trace.LimitLineController).LowerIsOn = isOn.ToOnOffStatus();
                                    }
                                }
                            }
                        }

                    }
                }
            };

            // Hands the captured status to Run by ref so the caller sees any error raised inside
            // the delegates.
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Limit Command - Part 5    
        /// </summary>
        [CommonApp.SCPI.Parser.cCommandString(":CALCulate:LIMit:ALARm", "CAA|Vna")]
        public CommonApp.SCPI.Parser.cParser.eStatus CALCulateLIMitALARm(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
        {
            // HasAlarm lives on the limit controller itself, so this command has no classic or
            // advanced branch.
            var status = CommonApp.SCPI.Parser.cParser.eStatus.None;
            var cmd = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => ViewActiveTrace.LimitLineController.HasAlarm.ToQueryForm()
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // Keyword and numeric arguments are both accepted and both pass through
                        // CheckForOnOff before HasAlarm is written.
                        TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, TypeHandler>()
                        {
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.Character, new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // On a parse failure status is set and HasAlarm keeps its
                                        // previous value.
                                        var isOn = CheckForOnOff(d, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        ViewActiveTrace.LimitLineController.HasAlarm = isOn.ToOnOffStatus();
                                    }
                                }
                            },
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // Same parse and guard as the Character branch, kept
                                        // separate because each data type needs its own
                                        // TypeHandler.
                                        var isOn =  CheckForOnOff(d, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        ViewActiveTrace.LimitLineController.HasAlarm = isOn.ToOnOffStatus();
                                    }
                                }
                            }
                        }

                    }
                }
            };

            // The result is whatever status the handler or Run produced.
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Limit Command - Part 6    
        /// </summary>
        [CommonApp.SCPI.Parser.cCommandString(":CALCulate:LIMit:MESSage", "CAA|Vna")]
        public CommonApp.SCPI.Parser.cParser.eStatus CALCulateLIMitMESSage(CommonApp.SCPI.Parser.cProgramMessageUnit messageUnit)
        {
            // Like the alarm command, ShowMessage is read and written on the controller directly,
            // with no classic or advanced cast.
            var status = CommonApp.SCPI.Parser.cParser.eStatus.None;
            var cmd = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => ViewActiveTrace.LimitLineController.ShowMessage.ToQueryForm()
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // Both argument types are parsed by CheckForOnOff, so ShowMessage only
                        // changes when that parse leaves status at None.
                        TypeHandlers = new Dictionary<CommonApp.SCPI.Parser.cProgramData.eType, TypeHandler>()
                        {
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.Character, new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // A rejected argument sets status, and the guard that
                                        // follows keeps ShowMessage unchanged.
                                        var isOn = CheckForOnOff(d, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        ViewActiveTrace.LimitLineController.ShowMessage = isOn.ToOnOffStatus();
                                    }
                                }
                            },
                            {
                                CommonApp.SCPI.Parser.cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // Numeric arguments take the same route as keywords.
                                        var isOn =  CheckForOnOff(d, ref status);

                                        if (status != CommonApp.SCPI.Parser.cParser.eStatus.None) return;

                                        ViewActiveTrace.LimitLineController.ShowMessage = isOn.ToOnOffStatus();
                                    }
                                }
                            }
                        }
                    }
                }
            };
            // Returns the final status to the parser that dispatched this command.
            return cmd.Run(messageUnit, ref status);
        }
    }
}
