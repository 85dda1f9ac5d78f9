/*
 * Internal window modes, with only the values VNA and PWR.
 */
namespace ZENDARO.CommonGui.DisplayControl
{
    internal enum WindowMode
    {
        VNA,
        PWR,
    }
}
