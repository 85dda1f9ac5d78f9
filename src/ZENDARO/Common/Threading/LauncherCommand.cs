namespace ZENDARO.Common.Threading
{
    /// <summary>
    /// Custom winsock control codes
    /// </summary>
    public enum LauncherCommand
    {
        /// <summary>
        /// Control codes sent to the launcher; the numeric values are shared with it and must not
        /// change.
        /// </summary>
        NotifyWarmRestart = 0x100,
        ResetStartUpFailCounter = 0x200, //launcher
        IncrementStartUpFailCounter = 0x201, //launcher
        Heartbeat = 0x202, //launcher
        NotiyApplicationStarted = 0x203,
        PauseHeartbeatMonitor = 0x204,  //Applicaiton
        ResumeHearbeatMonitor = 0x205
    }
}
