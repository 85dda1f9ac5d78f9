/*
 * Builds the hardware abstraction module, which pairs per-application channel collections with a
 * system part, and picks real or simulated factories from the simulation flag. The entry method
 * gives a builder a device name and asks it for one channel each of the VNA, power-meter and
 * high-accuracy power-meter applications. It then builds the module and links the VNA channel to
 * the high-accuracy power sensor. Channel factories are static singletons that cache channels by
 * registration name and register them in the shared application object container, where the
 * builder later finds them. Later builds resolve the module registered by the first build instead
 * of registering again.
 */
using ZENDARO.Common.Threading;
using ZENDARO.Configurable;
using ZENDARO.Core;
using ZENDARO.Core.Ham;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Ham.HiPM;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.Ham.Pwr;
using ZENDARO.Ham.Vna;
using ZENDARO.ObjectContainer;
using ZENDARO.Sys.Ham;
using Funq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TmcCommPortal;

namespace ZENDARO.Ham.Factory
{
    public class HamFactory
    {
        /// <summary>
        /// In simulation mode the fake builder returns a mock channel for HI_PM_APP and its
        /// LinkHams does nothing, so the link step has no effect there.
        /// </summary>
        public static IHardwareAbstrationModule GetHardwareAbstrationModule(string deviceName)
        {
            IHamBuilder hamBuilder;
            if (VnaConfigurable.IsSimulationMode)
                hamBuilder = FakeHamBuilder.Instance();
            else
                hamBuilder = HamBuilder.Instance();

            // WithDeviceName must come first, because every channel name built in WithApp starts
            // with the device name; a channel made earlier would be named with no device part.
            IHardwareAbstrationModule hardwareAbstrationModule = hamBuilder.WithDeviceName(deviceName)
                    .WithApp("VNA_APP", 1)
                    .WithApp("PMR_APP", 1)
                    .WithApp("HI_PM_APP", 1)
                    .Build();

            // Runs after Build and uses the same naming scheme as the channels, so the VNA sweep
            // controller and VNA control of index 0 must already be registered under that name.
            hamBuilder.LinkHams("VNA_APP", "HI_PM_APP", 1);

            return hardwareAbstrationModule;
        }
    }

    class HamBuilder : IHamBuilder
    {
        /// <summary>
        /// Shared application object container; the module, the named channel collections and the
        /// channels are all registered and resolved through it.
        /// </summary>
        private Container container;
        /// <summary>
        /// Full registration names of the VNA channels made through WithApp; RegistrateDependencies
        /// uses them to find each channel's sweep controller.
        /// </summary>
        private List<string> vnaChanNames;
        private List<string> powerMeterChanNames;
        private string _deviceName;

        protected HamBuilder()
        {
            vnaChanNames = new List<string>();
            powerMeterChanNames = new List<string>();
            container = ObjectRepository.GetAppObjectStoreContainer();
        }

        private IHardwareAbstrationModule BuildHam()
        {
            // A module already in the container is returned as is, so a second build with another
            // device name or other apps registers nothing new.
            IHardwareAbstrationModule hardwareAbstrationModule = container.TryResolve<IHardwareAbstrationModule>();
            if (hardwareAbstrationModule != null)
                return hardwareAbstrationModule;

            RegistrateDependencies();

            // Resolving runs the registered lambda, which also builds the system part through
            // SystemHamFactory.
            hardwareAbstrationModule = container.Resolve<IHardwareAbstrationModule>();
            IcTmcCommPortal commPortal = TmcCommPortalFactory.GetTmcCommPortal();
            // Waits 5 ms, then starts the portal thread only when it is not already running.
            Thread.Sleep(5);
            if (!commPortal.IsPortalStarted())
                commPortal.StartPortalThread();

            return hardwareAbstrationModule;
        }

