/*
 * Builds the power meter application for one channel. GetPowerMeterApp stores the channel name and
 * hardware channel, registers factories in the shared Funq container and then resolves the
 * IApplication registered under that name. Resolving it pulls in the state controller, action
 * controller and processing controller, and finally GetPowerMeterObject. A name containing
 * "HI_PM_APP" selects the HIPMApp path; any other name selects PowerMeterController with
 * calibration, measurement, zeroing and idle states. Each kind of application is cached in a
 * static field.
 */
using System.Collections.Generic;
using Funq;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Actions;
using ZENDARO.Core;
using ZENDARO.ObjectContainer;
using ZENDARO.Core.StateMachine;
using ZENDARO.PowerMeter.App;
using ZENDARO.Core.Ham;
using ZENDARO.Core.DataQueues;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.PowerMeter.App.SaveRecall;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.Core.MTEnum;


namespace ZENDARO.PowerMeter
{
    public class PowerMeterAppFactory : AbstractFactory
    {
        /// <summary>
        /// Shared by every channel that takes the non-HI_PM path. After the first creation, later
        /// channels get this same controller.
        /// </summary>
        private static PowerMeterController internalPMApp = null;
        private static HIPMApp hiPMApp = null;

        /// <summary>
        /// Read by the registration lambdas when they run, not when they are registered, so it must
        /// hold the channel being built.
        /// </summary>
        private string chanName;
        private IHamChannel hamChannel;

        private static PowerMeterAppFactory _instance = null;

        public static PowerMeterAppFactory GetInstance()
        {
            // Creates the instance on the first call and returns that same object on every later
            // call.
            return _instance ?? ( _instance = new PowerMeterAppFactory() );
        }

        public IApplication GetPowerMeterApp(string chanName, IChannel channel, IHamChannel hamChannel)
        {
            this.chanName = chanName;
            this.hamChannel = hamChannel;

            // Must run before the resolve below, because the named IApplication registration is
            // created there.
            RegistrateDependencies();

            Container container = ObjectRepository.GetAppObjectStoreContainer();
            
            // Resolving this name runs the registration chain in OnRegistrateDependencies and ends
            // in GetPowerMeterObject.
            return container.ResolveNamed<IApplication>(chanName);
        }

        internal IApplication GetPowerMeterObject(string chanName, IStateController stateController, IActionController actionController, 
                                                    IApplicationProcessingController processingController, ApplicationEnum appType, IHamChannel hamChannel)
        {
            // This is a substring test, so "CH1_HI_PM_APP" takes the HIPM path and any name
            // without it takes the internal path.
            if (chanName.Contains("HI_PM_APP"))
            {
                return GetHiPMObject(stateController, actionController, processingController, appType, hamChannel);
            }
            else
            {
                return GetInternalPMObject(stateController, actionController, processingController, appType, hamChannel);
            }
        }


        private IApplication GetHiPMObject(IStateController stateController, IActionController actionController,
                                            IApplicationProcessingController processingController, ApplicationEnum appType, IHamChannel hamChannel)
        {
            // The object is built only once. Later calls ignore their arguments and return the
            // cached HIPMApp.
            if (hiPMApp == null)
            {
                Container container = ObjectRepository.GetAppObjectStoreContainer();
                // This name resolves to the same HIPMPostProcessing object that is registered as
                // the post-processing control, cast to IPowerMeterConfig.
                var appConfig = container.ResolveNamed<IPowerMeterConfig>("HIPMPostProcessing");
                // Throws InvalidCastException if the channel does not implement IPowerMeasurement.
                var hamSensor = (ZENDARO.Ham.PowerSensor.IPowerMeasurement)hamChannel;

                hiPMApp = new HIPMApp(stateController,
                                            actionController,
                                            processingController,
                                            appType,
                                            appConfig,
                                            hamSensor);

            }

            return hiPMApp;
        }

