/*
 * VIP table rows: a header, value 0, then Core, Cladding, Adhesive and Contact.
 */
namespace ZENDARO.Gui.VIP.VIPDisplay
{
    public enum VIPTableRowTypes
    {
        Header = 0,
        Core,
        Cladding,
        Adhesive,
        Contact,
    }
}
