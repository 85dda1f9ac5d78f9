using System;
using System.Drawing;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// A marker of the display. The marker collection holds one per marker number as the display
    /// marker (IDisplayMarker) that the presenter updates; the marker states wrap each of them in
    /// another Marker (IMarker) that carries the scaling and the painter it is drawn with, and the
    /// frame of its number box from the last draw.
    /// </summary>
    public class Marker : UIElement, IMarker, IDisplayMarker
    {
        private bool _isOn;
        private bool _isDeltaMarker;

        public Marker()
        {
        }

        public Marker(MarkerEnum markerNum)
        {
            MarkerNum = markerNum;
        }

        #region IMarker Members

        public IDisplayMarker MarkerContext { get; set; }

        public EnumMarkerState MarkerState { get; set; }

        public DrawableMarker MarkerPainter { get; set; }

        public IScaling Scaling { get; set; }

        /// <summary>
        /// A shallow copy: the copy shares the display marker, the scaling and the painter.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        /// <summary>
        /// The marker number box of the last draw.
        /// </summary>
        public Rectangle MarkerRectangle { get; set; }

        /// <summary>
        /// The trace the marker is drawn on.
        /// </summary>
        public ITrace ParentTrace { get; set; }

        /// <summary>
        /// Tells the listeners that the marker was drawn again.
        /// </summary>
        public void SendMarkerUpdateEvent()
        {
            MarkerUpdated.Fire(this);
        }

        #region IDisplayMarker Members

        /// <summary>
        /// Set by the marker states when the collection's display mode changes.
        /// </summary>
        public MarkerDisplayMode DisplayMode { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// MarkerIsOnEvent is raised only when the value changes.
        /// </summary>
        public bool IsOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                    return;

                _isOn = value;
                var handler = MarkerIsOnEvent;
                if (handler != null)
                    handler(this, new MarkerEventArgs<bool>(value, MarkerNum));
            }
        }

        public bool IsDeltaMarker
        {
            get { return _isDeltaMarker; }
            set
            {
                if (_isDeltaMarker == value)
                    return;

                _isDeltaMarker = value;
                var handler = IsDeltaMarkerEvent;
                if (handler != null)
                    handler(this, new MarkerEventArgs<bool>(value, MarkerNum));
            }
        }

        public float MarkerDrawCoordinate { get; set; }

        public object MarkerValue { get; set; }

        public float MarkerRealValue { get; set; }

        public float MarkerImagValue { get; set; }

        public MarkerEnum MarkerNum { get; private set; }

        public string ReadoutString { get; set; }

        public MarkerValidState ValidState { get; set; }

        public bool IsTrackingOn { get; set; }

        public TrackingMode TrackingMode { get; set; }

        public event EventHandler<MarkerEventArgs<bool>> MarkerIsOnEvent;

        public event EventHandler<MarkerEventArgs<bool>> IsDeltaMarkerEvent;

        public event EventHandler MarkerUpdated;

        #endregion
    }
}
