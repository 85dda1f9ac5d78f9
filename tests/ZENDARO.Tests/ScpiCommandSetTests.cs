using System;
using System.Linq;
using SonicMsgQueues;
using Xunit;
using ZENDARO.CommonApp.SCPI.ExecutionControl;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonGui.DisplayControl;
using ZENDARO.Core;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Core.View;
using ZENDARO.Builder;
using ZENDARO.Ham.Factory;
using ZENDARO.ObjectContainer;
using ZENDARO.SysServices;
using ZENDARO.SysServices.Factory;
using ZENDARO.VIP.App;
using ZENDARO.VnaGui.Presenter.Factory;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The SCPI command sets (042, 010, 019, 024) as the program loads them (the common and base tables
    /// after the system services, the application's table when its view starts), answering from
    /// the views that the presenters (001) bind to the VNA application on the instrument stand-in.
    /// </summary>
    /// <remarks>
    /// The presenters and the system view stay the program's for the rest of the process: the
    /// class runs after the others.
    /// </remarks>
    [Collection(ProgramApplicationsLast.Presenters)]
    public class ScpiCommandSetTests : IClassFixture<RunningVna>
    {
        private static ISystemView _view;
        private readonly RunningVna _vna;
        private static cParser _parser;

        public ScpiCommandSetTests(RunningVna vna)
        {
            _vna = vna;
            if (_view == null)
                Build(vna);
            ((ViewController)ViewController.GetController()).CurrentView = _view;
            cScpiParserFactory.SetVnaScpiCommandTableActive();
        }

        private static void Build(RunningVna vna)
        {
            var core = ObjectRepository.GetAppObjectStoreContainer().TryResolveNamed<Core.ISystemControl>("CORE_APP") ?? CoreFactory.Instance().GetCoreControl(null);
            var ham = HamFactory.GetHardwareAbstrationModule(VnaAppFixture.InstrumentName);
            ((Core.Channels.Channel)core.ChannelCollection[MTEnum.ChannelEnum.Ch1]).ActiveApplication = vna.App;
            var services = SysServicesFactory.GetSystemServices(VnaAppFixture.InstrumentName, (ZENDARO.Ham.ISonicHamSystem)ham.SystemControl,
                new RawMessageQueue(new SysServices.MessageQueues.SystemMessageHandler()), core);
            _parser = cScpiParserFactory.GetScpiParser();
            cScpiParserFactory.InitCommonScpiCommandTable(string.Empty);
            cScpiParserFactory.InitBaseScpiCommandTable(services.SystemLog.ModelNumberProperty);

            var viewController = (ViewController)ViewController.GetController();
            viewController.SystemControlView = SystemDefaultView.GetNewInstance;
            viewController.ApplicationDefaults[CoreGuiEnum.ApplicationEnum.TransmissionReflection] = CADefaultView.GetNewInstance;
            var view = viewController.BlankView;
            view.SystemControl = SystemDefaultView.GetNewInstance();
            var channel = view.ChannelCollection.ActiveChannel;
            channel.ApplicationCollection.ActiveApplicationType = CoreGuiEnum.ApplicationEnum.TransmissionReflection;
            viewController.AddApplication(channel, CADefaultView.GetNewInstance());
            viewController.CurrentView = view;
            _view = view;
            PresenterFactory.Instance.WithViewController(viewController).WithAppAccess(core).WithSystemServices(services)
                .WithDisplayControl(DisplayControlFactory.GetGraphWindow()).WithVIPManager(VipManager.GetInstance()).Build(b => { });
        }

        [Fact]
        public void TheSweepIsSetAndItsTraceReadBySCPI()
        {
            try
            {
                Assert.Null(Ask(":SENS:FREQ:STAR 100 MHZ;:SENS:FREQ:STOP 1 GHZ"));
                Assert.Equal("100000000;1000000000;517", Ask(":SENS:FREQ:STAR?;:SENS:FREQ:STOP?;:SENS:SWE:POIN?"));
                Assert.Equal(100e6, _vna.App.LinearFrequencySweep.Start);
                Assert.Equal(1e9, _vna.App.LinearFrequencySweep.Stop);
                VnaApplicationTests.NextSweep(_vna.Trace);

                // A definite-length block of real,imaginary pairs (times the view's multiplier of
                // a million): the stand-in's 75-ohm load reflects 0.2, less the 3 m cable's loss
                // there and back (0.40 dB/m at 1 GHz, with the square root of the frequency, and
                // 0.02 dB/m with the frequency).
                var data = Ask(":TRAC:DATA?");
                int digits = data[1] - '0';
                Assert.Equal(data.Length - 2 - digits, int.Parse(data.Substring(2, digits)));
                var values = data.Substring(2 + digits).TrimEnd(',').Split(',').Select(double.Parse).ToArray();
                Assert.Equal(2 * 517, values.Length);
                Func<int, double> reflection = i => Math.Sqrt(values[2 * i] * values[2 * i] + values[2 * i + 1] * values[2 * i + 1]) / 1e6;
                Func<double, double> model = ghz => 0.2 * Math.Pow(10, -2 * 3 * (0.40 * Math.Sqrt(ghz) + 0.02 * ghz) / 20);
                Assert.Equal(model(0.1), reflection(0), 3);
                Assert.Equal(model(1), reflection(516), 3);
            }
            finally
            {
                Ask(":SENS:FREQ:STAR 2 MHZ;:SENS:FREQ:STOP 4 GHZ");
            }
        }

        [Fact]
        public void ATimeDomainCommandIsRefusedWithoutTheOption()
        {
            // The uWave VNA's table, as the program makes it active for that application.
            cScpiParserFactory.SetuWVnaScpiCommandTableActive();
            Ask("OEL?");
            Assert.Equal("ExecutionError", Ask(":CALC:TRAN:TIME:STAR?"));
            Assert.Equal("ExecutionError::CALC:TRAN:TIME:STAR?;", Ask("OEL?"));
        }

        [Fact]
        public void TheBaseCommandsAnswerFromTheSystemView()
        {
            Assert.Null(Ask(":SENSe:BASe:SCRNshot:SCHeme INVerted"));
            Assert.Equal("INV", Ask(":BAS:SCRN:SCH?"));
            Assert.Equal(GuiEnum.ColorMode.Inverted, ((IISystemControl)_view.SystemControl).File.ScreenCaptureSetup.ColorMode);
        }

        [Fact]
        public void ThePowerMonitorCommandsSetThePowerMeter()
        {
            // As the system factory switches channel 1 to the power meter and starts the channel,
            // on the core control the program builds once (the presenters take that one).
            var coreControl = ObjectRepository.GetAppObjectStoreContainer().ResolveNamed<Core.ISystemControl>("CORE_APP");
            var core = (Core.Channels.Channel)coreControl.ChannelCollection[MTEnum.ChannelEnum.Ch1];
            var factory = PowerMeterFactory.GetInstance();
            factory.SystemControl = coreControl;
            factory.Ham = HamFactory.GetHardwareAbstrationModule(VnaAppFixture.InstrumentName);
            var viewApps = (IIApplicationViewCollection)_view.ChannelCollection.ActiveChannel.ApplicationCollection;
            _vna.App.HoldSweep();
            core.ActiveApplication = factory.GetApp(VnaAppFixture.InstrumentName, 0);
            viewApps.ActiveApplicationType = CoreGuiEnum.ApplicationEnum.PowerMeter;
            factory.GetView(_view.ChannelCollection.ActiveChannel);
            viewApps.NotifyActiveApplicationChanged(CoreGuiEnum.ApplicationEnum.PowerMeter);
            try
            {
                Assert.True(PresenterFactory.Instance.BindPowerMeterApplication(0));
                cScpiParserFactory.SetPwrScpiCommandTableActive();

                Assert.Null(Ask(":CALC:PMON:AVER:COUN 4;:CALC:PMON:OFFS 3 DB"));
                Assert.Equal("4;3", Ask(":CALC:PMON:AVER:COUN?;:CALC:PMON:OFFS?"));
            }
            finally
            {
                core.ActiveApplication = _vna.App;
                viewApps.ActiveApplicationType = CoreGuiEnum.ApplicationEnum.TransmissionReflection;
                viewApps.NotifyActiveApplicationChanged(CoreGuiEnum.ApplicationEnum.TransmissionReflection);
                PresenterFactory.Instance.BindVnaApplication(0, true);
                _vna.App.ResumeSweep();
            }
        }

        private static string Ask(string message)
        {
            TmcMessageQueue.Instance.Purge_MsgOutQueue();
            _parser.ParseInputMessage((message + "\n\0").ToCharArray());
            if (TmcMessageQueue.Instance.MessagesCurrentlyOnOutQue() == 0)
                return null;
            tmcMessage reply = null;
            Assert.Equal(OpenNETCF.WindowsCE.Messaging.ReadWriteResult.Success, TmcMessageQueue.Instance.Read_MsgOutQueue(ref reply));
            return new string(reply.msgChars);
        }
    }
}
