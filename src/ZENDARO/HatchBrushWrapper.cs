/*
 * Creates a GDI+ hatch brush from a style and two colors and reads those settings back from the
 * native brush. The constructor stores the creation status in lastStatus and hands the handle to
 * the base class through SetHandle. Each getter casts that handle back and records its call's
 * status through UpdateStatus.
 */
using System.Drawing;

internal sealed class HatchBrushWrapper : Brush
{
    public HatchBrushWrapper(HatchStyle style, Color color, Color BackColor)
    {
        HatchBrushHandle brush = default(HatchBrushHandle);
        // Colors cross into native code as packed ARGB integers.
        lastStatus = GdiPlusNative.GdipCreateHatchBrush(style, color.ToArgb(), BackColor.ToArgb(), out brush);
        SetHandle((BrushHandle2)brush);
    }

    private GdiStatus get_BackgroundColor(out Color backgroundColor)
    {
        int argb;
        GdiStatus status = UpdateStatus(GdiPlusNative.GdipGetHatchBackgroundColor((HatchBrushHandle)handle, out argb));
        // Color.FromArgb yields an unnamed color, so comparing it with a named one such as
        // Color.Red by equality is false even when the channels match.
        backgroundColor = Color.FromArgb(argb);
        return status;
    }


    private GdiStatus get_ForegroundColor(out Color ForegroundColor)
    {
        int argb;
        GdiStatus status = UpdateStatus(GdiPlusNative.GdipGetHatchForegroundColor((HatchBrushHandle)handle, out argb));
        ForegroundColor = Color.FromArgb(argb);
        return status;
    }

    
    private HatchStyle get_HatchStyle()
    {
        HatchStyle hatchStyle;
        // The status is only recorded, so a failure does not show in the returned style.
        UpdateStatus(GdiPlusNative.GdipGetHatchStyle((HatchBrushHandle)handle, out hatchStyle));

        return hatchStyle;
    }
}
