/*
 * SCPI command handlers for reference-plane port loss and automatic extension, source power,
 * reference-oscillator status and time-domain transform settings, each routed by its
 * cCommandString pattern. Every handler starts a local status at None, builds a CommandBasic,
 * QueryCommand or CommandWithParam whose delegates capture that status, and passes it by ref to
 * Run. Checks made before Run, such as port validation, and checks made inside a delegate both
 * record failure in the same status. Each query delegate and setter then looks at that status
 * before reading or writing a view. The time-domain handlers refuse every request with
 * ExecutionError unless the TimeDomain_2 option is installed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZENDARO.Common;
using ZENDARO.Common.Utilities;
using ZENDARO.VnaApp;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Configurable;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        #region Reference Plane Commands
        #region :CALCulate:REFPlane:PORT#:LOSS
        [cCommandString(":CALCulate:REFPlane:PORT#:LOSS", "Vna")]
        public cParser.eStatus CALCulateREFPlanePORTLOSS(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // With no numeric suffix the command means port 1. With a suffix, as in PORT4,
            // CheckPortNumber turns it into index 3 if the system has at least four ports.
            // Otherwise status becomes ExecutionError and the index is -1, so both delegates must
            // test status before using portNum.
            int portNum = CheckPortNumber(messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0], ref status);

            return new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    //':CALCulate:REFPlane:PORT4:LOSS?'
                    QueryDelegate = () =>
                        {
                            // A bad port returns the status name as the reply and never indexes
                            // ReferencePorts with -1. Otherwise the stored loss goes through
                            // MSKParse with the DB terminator, and the number is formatted with
                            // the invariant culture so the decimal separator is always a point.
                            return status != cParser.eStatus.None ? status.ToString().ToCharArray() :
                                TmUtilities.MSKParse(ReferencePlaneView.ReferencePorts[portNum].Loss, Terminator.TerminatorType.DB).ToString(System.Globalization.CultureInfo.InvariantCulture).ToCharArray();
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>() {
                            //':CALCulate:REFPlane:PORT4:LOSS –2dB'
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                        {
                                            ImportDelegate = (d) =>
                                            {
                                                // This guard skips the setter when the port check
                                                // before Run has already failed.
                                                if (status == cParser.eStatus.None)
                                                {
                                                    // The suffix is checked first so that, for example,
                                                    // "-2dB" is accepted and a suffix such as "dBm"
                                                    // fails before the loss changes.
                                                    string powerString = CheckForPowerTerminator(d, ref status);
                                                    if (status == cParser.eStatus.None)
                                                    {
                                                        // The number text is joined with the canonical DB
                                                        // terminator from CheckForPowerTerminator to build
                                                        // the string the view stores.
                                                        ReferencePlaneView.ReferencePorts[portNum].Loss = CommandHelper.ToViewString(d.DataString, powerString);
                                                    }
                                                }
                                            }
                                        }
                            }
                        }
                    }
                }
            }.Run(messageUnit, ref status);
        }
        #endregion

        #region :CALCulate#:REFPlane:AUTO
        [cCommandString(":CALCulate#:REFPlane:AUTO", "Vna")]
        public cParser.eStatus CALCulateREFPlaneAUTO(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            // The trace suffix defaults to 1 and is only checked when the action runs, against the
            // live display-trace count and the configured minimum.
            int traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            //':CALCulate#:REFPlane:AUTO'
            return new CommandBasic()
                {
                    ActionHandler = new ActionHandler()
                    {
                        ExecuteDelegate = () =>
                        {
                            if (traceNum > VnaView.LiveTraces.NumOfDisplayTraces ||
                                traceNum < VnaConfigurable.MinNumTraces)
                            {
                                // An out-of-range trace sets ExecutionError and returns before the
                                // reference-plane extension is started.
                                status = cParser.eStatus.ExecutionError;
                                return;
                            }
                            // Traces are selected zero-based, so CALCulate2 acts on the trace at
                            // index 1.
                            ReferencePlaneView.AutoRefPlaneExtension(VnaView.LiveTraces.Traces.Select(traceNum - 1));
                        }
                    }
                }.Run(messageUnit, ref status);
        }
        #endregion

        #region :CALCulate:REFPlane:STATe
        [cCommandString(":CALCulate:REFPlane:STATe", "Vna")]
        public cParser.eStatus CALCulateREFPlaneSTATe(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // The state is query-only, and the view's on/off status is converted to the query
            // reply form by ToQueryForm.
            return new QueryCommand()
            {
                QueryDelegate = () =>
                    {
                        return ZENDARO.CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(ReferencePlaneView.GetOnOffStatus());
                    }
            }.Run(messageUnit, ref status);
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Checks a one-based port number against SystemConfigurable.NumPorts and returns its
        /// zero-based index. On failure it returns -1 and sets status to ExecutionError. It never
        /// resets status to None, so an earlier error stays.
        /// </summary>
        int CheckPortNumber(int port, ref cParser.eStatus status)
        {
            int portIndex = -1;
            if (port < 1 || port > SystemConfigurable.NumPorts)
            {
                status = cParser.eStatus.ExecutionError;
            }
            else
            {
                portIndex = port - 1;
            }
            return portIndex;
        }

        /// <summary>
        /// Checks a numeric parameter's unit suffix, ignoring case. An empty suffix or "DB" returns
        /// the DB string from TerminatorTypeString. Any other suffix sets ExecutionError and
        /// returns the upper-cased suffix, which callers must not use.
        /// </summary>
        string CheckForPowerTerminator(cProgramData data, ref cParser.eStatus status)
        {
            // ToUpper makes "db", "dB" and "DB" compare the same. An empty suffix stays empty and
            // is treated as dB.
            string terminator = data.DataSuffix.ToUpper();
            // Verify that the suffix is valid for a power value
            if (terminator != String.Empty && terminator != "DB")
            {
                status = cParser.eStatus.ExecutionError;
            }
            else
            {
                terminator = Terminator.TerminatorTypeString[(int)Terminator.TerminatorType.DB];
            }
            return terminator;
        }
        #endregion

        #region Views
        /// <summary>
        /// Shortcut to the reference-plane part of VnaView, used by all three reference-plane
        /// handlers.
        /// </summary>
        IReferencePlane ReferencePlaneView { get { return VnaView.ReferencePlane; } }
        #endregion
        #endregion // Reference Plane Commands
        #region Source Commands
        #region :SOURce:POWer
        /// <summary>
        /// This command is registered for CAA, Vna and VVM, while the reference-plane and time
        /// commands here are registered only for Vna.
        /// </summary>
        [cCommandString(":SOURce:POWer", "CAA|Vna|VVM")]
        public cParser.eStatus SOURcePOWer(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            return new CommandWithParam()
            {
                //':SOURce:POWer?'
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        {
                            // The query returns the current sweep source power in query form. It
                            // does not depend on status.
                            return CommandHelper.ToQueryForm(ViewSweep.SourcePower);
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>() {
                            //':SOURce:POWer 15dbm'
                            {
                                cProgramData.eType.String, new TypeHandler()
                                        {
                                            ImportDelegate = (d) =>
                                            {
                                                // Power arrives as string data such as "15dbm".
                                                // ToPowerLevel parses it and reports bad input
                                                // through status, which leaves SourcePower as it
                                                // was.
                                                var level = CommandHelper.ToPowerLevel(d.DataString, ref status);
                                                // The level is written only when parsing succeeded.
                                                if (status == cParser.eStatus.None)
                                                    ViewSweep.SourcePower = level;
                                            }
                                        }
                            }
                        }
                    }
                }
            }.Run(messageUnit, ref status);
        }
        #endregion
        #region [:SENSe]:ROSCillator[:SOURce] <char>
        [cCommandString("[:SENSe]:ROSCillator[:SOURce]", "CAA|Vna")]
        public cParser.eStatus SENSeROSCillator(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            return new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        {
                            // The reply shows whether an external frequency reference is present:
                            // "EXT" when it is, "INT" otherwise.
                            string source = VnaView.ExternalReference.ExtFreqReferencePresent ? "EXT" : "INT";
                            return source.ToCharArray();
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>() {
                            {
                                cProgramData.eType.String, new TypeHandler()
                                        {
                                            ImportDelegate = (d) =>
                                            {
                                            }
                                        }
                            }
                        }
                    }
                }
            }.Run(messageUnit, ref status);
        }
        #endregion
        #endregion //Source Commands
        #region Time Axis Commands

        #region :CALCulate:TRANsform:TIME:STARt
        [cCommandString(":CALCulate:TRANsform:TIME:STARt", "Vna")]
        public cParser.eStatus CALCulateTRANsformTIMESTARt(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            //':CALCulate:TRANsform:TIME:STARt?'
            if (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2))
            {
                // Without the time-domain option the handler returns ExecutionError at once,
                // without building a command or running the message unit.
                return cParser.eStatus.ExecutionError;
            }
            return new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        {
                            // The query formats the start time with its own decimal places and
                            // terminator. It reports the status name only if a setter in the same
                            // message has already failed.
                            return status == cParser.eStatus.None ?
                                (TmUtilities.MKSParseWithAppropDecimalAndTerminator(TimeDomainView.StartTime).ToCharArray()) :
                                status.ToString().ToCharArray();
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>() {
                            //':CALCulate:TRANsform:TIME:STARt 14S'
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                        {
                                            ImportDelegate = (d) =>
                                            {
                                                // The time unit suffix is checked first. If it is
                                                // rejected, status is set and the start time is left
                                                // unchanged.
                                                string terminator = CheckForTimeTerminator(d, ref status);
                                                if (status == cParser.eStatus.None)
                                                {
                                                    // The checked terminator is added to the number to
                                                    // form the string stored as the start time.
                                                    ViewDist.StartTime = CommandHelper.ToViewString(d.DataString, terminator);
                                                }
                                            }
                                        }
                            },
                        },
                    },
                },
            }.Run(messageUnit, ref status);
        }
        #endregion
        #region :CALCulate:TRANsform:TIME:STOP
        [cCommandString(":CALCulate:TRANsform:TIME:STOP", "Vna")]
        public cParser.eStatus CALCulateTRANsformTIMESTOP(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            //':CALCulate:TRANsform:TIME:STOP?'
            if (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2))
            {
                // Same option gate as the start-time command, so STOP is unavailable without
                // TimeDomain_2.
                return cParser.eStatus.ExecutionError;
            }
            return new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        {
                            // The stop time is formatted the same way as the start time. A failed
                            // setter earlier in the same message turns the reply into the status
                            // name.
                            return status == cParser.eStatus.None ?
                                (TmUtilities.MKSParseWithAppropDecimalAndTerminator(TimeDomainView.StopTime).ToCharArray()) :
                                status.ToString().ToCharArray();
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>() {
                            //':CALCulate:TRANsform:TIME:STOP 14S'
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                        {
                                            ImportDelegate = (d) =>
                                            {
                                                // The time suffix is checked first so that a bad
                                                // unit leaves the stop time unchanged.
                                                string terminator = CheckForTimeTerminator(d, ref status);
                                                if (status == cParser.eStatus.None)
                                                {
                                                    // The stop time is stored as number text plus the
                                                    // checked terminator.
                                                    ViewDist.StopTime = CommandHelper.ToViewString(d.DataString, terminator);
                                                }
                                            }
                                        }
                            },
                        },
                    },
                },
            }.Run(messageUnit, ref status);
        }
        #endregion

        #region :CALCulate:TRANsform:TIME:TYPE
        [cCommandString(":CALCulate:TRANsform:TIME:TYPE", "Vna")]
        public cParser.eStatus CALCulateTRANsformTIMETYPE(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            //':CALCulate:TRANsform:TIME:TYPE'
            if (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2))
            {
                // Same option gate, checked before the query is built.
                return cParser.eStatus.ExecutionError;
            }
            return new QueryCommand()
            {
                QueryDelegate = () =>
                    {
                        // Only two replies are possible: Lowpass gives "LPAS", and any other
                        // processing type gives "BPAS".
                        return (TimeDomainView.ProcessingType == VnaEnum.TDResponseType.Lowpass)
                        ? ("LPAS").ToCharArray() : ("BPAS").ToCharArray();
                    },
            }.Run(messageUnit, ref status);
        }
        #endregion

        #region :CALCulate#:TRANsform:TIME:BPASs:STIMulus
        [cCommandString(":CALCulate#:TRANsform:TIME:BPASs:STIMulus", "Vna")]
        public cParser.eStatus CALCulateTRANsformTIMEBPASsSTIMulus(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            //	':CALCulate#: TRANsform:TIME:BPASs:STIMulus?'
            if (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2))
            {
                // The option is checked before the trace suffix is read, so a missing option
                // causes ExecutionError even for a valid trace.
                return cParser.eStatus.ExecutionError;
            }
            // The trace suffix defaults to 1. It is checked inside each delegate rather than here,
            // so a bad trace fails only the query or set that uses it.
            int traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];

            return new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        {
                            // The trace is checked before GetTrace is called, and the reply is
                            // either the response type or the status name.
                            CheckTraceNumber(traceNum, ref status);
                            return (status == cParser.eStatus.None ?
                                (CommandHelper.ToQueryForm(GetTrace(traceNum).TimeDomainTraceSetup.ResponseType)) :
                                status.ToString().ToCharArray());
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>() {
                            //':CALCulate#:TRANsform:TIME:BPASs:STIMulus BSTep'
                            //':CALCulate#:TRANsform:TIME:BPASs:STIMulus IMPulse'
                            {
                                cProgramData.eType.String, new TypeHandler()
                                        {
                                            ImportDelegate = (d) =>
                                            {
                                                // The trace check and the parse of "BSTep" or
                                                // "IMPulse" both run before anything is written.
                                                CheckTraceNumber(traceNum, ref status);
                                                VnaEnum.TDResponseType responseType = CommandHelper.ToBandPassResponseType(d.DataString, ref status);
                                                // The response type is assigned only if status is
                                                // still None after both checks.
                                                if (status == cParser.eStatus.None)
                                                {
                                                    GetTrace(traceNum).TimeDomainTraceSetup.ResponseType = responseType;
                                                }
                                            }
                                        }
                            },
                        },
                    },
                },
            }.Run(messageUnit, ref status);
        }
        #endregion

        #endregion  //Time Axis Commands  
    }
}
