/*
 * Success is an alias of Ok, so both equal zero and compare equal.
 */
namespace ZENDARO.Gui.Util
{
    public enum FirmwareUpdateState
    {
        Ok = 0,
        Cancel,
        Retry,
        Success = Ok,
    }
}