        private IApplication GetInternalPMObject(IStateController stateController, IActionController actionController, 
                                                    IApplicationProcessingController processingController, ApplicationEnum appType, IHamChannel hamChannel)
        {
            // Same caching as the HIPM path: the states are added only on the first creation.
            if (internalPMApp == null)
            {
                Container container = ObjectRepository.GetAppObjectStoreContainer();
                // One channel object is cast to both the measurement and calibration interfaces,
                // so it must implement both or the cast throws.
                ZENDARO.Ham.PowerSensor.IPowerMeasurement hamPowerMeas = (ZENDARO.Ham.PowerSensor.IPowerMeasurement)hamChannel;
                IPowerSensorCal hamPowerCal = (IPowerSensorCal)hamChannel;

                // This is the PowerMeasurementPostProcessing instance registered in
                // OnRegistrateDependencies, so the states and the post-processing share one
                // configuration object.
                var appConfig = container.ResolveNamed<IPowerMeterConfig>("PowerMeterConfig");

                internalPMApp = new PowerMeterController(stateController,
                                                            actionController,
                                                            processingController,
                                                            appType,
                                                            appConfig);

                internalPMApp.HamPowerMeasurement = hamPowerMeas;
                internalPMApp.HamPowerCal = hamPowerCal;

                /*Configure states*/
                var calState = new PowerCalState(appConfig, hamPowerMeas, hamPowerCal) { Controller = internalPMApp };
                // Each state is keyed by its enum value. Entering calibration runs StartCal, and
                // its exit action does nothing.
                internalPMApp.AddStateObject(PowerStateEnum.POWERCAL_STATE, new StateContext()
                                                                                    {
                                                                                        State = calState,
                                                                                        EntryAction = calState.StartCal,
                                                                                        ExitAction = () =>
                                                                                                        {
                                                                                                        },
                                                                                        CurrentState = PowerStateEnum.POWERCAL_STATE,
                                                                                    });

                var measState = new PowerMeasState(appConfig, hamPowerMeas) { Controller = internalPMApp };
                internalPMApp.AddStateObject(PowerStateEnum.POWERMEAS_STATE, new StateContext()
                {
                    State = measState,
                    EntryAction = measState.StartMeasurement,
                    ExitAction = () =>
                    {
                    },
                    CurrentState = PowerStateEnum.POWERMEAS_STATE,
                });


                // Entering the zeroing state runs StartZeroing with the same measurement channel
                // and config as the other states.
                var zeroingState = new ZeroingState(appConfig, hamPowerMeas) { Controller = internalPMApp };
                internalPMApp.AddStateObject(PowerStateEnum.ZEROING_STATE, new StateContext()
                {
                    State = zeroingState,
                    EntryAction = zeroingState.StartZeroing,
                    ExitAction = () =>
                    {
                    },
                    CurrentState = PowerStateEnum.ZEROING_STATE
                });


                var idleState = new IdleState(appConfig, hamPowerMeas) { Controller = internalPMApp };
                // The idle state has no entry or exit work.
                internalPMApp.AddStateObject(PowerStateEnum.IDLE_STATE, new StateContext()
                {
                    State = idleState,
                    EntryAction = () =>
                    {
                    },
                    ExitAction = () =>
                    {
                    },
                    CurrentState = PowerStateEnum.IDLE_STATE,
                });

                // Called only after all four states are added, so IDLE_STATE is already registered
                // when it is selected as the starting state.
                internalPMApp.SetNextState(PowerStateEnum.IDLE_STATE);
            }

            return internalPMApp;
        }

        internal IRawTraceDataQueue GetRawTraceDataQueue(IHamChannel ham)
        {
            // Each call makes a new queue with its own fresh ApplicationContext. The cast below
            // holds because the object was just constructed as that type.
            IRawTraceDataQueue queue = new PowerMeterRawTraceDataQueue();
            queue.ApplicationContext = new Core.DataQueues.ApplicationContext();
            (queue as PowerMeterRawTraceDataQueue).HamChannel = ham;

            return queue;
        }

        /// <summary>
        /// Exactly one processing control is chosen by channel name. It is resolved from names
        /// registered in OnRegistrateDependencies, so those must exist first.
        /// </summary>
        internal ApplicationProcessingController GetApplicationProcessingController(string chanName, IPostProcessingController postProcessingController)
        {
            Container container = ObjectRepository.GetAppObjectStoreContainer();

            ApplicationProcessingController processingController = new ApplicationProcessingController(postProcessingController);

            /*Adding PowerMeasurmentProcessing control */
            if (chanName.Contains("HI_PM_APP"))
            {
                // append HI_PM processing control to the application processing controller
                processingController.SetProcessingList(new List<IPostProcessingControl>() { 
                                                    container.ResolveNamed<IPostProcessingControl>("HIPMPostProcessing") }
                                                    );
            }
            else
            {
                // append Power Meter processing control to the application processing controller
                processingController.SetProcessingList(new List<IPostProcessingControl>() { 
                                                        container.ResolveNamed<IPostProcessingControl>("PowerMeasurementPostProcessing") }
                                                        );
            }

            return processingController;
        }


