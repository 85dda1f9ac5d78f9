/*
 * Holds a fixed list of traces for one channel and tracks which trace is active and how many are
 * displayed. Requested values pass through injected validators, which can replace them with a
 * nearest allowed value. The NumberOfDisplayTrace setter marks the first N traces by TraceNum as
 * displayed, rebuilds the shared DisplayedTraceCollection, raises action flags, then clamps both
 * the active trace and the active-trace validator's maximum. Change events carry the new value
 * together with ChanNum and AppName. Response calls are forwarded to ResponseController, which
 * must be assigned before any of them is used.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Generic;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Validations;
using ZENDARO.Core.Actions;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Vna.App;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.RatioParamProcessing;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.TimeDomains;
using static ZENDARO.VnaApp.VnaEnum;

#endregion

namespace ZENDARO.VnaApp.Traces
{
    /// <summary>Provides collection and management functions for traces.</summary>
    ///
    internal class TraceCollection : ITraceCollection, INotifyAction, ITraceContextCollection
    {
        #region Constructors

        /// <summary>
        /// Public constructor.
        /// </summary>
        public TraceCollection(List<ITrace> traces,
                               Validator<Int32> numberOfTraceValidator,
                               Validator<TraceEnum> activeTraceNumValidator)
        {
            // The list is kept by reference, not copied. Every entry must be a concrete Trace or
            // the casts below throw InvalidCastException. The list must hold at least one trace,
            // because Traces[0] is read below and throws ArgumentOutOfRangeException on an empty
            // list.
            Traces = traces;
            // Built to parallel Traces index by index, so GetEnumerator over contexts walks the
            // traces in the same order.
            TraceContexts = new List<ITraceContext>(traces.Count);
            for (var i = 0; i < traces.Count; i++)
            {
                ((Trace)Traces[i]).IsActive = false;
                ((Trace)Traces[i]).IsDisplay = false;
                // The as-cast yields null for a trace that does not implement ITraceContext, so
                // this list can hold null entries.
                TraceContexts.Add(Traces[i] as ITraceContext);
            }
            ((Trace)Traces[0]).IsActive = true;
            ((Trace)Traces[0]).IsDisplay = true;

            // Together with the flags set above, only the trace at index 0 starts active and
            // displayed. This matches _numberOfDisplayTrace, which starts at 1.
            _activeTraceNum = TraceEnum.Tr1;

            NumberOfTraceValidator = numberOfTraceValidator;
            ActiveTraceNumValidator = activeTraceNumValidator;

            // The initial display collection holds only Traces[0], matching the single displayed
            // trace.
            var displayList = new List<ITrace>();
            displayList.Add(Traces[0]);
            DisplayedTraceCollection = new DisplayTraceCollection(displayList);
        }

        internal Validator<Int32> NumberOfTraceValidator { get; private set; }

        internal Validator<TraceEnum> ActiveTraceNumValidator { get; private set; }

        #endregion

        #region Active Trace

        #region Implementation of ITraceCollection

        /// <summary>
        /// Current active trace.
        /// </summary>
        public ITrace ActiveTrace
        {
            // The enum value is used directly as a list index, so the active number must stay
            // below Count.
            get { return Traces[(Int32)_activeTraceNum]; }
        }

        private TraceEnum _activeTraceNum;

        /// <summary>
        /// Number of the active trace.
        /// </summary>
        public TraceEnum ActiveTraceNum
        {
            get { return _activeTraceNum; }
            set
            {
                // Assigning the current value returns at once, with no validation and no event.
                if (value == _activeTraceNum)
                {
                    return;
                }
                TraceEnum resolvedActiveTraceNumValue;
                // The validator can report an error and still give a resolved value, such as the
                // nearest allowed trace. That resolved value is used from here on.
                var actionFlags = ActiveTraceNumValidator.Validate(value, out resolvedActiveTraceNumValue);
                if (actionFlags != ValidationResult.NoError)
                { // validation not passed
                    var message = actionFlags.ToMessage();
                    if (message != MessageEnum.None)
                    {
                        MessageCenter.Instance.LogMessage(SourceEnum.MT,
                            ParamEnum.TraceNumber, message);
                    }

                    // When a rejected request resolves to the current trace, the event is still
                    // fired so listeners can re-sync to the unchanged value.
                    if (resolvedActiveTraceNumValue == _activeTraceNum)
                    {// signal it anyway
                        FireActiveTraceChangedEvent();
                    }
                }
                if (resolvedActiveTraceNumValue == _activeTraceNum)
                {
                    return;
                }
                // A resolved trace that is not displayed is replaced by the last displayed trace.
                // Example: with 3 traces displayed, a request resolved to index 5 makes index 2
                // active.
                if (Traces[(Int32)resolvedActiveTraceNumValue].IsDisplay)
                {
                    _activeTraceNum = resolvedActiveTraceNumValue;
                }
                else
                {
                    _activeTraceNum = (TraceEnum)(NumberOfDisplayTrace - 1);
                }
                FireActiveTraceChangedEvent();
            }
        }

        /// <summary>
        /// Moves the active trace to the next displayed trace, after the last back to the first.
        /// </summary>
        public void NextTraceActive()
        {
            // The modulo wraps the index. Example: with 4 traces displayed and index 3 active, (3
            // + 1) % 4 = 0. A display count of 0 would throw DivideByZeroException.
            ActiveTraceNum = (TraceEnum)(((Int32)ActiveTraceNum + 1) % NumberOfDisplayTrace);
        }

        /// <summary>
        /// Moves the active trace to the previous displayed trace, before the first to the last.
        /// </summary>
        public void PrevTraceActive()
        {
            // NumberOfDisplayTrace is added before subtracting 1 so the left operand never goes
            // negative. Example: with 4 displayed and index 0 active, (0 + 4 - 1) % 4 = 3, whereas
            // (0 - 1) % 4 gives -1 in C#.
            ActiveTraceNum = (TraceEnum)(((Int32)ActiveTraceNum + NumberOfDisplayTrace - 1) % NumberOfDisplayTrace);
        }

        private readonly Queue<ITrace> _pendingActionTraces = new Queue<ITrace>();

        /// <summary>
        /// Traces waiting for an action.
        /// </summary>
        public Queue<ITrace> PendingActionTraces
        {
            // Returns the same queue instance every time, so all callers share and mutate one
            // queue.
            get { return _pendingActionTraces; }
        }

        private void FireActiveTraceChangedEvent()
        {
            // The null check avoids a NullReferenceException when nothing is subscribed. The args
            // always carry the stored _activeTraceNum, not the requested value.
            if (ActiveTraceChangeEvent != null)
            {
                ActiveTraceChangeEvent(this, new ThreeParamEventArgs<TraceEnum>(
                    _activeTraceNum, ChanNum, AppName));
            }
        }

        #endregion

        public ApplicationEnum AppName { get; set; }

        public ChannelEnum ChanNum { get; set; }

        #endregion

        #region Trace Number

        /// <summary>
        /// Total number of traces in the collection.
        /// </summary>
        public Int32 Count
        {
            get { return Traces.Count; }
        }

        /// <summary>
        /// Starts at 1 to match the single trace displayed by the constructor.
        /// </summary>
        private Int32 _numberOfDisplayTrace = 1;

        public Int32 NumberOfDisplayTrace
        {
            get { return _numberOfDisplayTrace; }
            set
            {
                // An unchanged count returns without validation, event or action flags.
                if (value == _numberOfDisplayTrace)
                {
                    return;
                }
                Int32 nearestDisplayTrace;
                var notReject = false;
                // nearestDisplayTrace receives the validator's corrected count, which is applied
                // below even when the result is an error.
                var validationResult = NumberOfTraceValidator.Validate(value, out nearestDisplayTrace);
                if (validationResult != ValidationResult.NoError)
                {// invalid or out of range
                    var message = validationResult.ToMessage();
                    if (message != MessageEnum.None)
                    {
                        MessageCenter.Instance.LogMessage(SourceEnum.MT,
                            ParamEnum.NumberOfTrace, message);
                    }
                    // When the corrected count equals the current one, the event is fired so
                    // listeners re-sync, and the method then returns at the equality check below.
                    if (nearestDisplayTrace == _numberOfDisplayTrace)
                    {// signal it anyway
                        FireNumOfTraceChangedEvent();
                        notReject = true;
                    }
                }
                if (_numberOfDisplayTrace == nearestDisplayTrace)
                {
                    return;
                }
                _numberOfDisplayTrace = nearestDisplayTrace;
                // Computed before the loop and applied as the active-trace validator's maximum
                // once the display list is rebuilt.
                var maxActiveTraceNum = (TraceEnum)(_numberOfDisplayTrace - 1);

                var displayTraces = new List<ITrace>(_numberOfDisplayTrace);
                // Each element is cast to Trace, so a non-Trace entry throws InvalidCastException.
                // Every trace, shown or hidden, gets its time-domain path refreshed.
                foreach (Trace trace in Traces)
                {
                    // Display is decided by TraceNum, not list position. Example: with a count of
                    // 3, traces whose TraceNum casts to 0, 1 or 2 are displayed and the rest are
                    // hidden.
                    if ((Int32)trace.TraceNum < _numberOfDisplayTrace)
                    {
                        trace.IsDisplay = true;
                        displayTraces.Add(trace);
                    }
                    else
                    {
                        trace.IsDisplay = false;
                    }
                    trace.UpdateTimeDomainTripPath();
                }
                // Replaces the displayed set as a whole with the traces collected in the loop.
                DisplayedTraceCollection.SetTraces(displayTraces);
                // Fires the action flags declared by the count validator's spec. The cast throws
                // InvalidCastException if the spec does not implement
                // IValidationActions<ActionFlag>.
                ActionNeededEvent.Fire(this, ((IValidationActions<ActionFlag>)NumberOfTraceValidator.ValidationSpec).ActionNeeded);
                // An extra ResetAveragingCount flag is raised only when at least one displayed
                // trace is in time domain.
                if (DisplayedTraceCollection.AnyTimeDomainTrace)
                {
                    ActionNeededEvent.Fire(this, new List<ActionFlag>()
                        {
                            ActionFlag.ResetAveragingCount,
                        });
                }
                // The count event fires only after DisplayedTraceCollection and the action flags
                // reflect the new count.
                if (!notReject)
                {
                    FireNumOfTraceChangedEvent();
                }

                // update max
                ActiveTraceNumValidator.ValidationSpec.Max = maxActiveTraceNum;
                // Runs after the validator maximum has been lowered, so the clamped value passes
                // validation. Example: when the count drops from 4 to 2 with index 3 active, Max
                // becomes index 1 and the setter makes index 1 active, raising
                // ActiveTraceChangeEvent.
                if ((Int32)ActiveTraceNum > _numberOfDisplayTrace - 1)
                {
                    ActiveTraceNum = (TraceEnum)(_numberOfDisplayTrace - 1);
                }
            }
        }

        private void FireNumOfTraceChangedEvent()
        {
            if (NumberOfTraceEvent != null)
            {
                // The args carry the corrected count stored in _numberOfDisplayTrace.
                NumberOfTraceEvent(this,
                                   new ThreeParamEventArgs<Int32>(
                                       _numberOfDisplayTrace, ChanNum, AppName));
            }
        }

        #endregion

        #region Trace Layout

        private ChannelSubChannelLayoutEnum _traceLayout;

        /// <summary>
        /// Current trace layout configuration.
        /// </summary>
        public ChannelSubChannelLayoutEnum TraceLayout
        {
            get { return _traceLayout; }
            set
            {
                // An unchanged layout raises no event.
                if (_traceLayout == value)
                {
                    return;
                }
                _traceLayout = value;
                TraceLayoutChangedEvent.Fire(this, _traceLayout);
            }
        }

        #endregion

        #region Display Trace

        private ITrace _displayTrace;

        public ITrace DisplayTrace
        {
            get { return _displayTrace; }
            set
            {
                // There is no equality check, so every assignment rebuilds the displayed
                // collection and fires the event. NumberOfDisplayTrace and the traces' IsDisplay
                // flags are left as they were.
                _displayTrace = value;
                // Clear and Add run as one step under SyncLock, so a reader holding the same lock
                // never sees the collection empty between them.
                lock (DisplayedTraceCollection.SyncLock)
                {
                    DisplayedTraceCollection.Traces.Clear();
                    DisplayedTraceCollection.Traces.Add(value);
                }
                DisplayTraceChangedEvent.Fire(this);
            }
        }

        /// <summary>
        /// Enumerator for traces currently displayed.
        /// </summary>
        public IDisplayTraceCollection DisplayedTraceCollection { get; private set; }

        #endregion

        #region Implementation of IObjectCollection<TraceEnum,ITrace>

        /// <summary>
        /// Gets trace by trace number key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public ITrace this[Object key]
        {
            // The key is unboxed to Int32 and used as a list index. A key that cannot be unboxed
            // as Int32 throws InvalidCastException, and an out-of-range index throws
            // ArgumentOutOfRangeException.
            get { return Traces[(Int32)key]; }
        }

        private Boolean _traceAnnotations;

        /// <summary>
        /// Trace annotations.
        /// </summary>
        public Boolean TraceAnnotations
        {
            get { return _traceAnnotations; }
            set
            {
                // The finally block fires the event even if setting a trace's DisplayAnnotation
                // throws. By then _traceAnnotations already holds the new value. There is no
                // equality check, so every assignment fires.
                try
                {
                    _traceAnnotations = value;
                    // Each element is cast to Trace, so a non-Trace entry throws
                    // InvalidCastException.
                    foreach (Trace t in Traces)
                    {
                        t.DisplayAnnotation = value;
                    }
                }
                finally
                {
                    if (TraceAnnotationsEvent != null)
                    {
                        TraceAnnotationsEvent(this,
                                              new ThreeParamEventArgs<Boolean>(
                                                  _traceAnnotations, ChanNum, AppName));
                    }
                }
            }
        }

        /// <summary>
        /// List of traces.
        /// </summary>
        public List<ITrace> Traces { get; private set; }

        /// <summary>
        /// Enumerates the live Traces list, so changing that list during enumeration throws
        /// InvalidOperationException.
        /// </summary>
        IEnumerator<ITrace> ITraceCollection.GetEnumerator()
        {
            return Traces.GetEnumerator();
        }

        #endregion

        #region Events

        /// <summary>
        /// Fires when active trace change.
        /// </summary>
        public event EventHandler ActiveTraceChangeEvent;

        /// <summary>
        /// Fires when number of trace change.
        /// </summary>
        public event EventHandler NumberOfTraceEvent;

        /// <summary>
        /// Fires when trace annotation change.
        /// </summary>
        public event EventHandler TraceAnnotationsEvent;

        /// <summary>
        /// Fires when some actions are needed on some ViewPorts.
        /// </summary>
        public event EventHandler ActionNeededEvent;

        /// <summary>
        /// Happens when trace layout changed.
        /// </summary>
        public event EventHandler TraceLayoutChangedEvent;

        public event EventHandler DisplayTraceChangedEvent;

        #endregion

        #region Trace Processing

        /// <summary>
        /// Assigned from outside the class. Every response method below dereferences it, so calling
        /// one before assignment throws NullReferenceException.
        /// </summary>
        internal IResponseController ResponseController { get; set; }

        #endregion

        #region ITraceContextCollection Members

        public ITraceContext GetContext(object key)
        {
            // Indexes Traces, not TraceContexts, and returns null when the trace does not
            // implement ITraceContext.
            return Traces[(Int32)key] as ITraceContext;
        }

        /// <summary>
        /// Filled once in the constructor, so it reflects the Traces list as it was then.
        /// </summary>
        private List<ITraceContext> TraceContexts { get; set; }

        IEnumerator<ITraceContext> ITraceContextCollection.GetEnumerator()
        {
            return TraceContexts.GetEnumerator();
        }

        #endregion
        #region Implementation of IResponseController

        public void CollectAllResponses()
        {
            ResponseController.CollectAllResponses();
        }

        public void CollectResponsesPerDrivingPort()
        {
            ResponseController.CollectResponsesPerDrivingPort();
        }
        public void CollectResponsePerTrace()
        {
            ResponseController.CollectResponsePerTrace();
        }
        public void ProcessAllDisplayTraces()
        {
            ResponseController.ProcessAllDisplayTraces();
        }
        public void ProcessDisplayTracesPerDrivingPort()
        {
            ResponseController.ProcessDisplayTracesPerDrivingPort();
        }

        public void UpdateResponses()
        {
            // Forwards to UpdateResponseCollections, which has a different name from this method.
            ResponseController.UpdateResponseCollections();
        }

        #endregion
    }
}
