using System;
using System.Collections.Generic;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.VnaGui.View;
using VnaEnum = ZENDARO.VnaApp.VnaEnum;
using ZENDARO.SysServices;
using System.Linq;
using ZENDARO.Common.Events;
using SSEnum = ZENDARO.SysServices.SSEnum;

namespace ZENDARO.VnaApp.SCPI {
    public partial class cVnaDeviceFunctions {

        /// <summary>
        /// Shared by the UPPer and LOWer ACTive commands. The stored active segment number is
        /// 1-based and is kept per trace in the dictionary for the chosen limit type, so a later
        /// DELete on the same trace picks it up.
        /// </summary>
        private cParser.eStatus CALCulateLIMitSEGMentACTive(cProgramMessageUnit messageUnit, VnaEnum.LimitTestType type)
        {
            cParser.eStatus status = cParser.eStatus.None;
            // Without a numeric suffix on CALCulate the command applies to trace 1. For example,
            // ":CALC:LIM:UPP:SEG:ACT 2" targets trace 1.
            int traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];

            CheckTraceNumber(traceNum, ref status);
            // Any failure of the trace check is reported as Parameter_Error, whatever status
            // CheckTraceNumber set.
            if (status != cParser.eStatus.None) return cParser.eStatus.ExecutionError;
            var trace = GetTrace(traceNum);
            ILimitLineController limitLineController = trace.LimitLineController;
            // The limit line is read here, once per command. The set handler checks the new number
            // against this line's current segment count.
            IViewLimitLine limitLine = (type == VnaEnum.LimitTestType.Upper) ? limitLineController.LimitLines.Upper : limitLineController.LimitLines.Lower;
            var dict = type == VnaEnum.LimitTestType.Upper
                        ? GetUpperActiveSegmentIndexDict(traceNum)
                        : GetLowerActiveSegmentIndexDict(traceNum);

            CommandWithParam cmd = new CommandWithParam {
                QueryHandler = new QueryCommand {
                    QueryDelegate = () => dict[traceNum].ToString().ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler> {
                    new ParameterHandler {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler> {
                            { cProgramData.eType.DecimalNumeric,  new TypeHandler {
                                ImportDelegate = d => {
                                    int activeSegmentNum = CommandHelper.ToInt(d.DataString, ref status);
                                    // A value up to and including the segment count is accepted.
                                    // With 3 segments, 1 to 3 pass and 4 fails. Zero and negative
                                    // numbers are stored here and are only rejected later, when
                                    // CheckActiveSegmentNumber runs for DELete.
                                    if (status == cParser.eStatus.None && activeSegmentNum < limitLine.Segments.Count+1)
                                        dict[traceNum] = activeSegmentNum;
                                    else
                                        status = cParser.eStatus.ExecutionError;
                                }
                            }}
                        }                            
                    }
                }
            };
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Set trace's uppper limit segment number
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate#:LIMit:UPPer:SEGMent:ACTive", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitUPPerSEGMentACTive(cProgramMessageUnit messageUnit) {
            return CALCulateLIMitSEGMentACTive(messageUnit, VnaEnum.LimitTestType.Upper);
        }

