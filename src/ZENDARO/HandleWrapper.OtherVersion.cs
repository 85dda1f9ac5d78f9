/*
 * Wraps an IntPtr and converts to and from NativeHandle by copying it to or from xh.
 */
using System;

internal struct HandleWrapper
{
	private IntPtr handle;

	public static implicit operator NativeHandle(HandleWrapper value)
	{
		return new NativeHandle
		{
			xh = value.handle
		};
	}

	public static explicit operator HandleWrapper(NativeHandle value)
	{
		return new HandleWrapper
		{
			handle = value.xh
		};
	}
}
