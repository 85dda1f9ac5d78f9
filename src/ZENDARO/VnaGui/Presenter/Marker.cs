/*
 * Keeps a marker's view, its lazily created app-layer marker and its display marker in step. View
 * property changes go through registered handlers that write to the app marker, and most of them
 * act only once it exists. App events flow back to update the view and the display. While the app
 * marker is not yet created, a deferred action hooked to the lazy wrapper's OnForced event does
 * the first sync, subscribes to app events and then unhooks itself. Knob twiddles step the
 * marker's data point, and the step grows while clicks come quickly and shrinks on each display
 * update.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using ZENDARO.Common;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Interfaces.Common;
using ZENDARO.Core.Interfaces.Common.Generic;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.Markers;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using IMarker = ZENDARO.VnaGui.View.IMarker;
using IAppMarker = ZENDARO.VnaApp.Markers.IMarker;
using LazyMarker = ZENDARO.Core.Interfaces.Common.Generic.Lazy<ZENDARO.VnaApp.Markers.IMarker>;
using MarkerTuple = ZENDARO.VnaApp.Events.Tuple<ZENDARO.VnaApp.Markers.IMarker, ZENDARO.VnaApp.Markers.IMarker>;
using MarkerEnumTuple = ZENDARO.VnaApp.Events.Tuple<ZENDARO.VnaApp.VnaEnum.MarkerEnum, ZENDARO.VnaApp.VnaEnum.MarkerEnum, ZENDARO.VnaApp.VnaEnum.MarkerEnum>;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// Presenter for a single marker, owned by a MarkerCollection that supplies its position
    /// terminator and refreshes lazy markers.
    /// </summary>
    public class Marker : PropertyContainer<IMarker, LazyMarker>
    {
        private readonly IDisplayMarker _dc;
        /// <summary>
        /// Direction of the previous twiddle; a change of direction resets the acceleration state.
        /// </summary>
        private Direction _lastDirection;
        private TerminatorType _positionTerminator;
        /// <summary>
        /// Tick count of the previous twiddle; it is set to 100 on a direction change, so the first
        /// click after a reversal normally sees a gap of 200 ms or more and gets no boost.
        /// </summary>
        private int _previousClick;
        /// <summary>
        /// Angle in degrees, kept between 1 and 90, whose sine scales the twiddle step.
        /// </summary>
        private int _workingAngle;
        /// <summary>
        /// Runs once when the lazy app marker is forced into existence, then removes itself from
        /// OnForced.
        /// </summary>
        private readonly EventHandler _lazyAction;

        internal Marker(IMarker view, LazyMarker app, IDisplayMarker dc, MarkerCollection parent) : base(view, app)
        {
            // When true, InitApp takes the position from the view's point index instead of the
            // view's position text.
            InitializeWithIndex = false;
            _dc = dc;
            Parent = parent;
            // Copied from the parent so position text is parsed and formatted in the same units as
            // the collection.
            PositionTerminator = parent.PositionTerminator;
            dc.MarkerUpdated += DcMarkerUpdated;
            MarkerNum = view.MarkerNum;

            // Turning a marker off before it exists returns without touching a.Value, so no app
            // marker is created just to be switched off; turning it on forces creation.
            Register(view.GetPropertyName(i => i.MarkerState), (v, a) =>
            {
                var b = Convert.ToBoolean(v.MarkerState);
                if (!a.IsCreated & b == false) //The is false check catches the users odd performance habit of turning it off before activating it
                    return;

                // Returning when the state already matches avoids writing the same value back to
                // the app marker.
                if (a.Value.IsOn == b) return;
                a.Value.IsOn = b;
                // Switching the marker off also switches tracking off in the view.
                if (!a.Value.IsOn)
                    v.TrackingState = OnOffStatus.Off;
            });

            Register(view.GetPropertyName(i => i.MarkerType), (v, a) =>
            {
                if (!a.IsCreated) return;
                // A nonzero MarkerType value means a delta marker.
                a.Value.IsDeltaMarker = Convert.ToBoolean(v.MarkerType);
            });

            Register(view.GetPropertyName(i => i.MarkerPosition), (v, a) =>
            {
                if (!a.IsCreated) return;

                var b = TmUtilities.MSKParse(v.MarkerPosition, PositionTerminator);
                // EssentiallyEqual keeps tiny parse differences from moving the marker.
                if (!b.EssentiallyEqual(a.Value.MarkerPosition))
                    a.Value.MarkerPosition = b;
            });

            Register(view.GetPropertyName(i => i.TrackingState), (v, a) =>
            {
                var b = Convert.ToBoolean(v.TrackingState);
                // Same off-before-created guard as MarkerState.
                if (!a.IsCreated & b == false) //The is false check catches the users odd performance habit of turning it off before activating it
                    return;

                a.Value.IsTrackingOn = v.TrackingState == OnOffStatus.On;

                // Turning tracking off puts both the view mode and the search type back to Peak;
                // turning it on in Valley mode leaves the search type as it was.
                if (!a.Value.IsTrackingOn)
                {
                    v.TrackingMode = TrackingMode.Peak;
                    App.Value.MarkerSearch.SearchType=MarkerSearchType.Peak;
                    return;
                }
                if (v.TrackingMode == TrackingMode.Peak)
                {
                    App.Value.MarkerSearch.SearchType = MarkerSearchType.Peak;
                    MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.PeakTrackingOn);
                }

            });

            // Delta position text is an offset from the reference marker, so with an offset of 5
            // and a reference at 100 the marker moves to 105; the text is ignored unless the
            // marker is already a delta marker.
            Register(view.GetPropertyName(i => i.DeltaMarkerPosition), (v, a) =>
            {
                if (!a.IsCreated) return;
                if (!a.Value.IsDeltaMarker) return;

                var b = TmUtilities.MSKParse(v.DeltaMarkerPosition, PositionTerminator);
                var c = a.Value.RefMarker.MarkerPosition;
                b += c;
                if (!b.EssentiallyEqual(a.Value.MarkerPosition))
                    a.Value.MarkerPosition = b;
            });


            _lazyAction = delegate
            {
                UpdateViewMarkerState();
                UpdateViewMarkerType();
                UpdateViewMarkerTrackingState();
                app.Value.MarkerIsOnEvent += AppMarkerIsOnEvent;
                app.Value.IsDeltaMarkerEvent += AppIsDeltaMarkerEvent;
                app.Value.IsTrackingOnEvent += AppIsTrackingOnEvent;
                App.OnDeleting += AppOnDeleting;
                // Unhooking here makes this run once per forcing; AppOnDeleting re-arms it.
                App.OnForced -= _lazyAction; //the forceable operation is fulfilled.
                // Only markers that support lazy operations get their data point set and the
                // parent's lazy markers refreshed.
                if (!(app.Value is ILazyMarkerOperations lazyOper)) return;
                var i = app.Value;
                lazyOper.SetMarkerDataPoint(i,lazyOper.Parent);
                Parent.UpdateLazyMarkers();
            };
            view.SetMarkerToPeakEvent += ViewSetMarkerToPeakEvent;
            view.SetMarkerToValleyEvent += ViewSetMarkerToValleyEvent;
        }

        public MarkerEnum MarkerNum { get; set; }

        internal TerminatorType PositionTerminator
        {
            get => _positionTerminator;
            set
            {
                if (_positionTerminator == value) return;
                _positionTerminator = value;
            }
        }

        internal  MarkerCollection Parent { get; set; }

        public override void Dispose()
        {
            base.Dispose();
            _dc.MarkerUpdated -= DcMarkerUpdated;
            View.SetMarkerToPeakEvent -= ViewSetMarkerToPeakEvent;
            View.SetMarkerToValleyEvent -= ViewSetMarkerToValleyEvent;
        }

        internal bool InitializeWithIndex { get; set; }

        /// <summary>
        /// State and type are resolved first, so the app marker can be created before its position
        /// is applied.
        /// </summary>
        public override void InitApp()
        {
            ResolveViewChange(View.GetPropertyName(i => i.MarkerState), View);
            ResolveViewChange(View.GetPropertyName(i => i.MarkerType), View);
            // If index-based init is requested but the app marker does not exist, the method
            // returns and skips the position and tracking steps.
            if (InitializeWithIndex)
            {
                if (!App.IsCreated) return;
                var pos = App.Value.GetMarkerPosition(View.MarkerPointIndex);
                // The position from the point index is written to the view as text, and resolving
                // MarkerPosition below parses it back into the app marker.
                View.MarkerPosition = TmUtilities.Format(pos, PositionTerminator);
            }
            ResolveViewChange(View.GetPropertyName(i => i.MarkerPosition), View);
            ResolveViewChange(View.GetPropertyName(i => i.TrackingMode), View);
            ResolveViewChange(View.GetPropertyName(i => i.TrackingState), View);

            // Recalls the search parameters for the view's tracking mode and shows that mode on
            // the display; any other mode returns without changes.
            if (App.IsCreated)
                switch (View.TrackingMode)
                {
                    case TrackingMode.Peak:
                        App.Value.MarkerSearch.RecallSearchParams(MarkerSearchType.Peak, null, null);
                        _dc.TrackingMode = TrackingMode.Peak;
                        break;
                    case TrackingMode.Valley:
                        App.Value.MarkerSearch.RecallSearchParams(MarkerSearchType.Valley, null, null);
                        _dc.TrackingMode = TrackingMode.Valley;
                        break;
                    default:
                        return;
                }
        }

        /// <summary>
        /// Subscribes at once if the app marker exists, otherwise defers subscription to the lazy
        /// action.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            if (App.IsCreated)
            {
                App.Value.MarkerIsOnEvent += AppMarkerIsOnEvent;
                App.Value.IsDeltaMarkerEvent += AppIsDeltaMarkerEvent;
                App.Value.IsTrackingOnEvent += AppIsTrackingOnEvent;
                App.OnDeleting += AppOnDeleting;
            }
            else
            {
                App.OnForced += _lazyAction;
            }
        }

        /// <summary>
        /// On deletion the app events are released and the lazy action is hooked again, so a
        /// recreated app marker is synced and subscribed anew.
        /// </summary>
        void AppOnDeleting(object sender, EventArgs e)
        {
            if (App.IsCreated)
            {
                App.Value.MarkerIsOnEvent -= AppMarkerIsOnEvent;
                App.Value.IsDeltaMarkerEvent -= AppIsDeltaMarkerEvent;
                App.Value.IsTrackingOnEvent -= AppIsTrackingOnEvent;
                App.OnDeleting -= AppOnDeleting;
                App.OnForced += _lazyAction;
            }
        }

        /// <summary>
        /// Undoes whichever branch SubscribeAppEvents took.
        /// </summary>
        public override void UnSubscribeAppEvents()
        {
            if (App.IsCreated)
            {
                App.Value.MarkerIsOnEvent -= AppMarkerIsOnEvent;
                App.Value.IsDeltaMarkerEvent -= AppIsDeltaMarkerEvent;
                App.Value.IsTrackingOnEvent -= AppIsTrackingOnEvent;
                App.OnDeleting -= AppOnDeleting;
            }
            else
                App.OnForced -= _lazyAction;
        }

        /// <summary>
        /// Copies the app marker's readouts to the display; MarkerValue receives the real part.
        /// </summary>
        public override void UpdateDCwithApp()
        {
            if (!App.IsCreated) return;

            _dc.MarkerDrawCoordinate = App.Value.MarkerDisplayIndex;
            _dc.MarkerValue = App.Value.MarkerRealValue;
            _dc.MarkerRealValue = App.Value.MarkerRealValue;
            _dc.MarkerImagValue = App.Value.MarkerImagValue;
            _dc.ReadoutString = App.Value.ReadoutString;
            _dc.IsTrackingOn = App.Value.IsTrackingOn;
            _dc.TrackingMode = View.TrackingMode;
        }

        internal void InitDCWithView()
        {
            _dc.IsOn = View.MarkerState == OnOffStatus.On;
            _dc.IsDeltaMarker = View.MarkerType == MarkerType.Delta;
            _dc.IsTrackingOn = View.TrackingState == OnOffStatus.On;
            _dc.TrackingMode = View.TrackingMode;
        }

        /// <summary>
        /// Twiddles are ignored in bar display mode or while the marker is off.
        /// </summary>
        protected override void OnTwiddleForWard(object sender)
        {
            if (_dc.DisplayMode == MarkerDisplayMode.Bar) return;
            if (!_dc.IsOn) return;

            if (_lastDirection != Direction.Clockwise)
            {
                _previousClick = 100;
                _workingAngle = 1;
            }
            _lastDirection = Direction.Clockwise;

            var currTicks = Environment.TickCount;
            var diff = currTicks - _previousClick;
            UpdateDelta(diff);
            StepContext stepVal = GetStepValue();

            // A step that moves the marker out of bounds is marked InBound again, so the user can
            // keep twiddling.
            App.Value.MarkerDataPointValue = stepVal.OldValue + stepVal.Step;
            if (App.Value.ValidState == MarkerValidState.OutOfLowBound  
                || App.Value.ValidState == MarkerValidState.OutOfHighBound  )//if the marker is invalid, shouldn't we be able to twiddle back and make it valid?
                App.Value.ValidState = MarkerValidState.InBound;
            // The tick is saved only after the step, so the next click's gap is measured from this
            // one.
            _previousClick = currTicks;

        }

        /// <summary>
        /// _dc must also implement IDisplayPropertyStepChange, or the cast throws
        /// InvalidCastException. Step = ceil(sin(angle) × proposed step × 2): with a proposed step
        /// of 10, angle 1 gives ceil(0.349) = 1, and angle 90 gives 20.
        /// </summary>
        private StepContext GetStepValue()
        {
            var view = (IDisplayPropertyStepChange)_dc;
            var propStep = view.ProposedStepSize;
            var prec_angle = Math.PI * _workingAngle / 180.0;
            var quickstep = Math.Sin(prec_angle) * propStep * 2.0;
            var step = (int)Math.Ceiling(quickstep);
            var oldPos = App.Value.MarkerDataPointValue;
            return new StepContext(oldPos, step);
        }
        /// <summary>
        /// Immutable pair of the data point before the step and the step size.
        /// </summary>
        public class StepContext
        {
            private readonly int _oldValue;
            private readonly int _step;

            public StepContext(int oldValue, int step)
            {
                _oldValue = oldValue;
                _step = step;
            }

            public int OldValue => _oldValue;

            public int Step => _step;
        }

        /// <summary>
        /// Mirrors OnTwiddleForWard but subtracts the step.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
        {
            if (_dc.DisplayMode == MarkerDisplayMode.Bar) return;
            if (!_dc.IsOn) return;

            if (_lastDirection != Direction.AntiClockwise)
            {
                _previousClick = 100;
                _workingAngle = 1;
            }
            _lastDirection = Direction.AntiClockwise;

            var currTicks = Environment.TickCount;
            var diff = currTicks - _previousClick;
            UpdateDelta(diff);
            StepContext stepVal  = GetStepValue();

            App.Value.MarkerDataPointValue = stepVal.OldValue - stepVal.Step;
            if (App.Value.ValidState == MarkerValidState.OutOfLowBound 
                || App.Value.ValidState == MarkerValidState.OutOfHighBound  )//if the marker is invalid, shouldn't we be able to twiddle back and make it valid?
                App.Value.ValidState = MarkerValidState.InBound;
            _previousClick = currTicks;
        }

        /// <summary>
        /// Each display update lowers the angle by one degree, never below 1, so the step shrinks
        /// once the knob pauses.
        /// </summary>
        private void DcMarkerUpdated(object sender, EventArgs e)
        {
            if (_workingAngle - 1 <= 0)
            {
                _workingAngle = 1;
                return;
            }
            _workingAngle--;
        }

        /// <summary>
        /// Clicks less than 200 ms apart add 4 degrees, capped at 90: starting at 1, it takes 23
        /// fast clicks to reach the cap (1 + 4 × 23 = 93, clamped to 90).
        /// </summary>
        private void UpdateDelta(int diff)
        {
            if (diff >= 200) return;
            _workingAngle += 4;
            if (_workingAngle > 90) _workingAngle = 90;
        }

        void AppIsTrackingOnEvent(object sender, OneParamEventArg<bool> e)
        {
            View.TrackingState = e.Arg1 ? OnOffStatus.On : OnOffStatus.Off;
            _dc.IsTrackingOn = e.Arg1;
            _dc.TrackingMode = View.TrackingMode;//make sure you see the peak indicator when you get back from drawing on
        }

        void AppIsDeltaMarkerEvent(object sender, MarkerEventArgs<bool> e)
        {
            UpdateViewMarkerType();
        }

        /// <summary>
        /// The bool becomes 0 or 1 and is cast to MarkerType, so 1 is the delta value that
        /// InitDCWithView checks for.
        /// </summary>
        private void UpdateViewMarkerType()
        {
            var ectile = (MarkerType) Convert.ToInt16(App.Value.IsDeltaMarker);
            if (!View.MarkerType.Equals(ectile))
            View.MarkerType = ectile;
            _dc.IsDeltaMarker = App.Value.IsDeltaMarker;
            _dc.TrackingMode = View.TrackingMode;//make sure you see the peak indicator when you get back from drawing on
        }

        void AppMarkerIsOnEvent(object sender, MarkerEventArgs<bool> e)
        {
            UpdateViewMarkerState();
        }

        private void UpdateViewMarkerState()
        {
            // The bool becomes 0 or 1 and is cast to OnOffStatus, matching the Convert.ToBoolean
            // read in the MarkerState handler.
            var ajofl = (OnOffStatus) Convert.ToInt16(App.Value.IsOn);
             if (!View.MarkerState.Equals(ajofl))
            View.MarkerState = ajofl;
            _dc.IsOn = App.Value.IsOn;
        }

        /// <summary>
        /// Writes MarkerState from IsOn and the display's tracking flag from IsTrackingOn.
        /// </summary>
        private void UpdateViewMarkerTrackingState()
        {
            var ajoflX = (OnOffStatus)Convert.ToInt16(App.Value.IsOn);
            if (!View.MarkerState.Equals(ajoflX))
                View.MarkerState = ajoflX;
            _dc.IsTrackingOn = App.Value.IsTrackingOn;
        }

        private void ViewSetMarkerToValleyEvent(object sender, EventArgs e)
        {
            // With tracking on, the mode switches to Valley in both view and display; the search
            // below runs either way.
            if (View.TrackingState == OnOffStatus.On)//toggle the positive peak to negative peak
            {
                View.TrackingMode = TrackingMode.Valley;
                _dc.TrackingMode = TrackingMode.Valley;
            }
            App.Value.MarkerSearch.SearchType = MarkerSearchType.Valley;
            App.Value.MarkerSearch.Search();
        }

        private void ViewSetMarkerToPeakEvent(object sender, EventArgs e)
        {
            // With tracking on, the mode switches to Peak in both view and display; the search
            // below runs either way.
            if (View.TrackingState == OnOffStatus.On)//toggle the positive peak
            {
                View.TrackingMode = TrackingMode.Peak;
                _dc.TrackingMode = TrackingMode.Peak;
            }
            App.Value.MarkerSearch.SearchType = MarkerSearchType.Peak;
            App.Value.MarkerSearch.Search();
        }
    }
    public static class MarkerCollectionExtension
    {
        /// <summary>
        /// Returns the chosen delegate without calling it.
        /// </summary>
        public static Action IsTrue(this bool source, Action enableFunc, Action disableFunc)
        {
            return source ? enableFunc : disableFunc;
        }

        public static BoundedMarkerSearchContext ToBoundedMarkerSearchContext(this object source)
        {
            // The cast throws InvalidCastException unless the source is a three-marker enum tuple.
            var src = (MarkerEnumTuple) source;
            var result = new BoundedMarkerSearchContext
            {
                LowerBoundMarker = src.First,
                TargetMarker = src.Second,
                UpperBoundMarker = src.Third
            };
            return result;
        }

        /// <summary>
        /// Orders the pair by data point, so First is the lower marker; markers at (50, 20) come
        /// back as (20, 50), and equal values keep their order because OrderBy is stable.
        /// </summary>
        public static MarkerTuple AdjustOrder(this MarkerTuple src)
        {
            var srcArray = new IAppMarker[] {src.First, src.Second};
            var sourceItems = srcArray.OrderBy(i => i.MarkerDataPointValue);
            return new MarkerTuple(sourceItems.First(), sourceItems.Last());
        }
    }
}
