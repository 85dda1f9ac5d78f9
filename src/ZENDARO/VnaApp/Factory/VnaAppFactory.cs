/*
 * Assembles one VNA channel application in a shared Funq container and hands out save/recall
 * handlers. GetVnaApp stores its arguments in fields, registers the channel's services and
 * resolves the application, which the IApplication registration gets from
 * VnaAppBuilder.Instance(). It then wires controllers resolved under the core name to services
 * resolved under the channel name: trace data queue, action settings, raw messages and the
 * post-processing chain. The registration lambdas read the fields when they run, not when they are
 * registered, so the fields must be set before any resolve.
 */
#region Using
using System;

using ZENDARO.ObjectContainer;
using ZENDARO.Vna.App.SaveRecall;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Traces;
using ZENDARO.VnaApp.Sweeps;
using Funq;
using IChannel = ZENDARO.Core.Channels.IChannel;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;
using ZENDARO.Common.Generic;
using ZENDARO.Core.Actions;
using ZENDARO.Core.DataQueues;
using ZENDARO.Core.Ham;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Core.StateMachine;
using ZENDARO.Core.View;
using ZENDARO.SysServices;
using ZENDARO.SysServices.SaveRecall;
using ZENDARO.SysServices.TemperatureMonitors;
using ZENDARO.Ham.Vna;
using ZENDARO.Core;
using ZENDARO.Configurable;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Interfaces.SysServices.USBDevices;
using ZENDARO.VnaApp.DataQueues;
using ZENDARO.VnaApp.MessageQueues;
using System.Collections.Generic;
using ZENDARO.Vna.App.SaveRecall.VVM;
#endregion Using
namespace ZENDARO.VnaApp.Factory
{
    public class VnaAppFactory : AbstractFactory
    {
        #region Member Variables [Private]
        private string _chanName;
        /// <summary>
        /// Name of the channel's core entries: "CORE_APP" plus the channel string. The state,
        /// action and processing controllers, the message queue and the application context are
        /// resolved by this name.
        /// </summary>
        private string _coreChanName;
        private IVnaHamChannel _hamChannel;
        private IChannel _channel;
        private Container _container;
        private ISystemServices _sysControl;
        private IRenderControl _renderControl;
        #endregion Member Variables [Private]
        #region Public Methods
        /// <summary>
        /// The fields must be assigned before RegistrateDependencies because the registered lambdas
        /// read them, and each Handle step needs the container that registration sets.
        /// </summary>
        public IApplication GetVnaApp(string chanName, IChannel channel, IVnaHamChannel hamChannel, ISystemServices sysControl, IRenderControl renderControl)
        {
            _renderControl = renderControl;

            // ChannelNum cast to int indexes ChannelString, so a value outside that array throws
            // before anything is registered.
            var chanNum = ZENDARO.Core.MTConstants.ChannelString[(int)channel.ChannelNum];
            _coreChanName = "CORE_APP" + chanNum;
            _chanName = chanName;
            _hamChannel = hamChannel;
            _sysControl = sysControl;
            _channel = channel;

            RegistrateDependencies();
            // Resolving the IApplication runs the builder registration, which creates the
            // application with the core message queue.
            var vnaApp = _container.ResolveNamed<IApplication>(chanName);
            // These as casts give null when the resolved object is some other class, and the
            // Handle calls below would then fail on their first member access.
            var stateController = _container.ResolveNamed<IStateController>(_coreChanName) as StateController;
            var appProcessing = _container.ResolveNamed<IApplicationProcessingController>(_coreChanName) as ApplicationProcessingController;
            var actionController = _container.ResolveNamed<IActionController>(_coreChanName) as ActionController;

            HandleApplicationData(stateController);
            HandleApplicationActions(actionController);
            HandleApplicationMessages(_container.ResolveNamed<IRawMessageQueue>(_coreChanName) as RawMessageQueue);
            // Post-processing needs the built application. After it, the action flag handler under
            // chanName receives that same application before it is returned.
            HandleApplicationPostProcessing(appProcessing, vnaApp as IVnaApplication);

            (_container.ResolveNamed<IActionFlagHandler>(chanName) as VnaAppActionHandler).VnaApp = vnaApp as IVnaApplication;

            return vnaApp;
        }
        #endregion Public Methods
        #region Abstract Base Implementation
        protected override void OnRegistrateDependencies()
        {
            _container = ObjectRepository.GetAppObjectStoreContainer();
            // Sized from the configured maximum point count and port count, both cast to uint.
            _container.Register<IApplicationData>(_chanName, c => new ApplicationData((uint)VnaConfigurable.MaxNumPoints, (uint)SystemConfigurable.NumPorts));
            _container.Register<IRawTraceDataQueue>(_chanName, c => new VnaRawTraceDataQueue()).ReusedWithin(ReuseScope.Container);
            _container.Register<IPostProcessingContext>(_chanName, c => new PostProcessingContext()).ReusedWithin(ReuseScope.Container);//Reusecope Container is imortant to share some application variables between channels.
            // The creator gets sysControl and the ham channel's InstaCal and IHamQuery, read at
            // the moment it is first resolved.
            _container.Register<ILazyObjectCreator<IntMTConstants.ChannelProcessingEnum, IPostProcessingControl>>(_chanName, c => new ApplicationProcessingCreator(_sysControl,_hamChannel.VnaControl.InstaCal,_hamChannel.IHamQuery)).ReusedWithin(ReuseScope.Container);
            _container.Register<IVnaConfigurationRepositry>(_chanName, c => new VnaConfigurationRespositry()).ReusedWithin(ReuseScope.Container);
            // The application is built from the three core controllers, so those must already be
            // registered under _coreChanName when it resolves.
            _container.Register<IVnaApplication>(_chanName, c => new VnaApplication(
                c.ResolveNamed<IStateController>(_coreChanName),
                c.ResolveNamed<IActionController>(_coreChanName),
                c.ResolveNamed<IApplicationProcessingController>(_coreChanName))).ReusedWithin(ReuseScope.Container);
            // Container reuse makes this context wrap the same VnaApplication instance that other
            // resolves under _chanName return.
            _container.Register<IVnaAppContext>(_chanName, c => new VnaAppContext(c.ResolveNamed<IVnaApplication>(_chanName), _channel.ChannelNum)).ReusedWithin(ReuseScope.Container);
            // Not built here: resolution asks VnaAppBuilder.Instance(), passing the core message
            // queue, the system unit and the USB device.
            _container.Register<IApplication>(_chanName, c => VnaAppBuilder.Instance().GetVnaApp(_chanName, _channel, _hamChannel,
                _container.ResolveNamed<IRawMessageQueue>(_coreChanName), _sysControl.SystemUnit, _sysControl.USBVna));

        }

