#region using directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ZENDARO.CommonApp.SCPI;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Common;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;
using ZENDARO.Ham.PowerSensor;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaApp.RFCalibration.Characterization;
using ZENDARO.VnaApp.SCPI;
using ZENDARO.VnaGui.View;
using ZENDARO.Core.View;
#endregion

namespace ZENDARO.VnaApp.SCPI
{
    public partial class cVnaDeviceFunctions
    {
        #region ----------------------------- NON-SCPI functions-----------------------------


        /// <summary>
        /// Function to write file.
        /// </summary>
        /// <param name="messageUnit">
        /// Program message unit with the file index and the file path
        /// </param>
        /// <remarks>
        /// This function writes the files.
        /// </remarks>	
        [cCommandString(":MMEMory:STORe:TABLe", "VVM")]
        public cParser.eStatus MMEMoryVVMSTOReTABLe(cProgramMessageUnit messageUnit)
        {

                        cParser.eStatus status = cParser.eStatus.None;
                        CommandWithParam command = new CommandWithParam
                                                       {
                                                           ParameterHandlers =
                                                               new List<ParameterHandler>
                                                                   {
                                                                       new ParameterHandler
                                                                           {
                                                                               TypeHandlers =

                                                                                    new Dictionary<cProgramData.eType, TypeHandler>()
                                                                                        {
                                                                                                                                {
                                                                                                                                    cProgramData.eType.DecimalNumeric,new TypeHandler()
                            {
                                ImportDelegate = d =>
                                {
                                    if (d.DataString != "0")
                                        status = cParser.eStatus.CommandError;
                                }
                            }
                        }
                    }
            },
            new ParameterHandler
            {
                TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                {
                    {
                        cProgramData.eType.String,
                        new TypeHandler()
                        {
                            ImportDelegate = d =>
                            {
                                string filedata = string.Empty;
                                for (int i = 0; i < VVMView.Measurement.StoredMeasurements.Count; i++)
                                {
                                    int sMeaNumber = i + 1;
                                    string line = string.Format(@"{0}	{1}	{2}", "Measurement" + sMeaNumber.ToString(), FormatDataWithUnit(VVMView.Measurement.StoredMeasurements[i], VVMDataType.FinalAbsolute), FormatDataWithUnit(VVMView.Measurement.StoredMeasurements[i], VVMDataType.FinalRelative));
                                    filedata = filedata + line + Environment.NewLine;
                                }
                                char[] filedatameas = filedata.ToCharArray();
                                byte[] bytes = System.Text.Encoding.GetEncoding(1252).GetBytes(filedatameas, 0, filedatameas.Length);
                                using (var fs = new System.IO.FileStream(d.DataString, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                                {
                                    fs.Write(bytes, 0, bytes.Length);
                                }
                            }
                        }
                    }
                }
            }



                }
            };

                        status = command.Run(messageUnit, ref status);

            return status;
            
        }


        private char[] QueryActiveTraceHasAlarm()
        {
            return CommandHelper.ToQueryForm(ViewActiveTrace.LimitLineController.HasAlarm);
        }

        private char[] QueryActiveTraceShowMessage()
        {
            return CommandHelper.ToQueryForm(ViewActiveTrace.LimitLineController.ShowMessage);
        }

        /// <summary>
        /// Perform Self Test
        /// </summary>
        /// <returns>
        /// Returns the self test result
        /// </returns>
        /// <remarks>
        /// This command runs the power-on self test and returns its result.
        /// </remarks>
        private char[] RunSelfTest()
        {
            _errorDetected = 0xFF;
            SelfTest.SelfTestResultEvent += SelfTest_SelfTestResultEvent;
            TimedWaitTillOperationCompletes(() => { SelfTest.StartSelfTest(SelfTestType.PowerOn); }, 120);
            return _errorDetected.ToString().ToCharArray();
        }

        /// <summary>
        /// Gets the frequency reference DAC value
        /// </summary>
        /// <returns>
        /// Returns Data
        /// </returns>
        /// <remarks>
        /// This command recalls and returns the frequency reference DAC value.
        /// </remarks>
        private char[] QueryFreqRefDacValue()
        {
            ViewDiagnostics.RecallFreqRefDACValue();
            return ViewDiagnostics.FreqRefDACValue.ToString().ToCharArray();
        }

        /// <summary>
        /// Gets Present status of the external frequency reference
        /// </summary>
        /// <returns>
        /// Returns Data
        /// </returns>
        /// <remarks>
        /// This command determines if an external frequency reference is present.
        /// </remarks>
        private char[] QueryExtFreqReferencePresent()
        {
            string result = VnaView.ExternalReference.ExtFreqReferencePresent ? "1" : "0";
            return result.ToCharArray();
        }

        /// <summary>
        /// Get trace smoothing Aperture
        /// </summary>
        /// <returns>
        /// Returns smoothing aperture
        /// </returns>
        /// <remarks>
        /// This command returns the value of the smoothing aperture. 
        /// </remarks>
        private char[] QuerySmoothingPercentage()
        {
            string percentage = GetTrace(1).SmoothingPercentage;
            return TmUtilities.MSKParse(percentage, Terminator.TerminatorType.Percent).ToString().ToCharArray();
        }

        /// <summary>
        /// Gets the calibration step and corresponding port for which the front panel captures calibration data.
        /// </summary>
        /// <returns>
        /// Returns Data
        /// </returns>
        /// <remarks>
        /// This command indicates which calibration step and port currently goes to the front panel to capture calibration data.
        /// </remarks>
        private char[] QueryCalStepAndPort()
        {
            return (_calStep == VnaEnum.CalMeasurementType.CalTypeNotSet || _portNum == PortNumberEnum.None) ? "NONE, 0".ToCharArray() : (CommandHelper.ToQueryForm(_calStep) + ", " + CommandHelper.ToQueryForm(_portNum)).ToCharArray();
        }

        /// <summary>
        /// Get RF calibration status
        /// </summary>
        /// <returns>
        /// Returns the calibrator status as an integer code
        /// </returns>
        /// <remarks>
        /// This command returns an integer to indicate the current calibration status.
        /// </remarks>
        private char[] QueryCalStatusFlag()
        {
            return Convert.ToInt32(_calStatusFlag).ToString(CultureInfo.InvariantCulture).ToCharArray();
        }
        /// <summary>
        /// Get calibration type (Flex or Standard)
        /// </summary>
        /// <returns>
        /// Returns the calibration type (Flex or Standard)
        /// </returns>
        /// <remarks>
        /// This command returns the method or type of a User Calibration.
        /// returns FLEX for a Flex Calibration
        /// returns STAN for a Standard Calibration
        /// </remarks>        
        private char[] QueryFlexCalMode()
        {
            return System.Convert.ToBoolean(RFCal.FlexCal) ? "FLEX".ToCharArray() : "STAN".ToCharArray();
        }

        /// <summary>
        /// Begins an Insta-Cal.
        /// </summary>
        /// <remarks>
        /// This command executes an Insta-Cal.
        /// </remarks>
        private void StartRFCalibration()
        {
            InitForRFCal(true);
            _calStatusFlag = CommandHelper.CalStatusFlag.InProcess;
            RFCal.CalMode = GuiEnum.CalMode.Automatic;
            RFCal.BeginInstaCal();
        }
        /// <summary>
        /// Get user calibration status
        /// </summary>
        /// <returns>
        /// Returns TRUE if the user calibration is set, else FALSE.
        /// </returns>
        /// <remarks>
        /// This command returns whether a User Cal to is currently set.
        /// </remarks>                
        private char[] QueryUserCalStatus()
        {
            return CommandHelper.ToQueryForm(RFCal.UserCalStatus);
        }

        /// <summary>
        /// Get the user calibration method
        /// </summary>
        /// <returns>
        /// Returns the calibration method.
        /// </returns>
        /// <remarks>
        /// This command Queries User Cal Methods.
        /// </remarks>    
        private char[] QueryCalMethod()
        {
            return VnaView.RFCal.CalMethod.ToString().ToCharArray();
        }

        /// <summary>
        /// Gets ecal type
        /// </summary>
        /// <returns>
        /// Always returns "OSL".
        /// </returns>
        /// <remarks>
        /// This command is obsolete.
        /// </remarks>  
        private static char[] QueryOslLabel()
        {
            return "OSL".ToCharArray();
        }

        /// <summary>
        /// Accepts the ecal type and ignores it.
        /// </summary>
        /// <param name="d">Program data parameter with the input as string</param>
        /// <remarks>
        /// This command is obsolete.
        /// </remarks>  
        private static void NoOpDataSetterOne(cProgramData d)
        {
            //NOTE: Do nothing.
        }

        /// <summary>
        /// Get enhanced line type
        /// </summary>
        /// <returns>
        /// Returns the enhanced line type.
        /// </returns>
        /// <remarks>
        /// This command queries line type.
        /// </remarks>          
        private char[] QueryLineType()
        {
            return CommandHelper.ToQueryForm(RFCal.LineType);
        }

        /// <summary>
        /// get enhanced cal mode.
        /// </summary>
        /// <returns>
        /// Returns the enhanced cal mode.
        /// </returns>
        /// <remarks>
        /// This command queries the enhanced cal mode. 
        /// </remarks>        
        private char[] QueryCalModeName()
        {
            return RFCal.CalMode.ToString().ToCharArray();
        }

        /// <summary>
        /// Obsolete command to save user calibration.
        /// </summary>
        /// <param name="d">Program data parameter with the file path</param>
        /// <remarks>
        /// This command does nothing.
        /// </remarks>      
        private static void NoOpDataSetterTwo(cProgramData d)
        {
            //NOTE: Do nothing.
        }

        /// <summary>
        /// Gets the Reference Impedance current value
        /// </summary>
        /// <returns>
        /// Returns Data
        /// </returns>
        /// <remarks>
        /// This command is obsolete. 
        /// </remarks>
        private char[] QueryRefImpedance()
        {
            return VnaView.RefImpedance.ToString().ToCharArray();
        }

        /// <summary>
        /// Obsolete command to get interpoltion status.
        /// </summary>
        /// <returns>
        /// Returns Data
        /// </returns>
        /// <remarks>
        /// This command is obsolete.
        /// </remarks>
        private char[] QueryInterpolation()
        {
            return CommandHelper.ToQueryForm(RFCal.Interpolation);
        }

        /// <summary>
        /// Obsolete command to get thru offset value
        /// </summary>
        /// <returns>
        /// Returns Data
        /// </returns>
        /// <remarks>
        /// This command is obsolete.
        /// </remarks>
        private char[] QueryThruOffset()
        {
            return TmUtilities.MSKParse(RFCal.ThruOffset, Terminator.TerminatorType.HighResolutionTimeUnit).ToString().ToCharArray();
        }

        /// <summary>
        /// Gets delay in Enhance RF Cal
        /// Determines the user calibration standards electrical delay (it returns to the GUI). 
        /// </summary>
        /// <returns>
        /// Returns Data
        /// </returns>
        /// <remarks>
        /// This value should equal to the electrical delay of the cal kit.
        /// </remarks>
        private char[] QueryLineDelay()
        {
            return TmUtilities.MSKParse(RFCal.LineDelay, Terminator.TerminatorType.TimeUnit).ToString().ToCharArray();
        }


        /// <summary>
        /// Get display format
        /// </summary>
        /// <returns>
        /// Returns the display format.
        /// </returns>
        /// <remarks>
        /// This command Selects ASCII or a Binary for data returned.
        /// </remarks>        
        private char[] QueryDataFormat()
        {
            if (_dataFormat == DataFormatEnum.ASC)
                return _dataFormat.ToString().ToCharArray();
            return (_dataFormat + "," + _formatBitValue).ToCharArray();
        }

        /// <summary>
        /// Format Multiplier (Display Format?)
        /// </summary>
        /// <returns>
        /// Returns the 1M if the trace multiplier is 1,000,000. Else returns 1
        /// </returns>
        /// <remarks>
        /// This command queries the multiplier that will be used to format the trace data returned to the external controller. 
        /// </remarks>        
        private char[] QueryLiveTracesMultiplier()
        {
            return (VnaView.LiveTraces.SCPIDataMultiplier == OneMillion ? "1M" : "1").ToCharArray();
        }

        /// <summary>
        /// Format Multiplier (Display Format?)
        /// </summary>
        /// <returns>
        /// Returns the 1M if the Constant trace multiplier is 1,000,000. Else returns 1
        /// </returns>
        /// <remarks>
        /// This command queries the multiplier that will be used to format the trace data returned to the external controller. 
        /// </remarks>        
        private char[] QueryLiveTracesMultiplierAlt()
        {
            return (VnaView.LiveTraces.SCPIDataMultiplier == OneMillion ? "1M" : "1").ToCharArray();
        }

        /// <summary>
        /// Gets the rf in hold status
        /// </summary>
        /// <returns>
        /// Returns the rf in hold status
        /// True - 1
        /// False - 0
        /// </returns>
        /// <remarks>
        /// This command determines the current state of Soft RF In Hold.
        /// </remarks>
        private char[] QueryRFInHold()
        {
            return CommandHelper.ToQueryForm(ViewSweep.RFInHold);
        }

        /// <summary>
        /// Get power calibration pass count
        /// </summary>
        /// <returns>
        /// Returns the power calibration pass count as a integer
        /// </returns>
        private char[] QueryCalPass()
        {
            return calPass.ToString().ToCharArray();
        }
        /// <summary>
        /// Switch to open or short or load
        /// </summary>
        /// <remarks>
        /// This command switches the RF from port 1 to open Array or short Array or load Array port, based on the insta cal command which is sent as an input.
        /// </remarks>
        private char[] SwitchCalVerificationToOpen()
        {
            InstaCalVerification.SwitchToOpen();
            return "1".ToCharArray();
        }
        private char[] SwitchCalVerificationToShort()
        {
            InstaCalVerification.SwitchToShort();
            return "1".ToCharArray();
        }
        private char[] SwitchCalVerificationToLoad()
        {
            InstaCalVerification.SwitchToLoad();
            return "1".ToCharArray();
        }

        /// <summary>
        /// Gets whether characterization is applied to the response
        /// </summary>
        /// <remarks>
        /// This command returns whether characterization is applied to the response of the DUT.
        /// </remarks>
        private char[] QueryCharacterizationApplied()
        {
            return CommandHelper.ToQueryForm(InstaCalVerification.ApplyCharacterization);
            
        }




        /// <summary>
        /// Gets the display of the active trace state of current multi-trace mode
        /// </summary>
        /// <remarks>
        /// This command gets whether the active trace is displayed or not.
        /// OFF - Display not active
        /// ON  - Display active
        /// </remarks>
        /// <returns>
        /// 0 - Display Not Active
        /// 1 - Display active
        /// </returns>
        private char[] QueryTraceMode()
        {
            return CommandHelper.ToQueryForm(ViewActiveTrace.ViewTraceMode);
        }

        /// <summary>
        /// Gets the layout state of the display status
        /// </summary>
        /// <remarks>
        /// This command gets the current layout state of the display status.
        /// </remarks>
        /// <returns>
        /// Returns the layout state of the display status, ON or OFF
        /// </returns>        
        private char[] QueryTraceLayout()
        {
            return CommandHelper.ToQueryForm(VnaView.LiveTraces.TraceLayout);
        }

        /// <summary>
        /// Get trace group delay aperture
        /// </summary>
        /// <returns>
        /// Returns trace group delay aperture
        /// </returns>
        /// <remarks>
        /// This command returns value of the group delay aperture
        /// </remarks>
        private char[] QueryGroupDelayAperture()
        {
            return TmUtilities.MSKParse(ViewActiveTrace.AmplitudeCollection.GroupDelayAperture, Terminator.TerminatorType.Percent).ToString().ToCharArray();
        }

        /// <summary>
        /// Returns state of the channel display
        /// </summary>
        /// <returns>
        /// Returns state of the channel display
        /// </returns>
        /// <remarks>
        /// This remote command returns the state of the channel display and the window area.
        /// </remarks>
        private char[] QueryDisplayStatus()
        {
            return CommandHelper.ToQueryForm(ViewSystemControl.DisplayStatus);
        }

        /// <summary>
        /// Gets ON if Sweep Type is continuous and OFF if sweep Type is Hold
        /// </summary>
        /// <returns>
        /// Returns the continuous status
        /// </returns>
        /// <remarks>
        /// This command returns continuous status    
        /// </remarks>
        private char[] QueryContinuousSweepStatus()
        {
            return CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(GetIsContinuousStatus(ViewSweep.SweepType));
        }

        /// <summary>
        /// Gets ON if Sweep data status is hold and OFF if sweep data status is continuous
        /// </summary>
        /// <returns>
        /// Returns the hold status
        /// </returns>
        /// <remarks>
        /// This command returns status as hold 
        /// </remarks>
        private char[] QueryHoldSweepStatus()
        {
            return CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(GetIsHoldStatus(ViewSweep.SweepState));
        }

        /// <summary>
        /// Get state of the specified Marker 
        /// </summary>
        /// <returns>
        /// One of the following string formats is returned:
        ///      MARKERCOUPLED
        ///      MARKERUNCOUPLED
        /// </returns>
        /// <remarks>
        /// This command returns state of the specified Marker it has two options i.e MARKERCOUPLED and MARKERUNCOUPLED
        /// </remarks>
        private char[] QueryMarkerDisplayMode()
        {
            return CommandHelper.ToQueryForm(ViewActiveTrace.Markers.MarkerDisplayMode);
        }

        /// <summary>
        /// Returns the number of the active marker
        /// </summary>
        /// <returns>
        /// Returns the active marker number, or NONE if the active marker is off
        /// </returns>
        /// <remarks>
        /// This command returns the number of the active marker.
        /// </remarks>
        private char[] QueryActiveMarkerNumber()
        {
            if (ViewActiveTrace.Markers.ActiveMarker.MarkerState == CoreGuiEnum.OnOffStatus.Off)
                return "NONE".ToCharArray();

            return ViewActiveTrace.Markers.ActiveMarkerNumber.ToInt<VnaEnum.MarkerEnum>("Mkr").ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Get trace math operation
        /// </summary>
        /// <returns>
        /// Returns MATHOFF, MATHDIVM or MATHADDM
        /// </returns>
        /// <remarks>
        /// This command Returns the current trace math operation.
        /// </remarks>        
        private char[] QueryTraceMathOperation()
        {
            return CommandHelper.ToQueryForm(ViewActiveTrace.TraceMathOperation);
        }

        /// <summary>
        /// Get trace Data math operation
        /// </summary>
        /// <returns>
        /// Returns the Data math operation
        /// </returns>
        /// <remarks>
        /// This command Returns the current trace math operation.
        /// </remarks>        
        private char[] QueryDataMathOperation()
        {
            return CommandHelper.ToQueryForm(ViewActiveTrace.DataMathOperation);
        }

        /// <summary>
        /// Gets sweep points.
        /// </summary>
        /// <returns>
        /// Returns Sweep points
        /// </returns>
        /// <remarks>
        /// This command returns sweep points.
        /// </remarks>         
        private char[] QuerySweepDataPoints()
        {
            return ViewSweep.DataPoints.ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Gets whether RF Immunity Mode is ON or OFF
        /// </summary>
        /// <returns>
        /// ON if RF Immunity is enabled
        /// OFF if RF Immunity is disabled
        /// </returns>
        /// <remarks>
        /// This command returns whether RF immunity mode is active or not.
        /// </remarks>         
        private char[] QueryRFImmunityState()
        {
            bool isRFImmunityMode = System.Convert.ToBoolean(ViewSweep.RFImmunityState);
            return CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(isRFImmunityMode);
        }

        /// <summary>
        /// Query high resolution mode
        /// </summary>
        /// <returns>
        /// HIGH if high resolution is enabled
        /// LOW if high resolution is disabled 
        /// </returns>
        /// <remarks>
        /// This command queries the meausurement bandwidth in high resolution mode.
        /// </remarks>
        private char[] QueryResolutionMode()
        {
            var result = string.Empty;
            if (((ISweepControl)ViewSweep).IsHighResolutionMode)
            {
                result = "HIGH";
            }
            else
            {
                result = "LOW";
            }
            return result.ToCharArray();
        }

        /// <summary>
        /// Gets the IFBW info
        /// </summary>
        /// <returns>
        /// Returns the IFBW info
        /// </returns>
        /// <remarks>
        /// This command queries intermediate frequency bandwidth.
        /// </remarks>        
        private char[] QueryIfBandwidth()
        {
            return TmUtilities.MSKParse(((ISweepControl)ViewSweep).IFBW, freqTerminator).ToString().ToCharArray();
        }

        /// <summary>
        /// Returns sweep mode
        /// </summary>
        /// <returns>
        /// Returns state of the sweep mode.
        /// </returns>
        /// <remarks>
        /// This command returns sweep mode
        /// </remarks>        
        private char[] QuerySweepType()
        {
            return CommandHelper.ToQueryForm(ViewSweep.SweepType);
        }

        /// <summary>
        /// Gets sweep points
        /// </summary>
        /// <returns>
        /// Returns sweep points
        /// </returns>
        /// <remarks>
        /// This command returns the number of points in a sweep.
        /// </remarks>        
        private char[] QueryVnaSweepDataPoints()
        {
            return VnaView.Sweep.DataPoints.ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Gets sweep points
        /// </summary>
        /// <returns>
        /// Returns sweep points
        /// </returns>
        /// <remarks>
        /// This command returns the number of points in a sweep.
        /// </remarks>        
        private char[] QueryVnaSweepDataPointsAlt()
        {
            return VnaView.Sweep.DataPoints.ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Gets the current distance start
        /// </summary>
        /// <returns>
        /// Returns the current distance start
        /// </returns>
        /// <remarks>
        /// This command returns current start distance. 
        /// </remarks>         
        private char[] QueryStartDistance()
        {
            return TmUtilities.MKSParseWithAppropDecimalAndTerminator(ViewDist.StartDistance).ToCharArray();
        }

        /// <summary>
        /// Gets the stop distance
        /// </summary>
        /// <returns>
        /// Returns the stop distance
        /// </returns>
        /// <remarks>
        /// This command returns the stop distance
        /// </remarks>
        private char[] QueryStopDistance()
        {
            return TmUtilities.MKSParseWithAppropDecimalAndTerminator(ViewDist.StopDistance).ToCharArray();
        }

        /// <summary>
        /// Returns TdWindowType
        /// </summary>
        /// <returns>
        /// Returns TdWindowType
        ///      RECT
        ///      NSL
        ///      LSL
        ///      MSL
        /// </returns>
        /// <remarks>
        /// This command returns TdWindowType
        /// </remarks>       
        private char[] QueryWindowType()
        {
            string winType;

            switch (ViewDist.WindowType)
            {
                case GuiEnum.TDWindowType.Rectangluar:
                    winType = "RECT";
                    break;
                case GuiEnum.TDWindowType.LowSideLobe:
                    winType = "LSL";
                    break;
                case GuiEnum.TDWindowType.MinSideLobe:
                    winType = "MSL";
                    break;
                default:
                    winType = "NSL";
                    break;
            }
            return winType.ToCharArray();
        }

        /// <summary>
        /// Get propagation velocity
        /// </summary>
        /// <returns>
        /// Returns propagation velocity
        /// </returns>
        /// <remarks>
        /// This command returns propagation velocity.
        /// </remarks>
        private char[] QueryPropVelocity()
        {
            return TmUtilities.MSKParse(ViewDist.PropVelocity, Terminator.TerminatorType.None).ToString().ToCharArray();
        }

        /// <summary>
        /// Sets propagation velocity
        /// </summary>
        /// <param name="d">Program data parameter with velocity as string</param>
        /// <remarks>
        /// This command sets propagation velocity.
        /// </remarks>        
        private void SetPropVelocity(cProgramData d)
        {
            ViewDist.PropVelocity = CommandHelper.ToViewString(d.DataString, Terminator.TerminatorPrefixString[13]);
        }

        /// <summary>
        /// Get cable loss over frequency
        /// </summary>
        /// <returns>
        /// Returns cable loss over frequency
        /// </returns>
        /// <remarks>
        /// This command returns dut cable loss over frequency
        /// </remarks>        
        private char[] QueryCableLoss()
        {
            return TmUtilities.MKSParseWithAppropDecimalAndTerminator(ViewDist.CableLoss).ToCharArray();
        }

        /// <summary>
        /// Gets propagation velocity
        /// </summary>
        /// <returns>
        /// Returns propagation velocity
        /// </returns>
        /// <remarks>
        /// This command returns propagation velocity.
        /// </remarks>        
        private char[] QueryPropVelocityAlt()
        {
            return TmUtilities.MSKParse(ViewDist.PropVelocity, Terminator.TerminatorType.None).ToString().ToCharArray();
        }

        /// <summary>
        /// Sets propagation velocity
        /// </summary>
        /// <param name="d">Program data parameter with velocity as a string</param>
        /// <remarks>
        /// This command sets propagation velocity.
        /// </remarks>
        private void SetPropVelocityAlt(cProgramData d)
        {
            ViewDist.PropVelocity = CommandHelper.ToViewString(d.DataString, Terminator.TerminatorPrefixString[13]);
        }

        /// <summary>
        /// Get cable loss 
        /// </summary>
        /// <returns>
        /// Returns cable loss
        /// </returns>
        /// <remarks>
        /// This remote command returns dut cable loss over frequency.
        /// </remarks>
        private char[] QueryCableLossAlt()
        {
            return TmUtilities.MKSParseWithAppropDecimalAndTerminator(ViewDist.CableLoss).ToCharArray();
        }

        /// <summary>
        /// This command returns dut minimum frequency
        /// </summary>
        /// <returns>
        /// Returns the minimum frequency
        /// </returns>
        /// <remarks>
        /// This common returns dut minimum frequency.
        /// </remarks>
        private char[] QueryCutoffFrequency()
        {
            return TmUtilities.MSKParse(ViewDist.CutoffFrequency, Terminator.TerminatorType.Hz).ToString().ToCharArray();
        }

        /// <summary>
        /// Gets the waveguide loss
        /// </summary>
        /// <returns>
        /// Returns the waveguide loss value
        /// </returns>
        /// <remarks>
        /// This command returns waveguide loss .
        /// </remarks>
        private char[] QueryWaveguideLoss()
        {
            return TmUtilities.MKSParseWithAppropDecimalAndTerminator(ViewDist.WaveguideLoss).ToCharArray();
        }

        /// <summary>
        /// Gets the dut transmission line type
        /// </summary>
        /// <returns>
        /// Returns the dut transmission line type
        /// </returns>
        /// <remarks>
        /// This common returns dut transmission line type.
        /// </remarks>
        private char[] QueryDutLineType()
        {
            return CommandHelper.ToQueryForm(ViewDist.DutLineType);
        }

        /// <summary>
        /// Query distance measurement unit
        /// </summary>
        /// <returns>
        /// Returns distance measurement unit
        /// </returns>
        /// <remarks>
        /// This command returns the current distance unit.        
        /// </remarks> 
        private char[] QueryDistanceUnit()
        {
            return CommandHelper.ToQueryForm(ViewDist.DistanceUnit);
        }

        /// <summary>
        /// Returns frequency start 
        /// </summary>
        /// <returns>
        /// Returns frequency Start
        /// </returns>
        /// <remarks>
        /// This common returns frequency start.
        /// </remarks>
        private char[] QueryStartFrequency()
        {
            return TmUtilities.MSKParse(ViewFreq.StartFrequency, freqTerminator).ToString().ToCharArray();
        }

        /// <summary>
        /// Returns frequency stop 
        /// </summary>
        /// <returns>
        /// Returns frequency stop 
        /// </returns>
        /// <remarks>
        /// This common returns frequency stop.
        /// </remarks>        
        private char[] QueryStopFrequency()
        {
            return TmUtilities.MSKParse(ViewFreq.StopFrequency, freqTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Gets centre frequency
        /// </summary>
        /// <returns>
        /// Returns Centre frequency
        /// </returns>
        /// <remarks>
        /// This command returns centre frequency.
        /// </remarks>
        private char[] QueryCenterFrequency()
        {
            return TmUtilities.MSKParse(ViewFreq.CenterFrequency, freqTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Gets frequency span 
        /// </summary>
        /// <returns>
        /// Returns frequency span
        /// </returns>
        /// <remarks>
        /// This command returns frequency span .
        /// </remarks>
        private char[] QuerySpanFrequency()
        {
            return TmUtilities.MSKParse(ViewFreq.SpanFrequency, freqTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Gets the cable index
        /// </summary>
        /// <returns>
        /// Returns the cable index
        /// </returns>
        /// <remarks>
        /// This command returns Index of the Cable.
        /// </remarks>
        private char[] QueryCableNameIndex()
        {
            return ViewDist.CableNameIndex.ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Sets the cable index 
        /// </summary>
        /// <param name="d">Index of the cable</param>
        /// <remarks>
        /// This command sets the index of the cable.
        /// </remarks>
        private void SetCableIndex(cProgramData d)
        {
            ViewDist.SetCableIndex(Convert.ToInt32(d.DataString));
        }

        /// <summary>
        /// Gets all the list of Cables.
        /// </summary>
        /// <returns>
        /// Returns all the list of cables.
        /// </returns>
        /// <remarks>
        /// This command returns the list of cables names.
        /// </remarks>        
        private static char[] QueryCableNameList()
        {
            var cnames = CableList.Instance.CableNameList;
            string cname = string.Empty;
            foreach (var n in cnames)
            {
                cname += @"""" + n + @"""" + ", ";
            }
            if (!string.IsNullOrEmpty(cname))
                cname = cname.Remove(cname.Length - ", ".Length, ", ".Length);
            return cname.ToCharArray();
        }

        /// <summary>
        /// Gets the cable name
        /// </summary>
        /// <returns>
        /// Returns dut cable name
        /// </returns>
        /// <remarks>
        /// This command returns dut cable name.
        /// </remarks>
        private char[] QueryCableName()
        {
            return ('\"' + ViewDist.CableName + '\"').ToCharArray();
        }

        /// <summary>
        /// Retrieve trace format
        /// </summary>
        /// <returns>
        /// Returns trace format
        /// </returns>
        /// <remarks>
        /// This command retrieves trace format
        /// </remarks>
        private char[] QueryTraceType()
        {
            return CommandHelper.ToQueryForm(ViewActiveTrace.TraceType);
        }

        /// <summary>
        /// Gets number of displayed traces
        /// </summary>
        /// <returns>
        /// Returns the number of displayed traces
        /// </returns>
        /// <remarks>
        /// This command returns the number of displayed traces.
        /// </remarks>       
        private char[] QueryDisplayTraceCountMode()
        {
            return VnaView.LiveTraces.NumOfDisplayTraces == 2 ? "DUAL".ToCharArray() : "SING".ToCharArray();
        }

        /// <summary>
        /// Gets the number of traces
        /// </summary>
        /// <returns>
        /// Returns the traces count
        /// </returns>
        /// <remarks>
        /// This command reports the number of traces that are currently displayed on the analyzer.
        /// </remarks>
        private char[] QueryDisplayTraceCount()
        {
            return VnaView.LiveTraces.NumOfDisplayTraces.ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Gets the current active trace number
        /// </summary>
        /// <returns>
        /// Active trace number
        /// </returns>
        /// <remarks>
        /// This command returns the active trace number.
        /// </remarks>
        private char[] QueryActiveTraceNumberOneBased()
        {
            return ((int)VnaView.LiveTraces.ActiveTraceNumber + 1).ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Gets trace modify type
        /// </summary>
        /// <returns>
        /// Returns the trace modify type
        /// </returns>
        /// <remarks>
        /// This command modifies current trace.
        /// </remarks>        
        private static char[] QueryFixedOne()
        {
            return "1".ToCharArray();
        }

        /// <summary>
        /// Gets Process Type
        /// </summary>
        /// <returns>
        /// Returns the process type
        /// </returns>
        /// <remarks>
        /// This command returns process type
        /// </remarks>        
        private static char[] QueryFixedOneAlt()
        {
            return "1".ToCharArray();
        }

        /// <summary>
        /// Gets the Average Apature
        /// </summary>
        /// <returns>
        /// retuns the avarage apature
        /// </returns>
        /// <remarks>
        /// This command returns amplitude collection average aperture
        /// </remarks>         
        private static char[] QueryFixedOneAltTwo()
        {
            return "1".ToCharArray();
        }

        /// <summary>
        /// Gets Sweep averaging
        /// </summary>
        /// <returns>
        /// Returns sweep averaging
        /// </returns>
        /// <remarks>
        /// This command returns the number of averaging sweep.
        /// </remarks>
        private char[] QuerySweepAveraging()
        {
            return ViewSweep.SweepAveraging.ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Restarts the sweep
        /// </summary>
        /// <remarks>
        /// This command restarts the sweep.
        /// </remarks>        
        private void RestartSweep()
        {
            ViewSweep.RestartSweep();
        }

        /// <summary>
        /// Get sweep averaging status.
        /// </summary>
        /// <returns>
        /// Returns the sweep averaging status. ON or OFF
        /// </returns>
        /// <remarks>
        /// This command returns the current averaging status. 
        /// </remarks>        
        private char[] QueryAveragingStatus()
        {
            return ViewSweep.AveragingStatus == CoreGuiEnum.OnOffStatus.On ? "1".ToCharArray() : "0".ToCharArray();
        }

        /// <summary>
        /// Gets sweep averaging count
        /// </summary>
        /// <returns>
        /// Returns the sweep averaging coun
        /// </returns>
        /// <remarks>
        /// This command returns the number of averaging sweeps.
        /// </remarks>        
        private char[] QueryAveragingCount()
        {
            return ViewSweep.AveragingCount.ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Query power calibration status
        /// </summary>
        /// <returns>
        /// Returns the power calibration status 
        /// </returns>
        /// <remarks>
        /// This command returns state of power calibration process. 
        /// </remarks>
        private char[] QueryPowerCalStatus()
        {
            return ((int)ViewDiagnostics.PowerCal.GetCalStatus()).ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Aborts power calibration 
        /// </summary>
        /// <remarks>
        /// This command aborts power calibration .
        /// </remarks>        
        private void AbortPowerCal()
        {
            ViewDiagnostics.PowerCal.AbortCalibration();
        }

        /// <summary>
        /// Erases power calibration.
        /// </summary>
        /// <remarks>
        /// This command erases power calibration .
        /// </remarks>        
        private void ErasePowerCal()
        {
            ViewDiagnostics.PowerCal.EraseCalibration();
        }

        /// <summary>
        /// Get power calibration step
        /// </summary>
        /// <returns>
        /// Returns the power calibration step
        /// </returns>
        /// <remarks>
        /// This command returns the power calibration step. 
        /// </remarks>
        private char[] QueryPowerCalStep()
        {
            return ViewDiagnostics.PowerCal.GetPowerCalStep().ToString(CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Get OSL Characterization Data   
        /// </summary>
        /// <returns>
        /// Returns the OSL Characterization Data.
        /// </returns>
        /// <remarks>
        /// This command returns the OSL Characterization Data.
        /// </remarks>
        private char[] QueryOslCharacterizationData()
        {
            ViewSystemControl.Debug.QueryOSLCharacterization();
            ICharacterization currentCharacterization = ViewSystemControl.Debug.OSLCharacterization;
            string reply;
            reply = currentCharacterization.TimeStamp.ToString();
            reply += "," + currentCharacterization.MainBoardTemperature;
            reply += "," + currentCharacterization.OptionBoardTemperature;
            reply += ";" + currentCharacterization.Frequencies[0];
            for (var i = 1; i < currentCharacterization.Frequencies.Count; i++)
            {
                reply += "," + currentCharacterization.Frequencies[i];
            }
            reply += ";" + currentCharacterization.Open[0].Real + "," + currentCharacterization.Open[0].Imag;
            for (var i = 1; i < currentCharacterization.Open.Count; i++)
            {
                reply += "," + currentCharacterization.Open[i].Real + "," + currentCharacterization.Open[i].Imag;
            }
            reply += ";" + currentCharacterization.Short[0].Real + "," + currentCharacterization.Short[0].Imag;
            for (var i = 1; i < currentCharacterization.Short.Count; i++)
            {
                reply += "," + currentCharacterization.Short[i].Real + "," + currentCharacterization.Short[i].Imag;
            }
            reply += ";" + currentCharacterization.Load[0].Real + "," + currentCharacterization.Load[0].Imag;
            for (var i = 1; i < currentCharacterization.Load.Count; i++)
            {
                reply += "," + currentCharacterization.Load[i].Real + "," + currentCharacterization.Load[i].Imag;
            }
            return reply.ToCharArray();
        }

        /// <summary>
        /// Get option board detector cal data   
        /// </summary>
        /// <returns>
        /// Returns the detector cal data.
        /// </returns>
        /// <remarks>
        /// This command returns the option board detector cal data.
        /// </remarks>
        private char[] QueryDetectorCalData()
        {
            ViewSystemControl.Debug.QueryDetectorCal();
            List<OptionBoardDetectorCalStruct> detCalData = ViewSystemControl.Debug.DectectorCalData;
            string reply = detCalData[0].Index + "," + detCalData[0].Frequency + "," + detCalData[0].PowerLevel1 + "," +
                          detCalData[0].PowerLevel2 + "," + detCalData[0].PowerLevel3 + "," + detCalData[0].PowerLevel4 + "," +
                          detCalData[0].PowerLevel5;
            for (var i = 1; i < detCalData.Count; i++)
            {
                reply += ";" + detCalData[i].Index + "," + detCalData[i].Frequency + "," + detCalData[i].PowerLevel1 + "," +
                        detCalData[i].PowerLevel2 + "," + detCalData[i].PowerLevel3 + "," + detCalData[i].PowerLevel4 + "," +
                        detCalData[i].PowerLevel5;
            }
            return reply.ToCharArray();
        }


        /// <summary>
        /// Read the current valid flag of the characterization data as stored  
        /// in the Main board EEProm
        /// </summary>
        /// <returns> 1 if Characterization data is valid; else 0 </returns>
        /// <remarks>
        /// This command reads the current valid flag of the characterization data 
        /// as stored in the Main board EEProm
        /// </remarks>
        private char[] QueryOslCharacterizationValid()
        {
            ViewSystemControl.Debug.QueryOSLCharacterization();
            if (ViewSystemControl.Debug.IsOSLCharacterizationValid == false)
                return "0".ToCharArray();
            return "1".ToCharArray();
        }


        /// <summary>
        /// Read the current valid flag of the detector cal data as stored  
        /// in the option board EEProm
        /// </summary>
        /// <returns> 1 if detector cal data is valid; else 0 </returns>
        /// <remarks>
        /// This command reads the current valid flag of the detector cal data 
        /// as stored in the option board EEProm
        /// </remarks>
        private char[] QueryDetectorCalValid()
        {
            ViewSystemControl.Debug.QueryDetectorCal();
            if (ViewSystemControl.Debug.IsDetectorCalValid == false)
                return "0".ToCharArray();
            return "1".ToCharArray();
        }


        /// <summary>
        /// Gets the ready status of the user calibration
        /// </summary>
        /// <returns>
        /// NOT_READY_CANCELLED_FAIL_ABORTED_OR_CLEAR
        ///	READY
        /// </returns>
        /// <remarks>
        /// This command returns an indication if the UserCal is ready to be saved.
        /// </remarks>
        private char[] QueryReadyCalStatus()
        {
            return CommandHelper.ToQueryForm(VnaView.RFCal.ReadyCalStatus);
        }


        /// <summary>
        /// Checks Enabled/Disables Status of Factory Frequency Sweep
        /// </summary>
        /// <returns>
        /// Returns the Factory Frequency Sweep Status
        /// </returns>
        /// <remarks>
        /// This command Checks the state of Factory Frequency Sweep.
        /// </remarks>
        private char[] QueryFactoryFreqSweepEnabled()
        {
            return CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(ViewDiagnostics.FactoryFreqSweepEnabled);
        }

        /// <summary>
        /// Fetches Frequency Sweep data
        /// </summary>
        /// <returns>
        /// Returns the Frequency Sweep data
        /// </returns>
        /// <remarks>
        /// This command Fetches the Frequency Sweep data in Hertz.
        /// </remarks>
        private char[] QueryFrequencySweepList()
        {

            var sweepList = new StringBuilder();
            foreach (double _f in ViewDiagnostics.FrequencySweepList)
            {
                double f = _f;
                sweepList.Append(Convert.ToInt64(f).ToString(CultureInfo.InvariantCulture) + ",");
            }
            var returnVal = sweepList.ToString();
            if (!string.IsNullOrEmpty(returnVal))
                returnVal = returnVal.Remove(returnVal.Length - 1, 1);

            return AddHeaderToFormattedData(returnVal).ToCharArray();
        }

        /// <summary>
        /// Checks Enabled/Disables status of Discrete Frequency Sweep
        /// </summary>
        /// <returns>
        /// Returns the Discrete Frequency Sweep Status
        /// </returns>
        /// <remarks>
        /// This command Checks the state of Discrete Frequency Sweep.
        /// </remarks>
        private char[] QueryDiscreteFreqSweepEnabled()
        {
            return CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(ViewDiagnostics.DiscreteFreqSweepEnabled);
        }

        /// <summary>
        /// Gets Active Traces s Zero Based
        /// </summary>
        /// <returns>
        /// Returns the Active Traces s Zero Based
        /// </returns>
        /// <remarks>
        /// This command Gets Active Traces s Zero Based.
        /// </remarks>
        private char[] QueryActiveTraceIndex()
        {
            return ((int)VnaView.LiveTraces.ActiveTraceNumber).ToString().ToCharArray();
        }

        /// <summary>
        /// Gets Active Traces One Based
        /// </summary>
        /// <returns>
        /// Returns the Active Traces One Based
        /// </returns>
        /// <remarks>
        /// This command Gets Active Traces One Based.
        /// </remarks>
        private char[] QueryActiveTraceNumber()
        {
            return ((int)VnaView.LiveTraces.ActiveTraceNumber + 1).ToString().ToCharArray();
        }
        /// <summary>
        /// Gets state of Reference Plane Extensions
        /// </summary>
        /// <returns>
        /// Returns state of Reference Plane Extensions
        /// </returns>
        /// <remarks>
        /// This remote command gets state of Reference Plane Extensions.
        /// </remarks>
        private char[] QueryReferencePlaneStatus()
        {
            return CommonApp.SCPI.Commands.CommandHelper.ToQueryForm(ReferencePlaneView.GetOnOffStatus());
        }
        /// <summary>
        /// Retrieves Real World Power Level
        /// </summary>
        /// <returns>
        /// Returns the sweep power
        /// </returns>
        /// <remarks>
        /// This command Returns Real World Power Level.
        /// </remarks>
        private char[] QuerySourcePower()
        {
            return CommandHelper.ToQueryForm(ViewSweep.SourcePower);
        }

        /// <summary>
        /// Gets the source of the frequency reference
        /// </summary>
        /// <returns>
        /// Returns Data
        /// </returns>
        /// <remarks>
        /// This command gets the frequency reference source, internal or external
        /// </remarks>
        private char[] QueryExtFreqReferenceSource()
        {
            string result = VnaView.ExternalReference.ExtFreqReferencePresent ? "EXT" : "INT";
            return result.ToCharArray();
        }
        #endregion ----------------------------- NON-SCPI functions-----------------------------
    }
}
