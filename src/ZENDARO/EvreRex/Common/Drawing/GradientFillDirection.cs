/*
 * Names the directions a gradient can run; several names share one value.
 */
namespace EvreRex.Common.Drawing
{
    public enum GradientFillDirection
    {
        TopToBottom,
        LeftToRight,
        None,
        Vertical = TopToBottom,
        FillVertical = TopToBottom,
        Horizontal = LeftToRight
    }
}