        /// <summary>
        /// Registration order matters: later registrations resolve earlier ones, some at once and
        /// some inside lambdas.
        /// </summary>
        protected override void OnRegistrateDependencies()
        {
            Container container = ObjectRepository.GetAppObjectStoreContainer();

            if (chanName.Contains("HI_PM_APP"))
            {
                /*Registrate the dependency for HIPM Post ProcessingControl --> IPostProcessingControl */
                HIPMPostProcessing hipmPostProcessing = new HIPMPostProcessing();
                // Registered as an instance, so every resolve of this name returns this one
                // object.
                container.Register<IPostProcessingControl>("HIPMPostProcessing",
                                                                hipmPostProcessing);

                // The lambda resolves the control and casts it, so the config and the control are
                // the same object.
                container.Register<IPowerMeterConfig>("HIPMPostProcessing", c => (IPowerMeterConfig)c.ResolveNamed<IPostProcessingControl>("HIPMPostProcessing"));
            }
            else
            {
                PowerMeasurementPostProcessing measProcessing = new PowerMeasurementPostProcessing();
                container.Register<IPostProcessingControl>("PowerMeasurementPostProcessing",
                                                                measProcessing);

                // The same object is registered under both interfaces, so configuration changes
                // are seen by the post-processing control.
                container.Register<IPowerMeterConfig>("PowerMeterConfig", measProcessing);
            }
            
            /*Registrate the dependency for the raw trace data queue --> IRawTraceDataQueue */
            container.Register<IRawTraceDataQueue>(chanName,
                                                     c => GetRawTraceDataQueue(hamChannel)
                                                    );

            // ReuseScope.None makes the container build a new state object on every resolve.
            container.Register<IState>("PostProcessingState", c => { return new PostProcessingState(); }).ReusedWithin(ReuseScope.None);
            container.Register<IState>("CommandProcessingState", c => { return new CommandProcessingState(); }).ReusedWithin(ReuseScope.None);
            container.Register<IState>("IdleState", c => { return new CommandProcessingState(); }).ReusedWithin(ReuseScope.None);

            // The StateController is built immediately here. This resolves the three states and
            // invokes the queue lambda now, so the queue registration must come first.
            container.Register<IStateController>(chanName,
                                                    new StateController(container.ResolveNamed<IState>("PostProcessingState"), container.ResolveNamed<IState>("CommandProcessingState"), container.ResolveNamed<IState>("IdleState"),
                                                     container.ResolveNamed<IRawTraceDataQueue>(chanName))
                                                 );


            /*Instantiation order is important here*/

            container.Register<IConfigurationRepositry>(c => { return new ConfigurationRepositry(); }).ReusedWithin(ReuseScope.None);
            // Each resolve creates an ActionController with a fresh configuration repository and
            // the channel's registered state controller.
            container.Register<IActionController>(chanName,
                                                   c => new ActionController(container.Resolve<IConfigurationRepositry>(), container.ResolveNamed<IStateController>(chanName)
                                                    ));
            container.Register<IPostProcessingController>(chanName,
                                                            c => { return new PostProcessingController(); }
                                                            );

            // Wraps a PostProcessingController resolved for this channel with the processing list
            // chosen by name.
            container.Register<IApplicationProcessingController>(chanName, c => GetApplicationProcessingController(chanName, c.ResolveNamed<IPostProcessingController>(chanName)));

            // The last registration; resolving it pulls in every component named for this channel
            // and passes the fixed PowerMeter application type.
            container.Register<IApplication>(chanName,
                                                 c => GetPowerMeterObject(chanName, c.ResolveNamed<IStateController>(chanName), c.ResolveNamed<IActionController>(chanName),
                                                                c.ResolveNamed<IApplicationProcessingController>(chanName), ApplicationEnum.PowerMeter, hamChannel)
                                            );
        }

        public override void RegistrateDependencies()
        {
            // The public entry point delegates to the protected registration method, which reads
            // the current chanName and hamChannel.
            OnRegistrateDependencies();
        }

        public IAppSettingsSaveRecall GetPowerMeterSaveRecallMeasurementHandler()
        {
            // Returns a new handler on each call without using the container.
            return new PowerMeterSaveRecallMeasurement();
        }

        public IAppSettingsSaveRecall GetPowerMeterSaveRecallSetupHandler()
        {
            return new PowerMeterSaveRecallSetup();
        }

        public IAppSettingsSaveRecall GetHiPMSaveRecallMeasurementHandler()
        {
            // The HI_PM handlers are likewise created fresh on each call and are independent of
            // channel state.
            return new HiPMSettingsSaveRecallMeasurement();
        }

        public IAppSettingsSaveRecall GetHiPMSaveRecallSetupHandler()
        {
            return new HiPMSettingsSaveRecallSetup();
        }
            
    }
}
