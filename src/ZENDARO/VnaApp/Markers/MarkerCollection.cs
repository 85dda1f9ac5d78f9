using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;
using LazyMarker = ZENDARO.Core.Interfaces.Common.Generic.Lazy<ZENDARO.VnaApp.Markers.IMarker>;

namespace ZENDARO.VnaApp.Markers
{
    /// <summary>
    /// The markers of one trace. Markers are created on first use; a new marker is placed at its
    /// preset data point. The collection keeps the active marker, tells whether any marker is on,
    /// keeps delta markers on a reference that is on, and follows the trace's data, graph type,
    /// sweep list and sweep domain.
    /// </summary>
    internal class MarkerCollection : IIMarkerCollection
    {
        private IList<LazyMarker> _lazyMarkers = new List<LazyMarker>();
        private IMarkerTraceInput _markerTraceInput;
        private MarkerEnum _activeMarkerNum = MarkerEnum.Mkr1;
        private bool _isAnyMarkerOn;

        public ISweepContext SweepContext { get; set; }

        /// <summary>
        /// The trace the markers sit on; its sweep list changes are passed to the markers.
        /// </summary>
        public IMarkerTraceInput MarkerTraceInput
        {
            get { return _markerTraceInput; }
            set
            {
                _markerTraceInput = value;
                _markerTraceInput.DisplayMode.ActiveSweepListChangedEvent += (s, e) => NotifySweepListChanged();
            }
        }

        /// <summary>
        /// Each marker is placed at its preset data point when it is created.
        /// </summary>
        public IList<LazyMarker> LazyMarkers
        {
            get { return _lazyMarkers; }
            set
            {
                _lazyMarkers = value.Select(lazy => new LazyMarker(() =>
                {
                    var marker = lazy.Value;
                    var operations = (ILazyMarkerOperations)marker;
                    operations.SetMarkerDataPoint(marker, this);
                    return marker;
                })).ToList();
            }
        }

        public IDictionary<MarkerEnum, IMarker> ConcreateMarkers
        {
            get { return LazyMarkers.ToConcreateMarkers(); }
        }

        private IEnumerable<IIMarker> CreatedMarkers
        {
            get { return LazyMarkers.Where(m => m.IsCreated).Select(m => (IIMarker)m.Value); }
        }

        public IMarker ActiveMarker
        {
            get { return this[_activeMarkerNum]; }
        }

        public MarkerEnum ActiveMarkerNum
        {
            get { return _activeMarkerNum; }
            set { SetActiveMarker(value); }
        }

        public bool IsAnyMarkerOn
        {
            get { return _isAnyMarkerOn; }
        }

        public Color MarkerColor { get; set; }

        public IMarker this[MarkerEnum key]
        {
            get { return LazyMarkers[(int)key].Value; }
        }

        /// <summary>
        /// Markers that are on and are not delta markers can be the reference of a delta marker.
        /// </summary>
        public List<LazyMarker> AvailRefMarkers
        {
            get { return LazyMarkers.Where(m => m.IsCreated && m.Value.IsOn && !m.Value.IsDeltaMarker).ToList(); }
        }

        /// <summary>
        /// Turns every created marker off, back to a reference marker at its preset data point;
        /// marker 1 becomes the active marker.
        /// </summary>
        public void SetAllMarkerToDefault()
        {
            foreach (var marker in CreatedMarkers.ToList())
            {
                marker.IsOn = false;
                marker.IsDeltaMarker = false;
                marker.IsTrackingOn = false;
                ((ILazyMarkerOperations)marker).SetMarkerDataPoint(marker, this);
            }
            SetActiveMarker(MarkerEnum.Mkr1);
            SetAllMarkerToDefaultEvent.Fire(this);
        }

        public IEnumerator<LazyMarker> GetEnumerator()
        {
            return LazyMarkers.GetEnumerator();
        }

        /// <summary>
        /// Turning on creates every marker; turning off touches only the markers that exist.
        /// </summary>
        public void SetAllMarkerOnOrOff(bool on)
        {
            foreach (var lazy in LazyMarkers)
            {
                if (on || lazy.IsCreated)
                    lazy.Value.IsOn = on;
            }
        }

        /// <summary>
        /// Moves the marker to the given data point, for example from a touch on the graph.
        /// </summary>
        public void UpdateMarkerInfo(MarkerEnum markerNumber, int position)
        {
            this[markerNumber].MarkerDataPointValue = position;
        }

        public void SetActiveMarker(MarkerEnum markerNum)
        {
            _activeMarkerNum = markerNum;
            foreach (var marker in CreatedMarkers)
            {
                marker.SetActive(marker.MarkerNum == markerNum);
            }
            var handler = ActiveMarkerNumEvent;
            if (handler != null)
                handler(this, new MarkerEventArgs<MarkerEnum>(markerNum, markerNum, true, this[markerNum]));
        }

        /// <summary>
        /// When the active marker is turned off, the lowest marker that is still on becomes the
        /// active one.
        /// </summary>
        public void SetActiveMarkerWithMarkerOff(MarkerEnum markerNum)
        {
            if (markerNum != _activeMarkerNum)
                return;
            var next = CreatedMarkers.Where(m => m.IsOn).OrderBy(m => m.MarkerNum).FirstOrDefault();
            if (next != null)
                SetActiveMarker(next.MarkerNum);
        }

