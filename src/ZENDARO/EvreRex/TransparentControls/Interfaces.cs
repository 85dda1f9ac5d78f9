/*
 * Interop declarations for imaging objects reached through COM: structs laid out to match native
 * memory, and two IUnknown-based interfaces for drawing, querying and locking bitmap pixels.
 * LockBits fills a BitmapLockData through an out parameter, and UnlockBits takes one back by
 * reference.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

/// <summary>
/// Sequential layout keeps the fields in the order native code expects, and Text is marshaled as a
/// pointer to a UTF-16 string.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct NativeListItemInfo {
	[MarshalAs(UnmanagedType.LPWStr)]
	public string Text;
	public int Mask;
	public long LParam;
	public NativeIntPoint Position;
	public NativeIntPoint Extent;
	public NativeIntPoint Offset;
	public int Flags;
	public int State;
	public Guid Identifier;
	public int Level;
	public int Order;
}

internal struct BitmapLockData {
	public uint Width;
	public uint Height;
	public int Stride;
	public PixelFormat PixelFormat;
	public IntPtr Scan0;
	public IntPtr Reserved;
}

namespace EvreRex.TransparentControls {
	/// <summary>
	/// For an IUnknown-based ComImport interface, declaration order fixes the vtable slots, so
	/// reordering or removing members would call the wrong native methods.
	/// </summary>
	[ComVisible(true), ComImport,
		Guid("327ABDA9-072B-11D3-9D7B-0000F81EF32E"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IImage {
		uint GetPhysicalDimension(
			out Size size);

		uint GetImageInfo(
			out ImageInfo info);

		uint SetImageFlags(
			uint flags);

		uint Draw(
			IntPtr hdc,
			ref Rectangle dstRect,
			IntPtr NULL);

		uint PushIntoSink();

		uint GetThumbnail(
			uint thumbWidth,
			uint thumbHeight,
			out IImage thumbImage);
	}

	/// <summary>
	/// The same slot-order rule as IImage applies here.
	/// </summary>
	[ComVisible(true), ComImport,
		Guid("327ABDAA-072B-11D3-9D7B-0000F81EF32E"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IBitmapImage {

		uint GetSize(
			out Size size);

		uint GetPixelFormatID(
			out PixelFormat pixelFormat);

		uint LockBits(
			ref Rectangle rect,
			uint flags,
			PixelFormat pixelFormat,
			out BitmapLockData lockedBitmapData);

		uint UnlockBits(
			ref BitmapLockData lockedBitmapData);

		uint GetPalette();

		uint SetPalette();
	}
}
