/*
 * Copies a rectangle of a window's device context into a new bitmap, using GetDC, BitBlt and
 * ReleaseDC imported from coredll.dll. CaptureScreen wraps the window DC and the bitmap in
 * Graphics objects, blits, and releases the window DC in finally even when the copy throws.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

sealed class ScreenCapture
  {
    [DllImport("coredll.dll", EntryPoint = "BitBlt")]
    internal static extern int BitBlt(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest, IntPtr hdcSource, int xSrc, int ySrc, uint dwRop);

    [DllImport("coredll.dll", EntryPoint = "GetDC")]
    internal static extern IntPtr GetDC(IntPtr hWnd);

    [DllImport("coredll.dll", EntryPoint = "ReleaseDC")]
    internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

    public static Bitmap CaptureScreen(IntPtr hWnd, Rectangle bounds)
    {
      IntPtr dc = ScreenCapture.GetDC(hWnd);
      // The bitmap is sized to bounds and returned to the caller, who owns it.
      Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height);
      try
      {
      using (Graphics graphics1 = Graphics.FromHdc(dc))
      {
        using (Graphics graphics2 = Graphics.FromImage((Image) bitmap))
        {
          try
          {
            // The source starts at bounds.Left/Top and the destination at 0,0, so the bitmap's
            // origin is the top-left corner of bounds.
            ScreenCapture.BitBlt(graphics2.GetHdc(), 0, 0, bounds.Width, bounds.Height, graphics1.GetHdc(), bounds.Left, bounds.Top, 13369376U);
          }
          catch (MissingMethodException)
          {
            // A missing native entry point is rethrown as a plain Exception with a message from
            // the string table.
            throw new Exception(Strings.gw(1870720731));
          }
        }
      }
      }
      finally
      {
        ScreenCapture.ReleaseDC(hWnd, dc);
      }
      return bitmap;
    }
  }
