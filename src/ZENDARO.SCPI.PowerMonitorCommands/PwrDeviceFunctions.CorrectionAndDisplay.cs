/*
 * Handles SCPI commands for the power monitor: pre-calibration readout and calibration start,
 * sensor zeroing, display scale limits, autoscale, and the forward and reverse display modes of
 * the in-line sensor. Each handler builds a CommandWithParam or CommandBasic, attaches a query
 * delegate and/or parameter handlers keyed by the incoming data type, and hands the message unit
 * to Run. Where a handler declares a local status, its lambdas capture that variable, so values
 * set after the delegates are built, such as the in-line sensor check, are still seen when Run
 * invokes them. The two private helpers turn mode mnemonics into MeasurementModeEnum values for
 * the mode setters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.PowerMeter.View;
using ZENDARO.Common.SCPI;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.PublicInterfaces;
using ZENDARO.Core;
using ZENDARO.Core.Interfaces;
using ZENDARO.Core.View;
using ZENDARO.CommonApp.SCPI;
using static ZENDARO.Common.Terminator;
using ZENDARO.VnaApp.SCPI;
namespace ZENDARO.VnaApp.SCPI
{
    public partial class PwrDeviceFunctions
    {
        /// <summary>
        /// Query-only command that reports the pre-calibration power; its parameter list is empty,
        /// so no setting form is registered.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:PMONitor:PRECaldone")]
        public cParser.eStatus SENSeCORRectionCOLLectPMONitorPRECaldone(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            // PrecalDone is called when the handler is entered, before Run and whether or not the
            // query delegate fires, so the reply carries the value read at dispatch time, not at
            // reply time.
            float power = PowerCal.PrecalDone();

            CommandWithParam command = new CommandWithParam();

            command.QueryHandler =
                new QueryCommand()
                {
                    QueryDelegate = () =>
                    {
                        // Blocks the calling thread for 500 ms before the reply is built, so every
                        // query of this command takes at least half a second.
                        System.Threading.Thread.Sleep(500);
                        // The custom format keeps at most one decimal and copies the trailing
                        // space literally, e.g. -12.34 becomes "-12.3 " and -12.0 becomes "-12 ".
                        string result = string.Format("{0:0.# }", power);
                        // Logs the formatted value at debug level 3 before it is returned.
                        DebugStr.WriteString("Raw P = " + result + " dBm", 3);
                        return string.Format(result).ToCharArray();
                    }
                };
            command.ParameterHandlers = new List<ParameterHandler>();
            return command.Run(messageUnit, ref status);
        }
        /// <summary>
        /// Action-only command that begins power calibration; it has no query or parameters.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:COLLect:PMONitor:STARt")]
        public cParser.eStatus SENSeCORRectionCOLLectPMONitorSTARt(cProgramMessageUnit messageUnit)
        {
            var CommandPrecalStart =
             new CommandBasic()
             {
                 ActionHandler = new ActionHandler()
                 {
                     ExecuteDelegate = () =>
                     {
                         // StartCal runs before the debug output is cleared, so the "Start Power
                         // Cal" line is the first entry written after the clear.
                         PowerCal.StartCal();
                         DebugStr.Clear();
                         DebugStr.WriteString("Start Power Cal", 0);
                     }
                 }
             };
            return CommandPrecalStart.Run(messageUnit);

        }

        /// <summary>
        /// Reads or sets the sensor zero state; the query reads PowerMeterView.ZeroState while the
        /// setters write PowerMeterView.Zero.
        /// </summary>
        [cCommandString("[:SENSe]:CORRection:PMONitor:ZERO[:STATe]")]
        public cParser.eStatus SENSeCORRectionPMONitorZERO(cProgramMessageUnit messageUnit)
        {
            // Shared by the import delegates and Run; CheckForOnOff reports a bad argument here,
            // and the view is only changed while it stays None.
            cParser.eStatus status = cParser.eStatus.None;

            var command = new CommandWithParam();

            command.QueryHandler =
                 new QueryCommand()
                 {
                     QueryDelegate = () =>
                     {
                         // Convert.ToInt16 on the boolean yields 1 or 0, so the reply is "1" when
                         // the state is true and "0" otherwise.
                         return Convert.ToInt16(PowerMeterView.ZeroState).ToString(
                             CultureInfo.InvariantCulture).ToCharArray();
                     }
                 };
            command.ParameterHandlers =
                new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        // The same on/off handling is registered for numeric and string data, so
                        // both forms reach CheckForOnOff.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()

                                {
                                    ImportDelegate = (d) => 
                                        {
                                            bool isOn = CheckForOnOff(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                               // Assigned only after a successful parse, so a
                                               // rejected argument leaves the current zero setting
                                               // unchanged.
                                               PowerMeterView.Zero = isOn;
                                            }
                                        }
                                }
                            },
                            {
                                cProgramData.eType.String,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                        {
                                            bool isOn = CheckForOnOff(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                // Same guarded assignment as the numeric branch.
                                                PowerMeterView.Zero = isOn;
                                            }
                                        }
                                }
                            },
                        }
                    }
                };

            return command.Run(messageUnit, ref status);
        }
        /// <summary>
        /// Reads or sets the upper display scale limit, routing to the in-line sensor's forward
        /// display setup or to the meter's own MaxAmplitude depending on the current sensor type.
        /// </summary>
        [cCommandString(":DISPlay:PMONitor:WINDow[:SCALe]:MAX")]
        public cParser.eStatus DISPlayPMONitorWINDowSCALeMAX(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            // The unit terminator is derived once from the current display unit before the command
            // runs; it is used both to parse the stored limit for queries and to check units on
            // incoming values. A failure here is left in status.
            TerminatorType scaleTerminator = CommandHelper.ToTerminatorType(PowerMeterView.Unit, ref status);

            var command = new CommandWithParam();

            command.QueryHandler =
                 new QueryCommand()
                 {
                     QueryDelegate = () =>
                     {
                         // The sensor type is read each time the delegate runs, so the reply
                         // follows whichever sensor is current at that moment.
                         if (PowerMeterView.CurrentSensorType == SensorType.InLineSensor)
                         {
                             // The stored limit is a string; MSKParse turns it into a double using
                             // the display unit's terminator before it is formatted for the reply.
                             double value = ZENDARO.Common.Utilities.TmUtilities.MSKParse(PowerMeterView.InLineSensor.ForwardDisplaySetup.MaxAmplitude, scaleTerminator);
                             // InvariantCulture keeps the decimal separator in the reply
                             // independent of the host locale.
                             return value.ToString(CultureInfo.InvariantCulture).ToCharArray();
                         }
                         else
                         {
                             double value = ZENDARO.Common.Utilities.TmUtilities.MSKParse(PowerMeterView.MaxAmplitude, scaleTerminator);
                             return value.ToString(CultureInfo.InvariantCulture).ToCharArray();
                         }
                     }
                 };
            command.ParameterHandlers =
                new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                        {
                                            // Extracts the unit suffix the client sent; a bad
                                            // suffix sets status and skips the assignment below.
                                            string enteredTerminator = CheckForScaleTerminator(d , ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                // Checks the entered unit against the display unit
                                                // and yields the string form stored in the view, the
                                                // same form the query later parses.
                                                var value = VerifyUnitsAndGetViewString(d.DataString, enteredTerminator, scaleTerminator);
                                                if(PowerMeterView.CurrentSensorType == SensorType.InLineSensor)
                                                {
                                                    // Written to the same property the query reads for
                                                    // an in-line sensor, so a set followed by a query
                                                    // reports the new limit.
                                                    PowerMeterView.InLineSensor.ForwardDisplaySetup.MaxAmplitude = value;
                                                }
                                                else
                                                {
                                                    PowerMeterView.MaxAmplitude = value;
                                                }
                                                
                                            }
                                        }
                                }
                            },
                        }
                    }
                };
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Lower display scale limit, handled exactly like the MAX command but reading and writing
        /// MinAmplitude.
        /// </summary>
        [cCommandString(":DISPlay:PMONitor:WINDow[:SCALe]:MIN")]
        public cParser.eStatus DISPlayPMONitorWINDowSCALeMIN(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            // As for MAX, the terminator comes from the current display unit and any conversion
            // failure is left in status.
            TerminatorType scaleTerminator = CommandHelper.ToTerminatorType(PowerMeterView.Unit, ref status);

            var command = new CommandWithParam();

            command.QueryHandler =
                 new QueryCommand()
                 {
                     QueryDelegate = () =>
                     {
                         if (PowerMeterView.CurrentSensorType == SensorType.InLineSensor)
                         {
                             // In-line sensor branch: parses the forward display setup's minimum
                             // with the display unit's terminator.
                             double value = ZENDARO.Common.Utilities.TmUtilities.MSKParse(PowerMeterView.InLineSensor.ForwardDisplaySetup.MinAmplitude, scaleTerminator);
                             return value.ToString(CultureInfo.InvariantCulture).ToCharArray();
                         }
                         else
                         {
                             // Non-in-line sensors keep their limit directly on the view.
                             double value = ZENDARO.Common.Utilities.TmUtilities.MSKParse(PowerMeterView.MinAmplitude, scaleTerminator);
                             return value.ToString(CultureInfo.InvariantCulture).ToCharArray();
                         }
                     }
                 };
            command.ParameterHandlers =
                new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                        {
                                            // Same unit-suffix validation as the MAX setter; the
                                            // limit is only stored while status stays None.
                                            string enteredTerminator = CheckForScaleTerminator(d , ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                // Converts the entered number and unit into the
                                                // stored string form before choosing where to write
                                                // it.
                                                var value = VerifyUnitsAndGetViewString(d.DataString, enteredTerminator, scaleTerminator);
                                                if (PowerMeterView.CurrentSensorType == SensorType.InLineSensor)
                                                {
                                                    PowerMeterView.InLineSensor.ForwardDisplaySetup.MinAmplitude = value;
                                                }
                                                else
                                                {
                                                    PowerMeterView.MinAmplitude = value;
                                                }
                                                
                                            }
                                        }
                                }
                            },
                        }
                    }
                };
            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Action-only command that triggers view autoscaling; it takes no parameters and has no
        /// query.
        /// </summary>
        [cCommandString(":DISPlay:PMONitor:WINDow[:SCALe]:AUTOscale")]
        public cParser.eStatus DISPlayPMONitorWINDowSCALeAUTOscale(cProgramMessageUnit messageUnit)
        {
            var command = new CommandBasic()
            {
                ActionHandler = new ActionHandler()
                {
                    ExecuteDelegate = () =>
                    {
                        PowerMeterView.AutoScale();
                    }
                }
            };
            return command.Run(messageUnit);
        }

        /// <summary>
        /// Reads or sets the in-line sensor's forward display mode using short mnemonics.
        /// </summary>
        [cCommandString(":DISPlay:PMONitor:WINDow:FORWard[:MODe]")]
        public cParser.eStatus DISPlayPMONitorWINDowFORWardMODe(cProgramMessageUnit messageUnit)
        {
            // Captured by both delegates; the null-sensor check below sets it after they are
            // built, and they still see that value because the lambdas share the variable.
            cParser.eStatus status = cParser.eStatus.None;

            var command = new CommandWithParam();

            command.QueryHandler =
                 new QueryCommand()
                 {
                     QueryDelegate = () =>
                     {
                         // When status is already set, e.g. CommandError because there is no
                         // in-line sensor, the reply is the status name and InLineSensor is never
                         // dereferenced.
                         if (status != cParser.eStatus.None)
                         {
                             return status.ToString().ToCharArray();
                         }

                         string mode;

                         // Each mnemonic returned here is one the setter accepts, so replies can
                         // be sent back unchanged, e.g. CrestFactor replies "CRES" and "CRES" sets
                         // CrestFactor again.
                         switch (PowerMeterView.InLineSensor.ForwardDisplayMode)
                         {
                             case Core.Interfaces.Common.Constants.MeasurementModeEnum.FwdAveragePower:
                                 mode = "AVGP";
                                 break;
                             case Core.Interfaces.Common.Constants.MeasurementModeEnum.CrestFactor:
                                 mode = "CRES";
                                 break;
                             case Core.Interfaces.Common.Constants.MeasurementModeEnum.BurstAverageAuto:
                                 mode = "AUTO";
                                 break;
                             case Core.Interfaces.Common.Constants.MeasurementModeEnum.BurstAverageManual:
                                 mode = "MAN";
                                 break;
                             case Core.Interfaces.Common.Constants.MeasurementModeEnum.PeakEnvelopePower:
                                 mode = "PKEN";
                                 break;
                             case Core.Interfaces.Common.Constants.MeasurementModeEnum.CCDF:
                                 mode = "CCDF";
                                 break;
                             default:
                                 // Modes outside the forward list produce the text of the
                                 // DeviceSpecificError status name instead of a mnemonic.
                                 mode = cParser.eStatus.DeviceSpecificError.ToString();
                                 break;
                         }

                         return mode.ToCharArray();
                     }
                 };
            command.ParameterHandlers =
                new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                        {
                                            // Skips the mode lookup when an earlier step already
                                            // failed, which also keeps a null InLineSensor from
                                            // being touched.
                                            if(status != cParser.eStatus.None)
                                            {
                                                return;
                                            }
                                           
                                            // Maps the argument text to a mode; an unknown word
                                            // sets status to CommandError and the mode is then
                                            // discarded.
                                            var mode = CheckForFwdDisplayMode(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                PowerMeterView.InLineSensor.ForwardDisplayMode = mode;
                                            }
                                        }
                                }
                            },
                        }
                    }
                };
            // This check comes after the delegates are built but before Run, and the captured
            // status makes both delegates stop early when no in-line sensor is present.
            if (PowerMeterView.InLineSensor == null)
            {
                status = cParser.eStatus.CommandError;
            }

            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Reverse-direction counterpart of the forward mode command, covering average power,
        /// reflection coefficient, return loss and VSWR.
        /// </summary>
        [cCommandString(":DISPlay:PMONitor:WINDow:REVerse[:MODe]")]
        public cParser.eStatus DISPlayPMONitorWINDowREVerseMODe(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            var command = new CommandWithParam();

            command.QueryHandler =
                 new QueryCommand()
                 {
                     QueryDelegate = () =>
                     {
                         // As in the forward query, a status set before Run is returned as text
                         // and InLineSensor is not read.
                         if (status != cParser.eStatus.None)
                         {
                             return status.ToString().ToCharArray();
                         }

                         string mode;

                         // Mnemonics mirror those accepted by CheckForRevDisplayMode, e.g.
                         // ReturnLoss replies "RET", which the setter maps back to ReturnLoss.
                         switch (PowerMeterView.InLineSensor.ReverseDisplayMode)
                         {
                             case Core.Interfaces.Common.Constants.MeasurementModeEnum.RevAveragePower:
                                 mode = "AVGP";
                                 break;
                             case Core.Interfaces.Common.Constants.MeasurementModeEnum.ReflectionCoeff:
                                 mode = "REFL";
                                 break;
                             case Core.Interfaces.Common.Constants.MeasurementModeEnum.ReturnLoss:
                                 mode = "RET";
                                 break;
                             case Core.Interfaces.Common.Constants.MeasurementModeEnum.VSWR:
                                 mode = "VSWR";
                                 break;
                             default:
                                 // Values outside the four reverse modes reply with the
                                 // DeviceSpecificError status name.
                                 mode = cParser.eStatus.DeviceSpecificError.ToString();
                                 break;
                         }

                         return mode.ToCharArray();
                     }
                 };
            command.ParameterHandlers =
                new List<ParameterHandler>()
                {
                    new ParameterHandler()
                    {
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>()
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler()
                                {
                                    ImportDelegate = (d) =>
                                        {
                                            // Early return on a prior error, so a missing in-line
                                            // sensor is reported rather than dereferenced.
                                            if(status != cParser.eStatus.None)
                                            {
                                                return;
                                            }
                                           
                                            // An unrecognised mode word sets CommandError and
                                            // leaves the current reverse mode unchanged.
                                            var mode = CheckForRevDisplayMode(d, ref status);
                                            if (status == cParser.eStatus.None)
                                            {
                                                PowerMeterView.InLineSensor.ReverseDisplayMode = mode;
                                            }
                                        }
                                }
                            },
                        }
                    }
                };
            // Set before Run so the captured status short-circuits both the query and the setter
            // for the reverse mode.
            if (PowerMeterView.InLineSensor == null)
            {
                status = cParser.eStatus.CommandError;
            }

            return command.Run(messageUnit, ref status);
        }

        /// <summary>
        /// Maps a forward mode argument to its enum value, accepting a long and a short spelling
        /// for each mode except CCDF, which has one. Matching is case-insensitive because the text
        /// is upper-cased first, e.g. "crestfactor" and "Cres" both give CrestFactor.
        /// </summary>
        private ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum CheckForFwdDisplayMode(cProgramData data, ref cParser.eStatus status)
        {
            // Check for string
            string mode = data.DataString.ToUpper();
            // Only these spellings are accepted; anything else, including an empty string, reaches
            // the default branch.
            switch (mode)
            {
                case "AVGPOWER":
                case "AVGP":
                    return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.FwdAveragePower;
                case "CRESTFACTOR":
                case "CRES":
                    return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.CrestFactor;
                case "AUTOBURST":
                case "AUTO":
                    return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.BurstAverageAuto;
                case "MANUALBURST":
                case "MAN":
                    return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.BurstAverageManual;
                case "PKENVELOPE":
                case "PKEN":
                    return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.PeakEnvelopePower;
                case "CCDF":
                    return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.CCDF;
                default:
                    // Unknown text is reported only through status; no exception is thrown.
                    status = cParser.eStatus.CommandError;
                    break;
            }

            // Reached only after the default branch; the setters in this class assign the mode
            // only when status is None, so they discard this value.
            return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.FwdAveragePower;
        }

        /// <summary>
        /// Reverse-direction mapping with the same rules: upper-case match, long or short spelling,
        /// CommandError on anything else, e.g. "returnloss" and "RET" both give ReturnLoss.
        /// </summary>
        private ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum CheckForRevDisplayMode(cProgramData data, ref cParser.eStatus status)
        {
            // Check for string
            string mode = data.DataString.ToUpper();
            // Accepted spellings are AVGPOWER/AVGP, REFLECTIONCOEFFICIENT/REFL, RETURNLOSS/RET and
            // VSWR.
            switch (mode)
            {
                case "AVGPOWER":
                case "AVGP":
                    return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.RevAveragePower;
                case "REFLECTIONCOEFFICIENT":
                case "REFL":
                    return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.ReflectionCoeff;
                case "RETURNLOSS":
                case "RET":
                    return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.ReturnLoss;
                case "VSWR":
                    return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.VSWR;
                default:
                    // Failure is signalled only through the ref status argument.
                    status = cParser.eStatus.CommandError;
                    break;
            }

            // Returned only after an unknown mode; the caller in this class ignores it because
            // status is no longer None.
            return ZENDARO.Core.Interfaces.Common.Constants.MeasurementModeEnum.RevAveragePower;
        }
    }
}
