using System;
using System.Drawing;
using System.Drawing.Imaging;
using ZENDARO.Common.Events;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class GraphicTools
    {
        public GraphicTools() {}
        /// <summary>
        /// Copies the source DC region onto the destination with the given byte opacity, from 0 to
        /// 255.
        /// </summary>
        public static void DrawTransparent(IntPtr hdcDest, Rectangle drDest, IntPtr hdcSource, Rectangle drSource, bool bLeftTop, byte opacity) { }
        public static void DrawTransparentBitmap(Graphics g, Bitmap bmp, Rectangle rcDest, Rectangle rcSource){}
        public static void TransparentClearBitmap(Bitmap b) { }
    }
}
