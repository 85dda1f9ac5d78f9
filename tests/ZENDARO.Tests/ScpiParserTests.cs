/*
 * Tests the SCPI parser with a command set loaded from this assembly and a fake current view.
 * Build runs once, from a static field initializer: it loads the common commands, builds a command
 * tree from the cCommandString methods here for the execution control, and sets a proxy-based view
 * as the controller's current view, so *IDN? and SCPIRule checks read a fixed model, options and
 * active application. Ask frames each message with newline and NUL, parses it and reads any reply
 * off the TMC out-queue; one test drives the telnet console instead. Parser, error list, marker
 * frequencies and fake view are shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using SonicMsgQueues;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.CommonApp.SCPI.ExecutionControl;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.View;
using ZENDARO.SCPI.Handler.Aspects;
using ZENDARO.VnaGui.View;
using Xunit;
using static ZENDARO.Common.SCPI.Applicable;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The SCPI parser (022) as cScpiParserFactory builds it: the common commands (042) loaded from
    /// ZENDARO.SCPI.CommonCommands.dll beside ZENDARO.dll, the telnet console on port 1234, replies
    /// on the TMC out-queue. ScpiTestCommands, loaded by the same loader from this assembly, stands
    /// for the base and application command sets that come later.
    /// </summary>
    public class ScpiParserTests
    {
        /// <summary>
        /// Initialized once, before first use; every test shares this parser and its error list.
        /// </summary>
        private static readonly cParser Parser = Build();

        private static cParser Build()
        {
            var parser = cScpiParserFactory.GetScpiParser();
            cScpiParserFactory.InitCommonScpiCommandTable("");
            var commands = new cScpiCommands();
            // Scans this assembly for methods carrying cCommandString, so ScpiTestCommands becomes
            // the command tree.
            commands.BuildCommandTree<cCommandStringAttribute>("ZENDARO.Tests.dll", "");
            // The execution control looks commands up in this tree, so headers below resolve to
            // ScpiTestCommands.
            cExecutionControl.ScpiCommands = commands;

            // The GUI's view (015, 006) is not in the build: the current view answers what *IDN?
            // and SCPIRule read, with a spectrum application active.
            var answers = new Dictionary<string, object>
            {
                { "ModelNumberProperty", "S331L" }, { "OptionsInstalledProperty", "10" },
                { "ExternalSerialNumberProperty", 1234567 }, { "PackageInfoProperty", "V1.2.3" },
                { "ApplicationType", CoreGuiEnum.ApplicationEnum.Spectrum }, { "ActiveApplicationType", CoreGuiEnum.ApplicationEnum.Spectrum },
            };
            // SystemControl answers from the same table, so both proxies report the same model and
            // application.
            answers["SystemControl"] = Fake<ISystemControl>(answers);
            ((ViewController)ViewController.GetController()).CurrentView = Fake<ISystemView>(answers);
            return parser;
        }

        [Fact]
        public void TheConsoleRunsEachUnitOfAMessageAndTheTmcQueueGetsTheRepliesJoined()
        {
            using (var client = Connect(1234))
            {
                // A missing line fails after 10 s instead of blocking the test.
                client.ReceiveTimeout = 10000;
                var reader = new StreamReader(client.GetStream());
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                // The console waits for Enter after its banner and confirms with "Trace On" before
                // taking messages.
                ReadUntil(reader, l => l.Contains("Press Enter to start..."));
                writer.WriteLine();
                ReadUntil(reader, l => l.Contains("Trace On"));
                // Emptied so the queue holds only this message's reply.
                TmcMessageQueue.Instance.Purge_MsgOutQueue();

                writer.WriteLine("-w *idn?;*OPC?");
                // The console echoes each unit's reply on its own line with a leading space;
                // reading stops at the *OPC? reply " 1".
                Assert.Contains(" Rendalor,S331L/10,1234567,V1.2.3", ReadUntil(reader, l => l == " 1"));
                // The queue gets the two units' replies joined by ';' in one message.
                Assert.Equal("Rendalor,S331L/10,1234567,V1.2.3;1", Reply());
            }
        }

        [Fact]
        public void HeadersMatchInShortOrLongFormWithOrWithoutOptionalPartsAndNumericSuffixes()
        {
            // Long form with the optional SENSe and marker suffix 2; setting queues no reply.
            Assert.Null(Ask(":SENSe:MARKer2:FREQuency 1.5 GHZ"));
            // Lowercase short form without SENSe finds the same marker; the stored text is the
            // number and its unit in upper case.
            Assert.Equal("1.5 GHZ", Ask("mark2:freq?"));
            // MARK without a suffix is marker 1; "marker12" takes a two-digit suffix.
            Assert.Null(Ask(":SENS:MARK:FREQ 7;:sense:marker12:frequency 2E+3 khz"));
            // A number with no unit is stored with an empty suffix, hence "7 " with its trailing
            // space.
            Assert.Equal("7 ;2E+3 KHZ", Ask(":MARK:FREQ?;MARK12:FREQ?"));
            // Marker 2 keeps its value after markers 1 and 12 are set.
            Assert.Equal("1.5 GHZ", Ask(":SENS:MARK2:FREQ?"));
        }

        [Fact]
        public void ParametersKeepTheirKindAndUnit()
        {
            // Each parameter keeps its kind. Number and unit are upper-cased, quoted string data
            // is upper-cased without its quotes, character data is kept, and a block keeps its
            // bytes and case.
            Assert.Equal("DecimalNumeric:-3.5E-2:MV|String:ANT 1:|Character:ON:|ArbitraryBlock:hello:",
                Ask(":TEST:PARameters? -3.5e-2 mV,'Ant 1',on,#15hello"));
            // Two parameters where four handlers are declared are answered with CommandError.
            Assert.Equal("CommandError", Ask(":TEST:PAR? 1,2"));
        }

        [Fact]
        public void ABadHeaderIsACommandErrorThatTheErrorQueueKeeps()
        {
            Ask("OEL?");
            // An unknown header is answered with CommandError and logged.
            Assert.Equal("CommandError", Ask(":SENS:NOSuch?"));
            // *RST has no handler here: nothing is queued, but an error is logged.
            Assert.Null(Ask("*RST"));
            // The count is read in lowercase and reads 2 without emptying the list.
            Assert.Equal("2", Ask("oelc?"));
            Assert.Equal("CommandError::SENS:NOSuch?;CommandError:*RST;", Ask("OEL?"));
            // Reading the list emptied it.
            Assert.Equal("0", Ask("OELC?"));
        }

        [Fact]
        public void ACommandThatItsRuleGatesOffInTheActiveApplicationOrOnThisModelDoesNotRun()
        {
            // SCPIRule allows this one only in HD, and the fake view's active application is
            // Spectrum.
            Assert.Equal("CommandError", Ask(":TEST:GATed?"));
            // A rule naming Spectrum among its modes lets the command run.
            Assert.Equal("ran", Ask(":TEST:OPEN?"));
            // The instrument here is the Sonic, model S331L.
            Assert.Equal("ran", Ask(":TEST:SON?"));
            // A model rule for a model other than the one the fake view reports refuses the
            // command.
            Assert.Equal("CommandError", Ask(":TEST:KITT?"));
        }

        [Fact]
        public void ABaseCommandSetBuiltWithoutAModelKeyLeavesOutTheCommandsOfEachModelInsteadOfFailingOnTheirSharedHeaders()
        {
            // The base set defines :INSTrument:CATalog:FULL once for the S331L and once for the
            // S820E; without a model neither is in the table, and the unkeyed commands are.
            var commands = new cScpiCommands();
            // An empty model key, the case this test covers.
            commands.BuildCommandTree<cCommandStringAttribute>("ZENDARO.SCPI.BaseCommands.dll", "");
            // Lookup takes the header as short mnemonics; the header each model defines is absent.
            Assert.Null(commands.Lookup(new[] { "INST", "CAT", "FULL" }.Select(m => new cMnemonic(m)).ToList()));
            // A header with no model rule is in the table.
            Assert.NotNull(commands.Lookup(new[] { "BAS", "SCRN", "SCH" }.Select(m => new cMnemonic(m)).ToList()));
        }

        /// <summary>
        /// Parses one message framed as the console and the TMC queue hand it over (newline, then
        /// NUL); the reply on the TMC out-queue, if any.
        /// </summary>
        private static string Ask(string message)
        {
            TmcMessageQueue.Instance.Purge_MsgOutQueue();
            Parser.ParseInputMessage((message + "\n\0").ToCharArray());
            // No queued message means a setting-only message, returned as null.
            return TmcMessageQueue.Instance.MessagesCurrentlyOnOutQue() == 0 ? null : Reply();
        }

        private static string Reply()
        {
            tmcMessage reply = null;
            // Reads one queued message and fails unless the read succeeds.
            Assert.Equal(OpenNETCF.WindowsCE.Messaging.ReadWriteResult.Success, TmcMessageQueue.Instance.Read_MsgOutQueue(ref reply));
            return new string(reply.msgChars);
        }

        private static TcpClient Connect(int port)
        {
            // The console may not be listening yet; connecting is retried every 100 ms for 10 s.
            var until = DateTime.Now.AddSeconds(10);
            while (true)
            {
                // After the deadline the filter no longer matches, so the SocketException reaches
                // the test.
                try { return new TcpClient("localhost", port); }
                catch (SocketException) when (DateTime.Now < until) { Thread.Sleep(100); }
            }
        }

        /// <summary>The lines read up to and with the first that matches.</summary>
        private static List<string> ReadUntil(StreamReader reader, Func<string, bool> match)
        {
            var lines = new List<string>();
            do
            {
                // ReadLine returns null at the end of the stream; the assertion below then fails
                // instead of looping.
                lines.Add(reader.ReadLine());
                Assert.NotNull(lines.Last());
            } while (!match(lines.Last()));
            return lines;
        }

        /// <summary>
        /// An object of the interface that answers its properties from the table, other interfaces
        /// with another such object, a sequence with one, anything else with the default.
        /// </summary>
        private static T Fake<T>(Dictionary<string, object> answers)
        {
            // Every member call on the transparent proxy of T goes to FakeView.Invoke.
            return (T)new FakeView(typeof(T), answers).GetTransparentProxy();
        }

        private sealed class FakeView : RealProxy
        {
            private readonly Dictionary<string, object> _answers;

            public FakeView(Type type, Dictionary<string, object> answers) : base(type)
            {
                _answers = answers;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var type = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                object value;
                // Property getters are looked up without "get_": get_ModelNumberProperty finds the
                // "ModelNumberProperty" entry.
                if (!_answers.TryGetValue(call.MethodName.Replace("get_", ""), out value))
                {
                    // An IEnumerable<T> is answered with a one-element array holding a fake T
                    // sharing the same table.
                    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    {
                        var one = Array.CreateInstance(type.GetGenericArguments()[0], 1);
                        one.SetValue(new FakeView(type.GetGenericArguments()[0], _answers).GetTransparentProxy(), 0);
                        value = one;
                    }
                    else if (type.IsInterface)
                        value = new FakeView(type, _answers).GetTransparentProxy();
                    else if (type.IsValueType && type != typeof(void))
                        value = Activator.CreateInstance(type);
                }
                // Anything not matched above (classes, strings, void) returns null; the message
                // carries no out arguments.
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }
    }

    /// <summary>
    /// A command set in the form of the base and application ones, loaded by cScpiCommands from
    /// this assembly: a marker frequency with a unit, a query of its parameters' kinds, and two
    /// queries under SCPIRule, one for an application that is not the active one.
    /// </summary>
    public class ScpiTestCommands
    {
        /// <summary>
        /// Marker number to the text last set for it; shared by all tests through the one parser.
        /// </summary>
        private readonly Dictionary<int, string> _markerFrequencies = new Dictionary<int, string>();

        [cCommandString("[:SENSe]:MARKer#:FREQuency")]
        public cParser.eStatus MarkerFrequency(cProgramMessageUnit messageUnit)
        {
            // A header without a numeric suffix uses marker 1.
            var marker = messageUnit.NumericSuffixList.DefaultIfEmpty(1).First();
            // One handler serves the set form and the query form: the query returns the stored
            // text, the set form stores the decimal's text and unit joined by a space.
            return new CommandWithParam
            {
                QueryHandler = new QueryCommand { QueryDelegate = () => _markerFrequencies[marker].ToCharArray() },
                ParameterHandlers = new List<ParameterHandler>
                {
                    new ParameterHandler
                    {
                        // Only decimal numeric data is handled for the setting.
                        TypeHandlers = new Dictionary<cProgramData.eType, TypeHandler>
                        {
                            { cProgramData.eType.DecimalNumeric, new TypeHandler { ImportDelegate = d => _markerFrequencies[marker] = d.DataString + " " + d.DataSuffix } }
                        }
                    }
                }
            }.Run(messageUnit);
        }

        [cCommandString(":TEST:PARameters")]
        public cParser.eStatus Parameters(cProgramMessageUnit messageUnit)
        {
            // A new list for each call, so one query's kinds do not carry into the next.
            var kinds = new List<string>();
            // Each parameter is recorded as kind, data and unit joined by ':'; a block's bytes are
            // turned into text.
            Action<cProgramData> import = d => kinds.Add(d.Type + ":" + (d.Type == cProgramData.eType.ArbitraryBlock ? new string(d.DataBlock.ToArray()) : d.DataString) + ":" + d.DataSuffix);
            var all = new Dictionary<cProgramData.eType, TypeHandler>();
            // Every data kind maps to the same import.
            foreach (cProgramData.eType type in Enum.GetValues(typeof(cProgramData.eType)))
                all[type] = new TypeHandler { ImportDelegate = import };
            // Four parameter handlers; the reply joins the recorded entries with '|'.
            return new QueryCommandWithParam
            {
                QueryDelegate = () => string.Join("|", kinds).ToCharArray(),
                ParameterHandlers = Enumerable.Range(0, 4).Select(i => new ParameterHandler { TypeHandlers = all }).ToList()
            }.Run(messageUnit);
        }

        /// <summary>
        /// Allowed only in HD mode.
        /// </summary>
        [cCommandString(":TEST:GATed")]
        [SCPIRule(AppModes.HD)]
        public cParser.eStatus Gated(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand { QueryDelegate = () => "ran".ToCharArray() }.Run(messageUnit);
        }

        /// <summary>
        /// Allowed only on the model the fake view reports.
        /// </summary>
        [cCommandString(":TEST:SONic")]
        [SCPIRule(Models.S331L)]
        public cParser.eStatus ForTheS331L(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand { QueryDelegate = () => "ran".ToCharArray() }.Run(messageUnit);
        }

        /// <summary>
        /// Allowed only on a model the fake view does not report.
        /// </summary>
        [cCommandString(":TEST:KITTyhawk")]
        [SCPIRule(Models.S820E)]
        public cParser.eStatus ForTheS820E(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand { QueryDelegate = () => "ran".ToCharArray() }.Run(messageUnit);
        }

        /// <summary>
        /// Allowed in HD or Spectrum mode.
        /// </summary>
        [cCommandString(":TEST:OPEN")]
        [SCPIRule(AppModes.HD | AppModes.Spectrum)]
        public cParser.eStatus Open(cProgramMessageUnit messageUnit)
        {
            return new QueryCommand { QueryDelegate = () => "ran".ToCharArray() }.Run(messageUnit);
        }
    }
}
