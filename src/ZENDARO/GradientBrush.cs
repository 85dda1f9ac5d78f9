/*
 * Creates GDI+ linear gradient brushes and reads or changes their blend, preset colours, end
 * colours, gamma correction, rectangle and wrap mode. Each non-default constructor asks
 * GdiPlusNative for a line brush in tile wrap mode, built from two points, a rectangle and mode,
 * or a rectangle and angle. It stores the call's status in lastStatus and hands the handle to the
 * base Brush through SetHandle. The other methods cast the base handle back to a gradient handle,
 * so they expect a brush built by one of those constructors. Colours cross the native boundary as
 * ARGB integers.
 */
using System.Drawing;
using EvreRex.GDIplus;

internal sealed class GradientBrush : Brush
{

    /// <summary>
    /// No native gradient is created here, and the handle is left as the base class sets it.
    /// </summary>
    public GradientBrush()
        : base()
    {
    }

    /// <summary>
    /// The gradient runs from color1 at point1 to color2 at point2. WrapModeTile repeats it beyond
    /// those points.
    /// </summary>
    private GradientBrush(GridPoint point1, GridPoint point2,
        System.Drawing.Color color1, System.Drawing.Color color2)
    {
        GradientBrushHandle wraMode;
        lastStatus = GdiPlusNative.GdipCreateLineBrushI(ref point1, ref point2,
            color1.ToArgb(), color2.ToArgb(), WrapMode.WrapModeTile, out wraMode);

        // The gradient handle is converted to the general brush handle type before the base class
        // stores it.
        SetHandle((BrushHandle2)wraMode);
    }
    public GradientBrush(FloatPoint point1, FloatPoint point2,
        System.Drawing.Color color1, System.Drawing.Color color2)
    {
        GradientBrushHandle wraMode;
        lastStatus = GdiPlusNative.GdipCreateLineBrush(ref point1, ref point2,
            color1.ToArgb(), color2.ToArgb(), WrapMode.WrapModeTile, out wraMode);

        SetHandle((BrushHandle2)wraMode);
    }
  
    /// <summary>
    /// linearGradientMode is passed to GDI+ as the mode that sets the direction in which color1
    /// changes to color2 across the rectangle.
    /// </summary>
    private GradientBrush(IntRect rect,
        System.Drawing.Color color1, System.Drawing.Color color2,
        BrushWrapMode linearGradientMode)
    {
        GradientBrushHandle wraMode;
        lastStatus = GdiPlusNative.GdipCreateLineBrushFromRectI(ref rect,
            color1.ToArgb(), color2.ToArgb(), linearGradientMode, WrapMode.WrapModeTile, out wraMode);

        SetHandle((BrushHandle2)wraMode);
    }
    public GradientBrush(FloatRect rect,
        System.Drawing.Color color1, System.Drawing.Color color2,
        BrushWrapMode linearGradientMode)
    {
        GradientBrushHandle wraMode;
        lastStatus = GdiPlusNative.GdipCreateLineBrushFromRect(ref rect,
            color1.ToArgb(), color2.ToArgb(), linearGradientMode, WrapMode.WrapModeTile, out wraMode);

        SetHandle((BrushHandle2)wraMode);
    }
    /// <summary>
    /// angle sets the gradient direction in degrees. isAngleScaleable is passed straight to GDI+.
    /// </summary>
    private GradientBrush(IntRect rect,
        System.Drawing.Color color1, System.Drawing.Color color2,
        float angle, bool isAngleScaleable)
    {
        GradientBrushHandle wraMode;
        lastStatus = GdiPlusNative.GdipCreateLineBrushFromRectWithAngleI(ref rect,
            color1.ToArgb(), color2.ToArgb(), angle, isAngleScaleable, WrapMode.WrapModeTile, out wraMode);

        SetHandle((BrushHandle2)wraMode);
    }
    private GradientBrush(FloatRect rect,
        System.Drawing.Color color1, System.Drawing.Color color2,
        float angle, bool isAngleScaleable)
    {
        GradientBrushHandle wraMode;
        lastStatus = GdiPlusNative.GdipCreateLineBrushFromRectWithAngle(ref rect,
            color1.ToArgb(), color2.ToArgb(), angle, isAngleScaleable, WrapMode.WrapModeTile, out wraMode);

        SetHandle((BrushHandle2)wraMode);
    }

