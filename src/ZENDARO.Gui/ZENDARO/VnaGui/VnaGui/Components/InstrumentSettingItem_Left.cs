/*
 * Declares five instrument setting item values, numbered zero to four in declaration order.
 */
namespace ZENDARO.VnaGui.VnaGui.Components
{
    public enum InstrumentSettingItem_Left
    {
        TEMPERATURE,
        POWER,
        GPS,
        ETHERNET,
        DATE_TIME,
    }
}
