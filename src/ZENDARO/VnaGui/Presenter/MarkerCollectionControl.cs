/*
 * Keeps one marker collection live for the current domain, time (the DTF view) or frequency, and
 * rebuilds it whenever the domain flips. HandleDomainChange disposes the other domain's
 * collection, builds a new one bound to the matching view, and assigns it through Markers. The
 * Markers setter moves the display-mode subscription to the new collection. Any display-mode
 * change, whether raised by the active collection or pushed in through NotifyMarkerDisplayChange,
 * is copied to both views so they stay in step.
 */
using ZENDARO.Common.Events;
using ZENDARO.Common.Validations;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using IVnaMarkerCollection = ZENDARO.VnaApp.Markers.IMarkerCollection;

namespace ZENDARO.VnaGui.Presenter
{
    public class MarkerCollectionControl
    {
        private readonly IMarkerCollection _markersView;
        private readonly IMarkerCollection _dtfMarkersView;
        private readonly IVnaMarkerCollection _app;
        private readonly IDisplayMarkerCollection _displayControl;
        private readonly IValidator<int> _activeMarkerNumberValidator;
        /// <summary>
        /// Backing field for Markers; it is null only until the constructor's first
        /// HandleDomainChange call assigns it.
        /// </summary>
        private MarkerCollection _markers;
        /// <summary>
        /// The domain the current Markers collection was built for; NotifyDomainChange compares
        /// against it to skip a rebuild when nothing changed.
        /// </summary>
        private bool _isTimeDomain;

        #region Constructor & Destructor
        internal MarkerCollectionControl(IMarkerCollection markersView, IMarkerCollection dtfMarkersView, IVnaMarkerCollection app,
                                        IDisplayMarkerCollection displayControl, IValidator<int> activeMarkerNumberValidator, bool isTimeDomain)
        {
            _markersView = markersView;
            _dtfMarkersView = dtfMarkersView;
            _app = app;
            _displayControl = displayControl;
            _activeMarkerNumberValidator = activeMarkerNumberValidator;
            _isTimeDomain = isTimeDomain;
            // Builds the first collection with ResetLazyMarkerView false; the next line then sets
            // it true, so a newly constructed control starts with the flag set.
            HandleDomainChange(isTimeDomain);
            Markers.ResetLazyMarkerView = true;
        }
        public void Dispose()
        {
            // Only the active collection is unhooked and disposed here, because HandleDomainChange
            // already disposed the inactive one when the domain last switched away from it.
            if (_markers != null)
            {
                _markers.MarkerDisplayModeChangedEvent -= MarkersMarkerDisplayModeChangedEvent;
                _markers.Dispose();
            }
        }
        #endregion Constructor & Destructor

        #region Public / Internal Methods
        internal bool NotifyDomainChange(bool isTimeDomain)
        {
            // Example: a call with false while in the frequency domain returns false and leaves
            // the collection untouched, while a call with true rebuilds it and returns true.
            if (isTimeDomain == _isTimeDomain) return false;
            HandleDomainChange(isTimeDomain);
            // Runs on the freshly built collection, after the setter has already moved the event
            // subscription to it.
            Markers.CreateAppMarkers();
            return true;
        }

        internal void NotifyMarkerDisplayChange(MarkerDisplayMode displayMode)
        {
            _markersView.MarkerDisplayMode = displayMode;
            _dtfMarkersView.MarkerDisplayMode = displayMode;
        }
        internal void InitMarkers()
        {
            Markers.UpdateAppMarkers(true);
            Markers.UpdateDCwithApp();
            Markers.SubscribeAppEvents();
            Markers.ResetLazyMarkerView = true;
        }

        #endregion Public / Internal Methods

        #region Private Methods
        private void HandleDomainChange(bool isTimeDomain)
        {
            // Recorded first so that _isTimeDomain matches the collection about to be built,
            // including when called from the constructor.
            _isTimeDomain = isTimeDomain;
            // This function should only toggle between time and frequency domain
            if (isTimeDomain)
            {
                // Disposes the frequency collection before replacing it; the else branch mirrors
                // this step for the DTF collection.
                if (FreqMarkers != null) FreqMarkers.Dispose();
                DTFMarkers = new MarkerCollection(_dtfMarkersView, _app, _displayControl, _activeMarkerNumberValidator, _dtfMarkersView.XTerminator)
                { ResetLazyMarkerView = false };
                Markers = DTFMarkers;                
            }
            else
            {
                if (DTFMarkers != null) DTFMarkers.Dispose();
                FreqMarkers = new MarkerCollection(_markersView, _app, _displayControl, _activeMarkerNumberValidator, _markersView.XTerminator)
                { ResetLazyMarkerView = false };
                Markers = FreqMarkers;
            }
        }
        #endregion Private Methods

        #region Private Properties
        internal MarkerCollection Markers
        {
            get
            {
                return _markers;
            }
            set 
            { 
                // Unhooking the previous collection first stops a replaced collection from still
                // pushing display-mode changes to the views.
                if(_markers != null )_markers.MarkerDisplayModeChangedEvent -= MarkersMarkerDisplayModeChangedEvent; 
                _markers = value;
                _markers.MarkerDisplayModeChangedEvent += MarkersMarkerDisplayModeChangedEvent;
            }
        }
        private MarkerCollection FreqMarkers { get; set; }
        private MarkerCollection DTFMarkers { get; set; }
        #endregion Private Properties

        #region Event Change
        /// <summary>
        /// Copies the new mode to both views, not only the active one, so a later domain switch
        /// shows the same mode.
        /// </summary>
        void MarkersMarkerDisplayModeChangedEvent(object sender, OneParamEventArg<MarkerDisplayMode> e)
        {
            _markersView.MarkerDisplayMode = e.Arg1;
            _dtfMarkersView.MarkerDisplayMode = e.Arg1;
        }
        #endregion Event Change
    }
}
