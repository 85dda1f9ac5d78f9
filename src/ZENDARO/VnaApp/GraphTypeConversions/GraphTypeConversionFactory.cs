/*
 * Wires the graph conversion for one trace. A GraphTypeConversionOutput is built from the input's
 * FinalData and memory buffer, and two GraphTypeConversion instances share one post-processing
 * parameter. One converts the live raw data into the output's FinalData under the data lock. The
 * other converts the memory raw data into the memory buffer's Data under the memory lock. Both,
 * together with a GraphTypeCreator, go into a GraphTypeController stored on the output, which
 * callers get from GetGraphTypeConversionOutput.
 */
using ZENDARO.Common.Generic;
using ZENDARO.Vna.App.Datas;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Factory;
using ZENDARO.VnaApp.PostProcessings;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.GraphTypeConversions
{
    public class GraphTypeConversionFactory
    {
        public GraphTypeConversionFactory(IGraphTypeConversionInput graphTypeConversionInput, 
                                        IVnaPostProcessingParam postProcessingParam)
        {
            GraphTypeConversionOutput = new GraphTypeConversionOutput(graphTypeConversionInput.FinalData, 
                                                                        graphTypeConversionInput.MemoryBuffer);

            var graphObjectCreator = new GraphTypeCreator();

            // FinalData is taken from the output, so the conversion writes into the object the
            // output exposes to callers.
            var graphTypeConversion = new GraphTypeConversion(graphTypeConversionInput.InOutData, GraphTypeConversionOutput.FinalData,
                                                                graphTypeConversionInput.DataSyncObject, postProcessingParam);
            var memoryGraphConversion = new GraphTypeConversion(graphTypeConversionInput.MemoryRawData, GraphTypeConversionOutput.MemoryBuffer.Data,
                                                                graphTypeConversionInput.MemoryBuffSyncObject, postProcessingParam);

            // The controller receives both conversions, so one graph-type choice can drive the
            // live and memory traces together.
            var graphTypeController = new GraphTypeController(graphObjectCreator, graphTypeConversion, memoryGraphConversion);
            ((GraphTypeConversionOutput)GraphTypeConversionOutput).GraphTypeController = graphTypeController;
            ((GraphTypeConversionOutput)GraphTypeConversionOutput).GraphTypeProcessing = graphTypeConversion;
            ((GraphTypeConversionOutput)GraphTypeConversionOutput).MemoryGraphProcessing = memoryGraphConversion;
        }

        private IGraphTypeConversionOutput GraphTypeConversionOutput { get; set; }

        public IGraphTypeConversionOutput GetGraphTypeConversionOutput()
        {
            return GraphTypeConversionOutput;
        }
    }
}
