/*
 * Implements the SCPI handlers for calibration and correction. Each handler builds a command
 * object, either a query, a command with parameters or a plain action, and hands it the incoming
 * message unit through Run. Import delegates parse parameters into locals that the lambdas
 * capture, including a shared status variable, and the query delegates then read those locals.
 * Some handlers change state that others report: SAVe clears _saveCompleted and sets
 * _calStatusFlag to Calculating, INSTacal sets it to InProcess, and ABORt clears
 * _initializeCompleted. The STATus queries read these fields and RFCal.MeasurementsCompletedTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using ZENDARO.VnaApp.SCPI;

using ZENDARO.PublicInterfaces;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.Commands;
using System.Globalization;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {

        /// <summary>
        /// Query that takes a calibration step and a port number and answers "1" or "0" according
        /// to whether that step's measurement on that port is marked done.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:ACQUire:STATus", "CAA"
            + "|Vna"
            + "|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectACQUireSTATus(cProgramMessageUnit messageUnit)
        {
            // Captured by every lambda below, so an error that an import delegate writes through
            // ref is seen by the query delegate and returned by Run.
            cParser.eStatus status = cParser.eStatus.None;
            // These defaults stay in place when a parameter is not imported, and the table lookup
            // below is then done with CalTypeNotSet or PortNumberEnum.None.
            var calStep = VnaEnum.CalMeasurementType.CalTypeNotSet;
            var portNumber = PortNumberEnum.None;

            var ret = new QueryCommandWithOptionalParam()
            {
                QueryDelegate = () =>
                {
                    // Any parsing error makes the reply the text "ExecutionError", no matter which
                    // error status was recorded.
                    if (status != cParser.eStatus.None) return cParser.eStatus.ExecutionError.ToString().ToCharArray();

                    // Both checks are needed before indexing: a null table or a missing step both
                    // lead to an ExecutionError reply rather than an exception.
                    if ((RFCal.MeasurementsCompletedTable != null)
                    && RFCal.MeasurementsCompletedTable.ContainsKey(calStep))
                    {
                        if (RFCal.MeasurementsCompletedTable[calStep].Measurement.ContainsKey(portNumber))
                        {
                            // IsDone is read from the entry for this step and port. Each step
                            // holds its own per-port Measurement dictionary.
                            bool done = RFCal.MeasurementsCompletedTable[calStep].Measurement[portNumber].IsDone;
                            // Convert.ToInt32 maps true to 1 and false to 0, so a finished
                            // measurement replies "1".
                            return Convert.ToInt32(done).ToString().ToCharArray();
                        }
                        // The step exists but has no entry for the requested port, for example a
                        // port the step was never measured on.
                        return cParser.eStatus.ExecutionError.ToString().ToCharArray();
                    }
                    else
                    {
                        return cParser.eStatus.ExecutionError.ToString().ToCharArray();
                    }

                },
                ParameterHandlers =
                    new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // ToCalStep reports an unknown step name through status,
                                        // and the query delegate checks status before it uses
                                        // calStep.
                                        calStep = CommandHelper.ToCalStep(d.DataString, ref status);

                                        return;
                                    }
                                }
                            }
                        }
                    },

                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                     {
                                         // Int32.Parse takes integer text only, so a decimal such
                                         // as 1.5 makes it throw FormatException.
                                         int temp = Int32.Parse(d.DataString);
                                         // GetPortNumber turns the integer into a PortNumberEnum
                                         // and reports an unknown port through status.
                                         portNumber = GetPortNumber(temp, ref status);

                                         return;
                                     }
                                }
                            }
                        }
                    }
                }
            };

            // Run takes status by ref, so an error set during import becomes this handler's return
            // value.
            return ret.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Action that finishes calibration: it resets the save and status flags and then calls
        /// RFCal.SetCalComplete.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:SAVe", "CAA"
            + "|Vna"
            + "|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectSAVe(cProgramMessageUnit messageUnit)
        {
            var ret = new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = () => 
                    {
                        // Cleared first, so a COLLect:STATus query for SAVE or ALL reports 0 until
                        // the flag is set true again.
                        _saveCompleted = false;
                        // Set before SetCalComplete, so INFO:STATus and a COLLect:STATus query
                        // without a parameter report Calculating from this point on.
                        _calStatusFlag = CommandHelper.CalStatusFlag.Calculating;
                        RFCal.SetCalComplete();
                    }
                }
            };

            return ret.Run(messageUnit);
        }


        /// <summary>
        /// Query that returns the integer value of _calStatusFlag, formatted with the invariant
        /// culture.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:INFO:STATus", "CAA"
            + "|Vna"
            + "|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectINFOrmationSTATus(cProgramMessageUnit messageUnit)
        {
            // The query delegate never sets this. It exists only because Run takes status by ref.
            cParser.eStatus status = cParser.eStatus.None;
            var ret = new QueryCommand()
            {
                QueryDelegate = () =>
                    Convert.ToInt32(_calStatusFlag).ToString(CultureInfo.InvariantCulture).ToCharArray()
            };

            return ret.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Query with an optional parameter. With no usable parameter it returns the integer value
        /// of _calStatusFlag; with a measurement type or step name it returns 1 or 0 for that step.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:STATus", "CAA"
            + "|Vna"
            + "|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectSTATusDiet(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // Stays false unless a branch below finds the step done, so steps that are not handled
            // reply "0".
            bool calStepCompleted = false;
            // Set by the import delegate once it has handled a valid parameter. It decides whether
            // the query replies with the overall flag or with the step result.
            bool handleParameter = false;

            ICommand ret = new QueryCommandWithOptionalParam
            {
                QueryDelegate = () =>
                {
                    // Unlike ACQuire:STATus, this replies with the name of the actual error
                    // status, for example "QueryError".
                    if (status != cParser.eStatus.None) return status.ToString().ToCharArray();
                    if (!handleParameter)
                    {
                        // This path is taken when no parameter was handled. It is the same integer
                        // that INFO:STATus returns.
                        return Convert.ToInt32(_calStatusFlag).ToString().ToCharArray();
                    }
                    // Convert.ToInt16 of a bool gives 1 or 0, so the reply is "1" or "0".
                    return Convert.ToInt16(calStepCompleted).ToString().ToCharArray();
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        bool isValid;
                                        // GetCalMeasurementType reports failure through status and
                                        // reports whether the text was accepted through isValid.
                                        VnaEnum.CalMeasurementType measurementType = GetCalMeasurementType(d.DataString, ref status, out isValid);

                                        // Leaving early keeps handleParameter false, but the query
                                        // reports the error in any case because it checks status
                                        // first.
                                        if (status != cParser.eStatus.None) return;

                                        // When isValid is false, handleParameter stays false, so
                                        // the query answers with the _calStatusFlag integer as if
                                        // no parameter had been given.
                                        if (!isValid) return;

                                        // CalTypeNotSet means the text names an overall step such
                                        // as Initialize or Save rather than a measurement, so it
                                        // is mapped again with GetCalStep.
                                        if (measurementType == VnaEnum.CalMeasurementType.CalTypeNotSet)
                                        {
                                            // Status set by GetCalStep is not checked here. The
                                            // query delegate checks it before it replies.
                                            CalStepEnum detailedCalStep = GetCalStep(d.DataString, ref status);

                                            switch (detailedCalStep)
                                            {
                                                case CalStepEnum.Initialize:
                                                    // Initialize reports the flag that ABORt clears.
                                                    calStepCompleted = _initializeCompleted;
                                                    break;
                                                case CalStepEnum.Save:
                                                // Save and All share one flag, the one the SAVe
                                                // command clears.
                                                case CalStepEnum.All:
                                                    calStepCompleted = _saveCompleted;
                                                    break;
                                                // Any other step leaves calStepCompleted false, so
                                                // the reply is "0" with no error.
                                                default:
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // When the table is null, nothing is set and no error
                                            // is raised, so the reply is "0".
                                            if (RFCal.MeasurementsCompletedTable != null)
                                            {
                                                // Only the Port1 entry is consulted for this query,
                                                // whatever ports the step has.
                                                if (!RFCal.MeasurementsCompletedTable.ContainsKey(measurementType)
                                                    || !RFCal.MeasurementsCompletedTable[measurementType].Measurement.ContainsKey(PortNumberEnum.Port1))
                                                {
                                                    // A measurement type missing from the table, or
                                                    // missing its Port1 entry, makes the query reply
                                                    // "QueryError".
                                                    status = cParser.eStatus.QueryError;
                                                }
                                                else
                                                {
                                                    calStepCompleted = RFCal.MeasurementsCompletedTable[measurementType].Measurement[PortNumberEnum.Port1].IsDone;
                                                }
                                            }
                                        }

                                        // Set even after an error in the branches above, so a
                                        // status check must stay first in the query delegate.
                                        handleParameter = true;

                                        return;
                                    }
                                }
                            }
                         },
                    IsOptional = true,
                    DefaultValue = new cProgramData(cProgramData.eType.Character, "NoParameter"),
                    }
                }
            };

            return ret.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Reads or sets RFCal.FlexCal. The query replies "FLEX" or "STAN", and setting accepts
        /// STANDARD, STAN or FLEX in any letter case.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:TYPE", "CAA")]
        public cParser.eStatus SENSeCORRectionTYPE(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            var command = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        {
                            // The enum is cast to int and any nonzero value counts as true, so the
                            // reply depends on the underlying number of OnOffStatus.
                            return Convert.ToBoolean((int)RFCal.FlexCal) ? "FLEX".ToCharArray()
                                                                         : "STAN".ToCharArray();
                        }
                },

                ParameterHandlers = new List<ParameterHandler>(

                    new[]{
                         new ParameterHandler()
                         {
                             TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                             {
                                 {
                                     cProgramData.eType.Character,
                                     new TypeHandler()
                                     {
                                         ImportDelegate = (d) =>
                                         {
                                            // ToUpper makes the match case-insensitive, so "flex"
                                            // and "Stan" are accepted.
                                            switch(d.DataString.ToUpper())
                                            {
                                            case "STANDARD":
                                            case "STAN":
                                                RFCal.FlexCal = CoreGuiEnum.OnOffStatus.Off;
                                                return;
                                            case "FLEX":
                                                RFCal.FlexCal = CoreGuiEnum.OnOffStatus.On;
                                                return;
                                            }

                                            // Reached only when no case returned, so any
                                            // unrecognized word leaves FlexCal as it was and sets
                                            // QueryError.
                                            status = cParser.eStatus.QueryError;
                                         }
                                     }
                                 }
                             }
                         }
                    }
                )
            };

            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Aborts calibration by running _abortDelegate and marks initialization as not completed.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:ABORt", "CAA"
            + "|Vna"
            + "|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectABORt(cProgramMessageUnit messageUnit)
        {
            // Cleared before command.Run is called, so this happens whatever Run then does with
            // the message unit.
            _initializeCompleted = false;
            var command = new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = _abortDelegate
                }
            };

            return command.Run(messageUnit);
        }

        /// <summary>
        /// Starts an automatic calibration: it prepares RFCal, marks the status as InProcess and
        /// begins the calibration.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:INSTacal:CALibrate", "CAA")]
        public cParser.eStatus SENSeCORRectionINSTacalCALibrate(cProgramMessageUnit messageUnit)
        {
            var command = new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () =>
                    {
                        // Prepares the calibration state before the mode is set and the
                        // calibration begins.
                        InitForRFCal(true);

                        // INFO:STATus and a COLLect:STATus query without a parameter report
                        // InProcess from this point on.
                        _calStatusFlag = CommandHelper.CalStatusFlag.InProcess;

                        // The mode is set to Automatic before BeginInstaCal is called, so the
                        // calibration runs in that mode.
                        RFCal.CalMode = GuiEnum.CalMode.Automatic;
                        RFCal.BeginInstaCal();
                    }
                }
            };

            return command.Run(messageUnit);
        }

        /// <summary>
        /// Reads or sets RFCal.UserCalStatus. The query output is formatted by
        /// CommandHelper.ToQueryForm.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection[:STATe]", "CAA"
            + "|Vna"
            + "|VVM")]
        public cParser.eStatus SENSeCORRectionSTATe(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            var command = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => CommandHelper.ToQueryForm(RFCal.UserCalStatus)
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        // Character and numeric parameters both go through CheckForOnOff, so word
                        // forms and number forms of the switch are handled by the same code.
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler>()
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        bool onOff = CheckForOnOff(d, ref status);

                                        // UserCalStatus is changed only when CheckForOnOff
                                        // recorded no error, so an invalid value leaves it as it
                                        // was.
                                        if (status == cParser.eStatus.None)
                                        {
                                            RFCal.UserCalStatus = CommandHelper.ToOnOffStatus(onOff);
                                        }
                                    }
                                }
                            },
                            
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                     {
                                         bool onOff = CheckForOnOff(d, ref status);

                                         if (status == cParser.eStatus.None)
                                         {
                                            RFCal.UserCalStatus = CommandHelper.ToOnOffStatus(onOff);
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
        /// Reads or sets the connector type of the port named by the numeric suffix on CONNector.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:CONNector#", "CAA"
            + "|Vna"
            + "|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectCONNector(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // A header without a suffix means port 1. CONNector2 gives 2.
            int port = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];

            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        {
                            // The port is resolved when the query runs, and an unknown port
                            // replies with empty text while status carries the error.
                            PortNumberEnum portNumber = GetPortNumber(port, ref status);
                            if (status != cParser.eStatus.None) return String.Empty.ToCharArray();

                            // LookupConnector turns the port's ConnectorType into reply text and
                            // can also set status.
                            return LookupConnector(PortParams(portNumber).ConnectorType, ref status).ToCharArray();
                        }
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    {
                                        PortNumberEnum portNumber = GetPortNumber(port, ref status);
                                        // An invalid port stops here, so SetConnector is never
                                        // called with a bad port.
                                        if (status != cParser.eStatus.None) return;

                                        SetConnector(portNumber, (string )d.DataString, ref status); 
                                    }
                                }
                            },

                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    { 
                                        PortNumberEnum portNumber = GetPortNumber(port, ref status);
                                        if (status != cParser.eStatus.None) return;

                                        // A numeric parameter is passed on with its suffix
                                        // attached, so the connector text keeps any unit letters
                                        // that were parsed as the suffix.
                                        SetConnector(portNumber, d.DataString + d.DataSuffix, ref status);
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
        /// Reads or sets VnaView.RFCal.CalMethod. The query replies with the enum name, and
        /// ToCalMethod parses the parameter and reports errors through status.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:METHod", "Vna")]
        public cParser.eStatus SENSeCORRectionCOLLectMETHod(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => VnaView.RFCal.CalMethod.ToString().ToCharArray()
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) => VnaView.RFCal.CalMethod = CommandHelper.ToCalMethod(d.DataString, ref status) 
                                }
                            }
                        }
                    }
                }
            };

            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// The query always replies "OSL". Setting accepts a character parameter but its delegate
        /// does nothing with it, so nothing changes.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:METHod:TYPe", "CAA")]
        public cParser.eStatus SENSeCORRectionCOLLectMETHodTYPE(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => "OSL".ToCharArray()
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) => { return; }
                                }
                            }
                        }
                    }
               }
           };

            // Run still checks the message unit, so a parameter of a type other than Character
            // leads to an error status rather than silent acceptance.
            return command.Run(messageUnit, ref status);
        }

    }

}
