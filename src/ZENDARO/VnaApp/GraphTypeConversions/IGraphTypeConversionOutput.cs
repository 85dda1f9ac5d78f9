using ZENDARO.Core.PostProcessings;
using ZENDARO.Vna.App.Datas;
using ZENDARO.VnaApp.Datas;

namespace ZENDARO.VnaApp.GraphTypeConversions {
    /// <summary>
    /// The contract with GraphTypeConversion to determine where we going to publish the processed data,
    /// we expose a FinalData Object : where the graph type conversion event will router the refence to
    /// so that Trace Client can access
    /// </summary>
    public interface IGraphTypeConversionOutput { 
        /// <summary>
        /// Where the converted results are published, with post-processing controls for the live
        /// graph and the memory graph.
        /// </summary>
        IFinalData FinalData { get; }
        IMemoryBuffer MemoryBuffer { get; }

        IGraphTypeController GraphTypeController {get;}

        IPostProcessingControl GraphTypeProcessing { get; }
        IPostProcessingControl MemoryGraphProcessing { get; }
    }
}
