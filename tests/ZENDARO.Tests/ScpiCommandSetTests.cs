/*
 * Drives the program's SCPI command tables end to end. Each test sends program messages through
 * Scpi.Ask, which empties the TMC out-queue, parses the message and returns the queued reply or
 * null, then checks the reply against the VNA application, the views or the files behind it. All
 * tests share the collection fixture's GUI, application and trace, so each puts back in a finally
 * block what it changed (sweep range, active application, command table, math function, graph
 * type, kit) before the next test runs. The power meter and VIP tests switch the active
 * application on the view collection, and the power meter test also on the core channel, then hand
 * the channel back to the VNA with its presenter bound again.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;
using ZENDARO.Common.Utilities;
using ZENDARO.CommonApp.SCPI.ExecutionControl;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core;
using ZENDARO.Core.View;
using ZENDARO.Builder;
using ZENDARO.VnaGui.Presenter.Factory;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ZENDARO.VnaGui.View;
using static ZENDARO.Tests.Scpi;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The SCPI command sets (042, 010, 019, 024, 030) as the program loads them (the common and base tables
    /// with the system services, the application's table when its view starts), answering from
    /// the views that the presenters (001) bind to the VNA application on the instrument stand-in.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class ScpiCommandSetTests
    {
        /// <summary>
        /// The collection fixture's GUI: the view, the VNA application and the trace whose sweeps
        /// the tests wait on.
        /// </summary>
        private readonly ProgramGui _gui;

        public ScpiCommandSetTests(ProgramGui gui)
        {
            _gui = gui;
            // xUnit builds a new instance for each test, so the VNA table is made active again
            // before every test, after tests that leave the uWave, power meter or VIP table
            // active.
            cScpiParserFactory.SetVnaScpiCommandTableActive();
        }

        [Fact]
        public void TheSweepIsSetAndItsTraceReadBySCPI()
        {
            try
            {
                // Two units joined by ';', each with its header from the root; setting commands
                // queue no reply, so Ask returns null.
                Assert.Null(Ask(":SENS:FREQ:STAR 100 MHZ;:SENS:FREQ:STOP 1 GHZ"));
                // Query replies come back in message order, joined by ';'; 517 is the point count
                // the sweep has throughout these tests.
                Assert.Equal("100000000;1000000000;517", Ask(":SENS:FREQ:STAR?;:SENS:FREQ:STOP?;:SENS:SWE:POIN?"));
                Assert.Equal(100e6, _gui.App.LinearFrequencySweep.Start);
                Assert.Equal(1e9, _gui.App.LinearFrequencySweep.Stop);
                // Waits for a sweep over the new range, so the trace data read next belongs to it.
                VnaApplicationTests.NextSweep(_gui.AppTrace);

                // A definite-length block of real,imaginary pairs (times the view's multiplier of
                // a million): the stand-in's 75-ohm load reflects 0.2, less the 3 m cable's loss
                // there and back (0.40 dB/m at 1 GHz, with the square root of the frequency, and
                // 0.02 dB/m with the frequency).
                var data = Ask(":TRAC:DATA?");
                // A definite-length block: '#', one digit giving how many length digits follow,
                // then the byte count. For "#3123…", digits is 3 and the block holds 123 bytes.
                int digits = data[1] - '0';
                // The byte count must cover the whole rest of the reply, so nothing trails the
                // block.
                Assert.Equal(data.Length - 2 - digits, int.Parse(data.Substring(2, digits)));
                // The values are comma separated with a trailing comma, which is trimmed before
                // splitting.
                var values = data.Substring(2 + digits).TrimEnd(',').Split(',').Select(double.Parse).ToArray();
                Assert.Equal(2 * 517, values.Length);
                // Magnitude of point i from its real and imaginary parts, divided by the view's
                // multiplier of a million.
                Func<int, double> reflection = i => Math.Sqrt(values[2 * i] * values[2 * i] + values[2 * i + 1] * values[2 * i + 1]) / 1e6;
                // Loss in dB per metre times 3 m, doubled for the round trip, turned into an
                // amplitude ratio. At 1 GHz: 3 × (0.40 + 0.02) × 2 = 2.52 dB, ratio about 0.748,
                // reflection about 0.150.
                Func<double, double> model = ghz => 0.2 * Math.Pow(10, -2 * 3 * (0.40 * Math.Sqrt(ghz) + 0.02 * ghz) / 20);
                // Point 0 is the 100 MHz start and point 516 the 1 GHz stop; both are compared to
                // three decimals.
                Assert.Equal(model(0.1), reflection(0), 3);
                Assert.Equal(model(1), reflection(516), 3);
            }
            finally
            {
                // Puts the range back to the 2 MHz to 4 GHz the other tests expect.
                Ask(":SENS:FREQ:STAR 2 MHZ;:SENS:FREQ:STOP 4 GHZ");
            }
        }

        [Fact]
        public void ATimeDomainCommandIsRefusedWithoutTheOption()
        {
            // The uWave VNA's table, as the program makes it active for that application.
            cScpiParserFactory.SetuWVnaScpiCommandTableActive();
            // Reading the error list empties it, so the later OEL? shows only this test's error.
            Ask("OEL?");
            // Without the option the query is answered with ExecutionError instead of a value.
            Assert.Equal("ExecutionError", Ask(":CALC:TRAN:TIME:STAR?"));
            // Each list entry is the error kind, ':', then the program message unit, ending in
            // ';'.
            Assert.Equal("ExecutionError::CALC:TRAN:TIME:STAR?;", Ask("OEL?"));
        }

        [Fact]
        public void TheBaseCommandsAnswerFromTheSystemView()
        {
            // Long forms with their lowercase optional letters are accepted; the query answers in
            // the short form.
            Assert.Null(Ask(":SENSe:BASe:SCRNshot:SCHeme INVerted"));
            Assert.Equal("INV", Ask(":BAS:SCRN:SCH?"));
            // The setting reaches the system view's screen capture setup, not only the parser.
            Assert.Equal(GuiEnum.ColorMode.Inverted, ((IISystemControl)ViewController.GetController().CurrentView.SystemControl).File.ScreenCaptureSetup.ColorMode);
        }

        [Fact]
        public void ThePowerMonitorCommandsSetThePowerMeter()
        {
            // As the system factory switches channel 1 to the power meter and starts the channel.
            var core = (Core.Channels.Channel)SystemFactory.GetInstance().CoreControl.ChannelCollection[MTEnum.ChannelEnum.Ch1];
            // Supplies both the power meter application and its view for the channel.
            var factory = PowerMeterFactory.GetInstance();
            var viewApps = (IIApplicationViewCollection)ViewController.GetController().CurrentView.ChannelCollection.ActiveChannel.ApplicationCollection;
            // The VNA sweep is held while the power meter owns the channel; the finally block
            // resumes it.
            _gui.App.HoldSweep();
            // The source level is saved so the finally block can restore it after the test changes
            // it.
            var level = SonicHWLib.SonicFpga.Instance.ReadOutputLevel();
            // Core first, then the view collection's type, then the view built on the active
            // channel, then the change notified. This follows the system factory's switch, so the
            // presenter in the next step finds both sides in place.
            core.ActiveApplication = factory.GetApp(VnaAppFixture.InstrumentName, 0);
            viewApps.ActiveApplicationType = CoreGuiEnum.ApplicationEnum.PowerMeter;
            factory.GetView(ViewController.GetController().CurrentView.ChannelCollection.ActiveChannel);
            viewApps.NotifyActiveApplicationChanged(CoreGuiEnum.ApplicationEnum.PowerMeter);
            try
            {
                // The presenter must bind the power meter view to its application before the
                // commands below can reach it.
                Assert.True(PresenterFactory.Instance.BindPowerMeterApplication(0));
                cScpiParserFactory.SetPwrScpiCommandTableActive();

                // The averaging count and offset set by SCPI must show up on the application
                // object itself.
                Assert.Null(Ask(":CALC:PMON:AVER:COUN 4;:CALC:PMON:OFFS 3 DB"));
                Assert.Equal("4;3", Ask(":CALC:PMON:AVER:COUN?;:CALC:PMON:OFFS?"));
                var app = (ZENDARO.PowerMeter.App.IPowerMeasurement)core.ActiveApplication;
                Assert.Equal(4, app.RunningAverage);
                Assert.Equal(3f, app.OffsetValue);

                // The channel leaves idle as StartChannel ends: the internal detector's reading
                // (the stand-in's source level) is shown less the 3 dB offset.
                core.ActiveApplication.ExitIdleState();
                // Polls for up to 5000 ms until the reply is no longer "-80", so the comparison
                // below reads a live measurement.
                Assert.True(SpinWait.SpinUntil(() => Ask(":PMON:DATA?") != "-80", 5000));
                // Invariant culture so the '.' in the reply parses whatever the machine's culture;
                // compared to two decimals.
                Assert.Equal(SonicHWLib.SonicFpga.Instance.GetPowerMonitorReading() - 3, double.Parse(Ask(":PMON:DATA?"), System.Globalization.CultureInfo.InvariantCulture), 2);

                // Relative: the reading is the change from the reading it was switched on at, as
                // the source drops from 0 to -25 dBm.
                Assert.Null(Ask(":CALC:PMON:AVER:COUN 1"));
                // With averaging at 1, a level change shows in the next reading without a running
                // mean holding it back.
                SonicHWLib.SonicFpga.Instance.WriteOutputLevel(2);
                // A 0 dBm source less the 3 dB offset reads -3.
                Assert.True(SpinWait.SpinUntil(() => Ask(":PMON:DATA?") == "-3", 5000));
                Assert.Null(Ask(":CALC:PMON:REL ON"));
                Assert.True(app.RelativeMode);
                SonicHWLib.SonicFpga.Instance.WriteOutputLevel(1);
                // In relative mode at -25 dBm: (-25 - 3) - (-3) = -25.
                Assert.True(SpinWait.SpinUntil(() => Ask(":PMON:DATA?") == "-25", 5000));
            }
            finally
            {
                // Undone in the reverse order of the setup: source level, relative mode while the
                // power meter table is still active, the power meter held and idle, then the VNA
                // put back on the core channel and the view, rebound and resumed.
                SonicHWLib.SonicFpga.Instance.WriteOutputLevel(level);
                Ask(":CALC:PMON:REL OFF");
                core.ActiveApplication.HoldSweep();
                core.ActiveApplication.EnterIdleState();
                core.ActiveApplication = _gui.App;
                viewApps.ActiveApplicationType = CoreGuiEnum.ApplicationEnum.TransmissionReflection;
                viewApps.NotifyActiveApplicationChanged(CoreGuiEnum.ApplicationEnum.TransmissionReflection);
                PresenterFactory.Instance.BindVnaApplication(0, true);
                _gui.App.ResumeSweep();
            }
        }

        [Fact]
        public void TheFileCommandsStoreASetupAndATraceAndLoadTheSetupBack()
        {
            try
            {
                // Start is set to 100 MHz before the setup and trace are stored, so the stored
                // setup carries it.
                Assert.Null(Ask(":SENS:FREQ:STAR 100 MHZ;:MMEM:STOR:STAT 0,\"internal/scpiSetup\";:MMEM:STOR:TRAC 0,\"internal/scpiTrace\""));
                // The parser hands string data over in upper case; the extensions are the files'.
                Assert.True(System.IO.File.Exists(Constants.InternalDir + "SCPISETUP.stp"));
                // The stored trace takes the .dat extension.
                Assert.True(System.IO.File.Exists(Constants.InternalDir + "SCPITRACE.dat"));

                // Start moves to 300 MHz first, so a start of 100 MHz afterwards can only come
                // from the loaded file.
                Assert.Null(Ask(":SENS:FREQ:STAR 300 MHZ;:MMEM:LOAD:STAT 1,\"internal/scpiSetup.stp\""));
                // The recalled setup is the program's view now, whose change starts the
                // application on it (Main_Gui).
                SystemFactory.GetInstance().StartApplication();
                // Leaves idle so the application sweeps and the query below reads the recalled
                // value.
                _gui.App.ExitIdleState();
                // Both the SCPI answer and the application's sweep show the recalled start.
                Assert.Equal("100000000", Ask(":SENS:FREQ:STAR?"));
                Assert.Equal(100e6, _gui.App.LinearFrequencySweep.Start);
            }
            finally
            {
                // The finally block sets only the start back; the stop was never changed here.
                Ask(":SENS:FREQ:STAR 2 MHZ");
            }
        }

        [Fact]
        public void AVipCommandAnswersWhileVipIsTheActiveApplication()
        {
            // The expected tip name comes from the name table indexed by the setup's tip type.
            WithVip(vip => Assert.Equal(VIPConstants.TipTypeName[vip.Setup.TipType], Ask(":CONF:VIP:TIP?")));
        }

        /// <summary>Runs the check while VIP is the active application, with no presenter bound to it.</summary>
        private void WithVip(Action<IVIPView> check)
        {
            // Only the view collection switches to VIP here; the core channel keeps the VNA
            // application, whose sweep is held meanwhile.
            var viewApps = (IIApplicationViewCollection)ViewController.GetController().CurrentView.ChannelCollection.ActiveChannel.ApplicationCollection;
            var manager = (VipManager)VipManager.GetInstance();
            // The manager's inspection result is saved because the checks replace it.
            var result = manager.InspectionResult;
            _gui.App.HoldSweep();
            viewApps.ActiveApplicationType = CoreGuiEnum.ApplicationEnum.VIP;
            try
            {
                // VIP commands are found only once the VIP table is active.
                cScpiParserFactory.SetVIPCommandTableActive();
                // Set for the check and cleared in the finally block.
                manager.ImageCaptured = true;
                check((IVIPView)viewApps.ActiveApplication);
            }
            finally
            {
                manager.ImageCaptured = false;
                manager.InspectionResult = result;
                viewApps.ActiveApplicationType = CoreGuiEnum.ApplicationEnum.TransmissionReflection;
                // The notification and rebinding hand the channel back to the VNA view and
                // presenter before the sweep resumes.
                viewApps.NotifyActiveApplicationChanged(CoreGuiEnum.ApplicationEnum.TransmissionReflection);
                PresenterFactory.Instance.BindVnaApplication(0, true);
                _gui.App.ResumeSweep();
            }
        }

        [Fact]
        public void AVipAnalyzeWhoseWaitEndsBeforeTheAnalysisCompletesRepliesThatItFailed()
        {
            WithVip(vip =>
            {
                ((VipManager)VipManager.GetInstance()).InspectionResult = new InspectionResult { OverallResult = VIPEnum.PassFail.Pass };
                // Nothing completes the analysis here; the wait is ended as a host-side timeout ends it.
                var measurement = (Measurement)vip.Measurement;
                // Raised when the analysis starts. It reads the private AnalyzeCompletedEvent by
                // reflection, takes its single subscriber (the command waiting for completion) and
                // calls that object's private host-side timeout handler, ending the wait.
                EventHandler timeout = (o, e) =>
                {
                    var pending = (Delegate)typeof(Measurement).GetField("AnalyzeCompletedEvent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(measurement);
                    var commands = pending.GetInvocationList().Single().Target;
                    commands.GetType().GetMethod("VIPDeviceFunctionsHostSideTimeOutEvent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(commands, new object[] { null, EventArgs.Empty });
                };
                measurement.AnalyzeEvent += timeout;
                try
                {
                    // The reply reports failure even though the inspection result set above is
                    // Pass, because the wait ended before completion.
                    Assert.Equal("2", Ask(":CONF:VIP:ANAL?"));
                }
                finally
                {
                    // The handler is removed so later analyses are not ended by it.
                    measurement.AnalyzeEvent -= timeout;
                }
            });
        }

        [Fact]
        public void AVipZonesDefectAreaOf1000OrMoreIsFetchedAsOneField()
        {
            WithVip(vip =>
            {
                // An area above 1000 is the case where a thousands separator would split the
                // number into two fields.
                var zone = new ZoneResult { ZoneName = "Core", DiameterInUM = 25, DefectAreaInSQUM = 1234.5 };
                ((VipManager)VipManager.GetInstance()).InspectionResult = new InspectionResult { ZoneResults = new System.Collections.Generic.List<IZoneResult> { zone } };
                // Turns on the overall result, which leads the reply.
                vip.Measurement.DisplayOverallInspectionResult = true;
                // Overall result, then the zone's name, diameter and area with two decimals and no
                // separator, then its pass fields, ending in ';'.
                Assert.Equal("Pass;Core,25,1234.50,Pass,0,Pass,0;", Ask(":FETC:VIP:ANAL:DATA?"));
            });
        }

        [Fact]
        public void TheTraceLessAndPlusMemoryAreShownAndReadBack()
        {
            try
            {
                // The last sweep's values become the memory.
                float[] memory = VnaApplicationTests.NextSweep(_gui.AppTrace);
                Assert.Null(Ask(":CALC:MATH:MEM;:CALC:MATH:FUNC SUBT"));
                Assert.Equal("SUBT", Ask(":CALC:MATH:FUNC?"));
                // The trace label at the top right names the subtraction.
                Assert.Equal("Return Loss (Trace - Mem)", _gui.DisplayTrace.TraceLabelManager.TraceLabels.Single(l => l.Placement == PlacementEnum.TopRight).Text);
                // Two sweeps later, trace minus memory is zero to three decimals, so the trace has
                // not moved since the memory was stored.
                Assert.All(VnaApplicationTests.NextSweep(_gui.AppTrace, 2), v => Assert.Equal(0, v, 3));

                Assert.Null(Ask(":CALC:MATH:FUNC ADD"));
                Assert.Equal("ADD", Ask(":CALC:MATH:FUNC?"));
                float[] sum = VnaApplicationTests.NextSweep(_gui.AppTrace, 2);
                // With ADD, point 100 reads twice the memory value.
                Assert.Equal(2 * memory[100], sum[100], 3);
            }
            finally
            {
                // Turns the math off so later tests read the plain trace.
                Ask(":CALC:MATH:FUNC NONE");
            }
        }

        [Fact]
        public void TheStoredMemoryReadsTheSameEachTime()
        {
            // A Smith chart converts the memory to ohms as it is read.
            var trace = _gui.View.LiveTraces.Traces.First();
            // A Smith chart makes the memory query convert the stored values as they are read.
            trace.GraphType = ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.SmithChartImpedance;
            try
            {
                VnaApplicationTests.NextSweep(_gui.AppTrace);
                Assert.Null(Ask(":CALC:MATH:MEM"));
                var first = Ask(":CALC1:DATA? FMEM");
                Assert.True(first.Length > 10);
                // A second read of the converted memory must match the first, so reading does not
                // change what is stored.
                Assert.Equal(first, Ask(":CALC1:DATA? FMEM"));
            }
            finally
            {
                Ask(":CALC1:DATA? FDAT");
                // Set back to return loss for the tests that follow.
                trace.GraphType = ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.ReturnLoss;
                // The next test's sweeps must come in return loss again.
                VnaApplicationTests.NextSweep(_gui.AppTrace, 2);
            }
        }

        [Fact]
        public void AKMalePortWithThe20GHzKitAnswersKMAL()
        {
            // Saves the port's kit so the finally block can select it again.
            var kit = Ask(":SENS:CORR:CKIT:SEL1?");
            try
            {
                Assert.Null(Ask(":SENS:CORR:CKIT:SEL1 \"TOSLK50A-20\""));
                // The port's connector follows from the kit selected for it.
                Assert.Equal("KMAL", Ask(":SENS:CORR:COLL:CONN1?"));
            }
            finally
            {
                Ask(":SENS:CORR:CKIT:SEL1 " + kit);
            }
        }

        [Fact]
        public void ARefusedValueLeavesTheSetting()
        {
            // Empties the error list so the check below sees only this refusal.
            Ask("OEL?");
            // A value that is not accepted queues no reply; the refusal goes to the error list.
            Assert.Null(Ask(":SENS:SWE:RES 3"));
            Assert.Equal("ExecutionError::SENS:SWE:RES 3;", Ask("OEL?"));
            // The refused value leaves the resolution at 517.
            Assert.Equal("517", Ask(":SENS:SWE:RES?"));
        }

        [Fact]
        public void AWholeFileSentByFilePutReplacesALongerOneOfTheSameName()
        {
            // The command writes under /User/Internal.
            System.IO.Directory.CreateDirectory("/User/Internal");
            try
            {
                // "#211": one length digit follows, the length is 11, and the block is "hello
                // world"; "1" reports success.
                Assert.Equal("1", Ask(":BAS:FIL:PUT \"internal/put.txt\",#211hello world"));
                // "#13abc": a 3-byte block replacing the 11-byte file of the same name.
                Assert.Equal("1", Ask(":BAS:FIL:PUT \"internal/put.txt\",#13abc"));
                // Nothing of the longer file is left after "abc".
                Assert.Equal("abc", System.IO.File.ReadAllText("/User/Internal/put.txt"));
            }
            finally
            {
                System.IO.File.Delete("/User/Internal/put.txt");
            }
        }

        [Fact]
        public void AUserKitShortWithoutASuffixIsTheFirst()
        {
            // Saves the second short's offset for the finally block.
            var before = Ask(":SENS:CORR:CKIT:USER1:WGU:SSLT:SHOR2? OFFS");
            try
            {
                Assert.Null(Ask(":SENS:CORR:CKIT:USER1:WGU:SSLT:SHOR2 OFFS,5"));
                // USER stands for USER1 and SHORt for SHORt1.
                Assert.Equal("5;" + Ask(":SENS:CORR:CKIT:USER1:WGU:SSLT:SHOR1? OFFS"), Ask(":SENS:CORR:CKIT:USER:WGU:SSLT:SHOR2? OFFS;:SENS:CORR:CKIT:USER1:WGU:SSLT:SHOR? OFFS"));
            }
            finally
            {
                Ask(":SENS:CORR:CKIT:USER1:WGU:SSLT:SHOR2 OFFS," + before);
            }
        }

        [Fact]
        public void MnemonicFormsAreTaken()
        {
            // The three settings are saved as one reply split on ';' and restored the same way.
            var before = Ask(":SENS:SWE:FREQ:RES?;:SENS:SWE:RFIM?;:CALC:MARK1:TRAC?").Split(';');
            try
            {
                Assert.Null(Ask(":SENS:SWE:FREQ:RES HIGH;:SENS:SWE:RFIM LOW;:CALC:MARK1:TRAC VALL"));
                // RFIM is set with LOW and answers 1; the other two answer with the mnemonic they
                // were given.
                Assert.Equal("HIGH;1;VALL", Ask(":SENS:SWE:FREQ:RES?;:SENS:SWE:RFIM?;:CALC:MARK1:TRAC?"));
            }
            finally
            {
                Ask(":SENS:SWE:FREQ:RES " + before[0] + ";:SENS:SWE:RFIM " + before[1] + ";:CALC:MARK1:TRAC " + before[2]);
            }
        }
    }
}
