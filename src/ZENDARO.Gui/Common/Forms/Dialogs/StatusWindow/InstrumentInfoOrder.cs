/*
 * Instrument information rows in declared order; MaxItem, value 6, counts them.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.StatusWindow
{
    public enum InstrumentInfoOrder
    {
        Model = 0,
        Option,
        SerialNumber,
        UUID,
        HoursOnOperation,
        NumberOfPowerCycles,

        MaxItem
    }
}
