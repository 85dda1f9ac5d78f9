/**************************************************************************
 *
 * GENERAL DESCRIPTION (for files that define external functions only):
 *
 * This file contains VNA device-specific functions - VNA SCPI Command Structure.
 *
 *
 **************************************************************************/

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.VnaGui.View;
using ZENDARO.Core.View;
using ZENDARO.Common.Utilities;
using ZENDARO.Common;
using static ZENDARO.Common.Terminator;
using ZENDARO.VnaApp.CMath;
using ZENDARO.CommonApp.SCPI.Commands;

namespace ZENDARO.VnaApp.SCPI 
{
    public partial class cVnaDeviceFunctions
    {
        #region GetData
        /// <summary>
        /// Builds the SCPI reply string for one trace from one of four sources: final data, memory
        /// data, raw complex data or raw memory data. Final and memory data are copied, passed
        /// point by point through an optional conversion delegate at the view's reference
        /// impedance, and then formatted by ConfigDataStrPerGraphType. The two raw sources instead
        /// go through the real/imag formatter chosen from _dataFormat, scaled by the live traces'
        /// SCPI data multiplier.
        /// </summary>
        private string GetDataString(ITrace trace, DataTypeEnum dataType)
        {
            string returnString = string.Empty;

            List<float> realValues, imagValues;
            // The formatter is picked once from the current _dataFormat, although only the
            // ComplexData and ComplexMemoryData cases call it.
            Func<IEnumerable<float>, IEnumerable<float>, double, string> getFormatDataDelegate = GetFormatDataDelegateForRealImag(_dataFormat);

            switch (dataType)
            {
                case DataTypeEnum.FinalData:
                    {
                        realValues = new List<float>(trace.FinalData.RealValues);
                        imagValues = new List<float>(trace.FinalData.ImagValues);
                        if (trace.GraphObject.FinalDataConversionDelegate != null)
                        {
                            for (int i = 0; i < realValues.Count; i++)
                            {
                                // The conversion writes into copies, so FinalData itself keeps
                                // its values; the loop assumes ImagValues has at least as many
                                // entries as RealValues.
                                var fc = trace.GraphObject.FinalDataConversionDelegate.Invoke(realValues[i], imagValues[i], VnaView.RefImpedance);
                                realValues[i] = fc.Real;
                                imagValues[i] = fc.Imag;
                            }
                        }
                        // The formatting depends on both the trace's graph type group and its
                        // graph type. The memory case below also takes these from the trace's
                        // GraphObject and not from the memory buffer.
                        returnString = ConfigDataStrPerGraphType(realValues, imagValues,
                            trace.GraphObject.GraphTypeGroup, trace.GraphType);
                    }
                    break;
                case DataTypeEnum.MemoryData:
                    {
                        var memoryData = trace.MemoryBuffer.Data;
                        // A missing list (null) and an empty list both return the empty string. A
                        // query on a trace with no stored memory therefore gets an empty reply,
                        // not an error status.
                        if ((memoryData.RealValues == null) || (memoryData.ImagValues == null))
                        {
                            return returnString;
                        }

                        if ((memoryData.RealValues.Count == 0) || (memoryData.ImagValues.Count == 0))
                        {
                            return returnString;
                        }

                        realValues = new List<float>(memoryData.RealValues);
                        imagValues = new List<float>(memoryData.ImagValues);
                        // Memory data uses the memory buffer's own conversion delegate, which is a
                        // different property from the GraphObject delegate used for final data.
                        // One can be set while the other is null.
                        if (trace.MemoryBuffer.FinalDataConversionDelegate != null)
                        {
                            for (int i = 0; i < realValues.Count; i++)
                            {
                                // Converted values go into copies, so a read leaves the stored
                                // memory data as it was.
                                var fc = trace.MemoryBuffer.FinalDataConversionDelegate.Invoke(realValues[i], imagValues[i], VnaView.RefImpedance);
                                realValues[i] = fc.Real;
                                imagValues[i] = fc.Imag;
                            }
                        }
                        returnString = ConfigDataStrPerGraphType(realValues, imagValues,
                            trace.GraphObject.GraphTypeGroup, trace.GraphType);
                    }
                    break;
                case DataTypeEnum.ComplexData:
                    {
                        // GetRawData fills trace.RawData. The lists are used in place without
                        // copying, because the trace's references to them are dropped straight
                        // after formatting.
                        trace.GetRawData();
                        realValues = trace.RawData.RealValues;
                        imagValues = trace.RawData.ImagValues;
                        // Raw values skip the graph-type conversion. They are formatted as
                        // real/imag pairs according to _dataFormat and scaled by
                        // SCPIDataMultiplier.
                        returnString = getFormatDataDelegate(realValues, imagValues, VnaView.LiveTraces.SCPIDataMultiplier);
                        // clear down the raw data
                        trace.RawData.RealValues = null;
                        // With both lists nulled, the next ComplexData request has only the data
                        // that GetRawData loads again.
                        trace.RawData.ImagValues = null;
                    }
                    break;
                case DataTypeEnum.ComplexMemoryData:
                    {
                        // After fetching, the memory raw data is checked for null and for empty
                        // lists, and the empty string is returned before the formatter is called.
                        trace.GetMemoryRawData();
                        var rawData = trace.MemoryRawData;
                        if ((rawData.RealValues == null) || (rawData.ImagValues == null))
                        {
                            return returnString;
                        }

                        if ((rawData.RealValues.Count == 0) || (rawData.ImagValues.Count == 0))
                        {
                            return returnString;
                        }

                        realValues = rawData.RealValues;
                        imagValues = rawData.ImagValues;
                        returnString = getFormatDataDelegate(realValues, imagValues, VnaView.LiveTraces.SCPIDataMultiplier);
                        // clear down the raw data
                        rawData.RealValues = null;
                        rawData.ImagValues = null;
                    }
                    break;
                // Any DataTypeEnum value not listed above falls through and returns the empty
                // string.
                default:
                    break;

            }
            return returnString;
        }
        #endregion

