using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace EvreRex.ComboBoxInternals;

internal sealed class GradientFillNative
{
    [DllImport("coredll.dll", EntryPoint = "GradientFill", SetLastError = true)]
    private static extern bool CoreGradientFill(IntPtr hdc, GradientVertex[] vert, uint dwNumVert, GradientRect[] mesh, uint dwNumMesh, uint dwMode);

    [DllImport("gdi32.dll", EntryPoint = "GdiGradientFill", SetLastError = true)]
    private static extern bool GdiGradientFill(IntPtr hdc, GradientVertex[] vert, uint dwNumVert, GradientRect[] mesh, uint dwNumMesh, uint dwMode);

    public GradientFillNative()
    {
    }

    /// <summary>
    /// This is a wrapper over the GradientFill functions of the device and of the desktop GDI.
    /// This function determines in which OS the code is running.
    /// </summary>
    /// <param name="hdc"></param>
    /// <param name="vert"></param>
    /// <param name="dwNumVert"></param>
    /// <param name="mesh"></param>
    /// <param name="dwNumMesh"></param>
    /// <param name="dwMode"></param>
    /// <returns></returns>
    internal static bool FillGradient(IntPtr hdc, GradientVertex[] vert, uint dwNumVert, GradientRect[] mesh, uint dwNumMesh, uint dwMode)
    {
        bool success = false;

        // WinCE exports GradientFill from coredll; the desktop uses GdiGradientFill from gdi32.
        if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            success = CoreGradientFill(hdc, vert, dwNumVert,
                                       mesh, dwNumMesh,
                                       dwMode);
        }
        else
        {
            success = GdiGradientFill(hdc, vert, dwNumVert,
                                      mesh, dwNumMesh,
                                      dwMode);
        }

        return success;
    }

    /// <summary>
    /// A simple structure that represents a Gradient with
    /// its position of start and end.
    /// </summary>
    internal struct GradientRect
    {
        public uint UpperLeft;
        public uint LowerRight;

        public GradientRect(uint upperLeft, uint lowerRight)
        {
            this.UpperLeft = upperLeft;
            this.LowerRight = lowerRight;
        }
    }

    internal struct GradientVertex
    {
        public int X;
        public int Y;
        public ushort Red;
        public ushort Green;
        public ushort Blue;
        public ushort Alpha;

        /// <summary>
        /// The vertex structure
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="cor"></param>
        public GradientVertex(int x, int y, Color cor)
            : this(x, y, (ushort)cor.R, (ushort)cor.G, (ushort)cor.B, (ushort)cor.A) { }

        /// <summary>
        /// The vertex structure
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        /// <param name="alpha"></param>
        public GradientVertex(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
        {
            this.X = x;
            this.Y = y;
            // GDI vertex colours are 16-bit per channel, so each 8-bit value moves into the high
            // byte; 255 becomes 0xFF00.
            this.Red = (ushort)(red << 8);
            this.Green = (ushort)(green << 8);
            this.Blue = (ushort)(blue << 8);
            this.Alpha = (ushort)(alpha << 8);
        }
    }
}