        private void RegistrateDependencies()
        {
            var appChannels = new Dictionary<ApplicationEnum, IHamChannelCollection>();

            // Each collection wraps a factory's channel list as filled by the WithApp calls made
            // before Build, so Build must follow WithApp.
            container.Register<IHamChannelCollection>(_deviceName + "VNA_APP",
                c => new HamChannelCollection(VnaHamFactory.Instance.VnaHamChannels));
            container.Register<IHamChannelCollection>(_deviceName + "PMR_APP",
                c => new HamChannelCollection(PowerMeterHamFactory.Instance.PowerMeterHamChannels));
            container.Register<IHamChannelCollection>(_deviceName + "HI_PM_APP",
                c => new HamChannelCollection(PowerMeterHamFactory.Instance.HiPowerMeterHamChannels));

            appChannels.Add(ApplicationEnum.VnaTR, container.ResolveNamed<IHamChannelCollection>(_deviceName + "VNA_APP"));
            appChannels.Add(ApplicationEnum.PowerMeter, container.ResolveNamed<IHamChannelCollection>(_deviceName + "PMR_APP"));
            appChannels.Add(ApplicationEnum.HiAccuracyPM, container.ResolveNamed<IHamChannelCollection>(_deviceName + "HI_PM_APP"));
            // SNP is served by the same VNA_APP registration as VnaTR.
            appChannels.Add(ApplicationEnum.SNP, container.ResolveNamed<IHamChannelCollection>(_deviceName + "VNA_APP"));

            // The lambda reads _deviceName when the module is resolved, which here is right after
            // registration.
            container.Register<IHardwareAbstrationModule>(c =>
            new HardwareAbstractionModule(appChannels, SystemHamFactory.Instance.GetHamSystem(_deviceName)));

            foreach (string cname in vnaChanNames)
            {
                // Each VNA sweep controller is cast to SonicHamSweepController and given the VNA
                // channels as a list.
                var sweepController = container.ResolveNamed<ISweepController>(cname) as SonicHamSweepController;
                sweepController.ChannelCollection = container.ResolveNamed<IHamChannelCollection>(_deviceName + "VNA_APP").HamChannels.ToList();
            }

        }

        public IHardwareAbstrationModule Build()
        {
            return BuildHam();
        }

        public static IHamBuilder Instance()
        {
            return new HamBuilder();
        }
        public IHamBuilder WithApp(string appName, int numChannels)
        {
            // A zero or negative count creates no channels; the returned channels are dropped
            // because the factories keep them.
            for (int ii = 0; ii < numChannels; ii++)
                GetApplicationChannel(appName, ii);

            return this;
        }

        public IHamBuilder WithDeviceName(string deviceName)
        {
            _deviceName = deviceName;
            return this;
        }

        public void LinkHams(string hamName1, string hamName2, int numChannels)
        {
            // For each index i, the sweep controller and the VNA control named device + hamName1 +
            // suffix i both get the channel named device + hamName2 + suffix i as power sensor;
            // the controller must be an IPowerSensorController, the control's PowerCal a PowerCal
            // and the channel an IPowerSensorMeasurement, or the casts throw.
            for (int ii = 0; ii < numChannels; ii++)
            {
                ((IPowerSensorController)container.ResolveNamed<ISweepController>(_deviceName + hamName1 + MTConstants.ChannelString[ii])).PowerSensor = (IPowerSensorMeasurement)container.ResolveNamed<IHamChannel>(_deviceName + hamName2 + MTConstants.ChannelString[ii]);

                ((PowerCal)container.ResolveNamed<IVnaControl>(_deviceName + hamName1 + MTConstants.ChannelString[ii]).PowerCal).PowerSensor = (IPowerSensorMeasurement)container.ResolveNamed<IHamChannel>(_deviceName + hamName2 + MTConstants.ChannelString[ii]);
            }
        }

