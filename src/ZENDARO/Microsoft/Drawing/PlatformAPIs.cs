/*
 * Extern declarations named AlphaBlend and BitBlt, after the Win32 calls, both taking
 * device-context handles and pixel rectangles. There is also a DrawAlpha helper with the same
 * signature as GraphicsExtension.DrawAlpha.
 */
using System;
using System.Drawing;

namespace Microsoft.Drawing
{
    public class PlatformAPIs
    {
        public static extern int AlphaBlend(IntPtr destDC, int destXOrigin, int destYOrigin, int destWidth, int destHeight, IntPtr sourceDC, int sourceXOrigin, int sourceYOrigin, int sourceWidth, int sourceHeight, BlendFunction blendFunction);
        public static extern bool BitBlt(IntPtr DCOne, int x, int y, int width, int height, IntPtr DCTwo, int xFromDCOne, int yFromDCOne, TernaryRasterOperations taryRasterOp);
        public PlatformAPIs() { }
        public static void DrawAlpha(Graphics g, Bitmap b, byte alpha, int xDestLocation, int yDestLocation) { }
    }
}
