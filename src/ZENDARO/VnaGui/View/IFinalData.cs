/*
 * Declares the processed data of one trace. It holds real and imaginary values as float lists, a
 * point count, start and stop indexes, points left to process, a default-data flag and a queue of
 * further IFinalData. SyncObject, FireUpdateEvent and WaitFinalDataUpdate coordinate access to the
 * data.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaGui.View
{
    public interface IFinalData
    {
        Queue<IFinalData> FinalDataQueue { get; set; }
        List<float> ImagValues { get; set; }
        int NumPoints { get; set; }
        List<float> RealValues { get; set; }
        int StartIndex { get; set; }
        int StopIndex { get; set; }
        int PointsToProcess { get; set; }
        bool UsingDefaultData { get; set; }
        /// <summary>
        /// Get-only, so every caller that locks on it shares the same object.
        /// </summary>
        object SyncObject { get; }
        
        void FireUpdateEvent(ITrace trace);
        /// <summary>
        /// Takes the time-out as an int and returns a bool. The unit is not fixed here.
        /// </summary>
        bool WaitFinalDataUpdate(int timeOut);

        event EventHandler<OneParamEventArg<TraceEnum>> DataReadyEvent;
    }
}
