/*
 * Bundles what markers read: the sweep context, the marker view of each trace, and the
 * readout-style conversion delegates.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Markers
{
    internal class MarkerInput : IMarkerInput
    {
        #region Constructors

        internal MarkerInput(ISweepContext sweepContext, List<IMarkerTraceInput> traceInputs,
                                Dictionary<MarkerReadoutStyle, Func<float, float, FloatComplex>> markerConversionDelegates)
        {
            SweepContext = sweepContext;
            // The trace list is wrapped in an ObjectCollection, while the delegate dictionary is
            // kept as the same reference the caller passed, so later changes to it show through
            // here.
            Traces = new ObjectCollection<IMarkerTraceInput>(traceInputs);
            MarkerConversionDelegates = markerConversionDelegates;
        }

        #endregion

        #region Public Properties

        public ISweepContext SweepContext { get; private set; }

        public IObjectCollection<IMarkerTraceInput> Traces { get; private set; }

        public Dictionary<MarkerReadoutStyle, Func<float, float, FloatComplex>> MarkerConversionDelegates { get; private set; }

        #endregion
    }
}