        public IHamChannel GetApplicationChannel(string appName, int chanIndex)
        {
            IHamChannel hamChannel = null;
            switch (appName)
            {
                // With device "D1" and index 0, the recorded name is "D1VNA_APP" followed by
                // ChannelString[0]; the factory gets the name without the suffix, plus the index,
                // and appends the suffix itself.
                case "VNA_APP":
                    hamChannel = VnaHamFactory.Instance.GetVnaHamChannel(_deviceName + appName, chanIndex);
                    vnaChanNames.Add(_deviceName + appName + MTConstants.ChannelString[chanIndex]);
                    break;
                case "PMR_APP":
                case "HI_PM_APP":
                    // Both power-meter applications go to one factory, which tells them apart by
                    // the application text inside the name.
                    hamChannel = PowerMeterHamFactory.Instance.GetPowerMeterHamChannel(_deviceName, _deviceName + appName, chanIndex);
                    powerMeterChanNames.Add(_deviceName + appName + MTConstants.ChannelString[chanIndex]);
                    break;
                default:
                    // An unknown application name gets a fresh mock channel that is neither
                    // recorded nor registered.
                    hamChannel = GetMockHamChannel();
                    break;
            }

            return hamChannel;
        }

        internal IHamChannel GetMockHamChannel()
        {
            return new MockHamChannel();
        }
    }

    /// <summary>
    /// Registers the real external power, temperature, self test and system parts under the device
    /// name, then resolves the system part.
    /// </summary>
    class SystemHamFactory : AbstractFactory
    {
        public static SystemHamFactory Instance = new SystemHamFactory();
        public SystemHamFactory() { }
        private Container _container;
        private string _deviceName;
        internal IHamSystem GetHamSystem(string deviceName)
        {
            // Each call registers all parts again under the new name; the lambdas read _deviceName
            // when they run, which is during the resolve below.
            _deviceName = deviceName;
            RegistrateDependencies();
            return _container.ResolveNamed<IHamSystem>(deviceName);
        }

        protected override void OnRegistrateDependencies()
        {
            _container = ObjectRepository.GetAppObjectStoreContainer();

            // ReusedWithin Container keeps one instance per name for the life of the container.
            _container.Register<IExtPowerHam>(_deviceName, c => new ExtPowerHam())
                    .ReusedWithin(global::Funq.ReuseScope.Container);

            _container.Register<ITemperatureHam>(_deviceName, c => new TemperatureHam(SonicHWLib.TemperatureMonitorLocation.Chamber))
                    .ReusedWithin(global::Funq.ReuseScope.Container);

            // Unlike the other parts, self test has no reuse scope set.
            _container.Register<IHamSelfTest>(_deviceName, c =>
                            new SelfTest());

            _container.Register<IHamSystem>(_deviceName, c => new SonicHamSystem()
            {
                ExtPower = c.ResolveNamed<IExtPowerHam>(_deviceName),
                Temperature = c.ResolveNamed<ITemperatureHam>(_deviceName),
                SelfTest = c.ResolveNamed<IHamSelfTest>(_deviceName)
            })
                .ReusedWithin(global::Funq.ReuseScope.Container);
        }

        public override void RegistrateDependencies()
        {
            OnRegistrateDependencies();
        }
    }

    internal class PowerMeterHamFactory : AbstractFactory
    {
        /// <summary>
        /// Shared singleton: every builder, real or fake, adds power-meter channels through this
        /// one instance and its lists.
        /// </summary>
        public static PowerMeterHamFactory Instance = new PowerMeterHamFactory();
        private Container container;

        internal PowerMeterHamFactory()
        {
            container = ObjectRepository.GetAppObjectStoreContainer();
            PowerMeterHamChannels = new List<IHamChannel>();
            HiPowerMeterHamChannels = new List<IHamChannel>();
        }

        /// <summary>
        /// Cache of created channels keyed by full registration name; a hit skips registration
        /// entirely.
        /// </summary>
        private readonly Dictionary<string, IHamChannel> _channelsByName = new Dictionary<string, IHamChannel>();

        private int _channelIndex;
        internal int ChannelIndex
        {
            get
            {
                return _channelIndex;
            }
            // Setting the index appends ChannelString[index] to ChannelName, so ChannelName must
            // hold the base name first and the index must be set only once per request; a second
            // set would append the suffix again.
            set
            {
                _channelIndex = value;
                ChannelName += MTConstants.ChannelString[ChannelIndex];
            }
        }

