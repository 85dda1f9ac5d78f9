/*
 * Drives the core's channels and applications through shared static state: one system control
 * built by CoreFactory and one lazily made application on channel 1's named controllers, which two
 * tests use and restore afterwards. Each application is started with InitApplication and
 * EnterIdleState. The tests then check three things: data is post-processed only outside the idle
 * state, a hold and resume around an application switch reaches the applications, and
 * setting-change actions wait for ExitIdleState. The message center tests build the factory's
 * single instance, send messages through MessageCenter.Instance, and rebuild it with logging off
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZENDARO.Common.EventLog;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.MessageCenters.Factory;
using ZENDARO.Core;
using ZENDARO.Core.Actions;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Ham;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Core.StateMachine;
using ZENDARO.ObjectContainer;
using ZENDARO.SysServices.EventLogs;
using Xunit;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The core (004) as the program builds and drives it: CoreFactory builds the system control
    /// and registers each channel's state, action and post-processing controllers; the
    /// applications are made on those controllers (as the application factories do) and driven
    /// through idle, running and hold, switched on a channel, and given setting changes.
    /// </summary>
    public class CoreTests
    {
        // As ServiceFactory.Build does on the start path.
        private static readonly ISystemControl Core = CoreFactory.Instance().GetCoreControl(null);

        // One application on channel 1's controllers for the class (each application made on
        // them also post-processes their data); the program's VNA application takes them later.
        private static readonly Lazy<Application> Channel1 = new Lazy<Application>(() => CoreApplication(MTEnum.ChannelEnum.Ch1));

        /// <summary>
        /// The state, action and processing controllers are resolved under one name, the core
        /// application name joined to the channel's entry in ChannelString (indexed by the enum's
        /// integer value), so all three belong to the same channel.
        /// </summary>
        private static Application CoreApplication(MTEnum.ChannelEnum channel)
        {
            var store = ObjectRepository.GetAppObjectStoreContainer();
            var name = MTConstants.CoreAppName + MTConstants.ChannelString[(int)channel];
            return new Application(store.ResolveNamed<IStateController>(name), store.ResolveNamed<IActionController>(name),
                store.ResolveNamed<IApplicationProcessingController>(name), MTEnum.ApplicationEnum.VnaTR);
        }

        /// <summary>
        /// Polls every 10 ms for up to 10 s. The final assert checks the condition again, so a
        /// timeout fails the test instead of returning quietly.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
                Thread.Sleep(10);
            Assert.True(condition());
        }

        [Fact]
        public void SweepDataIsPostProcessedOnlyWhileTheApplicationRuns()
        {
            // What the test sets on channel 1's controllers is put back at the end.
            var app = Channel1.Value;
            // The cast reaches OnRunDelegate on the concrete controller. Its value is kept so the
            // finally block can put it back for the other test that uses the same shared
            // application.
            var processing = (ApplicationProcessingController)app.ProcessingController;
            var programsRun = processing.OnRunDelegate;
            var processed = new List<float>();
            // Records each processed context as a float. The assertions below expect the second
            // sweep's contexts to be 0 through 9.
            processing.OnRunDelegate = c => processed.Add((float)c.Context);
            var streamed = 0;
            EventHandler count = (s, e) => streamed++;
            // Counts every streamed point, processed or not, so the waits below measure sweep
            // progress independently of processing.
            app.StateController.DataQueue.OnChannelTraceData += count;
            var ham = new MockHamChannel();
            // Points from the HAM channel go into the application's data queue, the same queue
            // whose trace events are counted above.
            ham.OnRawMeasurementData += app.StateController.DataQueue.InjectRawTraceData;
            app.InitApplication();
            // Idle is entered before either sweep starts, so the first sweep's points arrive while
            // processing is held.
            app.EnterIdleState();
            app.StartSweep();
            ham.StartSweep();
            try
            {
                // Idle: the sweep's points are streamed but not processed.
                WaitFor(() => streamed >= 10);
                // Ten points streamed (one sweep of 10) and none processed.
                Assert.Empty(processed);

                app.ExitIdleState();
                WaitFor(() => streamed >= 20);
                // The next ten points, streamed after leaving idle, are processed in order with
                // contexts 0 to 9.
                Assert.Equal(Enumerable.Range(0, 10).Select(i => (float)i), processed);

                // Held for a setting change: the next sweep is dropped again.
                app.EnterIdleState();
                WaitFor(() => streamed >= 30);
                // Back in idle, a third sweep of ten streams with the count still at 10.
                Assert.Equal(10, processed.Count);
            }
            finally
            {
                // The sweep is stopped before the handlers are unhooked, so no point arrives with
                // the queue half-detached.
                ham.StopSweep();
                app.StateController.DataQueue.OnChannelTraceData -= count;
                processing.OnRunDelegate = programsRun;
            }
        }

        /// <summary>
        /// Records HoldSweep and ResumeSweep calls instead of sweeping, so the test can see which
        /// application each call reached.
        /// </summary>
        private class SweepingApplication : Application
        {
            public readonly List<string> Sweeps = new List<string>();

            public SweepingApplication(MTEnum.ApplicationEnum type) : base(type) { }

            public override void ResumeSweep() { Sweeps.Add("resume"); }

            public override void HoldSweep() { Sweeps.Add("hold"); }
        }

        [Fact]
        public void AnApplicationSwitchIsAnnouncedAndOnlyTheActiveApplicationResumes()
        {
            var channel = Core.ChannelCollection.ActiveChannel;
            var vna = new SweepingApplication(MTEnum.ApplicationEnum.VnaTR);
            var powerMeter = new SweepingApplication(MTEnum.ApplicationEnum.PowerMeter);
            // Replaces the active channel's applications with the two recorders; the base
            // constructor gives them no controllers.
            channel.ApplicationCollection = new List<IApplication> { vna, powerMeter };
            channel.ActiveApplication = vna;
            channel.ActiveApplicationType = MTEnum.ApplicationEnum.VnaTR;
            var switches = new List<TwoParamEventArgs<MTEnum.ApplicationEnum, MTEnum.ChannelEnum>>();
            channel.ActiveApplicationChangedEvent += (s, e) => switches.Add((TwoParamEventArgs<MTEnum.ApplicationEnum, MTEnum.ChannelEnum>)e);

            // Everything between hold and resume models the application switch.
            Core.HoldAllChannels();
            channel.ActiveApplication = powerMeter;
            channel.ActiveApplicationType = MTEnum.ApplicationEnum.PowerMeter;
            // The type is set twice on purpose: the single-event assertion below shows that
            // setting an unchanged type announces nothing.
            channel.ActiveApplicationType = MTEnum.ApplicationEnum.PowerMeter;
            Core.ResumeAllChannels();

            var change = Assert.Single(switches);
            Assert.Equal(MTEnum.ApplicationEnum.PowerMeter, change.Arg1);
            // The active channel is channel 1, so the announcement carries Ch1 with the new
            // application type.
            Assert.Equal(MTEnum.ChannelEnum.Ch1, change.Arg2);
            Assert.Equal(new[] { "hold" }, vna.Sweeps);
            // The old application is held but never resumed; the new one ends held then resumed.
            Assert.Equal(new[] { "hold", "resume" }, powerMeter.Sweeps);
        }

        [Fact]
        public void SettingChangesWaitForTheCommitAndRunOnceEachInActionTypeOrder()
        {
            var app = Channel1.Value;
            var executed = new List<string>();
            var done = new ManualResetEvent(false);
            // Only the post action signals completion, and it is listed twice in the first commit.
            var postAction = new ActionItem<int>(1, IntMTConstants.ActionType.PostAction, () => { executed.Add("post"); done.Set(); });
            var preAction = new ActionItem<int>(2, IntMTConstants.ActionType.PreAction, () => executed.Add("pre"));
            var preLocal = new ActionItem<int>(3, IntMTConstants.ActionType.PreLocal, () => executed.Add("local"));
            app.InitApplication();

            app.EnterIdleState();
            // Both lists are committed while idle; the second replaces CurrentActions after the
            // first SettingChanges call.
            app.ActionController.CurrentActions = new ActionList<int>(1, new List<IActionItem> { postAction, preAction, postAction }, false);
            app.SettingChanges();
            app.ActionController.CurrentActions = new ActionList<int>(2, new List<IActionItem> { preLocal, preAction }, false);
            app.SettingChanges();
            // Gives any early execution 200 ms to show up before asserting that nothing ran.
            Thread.Sleep(200);
            Assert.Empty(executed);

            app.ExitIdleState();
            Assert.True(done.WaitOne(10000));
            // Two lists containing post, pre, post and local, pre run as local, pre, post: one run
            // per action, ordered PreLocal, PreAction, PostAction.
            Assert.Equal(new[] { "local", "pre", "post" }, executed);
        }
    }

    /// <summary>
    /// The message center as SystemFactory.BuildMessageCenter builds it. The event log manager
    /// (031) is not in the build yet: a fake one keeps the entries.
    /// </summary>
    public class MessageCenterFactoryTests
    {
        /// <summary>
        /// Keeps entries in memory. WriteBack and WriteThrough both append, so the test does not
        /// depend on which one the center uses.
        /// </summary>
        private class Log : IACCFEventLog
        {
            public readonly List<IACCFEventLogEntry> Entries = new List<IACCFEventLogEntry>();
            public EventLogNameEnum LogType { get; set; }
            public string LogPath { get { return null; } }
            public bool EnableWrite { get; set; }
            public int MaxNumOfEntries { get { return 100; } }
            public int EntryCount { get { return Entries.Count; } }
            public void Clear() { Entries.Clear(); }
            public void SaveLogFile() { }
            public void CopyLogFile(string destinationFolder) { }
            public void WriteBack(IACCFEventLogEntry entry) { Entries.Add(entry); }
            public void WriteThrough(IACCFEventLogEntry entry) { Entries.Add(entry); }
            public event EventHandler RequestSavingLogEvent { add { } remove { } }
            public void Dispose() { }
        }

        private class LogManager : IEventLogManager
        {
            /// <summary>
            /// One log per EventLogNameEnum value, each tagged with its own name, so GetLog finds
            /// every name.
            /// </summary>
            public readonly Dictionary<EventLogNameEnum, Log> Logs =
                Enum.GetValues(typeof(EventLogNameEnum)).Cast<EventLogNameEnum>().ToDictionary(n => n, n => new Log { LogType = n });
            public int NumberOfLogs { get { return Logs.Count; } }
            public bool EnableLogging { get; set; }
            public IACCFEventLog GetLog(EventLogNameEnum logName) { return Logs[logName]; }
            public void SaveLogFiles() { }
            public void CopyLogFiles(string destinationFolder) { }
            public void IncrementFailureCounter() { }
            public void ClearFailureCounter() { }
            public void ClearLogs() { }
            public void LogsToXML() { }
            public event EventHandler<OneParamEventArg<int>> FailureCounterChangedEvent { add { } remove { } }
            public void Dispose() { }
        }

        [Fact]
        public void TheInstrumentsMessageCenterShowsCatalogueMessagesAndLogsThemWhereTheCatalogueSays()
        {
            var manager = new LogManager();
            try
            {
                // As on the instrument: Build(true, !IsSimulationMode, manager).
                var center = MessageCenterFactory.Build(true, true, manager);
                MessageEventArg shown = null;
                center.SystemMessageEvent += (s, e) => shown = e;

                // Messages go through the static MessageCenter.Instance, not the local variable,
                // and still reach the center just built.
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.FileNotExist);
                MessageCenter.Instance.LogKeyStroke(SourceEnum.Gui, "StartFreq", "1 GHz");

                Assert.Same(center, MessageCenterFactory.Instance());
                Assert.Equal(MessageTypeEnum.Warning, shown.MessageType);
                Assert.Equal(DisplayLocationEnum.StatusBar, Assert.Single(shown.DisplayLocation));
                var logged = Assert.Single(manager.Logs[EventLogNameEnum.Operation].Entries);
                Assert.Equal("MT", logged.ModuleName);
                Assert.Equal("FileNotExist", logged.Message);
                // The catalogue makes FileNotExist a status-bar warning logged to Operation, with
                // the source enum's name as the module.
                Assert.Equal(EventLogEntryType.Warning, logged.EntryType);
                // A keystroke goes to the KeyStrokes log with the control name as its message.
                Assert.Equal("StartFreq", Assert.Single(manager.Logs[EventLogNameEnum.KeyStrokes].Entries).Message);

                // In simulation the messages are still shown, but nothing is logged.
                var simulated = new LogManager();
                shown = null;
                // Building again replaces the instance. The handler is attached to the new center,
                // so shown proves the message went there.
                MessageCenterFactory.Build(true, false, simulated).SystemMessageEvent += (s, e) => shown = e;
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.FileNotExist);
                Assert.Equal(MessageEnum.FileNotExist, shown.MessageID);
                Assert.All(simulated.Logs.Values, l => Assert.Empty(l.Entries));
            }
            finally
            {
                // Resets the factory with logging off and no manager, so the center built here
                // does not reach later tests.
                MessageCenterFactory.Build(false, false, null);
            }
        }
    }
}
