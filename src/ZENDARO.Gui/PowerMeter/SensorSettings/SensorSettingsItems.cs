/*
 * Sensor setting rows; MaxItem, value 5, counts them, Continue included.
 */
namespace ZENDARO.Gui.PowerMeter.SensorSettings
{
    public enum SensorSettingsItems
    { 
        Modulation = 0,
        DutyCycle,
        VideoBW,
        CCDFThreshold,
        Continue,

        MaxItem
    }
}
