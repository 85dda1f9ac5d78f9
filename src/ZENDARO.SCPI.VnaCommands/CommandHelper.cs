using ZENDARO.CommonApp.SCPI.Parser;
using System;
using System.Diagnostics;
using ZENDARO.VnaGui.View;
using ZENDARO.Configurable;

namespace ZENDARO.VnaApp.SCPI
{
    /// <summary>
    /// These are extension methods that translate between remote-command words and instrument
    /// enums. Each parser sets status only on failure and never resets it, so the caller must
    /// initialise status to a success value before a chain of calls. On failure, each parser also
    /// returns a fixed default member that stands in for the missing result.
    /// </summary>
    internal static class CommandHelper
    {
        #region Internal Methods - String conversion extensions

        /// <summary>
        /// Converts a calibration step string to the corresponding calibration
        /// measurement type.
        /// </summary>
        /// <param name="calStep">The calibration step as a <see cref="String"/>.</param>
        /// <param name="status">The status of the parsing operation.</param>
        /// <returns>The corresponding <see cref="VnaEnum.CalMeasurementType"/> enum member.</returns>
        internal static VnaEnum.CalMeasurementType ToCalStep(
            this string calStep, 
            ref cParser.eStatus status)
        {
            // ToUpper makes matching case-insensitive, so "open" and "Open" both match. A null
            // calStep throws NullReferenceException here rather than setting status. The same
            // applies to every string parser in this class.
            switch (calStep.ToUpper())
            {
                // Both short and long spellings are listed where a command allows either. Each
                // short form equals the text the matching ToQueryForm writes back, so a reply can
                // be sent again as a command.
                case "OPEN":
                    return VnaEnum.CalMeasurementType.Open;
                case "SHORT":
                    return VnaEnum.CalMeasurementType.Short;
                case "SHORT1":
                    return VnaEnum.CalMeasurementType.Short1;
                case "SHORT2":
                    return VnaEnum.CalMeasurementType.Short2;
                case "LOAD":
                    return VnaEnum.CalMeasurementType.Load;
                case "THR":
                case "THRU":
                    return VnaEnum.CalMeasurementType.Thru;
                case "ISOL":
                case "ISOLATION":
                    return VnaEnum.CalMeasurementType.Isol;
                case "ZERO":
                case "ZER":
                    return VnaEnum.CalMeasurementType.ZeroSensor;
                // TRIGGERED_UPDATED_C_L can be parsed here, but ToQueryForm(CalMeasurementType)
                // has no case for it and answers "NONE".
                case "TUPD":
                case "TUPDATE":
                    return VnaEnum.CalMeasurementType.ThruUpdate;
                default:
                    // OPEN is only a placeholder after a failed parse. The caller must read
                    // status, because a genuine "OPEN" returns the same member.
                    status = cParser.eStatus.ExecutionError;
                    return VnaEnum.CalMeasurementType.Open;
            }
        }

        /// <summary>
        /// The values are distinct powers of two, so several S-parameters can be OR-ed into one
        /// mask. For example, S11 | S22 = 9 and S12 | S21 = 6.
        /// </summary>
        [Flags]
        internal enum SParamFlag : ulong
        {
            S11 = 1,
            S12 = 2,
            S21 = 4,
            S22 = 8
        }

        /// <summary>
        /// Parses the response to SParamFlag enum member. 
        /// </summary>
        /// <param name="sparam"></param>
        /// <returns></returns>
        internal static SParamFlag ToSParamFlag(this VnaEnum.SparamSXPEnum sparam)
        {
            // Only the four listed members have a flag. Any other member falls through to S11, and
            // no status is available to report it.
            switch (sparam)
            {
                case VnaEnum.SparamSXPEnum.S11:
                    return SParamFlag.S11;
                case VnaEnum.SparamSXPEnum.S12:
                    return SParamFlag.S12;
                case VnaEnum.SparamSXPEnum.S21:
                    return SParamFlag.S21;
                case VnaEnum.SparamSXPEnum.S22:
                    return SParamFlag.S22;
            }
            return SParamFlag.S11;
        }

        /// <summary>
        /// Converts a calibration step measurement type back to a string.
        /// </summary>
        /// <param name="calStep"></param>
        /// <returns></returns>
        internal static string ToQueryForm(this VnaEnum.CalMeasurementType calStep)
        {
            // SHORT3-style and triggered-update steps have no case, so they reply "NONE". THRU and
            // ISOL replies are the short forms that ToCalStep also accepts.
            switch (calStep)
            {
                case VnaEnum.CalMeasurementType.Open:
                    return "OPEN";
                case VnaEnum.CalMeasurementType.Short:
                    return "SHORT";
                case VnaEnum.CalMeasurementType.Short1:
                    return "SHORT1";
                case VnaEnum.CalMeasurementType.Short2:
                    return "SHORT2";
                case VnaEnum.CalMeasurementType.Load:
                    return "LOAD";
                case VnaEnum.CalMeasurementType.Thru:
                    return "THRU";
                case VnaEnum.CalMeasurementType.Isol:
                    return "ISOL";
                case VnaEnum.CalMeasurementType.ZeroSensor:
                    return "ZER";
            }
            return "NONE";
        }

        /// <summary>
        /// Converts an port number to integer
        /// </summary>
        /// <param name="portNum"></param>
        /// <returns></returns>
        public static int ToQueryForm(this Core.MTEnum.PortNumberEnum portNum)
        {
            // Ports map to 1, 2 and 3. Any other member returns 0, which is not a valid port
            // number and can be used to detect it.
            switch (portNum)
            {
                case Core.MTEnum.PortNumberEnum.Port1:
                    return 1;
                case Core.MTEnum.PortNumberEnum.Port2:
                    return 2;
                case Core.MTEnum.PortNumberEnum.Port3:
                    return 3;
            }

            return 0;
        }

