/*
 * Lists the icon kinds for explorer entries, with separate mount and USB icons.
 */
namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public enum FileTypeIcons
    {
        Folder,
        Mount,
        File,
        USB,
        Setup,
        Image,
    }
}
