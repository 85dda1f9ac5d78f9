namespace ZENDARO.Gui.Common.Components
{
    /// <summary>
    /// The items of the system tool bar, as SystemItemClickedEvent reports them: the dialogs
    /// manager opens the system (logo), date and time, battery or GPS dialog for them.
    /// </summary>
    public enum SystemToolBarId
    {
        Logo = 0,
        Time = 1,
        Battery = 2,
        GPS = 3
    }
}