        internal List<IHamChannel> PowerMeterHamChannels { get; private set; }
        internal List<IHamChannel> HiPowerMeterHamChannels { get; private set; }

        private string DeviceName { get; set; }
        private string ChannelName { get; set; }

        internal IHamChannel GetPowerMeterHamChannel(string deviceName, string channelName, int channelIndex)
        {
            DeviceName = deviceName;
            ChannelName = channelName;
            // After this line, ChannelName is the base name plus the channel suffix, which is the
            // key for both the cache and the container.
            ChannelIndex = channelIndex;

            // The cache is looked up by registration name, so channels may be requested in any
            // order and each device and application gets its own channel.
            IHamChannel cached;
            if (_channelsByName.TryGetValue(ChannelName, out cached))
            {
                return cached;
            }

            // Registration happens only on a cache miss and reads ChannelName to choose the
            // channel type.
            RegistrateDependencies();

            IHamChannel hamChannel = container.ResolveNamed<IHamChannel>(ChannelName);

            // The list is chosen from the base name; a name that contains neither application text
            // is cached but added to no list.
            if (channelName.Contains("PMR_APP"))
            {
                PowerMeterHamChannels.Add(hamChannel);
            }
            else if (channelName.Contains("HI_PM_APP"))
            {
                HiPowerMeterHamChannels.Add(hamChannel);
            }
            _channelsByName[ChannelName] = hamChannel;


            return hamChannel;
        }

        public override void RegistrateDependencies()
        {
            OnRegistrateDependencies();
        }

        protected override void OnRegistrateDependencies()
        {
            // The shared thread entry is registered again under the same name on every miss.
            container.Register<ISuspendable>("PowerDAQThread", c => new SuspendableThread());

            // High-accuracy channels are HiPMHam; every other name gets a PowerMeasContainer.
            if (ChannelName.Contains("HI_PM_APP"))
            {
                container.Register<IHamChannel>(ChannelName, c => new HiPMHam());
            }
            else
            {
                Func<Action, ISuspendableThread> miniSuspendableThreadFactory = null;
                if (miniSuspendableThreadFactory == null)
                {
                    // The factory handed to PowerMeasContainer resolves the PowerDAQThread entry,
                    // casts it to SuspendableThread and sets the given action as its work before
                    // returning it.
                    miniSuspendableThreadFactory = (c =>
                    {
                        SuspendableThread suspendableThread = (SuspendableThread)container.ResolveNamed<ISuspendable>("PowerDAQThread");
                        suspendableThread.WorkerAction = c;
                        return suspendableThread;
                    });
                }

                container.Register<IHamChannel>(ChannelName, c => new PowerMeasContainer(miniSuspendableThreadFactory));
            }
        }
    }

    internal class FakeSystemHamFactory : AbstractFactory
    {
        public static FakeSystemHamFactory Instance = new FakeSystemHamFactory();
        /// <summary>
        /// The static instance registers once while appName is still null; GetHamSystem registers
        /// again under the name it is given.
        /// </summary>
        public FakeSystemHamFactory() => RegistrateDependencies();

        private Container container;
        private string appName;

        internal IHamSystem GetHamSystem(string appName)
        {
            this.appName = appName;
            RegistrateDependencies();
            return container.ResolveNamed<IHamSystem>(appName);
        }

        protected override void OnRegistrateDependencies()
        {
            container = ObjectRepository.GetAppObjectStoreContainer();

            container.Register<IExtPowerHam>(appName, c => new ExtPowerFakeHam())
                    .ReusedWithin(global::Funq.ReuseScope.Container);

            // Unlike ExtPower, the fake temperature part has no reuse scope set.
            container.Register<ITemperatureHam>(appName, c => new TemperatureFakeHam());

            container.Register<IHamSelfTest>(appName, c =>
                            new MockSelfTestHam());

            container.Register<IHamSystem>(appName, c => new MokeSystemHam()
            {
                ExtPower = c.ResolveNamed<IExtPowerHam>(appName),
                Temperature = c.ResolveNamed<ITemperatureHam>(appName),
                SelfTest = c.ResolveNamed<IHamSelfTest>(appName)
            })
                .ReusedWithin(global::Funq.ReuseScope.Container);
        }
        public override void RegistrateDependencies()
        {
            OnRegistrateDependencies();
        }
    }

