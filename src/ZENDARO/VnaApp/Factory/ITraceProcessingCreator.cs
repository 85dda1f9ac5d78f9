/*
 * Exposes only a read-only graph type controller.
 */
using ZENDARO.VnaApp.GraphTypeConversions;

namespace ZENDARO.VnaApp.Factory
{
    public interface ITraceProcessingCreator
    {
        IGraphTypeController GraphTypeController { get; }
    }
}
