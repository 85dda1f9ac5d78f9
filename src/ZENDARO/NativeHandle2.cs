/*
 * Converts between this IntPtr holder and BrushHandle2 by copying the raw pointer to or from bjt.
 * The conversion to BrushHandle2 is implicit.
 */
using System;

internal struct NativeHandle2
{
	private IntPtr value;

	public static implicit operator BrushHandle2(NativeHandle2 handle)
	{
		BrushHandle2 result = default(BrushHandle2);
		result.bjt = handle.value;
		return result;
	}

	public static explicit operator NativeHandle2(BrushHandle2 handle)
	{
		NativeHandle2 result = default(NativeHandle2);
		result.value = handle.bjt;
		return result;
	}
}
