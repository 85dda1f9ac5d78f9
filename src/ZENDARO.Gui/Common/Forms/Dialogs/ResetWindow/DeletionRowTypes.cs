namespace ZENDARO.Gui.Common.Forms.Dialogs.ResetWindow
{
    /// <summary>
    /// Specified each of row template.
    /// </summary>
    public enum DeletionRowTypes
    {
        /// <summary>
        /// The only deletion row template.
        /// </summary>
        Standard = 0
    }
}
