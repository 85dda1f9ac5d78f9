/*
 * Converts a range of raw complex points into a processed trace, using the conversion delegate of
 * the graph type assigned through GraphObject. PerformProcessing takes its range from
 * StartProcessIndex and StopProcessIndex and converts each point under the shared data lock. It
 * unwraps phase against the previous converted point when the graph type asks, replaces non-finite
 * results and writes the real and imaginary parts into the FinalData lists.
 * BroadcastFinalDataEvent then records the range and raises the data-ready events. When the range
 * ends on the last point it may report an average cable loss and, for the channel's last trace,
 * count the sweep and log replaced values.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.PostProcessings;
using static ZENDARO.VnaApp.VnaEnum;
using Math = System.Math;

namespace ZENDARO.VnaApp.GraphTypeConversions
{
    internal class GraphTypeConversion : PostProcessingControl, IGraphTypeConversion
    {
        private readonly object _dataSyncObject;
        private IGraphType _graphObject;
        /// <summary>
        /// The bad-value counters carry over from one broadcast to the next and are reset only when
        /// a sweep ends on the last trace of a channel.
        /// </summary>
        private int _badDataCount;
        private int _badDataStartIndex;
        private int _badDataStopIndex;
        private float _badVal;
        /// <summary>
        /// Holds the last converted phase before unwrapping, so each difference is taken between
        /// wrapped readings.
        /// </summary>
        private float _previousVal;

        public GraphTypeConversion(IList<FloatComplex> rawData, IFinalData finalData, 
                                    object dataSyncObject, IVnaPostProcessingParam postProcessingParam)
            : base(postProcessingParam, true)
        {
            RawData = rawData;
            FinalData = finalData;
            _dataSyncObject = dataSyncObject;
        }

        public IGraphType GraphObject
        {
            private get
            {
                return _graphObject;
            }

            set
            {
                // GraphObject must be set before PerformProcessing, because the delegate is taken
                // from it here; a null value throws on this line.
                ConversionDelegate = value.ValueConversionDelegate;
                _graphObject = value;
            }
        }

        private Func<float, float, FloatComplex> ConversionDelegate { get; set; }
        
        internal IFinalData FinalData { get; set; }
        private IList<FloatComplex> RawData { get; set; }

        private bool CheckIfNaNOrInfinity(float data)
        {
            return float.IsNaN(data) || float.IsInfinity(data);
        }

        private void HandleNaNOrInfinity(IList<float> data, int index)
        {
            _badDataCount++;
            _badVal = data[index];

            //use the previous value
            data[index] = (index >= 1) ? data[index - 1] : data[index + 1];

            // Only the first bad index since the last reset sets the start; the stop index and
            // logged value follow the latest one.
            if (_badDataCount == 1)
            {
                _badDataStartIndex = index;
            }
            _badDataStopIndex = index;
        }

        public override void PerformProcessing()
        {
            FinalData.UsingDefaultData = false;
            var realData = FinalData[FinalDataEnum.RealB];
            var imagData = FinalData[FinalDataEnum.ImagB];

            var start = StartProcessIndex;
            var stop = StopProcessIndex;

            try
            {
                // A range past the end of the raw data skips the pass without writing or
                // broadcasting.
                if (stop > (RawData.Count - 1)) return;

                lock (_dataSyncObject)
                {
                    for (var i = start; i <= stop; i++)
                    {
                        var converted = ConversionDelegate.Invoke(RawData[i].Real, RawData[i].Imag);
                        if (GraphObject.UnwrapPhaseDelegate != null)
                        {
                            // Index 0 only seeds the previous phase; its converted value is
                            // written unchanged.
                            if (i == 0)
                            {
                                _previousVal = converted.Real;
                            }
                            else
                            {
                                var curPhase = converted.Real;
                                // Unwrapping builds on the stored output realData[i - 1], so a
                                // range starting above 0 continues from what an earlier pass
                                // wrote.
                                converted = (FloatComplex)GraphObject.UnwrapPhaseDelegate(curPhase, _previousVal, realData[i - 1]);
                                _previousVal = curPhase;
                            }
                        }

                        realData[i] = converted.Real;
                        imagData[i] = converted.Imag;

                        // A non-finite real part is written again and, if it is still not finite,
                        // replaced from a neighbour; the imaginary part keeps its converted value.
                        if (CheckIfNaNOrInfinity(realData[i]))
                        {
                            realData[i] = converted.Real;
                            imagData[i] = converted.Imag;

                            if (CheckIfNaNOrInfinity(realData[i]))
                            {
                                HandleNaNOrInfinity(realData, i);
                            }
                        }
                    }
                }

                // Runs outside the data lock; an exception anywhere in the pass is logged and the
                // broadcast is skipped.
                BroadcastFinalDataEvent(start, stop);
            }
            catch (System.Exception e)
            {
                MessageCenter.Instance.LogDebugMessage(this, e);
            }
        }

        public void BroadcastFinalDataEvent(int start, int stop)
        {
            FinalData.StartIndex = start;
            FinalData.StopIndex = stop;

            var maxCount = FinalData.RealValues.Count - 1;

            // End-of-sweep work runs only when the range reaches the last index, e.g. stop 200
            // with 201 points.
            if (stop == maxCount && GraphObject.EndOfSweepConversionDelegate != null)
            {
                var averageLoss = GraphObject.EndOfSweepConversionDelegate(FinalData.RealValues);
                AverageCableLossUpdateEvent.Fire(this, averageLoss);
            }

            ((IIFinalData)FinalData).FireDataReadyEvent(FinalData.RealValues, start, stop);
            ((IIFinalData)FinalData).FireDataReadyForViewEvent(FinalData.RealValues, start, stop);

            // The sweep counter advances once per completed sweep, and only for the channel's last
            // trace.
            if (stop == maxCount && ((IVnaPostProcessingParam)ProcessingParams).IsLastTraceOfChannel)
            {
                ((IVnaPostProcessingParam)ProcessingParams).FinalDataSweepCount += 1;
                if(_badDataCount > 0)
                {
                    MessageCenter.Instance.LogDebugMessage(this, "Data at index (" + _badDataStartIndex + "-" + _badDataStopIndex + ") = " + _badVal);
                    _badDataCount = 0;
                }
            }
        }

        public event EventHandler<OneParamEventArg<float>> AverageCableLossUpdateEvent;
    }
}
