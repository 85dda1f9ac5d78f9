/*
 * The frequency and distance names share codes 0 and 2, so they compare equal and one switch
 * cannot list both.
 */
namespace ZENDARO.VnaGui.View
{
    public enum DomainTextEnum
    {
        StartFrequency = 0,
        StopFrequency = 2,
        StartDistance = 0,
        StopDistance = 2,
        ApplicationTitle = 3,
        MeasurementTitle = 5,
        FrequencyStandard = 1
    }
}
