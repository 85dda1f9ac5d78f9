/*
 * Keeps a snapshot of a view's markers, tracks which one is active, and turns marker commands into
 * events that other code handles. A MarkerEnum value is cast to int and used as a list position,
 * so the enum order must match the order of the markers passed in. Choosing the active marker
 * through ActiveMarkerNumber never raises an event, while NotifyActiveMarkerChanged raises
 * ActiveMarkerChangedEvent when the marker changes. Bounded peak and valley requests go to the
 * first search item whose target marker matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Ham;
using static ZENDARO.Common.Terminator;
using ZENDARO.Core.Interfaces;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.VnaGui.View
{
    [NotifyPropertyChanged]
#pragma warning disable 618
    internal class MarkerCollection : IMarkerCollection
#pragma warning restore 618
    {
        #region member field

        /// <summary>
        /// Null after the parameterless constructor; otherwise it holds a list copy of the markers
        /// taken in the Markers setter.
        /// </summary>
        private List<IMarker> _markers;
        private MarkerEnum _activeMarkerNumber;

        private readonly IEnumerable<IBoundedMarkerSearch> _boundedMarkerSearchCollection;

        #endregion

        #region constructor

        public MarkerCollection()
        {
            InitializeAspects();
        }

        public MarkerCollection(IEnumerable<IMarker> itemAsEnum, IEnumerable<IBoundedMarkerSearch> boundedMarkerSearchCollection)
        {
            InitializeAspects();
            // Markers must be set before the search collection, and ToList copies the sequence, so
            // later changes to the caller's sequence are not seen here.
            Markers = itemAsEnum;
            _boundedMarkerSearchCollection = boundedMarkerSearchCollection;
        }

        // The body is supplied by PostSharp when the aspects are woven in.
        protected virtual void InitializeAspects()
        {
        }

        #endregion

        #region event handlers and triggers

        public event EventHandler ActiveMarkerChangedEvent;
        public event EventHandler SetMarkerToPeakValleyEvent;
        public event EventHandler TurnAllMarkerOffEvent;
        public event EventHandler TurnAllMarkeToDefaultEvent;

        #endregion

        #region interface member and trigger methods

        public IMarker ActiveMarker { get; private set; }

        [LogUserSetProperty(AspectPriority = (int)LogUserPropertyAspectPriority.HandCodedAspect)]
        public MarkerEnum ActiveMarkerNumber
        {
            get { return _activeMarkerNumber; }
            set
            {
                // Before any markers are set, only the number is stored and ActiveMarker keeps its
                // old value.
                if (_markers != null)
                {
                    // The value is not range-checked here, unlike in NotifyActiveMarkerChanged,
                    // and no change event fires.
                    ActiveMarker = _markers[(int)value];
                }
                _activeMarkerNumber = value;
            }
        }

        public bool IsAnyMarkerOn { get; set; }

        public IEnumerable<IMarker> Markers
        {
            get { return _markers; }
            private set { _markers = value.ToList(); }
        }

        public IEnumerable<IMarker> LazyMarkers { get; set; }

        public TerminatorType XTerminator { get; set; }
        
        public void NotifyActiveMarkerChanged(MarkerEnum markerNum)
        {
            // An out-of-range number gives null, so nothing changes: with four markers, a value of
            // 5 is ignored.
            var m = ((int)markerNum >= 0 && (int)markerNum < _markers.Count) ? _markers[(int)markerNum] : null;
            // Re-selecting the current marker is a no-op, so listeners only hear about real
            // changes.
            if (m != null && m != ActiveMarker)
            {
                ActiveMarker = _markers[(int)markerNum];
                _activeMarkerNumber = markerNum;
                ActiveMarkerChangedEvent.Fire(this, markerNum);
            }
        }

        public void SetAllMarkerOff()
        {
            TurnAllMarkerOffEvent.Fire(this);
        }

        [LogUserCalledMethod(AspectPriority = (int)LogUserCalledMethodPriority.HandCodedAspect)]
        public void SetAllMarkerToDefault()
        {
            TurnAllMarkeToDefaultEvent.Fire(this);
        }
        [LogUserCalledMethod(AspectPriority = (int)LogUserCalledMethodPriority.HandCodedAspect)]
        public void SetMarkerToPeakValley()
        {
            SetMarkerToPeakValleyEvent.Fire(this);
        }

        [LogUserSetProperty(AspectPriority = (int)LogUserPropertyAspectPriority.HandCodedAspect)]
        public GuiEnum.MarkerDisplayMode MarkerDisplayMode
        {
            get;
            set;
        }

        public void EnableMarkerTouch()
        {
            // The sender is a boxed true, which carries the new enabled state to handlers instead
            // of the collection itself.
            MarkerTouchEnablingChangedEvent.Fire(true, EventArgs.Empty);
        }

        public void DisableMarkerTouch()
        {
            // The sender is a boxed false, meaning touch is now disabled.
            MarkerTouchEnablingChangedEvent.Fire(false, EventArgs.Empty);
        }

        public event EventHandler MarkerTouchEnablingChangedEvent;

        public IEnumerable<IBoundedMarkerSearch> BoundedMarkerSearchCollection { get { return _boundedMarkerSearchCollection; } }

        [LogUserCalledMethod(AspectPriority = (int)LogUserCalledMethodPriority.HandCodedAspect)]
        public void SetBoundedMarkerToPeak(MarkerEnum markerNum)
        {
            // Only the first matching search item is used, and no match does nothing.
            var searchItem = _boundedMarkerSearchCollection.Where(i => i.TargetMarker == markerNum).FirstOrDefault();
            if (searchItem != null) searchItem.SetMarkerToPeak();
        }

        [LogUserCalledMethod(AspectPriority = (int)LogUserCalledMethodPriority.HandCodedAspect)]
        public void SetBoundedMarkerToVally(MarkerEnum markerNum)
        {
            // Same lookup as the peak search, but it moves the marker to the valley.
            var searchItem = _boundedMarkerSearchCollection.Where(i => i.TargetMarker == markerNum).FirstOrDefault();
            if (searchItem != null) searchItem.SetMarkerToValley();
        }
        #endregion
    }
}
