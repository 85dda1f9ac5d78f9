/*
 * Keeps a list of trace points for each port, plus a buffer list of the same length, both sized to
 * the current point count. Setting NumPoints calls Init under the lock that DataSyncObject
 * exposes, and Init grows or shrinks every list to the new count. The constructor also builds one
 * DSP parameter entry per port. Ports are walked from Port1 up to the value whose integer equals
 * the port count.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Extensions;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.DataQueues {
    internal class ApplicationData : IApplicationData {
        uint _numPoints;
        readonly uint _numPorts;
        readonly object _syncLock = new object ();
        PortNumberEnum _refChannel;

        Dictionary<PortNumberEnum, List<ITracePoint>> _tracePoints;

        public Dictionary<PortNumberEnum, List<ITracePoint>> TracePoints {
            get { return _tracePoints; }
            set { _tracePoints = value; }
        }

        public Dictionary<PortNumberEnum, List<ITracePoint>> TracePointBuffer { get; set; }

        public object DataSyncObject {
            get { return _syncLock; }
        }

        public IDSPParamsList DspParams { get; set; }

        public uint NumPoints {
            get {
                uint numPoints;

                lock (_syncLock) {
                    numPoints = _numPoints;
                }

                return numPoints;
            }
            set {
                lock (_syncLock) {
                    // Resizing inside the lock makes NumPoints reads wait until a resize finishes;
                    // the constructor calls Init without the lock.
                    Init (value);
                }
            }
        }

        public PortNumberEnum RefChannel {
            get { return _refChannel; }
            set { _refChannel = value; }
        }

        public ApplicationData (uint numPoints, uint numPorts) {
            _numPorts = numPorts;
            Init (numPoints);
            var dspParamsList = new System.Collections.Generic.List<IDspParam> ((int)numPorts);
            for (var i = 0; i < numPorts; i++) {
                dspParamsList.Add (new DspParam ());
            }

            DspParams = new DSPParamsList (dspParamsList);
        }

        private void AddTracePoints(uint numPoints)
        {
            var tracePoint = new TracePoint();
            // The shortfall is measured on Port1 and applied to every port, so all lists are
            // expected to have Port1's length. Growing from 4 to 10 adds 6 to each list.
            var amountToAdd = (int)numPoints - _tracePoints[PortNumberEnum.Port1].Count;

            for (var i = PortNumberEnum.Port1; (int)i <= (int)_numPorts; i++)
            {
                var tp = _tracePoints[i];
                var tpb = TracePointBuffer[i];

                for (var j = 0; j < amountToAdd; j++)
                {
                    // Every new slot in both lists refers to the one TracePoint created above, not
                    // to a new object per slot.
                    tp.Add(tracePoint);
                    tpb.Add(tracePoint);
                }
            }
        }

        private void CreateTracePoints(uint numPoints)
        {
            // The dictionaries are built once; later resizes keep the existing lists and only grow
            // or shrink them.
            if (_tracePoints != null)
            {
                return;
            }

            // The initial capacity is the number of defined port values, which can be more than
            // the number of ports actually filled.
            int length = Enum.GetValues(typeof (PortNumberEnum)).Length;
            _tracePoints = new Dictionary<PortNumberEnum, List<ITracePoint>>(length);
            TracePointBuffer = new Dictionary<PortNumberEnum, List<ITracePoint>>(length);

            for (PortNumberEnum i = PortNumberEnum.Port1; (int)i <= (int)_numPorts; i++)
            {
                _tracePoints[i] = new List<ITracePoint>((int)numPoints);
                TracePointBuffer[i] = new List<ITracePoint>((int)numPoints);
            }
        }

        void Init(uint numPoints)
        {
            _numPoints = numPoints;
            CreateTracePoints(numPoints);

            // At most one branch runs; equal counts leave the lists untouched.
            if (numPoints > _tracePoints[PortNumberEnum.Port1].Count)
            {
                AddTracePoints(numPoints);
            }

            if (numPoints < _tracePoints[PortNumberEnum.Port1].Count)
            {
                ReduceTracePoints(numPoints);
            }
        }

        private void ReduceTracePoints(uint numPoints)
        {
            var amountToRemove = _tracePoints[PortNumberEnum.Port1].Count - (int)numPoints;
            // Removal starts at numPoints, so shrinking from 10 to 4 removes 6 items from
            // index 4 and leaves 4.
            var index = (int)numPoints;

            for (var i = PortNumberEnum.Port1; (int)i <= (int)_numPorts; i++)
            {
                _tracePoints[i].RemoveRange(index, amountToRemove);
                // When CallTrimExcess returns true, spare capacity is released and the capacity is
                // set to the remaining count.
                if (_tracePoints[i].CallTrimExcess())
                {
                    _tracePoints[i].TrimExcess();
                    _tracePoints[i].Capacity = _tracePoints[i].Count;
                }

                TracePointBuffer[i].RemoveRange(index, amountToRemove);
                if (TracePointBuffer[i].CallTrimExcess())
                {
                    TracePointBuffer[i].TrimExcess();
                    TracePointBuffer[i].Capacity = _tracePoints[i].Count;
                }
            }
        }
    }
}
