/*
 * Exposes the InstaCal module and power calibration as read-only properties.
 */
using ZENDARO.Core.Ham;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    public interface IVnaControl
    {
        IInstaCalModule InstaCal{ get; }
        IPowerCal PowerCal{ get; }
    }
}
