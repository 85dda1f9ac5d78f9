/*
 * Parses text into numbers and turns newline-separated text blocks into lists of doubles or of
 * complex "re,im" pairs. It also writes such lists back into the same block format. The double
 * parsers and the writers use the invariant culture, so a block written by ToDataBlock parses back
 * the same way on any machine locale.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using System.Globalization;

namespace ZENDARO.VnaApp.RFCalibration.Characterization
{
    internal static class XmlStringExtension
    {
        internal static double ToDouble(this string str)
        {
            return Convert.ToDouble(str, CultureInfo.InvariantCulture.NumberFormat);
        }
        internal static int ToInt(this string str)
        {
            // Unlike the other parsers, this uses Convert.ToInt32 without a format provider, so it
            // parses with the current culture.
            return Convert.ToInt32(str);
        }
        internal static float ToFloat(this string str)
        {
            return (float)Convert.ToDouble(str, CultureInfo.InvariantCulture.NumberFormat);
        }
        internal static List<double> ToDoubleList(this String str, int size)
        {
            // The size argument only sets the initial capacity; the result holds one entry per
            // non-blank line, whatever size is.
            var list = new List<double>(size);

            var linesStr = str.Split('\n');
            // Blank and whitespace-only lines are dropped, including the empty piece after a
            // trailing '\n' and a lone '\r'. For example, "1.5\n\t2\n" gives [1.5, 2].
            var lines =
                (from s in linesStr
                where !String.IsNullOrWhiteSpace(s)
                select s).ToArray();
            var length = lines.Length;
            for (int i = 0; i < length; i++)
            {
                list.Add(
                    Convert.ToDouble(lines[i].TrimStart('\t').Trim(), CultureInfo.InvariantCulture.NumberFormat));
            }
            return list;
        }
        internal static List<ZENDARO.VnaApp.CMath.DoubleComplex> ToDoubleComplexList(this String str, int size)
        {
            var list = new List<ZENDARO.VnaApp.CMath.DoubleComplex>(size);
            var linesStr = str.Split('\n');
            // Only lines that are empty or a single tab are filtered here. A line with any other
            // content that lacks exactly one comma is skipped by the count check below, so
            // "1,2\n3\n" yields just (1,2).
            var lines =
                (from s in linesStr
                 where s != String.Empty && s != "\t"
                 select s).ToArray();
            var length = lines.Length;
            for (int i = 0; i < length; i++)
            {
                var reIm = lines[i].Split(',');
                var countReIm = reIm.Length;
                if (countReIm == 2)
                {
                    var re = Convert.ToDouble(reIm[0].TrimStart('\t').Trim(), CultureInfo.InvariantCulture.NumberFormat);
                    var im = Convert.ToDouble(reIm[1].TrimStart('\t').Trim(), CultureInfo.InvariantCulture.NumberFormat);
                    list.Add(new ZENDARO.VnaApp.CMath.DoubleComplex(re, im));
                }
            }
            return list;
        }
        public static string ToDataBlock(this List<double> val)
        {
            var strBld = new StringBuilder();
            foreach (var item in val)
            {
                 strBld.Append(item.ToString(CultureInfo.InvariantCulture)).Append('\n');
            }
            return strBld.ToString();
        }
        public static string ToDataBlock(this List<ZENDARO.VnaApp.CMath.DoubleComplex> val)
        {
            var strBld = new StringBuilder();
            for (int i = 0; i < val.Count; i++) 
                strBld.Append(val[i].Real.ToString(CultureInfo.InvariantCulture)).Append(',').Append(val[i].Imag.ToString(CultureInfo.InvariantCulture)).Append('\n');
            return strBld.ToString();
        } 
    }
}
