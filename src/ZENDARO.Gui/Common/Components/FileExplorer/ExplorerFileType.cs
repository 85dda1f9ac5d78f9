/*
 * Classifies file explorer entries as folder, measurement, setup or image, numbered from zero.
 */
namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public enum ExplorerFileType
    {
        Folder = 0,
        Measurement,
        Setup,
        Image,
    }
}
