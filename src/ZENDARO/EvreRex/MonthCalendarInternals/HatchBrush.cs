/*
 * Creates a GDI+ hatch brush from a pattern and two colours, and reads the colours and pattern
 * back through the flat GDI+ functions. Colours travel as 32-bit ARGB integers. Each getter casts
 * the nativeBrush held by BrushBase to HatchBrushHandle before the native call.
 */
using System.Drawing;
using EvreRex.TextViewer;
using GdiplusStatus = EvreRex.TextViewer.NativeStatus;
using HatchPattern = System.Drawing.Drawing2D.HatchStyle;

namespace EvreRex.MonthCalendarInternals;

/// <summary>
/// Hatch brush built on BrushBase; lastStatus holds the creation status.
/// </summary>
internal sealed class HatchBrush : BrushBase
{
	public HatchBrush(HatchPattern style, System.Drawing.Color foreColor, System.Drawing.Color backColor)
	{
		HatchBrushHandle handle = default(HatchBrushHandle);
		// The handle goes to SetNativeBrush whatever status comes back, so a failed creation still
		// stores it.
		lastStatus = NativeMethods.GdipCreateHatchBrush(style, foreColor.ToArgb(), backColor.ToArgb(), out handle);
		SetNativeBrush((NativeBrush)handle);
	}

	private GdiplusStatus GetBackgroundColor(out System.Drawing.Color color)
	{
		int argb;
		// The colour is built even when the status is not Ok, so check the returned status before
		// trusting it.
		GdiplusStatus result = RecordStatus(NativeMethods.GdipGetHatchBackgroundColor((HatchBrushHandle)nativeBrush, out argb));
		color = System.Drawing.Color.FromArgb(argb);
		return result;
	}

	private GdiplusStatus GetForegroundColor(out System.Drawing.Color color)
	{
		int argb;
		GdiplusStatus result = RecordStatus(NativeMethods.GdipGetHatchForegroundColor((HatchBrushHandle)nativeBrush, out argb));
		color = System.Drawing.Color.FromArgb(argb);
		return result;
	}

	private HatchPattern GetHatchStyle()
	{
		HatchPattern result;
		// The status goes to RecordStatus but is not returned, and the pattern is returned either
		// way.
		RecordStatus(NativeMethods.GdipGetHatchStyle((HatchBrushHandle)nativeBrush, out result));
		return result;
	}
}
