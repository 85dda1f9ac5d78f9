namespace ZENDARO.Gui.Common.Forms.Dialogs.DateAndTimeEditor
{
    /// <summary>
    /// Specify the editor type.
    /// </summary>
    public enum DateTimeEditorMode
    {
        /// <summary>
        /// Calender is implicitly 0, so a default value selects it.
        /// </summary>
        Calender,
        TimeZone
    }
}
