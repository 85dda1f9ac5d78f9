using System.Drawing;
using System.Drawing.Drawing2D;

namespace EvreRex.MonthCalendar
{
    /// <summary>
    /// Fills a rectangle with a linear gradient between two colours.
    /// </summary>
    internal static class GradientFill
    {
        internal enum GradientDirection
        {
            Vertical,
            Horizontal
        }

        /// <summary>
        /// Vertical runs from c1 at the top to c2 at the bottom, Horizontal from c1 at the left to
        /// c2 at the right. An empty rectangle draws nothing.
        /// </summary>
        internal static void FillRectangle(Graphics g, Rectangle r, Color c1, Color c2, GradientDirection direction)
        {
            if (r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            LinearGradientMode mode = direction == GradientDirection.Vertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
            using (LinearGradientBrush brush = new LinearGradientBrush(r, c1, c2, mode))
            {
                brush.WrapMode = WrapMode.TileFlipXY;
                g.FillRectangle(brush, r);
            }
        }
    }
}