    internal class FakeHamBuilder : IHamBuilder
    {
        private Container _container;
        private List<string> vnaChanNames;
        private List<string> powerMeterChanNames;
        private string _deviceName;

        protected FakeHamBuilder()
        {
            vnaChanNames = new List<string>();
            powerMeterChanNames = new List<string>();
        }

        private IHardwareAbstrationModule BuildHam()
        {
            // The container is fetched here rather than in the constructor, so
            // RegistrateDependencies relies on this line having run first.
            _container = ObjectRepository.GetAppObjectStoreContainer();

            IHardwareAbstrationModule hardwareAbstrationModule = _container.TryResolve<IHardwareAbstrationModule>();
            if (hardwareAbstrationModule != null)
                return hardwareAbstrationModule;

            RegistrateDependencies();

            hardwareAbstrationModule = _container.Resolve<IHardwareAbstrationModule>();
            IcTmcCommPortal commPortal = TmcCommPortalFactory.GetTmcCommPortal();
            Thread.Sleep(5);
            if (!commPortal.IsPortalStarted())
                commPortal.StartPortalThread();

            return hardwareAbstrationModule;
        }

        private void RegistrateDependencies()
        {
            var appChannels = new Dictionary<ApplicationEnum, IHamChannelCollection>();

            // Only VnaTR and PowerMeter get collections, built directly from the factories' lists
            // with no named collection registrations.
            appChannels.Add(ApplicationEnum.VnaTR, new HamChannelCollection(FakeVnaHamFactory.Instance.VnaHamChannels));
            // Simulation still takes power-meter channels from the real PowerMeterHamFactory.
            appChannels.Add(ApplicationEnum.PowerMeter, new HamChannelCollection(PowerMeterHamFactory.Instance.PowerMeterHamChannels));

            _container.Register<IHardwareAbstrationModule>(c =>
            new HardwareAbstractionModule(appChannels, FakeSystemHamFactory.Instance.GetHamSystem(_deviceName)));
        }

        public IHardwareAbstrationModule Build()
        {
            return BuildHam();
        }

        public static IHamBuilder Instance()
        {
            return new FakeHamBuilder();
        }

        public IHamBuilder WithApp(string appName, int numChannels)
        {
            for (int ii = 0; ii < numChannels; ii++)
                GetApplicationChannel(appName, ii);

            return this;
        }

        public IHamBuilder WithDeviceName(string deviceName)
        {
            _deviceName = deviceName;
            return this;
        }

        /// <summary>
        /// Simulated channels are never linked to a power sensor.
        /// </summary>
        public void LinkHams(string hamName1, string hamName2, int numChannels)
        {
        }

        public IHamChannel GetApplicationChannel(string appName, int chanIndex)
        {
            IHamChannel hamChannel = null;
            switch (appName)
            {
                case "VNA_APP":
                    hamChannel = FakeVnaHamFactory.Instance.GetVnaHamChannel(_deviceName + appName, chanIndex);
                    vnaChanNames.Add(_deviceName + appName + MTConstants.ChannelString[chanIndex]);
                    break;
                case "PMR_APP":
                    hamChannel = PowerMeterHamFactory.Instance.GetPowerMeterHamChannel(_deviceName, _deviceName + appName, chanIndex);
                    powerMeterChanNames.Add(_deviceName + appName + MTConstants.ChannelString[chanIndex]);
                    break;
                // HI_PM_APP has no case here and gets a mock channel through this default.
                default:
                    hamChannel = GetMockHamChannel();
                    break;
            }

            return hamChannel;
        }

