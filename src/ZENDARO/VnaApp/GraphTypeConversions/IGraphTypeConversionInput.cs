using System.Collections.Generic;
using ZENDARO.Vna.App.Datas;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;

namespace ZENDARO.VnaApp.GraphTypeConversions {
    /// <summary>
    /// GraphTypeConversion is responsible to produce FinalOutput (String data calculation) 
    /// from raw data by conversion algorithm, therefore, it needs to know where the data is.
    /// GraphTypeConversion is just like a singleton, if we delay the fetch of the local data 
    /// reference, it is possible that we don't have to care about the order that the local data begins life.
    /// </summary>
    public interface IGraphTypeConversionInput {
        /// <summary>
        /// Data and memory buffers each have their own sync object, which must be locked while
        /// reading them.
        /// </summary>
        object DataSyncObject { get; }
        object MemoryBuffSyncObject { get; }

        IFinalData FinalData { get; }

        IMemoryBuffer MemoryBuffer {get;}

        VnaEnum.GraphTypeEnum GraphType { get; }

        /// <summary>
        /// input is fed with read-only data, so, the GraphTypeConversion can never modify 
        /// any internal state of InOutBuffer( InData ).
        /// It is possible to feed data from different sources, for example:
        /// 	* GraphType = InOut/RawData, the data comes from the raw in/out data register from DSP
        /// 	* GraphType = Calibration 1 port, the data comes from memory after memory is calculated
        /// 	* GraphType = Calibration 2 port, the data comes from memory after memory is calculated
        /// 	* GraphType = Correction 1 port, the data comes from memory after memory is calculated
        /// 	* GraphType = Correction 2 port, the data comes from memory after memory is calculated
        /// 	* .....
        /// 	* The concentrated data source is ApplicationData.TracePoints, but, we also have to expose data source as needed.
        /// </summary>
        IList<FloatComplex> InOutData { get; }
        /// <summary>
        /// Raw memory data paired with MemoryBuffer. It is read-only, like InOutData.
        /// </summary>
        IList<FloatComplex> MemoryRawData { get; }
    }
}
