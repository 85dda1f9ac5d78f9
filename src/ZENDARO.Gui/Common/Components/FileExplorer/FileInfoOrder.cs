/*
 * Numbers the file information fields from zero: name, type, size, then modified.
 */
namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public enum FileInfoOrder
    {
        Name = 0,
        Type,
        Size,
        Modified
    }
}
