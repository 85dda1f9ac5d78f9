/*
 * Maps SCPI display, sweep and capture commands onto the VNA view model. Each command method
 * builds a CommandWithParam, QueryCommandWithParam or CommandBasic from delegates and hands the
 * message unit to its Run method. Query delegates read view state and return it as characters.
 * Import delegates parse a parameter and write any error into a local status that Run also
 * receives by ref; the display and sweep setters change view state only while that status is still
 * None. A sweep is started by setting SweepState to Run. A PropertyChanged listener then waits for
 * SweepState to become Hold, sets SweepStatus to Completed and, for data queries, signals
 * _sweepComplete so the waiting query can format the chosen trace according to the shared
 * _dataType field.
 */
#region UsingDirectives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.Interfaces;
using ZENDARO.Common;
using ZENDARO.Configurable;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.VnaGui.View;
using System.Globalization;
using Terminator = ZENDARO.Common.Terminator;
using SweepType = ZENDARO.VnaGui.View.GuiEnum.SweepType;
using SweepState = ZENDARO.VnaGui.View.GuiEnum.SweepState;

#endregion UsingDirectives

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        #region Methods

        /// <summary>
        /// Sets or queries the layout of the live traces.
        /// </summary>
        /// <param name="messageUnit">
        /// The message unit containing the message to parse..
        /// </param>
        /// <returns>The parser status.</returns>
        [cCommandString(":DISPlay[:WINDow]:TRACe:FORMat",
             "Vna")]
        public cParser.eStatus DISPlayWINDowTRACeFORMat(cProgramMessageUnit messageUnit)
        {
            // status is captured by the import delegate below and also passed by ref to Run, so
            // both use the same variable: an error written inside the delegate is the status Run
            // sees and returns.
            cParser.eStatus status = cParser.eStatus.None;

            // The query returns the current layout through ToQueryForm. For setting, only a
            // character-type handler is registered, so the layout is given as a mnemonic.
            CommandWithParam cmd = new CommandWithParam
            {
                QueryHandler =
                    new QueryCommand
                    {
                        QueryDelegate =
                            () => CommandHelper.ToQueryForm(VnaView.LiveTraces.TraceLayout) 
                    },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                        {
                                            // An unknown layout mnemonic is reported through
                                            // status by ToDisplayFormat and leaves TraceLayout as
                                            // it was.
                                            var layout = CommandHelper.ToDisplayFormat(d.DataString, ref status);
                                            if (status == cParser.eStatus.None)
                                                VnaView.LiveTraces.TraceLayout = layout;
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
        /// Sets or queries the group-delay aperture of the active trace in Hz. The query formats
        /// the stored aperture with MSKParse and the Hz terminator, and the set form registers only
        /// a decimal numeric handler.
        /// </summary>
        [cCommandString(":DISPlay:WINDow:TRACe:Y[:SCALe]:GDAPerture",
            "Vna")]
        public cParser.eStatus DISPlayWINDowTRACeYSCALeGDAPerture(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            CommandWithParam cmd = new CommandWithParam
            {
                QueryHandler =
                    new QueryCommand
                    {
                        QueryDelegate =
                            () => TmUtilities.MSKParse(ViewActiveTrace.AmplitudeCollection.GroupDelayAperture, Terminator.TerminatorType.Hz).ToString().ToCharArray()
                    },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                        {
                                            if (status == cParser.eStatus.None)
                                            {
                                                // DataString is parsed by Convert.ToInt32 under the
                                                // current culture, then cast to double and formatted
                                                // with the Hz terminator before it is stored. For
                                                // example, "500" becomes 500.0 formatted as Hz.
                                                ViewActiveTrace.AmplitudeCollection.GroupDelayAperture = TmUtilities.Format((double)Convert.ToInt32(d.DataString), Terminator.TerminatorType.Hz);
                                            }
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
        /// Switches display updating on or off, or queries it. The numeric and character handlers
        /// are identical, so both ways of writing a boolean reach CheckForOnOff.
        /// </summary>
        [cCommandString(":DISPlay:UPDate")]
        public cParser.eStatus DISPlayUPDate(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            var cmd =
                new CommandWithParam
                {
                    QueryHandler=
                        new QueryCommand
                        {
                            QueryDelegate =
                                () => CommandHelper.ToQueryForm(ViewSystemControl.DisplayStatus)
                        },
                    ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                            {
                                {
                                    cProgramData.eType.DecimalNumeric,
                                    new TypeHandler
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // CheckForOnOff turns the parameter into a boolean and
                                            // reports an unusable value through status. The
                                            // display status is changed, via ToOnOffStatus, only
                                            // when status stays None.
                                            var turnOn = CheckForOnOff(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                ViewSystemControl.SetDisplayStatus(CommandHelper.ToOnOffStatus(turnOn));
                                            }
                                        }
                                    }
                                },
                                {
                                cProgramData.eType.Character,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                        {
                                            // Same path as the numeric handler above, for
                                            // character data.
                                            var turnOn = CheckForOnOff(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                ViewSystemControl.SetDisplayStatus(CommandHelper.ToOnOffStatus(turnOn));
                                            }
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
        /// Checks the terminator tag and sets the Scale (Vertical).
        /// </summary>
        /// <param name="data">
        /// The message unit containing the terminator.
        /// </param>
        /// <param name="status">
        /// The status return.
        /// </param>
        /// <returns>The current terminator type string.</returns>
        private string CheckForScaleTerminator(cProgramData data, ref cParser.eStatus status)
        {
            // The suffix is compared in upper case, so "db", "dB" and "DB" are treated alike.
            var terminator = data.DataSuffix.ToUpper();
            var terminatortype = VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            // Only an empty suffix or a dB suffix is accepted. With any other suffix, e.g. "V",
            // status becomes CommandError and "V" itself is returned. Otherwise the result is the
            // type string of the active trace's Y-axis unit, whatever that unit is.
            if (terminator != "" && terminator != "DB")
            {
                status = cParser.eStatus.CommandError;
                return terminator; // return for query
            }

            return Terminator.TerminatorTypeString[(int) terminatortype];
        }

        /// <summary>
        /// Checks the terminator tag and sets the Scale (Vertical).
        /// </summary>
        /// <param name="data">
        /// The message unit containing the terminator.
        /// </param>
        /// <param name="status">
        /// The status return.
        /// </param>
        /// <returns>The current terminator type string.</returns>
        private string CheckForScaleTerminatorVna(cProgramData data, ref cParser.eStatus status)
        {
            // The result is always built from a prefix string and a unit string. It starts from no
            // prefix and the active trace's Y-axis unit, and the uppercased suffix may replace
            // either one.
            var terminator = data.DataSuffix.ToUpper();
            var terminatortype = VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            var terminatorprefix = Terminator.TerminatorPrefix.None;

            switch (terminator)
            {
                // A dB suffix is valid only when the axis already shows dB. Otherwise status
                // becomes CommandError and the unit is switched to dB, so the returned text names
                // dB instead of the axis unit.
                case "DB":
                    if (terminatortype == Terminator.TerminatorType.dB) break;
                    status = cParser.eStatus.CommandError;
                    terminatortype = Terminator.TerminatorType.dB;
                    break;
                // The time prefixes change only the prefix and keep the axis unit without checking
                // it. With an axis in seconds, "NS" returns the nano prefix string followed by the
                // s type string. "MS" maps to milli here.
                case "PS":
                    terminatorprefix = Terminator.TerminatorPrefix.pico;
                    break;
                case "NS":
                    terminatorprefix = Terminator.TerminatorPrefix.nano;
                    break;
                case "MS":
                    terminatorprefix = Terminator.TerminatorPrefix.milli;
                    break;
                // A bare seconds suffix follows the dB case: it is accepted when the axis is in s,
                // and otherwise gives CommandError with the unit forced to s.
                case "S":
                    if (terminatortype == Terminator.TerminatorType.s) break;
                    status = cParser.eStatus.CommandError;
                    terminatortype = Terminator.TerminatorType.s;
                    break;
                // No suffix keeps the None prefix and the axis unit, so the result is just the
                // axis unit's type string.
                case "":
                    break;
                // Any other suffix sets CommandError, and the returned text falls back to the None
                // prefix with the axis unit.
                default:
                    status = cParser.eStatus.CommandError;
                    break;
            }
            // Both enums are cast to int and used as indexes into the string arrays. Their numeric
            // values must therefore match the order of TerminatorPrefixString and
            // TerminatorTypeString.
            return (Terminator.TerminatorPrefixString[(int) terminatorprefix] + Terminator.TerminatorTypeString[ (int)terminatortype]);
        }


        //Sweep

        [cCommandString(":INITiate[:IMMediate]",
            "CAA|Vna")]
        public cParser.eStatus INITiateIMMediate(cProgramMessageUnit messageUnit)
        {
            var cmd = new CommandBasic
            {
                ActionHandler =
                    new ActionHandler
                    {
                        ExecuteDelegate = () =>
                        {
                            // The action has an effect only in the Single sweep type; in any other
                            // type nothing changes. Removing the handler before adding it keeps
                            // exactly one subscription, even when the command is repeated before
                            // the previous sweep reaches Hold, because removing an absent handler
                            // does nothing.
                            if (ViewSweep.SweepType == SweepType.Single)
                            {
                                ((INotifyPropertyChanged)ViewSweep).PropertyChanged -= ViewSweep_PropertyChanged;
                                ((INotifyPropertyChanged)ViewSweep).PropertyChanged += ViewSweep_PropertyChanged;
                                // SweepStatus becomes Restarted before SweepState is set to Run.
                                // The handler moves it to Completed once SweepState reaches Hold.
                                SweepStatus = SweepStatusFlag.Restarted;
                                ViewSweep.SweepState = SweepState.Run;
                            }
                        }
                    }
            };

            return cmd.Run(messageUnit);
        }

        /// <summary>
        /// Acts as a one-shot listener. It ignores every change except SweepState turning to Hold;
        /// on that change it marks the sweep Completed and unsubscribes itself, so later Hold
        /// changes no longer reach it until INITiate:IMMediate attaches it again.
        /// </summary>
        void ViewSweep_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SweepState" && ((ISweep)sender).SweepState == SweepState.Hold)
            {
                SweepStatus = SweepStatusFlag.Completed;
                ((INotifyPropertyChanged)ViewSweep).PropertyChanged -= ViewSweep_PropertyChanged;
            }
        }


        /// <summary>
        /// Sets or queries continuous sweeping. One shared delegate serves numeric and character
        /// data, and the query reports GetIsContinuousStatus of the current sweep type.
        /// </summary>
        [cCommandString(":INITiate:CONTinuous",
            "CAA|Vna")]
        public cParser.eStatus INITiateCONTinuous(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            var fnSet =
                new Action<cProgramData>(
                    d =>
                    {
                        // If CheckForOnOff flags the value, SetSweepType is skipped and the sweep
                        // type stays as it was.
                        var continuousOn = CheckForOnOff(d, ref status);
                        if (status == cParser.eStatus.None)
                        {
                            SetSweepType(continuousOn);
                        }
                    });

            var cmd = new CommandWithParam
            {
                QueryHandler =
                    new QueryCommand
                    {
                        QueryDelegate = () => GetIsContinuousStatus(ViewSweep.SweepType).ToQueryForm()
                    },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = fnSet
                                }
                            },
                            {
                                cProgramData.eType.Character,
                                new TypeHandler
                                {
                                    ImportDelegate = fnSet
                                }
                            }
                        }
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Holds or releases the sweep. The query reports GetIsHoldStatus of the current SweepState
        /// and does not depend on the sweep type.
        /// </summary>
        [cCommandString(":INITiate:HOLD",
            "CAA|Vna|VVM")]
        public cParser.eStatus INITiateHOLD(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

           var fnSet = new Action<cProgramData> (d =>
                    {
                        // Under external triggering, the set form is refused with CommandError
                        // before the parameter is read. Neither a valid nor an invalid value then
                        // reaches SetSweepState.
                        if (ViewSweep.SweepType == SweepType.ExternalTrigger)
                        {
                            status = cParser.eStatus.CommandError;
                            return;
                        }
                        var doHold = CheckForOnOff(d, ref status);
                        if (status == cParser.eStatus.None)
                        {
                            SetSweepState(doHold);
                        }
                    });

            var cmd = new CommandWithParam
            {
                QueryHandler =
                    new QueryCommand
                    {
                        QueryDelegate = () => GetIsHoldStatus(ViewSweep.SweepState).ToQueryForm()
                    },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = fnSet
                                }
                            },
                            {
                                cProgramData.eType.Character,
                                new TypeHandler
                                {
                                    ImportDelegate = fnSet
                                }
                            }
                        }
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }

        //Trace  :INITiate#:DATA QUERY

        [cCommandString(":INITiate#:DATA")]
        public cParser.eStatus INITiateNumDATA(cProgramMessageUnit messageUnit)
        {
            // Returns trace data after a fresh single sweep: the query restarts the sweep, blocks
            // until it ends and returns the chosen trace's data. An optional character parameter
            // selects the data format.
            cParser.eStatus status = cParser.eStatus.None;

            // The numeric suffix selects the trace and defaults to 1. "INITiate2:DATA?" gives "2"
            // and "INITiate:DATA?" gives "1". InvariantCulture keeps the digits free of
            // culture-specific formatting.
            var traceString = messageUnit.NumericSuffixList.Count == 0 ? "1" : messageUnit.NumericSuffixList[0].ToString(
                CultureInfo.InvariantCulture);

            var trNum = CheckTraceNumber(traceString, ref status);

            var cmd = new QueryCommandWithParam
            {
                QueryDelegate =
                               () =>
                               {
                                   // Outside the Single sweep type, the request is an
                                   // ExecutionError. The trace check below can replace that with
                                   // CommandError, and in either case no sweep is started.
                                   if (ViewSweep.SweepType != SweepType.Single)
                                   {
                                       status = cParser.eStatus.ExecutionError;
                                   }

                                   // A trace number above NumOfDisplayTraces is treated as missing
                                   // without calling GetTrace. For example, with 2 displayed
                                   // traces, trace 3 gives null and therefore CommandError.
                                   var trace = VnaView.LiveTraces.NumOfDisplayTraces < trNum ? null : GetTrace(trNum);

                                   if (trace == null)
                                   {
                                       status = cParser.eStatus.CommandError;
                                   }

                                   if (status != cParser.eStatus.None)
                                   {
                                       // An error is returned as the enum name in text, e.g.
                                       // "CommandError", instead of trace data.
                                       return status.ToString().ToCharArray();
                                   }

                                   // Reached only while status is None. SetAndWaitForData blocks
                                   // this call until the sweep ends or the wait times out.
                                   var value = SetAndWaitForData(trace);
                                   return value.ToCharArray();
                               },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // The character parameter stores its data type in the shared _dataType
                        // field, which WaitForEndOfSweepData reads when formatting. Without the
                        // parameter, the type stored by an earlier command is used.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler
                                {
                                    ImportDelegate =
                                        d => _dataType = GetDataType(d.DataString, ref status)
                                }
                            }
                        }
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Attaches the sweep-time listener exactly once, by removing it and then adding it, and
        /// restarts the sweep. The command takes no parameter and has no query.
        /// </summary>
        [cCommandString(":CAPTure:STARt")]
        public cParser.eStatus INITiateSTARt(cProgramMessageUnit messageUnit)
        {
            var cmd = new CommandBasic
            {
                ActionHandler =
                    new ActionHandler
                    {
                        ExecuteDelegate = () =>
                            {
                                VnaView.SweepTimeInMilliSecondsUpdatedEvent -= VnaView_SweepTimeInMilliSecondsUpdatedEvent;
                                VnaView.SweepTimeInMilliSecondsUpdatedEvent += VnaView_SweepTimeInMilliSecondsUpdatedEvent;
                                ViewSweep.RestartSweep();
                            }
                    }
            };

            return cmd.Run(messageUnit);
        }

        /// <summary>
        /// Only detaches the sweep-time listener that CAPTure:STARt attached; the sweep itself is
        /// not stopped here.
        /// </summary>
        [cCommandString(":CAPTure:STOP")]
        public cParser.eStatus INITiateSTOP(cProgramMessageUnit messageUnit)
        {
            var cmd = new CommandBasic
            {
                ActionHandler =
                    new ActionHandler
                    {
                        ExecuteDelegate = () =>
                            {
                                VnaView.SweepTimeInMilliSecondsUpdatedEvent -= VnaView_SweepTimeInMilliSecondsUpdatedEvent;
                            }
                    }
            };

            return cmd.Run(messageUnit);
        }

        /// <summary>
        /// Returns a trace's data after the next signal of _sweepComplete, without starting a sweep
        /// itself.
        /// </summary>
        [cCommandString(":CAPTure:TRACe#:DATA")]
        public cParser.eStatus CAPTureTRACeNumDATA(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            var traceString = messageUnit.NumericSuffixList.Count == 0 ? "1" : messageUnit.NumericSuffixList[0].ToString(
               CultureInfo.InvariantCulture);

            var trNum = CheckTraceNumber(traceString, ref status);

            var cmd = new QueryCommandWithParam
            {

                QueryDelegate =
                        () =>
                        {
                            // The event is reset first, so a signal left over from an earlier
                            // sweep cannot release the wait at once. The query then waits for a
                            // Set that happens after this point.
                            _sweepComplete.Reset();

                            // Uses the same trace-number rule as INITiate#:DATA, but unlike that
                            // command it accepts any sweep type.
                            var trace = VnaView.LiveTraces.NumOfDisplayTraces < trNum ? null : GetTrace(trNum);

                            if (trace == null)
                            {
                                status = cParser.eStatus.CommandError;
                            }

                            if (status != cParser.eStatus.None)
                            {
                                return status.ToString().ToCharArray();
                            }

                            string fcnnestedcast = WaitForEndOfSweepData(trace);

                            return fcnnestedcast.ToCharArray();  
                        },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler
                                {
                                    ImportDelegate =
                                        d => _dataType = GetDataType(d.DataString, ref status)
                                }
                            }
                        }
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Runs one sweep and collects its data. The data-output handler is attached once, the
        /// sweep restarts when SweepState is set to Run, and the thread blocks in
        /// WaitForEndOfSweepData until the handler sees Hold.
        /// </summary>
        private string SetAndWaitForData(ITrace trace)
        {
            // Restart the sweep
            ((INotifyPropertyChanged)ViewSweep).PropertyChanged -= ViewSweepPropertyChangedTriggerDataOutput;
            ((INotifyPropertyChanged)ViewSweep).PropertyChanged += ViewSweepPropertyChangedTriggerDataOutput;
            SweepStatus = SweepStatusFlag.Restarted;
            ViewSweep.SweepState = SweepState.Run;

            var datastr = WaitForEndOfSweepData(trace);

            ((INotifyPropertyChanged)ViewSweep).PropertyChanged -= ViewSweepPropertyChangedTriggerDataOutput;
            // After the wait, the handler is removed and the event reset, leaving no subscription
            // and no pending signal for the next query.
            _sweepComplete.Reset();

            return datastr;

        }

        private string WaitForEndOfSweepData(ITrace trace)
        {
            // WaitOne waits up to 600000 ms, which is ten minutes, and its result is not checked.
            // Whether the event was signalled or the wait timed out, the trace is then read,
            // formatted with _dataType and given a header.
            _sweepComplete.WaitOne(600000, false);

            return AddHeaderToFormattedData(GetDataString(trace, _dataType));
        }

        /// <summary>
        /// Unlike ViewSweep_PropertyChanged, this handler does not remove itself; SetAndWaitForData
        /// removes it after the wait. Every change of SweepState to Hold marks the sweep Completed
        /// and sets _sweepComplete, which releases a waiting data query.
        /// </summary>
        void ViewSweepPropertyChangedTriggerDataOutput(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SweepState") return;

            if (((ISweep) sender).SweepState == SweepState.Hold)
            {
                SweepStatus = SweepStatusFlag.Completed;
                _sweepComplete.Set();
            }
        }

        #endregion Methods 
    }
}
