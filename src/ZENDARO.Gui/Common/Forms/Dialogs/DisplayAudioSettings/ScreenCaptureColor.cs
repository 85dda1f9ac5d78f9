/*
 * Screen capture color choice; Inverted is value 0 and Standard is 1.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    public enum ScreenCaptureColor
    { 
        Inverted = 0,
        Standard,
    }
}