        #region SweepOperation
        /// <summary>
        /// Maps a flag onto the view's sweep state: true holds the sweep and false sets it running.
        /// </summary>
        private void SetSweepState(bool isHold)
        {
            if (isHold)
            {
                ViewSweep.SweepState = GuiEnum.SweepState.Hold;
            }
            else
            {
                ViewSweep.SweepState = GuiEnum.SweepState.Run;
            }
        }

        /// <summary>
        /// True selects continuous sweeping and false a single sweep. This is the setter that pairs
        /// with GetIsContinuousStatus below.
        /// </summary>
        private void SetSweepType(bool isContinuous)
        {
            ViewSweep.SweepType = isContinuous ? GuiEnum.SweepType.Continuous : GuiEnum.SweepType.Single;
        }

        /// <summary>
        /// Turns a sweep type back into the flag form used by queries. Only Single reports false.
        /// Continuous, and any value not named in the switch, reports true.
        /// </summary>
        private bool GetIsContinuousStatus(GuiEnum.SweepType sweepType)
        {
            switch (sweepType)
            {
                case GuiEnum.SweepType.Single:
                    return false;
                case GuiEnum.SweepType.Continuous:
                default:
                    return true;
            }
        }

        /// <summary>
        /// Turns a sweep state back into the flag form used by queries. Only Hold reports true.
        /// Run, and any other value, reports false.
        /// </summary>
        private bool GetIsHoldStatus(GuiEnum.SweepState sweepState)
        {
            switch (sweepState)
            {
                case GuiEnum.SweepState.Hold:
                    return true;
                case GuiEnum.SweepState.Run:
                default:
                    return false;
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Parses an SCPI boolean parameter without regard to case. "ON" and "1" give true, while
        /// "OFF" and "0" give false. For example, "on" becomes "ON" and gives true. Any other text,
        /// such as "2", sets status to ExecutionError and returns false, so callers must check
        /// status before using the result. On success status is not written, so an error set
        /// earlier stays in place.
        /// </summary>
        private bool CheckForOnOff(cProgramData data, ref cParser.eStatus status)
        {
            bool onOff = false;

            switch (data.DataString.ToUpper())
            {
                case "ON":
                case "1":
                    onOff = true;
                    break;
                case "OFF":
                case "0":
                    onOff = false;
                    break;
                default:
                    status = cParser.eStatus.ExecutionError;
                    break;
            }
            return onOff;
        }

        /// <summary>
        /// Works like CheckForOnOff but accepts only the digits "1" and "0"; the ToUpper call does
        /// not change them. "ON" or "OFF" therefore set ExecutionError and return false.
        /// </summary>
        private bool CheckForOneZeroInput(cProgramData data, ref cParser.eStatus status)
        {
            bool oneZero = false;
            switch (data.DataString.ToUpper())
            {
                case "1":
                    oneZero = true;
                    break;
                case "0":
                    oneZero = false;
                    break;
                default:
                    status = cParser.eStatus.ExecutionError;
                    break;
            }
            return oneZero;
        }
        #endregion

        #region CommandActions

        /// <summary>
        /// Marker commands
        /// </summary>
        #region CALCulate
        [cCommandString(":CALCulate:MARKer#[:STATe]", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerSTATe(cProgramMessageUnit messageUnit)
        {
            // Handles :CALCulate:MARKer<n>[:STATe]. A query returns the marker's on/off state in
            // query form. A set accepts either a character argument or a decimal numeric argument,
            // and both go through CheckForOnOff. The status variable is captured by the handler
            // lambdas and passed by ref to Run, so an error recorded inside an import delegate
            // reaches the returned status.
            cParser.eStatus status = cParser.eStatus.None;
            // A missing numeric suffix means marker 1, so a bare ":CALC:MARK?" acts on the first
            // marker.
            int markerNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            // The suffix goes through ToMarkerNumber, and the result is reduced by one to give the
            // index passed to Markers.Select.
            int markerNumber = CommandHelper.ToMarkerNumber(markerNum.ToString(), ref status) - 1;

            // Validation uses the original suffix and not the shifted index. A marker that is not
            // allowed returns ExecutionError before the query or the set runs.
            if (!ValidateMarkerAllowed(markerNum))
            {
                return cParser.eStatus.ExecutionError;
            }

            CommandWithParam active = new CommandWithParam
            {
                QueryHandler = new QueryCommand { QueryDelegate = () => { return CommandHelper.ToQueryForm(ViewActiveTrace.Markers.Markers.Select(markerNumber).MarkerState); } },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.Character, new TypeHandler { ImportDelegate = (d) => {var onOff = CheckForOnOff (d, ref status); 
                                // The marker state is written only when parsing left status at
                                // None. A bad argument leaves the marker as it was.
                                if(status == cParser.eStatus.None)
                                    ViewActiveTrace.Markers.Markers.Select(markerNumber).MarkerState = CommandHelper.ToOnOffStatus (onOff); 
                            }}},
                            
                            {cProgramData.eType.DecimalNumeric, new TypeHandler { ImportDelegate = (d) => {var onOff = CheckForOnOff (d, ref status); 
                                // The numeric form uses the same parser as the character form. "1"
                                // and "0" are accepted here, but any other number, such as 2 or
                                // 0.5, gives ExecutionError.
                                if(status == cParser.eStatus.None)
                                    ViewActiveTrace.Markers.Markers.Select(markerNumber).MarkerState = CommandHelper.ToOnOffStatus (onOff);
                            }}},
                        }
                    }
                }
            };

            return active.Run(messageUnit, ref status);
        }
        #endregion

