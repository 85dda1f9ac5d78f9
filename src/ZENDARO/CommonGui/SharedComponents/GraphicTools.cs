using System;
using System.Drawing;
using System.Drawing.Imaging;
using ZENDARO.Common.Events;

namespace ZENDARO.CommonGui.SharedComponents
{
    public static class GraphicTools
    {
        /// <summary>
        /// Copies the source DC region onto the destination with the given byte opacity, from 0 to
        /// 255.
        /// </summary>
        public static void DrawTransparent(IntPtr hdcDest, Rectangle drDest, IntPtr hdcSource, Rectangle drSource, bool bLeftTop, byte opacity) { }
        /// <summary>
        /// Draws the source part of the bitmap into the destination; its transparent pixels leave
        /// what is below them.
        /// </summary>
        public static void DrawTransparentBitmap(Graphics g, Bitmap bmp, Rectangle rcDest, Rectangle rcSource)
        {
            g.DrawImage(bmp, rcDest, rcSource, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Makes every pixel of the bitmap transparent.
        /// </summary>
        public static void TransparentClearBitmap(this Bitmap b)
        {
            using (var g = Graphics.FromImage(b))
            {
                g.Clear(Color.Transparent);
            }
        }
    }
}
