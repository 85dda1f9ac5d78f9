using System;
using EvreRex.TextViewer;

namespace EvreRex.MonthCalendarInternals;

/// <summary>
/// Handle of a native GDI+ brush.
/// </summary>
internal struct NativeBrush
{
	internal IntPtr handle;

	public static explicit operator NativeBrush(HatchBrushHandle brush)
	{
		NativeBrush result = default(NativeBrush);
		result.handle = (IntPtr)brush;
		return result;
	}

	public static explicit operator HatchBrushHandle(NativeBrush brush)
	{
		return (HatchBrushHandle)brush.handle;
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
/// Base of the native brush wrappers: the native brush and the last failed status.
/// </summary>
internal abstract class BrushBase
{
	protected NativeStatus lastStatus;

	internal NativeBrush nativeBrush;

	protected void SetNativeBrush(NativeBrush brush)
	{
		nativeBrush = brush;
	}

	protected NativeStatus RecordStatus(NativeStatus status)
	{
		if (status != NativeStatus.Ok)
		{
			lastStatus = status;
		}
		return status;
	}
}
