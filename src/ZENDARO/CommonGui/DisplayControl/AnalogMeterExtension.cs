/*
 * Extension helpers for meter drawing: SI-prefix formatting of a double, float wrappers around
 * integer Graphics fill and line calls, degree-to-radian and point truncation, and an overlay
 * listing enabled debug strings. The methods share no state. Every geometry wrapper truncates
 * coordinates toward zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using ZENDARO.Core;

namespace ZENDARO.CommonGui.DisplayControl
{

    public static class AnalogMeterExtension
    {
        #region Graphics Extension

        /// <summary>
        /// Picks the prefix from the floor of log10 of the magnitude, so each run of three
        /// exponents shares one power of 1000, and the sign is kept. For 12345, floor(4.09)=4 gives
        /// "12.345k". For -0.0047, floor(-2.33)=-3 gives "-4.7 m". The k to Y and a to y branches
        /// append the full ToString value without rounding.
        /// </summary>
        public static string ToEngineeringNotation(this double d)
        {
            double x = Math.Log10(Math.Abs(d));

            // Magnitudes of 1 and above; any exponent of 24 or more falls to the Y default.
            if (Math.Abs(d) >= 1)
            {
                switch ((int)Math.Floor(x))
                {
                    case 0:
                    case 1:
                    case 2:
                        // Values below 1000 are rounded to one decimal and keep a trailing space,
                        // so 123.456 becomes "123.5 ".
                        return string.Format("{0:0.# }", d);
                    case 3:
                    case 4:
                    case 5:
                        return (d / Math.Pow(10, 1 * 3)).ToString() + "k";
                    case 6:
                    case 7:
                    case 8:
                        return (d / Math.Pow(10, 2 * 3)).ToString() + "M";
                    case 9:
                    case 10:
                    case 11:
                        return (d / Math.Pow(10, 3 * 3)).ToString() + "G";
                    case 12:
                    case 13:
                    case 14:
                        return (d / Math.Pow(10, 4 * 3)).ToString() + "T";
                    case 15:
                    case 16:
                    case 17:
                        return (d / Math.Pow(10, 5 * 3)).ToString() + "P";
                    case 18:
                    case 19:
                    case 20:
                        return (d / Math.Pow(10, 6 * 3)).ToString() + "E";
                    case 21:
                    case 22:
                    case 23:
                        return (d / Math.Pow(10, 7 * 3)).ToString() + "Z";
                    default:
                        return (d / Math.Pow(10, 8 * 3)).ToString() + "Y";

                }
            }
            else if (Math.Abs(d) > 0)
            {
                // Fractions between 0 and 1 are scaled up by 1000 per step; any exponent of -22 or
                // lower lands on y.
                switch ((int)Math.Floor(x))
                {
                    case -3:
                    case -2:
                    case -1:
                        // Milli through femto round to one decimal, with a space before the prefix
                        // letter.
                        return string.Format("{0:0.# m}", d * Math.Pow(10, 1 * 3));
                    case -6:
                    case -5:
                    case -4:
                        return string.Format("{0:0.# u}", d * Math.Pow(10, 2 * 3));
                    case -9:
                    case -8:
                    case -7:
                        return string.Format("{0:0.# n}", d * Math.Pow(10, 3 * 3));
                    case -12:
                    case -11:
                    case -10:
                        return string.Format("{0:0.# p}", d * Math.Pow(10, 4 * 3));
                    case -15:
                    case -14:
                    case -13:
                        return string.Format("{0:0.# f}", d * Math.Pow(10, 5 * 3));
                    case -18:
                    case -17:
                    case -16:
                        return (d * Math.Pow(10, 6 * 3)).ToString() + "a";
                    case -21:
                    case -20:
                    case -19:
                        return (d * Math.Pow(10, 7 * 3)).ToString() + "z";
                    default:
                        return (d * Math.Pow(10, 8 * 3)).ToString() + "y";
                }
            }
            // Reached only for zero, negative zero and NaN, because both earlier comparisons are
            // false for them.
            return "0";
        }

        /// <summary>
        /// Each field is cast separately and truncated toward zero, so RectangleF(10.9, 0, 5.5, 3)
        /// fills x 10 with width 5.
        /// </summary>
        public static void FillRectangle(this Graphics gr, Brush br, RectangleF rc)
        {
            gr.FillRectangle(br, new Rectangle((int)rc.Left, (int)rc.Top, (int)rc.Width, (int)rc.Height));
        }

        public static void FillEllipse(this Graphics gr, Brush br, RectangleF rc)
        {
            gr.FillEllipse(br, new Rectangle((int)rc.Left, (int)rc.Top, (int)rc.Width, (int)rc.Height));
        }

        public static void DrawLine(this Graphics gr, Pen pen, PointF ptStart, PointF ptEnd)
        {
            gr.DrawLine(pen, (int)ptStart.X, (int)ptStart.Y, (int)ptEnd.X, (int)ptEnd.Y);
        }

        #endregion

        #region UiPoint

        /// <summary>
        /// Converts degrees to radians, so 90 gives about 1.5708.
        /// </summary>
        public static float GetRadian(this float val)
        {
            return (float)(val * Math.PI / 180.0f);
        }

        public static Point ToPoint(this PointF val)
        {
            return new Point((int)val.X, (int)val.Y);
        }

        /// <summary>
        /// The query is deferred, so the source is read and truncated again on each enumeration.
        /// </summary>
        public static IEnumerable<Point> ToPoint(this IEnumerable<PointF> val)
        {
            return from p in val select new Point((int)p.X, (int)p.Y);

        }

        #endregion

        public static void DrawDebugString(this Graphics graphics)
        {
            int offset = 30;   // 30 dot pitch

            // Returns early when no entry is switched on, so no font or brush is created.
            if ((from m in DebugStr.Instance()
                 where m.IsOn == true
                 select m).Count() == 0)
                return;

            using (Font font = new Font("Ariel", 15, FontStyle.Regular))
            {
                using (SolidBrush brush = new SolidBrush(Color.Yellow))
                {
                    (from m in DebugStr.Instance()
                     where m.IsOn == true
                     select m).Select((m, i) => new { n = m, i = i }).ToList().ForEach(m =>
                     {
                         // The index counts only enabled entries, so lines stack without gaps
                         // every 30 units from y 100; the third enabled entry is drawn at y 160.
                         graphics.DrawString(m.n.Text, font, brush, new RectangleF(150, 100 + (m.i * offset), 400, 100));
                     });
                }
            }
        }
    }
}
