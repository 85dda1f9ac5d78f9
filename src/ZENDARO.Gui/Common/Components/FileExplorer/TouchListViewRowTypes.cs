/*
 * Row template kinds for the touch list view: Normal, value 0, and Standard.
 */
namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public enum TouchListViewRowTypes
    {
        Normal = 0,
        Standard,
    }
}
