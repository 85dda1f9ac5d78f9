using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;
using System.Reflection;

namespace EvreRex.Native052;

/// <summary>
/// Wrapper around an image loaded by System.Drawing
/// </summary>
internal sealed class NativeImage : IDisposable
{
    private Image image;
    private Size size;

    public NativeImage()
    {
    }

    public void Dispose()
    {
        if (image != null)
        {
            image.Dispose();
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
    internal void SetImage(Image newImage)
    {
        if (image != null)
        {
            image.Dispose();
            image = null;
        }

        image = newImage;
        if (newImage != null)
        {
            size = image.Size;
        }
        else
        {
            size = new Size(0, 0);
        }
    }

    /// <summary>
    /// Load png image from a file
    /// </summary>
    private static Image LoadFromFile(string aFilename)
    {
        return Image.FromFile(aFilename);
    }

    /// <summary>
    /// Load Resource png image from assembly
    /// </summary>
    private static Image LoadFromResource(Assembly assembly, string resourceName)
    {
        Stream stream = assembly.GetManifestResourceStream(resourceName);
        return Image.FromStream(stream);
    }

    /// <summary>
    /// Load Png image from a memory stream
    /// </summary>
    private static Image LoadFromMemory(MemoryStream aStream)
    {
        MemoryStream stream = aStream;
        return Image.FromStream(stream);
    }

    /// <summary>
    /// Load a Png image from a Byte Array
    /// </summary>
    private static Image LoadFromBuffer(byte[] aByteArray)
    {
        return Image.FromStream(new MemoryStream(aByteArray));
    }

    private static Image LoadFromBitmap(Bitmap aBitmap)
    {
        MemoryStream stream = new MemoryStream();
        aBitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
        return Image.FromStream(stream);

    }

    /// <summary>
    /// Draws the native image into the given rectangle
    /// </summary>
    internal void Draw(Graphics aGr, Rectangle aDestRect)
    {
        aGr.DrawImage(image, aDestRect);
    }

    internal Size GetSize()
    {
        return size;
    }
}
