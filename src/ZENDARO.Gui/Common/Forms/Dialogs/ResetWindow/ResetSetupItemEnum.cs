namespace ZENDARO.Gui.Common.Forms.Dialogs.ResetWindow
{
    /// <summary>
    /// MaxItem is 4, the number of reset actions, and stays the count only while it is the last
    /// member.
    /// </summary>
    public enum ResetSetupItemEnum
    { 
        FactoryReset = 0,
        DeleteUserFiles,
        DeleteCustomFiles,
        MasterReset,

        // Add new item below this item
        MaxItem,
    }
}
