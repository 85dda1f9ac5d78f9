/*
 * Holds a settable list of complex points with a point count, start and stop indices, and a
 * synchronization object.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.Datas {
    public interface IRatioData {
        List<FloatComplex> DataBuffer { get; set; }
        int NumPoints { get; set; }
        int StartIndex { get; set; }
        int StopIndex { get; set; }
        object SyncObject { get; }
    }
}
