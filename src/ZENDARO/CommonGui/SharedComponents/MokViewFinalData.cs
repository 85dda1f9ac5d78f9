/*
 * Trace data built from a single float or from a sequence of floats. It exposes a sync object, a
 * queue of IFinalData, real and imaginary value lists, a point count, a start and stop index,
 * points to process and a default-data flag. DataReadyEvent carries a TraceEnum, and
 * FireUpdateEvent takes a VnaGui.View ITrace.
 */
using System.Collections.Generic;
using System;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Events;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class MokViewFinalData
    {
        public MokViewFinalData(float revDataValue){}
        public MokViewFinalData(IEnumerable<float> trData){}
        public object SyncObject { get; }
        public Queue<IFinalData> FinalDataQueue { set { } }
        public event EventHandler<OneParamEventArg<TraceEnum>> DataReadyEvent;
        public void FireUpdateEvent(ZENDARO.VnaGui.View.ITrace trace) { }
        public List<float> ImagValues { set { } }
        public int NumPoints { set { } }
        public List<float> RealValues { set { } }
        public int StartIndex { set { } }
        public int StopIndex { set { } }
        public int PointsToProcess { set { } }
        public bool UsingDefaultData { set { } }
    }
}
