/*
 * Implements SCPI handlers for the Y-axis display scale, trace display state, auto and full
 * scaling, and an on/off switch for applying characterization, each bound to its command path by a
 * cCommandString attribute that also carries a tag string. Every handler builds a command object
 * (CommandWithParam, a bare QueryCommand or CommandBasic) and hands it the incoming message unit
 * through Run, whose result the handler returns. Query delegates read the current model value and
 * return it as a char array, while import delegates validate the parameter and write the model
 * only when validation leaves the shared status at None. The lambdas capture the method's local
 * status, and the same variable is passed by reference to Run, so a failure recorded inside a
 * delegate is visible to Run. Handlers whose path contains TRACe# take the first numeric suffix as
 * the trace number, default it to 1, and check it with CheckTraceNumber before calling GetTrace.
 */
using System.Globalization;
using ZENDARO.CommonApp.SCPI.Commands;
using static ZENDARO.Common.Terminator;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.VnaGui.View;
using ZENDARO.Common.Utilities;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        /// <summary>
        /// Query returns InstaCalVerification.ApplyCharacterization through ToQueryForm. A set is
        /// accepted as either String or DecimalNumeric data, and both routes run the same
        /// CheckForOnOff and ToOnOffStatus conversion, so a textual token and a numeric value reach
        /// one shared check.
        /// </summary>
        [cCommandString(":DIAGnostic:INSTacal:CHARacterization", "CAA")]
        public cParser.eStatus DIAGnosticINSTacalCHARacterization(cProgramMessageUnit messageUnit)
        {
            // Starts at None so that any other value after a delegate runs means that delegate
            // rejected its input; Run receives this same variable by reference.
            var status = cParser.eStatus.None;
            var executableCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate =
                        () => CommandHelper.ToQueryForm(InstaCalVerification.ApplyCharacterization),
                },
                ParameterHandlers = new System.Collections.Generic.List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // The parameter's data type picks the entry; types not listed here have no
                        // import delegate in this handler.
                        TypeHandlers = new System.Collections.Generic.Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.String,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        var checkOnOff = CheckForOnOff(d, ref status);
                                        // CheckForOnOff reports rejection only through status, so
                                        // this guard is what keeps an invalid token from changing
                                        // the setting.
                                        if (status == cParser.eStatus.None)
                                            InstaCalVerification.ApplyCharacterization = CommandHelper.ToOnOffStatus(checkOnOff);
                                    }
                                }
                            },
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // Same body as the String entry, so numeric and textual
                                        // parameters are validated and stored identically.
                                        var checkOnOff = CheckForOnOff(d, ref status);
                                        if (status == cParser.eStatus.None)
                                            InstaCalVerification.ApplyCharacterization = CommandHelper.ToOnOffStatus(checkOnOff);
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            };
            return executableCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Query and set operate on ViewAmplitude.SiteMasterScale.Bottom, a value the set path
        /// stores as a view string.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe:Y[:SCALe]:BOTTom", "CAA")]
        public cParser.eStatus DISPlayWINDowTRACeYSCALeBOTTom(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            // The Y-axis unit of the active trace is read once, when the handler is entered, and
            // the query delegate captures it to convert the stored Bottom through MSKParse before
            // formatting.
            var scaleTerminator = this.VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            var executableCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate =
                        () => TmUtilities.MSKParse(ViewAmplitude.SiteMasterScale.Bottom, scaleTerminator).ToString().ToCharArray()
                },
                ParameterHandlers = new System.Collections.Generic.List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new System.Collections.Generic.Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    { 
                                        // The set path takes its unit from the parameter through
                                        // CheckForScaleTerminator, not from scaleTerminator, and
                                        // ToViewString combines DataString with that terminator to
                                        // form the stored text.
                                        var terminator =  CheckForScaleTerminator(d, ref status);
                                        // Bottom stays unchanged whenever the terminator check
                                        // failed.
                                        if(status == cParser.eStatus.None)
                                            ViewAmplitude.SiteMasterScale.Bottom = CommandHelper.ToViewString(d.DataString, terminator);
                                    }
                                }
                            }
                        }
                    }
                }
            };
            return executableCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Mirror of the Bottom handler for SiteMasterScale.Top: same active-trace unit for queries
        /// and the same terminator check before a write.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe:Y[:SCALe]:TOP", "CAA")]
        public cParser.eStatus DISPlayWINDowTRACeYSCALeTOP(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var scaleTerminator = this.VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            var executableCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => TmUtilities.MSKParse(ViewAmplitude.SiteMasterScale.Top, scaleTerminator).ToString().ToCharArray()
                },
                ParameterHandlers = new System.Collections.Generic.List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new System.Collections.Generic.Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    { 
                                        // Only the terminator returned here, together with the raw
                                        // DataString, determines what is written to Top.
                                        var terminator = CheckForScaleTerminator(d, ref status);
                                        if(status == cParser.eStatus.None)
                                            ViewAmplitude.SiteMasterScale.Top= CommandHelper.ToViewString(d.DataString, terminator);
                                    }
                                }
                            }
                        }
                    }
                }
            };
            return executableCommand.Run(messageUnit, ref status);
        }
        
        /// <summary>
        /// Query only: with a bare QueryCommand no parameter handlers exist. The numeric suffix is
        /// not read; the value always comes from ViewAmplitude.VnaScale.Bottom.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe#:Y[:SCALe]:BOTTom", "Vna")]
        public cParser.eStatus DISPlayWINDowTRACeNumYSCALeBOTTom(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            // Unit of the active trace, used by MSKParse to express the stored Bottom in that
            // unit.
            var scaleTerminator = VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            var executableCommand = new QueryCommand()
            {
                QueryDelegate =
                    () => TmUtilities.MSKParse(ViewAmplitude.VnaScale.Bottom, scaleTerminator).ToString().ToCharArray(),
            };
            return executableCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Top counterpart of the query above, likewise independent of the trace number in the path
        /// and reading ViewAmplitude.VnaScale.Top.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe#:Y[:SCALe]:TOP", "Vna")]
        public cParser.eStatus DISPlayWINDowTRACeNumYSCALeTOP(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var scaleTerminator = VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            var executableCommand = new QueryCommand()
            {
                QueryDelegate =
                    () => TmUtilities.MSKParse(ViewAmplitude.VnaScale.Top, scaleTerminator).ToString().ToCharArray(),
            };
            return executableCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Reads or sets VnaScale.Resolution of the active amplitude on the trace chosen by the
        /// numeric suffix.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe#:Y[:SCALe]:PDIVision", "Vna")]
        public cParser.eStatus DISPlayWINDowTRACeYSCALePDIVision(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            // Taken from the active trace, not from the trace named by the suffix, so a query on
            // another trace formats its value with the active trace's unit.
            var scaleTerminator = VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            // Example: TRACe3 gives 3, and a path without a suffix gives 1.
            var traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            var executableCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        // The check is repeated inside each delegate rather than once up front, so
                        // the query and the set path each stop before GetTrace on a bad number.
                        CheckTraceNumber(traceNum, ref status);
                        if (status != cParser.eStatus.None)
                            return status.ToString().ToCharArray();
                        
                        var trace = GetTrace(traceNum);
                        // The invariant culture keeps the decimal separator a period regardless of
                        // the system locale.
                        return TmUtilities.MSKParse(trace.AmplitudeCollection.ActiveAmplitude.VnaScale.Resolution, scaleTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray();
                    }
                },
                ParameterHandlers = new System.Collections.Generic.List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new System.Collections.Generic.Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // Order matters: the trace number is checked before
                                        // GetTrace, and the terminator only after the trace is
                                        // known to exist.
                                        CheckTraceNumber(traceNum, ref status);
                                        if (status != cParser.eStatus.None)
                                            return;
                                        var trace = GetTrace(traceNum);
                                        // The Vna variant of the terminator check is used here,
                                        // unlike the SiteMasterScale handlers.
                                        var terminator = CheckForScaleTerminatorVna(d, ref status);
                                        if (status != cParser.eStatus.None)
                                            return;
                                        // Reached only when both checks left status at None; the
                                        // stored value is the view string built from the raw
                                        // DataString.
                                        trace.AmplitudeCollection.ActiveAmplitude.VnaScale.Resolution = CommandHelper.ToViewString(d.DataString, terminator);
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            };
            return executableCommand.Run(messageUnit, ref status);
        }
        
        /// <summary>
        /// Same structure as PDIVision but targets VnaScale.RefValue of the selected trace's active
        /// amplitude.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe#:Y[:SCALe]:RLEVel", "Vna")]
        public cParser.eStatus DISPlayWINDowTRACeYSCALeRLEVel(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var scaleTerminator = VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            var traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            var executableCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        CheckTraceNumber(traceNum, ref status);
                        if (status != cParser.eStatus.None)
                            return status.ToString().ToCharArray();
                        
                        var trace = GetTrace(traceNum);
                        // RefValue is converted with the active trace's unit captured above and
                        // formatted with the invariant culture.
                        return TmUtilities.MSKParse(trace.AmplitudeCollection.ActiveAmplitude.VnaScale.RefValue, scaleTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray();
                    }
                },
                ParameterHandlers = new System.Collections.Generic.List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new System.Collections.Generic.Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        CheckTraceNumber(traceNum, ref status);
                                        if (status != cParser.eStatus.None)
                                            return;
                                        var trace = GetTrace(traceNum);
                                        // A bad terminator returns here with the trace already
                                        // fetched but nothing written.
                                        var terminator = CheckForScaleTerminatorVna(d, ref status);
                                        if (status != cParser.eStatus.None)
                                            return;
                                        trace.AmplitudeCollection.ActiveAmplitude.VnaScale.RefValue = CommandHelper.ToViewString(d.DataString, terminator);

                                    }
                                    
                                }
                            }
                        }
                    }
                }
            };
            return executableCommand.Run(messageUnit, ref status);
        }
       
        /// <summary>
        /// Reads or sets VnaScale.RefLine of the selected trace; unlike the other scale handlers it
        /// takes no unit or terminator.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe#:Y[:SCALe]:RPOSition", "Vna")]
        public cParser.eStatus DISPlayWINDowTRACeYSCALeRPOSition(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            var executableCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        CheckTraceNumber(traceNum, ref status);
                        if (status != cParser.eStatus.None)
                            return status.ToString().ToCharArray();
                        
                        var trace = GetTrace(traceNum);
                        // RefLine is formatted directly with the invariant culture, without
                        // MSKParse.
                        return trace.AmplitudeCollection.ActiveAmplitude.VnaScale.RefLine.ToString(CultureInfo.InvariantCulture).ToCharArray();
                    }
                    
                },
                ParameterHandlers = new System.Collections.Generic.List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new System.Collections.Generic.Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        CheckTraceNumber(traceNum, ref status);
                                        if (status != cParser.eStatus.None)
                                            return;
                                        // ToInt reports a parse failure through status; only an
                                        // integer reaches the model.
                                        var refLine = CommandHelper.ToInt(d.DataString, ref status);
                                        if (status == cParser.eStatus.None)
                                        {
                                            // The trace is fetched only after both the trace
                                            // number and the integer parse succeeded.
                                            var trace = GetTrace(traceNum);
                                            trace.AmplitudeCollection.ActiveAmplitude.VnaScale.RefLine = refLine;
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            };
            return executableCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Action-only command: no status local and no parameters, Run gets only the message unit
        /// and ViewAmplitude.AutoScale runs.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe:Y[:SCALe]:AUToscale", "CAA|Vna")]
        public cParser.eStatus DISPlayWINDowTRACeYSCALeAUToscale(cProgramMessageUnit messageUnit)
        {
            var executableCommand = new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = () => {ViewAmplitude.AutoScale();}
                }
            };
            return executableCommand.Run(messageUnit);
        }

        /// <summary>
        /// Calls ViewAmplitude.FullScale; the next handler registers a second path spelling that
        /// calls the same method.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe:Y[:SCALe]:FULLscale", "CAA|Vna")]
        public cParser.eStatus DISPlayWINDowTRACeYSCALeFULLscale(cProgramMessageUnit messageUnit)
        {
            var executableCommand = new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = () => { ViewAmplitude.FullScale(); }
                }
            };
            return executableCommand.Run(messageUnit);
        }

        /// <summary>
        /// Same action as FULLscale under the FULlscale spelling of the path.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe:Y[:SCALe]:FULlscale", "CAA|Vna")]
        public cParser.eStatus DISPlayWINDowTRACeYSCALeFULlscale(cProgramMessageUnit messageUnit)
        {
            var executableCommand = new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = () => { ViewAmplitude.FullScale(); }
                }
            };
            return executableCommand.Run(messageUnit);
        }
        
        /// <summary>
        /// Query returns ViewActiveTrace.ViewTraceMode in query form; a set accepts only String
        /// data, and no handler is registered for numeric data.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe:STATe", "CAA|Vna")]
        public cParser.eStatus DISPlayWINDowTRACeSTATe(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var executableCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => CommandHelper.ToQueryForm(ViewActiveTrace.ViewTraceMode),
                },
                ParameterHandlers = new System.Collections.Generic.List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new System.Collections.Generic.Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.String,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) => { var mode = CommandHelper.ToTraceDisplay(d.DataString, ref status); if (status == cParser.eStatus.None) ViewActiveTrace.ViewTraceMode = mode; },
                                }
                            }
                        }
                    }
                }
            };
            return executableCommand.Run(messageUnit, ref status);
        }
        
    }
}
