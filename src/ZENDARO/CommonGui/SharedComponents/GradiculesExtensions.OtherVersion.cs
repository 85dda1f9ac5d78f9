/*
 * Static graticule drawing helpers. One takes horizontal and vertical line lists and a Graphics.
 * The other takes the horizontal lines and a background color.
 */
#region using

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class GradiculesExtensions
    {
        public static void Draw(IGradiculecs gradicule, Graphics g, IList<LineDp> horizontalLines, IList<LineDp> verticalLines)
        {
        }

        public static void EraseCenterHorizontalLine(IGradiculecs gradicule, Graphics g, IList<LineDp> horizontalLines, Color backgroundColor)
        {
        }
    }
}
