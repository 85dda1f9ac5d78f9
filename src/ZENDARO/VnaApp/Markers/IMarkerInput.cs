/*
 * Bundles what markers read: a sweep context, a collection of marker trace inputs, and complex
 * conversion delegates keyed by readout style, each taking two floats.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.GraphTypeConversions;
using ZENDARO.VnaApp.Sweeps;

namespace ZENDARO.VnaApp.Markers {
    public interface IMarkerInput {
        ISweepContext SweepContext { get; }
        IObjectCollection<IMarkerTraceInput> Traces { get;}
        Dictionary<VnaEnum.MarkerReadoutStyle, Func<float, float, FloatComplex>> MarkerConversionDelegates{get;}
    }
}
