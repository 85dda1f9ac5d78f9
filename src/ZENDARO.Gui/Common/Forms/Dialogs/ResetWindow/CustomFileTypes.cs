namespace ZENDARO.Gui.Common.Forms.Dialogs.ResetWindow
{
    /// <summary>
    /// The custom files the reset window can restore to their defaults; the values are the ids
    /// of the rows it lists.
    /// </summary>
    public enum CustomFileTypes
    {
        KeyboardEZ = 0,
        MenuShortCut = 1,
        CableList = 2,
        WaveguideList = 3
    }
}
