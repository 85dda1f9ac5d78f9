/*
 * Static drawing helpers on a Graphics. They draw a bitmap with alpha or an image with
 * transparency, plain, alpha-blended and gradient-filled rounded rectangles, an alpha-filled
 * rectangle with a border, and a gradient-filled rectangle along a FillDirection. Alpha and
 * transparency are given as a byte, so they run from 0 to 255.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Microsoft.Drawing
{
    public abstract class GraphicsExtension
    {
        /// <summary>
        /// Takes the same parameters as PlatformAPIs.DrawAlpha.
        /// </summary>
        public static void DrawAlpha(Graphics g, Bitmap b, byte alpha, int x, int y) { }
        public static void DrawGradientRoundedRectangle(Graphics g, Rectangle rect, Color borderColor, Color gradientColor1, Color gradientColor2, Size cornerSize) { }
        /// <summary>
        /// Takes the same arguments as DrawGradientRoundedRectangle plus a transparency byte.
        /// </summary>
        public static void DrawGradientRoundedRectangleAlpha(Graphics g, Rectangle rect, Color borderColor, Color gradientColor1, Color gradientColor2, Size cornerSize, byte transparency) { }
        public static void DrawImageTransparent(Graphics g, Image image, Rectangle srcrect) { }
        public static void DrawRectandleAlpha(Graphics g, Color fillColor, Color borderColor, Rectangle rect, byte alpha) { }
        /// <summary>
        /// Takes a ready-made Pen for the border, where DrawRoundedRectangle takes a border Color
        /// instead.
        /// </summary>
        public static void DrawRoundedRect(Graphics g, Pen borderPen, Color interiorColor, Rectangle rect, Size cornerSize) { }
        public static void DrawRoundedRectangle(Graphics g, Color borderColor, Color interiorColor, Rectangle rect, Size cornerSize) { }
        public static void DrawRoundedRectangleAlpha(Graphics g, Color borderColor, Color interiorColor, Rectangle rect, Size cornerSize, byte alpha) { }
        public static void FillGradientRectangle(Graphics g, Rectangle rect, Color startColor, Color pstopColor, FillDirection fillDirection) { }
        public GraphicsExtension() { }
    }
}
