/*
 * Wraps an IntPtr with implicit conversions both ways, so the two can be used interchangeably
 * without casts.
 */
using System;

namespace EvreRex.MonthCalendarInternals;

internal struct NativeInt
{
	public IntPtr Value;

	private NativeInt(IntPtr value)
	{
		Value = value;
	}

	public static implicit operator IntPtr(NativeInt value)
	{
		return value.Value;
	}

	public static implicit operator NativeInt(IntPtr value)
	{
		return new NativeInt(value);
	}
}
