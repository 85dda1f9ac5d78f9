/*
 * Presents one user-visible marker that is backed by two underlying markers, a reference and a
 * delta, and forwards reads and writes to whichever is active. Switching the active marker also
 * repoints MarkerPoint, so position, data point and valid state always address the active marker's
 * point. Setters change the point, refresh the position readout and then notify the parent
 * collection, often from a finally block so the parent hears about the change even when an earlier
 * step throws. While the marker is on it listens to the final data's DataReady event; each batch
 * can run a tracking search and then refresh the marker if the new data covers it. FinalData and
 * Parent must be assigned before IsOn is set to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Comparison;
using static ZENDARO.Common.Terminator;
using ZENDARO.Configurable;
using ZENDARO.Core.Interfaces.Common.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.GraphTypeConversions;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Markers
{
    internal class Marker : IMarkerControl, IRefDeltaMarker
    {
        #region Fields

        /// <summary>
        /// Selects which of the two underlying markers is active; it changes only through
        /// IsDeltaMarker, which also swaps CurrentMarker.
        /// </summary>
        private bool _isDeltaMarker;

        /// <summary>
        ///     this is the main reference marker of all the markers
        /// </summary>
        private IRefDeltaMarker _refMarker;

        /// <summary>
        ///     this is the original delta marker of all the markers
        /// </summary>
        private IRefDeltaMarker _deltaMarker;

        /// <summary>
        /// Backing value for IsOn; a change of this value attaches or detaches the DataReady
        /// handler.
        /// </summary>
        private bool _isOn;

        /// <summary>
        /// Source of the DataReady event that drives tracking and marker refreshes.
        /// </summary>
        private IFinalData _finalData;

        /// <summary>
        /// Records whether the handler is attached, so SubscribeEvent never attaches it twice or
        /// detaches it when it is not attached.
        /// </summary>
        private bool _eventSubscribed;

        /// <summary>
        /// Assign this through CurrentMarker rather than directly, so MarkerPoint stays pointing at
        /// this marker's point.
        /// </summary>
        private IRefDeltaMarker _currentMarker;

        /// <summary>
        /// Starts as LogMag, but the constructor installs no delegates for it; delegates are
        /// assigned only when ReadoutStyle changes to a different value.
        /// </summary>
        private MarkerReadoutStyle _readoutStyle;

        #endregion

        #region Constructor

        /// <summary>
        /// Starts in reference mode: refMaker must be non-null, because its point becomes
        /// MarkerPoint before its position readout is built.
        /// </summary>
        internal Marker(MarkerEnum id, IRefDeltaMarker deltaMaker, IRefDeltaMarker refMaker)
        {
            MarkerNum = id;
            _refMarker = refMaker;
            _deltaMarker = deltaMaker;
            // The CurrentMarker setter copies the reference marker's point into MarkerPoint, which
            // the readout refresh on the next line relies on.
            CurrentMarker = _refMarker;
            CurrentMarker.UpdatePositionReadout();
            _readoutStyle = MarkerReadoutStyle.LogMag;
        }

        #endregion

        #region InstanceLogic

        /// <summary>
        ///     subscribe to or unsubscribe from the final data ready event
        /// </summary>
        /// <param name="subscribe">true to subscribe, false to unsubscribe</param>
        private void SubscribeEvent(bool subscribe)
        {
            // Calls are idempotent: two calls with true attach the handler once, and false with
            // nothing attached does nothing.
            if (subscribe && !_eventSubscribed)
            {
                _finalData.DataReady += FinalDataDataReady;
                _eventSubscribed = true;
            }
            else if (!subscribe && _eventSubscribed)
            {
                _finalData.DataReady -= FinalDataDataReady;
                _eventSubscribed = false;
            }
        }

        /// <summary>
        ///     update marker when sweep domain is changed
        /// </summary>
        /// <param name="sweepDomain">sweep mode</param>
        public void NotifySweepDomainChanged(SweepDomainEnum sweepDomain)
        {
            // A domain not listed here leaves the previous minimum and maximum positions in place.
            switch (sweepDomain)
            {
                case SweepDomainEnum.Frequency:
                    MarkerPoint.MaxMarkerPosition = SystemConfigurable.MaxSystemFreq;
                    MarkerPoint.MinMarkerPosition = SystemConfigurable.MinSystemFreq;
                    break;
                case SweepDomainEnum.Distance:
                    MarkerPoint.MaxMarkerPosition = VnaConfigurable.MaxDistance;
                    MarkerPoint.MinMarkerPosition = VnaConfigurable.MinDistance;
                    break;
                case SweepDomainEnum.Time:
                    MarkerPoint.MaxMarkerPosition = VnaConfigurable.MaxTime;
                    MarkerPoint.MinMarkerPosition = VnaConfigurable.MinTime;
                    break;
            }
            // Recomputes the position from the unchanged display index over the sweep list, so the
            // marker keeps its place on screen in the new domain.
            MarkerPoint.MarkerPosition = MarkerHelper.FindAppropriatePosition(MarkerPoint.MarkerDisplayIndex,
                MarkerPoint.MarkerSweepList);
            CurrentMarker.UpdatePositionReadout();
        }

        /// <summary>
        /// update marker when sweep point list is changed
        /// </summary>
        public void NotifySweepListChanged()
        {
            // The first and last sweep entries are the bounds, so the first is treated as the
            // lowest value and the list must hold at least one entry.
            if (MarkerHelper.BoundaryCheck(MarkerPoint.MarkerPosition, MarkerPoint.MarkerSweepList[0],
                MarkerPoint.MarkerSweepList[MarkerPoint.MarkerSweepList.Count - 1]))
            {
                MarkerPoint.ValidState = MarkerValidState.Normal;
                // Back inside the range, the stored last position is restored rather than the
                // current one, and listeners get a full position change.
                MarkerPoint.MarkerPosition = MarkerPoint.LastMarkerPosition;
                CurrentMarker.UpdatePositionReadout();
                Parent.FireMarkerPositionChangedEvent(new MarkerEventArgs<double>(MarkerPosition, MarkerNum));
            }
            else
            {
                // Outside the range, a position below the first entry is flagged MinimumExceed and
                // anything else MaximumExceed; the position itself is left unchanged and only an
                // info update is raised.
                MarkerPoint.ValidState = MarkerPoint.MarkerPosition < MarkerPoint.MarkerSweepList[0]
                    ? MarkerValidState.MinimumExceed
                    : MarkerValidState.MaximumExceed;
                Parent.FireMarkerInfoUpdatedEvent(MarkerNum);
            }
        }

        /// <summary>
        /// update marker information
        /// </summary>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        public void UpdateMarker(int start,int stop)
        {
            // Refreshes only when the display index lies in [start - 1, stop]; for start 10 and
            // stop 20, an index of 9.5 refreshes while 8.9 returns early, so a point interpolated
            // just below start still updates.
            if (MarkerPoint.MarkerDisplayIndex < start - 1 || MarkerPoint.MarkerDisplayIndex > stop)
            {
                return;
            }
            MarkerPoint.UpdateMarker();
            Parent.FireMarkerInfoUpdatedEvent(MarkerNum);
        }

        /// <summary>
        ///     handle final data data ready
        /// </summary>
        private void FinalDataDataReady(object sender, TraceDataEventArgs e)
        {
            try
            {
                // The tracking search runs before the refresh, so the refresh reads the marker at
                // its newly found position.
                if (IsTrackingOn)
                {
                    // A bounded search reuses the search object's own start and stop, so
                    // MarkerSearch must also implement IIMarkerSearch.
                    if (((IIMarkerSearch)MarkerSearch).IsBounded)
                        MarkerSearch.Search(((IIMarkerSearch)MarkerSearch).MarkerStart, ((IIMarkerSearch)MarkerSearch).MarkerStop);
                    else
                        MarkerSearch.Search();
                }
                // A marker outside the sweep range is not refreshed; raising only an info update
                // lets its out-of-range state be redisplayed.
                if (MarkerPoint.ValidState == MarkerValidState.Normal)
                {
                    UpdateMarker(e.Start, e.Stop);
                }
                else
                {
                    Parent.FireMarkerInfoUpdatedEvent(MarkerNum);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failure in this marker does not
                // escape from the DataReady raise.
                ZENDARO.Common.MessageCenters.MessageCenter.Instance.LogDebugMessage(this, ex);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        ///     get or set this marker's parent
        /// </summary>
        public IIMarkerCollection Parent { get; internal set; }

        /// <summary>
        ///     the display control used to format this marker's readouts
        /// </summary>
        public IMarkerDisplayControl DisplayControl { get; internal set; }

        #endregion

        #region IMarkerControl Members

        /// <summary>
        ///     if the marker is on
        /// </summary>
        public bool IsOn
        {
            get { return _isOn; }
            set
            {
                // Setting the same value does nothing, so events and parent calls happen only on a
                // real change.
                if (value == _isOn)
                    return;
                try
                {
                    // The field changes first, so the event in the finally block reports the new
                    // state even if a later step throws.
                    _isOn = value;
                    if (value)
                    {
                        // When turning on, readout and point values are refreshed and a position
                        // change is raised before the handler is attached.
                        CurrentMarker.UpdatePositionReadout();
                        MarkerPoint.UpdateMarker();
                        Parent.FireMarkerPositionChangedEvent(new MarkerEventArgs<double>(MarkerPosition, MarkerNum));
                    }
                    SubscribeEvent(value);
                    if (value)
                    {
                        // The parent updates its active-marker choice according to the new on or
                        // off state.
                        Parent.SetActiveMarkerWithMarkerOn(MarkerNum);
                    }
                    else
                    {
                        Parent.SetActiveMarkerWithMarkerOff(MarkerNum);
                    }
                }
                finally
                {
                    // These run even when a step above throws, so listeners and the parent's
                    // any-marker-on and delta reference state stay in step with _isOn.
                    if (MarkerIsOnEvent != null)
                    {
                        MarkerIsOnEvent(this, new MarkerEventArgs<bool>(_isOn, MarkerNum));
                    }
                    Parent.SetAnyMarkerOn();
                    Parent.UpdateRefMarkerForDeltaMarker();
                }
            }
        }

        /// <summary>
        /// get or set isdelta
        /// </summary>
        public bool IsDeltaMarker
        {
            get { return _isDeltaMarker; }
            set
            {
                if(value==_isDeltaMarker)
                    return;
                _isDeltaMarker = value;
                // Swapping CurrentMarker also swaps MarkerPoint, so later position and data point
                // accessors address the other marker's point; the parent is not notified here,
                // only IsDeltaMarkerEvent is raised.
                CurrentMarker = (_isDeltaMarker ? _deltaMarker : _refMarker);
                CurrentMarker.UpdatePositionReadout();
                if (IsDeltaMarkerEvent != null)
                {
                    IsDeltaMarkerEvent(this, new MarkerEventArgs<bool>(value, MarkerNum));
                }
            }
        }

        /// <summary>
        /// get or set data point, zero based
        /// </summary>
        public int MarkerDataPointValue
        {
            get { return MarkerPoint.MarkerDataPoint; }
            set
            {
                if (value == MarkerPoint.MarkerDataPoint)
                    return;
                try
                {
                    MarkerPoint.MarkerDataPoint = value;
                    CurrentMarker.UpdatePositionReadout();
                    // When the active marker passes the ReferenceMarker check, the parent is asked
                    // to update the delta markers that depend on this one.
                    if (CurrentMarker is ReferenceMarker)
                    {
                        Parent.UpdateDeltaMarkerPerRefMarkerChange(MarkerNum);
                    }
                }
                finally
                {
                    // Raised even if the assignment failed, carrying whatever position the point
                    // now holds.
                    Parent.FireMarkerPositionChangedEvent(new MarkerEventArgs<double>(MarkerPosition, MarkerNum));
                }
            }
        }

        /// <summary>
        ///     no setter
        /// </summary>
        public float MarkerDisplayIndex { get { return MarkerPoint.MarkerDisplayIndex; } }

        /// <summary>
        ///     get or set marker position
        /// </summary>
        public double MarkerPosition
        {
            get { return MarkerPoint.MarkerPosition; }
            set
            {
                // A tolerance comparison, so tiny floating-point differences do not trigger
                // updates or events.
                if (Comparison.EssentiallyEqual(value, MarkerPoint.MarkerPosition))
                    return;
                try
                {
                    MarkerPoint.MarkerPosition = value;
                    CurrentMarker.UpdatePositionReadout();
                    if (CurrentMarker is ReferenceMarker)
                    {
                        Parent.UpdateDeltaMarkerPerRefMarkerChange(MarkerNum);
                    }
                }
                finally
                {
                    Parent.FireMarkerPositionChangedEvent(new MarkerEventArgs<double>(MarkerPosition, MarkerNum));
                }
            }
        }

        /// <summary>
        /// get marker value real non converted
        /// </summary>
        public float MarkerRealValue { get { return MarkerPoint.MarkerRealValue; } }

        /// <summary>
        /// get marker value imag non converted
        /// </summary>
        public float MarkerImagValue { get { return MarkerPoint.MarkerImagValue; } }

        /// <summary>
        ///     get or set current marker's ref marker
        /// </summary>
        public IMarker RefMarker
        {
            get { return _currentMarker.RefMarker; }
            set
            {
                // Only the active marker's reference changes; the inactive marker keeps its own.
                _currentMarker.RefMarker = value;
                CurrentMarker.UpdatePositionReadout();
            }
        }

        /// <summary>
        ///     get available reference marker list<br />
        ///     no setter
        /// </summary>
        public List<IMarker> AvailRefMarkers
        {
            get
            {
                // Rebuilt from the parent's current values on every read, so the list never goes
                // stale; the setter ignores its value.
                _currentMarker.AvailRefMarkers = Parent.AvailRefMarkers.Select(m => m.Value).ToList();
                return _currentMarker.AvailRefMarkers;
            }
            set { return; }
        }

        /// <summary>
        ///     get this marker's id
        /// </summary>
        public MarkerEnum MarkerNum { get; private set; }

        /// <summary>
        /// get or set valid state 
        /// </summary>
        public MarkerValidState ValidState
        {
            get { return MarkerPoint.ValidState; }
            set
            {
                if (value == MarkerPoint.ValidState)
                    return;
                try
                {
                    // On a return to Normal, the data point is clamped to the end that was
                    // exceeded: MaximumExceed with 201 sweep points gives point 200, and
                    // MinimumExceed gives 0; other transitions leave the data point alone.
                    if (value == MarkerValidState.Normal)
                    {
                        if (MarkerPoint.ValidState == MarkerValidState.MaximumExceed)
                        {
                            MarkerPoint.MarkerDataPoint = MarkerPoint.MarkerSweepList.Count - 1;
                        }
                        else if (MarkerPoint.ValidState == MarkerValidState.MinimumExceed)
                        {
                            MarkerPoint.MarkerDataPoint = 0;
                        }
                    }
                    // The state is set after the clamp, so the point already holds a valid data
                    // index when it becomes Normal.
                    MarkerPoint.ValidState = value;
                    CurrentMarker.UpdatePositionReadout();
                }
                finally
                {
                    Parent.FireMarkerPositionChangedEvent(new MarkerEventArgs<double>(MarkerPosition, MarkerNum));
                }
            }
        }

        /// <summary>
        /// get the position readout strings
        /// </summary>
        public string PositionReadout { get { return _currentMarker.PositionReadout; } }

        /// <summary>
        /// get the value readout strings
        /// </summary>
        public string ValueReadout { get { return _currentMarker.ValueReadout; } }

        /// <summary>
        /// combines position and value readouts according to the current format setting
        /// </summary>
        /// <param name="position"></param>
        /// <param name="value"></param>
        public string FormatReadoutString(string position, string value)
        {
            // Formatting belongs to DisplayControl, which must be assigned before any readout
            // string is requested.
            return DisplayControl.FormatMarker(MarkerNum, position, value);
        }

        /// <summary>
        /// composed string of position and value
        /// </summary>
        public string ReadoutString { get { return DisplayControl.Format(MarkerNum, CurrentMarker); } }

        /// <summary>
        ///     fire when MarkerIsOn value changed
        /// </summary>
        public event EventHandler<MarkerEventArgs<bool>> MarkerIsOnEvent;

        /// <summary>
        ///     fire when isdelta marker changed <br />
        ///     first event arg is value of isdelta <br />
        ///     second event arg is sender <br />
        /// </summary>
        public event EventHandler<MarkerEventArgs<bool>> IsDeltaMarkerEvent;

        /// <summary>
        /// current active marker
        /// </summary>
        internal IRefDeltaMarker CurrentMarker
        {
            get { return _currentMarker; }
            private set
            {
                _currentMarker = value;
                // Any value assigned directly to MarkerPoint is replaced the next time the active
                // marker switches.
                MarkerPoint = _currentMarker.MarkerPoint;
            }
        }

        /// <summary>
        /// final data
        /// </summary>
        public IFinalData FinalData
        {
            get { return _finalData; }
            set
            {
                // Keeps the subscription across a swap: the handler is detached from the old
                // source and attached to the new one only if it was attached before. When the old
                // source was null, the new one starts unsubscribed.
                bool wasSubscribed = false;
                if (_finalData != null)
                {
                    wasSubscribed = _eventSubscribed;
                    SubscribeEvent(false);
                }

                _finalData = value;
                if (wasSubscribed)
                {
                    SubscribeEvent(true);
                }
            }
        }

        /// <summary>
        /// main ref marker
        /// </summary>
        public IRefDeltaMarker ReferenceMarker
        {
            get { return _refMarker; }
            // Replacing this does not change CurrentMarker or MarkerPoint; the new object becomes
            // active only at the next IsDeltaMarker change.
            set { _refMarker = value; }
        }

        /// <summary>
        /// original delta marker
        /// </summary>
        public IRefDeltaMarker DeltaMarker
        {
            get { return _deltaMarker; }
            set { _deltaMarker = value; }
        }

        /// <summary>
        /// get or set the marker readout style
        /// </summary>
        public MarkerReadoutStyle ReadoutStyle
        {
            get { return _readoutStyle; }
            set
            {
                if (value == _readoutStyle)
                    return;
                _readoutStyle = value;
                // Both underlying markers are reconfigured whichever is active, so their readouts
                // match after a later switch.
                switch (_readoutStyle)
                {
                    case MarkerReadoutStyle.LinearMagPhase:
                    case MarkerReadoutStyle.LogMagPhase:
                        // Phase styles use the conversion for that style when one is registered;
                        // otherwise each marker keeps its previous format delegate, while the
                        // readout shows real and imaginary parts.
                        if (MarkerConversionDelegates != null && MarkerConversionDelegates.ContainsKey(_readoutStyle))
                        {
                            _refMarker.MarkerFormatDelegate = MarkerConversionDelegates[_readoutStyle];
                            _deltaMarker.MarkerFormatDelegate = MarkerConversionDelegates[_readoutStyle];
                        }
                        _refMarker.ValueReadoutDelegate = MarkerHelper.GetValueRealAndImagReadout;
                        _deltaMarker.ValueReadoutDelegate = MarkerHelper.GetValueRealAndImagReadout;
                        break;

                    default:
                        // Other styles pass the raw pair through unchanged as a complex value and
                        // read out only the real part.
                        _refMarker.MarkerFormatDelegate = (float r, float i) => new FloatComplex(r, i);
                        _refMarker.ValueReadoutDelegate = MarkerHelper.GetValueRealReadout;
                        _deltaMarker.MarkerFormatDelegate = (float r, float i) => new FloatComplex(r, i);
                        _deltaMarker.ValueReadoutDelegate = MarkerHelper.GetValueRealReadout;
                        break;
                }
                // Refreshes the point so its values are produced with the new delegates.
                MarkerPoint.UpdateMarker();
            }
        }

        /// <summary>
        /// set or get tracking state 
        /// </summary>
        public bool IsTrackingOn { get; set; }

        /// <summary>
        /// Get or set the marker search functionality object.
        /// </summary>
        public IMarkerSearch MarkerSearch { get; set; }

        /// <summary>
        /// get or set marker point
        /// </summary>
        public IMarkerPoint MarkerPoint { get; set; }

        /// <summary>
        /// conversion functions per readout style
        /// </summary>
        public Dictionary<MarkerReadoutStyle,Func<float,float,FloatComplex>> MarkerConversionDelegates { get; set; }
        
        /// <summary>
        /// get marker position from display index
        /// </summary>
        /// <param name="displayIndex"></param>
        public double GetMarkerPosition(float displayIndex)
        {
            // Converts a display index to a position over the current sweep list without moving
            // the marker.
            return MarkerHelper.FindAppropriatePosition(displayIndex, MarkerPoint.MarkerSweepList);           
        }

        /// <summary>
        /// update marker readouts
        /// </summary>
        public void UpdatePositionReadout()
        {
            CurrentMarker.UpdatePositionReadout();
        }

        public IGraphType GraphObject { get; set; }

        /// <summary>
        /// This delegate belongs to the Marker itself; ReadoutStyle sets the delegates of the
        /// reference and delta markers, not this one.
        /// </summary>
        public Func<float, float, TerminatorType, string> ValueReadoutDelegate { get; set; }

        public Func<float, float, FloatComplex> MarkerFormatDelegate { get; set; }
        #endregion
    }
}
