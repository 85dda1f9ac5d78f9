/*
 * Blittable interop structs: an int point, wrappers that hold one or two pointer-sized handles,
 * and ImageInfo, which IImage.GetImageInfo fills.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct NativeIntPoint {
	public int X; public int Y;
}

/// <summary>
/// Each wrapper holds only private pointers, so it is as large as its pointers and can be passed
/// along but not read.
/// </summary>
internal struct NativeHandleA {
	private IntPtr handle;
}

internal struct NativeRegionHandle {
	private IntPtr handle;
}

internal struct NativeHandleC {
	private IntPtr handle;
}

internal struct NativeHandlePair {
	private IntPtr first;
	private IntPtr second;
}

/// <summary>
/// Bitmap metadata information.
/// </summary>
internal struct ImageInfo {
	public uint Width;
	public uint Height;
	public uint HorizontalResolution;
	public uint VerticalResolution;
	public PixelFormat Flags;
	public uint ByteCount;
	public uint TileWidth;
	public uint TileHeight;
	public uint Rotation;
	public double ScaleX;
	public double ScaleY;
	public uint Options;
}
