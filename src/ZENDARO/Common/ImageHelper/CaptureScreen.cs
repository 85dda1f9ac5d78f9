/*
 * Copies a screen rectangle into a new Bitmap and can save it, optionally stacked with a line of
 * text. QuickSnapshot takes the capture, measures the note in the chosen font and builds a taller
 * black canvas. It draws the note above or below the capture with a one-pixel white rule between
 * them. It can then invert the colors through FastBitmap and ImageExtension before saving.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using ZENDARO.Common.Extensions;

namespace ZENDARO.Common.ImageHelper
{
    /// <summary>
    /// Copies part of the screen into a bitmap.
    /// </summary>
    public class CaptureScreen
    {
        private const int SRCCOPY = 0x00CC0020; //SOURCE COPY

        [DllImport("coredll.dll")]
        internal static extern int BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwRop);

        [DllImport("coredll.dll")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        [DllImport("coredll.dll")]
        private static extern IntPtr ReleaseDC(IntPtr hdc);


        public static void Snapshot(string fileName, Rectangle rectangle, System.Drawing.Imaging.ImageFormat format)
        {
            Snapshot(rectangle).Save(fileName, format);
        }

        public static Bitmap Snapshot(Rectangle rectangle)
        {
            // rectangle is in screen coordinates.
            var bitmap = new Bitmap(rectangle.Width, rectangle.Height);
            using (var g = Graphics.FromImage(bitmap))
            {
                // Mono: a bitmap's Graphics has no GDI device context to blit the screen DC into;
                // the screen is copied through the display server instead.
                g.CopyFromScreen(rectangle.Left, rectangle.Top, 0, 0, rectangle.Size);
            }
            // The caller owns the returned bitmap and must dispose it.
            return bitmap;
        }

        public static void QuickSnapshot(string filename, Rectangle rectangle, System.Drawing.Imaging.ImageFormat format, string notes, Font noteFont, bool isHeader, bool isInverted)
        {
            var bitmap = Snapshot(rectangle);
            SizeF noteSize;
            using (var g = Graphics.FromImage(bitmap))
            {
                noteSize = g.MeasureString(notes, noteFont);
            }
            // Five extra pixels leave room for the rule and a gap: a note 14.6 pixels tall gives
            // 14 + 5 = 19, so a 240-pixel capture becomes a 259-pixel image.
            var noteImageHeight = (int)noteSize.Height + 5;
            var imageHeight = bitmap.Height + noteImageHeight;
            using (var tempBitmap = new Bitmap(bitmap.Width, imageHeight))
            {
                using (var g = Graphics.FromImage(tempBitmap))
                {
                    g.Clear(Color.Black);
                    var brush = new SolidBrush(Color.White);
                    //save notes before or after the image
                    if (isHeader)
                    {
                        // Header layout for that example: text from y 0, rule at y 15, capture
                        // from y 19.
                        g.DrawString(notes, noteFont, brush, 0, 0);
                        g.FillRectangle(brush, 0, (int)noteSize.Height + 1, tempBitmap.Width, 1);
                        g.DrawImage(bitmap, 0, noteImageHeight);
                    }
                    else
                    {
                        g.DrawImage(bitmap, 0, 0);
                        // Footer layout for that example: capture on rows 0 to 239, rule at y 241,
                        // text from y 244, all within the 19 added rows.
                        g.FillRectangle(brush, 0, bitmap.Height + 1, tempBitmap.Width, 1);
                        g.DrawString(notes, noteFont, brush, 0, bitmap.Height + 4);
                    }

                    if (isInverted)
                    {
                        // Inversion acts on the composed image, so the note, the rule and the
                        // capture are all flipped and the black background turns white.
                        var invertedBmpFormat = new FastBitmap(tempBitmap);
                        ImageExtension.InvertImageColor(invertedBmpFormat);
                        invertedBmpFormat.Image.Save(filename, format);
                    }
                    else
                        tempBitmap.Save(filename, format);
                }
            }
            bitmap.Dispose();
        }
    }
}
