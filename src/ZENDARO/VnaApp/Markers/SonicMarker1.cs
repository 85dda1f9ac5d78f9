/*
 * Presents marker 1 to the application by wrapping an IMarkerControl, which it receives at
 * construction and which holds nearly all of the marker's state. Most properties and methods pass
 * straight through to that control. Only the marker number, the active flag and the parent
 * collection are kept locally. The control's on/off and delta events are subscribed to once and
 * re-raised with this wrapper as sender. Delta mode is refused rather than forwarded, and tracking
 * changes raise an extra event.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Vna.App.Shared;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Markers
{
    internal class SonicMarker1 : IIMarker, ILazyMarkerOperations
    {
        #region Constructor

        /// <summary>
        /// MarkerNum is fixed to Mkr1 whatever control is passed in. Subscribing here ties the
        /// control's events to this wrapper for the wrapper's lifetime.
        /// </summary>
        internal SonicMarker1(IMarkerControl marker)
        {
            MarkerNum = MarkerEnum.Mkr1;
            MarkerControl = marker;
            marker.MarkerIsOnEvent += MarkerMarkerIsOnEvent;
            marker.IsDeltaMarkerEvent += MarkerIsDeltaMarkerEvent;
        }

        /// <summary>
        /// A new args object is built from the incoming value and marker number, so listeners
        /// receive this wrapper, not the control, as sender.
        /// </summary>
        private void MarkerMarkerIsOnEvent(object sender, MarkerEventArgs<bool> e)
        {
            if (MarkerIsOnEvent != null)
            {
                MarkerIsOnEvent(this, new MarkerEventArgs<bool>(e.ParamValue, e.MarkerNum));
            }
        }

        /// <summary>
        /// Also called directly by the IsDeltaMarker setter, not only by the control's event.
        /// </summary>
        private void MarkerIsDeltaMarkerEvent(object sender, MarkerEventArgs<bool> e)
        {
            if (IsDeltaMarkerEvent != null)
            {
                IsDeltaMarkerEvent(this, new MarkerEventArgs<bool>(e.ParamValue, e.MarkerNum));
            }
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Backs the explicit ILazyMarkerOperations.Parent getter.
        /// </summary>
        internal IIMarkerCollection Parent { get; set; }
        #endregion

        #region Public IMarker Members

        public IMarkerControl MarkerControl { get; private set; }
        public IMarkerDisplayControl DisplayControl { get; internal set; }

        public bool IsActive { get; private set; }
        public bool IsOn
        {
            get { return MarkerControl.IsOn; }
            set { MarkerControl.IsOn = value; }
        }

        public bool IsDeltaMarker
        {
            // Reads false regardless of the control's state.
            get { return false; }
            set
            {
                // Assigning true leaves the control untouched: listeners are told the value is
                // false and a marker-not-available message is logged. Assigning false does
                // nothing.
                if (value)
                {
                    MarkerIsDeltaMarkerEvent(this, new MarkerEventArgs<bool>(false));
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.DisplayMarkerSettings, MessageEnum.MarkerNotAvailable);
                }
            }
        }
        public int MarkerDataPointValue
        {
            get { return MarkerControl.MarkerDataPointValue; }
            set { MarkerControl.MarkerDataPointValue = value; }
        }
        public float MarkerDisplayIndex { get { return MarkerControl.MarkerDisplayIndex; } }
        public double MarkerPosition
        {
            get { return MarkerControl.MarkerPosition; }
            set { MarkerControl.MarkerPosition = value; }
        }
        public float MarkerRealValue { get { return MarkerControl.MarkerRealValue; } }
        public float MarkerImagValue { get { return MarkerControl.MarkerImagValue; } }
        public IMarker RefMarker
        {
            get { return MarkerControl.RefMarker; }
            set { MarkerControl.RefMarker = value; }
        }
        public List<IMarker> AvailRefMarkers { get { return MarkerControl.AvailRefMarkers; } }
        public MarkerEnum MarkerNum { get; private set; }
        public MarkerValidState ValidState
        {
            get { return MarkerControl.ValidState; }
            set { MarkerControl.ValidState = value; }
        }
        public IMarkerSearch MarkerSearch
        {
            get { return MarkerControl.MarkerSearch; }
            internal set { MarkerControl.MarkerSearch = value; }
        }
        public MarkerReadoutStyle ReadoutStyle
        {
            get { return MarkerControl.ReadoutStyle; }
            set { MarkerControl.ReadoutStyle = value; }
        }
        public string PositionReadout { get { return MarkerControl.PositionReadout; } }
        public string ValueReadout { get { return MarkerControl.ValueReadout; } }
        public string ReadoutString { get { return MarkerControl.ReadoutString; } }
        public string FormatReadoutString(string position, string value)
        {
            return MarkerControl.FormatReadoutString(position, value);
        }

        public bool IsTrackingOn
        {
            get { return MarkerControl.IsTrackingOn; }
            set
            {
                // The control is written and the event fired only when the value changes, so
                // repeating the current value raises nothing.
                if (MarkerControl.IsTrackingOn != value)
                {
                    MarkerControl.IsTrackingOn = value;
                    IsTrackingOnEvent.Fire(this, value);
                }
            }
        }

        public event EventHandler<MarkerEventArgs<bool>> MarkerIsOnEvent;
        public event EventHandler<MarkerEventArgs<bool>> IsDeltaMarkerEvent;
        public event EventHandler<OneParamEventArg<bool>> IsTrackingOnEvent;

        /// <summary>
        /// Kept in this wrapper only; the control never sees the active flag.
        /// </summary>
        public void SetActive(bool isActive)
        {
            IsActive = isActive;
        }

        public double GetMarkerPosition(float displayIndex)
        {
            return MarkerControl.GetMarkerPosition(displayIndex);
        }

        /// <summary>
        /// Stored here but not invoked anywhere in this class.
        /// </summary>
        Action<IMarker, IMarkerCollection> ILazyMarkerOperations.SetMarkerDataPoint { get; set; }

        IMarkerCollection ILazyMarkerOperations.Parent
        {
            get { return Parent; }
            // Assignments through the interface are discarded, so Parent changes only through the
            // internal setter.
            set { }
        }

        #endregion
    }
}