        internal static GuiEnum.ConnectorType ToConnectorType(
            this CalKits.CalKitConst.ConnectorId connID, 
            ref cParser.eStatus status)
        {
            // Several connector IDs collapse onto one GUI type. For example, N_MALE and KT40 both
            // become N_MALE, and six IDs become MM_3_5_MALE. The mapping therefore cannot be
            // reversed to recover the original ID.
            switch (connID)
            {
                case CalKits.CalKitConst.ConnectorId.NConn_M:
                case CalKits.CalKitConst.ConnectorId.KConn_M_T40:
                    return GuiEnum.ConnectorType.NConn_M;
                case CalKits.CalKitConst.ConnectorId.APC_3_5_MALE:
                case CalKits.CalKitConst.ConnectorId.APC_7_MALE:
                case CalKits.CalKitConst.ConnectorId._3_5MM_MALE:
                case CalKits.CalKitConst.ConnectorId.SMA_M:
                case CalKits.CalKitConst.ConnectorId.NConn_M_T8:
                case CalKits.CalKitConst.ConnectorId.NConn_M_T18:
                    return GuiEnum.ConnectorType.SMA_M;
                case CalKits.CalKitConst.ConnectorId.NConn_F:
                case CalKits.CalKitConst.ConnectorId.KConn_F_T40:
                    return GuiEnum.ConnectorType.NConn_F;
                case CalKits.CalKitConst.ConnectorId.APC_3_5_FEM:
                case CalKits.CalKitConst.ConnectorId.APC_7_FEM:
                case CalKits.CalKitConst.ConnectorId._3_5MM_FEMALE:
                case CalKits.CalKitConst.ConnectorId.SMA_F:
                case CalKits.CalKitConst.ConnectorId.NConn_F_T8:
                case CalKits.CalKitConst.ConnectorId.NConn_F_T18:
                    return GuiEnum.ConnectorType.SMA_F;
                case CalKits.CalKitConst.ConnectorId.TUNED_MALE_7_16:
                    return GuiEnum.ConnectorType.TUNED_MALE_7_16;
                case CalKits.CalKitConst.ConnectorId.TUNED_FEM_7_16:
                    return GuiEnum.ConnectorType.TUNED_FEM_7_16;
                case CalKits.CalKitConst.ConnectorId.SevenSixteen_M:
                    return GuiEnum.ConnectorType.SevenSixteen_M;
                case CalKits.CalKitConst.ConnectorId.SevenSixteen_F:
                    return GuiEnum.ConnectorType.SevenSixteen_F;
                case CalKits.CalKitConst.ConnectorId.SevenSixteen_M_767:
                    return GuiEnum.ConnectorType.SevenSixteen_M;
                case CalKits.CalKitConst.ConnectorId.SevenSixteen_F_768:
                    return GuiEnum.ConnectorType.SevenSixteen_F;
                case CalKits.CalKitConst.ConnectorId.TUNED_MALE_TWO_2_8MM_MALE:
                    return GuiEnum.ConnectorType.TUNED_TWO_2_8MM_MALE;
                case CalKits.CalKitConst.ConnectorId.TUNED_MALE_TWO_2_8MM_FEM:
                    return GuiEnum.ConnectorType.TUNED_TWO_2_8MM_FEMALE;
                case CalKits.CalKitConst.ConnectorId.TUNED_MALE_TWO_4_8MM_MALE:
                    return GuiEnum.ConnectorType.TUNED_TWO_4_8MM_MALE;
                case CalKits.CalKitConst.ConnectorId.TUNED_MALE_TWO_4_8MM_FEM:
                    return GuiEnum.ConnectorType.TUNED_TWO_4_8MM_FEMALE;
                case CalKits.CalKitConst.ConnectorId.N_A_50_N_FEM_NO_CUTOFF_SPEC:
                    return GuiEnum.ConnectorType.N_A_50;
                case CalKits.CalKitConst.ConnectorId.N_C_24_N_MALE_TO_N_FEM_NO_CUTOFF_SPEC:
                    return GuiEnum.ConnectorType.N_C_24;
                case CalKits.CalKitConst.ConnectorId.N_C_40_N_FEM_NO_CUTOFF_SPEC:
                    return GuiEnum.ConnectorType.N_C_40;
                case CalKits.CalKitConst.ConnectorId.N_D_50_N_FEM_NO_CUTOFF_SPEC:
                    return GuiEnum.ConnectorType.N_D_50;
                case CalKits.CalKitConst.ConnectorId.N_F_40_N_FEM_NO_CUTOFF_SPEC:
                    return GuiEnum.ConnectorType.N_F_40;
                case CalKits.CalKitConst.ConnectorId.SPEC_85050_U85033_SERIES_3_5MM_FREQ_RANGE:
                    return GuiEnum.ConnectorType._85050_U85033_SERIES;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined1:
                    return GuiEnum.ConnectorType.CoaxSolxUserDefined1;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined2:
                    return GuiEnum.ConnectorType.CoaxSolxUserDefined2;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined3:
                    return GuiEnum.ConnectorType.CoaxSolxUserDefined3;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined4:
                    return GuiEnum.ConnectorType.CoaxSolxUserDefined4;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined5:
                    return GuiEnum.ConnectorType.CoaxSolxUserDefined5;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined6:
                    return GuiEnum.ConnectorType.CoaxSolxUserDefined6;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined7:
                    return GuiEnum.ConnectorType.CoaxSolxUserDefined7;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined8:
                    return GuiEnum.ConnectorType.CoaxSolxUserDefined8;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined9:
                    return GuiEnum.ConnectorType.CoaxSolxUserDefined9;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined10:
                    return GuiEnum.ConnectorType.CoaxSolxUserDefined10;
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined1:
                    return GuiEnum.ConnectorType.WaveguideSsltUserDefined1;
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined2:
                    return GuiEnum.ConnectorType.WaveguideSsltUserDefined2;
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined3:
                    return GuiEnum.ConnectorType.WaveguideSsltUserDefined3;
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined4:
                    return GuiEnum.ConnectorType.WaveguideSsltUserDefined4;
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined5:
                    return GuiEnum.ConnectorType.WaveguideSsltUserDefined5;
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined6:
                    return GuiEnum.ConnectorType.WaveguideSsltUserDefined6;
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined7:
                    return GuiEnum.ConnectorType.WaveguideSsltUserDefined7;
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined8:
                    return GuiEnum.ConnectorType.WaveguideSsltUserDefined8;
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined9:
                    return GuiEnum.ConnectorType.WaveguideSsltUserDefined9;
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined10:
                    return GuiEnum.ConnectorType.WaveguideSsltUserDefined10;
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined1:
                    return GuiEnum.ConnectorType.CoaxSsltUserDefined1;
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined2:
                    return GuiEnum.ConnectorType.CoaxSsltUserDefined2;
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined3:
                    return GuiEnum.ConnectorType.CoaxSsltUserDefined3;
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined4:
                    return GuiEnum.ConnectorType.CoaxSsltUserDefined4;
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined5:
                    return GuiEnum.ConnectorType.CoaxSsltUserDefined5;
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined6:
                    return GuiEnum.ConnectorType.CoaxSsltUserDefined6;
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined7:
                    return GuiEnum.ConnectorType.CoaxSsltUserDefined7;
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined8:
                    return GuiEnum.ConnectorType.CoaxSsltUserDefined8;
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined9:
                    return GuiEnum.ConnectorType.CoaxSsltUserDefined9;
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined10:
                    return GuiEnum.ConnectorType.CoaxSsltUserDefined10;
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined1:
                    return GuiEnum.ConnectorType.WaveguideSolxUserDefined1;
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined2:
                    return GuiEnum.ConnectorType.WaveguideSolxUserDefined2;
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined3:
                    return GuiEnum.ConnectorType.WaveguideSolxUserDefined3;
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined4:
                    return GuiEnum.ConnectorType.WaveguideSolxUserDefined4;
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined5:
                    return GuiEnum.ConnectorType.WaveguideSolxUserDefined5;
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined6:
                    return GuiEnum.ConnectorType.WaveguideSolxUserDefined6;
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined7:
                    return GuiEnum.ConnectorType.WaveguideSolxUserDefined7;
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined8:
                    return GuiEnum.ConnectorType.WaveguideSolxUserDefined8;
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined9:
                    return GuiEnum.ConnectorType.WaveguideSolxUserDefined9;
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined10:
                    return GuiEnum.ConnectorType.WaveguideSolxUserDefined10;
            }

            // This is reached only for IDs not listed above. Status is flagged and MM_3_5_MALE is
            // returned as a placeholder.
            status = cParser.eStatus.ExecutionError;
            return GuiEnum.ConnectorType.SMA_M;
        }

        internal static VnaEnum.ConnectorSex ToConnectorSex(
            this string connectorSex, 
            ref cParser.eStatus status)
        {
            // The three-letter forms MAL and FEM are the ones ToQueryForm(ConnectorSex) writes, so
            // replies parse back.
            switch (connectorSex.ToUpper())
            {
                case "MAL":
                case "MALE":
                    return VnaEnum.ConnectorSex.Male;
                case "FEM":
                case "FEMALE":
                    return VnaEnum.ConnectorSex.Female;
                case "NONE":
                    return VnaEnum.ConnectorSex.None;
            }

            // Unknown text returns NONE, which is also a valid parse of "NONE", so only status
            // tells the two apart.
            status = cParser.eStatus.ExecutionError;
            return VnaEnum.ConnectorSex.None;
        }

        /// <summary>
        /// Converts data string and terminator string to one string.
        /// </summary>
        /// <param name="dataStr">Input data string.</param>
        /// <param name="terminatorStr">Input terminator string.</param>
        /// <returns>Output view string.</returns>
        internal static string ToViewString(this string dataStr, string terminatorStr)
        {
            // The data and terminator are joined with a single comma and no spaces. For example,
            // "10" and "5" give "10,5". A null argument is treated as empty by string
            // concatenation.
            return dataStr + "," + terminatorStr;
        }

