/*
 * Builds and wires the instrument's runtime: the hardware abstraction module, the core system
 * control, the system services, the SCPI parser, the message center, the view controller and the
 * per-application factories. The singleton is set up with WithDisplayControl and
 * WithRenderControl. BuildSystemServices must then run before Build and StartApplication, because
 * Build does nothing while CoreControl is null and StartApplication calls the presenter delegate.
 * After startup, event handlers keep the two sides in step: a view-side application change
 * rebuilds the view, and a core-side change exits the old hardware application, creates the new
 * one and swaps save/recall handlers. The handlers share the HAM, the saved default handlers and
 * the startup flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.MessageCenters.Factory;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Threading;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core;
using ZENDARO.Core.Actions;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Ham;
using static ZENDARO.Core.Ham.DspConst;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Ham.Factory;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.Ham.Vna;
using ZENDARO.ObjectContainer;
using ZENDARO.PowerMeter.View;
using ZENDARO.Remoting;
using ZENDARO.SysServices;
using ZENDARO.SysServices.EventLogs;
using ZENDARO.SysServices.Factory;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaApp.RFCalibration.Characterization;
using ZENDARO.VnaGui.Presenter.Factory;
using ZENDARO.VnaGui.View;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ScpiParserFactory = ZENDARO.CommonApp.SCPI.Parser.cScpiParserFactory;
using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;
using MTApplicationEnum = ZENDARO.Core.MTEnum.ApplicationEnum;
using IChannel = ZENDARO.Core.View.IChannel;
using ISystemControl = ZENDARO.Core.ISystemControl;
using ChannelEnum = ZENDARO.Core.MTEnum.ChannelEnum;
using Channel = ZENDARO.Core.Channels.Channel;
using File = System.IO.File;
using RawMessageQueue = ZENDARO.Core.MessageQueues.RawMessageQueue;
using IRawMessageQueue = ZENDARO.Core.MessageQueues.IRawMessageQueue;
using Funq;

namespace ZENDARO.Builder
{
    /// <summary>
    /// The constructor is protected and DisplayError is virtual, so a derived class can replace the
    /// dialog the watchdog shows. GetInstance always builds this exact type.
    /// </summary>
    public class SystemFactory
    {
        /// <summary>
        /// Creates the instance on the first call and returns the same object on every later call.
        /// </summary>
        public static SystemFactory GetInstance()
        {
            return _instance ?? (_instance = new SystemFactory());
        }
        /// <summary>
        /// Builds nothing yet; it stores a delegate that StartApplication invokes with the
        /// services, the core control and the view controller. Without this call, _createPresenter
        /// stays null.
        /// </summary>
        public SystemFactory WithDisplayControl(IDisplayControlView displayControl)
        {
            // The lambda captures displayControl now, but VipManager.GetInstance() is evaluated
            // only when the delegate runs. SetValidator is handed to Build as its validation
            // callback.
            _createPresenter = (sys, app, ctrl) => PresenterFactory.Instance
                .WithViewController(ctrl)
                .WithAppAccess(app)
                .WithSystemServices(sys)
                .WithDisplayControl(displayControl)
                .WithVIPManager(VipManager.GetInstance())
                .Build(SetValidator);
            return this;
        }
        public SystemFactory WithRenderControl(IRenderControl renderControl)
        {
            // The property is static, so the value is shared by all users of the class. It must be
            // set before Build, because BuildSystemFactory passes it to the VNA application on
            // channel 1 and SwitchMTandHAM passes it to later VNA and VVM applications.
            RenderControl = renderControl;
            return this;
        }
        public void Build()
        {
            // Has no effect unless BuildSystemServices has already assigned CoreControl.
            BuildSystemFactory();
        }
        /// <summary>
        /// Builds the hardware modules, the core, the system services and the SCPI parser, and
        /// hands them to the application factories. The system queue takes the hardware's system
        /// messages for the services, as each channel's queue does for its application.
        /// </summary>
        public void BuildSystemServices()
        {
            // The module is picked by instrument name, and every later step uses this one
            // instance: core, services, application factories, watchdog checks and HAM application
            // switches.
            _ham = HamFactory.GetHardwareAbstrationModule(_instrumentName);
            CoreControl = ServiceFactory.GetInstance().Build(_ham);
            // Read here, so BuildMessageCenter and the reset handler see a false value if they run
            // before this method.
            IsHeadlessMode = ZENDARO.Common.RegistryHelper.IsHeadlessMode();
            // True only when the key combination reported at power-up equals EscOn; any other
            // value leaves a master reset unrequested.
            PowerupMasterResetRequested = _ham.SystemControl.PowerupResetRequested() == (uint)SonicHWLib.KeyCombination.EscOn;

            // The queue is resolved by the core app name and cast to the concrete type so its
            // handler can be set. The handler is assigned before the raw display message
            // subscription, so the first injected message already has a handler.
            var messageQueue = (RawMessageQueue)ObjectRepository.GetAppObjectStoreContainer().ResolveNamed<IRawMessageQueue>(MTConstants.CoreAppName);
            messageQueue.MessageHandler = new SysServices.MessageQueues.SystemMessageHandler();
            _ham.SystemControl.OnRawDisplayMessage += messageQueue.InjectRawMessageData;

            // The parser is created before the services, but the base command table needs the
            // model number from SystemServices.SystemLog. The table initialisation therefore has
            // to follow GetSystemServices.
            ScpiParserFactory.GetScpiParser();
            SystemServices = SysServicesFactory.GetSystemServices(_instrumentName, (ZENDARO.Ham.ISonicHamSystem)_ham.SystemControl, messageQueue, CoreControl);
            ScpiParserFactory.InitCommonScpiCommandTable(string.Empty);
            ScpiParserFactory.InitBaseScpiCommandTable(SystemServices.SystemLog.ModelNumberProperty);

            // The application factories get the same HAM, core and services instances. The two
            // power meter factories receive no services here, and the VIP factory receives no HAM.
            VnaFactory.GetInstance().Ham = _ham;
            VnaFactory.GetInstance().SystemControl = CoreControl;
            VnaFactory.GetInstance().SysServices = SystemServices;
            VVMFactory.GetInstance().Ham = _ham;
            VVMFactory.GetInstance().SystemControl = CoreControl;
            VVMFactory.GetInstance().SysServices = SystemServices;
            PowerMeterFactory.GetInstance().Ham = _ham;
            PowerMeterFactory.GetInstance().SystemControl = CoreControl;
            HiAccuracyPMFactory.GetInstance().Ham = _ham;
            HiAccuracyPMFactory.GetInstance().SystemControl = CoreControl;
            VIPFactory.GetInstance().SystemControl = CoreControl;
            VIPFactory.GetInstance().SysServices = SystemServices;

            // ToList takes a snapshot of the file types first. Each registered save/recall type is
            // then also registered as an application handler with the service factory.
            foreach (var fileType in ((SaveRecallHandler)SystemServices.SaveRecallHandler).Handlers.Keys.ToList())
            {
                ServiceFactory.GetInstance().AddAppSaveRecallHandlers(fileType);
            }
        }

        public void BuildMessageCenter()
        {
            // The manager may be null. In that case the message center is still built, but no log
            // is enabled.
            var eventLogManager = SysServicesFactory.GetEventLogs(_instrumentName);
            // The second flag is the inverse of simulation mode, so a simulated instrument builds
            // the message center with that option off.
            MessageCenterFactory.Build(true, !VnaConfigurable.IsSimulationMode, eventLogManager);
            if (eventLogManager != null)
            {
                MessageCenterFactory.Instance().EnableLogging(EventLogNameEnum.Operation);
                MessageCenterFactory.Instance().EnableLogging(EventLogNameEnum.System);
                if (!IsHeadlessMode)
                {
                    // The Debug log is enabled only on a non-headless instrument. IsHeadlessMode
                    // must have been set by BuildSystemServices first, or it reads false here.
                    MessageCenterFactory.Instance().EnableLogging(EventLogNameEnum.Debug);
                }
            }
        }
        public void BuildViewController()
        {
            // BuildSystemFactory also fetches the same controller on its VNA path, so either call
            // leaves ViewController set.
            ViewController = Core.View.ViewController.GetController();
        }
        public ISystemView SystemView
        {
            get
            {
                // Throws NullReferenceException if ViewController has not been built yet.
                return ViewController.CurrentView;
            }
        }
        public ISystemServices SystemServices { get; private set; }
        public IViewController ViewController { get; private set; }
        internal ISystemControl CoreControl { get; set; }
        public bool PowerupMasterResetRequested { get; internal set; }
        public bool IsHeadlessMode { get; internal set; }
        public WatchDog WatchDog
        {
            get
            {
                // The watchdog is created only inside BuildSystemFactory, when the VNA application
                // is enabled and the startup recall does not throw. In every other case this
                // getter throws.
                if (_watchDog == null)
                {
                    throw new NullReferenceException("Watchdog not created");
                }
                return _watchDog;
            }
        }
        /// <summary>
        /// Evaluated during field initialisation, before the constructor body runs, so
        /// InitializeUsbUpdateDir and all factories see the same name.
        /// </summary>
        private readonly string _instrumentName = SystemConfigurable.InstrumentName.ToString();
        /// <summary>
        /// Stays true until the first StartApplication finishes or fails. Only a presenter failure
        /// while it is true is recovered instead of rethrown.
        /// </summary>
        private bool _inApplicationStartup = true;
        protected SystemFactory()
        {
            InitializeUsbUpdateDir();
        }
        public static void InitializeUsbUpdateDir()
        {
            // Any instrument name other than the exact literal tested here gets the second path.
            // The method is static so it can run without an instance.
            Constants.UsbUpdateDir = ParameterFactory.GetInstrumentName() == "KittyHawk"
                ? "\\Rendalor\\S820E\\FW_Update"
                : "\\Rendalor\\S331L\\FW_Update";
        }
        /// <summary>
        /// Does nothing unless CoreControl exists and the VNA application is enabled. It puts the
        /// VNA application on core channel 1 and subscribes the switch handlers. It then registers
        /// a default-view factory for each application type and restores the view from the last
        /// setup file.
        /// </summary>
        private void BuildSystemFactory()
        {
            if (CoreControl != null)
            {
                var coreChannels = CoreControl.ChannelCollection;

                if (SystemConfigurable.AvailableApplications[ApplicationBitMask.VnaApp].IsEnabled)
                {
                    ((Channel)coreChannels[ChannelEnum.Ch1]).ActiveApplication = VnaFactory.GetInstance().GetApp(_instrumentName, 0, RenderControl);
                    // These three subscriptions cover only the channel and application active at
                    // this moment. CoreChannelsActiveChannelChangeEvent and SwitchMTandHAM later
                    // move them as the channel or application changes.
                    coreChannels.ActiveChannelChangeEvent += CoreChannelsActiveChannelChangeEvent;
                    coreChannels.ActiveChannel.ActiveApplicationChangedEvent += ActiveChannelActiveApplicationChangedEvent;
                    coreChannels.ActiveChannel.ActiveApplication.PresetCompletedEvent += ActiveApplicationPresetCompletedEvent;
                    CoreControl.ResetCompletedEvent += CoreControlResetCompletedEvent;
                    ViewController = Core.View.ViewController.GetController();
                    // The view-changed handler moves the ActiveApplicationTypeChanged subscription
                    // from the old view to the new one. The lines that follow map each view
                    // application type to a function that builds its default view.
                    ViewController.ViewChangedEvent += ViewControllerViewChangedEvent;
                    ((Core.View.ViewController)ViewController).SystemControlView = SystemDefaultView.GetNewInstance;
                    ((Core.View.ViewController)ViewController).ApplicationDefaults.Add(ApplicationEnum.TransmissionReflection, CADefaultView.GetNewInstance);
                    ((Core.View.ViewController)ViewController).ApplicationDefaults.Add(ApplicationEnum.PowerMeter, PowerMeterDefaultView.GetNewInstance);
                    ((Core.View.ViewController)ViewController).ApplicationDefaults.Add(ApplicationEnum.HiAccuracyPM, HiAccuracyPowerMeterDefaultView.GetNewInstance);
                    ((Core.View.ViewController)ViewController).ApplicationDefaults.Add(ApplicationEnum.Vna, VnaDefaultView.GetNewInstance);
                    ((Core.View.ViewController)ViewController).ApplicationDefaults.Add(ApplicationEnum.TRClassic, CAClassicDefaultView.GetNewInstance);
                    ((Core.View.ViewController)ViewController).ApplicationDefaults.Add(ApplicationEnum.VVM, VVMDefaultView.GetNewInstance);
                    ((Core.View.ViewController)ViewController).ApplicationDefaults.Add(ApplicationEnum.VIP, () => VIPDefaultView.GetNewInstance(VipManager.GetInstance()));

                    //
                    // load the previous setup from last run
                    //
                    string fileExt = SSConstants.FileExtensionStrings[1];
                    // No separator is inserted, so SaveSettingDirectory must already end with one.
                    // The extension is the entry at index 1 of FileExtensionStrings.
                    string lastLoadFileWithoutExt = Constants.SaveSettingDirectory + "LastSetup";
                    string lastLoadFile = lastLoadFileWithoutExt + fileExt;
                    string lastDefaultFileWithoutExt = Constants.SaveSettingDirectory + "Default";
                    string lastDefaultFile = lastDefaultFileWithoutExt + fileExt;
                    try
                    {
                        // There are three outcomes. If LastSetup exists, it is recalled. If
                        // neither file exists, a fresh default view is built. If only Default
                        // exists, CurrentView is left as the controller already has it.
                        if ( File.Exists( lastLoadFile ) )
                        {
                            var recallMessage = default(SaveRecallMessage);
                            // The recall result is tested with "as". Anything that is not an
                            // ISystemView, including null, sends startup to RecoverWithDefault,
                            // which sets aside the bad file and builds the default view. The
                            // recall message is not used.
                            var sysCtrlView = SystemServices.SaveRecallHandler.Recall( lastLoadFileWithoutExt + fileExt, FileType.AllSetup, out recallMessage ) as ISystemView;

                            if ( sysCtrlView == null )
                            {
                                RecoverWithDefault( null );
                            }
                            else
                            {
                                ((Core.View.ViewController)ViewController).CurrentView = sysCtrlView;
                            }
                        }
                        //
                        // else - brand new start - use default startup
                        else if (!File.Exists(lastDefaultFile))
                        {
                            ((Core.View.ViewController)ViewController).CurrentView = CreateSonicDefaultView();
                        }

                        // Created once. Its arguments are: the value 10; a callback that logs the
                        // reason and shows the error dialog; a liveness check on the VnaTR HAM
                        // channel 1; a liveness check on the core Ch1 application; and the
                        // launcher notification.
                        if (_watchDog == null)
                        {
                            _watchDog = new WatchDog(10,
                                                    s =>
                                                        {
                                                            MessageCenter.Instance.LogDebugMessage("WatchDog", s,MessageTypeEnum.Info);
                                                            DisplayError();
                                                        },
                                                    () => ((IVnaHamChannel)_ham.ApplicationChannels[MTApplicationEnum.VnaTR].HamChannels.Single(
                                                        c => c.ChannelIndex == CHANNEL_TYPE.CHANNEL1)).IsAlive(),
                                                    () => ((Channel)coreChannels[ChannelEnum.Ch1]).ActiveApplication.IsAlive(),
                                                    LauncherProxy.NotifyAppStillAlive);
                            // The lambda reads the WatchDog property only when the telnet
                            // heartbeat fires, by which time _watchDog has been assigned.
                            Action heartbeatAction = () => WatchDog.Stop();
                            TelnetServer.HeartbeatAction = heartbeatAction;
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception from the recall or from the watchdog setup ends up here.
                        // If the watchdog was not created yet, the WatchDog property keeps
                        // throwing afterwards.
                        RecoverWithDefault(null);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// MessageBox.Show is modal, so the calling thread waits here until the user presses OK.
        /// The watchdog callback calls this after logging its message.
        /// </summary>
        protected virtual void DisplayError()
        {
            string text = "An unexpected error has occurred. Application will attempt to restart. To force a system shutdown, hold the " + 
                "power button down for more than 10 seconds then restart the instrument." + Environment.NewLine + "Please contact Rendalor if this problem recurs.";
            MessageBox.Show(text,"Application Error(002)", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        private void ViewControllerViewChangedEvent(object sender, EventArgs e)
        {
            // Unsubscribing from the previous view first keeps an old view's collection from
            // driving SwitchViewApplication after it is replaced.
            var lastView = ((Core.View.ViewController)ViewController).LastView;
            if (lastView != null)
            {
                ((IIApplicationViewCollection)lastView.ChannelCollection.ActiveChannel.ApplicationCollection).ActiveApplicationTypeChangedEvent -=
                  SystemFactoryActiveApplicationTypeChangedEvent;
            }

            var currentView = ((Core.View.ViewController)ViewController).CurrentView;
            // With no current view the method stops after the unsubscribe, leaving no view-side
            // subscription until the next view change.
            if (currentView == null) return;
            ((IIApplicationViewCollection)currentView.ChannelCollection.ActiveChannel.ApplicationCollection).ActiveApplicationTypeChangedEvent +=
                SystemFactoryActiveApplicationTypeChangedEvent;
        }

        /// <summary>
        /// The object parameter matches WaitCallback, so StartApplication can queue this on the
        /// thread pool, while other callers pass null directly.
        /// </summary>
        private void RecoverWithDefault(object state)
        {
            try
            {
                // The corrupted-file message is logged on every call, including when LastSetup
                // does not exist.
                MessageCenter.Instance.LogMessage(SourceEnum.MT,
                                                  ParamEnum.LastSetup, MessageEnum.CorruptedFile);
                string fileExt = SSConstants.FileExtensionStrings[1];
                if ( File.Exists( Constants.SaveSettingDirectory + "LastSetup" + fileExt ) )
                {
                    // The bad file is copied into the debug directory, overwriting any earlier
                    // copy, then deleted. The next startup therefore falls through to the
                    // default-file check instead of recalling it again.
                    File.Copy( Constants.SaveSettingDirectory + "LastSetup" + fileExt,
                               Constants.DebugDirectory + "LastSetup" + fileExt, true );
                    File.Delete( Constants.SaveSettingDirectory + "LastSetup" + fileExt );
                }
                ((Core.View.ViewController)ViewController).CurrentView = CreateSonicDefaultView();
            }
            catch ( ObjectDisposedException )
            {
            }
        }

        /// <summary>
        /// Arg1 true builds a fully default view and, on a non-headless instrument, also resets the
        /// Ethernet IP configuration. False builds a default view that keeps a clone of the current
        /// system control settings.
        /// </summary>
        private void CoreControlResetCompletedEvent(object sender, OneParamEventArg<bool> e)
        {
            ISystemView resetView;
            if (e.Arg1)
            {
                resetView = CreateSonicDefaultView();
                if (!IsHeadlessMode)
                {
                    SystemServices.Ethernet.ResetIPConfig();
                }
            }
            else
            {
                // Needs a current view whose SystemControl implements ICloneable, or the cast
                // throws.
                resetView = CreateSonicDefaultViewWithPersistSysSettings();
            }

            ((Core.View.ViewController)ViewController).CurrentView = resetView;
        }

        /// <summary>
        /// Replaces the active channel's view application with a fresh default of the same type,
        /// which also re-selects its SCPI table. It then raises the change notification with that
        /// unchanged type.
        /// </summary>
        private void ActiveApplicationPresetCompletedEvent(object sender, EventArgs e)
        {
            IChannel viewChannel = SystemView.ChannelCollection.ActiveChannel;
            // The channel number is used as a position in Channels, so channel numbers must match
            // their positions in the collection.
            var channelApplications =
                (IIApplicationViewCollection)SystemView.ChannelCollection.Channels.ElementAt((int)viewChannel.ChannelNumber).ApplicationCollection;

            AddSonicDefaultApplication(channelApplications.ActiveApplicationType, viewChannel);
            channelApplications.NotifyActiveApplicationChanged(channelApplications.ActiveApplicationType);
        }

        private ISystemView CreateSonicDefaultView()
        {
            // Each call takes a new blank view from the controller and fills in only channel 0. A
            // blank channel reports Undefined, which the switch in AddSonicDefaultApplication
            // sends to its default case.
            var viewCtrl = ViewController.BlankView;
            viewCtrl.SystemControl = SystemDefaultView.GetNewInstance();
            var viewChannel = viewCtrl.ChannelCollection.Channels.ElementAt(0);
            ApplicationEnum defaultAppName = viewChannel.ApplicationCollection.ActiveApplicationType;
            AddSonicDefaultApplication(defaultAppName, viewChannel);

            return viewCtrl;
        }

        private ISystemView CreateSonicDefaultViewWithPersistSysSettings()
        {
            var viewCtrl = ViewController.BlankView;
            // If the clone is not an IView, "as" yields null and the new view has no system
            // control.
            viewCtrl.SystemControl = ((ICloneable)ViewController.CurrentView.SystemControl).Clone() as IView;

            var viewChannel = viewCtrl.ChannelCollection.Channels.ElementAt(0);
            ApplicationEnum defaultAppName = viewChannel.ApplicationCollection.ActiveApplicationType;
            AddSonicDefaultApplication(defaultAppName, viewChannel);

            return viewCtrl;
        }

        /// <summary>
        /// Besides building the view application, this selects the matching SCPI command table. For
        /// example, an Undefined or TransmissionReflection type falls to the default case, which
        /// gives a CA view and the VNA command table.
        /// </summary>
        private void AddSonicDefaultApplication(ApplicationEnum viewAppType, IChannel viewChannel)
        {
            IApplicationView viewApp;
            switch (viewAppType)
            {
                case ApplicationEnum.PowerMeter:
                    viewApp = PowerMeterDefaultView.GetNewInstance();
                    // Both power meter views share one command table, and the Vna view uses a
                    // different VNA table from TRClassic and the default case.
                    ScpiParserFactory.SetPwrScpiCommandTableActive();
                    break;
                case ApplicationEnum.HiAccuracyPM:
                    viewApp = HiAccuracyPowerMeterDefaultView.GetNewInstance();
                    ScpiParserFactory.SetPwrScpiCommandTableActive();
                    break;
                case ApplicationEnum.Vna:
                    viewApp = VnaDefaultView.GetNewInstance();
                    ScpiParserFactory.SetuWVnaScpiCommandTableActive();
                    break;
                case ApplicationEnum.TRClassic:
                    viewApp = CAClassicDefaultView.GetNewInstance();
                    ScpiParserFactory.SetVnaScpiCommandTableActive();
                    break;
                case ApplicationEnum.VVM:
                    viewApp = VVMDefaultView.GetNewInstance();
                    ScpiParserFactory.SetVVMCommandTableActive();
                    break;
                case ApplicationEnum.VIP:
                    viewApp = VIPDefaultView.GetNewInstance(VipManager.GetInstance());
                    ScpiParserFactory.SetVIPCommandTableActive();
                    break;
                default:
                    viewApp = CADefaultView.GetNewInstance();
                    ScpiParserFactory.SetVnaScpiCommandTableActive();
                    break;
            }
            // The application must be added before the type check below, so that setting
            // ActiveApplicationType refers to an application already in the channel.
            ViewController.AddApplication(viewChannel, viewApp);
            // A blank view's channel names no application yet: the default one added here is the
            // active one.
            if (viewChannel.ApplicationCollection.ActiveApplicationType == ApplicationEnum.Undefined)
            {
                viewChannel.ApplicationCollection.ActiveApplicationType = viewApp.ApplicationType;
            }
        }

        private void SystemFactoryActiveApplicationTypeChangedEvent(object sender, EventArgs e)
        {
            // Raised by the view-side collection after a user or remote change of application
            // type. The view is always rebuilt for the active channel, whichever collection raised
            // it.
            IChannel viewChannel = SystemView.ChannelCollection.ActiveChannel;

            //switch the view application class
            SwitchViewApplication(viewChannel);
        }


        private void ActiveChannelActiveApplicationChangedEvent(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if the event carries any other argument type.
            // Arg1 is the core application and Arg2 the channel, whose enum value becomes the
            // index.
            var eventArg = (TwoParamEventArgs<MTApplicationEnum, ChannelEnum>)e;
            //switch the application class
            SwitchMTandHAM((int)eventArg.Arg2, eventArg.Arg1);
        }

        /// <summary>
        /// Holds the sweep on the core application of the same channel before the factory builds
        /// the new view. It then raises the view-side change notification.
        /// </summary>
        private void SwitchViewApplication(IChannel viewChannel)
        {
            var newApp = viewChannel.ApplicationCollection.ActiveApplicationType;
            ChannelEnum channelEnum = viewChannel.ChannelNumber;
            var channelIndex = (int)channelEnum;
            var coreChannel = (IIApplicationViewCollection)SystemView.ChannelCollection.Channels.ElementAt(channelIndex).ApplicationCollection;

            var appStore = ObjectRepository.GetAppObjectStoreContainer();
            // The core channel is resolved by name. For channelIndex 0 the name is "CORE_APP"
            // followed by MTConstants.ChannelString[0], so the two tables must share their
            // indexing.
            var channel = appStore.ResolveNamed<Core.Channels.IChannel>("CORE_APP" + MTConstants.ChannelString[channelIndex]) as Channel;
                     
            if (channel != null && channel.ActiveApplication!=null)
            {
               channel.ActiveApplication.HoldSweep();                                                                              
            }

            DebugOutput.WriteLine("Switch To " + newApp, CategoryEnum.View);
            switch (newApp)
            {
                case ApplicationEnum.TransmissionReflection:
                case ApplicationEnum.Vna:
                case ApplicationEnum.TRClassic:
                    // For the three VNA types the view may be replaced through the ref parameter
                    // by ValidateView; the result is not kept here. The other factories' GetView
                    // results are discarded.
                    IVnaView vnaView = VnaFactory.GetInstance().GetView(channelIndex, newApp);
                    VnaFactory.GetInstance().ValidateView(ref vnaView);
                    break;

                case ApplicationEnum.PowerMeter:                   
                    PowerMeterFactory.GetInstance().GetView(channelIndex);
                     
                    break;

                case ApplicationEnum.HiAccuracyPM:                    
                    HiAccuracyPMFactory.GetInstance().GetView(channelIndex);
                    break;

                case ApplicationEnum.VVM:
                    VVMFactory.GetInstance().GetView(channelIndex);
                    break;

                case ApplicationEnum.VIP:
                    VIPFactory.GetInstance().GetView(channelIndex);
                    break;
            }

            // Raised even for a type no case handles, such as Undefined, in which case no factory
            // view was built.
            coreChannel.NotifyActiveApplicationChanged(coreChannel.ActiveApplicationType);
        }

        /// <summary>
        /// The old application is taken down in a fixed order: HAM exit, preset unsubscribe, sweep
        /// hold, then message clearing. Only after that is the new application created. HAM entry,
        /// hardware check and preset subscription run only when the channel ends up with an
        /// application.
        /// </summary>
        private void SwitchMTandHAM(int channelIndex, MTApplicationEnum appType)
        {
            var appStore = ObjectRepository.GetAppObjectStoreContainer();
            var channel = appStore.ResolveNamed<Core.Channels.IChannel>("CORE_APP" + MTConstants.ChannelString[channelIndex]) as Channel;
            // A channel that cannot be resolved, for example after an application was unbound,
            // ends the switch with nothing changed.
            if (channel == null)
            {
                return;
            }

            if (channel.ActiveApplication != null)
            {
                ExitApplicationHAM(channel.ActiveApplication.ApplicationType);
                channel.ActiveApplication.PresetCompletedEvent -= ActiveApplicationPresetCompletedEvent;

                //stop sweep in HAM
                channel.ActiveApplication.HoldSweep();

                // Logs the present and valid counterparts of the messages CheckApplicationHardware
                // can raise for the departing application.
                ClearAppRelatedHardwareMessages(channel.ActiveApplication.ApplicationType);
            }

            switch (appType)
            {
                case MTApplicationEnum.VnaTR:

                    channel.ActiveApplication = VnaFactory.GetInstance().GetApp(_instrumentName, channelIndex, RenderControl);
                    // Only the VIP case passes true. Each of the others restores the handlers
                    // saved when VIP was entered.
                    SwitchSaveRecallHandler(false);
                    break;

                case MTApplicationEnum.PowerMeter:
                   
                    channel.ActiveApplication = PowerMeterFactory.GetInstance().GetApp(_instrumentName, channelIndex);
                    SwitchSaveRecallHandler(false);
                    break;                

                case MTApplicationEnum.HiAccuracyPM:                   
                    channel.ActiveApplication = HiAccuracyPMFactory.GetInstance().GetApp(_instrumentName, channelIndex);
                    SwitchSaveRecallHandler(false);
                    break;

                case MTApplicationEnum.VVM:

                    channel.ActiveApplication = VVMFactory.GetInstance().GetApp(_instrumentName, channelIndex, RenderControl);
                    SwitchSaveRecallHandler(false);
                    break;

                case MTApplicationEnum.VIP:

                    channel.ActiveApplication = VIPFactory.GetInstance().GetApp(_instrumentName, channelIndex);
                    SwitchSaveRecallHandler(true);
                    break;
            }

            if (channel.ActiveApplication != null)
            {               
                EnterApplicationHAM(appType);
                CheckApplicationHardware(channel.ActiveApplication.ApplicationType);
                channel.ActiveApplication.PresetCompletedEvent += ActiveApplicationPresetCompletedEvent;
            }
        }

        /// <summary>
        /// Acts only when the HAM has channels for the type, and then only on the first of them.
        /// EnterApplicationHAM and ExitApplicationHAM must be paired with the same type.
        /// </summary>
        private void EnterApplicationHAM(MTApplicationEnum appType)
        {
            if (_ham.ApplicationChannels.ContainsKey(appType))
            {
                _ham.ApplicationChannels[appType].HamChannels.ElementAt(0).EnterApplication();
            }
        }

        private void ExitApplicationHAM(MTApplicationEnum appType)
        {
            if (_ham.ApplicationChannels.ContainsKey(appType))
            {
                _ham.ApplicationChannels[appType].HamChannels.ElementAt(0).ExitApplication();
            }            
        }

        /// <summary>
        /// Entering VIP keeps the dictionary VIPFactory returns. Leaving VIP writes each kept entry
        /// back only under keys still present, then clears the store. Repeated non-VIP switches
        /// therefore do nothing, and a second VIP entry replaces the kept dictionary.
        /// </summary>
        private void SwitchSaveRecallHandler(bool isVip)
        {
            if (isVip)
            {
                _defaultHandlers = VIPFactory.GetInstance().UpdateVIPSaveRecallHandler(SystemServices.SaveRecallHandler);
            }
            else
            {                
                if (_defaultHandlers == null) return;

                var currentHds = ( (SaveRecallHandler)SystemServices.SaveRecallHandler ).Handlers;

                foreach ( var hds in _defaultHandlers )
                {
                    if ( currentHds.ContainsKey( hds.Key ) )
                    {
                        // For example, if the store holds two file types and the current table
                        // still has only one of them, only that one is restored and the other is
                        // dropped with the store.
                        currentHds[hds.Key]=_defaultHandlers[hds.Key];   
                    }
                }

                _defaultHandlers = null;
            }
        }

        private void ClearAppRelatedHardwareMessages(MTApplicationEnum application)
        {
            switch (application)
            {
                case MTApplicationEnum.VnaTR:
                    MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.HardwarePresent);
                    MessageCenter.Instance.LogMessage(SourceEnum.HAM,
                                                      MessageEnum.InstaCalCharacValid);
                    MessageCenter.Instance.LogMessage(SourceEnum.HAM,
                                                      MessageEnum.InstaCalDateTimeValid);
                    break;

                case MTApplicationEnum.PowerMeter:
                case MTApplicationEnum.HiAccuracyPM:

                    MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.HardwarePresent);                    
                    MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.DetectorCalValid);
                    break;
            }
        }

        /// <summary>
        /// Nothing is checked unless the first VnaTR HAM channel is an IVnaHamChannel and the
        /// available applications include the power meter. Only VnaTR and PowerMeter are checked;
        /// other types log nothing.
        /// </summary>
        private void CheckApplicationHardware(MTApplicationEnum application)
        {
            var vna = _ham.ApplicationChannels[MTApplicationEnum.VnaTR].HamChannels.ElementAt(0) as IVnaHamChannel;
            if (vna == null)
            {
                return;
            }

            // Check HW module(with existing)                                                         
            // Skip it if Power Meter App not available.
            if (!SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.PowerMeter))
            {
                return;
            }

            switch (application)
            {
                case MTApplicationEnum.VnaTR:

                    // When the InstaCal hardware is missing, only HardwareNotPresent is logged and
                    // the timestamp and characterisation checks are skipped.
                    if (!vna.VnaControl.InstaCal.QueryHWPresent())
                    {
                        MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.HardwareNotPresent);
                        return;
                    }

                    // Verify the cal time stamp and cal data. The application has InstaCal only
                    // where it is licensed (RFCalBuilder).
                    var instaCal = VnaFactory.GetInstance().GetSonicActiveChannelApp().InstaCal;
                    if (instaCal == null)
                    {
                        return;
                    }
                    var charac = instaCal.Characterization;

                    DateTime tempTimeStamp;
                    // A missing or unreadable EEPROM timestamp logs its message but does not stop
                    // the characterisation check below, so both invalid messages can appear.
                    if (!charac.QueryEEPROMCharacTimeStamp(out tempTimeStamp))
                    {
                        MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.InstaCalDateTimeInvalid);
                    }

                    // Because && short-circuits, VerifyCharacData runs only when the OSL
                    // characterisation status query returns true. A false from either logs
                    // InstaCalCharacInvalid.
                    if (vna.VnaControl.InstaCal.QueryOSLCharacterizationStatus() && charac.VerifyCharacData(charac))
                    {
                    }
                    else
                    {
                        MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.InstaCalCharacInvalid);
                    }
                    break;

                case MTApplicationEnum.PowerMeter:

                    // The power meter path also tests the VNA InstaCal hardware before looking at
                    // the detector.
                    if (!vna.VnaControl.InstaCal.QueryHWPresent())
                    {
                        MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.HardwareNotPresent);
                        return;
                    }

                    var powerMeter = _ham.ApplicationChannels[MTApplicationEnum.PowerMeter].HamChannels.ElementAt(0) as IPowerMeasurement;

                    if (powerMeter == null)
                    {
                        return;
                    }

                    // As above, VerifyCalData runs only when the cal status query is true, and a
                    // false from either logs DetectorCalInvalid.
                    if (powerMeter.QueryCalValidStatus() && powerMeter.VerifyCalData())
                    {
                    }
                    else
                    {
                        MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.DetectorCalInvalid);
                    }

                    break;
            }
        }

        /// <summary>
        /// Moves the application-change and preset subscriptions from the previously active core
        /// channel to the newly selected one. The old channel is taken from the view's active
        /// channel number and the new one from the event argument.
        /// </summary>
        private void CoreChannelsActiveChannelChangeEvent(object sender, EventArgs e)
        {
            //Remove the event from the previous channel

            var activeChannelNumber = (int)SystemView.ChannelCollection.ActiveChannelNumber;
            var selectedChannel = (int)((OneParamEventArg<ChannelEnum>)e).Arg1;
            var appStore = ObjectRepository.GetAppObjectStoreContainer();
            var activeChannel = appStore.ResolveNamed<Core.Channels.IChannel>("CORE_APP" + MTConstants.ChannelString[activeChannelNumber]) as Channel;
            var selChannel = appStore.ResolveNamed<Core.Channels.IChannel>("CORE_APP" + MTConstants.ChannelString[selectedChannel]) as Channel;
            if (activeChannel != null)
            {
                activeChannel.ActiveApplicationChangedEvent -= ActiveChannelActiveApplicationChangedEvent;
                activeChannel.ActiveApplication.PresetCompletedEvent -= ActiveApplicationPresetCompletedEvent;
            }

            //channel could be disposed when unbind an app, selChannel is null
            if (selChannel == null)
            {
                return;
            }

            selChannel.ActiveApplicationChangedEvent += ActiveChannelActiveApplicationChangedEvent;
            selChannel.ActiveApplication.PresetCompletedEvent += ActiveApplicationPresetCompletedEvent;
        }


        /// <summary>
        /// Idles the active channel's applications and maps the view application type to a core
        /// type. It then enters the HAM application, builds the presenters and starts the matching
        /// factory. After that it leaves idle, enables services, clears the startup flag and
        /// notifies the launcher.
        /// </summary>
        public void StartApplication()
        {
            bool irreparablyBroken = false;
            EnterIdleState();
            IApplicationViewCollection viewApps = ViewController.CurrentView.ChannelCollection.ActiveChannel.ApplicationCollection;
            ApplicationEnum application = viewApps.ActiveApplicationType;
            MTApplicationEnum defaultAppName = CoreControl.ChannelCollection.ActiveChannel.ActiveApplicationType;

            // TRClassic and unlisted view types leave defaultAppName at the core channel's current
            // type. For example, TRClassic keeps whatever core application the channel already
            // has.
            switch (application)
            {
                case ApplicationEnum.TransmissionReflection:
                case ApplicationEnum.Vna:
                    defaultAppName = MTApplicationEnum.VnaTR;
                    break;

                case ApplicationEnum.PowerMeter:
                    defaultAppName = MTApplicationEnum.PowerMeter;
                    break;

                case ApplicationEnum.HiAccuracyPM:
                    defaultAppName = MTApplicationEnum.HiAccuracyPM;
                    break;

                case ApplicationEnum.VVM:
                    defaultAppName = MTApplicationEnum.VVM;
                    break;

                case ApplicationEnum.VIP:
                    defaultAppName = MTApplicationEnum.VIP;
                    break;
            }

            EnterApplicationHAM(defaultAppName);
            CoreControl.ChannelCollection.ActiveChannel.ActiveApplicationType = defaultAppName;

            try
            {
                // A null delegate, when WithDisplayControl was not called, throws
                // NullReferenceException, which this catch treats like any other presenter
                // failure.
                _createPresenter(SystemServices, CoreControl, ViewController);
            }
            catch (Exception)
            {
                // Only the first failure during startup is recovered. Recovery runs on a pool
                // thread and this path returns before ExitIdleState and EnableAllServices. Any
                // failure after startup is rethrown.
                if (_inApplicationStartup)
                {
                    irreparablyBroken = true;
                    _inApplicationStartup = false;
                    ThreadPool.QueueUserWorkItem(RecoverWithDefault);
                }
                else
                {
                    throw;
                }
            }
            if (irreparablyBroken)
            {
                return;
            }
            // The type is read again from the current view, so the started factory and SCPI table
            // match the view as it stands after presenter building.
            switch (ViewController.CurrentView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType)
            {
                case ApplicationEnum.TransmissionReflection:
                case ApplicationEnum.TRClassic:
                    ScpiParserFactory.SetVnaScpiCommandTableActive();
                    VnaFactory.GetInstance().StartApplication();
                    break;

                case ApplicationEnum.PowerMeter:                    
                    ScpiParserFactory.SetPwrScpiCommandTableActive();
                    PowerMeterFactory.GetInstance().StartApplication();                    
                    break;
                case ApplicationEnum.HiAccuracyPM:                    
                    ScpiParserFactory.SetPwrScpiCommandTableActive();
                    HiAccuracyPMFactory.GetInstance().StartApplication();                    
                    break;

                case ApplicationEnum.Vna:                                        
                    ScpiParserFactory.SetuWVnaScpiCommandTableActive();
                    VnaFactory.GetInstance().StartApplication();                   
                    break;

                case ApplicationEnum.VVM:
                    ScpiParserFactory.SetVVMCommandTableActive();
                    VVMFactory.GetInstance().StartApplication();
                    break;

                case ApplicationEnum.VIP:
                    ScpiParserFactory.SetVIPCommandTableActive();                    
                    VIPFactory.GetInstance().StartApplication();
                    break;
            }
            ExitIdleState();
            SystemServices.EnableAllServices();
            _inApplicationStartup = false;
            LauncherProxy.NotifyAppStartEvent();
        }

        /// <summary>
        /// Unlike StartApplication, this binds the presenter for a single channel through
        /// PresenterFactory rather than calling _createPresenter. The TR types bind with true and
        /// Vna with false.
        /// </summary>
        public void StartChannel(int channelIndex)
        {
            EnterIdleState();
            ApplicationEnum newApplication = ViewController.CurrentView.ChannelCollection.Channels.Select(channelIndex).ApplicationCollection.ActiveApplicationType;
            // Captured before binding, so the application that was active on the core side can
            // resume its sweep once the new one is bound.
            ZENDARO.Core.Channels.IApplication prevApplication = CoreControl.ChannelCollection.ActiveChannel.ActiveApplication;
            bool bindingSucceeded = false;
            switch (newApplication)
            {
                case ApplicationEnum.TRClassic:
                case ApplicationEnum.TransmissionReflection:
                    bindingSucceeded = PresenterFactory.Instance.BindVnaApplication(channelIndex, true);
                    ScpiParserFactory.SetVnaScpiCommandTableActive();
                    VnaFactory.GetInstance().StartApplication();
                    break;
                case ApplicationEnum.PowerMeter:
                    bindingSucceeded = PresenterFactory.Instance.BindPowerMeterApplication(channelIndex);
                    ScpiParserFactory.SetPwrScpiCommandTableActive();
                    PowerMeterFactory.GetInstance().StartApplication();
                    break;
                case ApplicationEnum.HiAccuracyPM:
                    bindingSucceeded = PresenterFactory.Instance.BindHiAccuracyPowerMeterApplication(channelIndex);
                    ScpiParserFactory.SetPwrScpiCommandTableActive();
                    HiAccuracyPMFactory.GetInstance().StartApplication();
                    break;
                case ApplicationEnum.Vna:
                    bindingSucceeded = PresenterFactory.Instance.BindVnaApplication(channelIndex, false);
                    ScpiParserFactory.SetuWVnaScpiCommandTableActive();
                    VnaFactory.GetInstance().StartApplication();
                    break;
                case ApplicationEnum.VVM:
                    bindingSucceeded = PresenterFactory.Instance.BindVVMApplication(channelIndex);
                    ScpiParserFactory.SetVVMCommandTableActive();
                    VVMFactory.GetInstance().StartApplication();
                    break;
                case ApplicationEnum.VIP:
                    bindingSucceeded = PresenterFactory.Instance.BindVIPApplication(channelIndex);
                    ScpiParserFactory.SetVIPCommandTableActive();
                    VIPFactory.GetInstance().StartApplication();
                    break;
            }

            // An unlisted view type binds nothing, so no sweep is resumed, though idle is still
            // exited and services enabled.
            if (bindingSucceeded && prevApplication != null)
            {        
                prevApplication.ResumeSweep();
            }
            ExitIdleState();
            SystemServices.EnableAllServices();
        }

        public void RefreshEventLog()
        {
            // The previous logging flag is saved and logging turned off while the core and manager
            // logs are erased, then the saved flag is restored.
            bool isEventLogsEnabled = SystemServices.EventLogManager.EnableLogging;
            SystemServices.EventLogManager.EnableLogging = false;
            CoreControl.EraseEventLogs();
            SystemServices.EventLogManager.ClearFailureCounter();
            SystemServices.EventLogManager.ClearLogs();
            SystemServices.EventLogManager.EnableLogging = isEventLogsEnabled;
        }

        public void PowerUpMasterReset()
        {
            // Requires CoreControl, so BuildSystemServices must have run first.
            CoreControl.MasterReset();
        }

        private void EnterIdleState()
        {
            // Covers only the applications of the core's active channel. ExitIdleState walks the
            // same collection, so the two calls must bracket one channel.
            var activeApps = CoreControl.ChannelCollection.ActiveChannel.ApplicationCollection;
            foreach (ZENDARO.Core.Channels.IApplication activeApp in activeApps)
            {
                activeApp.EnterIdleState();
            }
        }

        private void ExitIdleState()
        {
            var activeApps = CoreControl.ChannelCollection.ActiveChannel.ApplicationCollection;
            foreach (ZENDARO.Core.Channels.IApplication activeApp in activeApps)
            {
                activeApp.ExitIdleState();
            }
        }

        private void SetValidator(bool doValidation)
        {
        }

        private static SystemFactory _instance;

        /// <summary>
        /// Assigned once in BuildSystemServices. The watchdog liveness check, the HAM entry and
        /// exit calls and the hardware checks all read it.
        /// </summary>
        private IHardwareAbstrationModule _ham;

        private WatchDog _watchDog;

        /// <summary>
        /// Holds the save/recall handlers returned when VIP is entered, and is null at all other
        /// times.
        /// </summary>
        private Dictionary<FileType, ISaveRecall> _defaultHandlers;

        /// <summary>
        /// Set by WithDisplayControl and invoked once per StartApplication call.
        /// </summary>
        private Action<ISystemServices, ISystemControl, IViewController> _createPresenter;
        /// <summary>
        /// Static, so a value set through WithRenderControl is shared by every VNA and VVM
        /// application this class creates.
        /// </summary>
        internal static IRenderControl RenderControl { get; set; }
    }
}
