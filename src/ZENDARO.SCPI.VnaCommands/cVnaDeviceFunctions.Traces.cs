/*
 * Implements the SCPI trace commands of the VNA application, plus two MMEMory load commands, as
 * handlers that each build a command object and run it against the incoming message unit. Each
 * handler declares a local status, lets its query and import lambdas capture and update it, and
 * passes it by reference to Run, so an error raised inside a lambda becomes the handler's return
 * value. The private check helpers turn parameter text or suffix numbers into trace numbers and
 * flag out-of-range values. GetTrace then maps a one-based trace number onto the zero-based
 * selection in the live trace collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using ZENDARO.PublicInterfaces;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.VnaGui.View;
using ZENDARO.Common;
using ZENDARO.Core.View;
using ZENDARO.Configurable;
using ZENDARO.CommonApp.SCPI;
using ZENDARO.Common.Utilities;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        #region private Methods

        /// <summary>
        /// Validates a zero-based trace index, so the accepted range is 0 up to one less than the
        /// trace limit. Outside the Vna application the limit is 2, so "2" fails there and only 0
        /// or 1 pass. Status is only ever set to ExecutionError and never cleared, so an earlier
        /// error stays in place.
        /// </summary>
        private int CheckTraceIndex(string traceIndex, ref cParser.eStatus status)
        {
            int trIndex = 0;
            try
            {
                // Convert.ToInt16 throws on non-numeric text or on values outside the Int16 range.
                // The catch below turns that into ExecutionError, and trIndex is then returned as
                // 0.
                trIndex = Convert.ToInt16(traceIndex);
                int maxNumTraces = (SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType == CoreGuiEnum.ApplicationEnum.Vna) ? VnaConfigurable.MaxNumTraces : 2;
                if ((trIndex < 0) || (trIndex >= maxNumTraces))
                {
                    status = cParser.eStatus.ExecutionError;
                }
            }
            catch
            {
                status = cParser.eStatus.ExecutionError;
            }

            return trIndex;
        }

        /// <summary>
        /// Validates a one-based trace number against VnaConfigurable.MinNumTraces and the trace
        /// limit, both ends inclusive. The value is returned even when it fails, so callers must
        /// test status before using it.
        /// </summary>
        private int CheckTraceNumber(string traceNum, ref cParser.eStatus status)
        {
            int trNum = 0;
            try
            {
                trNum = Convert.ToInt16(traceNum);
                int maxNumTraces = (SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType == CoreGuiEnum.ApplicationEnum.Vna) ? VnaConfigurable.MaxNumTraces : 2;
                // Unlike CheckTraceIndex, the upper bound is inclusive here. With the non-Vna
                // limit of 2, "2" passes and "3" sets ExecutionError.
                if ((trNum < VnaConfigurable.MinNumTraces) || (trNum > maxNumTraces))
                {
                    status = cParser.eStatus.ExecutionError;
                }
            }
            catch
            {
                status = cParser.eStatus.ExecutionError;
            }

            return trNum;
        }

        /// <summary>
        /// Overload for trace numbers that arrive already parsed, such as the numeric suffix of a
        /// TRACe# header. It applies the same inclusive range check without any text conversion.
        /// </summary>
        private int CheckTraceNumber(int trNum, ref cParser.eStatus status)
        {
            try
            {
                int maxNumTraces = (SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType == CoreGuiEnum.ApplicationEnum.Vna) ? VnaConfigurable.MaxNumTraces : 2;
                if ((trNum < VnaConfigurable.MinNumTraces) || (trNum > maxNumTraces))
                {
                    status = cParser.eStatus.ExecutionError;
                }
            }
            catch
            {
                // Only the lookup of the active channel and application type can throw here, so
                // any failure there is reported as ExecutionError.
                status = cParser.eStatus.ExecutionError;
            }

            return trNum;
        }
        /// <summary>
        /// Shortcut to the active trace of the live trace collection.
        /// </summary>
        private ITrace ViewActiveTrace
        {
            get
            {
                return VnaView.LiveTraces.ActiveTrace;
            }
        }
  
        #endregion

        #region SCPI SA Commands

        /// <summary>
        /// returns the data of the specified trace in the current data format
        /// </summary>
        [cCommandString(":TRACe[:DATA]", "CAA|Vna")]
        public cParser.eStatus TRACeDATA(cProgramMessageUnit messageUnit)
        {
            // Shared status, captured by the lambdas below. Passing it by ref to Run lets errors
            // set inside the import delegate reach the caller.
            cParser.eStatus status = cParser.eStatus.None;

            // Starts out pointing at the first trace, because Select takes a zero-based position.
            // If the import delegate runs, it replaces this captured trace before the query reads
            // it.
            var selected_trace = VnaView.LiveTraces.Traces.Select(0);
            var command = new QueryCommandWithOptionalParam()
            {
                //queryDelegate: return the specified trace data in current data format and add a SCPI-header
                QueryDelegate = () =>
                {
                    // A null trace means the requested number is higher than the number of
                    // displayed traces, and the reply is then an empty character array.
                    if (selected_trace == null)
                        return String.Empty.ToCharArray();
                    // Refreshes RawData before the real and imaginary values are read below.
                    selected_trace.GetRawData();
                    //the traceData is formatted in current selected data format
                    var dataFormat = GetFormatDataDelegateForRealImag(_dataFormat);
                    // The formatter chosen for the current _dataFormat combines the real and
                    // imaginary arrays, scaled by the live traces' SCPI data multiplier, into one
                    // text block.
                    string traceData = dataFormat((IEnumerable<float>)selected_trace.RawData.RealValues, (IEnumerable<float>)selected_trace.RawData.ImagValues, VnaView.LiveTraces.SCPIDataMultiplier);
                    //SCPI-header is added to the data and return
                    return AddHeaderToFormattedData(traceData).ToCharArray();
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler() //trace number and it's optional don't err if there isn't one selected
                    {
                        // When no trace number is sent, the default "1" is used, so a bare query
                        // returns trace 1.
                        IsOptional=true,
                        DefaultValue = new cProgramData(cProgramData.eType.DecimalNumeric, "1"),
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = (d) => {
                                    // Status may already hold an error set earlier in Run. In that
                                    // case the selection is left unchanged.
                                    int trace_number = CheckTraceNumber(d.DataString, ref status);
                                    if(status == cParser.eStatus.None)
                                    {
                                        // A number above the displayed count nulls the selection
                                        // rather than raising an error. With 2 traces displayed, a
                                        // request for 3 yields an empty reply.
                                        selected_trace = (VnaView.LiveTraces.NumOfDisplayTraces < trace_number) ? null : GetTrace(trace_number);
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
        /// set/query the total number of traces to be displayed
        /// </summary>
        [cCommandString("[:SENSe]:TRACe:TOTal", "Vna")]
        public cParser.eStatus SENSeTRACeTOTal(cProgramMessageUnit messageUnit)
        {
            // Shared status, captured by the import delegate and passed by ref to Run.
            cParser.eStatus status = cParser.eStatus.None;
            // A bare query returns the displayed trace count as invariant-culture text, and a
            // numeric parameter sets that count.
            var command = new CommandWithParam()
            {
                QueryHandler  = new QueryCommand()
                {
                    QueryDelegate = () => { return VnaView.LiveTraces.NumOfDisplayTraces.ToString(CultureInfo.InvariantCulture).ToCharArray(); }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // The trace count must always be supplied when setting.
                        IsOptional=false,
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = (d) => {
                                      // Int32.Parse uses the current culture and throws on text
                                      // that is not an integer. No range check runs before it.
                                      int traceCount = Int32.Parse(d.DataString);
                                     // The accepted count is fixed at 1 to 4 here, independent of
                                     // VnaConfigurable. For example, 5 sets ExecutionError and
                                     // leaves the displayed count unchanged.
                                     if((traceCount < 1)||(traceCount > 4))
                                      {  status = cParser.eStatus.ExecutionError;
                                         return;
                                      }
                                       // Written only after the range check passes, because the
                                       // early return above skips it.
                                       VnaView.LiveTraces.NumOfDisplayTraces = traceCount;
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
        /// sets a trace display domain
        /// </summary>
        [cCommandString("[:SENSe]:TRACe#:DOMain", "Vna")]
        public cParser.eStatus SENSeTRACeDOMain(cProgramMessageUnit messageUnit)
        {
            // Shared status, captured by both delegates and passed by ref to Run.
            cParser.eStatus status = cParser.eStatus.None;
            // The trace number comes from the header suffix, so TRACe2:DOMain targets trace 2.
            // Without a suffix it defaults to 1.
            int traceNum = (messageUnit.NumericSuffixList.Count == 0) ? 1 : messageUnit.NumericSuffixList[0];

            var command = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                     {
                         // The check result is read through status, not through the returned
                         // value.
                         CheckTraceNumber(traceNum, ref status);
                         // On an invalid trace number the reply is the status name as text, for
                         // example the characters of "ExecutionError", instead of a domain
                         // keyword.
                         return (status == cParser.eStatus.None) ? CommandHelper.ToQueryForm(GetTrace(traceNum).SweepDomain) : status.ToString().ToCharArray();
                     }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // A domain keyword must always be given when setting.
                        IsOptional=false,
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.Character, new TypeHandler()
                            {
                                ImportDelegate = (d) => {
                                         // Records a range error in status before the domain
                                         // keyword is converted.
                                         CheckTraceNumber(traceNum, ref status);
                                          // ToSweepDomain can also record an error in status. The
                                          // assignment below then runs only if both the range
                                          // check and the conversion left status at None.
                                          VnaEnum.SweepDomainEnum parameter_value = CommandHelper.ToSweepDomain(d.DataString, ref status);
                                        if(status == cParser.eStatus.None)
                                           {
                                              GetTrace(traceNum).SweepDomain = parameter_value;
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
        /// sets or queries trace response type
        /// </summary>
        [cCommandString("[:SENSe]:TRACe#:SPARams", "Vna")]
        public cParser.eStatus SENSeTRACeSPARams(cProgramMessageUnit messageUnit)
        {
            // Shared status, captured by both delegates and passed by ref to Run.
            cParser.eStatus status = cParser.eStatus.None;
            // The trace number comes from the header suffix, defaulting to 1 when none is given,
            // as in the DOMain command.
            int traceNum = (messageUnit.NumericSuffixList.Count == 0) ? 1 : messageUnit.NumericSuffixList[0];
            var command = new CommandWithParam()
            {
              
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                            // Only status matters here, because traceNum is already parsed.
                            CheckTraceNumber(traceNum, ref status);
                            // An invalid trace number makes the reply the status name as text
                            // rather than a response-type keyword.
                            return (status == cParser.eStatus.None) ? CommandHelper.ToQueryForm(GetTrace(traceNum).ResponseType) : status.ToString().ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // A response-type keyword must always be given when setting.
                        IsOptional=false,
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.Character, new TypeHandler()
                            {
                                ImportDelegate = (d) => {
                                      // The response type is only converted once the trace number
                                      // is valid, and assigned only when the conversion succeeds.
                                      CheckTraceNumber(traceNum, ref status);
                                      if(status == cParser.eStatus.None)
                                      {
                                        var response = CommandHelper.ToResponseType(d.DataString, ref status);
                                        if (status == cParser.eStatus.None)
                                            GetTrace(traceNum).ResponseType = response;
                                       }
                                   }
                              }
                            }
                        }
                    }
               }
            };
            // Run receives the same status the import delegate updates, so a conversion or range
            // error becomes the return value.
            return command.Run(messageUnit, ref status );

        }

        /// <summary>
        /// Select the active trace in a trace display area 
        /// sets and queries the currently active trace number in the trace display area 
        /// </summary>
        [cCommandString("[:SENSe]:TRACe:SELect", "CAA")]
        public cParser.eStatus SENSeTRACeSELect(cProgramMessageUnit messageUnit)
        {
            // The CAA registration of this command reuses the Vna handler unchanged.
            return SENSeTRACeSELectVna(messageUnit);
        }


        /// <summary>
        /// Trace numbers on the SCPI side are one-based, while ActiveTraceNumber is a zero-based
        /// TraceEnum, so the two delegates convert in opposite directions.
        /// </summary>
        [cCommandString("[:SENSe]:TRACe:SELect", "Vna")]        
        public cParser.eStatus SENSeTRACeSELectVna(cProgramMessageUnit messageUnit)
        {
            // Shared status, captured by the import delegate and passed by ref to Run.
            cParser.eStatus status = cParser.eStatus.None;
            var command = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => { return ((int)(VnaView.LiveTraces.ActiveTraceNumber)+1).ToString(CultureInfo.InvariantCulture).ToCharArray(); }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler() 
                    {
                        // A trace number must always be given when setting.
                        IsOptional=false,
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = (d) => {
                                    
                                          // Parses and range-checks the text as a one-based
                                          // number.
                                          int traceNumber = CheckTraceNumber(d.DataString, ref status);
                                          if(status == cParser.eStatus.None)
                                          {
                                             // Subtracts 1 to get the zero-based enum value, so a
                                             // request for trace 2 selects TraceEnum value 1.
                                             VnaView.LiveTraces.ActiveTraceNumber = (VnaEnum.TraceEnum)(traceNumber - 1);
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

        #endregion

        /// <summary>
        /// Converts a one-based trace number to the zero-based position Select expects, so trace 1
        /// maps to position 0. Callers range-check the number first.
        /// </summary>
        private ITrace GetTrace(int traceNumber)
        {
            return VnaView.LiveTraces.Traces.Select(traceNumber - 1);
        }

        /// <summary>
        /// load calibration instacal characterization
        /// </summary>
        [cCommandString(":MMEMory:LOAD:INSTacal", "CAA")]
        public cParser.eStatus MMEMoryLOADINSTacal(cProgramMessageUnit messageUnit)
        {
            // Shared status, captured by both import delegates and passed by ref to Run.
            cParser.eStatus status = cParser.eStatus.None;
            var command = new QueryCommandWithParam()
            {
                QueryDelegate = () =>
                {
                    // The query reply is always the literal "1", regardless of any loaded file.
                    return "1".ToCharArray();
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // The first parameter must be supplied and must equal "1".
                        IsOptional=false,
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = (d) => {
                                    // This is an exact text comparison, so spellings such as "01"
                                    // or "1.0" set ExecutionError even though they are numerically
                                    // 1.
                                    if(d.DataString != "1")
                                    {
                                        status = cParser.eStatus.ExecutionError;
                                    }
                                    
                                }
                                }
                            }
                        }
                    },
                        new ParameterHandler()
                    {
                        IsOptional=false,
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.String, new TypeHandler()
                            {
                                ImportDelegate = (d) => {
                                        // CheckFileName validates the string parameter and returns
                                        // the path to use. The load runs only if status is still
                                        // None after that check, so an error recorded earlier in
                                        // the shared status also blocks it.
                                        string filepath = CheckFileName(d, ref status);
                                        if (status == cParser.eStatus.None)
                                        {
                                            // Loads the characterization file named by the second
                                            // parameter into the instrument EEPROM.
                                            InstaCalVerification.LoadCharacterizationFileToEEPROM(filepath);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status );
        }

        /// <summary>
        /// load calibration instacal cablelist
        /// </summary>
        [cCommandString(":MMEMory:LOAD:CABLelist", "CAA|Vna")]
        public cParser.eStatus MMEMoryLOADCABLelist(cProgramMessageUnit messageUnit)
        {
            // Shared status, captured by both import delegates and passed by ref to Run. It
            // follows the same two-parameter pattern as the INSTacal command.
            cParser.eStatus status = cParser.eStatus.None;
            var command = new QueryCommandWithParam()
            {
                QueryDelegate = () =>
                {
                    // The query reply is always the literal "1".
                    return "1".ToCharArray();
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // The first parameter must be supplied and must equal "1".
                        IsOptional=false,
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler()
                            {
                                ImportDelegate = (d) => {
                                    // This is an exact text comparison, so numerically equal forms
                                    // such as "1.0" are rejected.
                                    if(d.DataString != "1")
                                    {
                                        status = cParser.eStatus.ExecutionError;
                                    }
                                    
                                }
                                }
                            }
                        }
                    },
                        new ParameterHandler()
                    {
                        IsOptional=false,
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {cProgramData.eType.String, new TypeHandler()
                            {
                                ImportDelegate = (d) => {
                                        // The name returned by CheckFileName is used only if
                                        // status is still None after the check.
                                        string filename = CheckFileName(d, ref status);
                                        if (status == cParser.eStatus.None)
                                        {
                                            // Loads the cable list from the checked file name
                                            // through the shared CableList instance.
                                            CableList.Instance.LoadCableList(filename);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
            // Run returns the status updated by both parameter handlers.
            return command.Run(messageUnit, ref status );
        }
    }

}