        public override void RegistrateDependencies()
        {
            OnRegistrateDependencies();
        }

        /// <summary>
        /// Makes the trace data queue the state controller's data source, and lets actions clear or
        /// enable the queue through delegates on the action context.
        /// </summary>
        internal void HandleApplicationData(StateController stateController)
        {


            var rawTraceDataQueue = _container.ResolveNamed<IRawTraceDataQueue>(_chanName);
            rawTraceDataQueue.ApplicationContext = _container.ResolveNamed<IApplicationContext>(_coreChanName);
            rawTraceDataQueue.ApplicationContext.Context = _container.ResolveNamed<IApplicationData>(_chanName);
            (rawTraceDataQueue as VnaRawTraceDataQueue).HamChannel = _hamChannel;
            stateController.DataQueue = rawTraceDataQueue;
            _container.ResolveNamed<IActionContext>(_chanName).ClearDataQueueDelegate = rawTraceDataQueue.ClearQueue;
            _container.ResolveNamed<IActionContext>(_chanName).EnableDataQueueDelegate = rawTraceDataQueue.EnableQueue;
        }

        /// <summary>
        /// Builds the ordered processing stage list, gives the post-processing context its data and
        /// response controller, and connects the S-parameter buffer and averaging.
        /// </summary>
        internal void HandleApplicationPostProcessing(ApplicationProcessingController appPostProcessing, IVnaApplication vnaApp)
        {
            var postProcessingContext = _container.ResolveNamed<IPostProcessingContext>(_chanName);
            postProcessingContext.ApplicationData = _container.ResolveNamed<IApplicationData>(_chanName);

            // The lambda ignores its argument and reads vnaApp.NumOfPoints on each run, so a
            // change in point count is picked up without rewiring.
            appPostProcessing.OnRunDelegate = a => postProcessingContext.OnRun(appPostProcessing.PostProcessingController as PostProcessingController,vnaApp.NumOfPoints);

            var activeProcessingList = new List<IPostProcessingControl>();
            var factory = _container.ResolveNamed<ILazyObjectCreator<IntMTConstants.ChannelProcessingEnum, IPostProcessingControl>>(_chanName);

            // The capture of the channel data, the ratio (S-parameter) processing and the trace
            // post-processing start on. The re-processing of the captured data, the user
            // calibration and the reference plane extension start off. The list is handed over
            // in the order it is built, which is the processing order.
            var sParameter = factory.GetObject(IntMTConstants.ChannelProcessingEnum.CaptureBeforeChannelProcessing);
            sParameter.IsOn = true;
            activeProcessingList.Add(sParameter);

            var deEmbedding = factory.GetObject(IntMTConstants.ChannelProcessingEnum.ProcessChannelBuffer);
            deEmbedding.IsOn = false;
            activeProcessingList.Add(deEmbedding);

            var calkit = factory.GetObject(IntMTConstants.ChannelProcessingEnum.RatioParam);
            calkit.IsOn = true;
            activeProcessingList.Add( calkit);

            // Set between stages but not part of the list. It comes from the trace collection cast
            // to TraceCollection.
            postProcessingContext.ResponseController = ((TraceCollection)vnaApp.TraceCollection).ResponseController;

            var frequency = factory.GetObject(IntMTConstants.ChannelProcessingEnum.RFCal);
            frequency.IsOn = false;
            activeProcessingList.Add(frequency);

            // This is a substring test, so any channel name containing the KittyHawk instrument
            // text gets the reference plane extension stage.
            if (_chanName.Contains(InstrumentEnum.KittyHawk.ToString()))
            {
                var auxIO = factory.GetObject(IntMTConstants.ChannelProcessingEnum.ReferencePlaneExtension);
                auxIO.IsOn = false;
                 activeProcessingList.Add(auxIO);
            }

            var productionTest = factory.GetObject(IntMTConstants.ChannelProcessingEnum.TracePostProcessing);
             productionTest.IsOn = true;
             activeProcessingList.Add(productionTest);
            
            // Handed over with five stages, or six when the KittyHawk stage was added.
            appPostProcessing.SetProcessingList(activeProcessingList);

            // The application's SparamBuffer is pointed at this context's post-processing
            // S-parameter data.
            var appContext = _container.ResolveNamed<IVnaAppContext>(_chanName);
            (vnaApp as VnaApplication).SparamBuffer = appContext.PostProcessingContext.SparamData;

            // Without averaging the method ends here, after the list is already set. Otherwise
            // averaging gets the RatioParam stage again from the creator, cast to IAveraging, and
            // the first trace's response collection.
            if (vnaApp.Averaging == null)
            {
                return;
            }

            (vnaApp.Averaging as Averaging).RatioParamProcessing = factory.GetObject(IntMTConstants.ChannelProcessingEnum.RatioParam) as IAveraging;
            (vnaApp.Averaging as Averaging).ResponseCollection = vnaApp.TraceCollection[0].ResponseCollection;

             
        }

