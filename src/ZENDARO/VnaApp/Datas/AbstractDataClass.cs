/*
 * Base for processed trace data kept as three parallel float lists: real, imaginary and
 * conjugate-square, picked by key through the indexer. Subclasses build the lists and resize them
 * in SetNumPoints. The NumPoints setter calls SetNumPoints under SyncObject and then marks the
 * data as default. SetStartStop records the index range under the same lock. Two private events
 * are exposed only through explicit IFinalData implementations and raised by FireDataReadyEvent
 * and FireDataReadyForViewEvent with the list and range.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.Events;

namespace ZENDARO.VnaApp.Datas
{
    internal abstract class AbstractDataClass:IIFinalData
    {
        private readonly object _syncObject = new object();
        /// <summary>
        /// Starting point count, read by a subclass constructor to size its lists before NumPoints
        /// is ever set.
        /// </summary>
        private int _numPts = 257;

        /// <summary>
        /// Runs before any subclass constructor body, so these defaults are in place when the
        /// subclass fills its lists.
        /// </summary>
        internal AbstractDataClass()
        {
            DefaultReal = -20;
            DefaultImag = 0;
            DefaultConjugateSquare = 1;
            PointsToProcess = 21;
        }

        public VnaEnum.TraceBuffEnum BuffId { get; internal set; }
        /// <summary>
        /// Fixed at 3, the number of distinct lists the indexer can return.
        /// </summary>
        public int Count { get { return 3; } }
        public List<float> ConjugateSquare { get; internal set; }
        public List<float> RealValues { get; internal set; }
        public List<float> ImagValues { get; internal set; }

        public int NumPoints
        {
            get { return _numPts; }

            set
            {
                lock (SyncObject)
                {
                    // An unchanged count returns early, so the lists keep their values and
                    // UsingDefaultData is not touched.
                    if (_numPts == value)
                    {
                        return;
                    }

                    _numPts = value;
                    SetNumPoints(value);
                    // Marks the contents as coming from a resize; GraphTypeConversion sets it back
                    // to false when it processes data.
                    UsingDefaultData = true;
                }
            }
        }

        private event EventHandler<TraceDataEventArgs> DataReadyEvent;

        public int PointsToProcess { get; set; }
        
        public float DefaultReal { get; set; }
        public float DefaultImag { get; set; }
        public float DefaultConjugateSquare { get; set; }

        public bool UsingDefaultData { get; set; }

        protected abstract void SetNumPoints(int points);

        public abstract object Clone();

        public List<float> this[VnaEnum.FinalDataEnum key]
        {
            get
            {
                // Any key other than the three handled below falls back to RealValues.
                var values = RealValues;

                switch (key)
                {
                    case VnaEnum.FinalDataEnum.Asquareb:
                        values = ConjugateSquare;
                        break;
                    case VnaEnum.FinalDataEnum.ImagB:
                        values = ImagValues;
                        break;
                    case VnaEnum.FinalDataEnum.RealB:
                        values = RealValues;
                        break;
                }

                return values;
            }
        }

        public int StartIndex { get; set; }
        public int StopIndex { get; set; }
        public object SyncObject { get { return _syncObject; } }

        public void FireDataReadyEvent(List<float> traceData, int start, int stop)
        {
            // With no subscriber the call does nothing.
            if (DataReadyEvent != null)
            {
                DataReadyEvent(this, new TraceDataEventArgs(traceData, start, stop));
            }
        }

        public void FireDataReadyForViewEvent(List<float> traceData, int start, int stop)
        {
            if (DataReadyForViewEvent != null)
            {
                DataReadyForViewEvent(this, new TraceDataEventArgs(traceData, start, stop));
            }
        }

        public void SetStartStop(int start, int stop)
        {
            lock (SyncObject)
            {
                StartIndex = start;
                StopIndex = stop;
            }
        }

        /// <summary>
        /// The event will occur when the raw data has completed post-processing
        /// </summary>
        private event EventHandler<TraceDataEventArgs> DataReadyForViewEvent;

        /// <summary>
        /// Explicit implementation: handlers attach only through an IFinalData reference, while
        /// raising stays with the two Fire methods.
        /// </summary>
        event EventHandler<TraceDataEventArgs> IFinalData.DataReadyForView
        {
            add { DataReadyForViewEvent += value; }
            remove { DataReadyForViewEvent -= value; }
        }

        event EventHandler<TraceDataEventArgs> IFinalData.DataReady
        {
            add { DataReadyEvent += value; }
            remove { DataReadyEvent -= value; }
        }
    }
}
