using System;
using System.Runtime.InteropServices;
using System.Drawing;
using PixelFormatID = System.Drawing.Imaging.PixelFormat;

namespace EvreRex.ComboBoxInternals;

#region Structs

/// <summary>
/// Field order and types mirror the native layout. Reordering or resizing any field breaks
/// marshaling in GetImageInfo.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential)]
internal struct ImageInfo
{
	public uint Width;
	public uint Height;
	public uint TileWidth;
	public uint TileHeight;
	public PixelFormatID PixelFormat;
	public uint ImageFlags;
	public uint DataSize;
	public uint ColorDepth;
	public uint ExtraFlags;
	public double HorizontalResolution;
	public double VerticalResolution;
	public uint Flags;
}

/// <summary>
/// LockBits fills this struct, and the same struct must be passed unchanged to UnlockBits.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential)]
internal struct BitmapLockData
{
	/// <summary>
	/// UINT Width; //Bitmap width
	/// </summary>
	public uint Width;
	/// <summary>
	/// UINT Height; //Bitmap height
	/// </summary>
	public uint Height;
	/// <summary>
	/// INT Stride; //Bitmap stride
	/// </summary>
	public int Stride;
	/// <summary>
	/// PixelFormat PixelFormat; //Bitmap PixelFormat
	/// </summary>
	public PixelFormatID PixelFormat;
	/// <summary>
	/// VOID* Scan0; Bitmap buffer
	/// </summary>
	public IntPtr Scan0;
	/// <summary>
	/// UINT Reserved; //reserved
	/// </summary>
	public IntPtr Reserved;
}

/// <summary>
/// Title is marshaled as a pointer to a UTF-16 string, so the struct holds a pointer rather than
/// inline characters.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
internal struct NativeDocumentInfo
{
	[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
	public string Title;
	public int Kind;
	public long Timestamp;
	public IntPoint Position;
	public IntPoint Extent;
	public IntPoint Offset;
	public int Flags;
	public int Status;
	public System.Guid Identifier;
	public int Reserved;
	public int Count;
}

/// <summary>
/// Two 32-bit ints, 8 bytes in all.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential)]
internal struct IntPoint
{
	public int X;
	public int Y;
}

#endregion
