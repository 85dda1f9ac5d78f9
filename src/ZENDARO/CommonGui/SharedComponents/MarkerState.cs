/*
 * Wraps a display marker collection in IMarker objects and moves each marker through Idle,
 * Selected and Draggable as it is touched, dragged or moved by the knob. Mouse events find the
 * marker under the pointer and update the shared touched marker, the held flag and a readout
 * countdown. Render reads that same state to draw markers, frames and the readout. The knob
 * reaches MoveMarker through a delegate registered with DirectObjectLink whenever the active
 * marker changes. Scaling must be set before MarkerCollection, because the wrappers copy it when
 * they are built.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaGui.View;
using ZENDARO.ServiceHub;
using static ZENDARO.VnaGui.View.GuiEnum;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class MarkerState : IMarkerState
    {
        /// <summary>
        /// The readout stays on screen for this many Render calls after the pointer is released.
        /// </summary>
        private const int ShowTime = 8;

        protected IDisplayMarkerCollection _markerCollection;
        /// <summary>
        /// Each wrapper sits at the position where its display marker was enumerated. Code
        /// elsewhere indexes this list with the cast ActiveMarkerNum, so those numbers must match
        /// the list positions.
        /// </summary>
        protected List<IMarker> _markerCollectionWrapper;
        protected MarkerDisplayMode _markerDisplMode = MarkerDisplayMode.MarkerAndTableOn;
        /// <summary>
        /// Holds the last logical marker position. It is shared between knob moves, which step from
        /// it, and pointer drags, which overwrite it.
        /// </summary>
        protected SupportLibrary.PointF _pf = new SupportLibrary.PointF(10, 0);
        /// <summary>
        /// Holds the marker that Render draws last and that drags and knob steps act on. It stays
        /// null until the first Render or touch sets it.
        /// </summary>
        protected IMarker _touchedMarker;
        private readonly int _previousClick = SystemInformation.DoubleClickTime;

        private bool _mouseDown;
        /// <summary>
        /// Counts down once per Render only while the pointer is up, so the readout lingers after
        /// release.
        /// </summary>
        private long _timeRemain;

        #region IMarkerState implementations

        public virtual event EventHandler Touched;

        /// <summary>
        /// Assigning a collection rebuilds every wrapper and subscribes to that collection's
        /// events.
        /// </summary>
        public IDisplayMarkerCollection MarkerCollection
        {
            get
            {
                return _markerCollection;
            }
            set
            {
                _markerCollection = value;
                // Wrappers are named "1", "2", and so on in enumeration order, starting at Idle
                // and white.
                _markerCollectionWrapper = new List<IMarker>();
                _markerCollection.MarkerDisplayModeChanged += MarkerCollectionMarkerDisplayModeChanged;

                int i = 1;

                foreach (IDisplayMarker item in _markerCollection)
                {
                    item.IsOn = false;

                    //generate imarker collection. IMarker collection wraps DisplayMarker collection
                    _markerCollectionWrapper.Add(new Marker
                    {
                        MarkerState = EnumMarkerState.Idle,
                        Name = i.ToString(),
                        Foreground = Color.White,
                        Scaling = Scaling,
                        MarkerContext = item
                    });

                    i++;
                }

                // Every marker is moved to position 250 in descending MarkerNum order, and only
                // after that is each one switched off.
                List<IMarker> orderedMarkers = _markerCollectionWrapper.OrderByDescending(m => m.MarkerContext.MarkerNum).ToList();

                //sorting to make sure update marker events get fired in order of m6, m5, m4, m3, m2 then m1
                orderedMarkers.ForEach(m =>
                    {
                        //update marker location
                        _markerCollection.UpdateMarkerInfo(m.MarkerContext.MarkerNum, 250);
                    });

                orderedMarkers.ForEach(m =>
                {
                    m.MarkerContext.IsOn = false;
                });

                orderedMarkers.ForEach(m =>
                {
                    // These handlers are attached only after the position updates and the
                    // switch-off above, so those steps do not reach them.
                    m.MarkerContext.MarkerIsOnEvent += MarkerIsOnEvent;
                });

                // Later changes to the active marker call MarkerCollectionActiveMarkerNumEvent,
                // which arms the knob for that marker.
                _markerCollection.ActiveMarkerNumEvent += MarkerCollectionActiveMarkerNumEvent;
            }
        }

        public IScaling Scaling { get; set; }

        /// <summary>
        /// While set, the touched in-bound marker's line is drawn without emphasis.
        /// </summary>
        public bool IsTouchLocked { get; set; }

        public void OnClick(EventArgs e)
        {
        }

        public void OnKnobTurn(int step, bool isForward)
        {
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
            CheckMarkerMove(e);
        }

        /// <summary>
        /// Releasing the pointer ends any drag. A marker chosen on this press moves from Selected
        /// to Draggable, so it is the next press and move that drags it.
        /// </summary>
        public virtual void OnMouseUp(MouseEventArgs e)
        {
            _mouseDown = false;

            if (_touchedMarker != null)
            {
                switch (_touchedMarker.MarkerState)
                {
                    case EnumMarkerState.Idle:
                        break;
                    case EnumMarkerState.Selected:
                        _touchedMarker.MarkerState = EnumMarkerState.Draggable;
                        break;
                    case EnumMarkerState.Draggable:
                        break;
                }
            }
        }

        /// <summary>
        /// Nothing is drawn until a collection is set or while the display mode is
        /// MarkerAndTableOff. Markers that are off are skipped. Circular scalings draw no marker
        /// lines.
        /// </summary>
        public virtual void Render(Graphics graphics)
        {
            if (_markerCollectionWrapper == null)
                return;

            if (_markerDisplMode == MarkerDisplayMode.MarkerAndTableOff)
                return;

            //draw marker and marker number frame and markerline
            if (Scaling.IsCircularType)
            {
                _markerCollectionWrapper.Where(marker => marker.MarkerContext.IsOn)
                    .ForEach(marker => marker.DrawMarker(graphics, true, GetMarkerNumFrameShape(marker.MarkerContext.IsTrackingOn, marker.MarkerContext.TrackingMode)));
            }
            else
            {
                _markerCollectionWrapper.Where(marker => marker.MarkerContext.IsOn).Where(marker => marker.MarkerContext.ValidState != MarkerValidState.InBound)
                    .ForEach(marker => marker.DrawMarker(graphics, true, GetMarkerNumFrameShape(marker.MarkerContext.IsTrackingOn, marker.MarkerContext.TrackingMode)));

                // In-bound markers are drawn after the parked ones so they end up on top, and they
                // get a line that is not emphasised.
                _markerCollectionWrapper.Where(marker => marker.MarkerContext.IsOn).Where(marker => marker.MarkerContext.ValidState == MarkerValidState.InBound)
                        .ForEach(marker => marker.DrawMarker(graphics, true, GetMarkerNumFrameShape(marker.MarkerContext.IsTrackingOn, marker.MarkerContext.TrackingMode))
                        .DrawMarkerLine(false, graphics));
            }

            // The touched marker is drawn last so it sits above the others. Only an in-bound
            // marker gets the emphasised line, and only while touch is unlocked.
            if (_touchedMarker != null && _touchedMarker.MarkerContext.IsOn)
            {
                if (_touchedMarker.MarkerContext.ValidState == MarkerValidState.InBound)
                {
                    _touchedMarker.DrawMarker(graphics, true, GetMarkerNumFrameShape(_touchedMarker.MarkerContext.IsTrackingOn, _touchedMarker.MarkerContext.TrackingMode))
                    .DrawMarkerLine(!IsTouchLocked, graphics);
                }
                else
                {
                    _touchedMarker.DrawMarker(graphics, true, GetMarkerNumFrameShape(_touchedMarker.MarkerContext.IsTrackingOn, _touchedMarker.MarkerContext.TrackingMode));
                }

                Marker mk = (Marker)_touchedMarker.MarkerContext;
                // The touched marker sends an update event on every Render in which it is on.
                mk.SendMarkerUpdateEvent();
            }

            //first touch, touch any marker or not.
            if (_touchedMarker == null)
            {
                // On the first Render the active marker becomes the touched one, and the method
                // returns before any readout is drawn.
                _touchedMarker = _markerCollectionWrapper[(int)_markerCollection.ActiveMarkerNum];
                return;
            }

            // The readout is drawn while the pointer is held or the countdown is above zero. After
            // a release, a countdown of 8 shows it for 8 more renders: 8 becomes 7 and so on down
            // to 0.
            if (_timeRemain > 0 | _mouseDown)
            {
                var tuple = Tuple.New(15, DrawableMarker.IsMarkerReadingBold);

                if (_touchedMarker.MarkerContext.IsOn)
                    _touchedMarker.DrawMarkerReadout(graphics, 15,  tuple, true);

                if (!_mouseDown)
                {
                    _timeRemain--;
                }

                if (_timeRemain <= 0)
                {
                    _timeRemain = 0;
                }
            }
        }

        /// <summary>
        /// Peak and PeakBetweenMarkers tracking give an upward triangle, any other tracking mode
        /// gives a downward triangle, and a marker that is not tracking gets a rectangle.
        /// </summary>
        DrawableMarker.FrameShape GetMarkerNumFrameShape(bool isTrackingOn, TrackingMode trackingMode)
        {
            if (isTrackingOn)
            {
                switch (trackingMode)
                {
                    case TrackingMode.Peak:
                    case TrackingMode.PeakBetweenMarkers:
                        return DrawableMarker.FrameShape.UpPointingTriangle;
                    default:
                        return DrawableMarker.FrameShape.DownPointingTriangle;
                }
            }
            else
            {
                return DrawableMarker.FrameShape.Rectangle;
            }
        }

        public void Resize(Size size)
        {
        }
        #endregion

        [Async]
        private void CheckMarkerMove(MouseEventArgs e)
        {
            if (_markerDisplMode == MarkerDisplayMode.MarkerAndTableOff)
                return;

            // Only an in-bound marker that was made Draggable by an earlier touch and is
            // still held down follows the finger.
            if (_touchedMarker != null && _touchedMarker.MarkerState == EnumMarkerState.Draggable && _mouseDown
                && _touchedMarker.MarkerContext.IsOn && _touchedMarker.MarkerContext.ValidState == MarkerValidState.InBound)
            {
                UpdateMarkerInfo(e);
            }
        }
        
        /// <summary>
        /// A hit on an in-bound marker advances its state: Idle goes to Selected and Selected goes
        /// to Draggable. It also makes that marker active, marks the pointer as held and restarts
        /// the readout countdown.
        /// </summary>
        protected void CheckMarkerTouched(MouseEventArgs e)
        {
            if (_markerCollectionWrapper == null)
                return;

            IMarker marker = FindTouchedMarker(e);

            if (marker != null)
            {
                // Touching a different marker sends the previously touched one back to Idle.
                if (_touchedMarker != null && _touchedMarker.MarkerContext.MarkerNum != marker.MarkerContext.MarkerNum)
                {
                    _touchedMarker.MarkerState = EnumMarkerState.Idle;
                }

                _touchedMarker = marker;

                // A marker whose ValidState is not InBound (a parked one) can be made active this way but never
                // selected or dragged. It returns before the readout timer starts and before
                // Touched is raised.
                if (_touchedMarker.MarkerContext.ValidState != MarkerValidState.InBound)
                {
                    _touchedMarker.MarkerState = EnumMarkerState.Idle;
                    return;
                }

                switch (_touchedMarker.MarkerState)
                {
                    case EnumMarkerState.Idle:
                        _touchedMarker.MarkerState = EnumMarkerState.Selected;
                        break;
                    case EnumMarkerState.Selected:
                        _touchedMarker.MarkerState = EnumMarkerState.Draggable;
                        break;
                    case EnumMarkerState.Draggable:
                        break;
                }

                _markerCollection.ActiveMarkerNum = marker.MarkerContext.MarkerNum;
                _mouseDown = true;
                _timeRemain = ShowTime;
            }
            else
            {
                // A press on empty space ends the readout at once and clears the held flag.
                _timeRemain = 0;
                _mouseDown = false;
            }

            Touched.Fire(this, EventArgs.Empty);
        }

        /// <summary>
        /// Picks the first marker that is on and hit by the point, in wrapper order, so the
        /// lowest-placed wrapper wins where markers overlap. Each wrapper is cast to UIElement for
        /// the hit test.
        /// </summary>
        protected IMarker FindTouchedMarker(MouseEventArgs e)
        {
            IMarker marker =
                _markerCollectionWrapper.Where(m => m.MarkerContext.IsOn).FirstOrDefault(mkr => (mkr as UIElement).IsTouched(new Point(e.X, e.Y)));

            return marker;
        }

        /// <summary>
        /// A double click on empty space moves the active marker to the pointer's position. A
        /// double click on a marker leaves everything as it is and returns true.
        /// </summary>
        private bool IsMouseDoubleClicked(MouseEventArgs e)
        {
            var isDoubleClicked = true;
            IMarker marker = FindTouchedMarker(e);

            if (marker == null)
            {
                isDoubleClicked = false;
                _touchedMarker = _markerCollectionWrapper[(int)_markerCollection.ActiveMarkerNum];

                if (_touchedMarker.MarkerContext.IsOn && _touchedMarker.MarkerContext.IsOn)
                {
                    UpdateMarkerInfo(e);
                }
            }

            return isDoubleClicked;
        }

        /// <summary>
        /// Makes the newly active marker touched and Draggable, so that MoveMarker accepts knob
        /// steps for it.
        /// </summary>
        private void MarkerCollectionActiveMarkerNumEvent(object sender, MarkerEventArgs<MarkerEnum> e)
        {
            _touchedMarker = _markerCollectionWrapper[(int)e.MarkerNum];
            _touchedMarker.MarkerState = EnumMarkerState.Draggable;

            // Seeds the knob position from where the marker currently is, so the first step starts
            // from there.
            _pf = _touchedMarker.GetMarkerCurrentrPosition();

            DirectObjectLink.Instance().Registrate(MoveMarker);
            DirectObjectLink.Instance().LastPos = (int)_pf.X;
        }

        private void MarkerCollectionMarkerDisplayModeChanged(object sender, EventArgs e)
        {
            // The sender carries the new display mode. It is stored for Render and passed on to
            // each context that is a Marker.
            _markerDisplMode = (MarkerDisplayMode)sender;

            foreach (IMarker marker in _markerCollectionWrapper)
            {
                Marker mk = marker.MarkerContext as Marker;

                if (mk != null)
                {
                    mk.DisplayMode = _markerDisplMode;
                }
            }
        }

        private void MarkerIsOnEvent(object sender, MarkerEventArgs<bool> e)
        {
        }

        /// <summary>
        /// Each knob detent moves the marker by DataPoint divided by the drawing width, rounded
        /// down with a minimum of 1. For example, 1001 points over 400 pixels gives 2, and 201 over
        /// 400 gives 1. The result is clamped to the range 0 to DataPoint-1 and returned even when
        /// no move happens.
        /// </summary>
        private int MoveMarker(DirectObjectLink.Direction d)
        {
            IScaling scaling = Scaling;
            int step = scaling.DataPoint / scaling.DrawSpec.Width;

            if (step <= 0)
            {
                step = 1;
            }

            if (_touchedMarker != null && _touchedMarker.MarkerState == EnumMarkerState.Draggable)
            {
                if (d == DirectObjectLink.Direction.clockwise)
                {
                    _pf.X = (int)_pf.X + step;
                }
                else
                {
                    _pf.X = (int)_pf.X - step;
                }

                // For example, with 201 points a position of 200 stepped clockwise by 1 reaches
                // 201 and is clamped back to 200.
                int maxMarkerlimit = _touchedMarker.Scaling.DataPoint - 1;
                _pf.X = _pf.X > maxMarkerlimit ? maxMarkerlimit : _pf.X;
                _pf.X = _pf.X <= 0 ? 0 : _pf.X;

                MarkerCollection.UpdateMarkerInfo(_touchedMarker.MarkerContext.MarkerNum, (int)_pf.X);
            }

            return (int)_pf.X;
        }

        /// <summary>
        /// Converts the pointer to a logical position, drops the fraction and clamps the result to
        /// the range 0 to DataPoint-1. For example, 512.7 with 401 points gives 512, which is
        /// clamped to 400, and -3.2 gives -3, which is clamped to 0.
        /// </summary>
        private void UpdateMarkerInfo(MouseEventArgs e)
        {
            _pf = _touchedMarker.Scaling.ToLogicalPosition(new Point(e.X, e.Y));
            int markerPosition = (int)_pf.X;

            int maxMarkerlimit = _touchedMarker.Scaling.DataPoint - 1;
            markerPosition = markerPosition > maxMarkerlimit ? maxMarkerlimit : markerPosition;
            markerPosition = markerPosition <= 0 ? 0 : markerPosition;

            MarkerCollection.UpdateMarkerInfo(_touchedMarker.MarkerContext.MarkerNum, markerPosition);
        }

        #region IUIController implementations

        public virtual void OnMouseDown(MouseEventArgs e)
        {
            CheckMarkerTouched(e);
        }

        public event EventHandler MarkStateChanged;

        /// <summary>
        /// Handlers receive the MarkerStateEnum value as the sender argument, not this object.
        /// </summary>
        internal void RaiseEvent(MarkerStateEnum state, EventArgs e)
        {
            if (MarkStateChanged != null)
                MarkStateChanged(state, e);
        }

        public void OnMouseDoubleClicked(MouseEventArgs e)
        {
            IsMouseDoubleClicked(e);
        }

        #endregion
    }

    /// <summary>
    /// Builds a System.Tuple with its type arguments inferred from the values, as Render does for
    /// the readout size and bold flag.
    /// </summary>
    public static class Tuple
    {
        public static System.Tuple<T1, T2> New<T1, T2>(T1 fst, T2 snd)
        {
            return new System.Tuple<T1, T2>(fst, snd);
        }
    }
}
