/*
 * SCPI handlers for smoothing aperture, calibration state and correction collection, each built as
 * a CommandWithParam, CommandBasic or QueryCommand whose delegates read and write a local status
 * captured by the closure and passed by ref to Run. The setter and query delegates reach the live
 * traces through VnaView and GetTrace, and the calibration handlers drive RFCal. Every collection
 * command that starts a measurement first checks that the step, and for acquisitions the port,
 * exists in RFCal.MeasurementsCompletedTable. They share the fields _calStatusFlag,
 * _initializeCompleted, _savedThruUpdateStatus, _calStep and _portNum. A separate group of private
 * helpers maps data-type keywords and picks ASC, INT or REAL formatters from _dataFormat to turn
 * trace values into a response string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using ZENDARO.Core.Interfaces;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Common;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.VnaApp.SCPI;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        #region "CALCulate"

        /// <summary>
        /// Form without a trace suffix: a set writes the same aperture to every live trace, while
        /// the query reports only trace 1.
        /// </summary>
        [cCommandString(":CALCulate:SMOothing:APERture", "CAA")]
        public cParser.eStatus CALCulateSMOothingAPERture(cProgramMessageUnit messageUnit)
        {
            // The delegates capture this local, so any error they set is the same variable Run
            // receives by ref and reports back.
            cParser.eStatus status = cParser.eStatus.None;

            return (new CommandWithParam()
            {
                ParameterHandlers = new List<ParameterHandler>() {
                    new ParameterHandler() {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>() {
                            { cProgramData.eType.DecimalNumeric, new TypeHandler() { ImportDelegate = delegate(cProgramData d) {
                                // The value must parse as an integer; on failure ToInt sets status
                                // and the delegate stops before any trace is touched.
                                int valueAsInt = CommandHelper.ToInt(d.DataString, ref status);
                                if (status != cParser.eStatus.None) return;
                                // Only a bare number or a % suffix is accepted, so "10 KHZ" ends
                                // with ExecutionError and nothing is written.
                                string suffix = CheckForPercentageTerminator(d, ref status);
                                if (status != cParser.eStatus.None) return;

                                // The stored value is a view string built from the integer text
                                // and the terminator, not the raw number.
                                foreach (ITrace trace in VnaView.LiveTraces.Traces)
                                    trace.SmoothingPercentage = CommandHelper.ToViewString( valueAsInt.ToString(), suffix);
                            } } }
                        }                    
                    },
                },
                QueryHandler = new QueryCommand() { QueryDelegate = delegate()
                {
                    // The stored view string is parsed back through MSKParse with no terminator so
                    // the reply carries only the number.
                    string currentValue = GetTrace(1).SmoothingPercentage;
                    return Common.Utilities.TmUtilities.MSKParse(currentValue, Common.Terminator.TerminatorType.None).ToString().ToCharArray();
                } },
            }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// Per-trace form: the numeric suffix in the header picks the trace, so ":CALC2:SMO:APER
        /// 10" changes only trace 2.
        /// </summary>
        [cCommandString(":CALCulate#:SMOothing:APERture", "Vna")]
        public cParser.eStatus CALCulateSMOothingAPERtureVna(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // With no suffix in the header the list is empty and trace 1 is used.
            int traceNum = (messageUnit.NumericSuffixList.Count == 0) ? 1 : messageUnit.NumericSuffixList[0];

            return (new CommandWithParam()
            {
                ParameterHandlers = new List<ParameterHandler>() {
                    new ParameterHandler() {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>() {
                            { cProgramData.eType.DecimalNumeric, new TypeHandler() { ImportDelegate = delegate(cProgramData d) {
                                int valueAsInt = CommandHelper.ToInt(d.DataString, ref status);
                                if (status != cParser.eStatus.None) return;
                                string suffix = CheckForPercentageTerminator(d, ref status);
                                if (status != cParser.eStatus.None) return;

                                // The trace number is validated only after the value and suffix
                                // pass, and the write happens only if it is valid.
                                CheckTraceNumber(traceNum, ref status);
                                if (status == cParser.eStatus.None)
                                    GetTrace(traceNum).SmoothingPercentage = CommandHelper.ToViewString(valueAsInt.ToString(), suffix);
                            } } }
                        }
                    },
                },
                QueryHandler = new QueryCommand() { QueryDelegate = delegate()
                {
                    // If the trace number is invalid the query returns the status name as text
                    // instead of a value.
                    CheckTraceNumber(traceNum, ref status);
                    if (status == cParser.eStatus.None)
                    {
                        string currentValue = GetTrace(traceNum).SmoothingPercentage;
                        return Common.Utilities.TmUtilities.MSKParse(currentValue, Common.Terminator.TerminatorType.None).ToString().ToCharArray();
                    }
                    else return status.ToString().ToCharArray();
                } },
            }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// Check if the data does not have suffix, or has suffix % and returns the terminator as %
        /// If the data has other suffix defined (Hz, kHz, etc), return an error
        /// </summary>
        /// <param name="data">source data to be checked</param>
        /// <param name="status">process error will be shown here</param>
        /// <returns>the numeric-or-string terminator</returns>
        private string CheckForPercentageTerminator(cProgramData data, ref cParser.eStatus status)
        {
            // Upper-casing makes the check case-insensitive; the % and empty cases both fall
            // through with status unchanged.
            string suffix = data.DataSuffix.ToUpper();
            string terminator = Common.Terminator.TerminatorTypeString[(int)Common.Terminator.TerminatorType.None];         

            switch (suffix)
            {
                case "%":
                case "":
                    break;

                default:
                    status = cParser.eStatus.ExecutionError;
                    break;
            }

            return terminator;
        }

        #endregion

        #region "[SENSe]:CORR"


        /// <summary>
        /// Maps FDATA/FDAT, SDATA/SDAT, FMEM and SMEM to a data type, case-insensitively.
        /// </summary>
        private DataTypeEnum GetDataType(string dataTypeStr, ref cParser.eStatus status)
        {
            switch (dataTypeStr.ToUpper())
            {
                case "FDATA":
                case "FDAT":
                    return DataTypeEnum.FinalData;

                case "SDATA":
                case "SDAT":
                    return DataTypeEnum.ComplexData;

                case "FMEM":
                    return DataTypeEnum.MemoryData;

                case "SMEM":
                    return DataTypeEnum.ComplexMemoryData;

                // Unknown keywords set ExecutionError and still return FinalData, so callers must
                // check status rather than the returned value.
                default:
                    status = cParser.eStatus.ExecutionError;
                    return DataTypeEnum.FinalData;
            }
        }

        /// <summary>
        /// Build data string per graph type
        /// </summary>
        private string ConfigDataStrPerGraphType(IEnumerable<System.Single> realValues, IEnumerable<System.Single> imagValues,
            VnaEnum.GraphTypeGroup graphTypeG, VnaEnum.GraphTypeEnum graphType)
        {
            string dataStr = string.Empty;
            // Phase graphs get an extra factor of 1.0E+009 on top of SCPIDataMultiplier; with a
            // multiplier of 2, phase data is scaled by 2.0E+009 and other types by 2.
            double multiplier = (graphType == VnaEnum.GraphTypeEnum.Phase) ? 1.0E+009 : 1;

            // Rectilinear groups format only the real values; Smith chart and polar groups format
            // real and imaginary pairs; any other group leaves the empty string.
            switch (graphTypeG)
            {
                case VnaEnum.GraphTypeGroup.RectilinearTopGreaterThanBottom:
                case VnaEnum.GraphTypeGroup.RectilinearBottomGreaterThanTop:
                    Func<IEnumerable<System.Single>, double, string> formatDataDelegateForReal = GetFormatDataDelegateForReal(_dataFormat);
                    dataStr = formatDataDelegateForReal(realValues, VnaView.LiveTraces.SCPIDataMultiplier * multiplier);
                    break;

                case VnaEnum.GraphTypeGroup.SmithChartImpedance:
                case VnaEnum.GraphTypeGroup.Polar:
                    Func<IEnumerable<System.Single>, IEnumerable<System.Single>, double, string> formatDataDelegateForRealImag = GetFormatDataDelegateForRealImag(_dataFormat);
                    dataStr = formatDataDelegateForRealImag(realValues, imagValues, VnaView.LiveTraces.SCPIDataMultiplier * multiplier);
                    break;
            }

            return dataStr;
        }

        /// <summary>
        /// Returns a formatter for single-value data chosen by the current data format.
        /// </summary>
        private Func<IEnumerable<System.Single>, double, string> GetFormatDataDelegateForReal(DataFormatEnum dataFormat)
        {
            switch (dataFormat)
            {
                // The default label shares the ASC branch, so any format value not listed here is
                // formatted as ASCII.
                default:
                case DataFormatEnum.ASC:
                    return delegate(IEnumerable<System.Single> r, double m) { return FormatDataASC(r, m); };

                case DataFormatEnum.INT:
                    return delegate(IEnumerable<System.Single> r, double m) { return FormatDataInt32(r, m); };

                case DataFormatEnum.REAL:
                    return delegate(IEnumerable<System.Single> r, double m) { return FormatDataReal32(r, m); };
            }
        }

        /// <summary>
        /// Same choice as the single-value version, but the formatters take real and imaginary
        /// sequences together.
        /// </summary>
        private Func<IEnumerable<System.Single>, IEnumerable<System.Single>, double, string> GetFormatDataDelegateForRealImag(DataFormatEnum dataFormat)
        {
            switch (dataFormat)
            {
                default:
                case DataFormatEnum.ASC:
                    return delegate(IEnumerable<System.Single> r, IEnumerable<System.Single> i, double m) { return FormatDataASC(r, i, m); };

                case DataFormatEnum.INT:
                    return delegate(IEnumerable<System.Single> r, IEnumerable<System.Single> i, double m) { return FormatDataInt32(r, i, m); };

                case DataFormatEnum.REAL:
                    return delegate(IEnumerable<System.Single> r, IEnumerable<System.Single> i, double m) { return FormatDataReal32(r, i, m); };
            }
        }
        /// <summary>
        /// Query only: replies with a number whose binary form has one set bit per calibrated term,
        /// or 0 when no user calibration exists.
        /// </summary>
        [cCommandString("[:SENSe]:CALibration:STATe", "CAA|VVM")]
        public cParser.eStatus SENSeCALibrationSTATe(cProgramMessageUnit messageUnit)
        {

            return new QueryCommand()
            {
                QueryDelegate = delegate
                {
                    // The mask stays 0 unless a user calibration exists, so the reply is then "0".
                    ulong mask = 0;
                    if (RFCal.UserCalExist)
                        RFCal.ExistingCal.CalibratedTerms.ForEach(delegate(VnaEnum.SparamSXPEnum conversion)
                    {
                        // Terms equal to Q are skipped and add no bit.
                        if (conversion == VnaEnum.SparamSXPEnum.Q) return;

                        // Shift-and-add builds a run of ones: three counted terms go 0 → 1 → 3 →
                        // 7.
                        mask <<= 1; 
                        mask += 1;
                    });
                // The decimal text of the mask is converted to Int16, which fits up to 15 counted
                // terms (32767); 16 terms give 65535 and Convert.ToInt16 throws OverflowException.
                var result = Convert.ToInt16(mask.ToString(CultureInfo.InvariantCulture));
                return result.ToString(CultureInfo.InvariantCulture).ToCharArray();
            }
        }.Run(messageUnit);

    }

        /// <summary>
        /// Alias for the "Vna" command set that answers exactly like the CAA/VVM form.
        /// </summary>
        [cCommandString("[:SENSe]:CALibration:STATe", "Vna")]
        public cParser.eStatus SENSeCALibrationSTATeVna(cProgramMessageUnit messageUnit)
        {
            return SENSeCALibrationSTATe(messageUnit);
        }

        /// <summary>
        /// Starts a manual calibration session: prepares RFCal, marks calibration in process and
        /// records that initialization was done; it always reports success.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:INITialize", "CAA|Vna")]
        public cParser.eStatus SENSeCORRectionCOLLectINITialize(cProgramMessageUnit messageUnit)
        {
            // Preparation happens before the flags are set, so the InProcess state only follows a
            // completed InitForRFCal call.
            InitForRFCal(false);
            _calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
            _initializeCompleted = true;
            RFCal.CalMode = CalMode.Manual;
            return cParser.eStatus.None;
        }

        // this is bascially a wrapper on top of Load command
        [cCommandString("[:SENSe]:CORRection:COLLect:LOAD", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectLOAD(cProgramMessageUnit messageUnit)
        {
            // Load measurement, always on Port1; if the calibration has no Load step the command
            // reports ExecutionError and measures nothing.
            cParser.eStatus status = cParser.eStatus.None;
            return (new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = delegate
                    {
                        if (RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.Load))
                        {
                            _calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                            // The status flag is set to InProcess before Measure is called.
                            RFCal.Measure(PortNumberEnum.Port1, VnaEnum.CalMeasurementType.Load);
                        }
                        else
                            status = cParser.eStatus.ExecutionError;
                    }
                },
            }).Run(messageUnit, ref status);



        }

        // this is bascially a wrapper on top of OPEN command
        [cCommandString("[:SENSe]:CORRection:COLLect:OPEN", "CAA|Vna|VVM")]
        public cParser.eStatus CorrectionOpen(cProgramMessageUnit messageUnit)
        {
            // Open measurement on Port1 only, with the same table check and error as the Load
            // handler.
            cParser.eStatus status = cParser.eStatus.None;
            return (new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = delegate
                    {
                        // Only steps present in the completed-measurements table can be measured.
                        if (RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.Open))
                        {
                            _calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                            RFCal.Measure(PortNumberEnum.Port1, VnaEnum.CalMeasurementType.Open);
                        }
                        else
                            status = cParser.eStatus.ExecutionError;
                    }
                },
            }).Run(messageUnit, ref status);



        }

        // this is bascially a wrapper on top of Short command
        [cCommandString("[:SENSe]:CORRection:COLLect:SHORt", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectSHORt(cProgramMessageUnit messageUnit)
        {
            // Short measurement on Port1 only, following the same pattern as Load and Open.
            cParser.eStatus status = cParser.eStatus.None;
            return (new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = delegate
                    {
                        // Without a Short entry in the table, status becomes ExecutionError and no
                        // measurement starts.
                        if (RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.Short))
                        {
                            _calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                            RFCal.Measure(PortNumberEnum.Port1, VnaEnum.CalMeasurementType.Short);
                        }
                        else
                            status = cParser.eStatus.ExecutionError;
                    }
                },
            }).Run(messageUnit, ref status);



        }
        // this is a wrapper on top of UpdateThrureSapramater
        [cCommandString("[:SENSe]:CORRection:COLLect:UPDate", "Vna")]
        public cParser.eStatus SENSeCORRectionCOLLectUPDate(cProgramMessageUnit messageUnit)
        {
            // Runs a thru-update measurement on the port recorded for the ThruUpdate step, forcing
            // RFCal into thru-update mode while it runs.
            cParser.eStatus status = cParser.eStatus.None;
            return (new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = delegate
                    {
                        // save the current thru update status and force it to update
                        _savedThruUpdateStatus = RFCal.IsThruUpdate;
                        // The previous mode is kept in _savedThruUpdateStatus so it can be put
                        // back; on success the field keeps that value after the command returns.
                        RFCal.IsThruUpdate = true;

                        PortNumberEnum port = PortNumberEnum.Port1;

                        // The port is the first key of the ThruUpdate measurement dictionary;
                        // First() throws InvalidOperationException if that dictionary is empty.
                        if (RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.ThruUpdate))
                            port = RFCal.MeasurementsCompletedTable[VnaEnum.CalMeasurementType.ThruUpdate].Measurement.Keys.First();
                        else
                        {
                            // restore the Thruupdate status back to original if fail.
                            RFCal.IsThruUpdate = _savedThruUpdateStatus;
                            status = cParser.eStatus.ExecutionError;
                        }

                        // Measurement starts only when the step was found; the failure branch has
                        // already restored the thru-update mode.
                        if (status == cParser.eStatus.None)
                        {
                            // Preparation runs before the flag is set and the measurement starts,
                            // as in the other collection commands.
                            InitForRFCal(false);
                            _calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                            RFCal.Measure(port, VnaEnum.CalMeasurementType.ThruUpdate);
                        }
                    }
                },
            }).Run(messageUnit, ref status);

        }

        /// <summary>
        /// Query: replies "1" when the thru-update measurement on its recorded port is done, "0"
        /// when not, or the ExecutionError name when no such step exists.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:UPDate:STATus", "Vna")]
        public cParser.eStatus SENSeCORRectionCOLLectUPDateSTATus(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            return (new QueryCommand()
            {
                QueryDelegate = delegate
                {
                    // Run shares this status through the closure, so an error it sets before
                    // calling the delegate produces the error text instead of a value.
                    if (status != cParser.eStatus.None)
                        return cParser.eStatus.ExecutionError.ToString().ToCharArray();

                    // The null check on the table comes first, so a missing table gives the error
                    // text rather than an exception.
                    if (RFCal.MeasurementsCompletedTable != null
                        && RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.ThruUpdate))
                    {
                        PortNumberEnum port = RFCal.MeasurementsCompletedTable[VnaEnum.CalMeasurementType.ThruUpdate].Measurement.Keys.First();
                        // Only the first port in the ThruUpdate dictionary is consulted;
                        // Convert.ToInt32 turns the bool into 1 or 0.
                        bool isDone = RFCal.MeasurementsCompletedTable[VnaEnum.CalMeasurementType.ThruUpdate].Measurement[port].IsDone;
                        return Convert.ToInt32(isDone).ToString().ToCharArray();
                    }
                    else
                        return cParser.eStatus.ExecutionError.ToString().ToCharArray();
                }
            }).Run(messageUnit, ref status);

        }

        // this is a wrapper on top of Another CAL Command
        [cCommandString("[:SENSe]:CORRection:COLLect[:ACQUire]", "CAA|Vna|VVM")]
        public cParser.eStatus SENSeCORRectionCOLLectACQUire(cProgramMessageUnit messageUnit)
        {
            // Takes a step keyword then a port number and starts that measurement; the query
            // reports the last step and port that were started.
            cParser.eStatus status = cParser.eStatus.None;
            // Holds the step parsed from the first parameter so the port handler can use it; it
            // stays Open if the first import does not assign it.
            VnaEnum.CalMeasurementType calStep = VnaEnum.CalMeasurementType.Open;
            return new CommandWithParam
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = delegate
                    {
                        // Both fields must be set for a real answer; otherwise the reply is "NONE,
                        // 0".
                        return (_calStep != VnaEnum.CalMeasurementType.CalTypeNotSet && _portNum != PortNumberEnum.None) ? 
                        (CommandHelper.ToQueryForm(_calStep) + ", " + CommandHelper.ToQueryForm(_portNum)).ToCharArray() : "NONE, 0".ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // First parameter: a character keyword converted to a calibration step; a
                        // bad keyword sets status through ToCalStep.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>() {
                            { cProgramData.eType.Character, new TypeHandler()
                                {ImportDelegate = delegate(cProgramData d) 
                                    {
                                        calStep = CommandHelper.ToCalStep(d.DataString, ref status); 
                                    }
                                }
                           }
                        }
                    },
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>() {
                            { cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = delegate(cProgramData d) 
                                    {
                                        // int.Parse needs an integer string; GetPortNumber maps it
                                        // to a port enum and sets status when the number is not a
                                        // valid port.
                                        PortNumberEnum portNum = GetPortNumber(int.Parse(d.DataString), ref status); 
                                        if (status != cParser.eStatus.None)
                                            return;

                                        // Both the step and the port must appear in the
                                        // completed-measurements table, or the command fails with
                                        // ExecutionError and nothing is measured.
                                        if (RFCal.MeasurementsCompletedTable != null && RFCal.MeasurementsCompletedTable.ContainsKey(calStep))
                                        {
                                            if (RFCal.MeasurementsCompletedTable[calStep].Measurement.ContainsKey(portNum))
                                            {
                                                InitForRFCal(false);
                                                _calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                                                RFCal.Measure(portNum, calStep);
                                                // The query fields are updated only after Measure is
                                                // called, so a failed request leaves the previous
                                                // step and port in the query reply.
                                                _calStep = calStep;
                                                _portNum = portNum;
                                            }
                                            else
                                                status = cParser.eStatus.ExecutionError;
                                        }
                                        else
                                            status = cParser.eStatus.ExecutionError;
                                    }
                                    }
                                }

                        }
                    }
                }
            }.Run(messageUnit, ref status);
        }

        #endregion

    }
}
