/*
 * Sort direction passed to SortColumn: ascending, descending, or the third value None.
 */
namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public enum SortOrder
    {
        Ascending = 0,
        Descending,
        None
    }
}
