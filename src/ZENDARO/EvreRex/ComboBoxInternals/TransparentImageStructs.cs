using System;
using System.Runtime.InteropServices;

namespace EvreRex.ComboBoxInternals;

#region Structs

/// <summary>
/// The sequential BGRA byte order matches a little-endian 32-bit pixel read as 0xAARRGGBB. Keep
/// this field order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct ColorBytes
{
	public byte Blue; //Blue value of the image pixel
	public byte Green; //Green value of the image pixel
	public byte Red; //Red value of the image pixel
	public byte Alpha; //Alpha value of the image pixel
}

[StructLayout(LayoutKind.Sequential)]
internal struct NativeWindowHandle
{
	private IntPtr _pdwPath;
}

[StructLayout(LayoutKind.Sequential)]
internal struct NativeHandleHolder
{
	private IntPtr _pdwPath;
}

[StructLayout(LayoutKind.Sequential)]
internal struct NativeHandleBlock
{
	private IntPtr _pdwRegion;
}

/// <summary>
/// Field order sets the native layout, with path before region.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct HandlePair
{
	private IntPtr _pdwPath;
	private IntPtr _pdwRegion;
}


#endregion
