/*
 * Connects the VNA view to the VNA application model and to a group of child presenters
 * (frequency, distance, sweeps, live traces, RF calibration, diagnostics and optional extras).
 * View commands such as preset, stop and resume become calls on the application model. Lifecycle
 * calls (InitApp, UpdateDCwithApp, SubscribeAppEvents, Dispose) are passed on to the children in a
 * fixed order. Events from system services, such as distance-unit changes, external-reference
 * connection, remote-mode changes and sweep-time updates, are turned into view or trace updates.
 * The child properties and SystemControl are assigned from outside after construction. They must
 * be set before the lifecycle methods run, because most of them are used without null checks.
 */
using System;
using System.Linq;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Core.Presenter;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.Markers;
using static ZENDARO.VnaApp.VnaEnum;
using VnaEnum = ZENDARO.VnaApp.VnaEnum;
using ZENDARO.SysServices;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.SysServices.SystemUnits;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.Core.Channels;
namespace ZENDARO.VnaGui.Presenter
{
    public class VnaApplication : PropertyContainer<IIVnaView, IVnaApplication>
    {

        #region Data Members
        /// <summary>
        /// Taken from systemServices.SystemUnit at construction. It supplies the distance
        /// terminator and the distance-unit-changed event.
        /// </summary>
        private readonly ISystemUnit _systemUnit;
        private readonly ISystemServices _systemServices;
        /// <summary>
        /// True only while InitApp runs. The reference-impedance handler reads it to skip memory
        /// conversion during initialization. If InitApp throws partway, the flag stays set.
        /// </summary>
        private bool _initialize;
        private IISystemControl _systemControl;
        #endregion Data Members

        #region Public Properties

        public Frequency Frequency { get; set; }

        public Distance Distance { get; set; }

        public Sweep Sweep { get; set; }

        public Sweep2 Sweep2 { get; set; }

        public TraceCollection LiveTrace { get; set; }

        public RFCal RFCal { get; set; }

        public ReferencePlane ReferencePlane { get; set; }

        internal VnaDiagnostics VnaDiagnostics { get; set; }

        internal InstaCalVerification InstaCalVerification { get; set; }

        internal USBVnaLinker USBVnaLinker { get; set; }

        public PowerCalPresenter PowerCal { get; set; }

