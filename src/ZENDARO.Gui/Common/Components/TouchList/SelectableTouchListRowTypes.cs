// The selectable touch list with left justified view mode
namespace ZENDARO.Gui.Common.Components.TouchList
{
    /// <summary>
    /// Normal = 0 is the default row, and Title is 1.
    /// </summary>
    public enum SelectableTouchListRowTypes
    {
        Normal = 0,
        Title,
    }
}
