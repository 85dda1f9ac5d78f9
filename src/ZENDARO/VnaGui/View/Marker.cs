/*
 * Holds the settings and readouts of one marker as properties. The marker number is fixed when the
 * object is built. Most setters only store a value. The MarkerState and MarkerPosition setters
 * also raise events for subscribers. SetMarkerToPeak and SetMarkerToValley do no search
 * themselves; they only raise events for subscribers to handle. Readout strings are kept as given,
 * so whoever computes them must set them.
 */
using System;
using System.Windows;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using static ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.VnaGui.View.GuiEnum;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaGui.View
{
    ///////////////////////////////////////////////

    [NotifyPropertyChanged]
    class Marker : PropertyChangedInStep, IMarker
    {
        #region ### Private variables
        // Private variables begin with a '_': like this
        private OnOffStatus _markerState;

        #endregion ### Private variables

        /////////////////////////////////////////////////
        ///////////////// CONSTRUCTORS //////////////////
        /////////////////////////////////////////////////

        public Marker(MarkerEnum markerNum)
        {
            // The number is assigned only here because its setter is private, so a marker keeps
            // the same number for its whole life.
            MarkerNum = markerNum;
        }

        /////////////////////////////////////////////////
        //////////////// ATTRIBUTES /////////////////////
        /////////////////////////////////////////////////

        private MarkerEnum _MarkerEnum;
        public MarkerEnum MarkerNum
        {
            get { return _MarkerEnum; }
            private set { _MarkerEnum = value; }
        }

        [LogUserSetProperty]
        public OnOffStatus MarkerState
        {
            get { return _markerState; }
            // The field is updated before the event fires, so handlers read the new state. The
            // event fires on every assignment, even when the value is unchanged.
            set { _markerState = value; 
                MarkerStateChangedEvent.Fire(this); }
        }

        private MarkerType _MarkerType;
        [LogUserSetProperty]
        public MarkerType MarkerType
        {
            get { return _MarkerType; }
            set { _MarkerType = value; }
        }
        #region ### Private variables

        // Private variables begin with a '_': like this
        private string _markerPosition;

        #endregion


        public string MarkerPosition
        {
            get { return _markerPosition; }
            set
            {
                _markerPosition = value;
                // MarkerNum is passed with the sender so that a handler shared by several markers
                // can tell which one moved. The new position is already stored when the event
                // fires.
                MarkerPositionChangedEvent.Fire(this, MarkerNum);
            }
        }

        private float _markerPointIndex;

        /// <summary>
        /// Setting this raises no event and does not update MarkerPosition, so the caller must keep
        /// the two in step.
        /// </summary>
        public float MarkerPointIndex
        {
            get { return _markerPointIndex; }
            set { _markerPointIndex = value; }
        }
        private string _deltaPosition;

        public string DeltaMarkerPosition
        {
            get { return _deltaPosition; }
            set { _deltaPosition = value; }
        }
        private string _markerPositionReadout;

        public string PositionReadout
        {
            get { return _markerPositionReadout; }
            set { _markerPositionReadout = value; }
        }

        private string _displayPositionReadout;

        public string DisplayPositionReadout
        {
            get { return _displayPositionReadout; }
            set
            {
                _displayPositionReadout = value;  
            }
        }

        private string _valueReadout;

        public string ValueReadout
        {
            get { return _valueReadout; }
            set
            {
                _valueReadout = value;
            }
        }

        #region ### Events

        public event EventHandler SetMarkerToPeakEvent;
        [LogUserCalledMethod]
        public void SetMarkerToPeak()
        {
            // This changes no field. Finding the peak and moving the marker are left to the
            // handlers of this event.
            SetMarkerToPeakEvent.Fire(this);
        }

        public event EventHandler SetMarkerToValleyEvent;
        [LogUserCalledMethod]
        public void SetMarkerToValley()
        {
            SetMarkerToValleyEvent.Fire(this);
        }

        public event EventHandler MarkerStateChangedEvent;
        public event EventHandler<OneParamEventArg<MarkerEnum>> MarkerPositionChangedEvent;

        #endregion ### Events

        private OnOffStatus _trackingState;

        [LogUserSetProperty]
        public OnOffStatus TrackingState
        {
            get { return _trackingState; }
            // This value is only stored, with no event raised, so consumers must read it when they
            // need it.
            set { _trackingState = value; }
        }

        private TrackingMode _trackingMode;

        public TrackingMode TrackingMode
        {
            get { return _trackingMode; }
            set { _trackingMode = value; }
        }
    }
}
