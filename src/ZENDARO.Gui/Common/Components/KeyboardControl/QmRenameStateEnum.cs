/*
 * States for renaming: Inactive, RenameInitiate and Rename, numbered from zero.
 */
namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
    public enum QmRenameStateEnum
    {
        Inactive = 0,
        RenameInitiate,
        Rename,
    }
}