        /// <summary>
        /// Hands actions the shared configuration repository and the render control passed into
        /// GetVnaApp.
        /// </summary>
        internal void HandleApplicationActions(ActionController appActions)
        {
            appActions.ConfigRepositry = _container.ResolveNamed<IVnaConfigurationRepositry>(_chanName);
            appActions.RenderControl=_renderControl;
        }

        /// <summary>
        /// Registers the handler here, after the other registrations, and resolves it at once. Each
        /// call adds one more subscription of the queue to the ham channel's raw display messages.
        /// </summary>
        internal void HandleApplicationMessages(RawMessageQueue rawMessageQueue)
        {
            _container.Register<IRawMessageHandler>(_chanName, c => new VnaMessageHandler()).ReusedWithin(ReuseScope.Container);
            rawMessageQueue.MessageHandler = _container.ResolveNamed<IRawMessageHandler>(_chanName);
            _hamChannel.OnRawDisplayMessage += rawMessageQueue.InjectRawMessageData;
        }
        #endregion Helper Methods

        #region IVnaAppFactory Members

        /// <summary>
        /// Each save/recall getter returns a new handler; the measurement, S2P and text handlers
        /// are bound to the current view controller.
        /// </summary>
        public IAppSettingsSaveRecall GetVnaSaveRecallMeasurementHandler()
        {
            return new VnaSaveRecallMeasurement(ViewController.GetController());
        }

        public IAppS2PSaveRecall GetVnaSaveRecallS2PHandler()
        {
            return new Vna.App.SaveRecall.VnaSaveRecallS2P(ViewController.GetController());
        }

        public Core.Interfaces.SysServices.SaveRecall.IAppTextSaveRecall GetVnaSaveRecallTextHandler()
        {
            return new Vna.App.SaveRecall.VnaSaveRecallText(ViewController.GetController());
        }

        /// <summary>
        /// Setup handlers take the temperature monitor instead of the view controller.
        /// </summary>
        public IAppSettingsSaveRecall GetVnaSaveRecallSetupHandler(ITemperatureMonitor tmpMonitor)
        {
            return new VnaSaveRecallSetup(tmpMonitor);
        }

        public IAppSettingsSaveRecall GetVVMSaveRecallMeasurementHandler()
        {
            return new VVMSaveRecallMeasurement(ViewController.GetController());
        }

        public IAppTextSaveRecall GetVVMSaveRecallTextHandler()
        {
            return  new VVMSaveRecallText(ViewController.GetController());
        }

        public IAppSettingsSaveRecall GetVVMSaveRecallSetupHandler(ITemperatureMonitor tmpMonitor)
        {
            return new VVMSaveRecallSetup(tmpMonitor);
        }

        /// <summary>
        /// Forwards start-up to the object returned by VnaAppBuilder.Instance().
        /// </summary>
        public void StartApplication()
        {
            VnaAppBuilder.Instance().StartApplication();
        }
        #endregion IVnaAppFactory Members

       
    }
}
