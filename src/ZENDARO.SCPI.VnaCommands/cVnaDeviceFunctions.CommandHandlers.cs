/*
 * Nested handler classes for a set of SCPI commands: limit-line segments, self-test, trace data
 * and graphing, RF calibration steps, port connectors and cal kits. Each class keeps its own
 * cParser.eStatus. Setter methods take a cProgramData, parse its DataString into fields and write
 * errors into that status. Query or run methods then read those fields and return their reply as a
 * char array, or do nothing once status is not None. Most classes reach the device through the
 * shared outer cVnaDeviceFunctions Device and its RFCal, VnaView and helper methods. Some, such as
 * the data type and cal status flag, write outer fields that persist across commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.View;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.SysServices;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        #region "Limit Line Functions (7.1.7.1)"

        private sealed partial class LimitSegmentEditor
        {
            /// <summary>
            /// Only updates the segment held by this editor and does not call the controller. The
            /// start Y value reaches the limit line only when SetStopY later commits the whole
            /// segment, so start must be set before stop within one edit.
            /// </summary>
            public void SetStartY(cProgramData d)
            {
                segment.StartY = TmUtilities.Format((float)Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat), yTerminator);
            }

            /// <summary>
            /// Finishes a segment edit: stores stop Y and the limit type, then pushes the segment,
            /// including any start Y set earlier, to the controller.
            /// </summary>
            public void SetStopY(cProgramData d)
            {
                segment.StopY = TmUtilities.Format((float)Convert.ToDouble(d.DataString, CultureInfo.InvariantCulture.NumberFormat), yTerminator);
                segment.LimitType = type;

                // Single commit point for the segment at limitIndex. Nothing set on the segment is
                // applied before this call.
                limitController.EditLimitSegment(limitIndex, segment);
            }
        }

        /// <summary>
        /// Remembers the selected segment number per trace in dict, keyed by trace number, so a
        /// later query for the same trace returns what was set.
        /// </summary>
        private sealed class TraceSegmentIndex
        {
            public cParser.eStatus status;
            public int traceNum;
            public IViewLimitLine limitLine;
            public Dictionary<int, int> dict;

            public char[] QuerySegmentIndex()
            {
                // The dictionary indexer throws KeyNotFoundException if no index was ever stored
                // for traceNum.
                return dict[traceNum].ToString().ToCharArray();
            }

            public void SetSegmentIndex(cProgramData d)
            {
                // CommandHelper.ToInt reports conversion problems through status, which is checked
                // before the value is used.
                int segmentIndex = CommandHelper.ToInt(d.DataString, ref status);
                // Accepts any index below Count + 1. For example, with 3 segments the value 3 is
                // stored but 4 is rejected.
                if (status == cParser.eStatus.None && segmentIndex < limitLine.Segments.Count + 1)
                {
                    dict[traceNum] = segmentIndex;
                    return;
                }
                // Reached both when the number could not be converted and when it is past the
                // segment count. Either way the command fails with an execution error.
                status = cParser.eStatus.ExecutionError;
            }
        }

        /// <summary>
        /// Removes the upper limit segments through the controller, skipping the call when the
        /// upper line has none.
        /// </summary>
        private sealed class UpperLimitSegmentClearer
        {
            public ILimitLineController limitController;
            public int limitIndex;

            public void ClearUpperSegments()
            {
                // The count is read from the controller's current upper limit line. Only a zero
                // count short-circuits.
                int segmentCount = limitController.LimitLines.Upper.Segments.Count;
                if (segmentCount == 0)
                {
                    return;
                }
                // One delete call with the Upper test type handles the removal for limitIndex.
                limitController.DeleteLimitSegment(limitIndex, VnaEnum.LimitTestType.Upper);
            }
        }

        /// <summary>
        /// Mirror of the upper clearer for the lower limit line.
        /// </summary>
        private sealed class LowerLimitSegmentClearer
        {
            public ILimitLineController limitController;
            public int limitIndex;

            public void ClearLowerSegments()
            {
                // The count is taken from the lower limit line. When it is zero the controller is
                // not called at all.
                int segmentCount = limitController.LimitLines.Lower.Segments.Count;
                if (segmentCount == 0)
                {
                    return;
                }
                // Same delete call as the upper clearer, but with the Lower test type.
                limitController.DeleteLimitSegment(limitIndex, VnaEnum.LimitTestType.Lower);
            }
        }
        #endregion // "Limit Line Functions (7.1.7.1)"

        #region "SelfTest - 18.5"

        /// <summary>
        /// Self-test command state. SetSelfTestType parses the type first, then RunSelfTest starts
        /// the test and returns the outer _errorDetected value as text.
        /// </summary>
        private sealed class SelfTestContext
        {
            public cParser.eStatus status;
            public SSEnum.SelfTestType selftestType;
            public cVnaDeviceFunctions Device;

            public char[] RunSelfTest()
            {
                // Primed before the status check, so a parse failure still returns 255 without
                // starting any test.
                Device._errorDetected = 255u;
                if (status == cParser.eStatus.None)
                {
                    // Subscribes the device's result handler before the test is started, so a
                    // result raised during the run reaches it.
                    Device.SelfTest.SelfTestResultEvent += new EventHandler<SelfTestEventArgs>(Device.SelfTest_SelfTestResultEvent);

                    // StartSelfTest runs through TimedWaitTillOperationCompletes with a limit of
                    // 120, and RunSelfTest reads _errorDetected only after that call returns.
                    Device.TimedWaitTillOperationCompletes(new Action(StartSelfTest), 120);
                }
                // The reply is the decimal text of _errorDetected, formatted with the invariant
                // culture.
                return Device._errorDetected.ToString(CultureInfo.InvariantCulture).ToCharArray();
            }

            public void SetSelfTestType(cProgramData d)
            {
                // GetSelfTestType reports an unknown type through status, which then stops
                // RunSelfTest from starting the test.
                selftestType = Device.GetSelfTestType(d.DataString, ref status);
            }

            public void StartSelfTest()
            {
                Device.SelfTest.StartSelfTest(selftestType);
            }
        }

        /// <summary>
        /// Writes the frequency-reference DAC value to the diagnostics view after the data suffix
        /// check passes.
        /// </summary>
        private sealed class FreqRefDacValueSetter
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public void SetFreqRefDacValue(cProgramData d)
            {
                // CheckForDataSuffix runs first, and its status decides whether the value is
                // written.
                Device.CheckForDataSuffix(d, ref status);
                if (status == cParser.eStatus.None)
                {
                    // Convert.ToInt32(string) uses the current culture and throws FormatException
                    // on non-integer text.
                    Device.ViewDiagnostics.FreqRefDACValue = Convert.ToInt32(d.DataString);
                }
            }
        }
        #endregion // "Self-test - 18.5"

        #region "Data String Format (15)"

        /// <summary>
        /// Returns formatted data for one trace. SetDataType fixes the outer _dataType, which
        /// QueryTraceData then uses to pick the format.
        /// </summary>
        private sealed class TraceDataQuery
        {
            public cParser.eStatus status;
            public int trNum;
            public cVnaDeviceFunctions Device;

            public char[] QueryTraceData()
            {
                // A failed earlier step is answered with the name of the status value, not with
                // data.
                if (status != cParser.eStatus.None)
                {
                    return status.ToString().ToCharArray();
                }
                // Numbers above the displayed trace count give null without calling GetTrace. For
                // example, with 2 displayed traces, trNum 3 yields an empty reply.
                ITrace trace = Device.VnaView.LiveTraces.NumOfDisplayTraces < trNum ? null : Device.GetTrace(trNum);
                if (trace == null)
                {
                    // An unavailable trace yields an empty reply while status stays None.
                    return string.Empty.ToCharArray();
                }

                // Uses the device-wide _dataType, so a type set by an earlier command still
                // applies to later queries.
                string formattedString = Device.GetDataString(trace, Device._dataType);

                // The formatted data is wrapped by AddHeaderToFormattedData before being returned.
                return Device.AddHeaderToFormattedData(formattedString).ToCharArray();
            }

            public void SetDataType(cProgramData d)
            {
                // Writes the outer field rather than a field of this class, so the choice outlives
                // this command object.
                Device._dataType = Device.GetDataType(d.DataString, ref status);
            }
        }
        #endregion // "Data String Format (15)"

        #region "Graphing Functions (8)"

        /// <summary>
        /// Reads or sets the graph type of one trace after CheckTraceNumber validates the trace
        /// number.
        /// </summary>
        private sealed class TraceGraphTypeHandler
        {
            public cParser.eStatus status;
            public int traceNum;
            public cVnaDeviceFunctions Device;

            public char[] QueryGraphType()
            {
                // The trace number is validated before GetTrace is called. An invalid number is
                // answered with the status name.
                Device.CheckTraceNumber(traceNum, ref status);
                if (status != cParser.eStatus.None)
                {
                    return status.ToString().ToCharArray();
                }

                // The current graph type is returned in the query form produced by
                // CommandHelper.ToQueryForm.
                return CommandHelper.ToQueryForm(Device.GetTrace(traceNum).GraphType);
            }

            public void SetGraphType(cProgramData d)
            {
                Device.CheckTraceNumber(traceNum, ref status);
                if (status == cParser.eStatus.None)
                {
                    // ToGraphType turns the text into a graph type and reports a bad value through
                    // status.
                    Device.GetTrace(traceNum).GraphType = CommandHelper.ToGraphType(d.DataString, ref status);
                }
            }
        }

        /// <summary>
        /// Answers whether smoothing is on for one trace.
        /// </summary>
        private sealed class TraceSmoothingStateQuery
        {
            public cParser.eStatus status;
            public int traceNum;
            public cVnaDeviceFunctions Device;

            public char[] QuerySmoothingEnabled()
            {
                Device.CheckTraceNumber(traceNum, ref status);
                if (status != cParser.eStatus.None)
                {
                    return status.ToString().ToCharArray();
                }

                // The bool is mapped to an on/off status first and then to its query text.
                return CommandHelper.ToQueryForm(CommandHelper.ToOnOffStatus(Device.GetTrace(traceNum).IsSmoothingEnabled));
            }
        }

        /// <summary>
        /// Applies one smoothing percentage to every trace in the live trace list.
        /// </summary>
        private sealed class TraceSmoothingPercentageSetter
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public void SetSmoothingPercentageAll(cProgramData d)
            {
                // Two checks must pass before anything changes: the number must convert, and the
                // percentage terminator check must succeed.
                int smoothingPoints = CommandHelper.ToInt(d.DataString, ref status);
                if (status == cParser.eStatus.None)
                {
                    string terminator = Device.CheckForPercentageTerminator(d, ref status);
                    if (status == cParser.eStatus.None)
                    {
                        // Every trace in LiveTraces.Traces receives the same value.
                        foreach (ITrace trace in Device.VnaView.LiveTraces.Traces)
                        {
                            // The stored value is a view string built from the integer text and
                            // the terminator returned by the check.
                            trace.SmoothingPercentage = CommandHelper.ToViewString(smoothingPoints.ToString(), terminator);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-trace smoothing percentage, validated through CheckTraceNumber.
        /// </summary>
        private sealed class TraceSmoothingPercentageHandler
        {
            public cParser.eStatus status;
            public int traceNum;
            public cVnaDeviceFunctions Device;

            public char[] QuerySmoothingPercentage()
            {
                Device.CheckTraceNumber(traceNum, ref status);
                if (status == cParser.eStatus.None)
                {
                    string strSmooth = Device.GetTrace(traceNum).SmoothingPercentage;
                    // The stored view string is parsed back to a number with the Percentage
                    // terminator, so the reply is numeric text rather than the stored string.
                    return TmUtilities.MSKParse(strSmooth, ZENDARO.Common.Terminator.TerminatorType.Percentage).ToString().ToCharArray();
                }

                return status.ToString().ToCharArray();
            }

            public void SetSmoothingPercentage(cProgramData d)
            {
                // The value and its terminator are checked before the trace number. A bad value
                // fails even when the trace is valid.
                int smoothingPoints = CommandHelper.ToInt(d.DataString, ref status);
                if (status == cParser.eStatus.None)
                {
                    string terminator = Device.CheckForPercentageTerminator(d, ref status);
                    if (status == cParser.eStatus.None)
                    {
                        // The trace is validated last, immediately before its smoothing percentage
                        // is written.
                        Device.CheckTraceNumber(traceNum, ref status);
                        if (status == cParser.eStatus.None)
                        {
                            Device.GetTrace(traceNum).SmoothingPercentage = CommandHelper.ToViewString(smoothingPoints.ToString(), terminator);
                        }
                    }
                }
            }
        }
        #endregion // "Graphing Functions (8)"

        #region "Cal Functions (9)"

        /// <summary>
        /// Builds a bit mask of S-parameter flags by OR-ing each added parameter into mask.
        /// </summary>
        private sealed class CalibratedTermMask
        {
            public ulong mask;

            public void AddSParam(VnaEnum.SparamSXPEnum sparam)
            {
                // OR makes adding the same parameter twice harmless. mask starts at 0 unless set
                // from outside.
                mask |= (ulong)CommandHelper.ToSParamFlag(sparam);
            }
        }

        /// <summary>
        /// Runs the Save calibration measurement, but only when the completed-measurements table
        /// already has a Save entry.
        /// </summary>
        private sealed class RFCalMeasureType5Command
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public void RunMeasure5()
            {
                // A missing Save entry means no measurement is started and the command fails.
                if (Device.RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.Save))
                {
                    // The status flag is set to InProcess before Measure is called, so a cal
                    // status query during the measurement sees it in progress.
                    Device._calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                    Device.RFCal.Measure(ZENDARO.Core.MTEnum.PortNumberEnum.None, VnaEnum.CalMeasurementType.Save);
                    return;
                }
                // Leaves _calStatusFlag untouched, because no measurement was started.
                status = cParser.eStatus.ExecutionError;
            }
        }

        /// <summary>
        /// Same guard-then-measure pattern as the Save command, for the Initialization step with
        /// port None.
        /// </summary>
        private sealed class RFCalMeasureType0Command
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public void RunMeasure0()
            {
                // The Initialization entry must exist in the completed table before this step can
                // run.
                if (Device.RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.Initialization))
                {
                    Device._calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                    Device.RFCal.Measure(ZENDARO.Core.MTEnum.PortNumberEnum.None, VnaEnum.CalMeasurementType.Initialization);
                    return;
                }
                status = cParser.eStatus.ExecutionError;
            }
        }

        /// <summary>
        /// Same pattern again, for the InitialOpen step.
        /// </summary>
        private sealed class RFCalMeasureType1Command
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public void RunMeasure1()
            {
                // The InitialOpen entry must exist, or the command fails with an execution error.
                if (Device.RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.InitialOpen))
                {
                    Device._calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                    Device.RFCal.Measure(ZENDARO.Core.MTEnum.PortNumberEnum.None, VnaEnum.CalMeasurementType.InitialOpen);
                    return;
                }
                status = cParser.eStatus.ExecutionError;
            }
        }

        /// <summary>
        /// Perform the Thru Normalization without changing the status of the IsThruUpdate flag.
        /// </summary>
        private sealed class ThruCalibrationCommand
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public void RunThruCalibration()
            {
                // The previous IsThruUpdate value is kept in an outer field and put back only on
                // the failure branch. On success the flag stays true after this method returns.
                Device._savedThruUpdateStatus = Device.RFCal.IsThruUpdate;
                Device.RFCal.IsThruUpdate = true;

                var portNum = ZENDARO.Core.MTEnum.PortNumberEnum.None;
                if (Device.RFCal.MeasurementsCompletedTable.ContainsKey(VnaEnum.CalMeasurementType.ThruUpdate))
                {
                    // The port is the first key of the ThruUpdate measurement dictionary. First()
                    // throws InvalidOperationException when that dictionary is empty.
                    portNum = Device.RFCal.MeasurementsCompletedTable[VnaEnum.CalMeasurementType.ThruUpdate].Measurement.Keys.First();
                }
                else
                {
                    // Restores the saved flag so a failed request leaves IsThruUpdate as it was.
                    Device.RFCal.IsThruUpdate = Device._savedThruUpdateStatus;
                    status = cParser.eStatus.ExecutionError;
                }

                // This check also catches an error already in status before the method ran. In
                // that case the flag stays true.
                if (status == cParser.eStatus.None)
                {
                    // InitForRFCal(false) runs before the status flag is raised and the
                    // measurement starts.
                    Device.InitForRFCal(false);
                    Device._calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                    Device.RFCal.Measure(portNum, VnaEnum.CalMeasurementType.ThruUpdate);
                }
            }
        }

        /// <summary>
        /// Reports whether the ThruUpdate measurement is done, as "1" or "0".
        /// </summary>
        private sealed class CalMeasurementDoneQuery
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public char[] QueryMeasurementDone()
            {
                if (status != cParser.eStatus.None)
                {
                    // Any earlier error is reported as the ExecutionError name, whatever the
                    // actual status value was.
                    return cParser.eStatus.ExecutionError.ToString().ToCharArray();
                }

                var key = VnaEnum.CalMeasurementType.ThruUpdate;
                if (Device.RFCal.MeasurementsCompletedTable != null && Device.RFCal.MeasurementsCompletedTable.ContainsKey(key))
                {
                    // Uses the first port key of the ThruUpdate measurements, the same port
                    // RunThruCalibration measures.
                    ZENDARO.Core.MTEnum.PortNumberEnum portNum = Device.RFCal.MeasurementsCompletedTable[key].Measurement.Keys.First();
                    bool isStatus = Device.RFCal.MeasurementsCompletedTable[key].Measurement[portNum].IsDone;
                    // Convert.ToInt32 maps true to 1 and false to 0.
                    return Convert.ToInt32(isStatus).ToString().ToCharArray();
                }
                return cParser.eStatus.ExecutionError.ToString().ToCharArray();
            }
        }

        /// <summary>
        /// Two-step command: SetCalStep parses the step, then RunCalStep receives the port and
        /// starts the measurement.
        /// </summary>
        private sealed class CalMeasurementStepCommand
        {
            public cParser.eStatus status;
            public VnaEnum.CalMeasurementType calStep;
            public cVnaDeviceFunctions Device;

            public void SetCalStep(cProgramData d)
            {
                calStep = CommandHelper.ToCalStep(d.DataString, ref status);
            }

            public void RunCalStep(cProgramData d)
            {
                // Int32.Parse throws FormatException on non-integer text before GetPortNumber or
                // status are involved.
                var portNum = Device.GetPortNumber(Int32.Parse(d.DataString), ref status);
                if (status != cParser.eStatus.None)
                {
                    return;
                }

                // The step must be in the completed table, and the port must be in that step's
                // measurements. Either one missing gives ExecutionError.
                if (Device.RFCal.MeasurementsCompletedTable != null && Device.RFCal.MeasurementsCompletedTable.ContainsKey(calStep))
                {
                    if (Device.RFCal.MeasurementsCompletedTable[calStep].Measurement.ContainsKey(portNum))
                    {
                        Device.InitForRFCal(false);
                        Device._calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
                        Device.RFCal.Measure(portNum, calStep);
                        // Step and port are stored on the device after Measure is called, for use
                        // by later commands.
                        Device._calStep = calStep;
                        // In case that we move on to the overall Thru normalization
                        Device._portNum = portNum;
                        return;
                    }
                    status = cParser.eStatus.ExecutionError;
                    return;
                }
                status = cParser.eStatus.ExecutionError;
            }
        }

        /// <summary>
        /// Query form of the step command: SetCalStep and SetPortNumber fill the fields, then
        /// QueryCalStepDone answers "1", "0" or an error name.
        /// </summary>
        private sealed class CalMeasurementStepQuery
        {
            public cParser.eStatus status;
            public VnaEnum.CalMeasurementType calStep;
            public ZENDARO.Core.MTEnum.PortNumberEnum portNumber;
            public cVnaDeviceFunctions Device;

            public char[] QueryCalStepDone()
            {
                if (status != cParser.eStatus.None)
                {
                    // Earlier parse failures are always reported as ExecutionError text.
                    return cParser.eStatus.ExecutionError.ToString().ToCharArray();
                }

                if (Device.RFCal.MeasurementsCompletedTable != null && Device.RFCal.MeasurementsCompletedTable.ContainsKey(calStep))
                {
                    if (Device.RFCal.MeasurementsCompletedTable[calStep].Measurement.ContainsKey(portNumber))
                    {
                        // Reads IsDone for the exact step and port pair and converts it to 1 or 0.
                        bool checkStatus = Device.RFCal.MeasurementsCompletedTable[calStep].Measurement[portNumber].IsDone;
                        return Convert.ToInt32(checkStatus).ToString().ToCharArray();
                    }
                    return cParser.eStatus.ExecutionError.ToString().ToCharArray();
                }
                return cParser.eStatus.ExecutionError.ToString().ToCharArray();
            }

            public void SetCalStep(cProgramData d)
            {
                calStep = CommandHelper.ToCalStep(d.DataString, ref status);
            }

            public void SetPortNumber(cProgramData d)
            {
                // Int32.Parse throws on non-integer text. GetPortNumber reports an unknown port
                // through status.
                portNumber = Device.GetPortNumber(Int32.Parse(d.DataString), ref status);
            }
        }

        /// <summary>
        /// Cal status query with two modes: without a parameter it returns the device's cal status
        /// flag, and with one it returns whether the named step has completed.
        /// </summary>
        private sealed class CalStatusQuery
        {
            public cParser.eStatus status;
            public bool calStepCompleted;
            public bool handleParameter;
            public cVnaDeviceFunctions Device;

            public char[] QueryCalStatus()
            {
                if (status != cParser.eStatus.None)
                {
                    return status.ToString().ToCharArray();
                }
                if (!handleParameter)
                {
                    // The outer _calStatusFlag is returned as its integer value.
                    return Convert.ToInt32(Device._calStatusFlag).ToString().ToCharArray();
                }
                // Convert.ToInt16 turns the stored bool into "1" or "0".
                return Convert.ToInt16(calStepCompleted).ToString().ToCharArray();
            }

            public void SetCalStatusParameter(cProgramData d)
            {
                bool isAllParamProcessed;
                // GetCalMeasurementType also reports through isAllParamProcessed. Nothing below
                // runs unless that is true and status is None.
                VnaEnum.CalMeasurementType calStep = Device.GetCalMeasurementType(d.DataString, ref status, out isAllParamProcessed);

                if (status == cParser.eStatus.None)
                {
                    if (isAllParamProcessed)
                    {
                        // A known measurement type is looked up under port None only.
                        if (calStep != VnaEnum.CalMeasurementType.CalTypeNotSet)
                        {
                            // When the table is null, calStepCompleted stays at its previous
                            // value, false by default.
                            if (Device.RFCal.MeasurementsCompletedTable != null)
                            {
                                if (!Device.RFCal.MeasurementsCompletedTable.ContainsKey(calStep) ||
                                    !Device.RFCal.MeasurementsCompletedTable[calStep].Measurement.ContainsKey(ZENDARO.Core.MTEnum.PortNumberEnum.None))
                                {
                                    status = cParser.eStatus.ExecutionError;
                                }
                                else
                                {
                                    calStepCompleted = Device.RFCal.MeasurementsCompletedTable[calStep].Measurement[ZENDARO.Core.MTEnum.PortNumberEnum.None].IsDone;
                                }
                            }
                        }
                        else
                        {
                            // CalTypeNotSet falls back to the step names. Initialize reads
                            // _initializeCompleted, and Save and All share _saveCompleted. Any
                            // other step leaves calStepCompleted unchanged.
                            CalStepEnum step = Device.GetCalStep(d.DataString, ref status);
                            switch (step)
                            {
                                case CalStepEnum.Initialize:
                                    calStepCompleted = Device._initializeCompleted;
                                    break;

                                case CalStepEnum.Save:
                                case CalStepEnum.All:
                                    calStepCompleted = Device._saveCompleted;
                                    break;
                            }
                        }
                        // Only this line sets handleParameter, and only after a fully processed
                        // parameter. A bad parameter keeps the query in flag mode.
                        handleParameter = isAllParamProcessed;
                    }
                }
            }
        }
        #endregion

        #region "Calibration Suite (9.11.x)"

        /// <summary>
        /// Maps the text to the FlexCal on/off state.
        /// </summary>
        private sealed class FlexCalModeCommand
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public void SetFlexCal(cProgramData d)
            {
                // ToUpper makes the match case-insensitive. "STANDARD" or "STAN" turns FlexCal
                // off, "FLEX" turns it on, and anything else fails.
                switch (d.DataString.ToUpper())
                {
                    case "STANDARD":
                    case "STAN":
                        Device.RFCal.FlexCal = CoreGuiEnum.OnOffStatus.Off;
                        break;
                    case "FLEX":
                        Device.RFCal.FlexCal = CoreGuiEnum.OnOffStatus.On;
                        break;
                    default:
                        status = cParser.eStatus.ExecutionError;
                        break;
                }
            }
        }

        /// <summary>
        /// Turns user calibration on or off.
        /// </summary>
        private sealed class UserCalStatusCommand
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public void SetUserCalStatus(cProgramData d)
            {
                // CheckForOnOff validates the text, and UserCalStatus changes only when status is
                // still None.
                bool onoff = Device.CheckForOnOff(d, ref status);
                if (status == cParser.eStatus.None)
                {
                    Device.RFCal.UserCalStatus = CommandHelper.ToOnOffStatus(onoff);
                }
            }

            public void SetUserCalStatusAlternate(cProgramData d)
            {
                // Same validation and assignment as SetUserCalStatus.
                bool onoff = Device.CheckForOnOff(d, ref status);
                if (status == cParser.eStatus.None)
                {
                    Device.RFCal.UserCalStatus = CommandHelper.ToOnOffStatus(onoff);
                }
            }
        }
        #endregion

        #region "System Port Connector(s)"

        /// <summary>
        /// Reads or sets the connector of the port number held in port.
        /// </summary>
        private sealed class PortConnectorCommand
        {
            public cParser.eStatus status;
            public int port;
            public cVnaDeviceFunctions Device;

            public char[] QueryConnector()
            {
                // An unknown port number gives an empty reply and leaves status set.
                ZENDARO.Core.MTEnum.PortNumberEnum portNumEnum = Device.GetPortNumber(port, ref status);
                if (status != cParser.eStatus.None)
                {
                    return string.Empty.ToCharArray();
                }

                // The port's connector type is turned into its name by LookupConnector, which can
                // also set status.
                return Device.LookupConnector(Device.PortParams(portNumEnum).ConnectorType, ref status).ToCharArray();
            }

            public void SetConnector2(cProgramData d)
            {
                var portNumEnum = Device.GetPortNumber(port, ref status);
                if (status != cParser.eStatus.None)
                {
                    return;
                }
                // The port number is mapped first. SetConnector then validates the text and
                // reports errors through status.
                Device.SetConnector(portNumEnum, d.DataString, ref status);
            }

            public void SetConnectorWithSuffix(cProgramData d)
            {
                var portNumEnum = Device.GetPortNumber(port, ref status);
                if (status != cParser.eStatus.None)
                {
                    return;
                }
                // Joins DataString and DataSuffix, so a value the parser split into number and
                // suffix reaches SetConnector whole.
                Device.SetConnector(portNumEnum, d.DataString + d.DataSuffix, ref status);
            }
        }
        #endregion  // "System Port Connector(s)"

        #region "SENSE:CORRECTION:CONN(:CONFIGURATION)? (9.15)"

        /// <summary>
        /// Sets the calibration method on the view's RFCal. ToCalMethod reports unknown text
        /// through status.
        /// </summary>
        private sealed class CalMethodCommand
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public void SetCalMethod(cProgramData d)
            {
                Device.VnaView.RFCal.CalMethod = CommandHelper.ToCalMethod(d.DataString, ref status);
            }
        }

        /// <summary>
        /// Reads the short name of the current cal type or sets it through SetCalType.
        /// </summary>
        private sealed class CalTypeCommand
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public char[] QueryCalType()
            {
                // A cal type without a short-form name answers "NONE" and sets CommandError.
                if (!GuiEnum.CalTypeNamesShortForm.ContainsKey(Device.RFCal.CalType))
                {
                    status = cParser.eStatus.CommandError;
                    return "NONE".ToCharArray();
                }
                return GuiEnum.CalTypeNamesShortForm[Device.RFCal.CalType].ToCharArray();
            }

            public void SetCalType2(cProgramData d)
            {
                Device.SetCalType(d.DataString, ref status);
            }

            public void SetCalTypeWithSuffix(cProgramData d)
            {
                // Joins the suffix back onto the value before SetCalType parses it.
                Device.SetCalType(d.DataString + d.DataSuffix, ref status);
            }
        }
        #endregion  // "SENSE:CORRECTION:CONN(:CONFIGURATION)? (9.15)"

        #region "SENSE:CORRECTION:COLLECT (6.8.11.1)"

        /// <summary>
        /// Sets the RF cal line type. ToLineType reports unknown text through status.
        /// </summary>
        private sealed class LineTypeCommand
        {
            public cParser.eStatus status;
            public cVnaDeviceFunctions Device;

            public void SetLineType(cProgramData d)
            {
                Device.RFCal.LineType = CommandHelper.ToLineType(d.DataString, ref status);
            }
        }
        #endregion

        #region "SENSE:CORRECTION:COEF? Functions (Calibration Suite) - page 2134 (SCPI Reference)"

        /// <summary>
        /// SetErrorTerm chooses the term, then QueryErrorTerms returns its real and imaginary
        /// coefficient data with a header.
        /// </summary>
        private sealed class ErrorTermsCommand
        {
            public cParser.eStatus status;
            public VnaEnum.ErrorTerms errorTerm;
            public cVnaDeviceFunctions Device;

            public char[] QueryErrorTerms()
            {
                // Looping a list of Calibration Coefficients. Each should be linked to an Error Term
                if (Device.RFCal.ExistingCal.CalCoefficients.All(key => key.ErrorTerm != errorTerm))
                {
                    // An empty reply is returned when no coefficient matches, and status stays
                    // unchanged.
                    return "".ToCharArray();
                }
                // The formatter is picked from the device's current data format and takes the real
                // values, the imaginary values and a multiplier.
                Func<IEnumerable<float>, IEnumerable<float>, double, string> formatDataDelegate = Device.GetFormatDataDelegateForRealImag(Device._dataFormat);

                // The live traces' SCPI data multiplier is passed to the formatter together with
                // the coefficient's Real and Imag sequences.
                string formattedString = formatDataDelegate(Device.RFCal.ExistingCal.CalCoefficients[errorTerm].Real, Device.RFCal.ExistingCal.CalCoefficients[errorTerm].Imag, Device.VnaView.LiveTraces.SCPIDataMultiplier);

                return Device.AddHeaderToFormattedData(formattedString).ToCharArray();
            }

            public void SetErrorTerm(cProgramData d)
            {
                // ParseToErrorTerms reports unknown names through status.
                errorTerm = Device.ParseToErrorTerms(d.DataString, ref status);
            }
        }
        #endregion // Cal Functions (Calibration Suite)

        #region "CALC? Get Functions (Calibration Suite)"

        /// <summary>
        /// Reads or sets the cal kit of the port number held in port.
        /// </summary>
        private sealed class CalKitNameCommand
        {
            public cParser.eStatus status;
            public int port;
            public cVnaDeviceFunctions Device;

            public char[] QueryCalKitName()
            {
                ZENDARO.Core.MTEnum.PortNumberEnum portNumEnum = Device.GetPortNumber(port, ref status);
                if (status != cParser.eStatus.None)
                {
                    return string.Empty.ToCharArray();
                }

                // The kit name is wrapped in double quotes for the reply.
                return string.Concat("\"", Device.LookupCalKitName(portNumEnum, ref status), "\"").ToCharArray();
            }

            public void SetCalKit(cProgramData d)
            {
                // Both parse calls below overwrite sex, and the value from the second call is the
                // one used.
                VnaEnum.ConnectorSex sex = default(VnaEnum.ConnectorSex);

                var portNumEnum = Device.GetPortNumber(port, ref status);
                if (status != cParser.eStatus.None)
                {
                    return;
                }

                // The port must have an entry in RFCal.PortConnectors before a kit can be set.
                if (!Device.RFCal.PortConnectors.ContainsKey(portNumEnum))
                {
                    status = cParser.eStatus.ExecutionError;
                    return;
                }

                GuiEnum.ConnectorType connType;
                CalKitConst.ConnectorId calKitId;
                // Both parses work on the same text. An ArgumentException from either one becomes
                // ExecutionError.
                try
                {
                    connType = GuiEnum.ToConnectorType(d.DataString, out sex);
                    calKitId = CalKitConst.ToCalKitId(d.DataString, connType.ToString(), out sex);
                }
                catch (ArgumentException)
                {
                    status = cParser.eStatus.ExecutionError;
                    return;
                }

                List<CalKitConst.ConnectorId> kits;
                // The kit must be in the list available for this connector type and sex, or the
                // command fails.
                kits = Device.RFCal.GetAvailableKits(connType, sex);
                if (!kits.Contains(calKitId))
                {
                    status = cParser.eStatus.ExecutionError;
                    return;
                }

                // Applied only after the port, the connector type and the kit have all been
                // checked.
                Device.RFCal.SetCalKit(portNumEnum, calKitId);
            }
        }

        /// <summary>
        /// SetPortNumber stores the port, then QueryCalKitData returns that port's cal kit data.
        /// </summary>
        private sealed class CalKitDataQuery
        {
            public cParser.eStatus status;
            public ZENDARO.Core.MTEnum.PortNumberEnum portNum;
            public cVnaDeviceFunctions Device;

            public char[] QueryCalKitData()
            {
                return Device.GetCalKitData(portNum, ref status).ToCharArray();
            }

            public void SetPortNumber(cProgramData d)
            {
                // Int32.Parse throws on non-integer text. GetPortNumber reports an unknown port
                // through status.
                portNum = Device.GetPortNumber(Int32.Parse(d.DataString), ref status);
            }
        }

        /// <summary>
        /// Same two-step pattern, returning the kits available for the stored port.
        /// </summary>
        private sealed class AvailableCalKitsQuery
        {
            public cParser.eStatus status;
            public ZENDARO.Core.MTEnum.PortNumberEnum portNum;
            public cVnaDeviceFunctions Device;

            public char[] QueryAvailableCalKits()
            {
                return Device.GetAvailableCalKits(portNum, ref status).ToCharArray();
            }

            public void SetPortNumber(cProgramData d)
            {
                // The port mapping is the same as in CalKitDataQuery.
                portNum = Device.GetPortNumber(Int32.Parse(d.DataString), ref status);
            }
        }

        // This command sets the label for the selected custom CalKit.
        private sealed class UserCalKitLabelCommand
        {
            public IUserCalKit userCalKit;
            public cVnaDeviceFunctions Device;

            /// <summary>
            /// Returns the label of the selected user cal kit as it is.
            /// </summary>
            public char[] QueryCalKitLabel()
            {
                return userCalKit.CalKit.Label.ToCharArray();
            }

            /// <summary>
            /// SaveUserCalKits is called right after every label change.
            /// </summary>
            public void SetCalKitLabel(cProgramData d)
            {
                userCalKit.CalKit.Label = d.DataString;
                Device.RFCal.SaveUserCalKits();
            }
        }
        #endregion  // "Calibration Suite Get"

        #region "CALC? Calibration CalKit functions"

        /// <summary>
        /// This commands gets/sets the parameters containing the actual CalKit data.
        /// </summary>
        private sealed class CalKitParameterCommand
        {
            public cParser.eStatus status;
            /// <summary>
            /// Filled by ValidateParameterName through an out argument. Query and set both fail
            /// with ExecutionError while it is empty.
            /// </summary>
            public string paramName;
            public ZENDARO.Common.Terminator.TerminatorType termType;
            public IUserCalKit userCalKit;
            public cVnaDeviceFunctions Device;
            public CalKitConst.ModelType modelType;

            /// <summary>
            /// An empty paramName or an empty value gives ExecutionError with an empty reply.
            /// Otherwise the value is parsed with termType and formatted with the invariant
            /// culture.
            /// </summary>
            public char[] QueryCalKitParameter()
            {
                string outValue = string.Empty;
                if (!String.IsNullOrEmpty(paramName))
                {
                    string valueStr = Device.GetCalKitParameter(paramName, userCalKit, modelType);
                    if (!String.IsNullOrEmpty(valueStr))
                    {
                        outValue = TmUtilities.MSKParse(valueStr, termType).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // error
                        status = cParser.eStatus.ExecutionError;
                    }
                }
                else
                {
                    // error
                    status = cParser.eStatus.ExecutionError;
                }
                return outValue.ToCharArray();
            }

            public void ValidateParameterName(cProgramData d)
            {
                // Replaces status entirely with the validation result, clearing any earlier error,
                // and sets paramName and termType for the later steps.
                status = Device.ValidateCalKitParameter(d.DataString, out paramName, out termType, modelType);
            }

            public void ValidateParameterNameAlternate(cProgramData d)
            {
                // Same call as ValidateParameterName.
                status = Device.ValidateCalKitParameter(d.DataString, out paramName, out termType, modelType);
            }

            /// <summary>
            /// Needs a name from an earlier validation. The new value is parsed with the invariant
            /// culture, and Double.Parse throws on non-numeric text.
            /// </summary>
            public void SetCalKitParameter2(cProgramData d)
            {
                if (String.IsNullOrEmpty(paramName))
                {
                    status = cParser.eStatus.ExecutionError;
                    return;
                }
                // Parameter is valid - set the other members
                Device.SetCalKitParameter(paramName, termType, Double.Parse(d.DataString, CultureInfo.InvariantCulture), userCalKit, modelType);
                // User cal kits are saved after each parameter change.
                Device.RFCal.SaveUserCalKits();
            }
        }

        private sealed partial class CalKitCutoffHandler
        {
            /// <summary>
            /// State shared with the rest of CalKitCutoffHandler: parse status, terminator type,
            /// the selected user kit and the device.
            /// </summary>
            public cParser.eStatus status;
            public ZENDARO.Common.Terminator.TerminatorType termType;
            public IUserCalKit userCalKit;
            public cVnaDeviceFunctions Device;
        }
        #endregion  // "CALC? Calibration CalKit functions"
    }
}
