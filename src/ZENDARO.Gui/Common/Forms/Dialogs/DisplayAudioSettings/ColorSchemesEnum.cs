/*
 * Display color scheme choices: standard, daytime or nighttime, numbered from zero.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    public enum ColorSchemesEnum
    {
        Standard = 0,
        Daytime,
        Nighttime,
    }
}
