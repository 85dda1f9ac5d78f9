/*
 * Helpers for graticule drawing and labelling. ToEngineeringNotation formats a double with an SI
 * suffix chosen from its decimal exponent in steps of three, and GetNumberOfFractionDigits counts
 * decimal places. Draw and EraseCenterHorizontalLine paint grid lines after converting their data
 * points through source.Scaling. BuildReferenceLine computes the reference level in data
 * coordinates, and Use disposes an item after running an action on it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Math = System.Math;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

namespace ZENDARO.CommonGui.SharedComponents
{
    public static class GradiculesExtensions
    {
        public static string ToEngineeringNotation(this double d)
        {
            // The floor of log10|d| selects the suffix; the sign is kept in the printed number
            // because only the magnitude feeds the exponent.
            var exponent = Math.Log10(Math.Abs(d));
            if (Math.Abs(d) >= 1d)
            {
                int i = (int)Math.Floor(exponent);
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                        // Magnitudes from 1 up to below 1000 are shown with at most two decimals,
                        // e.g. 12.345 becomes "12.35".
                        return string.Format("{0:#.##}", d);
                    case 3:
                    case 4:
                    case 5:
                        {
                            var c = d / 1000;
                            // For example, 1234.5 has exponent 3 and is shown as "1.2345k".
                            return c.ToString() + "k";
                        }
                    case 6:
                    case 7:
                    case 8:
                        {
                            var c = d / 1000000d;
                            return c.ToString() + "M";
                        }
                    case 9:
                    case 10:
                    case 11:
                        {
                            var c = d / 1000000000d;
                            return c.ToString() + "G";
                        }
                    case 12:
                    case 13:
                    case 14:
                        {
                            var c = d / 1000000000000d;
                            return c.ToString() + "T";
                        }
                    case 15:
                    case 16:
                    case 17:
                        {
                            var c = d / 1000000000000000d;
                            return c.ToString() + "P";
                        }
                    case 18:
                    case 19:
                    case 20:
                        {
                            var c = d / 1000000000000000000d;
                            return c.ToString() + "E";
                        }
                    case 21:
                    case 22:
                    case 23:
                        {
                            var c = d / 1000000000000000000000d;
                            return c.ToString() + "Z";
                        }
                    // Exponents of 24 and above all use the Y suffix.
                    default:
                        {
                            var c = d / 1000000000000000000000000d;
                            return c.ToString() + "Y";
                        }



                }
            }
            else if (Math.Abs(d) > 0)
            {
                int i = (int)Math.Floor(exponent);
                switch (i)
                {
                    case -1:
                    case -2:
                    case -3:
                        // Values from 0.001 up to below 1 use the culture's N2 format, e.g. 0.25
                        // becomes "0.25".
                        return d.ToString(string.Format("N{0}", 2));
                    case -4:
                    case -5:
                    case -6:
                        // For example, 0.0000047 has exponent -6 and becomes "4.7 u", with a space
                        // before the suffix.
                        return string.Format("{0:0.# u}", d * 1000000);//micro
                    case -7:
                    case -8:
                    case -9:
                        return string.Format("{0:0.# n}", d * 1000000000);//nano
                    case -10:
                    case -11:
                    case -12:
                        return string.Format("{0:0.# p}", d * 1000000000000);//pico
                    case -13:
                    case -14:
                    case -15:
                        return string.Format("{0:0.# f}", d * 1000000000000000);//fento
                    case -16:
                    case -17:
                    case -18:
                        {
                            // Scales by 1e18 so the number shown here matches the "a" suffix.
                            var c = d * 1000000000000000000d;
                            return c.ToString() + "a";
                        }
                    case -19:
                    case -20:
                    case -21:
                        {
                            var c = d * 1000000000000000000000d;
                            return c.ToString() + "z";
                        }
                    // Exponents below -21 all use the y suffix.
                    default:
                        {
                            var c = d * 1000000000000000000000000d;
                            return c.ToString() + "y";
                        }

                }
            }
            return "0";
        }

        public static int GetNumberOfFractionDigits(decimal value)
        {
            int dec = 0;
            // Multiplies by growing powers of ten until the product is whole; 1.25 gives 1.25,
            // 12.5, 125 and so returns 2.
            while (value * (decimal)Math.Pow(10, dec) != Math.Round(value * (decimal)Math.Pow(10, dec)))
                dec++;
            return dec;
        }


        /// <summary>
        /// Horizontal lines are converted through ToScreenPosition, and the first and last are then
        /// pinned to the client rectangle's top and bottom edges. With a single line both
        /// conditions hold and the bottom edge wins. Vertical lines use only the X of their
        /// endpoints and always span from top to bottom.
        /// </summary>
        public static void Draw(this IGradiculecs source, Graphics graphics, IList<LineDp> horizontalLines,
                                IList<LineDp> verticalLines)
        {
            var gridPen = source.GridLinePen;
            int length = horizontalLines.Count - 1;
            int i = 0;
            var rectTop = source.Scaling.DrawSpec.ClientRect.Top;
            var rectBottom = source.Scaling.DrawSpec.ClientRect.Bottom;
            foreach (var line in horizontalLines)
            {
                var p1 = source.Scaling.ToScreenPosition(line.p1.X, line.p1.Y);
                var p2 = source.Scaling.ToScreenPosition(line.p2.X, line.p2.Y);
                if (i == 0)
                {
                    p1.Y = p2.Y = rectTop;
                }
                if (i == length)
                {
                    p1.Y = p2.Y = rectBottom;
                }
                ++i;
                graphics.DrawLine(gridPen, p1.X, p1.Y, p2.X, p2.Y);
            }

            foreach (var line in verticalLines)
            {
                var p3 = source.Scaling.ToScreenPosition(line.p1.X, line.p1.Y);
                var p4 = source.Scaling.ToScreenPosition(line.p2.X, line.p2.Y);
                graphics.DrawLine(gridPen, p3.X, rectTop, p4.X, rectBottom);
            }
        }

        /// <summary>
        /// Redraws only the sixth horizontal line, index 5, with a 3-pixel pen in the background
        /// colour to hide it. With fewer than six lines nothing is drawn.
        /// </summary>
        public static void EraseCenterHorizontalLine(this IGradiculecs source, Graphics graphics, IList<LineDp> horizontalLines,
                                                     Color backColor)
        {
            var eraserPen = new Pen(backColor, 3);
            int k = 0;
            foreach (var line in horizontalLines)
            {
                if (k == 5)
                {
                    var p1 = source.Scaling.ToScreenPosition(line.p1.X, line.p1.Y);
                    var p2 = source.Scaling.ToScreenPosition(line.p2.X, line.p2.Y);
                    graphics.DrawLine(eraserPen, p1.X, p1.Y, p2.X, p2.Y);
                    break;
                }
                ++k;
            }
        }
        public static IList<LineDp> BuildHorizontalGridLines(this IGradiculecs source)
        {
            return source.Scaling.BuildHorizontalGridLines();
        }

        public static IList<LineDp> BuildVerticalGridLines(this IGradiculecs source)
        {
            return source.Scaling.BuildVerticalGridLines();
        }


        public static Line BuildReferenceLine(this IGradiculecs source)
        {
            // The level sits (10 - ReferencePosition) divisions below TopValue; a top of 10, 5 per
            // division and reference position 5 give 10 - 25 = -15.
            var pos = source.Scaling.TopValue - (source.Scaling.ScalePerDivision * (10 - source.Scaling.ReferencePosition));
            var p1 = new PointF(0, pos);
            // The line spans the full data index range, from 0 to NumberOfGraphPoints - 1.
            var p2 = new PointF(source.Scaling.NumberOfGraphPoints - 1, pos);
            return new Line(p1, p2);
        }

        /// <summary>
        /// The using block disposes the item after the action, even when the action throws.
        /// </summary>
        public static void Use<T>(this T item, Action<T> action) where T : IDisposable
        {
            using (item)
            {
                action(item);
            }
        }
    }
}
