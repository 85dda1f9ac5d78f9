/*
 * Defines value types whose fields are laid out in declared order so they can cross into native
 * code. CellCoordinates is a pair of ints that appears three times inside NativeDataBlock. The
 * remaining wrappers each hold one or two IntPtr values, whose size follows the process bitness.
 */
using System;
using System.Runtime.InteropServices;

namespace EvreRex.MonthCalendarInternals;

[StructLayout(
    LayoutKind.Sequential
)]
internal struct CellCoordinates
{
    public int X;
    public int Y;
}

[
StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)
]
internal struct NativeDataBlock
{
    /// <summary>
    /// LPWStr marshals the string as a pointer to null-terminated UTF-16 text, not inline
    /// characters.
    /// </summary>
    [
    MarshalAs(UnmanagedType.LPWStr)
    ]
    public string Name;
    public int Flags;
    /// <summary>
    /// Int64 stays eight bytes on every platform, unlike the IntPtr fields.
    /// </summary>
    public Int64 Identifier;
    public CellCoordinates Origin;
    public CellCoordinates Offset;
    public CellCoordinates Extent;
    public int Width;
    public int Height;
    public Guid ClassId;
    public int Style;
    public int Status;
}

[
StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)
]
internal struct NativePair
{
    IntPtr first;
    IntPtr second;
}

[
StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)
]
internal struct NativePointer
{
    IntPtr pointer;
}

[
StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)
]
internal struct PaletteColor
{
    public EvreRex.MonthCalendar.ColorPalette palette;
    public System.Drawing.Color color;
}

[
StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)
]
internal struct NativeHandle
{
    internal IntPtr Value;
}


[
StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)
]
internal struct NativeResource
{
    IntPtr handle;
}
