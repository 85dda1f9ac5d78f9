using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.Datas {
    /// <summary>
    /// Complex sample buffer that post-processing clients use without knowing about traces. Lock
    /// SyncObject while reading or writing Data.
    /// </summary>
    public interface IDataBuffer {
        ///
        /// All memory buffer will interface from here only, client 
        /// like post processing of SDB or other client, don't know 
        /// anything about trace
        List<FloatComplex> Data { get; }

        object SyncObject { get; }
    }
}