        /// <summary>
        /// Edit segment according to parameters in string
        ///
        /// String form: {trace, stimFrom, stimTo, ampFrom, ampTo, order}
        /// </summary>
        /// <param name="messageUnit">
        /// Format:    :CALCulate#:LIMit:UPPer:SEGMent:EDIT segmentNum,' {tr,stimFrom,stimTo,ampFrom,ampTo,order}'
        /// Example:   :CALCulate2:LIM:UPP:SEG:EDIT 1,' {1,300000000,1000000000,-10,10,0}'"
        /// </param>
        /// <returns></returns>
        [cCommandString(":CALCulate#:LIMit:UPPer:SEGMent:EDIT", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitUPPerSEGMentEDIT(cProgramMessageUnit messageUnit) {
            return CALCulateLIMitSEGMentEDIT(messageUnit, VnaEnum.LimitTestType.Upper);
        }

        /// <summary>
        /// Delete active upper limt segment
        /// </summary>
        /// <param name="messageUnit">
        /// Format:    :CALCulate#:LIMit:UPPer:SEGMent:DELete
        /// </param>
        [cCommandString(":CALCulate#:LIMit:UPPer:SEGMent:DELete", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitUPPerSEGMentDELete(cProgramMessageUnit messageUnit) {
            cParser.eStatus status = cParser.eStatus.None;
            // Without a suffix the command applies to trace 1, as in the other CALCulate commands.
            int traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            CheckTraceNumber(traceNum, ref status);
            if (status != cParser.eStatus.None) return cParser.eStatus.ExecutionError;
            var trace = GetTrace(traceNum);
            ILimitLineController limitController = trace.LimitLineController;
            var dict = GetUpperActiveSegmentIndexDict(traceNum);
            // The stored 1-based active number is validated against the current upper segment
            // count and turned into a 0-based index. For example, active 2 becomes index 1.
            int limitIndex = CheckActiveSegmentNumber(traceNum, dict[traceNum], VnaEnum.LimitTestType.Upper, ref status);
            // An active number outside 1 to the segment count stops the command before anything is
            // deleted.
            if (status != cParser.eStatus.None) return cParser.eStatus.ExecutionError;

            CommandBasic cmd = new CommandBasic {
                ActionHandler = new ActionHandler {
                    ExecuteDelegate = () => {
                                    // The count is read again at execution time. With no upper
                                    // segments the delete is skipped silently, and no error status
                                    // is set.
                                    int limSegNum = limitController.LimitLines.Upper.Segments.Count;
                                    //if atleast 1 limit segment is there only allow deletion
                                    if (limSegNum == 0) return;
                                    limitController.DeleteLimitSegment(limitIndex, VnaEnum.LimitTestType.Upper);
                    }
                }
            };
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Adds a new lower limit test segment.
        /// </summary>
        [cCommandString(":CALCulate#:LIMit:LOWer:SEGMent:ADD", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitLOWerSEGMentADD(cProgramMessageUnit messageUnit) {
            return CALCulateLIMitSEGMentADD(messageUnit, VnaEnum.LimitTestType.Lower);
        }

        /// <summary>
        /// Set trace's lower limit segment number
        /// </summary>
        /// <param name="messageUnit"></param>
        /// <returns></returns>
        [cCommandString(":CALCulate#:LIMit:LOWer:SEGMent:ACTive", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitLOWerSEGMentACTive(cProgramMessageUnit messageUnit) {
            return CALCulateLIMitSEGMentACTive(messageUnit, VnaEnum.LimitTestType.Lower);
        }

        /// <summary>
        /// Edit segment according to parameters in string
        ///
        /// String form: {trace, stimFrom, stimTo, ampFrom, ampTo, order}
        /// </summary>
        /// <param name="messageUnit">
        /// Format:    :CALCulate#:LIMit:LOWER:SEGMent:EDIT segmentNum,' {tr,stimFrom,stimTo,ampFrom,ampTo,order}'
        /// Example:   :CALCulate2:LIM:LOW:SEG:EDIT 1,' {1,300000000,1000000000,-10,10,0}'"
        /// </param>
        /// <returns></returns>
        [cCommandString(":CALCulate#:LIMit:LOWer:SEGMent:EDIT", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitLOWerSEGMentEDIT(cProgramMessageUnit messageUnit) {
            return CALCulateLIMitSEGMentEDIT(messageUnit, VnaEnum.LimitTestType.Lower);
        }

        /// <summary>
        /// Delete active lower limt segment
        /// </summary>
        /// <param name="messageUnit">
        /// Format:    :CALCulate#:LIMit:LOWer:SEGMent:DELete
        /// </param>
        [cCommandString(":CALCulate#:LIMit:LOWer:SEGMent:DELete", "CAA|Vna")]
        public cParser.eStatus CALCulateLIMitLOWerSEGMentDELete(cProgramMessageUnit messageUnit) {
            cParser.eStatus status = cParser.eStatus.None;
            // Without a suffix the command applies to trace 1.
            int traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];           
            CheckTraceNumber(traceNum, ref status);
            if (status != cParser.eStatus.None) return cParser.eStatus.ExecutionError;

            var trace = GetTrace(traceNum);
            ILimitLineController limitController = trace.LimitLineController;

            var dict = GetLowerActiveSegmentIndexDict(traceNum);
            // Same check as for the upper line, but against the lower segment count. Active 1
            // becomes index 0.
            int limitIndex = CheckActiveSegmentNumber(traceNum, dict[traceNum], VnaEnum.LimitTestType.Lower, ref status);
            if (status != cParser.eStatus.None) return cParser.eStatus.ExecutionError;

            CommandBasic cmd = new CommandBasic {
                ActionHandler = new ActionHandler {
                    ExecuteDelegate = () => {
                                    // The lower segment count is read again when the action runs.
                                    // An empty lower line makes the command a silent no-op.
                                    int limSegNum = limitController.LimitLines.Lower.Segments.Count;
                                    //if atleast 1 limit segment is there only allow deletion
                                    if (limSegNum == 0) return;
                                    limitController.DeleteLimitSegment(limitIndex, VnaEnum.LimitTestType.Lower);
                    }
                }
            };
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Converts a 1-based active segment number to a 0-based index. Valid input is 1 to the
        /// segment count of the chosen line. Outside that range, status becomes Parameter_Error,
        /// but the value minus 1 is still returned, so callers must check status before using the
        /// index.
        /// </summary>
        int CheckActiveSegmentNumber(int traceNum, int activeLimitIndex, VnaEnum.LimitTestType limitType, ref cParser.eStatus status) {
            ITrace trace = GetTrace(traceNum);
            int limitSegments = (limitType == VnaEnum.LimitTestType.Upper) ? trace.LimitLineController.LimitLines.Upper.Segments.Count : trace.LimitLineController.LimitLines.Lower.Segments.Count;
            // An empty line has count 0, so every number fails one of these two checks.
            if (activeLimitIndex > limitSegments) status = cParser.eStatus.ExecutionError;
            if (activeLimitIndex <= 0) status = cParser.eStatus.ExecutionError;

            return (activeLimitIndex - 1);
        }

        /// <summary>
        /// Accepts the short and long SCPI forms, in any letter case. On any other text it sets
        /// Parameter_Error and returns SEGMENTED only so that a value is returned.
        /// </summary>
        VnaEnum.LimitLineMode CheckForLimitMode(cProgramData data, ref cParser.eStatus status) {
            switch (data.DataString.ToUpper()) {
                case "SEGM":
                case "SEGMENTED":
                    return VnaEnum.LimitLineMode.Segmented;
                case "SING":
                case "SINGLE":
                    return VnaEnum.LimitLineMode.Single;
                default:
                    status = cParser.eStatus.ExecutionError;
                    return VnaEnum.LimitLineMode.Segmented;
            }
        }


        /// <summary>
        /// cParser.SCPI Command: SENSe:APPlication:TST? [<NORMal|PWRon|EXTended>]
        /// Perform a selected self test.A query blocker is sent before starting the query to ensure that the instrument is not busy.
        /// The result of the self test is sent with the next query (i.e. query executed and clock changed in cDMxOutQryQCommand)
        /// Query reponse form:
        /// "SELFTEST,<# nth digit>,<# chars in results>,<overall pass/fail>,<#tests conducted>,<Test1>,<test2>, ..."Form: " <TESTTYPE,TESTNUM,TESTNAME,NOMVAL,TOL,MEASVAL,RESULT>,<test2>"
        /// Example::SENSe:APPlication:TST?NORMalcommandSELFTEST,1,20,PASS...query or
        //.NORMal
        //.EXTended
        //.PWRon
        /// Min: NA;
        /// Max: NA;
        /// Default:EXTended
        /// </summary>
        [cCommandString("[:SENSe]:APPLication:TST", "CAA|Vna")]
        public cParser.eStatus SENSeAPPLicationTST(cProgramMessageUnit messageUnit) {
            cParser.eStatus status = cParser.eStatus.None;
            SSEnum.SelfTestType selftestType = SSEnum.SelfTestType.Normal;
            // The query reply is always the text held in selfTestResult. That text is only written
            // by SelfTest_SelfTestResultEvent, so it reflects the last test that raised the event.
            QueryCommandWithOptionalParam cmd = new QueryCommandWithOptionalParam {
                QueryDelegate = () => { Console.WriteLine("Test");
                    return selfTestResult.ToCharArray();
                    },
                ParameterHandlers = new List<ParameterHandler> {
                    new ParameterHandler {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler> {
                            { cProgramData.eType.Character, new TypeHandler {
                                ImportDelegate = d => selftestType = GetSelfTestType(d.DataString, ref status),
                            }},
                        },
                        IsOptional = true,
                        DefaultValue = new cProgramData(cProgramData.eType.Character, "NORMal")
                    }
                }
            };
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// cParser.SCPI Command: SENSe:APPlication:TST:RESult?
        /// Arguments: None
        /// Returns the result of the last executed self test. If no test has been executed, it will return the default response.
        /// Query reponse form:
        /// "SELFTEST,<# chars in results>,<overall pass/fail>,<#tests conducted>,<Test1>,<test2>, ..."
        /// Form: " <TESTTYPE,TESTNUM,TESTNAME,NOMVAL,TOL,MEASVAL,RESULT>,<test2>"
        /// Example:
        /// :SENSe:APPlication:TST? NORMal command
        /// SELFTEST,1,20,PASS...query
        /// Min: NA
        /// Max: NA
        /// Default: SELFTEST,2,N/A,NORMal
        /// </summary>
        [cCommandString("[:SENSe]:APPLication:TST:RESult", "CAA|Vna")]
        public cParser.eStatus SENSeAPPLicationTSTRESult(cProgramMessageUnit messageUnit) {
            // Returns whatever selfTestResult holds when queried. Nothing is run or waited for
            // here.
            QueryCommand cmd = new QueryCommand {
                QueryDelegate = () => selfTestResult.ToCharArray()
            };
            return cmd.Run(messageUnit);
        }

        /// <summary>
        /// Runs once per started test. It unsubscribes itself first, so the subscribe in
        /// SENSeBASeSELFtest does not pile up handlers across repeated queries.
        /// </summary>
        private void SelfTest_SelfTestResultEvent(object sender, SelfTestEventArgs e)
        {
            SelfTest.SelfTestResultEvent -= SelfTest_SelfTestResultEvent;
            selfTestResult = FormatSelfTestResult(e);
            // The result code replaces the 0xFF marker set before the test started.
            _errorDetected = e.Result;
            // Marks that the expected event has arrived.
            _isExpectedEventReceived = true;
        }

        /// <summary>
        /// Builds "&lt;header&gt;&lt;overall&gt;,&lt;test&gt;,&lt;test&gt;,...". Tests are numbered
        /// from 0 in the order given.
        /// </summary>
        private string FormatSelfTestResult(SelfTestEventArgs e)
        {
            //Add overall selftest pass/fail
            string result = string.Empty;
            int testIndex = 0;
            // With no tests the body is only the overall result and a comma.
            result += e.OverallPassFail + ",";

            //Add each selftest
            foreach (var item in e.Tests)
            {
                result += "<";
                result += item.TestType + ",";
                result += testIndex.ToString () + ". " + item.TestName + ",";
                result += item.NominalValue + ",";
                result += item.Tolerance + ",";
                result += item.MeasuredValue + ",";
                // The per-test result is wrapped in parentheses, and each test block ends with
                // ">,", so the body always ends in a comma when there are tests.
                result += "(" + item.Result + ")";
                result += ">,";
                testIndex++;
            }

            //Add header
            int length = result.Length;
            string strLength = length.ToString();            
            // Definite-length block header: "#", then the number of digits in the length, then the
            // length itself. A body of 125 characters gives "#3125", and one of 9 characters gives
            // "#19". The length counts only the body, not the header.
            string header = "#" + strLength.Length.ToString() + length.ToString();

            //Add response header to results
            return(header + result);
        }

        /// <summary>
        /// Accepts the long and short forms of each test type, in any letter case. On any other
        /// text it sets Parameter_Error and returns NORMAL so that a value is returned.
        /// </summary>
        SSEnum.SelfTestType GetSelfTestType(string dataStr, ref cParser.eStatus status)         {
            switch (dataStr.ToUpper()) {
                case "NORMAL":
                case "NORM":
                    return SSEnum.SelfTestType.Normal;
                case "PWRON":
                case "PWR":
                    return SSEnum.SelfTestType.PowerOn;
                case "EXTENDED":
                case "EXT":
                    return SSEnum.SelfTestType.Extended;
                default:
                    status = cParser.eStatus.ExecutionError;
                    return SSEnum.SelfTestType.Normal;
            }
        }

        /// <summary>
        /// cParser.SCPI Command: SENSe:BASe:SELFtest?
        /// Perform a complete self test including ext ref and high power cable test.
        /// Query reponse form:
        //  ERROR DETECTED:<# nth digit>,<# chars in results>,<overall pass/fail>,<test1,...,test10>
        /// Form:" <TESTTYPE,TESTNUM,TESTNAME,NOMVAL,TOL,MEASVAL,RESULT>,<test2>"
        /// Example:
        /// :SENSe:BASe:SELFtest?
        /// selfTestResult,0.1045c,<Sys,0,PwrUs ON Bit,1,1,1,PASS>,...
        //.Min: NA
        //.Max: NA
        //.Default: SELFTEST,2,N/A,NORM
        /// </summary>
        [cCommandString("[:SENSe]:BASe:SELFtest", "CAA|Vna")]
        public cParser.eStatus SENSeBASeSELFtest(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            
            QueryCommand cmd = new QueryCommand 
            { 
                QueryDelegate = () =>  
                        {
                            // 0xFF marks "no result yet". If the result event has not arrived by
                            // the time the wait returns, the reply is "255".
                            _errorDetected = 0xFF;
                            // The handler must be attached before the test is started, or a result
                            // raised during StartSelfTest could be missed.
                            SelfTest.SelfTestResultEvent += SelfTest_SelfTestResultEvent;
                            // This always runs the EXTENDED test, whatever was last chosen for
                            // APPLication:TST.
                            TimedWaitTillOperationCompletes (() => { SelfTest.StartSelfTest(SSEnum.SelfTestType.Extended); }, 120);
                            // The reply is the decimal result code, not the formatted text. The
                            // formatted text is stored in selfTestResult for TST:RESult.
                            return _errorDetected.ToString().ToCharArray();
                         }
             };
            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// cParser.SCPI Command: SENSe:BASe:REFerence[:MBTune]
        /// Setting this command turns on the fixed voltage referance update routine in the firmware. 
        /// This routine finds the best reference clock reference oscillator voltage to send over the controlch4.
        /// Moving in 10mv steps (from 1.2 to -1.2) the firmware updates the reference clock voltage, 
        /// and records the lock status, Vtune (from the cVnaHardwareInterfaceManager class), 
        /// and the max peak searched on the Source and Receiver synthesizers). 
        /// The result of this test is the fixed reference DAC value to be set for reference oscillator clock frequency lock.
        /// A query on this command will revert back to the fixed voltage DAC value.
        /// Query reponse form:
        /// Example:
        //.Min: 0 	
        //.Max: 4095 	
        //.Default: 3000 	
        /// <returns></returns>
        [cCommandString("[:SENSe]:BASe:REFerence[:MBTune]", "CAA|Vna")]
        public cParser.eStatus SENSeBASeREFerenceMBTune(cProgramMessageUnit messageUnit) {
            cParser.eStatus status = cParser.eStatus.None;
            CommandWithParam cmd = new CommandWithParam {
                QueryHandler = new QueryCommand {
                    QueryDelegate = () => {
                        // The stored DAC value is recalled before it is read, so a query returns
                        // the recalled value rather than the last value written by this command.
                        ViewDiagnostics.RecallFreqRefDACValue();
                        return ViewDiagnostics.FreqRefDACValue.ToString().ToCharArray();
                    }
                },
                ParameterHandlers = new List<ParameterHandler> {
                    new ParameterHandler {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler> {
                            { cProgramData.eType.DecimalNumeric,  new TypeHandler {
                                ImportDelegate = d => {
                                    // A unit suffix on the number makes status non-OK, and the
                                    // value is then left unchanged.
                                    CheckForDataSuffix(d, ref status);
                                    if (status == cParser.eStatus.None) {
                                        // The data string is parsed as a whole integer.
                                        ViewDiagnostics.FreqRefDACValue = Convert.ToInt32(d.DataString);
                                    }
                                }
                            }}
                        }
                    }
                }
            };
            return cmd.Run(messageUnit, ref status);
        }
        
        /// <summary>
        /// cParser.SCPI Command: SENSe:BASe:REFerence:LOCKed?
        ///cParser.Returns 1 when an external frequency reference is present, otherwise 0.
        ///Query reponse form:
        /// 1
        /// Example:
        //.Min: 0 (unlocked) 	
        //.Max: 1 (locked)
        /// </summary>
        [cCommandString("[:SENSe]:BASe:REFerence:LOCKed", "CAA|Vna")]
        public cParser.eStatus SENSeBASeREFerenceLOCKed(cProgramMessageUnit messageUnit) {
            QueryCommand cmd = new QueryCommand {
                QueryDelegate = () => {
                    // Reports "1" only when an external frequency reference is present, otherwise
                    // "0".
                    string str = VnaView.ExternalReference.ExtFreqReferencePresent ? "1" : "0";
                    return str.ToCharArray();
                }
            };
            return cmd.Run(messageUnit);
        }

        /// <summary>
        /// cParser.SCPI Command: CALCulate[1−16]:DATA [FORMatted|FDATa|SDATa]
        ///Arguments: None.
        ///Returns the formatted, corrected, and unfiltered 
        ///Y axis data for the specified trace. 
        ///The formatted data has taken into account the 
        ///specified trace's data processing options 
        ///to return the Y axis values. 
        ///The max number of Y axis values for the query is 2000. 
        ///The number of Y axis values return depends on the 
        ///current number of points. By default the number of data points is 201, 
        ///corresponding to a set of 201 points. The last data query issue on 
        ///the trace is what data will be returned.
        ///Query reponse form:
        ///# nth digit> variable
        ///Form:<# nth digit>,<some# chars>, #1Y Data0,Y Data1...Y Datan
        ///Examples
        ///:CALCulate1:DATA?
        ///#210810629.02676,630.336,629.35606...query
        //.Min: NA 	
        //.Max: NA 	
        //.Default: 3000
        //.Sample code: SCPI.SendOperationMsg("CALC:DATA?");
        /// </summary>
        [cCommandString(":CALCulate#:DATA", "CAA|Vna")]
        public cParser.eStatus CALCulateDATA(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            
            // Without a suffix the data of trace 1 is returned.
            int trNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            // The trace number is checked when the command is parsed. The resulting status is
            // captured by the query below.
            int trNumChecked = CheckTraceNumber(trNum.ToString(), ref status);
            QueryCommandWithParam cmd = new QueryCommandWithParam
            {
                QueryDelegate = () => 
                    {
                        // A bad trace number is reported as the reply text, the status name,
                        // rather than only as a parser status.
                        if (status != cParser.eStatus.None) 
                        {
                            return status.ToString().ToCharArray();
                        }
                        // A trace number above the count of displayed traces yields an empty
                        // reply, not an error.
                        ITrace trace =VnaView.LiveTraces.NumOfDisplayTraces < trNumChecked ? null : GetTrace(trNumChecked);
                        if (trace == null) return string.Empty.ToCharArray();
                        // _dataType is a field, so the data type chosen by the last DATA command
                        // stays in effect for later DATA queries on any trace.
                        string strData = GetDataString(trace, _dataType);
                        // The data is sent as a definite-length block with a "#<digits><length>"
                        // header.
                        return AddHeaderToFormattedData(strData).ToCharArray();
                    },
                ParameterHandlers = new List<ParameterHandler> 
                {
                    new ParameterHandler 
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler> 
                        {
                            { cProgramData.eType.Character, new TypeHandler 
                                { 
                                ImportDelegate = d => _dataType = GetDataType(d.DataString, ref status)
                                }
                            }
                        }
                    }
                }
            };
            return cmd.Run(messageUnit, ref status);
        }
        
        /// <summary>
        /// cParser.SCPI Command::CALCulate[1-16]:FORMat <SWRatio|COMPlex|DEF|IMAGinary|LOGarithmic|MLINear|MLOGarithmic|PHASe|REAL>
        ///Sets the main Y axis graph type format in legacy mode or the specified traces graph format in triple view.The default layout is 2 rows and 2 columns. The command arguments have the follow values to set:SMITh = SWRatio, MLINear = LINear MS/MOnly  All For other choices see: VNA Ch2 Format Menu <Trace, Gain-Phase, Log Mag, Lin Mag, Delay, Real, Imaginary, UnWrapped Phase, Smith Chart, Polar, Step Response, Band Pass, Low Pass Response, Low Pass Step, WindowsTM, Norm to 1, Norm to -3, Norm to -20, Norm to Ref>
        ///Query response: Graph format for the given trace
        //.Min: NA
        //.Max: NA
        //.Default: logarithmic, MLOG
        /// </summary>
        [cCommandString(":CALCulate#:FORMat", "Vna")]
        public cParser.eStatus CALCulateFORMat(cProgramMessageUnit messageUnit) {
            cParser.eStatus status = cParser.eStatus.None;
            // Without a suffix the command applies to trace 1. The trace number is checked inside
            // each delegate, so both the query and the set see the trace state at execution time.
            int traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            CommandWithParam cmd = new CommandWithParam {
                QueryHandler = new QueryCommand {
                    QueryDelegate = () => {
                        CheckTraceNumber(traceNum, ref status);
                        if (status != cParser.eStatus.None) {
                            // An invalid trace number is returned as the status name in the reply
                            // text.
                            return status.ToString().ToCharArray();
                        }
                        return CommandHelper.ToQueryForm(GetTrace(traceNum).GraphType);
                    }
                },
                ParameterHandlers = new List<ParameterHandler> {
                    new ParameterHandler {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler> {
                            { cProgramData.eType.Character, new TypeHandler {
                                ImportDelegate = d => {
                                    CheckTraceNumber(traceNum, ref status); 
                                    if (status == cParser.eStatus.None) {
                                        // ToGraphType reports an unknown format word through
                                        // status, which leaves the trace's format as it was.
                                        var graphType = CommandHelper.ToGraphType(d.DataString, ref status);
                                        if (status == cParser.eStatus.None)
                                            GetTrace(traceNum).GraphType = graphType;
                                    }
                                }
                            }
                        }}
                    }
                }
            };

            return cmd.Run(messageUnit, ref status);
        }

        /// <summary>
        /// cParser.SCPI Command:CALCulate[1−16]:SMOothing:STATe?
        ///Returns the smoothing state of the given trace.
        ///Example
        ///:CALC1:SMOothing:STATe?
        ///1query
        ///Query response: 1 (on) or 0 (off)
        /// </summary>
        [cCommandString(":CALCulate#:SMOothing:STATe", "CAA|Vna")]
        public cParser.eStatus CALCulateSMOothingSTATe(cProgramMessageUnit messageUnit) {
            cParser.eStatus status = cParser.eStatus.None;
            // Without a suffix the state of trace 1 is returned.
            int traceNum = messageUnit.NumericSuffixList.Count == 0 ? 1 : messageUnit.NumericSuffixList[0];
            QueryCommand cmd = new QueryCommand {
                QueryDelegate = () => {
                    CheckTraceNumber(traceNum, ref status);
                    if (status != cParser.eStatus.None) {
                        // An invalid trace number is returned as the status name rather than 1 or
                        // 0.
                        return status.ToString().ToCharArray();
                    }
                    return CommandHelper.ToQueryForm(CommandHelper.ToOnOffStatus(GetTrace(traceNum).IsSmoothingEnabled));
                }
            };
            return cmd.Run(messageUnit, ref status);
        }
    }
}
