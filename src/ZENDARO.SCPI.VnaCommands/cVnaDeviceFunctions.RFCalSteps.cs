/*
 * Implements SCPI handlers for RF calibration collection: interpolation on/off, the
 * electrical-delay distance and time offsets, and the ZERO and THRU measurement steps, plus
 * private helpers that parse parameters and manage a calibration run. Each public handler builds a
 * command object whose query delegate reads an RFCal property and whose import or execute
 * delegates write to RFCal. It then runs that object against the message unit and returns the
 * resulting status. The delegates capture the local status, so any helper that sets ExecutionError
 * through its ref parameter stops the RFCal write in the same delegate. InitForRFCal subscribes to
 * RFCal completion and abort events; either event sets _calStatusFlag and calls DeinitForRFCal,
 * which undoes that setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Configurable;
using ZENDARO.Common;
using ZENDARO.Common.Utilities;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Configurable;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaGui.View;


namespace ZENDARO.VnaApp.SCPI
{
    #region ===== cVnaDeviceFunctions CLASS =====
    public partial class cVnaDeviceFunctions
    {
        #region ===== CollectionMeasurement COMMANDS =====
        #region --- [:SENSe]:CORRection:COLLect:INTerpolation[:STATe] ---
        /// <summary>
        /// The query returns RFCal.Interpolation in query form. A set accepts Character or
        /// DecimalNumeric data, and both run the same body. RFCal.Interpolation changes only if
        /// CheckForOnOff leaves status at None.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:INTerpolation[:STATe]", "CAA|Vna")]
        public cParser.eStatus SENSeCORRectionCOLLectINTerpolation(cProgramMessageUnit messageUnit)
        {
            // This local is captured by the import lambdas, which update it through
            // CheckForOnOff's ref parameter, so a rejected value is visible both inside the lambda
            // and to cmd.Run.
            cParser.eStatus status = cParser.eStatus.None;
            CommandWithParam cmd = new CommandWithParam
                {
                    QueryHandler = new QueryCommand 
                    { 
                        QueryDelegate = () => { return CommandHelper.ToQueryForm(RFCal.Interpolation); } 
                    },
                    ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                            {
                                { cProgramData.eType.Character, new TypeHandler ( ) { ImportDelegate = ( ( cProgramData d ) => { bool on = CheckForOnOff ( d, ref status ); if ( status == cParser.eStatus. None ) { RFCal.Interpolation = CommandHelper.ToOnOffStatus ( on ); } } ) } },
                                { cProgramData.eType.DecimalNumeric, new TypeHandler ( ) { ImportDelegate = ( ( cProgramData d ) => { bool on = CheckForOnOff ( d, ref status ); if ( status == cParser.eStatus. None ) { RFCal.Interpolation = CommandHelper.ToOnOffStatus ( on ); } } ) } }
                            }
                        }
                    }
                };

            // Run receives the status by reference and its return value then replaces it, so the
            // method returns whatever Run settles on.
            status = cmd.Run(messageUnit, ref status);

            return (status);
        }
        #endregion

        #region --- [:SENSe]:CORRection:COLLect:EDELay:DISTance ---
        /// <summary>
        /// The query formats RFCal.ThruOffset through MSKParse with the DISTANCE terminator. A set
        /// takes only DecimalNumeric data: the suffix is turned into a unit string, which
        /// ToViewString joins with the raw number before it is stored in ThruOffset.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:EDELay:DISTance", "Vna")]
        public cParser.eStatus SENSeCORRectionCOLLectEDELayDISTance(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            CommandWithParam cmd = new CommandWithParam
                {
                    QueryHandler = new QueryCommand
                    {
                        QueryDelegate = () => { return TmUtilities.MSKParse(RFCal.ThruOffset, Terminator.TerminatorType.DISTANCE).ToString().ToCharArray(); }
                    },
                    ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                            {
                                { cProgramData.eType.DecimalNumeric, new TypeHandler ( ) { ImportDelegate = ( ( cProgramData d ) => { string str = CheckForMeterUnitTerminator ( d, ref status ); if ( status == cParser.eStatus. None ) { RFCal.ThruOffset = CommandHelper.ToViewString ( d.DataString, str ); } } ) } }
                            }
                        }
                    }
                };

            status = cmd.Run(messageUnit, ref status);

            return (status);
        }
        #endregion

        #region --- [:SENSe]:CORRection:COLLect:EDELay:TIME ---
        /// <summary>
        /// Same shape as the distance command, but it reads and writes RFCal.LineDelay and
        /// validates the suffix as a time unit with the TIME terminator.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:EDELay:TIME", "Vna")]
        public cParser.eStatus SENSeCORRectionCOLLectEDELayTIME(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            CommandWithParam cmd = new CommandWithParam
                {
                    QueryHandler = new QueryCommand
                    {
                        QueryDelegate = () => { return TmUtilities.MSKParse(RFCal.LineDelay, Terminator.TerminatorType.TIME).ToString().ToCharArray(); }
                    },
                    ParameterHandlers = new List<ParameterHandler>
                    {
                        new ParameterHandler
                        {
                            TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                            {
                                { cProgramData.eType.DecimalNumeric, new TypeHandler ( ) { ImportDelegate = ( ( cProgramData d ) => { string str = CheckForTimeTerminator ( d, ref status ); if ( status == cParser.eStatus. None ) { RFCal.LineDelay = CommandHelper.ToViewString ( d.DataString, str ); } } ) } }
                            }
                        }
                    }
                };

            status = cmd.Run(messageUnit, ref status);

            return (status);
        }
        #endregion

        #region --- [:SENSe]:CORRection:COLLect:ZERO ---
        /// <summary>
        /// A no-parameter action that runs the zero-sensor measurement on Port1. It only proceeds
        /// if the model's completed-measurements table has a ZeroSensor entry.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:ZERO", "CAA")]
        public cParser.eStatus CorrectionZero(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            CommandBasic cmd = new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () =>
                    {
                        if (RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.ZeroSensor))
                        {
                            // The flag is set before Measure. If RFCal raises its completion or
                            // abort event synchronously inside Measure, the handler's Completed or
                            // Aborted value is therefore not overwritten by InProcess.
                            _calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                            RFCal.Measure(PortNumberEnum.Port1, VnaEnum.CalMeasurementType.ZeroSensor);
                        }
                        else // In case GUI and model does not have same number of cal buttons.
                        {
                            // The return only leaves the delegate. The error is recorded in the
                            // captured status that cmd.Run receives by reference, and no
                            // measurement is started.
                            status = cParser.eStatus.ExecutionError;
                            return;
                        }
                    }
                }
            };

            status = cmd.Run(messageUnit, ref status);
            return status;
        }
        #endregion

        #region --- [:SENSe]:CORRection:COLLect:THRU ---
        /// <summary>
        /// Same pattern as ZERO, but for the Thru measurement on Port1, gated on a Thru entry in
        /// MeasurementsCompletedTable.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:THRU", "CAA")]
        public cParser.eStatus CorrectionTHRU(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            CommandBasic cmd = new CommandBasic
            {
                ActionHandler = new ActionHandler
                {
                    ExecuteDelegate = () =>
                    {
                        if (RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.Thru))
                        {
                            _calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                            RFCal.Measure(PortNumberEnum.Port1, VnaEnum.CalMeasurementType.Thru);
                        }
                        else // In case GUI and model does not have same number of cal buttons.
                        {
                            status = cParser.eStatus.ExecutionError;
                            return;
                        }
                    }
                }
            };

            status = cmd.Run(messageUnit, ref status);
            return status;
        }
        #endregion
        #endregion

        #region ===== PRIVATE METHODS =====
        #region --- for Check Terminator ---
        /// <summary>
        /// Maps a case-insensitive length suffix to a prefixed unit string. For example, "CM" is
        /// lowered to "cm", gives the centi prefix, and returns the centi prefix string joined to
        /// the distance unit string.
        /// </summary>
        private string CheckForMeterUnitTerminator(cProgramData data, ref cParser.eStatus status)
        {
            string dataSuffix = data.DataSuffix.ToLower();
            string unit = Terminator.TerminatorTypeString[(int)Terminator.TerminatorType.DISTANCE];
            Terminator.TerminatorPrefix prefix;

            switch (dataSuffix)
            {
                // No suffix counts as plain metres, the same as "m".
                case "":
                case "m":
                    prefix = Terminator.TerminatorPrefix.none;
                    break;

                case "mm":
                    prefix = Terminator.TerminatorPrefix.milli;
                    break;

                case "cm":
                    prefix = Terminator.TerminatorPrefix.centi;
                    break;

                default:
                    // An unknown suffix still yields a milli-prefixed string, but status is set to
                    // ExecutionError, so callers skip the write.
                    prefix = Terminator.TerminatorPrefix.milli;
                    status = cParser.eStatus.ExecutionError;
                    break;
            }
            // Both lookups index the string tables by enum ordinal. Trim strips any whitespace
            // around the joined prefix and unit.
            return (Terminator.TerminatorPrefixString[(int)prefix] + unit).Trim();
        }

        /// <summary>
        /// The time counterpart of the meter helper. After lowercasing, it accepts no suffix or "s"
        /// for seconds, and "ms", "us", "ns" and "ps". Any other suffix returns a milli string
        /// together with ExecutionError.
        /// </summary>
        private string CheckForTimeTerminator(cProgramData data, ref cParser.eStatus status)
        {
            string dataSuffix = data.DataSuffix.ToLower();
            string unit = Terminator.TerminatorTypeString[(int)Terminator.TerminatorType.TIME];
            Terminator.TerminatorPrefix prefix;

            switch (dataSuffix)
            {
                case "":
                case "s":
                    prefix = Terminator.TerminatorPrefix.none;
                    break;

                case "ms":
                    prefix = Terminator.TerminatorPrefix.milli;
                    break;

                case "us":
                    prefix = Terminator.TerminatorPrefix.micro;
                    break;

                case "ns":
                    prefix = Terminator.TerminatorPrefix.nano;
                    break;

                case "ps":
                    prefix = Terminator.TerminatorPrefix.pico;
                    break;

                default:
                    prefix = Terminator.TerminatorPrefix.milli;
                    status = cParser.eStatus.ExecutionError;
                    break;
            }
            return (Terminator.TerminatorPrefixString[(int)prefix] + unit).Trim();
        }
        #endregion

        #region --- for CALIBRATion:USER:FULL/ONE/TRL/RESPonse commands ---
        /// <summary>
        /// Prepares the shared fields for a calibration run. While _calStatusFlag is InProcess it
        /// returns without changes, so repeated calls during a run do not subscribe the event
        /// handlers a second time.
        /// </summary>
        private void InitForRFCal(bool isInstaCal)
        {
            if (_calStatusFlag == CommandHelper.CalStatusFlag.InProcess) { return; }
            _calStep = VnaEnum.CalMeasurementType.CalTypeNotSet;
            _portNum = PortNumberEnum.None; // 4.PortNone
            RFCal.CalCompletedEvent += RFCal_CalCompletedEvent;
            RFCal.CalAbortedEvent += RFCal_CalAbortedEvent;
            if (isInstaCal)
            {
                // _abortDelegate is bound here so a later abort calls the InstaCal or regular
                // abort path that matches how the run was started.
                _abortDelegate = () => RFCal.AbortInstaCal();
            }
            else
            {
                _abortDelegate = () => RFCal.AbortCal();
            }
            // Cleared at the start of each run. Only the completion event sets it back to true, so
            // it stays false after an abort.
            _saveCompleted = false;
        }

        /// <summary>
        /// Reverses InitForRFCal: resets step and port, unsubscribes both handlers, and replaces
        /// the abort delegate with a no-op. Invoking the abort delegate after a run has ended
        /// therefore does nothing.
        /// </summary>
        private void DeinitForRFCal()
        {
            _calStep = VnaEnum.CalMeasurementType.CalTypeNotSet;
            _portNum = PortNumberEnum.None; // 4.PortNone
            RFCal.CalCompletedEvent -= RFCal_CalCompletedEvent;
            RFCal.CalAbortedEvent -= RFCal_CalAbortedEvent;
            // IsThruUpdate is restored from _savedThruUpdateStatus only when it is currently true.
            // If it is already false, it stays false.
            if (RFCal.IsThruUpdate) { RFCal.IsThruUpdate = _savedThruUpdateStatus; }
            _abortDelegate = () => { };
        }

        /// <summary>
        /// Marks the save as done and the flag as Completed before cleanup. DeinitForRFCal
        /// unsubscribes this handler, so no further events arrive until InitForRFCal runs again.
        /// </summary>
        private void RFCal_CalCompletedEvent(object sender, EventArgs e)
        {
            _saveCompleted = true;
            _calStatusFlag = CommandHelper.CalStatusFlag.Completed;
            DeinitForRFCal();
            return;
        }

        /// <summary>
        /// Sets Aborted and cleans up the same way. _saveCompleted is left as InitForRFCal set it.
        /// </summary>
        private void RFCal_CalAbortedEvent(object sender, EventArgs e)
        {
            _calStatusFlag = CommandHelper.CalStatusFlag.Aborted;
            DeinitForRFCal();
            return;
        }

        /// <summary>
        /// Maps a parameter word, in any case, to a measurement type, accepting long and short
        /// forms such as "SHORT" and "SHOR". Step words (INIT, SAVE, ALL), the NOPARAMETER token
        /// and unknown words all return CalTypeNotSet, so callers must use hasParameter and status
        /// to tell them apart. Only NOPARAMETER clears hasParameter, and only unknown words set
        /// ExecutionError.
        /// </summary>
        private VnaEnum.CalMeasurementType GetCalMeasurementType(string param, ref cParser.eStatus status,
                                                                 out bool hasParameter)
        {
            hasParameter = true;
            switch (param.ToUpper())
            {
                case "OPEN":
                    return (VnaEnum.CalMeasurementType.Open);

                case "SHORT":
                case "SHOR":
                    return (VnaEnum.CalMeasurementType.Short);

                case "UPDATE":
                case "UPDA":
                    return (VnaEnum.CalMeasurementType.ThruUpdate);

                case "LOAD":
                    return (VnaEnum.CalMeasurementType.Load);

                case "THRU":
                    return (VnaEnum.CalMeasurementType.Thru);

                case "ZERO":
                    return (VnaEnum.CalMeasurementType.ZeroSensor);

                case "INITIALIZE":
                case "INIT":
                case "SAVE":
                case "ALL":
                    return (VnaEnum.CalMeasurementType.CalTypeNotSet);

                case "NOPARAMETER":
                    hasParameter = false;
                    return (VnaEnum.CalMeasurementType.CalTypeNotSet);

                default:
                    status = cParser.eStatus.ExecutionError;
                    return (VnaEnum.CalMeasurementType.CalTypeNotSet);
            }
        }

        /// <summary>
        /// Maps INIT or INITIALIZE, SAVE and ALL to a CalStepEnum. Any other word returns
        /// Initialize together with ExecutionError, so the result must be ignored once status has
        /// changed.
        /// </summary>
        private CalStepEnum GetCalStep(string param, ref cParser.eStatus status)
        {
            switch (param.ToUpper())
            {
                case "INITIALIZE":
                case "INIT":
                    return (CalStepEnum.Initialize);

                case "SAVE":
                    return (CalStepEnum.Save);

                case "ALL":
                    return (CalStepEnum.All);

                default:
                    status = cParser.eStatus.ExecutionError;
                    return (CalStepEnum.Initialize);
            }
        }
        
        /// <summary>
        /// Converts a CalStep into a measurement type, checks the port against the current
        /// RFCal.CalType, and calls Measure only if every check passes. It uses its own status
        /// starting at None, independent of the caller's. An unmapped step already sets
        /// ExecutionError, and later checks can only set it again, so Measure is skipped in that
        /// case.
        /// </summary>
        private cParser.eStatus PerformCalStep(CommandHelper.CalStep calStep, PortNumberEnum port)
        {
            cParser.eStatus status = cParser.eStatus.None;
            VnaEnum.CalMeasurementType tType;

            switch (calStep)
            {
                case CommandHelper.CalStep.Open: tType = VnaEnum.CalMeasurementType.Open; break;
                case CommandHelper.CalStep.Short: tType = VnaEnum.CalMeasurementType.Short; break;
                case CommandHelper.CalStep.Short1: tType = VnaEnum.CalMeasurementType.Short1; break;
                case CommandHelper.CalStep.Short2: tType = VnaEnum.CalMeasurementType.Short2; break;
                case CommandHelper.CalStep.Load: tType = VnaEnum.CalMeasurementType.Load; break;
                case CommandHelper.CalStep.Thru: tType = VnaEnum.CalMeasurementType.Thru; break;
                case CommandHelper.CalStep.Isolation: tType = VnaEnum.CalMeasurementType.Isol; break;
                case CommandHelper.CalStep.Zero: tType = VnaEnum.CalMeasurementType.ZeroSensor; break;
                default: 
                    tType = VnaEnum.CalMeasurementType.Open;    // Just in case if the pre-checking over CalStep enum type don't work.
                    status = cParser.eStatus.ExecutionError;
                    break;
            }

            // For Thru and Isolation, the allowed port depends on the calibration type. For
            // example, Thru under TFRBothPaths on Port1 fails the Port3 check, so nothing is
            // measured. FullReflPort1, FullTwoPort and any unlisted type accept any port.
            if ((tType == VnaEnum.CalMeasurementType.Thru) || (tType == VnaEnum.CalMeasurementType.Isol))
            { 
                switch (RFCal.CalType)
                {
                    case GuiEnum.CalType.FullReflPort1: break;
                    case GuiEnum.CalType.FullTwoPort: break;
                    case GuiEnum.CalType.TFRForwardPath:
                    case GuiEnum.CalType.ResponsePort1:
                    case GuiEnum.CalType.OnePathTwoPortForward:
                        if (port != PortNumberEnum.Port1) { status = cParser.eStatus.ExecutionError; }
                        break;
                    case GuiEnum.CalType.TFRReversePath:
                        if (port != PortNumberEnum.Port2) { status = cParser.eStatus.ExecutionError; }
                        break;
                    case GuiEnum.CalType.TFRBothPaths: 
                        if (port != PortNumberEnum.Port3) { status = cParser.eStatus.ExecutionError; }
                        break;
                    default: break;
                }
            }
            else
            {
                // Every other measurement is rejected on Port3, whatever the calibration type.
                if (port == PortNumberEnum.Port3) { status = cParser.eStatus.ExecutionError; }
            }

            if (status == cParser.eStatus.None) { RFCal.Measure(port, tType); }
            return status;
        }

        /// <summary>
        /// Maps twelve case-insensitive error-term names one-to-one onto VnaEnum.ErrorTerms, with
        /// names ending in F and R giving paired members: for example, ERF gives ET11 and ERR gives
        /// ET22. An unknown name returns ED1 with ExecutionError.
        /// </summary>
        private VnaEnum.ErrorTerms ParseToErrorTerms(string parameter, ref cParser.eStatus status)
        {
            switch (parameter.ToUpper())
            {
                case "ERF": return (VnaEnum.ErrorTerms.ET11);
                case "EDF": return (VnaEnum.ErrorTerms.ED1);
                case "ESF": return (VnaEnum.ErrorTerms.EP1S);
                case "ETF": return (VnaEnum.ErrorTerms.ET21);
                case "ELF": return (VnaEnum.ErrorTerms.EP2L);
                case "EXF": return (VnaEnum.ErrorTerms.EX21);
                case "ERR": return (VnaEnum.ErrorTerms.ET22);
                case "EDR": return (VnaEnum.ErrorTerms.ED2);
                case "ESR": return (VnaEnum.ErrorTerms.EP2S);
                case "ETR": return (VnaEnum.ErrorTerms.ET12);
                case "ELR": return (VnaEnum.ErrorTerms.EP1L);
                case "EXR": return (VnaEnum.ErrorTerms.EX12);
                default: 
                    status = cParser.eStatus.ExecutionError; 
                    return (VnaEnum.ErrorTerms.ED1);
            }
        }
        #endregion

        /// <summary>
        /// Converts the 1-based port number from the command into the enum. Zero, negative numbers
        /// and anything above 3 return None with ExecutionError.
        /// </summary>
        private PortNumberEnum GetPortNumber(int parameter, ref cParser.eStatus status)
        {
            switch (parameter)
            {
                case 1: return (PortNumberEnum.Port1);  // 0.Port1
                case 2: return (PortNumberEnum.Port2);  // 1.Port2
                case 3: return (PortNumberEnum.Port3);  // 2.Port3
                default: status = cParser.eStatus.ExecutionError; return (PortNumberEnum.None); // 4.PortNone
            }
        }
        #endregion
    }
    #endregion
}
