/*
 * Extends the client marker collection with operations to choose the active marker, optionally
 * switching it on or off, to keep delta markers in step with their reference marker, to raise
 * marker events, and to receive change notices for final data, graph object, sweep list, sweep
 * domain and distance terminator.
 */
using ZENDARO.VnaApp.Events;

namespace ZENDARO.VnaApp.Markers {
    /// <summary>
    /// This made visible to Marker Client.... marker can work flawlessly with traces
    /// </summary>
    public interface IIMarkerCollection : IMarkerCollection {
        void SetActiveMarker(VnaEnum.MarkerEnum markerNum);
        void SetActiveMarkerWithMarkerOff(VnaEnum.MarkerEnum markerNum);
        void SetActiveMarkerWithMarkerOn(VnaEnum.MarkerEnum markerNum);

        void SetAnyMarkerOn();

        void UpdateRefMarkerForDeltaMarker();
        void UpdateDeltaMarkerPerRefMarkerChange(VnaEnum.MarkerEnum refMrkNum);

        void FireMarkerPositionChangedEvent(MarkerEventArgs<double> mrkEvent);
        void FireMarkerInfoUpdatedEvent(VnaEnum.MarkerEnum mrkNum);

        void NotifyFinalDataChanged();
        void NotifyGraphObjectChanged();
        void NotifySweepListChanged();
        void NotifySweepDomainChanged();
        void NotifyDistanceTerminatorChanged();

        /// <summary>
        /// This overload takes no event argument, unlike the overload that takes a MarkerEventArgs
        /// of double.
        /// </summary>
        void FireMarkerPositionChangedEvent();
    }
}
