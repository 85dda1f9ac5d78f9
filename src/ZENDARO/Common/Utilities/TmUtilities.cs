/*
 * Parses and formats values written as "number,unit" text, where the unit is a terminator name
 * that may be preceded by a prefix from Terminator's string tables. Parsing splits at the comma
 * and matches the unit to find the prefix. MSKParse and ParseWithFixedTerminator then pass the
 * number and prefix to UnitConversion.ConvertToMKSUnit. Format does the reverse, joining
 * UnitConversion's display value and the terminator name. Upper-case copies of both tables are
 * built on first use and cached for case-insensitive matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENDARO.Common.Utilities
{
    public static class TmUtilities
    {
        private static List<string> _tmPrefixStringListUpper;

        internal static List<string> TmPrefixStringListUpper
        {
            get
            {
                if (_tmPrefixStringListUpper == null)
                {
                    // Built in the same order as Terminator.TerminatorPrefixString, so a list
                    // index can be cast to TerminatorPrefix.
                    _tmPrefixStringListUpper = new List<string>();
                    Terminator.TerminatorPrefixString.ToList().ForEach(i => _tmPrefixStringListUpper.Add(i.ToUpper()));
                }

                return _tmPrefixStringListUpper;
            }
        }

        private static List<string> _tmStringListUpper;

        internal static List<string> TmStringListUpper
        {
            get
            {
                if (_tmStringListUpper == null)
                {
                    _tmStringListUpper = new List<string>();
                    Terminator.TerminatorTypeString.ToList().ForEach(i => _tmStringListUpper.Add(i.ToUpper()));
                }

                return _tmStringListUpper;
            }
        }

        /// <summary>
        /// Goes through Parse, which returns 0 for null or empty text and applies
        /// VirtualUnitConversionFactors before the MKS conversion. ParseWithFixedTerminator skips
        /// both steps.
        /// </summary>
        public static double MSKParse(this string str, Terminator.TerminatorType tmType)
        {
            var tmPrefix = Terminator.TerminatorPrefix.None;
            var val = Parse(str, tmType, ref tmPrefix);

            return UnitConversion.ConvertToMKSUnit(val, tmType, tmPrefix);
        }

        public static double ParseWithFixedTerminator(string str, Terminator.TerminatorType tmType) //for some params' terminator do not change
        {
            var tmPrefix = Terminator.TerminatorPrefix.None;
            var val = ParseWOConversion(str, tmType, ref tmPrefix);

            return UnitConversion.ConvertToMKSUnit(val, tmType, tmPrefix);

        }

        public static string MKSParseWithAppropDecimalAndTerminator(this string viewStr)
        {
            // Keeps only the number part before the comma of ToPresentationStringWOPrefix's
            // result.
            return viewStr.ToPresentationStringWOPrefix().Split(',')[0];
        }

        public static double ParseWOConversion(this string str, Terminator.TerminatorType tmType, ref Terminator.TerminatorPrefix tmPrefix)
        {
            double val;
            // Without a comma the whole string must be a plain number, and tmPrefix keeps the
            // value passed in.
            if (str.Contains(','))
            {
                var items = str.Split(',');
                var terminator = items[1].Trim();
                // ParseTerminator's result is ignored: an unrecognised unit leaves tmPrefix
                // unchanged, and the number is still returned. Any text after a second comma is
                // ignored.
                ParseTerminator(terminator, tmType, ref tmPrefix);
                val = Convert.ToDouble(items[0].Trim());
            }
            else
                val = Convert.ToDouble(str);

            return val;
        }

        public static double Parse(string str, Terminator.TerminatorType tmType, ref Terminator.TerminatorPrefix tmPrefix)
        {
            double val;
            if (string.IsNullOrEmpty(str))
            {
                // Null or empty text yields 0 instead of throwing.
                val = 0.0;
            }
            else
            {
                if (str.Contains(','))
                {
                    var items = str.Split(',');
                    var terminator = items[1].Trim();
                    ParseTerminator(terminator, tmType, ref tmPrefix);

                    // For types listed in VirtualUnitConversionFactors, the number is multiplied
                    // by the type's factor. This happens only when a unit follows a comma.
                    if (!UnitConversion.VirtualUnitConversionFactors.ContainsKey(tmType))
                    {
                        val = Convert.ToDouble(items[0].Trim());
                    }
                    else
                    {
                        val = Convert.ToDouble(items[0].Trim()) * UnitConversion.VirtualUnitConversionFactors[tmType];
                    }

                }
                else
                {
                    val = Convert.ToDouble(str);
                }

            }
            return val;
        }

        public static bool ParseTerminator(string unitStr, Terminator.TerminatorType tmType, ref Terminator.TerminatorPrefix tmPrefix)
        {
            // Lets text typed with the micro sign match as u.
            unitStr = unitStr.Replace("μ", "u");

            string unitUp = unitStr.ToUpper();
            // The cached table is indexed by the enum value, so the order of TerminatorTypeString
            // must match TerminatorType.
            string tmUp = TmStringListUpper[(int)tmType];

            string prefix;
            int index;

            if (unitUp.Contains(tmUp))
            {
                index = unitUp.IndexOf(tmUp);
                // Removes the matched unit from the original-case text, leaving the prefix. For a
                // terminator spelled "Hz", the text "kHz" leaves "k".
                prefix = unitStr.Remove(index, tmUp.Length);
            }
            else
                return false;

            // An exact-case match is tried first. The fallback compares the prefix as written
            // against the upper-cased table, so it only finds prefixes written fully in upper
            // case.
            if (Terminator.TerminatorPrefixString.Contains(prefix))
            {
                index = Terminator.TerminatorPrefixString.ToList().IndexOf(prefix);
                tmPrefix = (Terminator.TerminatorPrefix)index;
                return true;
            }
            if (TmPrefixStringListUpper.Contains(prefix))
            {
                index = TmPrefixStringListUpper.IndexOf(prefix);
                tmPrefix = (Terminator.TerminatorPrefix)index;
                return true;
            }
            // tmPrefix is left unchanged whenever false is returned.
            return false;
        }

        public static string Format(this double val, Terminator.TerminatorType tmType)
        {
            // Produces the "value,unit" form that Parse reads back; the unit text is the bare
            // terminator name, with no prefix.
            return UnitConversion.GetAppropDisplayValue(val, tmType) + "," + Terminator.TerminatorTypeString[(int)tmType];
        }

        public static string Format(this decimal val, Terminator.TerminatorType tmType)
        {
            return UnitConversion.GetAppropDisplayValue(val, tmType) + "," + Terminator.TerminatorTypeString[(int)tmType];
        }
        public static Terminator.TerminatorType GetTerminatorType(this string viewStr)
        {
            var tmType = Terminator.TerminatorType.None;
            // Blank text has no unit and returns None.
            if (string.IsNullOrEmpty(viewStr.Trim()))
                return tmType;
            var items = viewStr.Split(',');
            var tmList = Terminator.TerminatorTypeString.ToList();
            // Text without a comma has no unit and returns None.
            if (items.Length < 2 || items[1].Trim() == string.Empty)
                return tmType;
            // An exact match of the untrimmed unit text gives its index as the type. Otherwise the
            // first character is dropped and the rest looked up, which skips a leading space or a
            // one-character prefix. If that also fails, -1 is cast to TerminatorType.
            if (tmList.Contains(items[1]))
                tmType = (Terminator.TerminatorType)tmList.IndexOf(items[1]);
            else
            {
                items[1] = items[1].Remove(0, 1);
                tmType = (Terminator.TerminatorType)tmList.IndexOf(items[1]);
            }
            return tmType;
        }
    }
}
