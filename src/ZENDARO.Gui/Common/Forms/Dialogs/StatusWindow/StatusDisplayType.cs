/*
 * Status window pages; MaxItem, value 4, counts the four pages.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.StatusWindow
{
    public enum StatusDisplayType
    {
        Instrument = 0,
        Hardware,
        Sofware,
        Connectivity,

        MaxItem
    }
}
