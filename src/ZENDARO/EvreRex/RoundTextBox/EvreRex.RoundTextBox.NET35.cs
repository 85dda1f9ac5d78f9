using System;
namespace EvreRex.RoundTextBox
{
    public enum InputType
    {
        All,
        NegativeWholeNumbers,
        PositiveWholeNumbers,
        WholeNumbers,
        DecimalOnly,
        Custom
    }
    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
    /// <summary>
    /// The side to which a drag out of the text box scrolls the text.
    /// </summary>
    public enum ScrollDirection
    {
        None,
        Right,
        Left
    }
}

/// <summary>
/// Window-procedure shape: handle, message id, two message parameters; returns the message result.
/// </summary>
internal delegate IntPtr MessageHandler(IntPtr p0, uint p1, IntPtr p2, IntPtr p3);
/// <summary>
/// Four int edges in Left, Top, Right, Bottom order.
/// </summary>
internal struct RectBounds
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
}
