/*
 * Fills rectangles with a gradient on a device context through the GDI GradientFill call. It binds
 * to coredll.dll on Windows CE and to gdi32.dll elsewhere. Vertex and mesh arrays, their counts
 * and the direction flag pass straight through, and the native success flag is returned.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

internal sealed class GradientFiller
{
    [DllImport("coredll.dll", SetLastError = true)]
    static extern bool GradientFill(IntPtr hdc, GradientVertex[] pVertex, uint vertexCount, GradientRect[] pMesh, uint meshCount, uint direction);
    [DllImport("gdi32.dll",  SetLastError = true)]
    static extern bool GdiGradientFill(IntPtr hdc, GradientVertex[] pVertex, uint vertexCount, GradientRect[] pMesh, uint meshCount, uint direction);

    /// <summary>
    /// Gradient Fill
    /// </summary>
    internal static bool Fill(IntPtr hdc, GradientVertex[] pVertex, uint vertexCount, GradientRect[] pMesh, uint meshCount, uint direction)
    {
        bool returnValue = false;
        if (Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            returnValue = GradientFill(hdc, pVertex, vertexCount, pMesh, meshCount, direction);
        }
        else
        {
            returnValue = GdiGradientFill(hdc, pVertex, vertexCount, pMesh, meshCount, direction);
        }

        return returnValue;

    }
    #region Internal Structs

    /// <summary>
    /// Laid out as the native vertex record: two coordinates, then four 16-bit colour channels.
    /// </summary>
    internal struct GradientVertex
    {
        public int X;
        public int Y;
        public ushort Red;
        public ushort Green;
        public ushort Blue;
        public ushort Alpha;

        public GradientVertex(int x, int y, Color color)
            : this(x, y, (ushort)color.R, (ushort)color.G, (ushort)color.B, (ushort)color.A)
        {
        }

        public GradientVertex(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
        {
            this.X = x;
            this.Y = y;
            // GDI colour channels are 16-bit, so each 8-bit value moves to the high byte: 255
            // becomes 65280. A value above 255 loses its high bits in the cast, so 256 becomes 0.
            this.Red = (ushort)(red << 8);
            this.Green = (ushort)(green << 8);
            this.Blue = (ushort)(blue << 8);
            this.Alpha = (ushort)(alpha << 8);
        }
    }

    internal struct GradientRect
    {
        /// <summary>
        /// Indices into the vertex array for the rectangle's two corners.
        /// </summary>
        public uint UpperLeft;
        public uint LowerRight;

        public GradientRect(uint upperLeft, uint lowerRight)
        {
            this.UpperLeft = upperLeft;
            this.LowerRight = lowerRight;
        }
    }
    #endregion
}
