namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    /// <summary>
    /// MaxItem equals the item count, 4. Add new settings before it.
    /// </summary>
    public enum SettingTypeEnum
    { 
        Brightness = 0,
        ColorSchemes,
        ScreenshotSettings,
        Volume,

        // For counting the menu item.
        MaxItem,
    }
}
