/*
 * Wraps the native GradientFill call, choosing coredll on Windows CE and gdi32 elsewhere, together
 * with the vertex and rectangle structures it takes. Callers fill TRIVERTEX entries with positions
 * and colours, and GRADIENT_RECT entries with index pairs into that array.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace  EvreRex
{
    /// <summary>
    /// P/Invoke declarations and associated Windows-specific structures for native gradient filling.
    /// </summary>
    internal sealed class Win32Helper
    {
#region Constructor
		
		public Win32Helper()
		{
		}
#endregion
		
        /// <summary>
        /// Colour channels are 16-bit, as the native API expects; the constructor shifts each 8-bit
        /// component left by 8, so 255 becomes 65280 (0xFF00).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
		internal struct TRIVERTEX
        {
			public int x;
			public int y;
			public ushort Red;
			public ushort Green;
			public ushort Blue;
			public ushort Alpha;
			
			public TRIVERTEX(int x, int y, Color color) : this(x, y, (ushort) color.R, (ushort) color.G, (ushort) color.B, (ushort) color.A)
			{
			}
			
			public TRIVERTEX(int x, int y, ushort red, ushort green, ushort blue, ushort alpha) 
			{
				this.x = x;
				this.y = y;
				this.Red = (ushort)(red << 8);
				this.Green = (ushort)(green << 8);
				this.Blue = (ushort)(blue << 8);
				this.Alpha = (ushort)(alpha << 8);
			}
        };

        /// <summary>
        /// Indices of the upper-left and lower-right vertices in the TRIVERTEX array.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
		internal struct GRADIENT_RECT
        {
            public uint UpperLeft;
            public uint LowerRight;
            public GRADIENT_RECT(uint ul, uint lr)
            {
                UpperLeft = ul;
                LowerRight = lr;
            }
        }
		
		
		[DllImport("coredll.dll", EntryPoint = "GradientFill", SetLastError = true)]
		static extern bool CeGradientFill(IntPtr hdc, TRIVERTEX[] vert, uint nVert, GRADIENT_RECT[] ulout, uint nout, uint ulmode);
		
		[DllImport("gdi32.dll", SetLastError = true)]
		static extern bool GdiGradientFill(IntPtr hdc, TRIVERTEX[] vert, uint nVert, GRADIENT_RECT[] ulout, uint nout, uint ulmode);
		
		/// <summary>
		/// Picks the import by platform on every call; the mode flags pass through unchanged and
		/// the native result is returned.
		/// </summary>
		internal static bool GradientFill(IntPtr hdc, TRIVERTEX[] vert, uint numberOfVertexes, GRADIENT_RECT[] gradient, uint numberOfCells, uint gradientFlags)
		{
			bool success = false;
            if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
            {
            	success = CeGradientFill(hdc, vert, numberOfVertexes, gradient, numberOfCells, gradientFlags);
            }
            else
            {
                success = GdiGradientFill(hdc, vert, numberOfVertexes, gradient, numberOfCells, gradientFlags);
            }
			
			return success;
		}
    }
}
