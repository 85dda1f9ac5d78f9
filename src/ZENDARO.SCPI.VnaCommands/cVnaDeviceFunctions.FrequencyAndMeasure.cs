namespace ZENDARO.VnaApp.SCPI
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using ZENDARO.CommonApp.SCPI.Commands;
    using ZENDARO.CommonApp.SCPI.Parser;
    using ZENDARO.Common;
    using ZENDARO.Common.Utilities;
    using ZENDARO.Configurable;
    using ZENDARO.VnaGui.View;
    using static ZENDARO.VnaGui.View.GuiEnum;


    public partial class cVnaDeviceFunctions
    {
        /// <summary>
        /// Sets the frequency Stop 
        /// </summary>
        [cCommandString("[:SENSe]:FREQuency:STOP", "CAA|Vna")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeFREQuencySTOP(cProgramMessageUnit messageUnit)
        {
            var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
            // The query reply is built with ToString() under the invariant culture, like the
            // center and span queries.
            var cmd = new CommandWithParam()
            {
              QueryHandler = new QueryCommand()
              {
                // Function Name: SENSe:FREQuency:STOP?
                // Function Description: This function queries device frequency Stop
                QueryDelegate = () => TmUtilities.MSKParse(ViewFreq.StopFrequency, freqTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray()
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
                        // Function Name: SENSe:FREQuency:STOP <Freq>
                        // Function Description: This function set device frequency Stop
                        ImportDelegate = (d) =>
                        {
                            // The suffix is validated before the view is touched, so a bad unit
                            // such as 5XHZ leaves the stop frequency unchanged.
                            string terminator = CheckForFreqTerminator(d, ref status);
                            if (status == cParser.eStatus.None)
                            {
                                // The view takes the raw number text together with the unit text
                                // rather than a parsed number; the conversion to a frequency value
                                // happens in the view.
                                ViewFreq.StopFrequency = CommandHelper.ToViewString(d.DataString, terminator);
                            }
                        }
                      }
                    }
                  }
                }
              }
            };
            // Run receives status by reference so that an error set inside the import handler
            // becomes this command's result.
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Sets the frequency as center frequency 
        /// </summary>
        [cCommandString("[:SENSe]:FREQuency:CENTer", "Vna")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeFREQuencyCENTer(cProgramMessageUnit messageUnit)
        {
            var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
            var cmd = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    // Function Name: SENSe:FREQuency:CENTer?
                    // Function Description: This function queries device frequency Center
                    QueryDelegate = () => TmUtilities.MSKParse(ViewFreq.CenterFrequency, freqTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray()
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
                          // Function Name: SENSe:FREQuency:CENTer <Freq>
                          // Function Description: This function set device frequency
                          ImportDelegate = (d) =>
                          {
                            // The same suffix check as the stop frequency applies here, so an
                            // invalid unit never reaches CenterFrequency.
                            string terminator = CheckForFreqTerminator(d, ref status);
                            if (status == cParser.eStatus.None)
                            {
                                    ViewFreq.CenterFrequency = CommandHelper.ToViewString(d.DataString, terminator);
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
        /// Sets the frequency as span frequency 
        /// </summary>
        [cCommandString("[:SENSe]:FREQuency:SPAN", "Vna")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeFREQuencySPAN(cProgramMessageUnit messageUnit)
        {
            var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
            var cmd = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    // Function Name: SENSe:FREQuency:SPAN?
                    // Function Description: This function queries device frequency Span
                    QueryDelegate = () => TmUtilities.MSKParse(ViewFreq.SpanFrequency, freqTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray()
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
                          // Function Name: SENSe:FREQuency:SPAN <Freq>
                          // Function Description: This function set device frequency span
                          ImportDelegate = (d) => 
                            {
                            // The same suffix check applies, so an invalid unit never reaches
                            // SpanFrequency.
                            string terminator = CheckForFreqTerminator(d, ref status);
                            if (status == cParser.eStatus.None)
                            {
                                ViewFreq.SpanFrequency = CommandHelper.ToViewString(d.DataString, terminator);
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
        /// Sets the cable index 
        /// </summary>
        [cCommandString("[:SENSe]:FREQuency:CABLe", "CAA|Vna")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeFREQuencyCABLe(cProgramMessageUnit messageUnit)
        {
            var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
            var cmd = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    // Function Name: SENSe:FREQuency:CABLe?
                    // Function Description: This function queries device cable index
                    QueryDelegate = () => ViewDist.CableNameIndex.ToString(CultureInfo.InvariantCulture).ToCharArray()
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
                                // Function Name: SENSe:FREQuency:CABLe <Index>
                                // Function Description: This function set device cable index
                                ImportDelegate = (d) => ViewDist.SetCableIndex(Convert.ToInt32(d.DataString))
                            }
                        }
                    }
                  }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Queries the cable list 
        /// </summary>
        [cCommandString("[:SENSe]:FREQuency:CABLe:CATalog:FULL", "CAA|Vna")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeFREQuencyCABLeCATalogFULL(cProgramMessageUnit messageUnit)
        {
            var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
            var cmd = new QueryCommand()
            {
                // Function Name: SENSe:FREQuency:CABLe:CATalog:FULL?
                // Function Description: This function queries device cable list
                QueryDelegate = () =>
                     {
                         List<string> cableNameList = CableList.Instance.CableNameList;
                         String replyString = string.Empty;
                         foreach (string str in cableNameList)
                         {
                             // Each name is wrapped in double quotes with no escaping, so a quote
                             // inside a cable name passes through unchanged into the reply.
                             replyString += "\"" + str + "\", ";
                         }
                         if (!string.IsNullOrEmpty(replyString))
                        {
                            // Drops the trailing ", " left by the loop, so three cables give "A",
                            // "B", "C". With an empty list the reply stays empty and no trim is
                            // attempted, which would otherwise throw on a negative index.
                            replyString = replyString.Remove((replyString.Length - ", ".Length), ", ".Length);
                        }
                         return replyString.ToCharArray();
                        }
            };
            return cmd.Run(messageUnit, ref status);
        }

        [cCommandString("[:SENSe]:FREQuency:CABLe:NAMe", "CAA|Vna")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeFREQuencyCABLeNAMe(cProgramMessageUnit messageUnit)
        {
            var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
            var cmd = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    // Function Name: SENSe:FREQuency:CABLe:NAMe?
                    // Function Description: This function queries device frequency cable name
                    QueryDelegate = () => string.Concat("\"", ViewDist.CableName, "\"").ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                  new ParameterHandler
                  {
                    TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                    {
                        {
                            cProgramData.eType.String, 
                            new TypeHandler
                            {
                                // Function Name: SENSe:FREQuency:CABLe:NAMe <String>
                                // Function Description: This function selects the device cable by name
                                ImportDelegate = (d) =>
                                    {
                                    if (d.DataString.Contains("NONE"))
                                    {
                                        // The literal NONE, matched anywhere in the string, clears
                                        // the selection to index 0 rather than being looked up as
                                        // a cable name, so a cable whose name contains NONE cannot
                                        // be chosen by name.
                                        ViewDist.SetCableIndex(0);
                                        return;
                                    }
                                    int index = CableList.Instance.GetIndexFromName(d.DataString);
                                    // GetIndexFromName returning 0 is treated as not found, so
                                    // index 0 is never selectable through a real name; only the
                                    // NONE path sets it, and a miss leaves the current cable
                                    // unchanged.
                                    if (index == 0)
                                    {
                                        status = cParser.eStatus.ExecutionError;
                                        return;
                                    }
                                    ViewDist.SetCableIndex(index);

                                }
                            }
                        }
                    }
                  }
                }
            };
            return cmd.Run(messageUnit, ref status);
        }

        private string CheckForFreqTerminator(cProgramData data, ref cParser.eStatus status)
        {
            Terminator.TerminatorPrefix prefix;
            // The suffix is upper-cased first, so mhz, MHz and MHZ all match the same case.
            string suffix = data.DataSuffix.ToUpper();
            string terminator = Terminator.TerminatorTypeString[(int)freqTerminator];
            switch (suffix)
            {
                case "GHZ":
                    prefix = Terminator.TerminatorPrefix.Giga;
                    break;
                case "MHZ":
                    prefix = Terminator.TerminatorPrefix.Mega;
                    break;
                case "KHZ":
                    prefix = Terminator.TerminatorPrefix.kilo;
                    break;
                case "HZ":
                // A number sent with no suffix is taken as Hz, so 1500000 and 1.5MHZ select the
                // same frequency.
                case "":
                    prefix = Terminator.TerminatorPrefix.none;
                    break;
                // An unknown suffix flags an execution error but still returns a Hz unit; callers
                // must check status before using the result, as the frequency setters do.
                default:
                    status = cParser.eStatus.ExecutionError;
                    prefix = Terminator.TerminatorPrefix.none;
                    break;
            }

            // The reply unit is the prefix text joined to the text for freqTerminator. Trim covers
            // an empty prefix or terminator text, so the Hz case does not leave a stray space.
            return (Terminator.TerminatorPrefixString[(int)prefix]+terminator).Trim();
        }

        /// <summary>
        /// This is a shortcut to the view's frequency settings, which all three frequency commands
        /// read and write.
        /// </summary>
        private IFrequency ViewFreq { get { return VnaView.Frequency; } }
    }

    public partial class cVnaDeviceFunctions
  {
    /// <summary>
    /// Configure software to the desired mode
    /// </summary>
    [cCommandString(":CONFigure:MEASure", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASure(cProgramMessageUnit messageUnit)
    {
      var cmd = new QueryCommand()
      {
        // Function Name: :CONFigure:MEASure?
        // Function Description: This function queries device mode
        QueryDelegate = () => CommandHelper.ToDescriptiveQueryForm(ViewActiveTrace.TraceType)
      };

      return cmd.Run(messageUnit);
    }


    /// <summary>
    /// Configure software to Return Loss DTF trace 
    /// </summary>
    [cCommandString(":CONFigure:MEASure:RLDTf", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASureRLDTf(cProgramMessageUnit messageUnit)
    {
      // Status is declared here but never passed to Run; the plain mnemonic takes no parameter, so
      // the action has no error path of its own.
      var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
      var cmd = new CommandBasic()
      {
        // Function Name: :CONFigure:MEASure:RLDTf
        // Function Description: This function Configure device to Return Loss DTF trace
        ActionHandler = new ActionHandler()
        {
          ExecuteDelegate = () =>
          {
            ViewActiveTrace.TraceType = TraceTypeEnum.DTFReturnLoss;
          }
        }
      };

      return cmd.Run(messageUnit);
    }

    /// <summary>
    /// Configure software to Return Loss Frequency trace 
    /// </summary>
    [cCommandString(":CONFigure:MEASure:RLFReq", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASureRLFReq(cProgramMessageUnit messageUnit)
    {
      var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
      var cmd = new CommandBasic()
      {
        // Function Name: :CONFigure:MEASure:RLFReq
        // Function Description: This function Configure device to Return Loss FREQ trace
        ActionHandler = new ActionHandler()
        {
          ExecuteDelegate = () =>
          {
            ViewActiveTrace.TraceType = TraceTypeEnum.ReturnLoss;
          }
        }
      };

      return cmd.Run(messageUnit);
    }

	  /// <summary>
    ///  Configure software to SWR DTF trace
    /// </summary>
    [cCommandString(":CONFigure:MEASure:SWRDtf", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASureSWRDtf(cProgramMessageUnit messageUnit)
    {
      var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
      var cmd = new CommandBasic()
      {
        // Function Name: :CONFigure:MEASure:SWRDtf
        // Function Description: This function Configure device to SWR DTF trace
        ActionHandler = new ActionHandler()
        {
          ExecuteDelegate = () =>
          {
            ViewActiveTrace.TraceType = TraceTypeEnum.DTFSwr;
          }
        }
      };

      return cmd.Run(messageUnit);
    }

    /// <summary>
    /// Configure software to SWR Frequency trace 
    /// </summary>
    [cCommandString(":CONFigure:MEASure:SWRFreq", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASureSWRFreq(cProgramMessageUnit messageUnit)
    {
      var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
      var cmd = new CommandBasic()
      {
        // Function Name: :CONFigure:MEASure:SWRFreq
        // Function Description: This function Configure device to SWR FREQ trace
        ActionHandler = new ActionHandler()
        {
          ExecuteDelegate = () =>
          {
            ViewActiveTrace.TraceType = TraceTypeEnum.SWR;
          }
        }
      };

      return cmd.Run(messageUnit);
    }

    /// <summary>
    /// Configure software to Cable Loss Frequency trace 
    /// </summary>
    [cCommandString(":CONFigure:MEASure:CLFReq", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASureCLFReq(cProgramMessageUnit messageUnit)
    {
      var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
      var cmd = new CommandBasic()
      {
        // Function Name: :CONFigure:MEASure:CLFReq
        // Function Description: This function Configure device to CABLE LOSS FREQ trace
        ActionHandler = new ActionHandler()
        {
          ExecuteDelegate = () =>
          {
            ViewActiveTrace.TraceType = TraceTypeEnum.CableLoss;
          }
        }
      };

      return cmd.Run(messageUnit);
    }

    /// <summary>
    /// Configure software to Cable Loss Frequency trace 
    /// </summary>
    [cCommandString(":CONFigure:MEASure:CABLoss", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASureCLFReqLegacy(cProgramMessageUnit messageUnit)
    {
      // The older CABLoss mnemonic is kept as an alias and selects the same cable loss trace as
      // CLFReq.
      return CONFigureMEASureCLFReq(messageUnit);
    }


    /// <summary>
    /// This function set the device to the desired mode
    /// </summary>
    [cCommandString(":CONFigure:MEASure:MODe", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASureMODe(cProgramMessageUnit messageUnit)
    {
      var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
      var cmd = new CommandWithParam()
      {
        QueryHandler = new QueryCommand()
        {
          // Function Name: :CONFigure:MEASure:MODe?
          // Function Description: This function queries device mode
          QueryDelegate = () => CommandHelper.ToQueryForm(ViewActiveTrace.TraceType)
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
                    // Function Name: :CONFigure:MEASure:MODe <RLFRequency|... >
                    // Function Description: This function Configure device to desired trace
                    ImportDelegate = (d) =>
                    {
                    TraceTypeEnum type = CommandHelper.ToTraceType(d.DataString, ref status);
                        // On the CAA instruments the REAL_IMAG trace type is refused with an
                        // execution error even if it was parsed correctly.
                        if (SystemConfigurable.InstrumentName == InstrumentEnum.RRCAA || SystemConfigurable.InstrumentName ==  InstrumentEnum.CAA)
                        {
                           if (type == TraceTypeEnum.REAL_IMAG)
                            {
                                status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError;
                            }
                        }
                        // The trace type is applied only when both the parse and the instrument
                        // check left status as NoError, so a refused or unknown mode keeps the
                        // current trace.
                        if (status == ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None)
                    {
                        ViewActiveTrace.TraceType = type;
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
    /// Configure software to A wave trace
    /// </summary>
    [cCommandString(":CONFigure:MEASure:A#", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASureA(cProgramMessageUnit messageUnit)
    {
      var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
      var cmd = new CommandBasic()
      {
        // Function Name: :CONFigure:MEASure:A#
        // Function Description: This function Configure device to A wave trace
        ActionHandler = new ActionHandler()
        {
          ExecuteDelegate = () =>
          {
            ViewActiveTrace.TraceType = TraceTypeEnum.LogMagA1;
          }
        },
      };

      return cmd.Run(messageUnit);
    }

    /// <summary>
    /// Configure software to B wave trace
    /// </summary>
    [cCommandString(":CONFigure:MEASure:B#", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASureB(cProgramMessageUnit messageUnit)
    {
      var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
      var cmd = new CommandBasic()
      {
        // Function Name: :CONFigure:MEASure:B#
        // Function Description: This function Configure device to B wave trace
        ActionHandler = new ActionHandler()
        {
          ExecuteDelegate = () =>
          {
            ViewActiveTrace.TraceType = TraceTypeEnum.LogMagB1;
          }
        },
      };

      return cmd.Run(messageUnit);
    }


    /// <summary>
    /// This function sets the display as single or dual
    /// </summary>
    [cCommandString(":CONFigure:MEASure:DISPlay", "CAA")]
    public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigureMEASureDISPlay(cProgramMessageUnit messageUnit)
    {
      var status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.None;
      var cmd = new CommandWithParam()
      {
        QueryHandler = new QueryCommand()
        {
          // Function Name: :CONFigure:MEASure:DISPlay?
          // Function Description: This function queres the devide display format
          QueryDelegate = () => VnaView.LiveTraces.NumOfDisplayTraces == 2 ? "DUAL".ToCharArray() : "SING".ToCharArray()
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
                  // Function Name: :CONFigure:MEASure:DISPlay SING|DUAL
                  // Function Description: This function set the device to display single or dual
                  ImportDelegate = (d) =>
                    {
                        // The long form SINGLE and the short form SING are both accepted,
                        // upper-cased first; any other word sets an execution error and leaves the
                        // display format unchanged.
                        switch (d.DataString.ToUpper())
                        {
                            case "SINGLE":
                            case "SING":
                                VnaView.LiveTraces.DisplayFormat = DisplayFormat.Single;
                                break;
                            case "DUAL":
                                VnaView.LiveTraces.DisplayFormat = DisplayFormat.Dual;
                                break;
                            default:
                                status = ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus.ExecutionError; 
                            break;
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
  }
}
