/*
 * Describes a stored memory trace: raw real and imaginary samples, processed data, a validity
 * flag, sweep start, stop and point count, and its graph and response type. Clear resets it, and
 * two events announce save and clear.
 */
using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Datas;
using System;

namespace ZENDARO.Vna.App.Datas
{
    /// <summary>
    /// Contains information identifying a specific memory trace
    /// </summary>
    public interface IMemoryBuffer
    {
        List<float> RawReal { get; set; }
        
        List<float> RawImag { get; set; }

        IFinalData Data { get; set; }

        bool IsDataValid { get; set; }

        double Start { get; set; }

        double Stop { get; set; }

        int DataPoints { get; set; }

        GraphTypeEnum GraphType { get; set; }

        ResponseEnum ResponseType { get; set; }

        void Clear();

        event EventHandler MemoryBufferDataSaved;
        event EventHandler MemoryBufferDataCleared;

    }
}
