namespace ZENDARO.Gui
{
    /// <summary>
    /// Image indexes of the system tool bar's tools that the main window handles itself (the
    /// tool bar reports the selected tool's image index): the blank tool, the preset tool (the
    /// start key) and the full-screen tool (the screen mode). The other indexes are the dialog
    /// manager's.
    /// </summary>
    public enum ToolBarConstants
    {
        Favorites = 0,
        Start = 1,
        Minimize = 3
    }
}
