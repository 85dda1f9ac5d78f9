/*
 * Converts between the SCPI text forms and the power meter unit enums used when parsing commands
 * and answering queries. Unit strings are parsed case-insensitively into
 * PowerMeterTerminator.TerminatorType, which can be mapped to the parser's
 * Terminator.TerminatorType or written back as query text. Failed mappings set the ref status to
 * CommandError but still return a fallback value, so callers must check status.
 */
#region Using directives

using System;
using System.Globalization;
using ZENDARO.Common;
using ZENDARO.CommonApp.SCPI.Parser;

#endregion

namespace ZENDARO.VnaApp.SCPI
{
    internal static class CommandHelper
    {
        /// <summary>
        /// Joins value and unit with a comma, e.g. "5" and "DBM" gives "5,DBM".
        /// </summary>
        internal static string ToViewString(this string dataStr, string terminatorStr)
        {
            return dataStr + "," + terminatorStr;
        }
       
        /// <summary>
        /// true becomes "1" and false becomes "0", formatted with the invariant culture.
        /// </summary>
        internal static Char[] ToQueryForm(this bool onOffStatus)
       {
           return (Convert.ToInt16(onOffStatus).ToString(CultureInfo.InvariantCulture)).ToCharArray();
       }

       /// <summary>
       /// Reversed digits: true gives "0".
       /// </summary>
       internal static Char[] ToInverseQueryForm(this bool onOffStatus)
       {
           return (Convert.ToInt16(!onOffStatus).ToString(CultureInfo.InvariantCulture)).ToCharArray();
       }

       /// <summary>
       /// status is written only on the default branch, so a successful mapping leaves the caller's
       /// earlier status unchanged.
       /// </summary>
       internal static Terminator.TerminatorType ToTerminatorType(this PowerMeterTerminator.TerminatorType powerMeterUnit, ref cParser.eStatus status)
       {
           switch (powerMeterUnit)
           {
               case PowerMeterTerminator.TerminatorType.AbsolutePower:
                   return Terminator.TerminatorType.AbsolutePowerUnit;
               case PowerMeterTerminator.TerminatorType.Watts:
                   return Terminator.TerminatorType.Watt;
               case PowerMeterTerminator.TerminatorType.Power:
                   return Terminator.TerminatorType.dB;
               case PowerMeterTerminator.TerminatorType.Percent:
                   return Terminator.TerminatorType.Percent;
               case PowerMeterTerminator.TerminatorType.None:
                   return Terminator.TerminatorType.None;
               default:
                   status = cParser.eStatus.CommandError;
                   return Terminator.TerminatorType.AbsolutePowerUnit;
           }
       }

       internal static PowerMeterTerminator.TerminatorType ToAmplitudeUnit(this string amplitudeUnit, ref cParser.eStatus status)
       {
           // Uppercasing makes matching case-insensitive, so "dbm" and "DBM" both give
           // AbsolutePower; a null argument throws here.
           switch (amplitudeUnit.ToUpper())
           {
               case "DBM":
                   return PowerMeterTerminator.TerminatorType.AbsolutePower;
               // Both spellings are accepted, but the query form always emits "WATT".
               case "WATTS":
               case "WATT":
                   return PowerMeterTerminator.TerminatorType.Watts;
               case "DB":
                   return PowerMeterTerminator.TerminatorType.Power;
               case "PCNT":
                   return PowerMeterTerminator.TerminatorType.Percent;
               // An empty unit means no unit was given.
               case "":
                   return PowerMeterTerminator.TerminatorType.None;
               default:
                   status = cParser.eStatus.CommandError;
                   return PowerMeterTerminator.TerminatorType.AbsolutePower;
           }
       }

       internal static Char[] ToQueryForm(this PowerMeterTerminator.TerminatorType amplitudeUnit)
       {
           // An enum value matched by no case leaves this empty, giving the same empty array as
           // None.
           string powerMeterUnit = string.Empty;
           switch (amplitudeUnit)
           {
               case PowerMeterTerminator.TerminatorType.AbsolutePower:
                   powerMeterUnit = "DBM";
                   break;
               case PowerMeterTerminator.TerminatorType.Watts:
                   powerMeterUnit = "WATT";
                   break;
               case PowerMeterTerminator.TerminatorType.Power:
                   powerMeterUnit = "DB";
                   break;

               case PowerMeterTerminator.TerminatorType.Percent:
                   powerMeterUnit = "PCNT";
                   break;

               case PowerMeterTerminator.TerminatorType.None:
                   powerMeterUnit = "";
                   break;

           }
           return powerMeterUnit.ToCharArray();
       }
    }
}
