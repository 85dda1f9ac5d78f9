/*
 * Event data for marker changes: it adds the marker number, active flag and marker object to the
 * value, channel and application held by ThreeParamEventArgs. The setters are internal, so
 * receivers outside the assembly can only read them.
 */
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.Markers;

namespace ZENDARO.VnaApp.Events
{
    /// <summary>
    /// Provides data for the Marker value changed event
    /// </summary>
    public class MarkerEventArgs<T> : ThreeParamEventArgs<T>
    {
        private bool isActive;
        private IMarker marker;
        private VnaEnum.MarkerEnum markerNum;

        public MarkerEventArgs(T arg1, VnaEnum.MarkerEnum markerNumber, bool isActive, ChannelEnum channel, ApplicationEnum application, IMarker mkr)
            : base(arg1, channel, application)
        {
            MarkerNum = markerNumber;
            IsActive = isActive;
            Marker = mkr;
        }

        /// <summary>
        /// Without an isActive argument, the marker is always reported as inactive.
        /// </summary>
        public MarkerEventArgs(T arg1, VnaEnum.MarkerEnum markerNumber, ChannelEnum channel, ApplicationEnum application, IMarker mkr)
            : base(arg1, channel, application)
        {
            MarkerNum = markerNumber;
            IsActive = false;
            Marker = mkr;
        }


        /// <summary>
        /// The base single-argument constructor is used here, so ChanNum and AppName keep their
        /// enum defaults.
        /// </summary>
        public MarkerEventArgs(T arg1, VnaEnum.MarkerEnum markerNumber, bool isActive, IMarker mkr)
            : base(arg1)
        {
            MarkerNum = markerNumber;
            IsActive = isActive;
            Marker = mkr;
        }

        /// <summary>
        /// IsActive stays false and Marker stays null here. The constructor below also leaves
        /// MarkerNum at its enum default.
        /// </summary>
        public MarkerEventArgs(T arg1, VnaEnum.MarkerEnum markerNumber)
            : base(arg1)
        {
            MarkerNum = markerNumber;
        }

        public MarkerEventArgs(T arg1)
            : base(arg1)
        {
        }

        public bool IsActive
        {
            get { return isActive; }
            internal set { isActive = value; }
        }

        /// <summary>
        /// Current marker
        /// </summary>
        public IMarker Marker
        {
            get { return marker; }
            internal set { marker = value; }
        }

        /// <summary>
        /// Marker number indicating if absolute or delta
        /// </summary>
        public VnaEnum.MarkerEnum MarkerNum
        {
            get { return markerNum; }
            internal set { markerNum = value; }
        }
    }
}
