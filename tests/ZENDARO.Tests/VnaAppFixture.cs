/*
 * Builds the VNA application once per process and shares it between test classes. A thread-safe
 * lazy Build resolves the core control, gets the hardware module by the instrument name and takes
 * its first VNA channel. It then has a VnaAppFactory assemble the application on core channel 1,
 * with a small set of system services. Run initializes the application on its first call only,
 * then starts it, leaves idle and waits for settled sweeps; Stop idles it and stops the hardware
 * execution. RunningVna ties Run and Stop to a test class's lifetime.
 */
using System;
using System.Linq;
using System.Threading;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Core;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Ham;
using ZENDARO.Core.Interfaces.SysServices;
using ZENDARO.Core.Interfaces.SysServices.ExternalSensor;
using ZENDARO.Core.Interfaces.SysServices.ExternalStorage;
using ZENDARO.Core.Interfaces.SysServices.GPS;
using ZENDARO.Core.Interfaces.SysServices.HidControl;
using ZENDARO.Core.Interfaces.SysServices.NetworkConectivity;
using ZENDARO.Core.Interfaces.SysServices.USBDevices;
using ZENDARO.Ham.Factory;
using ZENDARO.Ham.Vna;
using ZENDARO.ObjectContainer;
using ZENDARO.SysServices;
using ZENDARO.SysServices.BatteryExtPowerMonitors;
using ZENDARO.SysServices.Diagnostics;
using ZENDARO.SysServices.EventLogs;
using ZENDARO.SysServices.ExternalReference;
using ZENDARO.SysServices.FanMonitor;
using ZENDARO.SysServices.LCDBrightness;
using ZENDARO.SysServices.PowerManagement;
using ZENDARO.SysServices.SaveRecall;
using ZENDARO.SysServices.SystemClock;
using ZENDARO.SysServices.SystemLogs;
using ZENDARO.SysServices.SystemUnits;
using ZENDARO.SysServices.TemperatureMonitors;
using ZENDARO.SysServices.VolumeControl;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Factory;
using static ZENDARO.Common.Terminator;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The VNA application as the program builds it (VnaFactory.GetApp): VnaAppFactory (035) over
    /// the core's channel 1 controllers (004) and the VNA hardware module that HamFactory (020)
    /// builds over the instrument stand-in. The system services (031) are not in the build yet; a
    /// plain stand-in gives the units, a 25 C board temperature and no external sensor.
    /// </summary>
    internal static class VnaAppFixture
    {
        internal const string InstrumentName = "Sonic";

        /// <summary>The application's name, as VnaFactory.GetApp makes it: instrument, VnaTR, Ch1.</summary>
        internal static readonly string ChannelName = InstrumentName + MTEnum.ApplicationEnum.VnaTR + MTConstants.ChannelString[0];

        /// <summary>
        /// ExecutionAndPublication lets Build run at most once even when several fixtures call Get
        /// together; an exception from Build is cached and rethrown by every later Value.
        /// </summary>
        private static readonly Lazy<Built> Instance = new Lazy<Built>(Build, LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Keeps the factory alongside the application because Run calls StartApplication on the
        /// same factory instance that built it.
        /// </summary>
        internal sealed class Built
        {
            internal IVnaApplication App;
            internal IVnaHamChannel Ham;
            internal VnaAppFactory Factory;
        }

        internal static Built Get()
        {
            return Instance.Value;
        }

        /// <summary>
        /// Not reset by Stop, so a Run after a Stop skips InitApplication and only restarts and
        /// leaves idle.
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// Starts the application's sweep as the program does (the presenter's binding calls
        /// InitApplication, the system factory StartApplication and ExitIdleState), and waits for
        /// the start-up settings to go through the first sweeps.
        /// </summary>
        internal static IVnaApplication Run()
        {
            var built = Get();
            if (!_initialized)
            {
                built.App.InitApplication();
                _initialized = true;
            }
            built.Factory.StartApplication();
            built.App.ExitIdleState();
            // NextSweep counts complete sweeps and returns on the one after the skip count, here
            // the fourth, so the start-up settings have passed through before any test reads data.
            VnaApplicationTests.NextSweep((ZENDARO.VnaApp.Traces.IITrace)built.App.TraceCollection[0], 3);
            return built.App;
        }

        /// <summary>
        /// Stops the sweep, so that the hardware module is free for other tests.
        /// </summary>
        internal static void Stop()
        {
            var built = Get();
            // Idle first, so the application stops asking for sweeps before the hardware execution
            // is stopped.
            built.App.EnterIdleState();
            built.Ham.IHamExec.Stop(ZENDARO.VnaHam.ManagedDspTypes.DspConst.STOP_FUNCTION.DEFAULT_STOP);
        }

        private static Built Build()
        {
            var store = ObjectRepository.GetAppObjectStoreContainer();
            // Reuses a core registered as "CORE_APP" when the object store holds one, so the tests
            // share that core; otherwise the core factory builds one.
            var core = store.TryResolveNamed<ISystemControl>("CORE_APP") ?? CoreFactory.Instance().GetCoreControl(null);
            var ham = HamFactory.GetHardwareAbstrationModule(InstrumentName);

            // First throws when the VnaTR application channel has no hardware channels, so Build
            // fails and the Lazy caches that failure.
            var vnaHam = (IVnaHamChannel)ham.ApplicationChannels[MTEnum.ApplicationEnum.VnaTR].HamChannels.First();
            var channel = core.ChannelCollection[MTEnum.ChannelEnum.Ch1];
            var factory = new VnaAppFactory();
            // Only SystemLog is set here; the system log is built over the hardware module's
            // system control cast to the system interface.
            var app = (IVnaApplication)factory.GetVnaApp(ChannelName, channel, vnaHam, new SystemServices { SystemLog = new SystemLog((ZENDARO.Ham.ISonicHamSystem)ham.SystemControl) }, null);
            return new Built { App = app, Ham = vnaHam, Factory = factory };
        }

        /// <summary>
        /// Four services return objects (log, units, board temperature, external sensor); every
        /// other service reads null, and enabling or disabling all services does nothing.
        /// </summary>
        internal sealed class SystemServices : ISystemServices
        {
            public IHidController HidController { get { return null; } }
            // The calibration stamps its model and serial number from the instrument's system log.
            public ISystemLog SystemLog { get; set; }
            public ISystemUnit SystemUnit { get; } = new Units();
            public IBatteryExtPowerMonitor BatteryExtPwrMonitor { get { return null; } }
            public ITemperatureMonitor MBTemperatureAccess { get; } = new Temperature();
            public Func<ITempCheckPointsMonitor> CreateTempCheckPointMonitor { get { return null; } }
            public IEventLogManager EventLogManager { get { return null; } }
            public ILCDBrightness LCDBrightness { get { return null; } }
            public ITime SystemTime { get { return null; } }
            public IVolume Volume { get { return null; } }
            public ISaveRecallHandler SaveRecallHandler { get { return null; } }
            public ISelfTest SelfTest { get { return null; } }
            public IPowerManager PowerManager { get { return null; } }
            public IDebug Debug { get { return null; } }
            public IGPSMonitor GpsMonitor { get { return null; } }
            public IEthernetAccess Ethernet { get { return null; } }
            public IFanControl FanManager { get { return null; } }
            public IExternalReference ExtReference { get { return null; } }
            public IExternalSensor ExtSensor { get; } = new NoSensor();
            public IExternalStorage ExtStorage { get { return null; } }
            public IVnaDevice USBVna { get { return null; } }
            public ISCPIService SCPIService { get { return null; } }
            public void DisableAllServices() { }
            public void EnableAllServices() { }
        }

        /// <summary>
        /// Unit setters keep their values, but the terminators stay Celsius and meter whatever is
        /// set, and the change events drop their handlers, so they never fire.
        /// </summary>
        private sealed class Units : ISystemUnit
        {
            public TemperatureUnit TemperatureUnit { get; set; }
            public TerminatorType TemperatureTerminator { get { return TerminatorType.Celcius; } }
            public DistanceUnit DistanceUnit { get; set; }
            public TerminatorType DistanceTerminator { get { return TerminatorType.Meter; } }
            public event EventHandler<OneParamEventArg<TerminatorType>> TemperatureUnitChangedEvent { add { } remove { } }
            public event EventHandler<OneParamEventArg<TerminatorType>> DistanceUnitChangedEvent { add { } remove { } }
        }

        /// <summary>
        /// Reads a constant temperature; the polling rate is stored but unused, polling calls do
        /// nothing and the change event never fires.
        /// </summary>
        private sealed class Temperature : ITemperatureMonitor
        {
            public int TemperaturePollingRateInMs { get; set; }
            public float GetTemperature() { return 25f; }
            public void DisableTemperaturePolling() { }
            public void EnableTemperaturePolling() { }
            public event EventHandler<OneParamEventArg<float>> TemperatureChangedEvent { add { } remove { } }
        }

        /// <summary>
        /// Always reports no sensor connected with an empty ID; connect and disconnect handlers are
        /// dropped.
        /// </summary>
        private sealed class NoSensor : IExternalSensor
        {
            public event EventHandler SensorConnectedEvent { add { } remove { } }
            public event EventHandler SensorDisconnectedEvent { add { } remove { } }
            public string SensorID { get { return string.Empty; } }
            public bool IsSensorConnected() { return false; }
        }
    }

    /// <summary>
    /// A test class fixture: the application sweeps while the class's tests run.
    /// </summary>
    public sealed class RunningVna : IDisposable
    {
        /// <summary>
        /// Runs in the class fixture's constructor, so the sweep is settled before the class's
        /// first test and stays on for all of them.
        /// </summary>
        public RunningVna()
        {
            App = VnaAppFixture.Run();
        }

        internal IVnaApplication App { get; private set; }

        /// <summary>
        /// Reads TraceCollection[0] on every access and casts it to the internal trace interface
        /// that NextSweep takes.
        /// </summary>
        internal ZENDARO.VnaApp.Traces.IITrace Trace
        {
            get { return (ZENDARO.VnaApp.Traces.IITrace)App.TraceCollection[0]; }
        }

        /// <summary>
        /// Called once after the class's tests, leaving the application idle and the hardware
        /// stopped for the next collection.
        /// </summary>
        public void Dispose()
        {
            VnaAppFixture.Stop();
        }
    }
}