        internal IHamChannel GetMockHamChannel()
        {
            return new MockHamChannel();
        }
    }

    internal class FakeVnaHamFactory : AbstractFactory
    {
        /// <summary>
        /// Shared singleton holding every simulated VNA channel created so far.
        /// </summary>
        public static FakeVnaHamFactory Instance = new FakeVnaHamFactory();

        private Container container;

        internal FakeVnaHamFactory()
        {
            container = ObjectRepository.GetAppObjectStoreContainer();
            VnaHamChannels = new List<IHamChannel>();
        }
        private readonly Dictionary<string, IHamChannel> _channelsByName = new Dictionary<string, IHamChannel>();
        private int channelIndex;
        internal int ChannelIndex
        {
            get
            {
                return channelIndex;
            }
            set
            {
                channelIndex = value;
                // Appends the suffix for the index to ChannelName, so the base name must be set
                // before the index, as in PowerMeterHamFactory.
                ChannelName += MTConstants.ChannelString[ChannelIndex];
            }
        }

        internal List<IHamChannel> VnaHamChannels { get; private set; }

        private string ChannelName { get; set; }
        /// <summary>
        /// appName here is the base name, device plus application; the index setter completes it
        /// into the registration key.
        /// </summary>
        internal IHamChannel GetVnaHamChannel(string appName, int channelIndex)
        {
            ChannelName = appName;
            ChannelIndex = channelIndex;

            // Cached by registration name, as in VnaHamFactory.
            IHamChannel cached;
            if (_channelsByName.TryGetValue(ChannelName, out cached))
            {
                return cached;
            }

            RegistrateDependencies();

            var vnaChannel = container.ResolveNamed<IHamChannel>(ChannelName);

            VnaHamChannels.Add(vnaChannel);
            _channelsByName[ChannelName] = vnaChannel;

            return vnaChannel;
        }
        public override void RegistrateDependencies()
        {
            OnRegistrateDependencies();
        }

        protected override void OnRegistrateDependencies()
        {
            // Registrations are lazy lambdas run on resolve, so VnaControl and the sweep
            // controller may be registered after the parts that need them. The lambdas read
            // ChannelName when they run, which here is the resolve that comes right after
            // registration.
            container.Register<IHamConfig>(ChannelName, c =>
                new FakedHamConfig(c.ResolveNamed<ISweepController>(ChannelName)));

            container.Register<IHamExec>(ChannelName, c =>
                new FakedHamExec(c.ResolveNamed<ISweepController>(ChannelName)));

            container.Register<IHamQuery>(ChannelName, c =>
                new FakedHamQuery());

            // The channel's config, exec and query parts are resolved under the same channel name
            // and passed to the channel.
            container.Register<IHamChannel>(ChannelName, c =>
            new FakedHamChannel(c.ResolveNamed<IHamConfig>(ChannelName), c.ResolveNamed<IHamExec>(ChannelName), c.ResolveNamed<IHamQuery>(ChannelName))
            {
                VnaControl = c.ResolveNamed<IVnaControl>(ChannelName)
            });

            // InstaCal uses TryResolveNamed, so it stays null when no IInstaCalModule is
            // registered under the channel name.
            container.Register<IVnaControl>(ChannelName, c => new VnaControl()
            {
                InstaCal = c.TryResolveNamed<IInstaCalModule>(ChannelName)
            });

            // Sweep controller registration comes last, and the config and exec parts resolve it
            // by the same channel name.
            RegistrateSweepController();
        }
        private void RegistrateSweepController()
        {
            // A sweep controller already resolvable under the name is kept; only a missing one is
            // registered and then resolved once.
            ISweepController sweepCtrl = container.TryResolveNamed<ISweepController>(ChannelName);

            if (sweepCtrl != null)
                return;

            container.Register<ISweepController>(ChannelName, c =>
                new FakeHamSweepController());

            FakeHamSweepController fakeHamSweepController = (FakeHamSweepController)container.ResolveNamed<ISweepController>(ChannelName);
        }
    }
}
