using System;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace EvreRex.Native052;

/// <summary>
/// Describes a block of locked bitmap pixels
/// </summary>
internal struct BitmapData
{
	/// <summary>
	/// The field order and sizes must match the native structure that LockBits fills.
	/// </summary>
	public uint Width;
	public uint Height;
	public int Stride;
	public PixelFormat Format;
	public System.IntPtr Scan0;
	public System.IntPtr Reserved;
}
