using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;
using ZENDARO.Common;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Tests
{
    /// <summary>
    /// An easyTest file run by the system control's easy test tool: the presenter (001) checks and
    /// loads the file, sends the SCPI steps through the system services' SCPI service to the
    /// parser, keeps the query replies in the file's memory slots and saves the results beside
    /// the file; the test answers the tool's events as the GUI's EttManager does. A super test job's
    /// section, picked in its list, runs its easyTest files the same way.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class EasyTestToolTests
    {
        private readonly ProgramGui _gui;

        public EasyTestToolTests(ProgramGui gui)
        {
            _gui = gui;
            cScpiParserFactory.SetVnaScpiCommandTableActive();
        }

        private const string Body = @"
  <Header>
    <FileType value=""easyTest"" />
    <Description value=""Stop frequency"" />
    <TimeStamp value=""2024-1-2-3-4-5-0"" />
    <EasyTestCompatibility version=""1.0.0"">
      <FirmwareFamily value=""Sonic"" />
      <FrequencyRange><Start value=""2"" unit=""MHz"" /><Stop value=""4"" unit=""GHz"" /></FrequencyRange>
      <Modes><Mode value=""TransmissionReflection"" /></Modes>
      <ETTClass value=""1"" />
    </EasyTestCompatibility>
  </Header>
  <Steps numberOfSteps=""3"">
    <Step type=""SCPI"" autoAdvance=""true"">
      <Title value=""Set"" /><Step_Number value=""1"" />
      <Command cmd="":SENS:FREQ:STOP"" param1=""1500000000"" />
    </Step>
    <Step type=""SCPI"" autoAdvance=""true"">
      <Title value=""Measure"" /><Step_Number value=""2"" />
      <Command cmd="":SENS:FREQ:STOP?"" result=""memory1"" />
      <Command cmd="":SENS:FREQ:STAR"" param1=""0.1"" opData1=""memory1"" operation1=""multiply"" />
    </Step>
    <Step type=""Save"" autoAdvance=""true"">
      <Title value=""Save"" /><Step_Number value=""3"" />
      <Format value=""DefaultMeasurement"" /><Base_Filename value=""result"" />
    </Step>
  </Steps>
</EasyTest>
";

        [Fact]
        public void AnEasyTestFileSetsTheSweepBySCPIKeepsTheQueryReplyAndSavesTheResult()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ett" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, "stop.ettx");
            // The checksum is the sum of the UTF-8 bytes after the checksum's line.
            var checksum = Encoding.UTF8.GetBytes(Body.Substring(1)).Sum(b => (long)b);
            System.IO.File.WriteAllText(path, "<EasyTest>\n  <Checksum>" + checksum + "</Checksum>" + Body);

            var ett = ((ISystemControl)ViewController.GetController().CurrentView.SystemControl).EasyTestTool;
            bool? completed = null;
            EventHandler entered = (s, e) => ett.MoveToNextStep();
            EventHandler<ZENDARO.Common.Events.OneParamEventArg<EttStep>> next = (s, e) =>
            {
                if (e.Arg1 == null)
                {
                    ett.CompletedEttMode();
                    return;
                }
                e.Arg1.Invoke();
                if (e.Arg1.AutoAdvance && ett.InEttState)
                    ett.MoveToNextStep();
            };
            EventHandler<ZENDARO.Common.Events.OneParamEventArg<bool>> exited = (s, e) => completed = e.Arg1;
            ett.EnteredEttModeEvent += entered;
            ett.NextStepEvent += next;
            ett.ExitedEttModeEvent += exited;
            try
            {
                ett.EnterEttMode(path);

                Assert.True(completed);
                Assert.False(ett.InEttState);
                Assert.Equal(1.5e9, _gui.App.LinearFrequencySweep.Stop);
                Assert.Equal(150e6, _gui.App.LinearFrequencySweep.Start);
                Assert.Equal("1500000000", EttFileParser.Instance.GetMemoryValue(MemoryLocation.memory1));
                // The results go to a folder of the run beside the file.
                var session = Directory.GetDirectories(Path.Combine(folder, "stop")).Single();
                Assert.NotEmpty(Directory.GetFiles(session, "result*"));
            }
            finally
            {
                ett.EnteredEttModeEvent -= entered;
                ett.NextStepEvent -= next;
                ett.ExitedEttModeEvent -= exited;
                cScpiParserFactory.GetScpiParser().ParseInputMessage(":SENS:FREQ:STAR 2 MHZ;:SENS:FREQ:STOP 4 GHZ\n\0".ToCharArray());
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ASuperTestSectionPickedInItsListRunsItsEasyTestSteps()
        {
            var system = (ISystemControl)ViewController.GetController().CurrentView.SystemControl;
            // The easyTest button of the shortcut menu opens its files only while the file data
            // is valid.
            Assert.True(system.File.IsDataValid());
            var folder = LoadJob(system, "stop.ett");
            var sections = system.SuperTest.JobSetLoaded.TestSets;

            // The sections list as the super test manager shows it: a double tap on the row (right
            // of its first 80 pixels) and Enter each pick the section.
            var list = new SelectableTouchList { Dock = DockStyle.Fill };
            list.ItemList = sections.Select((section, i) => new SelectableTouchItem((i + 1) + ". " + section.Name + " ( 0 of 1 test(s) completed )")).ToList();
            var picks = new List<int>();
            list.RowItemDoubleClickedEvent += (sender, e) => picks.Add(e.Arg1);
            using (var form = new Form { ClientSize = new System.Drawing.Size(500, 300) })
            {
                form.Controls.Add(list);
                form.Show();
                list.SelectedIndex = 0;
                list.Refresh();
                var touch = (Control)list.GetType().GetField("touchList1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
                foreach (var handler in new[] { "OnMouseDown", "OnMouseUp", "OnMouseDown", "OnMouseUp" })
                    Raise(touch, handler, new MouseEventArgs(MouseButtons.Left, 1, 300, 15, 0));
                Raise(touch, "OnKeyDown", new KeyEventArgs(Keys.Return));
            }
            Assert.Equal(new[] { 0, 0 }, picks);

            // The section's tests run in the easy test tool.
            RunAnswered(system, folder, done =>
            {
                system.SuperTest.Run(sections[picks[0]].Tests);
                Assert.True(done.WaitOne(10000));
            });
        }

        [Fact]
        public void ATestTappedInItsTestSetIsTickedAndReturnOnTheListRunsIt()
        {
            var system = (ISystemControl)ViewController.GetController().CurrentView.SystemControl;
            var folder = LoadJob(system, "sweep.ett");
            var section = system.SuperTest.JobSetLoaded.TestSets[0];
            RunAnswered(system, folder, done =>
            {
                // The section's test set window on the dialog form, as the super test manager
                // shows it: a tap on the test's name (not on its check box), then Return on the
                // tapped list.
                var window = new ZENDARO.Gui.EasyTestToolManager.TestSetWindow.TestSetWindow { TestSet = section, SuperTestView = system.SuperTest };
                using (var form = new ZENDARO.Gui.Common.Forms.Dialogs.DialogBaseForm((ZENDARO.Gui.IDialogsManager)new GuiScreenTests.DialogArea().GetTransparentProxy(), GuiScreenTests.KeyboardLayout()))
                {
                    form.AppControl = window;
                    form.Show();
                    form.Refresh();
                    var touch = GuiScreenTests.Descendants(window).OfType<EvreRex.TouchList>().Single();
                    foreach (var handler in new[] { "OnMouseDown", "OnMouseUp" })
                        Raise(touch, handler, new MouseEventArgs(MouseButtons.Left, 1, 74, 15, 0));
                    Assert.Single(GuiScreenTests.Descendants(window).OfType<ZENDARO.Gui.EasyTestToolManager.TestSetWindow.TestSetControl>().Single().CheckedItemList);
                    var key = Message.Create(touch.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero);
                    if (!touch.PreProcessMessage(ref key))
                        typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(touch, new object[] { key });
                    Assert.True(done.WaitOne(10000));
                }
            });
        }

        /// <summary>
        /// Writes a super test job of one section, whose one test is the easyTest file named, and
        /// loads it; returns the job's folder.
        /// </summary>
        private static string LoadJob(ISystemControl system, string testFile)
        {
            var folder = Path.Combine(Path.GetTempPath(), "job" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(Path.Combine(folder, testFile), "<EasyTest>\n  <Checksum>" + Encoding.UTF8.GetBytes(Body.Substring(1)).Sum(b => (long)b) + "</Checksum>" + Body);
            System.IO.File.WriteAllText(Path.Combine(folder, "job.ettx"),
                "<RendalorSuperTest><FileVersion>1.00</FileVersion><JobSet Name=\"Job1\" ResultPath=\"\"><Section Name=\"Sweep\"><TestFile>" + testFile + "</TestFile></Section></JobSet></RendalorSuperTest>");
            system.SuperTest.LoadJob(Path.Combine(folder, "job.ettx"));
            return folder;
        }

        /// <summary>
        /// Runs the job's test by what is given, the easy test tool's steps answered as the GUI's
        /// EttManager does, to the super test's run completed (the handle given); the test's step
        /// has set the sweep, and the test is completed.
        /// </summary>
        private void RunAnswered(ISystemControl system, string folder, Action<System.Threading.WaitHandle> run)
        {
            var ett = system.EasyTestTool;
            var done = new System.Threading.ManualResetEvent(false);
            EventHandler entered = (s, e) => ett.MoveToNextStep();
            EventHandler<ZENDARO.Common.Events.OneParamEventArg<EttStep>> next = (s, e) =>
            {
                if (e.Arg1 == null) { ett.CompletedEttMode(); return; }
                e.Arg1.Invoke();
                if (e.Arg1.AutoAdvance && ett.InEttState) ett.MoveToNextStep();
            };
            EventHandler completed = (s, e) => done.Set();
            ett.EnteredEttModeEvent += entered;
            ett.NextStepEvent += next;
            system.SuperTest.RunCompletedEvent += completed;
            try
            {
                run(done);
                Assert.Equal(1.5e9, _gui.App.LinearFrequencySweep.Stop);
                Assert.True(system.SuperTest.JobSetLoaded.TestSets[0].Tests[0].IsCompleted);
            }
            finally
            {
                ett.EnteredEttModeEvent -= entered;
                ett.NextStepEvent -= next;
                system.SuperTest.RunCompletedEvent -= completed;
                cScpiParserFactory.GetScpiParser().ParseInputMessage(":SENS:FREQ:STAR 2 MHZ;:SENS:FREQ:STOP 4 GHZ\n\0".ToCharArray());
                Directory.Delete(folder, true);
            }
        }

        private static void Raise(Control control, string handler, EventArgs e)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }
    }
}