        /// <summary>
        /// Converts <c>bool</c> to <see cref="Core.View.CoreGuiEnum.OnOffStatus"/>.
        /// </summary>
        /// <param name="isOn">Input bool.</param>
        /// <returns>Output OnOffStatus.</returns>
        internal static Core.View.CoreGuiEnum.OnOffStatus ToOnOffStatus(this bool isOn)
        {
            // false converts to 0 and true to 1. The result is whichever OnOffStatus member has
            // that numeric value.
            return (Core.View.CoreGuiEnum.OnOffStatus)Convert.ToInt16(isOn);
        }

        /// <summary>
        /// Converts <see cref="Core.View.CoreGuiEnum.OnOffStatus"/> to characters.
        /// </summary>
        /// <param name="onOffStatus">Input onOffStatus.</param>
        /// <returns>Output characters.</returns>
        internal static char[] ToQueryForm(this Core.View.CoreGuiEnum.OnOffStatus onOffStatus)
        {
            // The reply is the decimal digits of the numeric value, such as "1" for a value of 1.
            // The invariant culture keeps the digits independent of the system locale.
            return Convert.ToString((int)onOffStatus,
                System.Globalization.CultureInfo.InvariantCulture).ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="VnaGui.View.GuiEnum.RFImmunityState"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to HIGH.
        /// </summary>
        /// <param name="rfImmunityState">The RF state as a <see cref="String"/>.</param>
        /// <param name="status">The status of the parsing operation.</param>
        /// <returns>The corresponding <see cref="VnaGui.View.GuiEnum.RFImmunityState"/> enum member.</returns>
        internal static GuiEnum.RFImmunityState ToRFImmunityState(
            this string rfImmunityState,
            ref cParser.eStatus status)
        {
            // Numeric forms are accepted as well as words: "0" means HIGH and "1" means LOW. Note
            // the order, which is not alphabetical by word.
            switch (rfImmunityState.ToUpper())
            {
                case "HIGH":
                case "0":
                    return GuiEnum.RFImmunityState.High;
                case "LOW":
                case "1":
                    return GuiEnum.RFImmunityState.Low;
            }

            // An unknown value falls back to HIGH, the same member as a valid "HIGH" or "0", so
            // status must be checked.
            status = cParser.eStatus.ExecutionError;
            return GuiEnum.RFImmunityState.High;
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="VnaEnum.PowerLevel"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to HIGH.
        /// </summary>
        /// <param name="pwrLevel">The string containing the power level.</param>
        /// <param name="status">The status of the parsing operation.</param>
        /// <returns>The relevant <see cref="VnaEnum.PowerLevel"/> member.</returns>
        internal static VnaEnum.PowerLevel ToPowerLevel(
            this string pwrLevel, 
            ref cParser.eStatus status)
        {
            // Only the full words HIGH and LOW are accepted here, with no short forms.
            switch (pwrLevel.ToUpper())
            {
                case "HIGH":
                    return VnaEnum.PowerLevel.High;
                case "LOW":
                    return VnaEnum.PowerLevel.Low;
            }

            status = cParser.eStatus.ExecutionError;
            return VnaEnum.PowerLevel.High;
        }

        /// <summary>
        /// Converts a string to the corresponding number of data points.
        /// HIGH, MEDIUM and LOW correspond to 517, 259 and 130 respectively.
        /// Any non-existent value is converted to 259.
        /// </summary>
        /// <param name="resolution">Parameter passed in by the user.</param>
        /// <param name="status">Status of the parsing operation.</param>
        /// <returns>Integer corresponding to the data points resolution.</returns>
        internal static int ToDataPoints(this string resolution, ref cParser.eStatus status)
        {
            // Numeric forms must match exactly. "517" is accepted, but "0517" or "517.0" are not,
            // and ToUpper has no effect on digits. HIGH, MEDIUM or MED, and LOW are aliases for
            // 517, 259 and 130. The values 2065, 1033, 201 and 101 can be reached only by number.
            switch (resolution.ToUpper())
            {
                case "2065":
                    return 2065;
                case "1033":
                    return 1033;
                case "HIGH":
                case "517":
                    return 517;
                case "MEDIUM":
                case "MED":
                case "259":
                    return 259;
                case "201":
                    return 201;
                case "LOW":
                case "130":
                    return 130;
                case "101":
                    return 101;
            }

            // On failure 259 is returned, which equals a valid MEDIUM request, so only status
            // reveals the error.
            status = cParser.eStatus.ExecutionError;
            return 259;
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="VnaEnum.SweepDomainEnum"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to FREQUENCY.
        /// </summary>
        /// <param name="parameter">Parameter passed in by the user.</param>
        /// <param name="status">Status of the parsing operation.</param>
        /// <returns>
        /// Matching member of the <see cref="VnaEnum.SweepDomainEnum"/> enum.
        /// </returns>
        internal static VnaEnum.SweepDomainEnum ToSweepDomain(
            this string parameter, 
            ref cParser.eStatus status)
        {
            // FREQ and DIST are accepted in both short and long spelling. TIME is handled
            // separately below.
            switch (parameter.ToUpper())
            {
                case "FREQ":
                case "FREQUENCY":
                    return VnaEnum.SweepDomainEnum.Frequency;
                case "TIME":
                    // TIME is accepted only when the DDU option is installed, and it then selects
                    // the CW domain rather than a member named after time. Without the option the
                    // status is flagged and FREQ is returned. The reply side maps CW back to
                    // "TIME", so the round trip holds only on units with the option.
                    if (SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2))
                    {
                        return VnaEnum.SweepDomainEnum.Time;
                    }
                    else
                    {
                        status = cParser.eStatus.ExecutionError;
                        return VnaEnum.SweepDomainEnum.Frequency;
                    }
                case "DIST":
                case "DISTANCE":
                    return VnaEnum.SweepDomainEnum.Distance;
            }

            // Unknown text and TIME without the option both end on FREQ with the status flagged.
            status = cParser.eStatus.ExecutionError;
            return VnaEnum.SweepDomainEnum.Frequency;
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="VnaEnum.CalMethod"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to SOLT.
        /// </summary>
        /// <param name="calMethod">The string containing the desired calibration method.</param>
        /// <param name="status">The status of the parsing operation.</param>
        /// <returns>The relevant <see cref="VnaEnum.CalMethod"/> member.</returns>
        internal static VnaEnum.CalMethod ToCalMethod(
            this string calMethod, 
            ref cParser.eStatus status)
        {
            // Only the two exact method names are accepted. Unknown text returns SOLT with the
            // status flagged.
            switch (calMethod.ToUpper())
            {
                case "SOLT":
                    return VnaEnum.CalMethod.SOLT;
                case "SSLT":
                    return VnaEnum.CalMethod.SSLT;
            }

            status = cParser.eStatus.ExecutionError;
            return VnaEnum.CalMethod.SOLT;
        }

        /// <summary>
        /// Converts a string to the corresponding port <see cref="VnaEnum.LineType"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to COAX.
        /// </summary>
        /// <param name="lineType">The string containing the desired line type.</param>
        /// <param name="status">The status of the parsing operation.</param>
        /// <returns>The relevant <see cref="VnaEnum.LineType"/> member.</returns>
        internal static VnaEnum.LineType ToLineType(this string lineType, ref cParser.eStatus status)
        {
            // WGU is the short form that ToQueryForm(LineType) writes, so a reply parses back to
            // WAVEGUIDE.
            switch (lineType.ToUpper())
            {
                case "COAX":
                    return VnaEnum.LineType.Coaxial;
                case "WGU":
                case "WGUIDE":
                    return VnaEnum.LineType.Waveguide;
            }

            status = cParser.eStatus.ExecutionError;
            return VnaEnum.LineType.Coaxial;
        }

        /// <summary>
        /// Converts a <see cref="VnaEnum.PowerLevel"/> enum member
        /// to a character array, where each member of the character array
        /// containing a character of the string.
        /// </summary>
        /// <param name="powerLevel"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaEnum.PowerLevel powerLevel)
        {
            // This starts empty so that a member with no case below gives an empty char array
            // rather than throwing.
            string tmpString = string.Empty;

            switch (powerLevel)
            {
                case VnaEnum.PowerLevel.High:
                    tmpString = "HIGH";
                    break;
                case VnaEnum.PowerLevel.Low:
                    tmpString = "LOW";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a <see cref="CalKits.CalKitConst.ConnectorId"/> enum member
        /// to a character array, where each member of the character array
        /// containing a character of the string.
        /// </summary>
        /// <param name="connectorId"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this CalKits.CalKitConst.ConnectorId connectorId)
        {
            // This is left unassigned on purpose, because every path either assigns it or throws.
            // Adding a case without an assignment will not compile.
            string tmpString;

            switch (connectorId)
            {
                case CalKits.CalKitConst.ConnectorId.NConn_M:
                case CalKits.CalKitConst.ConnectorId.APC_3_5_MALE:
                case CalKits.CalKitConst.ConnectorId.TUNED_MALE_7_16:
                case CalKits.CalKitConst.ConnectorId.SevenSixteen_M:
                case CalKits.CalKitConst.ConnectorId.TUNED_MALE_TWO_2_8MM_MALE:
                case CalKits.CalKitConst.ConnectorId.TUNED_MALE_TWO_2_8MM_FEM:
                case CalKits.CalKitConst.ConnectorId.TUNED_MALE_TWO_4_8MM_MALE:
                case CalKits.CalKitConst.ConnectorId.TUNED_MALE_TWO_4_8MM_FEM:
                case CalKits.CalKitConst.ConnectorId.N_A_50_N_FEM_NO_CUTOFF_SPEC:
                case CalKits.CalKitConst.ConnectorId.N_C_24_N_MALE_TO_N_FEM_NO_CUTOFF_SPEC:
                case CalKits.CalKitConst.ConnectorId.N_C_40_N_FEM_NO_CUTOFF_SPEC:
                case CalKits.CalKitConst.ConnectorId.N_D_50_N_FEM_NO_CUTOFF_SPEC:
                case CalKits.CalKitConst.ConnectorId.N_F_40_N_FEM_NO_CUTOFF_SPEC:
                case CalKits.CalKitConst.ConnectorId.SPEC_85050_U85033_SERIES_3_5MM_FREQ_RANGE:
                    // These IDs reply with their enum member name exactly as declared, via
                    // ToString. Renaming one of those members changes the reply text.
                    tmpString = connectorId.ToString();
                    break;
                case CalKits.CalKitConst.ConnectorId.NConn_M_T8:
                    tmpString = "NT8";
                    break;
                case CalKits.CalKitConst.ConnectorId.NConn_M_T18:
                    tmpString = "NT18";
                    break;
                case CalKits.CalKitConst.ConnectorId.KConn_M_T40:
                    tmpString = "KT40";
                    break;
                // The leading underscore in the member name is dropped, so the reply is "716".
                case CalKits.CalKitConst.ConnectorId.SevenSixteen_M_767:
                    tmpString = "716";
                    break;
                // Male and female IDs, and the USER11 to USER20 range, fold onto USER1 to USER10
                // in the reply. For example, USER13_FEM replies "USER3". The connector sex is
                // reported separately through ToQueryForm(ConnectorSex).
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined1:
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined1:
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined1:
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined1:
                    tmpString = "USER1";
                    break;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined2:
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined2:
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined2:
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined2:
                    tmpString = "USER2";
                    break;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined3:
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined3:
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined3:
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined3:
                    tmpString = "USER3";
                    break;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined4:
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined4:
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined4:
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined4:
                    tmpString = "USER4";
                    break;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined5:
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined5:
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined5:
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined5:
                    tmpString = "USER5";
                    break;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined6:
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined6:
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined6:
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined6:
                    tmpString = "USER6";
                    break;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined7:
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined7:
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined7:
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined7:
                    tmpString = "USER7";
                    break;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined8:
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined8:
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined8:
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined8:
                    tmpString = "USER8";
                    break;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined9:
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined9:
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined9:
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined9:
                    tmpString = "USER9";
                    break;
                case CalKits.CalKitConst.ConnectorId.CoaxSolxUserDefined10:
                case CalKits.CalKitConst.ConnectorId.CoaxSsltUserDefined10:
                case CalKits.CalKitConst.ConnectorId.WaveguideSolxUserDefined10:
                case CalKits.CalKitConst.ConnectorId.WaveguideSsltUserDefined10:
                    tmpString = "USER10";
                    break;
                // Any ID not listed throws instead of returning empty text. That includes IDs that
                // ToConnectorType accepts, such as APC_7_MALE, SMA_MALE, _3_5MM_MALE, N_FEM,
                // KT40_FEM and the NT8, NT18 and 7/16 female variants.
                default:
                    throw new ArgumentOutOfRangeException("connectorId");
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a connector sex <see cref="VnaEnum.ConnectorSex"/> enum member
        /// to a character array, where each member of the character array
        /// containing a character of the string.
        /// </summary>
        /// <param name="connectorSex"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaEnum.ConnectorSex connectorSex)
        {
            // Every case assigns this value or throws, so no default string is needed.
            string tmpString;

            switch (connectorSex)
            {
                case VnaEnum.ConnectorSex.Female:
                    tmpString = "FEM";
                    break;
                case VnaEnum.ConnectorSex.Male:
                    tmpString = "MAL";
                    break;
                case VnaEnum.ConnectorSex.None:
                    tmpString = "NONE";
                    break;
                // A value outside the three declared members, for example one cast from an
                // integer, throws here.
                default:
                    throw new ArgumentOutOfRangeException("connectorSex");
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a <see cref="VnaEnum.LineType"/> enum member
        /// to a character array, where each member of the character array
        /// containing a character of the string.
        /// </summary>
        /// <param name="lineType"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaEnum.LineType lineType)
        {
            string tmpString;

            // The replies are "COAX" and "WGU", which match what ToLineType accepts.
            switch (lineType)
            {
                case VnaEnum.LineType.Coaxial:
                    tmpString = "COAX";
                    break;
                case VnaEnum.LineType.Waveguide:
                    tmpString = "WGU";
                    break;
                // A value outside the declared members throws here rather than replying with empty
                // text.
                default:
                    throw new ArgumentOutOfRangeException("lineType");
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="GuiEnum.TraceTypeEnum"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to RFREQ.
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static GuiEnum.TraceTypeEnum ToTraceType(
            this string parameter, 
            ref cParser.eStatus status)
        {
            // Each trace type accepts a long word and a four-letter short form. TR2P and TRES have
            // only one spelling.
            switch (parameter.ToUpper())
            {
                // Return Loss Frequency Domain
                case "RLFREQ":
                case "RLFR":
                    return GuiEnum.TraceTypeEnum.ReturnLoss;
                // Return Loss DTF
                case "RLDTF":
                case "RLDT":
                    return GuiEnum.TraceTypeEnum.DTFReturnLoss;
                // SWR Frequency Domain
                case "SWRFREQ":
                case "SWRF":
                    return GuiEnum.TraceTypeEnum.SWR;
                // SWR DTF
                case "SWRDTF":
                case "SWRD":
                    return GuiEnum.TraceTypeEnum.DTFSwr;
                // Cable Loss Frequency Frequency Domain
                case "CLFREQ":
                case "CLFR":
                    return GuiEnum.TraceTypeEnum.CableLoss;
                // Two-Port Trace
                case "TR2P":
                    return GuiEnum.TraceTypeEnum.Transmission;
                // Two-Port cable loss Trace
                case "TRES":
                    return GuiEnum.TraceTypeEnum.ScalarCableLoss;
                // Smith Chart
                case "SMITH":
                case "SMIT":
                    return GuiEnum.TraceTypeEnum.SMITH;
                // Phase
                case "PHASE":
                case "PHAS":
                    return GuiEnum.TraceTypeEnum.Phase;
            }

            // Unknown text returns RFREQ with the status flagged, which is the same member as a
            // valid "RLFR".
            status = cParser.eStatus.ExecutionError;
            return GuiEnum.TraceTypeEnum.ReturnLoss;
        }

        /// <summary>
        /// Converts a <see cref="GuiEnum.TraceTypeEnum"/> enum member
        /// to a string in a character array.  For descriptive query,
        /// we need to return trace types such as "Return Loss", "Cable Loss", etc.
        /// </summary>
        /// <param name="scaleType"></param>
        /// <returns></returns>
        internal static char[] ToDescriptiveQueryForm(this GuiEnum.TraceTypeEnum scaleType)
        {
            // A trace type without a case gives an empty char array.
            string tmpString = string.Empty;

            // This gives readable names for a descriptive reply, which are not accepted by
            // ToTraceType. Only ToQueryForm output parses back.
            switch (scaleType)
            {
                case GuiEnum.TraceTypeEnum.ReturnLoss:   // Return Loss Frequency Domain
                    tmpString = "Return Loss";
                    break;
                case GuiEnum.TraceTypeEnum.CableLoss:  // Cable Loss Frequency Frequency Domain
                    tmpString = "Cable Loss";
                    break;
                case GuiEnum.TraceTypeEnum.SWR: // SWR Frequency Domain
                    tmpString = "VSWR";
                    break;
                case GuiEnum.TraceTypeEnum.ScalarCableLoss:    // Two-Port cable loss Trace
                    tmpString = "Two-Port Cable Loss";
                    break;
                case GuiEnum.TraceTypeEnum.DTFReturnLoss:    // Return Loss DTF
                    tmpString = "DTF Return Loss";
                    break;
                case GuiEnum.TraceTypeEnum.DTFSwr:    // SWR DTF
                    tmpString = "DTF VSWR";
                    break;
                case GuiEnum.TraceTypeEnum.Transmission:    // Two-Port Trace
                    tmpString = "Transmission 2-port";
                    break;
                case GuiEnum.TraceTypeEnum.SMITH:   // Smith Chart
                    tmpString = "Smith Chart";
                    break;
                case GuiEnum.TraceTypeEnum.Phase:   // Phase
                    tmpString = "Phase 1-port";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a <see cref="GuiEnum.TraceTypeEnum"/> enum member
        /// to a string in a character array.  For query, we will return
        /// RLFR, RLDT, SWRF, etc.
        /// </summary>
        /// <param name="scaleType"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this GuiEnum.TraceTypeEnum scaleType)
        {
            string tmpString = string.Empty;

            // Each reply here is a short form that ToTraceType accepts, so the output can be sent
            // back as a command.
            switch (scaleType)
            {
                case GuiEnum.TraceTypeEnum.ReturnLoss:   // Return Loss Frequency Domain
                    tmpString = "RLFR";
                    break;
                case GuiEnum.TraceTypeEnum.CableLoss:  // Cable Loss Frequency Frequency Domain
                    tmpString = "CLFR";
                    break;
                case GuiEnum.TraceTypeEnum.SWR: // SWR Frequency Domain
                    tmpString = "SWRF";
                    break;
                case GuiEnum.TraceTypeEnum.ScalarCableLoss:    // Two-port cable loss Trace
                    tmpString = "TRES";
                    break;
                case GuiEnum.TraceTypeEnum.DTFReturnLoss:    // Return Loss DTF
                    tmpString = "RLDT";
                    break;
                case GuiEnum.TraceTypeEnum.DTFSwr:    // SWR DTF
                    tmpString = "SWRD";
                    break;
                case GuiEnum.TraceTypeEnum.Transmission:    // Two-Port Trace
                    tmpString = "TR2P";
                    break;
                case GuiEnum.TraceTypeEnum.SMITH:   // Smith Chart
                    tmpString = "SMIT";
                    break;
                case GuiEnum.TraceTypeEnum.Phase:   // Phase
                    tmpString = "PHAS";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a <see cref="VnaEnum.SweepDomainEnum"/> enum member
        /// to a string in a character array.
        /// </summary>
        /// <param name="sweepDomain"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaEnum.SweepDomainEnum sweepDomain)
        {
            // A domain without a case gives an empty char array.
            string tmpString = string.Empty;

            switch (sweepDomain)
            {
                case VnaEnum.SweepDomainEnum.Frequency:
                    tmpString = "FREQ";
                    break;
                // CW is reported as "TIME" to mirror ToSweepDomain, which maps TIME to CW.
                case VnaEnum.SweepDomainEnum.Time:
                    tmpString = "TIME";
                    break;
                case VnaEnum.SweepDomainEnum.Distance:
                    tmpString = "DIST";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="VnaEnum.ResponseEnum"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to S11.
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static VnaEnum.ResponseEnum ToResponseType(
            this string parameter, 
            ref cParser.eStatus status)
        {
            // Only the exact text S11, S12, S21 or S22 is accepted, with no aliases.
            switch (parameter.ToUpper())
            {
                case "S11":
                    return VnaEnum.ResponseEnum.S11;
                case "S12":
                    return VnaEnum.ResponseEnum.S12;
                case "S21":
                    return VnaEnum.ResponseEnum.S21;
                case "S22":
                    return VnaEnum.ResponseEnum.S22;
            }

            // S11 doubles as the failure placeholder, so status must be checked.
            status = cParser.eStatus.ExecutionError;
            return VnaEnum.ResponseEnum.S11;
        }

        /// <summary>
        /// Converts a <see cref="VnaEnum.ResponseEnum"/> enum member
        /// to a string in a character array.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaEnum.ResponseEnum response)
        {
            string tmpString = string.Empty;

            switch (response)
            {
                case VnaEnum.ResponseEnum.S11:
                    tmpString = "S11";
                    break;
                case VnaEnum.ResponseEnum.S12:
                    tmpString = "S12";
                    break;
                case VnaEnum.ResponseEnum.S21:
                    tmpString = "S21";
                    break;
                case VnaEnum.ResponseEnum.S22:
                    tmpString = "S22";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="SysServices.SSEnum.DistanceUnit"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to METERS.
        /// </summary>
        /// <param name="distanceUnit"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static SysServices.SSEnum.DistanceUnit ToDistanceUnit(
            this string distanceUnit, 
            ref cParser.eStatus status)
        {
            // METERS and MET are both accepted, but FEET has no short form.
            switch (distanceUnit.ToUpper())
            {
                case "METERS":
                case "MET":
                    return SysServices.SSEnum.DistanceUnit.Meter;
                case "FEET":
                    return SysServices.SSEnum.DistanceUnit.Ft;
            }

            status = cParser.eStatus.ExecutionError;
            return SysServices.SSEnum.DistanceUnit.Meter;
        }

        /// <summary>
        /// Converts a <see cref="SysServices.SSEnum.DistanceUnit"/> enum member
        /// to a string in a character array.
        /// </summary>
        /// <param name="distanceUnit"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this SysServices.SSEnum.DistanceUnit distanceUnit)
        {
            // A unit without a case gives an empty char array.
            string tmpString = string.Empty;

            switch (distanceUnit)
            {
                // The reply is the short form "MET", which ToDistanceUnit accepts.
                case SysServices.SSEnum.DistanceUnit.Meter:
                    tmpString = "MET";
                    break;
                case SysServices.SSEnum.DistanceUnit.Ft:
                    tmpString = "FEET";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts the input marker string to the corresponding number.
        /// </summary>
        /// <param name="markerNumString"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static int ToMarkerNumber(
            this string markerNumString, 
            ref cParser.eStatus status)
        {
            // The value stays 0 when conversion throws, so a failed parse and an explicit "0"
            // return the same number and differ only in status.
            int retVal = 0;
            try
            {
                // Convert.ToInt16 returns 0 for a null string without throwing. Non-numeric text
                // throws FormatException, and values outside -32768..32767 throw
                // OverflowException. The catch below turns both into a flagged status with a
                // result of 0.
                retVal = Convert.ToInt16(markerNumString);
                // The accepted range is 0 to VnaConfigurable.MaxNumMarkers inclusive. A number
                // outside it still comes back as the return value, so callers must check the
                // status before using it.
                if ((retVal > VnaConfigurable.MaxNumMarkers) || retVal < 0)
                {
                    status = cParser.eStatus.ExecutionError;
                }
            }

            catch
            {
                status = cParser.eStatus.ExecutionError;
            }

            return retVal;
        }

        /// <summary>
        /// Converts the input marker string to the corresponding VnaEnum.MarkerEnum number.
        /// </summary>
        /// <param name="markerNumString"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static VnaEnum.MarkerEnum ToMarkerEnum(
            this string markerNumString,
            ref cParser.eStatus status)
        {
            int markerNumber = 0;

            try
            {
                markerNumber = Convert.ToInt16(markerNumString);
                if ((markerNumber > VnaConfigurable.MaxNumMarkers) && markerNumber < 5)
                {
                    status = cParser.eStatus.ExecutionError;
                }
            }

            catch
            {
                status = cParser.eStatus.ExecutionError;
            }

            switch (markerNumber - 1)
            {
                case 4:
                    return VnaEnum.MarkerEnum.Mkr4;
                case 5:
                    return VnaEnum.MarkerEnum.Mkr5;
                case 6:
                    return VnaEnum.MarkerEnum.Mkr6;
                case 7:
                    return VnaEnum.MarkerEnum.Mkr7;
                default:
                    status = cParser.eStatus.ExecutionError;
                    return VnaEnum.MarkerEnum.Mkr4;
            }
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="GuiEnum.MarkerType"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to REF.
        /// </summary>
        /// <param name="markerType"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static GuiEnum.MarkerType ToMarkerType(
            this string markerType, 
            ref cParser.eStatus status)
        {
            // The REF and DELT short forms are what ToQueryForm(MarkerType) replies with.
            switch (markerType.ToUpper())
            {
                case "REFERENCE":
                case "REF":
                    return GuiEnum.MarkerType.Reference;
                case "DELTA":
                case "DELT":
                    return GuiEnum.MarkerType.Delta;
            }

            // Unknown text returns REF with the status flagged.
            status = cParser.eStatus.ExecutionError;
            return GuiEnum.MarkerType.Reference;
        }

        /// <summary>
        /// Converts a <see cref="GuiEnum.MarkerType"/> enum member
        /// to a string in a character array.
        /// </summary>
        /// <param name="markerType"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this GuiEnum.MarkerType markerType)
        {
            string tmpString = string.Empty;

            switch (markerType)
            {
                case GuiEnum.MarkerType.Reference:
                    tmpString = "REF";
                    break;
                case GuiEnum.MarkerType.Delta:
                    tmpString = "DELT";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="GuiEnum.TrackingMode"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to PEAK.
        /// </summary>
        /// <param name="trackingMode"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static GuiEnum.TrackingMode ToTrackingMode(
            this string trackingMode, 
            ref cParser.eStatus status)
        {
            // BNDP and BNDV map to BANDPASS and BANDREJECT, whose names differ from the command
            // words.
            switch (trackingMode.ToUpper())
            {
                case "PEAK":
                    return GuiEnum.TrackingMode.Peak;
                case "BNDP":
                case "BNDPEAK":
                    return GuiEnum.TrackingMode.PeakBetweenMarkers;
                case "VALL":
                case "VALLEY":
                    return GuiEnum.TrackingMode.Valley;
                case "BNDV":
                case "BNDVALLEY":
                    return GuiEnum.TrackingMode.ValleyBetweenMarkers;
            }

            status = cParser.eStatus.ExecutionError;
            return GuiEnum.TrackingMode.Peak;
        }

        /// <summary>
        /// Converts a <see cref="GuiEnum.TrackingMode"/> enum member
        /// to a string in a character array.
        /// </summary>
        /// <param name="trackingMode"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this GuiEnum.TrackingMode trackingMode)
        {
            // The replies are the short forms, which ToTrackingMode accepts.
            switch (trackingMode)
            {
                case GuiEnum.TrackingMode.Peak:
                    return "PEAK".ToCharArray();
                case GuiEnum.TrackingMode.PeakBetweenMarkers:
                    return "BNDP".ToCharArray();
                case GuiEnum.TrackingMode.Valley:
                    return "VALL".ToCharArray();
                case GuiEnum.TrackingMode.ValleyBetweenMarkers:
                    return "BNDV".ToCharArray();
            }

            // A mode without a case gives an empty char array.
            return string.Empty.ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="VnaEnum.GraphTypeEnum"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to LOGMAG.
        /// </summary>        
        /// <param name="parameter">Parameter string to be parsed.</param>
        /// <param name="status">Status of the parsing process.</param>
        /// <returns>VnaEnum.GraphTypeEnum.LogMag by default, or
        /// the corresponding member of <see cref="VnaEnum.GraphTypeEnum"/>.</returns>
        internal static VnaEnum.GraphTypeEnum ToGraphType(
            this string parameter, 
            ref cParser.eStatus status)
        {
            // Each graph type accepts a long word and a short form where two are listed. The short
            // form is what ToQueryForm(GraphTypeEnum) writes back.
            switch (parameter.ToUpper())
            {
                case "LMAG":
                case "LMAGNITUDE":
                    return VnaEnum.GraphTypeEnum.LogMag;
                case "SWR":
                    return VnaEnum.GraphTypeEnum.SWR;
                case "PHASE":
                case "PHAS":
                    return VnaEnum.GraphTypeEnum.Phase;
                case "UWPHASE":
                case "UWPH":
                    return VnaEnum.GraphTypeEnum.UnwrapPhase;
                case "SMIT":
                case "SMITH":
                    return VnaEnum.GraphTypeEnum.SmithChartImpedance;
                case "GDEL":
                case "GDELAY":
                    return VnaEnum.GraphTypeEnum.GroupDelay;
                case "REAL":
                    return VnaEnum.GraphTypeEnum.Real;
                case "IMAGINARY":
                case "IMAG":
                    return VnaEnum.GraphTypeEnum.Imaginary;
                case "RIMPEDANCE":
                case "RIMP":
                    return VnaEnum.GraphTypeEnum.RealImpedance;
                case "IIMPEDANCE":
                case "IIMP":
                    return VnaEnum.GraphTypeEnum.ImaginaryImpedance;
                // The slash is part of the command word and must be sent literally, with no long
                // form.
                case "LM/2":
                    return VnaEnum.GraphTypeEnum.LogMagAndPhase;
                // "ISM" is also the reply text, so it parses back to INVERTED_SMITH_CHART.
                case "ISMITH":
                case "ISM":
                    return VnaEnum.GraphTypeEnum.SmithChartAdmitance;
            }

            // Unknown text returns LOGMAG, the same member as a valid "LMAG".
            status = cParser.eStatus.ExecutionError;
            return VnaEnum.GraphTypeEnum.LogMag;
        }

        /// <summary>
        /// Converts a GUI graph type to a character array of SCPI commands.
        /// </summary>
        /// <param name="graphType">GUI graph type.</param>
        /// <returns>Character array of SCPI commands corresponding to the GUI graph type.</returns>
        internal static char[] ToQueryForm(this VnaEnum.GraphTypeEnum graphType)
        {
            string tmpString = string.Empty;

            // A graph type without a case gives an empty char array.
            switch (graphType)
            {
                case VnaEnum.GraphTypeEnum.LogMag:
                    tmpString = "LMAG";
                    break;
                case VnaEnum.GraphTypeEnum.SWR:
                    tmpString = "SWR";
                    break;
                case VnaEnum.GraphTypeEnum.Phase:
                    tmpString = "PHAS";
                    break;
                case VnaEnum.GraphTypeEnum.UnwrapPhase:
                    tmpString = "UWPH";
                    break;
                case VnaEnum.GraphTypeEnum.SmithChartImpedance:
                    tmpString = "SMIT";
                    break;
                case VnaEnum.GraphTypeEnum.GroupDelay:
                    tmpString = "GDEL";
                    break;
                case VnaEnum.GraphTypeEnum.Real:
                    tmpString = "REAL";
                    break;
                case VnaEnum.GraphTypeEnum.Imaginary:
                    tmpString = "IMAG";
                    break;
                case VnaEnum.GraphTypeEnum.RealImpedance:
                    tmpString = "RIMP";
                    break;
                case VnaEnum.GraphTypeEnum.ImaginaryImpedance:
                    tmpString = "IIMP";
                    break;
                case VnaEnum.GraphTypeEnum.LogMagAndPhase:
                    tmpString = "LM/2";
                    break;
                case VnaEnum.GraphTypeEnum.SmithChartAdmitance:
                    tmpString = "ISM";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="Core.View.CoreGuiEnum.DisplayLayout"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to SINGLE.
        /// </summary>
        /// <param name="parameter">Parameter passed in by the user.</param>
        /// <param name="status">Status of the parsing operation.</param>
        /// <returns>A member of the <see cref="Core.View.CoreGuiEnum.DisplayLayout"/> enum.</returns>
        internal static Core.View.CoreGuiEnum.DisplayLayout ToDisplayFormat(
            this string parameter, 
            ref cParser.eStatus status)
        {
            // TRI maps to TRIPLET, and only SINGLE has a long form.
            switch (parameter.ToUpper())
            {
                case "SING":
                case "SINGLE":
                    return Core.View.CoreGuiEnum.DisplayLayout.R1C1;
                case "DUAL":
                    return Core.View.CoreGuiEnum.DisplayLayout.R2C1;
                case "TRI":
                    return Core.View.CoreGuiEnum.DisplayLayout.R2C2C1;
                case "QUAD":
                    return Core.View.CoreGuiEnum.DisplayLayout.R2C2;
            }

            // Unknown text returns SINGLE with the status flagged.
            status = cParser.eStatus.ExecutionError;
            return Core.View.CoreGuiEnum.DisplayLayout.R1C1;
        }

        /// <summary>
        /// Converts a <see cref="Core.View.CoreGuiEnum.DisplayLayout"/> enum member
        /// to SCPI characters.
        /// </summary>
        /// <param name="displayFormat">The enum member to be converted..</param>
        /// <returns>SCPI characters corresponding to the enum member.</returns>
        internal static char[] ToQueryForm(this Core.View.CoreGuiEnum.DisplayLayout displayFormat)
        {
            string tmpString = string.Empty;

            // The replies match the short forms that ToDisplayFormat accepts.
            switch (displayFormat)
            {
                case Core.View.CoreGuiEnum.DisplayLayout.R1C1:
                    tmpString = "SING";
                    break;
                case Core.View.CoreGuiEnum.DisplayLayout.R2C1:
                    tmpString = "DUAL";
                    break;
                case Core.View.CoreGuiEnum.DisplayLayout.R2C2C1:
                    tmpString = "TRI";
                    break;
                case Core.View.CoreGuiEnum.DisplayLayout.R2C2:
                    tmpString = "QUAD";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="VnaGui.View.GuiEnum.MarkerDisplayMode"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to ALLOFF.
        /// </summary>
        /// <param name="markerDisplayMode"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static VnaGui.View.GuiEnum.MarkerDisplayMode ToMarkerDisplayMode(
            this string markerDisplayMode, 
            ref cParser.eStatus status)
        {
            // MKR is the short form of MKRONLY and AOFF of ALLOFF. Both are also the reply text.
            switch (markerDisplayMode.ToUpper())
            {
                case "MKRTABLE":
                case "MKRT":
                    return VnaGui.View.GuiEnum.MarkerDisplayMode.MarkerAndTableOn;
                case "MKRONLY":
                case "MKR":
                    return VnaGui.View.GuiEnum.MarkerDisplayMode.MakerOnOnly;
                case "AOFF":
                    return VnaGui.View.GuiEnum.MarkerDisplayMode.MarkerAndTableOff;
            }

            // Unknown text returns ALLOFF, the same member as a valid "AOFF".
            status = cParser.eStatus.ExecutionError;
            return VnaGui.View.GuiEnum.MarkerDisplayMode.MarkerAndTableOff;
        }

        /// <summary>
        /// Converts a <see cref="VnaGui.View.GuiEnum.MarkerDisplayMode"/> enum member
        /// to a string in a character array.
        /// </summary>
        /// <param name="markerType"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaGui.View.GuiEnum.MarkerDisplayMode markerType)
        {
            string tmpString = string.Empty;

            switch (markerType)
            {
                case VnaGui.View.GuiEnum.MarkerDisplayMode.MarkerAndTableOn:
                    tmpString = "MKRT";
                    break;
                case VnaGui.View.GuiEnum.MarkerDisplayMode.MakerOnOnly:
                    tmpString = "MKR";
                    break;
                case VnaGui.View.GuiEnum.MarkerDisplayMode.MarkerAndTableOff:
                    tmpString = "AOFF";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="VnaGui.View.GuiEnum.TracesShown"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to TRACE.
        /// </summary>
        /// <param name="traceDisplay"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static VnaGui.View.GuiEnum.TracesShown ToTraceDisplay(
            this string traceDisplay, 
            ref cParser.eStatus status)
        {
            // TRAC and MEM are the short forms and also the reply text.
            switch (traceDisplay.ToUpper())
            {
                case "TRACE":
                case "TRAC":
                    return VnaGui.View.GuiEnum.TracesShown.TraceOnly;
                case "MEMORY":
                case "MEM":
                    return VnaGui.View.GuiEnum.TracesShown.MemoryOnly;
                case "BOTH":
                    return VnaGui.View.GuiEnum.TracesShown.TraceAndMemory;
            }

            // Unknown text returns TRACE with the status flagged.
            status = cParser.eStatus.ExecutionError;
            return VnaGui.View.GuiEnum.TracesShown.TraceOnly;
        }

        /// <summary>
        /// Converts a <see cref="VnaGui.View.GuiEnum.TracesShown"/> enum member
        /// to a character array.
        /// </summary>
        /// <param name="traceDisplay"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaGui.View.GuiEnum.TracesShown traceDisplay)
        {
            string tmpString = string.Empty;

            switch (traceDisplay)
            {
                case VnaGui.View.GuiEnum.TracesShown.TraceOnly:
                    tmpString = "TRAC";
                    break;
                case VnaGui.View.GuiEnum.TracesShown.MemoryOnly:
                    tmpString = "MEM";
                    break;
                case VnaGui.View.GuiEnum.TracesShown.TraceAndMemory:
                    tmpString = "BOTH";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding trace math operation enum member.
        /// </summary>
        /// <param name="mathFunction">String to be parsed.</param>
        /// <param name="status">Status of the parsing operation.</param>
        /// <returns>A member of the <see cref="VnaGui.View.GuiEnum.TraceMathOperation"/> enum.</returns>
        internal static VnaGui.View.GuiEnum.TraceMathOperation ToTraceMathFunction(
            this string mathFunction, 
            ref cParser.eStatus status)
        {
            // Trace math uses SUBT, ADD and AVER. Data math uses different words, so the two
            // parsers are not interchangeable.
            switch (mathFunction.ToUpper())
            {
                case "NONE":
                    return VnaGui.View.GuiEnum.TraceMathOperation.None;
                case "SUBTRACTION":
                case "SUBT":
                    return VnaGui.View.GuiEnum.TraceMathOperation.Subtraction;
                case "ADDITION":
                case "ADD":
                    return VnaGui.View.GuiEnum.TraceMathOperation.Addition;
                case "AVERAGE":
                case "AVER":
                    return VnaGui.View.GuiEnum.TraceMathOperation.Average;
            }

            // Unknown text returns None, the same member as a valid "NONE".
            status = cParser.eStatus.ExecutionError;
            return VnaGui.View.GuiEnum.TraceMathOperation.None;
        }

        /// <summary>
        /// Converts a string to the corresponding data math function.
        /// </summary>
        /// <param name="mathFunction">String to be parsed.</param>
        /// <param name="status">Status of the parsing operation.</param>
        /// <returns>A member of the <see cref="VnaGui.View.GuiEnum.DataMathOperation"/> enum.</returns>
        internal static VnaGui.View.GuiEnum.DataMathOperation ToDataMathFunction(
            this string mathFunction, 
            ref cParser.eStatus status)
        {
            // Data math uses SUB for subtraction, while trace math uses SUBT. ADD is shared by
            // both.
            switch (mathFunction.ToUpper())
            {
                case "NORMAL":
                case "NORM":
                    return VnaGui.View.GuiEnum.DataMathOperation.Normal;
                case "ADD":
                    return VnaGui.View.GuiEnum.DataMathOperation.Addition;
                case "SUBTRACT":
                case "SUB":
                    return VnaGui.View.GuiEnum.DataMathOperation.Subtraction;
                case "MULTIPLY":
                case "MULT":
                    return VnaGui.View.GuiEnum.DataMathOperation.Multiplication;
                case "DIVIDE":
                case "DIV":
                    return VnaGui.View.GuiEnum.DataMathOperation.Division;
            }

            // Unknown text returns Normal, the same member as a valid "NORM".
            status = cParser.eStatus.ExecutionError;
            return VnaGui.View.GuiEnum.DataMathOperation.Normal;
        }

        /// <summary>
        /// Converts a <see cref="VnaGui.View.GuiEnum.TraceMathOperation"/> enum member
        /// to SCPI command syntax.
        /// </summary>
        /// <param name="mathFunction"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaGui.View.GuiEnum.TraceMathOperation mathFunction)
        {
            string tmpString = string.Empty;

            // The replies match the short forms accepted by ToTraceMathFunction.
            switch (mathFunction)
            {
                case VnaGui.View.GuiEnum.TraceMathOperation.None:
                    tmpString = "NONE";
                    break;
                case VnaGui.View.GuiEnum.TraceMathOperation.Addition:
                    tmpString = "ADD";
                    break;
                case VnaGui.View.GuiEnum.TraceMathOperation.Subtraction:
                    tmpString = "SUBT";
                    break;
                case VnaGui.View.GuiEnum.TraceMathOperation.Average:
                    tmpString = "AVER";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a <see cref="VnaGui.View.GuiEnum.DataMathOperation"/> enum member
        /// to SCPI command syntax.
        /// </summary>
        /// <param name="mathFunction"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaGui.View.GuiEnum.DataMathOperation mathFunction)
        {
            string tmpString = string.Empty;

            // The replies match the short forms accepted by ToDataMathFunction.
            switch (mathFunction)
            {
                case VnaGui.View.GuiEnum.DataMathOperation.Normal:
                    tmpString = "NORM";
                    break;
                case VnaGui.View.GuiEnum.DataMathOperation.Addition:
                    tmpString = "ADD";
                    break;
                case VnaGui.View.GuiEnum.DataMathOperation.Subtraction:
                    tmpString = "SUB";
                    break;
                case VnaGui.View.GuiEnum.DataMathOperation.Multiplication:
                    tmpString = "MULT";
                    break;
                case VnaGui.View.GuiEnum.DataMathOperation.Division:
                    tmpString = "DIV";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts the sweep type to SCPI command syntax.
        /// </summary>
        /// <param name="sweepType"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaGui.View.GuiEnum.SweepType sweepType)
        {
            string tmpString = string.Empty;

            // A sweep type without a case gives an empty char array.
            switch (sweepType)
            {
                case VnaGui.View.GuiEnum.SweepType.Continuous:
                    tmpString = "CONT";
                    break;
                case VnaGui.View.GuiEnum.SweepType.Single:
                    tmpString = "SING";
                    break;
                case VnaGui.View.GuiEnum.SweepType.ExternalTrigger:
                    tmpString = "EXT";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts the time domain response type to SCPI command syntax.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        internal static char[] ToQueryForm(this VnaEnum.TDResponseType response)
        {
            string tmpString = string.Empty;

            // All four response types have reply text here, but the two parsers below each accept
            // only two of them.
            switch (response)
            {
                case VnaEnum.TDResponseType.BPPhasor:
                    tmpString = "PHAS";
                    break;
                case VnaEnum.TDResponseType.Bandpass:
                    tmpString = "STAN";
                    break;
                case VnaEnum.TDResponseType.LPStep:
                    tmpString = "STEP";
                    break;
                case VnaEnum.TDResponseType.Lowpass:
                    tmpString = "IMP";
                    break;
            }

            return tmpString.ToCharArray();
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="VnaEnum.TDResponseType"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to IMPULSE.
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static VnaEnum.TDResponseType ToLowPassResponseType(
            this string parameter, 
            ref cParser.eStatus status)
        {
            // Only STEP and IMPULSE are accepted here, so PHAS or STAN text is rejected with the
            // status flagged.
            switch (parameter.ToUpper())
            {
                case "STEP":
                    return VnaEnum.TDResponseType.LPStep;
                case "IMP":
                case "IMPULSE":
                    return VnaEnum.TDResponseType.Lowpass;
            }

            status = cParser.eStatus.ExecutionError;
            return VnaEnum.TDResponseType.Lowpass;
        }

        /// <summary>
        /// Converts a string to the corresponding <see cref="VnaEnum.TDResponseType"/>
        /// enum member. The ToUpper() method will ignore the casing of the input.
        /// Any non-existent member is converted to STANDARD.
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static VnaEnum.TDResponseType ToBandPassResponseType(
            this string parameter, 
            ref cParser.eStatus status)
        {
            // Only PHASOR and STANDARD are accepted here, so STEP or IMP text is rejected with the
            // status flagged.
            switch (parameter.ToUpper())
            {
                case "PHAS":
                case "PHASOR":
                    return VnaEnum.TDResponseType.BPPhasor;
                case "STAN":
                case "STANDARD":
                    return VnaEnum.TDResponseType.Bandpass;
            }

            status = cParser.eStatus.ExecutionError;
            return VnaEnum.TDResponseType.Bandpass;
        }

        /// <summary>
        /// Converts string to an integer.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        internal static int ToInt(this string value, ref cParser.eStatus status)
        {
            try
            {
                // Convert.ToInt32 returns 0 for a null string without throwing, so null leaves
                // status unchanged. Text such as "12.5" or "abc" throws FormatException, and
                // values beyond the Int32 range throw OverflowException.
                return Convert.ToInt32(value);
            }

            catch (Exception)
            {
                status = cParser.eStatus.ExecutionError;
                // A value of 0 is returned on failure, which equals a valid "0", so status must be
                // checked.
                return 0;
            }
        }

        #endregion

        
        #region SCPI extension - SCPI CAL COMMANDS
        //----------------- SCPI CAL commands
        public enum CalStatusFlag : int
        {
            /// <summary>
            /// The members have explicit numeric values so that each step keeps its number if
            /// members are reordered.
            /// </summary>
            None = 0,
            InProcess = 1,            
            Aborted = 2,
            Calculating = 3,
            Completed = 4,            
        }  

        public enum CalStep : int
        {
            /// <summary>
            /// Short3 has no matching string in ToCalStep, and None has none either. Only the other
            /// steps can be reached from command text through that parser.
            /// </summary>
            None = 0,
            Open = 1,
            Short = 2,
            Short1 = 3,
            Short2 = 4,
            Short3 = 5,
            Load = 6,
            Thru = 7,
            Isolation = 8,
            Zero = 9,
            
        }
        #endregion
    }
}
