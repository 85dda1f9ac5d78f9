/*
 * Gives read-only USB identity strings: product, serial number and vendor.
 */
namespace ZENDARO.SysServices.Remote
{
    public interface IUSBConfiguration
    {
        string Product { get; }

        string SerialNum { get; }

        string Vendor { get; }
    }
}
