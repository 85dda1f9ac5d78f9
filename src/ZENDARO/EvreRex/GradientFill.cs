/*
 * Paints a rectangle with a two-colour linear gradient, horizontal for LeftToRight and vertical
 * otherwise.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EvreRex
{
    public sealed class GradientFill
    {
        public enum FillDirection
        {
            LeftToRight = 0,
            TopToBottom = 1
        } ;

        public GradientFill()
        {
        }

        internal static bool Fill(Graphics gr, Rectangle r, Color c1, Color c2,
            FillDirection Direction)
        {
            // The brush spans r, so c1 lands on its left or top edge and c2 on the opposite one;
            // using disposes it.
            using (var brush = new LinearGradientBrush(r, c1, c2,
                Direction == FillDirection.LeftToRight ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical))
            {
                gr.FillRectangle(brush, r);
            }
            return true;
        }
    }
}
