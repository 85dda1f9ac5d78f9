/*
 * Menu themes for save, recall, location, rename and folder creation.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public enum SaveRecallMenuTheme
    {
        Save,
        Recall,
        Location,
        Rename,
        CreateFolder,
    }
}