        /// <summary>
        /// The setter always subscribes to the new value without a check, so the value assigned
        /// must not be null.
        /// </summary>
        internal IISystemControl SystemControl
        {
            get { return _systemControl; }
            set
            {
                // Detaching from the previous instance first stops it from still calling into this
                // presenter. It also keeps a reassignment of the same instance from subscribing
                // twice.
                if (_systemControl != null)
                {
                    _systemControl.RemoteModeChangedEvent -= SystemControlRemoteModeChangedEvent;
                }
                _systemControl = value;
                _systemControl.RemoteModeChangedEvent += SystemControlRemoteModeChangedEvent;
            }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Caches the services and registers a handler for the view's RefImpedance property. It
        /// then hooks the preset, stop, resume and active-trace view events, and seeds the view
        /// from the external reference and the S-parameter buffer when they exist.
        /// </summary>
        internal VnaApplication(IIVnaView view, IVnaApplication app, Action commitDelegate, ISystemServices systemServices, bool isSonic)
            : base(view, app, commitDelegate)
        {
            _systemServices = systemServices;
            _systemUnit = systemServices.SystemUnit;
            Register(LinqExressionExtension.GetPropertyName(view, (IIVnaView i) => i.RefImpedance),
                                                (v, a) =>
                                                {
                                                    app.ReferenceImpedance = v.RefImpedance;
                                                    // LiveTrace is assigned after construction, so it
                                                    // can still be null when this handler first runs. In
                                                    // that case only the app is updated.
                                                    if (LiveTrace == null) return;
                                                    foreach (Trace trace in LiveTrace)
                                                    {
                                                        trace.RefImpedance = app.ReferenceImpedance;
                                                        trace.Amplitudes.UpdateScaleTypeLabel();
                                                        trace.UpdateDCTraceLabel();
                                                        trace.TraceLabelManager.UpdateTraceLabels();
                                                        // Labels are refreshed even during InitApp. Only the
                                                        // memory conversion is skipped until initialization
                                                        // finishes.
                                                        if (_initialize)
                                                        {
                                                            continue;
                                                        }

                                                        ConvertMemoryRawDataToFinal(trace.TraceNumber);
                                                    }
                                                }
                );
            // The same three handlers are removed in Dispose. The active-trace handler is removed
            // there only if View.LiveTraces is not null.
            View.PresetEvent += ViewPresetEvent;
            View.StopSweepEvent += ViewStopSweepEvent;
            View.ResumeSweepEvent += ViewResumeSweepEvent;
            View.LiveTraces.ActiveTraceChangedEvent += LiveTraceActiveTraceChangedEvent;

            // The external reference is optional. This sets the initial flag once, and later
            // changes arrive through the event hooked in SubscribeAppEvents.
            if (systemServices.ExtReference != null)
            {
                View.ExternalReference.ExtFreqReferencePresent = systemServices.ExtReference.IsExtFreqReferenceConnected();

            }

            // The view's buffer is replaced only when the app has one.
            if (app.SparamBuffer != null)
            {
                View.SparamBuffer = app.SparamBuffer;
            }
        }

        /// <summary>
        /// Acts only on the four dual or black-box graph types, and only when the trace has been
        /// copied to memory. For example, a trace with GraphType BLACKBOXIMPOTRAN that has a memory
        /// copy gets StoreTraceToMemory(false) called on its live trace. A trace with any other
        /// graph type returns at once. The enum value is cast to int to index LiveTrace, so trace
        /// numbers must match the live-trace indexes.
        /// </summary>
        private void ConvertMemoryRawDataToFinal(VnaEnum.TraceEnum traceNum)
        {
            var graphType = App.TraceCollection[traceNum].GraphType;
            if (graphType != VnaEnum.GraphTypeEnum.DUALCORRELATION && graphType != VnaEnum.GraphTypeEnum.DUALEDELAY
                && graphType != VnaEnum.GraphTypeEnum.BLACKBOXIMPOTRAN && graphType != VnaEnum.GraphTypeEnum.BLACKBOXADMITTRAN)
            {
                return;
            }

            if (App.TraceCollection[traceNum].TraceMath.IsTraceCopiedToMemory)
            {
                LiveTrace[(int)traceNum].StoreTraceToMemory(false);
            }

        }
        private void SetMeasurementType(VnaGui.View.IVnaView v, IVnaApplication a)
        {
            var trace1 = View.LiveTraces.Traces.Select(TraceEnum.Tr1);

            var trace2 = View.LiveTraces.Traces.Select(TraceEnum.Tr2);

            TraceTypeEnum triType = TraceTypeEnum.ReturnLoss;
            TraceTypeEnum dualType1 = TraceTypeEnum.ReturnLoss;
            TraceTypeEnum dualType2 = TraceTypeEnum.ReturnLoss;

            if (v.MeasurementType == MeasurementType.DeembedNetwork ||
                v.MeasurementType == MeasurementType.ImportedCalNetwork ||
                v.MeasurementType == MeasurementType.Imbalance)
            {
                if (View.RFCal.UserCalStatus == CoreGuiEnum.OnOffStatus.On)
                {
                    View.RFCal.UserCalStatus = CoreGuiEnum.OnOffStatus.Off;
                }
            }

            if (GuiEnum.ToSingleTraceType(v.MeasurementType, ref triType))
            {
                View.LiveTraces.DisplayFormat = DisplayFormat.Single;
                SetupMeasurmentType(trace1, triType);
                return;
            }

            View.LiveTraces.DisplayFormat = DisplayFormat.Dual;
            if (!GuiEnum.ToDualTraceType(v.MeasurementType, ref dualType1, ref dualType2)) return;
            SetupMeasurmentType(trace1, dualType1);
            SetupMeasurmentType(trace2, dualType2);
        }

        #endregion Constructors

        #region Events/Delegates Event Handlers

        /// <summary>
        /// Stop and resume from the view map directly onto the app's HoldSweep and ResumeSweep.
        /// </summary>
        private void ViewResumeSweepEvent(object sender, EventArgs e)
        {
            App.ResumeSweep();
        }
        private void ViewStopSweepEvent(object sender, EventArgs e)
        {
            App.HoldSweep();
        }
        /// <summary>
        /// Only traces whose view sweep domain is Time are changed, since their positions use the
        /// distance terminator. Single throws unless exactly one view trace matches each app trace
        /// number.
        /// </summary>
        private void SystemUnitDistanceUnitChangedEvent(object sender, OneParamEventArg<TerminatorType> e)
        {
            foreach (var trace in App.TraceCollection)
            {
                var traceNumber = (int) trace.TraceNum;
                if (View.LiveTraces.Traces.Single(t => t.TraceNumber == trace.TraceNum).SweepDomain == VnaEnum.SweepDomainEnum.Time)
                {
                    LiveTrace[traceNumber].Markers.PositionTerminator = _systemUnit.DistanceTerminator;
                    var markers = App.TraceCollection[traceNumber].MarkerCollection.ConcreateMarkers;
                    foreach (var kvp in markers)
                    {
                        // Each marker's current position is sent through the position-change path
                        // again, so the marker presenter processes it with the new terminator. The
                        // position values themselves do not change.
                        LiveTrace[traceNumber].Markers.AppMarkerPositionChangeEvent(this, new MarkerEventArgs<double>(kvp.Value.MarkerPosition, kvp.Value.MarkerNum));
                    }
                    LiveTrace[traceNumber].UpdateTraceXTerminator();
                }
            }
        }

        /// <summary>
        /// After the active trace switches, these three presenters reload their displayed state
        /// from the app.
        /// </summary>
        private void LiveTraceActiveTraceChangedEvent(object sender, EventArgs e)
        {
            Frequency.UpdateDCwithApp();
            Distance.UpdateDCwithApp();
            RFCal.UpdateDCwithApp();
        }
        #endregion Events/Delegates Event Handlers

        #region Public Functions (alphabetical order)

        private void SetupMeasurmentType(ITrace viewTrace, TraceTypeEnum traceType)
        {
            viewTrace.TraceType = traceType;
        }

        /// <summary>
        /// Runs the base disposal first, then detaches view handlers and disposes the children.
        /// Frequency through VnaDiagnostics are disposed without null checks, so they must have
        /// been assigned. InstaCalVerification and ReferencePlane are optional.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            View.PresetEvent -= ViewPresetEvent;
            View.StopSweepEvent -= ViewStopSweepEvent;
            View.ResumeSweepEvent -= ViewResumeSweepEvent;
            Frequency.Dispose();
            Distance.Dispose();
            Sweep.Dispose();
            Sweep2.Dispose();
            LiveTrace.Dispose();
            RFCal.Dispose();
            VnaDiagnostics.Dispose();
        

            if (InstaCalVerification != null)
            {
                InstaCalVerification.Dispose();
            }
            if (View.LiveTraces != null) View.LiveTraces.ActiveTraceChangedEvent -= LiveTraceActiveTraceChangedEvent;
            if (ReferencePlane != null)
                ReferencePlane.Dispose();
        }

