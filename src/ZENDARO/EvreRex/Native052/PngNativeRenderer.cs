/*
 * Draws a PNG file straight onto a Graphics through the native DrawPNG export. It pins the device
 * context and the file name for the call and releases both on every path.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace EvreRex.Native052;

/// <summary>
/// Draws png files with the native PNGNative.dll library
/// </summary>
internal sealed class PngNativeRenderer
{
    [DllImport("PNGNative.dll", EntryPoint = "DrawPNG", SetLastError = true)]
    private static extern int DrawPNG(IntPtr fileName, IntPtr hdc, int x, int y);

    public PngNativeRenderer()
    {
    }

    internal static void DrawPngFile(Graphics aGr, string aFileName, int x, int y)
    {
        // Returns silently when the library is switched off, the name is empty or the file is
        // missing.
        if (!EvreRex.Common.WinCESettings.UsePngLibrary || aFileName == null || aFileName == string.Empty || !File.Exists(aFileName))
        {
            return;
        }

        // The path is passed as a BSTR pointer. It is freed in the finally block together with the
        // released device context, even if DrawPNG throws.
        IntPtr fileName = Marshal.StringToBSTR(aFileName);
        IntPtr hdc = aGr.GetHdc();
        int result = 0;
        try
        {
            result = DrawPNG(fileName, hdc, x, y);
        }
        catch (MissingMethodException)
        {
            throw new MissingMethodException("The native function 'PNGDll.lib' is not properly installed on your system or a then the 'UsePngLibrary'-property is false. Please install the respective component.");
        }
        finally
        {
            aGr.ReleaseHdc(hdc);
            Marshal.FreeBSTR(fileName);
        }

        // Any nonzero return code from DrawPNG is treated as failure and raised with the code and
        // the file name.
        if (result != 0)
        {
            throw new Exception("Failed to draw png image, error code " + result.ToString() + ", file " + aFileName);
        }
    }
}
