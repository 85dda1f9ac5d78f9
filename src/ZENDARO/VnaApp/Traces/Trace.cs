/*
 * Holds the settings and data buffers of one trace: graph type, sweep domain, response, point
 * count, smoothing and a memory copy. It turns each setting change into events that outside
 * listeners act on. Most setters follow one pattern. They apply the change inside try, then in
 * finally, unless SkipDataReprocessInHoldMode is set, re-arm the capture controls through
 * SetTraceCaptureState and, while the channel is on hold, queue reprocessing of captured data.
 * They then raise a change event. Many collaborators, such as GraphTypeController,
 * TimeDomainTrace, DisplayMode, TraceProcessingControls and the two control factories, are
 * assigned after construction and must be in place before the setters that use them run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Generic;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Core;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.PostProcessings;
using ZENDARO.SysServices.SystemUnits;
using ZENDARO.Vna.App.Datas;
using ZENDARO.Vna.App.LimitLines;
using ZENDARO.Vna.App.TimeDomains;
using ZENDARO.Vna.App.TraceMath;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.GraphTypeConversions;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.Markers;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.Scalings;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Traces
{
    /// <summary>
    /// Trace object represents the visual Trace component defined by the user.
    /// Suject to Action Process.
    /// </summary>
    /// <remarks>Derived interface: ITrace</remarks>
    internal class Trace : IITrace, INotifyAction, ITraceContext
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="traceNumber">Trace enumeration</param>
        /// <param name="traceDataBuffs">Holding buffers</param>
        /// <param name="systemUnit">System Unit for Terminator</param>
        public Trace(TraceEnum traceNumber, ITraceDataBufferCollection traceDataBuffs, ISystemUnit systemUnit)
        {
            IsDisplay = true;
            TraceNum = traceNumber;
            TraceName = traceNumber.ToString();

            // Two final buffers are created in a fixed order: index 0 is the live trace, read by
            // FinalData, and index 1 is memory. ConfigureDataBuffSize walks exactly these two
            // indexes.
            FinalDataBuffers = new List<IFinalData>();
            IFinalData finalDataTraceBuff = new FinalData(TraceBuffEnum.Trace);
            IFinalData finalDataMemBuff = new FinalData(TraceBuffEnum.Memory);

            FinalDataBuffers.Add(finalDataTraceBuff);
            FinalDataBuffers.Add(finalDataMemBuff);

            TraceBuffers = traceDataBuffs;

            MemoryRawBuf = new List<FloatComplex>();

            // The memory buffer is built over the memory-slot FinalData, which is the object
            // ActiveFinalData switches to when memory is viewed.
            MemoryBuffer = new MemoryBuffer(finalDataMemBuff);

            // At construction DisplayMode and MarkerCollection are still null, so this assignment
            // only stores the unit and skips the axis and marker updates.
            DistanceTerminator = systemUnit.DistanceTerminator;
            systemUnit.DistanceUnitChangedEvent += SystemUnitDistanceUnitChangedEvent;
        }

        #endregion

        #region Set Initialize

        /// <summary>
        /// Reapplies the current graph type and invokes the response delegate with the current
        /// response. Assigning SetResponseDelegate calls this, so GraphTypeController must already
        /// be set at that point.
        /// </summary>
        internal void InitializeTraceComponent()
        {
            GraphTypeController.SetGraphType(GraphTypeController.CurrentGraphType);
            SetResponseDelegate(_responseType);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Guards the resizing of the final data buffers; it is exposed through DataSyncObject so
        /// readers can hold the same lock.
        /// </summary>
        private readonly object _dataSyncObject = new object();

        /// <summary>
        /// Guards MemoryRawBuf and MemoryBuffer while they are rewritten by store, recall or clear.
        /// </summary>
        private readonly object _memoryBufferLock = new object();

        private ResponseEnum _responseType = ResponseEnum.S11;

        private int _numPoints;

        /// <summary>
        /// Cached copy of the channel hold state. It is seeded when ChannelHold is assigned and
        /// updated by ChannelHoldSweepStateEvent.
        /// </summary>
        private bool _inHoldState;

        private Action<ResponseEnum> _setResponseDelegate;

        private ITraceMathOperation _traceMath;

        private ITraceProcessingController _traceProcessingController;

        private TerminatorType _distanceTerminator;

        private IHold _channelHold;

        /// <summary>
        /// Holds the value Smoothing actually accepted, read back after assignment, so it can
        /// differ from the value requested.
        /// </summary>
        private float _smoothingPercentage;

        #endregion

        #region Events

        public event EventHandler ActionNeededEvent;

        public event EventHandler AddProcessingToActionQueue;

        public event EventHandler RemoveProcessingFromActionQueue;

        public event EventHandler ClearProcessingQueue;

        public event EventHandler<OneParamEventArg<SweepDomainEnum>> SweepDomainEvent;

        /// <summary>
        /// Forwards subscriptions straight to Smoothing, so Smoothing must be assigned before
        /// anyone subscribes.
        /// </summary>
        public event EventHandler SmoothingOnChangedEvent
        {
            add { Smoothing.SmoothingOnEvent += value; }
            remove { Smoothing.SmoothingOnEvent -= value; }
        }

        public event EventHandler<OneParamEventArg<float>> SmoothingPercentageChangedEvent;

        public event EventHandler<OneParamEventArg<GraphTypeEnum>> GraphTypeEvent;

        public event EventHandler<OneParamEventArg<ResponseEnum>> ResponseEvent;

        public event EventHandler<TraceTypeEventArgs> ChangeTraceTypeEvent;

        public event EventHandler<OneParamEventArg<Color>> TraceColorChangeEvent
        {
            add { }
            remove { }
        }

        public event EventHandler<OneParamEventArg<float>> TraceImpedanceChangeEvent
        {
            add { }
            remove { }
        }

        public event EventHandler<OneParamEventArg<float>> AverageCableLossUpdateEvent;

        public event EventHandler<OneParamEventArg<int>> NumberOfPointsChangedEvent;

        #endregion

        #region ITrace Interface

        #region Properties

        /// <summary>
        /// SetResponseType sets this to true for S22 and ScalarS21 and to false for every other
        /// response. While it is true, the setters skip re-arming capture and queueing
        /// reprocessing, but they still raise their change events.
        /// </summary>
        public bool SkipDataReprocessInHoldMode { get; set; }

        public IGraphTypeController GraphTypeController { get; internal set; }

        public bool DisplayAnnotation { get; set; }

        /// <summary>
        /// The data prior to been post processed. Backend use only
        /// </summary>
        public List<FloatComplex> DataBeforePostProcessing
        {
            get { throw new Exception("Jordan's Trace"); }
        }

        /// <summary>
        /// Intermediate Data Trace holding buffer. Read Only
        /// </summary>
        public ITraceDataBufferCollection TracePostProcessingDataBuffers
        {
            get { throw new Exception("Jordan's Trace"); }
        }

        public object DataSyncObject
        {
            get { return _dataSyncObject; }
        }

        public IFinalData FinalData
        {
            get { return FinalDataBuffers[0]; }
        }

        /// <summary>
        /// Set by the TraceMath setter and by the view-mode handler. It points at MemoryBuffer.Data
        /// when only memory is viewed, otherwise at FinalData. Autoscale uses it.
        /// </summary>
        public IFinalData ActiveFinalData { get; internal set; }

        public List<IFinalData> FinalDataBuffers { get; internal set; }

        public GraphTypeEnum GraphType
        {
            get { return GraphTypeController.CurrentGraphType; }
            set
            {
                // An unchanged value returns early, so no reprocessing is queued and no
                // GraphTypeEvent is raised.
                if (value == GraphTypeController.CurrentGraphType)
                {
                    return;
                }

                // The finally block runs even if the graph change throws, so reprocessing and the
                // event still follow a partly applied change.
                try
                {
                    GraphTypeController.SetGraphType(value);

                    if (GroupDelay != null)
                    {
                        // Group delay is switched on only for the GroupDelay graph type and
                        // switched off for any other type.
                        GroupDelay.GroupDelayOn = (value == GraphTypeEnum.GroupDelay);
                    }
                    // A new graph object can be current after SetGraphType, so its X axis unit is
                    // reapplied from the sweep domain.
                    UpdateGraphObjectXAxis(SweepDomain);

                    ((IIMarkerCollection)MarkerCollection).NotifyGraphObjectChanged();
                }
                finally
                {
                    if (SkipDataReprocessInHoldMode == false)
                    {
                        // Re-arms capture for the current hold state, then queues reprocessing;
                        // the queueing only happens while on hold.
                        SetTraceCaptureState(_inHoldState);
                        AddBufferProcessingToActionQueue(InitiateTracesProcessing());
                    }
                    GraphTypeEvent.Fire(this, value);
                }
            }
        }

        /// <summary>
        /// Delegates to the GraphTypeConversion entry of TraceProcessingControls, which must exist
        /// and implement IGraphTypeConversion.
        /// </summary>
        public void BroadcastFinalDataEvent(int start, int stop)
        {
            ((IGraphTypeConversion)(TraceProcessingControls[TraceProcessingEnum.GraphTypeConversion])).BroadcastFinalDataEvent(
                start, stop);
        }

        /// <summary>
        /// Stores the scale type, passes the validator to Scaling, notifies limit lines and trace
        /// math, and then reconverts memory data if UpdateMemBuffDataWithGTCTrace finds it
        /// eligible.
        /// </summary>
        public void NotifyScaleTypeChange(ScaleTypeEnum scaleType, IScaleValidator scaleValidator)
        {
            ScaleType = scaleType;
            Scaling.ScaleValidator = scaleValidator;

            LimitLineMediator.NotifyScaleTypeChange(scaleType);
            TraceMath.NotifyScaleTypeChange(scaleType);

            UpdateMemBuffDataWithGTCTrace();
        }

        #endregion

        #region TraceDisplay Interface

        #region Properties

        public SweepDomainEnum SweepDomain
        {
            get
            {
                // The sweep domain is not stored here; it is always read back from DisplayMode.
                return DisplayMode.SweepDomain;
            }
            set
            {
                if(value == DisplayMode.SweepDomain)
                {
                    return;
                }

                try
                {
                    // As with GraphType, the finally block re-arms capture, queues reprocessing
                    // while on hold and raises SweepDomainEvent even if applying the domain
                    // throws.
                    SetSweepDomain(value);
                }
                finally
                {
                    if (SkipDataReprocessInHoldMode == false)
                    {
                        SetTraceCaptureState(_inHoldState);
                        AddBufferProcessingToActionQueue(InitiateTracesProcessing());
                    }
                    SweepDomainEvent.Fire(this, value);
                }
            }
        }

        /// <summary>
        /// Maps the domain onto the time-domain setup and smoothing. Frequency turns time domain
        /// off and resumes smoothing. Distance and Time set the display unit before switching time
        /// domain on, and suspend smoothing. A value outside these three cases leaves time domain
        /// untouched but still updates the axis.
        /// </summary>
        private void SetSweepDomain(SweepDomainEnum sweepDomain)
        {
            switch (sweepDomain)
            {
                case SweepDomainEnum.Frequency:
                    TimeDomainTrace.IsTimeDomainOn = false;
                    if (Smoothing != null)
                    {
                        Smoothing.ResumeSmoothing();
                    }
                    break;

                case SweepDomainEnum.Distance:
                    TimeDomainTrace.DisplayType = TDDisplayUnitEnum.Distance;
                    TimeDomainTrace.IsTimeDomainOn = true;
                    if (Smoothing != null)
                    {
                        Smoothing.SuspendSmoothing();
                    }
                    break;

                case SweepDomainEnum.Time:
                    TimeDomainTrace.DisplayType = TDDisplayUnitEnum.Time;
                    TimeDomainTrace.IsTimeDomainOn = true;
                    if (Smoothing != null)
                    {
                        Smoothing.SuspendSmoothing();
                    }
                    break;
            }

            UpdateGraphObjectXAxis(sweepDomain);

            // Before markers exist, the marker notifications are skipped and so is the limit line
            // notification further down.
            if (MarkerCollection == null)
            {
                return;
            }

            ((IIMarkerCollection)MarkerCollection).NotifySweepDomainChanged();
            ((IIMarkerCollection)MarkerCollection).FireMarkerPositionChangedEvent();

            // While TraceTypeChange is true, limit lines are not told of the domain change;
            // SetTraceType resets the flag to false.
            if (TraceTypeChange == false)
            {
                LimitLineMediator.NotifySweepDomainChanged(sweepDomain);
            }
        }

        #endregion

        #endregion

        #region ITraceData Interface

        #region Properties

        public IGraphType GraphObject
        {
            get { return GraphTypeController.CurrentGraphObject;
            }
        }

        public List<FloatComplex> InOutData
        {
            // Both data views index the trace buffer collection by key, so the collection must
            // hold InOut and PreConversion entries.
            get { return ((ITraceBufferCollection<TraceDataBuffEnum>) TraceBuffers)[TraceDataBuffEnum.InOut].Data; }
        }

        public List<FloatComplex> RawData
        {
            get { return ((ITraceBufferCollection<TraceDataBuffEnum>)TraceBuffers)[TraceDataBuffEnum.PreConversion].Data; }
        }

        #endregion

        #endregion

        #region ITraceStatus Interface

        #region Properties

        public bool IsActive { get; set; }

        public bool IsDisplay { get; internal set; }

        public ILimitLineMediator LimitLineMediator { get; set; }

        public IMarkerCollection MarkerCollection { get; internal set; }

        public object MemoryBuffSyncObject
        {
            get { return _memoryBufferLock; }
        }

        public IMemoryBuffer MemoryBuffer { get; private set; }

        public List<FloatComplex> MemoryRawBuf { get; internal set; }

        public int NumPoints
        {
            get { return _numPoints; }
            set
            {
                // Setting the same count does nothing, so no resize and no event.
                if (_numPoints == value)
                {
                    return;
                }

                _numPoints = value;
                // Buffers are resized before NumberOfPointsChangedEvent is raised, so listeners
                // see buffers already at the new size.
                ConfigureDataBuffSize(value);

                if (NumberOfPointsChangedEvent != null)
                {
                    NumberOfPointsChangedEvent.Fire(this, _numPoints);
                }
            }
        }

        /// <summary>
        /// Copied into each final buffer that ConfigureDataBuffSize resizes, so it should be set
        /// before NumPoints changes.
        /// </summary>
        public int PointsToProcess { get; set; }

        public IResponse Response { get; set; }

        public IObjectCollection<ResponseEnum, IResponse> ResponseCollection { get; internal set; }

        /// <summary>
        /// Sets the response and delegate first, then writes the driving port and parameter pair
        /// onto that response's collection entry, then runs SetResponseType. Because the port is
        /// already set when SetResponseType captures it, that method sees no port change, so the
        /// post-processing list reconfiguration is raised explicitly at the end. The delegate is
        /// invoked twice in this path.
        /// </summary>
        public void SetUserDefineResponse(ResponseEnum responseType, MTEnum.PortNumberEnum drivingPort,
                                          ParamDefEnum numerator, ParamDefEnum denominator)
        {
            _responseType = responseType;
            SetResponseDelegate(responseType);

            Response = ResponseCollection[ResponseType];

            Response.DrivingPort = drivingPort;
            Response.Numerator = numerator;
            Response.Denominator = denominator;

            SetResponseType(responseType);

            ActionNeededEvent.Fire(this, ActionFlag.ConfigureTracePostProcessingList);
        }

        public ResponseEnum ResponseType
        {
            get { return _responseType;}
            set
            {
                // An equal value returns early, so neither SetResponseType nor the trip-path
                // update runs.
                if (_responseType == value)
                {
                    return;
                }

                SetResponseType(value);
                UpdateTimeDomainTripPath();
            }
        }

        /// <summary>
        /// Maps the response onto the time-domain trip path. S11 and S22 use RoundTrip; S21, S12
        /// and ScalarS21 use OneWay; any other response falls back to RoundTrip.
        /// </summary>
        public void UpdateTimeDomainTripPath()
        {
            switch (ResponseType)
            {
                case ResponseEnum.S11:
                case ResponseEnum.S22:
                    TimeDomainTrace.TripPath = TDTripDefinitionEnum.RoundTrip;
                    break;
                case ResponseEnum.S21:
                case ResponseEnum.S12:
                case ResponseEnum.ScalarS21:
                    TimeDomainTrace.TripPath = TDTripDefinitionEnum.OneWay;
                    break;
                default:
                    TimeDomainTrace.TripPath = TDTripDefinitionEnum.RoundTrip;
                    break;
            }
        }

        private void SetResponseType(ResponseEnum responseType)
        {
            // The driving port is captured before the switch and compared afterwards to decide
            // whether the post-processing list needs reconfiguring. Response must already be
            // non-null on the first call.
            var drivingPortBeforeChange = Response.DrivingPort;

            try
            {
                _responseType = responseType;
                SetResponseDelegate(responseType);
                Response = ResponseCollection[ResponseType];
            }
            finally
            {
                // This flag persists until the next response change, so for S22 and ScalarS21
                // later graph, domain, smoothing and math changes also skip reprocessing.
                if(_responseType == ResponseEnum.S22 || _responseType == ResponseEnum.ScalarS21)
                {
                    SkipDataReprocessInHoldMode = true;
                }
                else
                {
                    SkipDataReprocessInHoldMode = false;
                }

                // The hardware range update is requested on every response change, including when
                // the skip flag is set.
                ActionNeededEvent.Fire(this, ActionFlag.UpdateHardwareRange);

                if (SkipDataReprocessInHoldMode == false)
                {
                    // The queue is cleared first, then raw capture is turned on only when in hold.
                    // Worked case, in hold: capture is on, so SetTraceCaptureState turns off both
                    // ProcessTraceBeforeProcessingBuffer and CaptureBeforeTraceProcessing, and the
                    // capture control is queued. Not in hold: capture is off,
                    // CaptureBeforeTraceProcessing is on, and nothing is queued.
                    ClearProcessingQueue.Fire(this);
                    CaptureRawTracePoints().IsOn = _inHoldState;
                    SetTraceCaptureState(_inHoldState);
                    AddBufferProcessingToActionQueue(CaptureRawTracePoints());
                }

                if (drivingPortBeforeChange != Response.DrivingPort)
                {
                    ActionNeededEvent.Fire(this, ActionFlag.ConfigureTracePostProcessingList);
                }

                ActionNeededEvent.Fire(this, ActionFlag.UpdateResponseAndAttenuatorDisplay);
                ResponseEvent.Fire(this, _responseType);
            }
        }

        /// <summary>
        /// Queues only while the channel is on hold. The control's IsOn is forced true while the
        /// event is raised, then restored to its previous value, so a control that is switched off
        /// can still be queued for one run.
        /// </summary>
        private void AddBufferProcessingToActionQueue(IPostProcessingControl control)
        {
            if (InHoldState == false)
            {
                return;
            }

            var isOn = control.IsOn;
            control.IsOn = true;
            AddProcessingToActionQueue.Fire(this, control);
            control.IsOn = isOn;
        }

        #endregion

        #endregion

        #region ITraceScalings Interface

        #region Properties

        public IScaling Scaling { get; set; }

        public ScaleTypeEnum ScaleType { get; private set; }

        #endregion

        #endregion

        #region ITraceType Interface

        #region Modification Method

        /// <summary>
        /// Resets TraceTypeChange so that later sweep domain changes notify limit lines again. It
        /// then raises ChangeTraceTypeEvent with the three values; it applies none of them itself.
        /// </summary>
        public void SetTraceType(GraphTypeEnum graphType, SweepDomainEnum sweepDomain, ResponseEnum responseType)
        {
            TraceTypeChange = false;

          if (ChangeTraceTypeEvent != null)
          {
             ChangeTraceTypeEvent.Invoke(this, new TraceTypeEventArgs(graphType, sweepDomain, responseType));
          }
        }

        #endregion
        #endregion

        #endregion

        #region IITrace Interface

        #region Properties

        /// <summary>
        /// Assigning runs InitializeTraceComponent, which invokes the new delegate with the current
        /// response type, so the value must be non-null when assigned.
        /// </summary>
        public Action<ResponseEnum> SetResponseDelegate
        {
            get { return _setResponseDelegate; }
            set
            {
                _setResponseDelegate = value;
                InitializeTraceComponent();
            }
        }

        /// <summary>
        /// A factory called afresh at every use in this class, for example several times within
        /// SetResponseType and ChannelHoldSweepStateEvent.
        /// </summary>
        public Func<IPostProcessingControl> CaptureRawTracePoints { get; set; }

        public Func<IPostProcessingControl> InitiateTracesProcessing { get; set; }

        public ITimeDomainTraceSetup TimeDomainTrace { get; internal set; }

        public ITraceDisplayMode DisplayMode { get; internal set; }

        /// <summary>
        /// Intermediate Final Data and Memory Buffers
        /// </summary>
        public ITraceDataBufferCollection TraceBuffers { get; set; }

        /// <summary>
        /// Replacing the math object first detaches this trace's handlers from the previous one, so
        /// events from the old object no longer reach this trace. The value is dereferenced
        /// unconditionally, so null is not accepted.
        /// </summary>
        public ITraceMathOperation TraceMath
        {
            get { return _traceMath; }
            internal set
            {
                if (_traceMath != null)
                {
                    _traceMath.ViewTraceModeEvent -= TraceMathViewTraceModeEvent;
                    _traceMath.DataMemOperationTypeEvent -= TraceMathDataMemOperationTypeEvent;
                }

                _traceMath = value;
                _traceMath.ViewTraceModeEvent += TraceMathViewTraceModeEvent;
                _traceMath.DataMemOperationTypeEvent += TraceMathDataMemOperationTypeEvent;
                ActiveFinalData = _traceMath.ViewTraceMode == ViewTraceEnum.Memory ? MemoryBuffer.Data : FinalData;
                // The markers are built before the trace's processing; they read the active data
                // from here on.
                if (MarkerCollection != null)
                {
                    ((IIMarkerCollection)MarkerCollection).NotifyFinalDataChanged();
                }
            }
        }

        public String TraceName { get; set; }

        public TraceEnum TraceNum { get; internal set; }

        public IDictionary<TraceProcessingEnum, IPostProcessingControl> TraceProcessingControls { get; set; }

        /// <summary>
        /// Moves the refresh subscription from the old controller to the new one. Null is allowed
        /// and just leaves nothing subscribed.
        /// </summary>
        public ITraceProcessingController TraceProcessingController
        {
            get { return _traceProcessingController; }
            set
            {
                if (_traceProcessingController != null)
                {
                    _traceProcessingController.RefreshingProcessingListNeededEvent -=
                        _traceProcessingControllerRefreshingProcessingListNeededEvent;
                }

                _traceProcessingController = value;

                if (_traceProcessingController != null)
                {
                    _traceProcessingController.RefreshingProcessingListNeededEvent +=
                        _traceProcessingControllerRefreshingProcessingListNeededEvent;
                }
            }
        }

        /// <summary>
        /// Translates the controller's refresh request into an
        /// ActionFlag.RefreshTracePostProcessingList action request.
        /// </summary>
        private void _traceProcessingControllerRefreshingProcessingListNeededEvent(object sender, EventArgs e)
        {
            ActionNeededEvent.Fire(this, ActionFlag.RefreshTracePostProcessingList);
        }

        /// <summary>
        /// While true, SetSweepDomain skips notifying limit lines; SetTraceType sets it back to
        /// false.
        /// </summary>
        public bool TraceTypeChange { get; set; }

        #endregion

        #region Modification Methods

        /// <summary>
        /// Reconverts memory data only when all of these hold: a converter delegate exists, a trace
        /// copy is marked as stored in memory, and the memory settings match the current ones.
        /// </summary>
        private void UpdateMemBuffDataWithGTCTrace()
        {
            if (TraceMath == null || TraceMath.ConvertMemData == null)
            {
                return;
            }

            if (TraceMath.IsTraceCopiedToMemory == false)
            {
                return;
            }

            if (TraceMath.IsMemoryBufferSettingsEqual())
            {
                TraceMath.ConvertMemData();
            }
        }

        /// <summary>
        /// Runs under DataSyncObject. For each of the first two final buffers (Trace, then Memory)
        /// it skips a missing buffer or one already at the requested size. Otherwise it assigns
        /// defaults computed from the current graph type and time-domain state, then the new size
        /// and PointsToProcess. Afterwards it raises data-ready even if nothing was resized, and
        /// finally resizes the per-response and trace input/output buffers.
        /// </summary>
        private void ConfigureDataBuffSize(int points)
        {
            lock (DataSyncObject)
            {
                for (TraceBuffEnum buff = 0; (int) buff < 2; buff++)
                {
                    if (FinalDataBuffers.Count <= (int) buff || FinalDataBuffers[(int) buff].NumPoints == points)
                    {
                        continue;
                    }

                    var finalData = FinalDataBuffers[(int) buff];
                    finalData.DefaultReal = GetDefaultFinalReal();
                    finalData.DefaultImag = GetDefaultFinalImag();
                    finalData.NumPoints = points;
                    finalData.PointsToProcess = PointsToProcess;
                }

                TriggerFinalDataReadyEvent();

                ConfigureInOutBuffSize(points);
            }

        }

        /// <summary>
        /// Raises data-ready only for the live buffer at index 0, over its current start-to-stop
        /// index range.
        /// </summary>
        private void TriggerFinalDataReadyEvent()
        {
            ((IIFinalData) FinalData).FireDataReadyForViewEvent(FinalData.RealValues, FinalData.StartIndex,
                                                                FinalData.StopIndex);
        }

        /// <summary>
        /// Chooses the default real value from the time-domain state and graph type. With no
        /// time-domain setup it returns -20. In time domain: Phase gives 20, SWR and LinMagAndPhase
        /// give 0.001, anything else 100. In frequency: Phase gives 0, SWR and LinMagAndPhase give
        /// 0.001, anything else -20.
        /// </summary>
        private float GetDefaultFinalReal()
        {
            if (TimeDomainTrace == null)
            {
                return -20f;
            }

            if (TimeDomainTrace.IsTimeDomainOn)
            {
                switch (GraphType)
                {
                    case GraphTypeEnum.Phase:
                        return 20f;

                    case GraphTypeEnum.SWR:
                    case GraphTypeEnum.LinMagAndPhase:
                        return 0.001f;

                    default:
                        return 100f;
                }
            }

            switch (GraphType)
            {
                case GraphTypeEnum.Phase:
                    return 0f;

                case GraphTypeEnum.SWR:
                case GraphTypeEnum.LinMagAndPhase:
                    return 0.001f;

                default:
                    return -20f;
            }
        }

        /// <summary>
        /// The default imaginary value is 0.001 for SWR and LinMagAndPhase and 0 otherwise, in both
        /// domains; it is -20 only when no time-domain setup exists.
        /// </summary>
        private float GetDefaultFinalImag()
        {
            if (TimeDomainTrace == null)
            {
                return -20f;
            }

            if (TimeDomainTrace.IsTimeDomainOn)
            {
                switch (GraphType)
                {
                    case GraphTypeEnum.SWR:
                    case GraphTypeEnum.LinMagAndPhase:
                        return 0.001f;

                    default:
                        return 0f;
                }
            }

            switch (GraphType)
            {
                case GraphTypeEnum.SWR:
                case GraphTypeEnum.LinMagAndPhase:
                    return 0.001f;

                default:
                    return 0f;
            }
        }

        private void ConfigureInOutBuffSize(int points)
        {
            // Every response's data interface is resized under the collection's own lock. If
            // ResponseCollection is null only the trace buffers are resized.
            if (ResponseCollection != null)
            {
                lock (ResponseCollection.SyncObject)
                {
                    foreach (var response in ResponseCollection.Objects.Values)
                    {
                        response.DataInterface.NumPoints = points;
                    }
                }
            }

            ((IITraceBufferCollection<TraceDataBuffEnum>)(TraceBuffers)).BufferSize = points;
        }

        /// <summary>
        /// Frequency and any unlisted domain map to Hertz. Distance uses the current
        /// DistanceTerminator, which is why the DistanceTerminator setter calls this again.
        /// </summary>
        private void UpdateGraphObjectXAxis(SweepDomainEnum sweepDomain)
        {
            switch (sweepDomain)
            {
                default:
                    GraphObject.XAxisUnit = TerminatorType.Hertz;
                    break;
                case SweepDomainEnum.Time:
                    GraphObject.XAxisUnit = TerminatorType.Seconds;
                    break;
                case SweepDomainEnum.Distance:
                    GraphObject.XAxisUnit = DistanceTerminator;
                    break;
            }
        }

        #endregion

        #region Math Trace

        /// <summary>
        /// Works in two modes. With captureData true it snapshots the DataBeforeMemMath buffer into
        /// MemoryRawBuf. With false it rebuilds memory from the existing MemoryRawBuf, which is
        /// only allowed when a copy is already stored, and logs that memory settings were
        /// defaulted.
        /// </summary>
        public void StoreTraceToMemory(List<float> realRawMemory, List<float> imagRawMemory, bool captureData)
        {
            if (captureData == false && TraceMath.IsTraceCopiedToMemory == false)
            {
                return;
            }

            // The stored flag stays false while memory is rewritten and is set true again only
            // after the lock is released.
            TraceMath.IsTraceCopiedToMemory = false;

            // If either list is null, both are replaced by new empty lists, so a non-null partner
            // list is discarded as well.
            if (realRawMemory == null || imagRawMemory == null)
            {
                realRawMemory = new List<float>();
                imagRawMemory = new List<float>();
            }

            lock (MemoryBuffSyncObject)
            {
                if (captureData)
                {
                    MemoryRawBuf.Clear();
                    MemoryRawBuf.InsertRange(0,
                                             (((ITraceBufferCollection<TraceDataBuffEnum>) TraceBuffers)[
                                                 TraceDataBuffEnum.DataBeforeMemMath].Data).ToArray());
                }

                MemoryBuffer.RawReal = realRawMemory;
                MemoryBuffer.RawImag = imagRawMemory;

                MemoryBuffer.Clear();

                // Splits each stored complex point into the separate real and imaginary raw lists;
                // for 201 stored points each list gains 201 values.
                for (int i = 0; i < MemoryRawBuf.Count; i++)
                {
                    MemoryBuffer.RawReal.Add(MemoryRawBuf[i].Real);
                    MemoryBuffer.RawImag.Add(MemoryRawBuf[i].Imag);
                }

                // Start and Stop come from the first and last entries of the active sweep list, so
                // the list must be non-empty. DataPoints is its length.
                MemoryBuffer.Start = DisplayMode.ActiveSweepList[0];
                MemoryBuffer.Stop = DisplayMode.ActiveSweepList[DisplayMode.ActiveSweepList.Count - 1];
                MemoryBuffer.DataPoints = DisplayMode.ActiveSweepList.Count;
                MemoryBuffer.GraphType = GraphType;
                MemoryBuffer.ResponseType = ResponseType;
            }

            TraceMath.IsTraceCopiedToMemory = true;
            if (captureData == false)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.Memory_Settings_Defaulted);
            }

            // Called after the flag is set true, because UpdateMemBuffDataWithGTCTrace returns
            // early while it is false.
            UpdateMemBuffDataWithGTCTrace();

            MemoryBuffer.IsDataValid = true;
            ValidateMemoryOnlyTraceWithLimitLine();
        }

        public void CaptureRawDataAsReference(out FloatComplex data)
        {
            // Reads point 0 of the DataBeforeMemMath buffer, so that buffer must hold at least one
            // point.
            var rawData = ((ITraceBufferCollection<TraceDataBuffEnum>)TraceBuffers)[TraceDataBuffEnum.DataBeforeMemMath].Data[0];
            data = new FloatComplex(rawData.Real, rawData.Imag);
        }

        public void ClearMemoryBuffer()
        {
            // Does nothing unless a copy is marked as stored or the memory data is marked valid.
            if (TraceMath.IsTraceCopiedToMemory == false && MemoryBuffer.IsDataValid == false)
            {
                return;
            }

            // Trace math is disabled and the stored flag cleared before the buffers are emptied
            // under the memory lock.
            TraceMath.DisableTraceMath();
            TraceMath.IsTraceCopiedToMemory = false;

            lock (MemoryBuffSyncObject)
            {
                MemoryRawBuf.Clear();
                MemoryBuffer.Clear();
            }

            MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.MemoryTraceCleared);
        }

        public void RecallMemoryBuffer(List<float> realRawMemory, List<float> imagRawMemory,
                                       double startPoint, double stopPoint, int datapoints,
                                       ResponseEnum responseType)
        {
            // The stored flag is cleared first, so on the rejection path below ClearMemoryBuffer
            // proceeds only if MemoryBuffer.IsDataValid is still true.
            TraceMath.IsTraceCopiedToMemory = false;

            // Empty input, or lists of unequal length such as 3 real and 2 imaginary values, clear
            // memory instead of recalling.
            if (realRawMemory.Count <= 0 || realRawMemory.Count != imagRawMemory.Count)
            {
                ClearMemoryBuffer();
                return;
            }

            lock (MemoryBuffSyncObject)
            {
                MemoryRawBuf.Clear();
                // Pairs the real and imaginary lists by index into complex points.
                MemoryRawBuf.InsertRange(0, realRawMemory.Select((t, index) => new FloatComplex(t, imagRawMemory[index])).ToArray());

                MemoryBuffer.Start = startPoint;
                MemoryBuffer.Stop = stopPoint;
                MemoryBuffer.RawReal = realRawMemory;
                MemoryBuffer.RawImag = imagRawMemory;
                MemoryBuffer.DataPoints = datapoints;
                // The point count is taken from datapoints, not from the list lengths, and is
                // applied to both the memory buffer and its data.
                MemoryBuffer.Data.NumPoints = datapoints;
                MemoryBuffer.ResponseType = responseType;
            }

            TraceMath.IsTraceCopiedToMemory = true;

            UpdateMemBuffDataWithGTCTrace();

            MemoryBuffer.IsDataValid = true;

            ValidateMemoryOnlyTraceWithLimitLine();
        }

        public void Autoscale()
        {
            // Autoscales whatever is on view, so while only memory is viewed it scales the memory
            // data.
            Scaling.Autoscale(ActiveFinalData);
        }

        [Async]
        public void FireAverageCableLossUpdateEvent(float cableLoss)
        {
            AverageCableLossUpdateEvent.Fire(this, cableLoss);
        }

        #endregion

        #endregion

        #region Internal Properties

        /// <summary>
        /// Setting the same unit does nothing. Otherwise the X axis is updated once DisplayMode
        /// exists, and markers are notified once they exist.
        /// </summary>
        internal TerminatorType DistanceTerminator
        {
            get { return _distanceTerminator; }
            set
            {
                if (_distanceTerminator == value)
                {
                    return;
                }

                _distanceTerminator = value;

                if (DisplayMode != null)
                {
                    UpdateGraphObjectXAxis(DisplayMode.SweepDomain);
                }

                if (MarkerCollection == null)
                {
                    return;
                }
                ((IIMarkerCollection)MarkerCollection).NotifyDistanceTerminatorChanged();
            }
        }

        internal IPostProcessingControl GraphTypeProcessing { get; set; }

        /// <summary>
        /// Subscribes to the hold's sweep-state changes and seeds the cached hold state from its
        /// current state. The value must be non-null.
        /// </summary>
        internal IHold ChannelHold
        {
            get { return _channelHold; }
            set
            {
                _channelHold = value;
                _channelHold.SweepStateEvent += ChannelHoldSweepStateEvent;
                _inHoldState = _channelHold.SweepState == HoldStateEnum.Hold;
            }
        }

        public bool InHoldState
        {
            get { return _inHoldState; }
        }

        public IGroupDelay GroupDelay { get; internal set; }

        public ISmoothing Smoothing { get; internal set; }

        /// <summary>
        /// Reads straight from Smoothing, so Smoothing must be assigned.
        /// </summary>
        public bool SmoothingOn
        {
            get { return Smoothing.SmoothingOn; }
        }

        public float SmoothingPercentage
        {
            get { return _smoothingPercentage; }
            set
            {
                // The request is ignored when it equals the cached value or before Smoothing is
                // assigned; nothing is stored in either case.
                if (value == _smoothingPercentage ||
                    Smoothing == null)
                {
                    return;
                }

                try
                {
                    Smoothing.SmoothingPercentage = value;
                    _smoothingPercentage = Smoothing.SmoothingPercentage;

                    // In Time or Distance smoothing stays off whatever the percentage. In
                    // Frequency it is on only for a positive value, for example 5 turns it on and
                    // 0 turns it off.
                    if (SweepDomain == SweepDomainEnum.Time ||
                        SweepDomain == SweepDomainEnum.Distance)
                    {
                        Smoothing.SmoothingOn = false;
                    }
                    else
                    {
                        Smoothing.SmoothingOn = _smoothingPercentage > 0f;
                    }
                }
                finally
                {
                    // Re-arms capture, then queues reprocessing only while on hold. The event then
                    // carries Smoothing's accepted percentage.
                    if (SkipDataReprocessInHoldMode == false)
                    {
                        SetTraceCaptureState(_inHoldState);

                        if (_inHoldState)
                        {
                            AddBufferProcessingToActionQueue(InitiateTracesProcessing());
                        }
                    }
                    SmoothingPercentageChangedEvent.Fire(this, Smoothing.SmoothingPercentage);
                }

            }
        }

        public IPostProcessingControl TracePostProcessing { get; set; }

        #endregion

        #region event handlers

        /// <summary>
        /// Switches ActiveFinalData between memory and live data and tells markers. Graph type
        /// processing runs only while memory alone is not being viewed.
        /// </summary>
        private void TraceMathViewTraceModeEvent(object sender, OneParamEventArg<ViewTraceEnum> e)
        {
            ActiveFinalData = e.Arg1 == ViewTraceEnum.Memory ? MemoryBuffer.Data : FinalData;
            ((IIMarkerCollection)MarkerCollection).NotifyFinalDataChanged();

            if (GraphTypeProcessing != null)
            {
                GraphTypeProcessing.IsOn = e.Arg1 != ViewTraceEnum.Memory;
            }

            //GTC is not the Graph Type Processing being bypassed as a result a of view memory trace only, hence the explicit call
            //Signal Averaging Only
            if (e.Arg1 == ViewTraceEnum.Memory &&
                MemoryBuffer.GraphType == GraphTypeEnum.CableLoss && GraphObject.EndOfSweepConversionDelegate != null)
            {
                FireAverageCableLossUpdateEvent(GraphObject.EndOfSweepConversionDelegate(MemoryBuffer.Data.RealValues));
            }

            // In any view mode other than Active, data-ready is raised over the whole memory
            // buffer, from index 0 to NumPoints - 1.
            if (e.Arg1 != ViewTraceEnum.Active)
            {
                ((IIFinalData)MemoryBuffer.Data).FireDataReadyForViewEvent(MemoryBuffer.Data.RealValues, 0,
                                                                           MemoryBuffer.Data.NumPoints - 1);
            }

            ValidateMemoryOnlyTraceWithLimitLine();
        }

        /// <summary>
        /// A change of the data/memory math operation is handled like the other setters: re-arm
        /// capture and, while on hold, queue reprocessing, unless the skip flag is set.
        /// </summary>
        private void TraceMathDataMemOperationTypeEvent(object sender, OneParamEventArg<TraceMathEnum> e)
        {
            if (SkipDataReprocessInHoldMode)
            {
                return;
            }

            SetTraceCaptureState(_inHoldState);
            AddBufferProcessingToActionQueue(InitiateTracesProcessing());
        }

        /// <summary>
        /// Limit lines are checked against memory only when a copy is stored and only memory is
        /// being viewed.
        /// </summary>
        private void ValidateMemoryOnlyTraceWithLimitLine()
        {
            if (TraceMath == null)
            {
                return;
            }

            if (TraceMath.IsTraceCopiedToMemory == false)
            {
                return;
            }

            if (TraceMath.ViewTraceMode != ViewTraceEnum.Memory)
            {
                return;
            }

            LimitLineMediator.ValidateTraceBeingViewed();
        }

        private void SystemUnitDistanceUnitChangedEvent(object sender, OneParamEventArg<TerminatorType> e)
        {
            DistanceTerminator = e.Arg1;
        }

        /// <summary>
        /// Entering hold just records the state. Leaving hold re-arms live capture:
        /// CaptureBeforeTraceProcessing turns on and ProcessTraceBeforeProcessingBuffer turns off.
        /// Raw capture is then switched off, and both the reprocessing and capture controls are
        /// removed from the action queue.
        /// </summary>
        private void ChannelHoldSweepStateEvent(object sender, EventArgs e)
        {
            var holdState = ((OneParamEventArg<HoldStateEnum>)e).Arg1;
            _inHoldState = holdState == HoldStateEnum.Hold;

            if (_inHoldState)
            {
                return;
            }

            SetTraceCaptureState(_inHoldState);

            CaptureRawTracePoints().IsOn = false;

            RemoveProcessingFromActionQueue.Fire(this, InitiateTracesProcessing());
            RemoveProcessingFromActionQueue.Fire(this, CaptureRawTracePoints());
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raw point capture and the reprocessing of the captured data are mutually exclusive. If
        /// raw capture is on, the captured data is not put back. Otherwise it is put back (and
        /// processed again) only while on hold; outside hold the live data is captured instead.
        /// </summary>
        private void SetTraceCaptureState(bool inHold)
        {
            // Worked cases: in hold with raw capture off, reprocessing turns on and
            // capture-before-processing turns off. In hold with raw capture on, both turn off. Out
            // of hold, reprocessing is off and capture-before-processing is on.
            if (CaptureRawTracePoints().IsOn)
            {
                TraceProcessingControls[TraceProcessingEnum.ProcessTraceBeforeProcessingBuffer].IsOn = false;
            }
            else
            {
                TraceProcessingControls[TraceProcessingEnum.ProcessTraceBeforeProcessingBuffer].IsOn = inHold;
            }

            TraceProcessingControls[TraceProcessingEnum.CaptureBeforeTraceProcessing].IsOn = inHold == false;
        }

        /// <summary>
        /// Asks the current processing controller to rebuild its list; TraceProcessingController
        /// must be set.
        /// </summary>
        public void RefreshTraceProcessingList()
        {
            TraceProcessingController.RefreshingProcessingList();
        }
        #endregion
    }
}