    private GdiStatus GetBlend(float[] blendFactors, float[] blendPositions)
    {
        // The factor array's length is passed as the count, so blendPositions must be at least as
        // long. Size both from GetBlendCount first.
        return UpdateStatus(GdiPlusNative.GdipGetLineBlend((GradientBrushHandle)handle, blendFactors, blendPositions, blendFactors.Length));
    }
    private int GetBlendCount()
    {
        int count = 0;
        // If the call fails, count stays 0 and the failure is only recorded through UpdateStatus,
        // not returned.
        UpdateStatus(GdiPlusNative.GdipGetLineBlendCount((GradientBrushHandle)handle, out count));
        return count;
    }
    private bool GetGammaCorrection()
    {
        bool useGammaCorrection;
        UpdateStatus(GdiPlusNative.GdipGetLineGammaCorrection((GradientBrushHandle)handle, out useGammaCorrection));
        return useGammaCorrection;
    }
    private int GetInterpolationColorCount()
    {
        int count = 0;
        UpdateStatus(GdiPlusNative.GdipGetLinePresetBlendCount((GradientBrushHandle)handle, out count));
        return count;
    }
    private GdiStatus GetInterpolationColors(System.Drawing.Color[] presetColors, float[] blendPositions)
    {
        // The caller's colour array decides how many entries are read, and blendPositions must
        // hold the same count. Colours are copied back only when GDI+ reports Ok, so after a
        // failure presetColors keeps its old contents.
        int count = presetColors.Length;
        int[] argbArray = new int[count];
        GdiStatus status = UpdateStatus(GdiPlusNative.GdipGetLinePresetBlend((GradientBrushHandle)handle, argbArray, blendPositions, argbArray.Length));
        if (status == GdiStatus.Ok)
            for (int i = 0; i < count; i++)
                presetColors[i] = System.Drawing.Color.FromArgb(argbArray[i]);
        return status;
    }
    private GdiStatus GetLinearColors(System.Drawing.Color[] linearColors)
    {
        // GDI+ fills exactly two entries, start and end, so linearColors needs at least two slots.
        int[] array = new int[2];
        GdiStatus status = UpdateStatus(GdiPlusNative.GdipGetLineColors((GradientBrushHandle)handle, array));
        if (status == GdiStatus.Ok)
        {
            linearColors[0] = System.Drawing.Color.FromArgb(array[0]);
            linearColors[1] = System.Drawing.Color.FromArgb(array[1]);
        }

        return status;
    }
    private GdiStatus GetRectangle(out IntRect rect)
    {
        return UpdateStatus(GdiPlusNative.GdipGetLineRectI((GradientBrushHandle)handle, out rect));
    }
    private GdiStatus GetRectangle(out FloatRect rect)
    {
        return UpdateStatus(GdiPlusNative.GdipGetLineRect((GradientBrushHandle)handle, out rect));
    }
    private WrapMode GetWrapMode()
    {
        WrapMode wrapMode;
        UpdateStatus(GdiPlusNative.GdipGetLineWrapMode((GradientBrushHandle)handle, out wrapMode));
        return wrapMode;
    }

    private GdiStatus SetBlend(float[] blendFactors, float[] blendPositions)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineBlend((GradientBrushHandle)handle, blendFactors, blendPositions, blendFactors.Length));
    }
    private GdiStatus SetBlendBellShape(float focus, float scale)
    {
        // Bell-shaped blend: focus, from 0 to 1, is where color2 is strongest, and scale, from 0
        // to 1, sets how much of color2 is reached there.
        return UpdateStatus(GdiPlusNative.GdipSetLineSigmaBlend((GradientBrushHandle)handle, focus, scale));
    }
    private GdiStatus SetBlendTriangularShape(float focus, float scale)
    {
        // Triangular blend: color2 rises linearly to its peak, weighted by scale, at focus, then
        // falls linearly after it.
        return UpdateStatus(GdiPlusNative.GdipSetLineLinearBlend((GradientBrushHandle)handle, focus, scale));
    }
    private GdiStatus SetGammaCorrection(bool useGammaCorrection)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineGammaCorrection((GradientBrushHandle)handle, useGammaCorrection));
    }
    private GdiStatus SetInterpolationColors(System.Drawing.Color[] presetColors, float[] blendPositions)
    {
        int count = presetColors.Length;
        // Each colour is flattened to an ARGB integer. blendPositions must match presetColors in
        // length.
        int[] argbArray = new int[count];
        for (int i = 0; i < count; i++)
            argbArray[i] = presetColors[i].ToArgb();

        return UpdateStatus(GdiPlusNative.GdipSetLinePresetBlend((GradientBrushHandle)handle, argbArray, blendPositions, argbArray.Length));
    }
    private GdiStatus SetLinearColors(System.Drawing.Color color1, System.Drawing.Color color2)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineColors((GradientBrushHandle)handle, color1.ToArgb(), color2.ToArgb()));

    }
    private GdiStatus SetWrapMode(WrapMode wrapMode)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineWrapMode((GradientBrushHandle)handle, wrapMode));
    }
}
