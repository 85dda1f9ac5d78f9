/*
 * Option sets for the month calendar's theme, gradient direction, border side and smoothing mode.
 */
namespace EvreRex.MonthCalendar
{
    public enum Theme
    {
        Default,
        Custom
    }

    public enum GradientFillDirection
    {
        TopToBottom,
        LeftToRight
    }

    public enum Border
    {
        Top,
        Left,
        Bottom,
        Right
    }

    public enum SmoothingMode
    {
        /// <summary>
        /// Each member has an explicit value, so declaration order does not matter and casting to
        /// int yields exactly these numbers, including -1.
        /// </summary>
        SmoothingModeAntiAlias = 4,
        SmoothingModeDefault = 0,
        SmoothingModeHighQuality = 2,
        SmoothingModeHighSpeed = 1,
        SmoothingModeInvalid = -1,
        SmoothingModeNone = 3
    }
}
