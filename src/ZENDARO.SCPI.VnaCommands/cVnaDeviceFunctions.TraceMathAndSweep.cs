/*
 * Handles the remote commands that read and set the active trace's markers, its math mode, its
 * sweep settings and the operation status word for the VNA device functions. Each public handler
 * builds a command object with a query delegate and per-type import delegates, then hands the
 * message unit to that object's Run method. Import delegates report problems by writing a shared
 * local status, which Run receives by reference. Marker handlers work on the active trace's marker
 * collection. SweepStatus is the one piece of state here that is read under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using OnOffStatus = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus;
using TrackingMode = ZENDARO.VnaGui.View.GuiEnum.TrackingMode;

using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.CommonApp.SCPI;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        /// <summary>
        /// Reports or selects the active marker of the active trace. A query answers "NONE" when
        /// the active marker is switched off, and otherwise answers its number. A numeric parameter
        /// selects Mkr1 through Mkr8.
        /// </summary>
        [cCommandStringAttribute(":CALCulate:MARKer:ACTive", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerACTive(cProgramMessageUnit messageUnit)
        {
            // The import delegate captures this local, and it is passed to Run by reference, so a
            // value set inside the delegate is visible to Run.
            cParser.eStatus status = cParser.eStatus.None;

            CommandWithParam activeMarkerCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    // Example: "CALC:MARK:ACT?<NL>"
                    QueryDelegate = () =>
                    {
                        // The check is on whether the active marker is on, not on which marker is
                        // active, so an active but disabled marker reads as "NONE".
                        if (ViewActiveTrace.Markers.ActiveMarker.MarkerState == OnOffStatus.Off)
                            return "NONE".ToCharArray();

                        // return numeric marker (1 - 8) corresponding to Marker1 - Marker8
                        return ViewActiveTrace.Markers.ActiveMarkerNumber.ToInt<MarkerEnum>("Mkr").ToString(CultureInfo.InvariantCulture).ToCharArray();
                    }
                }, // queryHandler 
                ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler(){
                        // Example:  " CALC:MARK:ACT MARK2<NL>"
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler> 
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    { 
                                        // Convert.ToInt16 throws on text that is not an integer in
                                        // Int16 range, such as "2.5" or "40000", so such input
                                        // never reaches the range check.
                                        Int16 val = Convert.ToInt16(d.DataString);

                                        //marker range:1-8
                                        if (val > 8 || val <= 0)
                                        {
                                            // For example, 0 or 9 sets ExecutionError and leaves
                                            // the active marker unchanged.
                                            status = cParser.eStatus.ExecutionError;
                                            return;
                                        }

                                        // Builds the enum name from the digit, so 2 becomes
                                        // "Mkr2"; the parse ignores case.
                                        MarkerEnum activeMarker = (MarkerEnum)Enum.Parse(
                                            typeof(MarkerEnum), "Mkr" + val, true);

                                        ViewActiveTrace.Markers.ActiveMarkerNumber = activeMarker;
                                    }
                                }
                            }
                        },
					}
				} // messageHandlers
            }; // commandWithParam

            // run the command and return status after all of the message units are processed
            return activeMarkerCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Reads or sets tracking for the marker named by the numeric suffix of the command. When
        /// there is no suffix, it uses marker 1. Setting OFF only clears the tracking state. Any
        /// other mode turns tracking on and may move the marker at once.
        /// </summary>
        [cCommandStringAttribute(":CALCulate:MARKer#:TRACking", "CAA|Vna")]
        public cParser.eStatus CALCulateMARKerTRACking(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            // Get the Marker number off the end of the command string. It will be converted and
            // validated later by CommandHelper.ToMarkerNumber()
            int mkrNumber = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];

            // Zero-based position of the marker in the collection; for example, suffix 3 gives
            // index 2.
            int index;

            index = CommandHelper.ToMarkerNumber(mkrNumber.ToString(), ref status) - 1;

            // Under the LimitLine application, markers 7 and 8 are refused with ExecutionError
            // before any command object is built or run.
            if (!ValidateMarkerAllowed(mkrNumber))
                return cParser.eStatus.ExecutionError;
            
            // The marker is picked once, here. Both the query and the import delegate then act on
            // this marker, not on whichever marker is active.
            IMarker activeMarker = ViewActiveTrace.Markers.Markers.Select(index);

            CommandWithParam markerTrackingCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
               // Example: "CALC:MARK:TRAC?<NL>"
                    QueryDelegate = () => {
                        // Tracking that is off reads back as "OFF" whatever mode is stored.
                        // Otherwise the stored mode is converted to its query text.
                        return activeMarker.TrackingState == OnOffStatus.Off ?
                            "OFF".ToCharArray() :
                            CommandHelper.ToQueryForm(activeMarker.TrackingMode);
                    }
                }, // queryHandler 
                ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler(){
                    // Example:  " CALC:MARK:TRAC COMPRESSION<NL>
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler> 
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    // This is a command like ':CALC:MARK:TRAC OFF' rather than ':CALC:MARK:TRAC LOBE'
                                    ImportDelegate = (d) =>
                                    {
                                        // The comparison is upper-cased, so "off" and "Off" also
                                        // match. The stored tracking mode is left as it was.
                                        if (d.DataString.ToUpper() == "OFF")
                                        {
                                            activeMarker.TrackingState = OnOffStatus.Off;
                                            return;
                                        }
                                        // The converter signals an unknown mode through status.
                                        // Returning here leaves the marker untouched.
                                        var trackingMode = CommandHelper.ToTrackingMode(d.DataString, ref status);
                                        if (status != cParser.eStatus.None)
                                            return;
                                        // turn this marker's tracking mode on
                                        activeMarker.TrackingState = OnOffStatus.On;
                                        // turn the appropriate boundary on if needed
                                        switch(trackingMode)
                                        {
                                            // Peak and valley tracking move the marker to the peak
                                            // or valley straight away.
                                            case TrackingMode.Peak:
                                                activeMarker.SetMarkerToPeak();
                                                break;
                                            case TrackingMode.Valley:
                                                activeMarker.SetMarkerToValley();
                                                break;
                                            // Bounded search needs marker 3 to 6.
                                            // SetBoundaryMarker also makes that marker active and
                                            // turns it on before the bounded peak is set.
                                            case TrackingMode.PeakBetweenMarkers:
                                                if (SetBoundaryMarker(activeMarker))
                                                    ViewActiveTrace.Markers.SetBoundedMarkerToPeak(activeMarker.MarkerNum);
                                                else
                                                    status = cParser.eStatus.ExecutionError;
                                                break;
                                            // Same rule as the bounded peak case, but searching
                                            // for the valley between the boundaries.
                                            case TrackingMode.ValleyBetweenMarkers:
                                                if (SetBoundaryMarker(activeMarker))
                                                    ViewActiveTrace.Markers.SetBoundedMarkerToVally(activeMarker.MarkerNum);
                                                else
                                                    status = cParser.eStatus.ExecutionError;
                                                break;
                                            // Any other mode keeps tracking on without moving the
                                            // marker.
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }
                        },
					}
				} // messageHandlers
            }; // commandWithParam

            // run the command and return status after all of the message units are processed
            return markerTrackingCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Returns true only for Mkr3 to Mkr6. In that case it first makes the marker the trace's
        /// active marker and switches it on. For any other marker, such as Mkr2, it returns false
        /// and changes nothing.
        /// </summary>
        private bool SetBoundaryMarker(IMarker marker)
        {
            // Only markers 3 through 6 are boundary markers
            if (marker.MarkerNum == MarkerEnum.Mkr3 ||
                marker.MarkerNum == MarkerEnum.Mkr4 ||
                marker.MarkerNum == MarkerEnum.Mkr5 ||
                marker.MarkerNum == MarkerEnum.Mkr6)
            {
                ViewActiveTrace.Markers.ActiveMarkerNumber = marker.MarkerNum;
                marker.MarkerState = OnOffStatus.On;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any number up to 6 passes. A higher number passes only when the active channel's active
        /// application is not LimitLine.
        /// </summary>
        private bool ValidateMarkerAllowed(int mkrNumber)
        {
            return (mkrNumber <= 6 || SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType != CoreGuiEnum.ApplicationEnum.LimitLine);
        }

        /// <summary>
        /// Takes no parameter. Executing it copies the active trace's current data into its memory.
        /// </summary>
        [cCommandStringAttribute(":CALCulate:MATH:MEMorize", "CAA|Vna")]
        public cParser.eStatus CALCulateMATHMEMorize(cProgramMessageUnit messageUnit)
        {
            CommandBasic memorize = new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = () => { ViewActiveTrace.CopyTraceToMemory(); }
                }
            };

            return memorize.Run(messageUnit);
        }

        /// <summary>
        /// CAA form of the math function command. It reads and writes the trace's
        /// TraceMathOperation, while the Vna form below uses DataMathOperation.
        /// </summary>
        [cCommandStringAttribute(":CALCulate:MATH:FUNCtion", "CAA")]
        public cParser.eStatus CALCulateMATHFUNCtion(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            CommandWithParam mathFunctionCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    // Example:  ":CALC:MATH:FUNC?<NL>"
                    QueryDelegate = () => { return CommandHelper.ToQueryForm(ViewActiveTrace.TraceMathOperation); }
                }, // queryHandler
                ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler(){
                        // Example:  ":CALC:MATH:FUNC NORM<NL>"   or  ":CALC:MATH:FUNC CDIV<NL>"
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler> 
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // The converter's result is assigned even when it sets an
                                        // error in status, unlike the sweep handlers, which assign
                                        // only when status stays None.
                                        ViewActiveTrace.TraceMathOperation = CommandHelper.ToTraceMathFunction(d.DataString, ref status);
                                    }
                                }
                            }
                        },
					}
				} // messageHandlers
            }; // commandWithParam

            // run the command and return status after all of the message units are processed
            return mathFunctionCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Registered under the same command string with the Vna tag, so that device gets this
        /// handler instead of the CAA one.
        /// </summary>
        [cCommandStringAttribute(":CALCulate:MATH:FUNCtion", "Vna")]
        public cParser.eStatus CALCulateMATHFUNCtionVna(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            CommandWithParam mathFunctionCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    // Example:  ":CALC:MATH:FUNC?<NL>"
                    QueryDelegate = () => { return CommandHelper.ToQueryForm(ViewActiveTrace.DataMathOperation); }
                }, // queryHandler
                ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler(){
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler> 
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                    {
                                        // When the memory buffer holds no valid data, the current
                                        // trace is copied into it first, so the chosen math
                                        // operation has memory data to use. The copy happens
                                        // before the mode text is checked, so it also runs for
                                        // input that fails conversion.
                                        if (!ViewActiveTrace.MemoryBuffer.IsDataValid)
                                            ViewActiveTrace.CopyTraceToMemory();
                                        ViewActiveTrace.DataMathOperation = CommandHelper.ToDataMathFunction(d.DataString, ref status);
                                    }
                                }
                            }
                        },
					}
				} // messageHandlers
            }; // commandWithParam

            // run the command and return status after all of the message units are processed
            return mathFunctionCommand.Run(messageUnit, ref status);
        }


        /// <summary>
        /// Every read and write of the backing field goes through the same lock, so a query never
        /// sees a half-written value from another thread.
        /// </summary>
        private SweepStatusFlag SweepStatus
        {
            get
            {
                SweepStatusFlag val;
                lock (_sweepStatusLock)
                    val = _sweepStatus;
                return val;
            }
            set
            {
                lock (_sweepStatusLock)
                    _sweepStatus = value;
            }
        }

        /// <summary>
        /// Query only. It answers with the sweep status flags as an unsigned decimal number; for
        /// example, a combined flag value of 5 is sent as "5".
        /// </summary>
        [cCommandStringAttribute(":STATus:OPERation", "CAA|Vna|VVM")]
        public cParser.eStatus STATusOPERation(cProgramMessageUnit messageUnit)
        {
          // Since this is returning Sweep status it belongs in cVnaDeviceFunctions instead of cCommonDeviceFunctions.

            QueryCommand queryCommand = new QueryCommand()
            {
                // Example: "STAT:OPER?<NL>"
                QueryDelegate = () =>
                    {
                        // The invariant culture keeps the digits free of local formatting.
                        return ((UInt32)SweepStatus).ToString(CultureInfo.InvariantCulture).ToCharArray();
                    }
            }; // queryCommand

            // run the command and return status after all of the message units are processed
            return queryCommand.Run(messageUnit);
        }

        /// <summary>
        /// Reads or sets the number of data points per sweep for CAA.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:SWEep:RESolution", "CAA")]
        public cParser.eStatus SENSeSWEepRESolution(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // A single delegate serves both character and numeric input, so "0301" and a named
            // value both pass through ToDataPoints. DataPoints is written only if conversion
            // leaves status at None.
            Action<cProgramData> dataPointsDelegate = (cProgramData d) => { var points = CommandHelper.ToDataPoints(d.DataString, ref status); if (status == cParser.eStatus.None) ViewSweep.DataPoints = points; };

            CommandWithParam dataPointsCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    // Example: ":SENS:SWE:RES"
                    QueryDelegate = () => { return ViewSweep.DataPoints.ToString(CultureInfo.InvariantCulture).ToCharArray(); }
                }, // queryHandler
                ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler(){
                        // Example:  ":SENS:SWE:RES 0301"
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler> {
                            {cProgramData.eType.Character, new TypeHandler(){
                                ImportDelegate = dataPointsDelegate
                            }},
                            {cProgramData.eType.DecimalNumeric, new TypeHandler(){
                                ImportDelegate = dataPointsDelegate
                            }}
                        },
					}
				} // messageHandlers
            }; // commandWithParam

            // run the command and return status after all of the message units are processed
            return dataPointsCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Reads or sets RF immunity for the sweep.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:SWEep:RFIMmunity", "CAA|Vna")]
        public cParser.eStatus SENSeSWEepRFIMmunity(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            CommandWithParam rfImmunityCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    // Example: "SENS:SWE:RFIM?<NL>"
                    QueryDelegate = () =>
                        {
                            // The state is cast to int, and any nonzero value becomes true, so the
                            // answer is the boolean query form of the state.
                            return ZENDARO.CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(Convert.ToBoolean((int)ViewSweep.RFImmunityState));
                        }
                }, // queryHandler
                ParameterHandlers = new List<ParameterHandler>
				{
					new ParameterHandler(){
                        // Example:  "SENS:SWE:RFIM ON<NL>"
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler> 
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) => { var state = CommandHelper.ToRFImmunityState(d.DataString, ref status); if (status == cParser.eStatus.None) ViewSweep.RFImmunityState = state; }
                                }
                            },
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) => { var state = CommandHelper.ToRFImmunityState(d.DataString, ref status); if (status == cParser.eStatus.None) ViewSweep.RFImmunityState = state; }
                                }
                            }
                        },
					}
				} // messageHandlers
            }; // commandWithParam

            // run the command and return status after all of the message units are processed
            return rfImmunityCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Reads or sets high or low frequency resolution through the sweep's ISweepControl
        /// interface.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:SWEep:FREQuency:RESolution", "CAA|Vna")]
        public cParser.eStatus SENSeSWEepFREQuencyRESolution(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            CommandWithParam resolutionCommand = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    // Example: "SENS:SWE:FREQ:RES?<NL>"
                    QueryDelegate = () =>
                        {
                            var result = string.Empty;
                            // The answer is "HIGH" when high-resolution mode is on and "LOW"
                            // otherwise.
                            if (((ISweepControl)ViewSweep).IsHighResolutionMode)
                            {
                                result = "HIGH";
                            }
                            else
                            {
                                result = "LOW";
                            }// end if

                            return result.ToCharArray();
                        } // end QueryDelegate
                }, // queryHandler 
                ParameterHandlers = new List<ParameterHandler> {
                    new ParameterHandler(){
                        // Example:  ":SENS:SWE:FREQ:RES LOW
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler> {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler() { 
                                    ImportDelegate = (d) => { var high = CheckForHighLowInput(d.DataString, ref status); if (status == cParser.eStatus.None) ((ISweepControl)ViewSweep).IsHighResolutionMode = high; }
                                }
                            }
                        }, // Type Handlers
                    }// Paramter Handler
                } // messageHandlers
            }; // commandWithParam

            // run the command and return status after all of the message units are processed
            return resolutionCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Both IF bandwidth handlers pass the message to SetSweepIfBandwidth and differ only in
        /// the bandwidth enum they pass. CAA and VVM share IFBWCAA.
        /// </summary>
        [cCommandStringAttribute("[:SENSe]:SWEep:IFBW", "CAA|VVM")]
        public cParser.eStatus SENSeSWEepIFBWCAA(cProgramMessageUnit messageUnit)
        {
            return SetSweepIfBandwidth(messageUnit, GuiEnum.IFBWCAA);
        }

        [cCommandStringAttribute("[:SENSe]:SWEep:IFBW", "Vna")]
        public cParser.eStatus SENSeSWEepIFBWVna(cProgramMessageUnit messageUnit)
        {
            // The Vna registration uses the IFBWVNA enum instead.
            return SetSweepIfBandwidth(messageUnit, GuiEnum.IFBWVNA);
        }
    }
}
