using System;
using System.Collections.Generic;
using System.Linq;

using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaGui.View;
using OptionManager;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        #region ":SENSe" Subsystem - CALibration Subsystem

        /// <summary>
        /// :SENSe:CORRection:COLLect:TYPE - Pseudo command
        /// :SENSe:COLLect:TYPE - Rev B.06.30
        /// Received as: "SENSe:CORRection:COLLect:TYPE "CAA048\"\n"" in IO log
        /// Command syntax: :SENSe:CORRection:COLLect:TYPE <calibrationKitName>
        /// e.g.:SENSe:CORRection:COLLect:TYPE CAA048 (Ignore suffix)
        /// Query syntax: :SENSe:CORRection:COLLect:TYPE? MODel | REGenerate
        ///
        /// Vnaview has no singleton mode on this command, so invoke pseudo handler based on the model (VVM).
        /// </summary>
        /// <param name="messageUnit">message unit</param>
        /// <returns>status, if no errors, eStatus.None</returns>
        [cCommandString("[:SENSe]:CORRection:COLLect:TYPE", "VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectTYPEVVM(cProgramMessageUnit messageUnit)
        {
            // Model-tagged alias that runs the same handler as the CAA form, so all models share
            // one behavior for this command.
            return SENSeCORRectionCOLLectTYPE(messageUnit);
        }

        /// <summary>
        /// :SENSe:CORRection:COLLect:TYPE
        /// :SENSe:COLLect:TYPE - Rev B.06.30
        /// Received as: "SENSe:CORRection:COLLect:TYPE "CAA048\"\n"" in IO log
        /// Command syntax: :SENSe:CORRection:COLLect:TYPE <calibrationKitName>
        /// e.g.:SENSe:CORRection:COLLect:TYPE CAA048 (Ignore suffix)
        /// Query syntax: :SENSe:CORRection:COLLect:TYPE? MODel | REGenerate
        ///
        /// Command is used to specify the name of calibration performed when the E5091 is used with an
        /// external test set(Ratio & ReceiverStep active).The name of the applicable calibration kit is used as a parameter.
        /// </summary>
        /// <param name="messageUnit">message unit</param>
        /// <returns>status, if no errors, eStatus.None</returns>
        [cCommandString("[:SENSe]:CORRection:COLLect:TYPE", "CAA")]
        public cParser.eStatus SENSeCORRectionCOLLectTYPE(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            return (new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate =
                        () =>
                        {
                            //if bad calType - return NONE
                            var result = GuiEnum.CalTypeNamesShortForm.ContainsKey(RFCal.CalType)
                                ? GuiEnum.CalTypeNamesShortForm[RFCal.CalType]
                                : "NONE";

                            // The lookup is repeated only to set the error status; the query still
                            // answers "NONE" so the client gets a reply even when the current cal
                            // type has no short-form name.
                            if (!GuiEnum.CalTypeNamesShortForm.ContainsKey(RFCal.CalType))
                                status = cParser.eStatus.ExecutionError;
                            return result.ToCharArray();
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers =
                            new Dictionary<cProgramData.eType, TypeHandler>()
                            {
                                //CHARACTER_PROGRAM_DATA
                                {
                                    cProgramData.eType.Character,
                                    new TypeHandler()
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // Character data is passed through unchanged;
                                            // SetCalType reports an unknown name through status.
                                            SetCalType(d.DataString, ref status);
                                        }
                                    }
                                },
                                //DECIMAL_NUMERIC_PROGRAM_DATA (WITH DATA SUFFIX)
                                {
                                    cProgramData.eType.DecimalNumeric,
                                    new TypeHandler()
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // A kit name such as CAA048 can be lexed as a number
                                            // with a suffix, so the number and suffix are joined
                                            // back into one name before setting the cal type.
                                            SetCalType(d.DataString + d.DataSuffix, ref status);
                                        }
                                    }
                                }
                            }
                    }
                }
            }).Run(messageUnit, ref status);

        }

        /// <summary>
        /// :SENSe:CORRection:COLLect:TYPE - Pseudo command form for VNAVIEW
        /// Received as: "SENSE:CORRECTION:COLLECT:TYPE 'CAA048\"\n"" in IO log
        /// Command syntax: :SENSe:CORRection:COLLect:TYPE <calibrationKitName>
        /// e.g.:SH("INST:ACT ""CH1_S11_1T1""") - Handled in ACP layer! variable replacement!!!
        ///      SCPCC("CALC:DATA:TRACE? ""CH1_S11_1""") - this is what it really sends
        ///      SC(":SENS:CORR:COLL:TYPE 'CAA048\"\n");
        /// Query syntax: :SENSe:CORRection:COLLect:TYPE? MODel | REGenerate
        ///
        /// Command is used to specify the name of calibration performed when the E5091 is used with an
        /// external test set(Ratio & ReceiverStep active).The name of the applicable calibration kit is used as a parameter.
        /// </summary>
        /// <param name="messageUnit">message unit</param>
        /// <returns>status, if no errors, eStatus.None</returns>
        [cCommandString("[:SENSe]:CORRection:COLLect:TYPE", "Vna")]
        public cParser.eStatus SENSeCORRectionCOLLectTYPEVna(cProgramMessageUnit messageUnit)
        {
            // Model-tagged alias for Vna; any change to the shared handler reaches every model.
            return SENSeCORRectionCOLLectTYPE(messageUnit);
        }

        /// <summary>
        /// :SENSe:CORRection:COLLect:MEDium
        /// Command syntax: [:SENSe[<x>]:]CORRection:COLLect:MEDium COAXial | WAVeguide  <- Not handled in VnaView
        /// 
        /// :SENSe:COLLect:MEDium - Actual Rev  B.06.30
        /// Query syntax: :SENSe:CORRection:COLLect:MEDium? - Retrurns "COAX" or "WAV"
        /// 
        /// This command is used to specify the mediumof the calibration kit to be newly acquired when user calibration is done.
        /// </summary>
        /// <param name="messageUnit">The message unit.</param>
        /// <returns></returns>
        [cCommandString("[:SENSe]:CORRection:COLLect:MEDium", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectMEDium(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            return (new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate =
                        () =>
                        {
                            // The medium query reports the current line type in its short query
                            // form.
                            return CommandHelper.ToQueryForm(RFCal.LineType);
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers =
                            new Dictionary<cProgramData.eType, TypeHandler>()
                            {
                                //CHARACTER_PROGRAM_DATA
                                {
                                    cProgramData.eType.Character,
                                    new TypeHandler()
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // ToLineType reports an unrecognized medium through
                                            // status; whatever it returns is still assigned to
                                            // LineType.
                                            RFCal.LineType = CommandHelper.ToLineType(d.DataString, ref status);
                                        }
                                    }
                                }
                            }
                    }
                }
            }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// :SENSe:CORRection:COLLect:METHod:MODe
        /// Command syntax: :[SENSe[<x>]:]CORRection:COLLect:METHod:MODe AUTO | MANual
        /// 
        /// Note:Not handled in VIEW
        ///
        /// This command is used to select the auto calibration mode only when using CalKit.With the auto calibration mode,
        /// calibration is performed by automatically distinguishing the stds in the CalKit from each other.When MANual is specified
        /// by the parameter, it is not possible to perform auto calibration that uses the CalKit.
        /// </summary>
        /// <param name="messageUnit">message unit</param>
        /// <returns>status, if no errors, eStatus.None</returns>
        [cCommandString("[:SENSe]:CORRection:COLLect:METHod:MODe", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectMETHodMODe(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            return (new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = QueryCalModeName
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers =
                            new Dictionary<cProgramData.eType, TypeHandler>()
                            {
                                {
                                    cProgramData.eType.Character,
                                    new TypeHandler()
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // don't do anything, this is not mappable in MTView
                                            return;
                                        }
                                    }
                                }
                            }
                    }
                }
            }).Run(messageUnit, ref status);
        }


        /// <summary>
        ///  Command syntax: :SENSe<source_channel_number>:CORRection:DATA SS_parameter,complex_number
        ///  Query Syntax:  :SENSe<source_channel_number>:CORRection:DATA? CAA|VVM
        ///  *** ONLY WORKS IF THERE IS AN EXISTING CAL WITH COEFFICIENTS
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString("[:SENSe]:CORRection:DATA", "CAA|VVM")]
        public cParser.eStatus SENSeCORRectionDATA(cProgramMessageUnit messageUnit)
        {
            // CAA and VVM share the Vna handler so the coefficient query behaves the same on every
            // model.
            return SENSeCORRectionDATAVna(messageUnit);
        }

        [cCommandString("[:SENSe]:CORRection:DATA", "Vna")]
        public cParser.eStatus SENSeCORRectionDATAVna(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            VnaEnum.ErrorTerms errorTerm = VnaEnum.ErrorTerms.ED1;
            return (new QueryCommandWithParam()
            {
                QueryDelegate =
                        () =>
                        {
                            //IF NO COEFFICIENT EXISTS FOR THE ERROR TERM RETURN EMPTY RESPONSE
                            if (RFCal.ExistingCal.CalCoefficients.All(key => key.ErrorTerm != errorTerm))
                                return "".ToCharArray();

                            //FORMAT THE COEFFECIENTS BASED ON FORMAT TYPE
                            var coeffecientformatfunction = GetFormatDataDelegateForRealImag(_dataFormat);
                            // Real and imaginary parts are formatted by the delegate chosen from
                            // the current data format and scaled by the live-trace SCPI
                            // multiplier, so the same coefficient can read differently after a
                            // format change.
                            var formattedData = coeffecientformatfunction.Invoke(RFCal.ExistingCal.CalCoefficients[errorTerm].Real, RFCal.ExistingCal.CalCoefficients[errorTerm].Imag, VnaView.LiveTraces.SCPIDataMultiplier);
                            //FORMAT THE RESPONE
                            return AddHeaderToFormattedData(formattedData).ToCharArray();
                        },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers =
                            new Dictionary<cProgramData.eType, TypeHandler>()
                            {
                                {
                                    cProgramData.eType.Character,
                                    new TypeHandler()
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // The query parameter replaces the Directivity default
                                            // set above; if parsing fails the status carries the
                                            // error and the default term stays in place.
                                            errorTerm = ParseToErrorTerms(d.DataString, ref status);
                                        }
                                    }
                                }
                            }
                    }
                }

            }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// :SENSe:CORRection:CKIT:SELect#
        /// :SENSe:CORRection:CKIT:SELect# "<CalKitName>","<SEX>","<StdType>"
        ///
        /// This command sets the cal kit to be used for the specified port.For the parameters, see "Cal Kit List"
        ///
        /// Command syntax: :SENSe<CNum>:CORRection:CKIT:SELect{1|2|3|4}?
        /// Query syntax: :SENSe<CNum>:CORRection:CKIT:SELect{<port>}
        /// </summary>
        /// <returns></returns>
        [cCommandString("[:SENSe]:CORRection:CKIT:SELect#", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCKITSELect(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            // With no numeric suffix on SELect the port defaults to 1; the suffix is read once
            // here, outside the delegates, so query and set both use the same value.
            var portNumber = messageUnit.NumericSuffixList.Count == 0
                ? 1
                : messageUnit.NumericSuffixList[0];

            return (new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate =
                        () =>
                        {
                            var port = GetPortNumber(portNumber, ref status);

                            // A bad port ends the query with an empty reply and leaves the error
                            // from GetPortNumber in status.
                            if (status != cParser.eStatus.None)
                                return string.Empty.ToCharArray();

                            // The kit name is returned wrapped in double quotes as string response
                            // data.
                            return ("\"" + LookupCalKitName(port, ref status) + "\"").ToCharArray();
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers =
                            new Dictionary<cProgramData.eType, TypeHandler>()
                            {
                                //STRING_PROGRAM_DATA
                                {
                                    cProgramData.eType.String,
                                    new TypeHandler()
                                    {
                                        ImportDelegate = d =>
                                        {
                                            VnaEnum.ConnectorSex connectorSex = default(VnaEnum.ConnectorSex);
                                            var port = GetPortNumber(portNumber, ref status);
                                            // Port validation runs first so that no kit parsing or
                                            // lookup happens for an invalid port.
                                            if (status != cParser.eStatus.None)
                                                return;

                                            //CHECK IF PORT EXIST
                                            if (!RFCal.PortConnectors.ContainsKey(port))
                                            {
                                                status = cParser.eStatus.CommandError;
                                                return;
                                            }

                                            //PARSE THE CALKIT NAME INTO CONNECTORTYPE AND CALKITID
                                            GuiEnum.ConnectorType requestedConnectorType;
                                            CalKitConst.ConnectorId calKitID;
                                            try
                                            {
                                                // The connector type is parsed first because it also
                                                // fills connectorSex, which the kit-id parse and the
                                                // availability lookup below both rely on.
                                                requestedConnectorType = GuiEnum.ToConnectorType(
                                                    d.DataString, out connectorSex);
                                                calKitID = CalKitConst.ToCalKitId(
                                                    d.DataString, requestedConnectorType.ToString(),
                                                    out connectorSex);
                                            }
                                            catch (ArgumentException)
                                            {
                                                // Both parse helpers signal a bad name by throwing
                                                // ArgumentException; it is mapped to a parser status
                                                // so the command fails without throwing out of the
                                                // handler.
                                                status = cParser.eStatus.CommandError;
                                                return;
                                            }

                                            //GET LIST OF AVAILABLE CALKS
                                            var availableCalKits = RFCal.GetAvailableKits(requestedConnectorType,
                                                connectorSex);

                                            //IF REQUESTED CALKIT NOT FOUND - RETURN ERROR
                                            if (!availableCalKits.Contains(calKitID))
                                            {
                                                status = cParser.eStatus.CommandError;
                                                return;
                                            }

                                            //SET THE CALKIT
                                            RFCal.SetCalKit(port, calKitID);
                                        }
                                    }
                                }
                            }
                    }
                }

            }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// :SENSe:CORRection:CKIT:DATA
        /// Query Syntax: :SENSe:CORRection:CKIT:DATA?
        ///
        /// :SENSe:CORRection:CKIT:DATA{<port>}
        /// This command returns the information for the cal kit corresponding to the specified port.
        /// For details of the response, see "Cal Kit List".
        /// </summary>
        /// <returns></returns>
        [cCommandString("[:SENSe]:CORRection:CKIT:DATA", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCKITDATA(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // Undefined is only a placeholder; the optional parameter's default of "1" is expected
            // to run the import delegate, so the query normally sees port 1 when no port is sent.
            var portNum = ZENDARO.Core.MTEnum.PortNumberEnum.None;

            return (new QueryCommandWithOptionalParam()
            {
                QueryDelegate =
                    () =>
                    {
                        return GetCalKitData(portNum, ref status).ToCharArray();
                    },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers =
                            new Dictionary<cProgramData.eType, TypeHandler>()
                            {
                                {cProgramData.eType.DecimalNumeric,
                                    new TypeHandler()
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // Int32.Parse accepts only integer text; a decimal
                                            // such as "1.5" throws rather than setting status.
                                            portNum = GetPortNumber(Int32.Parse(d.DataString), ref status);
                                        }
                                    }
                                }
                            },
                        IsOptional = true,
                        DefaultValue = new cProgramData(cProgramData.eType.DecimalNumeric, "1")
                    }
                }
            }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// :SENSe:CORRection:CKIT:CATalog
        /// FORMAT(MISSING): Name{,label},Medium{,Year},Speed {,Enhanced}
        /// E.G. :SENSe:CORRection:CKIT:CATalog
        /// E.G. :SENSe:CORRection:CKIT:CATalog{<port>}
        ///
        /// Command syntax: :SENSe<CNum>:CORRection:CKIT:CATalog <string_variable>{<port#>}
        /// Query syntax: :SENSe<CNum>:CORRection:CKIT:CATalog?
        /// 
        /// E.G.  :SENSE:CORRECTION:CKIT:CATALOG:FULL? - return calkit name for all connected ports name,port# ...name,port#
        /// E.G.  ":SENSe:CORRection:CKIT:CATalog:FULL{<port>}" - anything larger than 8 or lower than 1 returns port=1
        ///
        /// Parameter: Optional port parameter. 1-8 for PNA systems and 5-8 for Streamlines systems
        ///
        /// 
        /// :SENSe:CORRection:CKIT:CATalog:FULL{<port>} - Not in SCPI reference guide!!! Enhanced Style of List
        /// {<port>}
        /// Optional port parameter. 1-8 for PNA systems and 5-8 for Streamlines systems. This restricts the list
        /// to messages that are compatible with the specified port on the system under test.
        /// </summary>
        /// <returns></returns>
        [cCommandString("[:SENSe]:CORRection:CKIT:CATalog:FULL", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCKITCATalogFULL(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // As with CKIT:DATA, the Undefined start value is replaced by the default port 1 when
            // no port parameter is given.
            var portNum = ZENDARO.Core.MTEnum.PortNumberEnum.None;

            return (new QueryCommandWithOptionalParam()
            {
                QueryDelegate =
                    () =>
                    {
                        return GetAvailableCalKits(portNum, ref status).ToCharArray();
                    },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers =
                            new Dictionary<cProgramData.eType, TypeHandler>()
                            {
                                {cProgramData.eType.DecimalNumeric,
                                    new TypeHandler()
                                    {
                                        ImportDelegate = d =>
                                        {
                                            // The parsed port narrows the catalog to kits
                                            // compatible with that port; an out-of-range port
                                            // leaves its error in status.
                                            portNum = GetPortNumber(Int32.Parse(d.DataString), ref status);
                                        }
                                    }
                                }
                            },
                        IsOptional = true,
                        DefaultValue = new cProgramData(cProgramData.eType.DecimalNumeric, "1")
                    }
                }
            }).Run(messageUnit, ref status);
        }

        #region USER CALKIT COMMAND TREEEE

        /// <summary>
        /// :SENSe:CORRection:CKIT:USER#:COAX:SOLT:NAMe - User Defined CALKITS
        /// 
        /// Command syntax: :SENSe<CNum>:CORRection:CKIT:USER{1-4}:COAX:SOLT:NAMe "string"
        /// 
        /// Query Syntax: :SENSe<CNum:>:CORRection:CKIT:USER{1-4}:COAX:SOLT:NAMe?
        /// 
        /// Query Format: MODel
        /// 
        /// Occurrences:
        ///         SCPCC(":SENS:CORR:CKIT:USER3:COAX:SOLT:NAME \"MyFakeCalibrationKit\"");
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString("[:SENSe]:CORRection:CKIT:USER#:COAX:SOLT:NAMe", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCKITUSERCOAXSOLTNAMe(cProgramMessageUnit messageUnit)
        {
            // All user-kit name commands go through one helper, differing only in line type and
            // cal method.
            return HandleUserCalKitName(messageUnit, VnaEnum.LineType.Coaxial, VnaEnum.CalMethod.SOLT);
        }

        /// <summary>
        /// :SENSe:CORRection:CKIT:USER#:COAX:SSLT:NAMe - User Defined CALKITS
        /// 
        /// Command syntax: :SENSe<CNum>:CORRection:CKIT:USER{1-4}:COAX:SSLT:NAMe "string"
        ///  
        /// Query Syntax: :SENSe<CNum:>:CORRection:CKIT:USER{1-4}:COAX:SSLT:NAMe?
        /// 
        /// Query Format: MODel
        /// 
        /// Occurrences:
        ///         RO(":SENS:CORR:CKIT:USER3:COAX:SSLT:NAME \"MyFakeCalibrationKit\"");
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString("[:SENSe]:CORRection:CKIT:USER#:COAX:SSLT:NAMe", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCKITUSERCOAXSSLTNAMe(cProgramMessageUnit messageUnit)
        {
            return HandleUserCalKitName(messageUnit, VnaEnum.LineType.Coaxial, VnaEnum.CalMethod.SSLT);
        }

        /// <summary>
        /// :SENSe:CORRection:CKIT:USER#:WGUid:SOLT:NAMe - User Defined CALKITS
        /// 
        /// Command syntax: :SENSe<CNum>:CORRection:CKIT:USER{1-4}:WGUid:SOLT:NAMe "string"
        ///
        /// Query Syntax: :SENSe<CNum:>:CORRection:CKIT:USER{1-4}:WGUid:SOLT:NAMe?
        /// 
        /// Query Format: MODel
        /// 
        /// Occurrences:
        ///         RO(":SENS:CORR:CKIT:USER3:WGUid:SOLT:NAME \"MyFakeCalibrationKit\"");
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString("[:SENSe]:CORRection:CKIT:USER#:WGUid:SOLT:NAMe", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCKITUSERWGUidSOLTNAMe(cProgramMessageUnit messageUnit)
        {
            return HandleUserCalKitName(messageUnit, VnaEnum.LineType.Waveguide, VnaEnum.CalMethod.SOLT);
        }

        #endregion

        #endregion
    }
}
