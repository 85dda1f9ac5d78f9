namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    /// <summary>
    /// Save = 0 is the default theme, and EasyTestTool is 3.
    /// </summary>
    public enum FileHandleThemeEnum
    {
        Save = 0,
        Recall,
        FileManagement,

        // This mode is used for EasyTestTool only
        EasyTestTool,
    }
}
