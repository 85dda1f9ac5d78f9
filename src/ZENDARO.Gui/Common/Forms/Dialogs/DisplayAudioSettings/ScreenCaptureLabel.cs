/*
 * Where a screen capture label goes: header, value 0, or footer.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    public enum ScreenCaptureLabel
    { 
        Header = 0,
        Footer,
    }
}
