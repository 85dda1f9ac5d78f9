using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.DataQueues;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    /// <summary>
    /// Non ratio meaurement data
    /// </summary>
    /// <typeparam name="T">Data type</typeparam>
    internal class NonRatioDataCollection<T>: INonRatioDataCollection<T>
    {
        /// <summary>
        /// Get data delegate
        /// </summary>
        private Func<ITracePoint, T> getDataDelegate;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tracePoints">Trace points containing the measurement data</param>
        /// <param name="getDataDelegate">Get data delegate</param>
        internal NonRatioDataCollection(List<ITracePoint> tracePoints, Func<ITracePoint, T> getDataDelegate)
        {
            // The delegate runs on each index access, so values are computed lazily and reflect
            // the current trace point contents.
            this.getDataDelegate = getDataDelegate;
            TracePoints = tracePoints;
        }

        /// <summary>
        /// Trace points containging the measurement data
        /// </summary>
        private List<ITracePoint> TracePoints { get; set; }

        /// <summary>
        /// Get ratio data for n/d
        /// </summary>
        /// <param name="pointIndex">Point index</param>
        /// <returns>Data</returns>
        public T this[int pointIndex]
        {
            // An index outside the trace point list throws the list's out-of-range exception.
            get { return getDataDelegate(TracePoints[pointIndex]); }
        }
    }
}
