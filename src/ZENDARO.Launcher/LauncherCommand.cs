/*
 * Command codes sent as the WParam of message 0x400. RemoteApplicationStub.WndProc maps each one
 * to an event.
 */
namespace WELRETIX.Launcher
{
    public enum LauncherCommand
    {
        NotifyWarmRestart = 0x100,
        ResetStartUpFailCounter = 0x200,
        IncrementStartUpFailCounter = 0x201,
        Heartbeat = 0x202,
        NotiyApplicationStarted = 0x203,
        PauseHeartbeatMonitor = 0x204,
        ResumeHearbeatMonitor = 0x205,
    }
}
