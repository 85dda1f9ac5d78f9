using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;
using System.Reflection;

/// <summary>
/// Wrapper around a native image created by the imaging factory
/// </summary>
internal sealed class NativeImage : IDisposable
{
    private EvreRex.IImage image;
    private Size size;

    public NativeImage()
    {
    }

    public void Dispose()
    {
        if (image != null)
        {
            Marshal.ReleaseComObject(image);
            image = null;
        }
    }

    internal static NativeImage FromFile(string aFilename)
    {
        NativeImage nativeImage = new NativeImage();
        nativeImage.SetImage(LoadFromFile(aFilename));
        return nativeImage;
    }

    internal static NativeImage FromAssembly(Assembly assembly, string resName)
    {
        string resourceName = FindResourceName(assembly, resName);
        NativeImage nativeImage = new NativeImage();
        nativeImage.SetImage(LoadFromResource(assembly, resourceName));
        return nativeImage;
    }

    internal static NativeImage FromStream(MemoryStream aStream)
    {
        NativeImage nativeImage = new NativeImage();
        nativeImage.SetImage(LoadFromMemory(aStream));
        return nativeImage;
    }

    internal static NativeImage FromBytes(byte[] aByteArray)
    {
        NativeImage nativeImage = new NativeImage();
        nativeImage.SetImage(LoadFromBuffer(aByteArray));
        return nativeImage;
    }

    /// <summary>
    /// Take the most complete png image path
    /// </summary>
    internal static string FindResourceName(Assembly assembly, string image)
    {
        string[] resources = assembly.GetManifestResourceNames();
        foreach (string res in resources)
        {
            if (res.Equals(image))
                return image;
            if (res.IndexOf(image) > -1)
                return res;
        }
        return image;
    }

    internal static NativeImage FromBitmap(Bitmap aBitmap)
    {
        NativeImage nativeImage = new NativeImage();
        nativeImage.SetImage(LoadFromBitmap(aBitmap));
        return nativeImage;
    }

    /// <summary>
    /// Replaces the wrapped native image and reads its size
    /// </summary>
    internal void SetImage(EvreRex.IImage newImage)
    {
        if (image != null)
        {
            Marshal.ReleaseComObject(image);
            image = null;
        }

        image = newImage;
        if (newImage != null)
        {
            t imageInfo;
            image.GetImageInfo(out imageInfo);
            size = new Size((int)imageInfo.cq, (int)imageInfo.cr);
        }
        else
        {
            size = new Size(0, 0);
        }
    }

    private static EvreRex.IImagingFactory CreateFactory()
    {
        return (EvreRex.IImagingFactory)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("327ABDA7-072B-11D3-9D7B-0000F81EF32E")));
    }

    /// <summary>
    /// Load png image from a file
    /// </summary>
    private static EvreRex.IImage LoadFromFile(string aFilename)
    {
        EvreRex.IImagingFactory imagingFacotry = CreateFactory();
        EvreRex.IImage image;
        imagingFacotry.CreateImageFromFile(aFilename, out image);
        return image;
    }

    /// <summary>
    /// Load Resource png image from assembly
    /// </summary>
    private static EvreRex.IImage LoadFromResource(Assembly assembly, string resourceName)
    {
        EvreRex.IImagingFactory imagingFacotry = CreateFactory();
        EvreRex.IImage image;
        MemoryStream stream = (MemoryStream)assembly.GetManifestResourceStream(resourceName);

        byte[] buffer = stream.GetBuffer();
        imagingFacotry.CreateImageFromBuffer(buffer, (uint)stream.Length, 0, out image);
        return image;
    }

    /// <summary>
    /// Load Png image from a memory stream
    /// </summary>
    private static EvreRex.IImage LoadFromMemory(MemoryStream aStream)
    {
        EvreRex.IImagingFactory imagingFacotry = CreateFactory();
        EvreRex.IImage image;
        MemoryStream stream = aStream;
        byte[] buffer = stream.GetBuffer();
        imagingFacotry.CreateImageFromBuffer(buffer, (uint)stream.Length, 0, out image);
        return image;
    }

    /// <summary>
    /// Load a Png image from a Byte Array
    /// </summary>
    private static EvreRex.IImage LoadFromBuffer(byte[] aByteArray)
    {
        EvreRex.IImagingFactory imagingFacotry = CreateFactory();
        EvreRex.IImage image;
        imagingFacotry.CreateImageFromBuffer(aByteArray, (uint)aByteArray.Length, 0, out image);
        return image;
    }

    private static EvreRex.IImage LoadFromBitmap(Bitmap aBitmap)
    {
        EvreRex.IImagingFactory imagingFacotry = CreateFactory();
        EvreRex.IImage image;
        MemoryStream stream = new MemoryStream();
        aBitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
        byte[] buffer = stream.GetBuffer();
        imagingFacotry.CreateImageFromBuffer(buffer, (uint)stream.Length, 0, out image);
        return image;

    }

    /// <summary>
    /// Draws the native image into the given rectangle
    /// </summary>
    internal void Draw(Graphics aGr, Rectangle aDestRect)
    {
        IntPtr hdc = aGr.GetHdc();
        image.Draw(hdc, ref aDestRect, IntPtr.Zero);
        aGr.ReleaseHdc(hdc);
    }

    internal Size GetSize()
    {
        return size;
    }
}
