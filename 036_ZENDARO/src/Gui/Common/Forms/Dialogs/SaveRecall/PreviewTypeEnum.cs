namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    /// <summary>
    /// Measurement = 0 is the default preview.
    /// </summary>
    public enum PreviewTypeEnum
    {
        Measurement = 0,
        Screen,
        /// <summary>
        /// A preview before saving: Enter confirms the save.
        /// </summary>
        Save,
    }
}
