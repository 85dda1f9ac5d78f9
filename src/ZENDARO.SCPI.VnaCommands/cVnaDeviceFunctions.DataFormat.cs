/*
 * Handles the SCPI commands for output data format, the data multiplier, RF state and a few
 * diagnostics, plus the helpers that turn trace values into reply text. Each command method is
 * bound to its command string by a cCommandString attribute and builds a command object from a
 * query delegate and parameter handlers. A local status variable is captured by the handler
 * lambdas and passed by ref into Run, so an error found while importing a parameter reaches the
 * returned status. Format choices live in _dataFormat, _formatBitValue and
 * LiveTraces.SCPIDataMultiplier, and the IF gain calibration query and its result query share the
 * calPass field.
 */
using ZENDARO.Common;
using static ZENDARO.Common.Extensions.ArrayExtension;
using static ZENDARO.Common.Terminator;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.VnaGui;
using ZENDARO.VnaGui.View;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaApp.SCPI
{
    /// <summary>
    /// This class implements CAA compatible SCPI commands.
    /// In general, one command is mapped to one specific method in this class.
    /// The method is given SCPI objects and returns with SCPI status.
    /// Some requires additional data manipulation and are handled locally in these methods.
    /// </summary>
    public partial class cVnaDeviceFunctions
    {
        #region FORMat Command Subsystem

        /// <summary>
        /// Sets or queries the reply data format. A query returns only the format name for ASC (for
        /// example "ASC"), and the name, a comma and the bit count for the others (for example
        /// "REAL,32").
        /// </summary>
        [cCommandString(":FORMat[:READings][:DATA]", "CAA|Vna")]
        public cParser.eStatus FORMatREADingsDATA(cProgramMessageUnit messageUnit)
        {
            // Shared by both import lambdas and by Run; each lambda writes its field only while
            // this is still None, so a rejected value leaves the previous setting in place.
            cParser.eStatus status = cParser.eStatus.None;
            var command = new CommandWithOptionalParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => (_dataFormat == DataFormatEnum.ASC ? _dataFormat.ToString() : _dataFormat.ToString() + "," + _formatBitValue).ToCharArray()
                },

                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // The first parameter is character data naming the format, checked by
                        // GetDataFormatType.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.Character, new TypeHandler
                            {
                                ImportDelegate = d => { var format = GetDataFormatType(d.DataString, ref status); if (status == cParser.eStatus.None) _dataFormat = format; }
                            }}
                        }
                    },
                    new ParameterHandler // This parameter is not documented in the programming manual, however it's supported.
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.DecimalNumeric, new TypeHandler
                            {
                                ImportDelegate = d => { var bits = GetFormatBitValue(d.DataString, ref status); if (status == cParser.eStatus.None) _formatBitValue = bits; }
                            }}
                        },
                        IsOptional = true,
                        DefaultValue = new cProgramData(cProgramData.eType.DecimalNumeric, "32") 
                    }
                }

            };

            // Run receives status by ref so errors set inside the import delegates decide the
            // command's result.
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// CAA form of the multiplier command; the query answers "1M" when the stored multiplier
        /// equals OneMillion and "1" for any other value.
        /// </summary>
        [cCommandString(":FORMat[:READings][:DATA]:MULTiplier", "CAA")]
        public cParser.eStatus FORMatREADingsDATAMULTiplier(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            var command = new CommandWithOptionalParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => (VnaView.LiveTraces.SCPIDataMultiplier == OneMillion ? "1M" : "1").ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // When the parameter is omitted, the default "1" carries the suffix "M",
                        // so the stored multiplier is 1 times the Mega prefix value.
                        IsOptional = true,
                        DefaultValue = new cProgramData(cProgramData.eType.DecimalNumeric, "1", "M"),
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        // The integer mantissa is multiplied by the value for the
                                        // suffix (G, M, K or none), so "1M" becomes 1 times the
                                        // Mega value; an unknown suffix sets ExecutionError.
                                        var mul = Convert.ToInt16(d.DataString) * CheckForNumericSuffix(d, ref status);
                                        if (status == cParser.eStatus.None)
                                        {
                                            // Stored only when both the suffix check and any
                                            // earlier import left status at None.
                                            VnaView.LiveTraces.SCPIDataMultiplier = (int) mul;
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
        /// Vna form of the same command; it differs from the CAA form only in its default, which
        /// carries no suffix.
        /// </summary>
        [cCommandString(":FORMat[:READings][:DATA]:MULTiplier", "Vna")]
        public cParser.eStatus FORMatREADingsDATAMULTiplierVna(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            var command = new CommandWithOptionalParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => (VnaView.LiveTraces.SCPIDataMultiplier == OneMillion ? "1M" : "1").ToCharArray()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // An omitted parameter here resolves to 1 times the no-prefix value rather
                        // than the Mega value.
                        IsOptional = true,
                        DefaultValue = new cProgramData(cProgramData.eType.DecimalNumeric, "1"),
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        var mul = Convert.ToInt16(d.DataString) * CheckForNumericSuffix(d, ref status);
                                        if (status == cParser.eStatus.None)
                                        {
                                            VnaView.LiveTraces.SCPIDataMultiplier = (int) mul;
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
        #endregion

        #region Stimulus Subsystem

        /// <summary>
        /// Sets or queries RF on/off through ViewSweep.RFInHold. Unlike the format command this
        /// uses CommandWithParam, and the value may be sent either as a character token or as a
        /// number.
        /// </summary>
        [cCommandString("[:SENSe]:RFON[:STATe]", "CAA|Vna|VVM")]
        public cParser.eStatus SenseRfOnState(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            var command = new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => ViewSweep.RFInHold.ToQueryForm()
                },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // Character and decimal forms are handled identically; both go through
                        // CheckForOnOff, so a word such as ON and a numeric value are validated by
                        // the same rule.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            {cProgramData.eType.Character, new TypeHandler
                            {
                                ImportDelegate = d =>
                                        {
                                            var requestOn = CheckForOnOff(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                ViewSweep.RFInHold = requestOn.ToOnOffStatus();
                                            }
                                        }
                            }},
                            {cProgramData.eType.DecimalNumeric, new TypeHandler
                            {
                                ImportDelegate = d =>
                                        {
                                            var requestOn = CheckForOnOff(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                ViewSweep.RFInHold = requestOn.ToOnOffStatus();
                                            }
                                        }
                            }}
                        }
                    }
                }
            };
            return command.Run(messageUnit, ref status);
        }
        #endregion

        #region Utilities (local)
        /// <summary>
        /// Maps a format token to DataFormatEnum, without regard to case, accepting long and short
        /// spellings ("ascii", "ASC", "int", "REAL").
        /// </summary>
        private DataFormatEnum GetDataFormatType(string parameter, ref cParser.eStatus status)
        {
            switch (parameter.ToUpper())
            {
                case "ASCII":
                case "ASC":
                    return DataFormatEnum.ASC;

                case "INTEGER":
                case "INT":
                    return DataFormatEnum.INT;

                case "REAL":
                    return DataFormatEnum.REAL;
            }

            // Any other token sets ExecutionError; the returned ASC is only a placeholder, since
            // the caller stores the format only when status is None.
            status = cParser.eStatus.ExecutionError;
            return DataFormatEnum.ASC;
        }

        /// <summary>
        /// Maps "X1" to 1 and "X1M" to OneMillion, without regard to case; other tokens set
        /// ExecutionError and return 1.
        /// </summary>
        private int GetDataFormatMultiplier(string parameter, ref cParser.eStatus status)
        {
            switch (parameter.ToUpper())
            {
                case "X1":
                    return 1;

                case "X1M":
                    return OneMillion;
            }

            status = cParser.eStatus.ExecutionError;
            return 1;
        }

        /// <summary>
        /// Accepts only 32 as the bit count. "64" parses to 64 and sets ExecutionError, and text
        /// that does not parse also sets ExecutionError and returns the starting 32.
        /// </summary>
        private int GetFormatBitValue(string parameter, ref cParser.eStatus status)
        {
            var value = 32;
            try
            {
                value = Convert.ToInt32(parameter.ToUpper());
                if (value != 32)
                {
                    status = cParser.eStatus.ExecutionError;
                }
            }
            catch
            {
                status = cParser.eStatus.ExecutionError;
            }
            return value;
        }

        /// <summary>
        /// Builds a binary block of interleaved real and imaginary values: slot 2i holds real[i]
        /// and slot 2i+1 holds imag[i], each scaled and cast to int.
        /// </summary>
        private string FormatDataInt32(IEnumerable<float> real, IEnumerable<float> imag, double dataMultipler)
        {
            var realList = real.ToList();
            var imagList = imag.ToList();
            var listLength = realList.Count + imagList.Count;
            // Sized for the two lists together; imag must hold at least as many items as real,
            // because it is read at each real index.
            var formatedArray = new int[listLength];
            var i = 0;
            foreach (var f in realList)
            {
                var index = i* 2;
                // The (int) cast truncates toward zero, so 1.75 becomes 1 and -1.75 becomes -1.
                formatedArray[index] = (int)(f * dataMultipler);
                formatedArray[index + 1] = (int)(imagList[i] * dataMultipler);
                i++;
            }
            var bytes = formatedArray.ToByteArray();
            // The bytes are turned into a string through code page 1252 so the binary payload can
            // travel in a string reply, one character per byte.
            return Encoding.GetEncoding(1252).GetString(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Single-list form with no interleaving.
        /// </summary>
        private string FormatDataInt32(IEnumerable<float> real, double dataMultipler)
        {
            // Unlike the cast in the paired form, Convert.ToInt32 rounds to the nearest integer
            // with halves going to even, so 2.5 gives 2 and 3.5 gives 4.
            var formatedInt32 = real.Select(f => Convert.ToInt32(f * dataMultipler)).ToArray();
            var bytes = formatedInt32.ToByteArray();
            return Encoding.GetEncoding(1252).GetString(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Same interleaved layout as the paired int form, but each scaled value is narrowed back
        /// to a 32-bit float.
        /// </summary>
        private string FormatDataReal32(IEnumerable<float> real, IEnumerable<float> imag, double dataMultipler)
        {
            var realList = real.ToList();
            var imagList = imag.ToList();
            var listLength = realList.Count + imagList.Count;
            var formatedArray = new float[listLength];
            var i = 0;
            foreach (var f in realList)
            {
                var index = i * 2;
                formatedArray[index] = (float)(f * dataMultipler);
                formatedArray[index + 1] = (float)(imagList[i] * dataMultipler);
                i++;
            }
            var bytes = formatedArray.ToByteArray();
            return Encoding.GetEncoding(1252).GetString(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Single-list float form; each value is scaled as a double and then converted back to
        /// float.
        /// </summary>
        private string FormatDataReal32(IEnumerable<float> real, double dataMultipler)
        {
            var formatedInt32 = real.Select(f => Convert.ToSingle(f * dataMultipler)).ToArray();
            var bytes = formatedInt32.ToByteArray();
            return Encoding.GetEncoding(1252).GetString(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes real,imag pairs as text, each value followed by a comma, including the last: real
        /// [1.5] and imag [-2] with multiplier 1 give "1.5,-2,".
        /// </summary>
        private string FormatDataASC(IEnumerable<float> real, IEnumerable<float> imag, double dataMultipler)
        {
            var realEnumerator = real.GetEnumerator();
            var imagEnumerator = imag.GetEnumerator();

            // _outputStringBuilder is a shared field that is cleared here and reused, so any
            // string built earlier must already have been taken out with ToString.
            var splitStr = _outputStringBuilder.Length;
            _outputStringBuilder.Remove(0, splitStr);
            try
            {
                // Stops when either sequence ends; real is advanced first, so when it runs out
                // imag is not advanced again.
                while (realEnumerator.MoveNext() && imagEnumerator.MoveNext())
                {
                    _outputStringBuilder.Append(FormatFloat(realEnumerator.Current, dataMultipler) + "," + FormatFloat(imagEnumerator.Current, dataMultipler) + ",");
                }
            }
            catch (InvalidOperationException)
            {
                return _outputStringBuilder.ToString();
            }
            return _outputStringBuilder.ToString();
        }

        /// <summary>
        /// Single-list text form; every value is followed by a comma, so [1, 2] gives "1,2,".
        /// </summary>
        private string FormatDataASC(IEnumerable<float> real, double dataMultipler)
        {
            var realEnumerator = real.GetEnumerator();

            var splitStr = _outputStringBuilder.Length;
            _outputStringBuilder.Remove(0, splitStr);
            try
            {
                while (realEnumerator.MoveNext())
                {
                    _outputStringBuilder.Append(FormatFloat(realEnumerator.Current, dataMultipler) + ",");
                }
            }
            catch (InvalidOperationException)
            {
                return _outputStringBuilder.ToString();
            }
            return _outputStringBuilder.ToString();
        }

        /// <summary>
        /// The float is widened to double by the multiplication, so the text shows the double's
        /// digits and a float such as 0.1 can print with extra digits. InvariantCulture keeps '.'
        /// as the decimal separator whatever the machine's locale is.
        /// </summary>
        private string FormatFloat(float val, double dataMultipler)
        {
            return (val*dataMultipler).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Prefixes data with a definite-length block header: '#', the digit count of the length,
        /// then the length.
        /// </summary>
        private string AddHeaderToFormattedData(string dataStr)
        {

            var length = dataStr.Length;
            // The "00000" format pads to at least five digits, so lenOfLen is 5 for lengths up to
            // 99999 and grows beyond that; 8 characters of data give "#500008" followed by the
            // data.
            var lengthStr = length.ToString("00000");
            var lenOfLen = lengthStr.Length;

            return string.Format("#{0}{1}{2}", lenOfLen, lengthStr, dataStr);
        }

        /// <summary>
        /// Turns the suffix of numeric data into a scale factor taken from TerminatorPrefixValue,
        /// using the prefix's enum position as the index.
        /// </summary>
        private double CheckForNumericSuffix(cProgramData data, ref cParser.eStatus status)
        {
            var suffix = data.DataSuffix.ToUpper();
            TerminatorPrefix prefix;
            switch (suffix)
            {
                case "G":
                    prefix = TerminatorPrefix.Giga;
                    break;
                case "M":
                    prefix = TerminatorPrefix.Mega;
                    break;
                case "K":
                    prefix = TerminatorPrefix.kilo;
                    break;
                // No suffix is valid and maps to the none prefix.
                case "":
                    prefix = TerminatorPrefix.none;
                    break;
                // An unrecognized suffix sets ExecutionError and falls back to the none entry, so
                // the caller still gets a number but must check status before using it.
                default:
                    prefix = TerminatorPrefix.none;
                    status = cParser.eStatus.ExecutionError;
                    break;
            }
            return TerminatorPrefixValue[(int)prefix];
        }

        #endregion

        #region Diagnostic Subsystem

        /// <summary>
        /// Runs the factory IF gain calibration inside a query and replies with 1 if it passed and
        /// 0 otherwise.
        /// </summary>
        [cCommandString(":DIAGnostic:CORRection:IFGain:FACTory", "CAA|Vna")]
        public cParser.eStatus DIAGnosticCORRectionIFGainFACTory(cProgramMessageUnit messageUnit)
        {

            var command = new QueryCommand
            {
                QueryDelegate = () =>
                {
                    // Reset first so a run that never reports completion answers 0 and not the
                    // previous run's result.
                    calPass = 0;
                    // Subscribed before the calibration starts so a completion raised at once is
                    // not missed; the handler unsubscribes itself.
                    ViewDiagnostics.FactoryIFCalCompletedEvent += ViewHardwareCal_FactoryIFCalCompletedEvent;
                    TimedWaitTillOperationCompletes(() => ViewDiagnostics.StartFactoryIFCal(), 120);

                    // Reads calPass after the timed wait; the value is 1 only if the completion
                    // handler saw CalStatus.CalPass.
                    return calPass.ToString().ToCharArray();
                }
            };
            return command.Run(messageUnit);
        }

        /// <summary>
        /// Completion handler for the IF calibration; it detaches itself on the first event, so
        /// each query's subscription handles at most one completion.
        /// </summary>
        void ViewHardwareCal_FactoryIFCalCompletedEvent(object sender, EventArgs e)
        {
            ViewDiagnostics.FactoryIFCalCompletedEvent -= ViewHardwareCal_FactoryIFCalCompletedEvent;

            // The event args must be OneParamEventArg<CalStatus>, or this cast throws.
            var arg = ((OneParamEventArg<CalStatus>)e).Arg1;
            calPass = (arg == CalStatus.CalPass) ? 1 : 0;

            // Set after calPass is written, so anything that reacts to this flag sees the final
            // result.
            _isExpectedEventReceived = true;
        }

        /// <summary>
        /// Returns the calPass value left by the most recent calibration query without starting a
        /// new run.
        /// </summary>
        [cCommandString(":DIAGnostic:CORRection:IFGain:FACTory:RESult", "CAA|Vna")]
        public cParser.eStatus DIAGnosticCORRectionIFGainFACToryRESult(cProgramMessageUnit messageUnit)
        {
            var command = new QueryCommand
            {
                QueryDelegate = () => calPass.ToString().ToCharArray()
            };
            return command.Run(messageUnit);
        }

        /// <summary>
        /// Query-only command that switches the verification to the open standard and always
        /// answers "1"; the reply does not depend on the switch call's outcome.
        /// </summary>
        [cCommandString(":DIAGnostic:INSTacal:OPEN", "CAA")]
        public cParser.eStatus DIAGnosticINSTacalOPEN(cProgramMessageUnit messageUnit)
        {
            var command = new QueryCommand
            {
                QueryDelegate = () =>
                {
                    InstaCalVerification.SwitchToOpen();
                    return "1".ToCharArray();
                }
            };
            return command.Run(messageUnit);
        }


        /// <summary>
        /// Same pattern as the open command, switching to the short standard.
        /// </summary>
        [cCommandString(":DIAGnostic:INSTacal:SHORt", "CAA")]
        public cParser.eStatus DIAGnosticINSTacalSHORt(cProgramMessageUnit messageUnit)
        {
            var command = new QueryCommand
            {
                QueryDelegate = () =>
                {
                    InstaCalVerification.SwitchToShort();
                    return "1".ToCharArray();
                }
            };
            return command.Run(messageUnit);
        }


        /// <summary>
        /// Same pattern as the open command, switching to the load standard.
        /// </summary>
        [cCommandString(":DIAGnostic:INSTacal:LOAD", "CAA")]
        public cParser.eStatus DIAGnosticINSTacalLoad(cProgramMessageUnit messageUnit)
        {
            var command = new QueryCommand
            {
                QueryDelegate = () =>
                {
                    InstaCalVerification.SwitchToLoad();
                    return "1".ToCharArray();
                }
            };
            return command.Run(messageUnit);
        }

        #endregion
    }
}
