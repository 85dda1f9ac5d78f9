/*
 * Wraps a raw pointer that converts implicitly to IntPtr.
 */
using System;

namespace EvreRex.TextViewerInternals;

internal struct NativeHandleValue
{
	private IntPtr value;
	public static implicit operator IntPtr(NativeHandleValue handleValue)
	{
		return handleValue.value;
	}
}
