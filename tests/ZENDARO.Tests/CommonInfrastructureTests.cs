/*
 * Exercises the shared code of the instrument application through its public entry points: unit
 * parsing and display, range and sweep validators, the message center's events, the cable list
 * file, the knob's acceleration and the telnet console. Several classes reach process-wide
 * singletons (CableList.Instance, TelnetServer.Instance) and the custom directory on disk, so
 * tests that share them depend on the state earlier calls leave behind. The console tests open
 * real TCP connections on free local ports and read the server's replies line by line until an
 * expected text shows up.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Twiddler;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;
using ZENDARO.Remoting;
using Xunit;
using static ZENDARO.Common.Terminator;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The shared infrastructure of 039 as the presenters, the SCPI handlers and the remote console
    /// use it: units of the view text, validators, status messages, the cable list, the knob's
    /// acceleration and the telnet console.
    /// </summary>
    public class UnitConversionTests
    {
        public UnitConversionTests()
        {
            // As at start-up: the parameter factory picks the instrument's unit resolutions.
            ParameterFactory.GetInstrumentName();
        }

        [Fact]
        public void ViewTextIsParsedIntoBaseUnits()
        {
            // The view text carries value and unit separated by a comma, and the prefix scales it
            // to the base unit: 2.5 GHz becomes 2.5e9 Hz, 1.5 ms becomes 0.0015 s and 10 ft
            // becomes 3.048 (10 × 0.3048).
            Assert.Equal(2.5e9, "2.5,GHz".MSKParse(TerminatorType.Hz), 3);
            Assert.Equal(1.5e-3, "1.5,ms".MSKParse(TerminatorType.Second), 12);
            Assert.Equal(3.048, "10,ft".MSKParse(TerminatorType.Foot), 6);
        }

        [Fact]
        public void ValuesAreShownWithTheirPrefixAndTheUnitResolution()
        {
            // 2.5e9 Hz is shown in MHz with a thousands separator, while the power value is cut to
            // two decimals, so -3.14159 shows as -3.14 dB.
            Assert.Equal("2,500 MHz", UnitConversion.GetDisplayValueAndUnitsWPredefinedDecimal(2.5e9, TerminatorType.Hertz));
            Assert.Equal("-3.14 dB", UnitConversion.GetDisplayValueAndUnitsWPredefinedDecimal(-3.14159, TerminatorType.PowerUnit));
            // Unlike the display form above, the presentation string keeps the comma between value
            // and unit and puts no thousands separator into 2500.
            Assert.Equal("2500,MHz", "2500000000,Hz".ToPresentationString());
        }
    }

    public class ValidatorTests
    {
        [Fact]
        public void RangeAndPrecisionValidatorClampsThenRoundsToTheStep()
        {
            // The spec allows 0 to 100 in steps of 0.5, so each check below reports one outcome
            // and hands back the corrected value through the out argument.
            var validator = new RangeAndPrecisionValidator<double>(new ValidationSpec<double>(0, 100, 0.5));
            double result;

            // 150 lies above the maximum and is clamped to 100 rather than rejected without a
            // value.
            Assert.Equal(ValidationResult.OutOfAbsoluteRange, validator.Validate(150, out result));
            Assert.Equal(100, result);
            Assert.Equal(MessageEnum.OutOfAbsoluteRange, ValidationResult.OutOfAbsoluteRange.ToMessage());
            // 10.3 lies in range but off the 0.5 grid, and it comes back as the nearest grid
            // value, 10.0.
            Assert.Equal(ValidationResult.BadPrecision, validator.Validate(10.3, out result));
            Assert.Equal(10.0, result, 9);
            Assert.Equal(ValidationResult.Valid, validator.Validate(10.5, out result));
            Assert.Equal(10.5, result);
        }

        [Fact]
        public void SweepValidatorPushesStopAwayFromStartByTheMinimumSpan()
        {
            // Start and stop may each lie between 1 MHz and 6 GHz, and they must stay at least 1
            // MHz apart.
            var sweep = new SweepValidator<double>(new ValidationSpec<double>(1e6, 6e9), new ValidationSpec<double>(1e6, 6e9), 1e6);
            double stop = 2e9, start;

            // A start of 2 GHz equals the current stop, so the stop is pushed up by the minimum
            // span to 2.001e9 and the result is Adjusted. The stop spec's minimum also moves to
            // start plus span.
            Assert.Equal(ValidationResult.Adjusted, sweep.ValidateStart(2e9, ref stop, out start));
            Assert.Equal(2e9, start);
            Assert.Equal(2.001e9, stop);
            Assert.Equal(2.001e9, sweep.StopValidationSpec.Min);
        }

        [Fact]
        public void DecimalComparatorMatchesValuesWithinItsTolerance()
        {
            // The tolerance is 0.1: 1.05 and 1.0 differ by 0.05 and count as equal, while 1.2 and
            // 1.0 differ by 0.2 and do not.
            var comparator = new ZENDARO.Common.Calculator.Comparator<decimal>(0.1m);

            Assert.True(comparator.EqualTo(1.05m, 1.0m));
            Assert.True(comparator.NotEqualTo(1.2m, 1.0m));
        }
    }

    public class MessageCenterTests
    {
        [Fact]
        public void MessagesWithoutAWindowBecomeStatusMessagesAndBoxesGetADismissButton()
        {
            // The handlers only keep the last argument raised, so the asserts read what each event
            // carried.
            var center = new MessageEventHandler();
            MessageEventArg message = null;
            MessageBoxEventArg box = null;
            center.SystemMessageEvent += (s, e) => message = e;
            center.MessageBoxShowEvent += (s, e) => box = e;

            // The prefix and text are joined without an added space. Although Warning is passed,
            // the status message arrives as a transient Info with the status bar as its one
            // location.
            center.ShowMessage("Cal ", "done", MessageTypeEnum.Warning, DisplayLocationEnum.StatusBar);
            // Null button names still give the box a single Dismiss button.
            center.ShowMessageBox("Title", "Text", 10, null);

            Assert.Equal("Cal done", message.CustomMessage);
            Assert.Equal(MessageTypeEnum.Info, message.MessageType);
            Assert.Equal(DisplayModeEnum.Transient, message.DisplayMode);
            Assert.Equal(DisplayLocationEnum.StatusBar, Assert.Single(message.DisplayLocation));
            Assert.Equal(MessageEnum.None, message.ReplaceID);
            Assert.Equal(new[] { "Dismiss" }, box.ButtonNames);
        }
    }

    public class CableListTests
    {
        /// <summary>
        /// The version line in this header is what CableListVersion reports, and the tests swap its
        /// number to tell the loaded files apart.
        /// </summary>
        private const string Header = "# Cable list\n# Version 1.07\n";

        [Fact]
        public void CableListIsReadScaledAndReplacedByALoadedFile()
        {
            // Each line is tab-separated: the name, the velocity in thousandths, then three pairs
            // of frequency in MHz and loss. The asserts show 660 read as 0.66 and 2000 as 2e9 Hz.
            File.WriteAllText(Constants.CustomDirectory + "cablelist.txt", Header +
                "RG-8/U\t660\t1000\t220\t2000\t330\t4000\t500\n" +
                "LMR-400\t850\t1000\t130\t2000\t190\t4000\t270\n" +
                "Belden 9913\t840\t1000\t140\t2000\t200\t4000\t290\n");
            // The singleton is read after the file is written to the custom directory.
            var cables = CableList.Instance;

            Assert.Equal("1.07", cables.CableListVersion);
            // The file's first cable stays first (the default), the others are sorted.
            Assert.Equal(new[] { "RG-8/U", "Belden 9913", "LMR-400" }, cables.CableNameList);
            var rg8 = cables.GetCableInfo("RG-8/U");
            Assert.Equal(0.66, rg8.PropVelocity, 6);
            Assert.Equal(2e9, rg8.Frequency2);
            // Loss for RG-8/U at 0.25 GHz and at 3 GHz. Both points lie outside or between the
            // file's 1, 2 and 4 GHz entries, so the result comes from the three stored pairs
            // rather than a direct lookup.
            Assert.Equal(0.11, CableList.ComputeCableLoss(1e8, 0.25e9, rg8), 3);
            Assert.Equal(0.415, CableList.ComputeCableLoss(1e8, 3e9, rg8), 3);

            var loaded = Path.GetTempFileName();
            File.WriteAllText(loaded, Header.Replace("1.07", "1.08") + "Heliax\t880\t1000\t70\t2000\t100\t4000\t150\n");
            // Loading a file replaces the whole list, so only the loaded file's one cable remains.
            cables.LoadCableList(loaded);
            File.Delete(loaded);

            Assert.Equal("1.08", cables.CableListVersion);
            Assert.Equal(new[] { "Heliax" }, cables.CableNameList);
        }

        [Fact]
        public void AFileThatDoesNotParseLeavesTheListItWasToReplace()
        {
            var cables = CableList.Instance;
            var good = Path.GetTempFileName();
            var bad = Path.GetTempFileName();
            File.WriteAllText(good, Header +
                "RG-8/U\t660\t1000\t220\t2000\t330\t4000\t500\n" +
                "LMR-400\t850\t1000\t130\t2000\t190\t4000\t270\n" +
                "Belden 9913\t840\t1000\t140\t2000\t200\t4000\t290\n");
            // The velocity of the one cable is no number.
            File.WriteAllText(bad, Header.Replace("1.07", "1.09") + "Heliax\tfast\t1000\t70\t2000\t100\t4000\t150\n");
            try
            {
                // The good file is loaded first so the state the bad load must keep is known,
                // whatever earlier tests left in the singleton.
                cables.LoadCableList(good);
                cables.LoadCableList(bad);
            }
            finally
            {
                // The temporary files are removed even when a load throws.
                File.Delete(good);
                File.Delete(bad);
            }

            // The list loaded before is back, in the custom folder too.
            Assert.Equal("1.07", cables.CableListVersion);
            Assert.Equal(new[] { "RG-8/U", "Belden 9913", "LMR-400" }, cables.CableNameList);
            // The restored list is also back in the custom directory's file on disk.
            Assert.Contains("LMR-400", File.ReadAllText(Constants.CustomDirectory + "cablelist.txt"));
        }
    }

    public class TwiddleTests
    {
        [Fact]
        public async Task FastClicksAccelerateAndTheDecelerationRunsInTheBackground()
        {
            var twiddle = new Twiddle();
            Func<double> step = null;
            // Thirty quick clicks drive the step up to its ceiling of 100000. The returned
            // delegate reads the current step each time it is called, so it shows later decay as
            // well.
            for (int i = 0; i < 30; i++)
                step = twiddle.TwiddleForWard();
            Assert.Equal(100000.0, step());

            // [Async]: the deceleration loop runs on its own thread, so the call returns at once.
            var start = Task.Run(() => twiddle.StartDecelerateThread());
            try
            {
                // If StartDecelerateThread blocked, the two-second delay would finish first and
                // the assertion would fail.
                Assert.Same(start, await Task.WhenAny(start, Task.Delay(2000)));
                var until = DateTime.Now.AddSeconds(10);
                // The loop polls for up to ten seconds until the step has fallen back to its floor
                // of 1000.
                while (step() > 1000.0 && DateTime.Now < until)
                    await Task.Delay(50);
                Assert.Equal(1000.0, step());
            }
            finally
            {
                // Stopping the deceleration thread keeps it from running on after the test ends.
                twiddle.StopDecelerateThread();
            }
        }
    }

    public class RemoteConsoleTests
    {
        [Fact]
        public void ConsoleListsItsOptionsAndHandsWTextToTheScpiHandler()
        {
            // Binding to port 0 lets the system pick a free port, which is read and then released
            // for the server to use.
            var probe = new TcpListener(IPAddress.Any, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var scpi = new BlockingCollection<string>();
            // Every program message the console passes on is queued here so the test can wait for
            // it.
            TelnetServer.Instance.SetScpiParserHandler(scpi.Add);
            TelnetServer.Instance.BeginListen(port, s => s, OptionHelper.GetDefaultOptionsFactory());

            using (var client = Connect(port))
            {
                client.ReceiveTimeout = 10000;
                var reader = new StreamReader(client.GetStream());
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                // The server greets each client and waits for Enter before the session begins.
                ReadUntil(reader, "Press Enter to start...");
                writer.WriteLine();
                // The session turns tracing on first (-t).
                ReadUntil(reader, "Trace On");

                writer.WriteLine("-h");
                var help = ReadUntil(reader, "--Help");
                // The help text lists each option with its description, and its last line is the
                // help option itself.
                Assert.Contains(help, l => l.Contains("-b, --Heartbeatoff") && l.Contains("Stop the application heartbeat"));
                Assert.Contains("-h, -H, --Help", help.Last());

                writer.WriteLine("-w *IDN?");
                string command;
                Assert.True(scpi.TryTake(out command, 10000));
                // The text after -w reaches the handler with a newline and a NUL appended.
                Assert.Equal("*IDN?\n\0", command);

                writer.WriteLine("-q");
                // An option the console does not know is answered with a message and does not end
                // the session.
                ReadUntil(reader, "-q is unknown");
            }
        }

        [Fact]
        public void WWithoutAProgramMessageIsUnknownAndTheSessionGoesOn()
        {
            var port = Listen();

            using (var client = Connect(port))
            {
                var reader = Start(client, out var writer);

                // -w with no program message is reported as unknown, and the help that follows
                // shows the session still answers.
                writer.WriteLine("-w");
                ReadUntil(reader, "-w is unknown");
                writer.WriteLine("-h");
                ReadUntil(reader, "--Help");
            }
        }

        [Fact]
        public void EachSessionGetsTheHelpItAsksFor()
        {
            var port = Listen();

            using (var first = Connect(port))
            using (var second = Connect(port))
            {
                var firstReader = Start(first, out var firstWriter);
                var secondReader = Start(second, out var secondWriter);

                // The second session asks first, and each reader must get its own help, which
                // shows that replies go back to the session that asked.
                secondWriter.WriteLine("-h");
                ReadUntil(secondReader, "--Help");
                firstWriter.WriteLine("-h");
                ReadUntil(firstReader, "--Help");
            }
        }

        private static int Listen()
        {
            var probe = new TcpListener(IPAddress.Any, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // No SCPI handler is set here, so these sessions do not rely on -w reaching one.
            TelnetServer.Instance.BeginListen(port, s => s, OptionHelper.GetDefaultOptionsFactory());
            return port;
        }

        /// <summary>Starts the session, which turns tracing on first (-t).</summary>
        private static StreamReader Start(TcpClient client, out StreamWriter writer)
        {
            client.ReceiveTimeout = 10000;
            var reader = new StreamReader(client.GetStream());
            writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
            ReadUntil(reader, "Press Enter to start...");
            writer.WriteLine();
            ReadUntil(reader, "Trace On");
            return reader;
        }

        /// <summary>
        /// BeginListen may not accept connections at once, so refused connections are retried every
        /// 100 ms for up to ten seconds before the last error is rethrown.
        /// </summary>
        private static TcpClient Connect(int port)
        {
            var until = DateTime.Now.AddSeconds(10);
            while (true)
            {
                try
                {
                    return new TcpClient("localhost", port);
                }
                catch (SocketException)
                {
                    if (DateTime.Now > until)
                        throw;
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>The lines read up to and with the first that contains the text.</summary>
        private static List<string> ReadUntil(StreamReader reader, string text)
        {
            var lines = new List<string>();
            string line;
            do
            {
                line = reader.ReadLine();
                // A null line means the server closed the stream before the text arrived, and that
                // fails the test rather than looping forever.
                Assert.NotNull(line);
                lines.Add(line);
            } while (!line.Contains(text));
            return lines;
        }
    }
}
