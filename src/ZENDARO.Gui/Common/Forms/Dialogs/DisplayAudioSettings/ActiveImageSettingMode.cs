/*
 * Which image setting is being edited: none, capture type, color type or info type.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    public enum ActiveImageSettingMode
    {
        None = 0,
        CaptureType,
        ColorType,
        InfoType,
    }
}
