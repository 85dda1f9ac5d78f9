/*
 * Maps the SCPI commands for distance-to-fault settings and a start-frequency command onto the
 * distance and frequency views. Each command method builds either a CommandWithParam, with a query
 * delegate that formats a view value and import delegates that validate and store an argument, or
 * a plain QueryCommand that only reads. The import delegates write into the method's local status,
 * and Run receives that same variable by ref, so a parse error raised inside a lambda reaches the
 * caller. The private helpers turn the argument's suffix into a TerminatorType and prefix, fall
 * back to the unit currently chosen in ViewDist.DistanceUnit, and convert between feet and meters
 * when the suffix and the active unit differ.
 */
using System;
using System.Collections.Generic;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.Common;
using ZENDARO.Common.Utilities;
using ZENDARO.VnaGui.View;
using ZENDARO.SysServices;
using static ZENDARO.VnaGui.View.GuiEnum;
using System.Globalization;
using TerminatorType = ZENDARO.Common.Terminator.TerminatorType;
using TerminatorPrefix = ZENDARO.Common.Terminator.TerminatorPrefix;
using DistanceUnit = ZENDARO.SysServices.SSEnum.DistanceUnit;

namespace ZENDARO.VnaApp.SCPI
{
    /// <summary>
    /// This class includes the device specific functions
    /// </summary>
    public partial class cVnaDeviceFunctions
    {
        #region :SOURce:CORRection:RVELocity commands