        #region CALCulate

        [cCommandString(":CALCulate:MARKer#:TYPE", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerTYPE(cProgramMessageUnit messageUnit)
        {
            // Handles :CALCulate:MARKer<n>:TYPE. A query returns the marker type in query form,
            // and a set accepts only character data, which ToMarkerType converts. Suffix
            // defaulting and validation follow the same steps as the state command.
            cParser.eStatus status = cParser.eStatus.None;
            int markerNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            int markerNumber = CommandHelper.ToMarkerNumber(markerNum.ToString(), ref status) - 1;

            if (!ValidateMarkerAllowed(markerNum))
            {
                return cParser.eStatus.ExecutionError;
            }

            CommandWithParam type = new CommandWithParam
            {
                QueryHandler = new QueryCommand { QueryDelegate = () => { return CommandHelper.ToQueryForm(ViewActiveTrace.Markers.Markers.Select(markerNumber).MarkerType); } },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            { cProgramData.eType.Character, new TypeHandler { ImportDelegate = (d) => { var markerType = CommandHelper.ToMarkerType (d.DataString, ref status);
                                // When ToMarkerType reports an error, the handler returns at once
                                // and keeps the status that ToMarkerType set.
                                if (status != cParser.eStatus.None)
                                    return;
                                // An unknown type changes nothing; a rejected delta request on
                                // markers 1, 5 or 6 in power mode still forces those markers to
                                // Normal.
                                if (markerType == GuiEnum.MarkerType.Delta && SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType == CoreGuiEnum.ApplicationEnum.PowerMeter)
                                {
                                    // Markers 1, 5 and 6 cannot be delta markers in power mode, set them to normal, and return error.
                                    if (markerNum == 1 || markerNum == 5 || markerNum == 6)
                                    {
                                        // The error is recorded, but execution carries on to the
                                        // assignment below, so the marker's type is set to
                                        // Reference.
                                        status = cParser.eStatus.ExecutionError;
                                        markerType = GuiEnum.MarkerType.Reference;
                                    }
                                }
                                // The parsed type is applied as requested in every other case: a
                                // non-delta type, a delta request outside power meter mode, or
                                // delta on a marker other than 1, 5 or 6 in power meter mode.
                                ViewActiveTrace.Markers.Markers.Select(markerNumber).MarkerType = markerType;
                            }}},
                        }
                    }
                }
            };

