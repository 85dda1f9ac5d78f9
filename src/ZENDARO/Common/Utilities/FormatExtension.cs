/*
 * Converts between a "value,unit" view text and display strings. ToViewFormat turns spaces into
 * commas. The ToPresentation methods split at the comma, parse the number and map the unit text to
 * a terminator type by its position in TerminatorTypeString, then have UnitConversion format the
 * result. The String variants turn spaces back into commas, while the Format variants keep the
 * spaces. The overload that takes a terminator type first converts the text, including any prefix,
 * to MKS units.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZENDARO.Common.Utilities
{
    public static class FormatExtension
    {
        public static string ToViewFormat(this string displayStr)
        {
            try
            {
                // Replaces each whitespace run that follows a word boundary with one comma, so
                // "1.5 GHz" becomes "1.5,GHz". A null input is caught and returns an empty string.
                return Regex.Replace(displayStr, "\\b\\s+", ",");
            }
            catch (ArgumentNullException)
            {
                return "";
            }
            catch(ArgumentOutOfRangeException)
            {
                return "";
            }
        }

        public static string ToPresentationString(this string viewStr)
        {
            // Text without a comma is returned as is. Only the first two comma pieces are used.
            if (!viewStr.Contains(',')) return viewStr;
            var strs = viewStr.Split(',');
            var value = Convert.ToDouble(strs[0]);
            string result;
            // A unit piece that is empty or a single space is formatted as unitless with 3
            // decimals.
            if (strs[1] == string.Empty || strs[1] == " ")
                result = UnitConversion.GetDisplayValueAndUnitsWDecimal(value, Terminator.TerminatorType.None, 3);
            else
            {
                // The index is cast straight to the enum, so this relies on the string list's
                // order matching the enum's underlying values.
                var index = (Terminator.TerminatorTypeString).ToList().IndexOf(strs[1]);
                var type = (Terminator.TerminatorType)index;
                result = UnitConversion.GetDisplayValueAndUnitsWPredefinedDecimal(value, type);
            }
            // Commas are stripped before spaces become commas, so only the value/unit separator
            // survives. For example, "1,000.000  Hz" becomes "1000.000 Hz" and then "1000.000,Hz".
            return result.Replace(",", "").Replace("  ", " ").Replace(' ', ',');
        }

        /// <summary>
        /// This matches ToPresentationString but passes the Default prefix to the formatter.
        /// </summary>
        public static string ToPresentationStringWOPrefix(this string viewStr)
        {
            if (!viewStr.Contains(',')) return viewStr;
            var strs = viewStr.Split(',');
            var value = Convert.ToDouble(strs[0]);
            string result;
            if (strs[1] == string.Empty || strs[1] == " ")
                result = UnitConversion.GetDisplayValueAndUnitsWDecimalAndPrefix(value, Terminator.TerminatorType.None, 3, Terminator.TerminatorPrefix.Default);
            else
            {
                var index = (Terminator.TerminatorTypeString).ToList().IndexOf(strs[1]);
                var type = (Terminator.TerminatorType)index;
                result = UnitConversion.GetDisplayValueAndUnitsWPredefinedDecimalAndPrefix(value, type, Terminator.TerminatorPrefix.Default);
            }
            return result.Replace(",", "").Replace("  ", " ").Replace(' ', ',');
        }

        public static string ToPresentationString(this string viewStr, Terminator.TerminatorType tmType)
        {
            // No comma check is needed here, because parsing accepts text with or without a unit
            // piece.
            var value = MSKParse(viewStr, tmType);
            string result;
            switch (tmType)
            {
                case Terminator.TerminatorType.PSeconds:
                case Terminator.TerminatorType.Radians:
                    // Picoseconds and radians skip UnitConversion. The raw MKS value, in double's
                    // default text form, is joined to the unit name.
                    result = value + " " + Terminator.TerminatorTypeString[(int)tmType];
                    break;
                case Terminator.TerminatorType.None:
                    result = UnitConversion.GetDisplayValueAndUnitsWDecimal(value, Terminator.TerminatorType.None, 3);
                    break;
                default:
                    result = UnitConversion.GetDisplayValueAndUnitsWPredefinedDecimal(value, tmType);
                    break;
            }
            return result.Replace(",", "").Replace("  ", " ").Replace(' ', ',');
        }
        
        public static string ToPresentationFormat(this string viewStr)
        {
            if (!viewStr.Contains(',')) return viewStr;
            var strs = viewStr.Split(',');
            var value = Convert.ToDouble(strs[0]);
            string result;
            if (strs[1] == string.Empty || strs[1] == " ")
                result = UnitConversion.GetDisplayValueAndUnitsWDecimal(value, Terminator.TerminatorType.None, 3);
            else
            {
                var index = (Terminator.TerminatorTypeString).ToList().IndexOf(strs[1]);
                var type = (Terminator.TerminatorType)index;
                result = UnitConversion.GetDisplayValueAndUnitsWPredefinedDecimal(value, type);
            }
            // Spaces are kept here, unlike the ToPresentationString variants.
            return result.Replace(",", "").Replace("  ", " ");
        }

        public static string ToPresentationFormat(this string viewStr, Terminator.TerminatorType tmType)
        {
            if (!viewStr.Contains(',')) return viewStr;
            var strs = viewStr.Split(',');
            var value = Convert.ToDouble(strs[0]);
            string result;
            // A None type forces unitless output whatever unit the text carries. Otherwise the
            // given type replaces the text's unit, which is only checked for being blank.
            if (strs[1] == string.Empty || strs[1] == " " || tmType == Terminator.TerminatorType.None)
                result = UnitConversion.GetDisplayValueAndUnitsWDecimal(value, Terminator.TerminatorType.None, 3);
            else
            {
                result = UnitConversion.GetDisplayValueAndUnitsWPredefinedDecimal(value, tmType);
            }
            return result.Replace(",", "").Replace("  ", " ");
        }

        // ***** Helper Methods *****
        static private double MSKParse(string str, Terminator.TerminatorType tmType)
        {
            // The prefix starts as Default and is updated by reference if the unit text carries
            // one.
            var tmPrefix = Terminator.TerminatorPrefix.Default;
            var val = Parse(str, tmType, ref tmPrefix);
            return UnitConversion.ConvertToMKSUnit(val, tmType, tmPrefix);
        }

        static private double Parse(string str, Terminator.TerminatorType tmType, ref Terminator.TerminatorPrefix tmPrefix)
        {
            double val;
            if (str.Contains(','))
            {
                var strs = str.Split(',');
                // The unit piece is trimmed before being matched as a terminator.
                var s = strs[1].Trim();
                if (!TmUtilities.ParseTerminator(s, tmType, ref tmPrefix))
                {                    
                }
                // Only the first comma piece is the number. It is trimmed before conversion.
                val = Convert.ToDouble(strs[0].Trim());
            }
            else
                val = Convert.ToDouble(str);
            return val;
        }
    }
}