        /// <summary>
        /// This method sets or returns the cable loss in the current measurement class. 
        /// :SOURce:CORRection:RVELocity:CABLoss
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":SOURce:CORRection:RVELocity:CABLoss", "CAA|Vna")]
        public cParser.eStatus SOURceCORRectionRVELocityCABLoss(cProgramMessageUnit messageUnit)
        {
            // The import lambda captures this local and Run takes it by ref, so both share one
            // status for the whole command.
            cParser.eStatus status = cParser.eStatus.None;
            // A command with no argument goes to the query handler; a decimal argument goes to the
            // DecimalNumeric type handler.
            var testCommand = new CommandWithParam
            {

                ///Sets or returns the cable loss in the current measurement class
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => ViewDist.CableLoss.MKSParseWithAppropDecimalAndTerminator().ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // Only decimal numeric data is mapped, so any other argument type gets no
                        // import handler here.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                               cProgramData.eType.DecimalNumeric,
                               new TypeHandler
                               {
                                    ImportDelegate = d =>
                                    {
                                        // CheckForDistLossUnit returns the value converted to the
                                        // active loss unit, or the raw data string if the suffix
                                        // was rejected.
                                        string tempDist = CheckForDistLossUnit(d, ref status);
                                        // The view is written only when the suffix was accepted;
                                        // on error the cable loss keeps its old value.
                                        if (status == cParser.eStatus.None)
                                            ViewDist.CableLoss = tempDist;
                                    }
                               }
                            }
                        }
                    }
                }
            };
            // The returned status covers both the parser's outcome and any ExecutionError set
            // inside the import lambda.
            return testCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Select parameters for auxiliary propagation velocity calculation
        /// This method sets or returns the cut-off frequency of the waveguide.
        /// :SOURce:CORRection:RVELocity:FCUToff
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":SOURce:CORRection:RVELocity:FCUToff", "CAA|Vna")]
        public cParser.eStatus SOURceCORRectionRVELocityFCUToff(cProgramMessageUnit messageUnit)
        {
            // Shared by the import lambda and Run, as in the cable loss command.
            cParser.eStatus status = cParser.eStatus.None;
            var testCommand = new CommandWithParam
            {

                ///Sets or returns the cut-off frequency
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () =>   ViewDist.CutoffFrequency.MSKParse(TerminatorType.Hz).ToString().ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // Only a decimal numeric argument is accepted for the cut-off frequency.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                               cProgramData.eType.DecimalNumeric,
                               new TypeHandler
                               {
                                    ImportDelegate = d =>
                                    {
                                        // CheckForFreqTerminator reports through status; its
                                        // result is only used when status stays None.
                                        string freqTerm = CheckForFreqTerminator(d, ref status);
                                        if (status == cParser.eStatus.None)
                                            ViewDist.CutoffFrequency = CommandHelper.ToViewString(d.DataString, freqTerm);

                                    }
                               }
                            }
                        }
                    }
                }
            };
            // Errors set by the frequency suffix check come back through the returned status.
            return testCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Sets or returns the waveguide loss
        /// :SOURce:CORRection:RVELocity:WGLoss
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":SOURce:CORRection:RVELocity:WGLoss", "CAA|Vna")]
        public cParser.eStatus SOURceCORRectionRVELocityWGLoss(cProgramMessageUnit messageUnit)
        {
            // Shared by the import lambda and Run so a rejected loss suffix reaches the caller.
            cParser.eStatus status = cParser.eStatus.None;
            var testCommand = new CommandWithParam
            {

                ///Sets or returns the  waveguide loss for a rectangular waveguide, due to frictional resistance along the waveguide walls.
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => ViewDist.WaveguideLoss.MKSParseWithAppropDecimalAndTerminator().ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // The waveguide loss takes a decimal argument and goes through the same
                        // loss-unit handling as the cable loss.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                               cProgramData.eType.DecimalNumeric,
                               new TypeHandler
                               {
                                    ImportDelegate = d =>
                                    {
                                        // With no suffix the value is taken in the active loss
                                        // unit; dB/ft or dB/m is converted when it differs from
                                        // that unit.
                                        string tempDist = CheckForDistLossUnit(d, ref status);
                                        // A rejected suffix leaves the waveguide loss unchanged.
                                        if (status == cParser.eStatus.None)
                                            ViewDist.WaveguideLoss = tempDist;

                                    }
                               }
                            }
                        }
                    }
                }
            };
            // Returns the combined parser and import status.
            return testCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        /// This method sets the type of media for calculating the auxiliary default propagation velocity.
        /// :SOURce:CORRection:RVELocity:MEDium
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":SOURce:CORRection:RVELocity:MEDium", "CAA|Vna")]
        public cParser.eStatus SOURceCORRectionRVELocityMEDium(cProgramMessageUnit messageUnit)
        {
            // Shared with the import lambda so an unknown medium name is reported by Run.
            cParser.eStatus status = cParser.eStatus.None;
            // The query returns the current line type in its SCPI query form; setting it needs a
            // string argument.
            var testCommand = new CommandWithParam
            {

                ///This settings is only used when the auxiliary default propagation velocity option has 
                ///been selected in the Property Velocity dialog box. 
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => CommandHelper.ToQueryForm(ViewDist.DutLineType)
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
                                    ImportDelegate = d =>
                                    {
                                        // Only a STRING argument is handled; ToLineType reports an
                                        // unknown medium through status, and the line type stays.
                                        var lineType = CommandHelper.ToLineType(d.DataString , ref status);
                                        // Assigning only on None keeps an unknown medium from
                                        // overwriting the current line type.
                                        if (status == cParser.eStatus.None)
                                            ViewDist.DutLineType = lineType;
                                      
                                    }
                               }
                            }
                        }
                    }
                }
            };
            // Returns the status, including any error set by ToLineType.
            return testCommand.Run(messageUnit, ref status);

        }
        #endregion

        #region :CALCulate:TRANsform:DISTance commands

        /// <summary>
        /// This method sets and returns the unit with which distance values are displayed (feet or meters) on the Y-axis.
        /// :CALCulate:TRANsform:DISTance:UNIT
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate:TRANsform:DISTance:UNIT", "CAA|Vna")]
        public cParser.eStatus CALCulateTRANsformDISTanceUNIT(cProgramMessageUnit messageUnit)
        {
            // Shared with the import lambda so an unknown unit name is reported by Run.
            cParser.eStatus status = cParser.eStatus.None;
            var testCommand = new CommandWithParam
            {

                /// <summary>
                /// :CALCulate:TRANsform:DISTance:UNIT returns FEET | METers
                /// </summary>
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => CommandHelper.ToQueryForm(ViewDist.DistanceUnit)
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // Only a string argument is handled; a numeric argument has no type
                        // handler here.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                               cProgramData.eType.String,
                               new TypeHandler
                               {
                                    ImportDelegate = d =>
                                    {
                                        //Sets the distance unit to Feet or Meters 
                                        var unit = CommandHelper.ToDistanceUnit(d.DataString, ref status);
                                        // The unit is changed only when ToDistanceUnit accepted
                                        // the text; the unit chosen here later decides the default
                                        // suffix and conversion target in the distance and loss
                                        // helpers.
                                        if (status == cParser.eStatus.None)
                                            ViewDist.DistanceUnit = unit;
                                      
                                    }
                               }
                            }
                        }
                    }
                }
            };
            // Returns the status, including any error from the unit name.
            return testCommand.Run(messageUnit, ref status);
        }

        /// <summary>
        ///This method returns the maximum measurable distance value currently set. 
        ///:CALCulate:TRANsform:DISTance:DMAX
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate:TRANsform:DISTance:DMAX", "CAA|Vna")]
        public cParser.eStatus CALCulateTRANsformDISTanceDMAX(cProgramMessageUnit messageUnit)
        {
            // A query-only command: it reads DMax from the view and takes no parameters.
            var testCommand = new QueryCommand
            {
                QueryDelegate = () => ViewDist.DMax.MKSParseWithAppropDecimalAndTerminator().ToCharArray()
            };

            // The QueryCommand overload of Run takes no status, so only the parser's own result is
            // returned.
            return testCommand.Run(messageUnit);
        }

        /// <summary>
        /// This method returns the resolution of the currently displayed results.
        /// :CALCulate:TRANsform:DISTance:RESolution
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate:TRANsform:DISTance:RESolution", "CAA|Vna")]
        public cParser.eStatus CALCulateTRANsformDISTanceRESolution(cProgramMessageUnit messageUnit)
        {
            // Query-only command whose delegate refreshes the view before reading.
            var testCommand = new QueryCommand
            {
                QueryDelegate = () => {
                                        //To refresh the distance-to-fault resolution after changing the span, 
                                        //query Get Info so the VNA can provide updates.
                                        ViewDist.GetDTFAidInfo();  
                                        // Reading Resolution has to come after GetDTFAidInfo, or
                                        // the value may not match the current span.
                                        return ViewDist.Resolution.MKSParseWithAppropDecimalAndTerminator().ToCharArray();
                                    }
            };

            // Returns the parser's result for this query.
            return testCommand.Run(messageUnit);
        }

        /// <summary>
        /// This method returns the average cable loss for the trace defined in the current measurement class. 
        ///:CALCulate:TRANsform:CLAVerage
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate:TRANsform:CLAVerage", "CAA|Vna")]
        public cParser.eStatus CALCulateTRANsformCLAVerage(cProgramMessageUnit messageUnit)
        {
            // The Y-axis unit is read once when the command method is entered, before Run, and
            // then captured by the query delegate for scaling.
            TerminatorType scaleTerminator = VnaView.LiveTraces.ActiveTrace.GraphObject.YAxisUnit;
            // Query-only command for the average cable loss.
            var testCommand = new QueryCommand
            {
                QueryDelegate = () =>
                {
                    // Only a DTFReturnLoss trace yields a number, formatted with the invariant
                    // culture; any other trace type answers with the literal text "--".
                    if (ViewActiveTrace.TraceType == TraceTypeEnum.DTFReturnLoss)
                        return ViewActiveTrace.AverageCableLoss.MSKParse(scaleTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray();
                    else
                        return "--".ToCharArray();
                }
            };

            // Returns the parser's result for this query.
            return testCommand.Run(messageUnit);
        }
        #endregion

       /// <summary>
        /// Checks for window type
        /// </summary>
        /// <param name="data">Command data</param>
        /// <param name="status">Status of passed command</param>
        /// <returns>Window type</returns>
        private TDWindowType CheckForWindowType(cProgramData data, ref cParser.eStatus status)
        {
            // Holds the parsed window type; every switch branch assigns it.
            TDWindowType tempWindow;
            // Upper-casing makes the match case-insensitive, so "rect" and "Rect" both reach the
            // RECT case.
            string tmDataSuffix = data.DataString.ToUpper();
            // Each window type accepts a long and a short keyword, e.g. "MSLOBE" or "MSL" both
            // give MinSideLobe.
            switch (tmDataSuffix)
            {
                // Long and short forms share one branch through case fall-through.
                case "RECTANGULAR":
                case "RECT":
                    {
                        tempWindow = TDWindowType.Rectangluar;
                    }
                    break;
                // Minimum side lobe window keywords.
                case "MSLOBE":
                case "MSL":
                    {
                        tempWindow = TDWindowType.MinSideLobe;
                    }
                    break;
                // Nominal window keywords.
                case "NSLOBE":
                case "NSL":
                    {
                        tempWindow = TDWindowType.Nominal;
                    }
                    break;
                // Low side lobe window keywords.
                case "LSLOBE":
                case "LSL":
                    {
                        tempWindow = TDWindowType.LowSideLobe;
                    }
                    break;
                // Any other text, including an empty string, returns Nominal and sets
                // ExecutionError, so callers must check status before using the result.
                default:
                    {
                        tempWindow = TDWindowType.Nominal;
                        status = cParser.eStatus.ExecutionError;
                    }
                    break;
            }
            // The window type is returned even on error; status tells the caller whether to use
            // it.
            return tempWindow;
        }

        /// <summary>
        /// Converts a decimal loss argument with an optional DB/FT or DB/M suffix into a view
        /// string in the active loss unit. Example: "2.5" with suffix "db/ft" while the distance
        /// unit is Ft gives settingTerminator DB_PER_FOOT, equal to the active loss, so the text is
        /// 2.5 followed by the DB_PER_FOOT terminator string; with meters active the branch below
        /// applies ConvertMeterToFt to 2.5 and tags the result with the DB_PER_METER string.
        /// </summary>
        private string CheckForDistLossUnit(cProgramData data, ref cParser.eStatus status)
        {
            // The number is parsed with the invariant culture, so a dot is always the decimal
            // separator.
            double dataStr = Convert.ToDouble(data.DataString, CultureInfo.InvariantCulture.NumberFormat);
            // The suffix is trimmed and upper-cased so " db/m " matches the "DB/M" case.
            string tmDataSuffix = data.DataSuffix.Trim().ToUpper();
            //check for terminator bot user string and map it to TerminatorType.
            TerminatorType settingTerminator = CheckForDistLossTerminator(tmDataSuffix, ref status);
            // On a rejected suffix the raw text is returned; callers drop it because they check
            // status.
            if (status != cParser.eStatus.None)
                return data.DataString;

            // The target unit follows the current distance unit: feet give dB per foot, anything
            // else dB per meter.
            TerminatorType loss = GetLossTerminator();
            // An empty suffix resolves to the active loss unit, so it always takes this branch and
            // the value is passed through unchanged.
            if (settingTerminator == loss) //If distance unit used was same as active unit
                return CommandHelper.ToViewString(dataStr.ToString(), Terminator.TerminatorTypeString[(int)settingTerminator]);
            else
            {
                // When the two terminators differ, exactly one of these two conversions runs,
                // chosen by the active loss unit.
                if (loss == TerminatorType.DB_PER_FOOT)
                       dataStr = UnitConversion.ConvertFtToMeter(dataStr); ;
                       
                // Active unit is dB per meter while the argument came in dB per foot.
                if (loss == TerminatorType.DB_PER_METER)
                       dataStr = UnitConversion.ConvertMeterToFt(dataStr);
                 // The result is always tagged with the active loss unit's terminator string.
                 return CommandHelper.ToViewString(dataStr.ToString(), Terminator.TerminatorTypeString[(int)loss]);
            }
        }

        /// <summary>
        /// Verifies the Terminator type and prefix if applicable
        /// </summary>
        /// <param name="tmStr">Terminator to be verified</param>
        /// <param name="status">Status of parsing command</param>
        /// <returns>Terminator type</returns>

        private TerminatorType CheckForDistLossTerminator(string tmStr, ref cParser.eStatus status)
        {
            // Assigned in every branch before return.
            TerminatorType tempTerminator;
            // Matches the already trimmed, upper-cased suffix exactly.
            switch (tmStr)
            {
                // Explicit dB per foot.
                case "DB/FT":
                    {
                        tempTerminator = TerminatorType.DB_PER_FOOT;
                        break;
                    }
                // No suffix means the value is in the currently active loss unit.
                case "":
                    {
                        tempTerminator = GetLossTerminator();
                        break;
                    }
                // Explicit dB per meter.
                case "DB/M":
                    {
                        tempTerminator = TerminatorType.DB_PER_METER;
                        break;
                    }
                // Any other suffix returns DB_PER_METER but flags ExecutionError; the returned
                // value must not be used then.
                default:
                    tempTerminator = TerminatorType.DB_PER_METER;
                    status = cParser.eStatus.ExecutionError;
                    break;
            }
            return tempTerminator;

        }


        /// <summary>
        /// Verifies the Terminator type and prefix if applicable
        /// </summary>
        /// <param name="terminator">Terminator to be verified</param>
        /// <param name="status">Status of parsing command</param>
        /// <returns>Terminator type</returns>

        private TerminatorType CheckForDistTerminator(string terminator,ref TerminatorPrefix prefix, ref cParser.eStatus status)
        {
            // Meter-based suffixes all return TerminatorType.None and carry their scale in prefix;
            // feet return FOOT.
            TerminatorType tempTerminator;
            // Expects a suffix that the caller has already trimmed and upper-cased.
            switch (terminator)
            {
                // Plain meters: no prefix.
                case "M":
                    prefix = TerminatorPrefix.none;
                    tempTerminator = TerminatorType.None;
                    break;
                // Millimeters are meters with the milli prefix.
                case "MM":
                    prefix = TerminatorPrefix.milli;
                    tempTerminator = TerminatorType.None;
                    break;
                // Centimeters are meters with the centi prefix.
                case "CM":
                    prefix = TerminatorPrefix.centi;
                    tempTerminator = TerminatorType.None;
                    break;
                // Feet have no prefix.
                case "FT":
                    prefix = TerminatorPrefix.none;
                    tempTerminator = TerminatorType.FOOT;
                    break;
                // An empty suffix takes the active distance unit: FOOT when feet are active, None
                // for meters.
                case "":
                    prefix = TerminatorPrefix.none;
                    tempTerminator = GetDistanceTerminator();
                    break;
                // Unknown suffixes set ExecutionError and leave prefix unchanged from the caller's
                // value.
                default:
                    tempTerminator = TerminatorType.None;
                    status = cParser.eStatus.ExecutionError;
                    break;
            }
            // The caller compares this with GetDistanceTerminator, so M, MM and CM all count as
            // matching the meter unit.
            return tempTerminator;

        }

        /// <summary>
        /// Verifies the Terminator type and prefix if applicable
        /// </summary>
        /// <param name="terminator">Terminator to be verified</param>
        /// <param name="status">Status of parsing command</param>
        /// <returns>Terminator type</returns>

        private TerminatorType CheckForTimeTerminator(string terminator, ref TerminatorPrefix prefix, ref cParser.eStatus status)
        {
            // The type is always Seconds; only the prefix varies with the suffix.
            TerminatorType tempTerminator = TerminatorType.Seconds;
            // Suffix selects the SI prefix applied to seconds.
            switch (terminator)
            {
                // Milliseconds.
                case "MS":
                    prefix = TerminatorPrefix.milli;
                    break;
                // Seconds, or no suffix at all, mean seconds without prefix.
                case "S":
                case "":
                    prefix = TerminatorPrefix.none;
                    break;
                // Microseconds.
                case "US":
                    prefix = TerminatorPrefix.micro;
                    break;
                // Nanoseconds.
                case "NS":
                    prefix = TerminatorPrefix.nano;
                    break;
                // Picoseconds.
                case "PS":
                    prefix = TerminatorPrefix.pico;
                    break;
                // An unknown suffix sets ExecutionError and leaves prefix as milli.
                default:
                    prefix = TerminatorPrefix.milli;
                    status = cParser.eStatus.ExecutionError;
                    break;
            }
            // Seconds is returned in every case, including the error case.
            return tempTerminator;

        }

        /// <summary>
        /// Converts a decimal distance argument with optional M, MM, CM or FT suffix into a view
        /// string in the active distance unit. Example: "30" with "CM" while feet are active gives
        /// settingTerminator None and prefix centi, which differ from FOOT, so the value goes
        /// through ConvertToMKSUnit with centi and then ConvertMeterToFt, and is tagged with the
        /// FOOT string.
        /// </summary>
        private string CheckForDistUnit(cProgramData data, ref cParser.eStatus status)
        {
            // Parsed with the invariant culture, as in the loss helper.
            double dataStr = Convert.ToDouble(data.DataString, CultureInfo.InvariantCulture.NumberFormat);
            // Normalized so the switch in CheckForDistTerminator matches regardless of case or
            // spaces.
            string tmDataSuffix = data.DataSuffix.Trim().ToUpper();
            // Starts at no prefix; CheckForDistTerminator overwrites it for every accepted suffix.
            TerminatorPrefix prefix = TerminatorPrefix.none;
            //check for terminator bot user string and map it to TerminatorType.
            TerminatorType settingTerminator = CheckForDistTerminator(tmDataSuffix, ref prefix, ref status);
            // On a rejected suffix the raw text is returned and the caller discards it.
            if (status != cParser.eStatus.None)
                return data.DataString;

            // None stands for meters and FOOT for feet, matching what CheckForDistTerminator
            // returns.
            TerminatorType distance = GetDistanceTerminator();

            // When units match, the prefix string and terminator string are joined and trimmed, so
            // "5" with "MM" under meters keeps the value 5 and the millimeter prefix text.
            if (settingTerminator == distance) //If distance unit used was same as active unit
                return CommandHelper.ToViewString(dataStr.ToString(), (Terminator.TerminatorPrefixString[(int)prefix] + Terminator.TerminatorTypeString[(int)settingTerminator]).Trim());
            else
            {
               // Active meters with a non-matching suffix means the argument was in feet, so it is
               // converted to meters directly.
               if (distance == TerminatorType.None)
                   dataStr = UnitConversion.ConvertFtToMeter(dataStr) ;
               else
               {
                // Active feet with a metric suffix: the value is first scaled to meters using the
                // prefix, then converted to feet.
                dataStr = UnitConversion.ConvertToMKSUnit(dataStr, settingTerminator, prefix);
                dataStr = UnitConversion.ConvertMeterToFt(dataStr);
               }
                // The converted value is tagged with the active unit's terminator string and no
                // prefix.
                return CommandHelper.ToViewString(dataStr.ToString(), Terminator.TerminatorTypeString[(int)distance]);
            }

        }

        /// <summary>
        /// Maps the view's distance unit to a terminator: Ft gives FOOT, any other unit gives None,
        /// which the helpers treat as meters.
        /// </summary>
        TerminatorType GetDistanceTerminator()
        {
            if (ViewDist.DistanceUnit == DistanceUnit.Ft)
                return TerminatorType.FOOT;
            else
                return TerminatorType.None;
        }

        /// <summary>
        /// Same choice as GetDistanceTerminator, but for loss per unit length: Ft gives
        /// DB_PER_FOOT, everything else DB_PER_METER.
        /// </summary>
        TerminatorType GetLossTerminator()
        {
            if (ViewDist.DistanceUnit == DistanceUnit.Ft)
                return TerminatorType.DB_PER_FOOT;
            else
                return TerminatorType.DB_PER_METER;
        }
       
        /// <summary>
        /// Distance view
        /// </summary>
        /// <value></value>
        private IDistance ViewDist { get { return VnaView.Distance; }}


        /// <summary>
        /// The brackets in the command string mark SENSe as an optional leading node.
        /// </summary>
        [cCommandString(@"[:SENSe]:FREQuency:STARt", "CAA|Vna")]
        public cParser.eStatus SENSeFREQuencySTARt(cProgramMessageUnit messageUnit)
        {
            // Shared with the import lambda so a bad frequency suffix is reported by Run.
            cParser.eStatus status = cParser.eStatus.None;
            var testCommand = new CommandWithParam
            {

                /// <summary>
                /// SENSe:FREQuency:STARt? returns the start frequency. 
                /// </summary>
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => ViewFreq.StartFrequency.MSKParse(freqTerminator).ToString().ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // Only a decimal numeric start frequency is accepted.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                               cProgramData.eType.DecimalNumeric,
                               new TypeHandler
                               {
                                    ImportDelegate = d =>
                                    {
                                        // The frequency suffix is checked first; its result is
                                        // used only if status stays None.
                                        string freqTerm = CheckForFreqTerminator(d, ref status);
                                        // A rejected suffix leaves the start frequency unchanged.
                                        if (status == cParser.eStatus.None)
                                            ViewFreq.StartFrequency = CommandHelper.ToViewString(d.DataString, freqTerm);

                                    }
                               }
                            }
                        }
                    }
                }
            };
            // Returns the combined parser and import status.
            return testCommand.Run(messageUnit, ref status);
        }

        
    }   
}
