/*
 * Builds the object graph for one VNA channel in a Funq container and returns the channel's
 * application object from it. GetVnaApp stores the channel name, channel, HAM channel, message
 * queue, system unit and USB device in fields. RegistrateDependencies then runs four registration
 * steps in a fixed order: post-processing, sweep, traces, then application-level parts. Each step
 * registers factories under the channel name, or under a per-trace name derived from it, and at
 * once resolves some of them to wire properties, so later steps rely on objects that earlier steps
 * registered and configured. StartApplication uses the same container and channel name, so it
 * depends on an earlier GetVnaApp call.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Generic;
using ZENDARO.Common.Parameters;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Interfaces.SysServices.USBDevices;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Ham.Vna;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Validations;
using ZENDARO.Configurable;
using ZENDARO.ObjectContainer;
using ZENDARO.SysServices.SystemUnits;
using ZENDARO.Core.Actions;
using ZENDARO.VnaApp.Actions;
using ZENDARO.Common;
using ZENDARO.Vna.App.Components.LimitLines.Factory;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.Vna.App.Components.LimitLines;
using ZENDARO.Vna.App.Components.PowerCalibration.Factory;
using ZENDARO.Vna.App.TimeDomains.Factory;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Diagnostics;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Traces;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Scalings;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.GraphTypeConversions;
using ZENDARO.VnaApp.Markers.Factory;
using ZENDARO.VnaApp.Markers;
using Funq;
using IChannel = ZENDARO.Core.Channels.IChannel;
using ISweepController = ZENDARO.VnaApp.Sweeps.ISweepController;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

namespace ZENDARO.VnaApp.Factory
{
    /// <summary>
    /// One shared builder is reached through Instance. Its fields hold the inputs of the most
    /// recent GetVnaApp call, and the private steps read them instead of taking parameters, so each
    /// GetVnaApp call replaces the previous channel's state.
    /// </summary>
    internal class VnaAppBuilder : IVnaAppBuilder
    {
        /// <summary>
        /// Selected on the sweep creator when the sweep step runs; RegistrateTraceDependencies
        /// separately selects LinearFrequencySweep by name, so changing this constant alone does
        /// not change what the trace step selects.
        /// </summary>
        private const VnaEnum.SweepTypeEnum DefaultSweepType = VnaEnum.SweepTypeEnum.LinearFrequencySweep;
        private IChannel _channel;
        private IVnaHamChannel _hamChannel;
        private IRawMessageQueue _messageQueue;
        private string _chanName;
        private ISystemUnit _systemUnit;
        private Funq.Container _container;
        /// <summary>
        /// Static, so all callers of Instance share one builder and the state held in the fields
        /// above and below.
        /// </summary>
        private static IVnaAppBuilder _instance;
        /// <summary>
        /// Kept across calls: a later GetVnaApp with a null device leaves the earlier device in
        /// place, and the execution repository registered in the application step reads this field
        /// when it is first resolved.
        /// </summary>
        private IVnaDevice _usbVna;

        #region Public Members

        /// <summary>
        /// Creates the builder on the first call and returns that same builder afterwards.
        /// </summary>
        public static IVnaAppBuilder Instance()
        {
            return _instance ?? (_instance = new VnaAppBuilder());
        }

        /// <summary>
        /// Returns the application the container holds under chanName. That application, the
        /// post-processing context, the channel processing creator and the app context must already
        /// be registered under the same name, because the steps resolve them without registering
        /// them.
        /// </summary>
        public IVnaApplication GetVnaApp(string chanName, IChannel channel, IVnaHamChannel hamChannel, IRawMessageQueue messageQueue, ISystemUnit systemUnit, IVnaDevice usbVna)
        {
            // Only a non-null device replaces the stored one.
            if (usbVna!=null)
            {
                _usbVna = usbVna;
            }
            
            _chanName = chanName;
            _channel = channel;
            _hamChannel = hamChannel;
            _messageQueue = messageQueue;
            _systemUnit = systemUnit;

            // Registration runs on every call and registers all factories for this channel name
            // again before the application is resolved.
            RegistrateDependencies();

            return _container.ResolveNamed<IVnaApplication>(chanName);
        }

        /// <summary>
        /// Looks the application up again on each access. The as-cast yields null if the object
        /// under the channel name is not a VnaApplication, and most steps dereference the result.
        /// </summary>
        private VnaApplication VnaApp { get { return _container.ResolveNamed<IVnaApplication>(this._chanName) as VnaApplication; } }

        #endregion Public Members

        #region Private Members

        /// <summary>
        /// Builds one marker input per trace from the channel's trace collection, so
        /// RegistrateTraceObjectDependencies must already have set VnaApp.TraceCollection.
        /// RegistrateApplicationDependencies indexes the result by TraceEnum.
        /// </summary>
        private IVnaMarkerControl CreateVnaMarkers()
        {
            var traceInputs = new List<IMarkerTraceInput>(VnaConfigurable.MaxNumTraces);
            foreach (var trace in this.VnaApp.TraceCollection)
            {
                var itrace = (IITrace)trace;
                var traceInput = new MarkerTraceInput(itrace);
                traceInputs.Add(traceInput);
            }

            var vnaApp = VnaApp;
            // Only the Smith impedance and admittance readouts get a special converter. The
            // lambdas read vnaApp.ReferenceImpedance each time they run, not when the dictionary
            // is built, so a reference impedance changed later still applies to marker readouts.
            var complexConvertDelSpecial = new Dictionary<VnaEnum.MarkerReadoutStyle, Func<float, float, FloatComplex>>(2)
                {
                   {
                       VnaEnum.MarkerReadoutStyle.SmithImpedance,
                       (r,i)=>ConversionHelper.ConvertToImpedance(r, i, vnaApp.ReferenceImpedance) 
                   },
                   {
                       VnaEnum.MarkerReadoutStyle.SmithAdmitance,
                       (r,i)=>ConversionHelper.ConvertToAdmitance(r, i, vnaApp.ReferenceImpedance)
                   }
                };

            // Markers share the channel's sweep context registered by RegistrateSweepDependencies,
            // and MaxNumMarkers is passed to the factory as the marker count.
            var markerInput = new MarkerInput(_container.ResolveNamed<ISweepContext>(_chanName), traceInputs, complexConvertDelSpecial);
            return MarkerFactory.GetMarkers(_chanName, VnaConfigurable.MaxNumMarkers, markerInput);
        }

        /// <summary>
        /// Follows the same per-trace pattern as CreateVnaMarkers, but each input also carries the
        /// channel's hold, so it must run after RegistrateApplicationDependencies has registered
        /// IHold.
        /// </summary>
        private Vna.App.LimitLines.IVnaLimitLineControl CreateVnaLimitLines()
        {
            var limitLineInputs = new List<Vna.App.LimitLines.ILimitLineInput>(VnaConfigurable.MaxNumTraces);
            foreach (var trace in this.VnaApp.TraceCollection)
            {
                var itrace = (IITrace)trace;
                // With container reuse, all traces receive the same sweep context and the same
                // hold.
                var limitLineInput = new Vna.App.LimitLines.LimitLineInput(itrace, _container.ResolveNamed<ISweepContext>(_chanName), _container.ResolveNamed<IHold>(_chanName));
                limitLineInputs.Add(limitLineInput);
            }
            return LimitLineFactory.GetLimitLines(_chanName, limitLineInputs);
        }

        /// <summary>
        /// First step: registers the channel's post-processing parameter and action context, then
        /// hands them to objects already registered under the channel name, together with the
        /// application, the app context and the message queue.
        /// </summary>
        private void RegistratePostProcessingDependencies()
        {
            // ReuseScope.Container makes the container return this one parameter object for the
            // channel name, so the post-processing context, trace creators, hold and time-domain
            // builder all share it.
            _container.Register<IPostProcessingParam>(_chanName, c => new VnaPostProcessingParam(_channel.ChannelNum)).ReusedWithin(ReuseScope.Container);

            PostProcessings.IPostProcessingContext postProcessingContext = _container.ResolveNamed<PostProcessings.IPostProcessingContext>(_chanName);
            postProcessingContext.PostProcessingParam = _container.ResolveNamed<IPostProcessingParam>(_chanName) as IVnaPostProcessingParam;

            // The creator is resolved through its interface and cast to
            // ApplicationProcessingCreator to reach its settable properties.
            var appProcessingCreator = _container.ResolveNamed<ILazyObjectCreator<IntMTConstants.ChannelProcessingEnum, IPostProcessingControl>>(_chanName) as ApplicationProcessingCreator;
            IVnaAppContext vnaAppContext = _container.ResolveNamed<IVnaAppContext>(_chanName);

            appProcessingCreator.Application = _container.ResolveNamed<IVnaApplication>(_chanName);
            appProcessingCreator.VnaAppContext = vnaAppContext;
            appProcessingCreator.MessageQueue = _messageQueue;

            // Registered here because RegistrateApplicationDependencies resolves it by the channel
            // name and gives it to the configuration repository.
            _container.Register<IActionContext>(_chanName, c => new ActionContext(vnaAppContext)).ReusedWithin(ReuseScope.Container);
            appProcessingCreator.ActionContext = _container.ResolveNamed<IActionContext>(_chanName);
        }

        /// <summary>
        /// Second step: registers the sweep controller, a sweep context built on it and a sweep
        /// creator, then selects the default sweep and links the controller to the creator.
        /// </summary>
        private void RegistrateSweepDependencies()
        {
            _container.Register<ISweepController>(_chanName, c => new SweepController()).ReusedWithin(ReuseScope.Container);
            // The context is built on the controller resolved from the container, so with
            // container reuse it refers to the same controller that VnaApp receives below.
            _container.Register<ISweepContext>(_chanName, c => new SweepContext(c.ResolveNamed<ISweepController>(_chanName))).ReusedWithin(ReuseScope.Container);
            _container.Register<ILazyObjectCreator<VnaEnum.SweepTypeEnum, ISweep>>(_chanName, c => new SweepCreator(c.ResolveNamed<ISweepContext>(_chanName),_messageQueue))
                                                                                                                         .ReusedWithin(ReuseScope.Container);
            VnaApp.SweepController = _container.ResolveNamed<ISweepController>(_chanName);
            ISweepContext sweepContext = _container.ResolveNamed<ISweepContext>(_chanName);
            var sweepCreator = _container.ResolveNamed<ILazyObjectCreator<VnaEnum.SweepTypeEnum, ISweep>>(_chanName);
            // Selecting the type makes CurrentObject return a sweep of that kind.
            sweepCreator.CurrentType = DefaultSweepType;
            // The cast yields null when the selected sweep is not a sweep over doubles. The
            // frequency list is then not initialised, but the context is still told that it was
            // updated.
            var freqSweep = sweepCreator.CurrentObject as ISweep<double>;
            if (freqSweep != null)
            {
                freqSweep.InitializeFreqListAndIndexes();
            }
            sweepContext.InformFreqListUpdated();
            var controller = _container.ResolveNamed<ISweepController>(_chanName) as SweepController;
            // Until this assignment the controller has no creator. Trace registration reads
            // controller.Creator, which is why the sweep step runs before the trace step.
            controller.Creator = sweepCreator;
        }

        /// <summary>
        /// Registers and wires one trace under traceName: its data buffers, the trace, its
        /// post-processing controller, processing creator, processing controller, display mode and
        /// scaling. It reads the channel's post-processing parameter and sweep objects, so the
        /// first two steps must already have run.
        /// </summary>
        private void RegistrateTraceDependencies(string traceName, int traceIndex)
        {
            List<VnaEnum.TraceDataBuffEnum> traceDataBuffEnums = ZENDARO.Common.Extensions.EnumExtension.ConvertEnumToDistinctList<VnaEnum.TraceDataBuffEnum>();
            // One buffer collection per trace. It is given the distinct TraceDataBuffEnum values
            // and a factory that makes a buffer of DfltNumPoints points for any of them.
            _container.Register<ITraceDataBufferCollection>(traceName, c => (ITraceDataBufferCollection)new TraceDataBufferCollection().WithCreator(traceDataBuffEnums, () => new DataBuffer(VnaConfigurable.DfltNumPoints))).ReusedWithin(ReuseScope.Container);
            // The trace index becomes the TraceEnum value, so index 0 maps to the enum member
            // whose value is 0.
            _container.Register<ITrace>(traceName, c => new Trace((VnaEnum.TraceEnum)traceIndex, c.ResolveNamed<ITraceDataBufferCollection>(traceName), _systemUnit)).ReusedWithin(ReuseScope.Container);
            _container.Register<IPostProcessingController>(traceName, c => new PostProcessingController()).ReusedWithin(ReuseScope.Container);
            _container.Register<ILazyObjectCreator<IntMTConstants.TraceProcessingEnum, IPostProcessingControl>>(traceName, c => new TraceProcessingCreator(traceIndex, c.ResolveNamed<IPostProcessingParam>(_chanName) as IVnaPostProcessingParam)).ReusedWithin(ReuseScope.Container);
            // This registration and the display mode below give no reuse scope, so they take the
            // container's default reuse.
            _container.Register<ITraceProcessingController>(traceName, c => new TraceProcessingController(_container.ResolveNamed<ILazyObjectCreator<IntMTConstants.TraceProcessingEnum, IPostProcessingControl>>(traceName),
                                                                                                                                           _container.ResolveNamed<IPostProcessingController>(traceName)));
            _container.Register<ITraceDisplayMode>(traceName, c => new TraceDisplayMode(c.ResolveNamed<ISweepContext>(_chanName)));

            IPostProcessingController processingController = _container.ResolveNamed<IPostProcessingController>(traceName);
            // Starts the trace's processing list empty; RegistrateApplicationDependencies calls
            // SetProcessingList for the trace once its blocks exist.
            processingController.ProcessingList = new List<IPostProcessingControl>();
            ILazyObjectCreator<IntMTConstants.TraceProcessingEnum, IPostProcessingControl> traceProcessingCreator = _container.ResolveNamed<ILazyObjectCreator<IntMTConstants.TraceProcessingEnum, IPostProcessingControl>>(traceName);
            ((TraceProcessingCreator)traceProcessingCreator).Trace = _container.ResolveNamed<ITrace>(traceName);
            // Selects the linear frequency sweep on the channel's shared sweep creator before
            // reading CurrentObject, so FreqSweep is that sweep whatever type was selected before,
            // and the creator is left on that type.
            _container.ResolveNamed<ISweepController>(this._chanName).Creator.CurrentType = VnaEnum.SweepTypeEnum.LinearFrequencySweep;
            ((TraceProcessingCreator)traceProcessingCreator).FreqSweep = _container.ResolveNamed<ISweepController>(this._chanName).Creator.CurrentObject as ISweep<double>;

            // Sonic (cable and antenna analyzer) channels get both SiteMaster and VNA scaling; all
            // other channels get only SiteMaster scaling.
            if (_chanName.Contains(InstrumentEnum.Sonic.ToString()))
            {
                _container.Register<IScaling>(traceName, c => new Scaling(new SiteMasterScaling(), new VnaScaling()));
            }
            else
            {
                _container.Register<IScaling>(traceName, c => new Scaling(new SiteMasterScaling()));
            }

            // Point count, processing controller, scaling and display mode are set through the
            // concrete Trace after construction, so none of them is available inside the Trace
            // constructor.
            ITraceProcessingController traceProcessingController = _container.ResolveNamed<ITraceProcessingController>(traceName);
            Trace trace = _container.ResolveNamed<ITrace>(traceName) as Trace;
            trace.NumPoints = VnaConfigurable.DfltNumPoints;
            trace.TraceProcessingController = traceProcessingController;
            trace.Scaling = _container.ResolveNamed<IScaling>(traceName);
            trace.DisplayMode = _container.ResolveNamed<ITraceDisplayMode>(traceName);
        }

        /// <summary>
        /// Third step: registers MaxNumTraces traces, builds the channel's trace collection from
        /// them with validators for the trace count and the active trace, and gives the collection
        /// to the application.
        /// </summary>
        private void RegistrateTraceObjectDependencies()
        {
            var traces = new List<ITrace>();
            for (var i = 0; i < VnaConfigurable.MaxNumTraces; i++)
            {
                // Per-trace names extend the channel name, so a channel "Ch1" gets "Ch1Tr0",
                // "Ch1Tr1" and so on, and traces of different channels do not collide in the
                // container.
                string traceName = _chanName + "Tr" + i;
                RegistrateTraceDependencies(traceName, i);
                ITrace trace = _container.ResolveNamed<ITrace>(traceName);
                traces.Add(trace);
            }

            int minNum = VnaConfigurable.MinNumTraces;
            int maxNum = VnaConfigurable.MaxNumTraces;
            var actionsForVaryingValues = new List<IntMTConstants.ActionFlag>(2) { IntMTConstants.ActionFlag.TraceDisplayChanged, IntMTConstants.ActionFlag.RefreshTracePostProcessingList };
            // A change in the number of traces raises the trace display change (responses to
            // measure, time-domain set-up) and the refresh of the trace processing.
            RangeValidator<int> numberOfTraceValidator = new RangeValidator<int>(new ValidationSpecWithActions<IntMTConstants.ActionFlag, int>(minNum, maxNum, actionsForVaryingValues));
            // The active-trace validator spans Tr1 to the TraceEnum value of the last index,
            // MaxNumTraces - 1, while the count validator above spans MinNumTraces to
            // MaxNumTraces.
            RangeValidator<VnaEnum.TraceEnum> activeTraceNumValidator = new RangeValidator<VnaEnum.TraceEnum>(new ValidationSpec<VnaEnum.TraceEnum>(VnaEnum.TraceEnum.Tr1, (VnaEnum.TraceEnum)(VnaConfigurable.MaxNumTraces - 1)));

            // The factory closes over the list built above, so the collection holds the same trace
            // objects that are registered under the per-trace names.
            _container.Register<ITraceCollection>(this._chanName, c => new TraceCollection(traces, numberOfTraceValidator, activeTraceNumValidator)).ReusedWithin(ReuseScope.Container);
            this.VnaApp.TraceCollection = _container.ResolveNamed<ITraceCollection>(this._chanName);
        }

        /// <summary>
        /// Fourth step: registers diagnostics, hold, averaging and the action chain, and fills in
        /// the app context. It then attaches markers, limit lines, line media and time domain, and
        /// sets each trace's processing blocks to their startup state. Order matters here: the hold
        /// must exist before averaging, markers and limit lines, and the line media must exist
        /// before the time-domain builder is registered.
        /// </summary>
        private void RegistrateApplicationDependencies()
        {
            // The DAC setting validator is bounded by 0 and 1023 with a step of 1.
            var freqRefDACValidator = new RangeValidator<int>(new ValidationSpec<int>(0, 1023, 1));
            ISweepContext sweepContext = _container.ResolveNamed<ISweepContext>(this._chanName);
            IVnaAppContext vnaContext = _container.ResolveNamed<IVnaAppContext>(this._chanName);

            _container.Register<IDiagnostics>(this._chanName, c => new Diagnostic(freqRefDACValidator,
                                                                                this._hamChannel.IHamQuery, this._hamChannel.IHamConfig,
                                                                                sweepContext, vnaContext)).ReusedWithin(ReuseScope.Container);
            _container.Register<IHardwareCal>(_chanName, c => new FactoryIFCal(_messageQueue)).ReusedWithin(ReuseScope.Container);
                                                                             
            _container.Register<IHold>(this._chanName, c => new Hold(c.ResolveNamed<IPostProcessingParam>(_chanName) as IVnaPostProcessingParam)).ReusedWithin(ReuseScope.Container);

            Diagnostic diagnostic = _container.ResolveNamed<IDiagnostics>(_chanName) as Diagnostic;
            // The IF calibration is set on the concrete Diagnostic after resolution rather than
            // passed to its constructor.
            diagnostic.FactoryIFCal = _container.ResolveNamed<IHardwareCal>(_chanName);
            VnaApp.Diagnostics = diagnostic;

            // The hold then gets the application's Commit method as a delegate, so it can call
            // Commit without holding the application.
            VnaApp.Hold = _container.ResolveNamed<IHold>(_chanName);
            ((Hold)VnaApp.Hold).CommitDelegate = this.VnaApp.Commit;
        
       
            // Averaging is registered for Sonic and KittyHawk channels (the KittyHawk's VVM mode
            // sets it up); on other channels VnaApp.Averaging and Hold.Averaging are left unset.
            if (_chanName.Contains(InstrumentEnum.Sonic.ToString()) || _chanName.Contains(InstrumentEnum.KittyHawk.ToString()))
            {
                RegistrateAveragingDependencies();
            }

            PostProcessings.IPostProcessingContext vnaPostProcessingContext = _container.ResolveNamed<PostProcessings.IPostProcessingContext>(_chanName);

            vnaContext.PostProcessingContext = vnaPostProcessingContext;
            vnaContext.SweepContext = _container.ResolveNamed<ISweepContext>(_chanName);
            // The as-cast gives null if the trace collection does not implement
            // ITraceContextCollection.
            vnaContext.TraceContexts = _container.ResolveNamed<ITraceCollection>(_chanName) as ITraceContextCollection;

            _container.Register<IActionFlagHandler>(_chanName, c => new VnaAppActionHandler()).ReusedWithin(ReuseScope.Container);
            // The execution repository reads the configuration repository, the HAM channel and
            // _usbVna when it is first resolved. The action creator and the action-list creator
            // are layered on it, so VnaApp.ActionCreator maps an action flag to a list built from
            // items that ActionCreator makes over this repository.
            _container.Register<IExecutionRepositry>(_chanName, c => new ExecutionRepositry(c.ResolveNamed<IVnaConfigurationRepositry>(_chanName), _hamChannel, _usbVna)).ReusedWithin(ReuseScope.Container);
            _container.Register<ILazyObjectCreator<IntMTConstants.ActionExeEnum, IActionItem>>(_chanName, c => new ActionCreator(c.ResolveNamed<IExecutionRepositry>(_chanName))).ReusedWithin(ReuseScope.Container);
            _container.Register<ILazyObjectCreator<IntMTConstants.ActionFlag, IActionList>>(_chanName, c => new ActionListCreator(c.ResolveNamed<ILazyObjectCreator<IntMTConstants.ActionExeEnum, IActionItem>>(_chanName))).ReusedWithin(ReuseScope.Container);

            var vnaConfigurationRespositry = _container.ResolveNamed<IVnaConfigurationRepositry>(_chanName) as VnaConfigurationRespositry;
            // Requires a configuration repository registered under the channel name and gives it
            // the action context registered in the first step.
            vnaConfigurationRespositry.ActionContext = _container.ResolveNamed<IActionContext>(_chanName) as ActionContext;

            this.VnaApp.ActionCreator = _container.ResolveNamed<ILazyObjectCreator<IntMTConstants.ActionFlag, IActionList>>(_chanName);
            // The power calibrator is built from the HAM channel's VNA power calibration.
            this.VnaApp.PowerLevelCalibrator = PowerCalFactory.GetPowerCalibrator(_hamChannel.VnaControl.PowerCal);
            var iVnaMarkerControl = CreateVnaMarkers();
            Vna.App.LimitLines.IVnaLimitLineControl limitLineMediator = CreateVnaLimitLines();
            // Markers and limit-line mediators are indexed by TraceEnum, so casting i pairs trace
            // i with its own marker collection and mediator; all traces share the channel hold.
            for (var i = 0; i < VnaConfigurable.MaxNumTraces; i++)
            {
                ( (Trace)this.VnaApp.TraceCollection[i] ).MarkerCollection = iVnaMarkerControl[(VnaEnum.TraceEnum)i];
                ( (Trace)this.VnaApp.TraceCollection[i] ).LimitLineMediator = limitLineMediator[(VnaEnum.TraceEnum)i];
                ((Trace)this.VnaApp.TraceCollection[i]).ChannelHold = this.VnaApp.Hold;
            }

            vnaPostProcessingContext.DisplayTraces = this.VnaApp.TraceCollection.DisplayedTraceCollection;

            // This data list and the block delegates below come from iterating the same trace
            // collection, so position i in both lists belongs to the same trace when the
            // time-domain builder receives them.
            var dataList = new List<IList<FloatComplex>>(VnaConfigurable.MaxNumTraces);
            foreach (var trace in _container.ResolveNamed<ITraceCollection>(_chanName))
            {
                dataList.Add(trace.InOutData);
            }

            IVnaAppContext vnaAppContext = _container.ResolveNamed<IVnaAppContext>(_chanName);
            List<Action<bool>> setTraceProcessingBlockDelegates = new List<Action<bool>>(VnaConfigurable.MaxNumTraces);
            ITraceCollection traceCollection = _container.ResolveNamed<ITraceCollection>(_chanName);
            foreach (var trace in traceCollection)
            {
                var traceProcessingCreatorFactory = (((IITrace)trace).TraceProcessingController).Creator as TraceProcessingCreator;
                traceProcessingCreatorFactory.VnaAppContext = vnaAppContext;
                setTraceProcessingBlockDelegates.Add(traceProcessingCreatorFactory.SetTraceProcessingBlock);
            }

            // Built before the time-domain builder is registered, because the builder's factory
            // captures this media setup.
            VnaApp.LineMediaSetup = CreateVnaLineMedia();
            var vnaMediaSetup = VnaApp.LineMediaSetup;

            _container.Register<Vna.App.TimeDomains.Factory.ITimeDomainBuilder>(this._chanName, c => TimeDomainFactory.GetTimeDomainChanBuilder(this._chanName, c.ResolveNamed<IPostProcessingParam>(_chanName) as IVnaPostProcessingParam,                                                                                                   c.ResolveNamed<ISweepContext>(_chanName), vnaMediaSetup, dataList, setTraceProcessingBlockDelegates));
            // The channel's time-domain control is taken from the builder resolved here and stored
            // on the application.
            VnaApp.TimeDomainSetup = _container.ResolveNamed<Vna.App.TimeDomains.Factory.ITimeDomainBuilder>(this._chanName).GetTimeDomainChanControl();

            // Each trace's processing blocks are created and switched to a fixed startup state:
            // the captures before the trace processing, before and after the trace math, and the
            // graph type conversion on; the head blocks, the re-processing of the captured data,
            // time domain, group delay, smoothing and trace math off. Selecting CurrentType
            // creates the object on first use, and the blocks run in the order they are created
            // here, so this loop also fixes the processing order.
            foreach (var trace in (traceCollection))
            {
                var traceProcessingCreatorFactory = (((IITrace)trace).TraceProcessingController).Creator as TraceProcessingCreator;

                traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.TracePostProcessing;
                traceProcessingCreatorFactory.CurrentObject.IsOn = false;
                traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.TDTracePostProcessing;
                traceProcessingCreatorFactory.CurrentObject.IsOn = false;
                traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.CaptureBeforeTraceProcessing;
                traceProcessingCreatorFactory.CurrentObject.IsOn = true;
                traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.ProcessTraceBeforeProcessingBuffer;
                traceProcessingCreatorFactory.CurrentObject.IsOn = false;

                // The builder is set before TimeDomain is selected, because selecting a type
                // creates its block on first use.
                traceProcessingCreatorFactory.TimeDomainBuilder = _container.ResolveNamed<Vna.App.TimeDomains.Factory.ITimeDomainBuilder>(this._chanName);
                traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.TimeDomain;
                traceProcessingCreatorFactory.CurrentObject.IsOn = false;

                var trace1 = trace as Trace;
                var traceDisplayModeFactory = trace1.DisplayMode as TraceDisplayMode;
                // The time-domain block is cast to ITimeDomainTraceSetup for the display mode, and
                // the cast yields null if the block does not implement it.
                traceDisplayModeFactory.TimeDomainTraceSetup = traceProcessingCreatorFactory.CurrentObject as Vna.App.TimeDomains.ITimeDomainTraceSetup;
                traceDisplayModeFactory.TimeDomainSetup = VnaApp.TimeDomainSetup;

                // Group delay and smoothing are built for Sonic and KittyHawk channels (the
                // KittyHawk's VVM mode sets them up), matched by the channel name containing the
                // instrument name.
                if (_chanName.Contains(InstrumentEnum.Sonic.ToString()) || _chanName.Contains(InstrumentEnum.KittyHawk.ToString()))
                {
                    traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.GroupDelay;
                    traceProcessingCreatorFactory.CurrentObject.IsOn = false;
                    traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.Smoothing;
                    traceProcessingCreatorFactory.CurrentObject.IsOn = false;
                }

                traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.CaptureBeforeTraceMath;
                traceProcessingCreatorFactory.CurrentObject.IsOn = true;
                traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.TraceMath;
                traceProcessingCreatorFactory.CurrentObject.IsOn = false;
                traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.CaptureAfterTraceMath;
                traceProcessingCreatorFactory.CurrentObject.IsOn = true;
                traceProcessingCreatorFactory.CurrentType = IntMTConstants.TraceProcessingEnum.GraphTypeConversion;
                traceProcessingCreatorFactory.CurrentObject.IsOn = true;

                ((IITrace)trace).TraceProcessingController.SetProcessingList();
                ((IITrace)trace).TracePostProcessing = traceProcessingCreatorFactory.ObjectCollection[IntMTConstants.TraceProcessingEnum.TracePostProcessing];
            }
        }

        /// <summary>
        /// Builds a range validator from the named double parameter's minimum, maximum, minimum
        /// step and default value.
        /// </summary>
        private static IValidator<double> GetRangeValidatorInDouble(string paramName)
        {
            IParameter<double> param = ParameterFactory.GetParameters().GetDouble(paramName);
            var validationSpec = new ValidationSpec<double>(param.Min, param.Max, param.MinStep) { DefaultVal=param.DefaultVal };
            return new RangeValidator<double>(validationSpec);
        }
        /// <summary>
        /// Uses the same specification as GetRangeValidatorInDouble; only the validator class
        /// differs, and CreateVnaLineMedia uses it only for the propagation velocity.
        /// </summary>
        private static IValidator<double> GetRangeAndPrecisionValidator(string paramName)
        {
            IParameter<double> param = ParameterFactory.GetParameters().GetDouble(paramName);
            var validationSpec = new ValidationSpec<double>(param.Min, param.Max, param.MinStep) { DefaultVal = param.DefaultVal };
            return new RangeAndPrecisionValidator<double>(validationSpec);
        }

        /// <summary>
        /// Builds the line-media choices with validators read from named parameters and returns a
        /// setup that starts on the coaxial medium.
        /// </summary>
        private ILineMediaSetup CreateVnaLineMedia()
        {
            var cableLossVal = GetRangeValidatorInDouble("CableLoss");
            var propVelVal = GetRangeAndPrecisionValidator("PropVelocity");
            var cutoffFreqVal = GetRangeValidatorInDouble("CutoffFrequency");
            var waveguideLossVal = GetRangeValidatorInDouble("WaveguideLoss");

            // Lossless and coaxial media check loss against CableLoss and their factor against
            // PropVelocity, while the waveguide checks against WaveguideLoss and CutoffFrequency.
            // PropVelOrCutOffFreq therefore holds a velocity or a cutoff frequency depending on
            // the medium.
            var dict = new Dictionary<VnaEnum.LineType, ILineMedia>
                          {
                              {VnaEnum.LineType.LossLess,
                                  new Vna.App.LineMediaSetup.LineMedia(VnaEnum.LineType.LossLess, cableLossVal, propVelVal)
                                   { LineLoss = 0, PropVelOrCutOffFreq = 1 }},
                              {VnaEnum.LineType.Coaxial,
                                  new Vna.App.LineMediaSetup.LineMedia(VnaEnum.LineType.Coaxial, cableLossVal, propVelVal)
                                   { LineLoss = 0, PropVelOrCutOffFreq = 1 }},
                              {VnaEnum.LineType.Waveguide,
                                  new Vna.App.LineMediaSetup.LineMedia(VnaEnum.LineType.Waveguide, waveguideLossVal, cutoffFreqVal)
                                   { LineLoss = 0, PropVelOrCutOffFreq = 1 }}
                          };
            // The media are a lossless (air) line, a coaxial line and a waveguide. New channels
            // start on the coaxial line with zero loss and a factor of 1.
            var vnaMedia = new Vna.App.LineMediaSetup.LineMediaSetup()
            {
                LineMediaCollection = dict,
                LineType = VnaEnum.LineType.Coaxial,
                LineMedia = dict[VnaEnum.LineType.Coaxial]
            };
            return vnaMedia;
        }

        /// <summary>
        /// Called only for Sonic and KittyHawk channels, and only after VnaApp.Hold is set, because
        /// it casts that hold to Hold. Unlike the double validators, the averaging specification is
        /// built without a default value.
        /// </summary>
        private void RegistrateAveragingDependencies()
        {
            IParameter<int> paramAveraging = ParameterFactory.GetParameters().GetInt("AveragingFactor");
            var averagingValidator = new RangeAndPrecisionValidator<int>(new ValidationSpec<int>(paramAveraging.Min, paramAveraging.Max, paramAveraging.MinStep));
           
            // Container reuse means the application and the hold share one Averaging object.
            _container.Register<IAveraging>(_chanName, c => new Averaging(averagingValidator)).ReusedWithin(ReuseScope.Container);
            VnaApp.Averaging = _container.ResolveNamed<IAveraging>(_chanName);
            
            ((Hold)VnaApp.Hold).Averaging = _container.ResolveNamed<IAveraging>(_chanName);
        }
        #endregion Private Members

        /// <summary>
        /// Public, but it relies on the fields set by GetVnaApp, so calling it directly registers
        /// for whichever channel was built last. The four steps must keep this order, since each
        /// resolves objects that earlier steps registered or configured.
        /// </summary>
        public void RegistrateDependencies()
        {
            _container = ObjectRepository.GetAppObjectStoreContainer();
            RegistratePostProcessingDependencies();
            RegistrateSweepDependencies();
            RegistrateTraceObjectDependencies();
            RegistrateApplicationDependencies();
        }

        /// <summary>
        /// Raises ChannelInitialized, calls SettingChanges, then resumes the sweep. GetVnaApp does
        /// not run this, so callers must call it after building the channel.
        /// </summary>
        public void StartApplication()
        {   
            this.VnaApp.SetActionFlag(IntMTConstants.ActionFlag.ChannelInitialized);
            this.VnaApp.SettingChanges();
            this.VnaApp.ResumeSweep();
        }
    }
}
