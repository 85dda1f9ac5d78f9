/*
 * Holds the objects the factory wires together, and every property is a plain settable
 * auto-property with no checks or notifications, so readers see exactly what was last assigned.
 */
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Datas;
using ZENDARO.Vna.App.Datas;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.GraphTypeConversions
{
    /// <summary>
    /// Holder for the factory's results, with controller and processing objects assigned after
    /// construction.
    /// </summary>
    internal class GraphTypeConversionOutput : IGraphTypeConversionOutput
    {
        #region Constructor(s)

        internal GraphTypeConversionOutput(IFinalData finalData, IMemoryBuffer memoryBuffer)
        {
            FinalData = finalData;
            MemoryBuffer = memoryBuffer;
        }

        #endregion

        #region Public Functions/Properties

        public IFinalData FinalData { get; set; }
        public IMemoryBuffer MemoryBuffer { get; set; }
        /// <summary>
        /// These three stay null until assigned, because the constructor sets only FinalData and
        /// MemoryBuffer.
        /// </summary>
        public IGraphTypeController GraphTypeController { get; set; }
        public IPostProcessingControl GraphTypeProcessing { get; set; }
        public IPostProcessingControl MemoryGraphProcessing { get; set; }
        #endregion
    }
}
