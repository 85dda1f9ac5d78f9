/*
 * Wraps a raw native brush pointer. It converts to NativeBrush implicitly and back explicitly,
 * copying only the handle field.
 */
using System;

namespace EvreRex.MonthCalendarInternals;

internal struct BrushHandle
{
	private IntPtr handle;

	public static implicit operator NativeBrush(BrushHandle value)
	{
		NativeBrush result = default(NativeBrush);
		result.handle = value.handle;
		return result;
	}

	public static explicit operator BrushHandle(NativeBrush value)
	{
		BrushHandle result = default(BrushHandle);
		result.handle = value.handle;
		return result;
	}
}
