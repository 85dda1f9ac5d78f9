/*
 * Wraps a GDI+ image handle and forwards queries for bounds, dimensions, pixel format and raw
 * format to GdiPlusNative. Each native result passes through UpdateStatus, which stores only
 * non-Ok codes, so GetStatus reports the most recent failure rather than the most recent call.
 * Dispose releases the native image and clears the handle.
 */
using System;
using EvreRex.GDIplus;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class GdiImage : IDisposable
{
    protected GdiStatus status;
    protected GdiStatus previousStatus;
    internal ImageHandle nativeImage;

    internal GdiImage() { }
    // To Clone an image.
    private GdiImage(GdiImage img)
    {
        // GDI+ makes a separate native image, so each wrapper owns its own handle.
        GdiPlusNative.GdipCloneImage(img.nativeImage, out nativeImage);
    }
    internal GdiImage(ImageHandle nativeImage, GdiStatus status)
    {
        SetNativeImage(nativeImage);
    }
    public GdiImage(EvreRex.GDIplus.IStream stream, bool useIcm)
    {
        UpdateStatus(GdiPlusNative.GdipLoadImageFromStream(stream, out nativeImage));
    }
    public GdiImage(string filePath, bool useIcm)
    {
    }
    public void Dispose()
    {
        if ((IntPtr)nativeImage != IntPtr.Zero)
        {
            GdiPlusNative.GdipDisposeImage(nativeImage);
            // Clearing the handle makes a second Dispose call skip the native release.
            nativeImage = null;
        }
    }
    private void LoadImage()
    {
    }
    public static GdiImage FromStream(EvreRex.GDIplus.IStream stream, bool useIcm)
    {
        return new GdiImage(stream, useIcm);
    }
    public GdiStatus GetBounds(out FloatRect srcRect, out ImageFlags srcUnit)
    {
        return UpdateStatus(GdiPlusNative.GdipGetImageBounds(nativeImage, out srcRect, out srcUnit));
    }
    public uint GetHeight()
    {
        FloatRect rect;
        ImageFlags unit;
        GetBounds(out rect, out unit);
        // The float bounds are truncated by the cast, so a height of 99.7 becomes 99.
        return (uint)rect.Height;
    }
    public GdiStatus GetStatus()
    {
        return status;
    }
    public GdiStatus GetDimension(out FloatSize size)
    {
        float width, height;
        GdiStatus status = UpdateStatus(GdiPlusNative.GdipGetImageDimension(nativeImage, out width, out height));
        size.Width = width;
        size.Height = height;
        return status;
    }
    public PixelFormat GetPixelFormat()
    {
        PixelFormat format;
        UpdateStatus(GdiPlusNative.GdipGetImagePixelFormat(nativeImage, out format));
        return format;
    }
    public GdiStatus GetRawFormat(out Guid format)
    {
        return UpdateStatus(GdiPlusNative.GdipGetImageRawFormat(nativeImage, out format));
    }
    public uint GetWidth()
    {
        FloatRect rect;
        ImageFlags unit;
        GetBounds(out rect, out unit);
        return (uint)rect.Width;
    }
    internal void SetNativeImage(ImageHandle nativeImage)
    {
        this.nativeImage = nativeImage;
    }
    protected GdiStatus UpdateStatus(GdiStatus status)
    {
        // An Ok result leaves the stored status untouched, so an earlier failure stays visible.
        if (status != GdiStatus.Ok)
            return this.status = status;
        else
            return status;
    }
}
