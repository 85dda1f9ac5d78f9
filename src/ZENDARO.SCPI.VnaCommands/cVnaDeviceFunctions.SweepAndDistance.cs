/*
 * Implements the SCPI sweep and distance-transform commands for the VNA device functions. Each
 * public handler is tagged with cCommandString and builds a CommandWithParam, or a bare
 * QueryCommand, then hands the message unit to Run. The query delegate formats the current view
 * value as characters. The import delegates are keyed by parameter data type, and they check the
 * received data and write it into the view. A local status, passed by ref to Run and captured by
 * the delegates, carries errors: the check helpers set ExecutionError, and the delegates write to
 * the view only while status is still None. Sweep settings go through ViewSweep, which picks the
 * VVM or VNA sweep from the active application.
 */
using System;
using System.Collections.Generic;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.VnaGui.View;
using System.Globalization;
using ZENDARO.Core.View;
using ZENDARO.Common.Utilities;
using ZENDARO.Vna.View.VVM;
using ZENDARO.Common;

namespace ZENDARO.VnaApp.SCPI
{
    /// <summary>
    /// Defines and implements the required SCPI functions for VNA application.
    /// </summary>
    public partial class cVnaDeviceFunctions
    {
        #region Sweep Commands
        /// <summary>
        /// SCPI Function to set the IF bandwidth.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <param name="allowableIFBWs"></param>
        /// <returns></returns>
        private cParser.eStatus SetSweepIfBandwidth(cProgramMessageUnit messageUnit, List<GuiEnum.IFBWEnum> allowableIFBWs)
        {
            // status is captured by the import delegate and also passed by ref to Run, so both
            // work on one variable. An error set during the terminator check is seen by Run, and
            // the delegate's own check against None keeps a rejected value out of the view.
            cParser.eStatus status = cParser.eStatus.None;
            // The query reads the stored IFBW string of the active application's sweep, parses it
            // with freqTerminator and returns the number as text.
            CommandWithParam commandWithParam = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        TmUtilities.MSKParse(ViewSweep.IFBW, freqTerminator).ToString().ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>() 
                {
                    new ParameterHandler()
                    {
                        // Only DecimalNumeric data has a handler here, so no other parameter type
                        // has an import delegate for this command.
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler>() 
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    {
                                        // CheckForFreqTerminator checks the unit of the received
                                        // number and may set status, which the next line tests
                                        // before anything is parsed.
                                        string dataString = CheckForFreqTerminator(d, ref status);
                                        if(status == cParser.eStatus.None)
                                        {
                                            // The number and its unit are joined into a view
                                            // string, parsed to a double with freqTerminator, and
                                            // then passed to ToNearestIFBWValue, which picks a
                                            // value using allowableIFBWs. The picked value, not
                                            // the request, is formatted back to a string and
                                            // stored, so a later query returns that value.
                                            double requestedIfbw = TmUtilities.MSKParse(CommandHelper.ToViewString(d.DataString, dataString), freqTerminator);
                                            double allowable = GuiEnum.ToNearestIFBWValue(requestedIfbw, allowableIFBWs);
                                            ViewSweep.IFBW = TmUtilities.Format(allowable, freqTerminator);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
            // Run receives the message unit and the shared status, and its return value is the
            // result of the whole command.
            return commandWithParam.Run(messageUnit, ref status);
        }

        /// <summary>
        /// SCPI Function to set the sweep type: Continuous, Single, External
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString("[:SENSe]:SWEep:TYPE","CAA|Vna")]
        public cParser.eStatus SENSeSWEepTYPE(cProgramMessageUnit messageUnit)
        {
            // Same status pattern as the IFBW setter: CheckForSweepType reports an unrecognised
            // mnemonic through status, and the sweep type is assigned only while status is None.
            cParser.eStatus status = cParser.eStatus.None;
            CommandWithParam commandWithParam = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => CommandHelper.ToQueryForm(ViewSweep.SweepType)
                },
                ParameterHandlers = new List<ParameterHandler>() 
                {
                    new ParameterHandler()
                    {
                        // The sweep type arrives as Character data, that is, a mnemonic such as
                        // CONT or SING, not a number.
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler>() 
                        {
                            {
                                cProgramData.eType.Character, new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    {
                                        GuiEnum.SweepType sweepType = CheckForSweepType(d, ref status);
                                        if(status == cParser.eStatus.None)
                                        {
                                            ViewSweep.SweepType = sweepType;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
            return commandWithParam.Run(messageUnit, ref status);
        }

        /// <summary>
        /// SCPI Function to query the sweep points.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString("[:SENSe]:SWEep:POINts", "CAA")]
        public cParser.eStatus SweepPointsCaa(cProgramMessageUnit messageUnit)
        {
            // Registered under the CAA tag alone, this path has only a QueryCommand with no
            // parameter handlers. SweepPoints below shares the same SCPI path under the Vna tag
            // and also accepts a value.
            cParser.eStatus status = cParser.eStatus.None;
            // DataPoints is read from VnaView.Sweep directly, not through ViewSweep, and is
            // formatted with the invariant culture so the digits do not depend on the current
            // culture.
            QueryCommand queryCommand = new QueryCommand()
            {
                QueryDelegate = () => VnaView.Sweep.DataPoints.ToString(CultureInfo.InvariantCulture).ToCharArray()
            };
            return queryCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// SCPI Function to set the sweep points.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString("[:SENSe]:SWEep:POINts","Vna")]
        public cParser.eStatus SweepPoints(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // Both the query and the import address VnaView.Sweep, even when VVM is the active
            // application, unlike the IFBW and sweep-type handlers.
            CommandWithParam commandWithParam = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () => VnaView.Sweep.DataPoints.ToString(CultureInfo.InvariantCulture).ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>() 
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler>() 
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    {
                                        // ToInt converts the received text and may set status, and
                                        // the point count is written only when status stays None.
                                        int dataPoints = CommandHelper.ToInt(d.DataString, ref status);
                                        if (status == cParser.eStatus.None)
                                        {
                                            VnaView.Sweep.DataPoints = dataPoints;
                                        } 
                                    }
                                }
                            }
                        }
                    }
                }
            };
            return commandWithParam.Run(messageUnit, ref status);
        }
        #endregion Sweep Commands

        #region SCPI Functions
        /// <summary>
        /// Function to check if a data is "HIGH" / "LOW".
        /// </summary>
        /// <param name="data"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        private bool CheckForHighLowInput(string data, ref cParser.eStatus status)
        {
            // false is the fallback result. On unmatched input it is returned together with
            // ExecutionError, so callers must look at status and not only at the value.
            bool value = false;
            // Matching ignores letter case, so "high", "High" and "HIGH" all give true, and "low"
            // gives false.
            switch (data.ToUpper())
            {
                case "HIGH":
                    value = true;
                    break;
                case "LOW":
                    value = false;
                    break;
                default:
                    status = cParser.eStatus.ExecutionError;
                    break;            
            }
            return value;
        }

        /// <summary>
        /// Function to Verify given Sweep type.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        private GuiEnum.SweepType CheckForSweepType(cProgramData data, ref cParser.eStatus status)
        {
            // Continuous is only a placeholder for unrecognised input, returned together with
            // ExecutionError. SENSeSWEepTYPE checks status and so never applies it in that case.
            GuiEnum.SweepType sweepType = GuiEnum.SweepType.Continuous;
            // Both the full and the short mnemonic of each type are accepted in any letter case,
            // e.g. "ext" or "External" both map to ExternalTrigger.
            switch (data.DataString.ToUpper())
            {
                case "CONTINUOUS":
                case "CONT":
                    sweepType = GuiEnum.SweepType.Continuous;
                    break;
                case "SINGLE":
                case "SING":
                    sweepType = GuiEnum.SweepType.Single;
                    break;
                case "EXTERNAL":
                case "EXT":
                    sweepType = GuiEnum.SweepType.ExternalTrigger;
                    break;
                default:
                    status = cParser.eStatus.ExecutionError;
                    break;
            }
            return sweepType;
        }

        /// <summary>
        /// Function to check for the data suffix.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="status"></param>
        private void CheckForDataSuffix(cProgramData data, ref cParser.eStatus status)
        {
            // Any suffix other than the empty string is an execution error. Otherwise status is
            // left as it was, so an error set earlier is not cleared.
            if (data.DataSuffix != "")
            {
                status = cParser.eStatus.ExecutionError;
            }
        }
        #endregion SCPI Functions

        /// <summary>
        /// Sweep of the active application: the VVM sweep when VVM is active, else the VNA sweep.
        /// </summary>
        private ISweep ViewSweep
        {
            get
            {
                // This is evaluated on every access, so the query and import delegates pick the
                // sweep of whichever application is active when they run. Any application type
                // other than VVM uses the VNA sweep.
                if (SystemView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplication.ApplicationType != CoreGuiEnum.ApplicationEnum.VVM)
                {
                    return VnaView.Sweep;
                }
                return VVMView.Sweep;
            }
        }

        #region Distance Commands
        /// <summary>
        /// Function to set the start distance.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate:TRANsform:DISTance:STARt", "CAA|Vna")]
        public cParser.eStatus CALCulateTRANsformDISTanceSTARt(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // The query turns the stored start distance into text with a suitable number of
            // decimals and a unit terminator, using MKSParseWithAppropDecimalAndTerminator.
            CommandWithParam commandWithParam = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        TmUtilities.MKSParseWithAppropDecimalAndTerminator(ViewDist.StartDistance).ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>() 
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler>() 
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    {
                                        // CheckForDistUnit returns the distance with its checked
                                        // unit as a string and may set status. The start distance
                                        // is replaced by that string only when status is still
                                        // None.
                                        string distUnit = CheckForDistUnit(d, ref status);
                                        if(status == cParser.eStatus.None)
                                        {
                                            ViewDist.StartDistance = distUnit;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
            return commandWithParam.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Function to set the stop distance.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate:TRANsform:DISTance:STOP", "CAA|Vna")]
        public cParser.eStatus CALCulateTRANsformDISTanceSTOP(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // Mirrors the start-distance handler but reads and writes StopDistance. No comparison
            // between start and stop distance is made here.
            CommandWithParam commandWithParam = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        TmUtilities.MKSParseWithAppropDecimalAndTerminator(ViewDist.StopDistance).ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>() 
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler>() 
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    {
                                        string distUnit = CheckForDistUnit(d, ref status);
                                        if(status == cParser.eStatus.None)
                                        {
                                            ViewDist.StopDistance = distUnit;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            return commandWithParam.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Function to set the window type.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate:TRANsform:DISTance:WINDow", "CAA|Vna")]
        public cParser.eStatus CALCulateTRANsformDISTanceWINDow(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            CommandWithParam commandWithParam = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        string strWindowType;
                        // Each window type maps to its mnemonic, and any value not listed in the
                        // cases, including values outside the named members, is reported as NSL.
                        switch(ViewDist.WindowType)
                        {
                            case GuiEnum.TDWindowType.Rectangluar:
                                strWindowType = "RECT";
                                break;    
                            case GuiEnum.TDWindowType.LowSideLobe:
                                strWindowType = "LSL";
                                break;
                            case GuiEnum.TDWindowType.MinSideLobe:
                                strWindowType = "MSL";
                                break;
                            default:
                                strWindowType = "NSL";
                                break;
                        }
                        return strWindowType.ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler>() 
                {
                    new ParameterHandler()
                    {
                        // The setter accepts only Character data and relies on CheckForWindowType
                        // to map the mnemonic and to flag an unknown one through status.
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler>() 
                        {
                            {
                                cProgramData.eType.Character, new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    {
                                        GuiEnum.TDWindowType windowType = CheckForWindowType(d, ref status);
                                        if(status == cParser.eStatus.None)
                                        {
                                            ViewDist.WindowType = windowType;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
            return commandWithParam.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Function to set the propagation velocity.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate:TRANsform:DISTance:PVELocity", "CAA|Vna")]
        public cParser.eStatus CALCulateTRANsformDISTancePVELocity(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // The query parses the stored propagation velocity with the PERC terminator and
            // returns the plain number as text.
            CommandWithParam commandWithParam = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        TmUtilities.MSKParse(ViewDist.PropVelocity, Terminator.TerminatorType.PERC).ToString().ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>() 
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler>() 
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    {   
                                        // The received number is combined with the terminator
                                        // prefix string at index 13 and stored as the view string.
                                        // No check helper is called here, so this delegate leaves
                                        // status at None and writes whenever DecimalNumeric data
                                        // arrives.
                                        ViewDist.PropVelocity = CommandHelper.ToViewString(
                                            d.DataString, 
                                            Terminator.TerminatorPrefixString[13]);
                                    }
                                }
                            }
                        }
                    }
                }
            };
            return commandWithParam.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Function to set the cable loss.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate:TRANsform:DISTance:CABLoss", "CAA|Vna")]
        public cParser.eStatus CALCulateTRANsformDISTanceCABLoss(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // The query formats the stored cable loss the same way as the distances, with a
            // suitable number of decimals and a unit terminator.
            CommandWithParam commandWithParam = new CommandWithParam()
            {
                QueryHandler = new QueryCommand()
                {
                    QueryDelegate = () =>
                        TmUtilities.MKSParseWithAppropDecimalAndTerminator(ViewDist.CableLoss).ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>() 
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType,TypeHandler>() 
                        {
                            {
                                cProgramData.eType.DecimalNumeric, new TypeHandler()
                                {
                                    ImportDelegate = (d) => 
                                    {   
                                        // CheckForDistLossUnit checks the loss unit and may set
                                        // status. The string it returns is stored as the cable
                                        // loss only while status is None.
                                        string loss = CheckForDistLossUnit(d, ref status);
                                        if(status == cParser.eStatus.None)
                                        {
                                            ViewDist.CableLoss = loss;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
            return commandWithParam.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Function to set the reference velocity.
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":SOURce:CORRection:RVELocity", "CAA|Vna")]
        public cParser.eStatus SOURceCORRectionRVELocity(cProgramMessageUnit messageUnit)
        {
            // The reference-velocity path reuses the propagation-velocity handler, so both SCPI
            // commands read and write the same ViewDist.PropVelocity value and give identical
            // query replies.
            return CALCulateTRANsformDISTancePVELocity(messageUnit);
        }
        #endregion Distance Commands
    }
}
