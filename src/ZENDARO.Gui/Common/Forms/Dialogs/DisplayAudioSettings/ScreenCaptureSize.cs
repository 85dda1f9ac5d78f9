/*
 * Screen capture extent: graph only, value 0, or the full screen.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    public enum ScreenCaptureSize
    { 
        Graph = 0,
        Full,
    }
}
