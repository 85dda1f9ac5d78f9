/*
 * Keeps limit lines for a trace, one collection for each pair of line mode (segmented or single)
 * and scale type, and picks the active collection from the current mode and scale type. Callers
 * edit segments, switch lines on and off, and report scale, domain and mode changes. Each edit
 * rebuilds the TraceWithLimitValidator buffer from the active collection and the sweep context.
 * While State is on, the mediator listens to the viewed trace, the view mode, the sweep state and
 * the sweep list, checks trace data against that buffer and raises ResultReady with the result.
 * Default collections come from the delegate given to SetDefaultInfoDelegate, and limit points
 * convert between x values and display indices through the nested MediatorDelegates, which read
 * the sweep list of the input's current domain.
 */
namespace ZENDARO.Vna.App.Components.LimitLines
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Common.Comparison;
    using Common.CrossCutting;
    using Common.Events;
    using Common.Extensions;
    using VnaApp.Datas;
    using VnaApp.Events;
    using VnaApp.Sweeps;
    using static VnaApp.VnaEnum;
    using App.LimitLines;

    public class LimitLineMediator : ILimitLineMediator
    {
        /// <summary>
        /// Fraction of the Top-to-Bottom span by which default lines sit away from the midpoint;
        /// with Top 10 and Bottom -50 the midpoint is -20, the span 60 and the offset 12.
        /// </summary>
        private const float PercentAwayFromMid = 0.2f;
        private readonly ILimitLineInput _input;
        /// <summary>
        /// Alarm flags per scale type, written by SetLimitAlarm and read by HasAlarm for the
        /// current scale type.
        /// </summary>
        private Dictionary<ScaleTypeEnum, bool> _alarmDictionary;
        /// <summary>
        /// Two-level store: line mode, then scale type, to collection. A scale-type key may hold
        /// null when no default parameters were available, so a present key does not guarantee a
        /// collection.
        /// </summary>
        private readonly Dictionary<LimitLineMode, Dictionary<ScaleTypeEnum, ILimitLineCollection>> _repo =
            new Dictionary<LimitLineMode, Dictionary<ScaleTypeEnum, ILimitLineCollection>>();
        private ScaleTypeEnum _currScaleType;
        private LimitLineMode _currentLineMode;
        private bool _isSingleMode;
        /// <summary>
        /// Message flags per scale type, written by SetShowMessage and read by ShowMessage.
        /// </summary>
        private Dictionary<ScaleTypeEnum, bool> _messageDictionary;
        /// <summary>
        /// Last domain passed to NotifySweepDomainChanged, used only to skip repeated notifications
        /// for the same domain.
        /// </summary>
        private SweepDomainEnum _currSweepDomain;

        /// <summary>
        /// Invoked by NotifyScaleTypeChange after the scale type has been switched; set through
        /// SetCouplingDelegate.
        /// </summary>
        private Action _couplingDelegate;
        private IMediatorDelegates _startDelegates;
        private IMediatorDelegates _stopDelegates;

        /// <summary>
        /// Supplies Top, Bottom, Start, Stop and the line layout for each scale type; while it is
        /// unset, GetParameters returns null and no defaults or new collections are built.
        /// </summary>
        private Func<ScaleTypeEnum, ILimitLineParams> _getDefaultParams;

        /// <summary>
        /// Backing field of State; a change of value attaches or detaches the input event handlers.
        /// </summary>
        private bool _state;

        // The trace whose DataReady the data handler is attached to.
        private IFinalData _viewedTrace;

        public LimitLineMediator(ILimitLineInput limitLineInput)
        {
            _input = limitLineInput;
            _currScaleType = ScaleTypeEnum.Linear;
            InitializeLimitLinesRepository();
        }

        /// <summary>
        /// Adds each missing mode entry without touching existing ones, then always replaces the
        /// alarm and message dictionaries, the validator and both point delegate sets. It runs from
        /// the constructor, from LimitPreset and from AssignCollection when a mode entry is
        /// missing, so in that last case the alarm and message flags are reset too.
        /// </summary>
        private void InitializeLimitLinesRepository()
        {
            if (!_repo.ContainsKey(LimitLineMode.Segmented))
            {
                _repo.Add(LimitLineMode.Segmented, new Dictionary<ScaleTypeEnum, ILimitLineCollection>());
            }

            if (!_repo.ContainsKey(LimitLineMode.Single))
            {
                _repo.Add(LimitLineMode.Single, new Dictionary<ScaleTypeEnum, ILimitLineCollection>());
            }
            
            _alarmDictionary = new Dictionary<ScaleTypeEnum, bool>();
            _messageDictionary = new Dictionary<ScaleTypeEnum, bool>();
            LimitValidator = new TraceWithLimitValidator();
            // Start points use a default index of 0 and stop points the last sweep index; the stop
            // lambda reads NumPoints each time it is called, so with 201 points it returns 200.
            _startDelegates = new MediatorDelegates(_input, () => 0);
            _stopDelegates = new MediatorDelegates(_input, () => _input.SweepContext.NumPoints - 1);
        }

        public ISweepContext SweepContext
        {
            get { return _input.SweepContext; }
        }

        /// <summary>
        /// Setting true first builds missing default collections for the current scale type in both
        /// modes. Only a real change of value attaches or detaches the input handlers, but every
        /// set, even with an unchanged value, ends by broadcasting the upper and lower enabled
        /// states.
        /// </summary>
        public bool State
        {
            get { return _state; }
            set
            {
                bool previousState = _state;
                _state = value;
                if (_state)
                {
                    AssignCollection(_currScaleType);
                }

                if (_state != previousState)
                {
                    if (_state)
                    {
                        SubscribeInputEvents();
                    }
                    else
                    {
                        UnsubscribeInputEvents();
                    }
                }

                ILimitLineCollection limitLines = null;
                // The key can exist with a null value; LazyLimitLines then returns null and the
                // broadcast reports both lines off.
                if (IsLimitLineInDictionary())
                {
                    limitLines = LazyLimitLines;
                }

                BroadcastStateChanged(limitLines);
            }
        }

        private TraceWithLimitValidator LimitValidator { get; set; }

        /// <summary>
        /// The getter reads the flag stored for the current scale type; the setter only raises
        /// AlarmStateChanged and stores nothing, so SetLimitAlarm is what records the flag.
        /// </summary>
        public bool HasAlarm
        {
            get { return _alarmDictionary.ContainsKey(_currScaleType) && _alarmDictionary[_currScaleType]; }
            set { AlarmStateChanged.Fire(this, value); }
        }

        /// <summary>
        /// The getter reads the flag stored for the current scale type; the setter only raises
        /// ShowMessageStateChanged, and SetShowMessage records the flag.
        /// </summary>
        public bool ShowMessage
        {
            get { return _messageDictionary.ContainsKey(_currScaleType) && _messageDictionary[_currScaleType]; }
            set { ShowMessageStateChanged.Fire(this, value); }
        }

        /// <summary>
        /// Indexes the repository directly, so unlike LimitLines it throws when the current mode
        /// entry is absent.
        /// </summary>
        public Dictionary<ScaleTypeEnum, ILimitLineCollection> LLCollectionDictionary
        {
            get { return _repo[_currentLineMode]; }
        }

        /// <summary>
        /// Builds default collections for the current scale type in both modes when they are
        /// missing, then returns the current mode's entry, which is still null when no default
        /// parameters are available.
        /// </summary>
        public ILimitLineCollection LazyLimitLines
        {
            get
            {
                AssignCollection(_currScaleType);
                return _repo[_currentLineMode][_currScaleType];
            }
        }

        /// <summary>
        /// Lookup without side effects: returns null when the mode or scale-type key is missing or
        /// the stored value is null, and never builds defaults.
        /// </summary>
        public ILimitLineCollection LimitLines
        {
            get
            {
                if (!_repo.ContainsKey(_currentLineMode))
                {
                    return null;
                }

                return _repo[_currentLineMode].ContainsKey(_currScaleType) ? _repo[_currentLineMode][_currScaleType] : null;
            }
        }

        private IFinalData FinalData { get {return _input.TraceDataBeingViewed; }}

        /// <summary>
        /// Does nothing for the scale type already in use. Otherwise it switches the scale type and
        /// runs the coupling delegate, then either turns State off and initializes with null when
        /// the new scale type has no key, or broadcasts the new collection's states and segments
        /// and rebuilds the validator buffer.
        /// </summary>
        public void NotifyScaleTypeChange(ScaleTypeEnum scaleType)
        {
            if (_currScaleType == scaleType)
            {
                return;
            }

            // When State is on and the current collection holds a single line, defaults for the
            // new scale type are built before the switch. For a two-line collection they are not,
            // so a scale type with no key yet turns State off in the check below.
            if (State && IsLimitLineInDictionary())
            {
                ILimitLineCollection current = LazyLimitLines;
                if (!current.HasBoth)
                {
                    AssignCollection(scaleType);
                }
            }

            _currScaleType = scaleType;

            // Runs after _currScaleType has changed, so the coupled parameters see the new scale
            // type; SetCouplingDelegate must have been called before any scale change reaches this
            // line.
            _couplingDelegate();

            if (!IsLimitLineInDictionary())
            {
                State = false;
                BroadcastLimitLinesInitialized(null);
                return;
            }

            // Also builds the defaults when the key exists with a null value.
            ILimitLineCollection limitLines = LazyLimitLines;
            if (limitLines == null)
            {
                return;
            }

            BroadcastStateChanged(limitLines);
            BroadcastLimitLinesInitialized(limitLines);
            UpdateValidatorBuffers();
        }

        /// <summary>
        /// Recomputes the x value of every segment end point, in both modes and all scale types,
        /// from its stored high-resolution display index, so each point keeps its display index and
        /// takes the axis value found there. It then records the domain, broadcasts the current
        /// collection and rebuilds the validator buffer.
        /// </summary>
        public void NotifySweepDomainChanged(SweepDomainEnum sweepDomain)
        {
            if (_currSweepDomain == sweepDomain || _repo == null)
            {
                return;
            }

            // ComputeDisplayValue reads the axis of _input.SweepDomain, not the sweepDomain
            // argument.
            foreach (KeyValuePair<ScaleTypeEnum, ILimitLineCollection> limitLineCollectionKeyValuePair in _repo[LimitLineMode.Single])
            {
                UpdateLimitLineCollection(limitLineCollectionKeyValuePair.Value);
            }

            foreach (KeyValuePair<ScaleTypeEnum, ILimitLineCollection> limitLineCollectionKeyValuePair in _repo[LimitLineMode.Segmented])
            {
                UpdateLimitLineCollection(limitLineCollectionKeyValuePair.Value);
            }

            _currSweepDomain = sweepDomain;
            BroadcastLimitLinesInitialized(LazyLimitLines);
            UpdateValidatorBuffers();
        }

        /// <summary>
        /// Null collections and null upper or lower lines are skipped.
        /// </summary>
        private void UpdateLimitLineCollection(ILimitLineCollection limitColl)
        {
            if (limitColl == null)
            {
                return;
            }

            if (limitColl.Upper != null)
            {
                UpdateLimitSegments(limitColl.Upper.Segments);
            }

            if (limitColl.Lower != null)
            {
                UpdateLimitSegments(limitColl.Lower.Segments);
            }
        }

        /// <summary>
        /// Writes X through the concrete LimitLinePoint type and leaves DisplayIndexHighRes
        /// unchanged.
        /// </summary>
        private void UpdateLimitSegments(IEnumerable<ILimitLineSegment> limitSegments)
        {
            if (limitSegments == null)
            {
                return;    
            }

            foreach (ILimitLineSegment limitLineSegment in limitSegments)
            {
                ((LimitLinePoint) limitLineSegment.Start).X = ComputeDisplayValue(limitLineSegment.Start.DisplayIndexHighRes);
                ((LimitLinePoint)limitLineSegment.Stop).X = ComputeDisplayValue(limitLineSegment.Stop.DisplayIndexHighRes);
            }
        }

        /// <summary>
        /// Returns to an unconfigured condition. It detaches the handlers, drops every collection
        /// and flag, turns State off, raises false alarm and message events, and rebuilds the empty
        /// mode entries, validator and delegates. The current mode and scale type are kept, and the
        /// result is always true.
        /// </summary>
        public bool LimitPreset()
        {
            UnsubscribeInputEvents();
            // After the clear neither mode key exists, so the State setter below finds no
            // collection and broadcasts both lines as off.
            _repo.Clear();
            _messageDictionary.Clear();
            _alarmDictionary.Clear();
            State = false;
            HasAlarm = false;
            ShowMessage = false;
            InitializeLimitLinesRepository();
            return true;
        }

        /// <summary>
        /// Validates only while State is on; the viewed trace is read at call time.
        /// </summary>
        public void ValidateTraceBeingViewed()
        {
            if (!State)
            {
                return;
            }

            ValidateFinalData();
        }

        public Action<ILimitLineCollection> InitializeLimitLinesDelegate { get; set; }

        /// <summary>
        /// Selects Single or Segmented mode. If the newly selected mode has no collection for the
        /// current scale type, nothing else happens; otherwise the validator buffer is rebuilt and
        /// the new collection's states and segments are broadcast.
        /// </summary>
        public bool IsSingleMode
        {
            get { return _isSingleMode; }
            set
            {
                _isSingleMode = value;
                _currentLineMode = value ? LimitLineMode.Single : LimitLineMode.Segmented;
                if(LimitLines == null)
                    return;
                UpdateValidatorBuffers();
                ILimitLineCollection limitLines = LazyLimitLines;
                BroadcastStateChanged(limitLines);
                BroadcastLimitLinesInitialized(limitLines);
            }
        }

        public void SetDefaultInfoDelegate(Func<ScaleTypeEnum, ILimitLineParams> defaultFunc)
        {
            _getDefaultParams = defaultFunc;
        }

        public void SetCouplingDelegate(Action updateCoupledParameters)
        {
            _couplingDelegate = updateCoupledParameters;
        }

        /// <summary>
        /// Stores the flag under the current scale type, then raises ShowMessageStateChanged
        /// through the setter.
        /// </summary>
        public void SetShowMessage(bool showMessage)
        {
            if (_messageDictionary.ContainsKey(_currScaleType))
            {
                _messageDictionary[_currScaleType] = showMessage;
            }
            else
            {
                _messageDictionary.Add(_currScaleType, showMessage);
            }

            ShowMessage = showMessage;
        }

        /// <summary>
        /// Stores the flag under the current scale type, then raises AlarmStateChanged through the
        /// setter.
        /// </summary>
        public void SetLimitAlarm(bool hasAlarm)
        {
            if (_alarmDictionary.ContainsKey(_currScaleType))
            {
                _alarmDictionary[_currScaleType] = hasAlarm;
            }
            else
            {
                _alarmDictionary.Add(_currScaleType, hasAlarm);
            }

            HasAlarm = hasAlarm;
        }

        /// <summary>
        /// Adds a segment from (x1, y1) to (x2, y2) to the upper or lower line of the current
        /// collection. If the collection is absent or null, an empty one is first built from the
        /// default parameters, with the line types swapped when Top is below Bottom. It returns
        /// false when no parameters are available, and in Single mode when the chosen line already
        /// has a segment.
        /// </summary>
        public bool AddSegment(LimitTestType limitType, double x1, float y1, double x2, float y2)
        {
            ILimitLineCollection limitLines;
            // The || short-circuits, so the indexer runs only once the key is known to exist.
            if (!IsLimitLineInDictionary() || _repo[_currentLineMode][_currScaleType] == null)
            {
                ILimitLineParams limitParams = GetParameters(_currScaleType);
                if (limitParams == null)
                {
                    return false;
                }

                LimitTestType upperLimitType;
                LimitTestType lowerLimitType;

                if (limitParams.IsTopGreaterThanBottom)
                {
                    upperLimitType = LimitTestType.Upper;
                    lowerLimitType = LimitTestType.Lower;
                }
                else
                {
                    upperLimitType = LimitTestType.Lower;
                    lowerLimitType = LimitTestType.Upper;
                }

                ILimitLine upperLimit = new LimitLine(new List<ILimitLineSegment>(), upperLimitType);
                ILimitLine lowerLimit = new LimitLine(new List<ILimitLineSegment>(), lowerLimitType);

                // Without both lines, only the line for the requested limitType is built into the
                // collection.
                if (limitParams.HasBothLines)
                {
                    limitLines = new LimitLineCollection(upperLimit, lowerLimit, limitType, limitParams.RangeValidator);
                }
                else
                {
                    limitLines = limitType == LimitTestType.Upper
                        ? new LimitLineCollection(upperLimit, limitType, limitParams.RangeValidator)
                        : new LimitLineCollection(lowerLimit, limitType, limitParams.RangeValidator);
                }

                _repo[_currentLineMode][_currScaleType] = limitLines;
            }
            else
            {
                limitLines = _repo[_currentLineMode][_currScaleType];
            }

            if (_currentLineMode == LimitLineMode.Single)
            {
                // LazyLimitLines returns the collection stored above, because AssignCollection
                // leaves non-null entries untouched.
                ILimitLine limit = limitType == LimitTestType.Upper ? LazyLimitLines.Upper : LazyLimitLines.Lower;
                if (limit.Segments.Count > 0)
                    return false; //Theres an existing segment for this current limittype. Single mode can only exist with one limit line, thus, return false.
            }

            if (limitType == LimitTestType.Upper)
            {
                // Start points get the delegates whose default index is 0, and stop points get the
                // ones whose default is the last sweep point.
                limitLines.Upper.Segments.Add(new LimitLineSegment(new LimitLinePoint(x1, y1, _startDelegates), new LimitLinePoint(x2, y2, _stopDelegates)));
            }
            else
            {
                limitLines.Lower.Segments.Add(new LimitLineSegment(new LimitLinePoint(x1, y1, _startDelegates), new LimitLinePoint(x2, y2, _stopDelegates)));
            }

            UpdateValidatorBuffers();
            return true;
        }

        /// <summary>
        /// In Segmented mode this replaces the segment at index, which must lie in [0, Count). In
        /// Single mode index is ignored and only the y values of the first segment change.
        /// </summary>
        public bool EditSegment(int index, LimitTestType limitType, double x1, float y1, double x2, float y2)
        {
            if (!IsLimitLineInDictionary())
            {
                return false;
            }

            if (_currentLineMode == LimitLineMode.Single)
            {
                return EditSingleLimitLineSegment(limitType, x1, y1, x2, y2);
            }

            ILimitLine limit = limitType == LimitTestType.Upper ? LazyLimitLines.Upper : LazyLimitLines.Lower;
           
            if (index < 0 || index >= limit.Segments.Count)
            {
                return false;
            }

            limit.Segments[index] = new LimitLineSegment(new LimitLinePoint(x1, y1, _startDelegates), new LimitLinePoint(x2, y2, _stopDelegates));

            UpdateValidatorBuffers();
            return true;
        }

        /// <summary>
        /// Removes the segment at index from the chosen line in either mode; an index outside [0,
        /// Count) returns false and changes nothing.
        /// </summary>
        public bool DeleteSegment(int index, LimitTestType limitType)
        {
            if (!IsLimitLineInDictionary())
            {
                return false;
            }

            ILimitLine limit = limitType == LimitTestType.Upper ? LazyLimitLines.Upper : LazyLimitLines.Lower;

            if (index < 0 || index >= limit.Segments.Count)
            {
                return false;
            }

            limit.Segments.RemoveAt(index);

            UpdateValidatorBuffers();
            return true;
        }

        /// <summary>
        /// Turns one line on or off in both modes for the current scale type. Turning a line on
        /// first builds missing defaults and gives an empty line a default segment. State ends up
        /// on if this line is on or the collection's other line is enabled. SelectLimitLine is
        /// applied to the collection of every scale type, not only the current one.
        /// </summary>
        public void SetLimitLineState(LimitTestType limitTestType, bool state)
        {
            if (state)
            {
                AssignCollection(_currScaleType);
            }

            // If the current mode has no key for the scale type, State is turned off and no line
            // is touched.
            if (!IsLimitLineInDictionary())
            {
                State = false;
                return;
            }

            foreach (KeyValuePair<LimitLineMode, Dictionary<ScaleTypeEnum, ILimitLineCollection>> modeEntry in _repo)
            {
                ILimitLineCollection limitLines = modeEntry.Value[_currScaleType];
                foreach (KeyValuePair<ScaleTypeEnum, ILimitLineCollection> scaleEntry in modeEntry.Value)
                {
                    scaleEntry.Value.SelectLimitLine(limitTestType);
                }

                if (state && (limitTestType == LimitTestType.Upper ? limitLines.Upper : limitLines.Lower).Segments.Count == 0)
                {
                    AddDefaultSegment(limitLines, limitTestType);
                }

                bool currentState = false;

                ILimitLine currentLimit = limitTestType == LimitTestType.Upper ? limitLines.Lower : limitLines.Upper; 
                ILimitLine lazyLimit = limitTestType == LimitTestType.Upper ? limitLines.Upper : limitLines.Lower;
                if (currentLimit != null)
                {
                    currentState = currentLimit.Enabled;
                }

                var single = lazyLimit as LimitLine;
                if (single != null)
                {
                    single.Enabled = state;
                }

                // Assigned once per mode, so the State setter runs, and broadcasts, for each mode
                // in turn.
                State = state || currentState;
            }

            UpdateValidatorBuffers();
        }

        public void SetUpperLimitLineState(bool upperState)
        {
            SetLimitLineState(LimitTestType.Upper, upperState);
        }

        public void SetLowerLimitLineState(bool lowerState)
        {
            SetLimitLineState(LimitTestType.Lower, lowerState);
        }

        /// <summary>
        /// Appends one flat segment from Start to Stop, offset from the midpoint by
        /// PercentAwayFromMid of the span. With Top 10 and Bottom -50 the midpoint is -20 and the
        /// offset 12, so a lower line sits at -32 and an upper line at -8; with Top below Bottom
        /// the two swap sides.
        /// </summary>
        private void AddDefaultSegment(ILimitLineCollection limitLines, LimitTestType limitTestType)
        {
            ILimitLineParams limitParams = GetParameters(_currScaleType);
            if (limitParams == null)
            {
                return;
            }

            float mid = (limitParams.Top + limitParams.Bottom)/2;
            float midRange = Math.Abs(limitParams.Top - limitParams.Bottom);
            float percent = PercentAwayFromMid * midRange;

            float limitAway;
            if (limitTestType == LimitTestType.Lower)
            {
                limitAway = limitParams.IsTopGreaterThanBottom ? mid - percent : mid + percent;
            }
            else
            {
                limitAway = limitParams.IsTopGreaterThanBottom ? mid + percent : mid - percent;
            }

            ILimitLine limit = limitTestType == LimitTestType.Upper ? limitLines.Upper : limitLines.Lower;
            limit.Segments.Add(new LimitLineSegment(new LimitLinePoint(limitParams.Start, limitAway, _startDelegates), new LimitLinePoint(limitParams.Stop, limitAway, _stopDelegates)));
        }

        /// <summary>
        /// True when the key exists, even when its value is null.
        /// </summary>
        private bool IsLimitLineInDictionary()
        {
            return _repo.ContainsKey(_currentLineMode) && _repo[_currentLineMode].ContainsKey(_currScaleType);
        }

        /// <summary>
        /// Keeps the x range of the first segment and replaces only its y values, so the x1 and x2
        /// arguments are overwritten and a single line keeps its span.
        /// </summary>
        private bool EditSingleLimitLineSegment(LimitTestType limitType, double x1, float y1, double x2, float y2)
        {
            ILimitLine limit = limitType == LimitTestType.Upper ? LazyLimitLines.Upper : LazyLimitLines.Lower;
            
            x1 = limit.Segments.First().Start.X;
            x2 = limit.Segments.First().Stop.X;

            limit.Segments[0] = new LimitLineSegment(new LimitLinePoint(x1, y1, _startDelegates), new LimitLinePoint(x2, y2, _stopDelegates));

            UpdateValidatorBuffers();

            return true;
        }

        public event EventHandler<TwoParamEventArgs<bool, bool>> CollectionStateChanged;
        public event EventHandler<OneParamEventArg<bool>> AlarmStateChanged;
        public event EventHandler<OneParamEventArg<bool>> ShowMessageStateChanged;
        public event EventHandler<TwoParamEventArgs<ILimitLineCollection, bool>> ResultReady;
        public event EventHandler UpdatedDisplayIndicesEvent;

        /// <summary>
        /// For a single-line collection, the current line's Enabled is forced to match State before
        /// reporting; without any collection both states are reported false.
        /// </summary>
        private void BroadcastStateChanged(ILimitLineCollection limitLines)
        {
            // if there are NO limit lines, we still need to emit Upper and Lower states
            bool upperState = false;
            bool lowerState = false;
            if (limitLines != null)
            {
                if (!limitLines.HasBoth)
                {
                    ((LimitLine)limitLines.Current).Enabled = State;
                }

                upperState = limitLines.Upper != null && limitLines.Upper.Enabled;
                lowerState = limitLines.Lower != null && limitLines.Lower.Enabled;
            }

            CollectionStateChanged.Fire(this, upperState, lowerState);
        }

        /// <summary>
        /// Passes null when no collection exists, so the receiver must accept null.
        /// </summary>
        private void BroadcastLimitLinesInitialized(ILimitLineCollection llc)
        {
            if (InitializeLimitLinesDelegate != null)
            {
                InitializeLimitLinesDelegate(llc);
            }
        }

        /// <summary>
        /// Runs only when State changes to true. The viewed trace is remembered in _viewedTrace so
        /// that UnsubscribeInputEvents detaches from that same trace even after
        /// TraceDataBeingViewed has changed.
        /// </summary>
        private void SubscribeInputEvents()
        {
            SubscribeViewedTrace();

            // The trace being viewed changes with the view mode (data or memory), and the data
            // handler moves with it.
            if (_input.TraceMath != null)
            {
                _input.TraceMath.ViewTraceModeEvent += TraceMath_ViewTraceModeEvent;
            }

            if (_input.SweepMode != null)
            {
                _input.SweepMode.SweepStateEvent += SweepMode_SweepStateEvent;
            }

            if (_input.SweepContext != null)
            {
                _input.SweepContext.SweepListChangedEvent += SweepContextSweepListChangedEvent;
            }
        }

        private void UnsubscribeInputEvents()
        {
            UnsubscribeViewedTrace();

            if (_input.TraceMath != null)
            {
                _input.TraceMath.ViewTraceModeEvent -= TraceMath_ViewTraceModeEvent;
            }

            if (_input.SweepMode != null)
            {
                _input.SweepMode.SweepStateEvent -= SweepMode_SweepStateEvent;
            }

            if (_input.SweepContext != null)
            {
                _input.SweepContext.SweepListChangedEvent -= SweepContextSweepListChangedEvent;
            }
        }

        /// <summary>
        /// Stores the trace so the handler can later be detached from it; when nothing is being
        /// viewed the field is null and no handler is attached.
        /// </summary>
        private void SubscribeViewedTrace()
        {
            _viewedTrace = _input.TraceDataBeingViewed;
            if (_viewedTrace != null)
            {
                _viewedTrace.DataReady += FinalData_DataReady;
            }
        }

        private void UnsubscribeViewedTrace()
        {
            if (_viewedTrace != null)
            {
                _viewedTrace.DataReady -= FinalData_DataReady;
                _viewedTrace = null;
            }
        }

        /// <summary>
        /// Rebuilds the validator buffer from the current collection, which LazyLimitLines creates
        /// if needed, and from the current sweep context and domain, then validates at once if the
        /// sweep is held or memory is viewed. Every edit ends here so that results follow the new
        /// lines.
        /// </summary>
        private void UpdateValidatorBuffers()
        {
            LimitValidator.UpdateBuffer(LazyLimitLines, _input.SweepContext, _input.SweepDomain);
            ValidateIfInHold();
        }

        #region Event handlers

        private void FinalData_DataReady(object sender, TraceDataEventArgs e)
        {
            ValidateFinalData();
        }

        /// <summary>
        /// Moves the DataReady handler from the previously viewed trace to the one now being
        /// viewed.
        /// </summary>
        private void TraceMath_ViewTraceModeEvent(object sender, OneParamEventArg<ViewTraceEnum> e)
        {
            UnsubscribeViewedTrace();
            SubscribeViewedTrace();
        }

        private void SweepMode_SweepStateEvent(object sender, EventArgs e)
        {
            ValidateIfInHold();
        }

        /// <summary>
        /// Replaces the first segment of the Single-mode line for the current scale type with one
        /// running from x1 to x2 that keeps the old start and stop y values. A missing collection,
        /// line or segment leaves everything unchanged.
        /// </summary>
        private void UpdateSingleLimitLine(LimitTestType limitType, double x1, double x2)
        {
            if (!_repo.ContainsKey(LimitLineMode.Single) || !_repo[LimitLineMode.Single].ContainsKey(_currScaleType))
            {
                return;
            }

            ILimitLine limit = limitType == LimitTestType.Lower ? _repo[LimitLineMode.Single][_currScaleType].Lower : _repo[LimitLineMode.Single][_currScaleType].Upper;

            if (limit == null)
                return;

            ILimitLineSegment segment = limit.Segments.FirstOrDefault();

            if (segment != null)
            {
                limit.Segments[0] = new LimitLineSegment(new LimitLinePoint(x1, segment.Start.Y, _startDelegates), new LimitLinePoint(x2, segment.Stop.Y, _stopDelegates));
            }
        }

        /// <summary>
        /// While State is on, stretches both Single-mode lines across the first and last x values
        /// of the new sweep list, then broadcasts, rebuilds the validator buffer and recomputes
        /// display indices. An ArgumentOutOfRangeException, for example from an empty list or
        /// NumPoints larger than the list, is written to Trace and ends the update.
        /// </summary>
        private void SweepContextSweepListChangedEvent(object sender, OneParamEventArg<SweepDomainEnum> e)
        {
            if (!State)
            {
                return;
            }

                try
                {

                double x1 = _input.SweepContext.SweepLists[_input.SweepDomain][0];
                double x2 = _input.SweepContext.SweepLists[_input.SweepDomain][_input.SweepContext.NumPoints - 1];

                UpdateSingleLimitLine(LimitTestType.Upper, x1, x2);
                UpdateSingleLimitLine(LimitTestType.Lower, x1, x2);

                BroadcastLimitLinesInitialized(LazyLimitLines);

                UpdateValidatorBuffers();
                UpdateDisplayIndices();

            }
                catch (ArgumentOutOfRangeException ex)
            {
                Trace.WriteLine(ex.StackTrace);
            }
            
        }

        /// <summary>
        /// Collects the upper and lower lines of both modes for the current scale type, makes every
        /// segment recompute its display indices, then raises UpdatedDisplayIndicesEvent. If the
        /// current mode has no key for the scale type, it returns without raising the event.
        /// </summary>
        private void UpdateDisplayIndices()
        {
            if (!IsLimitLineInDictionary())
            {
                return;
            }

            var limitLines = new List<ILimitLine>();

            if (_repo.ContainsKey(LimitLineMode.Segmented) && _repo[LimitLineMode.Segmented].ContainsKey(_currScaleType))
            {
                if(_repo[LimitLineMode.Segmented][_currScaleType].Upper !=null)
                    limitLines.Add(_repo[LimitLineMode.Segmented][_currScaleType].Upper);

                if(_repo[LimitLineMode.Segmented][_currScaleType].Lower !=null)
                    limitLines.Add(_repo[LimitLineMode.Segmented][_currScaleType].Lower);
            }

            if (_repo.ContainsKey(LimitLineMode.Single) && _repo[LimitLineMode.Single].ContainsKey(_currScaleType))
            {
                if(_repo[LimitLineMode.Single][_currScaleType].Upper !=null)
                    limitLines.Add(_repo[LimitLineMode.Single][_currScaleType].Upper);

                if(_repo[LimitLineMode.Single][_currScaleType].Lower !=null)
                    limitLines.Add(_repo[LimitLineMode.Single][_currScaleType].Lower);
            }

            foreach (var limitLine in limitLines)
            {
                foreach (var lineSegment in limitLine.Segments)
                {
                    ((LimitLineSegment)lineSegment).UpdateDisplayIndices();
                }
            }

            UpdatedDisplayIndicesEvent.Fire(this);
        }

        /// <summary>
        /// Treats the data as a full sweep when StopIndex is the last index of RealValues: with 201
        /// values, StopIndex 200 gives a full sweep and 150 a partial one.
        /// </summary>
        private void ValidateFinalData()
        {
            IFinalData ftd = FinalData;
            var isFullSweep = ftd.StopIndex == ftd.RealValues.Count - 1;
            ValidateAndFireWhenReady(isFullSweep);
        }

        /// <summary>
        /// Validates as a full sweep only while State is on and either the sweep is held or the
        /// memory trace is viewed. TraceMath may be null, and any exception is swallowed.
        /// </summary>
        [QueuedAsync(SleepTimeout = 500)]
        private void ValidateIfInHold()
        {
            try
            {
                if (State && (_input.SweepMode.SweepState == HoldStateEnum.Hold || (_input.TraceMath != null && _input.TraceMath.ViewTraceMode == ViewTraceEnum.Memory)))
                {
                    ValidateAndFireWhenReady(true);
                }
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// Raises ResultReady with the validator's result and the fullSweep flag; a null result
        /// raises nothing.
        /// </summary>
        private void ValidateAndFireWhenReady(bool fullSweep)
        {
            ILimitLineCollection check = LimitValidator.Validate(FinalData, fullSweep);
            if (check == null)
            {
                return;
            }

            ResultReady.Fire(this, check, fullSweep);
        }

        /// <summary>
        /// Handles Segmented first, then Single; each call fills in only a missing or null entry.
        /// </summary>
        private void AssignCollection(ScaleTypeEnum scaleType)
        {
            AssignCollection(LimitLineMode.Segmented, scaleType);
            AssignCollection(LimitLineMode.Single, scaleType);
        }

        private ILimitLineParams GetParameters(ScaleTypeEnum scaleType)
        {
            if (_getDefaultParams == null)
            {
                return null;
            }

            return _getDefaultParams(scaleType);
        }

        /// <summary>
        /// Builds the default collection for one mode and scale type, unless a non-null one already
        /// exists or no default parameters are available.
        /// </summary>
        private void AssignCollection(LimitLineMode lineMode, ScaleTypeEnum scaleType)
        {
            // InitializeLimitLinesRepository also resets the alarm and message flags, the
            // validator and the point delegates.
            if (!_repo.ContainsKey(lineMode))
            {
                InitializeLimitLinesRepository();
            }

            if (!_repo[lineMode].ContainsKey(scaleType))
            {
                // The key is stored first, so it exists even when no parameters are available;
                // IsLimitLineInDictionary then reports true for a null value.
                _repo[lineMode].Add(scaleType, null);
            }

            if (_repo[lineMode][scaleType] != null)
            {
                return;
            }

            ILimitLineParams limitParams = GetParameters(scaleType);
            if (limitParams == null)
            {
                return;
            }

            float mid = (limitParams.Top + limitParams.Bottom) / 2;
            float midRange = Math.Abs(limitParams.Top - limitParams.Bottom);

            LimitLineCollection collection;
            // Two-line layout: both lines are created, but only the line named by ActiveLimitType
            // gets a segment and is enabled, and only while State is on. With Top 10 and Bottom
            // -50 the upper value is -8 and the lower -32; with Top below Bottom, the line types
            // and values are swapped.
            if (limitParams.HasBothLines)
            {
                float upperValue;
                float lowerValue;
                LimitTestType upperLimitType;
                LimitTestType lowerLimitType;

                if (limitParams.IsTopGreaterThanBottom)
                {
                    upperLimitType = LimitTestType.Upper;
                    lowerLimitType = LimitTestType.Lower;
                    upperValue = mid + midRange * PercentAwayFromMid;
                    lowerValue = mid - midRange * PercentAwayFromMid;
                }
                else
                {
                    upperLimitType = LimitTestType.Lower;
                    lowerLimitType = LimitTestType.Upper;
                    upperValue = mid - midRange * PercentAwayFromMid;
                    lowerValue = mid + midRange * PercentAwayFromMid;
                }

                var upperSegments = new List<ILimitLineSegment>();
                var lowerSegments = new List<ILimitLineSegment>();
                bool upperEnabled = State && limitParams.ActiveLimitType == LimitTestType.Upper;
                bool lowerEnabled = State && limitParams.ActiveLimitType == LimitTestType.Lower;

                if (upperEnabled)
                {
                    upperSegments.Add(new LimitLineSegment(new LimitLinePoint(limitParams.Start, upperValue, _startDelegates), new LimitLinePoint(limitParams.Stop, upperValue, _stopDelegates)));
                }
                else if (lowerEnabled)
                {
                    lowerSegments.Add(new LimitLineSegment(new LimitLinePoint(limitParams.Start, lowerValue, _startDelegates), new LimitLinePoint(limitParams.Stop, lowerValue, _stopDelegates)));
                }

                collection = new LimitLineCollection(new LimitLine(upperSegments, upperLimitType, upperEnabled), new LimitLine(lowerSegments, lowerLimitType, lowerEnabled), limitParams.ActiveLimitType, limitParams.RangeValidator);
            }
            else
            {
                // Single-line layout: one segment at the midpoint between Top and Bottom, typed by
                // TestType.
                var segment = new LimitLineSegment(new LimitLinePoint(limitParams.Start, mid, _startDelegates), new LimitLinePoint(limitParams.Stop, mid, _stopDelegates));
                var segments = new List<ILimitLineSegment> { segment };
                collection = new LimitLineCollection(new LimitLine(segments, limitParams.TestType), limitParams.ActiveLimitType, limitParams.RangeValidator);
            }

            // The entry is stored before UpdateValidatorBuffers, which re-enters AssignCollection
            // through LazyLimitLines; because the entry is already there, that re-entry returns
            // early instead of building again.
            _repo[lineMode][scaleType] = collection;

            // Only the collection of the mode currently chosen by IsSingleMode is broadcast.
            if ((lineMode == LimitLineMode.Single) == IsSingleMode)
            {
                BroadcastLimitLinesInitialized(collection);
            }

            UpdateValidatorBuffers();
        }

        /// <summary>
        /// Maps a fractional display index back to an x value by linear interpolation between
        /// neighbouring sweep points, clamping outside the axis. With axis 1e9, 2e9, 3e9 and index
        /// 1.25, lowerIndex is 1 and step 1e9, giving 2.25e9; index -0.5 gives 1e9 and index 5
        /// gives 3e9.
        /// </summary>
        private double ComputeDisplayValue(double displayIndex)
        {
            List<double> xAxis = _input.SweepContext.SweepLists[_input.SweepDomain];

            if (displayIndex < 0)
            {
                return xAxis[0];
            }

            if (displayIndex > xAxis.Count - 1)
            {
                return xAxis[xAxis.Count - 1];
            }

            // A one-point axis has no step to interpolate with.
            if (xAxis.Count < 2)
            {
                return xAxis[0];
            }

            int lowerIndex = (int)Math.Floor(displayIndex);
            if (lowerIndex < 0)
            {
                return xAxis[0];
            }

            // Reached for an index equal to the last index, such as 2.0 on a three-point axis,
            // which has no upper neighbour.
            if (lowerIndex + 1 > xAxis.Count - 1)
            {
                return xAxis[xAxis.Count - 1];
            }

            double step = xAxis[lowerIndex + 1] - xAxis[lowerIndex];
            return xAxis[lowerIndex] + (displayIndex - lowerIndex) * step;
        }

        /// <summary>
        /// Gives each LimitLinePoint a conversion from x value to display index over the input's
        /// current sweep list, plus a default index fixed at construction: 0 for start points and
        /// the last sweep point for stop points in this mediator.
        /// </summary>
        internal class MediatorDelegates : IMediatorDelegates
        {
            private readonly ILimitLineInput _input;

            public MediatorDelegates(ILimitLineInput input, Func<double> GetDefaultIndex)
            {
                _input = input;

                ConversionDelegate = ComputeDisplayIndex;
                OverrideNaNDisplayIndexDelegate = GetDefaultIndex;
            }

            public Func<double> OverrideNaNDisplayIndexDelegate { get; private set; }
            public Func<double, double> ConversionDelegate { get; private set; }

            /// <summary>
            /// Inside the axis, returns the exact or interpolated index; outside it, extrapolates
            /// with a step of range divided by Count, floored at 10E-12. For axis 10, 20, 30, 40: x
            /// 20 gives 1; x 25 gives 1.5; x 55 gives range 30, step 7.5 and index 6.
            /// </summary>
            private double ComputeDisplayIndex(double xValue)
            {
                List<double> xAxis = _input.SweepContext.SweepLists[_input.SweepDomain];
                double displayIndex;

                if (Comparison.SignificantlyLessThan(xValue, xAxis[0])
                    || Comparison.SignificantlyLessThan(xAxis[xAxis.Count - 1], xValue))
                {
                    double range = xAxis[xAxis.Count - 1] - xAxis[0];
                    double step = range / xAxis.Count;
                    const double smallestWidth = 10E-12;

                    if (step < smallestWidth)
                    {
                        step = smallestWidth;
                    }

                    displayIndex = ((xValue - xAxis[0])/step);
                }
                else
                {
                    // A flat axis, whose first value essentially equals its last, yields NaN
                    // because no position can be interpolated.
                    if (Comparison.EssentiallyEqual(xAxis[0], xAxis[xAxis.Count - 1]))
                    {
                        displayIndex = double.NaN;
                    }
                    else
                    {
                        // List.BinarySearch assumes the axis is sorted ascending; a negative
                        // result is the bitwise complement of the index of the first larger
                        // element, so for x 25 it is ~2.
                        int searchResult = xAxis.BinarySearch(xValue);
                        // if exact value is found
                        if (searchResult >= 0)
                        {
                            // directly use it
                            displayIndex = searchResult;
                        }
                        else
                        {
                            int displayIndexUpper = ~searchResult;
                            int displayIndexLower = displayIndexUpper - 1;

                            // These branches cover values that passed the tolerance test above but
                            // still fall just outside the first or last axis value.
                            if (displayIndexUpper >= xAxis.Count)
                            {
                                // we are out of bounds upper
                                displayIndex = xAxis.Count - 1;
                            }
                            else if (displayIndexLower < 0)
                            {
                                // out of bounds lower
                                displayIndex = 0;
                            }
                            else
                            {
                                displayIndex = (xValue - xAxis[displayIndexLower]) / (xAxis[displayIndexUpper] - xAxis[displayIndexLower]) + displayIndexLower;
                            }
                        }
                    }
                }
                return displayIndex;
            }
        }
    }
}
