/*
 * Implements SCPI remote command handlers for the in-line sensor's video bandwidth, duty cycle and
 * CCDF threshold, for the power unit and for an operation status query, plus alias headers for
 * correction-collection commands. Each handler is tagged with a cCommandString header and builds a
 * CommandWithParam or QueryCommand. Its query delegate formats the current value as characters,
 * and its type handlers, keyed by program-data type, parse and apply a new value. A local status
 * variable is captured by the lambdas and passed by ref to Run, so an error set inside a delegate
 * is visible through that reference. The in-line sensor handlers check that
 * PowerMeterView.InLineSensor exists before reading or writing, and the private Check helpers turn
 * parameter text into enum values, flagging ExecutionError on unknown input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.PowerMeter.View;
using PostSharp.Aspects;
using Terminator = ZENDARO.Common.Terminator;

namespace ZENDARO.VnaApp.SCPI
{
    public partial class PwrDeviceFunctions
    {
        #region Power Meter

        /// <summary>
        /// Video bandwidth accepts either the character mnemonic FULL or a numeric value with a
        /// frequency suffix (4 kHz or 200 kHz), and its query replies with one of three fixed
        /// strings.
        /// </summary>
        [ZENDARO.CommonApp.SCPI.Parser.cCommandString(":CONFig:PMONitor:ILSensor:VBW")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigPMONitorILSensorVBW(cProgramMessageUnit messageUnit)
        {
            // A fresh status exists for each call and is shared by both import delegates and Run,
            // so whatever a delegate writes here is what Run sees through its ref parameter.
            var status = cParser.eStatus.None;

            return (new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate =
                        () =>
                        {
                            // With no sensor attached the query replies with the name text of the
                            // ExecutionError status instead of a bandwidth.
                            if (PowerMeterView.InLineSensor == null)
                                return cParser.eStatus.ExecutionError.ToString().ToCharArray();

                            switch (PowerMeterView.InLineSensor.VBW)
                            {
                                case VBWEnum.Full:
                                    return "FULL".ToCharArray();

                                case VBWEnum.FourKHz:
                                    return "4KHz".ToCharArray();

                                case VBWEnum.TwoHundredsKHz:
                                    return "200KHz".ToCharArray();

                                // Any VBW value outside the three listed members is reported as
                                // the CommandError name text.
                                default:
                                    return cParser.eStatus.CommandError.ToString().ToCharArray();
                            }
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler
                    {
                        // The handler is chosen by the parsed parameter's type, so FULL arrives as
                        // Character data while 4KHZ or 200KHZ arrive as DecimalNumeric data with a
                        // suffix.
                        TypeHandlers = new Dictionary
                            <cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        // Parsing runs before the sensor check, so when the sensor
                                        // is missing the status ends as ExecutionError whether or
                                        // not the text was valid.
                                        var vbw = CheckForVBWChar(d, ref status);

                                        if (PowerMeterView.InLineSensor == null)
                                            status = cParser.eStatus.ExecutionError;

                                        // The sensor is only written when both parsing and the
                                        // sensor check left status at None; on failure the
                                        // fallback Full returned by the helper is discarded.
                                        if (status == cParser.eStatus.None)
                                            PowerMeterView.InLineSensor.VBW = vbw;
                                    }
                                }
                            },
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        // For example an input of 200 with suffix kHz is turned
                                        // into "200KHZ" by the helper and yields TwoHundredsKHz.
                                        var vbw = CheckForVBWNumeric(d, ref status);

                                        if (PowerMeterView.InLineSensor == null)
                                            status = cParser.eStatus.ExecutionError;

                                        if (status == cParser.eStatus.None)
                                            PowerMeterView.InLineSensor.VBW = vbw;
                                    }
                                }
                            }
                        }
                    }
                }
            }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// Duty cycle is exchanged as a plain decimal number using the Percent terminator type in
        /// both directions.
        /// </summary>
        [ZENDARO.CommonApp.SCPI.Parser.cCommandString(":CONFig:PMONitor:ILSensor:DUTYcycle")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigPMONitorILSensorDUTYcycle(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            return (new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate =
                        () =>
                        {
                            if (PowerMeterView.InLineSensor == null)
                                return cParser.eStatus.ExecutionError.ToString().ToCharArray();

                            // The stored value goes through TmUtilities.MSKParse with Percent and
                            // is printed with the invariant culture, so the reply always uses '.'
                            // as the decimal separator.
                            return
                                TmUtilities.MSKParse(PowerMeterView.InLineSensor.DutyCycle,
                                    Terminator.TerminatorType.Percent).ToString(CultureInfo.InvariantCulture).ToCharArray();
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary
                            <cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        // The early return skips parsing entirely when no sensor
                                        // is attached.
                                        if (PowerMeterView.InLineSensor == null)
                                        {
                                            status = cParser.eStatus.ExecutionError;
                                            return;
                                        }
                                        // The number is read with the invariant culture to match
                                        // the query format, then stored through TmUtilities.Format
                                        // with the same Percent terminator type the query uses.
                                        PowerMeterView.InLineSensor.DutyCycle = TmUtilities.Format(
                                            double.Parse(d.DataString, CultureInfo.InvariantCulture),
                                            Terminator.TerminatorType.Percent);
                                    }
                                }
                            }
                        }
                    }
                }
            }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// CCDF threshold follows the same pattern as duty cycle, but with the dB terminator type
        /// for both conversion calls.
        /// </summary>
        [ZENDARO.CommonApp.SCPI.Parser.cCommandString(":CONFig:PMONitor:ILSensor:CCDFthreshold")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus CONFigPMONitorILSensorCCDFThreshold(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            return (new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate =
                        () =>
                        {
                            if (PowerMeterView.InLineSensor == null)
                                return cParser.eStatus.ExecutionError.ToString().ToCharArray();

                            // Printed with the invariant culture so the decimal separator does not
                            // depend on the system locale.
                            return
                                TmUtilities.MSKParse(PowerMeterView.InLineSensor.CCDFThreshold,
                                    Terminator.TerminatorType.dB).ToString(CultureInfo.InvariantCulture).ToCharArray();
                        }
                },
                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler
                    {
                        TypeHandlers = new Dictionary
                            <cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.DecimalNumeric,
                                new TypeHandler
                                {
                                    ImportDelegate = d =>
                                    {
                                        if (PowerMeterView.InLineSensor == null)
                                        {
                                            status = cParser.eStatus.ExecutionError;
                                            return;
                                        }
                                        // Stored through TmUtilities.Format with dB, the same
                                        // terminator type the query passes to MSKParse.
                                        PowerMeterView.InLineSensor.CCDFThreshold = TmUtilities.Format(
                                            double.Parse(d.DataString, CultureInfo.InvariantCulture),
                                            Terminator.TerminatorType.dB);
                                    }
                                }
                            }
                        }
                    }
                }
            }).Run(messageUnit, ref status);
        }

        /// <summary>
        /// Uppercases the mnemonic so "full" and "Full" both match; FULL is the only accepted word.
        /// </summary>
        private VBWEnum CheckForVBWChar(cProgramData data, ref cParser.eStatus status)
        {
            var caseInsensitive = data.DataString.ToUpper();

            switch (caseInsensitive)
            {
                case "FULL":
                    return VBWEnum.Full;

                default:
                    // Unknown words flag ExecutionError; the returned Full is only a return value
                    // and is ignored by callers once status is set.
                    status = cParser.eStatus.ExecutionError;
                    return VBWEnum.Full;
            }
        }

        /// <summary>
        /// The number text is used exactly as received and only the suffix is uppercased, so 4 with
        /// khz becomes "4KHZ" and matches, while 4000 with HZ becomes "4000HZ" and 4.0 with KHZ
        /// becomes "4.0KHZ", neither of which matches.
        /// </summary>
        private VBWEnum CheckForVBWNumeric(cProgramData data, ref cParser.eStatus status)
        {
            var suffix = data.DataSuffix.ToUpper();
            var value = data.DataString + suffix;

            switch (value)
            {
                case "4KHZ":
                    return VBWEnum.FourKHz;

                case "200KHZ":
                    return VBWEnum.TwoHundredsKHz;
            }

            // Reached only when neither exact string matched.
            status = cParser.eStatus.ExecutionError;

            return VBWEnum.Full;
        }

        /// <summary>
        /// Maps an uppercased modulation mnemonic to ModulationEnum; several members accept both a
        /// long and a short spelling, such as SCWCDMA and SCWC.
        /// </summary>
        private ModulationEnum CheckForModulation(cProgramData data, ref cParser.eStatus status)
        {
            var caseInsensitive = data.DataString.ToUpper();

            switch (caseInsensitive)
            {
                case "NONE":
                    return ModulationEnum.None;
                case "GSM":
                    return ModulationEnum.GsmGprsEdge;
                case "SCWCDMA":
                case "SCWC":
                    return ModulationEnum.WcdmaHspa_sc;
                case "MCWCDMA":
                case "MCWC":
                    return ModulationEnum.WcdmaHspa_mc;
                case "ISDB":
                case "ISDBT":
                    return ModulationEnum.Isdb_t;
                case "CDMA":
                    return ModulationEnum.Cdma;

                default:
                    // Unrecognized names flag ExecutionError and return None, which a caller
                    // should not apply while status is set.
                    status = cParser.eStatus.ExecutionError;
                    return ModulationEnum.None;
            }
        }


        /// <summary>
        /// The CORREection-spelled headers below each forward to the matching CORRection-spelled
        /// method, so both spellings behave identically; the bracketed SENSe node is optional in
        /// the header.
        /// </summary>
        [ZENDARO.CommonApp.SCPI.Parser.cCommandString("[:SENSe]:CORREection:COLLect:PMONitor:REFerence")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeCORREectionCOLLectPMONitorREFerence(
            cProgramMessageUnit messageUnit)
        {
            return this.SENSeCORRectionCOLLectPMONitorREFerence(messageUnit);
        }

        [ZENDARO.CommonApp.SCPI.Parser.cCommandString("[:SENSe]:CORREection:COLLect:PMONitor:ABORt")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeCORREectionCOLLectPMONitorABORt(
            cProgramMessageUnit messageUnit)
        {
            return this.SENSeCORRectionCOLLectPMONitorABORt(messageUnit);
        }

        [ZENDARO.CommonApp.SCPI.Parser.cCommandString("[:SENSe]:CORREection:COLLect:PMONitor:COMPlete")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeCORREectionCOLLectPMONitorCOMPlete(
            cProgramMessageUnit messageUnit)
        {
            return this.SENSeCORRectionCOLLectPMONitorCOMPlete(messageUnit);
        }

        [ZENDARO.CommonApp.SCPI.Parser.cCommandString("[:SENSe]:CORREection:COLLect:PMONitor:PRECaldone")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeCORREectionCOLLectPMONitorPRECaldone(
            cProgramMessageUnit messageUnit)
        {
            return this.SENSeCORRectionCOLLectPMONitorPRECaldone(messageUnit);
        }

        [ZENDARO.CommonApp.SCPI.Parser.cCommandString("[:SENSe]:CORREection:COLLect:PMONitor:STARt")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeCORREectionCOLLectPMONitorSTARt(
            cProgramMessageUnit messageUnit)
        {
            return this.SENSeCORRectionCOLLectPMONitorSTARt(messageUnit);
        }

        /// <summary>
        /// STATe is optional here as well, so the header matches with or without it.
        /// </summary>
        [ZENDARO.CommonApp.SCPI.Parser.cCommandString("[:SENSe]:CORREection:PMONitor:ZERO[:STATe]")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus SENSeCORREectionPMONitorZERO(cProgramMessageUnit messageUnit)
        {
            return this.SENSeCORRectionPMONitorZERO(messageUnit);
        }

        /// <summary>
        /// Starts at 0x100, which is 256 with only bit 8 set.
        /// </summary>
        private ulong sweepStatus = 0x000000000000100;

        /// <summary>
        /// Query-only command that reports sweepStatus as decimal text; with the starting value the
        /// reply is "256", as the value is printed, read back as Int16 and printed again.
        /// </summary>
        [cCommandString(":STATus:OPERation")]
        public cParser.eStatus STATusOPERation(cProgramMessageUnit messageUnit)
        {
            return
                 (new QueryCommand
                 {
                     QueryDelegate = () => { return Convert.ToInt16(sweepStatus.ToString()).ToString().ToCharArray();}

                 }).Run(messageUnit);
        }

        /// <summary>
        /// The power unit is read through CommandHelper.ToQueryForm and set from a character
        /// mnemonic, without the in-line sensor check the other handlers make.
        /// </summary>
        [ZENDARO.CommonApp.SCPI.Parser.cCommandString(":UNIT:PMONitor:POWer")]
        public ZENDARO.CommonApp.SCPI.Parser.cParser.eStatus UNITPMONitorPOWer(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;

            return (new CommandWithParam
            {
                QueryHandler = new QueryCommand
                {
                    QueryDelegate = () => { return CommandHelper.ToQueryForm(PowerMeterView.Unit); }
                },

                ParameterHandlers = new List<ParameterHandler>()
                {
                    new ParameterHandler
                    {
                        // Only Character data is handled; CommandHelper.ToAmplitudeUnit reports
                        // unrecognized text through status, and the unit is assigned only when
                        // status is still None.
                        TypeHandlers = new Dictionary
                            <cProgramData.eType, TypeHandler>
                        {
                            {
                                cProgramData.eType.Character,
                                new TypeHandler
                                {
                                    ImportDelegate = 
                                        d => {var unit = CommandHelper.ToAmplitudeUnit(d.DataString, ref status); if (status == cParser.eStatus.None) PowerMeterView.Unit = unit;}
                                }
                            }
                        }
                    }

                }
            }).Run(messageUnit, ref status);
        }

        #endregion
    }
}
