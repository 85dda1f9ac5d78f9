/*
 * Holds ushort bus-type codes 1 and 2 that frmMain assigns to its bus type.
 */
namespace SonicControlPanelCE
{
    public class SONIC_BUS_TYPES
    {
        public const ushort TYPE_USB_BUS = 1;
        public const ushort TYPE_FPGA_BUS = 2;

        public SONIC_BUS_TYPES()
        {
        }
    }
}
