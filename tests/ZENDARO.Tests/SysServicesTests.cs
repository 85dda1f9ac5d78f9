/*
 * Builds the system services once, on first use, over a ham whose board temperature the tests set.
 * The tests drive them with raw power-monitor reports, temperature readings, key strokes and
 * messages, setup save and recall, a noted screenshot, and the HID, volume and clock services. The
 * ham, the thermometer and the services are static, so handlers one test adds stay attached for
 * the later ones. Results that arrive through the message queue or polling are awaited with
 * WaitFor, or with SpinWait for the log file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.MessageCenters.Factory;
using ZENDARO.Core;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Core.View;
using ZENDARO.Ham;
using ZENDARO.PowerMeter;
using ZENDARO.PowerMeter.View;
using ZENDARO.SysServices;
using ZENDARO.SysServices.EventLogs;
using ZENDARO.SysServices.Factory;
using ZENDARO.SysServices.HidControl;
using ZENDARO.SysServices.SaveRecall;
using Xunit;
using static ZENDARO.SysServices.SSEnum;
using PowerMonitorStatusChangeEventArgs = ZENDARO.Vna.Events.PowerMonitorStatusChangeEventArgs;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The system services (031) as SysServicesFactory (003) builds them over the system hardware
    /// module, here on the instrument stand-in: the ham is assembled as the ham factory does, its
    /// raw messages go through the system message queue, and only the main board temperature is
    /// read from a thermometer the tests set. Messages go to a message center that logs to the
    /// event logs, as the GUI builds it.
    /// </summary>
    public class SysServicesTests
    {
        /// <summary>
        /// Both readings return one settable value. It is volatile because the test thread writes
        /// it while the services read it during polling.
        /// </summary>
        private class Thermometer : ITemperatureHam
        {
            public volatile float Reading = 30f;
            public float ReadTemperature() { return Reading; }
            public float ReadOptionBoardTemperature() { return Reading; }
        }

        private static readonly Thermometer BoardTemperature = new Thermometer();
        /// <summary>
        /// The ham the services read: external power, the thermometer and a self test.
        /// </summary>
        private static readonly SonicHamSystem Ham = new SonicHamSystem
            {
                ExtPower = new ExtPowerHam(),
                Temperature = BoardTemperature,
                SelfTest = new Sys.Ham.SelfTest()
            };
        /// <summary>
        /// Lazy, so whichever test runs first builds the services and the rest reuse them. The
        /// message center is built over the event logs first, and the raw messages the ham raises
        /// are routed into the system queue before the services are created over it.
        /// </summary>
        private static readonly Lazy<ISystemServices> Services = new Lazy<ISystemServices>(() =>
            {
                MessageCenterFactory.Build(true, true, SysServicesFactory.GetEventLogs("Sonic"));
                IRawMessageQueue queue = new RawMessageQueue(new SysServices.MessageQueues.SystemMessageHandler());
                Ham.OnRawDisplayMessage += queue.InjectRawMessageData;
                return SysServicesFactory.GetSystemServices("Sonic", Ham, queue, CoreFactory.Instance().GetCoreControl(null));
            });

        /// <summary>
        /// Polls every 10 ms for up to 10 s. It then asserts once more, so a timeout fails with the
        /// message naming what was awaited.
        /// </summary>
        private static void WaitFor(Func<bool> condition, string what)
        {
            var end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
                Thread.Sleep(10);
            Assert.True(condition(), what);
        }

        /// <summary>The power monitor's report as the ham sends it to the system queue.</summary>
        private static void ReportPower(int chargePercent, bool externalPower)
        {
            // One installed battery with the given charge and supply. It goes through the ham's
            // raw message path, so the services see it asynchronously.
            var status = new SonicHWLib.SonicVnaCommon.PowerMonitorStruct { Batt1Installed = 1, PercentChargeRemaining1 = chargePercent, ExtSupplyPresent = externalPower ? 1 : 0 };
            Ham.NotifyRawMessage(Ham, new PowerMonitorStatusChangeEventArgs(new SimpleBatteryHam(status), false, externalPower));
        }

        [Fact]
        public void BatteryWarnsAtTenPercentAndShutsDownAtTwoOnBatteryPower()
        {
            var services = Services.Value;
            var limits = new List<BattWarningEnum>();
            var shutDowns = new List<ShutDownSrc>();
            // Handlers stay on the shared battery and power manager after the test; only the lists
            // are local.
            services.BatteryExtPwrMonitor.Batteries[0].BatteryInfo.ChargeLevelLimitEvent += (s, e) => limits.Add(e.Arg1);
            services.PowerManager.OnShutDownSettingSavedEvent += (s, e) => shutDowns.Add(e.Arg1);
            // Saving the last setup on the way down is the setup file's matter (below).
            services.PowerManager.NeedSaveSetup = false;

            // From 50 % down to 8 % must give the warning, then 1 % the low limit. With external
            // power present neither report shuts down.
            ReportPower(50, true);
            ReportPower(8, true);
            WaitFor(() => limits.Count == 1, "warning level");
            ReportPower(1, true);
            WaitFor(() => limits.Count == 2, "low level");
            Assert.Equal(new[] { BattWarningEnum.LowWarningLimit, BattWarningEnum.LowLimit }, limits.ToArray());
            Assert.Empty(shutDowns);

            // The charge goes back to 30 % first, so the 1 % report on battery power is a new drop
            // rather than a repeat. It must cause exactly one shutdown, for the battery level.
            ReportPower(30, true);
            ReportPower(1, false);
            WaitFor(() => shutDowns.Count == 1, "shutdown on battery power");
            Assert.Equal(ShutDownSrc.ShutDownBatteryLevelReached, shutDowns[0]);
        }

        [Fact]
        public void ABatteryChargedFromTheLowLevelIntoTheWarningRangeIsAnnouncedAsAWarning()
        {
            var services = Services.Value;
            var limits = new List<BattWarningEnum>();
            // The handler runs on the queue's side while the test reads, so adds and copies share
            // the list's lock.
            services.BatteryExtPwrMonitor.Batteries[0].BatteryInfo.ChargeLevelLimitEvent += (s, e) => { lock (limits) limits.Add(e.Arg1); };
            Func<BattWarningEnum[]> seen = () => { lock (limits) return limits.ToArray(); };

            ReportPower(50, true);
            ReportPower(1, true);
            WaitFor(() => seen().Contains(BattWarningEnum.LowLimit), "low level");
            ReportPower(8, true);
            // After the low limit, charging to 8 % must announce the warning rather than normal.
            // Reaching 50 % must then announce normal.
            WaitFor(() => seen().Last() != BattWarningEnum.LowLimit, "a level after the low level");
            Assert.Equal(BattWarningEnum.LowWarningLimit, seen().Last());

            ReportPower(50, true);
            WaitFor(() => seen().Last() == BattWarningEnum.Normal, "normal level");
        }

        [Fact]
        public void BoardTemperatureWarnsAtTheWarningLevelAndShutsDownAtTheShutDownLevel()
        {
            var services = Services.Value;
            var boxes = new List<string>();
            var shutDowns = new List<ShutDownSrc>();
            var readings = new List<float>();
            MessageCenter.Instance.MessageBoxShowEvent += (s, e) => boxes.Add(e.Title);
            services.MBTemperatureAccess.TemperatureChangedEvent += (s, e) => readings.Add(e.Arg1);
            services.PowerManager.OnShutDownSettingSavedEvent += (s, e) => shutDowns.Add(e.Arg1);
            // As the system control presenter sets them from the view.
            services.PowerManager.WarningTemperature = 85f;
            services.PowerManager.ShutDownTemperature = 90f;
            services.PowerManager.NeedSaveSetup = false;
            services.MBTemperatureAccess.TemperaturePollingRateInMs = 10;
            services.EnableAllServices();
            try
            {
                BoardTemperature.Reading = 80f;
                // Waiting for the 80 °C reading first shows the polling runs before the warning
                // level is crossed.
                WaitFor(() => readings.Contains(80f), "a reading below the warning level");
                BoardTemperature.Reading = 86f;
                // At 86 °C only the warning box may appear; 91 °C must then shut down for
                // temperature.
                WaitFor(() => boxes.Contains("Temperature Warning!"), "temperature warning");
                Assert.Empty(shutDowns);
                BoardTemperature.Reading = 91f;
                WaitFor(() => shutDowns.Count == 1, "shutdown temperature");
                Assert.Equal(ShutDownSrc.ShutDownTempReached, shutDowns[0]);
            }
            finally
            {
                // Disabled in finally so polling stops for the other tests.
                services.DisableAllServices();
            }
        }

        [Fact]
        public void KeyStrokeLogIsSavedAsXmlAndItsEntriesAreCountedAgainOnTheNextStart()
        {
            var manager = Services.Value.EventLogManager;
            // Logs are cleared and key-stroke logging enabled on both the message center and the
            // manager before the two entries are logged.
            manager.ClearLogs();
            MessageCenterFactory.Instance().EnableLogging(EventLogNameEnum.KeyStrokes);
            manager.EnableLogging = true;
            MessageCenter.Instance.LogKeyStroke(SourceEnum.Gui, "Preset", "Reset");
            MessageCenter.Instance.LogKeyStroke(SourceEnum.Gui, "Volume", "7");
            // As the system control presenter does before showing the logs.
            manager.SaveLogFiles();
            manager.LogsToXML();

            var log = XDocument.Load(Common.Utilities.Constants.EventLogDirectory + "KeyStrokes.xml").Root;
            // LogCount must match the two entries. Message and Message2 keep the name and value of
            // each key stroke in logging order, each typed Info.
            Assert.Equal("2", log.Attribute("LogCount").Value);
            var entries = log.Elements("Entry").ToList();
            Assert.Equal(new[] { "Preset", "Volume" }, entries.Select(e => e.Element("Message").Value).ToArray());
            Assert.Equal(new[] { "Reset", "7" }, entries.Select(e => e.Element("Message2").Value).ToArray());
            Assert.All(entries, e => Assert.Equal(((int)EventLogEntryType.Info).ToString(), e.Attribute("Type").Value));

            // Shut down and started again, as the power manager and the GUI do.
            manager.Dispose();
            // New event logs and message center over the saved files must count the same two
            // entries on their own.
            var next = SysServicesFactory.GetEventLogs("Sonic");
            MessageCenterFactory.Build(true, true, next);
            Assert.Equal(2, next.GetLog(EventLogNameEnum.KeyStrokes).EntryCount);
        }

        [Fact]
        public void LogsCopiedAfterAClearHoldTheEntriesLoggedSince()
        {
            // Builds its own event logs and message center, apart from the shared services.
            var manager = SysServicesFactory.GetEventLogs("Sonic");
            MessageCenterFactory.Build(true, true, manager);
            manager.ClearLogs();
            MessageCenterFactory.Instance().EnableLogging(EventLogNameEnum.KeyStrokes);
            manager.EnableLogging = true;
            MessageCenter.Instance.LogKeyStroke(SourceEnum.Gui, "Preset", "Reset");
            manager.SaveLogFiles();

            // As the system control presenter copies the logs to a USB stick.
            var folder = Common.Utilities.Constants.EventLogDirectory + @"Copy\";
            // The target folder is deleted first, so the copied file cannot be left from an
            // earlier run.
            if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
            manager.CopyLogFiles(folder);
            var log = XDocument.Load(folder + "KeyStrokes.xml").Root;
            Assert.Equal("Preset", log.Element("Entry").Element("Message").Value);
        }

        [Fact]
        public void AnErrorShownLandsInTheSystemLogByItself()
        {
            // As SystemFactory.BuildMessageCenter builds the message center over the event logs.
            MessageCenterFactory.Build(true, true, SysServicesFactory.GetEventLogs("Sonic"));
            // System logging is enabled before the error is shown; no explicit log call follows.
            MessageCenterFactory.Instance().EnableLogging(EventLogNameEnum.System);
            MessageCenter.Instance.ShowMessage("Capture Failed!", "probe lost", MessageTypeEnum.Error, DisplayLocationEnum.StatusBar);

            // The System log is written back: the manager saves its entries at its interval.
            var buffer = Common.Utilities.Constants.EventLogDirectory + @"Buffer\System.txt";
            // The file is opened with ReadWrite sharing because the manager may still hold it open
            // for writing.
            Func<string> read = () =>
            {
                using (var reader = new System.IO.StreamReader(new System.IO.FileStream(buffer, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)))
                    return reader.ReadToEnd();
            };
            // Waits up to 15 s, covering the manager's save interval.
            Assert.True(SpinWait.SpinUntil(() => read().Contains("probe lost"), 15000), "the entry in the System log");
        }

        [Fact]
        public void SetupFileRecallsTheSystemSettingsAndTheActiveApplication()
        {
            var services = Services.Value;
            // As the service factory hands the power meter's setup handler to the system services.
            SysServicesFactory.AddSaveRecallAppHandler(FileType.AllSetup, new Dictionary<CoreGuiEnum.ApplicationEnum, IAppSaveRecall>
                { { CoreGuiEnum.ApplicationEnum.PowerMeter, PowerMeterAppFactory.GetInstance().GetPowerMeterSaveRecallSetupHandler() } });
            // The view defaults and the start-up view of the system factory, with the power meter
            // as the active application.
            var viewController = (ViewController)ViewController.GetController();
            // The view is built as the system factory does: system defaults, power meter defaults,
            // then the power meter added to the active channel as its active application.
            viewController.SystemControlView = VnaGui.View.SystemDefaultView.GetNewInstance;
            viewController.ApplicationDefaults[CoreGuiEnum.ApplicationEnum.PowerMeter] = PowerMeterDefaultView.GetNewInstance;
            var view = viewController.BlankView;
            view.SystemControl = viewController.GetSystemControlDefault();
            var channel = view.ChannelCollection.ActiveChannel;
            channel.ApplicationCollection.ActiveApplicationType = CoreGuiEnum.ApplicationEnum.PowerMeter;
            viewController.AddApplication(channel, viewController.GetApplicationDefault(CoreGuiEnum.ApplicationEnum.PowerMeter));
            // The current view is the program's one; the other tests' view comes back afterwards.
            var previousView = viewController.CurrentView;
            // Save and recall work on the controller's current view, so it is switched to this
            // one.
            viewController.CurrentView = view;
            try
            {
                var control = (VnaGui.View.ISystemControl)view.SystemControl;
                var powerMeter = (IPowerMeterView)channel.ApplicationCollection.ActiveApplication;
                control.LCDBrightness = 3;
                control.Volume = 9;
                control.SystemOperatingMode = VnaGui.View.GuiEnum.OperationMode.Service;
                // These values must come back. The later changes to brightness, mode and average
                // must not, which shows the recall restores the saved setup.
                powerMeter.RunningAverage = "16";

                var path = Common.Utilities.Constants.SaveSettingDirectory + "RoundTrip";
                // Saved under the .txt name and recalled from the .stp name of the same base path.
                Assert.True(services.SaveRecallHandler.Save(path + ".txt", FileType.AllSetup));
                control.LCDBrightness = 8;
                control.SystemOperatingMode = VnaGui.View.GuiEnum.OperationMode.Standard;
                powerMeter.RunningAverage = "1";
                SaveRecallMessage message;
                var recalled = (ISystemView)services.SaveRecallHandler.Recall(path + ".stp", FileType.AllSetup, out message);

                Assert.Equal(SaveRecallMessage.None, message);
                var recalledControl = (VnaGui.View.ISystemControl)recalled.SystemControl;
                Assert.Equal(3, recalledControl.LCDBrightness);
                Assert.Equal(9, recalledControl.Volume);
                Assert.Equal(VnaGui.View.GuiEnum.OperationMode.Service, recalledControl.SystemOperatingMode);
                var recalledApps = recalled.ChannelCollection.ActiveChannel.ApplicationCollection;
                Assert.Equal(CoreGuiEnum.ApplicationEnum.PowerMeter, recalledApps.ActiveApplicationType);
                // The recalled view must hold exactly one application, the power meter, with its
                // saved average.
                Assert.Equal("16", ((IPowerMeterView)recalledApps.Applications.Single()).RunningAverage);
            }
            finally
            {
                // Put back only when there was a view before.
                if (previousView != null)
                    viewController.CurrentView = previousView;
            }
        }

        [Fact]
        public void AHeaderNoteIsDrawnAboveTheSavedScreenshot()
        {
            // A plain red image, so any other colour in the saved file comes from the note.
            var screen = new System.Drawing.Bitmap(40, 20);
            using (var graphics = System.Drawing.Graphics.FromImage(screen)) graphics.Clear(System.Drawing.Color.Red);
            // As the file presenter sets the image up for a label chosen as header.
            var image = new SaveRecallImage { Image = screen, ImageNoteType = Core.Interfaces.SysServices.SaveRecall.ImageNoteTypeEnum.Header,
                ImageNote = new VnaGui.View.ImageNotes { Text = "Note", Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8f) } };
            var path = Common.Utilities.Constants.InternalDirectory + "Noted.png";
            Assert.True(image.Save(path));
            // Loaded from a memory copy so the Bitmap does not keep the file open. The top-left
            // pixel must not be red and the bottom-left must, so the note lies above the image.
            using (var saved = new System.Drawing.Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(path))))
            {
                Assert.NotEqual(System.Drawing.Color.Red.ToArgb(), saved.GetPixel(0, 0).ToArgb());
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), saved.GetPixel(0, saved.Height - 1).ToArgb());
            }
        }

        [Fact]
        public void HidControllerVolumeAndClockRunOnTheCoredllStandIn()
        {
            // Program.Main adds the keyboard hook as a message filter; the main form's load commits
            // the input settings, which asks the display driver and looks for the HID device.
            var hid = (Core.Interfaces.SysServices.HidControl.IHidController)KBoardHook.Instance;
            // Committing the settings must raise the device-changed event once with false as
            // sender, and report no HID device installed.
            var devices = new List<object>();
            hid.OnHidDeviceChanged += (s, e) => devices.Add(s);
            hid.CommitSettingsChange = true;
            Assert.Equal(new object[] { false }, devices.ToArray());
            Assert.False(hid.IsHidDeviceInstalled());

            var services = Services.Value;
            // The volume must read back as set. The system time must be within a minute of UtcNow,
            // so it is read as UTC.
            services.Volume.SetVolume(7);
            Assert.Equal(7u, services.Volume.GetVolume());
            Assert.InRange(services.SystemTime.GetDateTime(), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
        }
    }
}
