/*
 * Keys that Constants.CustomFileNames maps to the file names of custom files.
 */
namespace ZENDARO.Common.Utilities
{
    public enum FileNameEnum
    {
        KeyboardSettings,
        CableList,
        ShortcutInfo,
        WaveguideList,
        KeyboardSettingsKorean,
        UserCalKits
    }
}