        public void SetActiveMarkerWithMarkerOn(MarkerEnum markerNum)
        {
            SetActiveMarker(markerNum);
        }

        public void SetAnyMarkerOn()
        {
            var anyOn = CreatedMarkers.Any(m => m.IsOn);
            if (anyOn == _isAnyMarkerOn)
                return;
            _isAnyMarkerOn = anyOn;
            IsAnyMarkerOnChangeEvent.Fire(this, anyOn);
        }

        /// <summary>
        /// A delta marker whose reference was turned off or turned into a delta marker takes the
        /// first available reference marker instead, or none.
        /// </summary>
        public void UpdateRefMarkerForDeltaMarker()
        {
            foreach (var marker in CreatedMarkers.Where(m => m.IsDeltaMarker))
            {
                var refMarker = marker.RefMarker;
                if (refMarker != null && refMarker.IsOn && !refMarker.IsDeltaMarker)
                    continue;
                var available = AvailRefMarkers.Select(m => m.Value).FirstOrDefault(m => m != marker);
                if (available != refMarker)
                    marker.RefMarker = available;
            }
        }

        /// <summary>
        /// Delta markers measured against the moved reference marker update their readouts.
        /// </summary>
        public void UpdateDeltaMarkerPerRefMarkerChange(MarkerEnum refMrkNum)
        {
            foreach (var marker in CreatedMarkers.Where(m => m.IsDeltaMarker && m.RefMarker != null && m.RefMarker.MarkerNum == refMrkNum))
            {
                marker.MarkerControl.UpdatePositionReadout();
                FireMarkerInfoUpdatedEvent(marker.MarkerNum);
            }
        }

        public void FireMarkerPositionChangedEvent(MarkerEventArgs<double> mrkEvent)
        {
            var handler = MarkerPositionChangeEvent;
            if (handler != null)
                handler(this, mrkEvent);
        }

        public void FireMarkerPositionChangedEvent()
        {
            var active = ActiveMarker;
            FireMarkerPositionChangedEvent(new MarkerEventArgs<double>(active.MarkerPosition, active.MarkerNum));
        }

        public void FireMarkerInfoUpdatedEvent(MarkerEnum mrkNum)
        {
            MarkerInfoUpdatedEvent.Fire(this, mrkNum);
        }

        /// <summary>
        /// The trace shows another data buffer; markers and searches read from it.
        /// </summary>
        public void NotifyFinalDataChanged()
        {
            var finalData = MarkerTraceInput.TraceData;
            foreach (var marker in CreatedMarkers)
            {
                var control = marker.MarkerControl;
                control.FinalData = finalData;
                control.ReferenceMarker.MarkerPoint.FinalData = finalData;
                control.DeltaMarker.MarkerPoint.FinalData = finalData;
                ((IIMarkerSearch)control.MarkerSearch).FinalData = finalData;
                control.ReferenceMarker.MarkerPoint.UpdateMarker();
                control.DeltaMarker.MarkerPoint.UpdateMarker();
                FireMarkerInfoUpdatedEvent(marker.MarkerNum);
            }
        }

        /// <summary>
        /// The trace has another graph type; readouts use its units.
        /// </summary>
        public void NotifyGraphObjectChanged()
        {
            var graphObject = MarkerTraceInput.GraphObject;
            foreach (var marker in CreatedMarkers)
            {
                var control = marker.MarkerControl;
                control.GraphObject = graphObject;
                control.ReferenceMarker.GraphObject = graphObject;
                control.DeltaMarker.GraphObject = graphObject;
                ((IIMarkerSearch)control.MarkerSearch).GraphObject = graphObject;
                control.UpdatePositionReadout();
                FireMarkerInfoUpdatedEvent(marker.MarkerNum);
            }
        }

        public void NotifySweepListChanged()
        {
            var sweepList = MarkerTraceInput.DisplayMode.ActiveSweepList;
            foreach (var marker in CreatedMarkers)
            {
                var control = marker.MarkerControl;
                control.ReferenceMarker.MarkerPoint.MarkerSweepList = sweepList;
                control.DeltaMarker.MarkerPoint.MarkerSweepList = sweepList;
                control.NotifySweepListChanged();
            }
        }

        public void NotifySweepDomainChanged()
        {
            var sweepDomain = MarkerTraceInput.DisplayMode.SweepDomain;
            foreach (var marker in CreatedMarkers)
            {
                marker.MarkerControl.NotifySweepDomainChanged(sweepDomain);
                FireMarkerInfoUpdatedEvent(marker.MarkerNum);
            }
        }

        public void NotifyDistanceTerminatorChanged()
        {
            foreach (var marker in CreatedMarkers)
            {
                marker.MarkerControl.UpdatePositionReadout();
                FireMarkerInfoUpdatedEvent(marker.MarkerNum);
            }
        }

        public event EventHandler<MarkerEventArgs<MarkerEnum>> ActiveMarkerNumEvent;
        public event EventHandler<OneParamEventArg<bool>> IsAnyMarkerOnChangeEvent;
        public event EventHandler<MarkerEventArgs<double>> MarkerPositionChangeEvent;
        public event EventHandler<OneParamEventArg<MarkerEnum>> MarkerInfoUpdatedEvent;
        public event EventHandler SetAllMarkerToDefaultEvent;
    }
}
