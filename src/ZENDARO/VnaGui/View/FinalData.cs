/*
 * Carries one trace's final real and imaginary values and lets a consumer thread wait for them to
 * be refreshed. FireUpdateEvent notifies subscribers with the trace number and then signals an
 * auto-reset event that WaitFinalDataUpdate blocks on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENDARO.Common.Events;
using ZENDARO.Core.View;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    class FinalData : IFinalData
    {
        #region IFinalData implementation
        private object syncObject = new object();

        public int NumPoints { get; set; }

        public List<float> ImagValues { get; set; }

        public List<float> RealValues { get; set; }

        public int StartIndex { get; set; }

        public int StopIndex { get; set; }

        public int PointsToProcess { get; set; }

        public bool UsingDefaultData { get; set; }

        public object SyncObject
        {
            get { return syncObject; }
        }

        private Queue<IFinalData> _finalDataQueue = new Queue<IFinalData>();
        public Queue<IFinalData> FinalDataQueue
        {
            get
            {
                return _finalDataQueue;
            }
            set
            {
                _finalDataQueue = value;
            }
        }

        public void FireUpdateEvent(ITrace trace)
        {
            if (DataReadyEvent != null)
            {
                DataReadyEvent(this, new OneParamEventArg<TraceEnum>(trace.TraceNumber));
            }

            // Auto-reset means one waiter is released and the signal clears; if nobody is waiting,
            // it stays set and the next wait returns at once.
            _dataReadyEvent.Set();
        }


        /// <summary>
        /// timeOut is in milliseconds, and -1 waits forever; the result is false if no update
        /// arrived in time.
        /// </summary>
        public bool WaitFinalDataUpdate(int timeOut)
        {
            bool waitForSignal = _dataReadyEvent.WaitOne(timeOut, false);

            return waitForSignal;
        }

        public event EventHandler<OneParamEventArg<TraceEnum>> DataReadyEvent;

        private AutoResetEvent _dataReadyEvent = new AutoResetEvent(false);

        #endregion
    }
}
