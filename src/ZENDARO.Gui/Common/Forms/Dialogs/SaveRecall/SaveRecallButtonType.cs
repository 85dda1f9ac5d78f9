/*
 * Buttons in the save and recall dialog, numbered from zero in declared order.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public enum SaveRecallButtonType
    {
        FileName,
        FileType,
        FileLocation,
        Rename,
        CreateFolder
    }
}
