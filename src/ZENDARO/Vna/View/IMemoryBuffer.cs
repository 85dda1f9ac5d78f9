/*
 * View-side memory buffer: raw real and imaginary lists, final data, validity, point count, graph
 * and response type, with Start and Stop held as strings. FinalDataConversionDelegate maps two
 * floats and a double to a FloatComplex.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.Common.Terminator;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Vna.View
{
    public interface IMemoryBuffer 
    {
        List<float> RawReal { get; set; }
        List<float> RawImag { get; set; }
        IFinalData Data { get; set; }
        bool IsDataValid { get; set; }
        String Start { get; set; }
        String Stop { get; set; }
        Int32 DataPoints { get; set; }
        GraphTypeEnum GraphType { get; set; }
        event EventHandler ResponseTypeChangedEvent;
        ResponseEnum ResponseType { get; set; }
        Func<float, float, double, FloatComplex> FinalDataConversionDelegate { get; set; }
    }
}