        /// <summary>
        /// The order of steps matters. The frequency list is built only after the frequency and
        /// sweep presenters initialize. The time list is then sized from the linear sweep's
        /// NumPoints. Graph objects are created before base.InitApp and UpdateViewWithApp, which
        /// uses them.
        /// </summary>
        public override void InitApp()
        {
            _initialize = true;
            // User calibration is switched off in the app before any child presenter initializes.
            App.RFCalibrator.UserCalStatus = false;
            VnaDiagnostics.InitApp();
            Frequency.InitApp();
            Sweep.InitApp();
            App.LinearFrequencySweep.InitializeFreqListAndIndexes();
            Distance.InitApp();
            // For example, with a linear sweep of 201 points, the time list is updated from 201.
            App.TimeDomainSetup.UpdateTimeList(App.LinearFrequencySweep.NumPoints);
            LiveTrace.InitGraphObject();
            base.InitApp();
            UpdateViewWithApp();
            Sweep2.InitApp();
            RFCal.InitApp();
            LiveTrace.InitApp();
            if (ReferencePlane != null) ReferencePlane.InitApp();
            if (InstaCalVerification != null)
            {
                InstaCalVerification.InitApp();
            }
            if (USBVnaLinker != null) USBVnaLinker.InitApp();
            // Cleared only after every child has initialized, so impedance changes from here on
            // also convert memory data.
            _initialize = false;
        }

        /// <summary>
        /// Refreshes every required child from the app. InstaCalVerification is the only optional
        /// child in this pass.
        /// </summary>
        public override void UpdateDCwithApp()
        {
            LiveTrace.UpdateDCwithApp();
            Sweep.UpdateDCwithApp();
            Sweep2.UpdateDCwithApp();
            RFCal.UpdateDCwithApp();
            VnaDiagnostics.UpdateDCwithApp();
            Frequency.UpdateDCwithApp();
            Distance.UpdateDCwithApp();
            if (InstaCalVerification != null)
            {
                InstaCalVerification.UpdateDCwithApp();
            }
        }

