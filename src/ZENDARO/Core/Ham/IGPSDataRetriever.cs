/*
 * Gives a GPS snapshot as IGPSInfo on each call.
 */
using ZENDARO.Core.Interfaces.Common.Events;

namespace ZENDARO.Core.Ham
{
    public interface IGPSDataRetriever
    {
        IGPSInfo GetGPSInfo();
    }
}
