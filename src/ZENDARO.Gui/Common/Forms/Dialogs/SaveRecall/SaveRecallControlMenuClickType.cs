/*
 * Control menu clicks: file name, file type or file location, numbered from zero.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public enum SaveRecallControlMenuClickType
    {
        Filename = 0,
        FileType,
        FileLocation
    }
}
