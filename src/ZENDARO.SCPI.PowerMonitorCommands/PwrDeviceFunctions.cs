/*
 * Implements SCPI handlers for a power monitor: on/off switches for overall, forward and reverse
 * relative mode and for max hold, an offset in dB, an averaging count, and three steps of a power
 * calibration sequence. Each handler is tagged with its command string and builds a
 * CommandWithParam or CommandBasic that holds a query delegate plus one import delegate per
 * accepted data type, then passes the message unit to that object's Run. A local status variable
 * is captured by those delegates and also passed to Run by reference, so an error set before Run,
 * or by CheckForOnOff or CheckForOffsetTerminator, is seen by every later step. Setters write
 * straight into PowerMeterView or its InLineSensor. The calibration commands call PowerCal:
 * REFerence reads the current point and writes it to DebugStr, and ABORt and the COMPlete query
 * both clear that debug text.
 */
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core;
using ZENDARO.Core.View;
using ZENDARO.PowerMeter.View;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class PwrDeviceFunctions
    {
        /// <summary>
        /// Switches the power meter's relative mode; the query returns the current RelativeMode
        /// through ToQueryForm. Numeric and character parameters both have handlers, and any other
        /// data type has no entry in TypeHandlers.
        /// </summary>
        [cCommandString(":CALCulate:PMONitor:RELative[:STATe]")]
        public cParser.eStatus CALCulatePMONitorRELativeSTATe(cProgramMessageUnit messageUnit)
        {
            // Starts as None. The import delegates capture this same variable and Run receives it
            // by reference, so each one sees status changes made by the others.
            cParser.eStatus status = cParser.eStatus.None;
            // Describes the command for Run: a query that reports RelativeMode, and one parameter
            // whose handling is chosen by its parsed data type.
            CommandWithParam commandWithParam =
                new CommandWithParam
                    {
                        QueryHandler =
                            new QueryCommand { QueryDelegate = () => (CommandHelper.ToQueryForm(PowerMeterView.RelativeMode)) },
                        ParameterHandlers =
                            new List<ParameterHandler>
                                    {
                                        new ParameterHandler
                                            {
                                                // Keyed by the parsed data type of the parameter;
                                                // both entries apply the same on/off decode to the
                                                // same property.
                                                TypeHandlers =
                                                    new Dictionary<cProgramData.eType, TypeHandler>
                                                        {
                                                            {
                                                                cProgramData.eType.DecimalNumeric, new TypeHandler
                                                                                                {
                                                                                                    ImportDelegate =
                                                                                                        d =>
                                                                                                            {
                                                                                                                // Decimal and Character forms go through the same
                                                                                                                // CheckForOnOff, so numeric 1/0 and ON/OFF both
                                                                                                                // reach RelativeMode. Anything else leaves the mode
                                                                                                                // unchanged and the status not Success.
                                                                                                                bool parameter = CheckForOnOff(d, ref status);
                                                                                                                // Checked after the call because CheckForOnOff
                                                                                                                // reports a bad value only through status; when
                                                                                                                // status is not None the returned bool is not used.
                                                                                                                if (status == cParser.eStatus.None)
                                                                                                                {
                                                                                                                    PowerMeterView.RelativeMode = parameter;
                                                                                                                }
                                                                                                            }
                                                                                                }
                                                                },
                                                            {
                                                                cProgramData.eType.Character, new TypeHandler
                                                                                                {
                                                                                                    ImportDelegate = d =>
                                                                                                        {
                                                                                                            // Same decode as the numeric form, applied to
                                                                                                            // keyword data.
                                                                                                            bool parameter = CheckForOnOff(d, ref status);
                                                                                                            if (status == cParser.eStatus.None)
                                                                                                            {
                                                                                                                PowerMeterView.RelativeMode = parameter;
                                                                                                            }
                                                                                                        }
                                                                                                }
                                                                }
                                                        }
                                            }
                                    }
                    };

            // Run receives the message unit and the shared status, and its return value becomes
            // this command's result.
            return commandWithParam.Run(messageUnit, ref status);

        }

        /// <summary>
        /// Forward-direction relative state, stored on PowerMeterView.InLineSensor. It accepts
        /// numeric and string data, and every delegate checks status first, so a missing sensor
        /// stops both the query and the setter.
        /// </summary>
        [cCommandString(":CALCulate:PMONitor:RELative:FORWard[:STATe]")]
        public cParser.eStatus CALCulatePMONitorRELativeFORWardSTATe(cProgramMessageUnit messageUnit)
        {
            // Can already be ExecutionError when Run starts, because the sensor check below sets
            // it, and the delegates only read this captured variable when they are invoked.
            cParser.eStatus status = cParser.eStatus.None;
            // Building these delegates does not read InLineSensor; it is only dereferenced when
            // Run invokes one, after the null check below has had its effect. With status not
            // None, the query replies with the enum name, e.g. "ExecutionError", instead of the
            // mode.
            CommandWithParam commandWithParam =
                new CommandWithParam
                    {
                        QueryHandler =
                            new QueryCommand { QueryDelegate = () => (status != cParser.eStatus.None ? status.ToString().ToCharArray() : CommandHelper.ToQueryForm(PowerMeterView.InLineSensor.FowardRelativeMode)) },
                        ParameterHandlers =
                            new List<ParameterHandler>
                                    {
                                        new ParameterHandler
                                            {
                                                // Numeric and string data decode the same way; each
                                                // entry guards on status before touching the sensor.
                                                TypeHandlers =
                                                    new Dictionary<cProgramData.eType, TypeHandler>
                                                        {
                                                            {
                                                                cProgramData.eType.DecimalNumeric, new TypeHandler
                                                                                                {
                                                                                                    ImportDelegate =
                                                                                                        d =>
                                                                                                            {
                                                                                                                // Returns early if the sensor check already failed,
                                                                                                                // leaving the mode untouched and the error in
                                                                                                                // status.
                                                                                                                if (status != cParser.eStatus.None) { return; }

                                                                                                                // The value is applied only if CheckForOnOff leaves
                                                                                                                // status at None.
                                                                                                                bool parameter = CheckForOnOff(d, ref status);
                                                                                                                if (status == cParser.eStatus.None)
                                                                                                                {
                                                                                                                    PowerMeterView.InLineSensor.FowardRelativeMode = parameter;
                                                                                                                }
                                                                                                            }
                                                                                                }
                                                                },
                                                            {
                                                                cProgramData.eType.String, new TypeHandler
                                                                                                {
                                                                                                    ImportDelegate = d =>
                                                                                                        {
                                                                                                            // Same early return for string data when no sensor
                                                                                                            // is present.
                                                                                                            if (status != cParser.eStatus.None) { return; }

                                                                                                            bool parameter = CheckForOnOff(d, ref status);
                                                                                                            if (status == cParser.eStatus.None)
                                                                                                            {
                                                                                                                PowerMeterView.InLineSensor.FowardRelativeMode = parameter;
                                                                                                            }
                                                                                                        }
                                                                                                }
                                                                }
                                                        }
                                            }
                                    }
                    };


            // Runs before Run, so a missing in-line sensor turns both the query and the setting
            // form of this command into ExecutionError.
            if (PowerMeterView.InLineSensor == null)
            {
                status = cParser.eStatus.ExecutionError;
            }

            // Status is passed in already set to ExecutionError when the sensor is absent.
            return commandWithParam.Run(messageUnit, ref status);

        }

        /// <summary>
        /// Reverse-direction counterpart of the forward command: the same guards and the same
        /// accepted data types, but it reads and writes ReverseRelativeMode.
        /// </summary>
        [cCommandString(":CALCulate:PMONitor:RELative:REVerse[:STATe]")]
        public cParser.eStatus CALCulatePMONitorRELativeREVerseSTATe(cProgramMessageUnit messageUnit)
        {
            // Shared with the delegates below, and preset to ExecutionError by the sensor check
            // when no in-line sensor exists.
            cParser.eStatus status = cParser.eStatus.None;
            CommandWithParam commandWithParam =
                new CommandWithParam
                    {
                        QueryHandler =
                            new QueryCommand { QueryDelegate = () => (status != cParser.eStatus.None ? status.ToString().ToCharArray() : CommandHelper.ToQueryForm(PowerMeterView.InLineSensor.ReverseRelativeMode)) },
                        ParameterHandlers =
                            new List<ParameterHandler>
                                    {
                                        new ParameterHandler
                                            {
                                                // Numeric and string entries mirror the forward
                                                // command, each returning early when status is
                                                // already set.
                                                TypeHandlers =
                                                    new Dictionary<cProgramData.eType, TypeHandler>
                                                        {
                                                            {
                                                                cProgramData.eType.DecimalNumeric, new TypeHandler
                                                                                                {
                                                                                                    ImportDelegate =
                                                                                                        d =>
                                                                                                            {
                                                                                                                // Skips the write if the sensor check has already
                                                                                                                // failed.
                                                                                                                if (status != cParser.eStatus.None) { return; }

                                                                                                                // A value CheckForOnOff rejects leaves status set,
                                                                                                                // so the assignment below is skipped.
                                                                                                                bool parameter = CheckForOnOff(d, ref status);
                                                                                                                if (status == cParser.eStatus.None)
                                                                                                                {
                                                                                                                    PowerMeterView.InLineSensor.ReverseRelativeMode = parameter;
                                                                                                                }
                                                                                                            }
                                                                                                }
                                                                },
                                                            {
                                                                cProgramData.eType.String, new TypeHandler
                                                                                                {
                                                                                                    ImportDelegate = d =>
                                                                                                        {
                                                                                                            // Same early return for string data.
                                                                                                            if (status != cParser.eStatus.None) { return; }

                                                                                                            bool parameter = CheckForOnOff(d, ref status);
                                                                                                            if (status == cParser.eStatus.None)
                                                                                                            {
                                                                                                                PowerMeterView.InLineSensor.ReverseRelativeMode = parameter;
                                                                                                            }
                                                                                                        }
                                                                                                }
                                                                }
                                                        }
                                            }
                                    }
                    };


            // Must come before Run so that the delegates see ExecutionError instead of
            // dereferencing a null sensor.
            if (PowerMeterView.InLineSensor == null)
            {
                status = cParser.eStatus.ExecutionError;
            }

            // Returns whatever status the sensor check and the delegates have left.
            return commandWithParam.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Sets or reads the power offset, whose only accepted unit is dB. The setter stores text
        /// in PowerMeterView.OffsetValue, and the query converts that text back with MSKParse and
        /// formats the result.
        /// </summary>
        [cCommandString(":CALCulate:PMONitor:OFFSet")]
        public cParser.eStatus CALCulatePMONitorOFFSet(cProgramMessageUnit messageUnit)
        {
            // Shared with the import delegate, which sets it through CheckForOffsetTerminator when
            // the suffix is not dB.
            cParser.eStatus status = cParser.eStatus.None;
            // Unit handed to MSKParse when the stored offset text is read back for a query.
            TerminatorType offsetTerminator = TerminatorType.dB;
            // The query formats MSKParse's result with the invariant culture, so the reply always
            // uses '.' as the decimal separator whatever the machine's locale.
            CommandWithParam commandWithParam =
                new CommandWithParam
                    {
                        QueryHandler =
                            new QueryCommand
                                {
                                    QueryDelegate =
                                        ()
                                        =>
                                        (TmUtilities.MSKParse(PowerMeterView.OffsetValue, offsetTerminator).ToString(CultureInfo.InvariantCulture).ToCharArray())
                                },
                        ParameterHandlers =
                            new List<ParameterHandler>
                                {
                                    new ParameterHandler
                                        {
                                            // The offset arrives as a number with an optional
                                            // suffix.
                                            TypeHandlers =
                                                new Dictionary<cProgramData.eType, TypeHandler>
                                                    {
                                                        {
                                                            cProgramData.eType.DecimalNumeric, new TypeHandler
                                                                                            {
                                                                                                ImportDelegate =
                                                                                                    d =>
                                                                                                        {
                                                                                                            // Returns the dB terminator string on success, or
                                                                                                            // sets ExecutionError for any other suffix.
                                                                                                            string terminatorToUse = CheckForOffsetTerminator(d, ref status);
                                                                                                            // The offset is written only when the suffix was
                                                                                                            // accepted; otherwise the stored offset keeps its
                                                                                                            // previous value.
                                                                                                            if (status == cParser.eStatus.None)
                                                                                                            {
                                                                                                                // ToViewString combines the number text and the dB
                                                                                                                // terminator into the form the view stores and the
                                                                                                                // query later parses.
                                                                                                                PowerMeterView.OffsetValue = CommandHelper.ToViewString(d.DataString, terminatorToUse);
                                                                                                            }
                                                                                                        }
                                                                                            }
                                                            }
                                                    }
                                        }

                                }
                    };


            // Returns ExecutionError when the suffix check failed, otherwise whatever Run reports.
            return commandWithParam.Run(messageUnit, ref status);

        }

        /// <summary>
        /// Averaging count for the power monitor; the query returns the view's RunningAverage text
        /// unchanged.
        /// </summary>
        [cCommandString(":CALCulate:PMONitor:AVERage:COUNt")]
        public cParser.eStatus CALCulatePMONitorAVERageCOUNt(cProgramMessageUnit messageUnit)
        {
            // No handler here changes status, so any error comes from Run itself.
            cParser.eStatus status = cParser.eStatus.None;
            CommandWithParam commandWithParam =
                new CommandWithParam
                    {
                        QueryHandler = new QueryCommand { QueryDelegate = () => (PowerMeterView.RunningAverage.ToCharArray()) },
                        ParameterHandlers =
                            new List<ParameterHandler>
                                {
                                    new ParameterHandler
                                        {
                                            // The count is not range-checked here, and its text
                                            // goes to the view as received.
                                            TypeHandlers =
                                                new Dictionary<cProgramData.eType, TypeHandler>
                                                    {
                                                        {
                                                            cProgramData.eType.DecimalNumeric, new TypeHandler
                                                                                            {
                                                                                                ImportDelegate =
                                                                                                    d =>
                                                                                                        {
                                                                                                            // Only decimal numeric data has a handler, so
                                                                                                            // keyword or string values have no import delegate
                                                                                                            // for this command.
                                                                                                            PowerMeterView.RunningAverage = d.DataString;
                                                                                                        }
                                                                                            }
                                                            }
                                                    }
                                        }

                                }
                    };


            // The result depends only on Run, since the import delegate never sets status.
            return commandWithParam.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Max hold on/off. It uses the same decode as the relative state command, but its second
        /// accepted type is String rather than Character, and no sensor check or status precheck
        /// applies.
        /// </summary>
        [cCommandString(":CALCulate:PMONitor:MAXHold[:STATe]")]
        public cParser.eStatus CALCulatePMONitorMAXHoldSTATe(cProgramMessageUnit messageUnit)
        {
            // Set only through CheckForOnOff inside the import delegates.
            cParser.eStatus status = cParser.eStatus.None;
            CommandWithParam commandWithParam =
                new CommandWithParam
                    {
                        QueryHandler =
                            new QueryCommand { QueryDelegate = () => (CommandHelper.ToQueryForm(PowerMeterView.MaxHold)) },
                        ParameterHandlers =
                            new List<ParameterHandler>
                                    {
                                        new ParameterHandler
                                            {
                                                // Numeric and string data both go to CheckForOnOff
                                                // and then to MaxHold.
                                                TypeHandlers =
                                                    new Dictionary<cProgramData.eType, TypeHandler>
                                                        {
                                                            {
                                                                cProgramData.eType.DecimalNumeric, new TypeHandler
                                                                                                {
                                                                                                    ImportDelegate =
                                                                                                        d =>
                                                                                                            {
                                                                                                                // An invalid value leaves status set and MaxHold
                                                                                                                // unchanged.
                                                                                                                bool parameter = CheckForOnOff(d, ref status);
                                                                                                                if (status == cParser.eStatus.None)
                                                                                                                {
                                                                                                                    PowerMeterView.MaxHold = parameter;
                                                                                                                }
                                                                                                            }
                                                                                                }
                                                                },
                                                            {
                                                                cProgramData.eType.String, new TypeHandler
                                                                                                {
                                                                                                    ImportDelegate = d =>
                                                                                                        {
                                                                                                            // Same path for string data.
                                                                                                            bool parameter = CheckForOnOff(d, ref status);
                                                                                                            if (status == cParser.eStatus.None)
                                                                                                            {
                                                                                                                PowerMeterView.MaxHold = parameter;
                                                                                                            }
                                                                                                        }
                                                                                                }
                                                                }
                                                        }
                                            }
                                    }
                    };

            // The status returned reflects any CheckForOnOff failure as well as Run's own result.
            return commandWithParam.Run(messageUnit, ref status);

        }

        /// <summary>
        /// Validates the suffix attached to an offset value and normalises it. The check runs on
        /// the upper-cased suffix, so "db", "dB" and "DB" all pass, and an empty suffix also passes
        /// and is treated as dB.
        /// </summary>
        private string CheckForOffsetTerminator(cProgramData data, ref cParser.eStatus status)
        {
            // Upper-casing here is what makes the comparison below ignore letter case.
            string sOffsetTerminator = data.DataSuffix.ToUpper();
            const TerminatorType offsetTerminator = TerminatorType.dB;

            // Example: the suffix "dBm" becomes "DBM", matches neither test, sets ExecutionError
            // and is returned as "DBM"; the caller then skips writing the offset because status is
            // no longer None.
            if (sOffsetTerminator != "" && sOffsetTerminator != "DB")
            {
                status = cParser.eStatus.ExecutionError;
            }
            else
            {
                // On success the result is always the table entry for dB, so an empty suffix ends
                // up with the same terminator as an explicit DB.
                sOffsetTerminator = TerminatorTypeString[(int)offsetTerminator];
            }

            // On failure the caller receives the upper-cased suffix, but it does not use it
            // because status is set.
            return sOffsetTerminator;
        }

        /// <summary>
        /// Returns the current calibration point as "frequency,level,last" and writes it to
        /// DebugStr. PowerCal.GetFrequencyPowerLevel is called as soon as the handler is entered,
        /// before Run, so it runs on every dispatch of this command whatever its form.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:PMONitor:REFerence")]
        public cParser.eStatus SENSeCORRectionCOLLectPMONitorREFerence(cProgramMessageUnit messageUnit)
        {
            Double refFrequency = 200000;
            Double refLevel = -10;

            // Holds 1 when PowerCal reports the last calibration point, 0 otherwise.
            int isLastStep = 1;

            PowerCalFrequencyPowerPair freqPower = PowerCal.GetFrequencyPowerLevel();

            // Encoded as 1 or 0 so the reply carries an integer flag rather than a boolean word.
            isLastStep = freqPower.IsLastCalPoint ? 1 : 0;

            // Key is the frequency and Value the power level of the pair PowerCal returns.
            refFrequency = freqPower.KeyAndValue.Key;
            refLevel = freqPower.KeyAndValue.Value;

            // Nothing in this handler sets status before Run.
            cParser.eStatus status = cParser.eStatus.None;
            // The handler list is empty, so no parameter data type has an import delegate, and the
            // query is the form that returns data.
            CommandWithParam commandWithParam =
                new CommandWithParam
                {
                    QueryHandler = new QueryCommand { QueryDelegate = () =>
                    {
                        // F1 gives one decimal place and is used only for the debug text; for
                        // example 1000000 becomes "1000000.0" and -10 becomes "-10.0".
                        string sRefFrequency = refFrequency.ToString("F1",CultureInfo.InvariantCulture);
                        string sRefLevel = refLevel.ToString("F1", CultureInfo.InvariantCulture);
                        string sLastStep = isLastStep.ToString();
                        // Each line is written with index 0, 1 or 2; ABORt and the COMPlete query
                        // clear DebugStr.
                        DebugStr.WriteString(String.Format("F = {0}",sRefFrequency),0);
                        DebugStr.WriteString(String.Format("P = {0}", sRefLevel),1);
                        DebugStr.WriteString(String.Format("Last Point = {0}", sLastStep), 2);
                        // The reply uses the default double format under the invariant culture,
                        // not F1, so frequency 1000000, level -10 and the last point give
                        // "1000000,-10,1".
                        return (String.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", refFrequency, refLevel, isLastStep).ToCharArray());
                    } },
                    ParameterHandlers =
                        new List<ParameterHandler>()
                };


            // Run receives the query delegate built from the values read above.
            return commandWithParam.Run(messageUnit, ref status);

        }

        /// <summary>
        /// Action-only command with no query and no parameters: it stops the calibration and clears
        /// its debug text.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:PMONitor:ABORt")]
        public cParser.eStatus SENSeCORRectionCOLLectPMONitorABORt(cProgramMessageUnit messageUnit)
        {
            CommandBasic commandBasic =
                new CommandBasic
                    {
                        ActionHandler =
                            new ActionHandler
                                {
                                    ExecuteDelegate =
                                        () =>
                                            {
                                                // Aborts the calibration first, then wipes the point
                                                // text REFerence wrote to DebugStr.
                                                PowerCal.AbortCal();
                                                DebugStr.Clear();
                                            }
                                }
                    };
            // CommandBasic.Run takes no status; its return value is the command result.
            return commandBasic.Run(messageUnit);
        }

        /// <summary>
        /// Ends the calibration. CalComplete is called as soon as the handler is entered, before
        /// Run, whatever form the message takes; the query then waits and replies "1".
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:PMONitor:COMPlete")]
        public cParser.eStatus SENSeCORRectionCOLLectPMONitorCOMPlete(cProgramMessageUnit messageUnit)
        {
            // Nothing in this handler changes status before Run.
            cParser.eStatus status = cParser.eStatus.None;
            // Called before the command object is built, so completion happens even if Run later
            // rejects the message.
            PowerCal.CalComplete();

            // Empty handler list: no parameter types are accepted, and the query is the only
            // delegate.
            CommandWithParam commandWithParam =
                new CommandWithParam
                {
                    QueryHandler = new QueryCommand { QueryDelegate = () => 
                    {
                        // Slow operation, Give IPP some time to calculate
                        Thread.Sleep(3000);
                        // Clears the calibration point text after the wait.
                        DebugStr.Clear();
                        // Constant reply: the query reports 1 regardless of what CalComplete did.
                        return (String.Format("1").ToCharArray());
                    } },
                    ParameterHandlers =
                        new List<ParameterHandler>()
                };


            // Returns Run's status; CalComplete has already run by this point.
            return commandWithParam.Run(messageUnit, ref status);
        }
    }
}
