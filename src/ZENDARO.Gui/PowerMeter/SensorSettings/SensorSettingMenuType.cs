/*
 * Sensor setting menus: edit, modulation and VideoBW, numbered from zero.
 */
namespace ZENDARO.Gui.PowerMeter.SensorSettings
{
    public enum SensorSettingMenuType
    {
        Edit = 0,
        Modulation,
        VideoBW,
    }
}
