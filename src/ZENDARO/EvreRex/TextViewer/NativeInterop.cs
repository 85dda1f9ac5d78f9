using System;
using System.Runtime.InteropServices;
using EvreRex.MonthCalendarInternals;

namespace EvreRex.TextViewer
{
    /// <summary>
    /// Status codes of the GDI+ flat API, as its functions return them.
    /// </summary>
    internal enum NativeStatus
    {
        Ok = 0,
        NotImplemented = 6,
        FileNotFound = 10
    }

    /// <summary>
    /// Starts and stops the native GDI+ session the renderers draw through. When the gdiplus
    /// library cannot be loaded, ManagedOnly is set and the renderers draw with System.Drawing.
    /// </summary>
    internal static class NativeInterop
    {
        internal static bool ManagedOnly;

        [DllImport("gdiplus", EntryPoint = "GdiplusStartup")]
        private static extern NativeStatus GdiplusStartup(out IntPtr token, RenderOptions input, out NativePair output);

        [DllImport("gdiplus", EntryPoint = "GdiplusShutdown")]
        private static extern void GdiplusShutdown(IntPtr token);

        internal static NativeStatus Startup(out IntPtr token, RenderOptions input, out NativePair output)
        {
            try
            {
                return GdiplusStartup(out token, input, out output);
            }
            catch (DllNotFoundException)
            {
                ManagedOnly = true;
            }
            catch (EntryPointNotFoundException)
            {
                ManagedOnly = true;
            }
            token = IntPtr.Zero;
            output = default(NativePair);
            return NativeStatus.FileNotFound;
        }

        internal static void Shutdown(IntPtr token)
        {
            if (!ManagedOnly)
            {
                GdiplusShutdown(token);
            }
        }
    }
}
