using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using EvreRex.TextViewer;
using NativeHandle = EvreRex.MonthCalendarInternals.NativeHandle;

namespace EvreRex.ComboBoxInternals;

/// <summary>
/// Base of the native brush wrappers: Vessel is the native brush, released on Dispose;
/// HandleValue keeps the creation status and ReportUnitValue the last failed one.
/// </summary>
internal abstract class ObjectBase : IDisposable
{
	protected NativeStatus HandleValue;

	protected NativeHandle Vessel;

	protected void AttachDispose(NativeHandle handle)
	{
		Vessel = handle;
	}

	protected NativeStatus ReportUnitValue(NativeStatus status)
	{
		if (status != NativeStatus.Ok)
		{
			HandleValue = status;
		}
		return status;
	}

	public void Dispose()
	{
		if (Vessel.Value != IntPtr.Zero)
		{
			NativeColorApi.DeleteGradientFill(Vessel);
			Vessel = default(NativeHandle);
		}
	}
}

/// <summary>
/// The GDI+ hatch brush functions behind GradientFill2: a pattern brush of a style, a pattern
/// (highlight) colour and a background (normal) colour.
/// </summary>
internal static class NativeColorApi
{
	[DllImport("gdiplus", EntryPoint = "GdipCreateHatchBrush")]
	internal static extern NativeStatus CreateGradientFill(HatchStyle style, int foreArgb, int backArgb, out NativeHandle brush);

	[DllImport("gdiplus", EntryPoint = "GdipGetHatchForegroundColor")]
	internal static extern NativeStatus GetGradientFillHilight(NativeHandle brush, out int argb);

	[DllImport("gdiplus", EntryPoint = "GdipGetHatchBackgroundColor")]
	internal static extern NativeStatus GetGradientFillNormal(NativeHandle brush, out int argb);

	[DllImport("gdiplus", EntryPoint = "GdipGetHatchStyle")]
	internal static extern NativeStatus GetGradientFillMode(NativeHandle brush, out HatchStyle style);

	[DllImport("gdiplus", EntryPoint = "GdipDeleteBrush")]
	internal static extern NativeStatus DeleteGradientFill(NativeHandle brush);
}
