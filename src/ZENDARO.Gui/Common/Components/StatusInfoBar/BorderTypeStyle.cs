/*
 * Border styles for status info items: none, full border or line.
 */
namespace ZENDARO.Gui.Common.Components.StatusInfoBar
{
    public enum BorderTypeStyle
    {
        None = 0,
        Full,
        Line,
    }
}
