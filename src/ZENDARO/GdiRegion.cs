/// <summary>
/// Wraps a native GDI+ region handle and exposes the flat-API region calls as methods: creation
/// from nothing, rectangles, paths, raw region data or an HRGN, in-place combination with another
/// shape, queries, and translation. Most calls route their native status through SetStatus, so
/// status holds the outcome of the latest such call, which PopLastStatus returns and resets to Ok.
/// Combining methods change this region and leave their argument untouched. The native handle is
/// released only by Delete.
/// </summary>
internal sealed class GdiRegion
{
    /// <summary>
    /// Outcome of the last native call recorded by a constructor or SetStatus; errors are stored
    /// here rather than thrown.
    /// </summary>
    private GdiStatus status;
    /// <summary>
    /// Handle every method operates on; replacing it does not free the previous one.
    /// </summary>
    internal NativeRegionHandle NativeHandle;

    /// <summary>
    /// GDI+ creates this region as infinite; the creation status is stored rather than thrown, so
    /// check PopLastStatus after constructing.
    /// </summary>
    private GdiRegion() {
        NativeRegionHandle region = default(NativeRegionHandle);
        status = GdiPlusNative.GdipCreateRegion(out region);
        NativeHandle = region;
    }

    private GdiRegion(IntRect rect) {
        NativeRegionHandle region = default(NativeRegionHandle);
        status = GdiPlusNative.GdipCreateRegionRectI(ref rect, out region);
        NativeHandle = region;
    }

    private GdiRegion(FloatRect rect) {
        NativeRegionHandle region = default(NativeRegionHandle);
        status = GdiPlusNative.GdipCreateRegionRect(ref rect, out region);
        NativeHandle = region;
    }

    /// <summary>
    /// Adopts an existing native handle without a native call, so status keeps its default value;
    /// Clone and FromHrgn use this to wrap handles they created.
    /// </summary>
    private GdiRegion(NativeRegionHandle nativeRegion) {
        this.NativeHandle = nativeRegion;
    }

    /// <summary>
    /// The data must be non-null, because its Length is read before the native call, and should be
    /// in the format returned by GetRegionData.
    /// </summary>
    private GdiRegion(byte[] regionData) {
        NativeRegionHandle region = default(NativeRegionHandle);
        status = GdiPlusNative.GdipCreateRegionRgnData(regionData, regionData.Length, out region);
        NativeHandle = region;
    }

    private GdiRegion(ShapePath path) {
        NativeRegionHandle region = default(NativeRegionHandle);
        status = GdiPlusNative.GdipCreateRegionPath(path.NativePath, out region);
        NativeHandle = region;
    }

    private GdiRegion(NativeHandle hrgn) {
        NativeRegionHandle region = default(NativeRegionHandle);
        status = GdiPlusNative.GdipCreateRegionHrgn(hrgn, out region);
        NativeHandle = region;
    }

    /// <summary>
    /// The copy gets its own native handle, so later changes to either region do not affect the
    /// other; the clone status is recorded on this instance, not on the copy.
    /// </summary>
    private GdiRegion Clone() {
        NativeRegionHandle region = default(NativeRegionHandle);
        SetStatus(GdiPlusNative.GdipCloneRegion(NativeHandle, out region));
        return new GdiRegion(region);
    }

