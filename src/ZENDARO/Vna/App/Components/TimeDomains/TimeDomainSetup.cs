/*
 * Holds the time-domain display settings for a sweep: window shape, trip path, a distance range
 * and a time range that are kept in step, and an automatic choice between lowpass and bandpass
 * response. Distance is the master value. Setting a time converts it to a distance using the
 * current line medium's propagation velocity, and both ranges are then written back from that
 * distance. The range setups, line media setup, sweep context and trace setups are assigned
 * through internal properties and must be set before the members that use them. Their events are
 * re-raised on this object, and most setters fire ActionNeededEvent with SweepChanged. While
 * AutoOn is set, each frequency-list change in the sweep context picks the response type again and
 * pushes it to every trace setup.
 */
using System;
using System.Collections.Generic;

using ZENDARO.Common.Comparison;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;

using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;

using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.Vna.App.TimeDomains;

using ActionFlag = ZENDARO.VnaApp.IntMTConstants.ActionFlag;

namespace ZENDARO.Vna.App.Components.TimeDomains
  {
  /// <summary>
  /// Time Domain setup
  /// </summary>
  public class TimeDomainSetup : ITimeDomainSetup, IValidationMessage, INotifyAction
    {
    private TDWindowShapeEnum _windowing;
    private TDTripDefinitionEnum _tripPath = TDTripDefinitionEnum.RoundTrip;
    private Dictionary<TDDisplayUnitEnum, IRangeSetup> _rangeSetups;

    /// <summary>
    /// The value must be non-null and must hold both the Distance and Time keys, because the
    /// indexers below throw otherwise. Handlers are detached from the previous dictionary first, so
    /// replaced range setups stop forwarding start, stop and sweep-list changes here.
    /// </summary>
    internal Dictionary<TDDisplayUnitEnum, IRangeSetup> RangeSetups
      {
      get { return _rangeSetups; }

      set
        {
        if (_rangeSetups != null)
          {
          _rangeSetups[TDDisplayUnitEnum.Distance].StartChangedEvent -= TimeDomainStartDistChangedEvent;
          _rangeSetups[TDDisplayUnitEnum.Distance].StopChangedEvent -= TimeDomainStopDistChangedEvent;
          _rangeSetups[TDDisplayUnitEnum.Distance].SweepListChangedEvent -= TimeDomainDistanceSweepListChangedEvent;
          _rangeSetups[TDDisplayUnitEnum.Time].SweepListChangedEvent -= TimeDomainTimeSweepListChangedEvent;
          _rangeSetups[TDDisplayUnitEnum.Time].StartChangedEvent -= TimeDomainStartTimeChangedEvent;
          _rangeSetups[TDDisplayUnitEnum.Time].StopChangedEvent -= TimeDomainStopTimeChangedEvent;
          }

        _rangeSetups = value;

        _rangeSetups[TDDisplayUnitEnum.Distance].StartChangedEvent += TimeDomainStartDistChangedEvent;
        _rangeSetups[TDDisplayUnitEnum.Distance].StopChangedEvent += TimeDomainStopDistChangedEvent;
        _rangeSetups[TDDisplayUnitEnum.Distance].SweepListChangedEvent += TimeDomainDistanceSweepListChangedEvent;
        _rangeSetups[TDDisplayUnitEnum.Time].SweepListChangedEvent += TimeDomainTimeSweepListChangedEvent;
        _rangeSetups[TDDisplayUnitEnum.Time].StartChangedEvent += TimeDomainStartTimeChangedEvent;
        _rangeSetups[TDDisplayUnitEnum.Time].StopChangedEvent += TimeDomainStopTimeChangedEvent;
        }
      }

    /// <summary>
    /// Upper limit for the distance stop. DMax stores it here and pushes it into the distance
    /// range.
    /// </summary>
    private double _dMax;

    /// <summary>
    /// Event window shape changed
    /// </summary>
    public event EventHandler<Common.Events.OneParamEventArg<TDWindowShapeEnum>> WindowShapeChangedEvent;

    /// <summary>
    /// Event for trip path changed
    /// </summary>
    public event EventHandler<Common.Events.OneParamEventArg<TDTripDefinitionEnum>> TripPathChangedEvent;

    /// <summary>
    /// Event for distance start changed
    /// </summary>
    public event EventHandler<Common.Events.OneParamEventArg<double>> DistStartChangedEvent;

    /// <summary>
    /// Event for distance stop changed
    /// </summary>
    public event EventHandler<Common.Events.OneParamEventArg<double>> DistStopChangedEvent;

    /// <summary>
    /// Event for time start changed
    /// </summary>
    public event EventHandler<Common.Events.OneParamEventArg<double>> TimeStartChangedEvent;

    /// <summary>
    /// Event for time stop changed
    /// </summary>
    public event EventHandler<Common.Events.OneParamEventArg<double>> TimeStopChangedEvent;

    /// <summary>
    /// Gets or sets the start distance
    /// </summary>
    public double DistStart
      {
      get { return RangeSetups[TDDisplayUnitEnum.Distance].Start; }

      set
        {
        // The tolerance comparison keeps a no-op assignment from firing SweepChanged.
        // DistStartChangedEvent is raised only from the distance range's own StartChangedEvent
        // relay further down.
        if (value.EssentiallyEqual(RangeSetups[TDDisplayUnitEnum.Distance].Start))
          return;
        SetDistStart(value);
        this.ActionNeededEvent.Fire(this, ActionFlag.SweepChanged);
        }
      }

    /// <summary>
    /// Gets or sets the stop distance
    /// </summary>
    public double DistStop
      {
      get { return RangeSetups[TDDisplayUnitEnum.Distance].Stop; }

      set
        {
        if (value.EssentiallyEqual(RangeSetups[TDDisplayUnitEnum.Distance].Stop))
          return;

        SetDistStop(value);
        this.ActionNeededEvent.Fire(this, ActionFlag.SweepChanged);
        }
      }

    /// <summary>
    /// Gets or sets the start time
    /// </summary>
    public double TimeStart
      {
      get { return RangeSetups[TDDisplayUnitEnum.Time].Start; }

      set
        {
        if (value.EssentiallyEqual(RangeSetups[TDDisplayUnitEnum.Time].Start))
          return;

        SetTimeStart(value);
        this.ActionNeededEvent.Fire(this, ActionFlag.SweepChanged);

        // The range setup may store something other than the requested value. In that case
        // listeners are sent the stored start rather than the value that was passed in.
        if (!value.EssentiallyEqual(RangeSetups[TDDisplayUnitEnum.Time].Start))
          this.TimeStartChangedEvent.Fire(this, RangeSetups[TDDisplayUnitEnum.Time].Start);
        
        }
      }

    /// <summary>
    /// Gets or sets the stop time
    /// </summary>
    public double TimeStop
      {
      get { return RangeSetups[TDDisplayUnitEnum.Time].Stop; }

      set
        {
        if (value.EssentiallyEqual(RangeSetups[TDDisplayUnitEnum.Time].Stop))
          return;

        SetTimeStop(value);
        this.ActionNeededEvent.Fire(this, ActionFlag.SweepChanged);

        // Same check as TimeStart: listeners get the value the time range actually kept.
        if (!value.EssentiallyEqual( RangeSetups[TDDisplayUnitEnum.Time].Stop))
          this.TimeStopChangedEvent.Fire(this, RangeSetups[TDDisplayUnitEnum.Time].Stop);
        
        }
      }

    /// <summary>
    /// Gets or sets a value indicating whether allow negative range
    /// </summary>
    public bool AllowNegativeRange
      {
      get { return _allowNegativeRange; }

      set
        {
        // Both ranges get the flag only on a real change, so they always match this field after
        // any assignment.
        if (value == _allowNegativeRange)
          return;

        _allowNegativeRange = value;

        RangeSetups[TDDisplayUnitEnum.Time].AllowNegativeValue = _allowNegativeRange;
        RangeSetups[TDDisplayUnitEnum.Distance].AllowNegativeValue = _allowNegativeRange;
        }
      }

    private bool _allowNegativeRange;

    /// <summary>
    /// Gets or sets a value indicating whether message is on
    /// </summary>
    public bool MessageIsOn
      {
      get { return _messageIsOn; }

      set
        {
        // There is no equality check here, so every assignment is pushed to both ranges again.
        _messageIsOn = value;
        RangeSetups[TDDisplayUnitEnum.Distance].MessageIsOn = _messageIsOn;
        RangeSetups[TDDisplayUnitEnum.Time].MessageIsOn = _messageIsOn;
        }
      }

    private bool _messageIsOn;

    /// <summary>
    /// The time start is computed from the distance start read back after assignment, not from val.
    /// This lets the time range follow whatever the distance range accepted.
    /// </summary>
    private void SetDistStart(double val)
      {
      RangeSetups[TDDisplayUnitEnum.Distance].Start = val;
      var time = UnitConversion.ConvertDistanceToTimeWPropVel(RangeSetups[TDDisplayUnitEnum.Distance].Start,
        GetPropVelocity(this.LineMediaSetup.LineType));

      RangeSetups[TDDisplayUnitEnum.Time].Start = time;
      }

    private void SetDistStop(double val)
      {
      RangeSetups[TDDisplayUnitEnum.Distance].Stop = val;
      var time = UnitConversion.ConvertDistanceToTimeWPropVel(RangeSetups[TDDisplayUnitEnum.Distance].Stop,
        GetPropVelocity(this.LineMediaSetup.LineType));

      RangeSetups[TDDisplayUnitEnum.Time].Stop = time;
      }

    /// <summary>
    /// The time value is converted to a distance and applied through SetDistStart, so distance
    /// stays the master. DistStop is captured first. If setting the start moved the stop,
    /// SetDistStop is rerun with the new stop so the time stop is recalculated to match.
    /// </summary>
    private void SetTimeStart(double val)
      {
      var distStop = DistStop;

      var dist = UnitConversion.ConvertTimeToDistanceWPropVel(val,
        GetPropVelocity(this.LineMediaSetup.LineType));
      SetDistStart(dist);

      if (!distStop.EssentiallyEqual(DistStop))
        SetDistStop(DistStop);
      }

    /// <summary>
    /// Mirror of SetTimeStart: it re-derives the start when setting the stop changed it.
    /// </summary>
    private void SetTimeStop(double val)
      {
      var distStart = DistStart;

      var dist = UnitConversion.ConvertTimeToDistanceWPropVel(val,
        GetPropVelocity(this.LineMediaSetup.LineType));
      SetDistStop(dist);

      if (!distStart.EssentiallyEqual(DistStart))
        SetDistStart(DistStart);
      }

    /// <summary>
    /// Get prop velocity
    /// </summary>
    /// <param name="lineType">
    /// The line type.
    /// </param>
    /// <returns>
    /// Returns the prop velocity.
    /// </returns>
    private double GetPropVelocity(LineType lineType)
      {
      // For a waveguide the divisor is fixed at 1.0 and the collection is never read. Any other
      // line type must have an entry in LineMediaCollection.
      if (lineType == LineType.Waveguide)
        return 1.0;

      return this.LineMediaSetup.LineMediaCollection[lineType].PropVelOrCutOffFreq;
      }

    /// <summary>
    /// The new list is copied into the shared sweep context, so DistanceList returns it. Unlike the
    /// start/stop relays, the original sender is passed on rather than this.
    /// </summary>
    private void TimeDomainDistanceSweepListChangedEvent(object sender, EventArgs e)
      {
      SweepContext.DistanceList = RangeSetups[TDDisplayUnitEnum.Distance].SweepList;
      this.DistSweepListChangedEvent.Fire(sender);
      }

    private void TimeDomainTimeSweepListChangedEvent(object sender, EventArgs e)
      {
      SweepContext.TimeList = RangeSetups[TDDisplayUnitEnum.Time].SweepList;
      this.TimeSweepListChangedEvent.Fire(sender);
      }
    
    /// <summary>
    /// These four relays re-raise range start/stop changes with this object as the sender.
    /// </summary>
    private void TimeDomainStartDistChangedEvent(object sender, Common.Events.OneParamEventArg<double> e)
      {
      this.DistStartChangedEvent.Fire(this, e.Arg1);
      }

    private void TimeDomainStopDistChangedEvent(object sender, Common.Events.OneParamEventArg<double> e)
      {
      this.DistStopChangedEvent.Fire(this, e.Arg1);
      }

    private void TimeDomainStartTimeChangedEvent(object sender, Common.Events.OneParamEventArg<double> e)
      {
      this.TimeStartChangedEvent.Fire(this, e.Arg1);
      }

    private void TimeDomainStopTimeChangedEvent(object sender, Common.Events.OneParamEventArg<double> e)
      {
      this.TimeStopChangedEvent.Fire(this, e.Arg1);
      }

    /// <summary>
    /// Line media setup get set
    /// </summary>
    public ILineMediaSetup LineMediaSetup
      {
      get { return _lineMediaSetup; }

      // Only the type-changed subscription moves from the old setup to the new one. The velocity
      // subscription is attached to whichever LineMedia is current when the setup is assigned.
      internal set
        {
        if (_lineMediaSetup != null)
          _lineMediaSetup.LineMediaTypeChangedEvent -= LineMediaSetupLineMediaSetupTypeChangedEvent;

        _lineMediaSetup = value;

        if (_lineMediaSetup != null)
          {
          _lineMediaSetup.LineMediaTypeChangedEvent += LineMediaSetupLineMediaSetupTypeChangedEvent;
          _lineMediaSetup.LineMedia.PropVelOrCutOffFreqChangedEvent += LineMediaPropVelOrCutOffFreqChangedEvent;
          }
        }
      }

    private bool _autoOn;

    /// <summary>
    /// Gets or sets a value indicating whether auto on
    /// </summary>
    public bool AutoOn
      {
      get { return _autoOn; }

      set
        {
        // The equality guard keeps SweepContextFreqListChangedEvent from being attached more than
        // once. Turning AutoOn on picks a response type immediately, and later frequency-list
        // changes keep it current until AutoOn is turned off.
        if (value == _autoOn)
          return;

        _autoOn = value;

        foreach (var setup in this.TDTraceSetups)
          {
          setup.AutoOn = value;
          }

        if (_autoOn)
          {
          AutoSelectResponseType();
          this.SweepContext.FreqListChangedEvent += SweepContextFreqListChangedEvent;
          }
        else
          {
          this.SweepContext.FreqListChangedEvent -= SweepContextFreqListChangedEvent;
          }
        }
      }

    private TDResponseType _autoResponseType;

    /// <summary>
    /// Gets the auto response type
    /// </summary>
    public TDResponseType AutoResponseType
      {
      get { return _autoResponseType; }

      // Trace setups are updated and the changed event is fired only when the type differs from
      // the current one.
      private set
        {
        if (value == _autoResponseType)
          return;

        _autoResponseType = value;

        foreach (var setup in this.TDTraceSetups)
          {
          setup.AutoResponseType = value;
          }

        this.AutoResponseTypeChangedEvent.Fire(this, _autoResponseType);
        }
      }

    /// <summary>
    /// Event for auto response type changed.
    /// </summary>
    public event EventHandler<Common.Events.OneParamEventArg<TDResponseType>> AutoResponseTypeChangedEvent;


    private void SweepContextFreqListChangedEvent(object sender, EventArgs e)
      {
      AutoSelectResponseType();
      }

    /// <summary>
    /// Requires SweepContext.FreqList to contain at least one frequency, because IsLowpassAllowed
    /// indexes freqList[0].
    /// </summary>
    private void AutoSelectResponseType()
      {
      var freqList = this.SweepContext.FreqList;
      if (IsLowpassAllowed(freqList))
        this.AutoResponseType = TDResponseType.Lowpass;
      else
        this.AutoResponseType = TDResponseType.Bandpass;

      }

    /// <summary>
    /// The spacing is the gap between the first two points, or half the first frequency when there
    /// is one point or zero spacing. numPointsInterp counts the missing points between zero and the
    /// first frequency. Lowpass is allowed if that count is at most 10, or at most 2% of the point
    /// count (integer division). Example: start 10 MHz with 10 MHz spacing gives 10 &lt; 20, so 0
    /// and lowpass. Start 1 GHz with 10 MHz spacing over 1001 points gives 99, which exceeds both
    /// 10 and 2002/100 = 20, so bandpass. A single point at 0 gives 0/0, which is NaN, so bandpass.
    /// </summary>
    private static bool IsLowpassAllowed(IList<double> freqList)
      {
      var freqSpacing = freqList.Count >= 2 ? freqList[1] - freqList[0] : freqList[0] / 2.0;

      if (Math.Abs(freqSpacing - 0) < double.Epsilon)
        freqSpacing = freqList[0] / 2.0;

      var numPointsInterp = freqList[0] < (2.0 * freqSpacing) ? 0.0 : (freqList[0] / freqSpacing) - 1.0;

      return numPointsInterp <= 10.0 || numPointsInterp <= ((freqList.Count * 2) / 100);
      }

    /// <summary>
    /// The velocity handler is removed from every media entry and then attached only to the newly
    /// selected type, so exactly one entry drives updates. The time range is then rebuilt from the
    /// unchanged distance range. The finally block fires SweepChanged even if a lookup throws.
    /// </summary>
    private void LineMediaSetupLineMediaSetupTypeChangedEvent(object sender, Common.Events.OneParamEventArg<LineType> e)
      {
      try
        {
        if (_lineMediaSetup != null)
          {
          foreach (var kvp in _lineMediaSetup.LineMediaCollection)
            {
            kvp.Value.PropVelOrCutOffFreqChangedEvent -= LineMediaPropVelOrCutOffFreqChangedEvent;
            }
          _lineMediaSetup.LineMediaCollection[e.Arg1].PropVelOrCutOffFreqChangedEvent += LineMediaPropVelOrCutOffFreqChangedEvent;
          }

        // Update the Time Unit Setup start and stop
        RangeSetups[TDDisplayUnitEnum.Time].Start = UnitConversion.ConvertDistanceToTimeWPropVel(
          RangeSetups[TDDisplayUnitEnum.Distance].Start,
          GetPropVelocity(this.LineMediaSetup.LineType));

        RangeSetups[TDDisplayUnitEnum.Time].Stop = UnitConversion.ConvertDistanceToTimeWPropVel(
          RangeSetups[TDDisplayUnitEnum.Distance].Stop, GetPropVelocity(this.LineMediaSetup.LineType));

        this.UpdateCalculateMessageShowStatus();
        }
      finally
        {
        this.ActionNeededEvent.Fire(this, ActionFlag.SweepChanged);
        }
      }

    private void UpdateCalculateMessageShowStatus()
      {
      // Uses the point count stored by UpdateTimeList. Before that has been called the count is 0,
      // so the flag stays false.
      if (this.LineMediaSetup.LineType == LineType.Waveguide && this._dataPoints > 2000)
        {
        this._calculateMessageActivated = true;
        }
      else
        {
        this._calculateMessageActivated = false;
        }
      }

    /// <summary>
    /// For a waveguide, GetPropVelocity ignores the collection value, so a change there cannot move
    /// the time range. This handler does not fire SweepChanged.
    /// </summary>
    private void LineMediaPropVelOrCutOffFreqChangedEvent(object sender, Common.Events.OneParamEventArg<double> e)
      {
      if (this.LineMediaSetup.LineType == LineType.Waveguide)
        {
        return;
        }

      // Update the Time Unit Setup start and stop
      var time = UnitConversion.ConvertDistanceToTimeWPropVel(RangeSetups[TDDisplayUnitEnum.Distance].Start,
        GetPropVelocity(this.LineMediaSetup.LineType));
      RangeSetups[TDDisplayUnitEnum.Time].Start = time;

      var timeStop = UnitConversion.ConvertDistanceToTimeWPropVel(RangeSetups[TDDisplayUnitEnum.Distance].Stop, GetPropVelocity(this.LineMediaSetup.LineType));
      RangeSetups[TDDisplayUnitEnum.Time].Stop = timeStop;
      }

    private ILineMediaSetup _lineMediaSetup;

    /// <summary>
    /// Gets or sets the windowing.
    /// </summary>
    public TDWindowShapeEnum Windowing
      {
      get { return _windowing; }

      set
        {
        if (value == _windowing)
          return;

        // SweepChanged is fired before WindowShapeChangedEvent, so action listeners run first.
        _windowing = value;
        this.ActionNeededEvent.Fire(this, ActionFlag.SweepChanged);
        this.WindowShapeChangedEvent.Fire(this, _windowing);
        }
      }

    /// <summary>
    /// Gets or sets the trip path
    /// </summary>
    public TDTripDefinitionEnum TripPath
      {
      get { return _tripPath; }

      set
        {
        if (value == _tripPath)
          return;

        // Same ordering as Windowing: SweepChanged first, then TripPathChangedEvent.
        _tripPath = value;
        this.ActionNeededEvent.Fire(this, ActionFlag.SweepChanged);
        this.TripPathChangedEvent.Fire(this, _tripPath);
        }
      }

    /// <summary>
    /// Gets or sets the dmax.
    /// </summary>
    public double DMax
      {
      get { return _dMax; }
      set
        {
        if (value.EssentiallyEqual(_dMax)) return;
        _dMax = value;

        // UpdateStopMax reports whether the distance range changed. _dMax is stored above whatever
        // the result.
        var changed = this.RangeSetups[TDDisplayUnitEnum.Distance].UpdateStopMax(_dMax);

        // Time max is fixed based on distance max. Therefore update distance and time.
        SetDistStart(DistStart);
        SetDistStop(DistStop);

        // SweepChanged is fired only when the distance range reported a change, even though both
        // time values were re-derived above.
        if (changed)
          this.ActionNeededEvent.Fire(this, ActionFlag.SweepChanged);
        }
      }

    /// <summary>
    /// Needed before AutoOn is enabled and before any sweep-list change arrives, since both
    /// dereference it.
    /// </summary>
    internal ISweepContext SweepContext { get; set; }

    /// <summary>
    /// Event for sweep list changed for time
    /// </summary>
    public event EventHandler TimeSweepListChangedEvent;

    /// <summary>
    /// Event for sweep list changed for distance
    /// </summary>
    public event EventHandler DistSweepListChangedEvent;

    private int _dataPoints;

    /// <summary>
    /// Update the list of time
    /// </summary>
    /// <param name="dataPoints">Number of data points</param>
    public void UpdateTimeList(int dataPoints)
      {
      // The count is kept for the waveguide message rule. Both sweep lists are regenerated with
      // the same number of points, and any resulting sweep-list events copy them into the sweep
      // context.
      this._dataPoints = dataPoints;
      RangeSetups[TDDisplayUnitEnum.Time].UpdateSweepList(dataPoints);
      RangeSetups[TDDisplayUnitEnum.Distance].UpdateSweepList(dataPoints);
      this.UpdateCalculateMessageShowStatus();

      }

    private bool _calculateMessageActivated;

    /// <summary>
    /// Recomputed only on a line-type change and in UpdateTimeList, not when LineMediaSetup is
    /// assigned.
    /// </summary>
    public bool CalculateMessageActivated
      {
      get { return _calculateMessageActivated; }
      }

    /// <summary>
    /// Must be non-null before AutoOn or AutoResponseType changes, because both loop over it.
    /// </summary>
    internal List<ITimeDomainTraceSetup> TDTraceSetups { get; set; }

    public event EventHandler ActionNeededEvent;

    /// <summary>
    /// Reads the sweep context, which the distance sweep-list relay fills, so this returns the list
    /// last copied there.
    /// </summary>
    public List<double> DistanceList
      {
      get { return this.SweepContext.DistanceList; }
      }

    public List<double> TimeList
      {
      get { return this.SweepContext.TimeList; }
      }

    }
  }
