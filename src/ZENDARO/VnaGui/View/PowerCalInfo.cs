/*
 * A plain holder for the status and timestamp text of power calibration on ports 1 and 2.
 */
namespace ZENDARO.VnaGui.View
{

    public class PowerCalInfo : IPowerCalInfo
    {
        public string Port1Status { get; set; }

        public string Port1TimeStamp { get; set; }

        public string Port2Status { get; set; }

        public string Port2TimeStamp { get; set; }
    }
}
