using System;
using EvreRex.TextViewer;

namespace EvreRex.MonthCalendarInternals;

/// <summary>
/// Handle of a native GDI+ brush.
/// </summary>
internal struct NativeBrush
{
	internal IntPtr zq;

	public static explicit operator NativeBrush(HatchBrushHandle brush)
	{
		NativeBrush result = default(NativeBrush);
		result.zq = (IntPtr)brush;
		return result;
	}

	public static explicit operator HatchBrushHandle(NativeBrush brush)
	{
		return (HatchBrushHandle)brush.zq;
	}
}

/// <summary>
/// Handle of a native GDI+ hatch brush.
/// </summary>
internal struct HatchBrushHandle
{
	private IntPtr handle;

	public static explicit operator IntPtr(HatchBrushHandle brush)
	{
		return brush.handle;
	}

	public static explicit operator HatchBrushHandle(IntPtr handle)
	{
		HatchBrushHandle result = default(HatchBrushHandle);
		result.handle = handle;
		return result;
	}
}

/// <summary>
/// Base of the native brush wrappers: rw holds the native brush, rv the last failed status. sa
/// sets the brush; sb records a failed status and hands the status back.
/// </summary>
internal abstract class BrushBase
{
	protected NativeStatus rv;

	internal NativeBrush rw;

	protected void sa(NativeBrush brush)
	{
		rw = brush;
	}

	protected NativeStatus sb(NativeStatus status)
	{
		if (status != NativeStatus.Ok)
		{
			rv = status;
		}
		return status;
	}
}
