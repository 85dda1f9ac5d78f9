using System.Drawing;
using EvreRex.TextViewer;
using GdiplusStatus = EvreRex.TextViewer.NativeStatus;
using HatchPattern = System.Drawing.Drawing2D.HatchStyle;

namespace EvreRex.MonthCalendarInternals;

/// <summary>
/// Hatch brush built on BrushBase. rv holds the creation status and rw holds the handle that sa
/// stores.
/// </summary>
internal sealed class HatchBrush : BrushBase
{
	public HatchBrush(HatchPattern style, System.Drawing.Color foreColor, System.Drawing.Color backColor)
	{
		HatchBrushHandle handle = default(HatchBrushHandle);
		// Colours cross to native code as packed ARGB ints and are rebuilt with Color.FromArgb on
		// the way back.
		rv = NativeMethods.GdipCreateHatchBrush(style, foreColor.ToArgb(), backColor.ToArgb(), out handle);
		sa((NativeBrush)handle);
	}

	private GdiplusStatus GetBackgroundColor(out System.Drawing.Color color)
	{
		int argb;
		GdiplusStatus result = sb(NativeMethods.GdipGetHatchBackgroundColor((HatchBrushHandle)rw, out argb));
		// The colour is built even when the native call fails, and in that case argb holds
		// whatever the call left in it.
		color = System.Drawing.Color.FromArgb(argb);
		return result;
	}

	private GdiplusStatus GetForegroundColor(out System.Drawing.Color color)
	{
		int argb;
		GdiplusStatus result = sb(NativeMethods.GdipGetHatchForegroundColor((HatchBrushHandle)rw, out argb));
		color = System.Drawing.Color.FromArgb(argb);
		return result;
	}

	private HatchPattern GetHatchStyle()
	{
		HatchPattern result;
		sb(NativeMethods.GdipGetHatchStyle((HatchBrushHandle)rw, out result));
		return result;
	}
}
