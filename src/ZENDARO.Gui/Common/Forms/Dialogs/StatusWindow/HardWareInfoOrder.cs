/*
 * Rows of hardware information in the status window, in declared order; MaxItem, value 9, equals
 * the number of entries above it.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.StatusWindow
{
    public enum HardWareInfoOrder
    {
        MbTemperature = 0,
        OptionBoardTemperature,
        Battery,
        Voltage,
        MbId,
        KeypadId,
        OptionId,
        MbSerialNumber,
        OptionBoardSerialNumber,

        // Add new items below this item
        MaxItem,
    }
}
