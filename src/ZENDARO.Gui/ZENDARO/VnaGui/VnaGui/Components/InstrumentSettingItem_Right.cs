/*
 * Declares four instrument setting item values, numbered zero to three in declaration order.
 */
namespace ZENDARO.VnaGui.VnaGui.Components
{
    public enum InstrumentSettingItem_Right
    {
        REGIONAL_SETTING,
        DISPLAY,
        AUDIO,
        INSTRUMENT_NAME,
    }

}