        /// <summary>
        /// The remote-mode handler is not hooked here. The SystemControl setter hooks it.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            _systemUnit.DistanceUnitChangedEvent += SystemUnitDistanceUnitChangedEvent;
            if (_systemServices.ExtReference != null)
            {
                _systemServices.ExtReference.ExtFreqReferenceConnectedEvent += ExtReferenceExtFreqReferenceConnectedEvent;
            }
            Frequency.SubscribeAppEvents();
            Distance.SubscribeAppEvents();
            Sweep.SubscribeAppEvents();
            Sweep2.SubscribeAppEvents();
            LiveTrace.SubscribeAppEvents();
            RFCal.SubscribeAppEvents();
            VnaDiagnostics.SubscribeAppEvents();
            if (InstaCalVerification != null)
            {
                InstaCalVerification.SubscribeAppEvents();
            }
            if (PowerCal != null)
            {
                PowerCal.SubscribeAppEvents();
            }
            if(ReferencePlane!=null)
                ReferencePlane.SubscribeAppEvents();
            if (USBVnaLinker != null) USBVnaLinker.SubscribeAppEvents();
            App.SweepTimeInMilliSecondsUpdatedEvent += AppSweepTimeInMilliSecondsUpdatedEvent;
        }

        /// <summary>
        /// Only this presenter's own handlers and PowerCal's are removed here. _systemControl is
        /// used without a null check, so SystemControl must already be set.
        /// </summary>
        public override void UnSubscribeAppEvents()
        {
            _systemUnit.DistanceUnitChangedEvent -= SystemUnitDistanceUnitChangedEvent;
            _systemControl.RemoteModeChangedEvent -= SystemControlRemoteModeChangedEvent;
            if (_systemServices.ExtReference != null)
            {
                _systemServices.ExtReference.ExtFreqReferenceConnectedEvent -= ExtReferenceExtFreqReferenceConnectedEvent;
            }

            if (PowerCal != null)
            {
                PowerCal.UnSubscribeAppEvents();
            }
            App.SweepTimeInMilliSecondsUpdatedEvent -= AppSweepTimeInMilliSecondsUpdatedEvent;
        }

        /// <summary>
        /// Passes the sweep time in milliseconds straight on to the view.
        /// </summary>
        private void AppSweepTimeInMilliSecondsUpdatedEvent(object sender, OneParamEventArg<long> e)
        {
            View.FireSweepTimeUpdatedEvent(e.Arg1);
        }

        /// <summary>
        /// Stores the new state on the view first, then raises the view's event through its
        /// presenter-side interface.
        /// </summary>
        void ExtReferenceExtFreqReferenceConnectedEvent(object sender, OneParamEventArg<bool> e)
        {
            View.ExternalReference.ExtFreqReferencePresent = e.Arg1;
            ((IPresenterExternalReference)View.ExternalReference).FireExtFreqReferenceEvent(e.Arg1);
        }

        /// <summary>
        /// Services are disabled and the sweep held before Preset, and CommitDelegate runs before
        /// services are enabled again. Logging is resumed only when SuspendLogging reported that
        /// this call suspended it.
        /// </summary>
        private void ViewPresetEvent(object sender, EventArgs e)
        {
            var suspendLogging = MessageCenter.Instance.SuspendLogging(EventLogNameEnum.System);
            MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.Presetting);
            _systemServices.DisableAllServices();
            App.HoldSweep();
            App.Preset();
            CommitDelegate();
            _systemServices.EnableAllServices();
            MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.PresetCompleted);
            if (suspendLogging)
            {
                MessageCenter.Instance.ResumeLogging(EventLogNameEnum.System);
            }
        }

        /// <summary>
        /// Walks indexes 0 to count-1 taken from the view's trace list. LiveTrace must therefore
        /// hold at least that many traces.
        /// </summary>
        private void UpdateViewWithApp()
        {
            var count = View.LiveTraces.Traces.Count();
            for (var i = 0; i < count; i++)
            {
                LiveTrace[i].UpdateViewGraphObject();
            }
        }

        /// <summary>
        /// Global synchronization needs both flags. For example, (true, false) gives false and
        /// disables system logging. With a false first flag, logging is re-enabled unless the
        /// registry reports headless mode.
        /// </summary>
        void SystemControlRemoteModeChangedEvent(object sender, TwoParamEventArgs<bool, bool> e)
        {
            App.SynchronizeGlobally = e.Arg1 && e.Arg2;
            if (e.Arg1)
            {
                MessageCenter.Instance.DisableLogging(EventLogNameEnum.System);
            }
            else
            {
                if (!RegistryHelper.IsHeadlessMode())
                {
                    MessageCenter.Instance.EnableLogging(EventLogNameEnum.System);
                }
            }
        }
        #endregion Public Functions (alphabetical order)
    }
}
