/*
 * Wraps an IntPtr. A string converts to it only when null, giving a zero handle; any non-null
 * string throws ArgumentException.
 */
using System;

internal struct IntPtrHandle
{
	private IntPtr handle;

	public static implicit operator IntPtr(IntPtrHandle value)
	{
		return value.handle;
	}

	public static implicit operator IntPtrHandle(string value)
	{
		if (value != null)
		{
			throw new ArgumentException();
		}
		return default(IntPtrHandle);
	}
}
