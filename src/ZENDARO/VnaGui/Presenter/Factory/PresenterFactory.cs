/*
 * Builds the GUI presenter tree for the instrument and connects view objects, measurement
 * application objects, display-control channels and system services. One shared factory receives
 * its collaborators through fluent With... setters, which must all be called before Build, because
 * building dereferences every one of them. Build creates a single Presenter and caches it. It
 * first builds the system-control presenter. It then walks the channels and, based on each view
 * channel's active application type, calls a Bind... method. That method sets the matching
 * application type on the app channel, builds the application presenter with its sub-presenters,
 * and runs initialisation, display sync and event subscription. Range validators derived from the
 * parameter collection are shared by all presenters. Dispose tears the cached presenter down so
 * that the next Build starts again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Validations;
using ZENDARO.Configurable;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Interfaces.Common.Constants;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using ZENDARO.Gui.Presenter;
using ZENDARO.Gui.Presenter.VIP;
using ZENDARO.Gui.Presenter.VVM;
using ZENDARO.PowerMeter.App;
using ZENDARO.PowerMeter.View;
using ZENDARO.PowerMeterGui.Presenter;
using ZENDARO.SysServices;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;
using EasyTestTool = ZENDARO.Gui.Presenter.EasyTestTool;
using VIPApplication = ZENDARO.Gui.Presenter.VIP.VIPApplication;

namespace ZENDARO.VnaGui.Presenter.Factory
{
    /// <summary>
    /// Holds the collaborators and the cached presenter between calls. It is reached through
    /// Instance. After a Dispose, the same factory can build a fresh presenter tree.
    /// </summary>
    public class PresenterFactory : IDisposable
    {
        /// <summary>
        /// Created on first access of Instance and then reused for the life of the process.
        /// </summary>
        private static PresenterFactory _instance;
        /// <summary>
        /// Read once in the constructor and used by all validator builders. The power-meter binders
        /// fetch a separate collection from ParameterFactory when they construct their presenters.
        /// </summary>
        private readonly IParameterCollection _paramColl;
        /// <summary>
        /// Shared by the channel, trace and marker presenters of every binding. CWFreqValidator is
        /// replaced on each VVM binding, and its Max is adjusted by
        /// SystemConfigurableMaxSystemFreqChanged.
        /// </summary>
        private readonly Validators _validators;
        /// <summary>
        /// App-side channels, indexed by the integer value of a channel number. Set by
        /// WithAppAccess.
        /// </summary>
        private ZENDARO.Core.Channels.IChannelCollection _appChannels;
        /// <summary>
        /// Display-control channels taken from _dc in WithDisplayControl. The VNA binder indexes
        /// them per channel and resets them.
        /// </summary>
        private IDisplayChannelCollection _dcChannels;
        private IDisplayControlView _dc;
        private ISystemServices _systemServices;
        private ZENDARO.Core.ISystemControl _appSystemControl;
        private IViewController _viewController;
        /// <summary>
        /// Null until Build or BuildPresenter runs. Dispose sets it back to null, so the next Build
        /// constructs a new tree instead of returning the cached one.
        /// </summary>
        private Presenter _presenter;
        /// <summary>
        /// Both view fields are refreshed by UpdateView at the start of every
        /// BuildPresenter(ISystemView) and are read by all Bind... methods.
        /// </summary>
        private ZENDARO.Core.View.IChannelCollection _viewChannels;
        private IISystemControl _viewSysControl;
        private IVipManager _vipManager;

        /// <summary>
        /// Validators are built before the event is hooked, so the handler never sees a null
        /// _validators. The subscription is to a static notifier and is made once, because the
        /// constructor runs only once through Instance.
        /// </summary>
        internal PresenterFactory()
        {
            _paramColl = ParameterFactory.GetParameters();
            _validators = BuildValidators();
            ConfigurableNotification.Instance.MaxSystemFreqChanged += SystemConfigurableMaxSystemFreqChanged; 
        }

        /// <summary>
        /// Handles the MaxSystemFreqChanged event of the SystemConfigurable control.
        /// This event occurs when system option changes are finalized by the options layer. 
        /// We now know for sure what the max frequency is for this configuration 
        /// (e.g. 6.5 GHz, 9.5 GHz, etc.). Knowing this, we can adjust the validation
        /// spec max value for this configuration.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SystemConfigurableMaxSystemFreqChanged(object sender, EventArgs e)
        {
            // CWFreqValidator stays null until the first VVM binding creates it. Until then, a
            // change of max frequency is ignored here.
            if (_validators != null && _validators.CWFreqValidator != null)
            {
                // Changes the spec in place. The VVM Frequency presenter holds this same validator
                // instance, so it picks up the new limit without being rebuilt.
                _validators.CWFreqValidator.ValidationSpec.Max = SystemConfigurable.MaxSystemFreq;
            }
        }

        /// <summary>
        /// The With... setters only store references and return the factory for chaining. Calling
        /// one after Build has no effect on the cached presenter.
        /// </summary>
        public PresenterFactory WithViewController(IViewController viewController)
        {
            _viewController = viewController;
            return this;
        }

        /// <summary>
        /// systemControl must be non-null, because its ChannelCollection is read at once. That
        /// collection is what the binders index by channel number.
        /// </summary>
        public PresenterFactory WithAppAccess(ZENDARO.Core.ISystemControl systemControl)
        {
            _appSystemControl = systemControl;
            _appChannels = systemControl.ChannelCollection;
            return this;
        }

        public PresenterFactory WithSystemServices(ISystemServices systemServices)
        {
            _systemServices = systemServices;
            return this;
        }

        /// <summary>
        /// displayControlView must be non-null for the same reason. Its channel collection feeds
        /// both the system-control presenter and the VNA binder.
        /// </summary>
        public PresenterFactory WithDisplayControl(IDisplayControlView displayControlView)
        {
            _dc = displayControlView;
            _dcChannels = _dc.ChannelCollection;
            return this;
        }
        /// <summary>
        /// Only BindVIPApplication uses this manager, so it must be set before a VIP channel is
        /// bound.
        /// </summary>
        public PresenterFactory WithVIPManager(IVipManager vipManager)
        {
            _vipManager = vipManager;
            return this;
        }

        public static PresenterFactory Instance
        {
            get
            {
                // Lazy creation: the first caller constructs the factory, which also builds
                // validators and hooks the frequency event.
                return _instance ?? (_instance = new PresenterFactory());
            }
        }

        public Presenter Build()
        {
            // Returns the cached tree when one exists. Otherwise it builds a tree from the current
            // view of the ViewController singleton.
            return _presenter ?? (_presenter = BuildPresenter());
        }

        public Presenter Build(Action<bool> setValidationEnabledDelegate)
        {
            // When a presenter is already cached, the delegate passed here is ignored and never
            // stored.
            return _presenter ?? (_presenter = BuildPresenter(setValidationEnabledDelegate));
        }

        private Presenter BuildPresenter(Action<bool> setValidationEnabledDelegate)
        {
            // Must be stored before building, because the system-control initializer copies
            // SetValidateEnabledDelegate into SetValidateEnabled.
            SetValidateEnabledDelegate = setValidationEnabledDelegate;

            return BuildPresenter();
        }

        /// <summary>
        /// Unlike Build, this method does not consult the cache. Each call builds a new tree and
        /// overwrites _presenter. UpdateView must run first, because every line below reads
        /// _viewSysControl and _viewChannels.
        /// </summary>
        public Presenter BuildPresenter(ISystemView systemView)
        {
            UpdateView(systemView);

            // The lambdas call the system control only when invoked, so the File and EasyTestTool
            // presenters can hold or resume every channel later, around their own operations.
            Action holdChannels = () => _appSystemControl.HoldAllChannels();
            Action resumeChannels = () => _appSystemControl.ResumeAllChannels();
            
            // The VNA is treated as available only when the configured instrument is Sonic or
            // SonicUSB. Any other instrument name yields false.
            var isVnaAvailable = SystemConfigurable.InstrumentName == InstrumentEnum.Sonic
                                         || SystemConfigurable.InstrumentName == InstrumentEnum.SonicUSB;

            // Build system control and its cronies...
            var systemControl = new SystemControl(_viewSysControl, _systemServices, _appSystemControl, _dcChannels, isVnaAvailable)
                {
                    SystemLog = new SystemLog(_viewSysControl.SystemLog, _systemServices.SystemLog, _systemServices.USBVna),
                    GPS = new GPSPresenter((IPresenterGPS)_viewSysControl.GPSView, _systemServices.GpsMonitor),
                    Battery = new Battery(_viewSysControl.BatteryStatus, _systemServices.BatteryExtPwrMonitor),
                    Debug = new Debug((IPresenterDebug)_viewSysControl.Debug, _systemServices.BatteryExtPwrMonitor,_systemServices.Debug) 
                        { 
                            SystemConfig = 
                                new SystemConfig(_viewSysControl.Debug.SystemConfig, _systemServices.SystemLog, _viewSysControl.SystemLog), 
                                SelfTest = 
                                    new SelfTest(_viewSysControl.Debug.SelfTest, _systemServices.SelfTest, _appSystemControl, _systemServices)
                        },
                    File = new File(_viewSysControl.File, _systemServices.SaveRecallHandler, holdChannels, resumeChannels, _systemServices) 
                        { 
                            SystemControlView = _viewSysControl 
                        },
                    EasyTestTool = new EasyTestTool((IPresenterEasyTestTool)_viewSysControl.EasyTestTool, _viewSysControl.File, _viewSysControl.SystemLog , holdChannels, resumeChannels, _systemServices.HidController) { SystemLog = _viewSysControl.SystemLog, SCPIService = _systemServices.SCPIService},
                    NetworkConnecticity = new NetworkConnectivity(_viewSysControl.NetworkConnectivity, _systemServices.Ethernet),
                    SetValidateEnabled = SetValidateEnabledDelegate,
                    ViewController = _viewController
                };


            // Copies the model number, serial number and GPS view into the screen-capture setup,
            // so captures can carry that information.
            _viewSysControl.File.ScreenCaptureSetup.ModelString = _viewSysControl.SystemLog.ModelNumberProperty;
            _viewSysControl.File.ScreenCaptureSetup.SerialNumber =
                _viewSysControl.SystemLog.ExternalSerialNumberProperty.ToString();
            _viewSysControl.File.ScreenCaptureSetup.GPSInfo = _viewSysControl.GPSView;

            // Order matters: the presenter first initialises from the app, then pushes that state
            // to the display control, and only then starts listening for app events.
            systemControl.InitApp();
            systemControl.UpdateDCwithApp();
            systemControl.SubscribeAppEvents();

            // We have to build the presenter here, because this is the first pass
            // through the channel selection process.
            _presenter = new Presenter {SystemControl = systemControl};


            // Build Channel Collection...
            var chanColl = new ChannelCollection(_viewChannels, _appChannels, _dcChannels, _validators.ChannelNumberValidator,
                                                 _validators.ActiveChannelNumberValidator,_viewSysControl);

            // Each channel's number doubles as a zero-based position in the view's Channels
            // sequence, through ElementAt.
            foreach (Channel channel in chanColl)
            {
                // The view's choice of application decides the binding. The binder then forces the
                // app channel to the matching ApplicationEnum.
                var appType = _viewChannels.Channels.ElementAt((int)channel.ChannelNumber).ApplicationCollection.ActiveApplicationType;
                switch (appType)
                {
                    case CoreGuiEnum.ApplicationEnum.TransmissionReflection:
                    case CoreGuiEnum.ApplicationEnum.TRClassic:
                    case CoreGuiEnum.ApplicationEnum.Vna:
                        // The second argument is true for TransmissionReflection and TRClassic and
                        // false for Vna. For example, a TRClassic channel is bound with isCAMode =
                        // true.
                        BindVnaApplication(channel, appType != CoreGuiEnum.ApplicationEnum.Vna);
                        // Reads the view's currently active channel, not the channel in this loop
                        // iteration. When that application is not an IVnaView, VnaView becomes
                        // null.
                        systemControl.VnaView = _viewChannels.ActiveChannel.ApplicationCollection.ActiveApplication as IVnaView;
                        break;
                    case CoreGuiEnum.ApplicationEnum.PowerMeter:
                        BindPowerMeterApplication(channel);
                        break;
                    case CoreGuiEnum.ApplicationEnum.HiAccuracyPM:
                        BindHiAccuracyPowerMeterApplication(channel);
                        break;
                    case CoreGuiEnum.ApplicationEnum.VVM:
                        BindVVMApplication(channel);
                        break;
                    case CoreGuiEnum.ApplicationEnum.VIP:
                        BindVIPApplication(channel);
                        break;
                    // Any other application type leaves the channel without an Active presenter.
                    default:
                        break;
                }                
            }

            // The Bind... methods above read _presenter.SystemControl, which is why _presenter was
            // assigned before the loop. ChannelCollection is filled in only after all channels are
            // bound.
            _presenter.ChannelCollection = chanColl;
            // Only the channel that is active at build time is watched. Dispose removes the
            // handler from whichever channel is active when Dispose runs.
            _viewChannels.ActiveChannel.ApplicationCollection.ActiveApplicationChangedEvent += ApplicationCollectionActiveApplicationChangedEvent;
            return _presenter;
        }

        /// <summary>
        /// Keeps SystemControl.VnaView in step with the active application. It becomes null
        /// whenever the new application is not an IVnaView.
        /// </summary>
        private void ApplicationCollectionActiveApplicationChangedEvent(object sender, EventArgs e)
        {
            _presenter.SystemControl.VnaView =  _viewChannels.ActiveChannel.ApplicationCollection.ActiveApplication as IVnaView;
        }

        internal Presenter BuildPresenter()
        {
            // Takes the view from the ViewController singleton. The _viewController field is
            // handed only to the system-control presenter.
            return BuildPresenter(ViewController.GetController().CurrentView);
        }

        /// <summary>
        /// These public rebind methods let a channel switch applications after the initial build.
        /// They return false and do nothing before Build has run. Otherwise they dispose the
        /// channel's current presenter and bind a new one in its place. chanIndex is passed to the
        /// ChannelCollection indexer unchanged.
        /// </summary>
        public bool BindPowerMeterApplication(int chanIndex)
        {
            if (_presenter != null)
            {
                var chan = _presenter.ChannelCollection[chanIndex];
                if (chan.Active != null)
                {
                    chan.Active.Dispose();
                }
                BindPowerMeterApplication(chan);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same rebind pattern as the other rebind methods. isCAMode is forwarded so that the
        /// trace, amplitude, distance and RF-cal presenters build in their corresponding mode.
        /// </summary>
        public bool BindVnaApplication(int chanIndex, bool isCAMode)
        {
            if (_presenter != null)
            {
                var chan = _presenter.ChannelCollection[chanIndex];
                if (chan.Active != null)
                {
                    chan.Active.Dispose();
                }
                BindVnaApplication(chan,isCAMode);
                return true;
            }

            return false;
        }

        public bool BindHiAccuracyPowerMeterApplication(int chanIndex)
        {
            if (_presenter != null)
            {
                var chan = _presenter.ChannelCollection[chanIndex];
                if (chan.Active != null)
                {
                    chan.Active.Dispose();
                }
                BindHiAccuracyPowerMeterApplication(chan);
                return true;
            }

            return false;
        }
        public bool BindVVMApplication(int chanIndex)
        {
            if (_presenter != null)
            {
                var chan = _presenter.ChannelCollection[chanIndex];
                if (chan.Active != null)
                {
                    chan.Active.Dispose();
                }
                BindVVMApplication(chan);
                return true;
            }

            return false;
        }

        public bool BindVIPApplication(int chanIndex)
        {
            if (_presenter != null)
            {
                var chan = _presenter.ChannelCollection[chanIndex];
                if (chan.Active != null)
                {
                    chan.Active.Dispose();
                }
                BindVIPApplication(chan);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Builds validators for every measurement mode, not just forward average power as the
        /// ordinary power meter does. The view for the channel is used as both view arguments of
        /// the presenter.
        /// </summary>
        internal void BindHiAccuracyPowerMeterApplication(Channel chan)
        {
            var hiPMValidators = BuildHiPMValidators();

            IPresenterPowerMeter appView = _viewChannels.Channels.Select(chan.ChannelNumber).ApplicationCollection.ActiveApplication as IPresenterPowerMeter;

            var hiAppChan = _appChannels[(int)chan.ChannelNumber];

            // The application type is switched only when the active app is not already a
            // HiAccuracyPM measurement, so an existing application object and its state are kept.
            if (!(hiAppChan.ActiveApplication is IPowerMeasurement) || ((hiAppChan.ActiveApplication as IPowerMeasurement).ApplicationType != ApplicationEnum.HiAccuracyPM))
            {
                hiAppChan.ActiveApplicationType = ApplicationEnum.HiAccuracyPM;
            }
            IPowerMeasurement app = hiAppChan.ActiveApplication as IPowerMeasurement;

            var hiAppPowerMeter = new PowerMeterApplication(appView, appView, app, _dc, ParameterFactory.GetParameters(), hiPMValidators.AmplitudeValidator, hiPMValidators.LimitValidator);

            hiAppPowerMeter.SystemControl = _viewSysControl;

            // The presenter is attached to the channel before initialisation runs. The sequence
            // is: app, presenter init, display sync, then event subscription.
            chan.Active = hiAppPowerMeter;
            app.InitApplication();
            hiAppPowerMeter.InitApp();
            hiAppPowerMeter.UpdateDCwithApp();
            hiAppPowerMeter.SubscribeAppEvents();

            ((IPowerMeterEventHandler)_dc).ShowMeter(this, EventArgs.Empty);
        }

        /// <summary>
        /// The single-mode counterpart of BindHiAccuracyPowerMeterApplication. Its presenter
        /// validates only FwdAveragePower, because BuildPMValidators fills only that key.
        /// </summary>
        internal void BindPowerMeterApplication(Channel chan)
        {
            var validators = BuildPMValidators();

            IPresenterPowerMeter appView = _viewChannels.Channels.Select(chan.ChannelNumber).ApplicationCollection.ActiveApplication as IPresenterPowerMeter;

            var appChan = _appChannels[(int)chan.ChannelNumber];
           
            if (!(appChan.ActiveApplication is IPowerMeasurement) || (appChan.ActiveApplication as IPowerMeasurement).ApplicationType != ApplicationEnum.PowerMeter)
            {
                appChan.ActiveApplicationType = ApplicationEnum.PowerMeter;
            }

            IPowerMeasurement app = appChan.ActiveApplication as IPowerMeasurement;
                
            var appPowerMeter =  new PowerMeterApplication(appView, appView, app, _dc, ParameterFactory.GetParameters(), validators.AmplitudeValidator, validators.LimitValidator);

            appPowerMeter.SystemControl = _viewSysControl;

            chan.Active = appPowerMeter;
            app.InitApplication();
            appPowerMeter.InitApp();
            appPowerMeter.UpdateDCwithApp();
            appPowerMeter.SubscribeAppEvents();

            ((IPowerMeterEventHandler)_dc).ShowMeter(this, EventArgs.Empty);
            // Gives the debug presenter direct access to the power measurement app. This needs
            // _presenter to be set, which BuildPresenter guarantees before binding channels.
            _presenter.SystemControl.Debug.PowerMeasApp = app;
        }

        internal void BindVnaApplication(Channel chan, bool isCAMode)
        {
            // The time-domain option decides whether each trace gets a TDTraceSetup. It is also
            // passed to the Distance presenter.
            var isOptionE5092Supported = SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomainOption);
            var isVnaAvailable = SystemConfigurable.InstrumentName == InstrumentEnum.Sonic || SystemConfigurable.InstrumentName == InstrumentEnum.SonicUSB;

            // The channel's display entry is captured first, and then all display channels are
            // reset to their default state before the new presenters write to them.
            var chanDC = _dcChannels[(int)chan.ChannelNumber];
            _dcChannels.ResetDefaultState();

            var appView =
                    _viewChannels.Channels.Select((int)chan.ChannelNumber).ApplicationCollection.ActiveApplication as
                    IIVnaView;

            var appChannel = _appChannels[(int)chan.ChannelNumber];
            // The app channel is always set to VnaTR, whichever of the three VNA-like view types
            // was chosen, and without first checking the current type.
            appChannel.ActiveApplicationType = ApplicationEnum.VnaTR;

            var app = appChannel.ActiveApplication as IVnaApplication;
            // True only when the view application is TRClassic. It is passed to the amplitude and
            // limit-line linkers of every trace.
            var isVNASweepCompleted = _viewChannels.Channels.Select((int)chan.ChannelNumber).ApplicationCollection.ActiveApplicationType == CoreGuiEnum.ApplicationEnum.TRClassic;
            // If either side is not of the expected interface type, the method returns without
            // building anything and chan.Active is not set here.
            if (app == null || appView == null)
            {
                return;
            }

            // The app's Commit method, shared as the commit callback by nearly every sub-presenter
            // built below.
            Action updateDCWithAppDelegate = app.Commit;
            Action holdChannel = () => appChannel.ActiveApplication.HoldSweep();
            Action resumeChannel = () => appChannel.ActiveApplication.ResumeSweep();

            // Label manager across all sweep domains. TimeResponseLabels is pre-filled with one
            // empty label per live trace, so lookups by trace number find a key. Add throws if two
            // traces report the same number.
            var traceLabelManager = new TraceLabelManager(EnumExtension.GetAllItems<SweepDomainEnum>())
            {
                TimeResponseLabels = new Dictionary<TraceEnum, string>(appView.LiveTraces.Traces.Count())
            };

            foreach (ZENDARO.VnaGui.View.ITrace t in appView.LiveTraces.Traces)
            {
                traceLabelManager.TimeResponseLabels.Add(t.TraceNumber,string.Empty);
            }


            var vnaClient = new VnaApplication(appView, app, updateDCWithAppDelegate, _systemServices, isVnaAvailable)
                {
                    Frequency = new Frequency(appView.Frequency, app.LinearFrequencySweep, traceLabelManager, updateDCWithAppDelegate),
                    Distance = new Distance((ITimeDomainViewForPresenter)appView.Distance, app.TimeDomainSetup, traceLabelManager, app.LineMediaSetup, _systemServices.SystemUnit, updateDCWithAppDelegate, isOptionE5092Supported, appView.LiveTraces, isCAMode)
                    {
                        FrequencyApp = app.LinearFrequencySweep,
                        FrequencyView = appView.Frequency,
                        SweepView = appView.Sweep,
                        CalibratorApp = app.RFCalibrator
                    },
                    Sweep = new Sweep((ISweepPresenter)appView.Sweep, app.LinearFrequencySweep, app.Hold, app.LinearFrequencySweep.SweepConfig, app.Averaging,
                                  chanDC.LiveTrace, updateDCWithAppDelegate, new Action(app.RestartSweep)),
                    Sweep2 = new Sweep2((ISweepControl)appView.Sweep, app.LinearFrequencySweep.SweepConfig, updateDCWithAppDelegate), 
                    RFCal = new RFCal((IIRFCal)appView.RFCal,app.RFCalibrator, app.InstaCal, appView.Distance, traceLabelManager, updateDCWithAppDelegate, isCAMode, isVnaAvailable, _viewSysControl.SystemLog),
                    VnaDiagnostics = new VnaDiagnostics(appView.Diagnostics, app.Diagnostics, app.LinearFrequencySweep.SweepConfig, appView.RFCal, updateDCWithAppDelegate),
                    SystemControl = _viewSysControl
                };

            // Trace presenters share the trace-number validators and mode flags with the rest of
            // the VNA presenter. The label manager is pointed back at them.
            var livetrace = new TraceCollection(appView.LiveTraces, app.TraceCollection, chanDC.LiveTrace, _validators.TraceNumberValidator,
                                                _validators.ActiveTraceNumberValidator, updateDCWithAppDelegate, isCAMode, isVnaAvailable);

            vnaClient.LiveTrace = livetrace;
            traceLabelManager.PresenterTraces = livetrace;

            // For each presenter trace, the matching view trace is selected by trace number, and
            // the app and display traces are taken at the integer index of that trace number.
            foreach (Trace t1 in vnaClient.LiveTrace)
            {
                var vTrace = appView.LiveTraces.Traces.Select(t1.TraceNumber);
                var aTrace = app.TraceCollection[(int)t1.TraceNumber];
                var dTrace = chanDC.LiveTrace[(int)t1.TraceNumber];

                t1.Amplitudes = new AmplitudeCollection(vTrace.AmplitudeCollection, aTrace, dTrace.Scaling, 
                   updateDCWithAppDelegate, isCAMode, isVnaAvailable, isVNASweepCompleted) {ParentTrace = vnaClient.LiveTrace[(int) t1.TraceNumber]};

                // The last argument is true when the view trace is not in the Frequency sweep
                // domain.
                t1.MarkersControl = new MarkerCollectionControl(vTrace.FreqMarkers, vTrace.DTFMarkers, aTrace.MarkerCollection, dTrace.MarkerCollection, 
                                                                _validators.ActiveMarkerNumberValidator, vTrace.SweepDomain != SweepDomainEnum.Frequency);
                
                t1.LimitLines = new LimitLineLinker(vTrace.LimitLineController, aTrace.LimitLineMediator, aTrace,
                                                    dTrace.LimitLineController, isVNASweepCompleted);

                // Without the time-domain option, TDTraceSetup stays unset on every trace.
                if (isOptionE5092Supported)
                {
                    t1.TDTraceSetup = new TDTraceSetup(vTrace.TimeDomainTraceSetup, aTrace.TimeDomainTrace, updateDCWithAppDelegate,
                                                       traceLabelManager, vTrace.TraceNumber);
                }
                t1.Parent = vnaClient.LiveTrace;
                t1.TraceLabelManager = traceLabelManager;
                t1.Amplitudes.AppExternalSensor = _systemServices.ExtSensor;
            }
            // InstaCal verification, power calibration, reference plane and USB VNA presenters are
            // optional. Each is created only when both its view and its app part exist, and is
            // otherwise left unset.
            var fPresenter = appView.InstaCalVerification;
            var vPresenter = app.InstaCal;
            
            if (fPresenter!=null && vPresenter!=null)
            {
                vnaClient.InstaCalVerification = new InstaCalVerification(fPresenter, vPresenter, holdChannel,resumeChannel);
            }

            var pwrCalView = appView.Diagnostics.PowerCal;
            var pwrCalApp = app.PowerLevelCalibrator;

            if (pwrCalView != null && pwrCalApp != null)
            {
                // The view is cast with as, so a power-cal view that is not IPowerCalExtended
                // reaches the presenter as null.
                vnaClient.PowerCal = new PowerCalPresenter(pwrCalView as IPowerCalExtended, pwrCalApp, appView,
                    updateDCWithAppDelegate);
            }


            if (appView.ReferencePlane != null && app.RefPlane != null)
            {
                // Reuses the Distance presenter built above and also hands over the app's trace
                // collection.
                vnaClient.ReferencePlane = new ReferencePlane((IPresenterReferencePlane)appView.ReferencePlane, app.RefPlane, vnaClient.Distance, updateDCWithAppDelegate) { AppTraces = app.TraceCollection};

            }
            if (_systemServices.USBVna != null && appView.UsbVnaDevice != null)
            {
                vnaClient.USBVnaLinker = new USBVnaLinker((IIUsbVnaDeviceView)appView.UsbVnaDevice,
                                                          app.LinearFrequencySweep,
                                                          new Action(app.RestartSweep),
                                                          updateDCWithAppDelegate,
                                                          _systemServices.USBVna,
                                                          _viewSysControl.File.ScreenCaptureSetup);
            }

            // Set before initialisation, which follows in this order: app init, presenter init, a
            // commit to the app, display sync, then event subscription.
            chan.Active=vnaClient;

            app.InitApplication();
            vnaClient.InitApp();
            updateDCWithAppDelegate();

            vnaClient.UpdateDCwithApp();
            vnaClient.SubscribeAppEvents();

            ((IPowerMeterEventHandler)_dc).HideMeter(this, EventArgs.Empty);
            // The debug presenter receives the OSL characterisation only when the app has
            // InstaCal.
            if (app.InstaCal != null)
            {
                _presenter.SystemControl.Debug.OSLCharacApp = app.InstaCal.Characterization;
            }
        }


        /// <summary>
        /// Binds the vector-voltmeter presenter. It uses the same IVnaApplication interface as the
        /// VNA binder but sets the VVM application type. Its Sweep gets no display trace, and its
        /// RFCal gets no distance view.
        /// </summary>
        internal void BindVVMApplication(Channel chan)
        {
            // The constant true fills the RFCal argument slot that BindVnaApplication fills with
            // isCAMode.
            var showSmithChart = true;    // fixed state for VVM
            var showRFCal = SystemConfigurable.InstrumentName == InstrumentEnum.Sonic || SystemConfigurable.InstrumentName == InstrumentEnum.SonicUSB;

            var appView =
                    _viewChannels.Channels.Select((int)chan.ChannelNumber).ApplicationCollection.ActiveApplication as
                    IVVMViewPresenter;

            var appChannel = _appChannels[(int)chan.ChannelNumber];
            appChannel.ActiveApplicationType = ApplicationEnum.VVM;

            var app = appChannel.ActiveApplication as IVnaApplication;

            if (app == null || appView == null)
            {
                return;
            }

            var traceLabelManager = new VVMTraceLabelManager();

            Action updateDCWithAppDelegate = app.Commit;
            
            // Each VVM binding replaces the shared CW-frequency validator. The new one has a range
            // of MinSystemFreq to MaxSystemFreq and the minimum step of the FreqSpan parameter.
            // Later max-frequency changes update this instance.
            var measConfigFreqSpan = ParameterFactory.GetParameters().GetDouble("FreqSpan");
            var measConfigFreqSpanValidatorSpec =new ValidationSpec<double>(SystemConfigurable.MinSystemFreq, SystemConfigurable.MaxSystemFreq, measConfigFreqSpan.MinStep);
            _validators.CWFreqValidator = new RangeAndPrecisionValidator<double>(measConfigFreqSpanValidatorSpec);

            var vvmClient = new VVMApplication(appView, app, _systemServices, updateDCWithAppDelegate)
            {
                Frequency = new ZENDARO.Gui.Presenter.VVM.Frequency(appView.Frequency, app.LinearFrequencySweep, updateDCWithAppDelegate, _validators.CWFreqValidator),
                Measurement = new ZENDARO.Gui.Presenter.VVM.Measurement((ZENDARO.Vna.View.VVM.IMeasurementPresenter)appView.Measurement, app.LinearFrequencySweep, app.TraceCollection, updateDCWithAppDelegate, traceLabelManager),
                RFCal = new RFCal((IIRFCal)appView.RFCal, app.RFCalibrator, app.InstaCal, null, traceLabelManager, updateDCWithAppDelegate, showSmithChart, showRFCal, _viewSysControl.SystemLog),
                Sweep = new Sweep((ISweepPresenter)appView.Sweep, app.LinearFrequencySweep, app.Hold, app.LinearFrequencySweep.SweepConfig, app.Averaging,
                                  null, updateDCWithAppDelegate, new Action(app.RestartSweep)),
                Sweep2 = new Sweep2((ISweepControl)appView.Sweep, app.LinearFrequencySweep.SweepConfig, updateDCWithAppDelegate),
                Amplitude = new ZENDARO.Gui.Presenter.VVM.Amplitude(appView.Amplitude, app)
            };

            // These links need the Measurement presenter, so they can only be made after the
            // object initializer has run.
            traceLabelManager.MeasurementPresenter = vvmClient.Measurement;
            vvmClient.Amplitude.Measurement = vvmClient.Measurement;

            // Unlike the VNA binder, there is no UpdateDCwithApp step here. The commit delegate
            // runs after init, and then events are subscribed.
            chan.Active = vvmClient;

            app.InitApplication();
            vvmClient.InitApp();
            updateDCWithAppDelegate();

            vvmClient.SubscribeAppEvents();

            ((IPowerMeterEventHandler)_dc).HideMeter(this, EventArgs.Empty);
        }

        /// <summary>
        /// Binds the VIP presenter with the manager from WithVIPManager. Unlike the other binders,
        /// it does not call InitApplication on the app.
        /// </summary>
        internal void BindVIPApplication(Channel chan)
        {
            IVIPPresenterView appView =
                    _viewChannels.Channels.Select((int)chan.ChannelNumber).ApplicationCollection.ActiveApplication as
                    IVIPPresenterView;

            var appChannel = _appChannels[(int)chan.ChannelNumber];
            appChannel.ActiveApplicationType = ApplicationEnum.VIP;
            var app = appChannel.ActiveApplication as IVIPApplication;
            // Returns without binding when the view or the app does not implement the VIP
            // interfaces.
            if (app == null || appView == null)
            {
                return;
            }
           
            var vipPresenter = new ZENDARO.Gui.Presenter.VIP.VIPApplication(appView, app,_vipManager,_systemServices)
                {
                    Measurement = new ZENDARO.Gui.Presenter.VIP.Measurement((ZENDARO.VIP.View.IMeasurementPresenter)appView.Measurement, app, appView,_vipManager),
                    Setup = new ZENDARO.Gui.Presenter.VIP.Setup((ISetupPresenter)appView.Setup,_vipManager.Setup,_vipManager)
                };
            chan.Active = vipPresenter;
            vipPresenter.InitApp();
            vipPresenter.SubscribeAppEvents();
            ((IPowerMeterEventHandler)_dc).HideMeter(this, EventArgs.Empty);
        }

        private void UpdateView(ISystemView systemView)
        {
            _viewChannels = systemView.ChannelCollection;
            // Cast with as, so a system view whose control is not IISystemControl leaves
            // _viewSysControl null, and building then fails on its first use.
            _viewSysControl = systemView.SystemControl as IISystemControl;
        }

        /// <summary>
        /// Builds the shared integer validators from the Active... parameters. Channel and trace
        /// numbers each get two validators with identical specs.
        /// </summary>
        private Validators BuildValidators()
        {
            var validators = new Validators();
            IParameter<int> ActiveChannelNumberParameter = _paramColl.GetInt("ActiveChannelNumber");
            IParameter<int> ActiveTraceNumberParameter = _paramColl.GetInt("ActiveTraceNumber");
            IParameter<int> ActiveMarkerNumberParameter = _paramColl.GetInt("ActiveMarkerNumber");

            validators.ChannelNumberValidator = BuildIntRangeValidator(ActiveChannelNumberParameter.Min, ActiveChannelNumberParameter.Max, ActiveChannelNumberParameter.DefaultVal);
            validators.ActiveChannelNumberValidator = BuildIntRangeValidator(ActiveChannelNumberParameter.Min, ActiveChannelNumberParameter.Max, ActiveChannelNumberParameter.DefaultVal);
            validators.TraceNumberValidator = BuildIntRangeValidator(ActiveTraceNumberParameter.Min, ActiveTraceNumberParameter.Max, ActiveTraceNumberParameter.DefaultVal);
            validators.ActiveTraceNumberValidator = BuildIntRangeValidator(ActiveTraceNumberParameter.Min, ActiveTraceNumberParameter.Max, ActiveTraceNumberParameter.DefaultVal);
            // The marker lower bound is the parameter's Min plus one. For example, Min 0 and Max 6
            // give an accepted range of 1 to 6.
            validators.ActiveMarkerNumberValidator = BuildIntRangeValidator(ActiveMarkerNumberParameter.Min + 1, ActiveMarkerNumberParameter.Max, ActiveMarkerNumberParameter.DefaultVal);
            
            return validators;
        }

        /// <summary>
        /// Only the FwdAveragePower mode gets entries. A lookup for any other mode finds no key in
        /// either dictionary.
        /// </summary>
        private PMValidators BuildPMValidators()
        {
            var amplitudeValidators = new Dictionary<MeasurementModeEnum, IAmplitudeValidator>();
            var limitValidators = new Dictionary<MeasurementModeEnum, IValidator<float>>();

            var ampValSpecTop = new SweepValidationSpec<float>(_paramColl.GetFloat("PM_AbsolutePowerTop").Min, _paramColl.GetFloat("PM_AbsolutePowerTop").Max, _paramColl.GetFloat("PM_AbsolutePowerTop").MinStep);
            var ampValSpecBot = new SweepValidationSpec<float>(_paramColl.GetFloat("PM_AbsolutePowerBottom").Min, _paramColl.GetFloat("PM_AbsolutePowerBottom").Max, _paramColl.GetFloat("PM_AbsolutePowerBottom").MinStep);
            // The third constructor argument, 1, is also what the high-accuracy builder passes for
            // the PM_AbsolutePower modes.
            amplitudeValidators.Add(MeasurementModeEnum.FwdAveragePower, new AmplitudeValidator(ampValSpecTop, ampValSpecBot,1));

            var limValSpec = new ValidationSpec<float>(_paramColl.GetFloat("PM_AbsolutePowerUpperLimit").Min,_paramColl.GetFloat("PM_AbsolutePowerUpperLimit").Max,_paramColl.GetFloat("PM_AbsolutePowerUpperLimit").MinStep);
            limitValidators.Add(MeasurementModeEnum.FwdAveragePower, new RangeAndPrecisionValidator<float>(limValSpec));

            return new PMValidators{AmplitudeValidator = amplitudeValidators,LimitValidator = limitValidators};
        }

        /// <summary>
        /// Builds one amplitude validator and one limit validator for every MeasurementModeEnum
        /// value. Each mode maps to a parameter-name prefix whose Top, Bottom and UpperLimit
        /// entries supply min, max and step.
        /// </summary>
        private PMValidators BuildHiPMValidators()
        {
            var amplitudeValidators = new Dictionary<MeasurementModeEnum, IAmplitudeValidator>();
            var limitValidators = new Dictionary<MeasurementModeEnum, IValidator<float>>();

            foreach (var item in EnumExtension.GetAllItems<Core.Interfaces.Common.Constants.MeasurementModeEnum>())
            {
                // Modes not named in the switch keep the PM_AbsolutePower prefix. For example,
                // VSWR reads PM_VSWRTop, PM_VSWRBottom and PM_VSWRUpperLimit.
                var prefix = "PM_AbsolutePower";

                switch (item)
                {
                    case MeasurementModeEnum.ReturnLoss:
                    case MeasurementModeEnum.CrestFactor:
                        prefix = "PM_Power";
                        break;
                    case MeasurementModeEnum.VSWR:
                        prefix = "PM_VSWR";
                        break;
                    case MeasurementModeEnum.CCDF:
                        prefix = "PM_CCDF";
                        break;
                    case MeasurementModeEnum.ReflectionCoeff:
                        prefix = "PM_ReflectCoeff";
                        break;
                }

                var ampValSpecTop = new SweepValidationSpec<float>(_paramColl.GetFloat(prefix + "Top").Min, _paramColl.GetFloat(prefix + "Top").Max, _paramColl.GetFloat(prefix + "Top").MinStep);
                var ampValSpecBot = new SweepValidationSpec<float>(_paramColl.GetFloat(prefix + "Bottom").Min, _paramColl.GetFloat(prefix + "Bottom").Max, _paramColl.GetFloat(prefix + "Bottom").MinStep);
                // Only the PM_AbsolutePower modes get the extra 1f argument. The other prefixes
                // use the two-spec constructor.
                amplitudeValidators.Add(item, prefix == "PM_AbsolutePower"
                                                  ? new AmplitudeValidator(ampValSpecTop, ampValSpecBot, 1f)
                                                  : new AmplitudeValidator(ampValSpecTop, ampValSpecBot));

                var limValSpec = new ValidationSpec<float>(_paramColl.GetFloat(prefix + "UpperLimit").Min,
                                                           _paramColl.GetFloat(prefix + "UpperLimit").Max,
                                                           _paramColl.GetFloat(prefix + "UpperLimit").MinStep);
                limitValidators.Add(item, new RangeAndPrecisionValidator<float>(limValSpec));
            }

            return new PMValidators { AmplitudeValidator = amplitudeValidators, LimitValidator = limitValidators };
        }
        
        private IValidator<int> BuildIntRangeValidator(int min, int max, int defaultVal)
        {
            // The range is taken from min and max, and defaultVal is attached to the spec as its
            // default value.
            var valSpec = new ValidationSpec<int>(min, max) { DefaultVal = defaultVal };
            return new RangeValidator<int>(valSpec);
        }

        /// <summary>
        /// Set through Build(Action&lt;bool&gt;) and passed to the system-control presenter as
        /// SetValidateEnabled. It is null when the plain Build is used.
        /// </summary>
        internal Action<bool> SetValidateEnabledDelegate { get; set; }

        /// <summary>
        /// Does nothing when no presenter is cached. Otherwise it disposes the system-control and
        /// channel presenters, removes the active-application handler and clears the cache. The
        /// factory itself stays usable for a later Build.
        /// </summary>
        public void Dispose()
        {
            if (_presenter != null)
            {
                _presenter.SystemControl.Dispose();
                _presenter.ChannelCollection.Dispose();
                _viewChannels.ActiveChannel.ApplicationCollection.ActiveApplicationChangedEvent -= ApplicationCollectionActiveApplicationChangedEvent;
                _presenter = null;
            }
        }

        #region Nested type: PowerMeterValidators

        /// <summary>
        /// Per-mode validators for the power-meter presenters, keyed by measurement mode.
        /// </summary>
        internal class PMValidators
        {
            public IDictionary<MeasurementModeEnum, IAmplitudeValidator> AmplitudeValidator { get; set; }

            public IDictionary<MeasurementModeEnum, IValidator<float>> LimitValidator { get; set; }
        }

        #endregion

        #region Nested type: Validators

        /// <summary>
        /// Validator set shared across the presenters built by this factory. NegativeValidator is
        /// not assigned by this factory, and CWFreqValidator stays null until a VVM channel is
        /// bound.
        /// </summary>
        internal class Validators
        {
            public IValidator<int> ChannelNumberValidator { get; set; }
            public IValidator<int> ActiveChannelNumberValidator { get; set; }
            public IValidator<int> TraceNumberValidator { get; set; }
            public IValidator<int> ActiveTraceNumberValidator { get; set; }
            public IValidator<int> ActiveMarkerNumberValidator { get; set; }
            public IValidator<double> NegativeValidator { get; set; }
            /// <summary>
            /// Replaced by each VVM binding, and its spec Max is updated in place on max-frequency
            /// change notifications.
            /// </summary>
            public IValidator<double> CWFreqValidator { get; set; }
        }

        #endregion
    }
}
