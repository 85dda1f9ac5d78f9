/*
 * Wraps a native image pointer that converts implicitly to IntPtr.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct GpImage
{
	IntPtr nativeImage;

	public static implicit operator IntPtr(GpImage image)
	{
		return image.nativeImage;
	}
}
