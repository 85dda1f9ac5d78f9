/*
 * Plain data holders: four color channel bytes, a handle wrapper, and a color tagged with an
 * integer index.
 */
using System.Drawing;
using System;

namespace EvreRex.ComboBoxInternals;

internal struct RgbaBytes
{
    public byte Red;
    public byte Green;
    public byte Blue;
    public byte Alpha;

    public RgbaBytes(byte red, byte green, byte blue, byte alpha)
    {
        this.Red = red;
        this.Green = green;
        this.Blue = blue;
        this.Alpha = alpha;
    }
}

internal struct HandleWrapper
{
    private IntPtr handle;

    /// <summary>
    /// Lets a HandleWrapper be passed directly wherever an IntPtr is expected, without an explicit
    /// cast.
    /// </summary>
    public static implicit operator IntPtr(HandleWrapper wrapper)
    {
        return wrapper.handle;
    }
}

internal sealed class IndexedColor
{
    public int Index;
    public Color Color;

    public IndexedColor(int index, Color color)
    {
        this.Index = index;
        this.Color = color;
    }
}