    /// <summary>
    /// Keeps the part of the argument outside this region. Example: this spans x 0..10 and rect
    /// spans x 5..15, giving x 10..15.
    /// </summary>
    private GdiStatus Complement(IntRect rect) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRectI(NativeHandle, ref rect, CombineMode.Complement));
    }

    private GdiStatus Complement(FloatRect rect) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRect(NativeHandle, ref rect, CombineMode.Complement));
    }

    private GdiStatus Complement(ShapePath path) {
        return SetStatus(GdiPlusNative.GdipCombineRegionPath(NativeHandle, path.NativePath, CombineMode.Complement));
    }

    private GdiStatus Complement(GdiRegion region) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRegion(NativeHandle, region.NativeHandle, CombineMode.Complement));
    }

    /// <summary>
    /// Equality is decided by the native call in the context of g, which must be non-null because
    /// its NativeGraphics is read.
    /// </summary>
    private bool Equals(GdiRegion region, GdiPainter g) {
        bool result = false;
        SetStatus(GdiPlusNative.GdipIsEqualRegion(NativeHandle, region.NativeHandle, g.NativeGraphics, out result));
        return result;
    }

    /// <summary>
    /// Removes the argument from this region. Example: x 0..10 excluding x 5..15 leaves x 0..5.
    /// </summary>
    private GdiStatus Exclude(IntRect rect) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRectI(NativeHandle, ref rect, CombineMode.Exclude));
    }

    private GdiStatus Exclude(FloatRect rect) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRect(NativeHandle, ref rect, CombineMode.Exclude));
    }

    private GdiStatus Exclude(ShapePath path) {
        return SetStatus(GdiPlusNative.GdipCombineRegionPath(NativeHandle, path.NativePath, CombineMode.Exclude));
    }

    private GdiStatus Exclude(GdiRegion region) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRegion(NativeHandle, region.NativeHandle, CombineMode.Exclude));
    }

    /// <summary>
    /// The status is not recorded and NativeHandle is not cleared, so this must be the last call
    /// made on the instance.
    /// </summary>
    private void Delete() {
        GdiPlusNative.GdipDeleteRegion(NativeHandle);
    }

    /// <summary>
    /// Returns null on any non-Ok status instead of throwing, and leaves this instance's handle and
    /// status untouched.
    /// </summary>
    private GdiRegion FromHrgn(NativeHandle hrgn) {
        NativeRegionHandle region = default(NativeRegionHandle);
        if (GdiPlusNative.GdipCreateRegionHrgn(hrgn, out region) == GdiStatus.Ok) {
            GdiRegion r = new GdiRegion(region);
            return r;
        }
        return null;
    }

    /// <summary>
    /// g must be non-null; the rectangle is written even when the returned status is an error.
    /// </summary>
    private GdiStatus GetBounds(out IntRect rect, GdiPainter g) {
        return SetStatus(GdiPlusNative.GdipGetRegionBoundsI(NativeHandle, g.NativeGraphics, out rect));
    }

    private GdiStatus GetBounds(out FloatRect rect, GdiPainter g)
    {
        return SetStatus(GdiPlusNative.GdipGetRegionBounds(NativeHandle, g.NativeGraphics, out rect));
    }

    /// <summary>
    /// Call GetRegionDataSize first and allocate at least that many bytes; sizeFilled reports how
    /// many were written, and the bytes can rebuild a region through the byte-array constructor.
    /// </summary>
    private GdiStatus GetRegionData(byte[] buffer, out uint sizeFilled) {
        return SetStatus(GdiPlusNative.GdipGetRegionData(NativeHandle, buffer, (uint)buffer.Length, out sizeFilled));
    }

    private uint GetRegionDataSize() {
        uint sizeNeeded = 0;
        SetStatus(GdiPlusNative.GdipGetRegionDataSize(NativeHandle, out sizeNeeded));

        return sizeNeeded;
    }

    /// <summary>
    /// The returned HRGN is a new GDI handle that belongs to the caller, who must release it.
    /// </summary>
    private NativeHandle GetHrgn(GdiPainter g) {
        NativeHandle newRegion;
        SetStatus(GdiPlusNative.GdipGetRegionHRgn(NativeHandle, g.NativeGraphics, out newRegion));
        return newRegion;
    }

    /// <summary>
    /// Example: after a failed Intersect, the first call returns the error and a second call
    /// returns Ok.
    /// </summary>
    private GdiStatus PopLastStatus() {
        GdiStatus lastStatus = status;
        status = GdiStatus.Ok;
        return lastStatus;
    }

    /// <summary>
    /// count starts as the array's capacity and is passed by reference so the native call can write
    /// back how many rectangles it filled; size the array with GetRegionScansCount first.
    /// </summary>
    private GdiStatus GetRegionScans(RegionScanMode mode, IntRect[] rects, out int count) {
        count = rects.Length;
        return SetStatus(GdiPlusNative.GdipGetRegionScansI(NativeHandle, rects, ref count, mode.Handle));
    }

    private GdiStatus GetRegionScans(RegionScanMode mode, FloatRect[] rects, out int count) {
        count = rects.Length;
        return SetStatus(GdiPlusNative.GdipGetRegionScans(NativeHandle, rects, ref count, mode.Handle));
    }

    private uint GetRegionScansCount(RegionScanMode mode) {
        uint count = 0;
        SetStatus(GdiPlusNative.GdipGetRegionScansCount(NativeHandle, out count, mode.Handle));
        return count;
    }

    /// <summary>
    /// Keeps only the overlap. Example: x 0..10 intersected with x 5..15 leaves x 5..10.
    /// </summary>
    private GdiStatus Intersect(IntRect rect) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRectI(NativeHandle, ref rect, CombineMode.Intersect));
    }

    private GdiStatus Intersect(FloatRect rect) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRect(NativeHandle, ref rect, CombineMode.Intersect));
    }

    private GdiStatus Intersect(ShapePath path) {
        return SetStatus(GdiPlusNative.GdipCombineRegionPath(NativeHandle, path.NativePath, CombineMode.Intersect));
    }

    private GdiStatus Intersect(GdiRegion region) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRegion(NativeHandle, region.NativeHandle, CombineMode.Intersect));
    }

    /// <summary>
    /// Like IsInfinite, this requires a non-null g.
    /// </summary>
    private bool IsEmpty(GdiPainter g) {
        bool result = false;
        SetStatus(GdiPlusNative.GdipIsEmptyRegion(NativeHandle, g.NativeGraphics, out result));
        return result;
    }

    private bool IsInfinite(GdiPainter g) {
        bool result = false;
        SetStatus(GdiPlusNative.GdipIsInfiniteRegion(NativeHandle, g.NativeGraphics, out result));
        return result;
    }

    /// <summary>
    /// Unlike the other queries, the IsVisible overloads accept a null g and pass a default
    /// graphics handle instead.
    /// </summary>
    private bool IsVisible(GridPoint point, GdiPainter g) {
        bool result = false;
        SetStatus(GdiPlusNative.GdipIsVisibleRegionPointI(NativeHandle, point.X, point.Y,
                (g == null) ? default(GraphicsHandle) : g.NativeGraphics, out result));
        return result;
    }

    private bool IsVisible(FloatPoint point, GdiPainter g) {
        bool result = false;
        SetStatus(GdiPlusNative.GdipIsVisibleRegionPoint(NativeHandle, point.X, point.Y,
                (g == null) ? default(GraphicsHandle) : g.NativeGraphics, out result));
        return result;
    }

    private bool IsVisible(IntRect rect, GdiPainter g) {
        bool result = false;
        SetStatus(GdiPlusNative.GdipIsVisibleRegionRectI(NativeHandle, rect.X, rect.Y, rect.Width, rect.Height,
                    (g == null) ? default(GraphicsHandle) : g.NativeGraphics, out result));
        return result;
    }

    private bool IsVisible(FloatRect rect, GdiPainter g) {
        bool result = false;
        SetStatus(GdiPlusNative.GdipIsVisibleRegionRect(NativeHandle,
                                               rect.X, rect.Y,
                                               rect.Width,
                                               rect.Height,
                                               (g == null) ? default(GraphicsHandle) : g.NativeGraphics,
                                               out result));
        return result;
    }

    /// <summary>
    /// Replaces the current shape whatever it was; MakeInfinite does the same in the other
    /// direction.
    /// </summary>
    private GdiStatus MakeEmpty() {
        return SetStatus(GdiPlusNative.GdipSetEmpty(NativeHandle));
    }

    private GdiStatus MakeInfinite() {
        return SetStatus(GdiPlusNative.GdipSetInfinite(NativeHandle));
    }

    /// <summary>
    /// Swaps the handle without deleting the old one or touching status, so the old handle stays
    /// the caller's responsibility.
    /// </summary>
    private void SetNativeRegion(NativeRegionHandle handle) {
        NativeHandle = handle;
    }

    /// <summary>
    /// Returns its argument so that every wrapper can record and return the status in one
    /// expression.
    /// </summary>
    private GdiStatus SetStatus(GdiStatus status) {
        this.status = status;
        return status;
    }

    private GdiStatus Translate(int dx, int dy) {
        return SetStatus(GdiPlusNative.GdipTranslateRegionI(NativeHandle, dx, dy));
    }

    private GdiStatus Translate(float dx, float dy) {
        return SetStatus(GdiPlusNative.GdipTranslateRegion(NativeHandle, dx, dy));
    }

    /// <summary>
    /// Example: x 0..10 united with x 5..15 gives x 0..15.
    /// </summary>
    private GdiStatus Union(IntRect rect) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRectI(NativeHandle, ref rect, CombineMode.Union));
    }

    private GdiStatus Union(FloatRect rect) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRect(NativeHandle, ref rect, CombineMode.Union));
    }

    private GdiStatus Union(ShapePath path) {
        return SetStatus(GdiPlusNative.GdipCombineRegionPath(NativeHandle, path.NativePath, CombineMode.Union));
    }

    private GdiStatus Union(GdiRegion region) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRegion(NativeHandle, region.NativeHandle, CombineMode.Union));
    }

    /// <summary>
    /// Keeps what lies in exactly one of the two. Example: x 0..10 xor x 5..15 leaves x 0..5 and x
    /// 10..15.
    /// </summary>
    private GdiStatus Xor(IntRect rect) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRectI(NativeHandle, ref rect, CombineMode.Xor));
    }

    private GdiStatus Xor(FloatRect rect) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRect(NativeHandle, ref rect, CombineMode.Xor));
    }

    private GdiStatus Xor(ShapePath path) {
        return SetStatus(GdiPlusNative.GdipCombineRegionPath(NativeHandle, path.NativePath, CombineMode.Xor));
    }

    private GdiStatus Xor(GdiRegion region) {
        return SetStatus(GdiPlusNative.GdipCombineRegionRegion(NativeHandle, region.NativeHandle, CombineMode.Xor));
    }
}
