/*
 * Wraps a raw pointer that converts implicitly into a NativeHandle by copying the pointer into its
 * Value, while the reverse needs an explicit cast.
 */
using System;
using NativeHandle = EvreRex.MonthCalendarInternals.NativeHandle;

namespace EvreRex.TextViewerInternals;

internal struct NativeGraphicsHandle
{
	private IntPtr handle;
	public static implicit operator NativeHandle(NativeGraphicsHandle graphicsHandle)
	{
		return new NativeHandle
		{
			Value = graphicsHandle.handle
		};
	}
	public static explicit operator NativeGraphicsHandle(NativeHandle nativeHandle)
	{
		NativeGraphicsHandle result = default(NativeGraphicsHandle);
		result.handle = nativeHandle.Value;
		return result;
	}
}
