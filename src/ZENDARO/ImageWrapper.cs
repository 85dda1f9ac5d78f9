/*
 * Wraps an imaging-factory IImage made from a file, an embedded resource or a Bitmap, caches its
 * pixel size, and draws it onto a Graphics through its device context. Images built from memory
 * buffers keep their byte array pinned in the static _pins table, keyed by image. ReleaseImage
 * removes that entry, releases the COM object and then frees the pin. Attach and Dispose both go
 * through ReleaseImage, so replacing or disposing the wrapper releases the previous image. A new
 * factory is activated for each load.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Drawing;
using EvreRex.TransparentControls;

internal sealed class ImageWrapper : IDisposable
{
    private IImage _containee = null;
    private Size _size;
    /// <summary>
    /// Shared by all wrappers and guarded by locking on itself. It holds one pin per buffer-backed
    /// image that is still alive.
    /// </summary>
    private static readonly Dictionary<IImage, GCHandle> _pins = new Dictionary<IImage, GCHandle>();

    public ImageWrapper()
    {
    }

    public void Dispose()
    {
        if (_containee != null)
        {
            ReleaseImage(_containee);
            _containee = null;
        }
    }

    public static ImageWrapper FromFile(string filename)
    {
        ImageWrapper img = new ImageWrapper();
        img.Attach(CreateFromFile(filename));

        return img;
    }

    public static ImageWrapper FromResource(System.Reflection.Assembly ass, String resName)
    {
        ImageWrapper img = new ImageWrapper();
        img.Attach(CreateFromAssembly(ass, resName));

        return img;
    }

    public static ImageWrapper FromBitmap(Bitmap bitmap)
    {
        ImageWrapper img = new ImageWrapper();
        img.Attach(CreateFromBitmapStream(bitmap));

        return img;
    }

    public void Attach(IImage imageInfo)
    {
        if (_containee != null)
        {
            ReleaseImage(_containee);
            _containee = null;
        }

        _containee = imageInfo;

        // A null image is allowed and gives a size of 0 by 0.
        if (imageInfo != null)
        {
            ImageInfo info;
            _containee.GetImageInfo(out info);
            // Size is read once here, and GetSize returns this cached value.
            _size = new Size((int)info.Width, (int)info.Height);
        }
        else
        {
            _size = new Size(0, 0);
        }
    }

    private static IImagingFactory GetImagingFactory()
    {
        Guid guid = new Guid("327ABDA8-072B-11D3-9D7B-0000F81EF32E");
        return (IImagingFactory)Activator.CreateInstance(Type.GetTypeFromCLSID(guid));
    }

    private static IImage CreateFromFile(string filename)
    {
        IImagingFactory imgFactory = GetImagingFactory();

        IImage img;
        imgFactory.CreateImageFromFile(filename, out img);
        return img;
    }

    private static IImage CreateFromAssembly(System.Reflection.Assembly ass, String resName)
    {
        IImagingFactory imgFactory = GetImagingFactory();
        IImage img;

        // The cast requires the resource stream to be a MemoryStream. GetBuffer may be longer than
        // the data, so stream.Length is passed as the size.
        System.IO.MemoryStream stream = (System.IO.MemoryStream)ass.GetManifestResourceStream(resName);
        byte[] buffer = stream.GetBuffer();
        img = CreateFromPinnedBuffer(imgFactory, buffer, (uint)stream.Length);
        return img;
    }

    private static IImage CreateFromBitmapStream(Bitmap bitmap)
    {
        IImagingFactory imgFactory = GetImagingFactory();
        IImage img;

         System.IO.MemoryStream stream = new System.IO.MemoryStream();
        bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
        // The bitmap is encoded as a BMP in memory, and the factory decodes it from that buffer.
        byte[] buffer = stream.GetBuffer();
        img = CreateFromPinnedBuffer(imgFactory, buffer, (uint)stream.Length);
        return img;
    }

    private static IImage CreateFromPinnedBuffer(IImagingFactory imgFactory, byte[] buffer, uint length)
    {
        // The factory keeps reading the buffer after the call, so it stays pinned until the image is released.
        GCHandle pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
        IImage img;
        try
        {
            // BufferDisposalFlagNone leaves the buffer owned by managed code, which is why the pin
            // outlives this call.
            imgFactory.CreateImageFromBuffer(buffer, length, BufferFormat.BufferDisposalFlagNone, out img);
        }
        catch
        {
            // When the factory throws, no image exists to own the pin, so it is freed at once.
            pin.Free();
            throw;
        }
        if (img == null)
        {
            pin.Free();
        }
        else
        {
            lock (_pins)
            {
                _pins[img] = pin;
            }
        }
        return img;
    }

    private static void ReleaseImage(IImage image)
    {
        GCHandle pin = new GCHandle();
        lock (_pins)
        {
            // Images with no entry, such as file-based ones, have no pin to free.
            if (_pins.TryGetValue(image, out pin))
            {
                _pins.Remove(image);
            }
        }
        // The COM object is released before the pin is freed, so the buffer stays fixed while the
        // image exists.
        Marshal.ReleaseComObject(image);
        if (pin.IsAllocated)
        {
            pin.Free();
        }
    }

    private static IImage CreateFromBitmap(Bitmap bitmap)
    {
        IImagingFactory imgFactory = GetImagingFactory();
        IImage img;
        Rectangle rc = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        System.Drawing.Imaging.BitmapData bmpData = bitmap.LockBits(rc, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

        IntPtr bmpScan0 = bmpData.Scan0;
        UInt32 bmpSize = (uint)bitmap.Width * (uint)bitmap.Height * 3;
        Byte[] buffer = new byte[bmpSize];
        Marshal.Copy(bmpScan0, buffer, 0, System.Convert.ToInt32(bmpSize));

        imgFactory.CreateImageFromBuffer(buffer, (uint)buffer.Length, BufferFormat.BufferDisposalFlagNone, out img);
        bitmap.UnlockBits(bmpData);
        return img;
    }

    public void Draw(Graphics graphics, Rectangle dst)
    {
        IntPtr hdc = graphics.GetHdc();
        // _containee must be attached before Draw is called. The device context is released again
        // after drawing.
        _containee.Draw(hdc, ref dst, IntPtr.Zero);
        graphics.ReleaseHdc(hdc);
    }

    public Size GetSize()
    {
        return _size;
    }
}