            return type.Run(messageUnit, ref status);
        }
        #endregion

        #region CALCulate

        [cCommandString(":CALCulate:MARKer:DISPlay", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerDISPlay(cProgramMessageUnit messageUnit)
        {
            // Handles :CALCulate:MARKer:DISPlay. It takes no numeric suffix and acts on the
            // display mode of the active trace's whole marker collection. Only character data is
            // accepted, and the mode changes only when ToMarkerDisplayMode leaves status at None.
            cParser.eStatus status = cParser.eStatus.None;

            CommandWithParam display = new CommandWithParam
            {
                QueryHandler = new QueryCommand { QueryDelegate = () => { return CommandHelper.ToQueryForm(ViewActiveTrace.Markers.MarkerDisplayMode); } },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            { cProgramData.eType.Character, new TypeHandler { ImportDelegate = (d) => { var mode = CommandHelper.ToMarkerDisplayMode (d.DataString, ref status); if (status == cParser.eStatus.None) ViewActiveTrace.Markers.MarkerDisplayMode = mode; 
                            }}},
                        }
                    }
                }
            };

            return display.Run(messageUnit, ref status);
        }
        #endregion

        #region CALCulate

        [cCommandString(":CALCulate:MARKer#:X", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerX(cProgramMessageUnit messageUnit)
        {
            // Handles :CALCulate:MARKer<n>:X, which reads or sets one marker's X position on the
            // active trace. For a delta marker, the query and the set both use
            // DeltaMarkerPosition. For any other marker type they use MarkerPosition.
            cParser.eStatus status = cParser.eStatus.None;
            int markerNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            int markerNumber = CommandHelper.ToMarkerNumber(markerNum.ToString(), ref status) - 1;

            if (!ValidateMarkerAllowed(markerNum))
            {
                return cParser.eStatus.ExecutionError;
            }

            CommandWithParam X = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => {
                        var marker = ViewActiveTrace.Markers.Markers.Select(markerNumber);
                        // A marker that is switched off gives an empty reply instead of a
                        // position.
                        if (marker.MarkerState == CoreGuiEnum.OnOffStatus.Off)
                        {
                            return "".ToCharArray();
                        }

                        // The stored position is a view string.
                        // MKSParseWithAppropDecimalAndTerminator turns it into a number, which is
                        // written with the invariant culture so that the decimal separator is
                        // always a period, whatever the system locale.
                        var hz = TmUtilities.MKSParseWithAppropDecimalAndTerminator(marker.MarkerType == GuiEnum.MarkerType.Delta
                            ? marker.DeltaMarkerPosition
                            : marker.MarkerPosition);

                        return hz.ToString(CultureInfo.InvariantCulture).ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler { ImportDelegate = (d) => { 
                                
                                // The suffix accepted depends on the active trace's X axis unit.
                                // Frequency and time each have their own terminator check and are
                                // converted by ToViewString. Distance units go through
                                // CheckForDistUnit. AbsolutePowerUnit, None and any unit not
                                // listed leave the marker alone and keep status at None.
                                var marker = ViewActiveTrace.Markers.Markers.Select(markerNumber);

                                // only numeric input is accepted for the marker position
                                switch (ViewActiveTrace.GraphObject.XAxisUnit)
                                {
                                    case TerminatorType.Frequency:
                                        {
                                            // The frequency terminator is checked first, and the
                                            // position is written only when that check reported no
                                            // error.
                                            var freqTerminator = CheckForFreqTerminator(d, ref status);

                                            if (status == cParser.eStatus.None)
                                            {
                                                SetMarkerPosition (marker, CommandHelper.ToViewString(d.DataString, freqTerminator));
                                            }
                                            break;
                                        }
                                    case TerminatorType.Time:
                                        {
                                            var timeTerminator = CheckForTimeTerminator(d, ref status);
                                            // The view string is built before the status check,
                                            // but it is applied only when CheckForTimeTerminator
                                            // reported no error.
                                            string viewPos = CommandHelper.ToViewString(d.DataString, timeTerminator);
                                            if (status == cParser.eStatus.None)
                                            {
                                                SetMarkerPosition(marker, viewPos);
                                            }

                                            break;
                                        }
                                    case TerminatorType.DistanceFtUnit:
                                    case TerminatorType.DistanceMeter:
                                        {
                                            // CheckForDistUnit returns the position string itself,
                                            // not a terminator, so its result goes straight to
                                            // SetMarkerPosition.
                                            var distUnit = CheckForDistUnit(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                SetMarkerPosition(marker, distUnit);
                                            }

                                            break;
                                        }
                                    // Power and unitless X axes accept no marker position. The set
                                    // is skipped without any error status.
                                    case TerminatorType.AbsolutePowerUnit:
                                    case TerminatorType.None:
                                        {
                                            break;
                                        }
                                }}
                            }}
                        }
                    }
                }
            };

            return X.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Writes the position string to whichever field the marker's current type is read from,
        /// matching the query above. Setting a delta marker leaves its MarkerPosition untouched.
        /// </summary>
        private void SetMarkerPosition (IMarker marker, string position)
        {
            if (marker.MarkerType == GuiEnum.MarkerType.Delta)
            {
                marker.DeltaMarkerPosition = position;
            }
            else
            {
                marker.MarkerPosition = position;
            }
        }
        #endregion

        #region CALCulate

        [cCommandString(":CALCulate:MARKer#:PEAK", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerPEAK(cProgramMessageUnit messageUnit)
        {
            // Handles :CALCulate:MARKer<n>:PEAK as an event command with no parameters. After the
            // same suffix defaulting and validation as the other per-marker commands, the delegate
            // calls SetMarkerToPeak on the selected marker.
            cParser.eStatus status = cParser.eStatus.None;
            int markerNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            int markerNumber = CommandHelper.ToMarkerNumber(markerNum.ToString(), ref status) - 1;

            if (!ValidateMarkerAllowed(markerNum))
            {
                return cParser.eStatus.ExecutionError;
            }

            return new CommandBasic { ActionHandler = new ActionHandler { ExecuteDelegate = () => { ViewActiveTrace.Markers.Markers.Select(markerNumber).SetMarkerToPeak(); } } }.Run(messageUnit);

        }
        #endregion

        #region CALCulate

        [cCommandString(":CALCulate:MARKer#:VALLey", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerVALLey(cProgramMessageUnit messageUnit)
        {
            // Handles :CALCulate:MARKer<n>:VALLey. It mirrors the peak command but calls
            // SetMarkerToValley on the selected marker of the active trace.
            cParser.eStatus status = cParser.eStatus.None;
            int markerNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            int markerNumber = CommandHelper.ToMarkerNumber(markerNum.ToString(), ref status) - 1;

            if(!ValidateMarkerAllowed( markerNum ) )
            {
                return cParser.eStatus.ExecutionError;
            }

            return new CommandBasic { ActionHandler = new ActionHandler { ExecuteDelegate = () => { ViewActiveTrace.Markers.Markers.Select(markerNumber).SetMarkerToValley(); } } }.Run(messageUnit);
        }
        #endregion

        #region CALCulate
        [cCommandString(":CALCulate:MARKer#:Y", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerY(cProgramMessageUnit messageUnit)
        {
            // Handles :CALCulate:MARKer<n>:Y as a query only. The reply is built from the marker's
            // ValueReadout text, parsed in the active trace's Y axis unit.
            cParser.eStatus status = cParser.eStatus.None;
            int markerNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            int markerNumber = CommandHelper.ToMarkerNumber(markerNum.ToString(), ref status) - 1;

            if (!ValidateMarkerAllowed(markerNum))
            {
                return cParser.eStatus.ExecutionError;
            }

            QueryCommand Y = new QueryCommand
              {
                  QueryDelegate = () => {
                      var marker = ViewActiveTrace.Markers.Markers.Select(markerNumber);
                      // A marker that is switched off gives an empty reply, as in the X query.
                      if (marker.MarkerState == CoreGuiEnum.OnOffStatus.Off)
                      {
                          return "".ToCharArray();
                      }

                      string value = marker.ValueReadout;
                      // A readout of exactly "--" is returned as it is and is not parsed.
                      if (value == "--")
                      {
                          return "--".ToCharArray();
                      }
                      // The readout is split on commas to decide how many values it holds. Two
                      // parts are parsed together as one value. Four parts are parsed as two
                      // values, for example "a,b,c,d" becomes "a,b" and "c,d", which are joined
                      // with a comma in the reply.
                      string[] list = value.Split(',');
                      if (list.Length == 2)
                      {
                          double yAxisValue = TmUtilities.MSKParse(value, ViewActiveTrace.GraphObject.YAxisUnit);
                          return yAxisValue.ToString().ToCharArray();
                      }
                      else if (list.Length == 4)
                      {
                          double norm = TmUtilities.MSKParse(list[0] + "," + list[1], ViewActiveTrace.GraphObject.YAxisUnit);
                          double smoth = TmUtilities.MSKParse(list[2] + "," + list[3], ViewActiveTrace.GraphObject.YAxisUnit);
                          return (norm + "," + smoth).ToCharArray();
                      }
                      else
                      {
                          // Any other number of comma-separated parts sets CommandError and gives
                          // an empty reply.
                          status = cParser.eStatus.CommandError;
                          return "".ToCharArray();
                      }
                  }
              };

            return Y.Run(messageUnit);
        }
        #endregion

        #region CALCulate
        [cCommandString(":CALCulate:MARKer#:PEAK:BOUNded", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerPEAKBOUNded(cProgramMessageUnit messageUnit)
        {
            // Handles :CALCulate:MARKer<n>:PEAK:BOUNded. Unlike the other per-marker commands, a
            // missing suffix defaults to marker 5. The suffix is also turned into a MarkerEnum
            // value and not a zero-based index.
            cParser.eStatus status = cParser.eStatus.None;
            int markerNum = messageUnit.NumericSuffixList.Count == 0 ? 5 : messageUnit.NumericSuffixList[0];
            var markerNumber = CommandHelper.ToMarkerEnum(markerNum.ToString(), ref status);

            if (!ValidateMarkerAllowed(markerNum))
            {
                return cParser.eStatus.ExecutionError;
            }

            return new CommandBasic { ActionHandler = new ActionHandler { ExecuteDelegate = () =>
            {
                // Only Mkr3 to Mkr6 can run a bounded search. Any other marker that passed
                // ValidateMarkerAllowed gets ExecutionError, and nothing is changed.
                if( markerNumber == VnaEnum.MarkerEnum.Mkr3 ||
                    markerNumber == VnaEnum.MarkerEnum.Mkr4 ||
                    markerNumber == VnaEnum.MarkerEnum.Mkr5 ||
                    markerNumber == VnaEnum.MarkerEnum.Mkr6
                    )
                {
                    // The order of these steps matters. The marker is made active first so that
                    // ActiveMarker refers to it when it is switched on. Otherwise the previously
                    // active marker would be turned on instead. Only then does the bounded peak
                    // search run.
                    ViewActiveTrace.Markers.ActiveMarkerNumber = markerNumber;
                    ViewActiveTrace.Markers.ActiveMarker.MarkerState = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus.On;
                    ViewActiveTrace.Markers.SetBoundedMarkerToPeak(markerNumber);
                }
                else
                {
                    status = cParser.eStatus.ExecutionError;
                }
                
            } } }.Run(messageUnit);
        }
        #endregion

        #region CALCulate
        [cCommandString(":CALCulate:MARKer#:VALLey:BOUNded", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerVALLeyBOUNded(cProgramMessageUnit messageUnit)
        {
            // Handles :CALCulate:MARKer<n>:VALLey:BOUNded. It follows the bounded peak command,
            // with the same default of marker 5 and the same Mkr3 to Mkr6 limit, but runs the
            // valley search.
            cParser.eStatus status = cParser.eStatus.None;
            int markerNum = messageUnit.NumericSuffixList.Count == 0 ? 5 : messageUnit.NumericSuffixList[0];
            var markerNumber = CommandHelper.ToMarkerEnum(markerNum.ToString(), ref status);

            if(!ValidateMarkerAllowed(markerNum))
            {
                return cParser.eStatus.ExecutionError;
            }

            return new CommandBasic { ActionHandler = new ActionHandler { ExecuteDelegate = () =>
            {
                if (markerNumber == VnaEnum.MarkerEnum.Mkr3 ||
                    markerNumber == VnaEnum.MarkerEnum.Mkr4 ||
                    markerNumber == VnaEnum.MarkerEnum.Mkr5 ||
                    markerNumber == VnaEnum.MarkerEnum.Mkr6
                    )
                {
                    // As in the bounded peak command, the marker is made active before
                    // ActiveMarker is switched on, so the state change and the search both apply
                    // to the requested marker.
                    ViewActiveTrace.Markers.ActiveMarkerNumber = markerNumber;
                    ViewActiveTrace.Markers.ActiveMarker.MarkerState = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus.On;
                    ViewActiveTrace.Markers.SetBoundedMarkerToVally(markerNumber);
                }
                else
                {
                    status = cParser.eStatus.ExecutionError;
                }

            } } }.Run(messageUnit);
        }
        #endregion

        #region CALCulate
        [cCommandString(":CALCulate:MARKer:PRESet", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerPRESet(cProgramMessageUnit messageUnit)
        {
            // Handles :CALCulate:MARKer:PRESet, an event command with no suffix and no parameters.
            // It calls SetAllMarkerToDefault on the active trace's marker collection.
            return new CommandBasic { ActionHandler = new ActionHandler { ExecuteDelegate = () => { ViewActiveTrace.Markers.SetAllMarkerToDefault(); } } }.Run(messageUnit);
        }
        #endregion

        #endregion
    }
}
