/*
 * Declares the P/Invoke entry points of the GDI+ flat API, each returning a NativeStatus that the
 * caller is left to check. Native objects cross the boundary as small typed handle structs rather
 * than raw IntPtr, so a pen pointer cannot be passed where a region is expected without a
 * conversion. The declarations cover graphics and drawing, paths, pens, solid, gradient and hatch
 * brushes, image attributes, regions, and custom line caps. Every Create or Clone call hands the
 * caller a native object that it must later release with the matching Delete or Dispose function.
 * The last three declarations bind to their GDI+ names through EntryPoint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using EvreRex.MonthCalendarInternals;
using EvreRex.TextViewerInternals;
using SmoothingMode = EvreRex.MonthCalendar.SmoothingMode;

namespace EvreRex.TextViewer
{
    /// <summary>
    /// The GDI+ flat API functions the EvreRex renderers and native wrappers call. Mono maps
    /// "gdiplus" to libgdiplus, which exports them; libgdiplus does not implement the HRGN ones
    /// (GdipCreateRegionHrgn, GdipGetRegionHRgn), which return NotImplemented there.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Every import below uses this one name, so changing it redirects them all together.
        /// </summary>
        private const string Gdiplus = "gdiplus";

        /// <summary>
        /// Native code writes the new graphics pointer into the out argument. It must be released
        /// with GdipDeleteGraphics.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateFromHDC(NativeHdc hdc, out NativeObjectPointer graphics);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipDeleteGraphics(NativeObjectPointer graphics);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipSetSmoothingMode(NativeObjectPointer graphics, SmoothingMode mode);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipDrawLineI(NativeObjectPointer graphics, NativeObjectPointer pen, int x1, int y1, int x2, int y2);

        /// <summary>
        /// The PointF array is passed as a pointer to its first element. The count must not exceed
        /// the array length; NativeGraphics passes Length.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipDrawLines(NativeObjectPointer graphics, NativeObjectPointer pen, PointF[] points, int count);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipFillPolygon(NativeObjectPointer graphics, NativeObjectPointer brush, PointF[] points, int count, FillMode fillMode);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipDrawEllipse(NativeObjectPointer graphics, NativeObjectPointer pen, float x, float y, float width, float height);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipFillEllipse(NativeObjectPointer graphics, NativeObjectPointer brush, float x, float y, float width, float height);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipDrawPath(NativeObjectPointer graphics, NativeObjectPointer pen, NativeObjectPointer path);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipFillPath(NativeObjectPointer graphics, NativeObjectPointer brush, NativeObjectPointer path);

        /// <summary>
        /// Creates an empty path. The fill mode is stored with the path and used when it is filled.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreatePath(FillMode fillMode, out NativeObjectPointer path);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipDeletePath(NativeObjectPointer path);

        /// <summary>
        /// Angles are in degrees, measured clockwise from the positive x axis. AddCorner sweeps 90
        /// from 180, 270, 0 or 90.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipAddPathArc(NativeObjectPointer path, float x, float y, float width, float height, float startAngle, float sweepAngle);

        /// <summary>
        /// AddCorner calls this with identical end points to mark a square corner.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipAddPathLine(NativeObjectPointer path, float x1, float y1, float x2, float y2);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipClosePathFigure(NativeObjectPointer path);

        /// <summary>
        /// With GraphicsUnit.World, the width is measured in the graphics' world units.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreatePen1(int argb, float width, GraphicsUnit unit, out NativeObjectPointer pen);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipDeletePen(NativeObjectPointer pen);

        /// <summary>
        /// The colour is the 32-bit ARGB value from Color.ToArgb.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateSolidFill(int argb, out NativeObjectPointer brush);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipDeleteBrush(NativeObjectPointer brush);

        /// <summary>
        /// The rectangle is passed by reference because GDI+ takes a pointer to four floats: x, y,
        /// width, height.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateLineBrushFromRect(ref RectangleF rect, int argb1, int argb2, LinearGradientMode mode, WrapMode wrapMode, out NativeObjectPointer brush);

        /// <summary>
        /// The colours and positions arrays must both hold count entries. NativeGraphics fills
        /// positions from Position/100, so stops at 0 and 100 fall on the gradient's two ends.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipSetLinePresetBlend(NativeObjectPointer brush, int[] blend, float[] positions, int count);

        /// <summary>
        /// Returns a HatchBrushHandle, which the MonthCalendarInternals NativeBrush struct converts
        /// to and from.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateHatchBrush(HatchStyle style, int foreArgb, int backArgb, out HatchBrushHandle brush);

        /// <summary>
        /// Colours come back as ARGB integers, and Color.FromArgb turns them back into colours.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetHatchBackgroundColor(HatchBrushHandle brush, out int argb);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetHatchForegroundColor(HatchBrushHandle brush, out int argb);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetHatchStyle(HatchBrushHandle brush, out HatchStyle style);

        /// <summary>
        /// Creates, clones and frees image attributes. The ColorAdjustType argument in the setters
        /// below chooses which category the setting applies to: bitmap, brush, pen, text or
        /// default.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateImageAttributes(out NativeHandle attributes);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCloneImageAttributes(NativeHandle attributes, out NativeHandle clone);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipDisposeImageAttributes(NativeHandle attributes);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipResetImageAttributes(NativeHandle attributes, ColorAdjustType type);

        /// <summary>
        /// While enable is true, colours between the low and high ARGB keys draw as transparent.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipSetImageAttributesColorKeys(NativeHandle attributes, ColorAdjustType type, bool enable, int lowArgb, int highArgb);

        /// <summary>
        /// While enable is true, applies the given gamma to that category's colours.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipSetImageAttributesGamma(NativeHandle attributes, ColorAdjustType type, bool enable, float gamma);

        /// <summary>
        /// Turns colour adjustment off for that category without clearing its settings.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipSetImageAttributesNoOp(NativeHandle attributes, ColorAdjustType type, bool enable);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipSetImageAttributesToIdentity(NativeHandle attributes, ColorAdjustType type);

        /// <summary>
        /// With no argument, this creates an infinite region; the variants below start from a
        /// rectangle, saved data, a path or an HRGN.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateRegion(out NativePointer region);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateRegionRectI(ref Rectangle rect, out NativePointer region);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateRegionRect(ref RectangleF rect, out NativePointer region);

        /// <summary>
        /// The data is the buffer that GdipGetRegionData fills, and size is its length in bytes.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateRegionRgnData(byte[] data, int size, out NativePointer region);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateRegionPath(NativeObjectPointer path, out NativePointer region);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCreateRegionHrgn(IntPtr hrgn, out NativePointer region);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCloneRegion(NativePointer region, out NativePointer clone);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipDeleteRegion(NativePointer region);

        /// <summary>
        /// Each combine changes the first region in place, using the CombineMode: replace,
        /// intersect, union, xor, exclude or complement.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCombineRegionRectI(NativePointer region, ref Rectangle rect, CombineMode mode);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCombineRegionRect(NativePointer region, ref RectangleF rect, CombineMode mode);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCombineRegionPath(NativePointer region, NativeObjectPointer path, CombineMode mode);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipCombineRegionRegion(NativePointer region, NativePointer region2, CombineMode mode);

        /// <summary>
        /// Region tests and bounds are computed through the given graphics' transform.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipIsEqualRegion(NativePointer region, NativePointer region2, NativeObjectPointer graphics, out bool result);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetRegionBoundsI(NativePointer region, NativeObjectPointer graphics, out Rectangle rect);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetRegionBounds(NativePointer region, NativeObjectPointer graphics, out RectangleF rect);

        /// <summary>
        /// Read the size with GdipGetRegionDataSize first, allocate that many bytes, then call
        /// this; sizeFilled reports how many bytes were written.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetRegionData(NativePointer region, byte[] buffer, uint bufferSize, out uint sizeFilled);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetRegionDataSize(NativePointer region, out uint bufferSize);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetRegionHRgn(NativePointer region, NativeObjectPointer graphics, out IntPtr hrgn);

        /// <summary>
        /// count goes in as the array capacity and comes back as the number written.
        /// GdipGetRegionScansCount gives the size to allocate, and the matrix transforms the region
        /// before it is split into rectangles.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetRegionScansI(NativePointer region, [Out] Rectangle[] rects, ref int count, NativeObjectPointer matrix);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetRegionScans(NativePointer region, [Out] RectangleF[] rects, ref int count, NativeObjectPointer matrix);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipGetRegionScansCount(NativePointer region, out uint count, NativeObjectPointer matrix);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipIsEmptyRegion(NativePointer region, NativeObjectPointer graphics, out bool result);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipIsInfiniteRegion(NativePointer region, NativeObjectPointer graphics, out bool result);

        /// <summary>
        /// Hit tests: each reports whether a point or rectangle lies in the region.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipIsVisibleRegionPointI(NativePointer region, int x, int y, NativeObjectPointer graphics, out bool result);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipIsVisibleRegionPoint(NativePointer region, float x, float y, NativeObjectPointer graphics, out bool result);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipIsVisibleRegionRectI(NativePointer region, int x, int y, int width, int height, NativeObjectPointer graphics, out bool result);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipIsVisibleRegionRect(NativePointer region, float x, float y, float width, float height, NativeObjectPointer graphics, out bool result);

        /// <summary>
        /// Resets the region in place to empty; GdipSetInfinite resets it to infinite.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipSetEmpty(NativePointer region);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipSetInfinite(NativePointer region);

        /// <summary>
        /// Moves the region by dx and dy without changing its shape.
        /// </summary>
        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipTranslateRegionI(NativePointer region, int dx, int dy);

        [DllImport(Gdiplus)]
        internal static extern NativeStatus GdipTranslateRegion(NativePointer region, float dx, float dy);

        /// <summary>
        /// Builds a custom line cap from a fill path and a stroke path, with baseInset as the cap's
        /// distance back from the line end. It is released with DeleteObject.
        /// </summary>
        [DllImport(Gdiplus, EntryPoint = "GdipCreateCustomLineCap")]
        internal static extern NativeStatus CreateObject(NativeObjectPointer fillPath, NativeObjectPointer strokePath, LineCap baseCap, float baseInset, out NativeObjectHandle cap);

        [DllImport(Gdiplus, EntryPoint = "GdipDeleteCustomLineCap")]
        internal static extern NativeStatus DeleteObject(NativeObjectHandle cap);

        /// <summary>
        /// Sets the stroke's start and end caps on an existing custom line cap.
        /// </summary>
        [DllImport(Gdiplus, EntryPoint = "GdipSetCustomLineCapStrokeCaps")]
        internal static extern NativeStatus SetValues(NativeObjectHandle cap, NativeHandleValue startCap, NativeHandleValue endCap);
    }
}
