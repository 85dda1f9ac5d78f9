/*
 * Presenter that connects the system-settings view to the instrument's system services. It
 * registers a handler per view property, covering color scheme, brightness, volume, mute, remote
 * timeout, temperatures and operating mode, and each handler pushes the new value to App or to the
 * core system control. It also subscribes to view events for power, reset, erase, firmware update,
 * log export and fan actions, and reports back through view properties or status-bar messages. The
 * color-scheme and brightness-changed handlers share state so the standard brightness can be
 * restored, and the operating mode decides whether the VnaView sweep time is shown. Hooks attached
 * in the constructor and SubscribeAppEvents are removed in Dispose and UnSubscribeAppEvents, and a
 * nested presenter does the same job for HID input settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Threading;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using ZENDARO.Gui.Presenter;
using ZENDARO.SysServices;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaGui.Presenter.Factory;
using ZENDARO.VnaGui.View;
using TmcCommPortal;
using IOFile = System.IO.File;
using EasyTestTool = ZENDARO.Gui.Presenter.EasyTestTool;
using LinqExressionExtension = ZENDARO.Core.View.LinqExressionExtension;
using ResetCondition = ZENDARO.Core.MTEnum.ResetCondition;

namespace ZENDARO.VnaGui.Presenter
{
    public class SystemControl : PropertyContainer<IISystemControl, ISystemServices>
    {
        #region Member Data
        private const Terminator.TerminatorType TimeTerminator = Terminator.TerminatorType.TimeUnit;
        /// <summary>
        /// Nighttime brightness used when the constructor's isSonic flag is true;
        /// KHNightTimeBrightness is used otherwise.
        /// </summary>
        private const int SonicNightTimeBrightness = 3;
        private const int KHNightTimeBrightness = 0;
        /// <summary>
        /// Brightness applied when the Daytime color scheme is chosen, whatever the product type.
        /// </summary>
        private const int DateTimeBrightness = 8;

        /// <summary>
        /// Core-layer control that does the actual channel hold/resume, erase and reset work; this
        /// presenter only orchestrates around it.
        /// </summary>
        private readonly ZENDARO.Core.ISystemControl _coreSystemControl;
        private readonly bool _inIntializationState;
        private HidControlPresenter _hidControlPresenter;
        private IDisplayChannelCollection _dcChannels;
        /// <summary>
        /// Fixed in the constructor from isSonic and applied whenever the Nighttime scheme is
        /// selected.
        /// </summary>
        private int _nightTimeBrightness;
        /// <summary>
        /// Brightness to restore when returning to the Standard scheme. It stays null until the
        /// first ColorScheme change captures the current LCD value, and afterwards it follows user
        /// changes only while the scheme is Standard.
        /// </summary>
        private int? _standardBrightness;
        /// <summary>
        /// Tracks the active scheme so the brightness-changed handler knows whether a new value is
        /// a user choice for Standard or a forced Daytime/Nighttime level.
        /// </summary>
        private GuiEnum.ColorScheme _currentColorScheme;
        /// <summary>
        /// First display channel; mode labels and the debug sweep time are drawn only on this
        /// window.
        /// </summary>
        private IDisplayChannel _dcWindow;
        private IVnaView _vnaView;
        /// <summary>
        /// Guards against attaching the sweep-time handler twice, because both the VnaView setter
        /// and UpdateDCLabel try to subscribe.
        /// </summary>
        private bool _sweepTimeEventSubscribed;
        private string _sweepSpeedLabel;
        #endregion

        #region Constructor
        public SystemControl(IISystemControl view, ISystemServices app, ZENDARO.Core.ISystemControl coreSystemControl,
            IDisplayChannelCollection dcChannels, bool isSonic)
            : base(view, app)
        {
            // Example: isSonic true gives nighttime brightness 3, false gives 0.
            _nightTimeBrightness = isSonic ? SonicNightTimeBrightness : KHNightTimeBrightness;

            _dcChannels = dcChannels;

            _coreSystemControl = coreSystemControl;

            // The collection is indexed without a bounds check, so at least one display channel
            // must be supplied.
            _dcWindow = dcChannels[0];

            _hidControlPresenter = new HidControlPresenter(view.HidController, app);

            Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName(view, i => i.ColorScheme), (v, a) =>
            {
                // The display channels get the new scheme first, then brightness and trace colors
                // are switched below.
                _dcChannels.ColorSchemeMode = v.ColorScheme;

                // Captured only once, before the first scheme change overwrites the brightness, so
                // the value reflects the brightness in effect at that moment.
                if (!_standardBrightness.HasValue)
                {
                    _standardBrightness = app.LCDBrightness.Brightness;
                }

                switch (v.ColorScheme)
                {
                    case GuiEnum.ColorScheme.Standard:
                        _currentColorScheme = GuiEnum.ColorScheme.Standard;
                        // Restores the remembered brightness rather than a constant, so a user
                        // level set earlier in Standard mode comes back.
                        app.LCDBrightness.Brightness = _standardBrightness.Value;
                        TraceColor.Instance.LiveTrace = TraceAttribute.DataTraceColor;
                        TraceColor.Instance.MemoryTrace = TraceAttribute.MemoryTraceColor;
                        break;
                    case GuiEnum.ColorScheme.Daytime:
                        _currentColorScheme = GuiEnum.ColorScheme.Daytime;
                        app.LCDBrightness.Brightness = DateTimeBrightness;
                        // Daytime and Nighttime use one color for both live and memory traces,
                        // while Standard keeps them distinct.
                        TraceColor.Instance.LiveTrace = TraceAttribute.DayTimeTraceColor;
                        TraceColor.Instance.MemoryTrace = TraceAttribute.DayTimeTraceColor;
                        break;
                    case GuiEnum.ColorScheme.Nighttime:
                        _currentColorScheme = GuiEnum.ColorScheme.Nighttime;
                        app.LCDBrightness.Brightness = _nightTimeBrightness;
                        TraceColor.Instance.LiveTrace = TraceAttribute.NightTimeTraceColor;
                        TraceColor.Instance.MemoryTrace = TraceAttribute.NightTimeTraceColor;
                        break;
                }
            });

            Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName(view, i => i.LCDBrightness), (v, a) =>
            {
                // Reads the value from the captured view rather than the handler argument v; both
                // refer to the view this presenter was built with.
                app.LCDBrightness.Brightness = view.LCDBrightness;
            });

            Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName(view, i => i.Volume), (v, a) =>
            {
                // The view's int volume is cast to uint; a negative value would wrap to a very
                // large number before reaching the service.
                app.Volume.SetVolume((uint)view.Volume);

                // With audio on, the value the service actually accepted is read back so the view
                // shows any adjustment the service made.
                if (view.AudioOutput == CoreGuiEnum.OnOffStatus.On)
                {
                    view.Volume = (int)app.Volume.GetVolume();
                }
            });

            Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName(view, i => i.SystemTime), (v, a) =>
            {
                if (_inIntializationState)
                {
                    return;
                }

                // Writes the chosen time to the system clock and then reads it back so the view
                // shows the time the clock actually holds.
                app.SystemTime.SetDataTime(view.SystemTime);
                view.SystemTime = app.SystemTime.GetDateTime();
            });

            Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName(view, i => i.AudioOutput), (v, a) =>
            {
                // Mute is the inverse of audio output: AudioOutput On sets MuteState Off, and any
                // other value sets MuteState On.
                app.Volume.MuteState = view.AudioOutput == CoreGuiEnum.OnOffStatus.On ?
                    CoreGuiEnum.OnOffStatus.Off : CoreGuiEnum.OnOffStatus.On;
            });

            Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName(view, i => i.RemoteTimeOut), (v, a) =>
            {
                // The parsed time value is multiplied by 1000 and clamped into the uint range.
                // Example: a parsed 5 becomes 5000, and a parsed 5,000,000 becomes 5,000,000,000,
                // which exceeds uint.MaxValue (4,294,967,295) and is clamped to it.
                var maxiumValue = TmUtilities.MSKParse(v.RemoteTimeOut, Terminator.TerminatorType.TimeUnit) * 1000;

                if (maxiumValue > uint.MaxValue)
                {
                    maxiumValue = uint.MaxValue;
                }
                else if (maxiumValue < 0)
                {
                    maxiumValue = 0;
                }

                // The clamp above makes this cast lossless before the timeout is handed to the
                // remote-command portal.
                TmcCommPortalFactory.GetTmcCommPortal().QueryResponseTimeoutValue = (uint)maxiumValue;
                // Reformats the stored timeout back into the view, dividing by 1000, so the field
                // shows the clamped value rather than what was typed.
                UpdateViewTimeOut();
            });

            Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName(view, i => i.SystemOperatingMode), (v, a) =>
            {
                // Code related to change between Service Mode and Operational Mode
                if (v.SystemOperatingMode == GuiEnum.OperationMode.Standard && VnaView != null)
                {
                    // Entering Standard mode moves the measurement off the types this handler
                    // treats as non-standard: the pulsed types fall back to Cw and
                    // AmplitudeVsFrequency falls back to SParameter.
                    if (VnaView.MeasurementType == GuiEnum.MeasurementType.PulsedCw
                        || VnaView.MeasurementType == GuiEnum.MeasurementType.PulsedSParameter)
                    {
                        VnaView.MeasurementType = GuiEnum.MeasurementType.Cw;
                    }
                    else if (VnaView.MeasurementType == GuiEnum.MeasurementType.AmplitudeVsFrequency)
                    {
                        VnaView.MeasurementType = GuiEnum.MeasurementType.SParameter;
                    }
                }

                // Optional callback set by the owner; validation is turned off only in Debug mode
                // and on for every other mode.
                if (SetValidateEnabled != null)
                {
                    SetValidateEnabled(v.SystemOperatingMode != GuiEnum.OperationMode.Debug);
                }

                // Redraws the mode label, which also attaches or detaches the sweep-time handler
                // to match the new mode.
                UpdateDCLabel();
                
                view.OnOperatingModeChange(v.SystemOperatingMode);
            });

            Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName(view, i => i.WarningTemperature),
                (v, a) => a.PowerManager.WarningTemperature = (float)TmUtilities.MSKParse(v.WarningTemperature, Terminator.TerminatorType.TemperatureCelcuis));

            Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName(view, i => i.ShutDownTemperature),
                (v, a) => a.PowerManager.ShutDownTemperature = (float)TmUtilities.MSKParse(v.ShutDownTemperature, Terminator.TerminatorType.TemperatureCelcuis));

            view.ShutDownEvent += ViewShutDownEvent;
            view.RestartOSEvent += ViewRestartOsEvent;
            view.ExitApplicationEvent += ViewExitApplicationEvent;
            view.SystemResetEvent += ViewSystemResetEvent;
            view.FactoryResetEvent += ViewFactoryResetEvent;
            view.MasterResetEvent += ViewMasterResetEvent;
            view.StandbyEvent += ViewStandbyEvent;
            view.FirmwareUpdateEvent += ViewFirmwareUpdateEvent;
            view.UserResetEvent += ViewUserResetEvent;
            view.EraseFileEvent += ViewEraseFileEvent;
            view.ExportDebugFilesEvent += ViewExportDebugFilesEvent;
            view.HoldAllChannelsEvent += ViewHoldAllChannelsEvent;
            view.ResumeAllChannelsEvent += ViewResumeAllChannelsEvent;
            view.EnablePowerButtonEvent += ViewEnablePowerButtonEvent;
            view.WarmRebootEvent += ViewWarmRebootEvent;
            view.GetSensorIdEvent += ViewGetSensorIdEvent;
            view.RemoteModeChangedEvent += SystemControlRemoteModeChangedEvent;
            view.CreateRegistryFileEvent += ViewCreateRegistryFileEvent;
            view.SearchForSuperTestFileEvent += ViewSearchForSuperTestFileEvent;
            // The event-log operator is optional on the view, so its six handlers are attached
            // only when it exists; Dispose applies the same null check.
            if (view.EventLogOperator != null)
            {
                view.EventLogOperator.RefreshLogEntryCountEvent += EventLogOperatorRefreshLogEntryCountEvent;
                view.EventLogOperator.CopyLogsEvent += EventLogOperatorCopyLogsEvent;
                view.EventLogOperator.ClearFailureCounterEvent += EventLogOperatorClearFailureCounterEvent;
                view.EventLogOperator.ClearLogEvent += EventLogOperatorClearLogEvent;
                view.EventLogOperator.SuspendLoggingEvent += EventLogOperatorSuspendLoggingEvent;
                view.EventLogOperator.ResumeLoggingEvent += EventLogOperatorResumeLoggingEvent;
            }

            if (view.FanControl != null)
            {
                // Seeds the view with the current fan speed as invariant-culture text before the
                // handlers are hooked up.
                view.FanControl.Speed = app.FanManager.FanSpeed.ToString(CultureInfo.InvariantCulture);

                ((IIFanControl)view.FanControl).SetFanSpeedEvent += FanControlOnSetFanSpeedEvent;
                ((IIFanControl)view.FanControl).UpdateFaultedStateEvent += FanControlOnUpdateFaultedStateEvent;
            }

            // Loads the current system clock into the view.
            InitWinCEParam();

            _inIntializationState = false;

            // These power and storage handlers are attached here rather than in
            // SubscribeAppEvents, but UnSubscribeAppEvents removes them.
            App.PowerManager.OnShutDownSettingSavedEvent += PowerManagerOnShutDownSettingSavedEvent;
            App.PowerManager.OnAppExitSettingSavedEvent += PowerManagerOnAppExitSettingSavedEvent;
            App.PowerManager.StandByModeTriggeredEvent += PowerManagerStandByModeTriggeredEvent;
            App.ExtStorage.StorageConnectedEvent += ExtStorageStorageConnectedEvent;
        }

        /// <summary>
        /// A view request and a newly connected storage device both trigger the same scan.
        /// </summary>
        private void ViewSearchForSuperTestFileEvent(object sender, EventArgs e)
        {
            SearchForSuperTestFile();
        }

        private void ExtStorageStorageConnectedEvent(object sender, EventArgs e)
        {
            SearchForSuperTestFile();
        }

        /// <summary>
        /// Scans every USB root for a SuperTest folder and, inside each direct subfolder, takes the
        /// first *.ettx file found. The plans gathered are announced to the view only when at least
        /// one was found. Any exception discards the partial list and nothing is reported.
        /// </summary>
        private void SearchForSuperTestFile()
        {
            List<TestPlan> testPlans = new List<TestPlan>();

            try
            {
                var rootFolders = App.ExtStorage.USBRootFolders;
                foreach (var rootFolder in rootFolders)
                {
                    // Only immediate subdirectories of this fixed relative folder are searched;
                    // nested folders deeper than one level are ignored.
                    var folderName = Path.Combine(rootFolder, @"Rendalor\SuperTest");
                    if (!Directory.Exists(folderName))
                    {
                        continue;
                    }

                    var subDirs = Directory.GetDirectories(folderName);
                    foreach (var subDir in subDirs)
                    {
                        var searchResults = Directory.GetFiles(subDir, "*.ettx");
                        if (searchResults.Length > 0)
                        {
                            // Directory.GetFiles returns rooted paths, and Path.Combine returns
                            // its second argument when that argument is rooted, so this yields the
                            // file path itself.
                            var superTestfile = Path.Combine(subDir, searchResults[0]);
                            GatherTestPlan(superTestfile, testPlans);
                        }
                    }
                }

                // When nothing is found, no event is fired, so the view sees no change rather than
                // an empty list.
                if (testPlans.Count > 0)
                {
                    var eventArgs = new SuperTestEventArgs(testPlans);
                    View.FireSuperTestFileDetectedEvent(eventArgs);
                }
            }
            catch (Exception)
            {
                testPlans.Clear();
            }
        }

        /// <summary>
        /// Builds at most one TestPlan per file name. It prefers the .log file next to the .ettx
        /// file and records both paths in that case. It falls back to reading the job name from the
        /// .ettx file itself. A file whose job name is null or empty is skipped.
        /// </summary>
        private void GatherTestPlan(string superTestFileName, ICollection<TestPlan> testPlans)
        {
            if (superTestFileName == String.Empty)
            {
                return;
            }

            var directory = Path.GetDirectoryName(superTestFileName);
            var fileName = Path.GetFileNameWithoutExtension(superTestFileName);
            // Example: a source path of X\job1.ettx gives X\job1.log and X\job1.ettx as the two
            // candidates.
            var logFileName = Path.Combine(directory, fileName + ".log");
            var charFileName = Path.Combine(directory, fileName + ".ettx");
            if (IOFile.Exists(logFileName))
            {
                var tpName = SuperTestFileParser.PeekJobName(logFileName);
                if (!String.IsNullOrEmpty(tpName))
                {
                    var testPlan = new TestPlan { LogName = logFileName, FileName = charFileName, Name = tpName };
                    testPlans.Add(testPlan);
                    // Returning here keeps a file from being added twice when both the log and the
                    // .ettx file carry a job name.
                    return;
                }
            }

            if (IOFile.Exists(charFileName))
            {
                var tpName = SuperTestFileParser.PeekJobName(charFileName);
                if (!String.IsNullOrEmpty(tpName))
                {
                    var testPlan = new TestPlan { FileName = charFileName, Name = tpName };
                    testPlans.Add(testPlan);
                }
            }
        }

        private void ViewCreateRegistryFileEvent(object sender, EventArgs e)
        {
            App.Ethernet.CreateRegistryFile();
        }

        private void SystemControlRemoteModeChangedEvent(object sender, TwoParamEventArgs<bool, bool> e)
        {
            // Arg1 false means remote mode was turned off, so the open remote connection is
            // closed; the second argument is not used.
            if (e.Arg1 == false)
            {
                TmcCommPortalFactory.GetTmcCommPortal().CloseConnection();
            }
        }

        private void ViewRestartOsEvent(object sender, EventArgs e)
        {
            App.PowerManager.RecyclePower();
        }

        private void ViewGetSensorIdEvent(object sender, EventArgs e)
        {
            // Clears the view's sensor id to an empty string when no external sensor is connected,
            // so no stale id remains.
            View.SensorId = App.ExtSensor.IsSensorConnected() ? App.ExtSensor.SensorID : string.Empty;
        }

        private void FanControlOnUpdateFaultedStateEvent(object sender, EventArgs eventArgs)
        {
            // Refreshes the fault state first so the value copied to the view is current.
            App.FanManager.UpdateFaultState();

            View.FanControl.IsFaulted = App.FanManager.IsFaultState;
        }

        private void FanControlOnSetFanSpeedEvent(object sender, OneParamEventArg<int> e)
        {
            // Valid speeds are 0 to 100 inclusive; anything else throws before the fan manager is
            // touched.
            if (e.Arg1 < 0 || e.Arg1 > 100)
            {
                throw new ArgumentOutOfRangeException(String.Empty, @"Fan speed must be within 0 to 100");
            }

            App.FanManager.SetFanSpeed((uint)e.Arg1);

            // Shows the speed the fan manager reports after the call rather than the requested
            // value.
            View.FanControl.Speed = App.FanManager.FanSpeed.ToString(CultureInfo.InvariantCulture);
        }

        private void ViewWarmRebootEvent(object sender, EventArgs e)
        {
            PerformWarmReboot();
        }

        /// <summary>
        /// Perform warm reboot which recycles application without recyling power.
        /// </summary>
        /// <returns>True if sucessful, false otherwise.</returns>
        private bool PerformWarmReboot()
        {
            // The application exits only after the launcher has accepted the warm-restart notice;
            // if the notice fails, nothing else happens and false is returned.
            if (LauncherProxy.NotifyWarmRestart())
            {
                App.PowerManager.ExitApplication();
                return true;
            }
            return false;
        }

        private void ViewEnablePowerButtonEvent(object sender, EventArgs e)
        {
            App.PowerManager.SubscribePowerButtonEvent();
        }

        private void ViewResumeAllChannelsEvent(object sender, EventArgs e)
        {
            _coreSystemControl.ResumeAllChannels();
        }

        private void ViewHoldAllChannelsEvent(object sender, EventArgs e)
        {
            _coreSystemControl.HoldAllChannels();
        }

        private void ViewExportDebugFilesEvent(object sender, EventArgs e)
        {
            // \USB\ is tried before \USB2\, and only the first existing drive receives the files.
            // The copy-logs handler checks the two drives in the opposite order.
            if (Directory.Exists(@"\USB\"))
            {
                if (ExportFiles(@"\USB\DebugDownload\"))
                {
                    StatusBarMessage($@"Files saved to {@"\USB\DebugDownload\"}");
                }
                else
                {
                    StatusBarMessage(@"Fail to export files!");
                }
                return;            
            }
            if (Directory.Exists(@"\USB2\"))
            {
                if (ExportFiles(@"\USB2\DebugDownload\"))
                {
                    StatusBarMessage($@"Files saved to {@"\USB2\DebugDownload\"}");
                }
                else
                {
                    StatusBarMessage(@"Fail to export files!");
                }
                return;
            }

            StatusBarMessage(@"USB drive not detected!");
        }

        [Async]
        private void ViewFirmwareUpdateEvent(object sender, EventArgs e)
        {
            try
            {
                var usbDrives = new List<string>();

                // The out parameter replaces the empty list created above, so usbDrives holds
                // whatever the file manager reports.
                if (!FileManager.IsUsbDriveConnected(out usbDrives))
                {
                    StatusBarMessage("Missing USB drive with new firmware package");
                    return;
                }

                var binFileName = string.Empty;
                var usbDrive = string.Empty;
                // The first drive whose update directory holds a .bin file wins; later drives are
                // not examined.
                foreach (var drive in usbDrives)
                {
                    if (GetBinFileName(drive, out binFileName))
                    {
                        usbDrive = drive;
                        break;
                    }
                }

                if(usbDrive == string.Empty)
                {
                    StatusBarMessage("Missing .bin file with new firmware package");
                    return;
                }
                
                // Channels are held only after a usable package is found, so an early exit for a
                // missing drive or file leaves measurement running.
                View.HoldAllChannels();

                StatusBarMessage("Copying Image file...");
                if (!FileManager.CopyNKBIN(usbDrive, @"\cpl\", null))
                {
                    MessageCenter.Instance.LogDebugMessage("SystemControl", @"Copying image file failed.", MessageTypeEnum.Error);
                    StatusBarMessage(@"Update firmware failed");
                    return;
                }
                StatusBarMessage("Image file copied...");

                StatusBarMessage("Copying bootloader files...");
                FileManager.CopyFolderContent(usbDrive, @"\ipl", @"\lolo");

                StatusBarMessage("Copying boot files...");
                FileManager.CopyFolderContent(usbDrive, @"\spl", @"\cpl\");

                StatusBarMessage("Copying system files...");
                FileManager.CopyFolderFileContent(usbDrive, "sys", @"\YAFFS_PART1\");

                StatusBarMessage("Copying User Guide and FAQ files...");
                FileManager.CopyHTMLContent(usbDrive, @"\sys\S331L\HTML", @"\YAFFS_PART1\S331L\HTML");

                // FPGA configuration
                if (SystemConfigurable.InstrumentName == InstrumentEnum.Sonic)
                {
                    StatusBarMessage("Programming FPGA...");
                    var success = View.Debug.ProgramFpgaUserConfiguration(false);
                    StatusBarMessage(success ? "Programming FPGA completed successfully." : "Programming FPGA failed.");

                    if (!success)
                    {
                        MessageCenter.Instance.LogDebugMessage("SystemControl", @"Programming FPGA failed.", MessageTypeEnum.Error);
                        StatusBarMessage(@"Update firmware failed");
                        return;
                    }
                }

                // Runs after every copy step and, on Sonic units, after FPGA programming has
                // succeeded.
                RemoveLicenseFile();
            }
            catch (Exception ex) // if exception occurs!
            {
                MessageCenter.Instance.LogDebugMessage("SystemControl", ex.ToString(), MessageTypeEnum.Error);
                StatusBarMessage(@"Update firmware failed");
                return;
            }

            // Reached only when the try block completes without returning; every failure path
            // above returns before the registry file is written or the system is reset.
            App.Ethernet.CreateRegistryFile();
            View.SystemReset();

            StatusBarMessage(@"Update firmware completed. System shutting down.");
            // Tells the view that settings are saved with the RestartOS source, which is how this
            // handler ends in a restart.
            View.SetSaveSettingComplete(ShutDownSrc.RestartOS);
        }

        private void RemoveLicenseFile()
        {
            // delete license file
            if (IOFile.Exists(Constants.S33LRootDirectory + @"LicenseFile.lcs"))
            {
                IOFile.Delete(Constants.S33LRootDirectory + @"LicenseFile.lcs");
            }
        }

        /// <summary>
        /// Returns true when the drive's update directory holds at least one .bin file, and outputs
        /// the first file's name without its extension. Example: "pkg.v2.bin" gives "pkg.v2",
        /// because only the text after the last dot is dropped. A missing directory returns false;
        /// other I/O exceptions propagate to the caller.
        /// </summary>
        private bool GetBinFileName(string usbDrive, out string binFileName)
        {
            binFileName = "";
            string[] fileNames;
            try
            {
                fileNames = Directory.GetFiles(usbDrive + Constants.UsbUpdateDir, @"*.bin");
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
            if (fileNames.GetLength(0) > 0)
            {
                var filename = fileNames[0];
                var file = Path.GetFileName(filename);
                binFileName = file.Substring(0, file.LastIndexOf('.'));
            }

            return fileNames.GetLength(0) > 0;
        }

        private void StatusBarMessage(string message)
        {
            // All progress text from this presenter goes to the status bar as an Info message with
            // an empty title.
            MessageCenter.Instance.ShowMessage(string.Empty, message, MessageTypeEnum.Info, DisplayLocationEnum.StatusBar);
        }

        /// <summary>
        /// Copies a fixed set of settings, calibration and monitor files plus the DebugData and
        /// Custom folders into desDir. Files that don't exist are skipped and existing copies are
        /// overwritten. Any exception returns false, but anything already copied stays in place.
        /// desDir must end with a path separator because names are appended by string
        /// concatenation.
        /// </summary>
        private bool ExportFiles(string desDir)
        {
            try
            {
                //create desDir if it doesn't exist
                if (!Directory.Exists(desDir))
                {
                    Directory.CreateDirectory(desDir);
                }

                // copying lastSetup.stp
                var sourceDir = Constants.SaveSettingDirectory;
                var sourceFilename = "LastSetup.stp";

                if (IOFile.Exists(sourceDir + sourceFilename))
                {
                    IOFile.Copy(sourceDir + sourceFilename, desDir + sourceFilename, true);
                }

                // copying Selected.acd
                sourceDir = Constants.InstaCalDirectory;
                sourceFilename = "Selected.acd";

                if (IOFile.Exists(sourceDir + sourceFilename))
                {
                    IOFile.Copy(sourceDir + sourceFilename, desDir + sourceFilename, true);
                }

                // copying SystemMonitor.txt
                sourceDir = @"\User\";
                sourceFilename = "SystemMonitor.txt";

                if (IOFile.Exists(sourceDir + sourceFilename))
                {
                    IOFile.Copy(sourceDir + sourceFilename, desDir + sourceFilename, true);
                }

                // copying calibration files IF_DP_F.cal and IF_GAIN_F.cal
                sourceDir = Constants.S33LRootDirectory + @"CalData\";
                sourceFilename = "IF_DP_F.cal";

                if (IOFile.Exists(sourceDir + sourceFilename))
                {
                    IOFile.Copy(sourceDir + sourceFilename, desDir + sourceFilename, true);
                }

                sourceFilename = "IF_GAIN_F.cal";

                if (IOFile.Exists(sourceDir + sourceFilename))
                {
                    IOFile.Copy(sourceDir + sourceFilename, desDir + sourceFilename, true);
                }

                // copy folder contents of \User\DebugData
                if (Directory.Exists("\\User\\DebugData\\"))
                {
                    new DirectoryInfo(@"\User\DebugData\").CopyContents(desDir + @"DebugData\");
                }

                // copy folder contents of \User\custom
                if (Directory.Exists("\\User\\Custom\\"))
                {
                    new DirectoryInfo(@"\User\Custom\").CopyContents(desDir + @"Custom\");
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void LcdBrightnessBrightnessChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (_currentColorScheme == GuiEnum.ColorScheme.Standard)
            {
                _standardBrightness = e.Arg1;
            }
        }

        internal IVnaView VnaView
        {
            get
            {
                return _vnaView;
            }
            set
            {
                // The handler is removed from the old view before the field changes, so a replaced
                // view does not keep calling into this presenter.
                UnSubscribeSweepTimeEvent();

                _vnaView = value;

                // only subscribe when in debug mode
                if (View.SystemOperatingMode == GuiEnum.OperationMode.Debug)
                {
                    SubscribeSweepTimeEvent();
                }
            }
        }

        private void SubscribeSweepTimeEvent()
        {
            // A null view or an existing subscription makes this a no-op, which keeps the handler
            // from being added twice.
            if (_vnaView == null || _sweepTimeEventSubscribed)
            {
                return;
            }

            _vnaView.SweepTimeInMilliSecondsUpdatedEvent += VnaViewSweepTimeInMilliSecondsUpdatedEvent;
            _sweepTimeEventSubscribed = true;
        }

        private void UnSubscribeSweepTimeEvent()
        {
            if (_vnaView == null)
            {
                return;
            }

            // Removing a handler that was never attached is harmless for a C# event, so no flag
            // check is needed before clearing the flag.
            _vnaView.SweepTimeInMilliSecondsUpdatedEvent -= VnaViewSweepTimeInMilliSecondsUpdatedEvent;
            _sweepTimeEventSubscribed = false;
        }

        private void ViewEraseFileEvent(object sender, OneParamEventArg<CoreGuiEnum.FileGroup> e)
        {
            switch (e.Arg1)
            {
                case CoreGuiEnum.FileGroup.Custom:
                    _coreSystemControl.EraseCustomFiles();
                    break;
                case CoreGuiEnum.FileGroup.User:
                    _coreSystemControl.EraseUserFiles();
                    break;
                // For EventLog and All, logging is switched off during the erase and the failure
                // counter and logs are cleared before logging is switched back on.
                case CoreGuiEnum.FileGroup.EventLog:
                    // We do not want to log while removing log files
                    App.EventLogManager.EnableLogging = false;
                    _coreSystemControl.EraseEventLogs();
                    HandleEventLogErase();
                    App.EventLogManager.EnableLogging = true;
                    break;
                case CoreGuiEnum.FileGroup.All: // eraseUserPartition
                     // We do not want to log while removing log files
                    App.EventLogManager.EnableLogging = false;                    
                    _coreSystemControl.EraseUserPartition();
                    HandleEventLogErase();
                    App.EventLogManager.EnableLogging = true;
                    break;
            }
        }

        /// <summary>
        /// Reset sequence shared with the factory and master resets: suspend System-log logging,
        /// log Resetting, disable services and dispose the presenters, do the reset, re-enable
        /// services, log ResetCompleted. Logging is resumed only if SuspendLogging returned true.
        /// </summary>
        private void ViewUserResetEvent(object sender, EventArgs e)
        {
            var resumeLog = MessageCenter.Instance.SuspendLogging(EventLogNameEnum.System);
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.Resetting);
            App.DisableAllServices();
            PresenterFactory.Instance.Dispose();
            
            IResetCondition condition = View.ResetConditions;
            List<ResetCondition> list = new List<ResetCondition>();
            bool resetCalibration = false;
            
            // Maps the four checkboxes to core reset conditions. All four give just AllAbove.
            // Custom plus User give EraseAllUserPatition plus any of the two remaining flags.
            // Otherwise each checked item is added individually. Example: Custom, User and
            // ResetSystemParams give [EraseAllUserPatition, ResetSystemParams].
            if (condition.EraseCustomFiles && condition.EraseUserFiles
                && condition.ResetSystemParams && condition.ApplicationRestart)
            {
                list.Add(ResetCondition.AllAbove);
                resetCalibration = true;
            }
            else
            {
                if (condition.EraseCustomFiles && condition.EraseUserFiles)
                {
                    list.Add(ResetCondition.EraseAllUserPatition);
                    resetCalibration = true;
                }
                else
                {
                    if (condition.EraseCustomFiles)
                    {
                        list.Add(ResetCondition.EraseCustomFiles);
                    }
                    if (condition.EraseUserFiles)
                    {
                        list.Add(ResetCondition.EraseUserFiles);
                    }
                }
                if (condition.ResetSystemParams)
                {
                    list.Add(ResetCondition.ResetSystemParams);
                }
                if (condition.ApplicationRestart)
                {
                    list.Add(ResetCondition.ApplicationRestart);
                }
            }
            _coreSystemControl.Reset(list);
            // Set only in the two whole-user-area cases above; then the event logs and failure
            // counter are cleared after the core reset.
            if (resetCalibration)
            {
                HandleEventLogErase();
            }
            App.EnableAllServices();
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.ResetCompleted);
            if (resumeLog)
            {
                MessageCenter.Instance.ResumeLogging(EventLogNameEnum.System);
            }
        }

        /// <summary>
        /// Like the user reset, but it clears and disposes the event-log manager and closes the
        /// debug writer before the core master reset, then power-cycles the unit.
        /// </summary>
        private void ViewMasterResetEvent(object sender, EventArgs e)
        {
            var resumeLog = MessageCenter.Instance.SuspendLogging(EventLogNameEnum.System);
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.Resetting);
            App.DisableAllServices();
            PresenterFactory.Instance.Dispose();
            // This marker is written just before the debug writer is closed a few lines below.
            DebugOutput.WriteLine("--MasterReset--");
            HandleEventLogErase();
            App.EventLogManager.Dispose();
            DebugOutput.CloseWriter();
            _coreSystemControl.MasterReset();
            App.EnableAllServices();
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.ResetCompleted);
            if (resumeLog)
            {
                MessageCenter.Instance.ResumeLogging(EventLogNameEnum.System);
            }
            App.PowerManager.RecyclePower();
        }

        private void ViewFactoryResetEvent(object sender, EventArgs e)
        {
            var resumeLog = MessageCenter.Instance.SuspendLogging(EventLogNameEnum.System);
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.Resetting);
            App.DisableAllServices();
            PresenterFactory.Instance.Dispose();
            _coreSystemControl.FactoryDefault();
            App.EnableAllServices();
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.ResetCompleted);
            if (resumeLog)
            {
                MessageCenter.Instance.ResumeLogging(EventLogNameEnum.System);
            }
            // Factory reset ends with a warm reboot (application restart) rather than the power
            // cycle used by the master reset.
            PerformWarmReboot();
        }

        private void ViewSystemResetEvent(object sender, EventArgs e)
        {
            // Despite the handler's name, this only erases factory files through the core control.
            _coreSystemControl.EraseFactoryFiles();
        }

        /// <summary>
        /// Clears the failure counter before the log contents; both the erase and reset paths use
        /// this pair.
        /// </summary>
        private void HandleEventLogErase()
        {
            App.EventLogManager.ClearFailureCounter();
            App.EventLogManager.ClearLogs();
        }

        private void ViewStandbyEvent(object sender, OneParamEventArg<bool> e)
        {
            App.PowerManager.GoToStandByMode(e.Arg1);
        }

        private void PowerManagerStandByModeTriggeredEvent(object sender, EventArgs e)
        {
            View.SetToStandByMode();
        }

        private void PowerManagerOnShutDownSettingSavedEvent(object sender, OneParamEventArg<ShutDownSrc> e)
        {
            View.SetSaveSettingComplete(e.Arg1);
        }

        private void PowerManagerOnAppExitSettingSavedEvent(object sender, EventArgs e)
        {
            View.SetReadyExitApplication();
        }

        private void ViewShutDownEvent(object sender, OneParamEventArg<bool> e)
        {
            App.PowerManager.ShutDown(e.Arg1);
        }

        private void ViewExitApplicationEvent(object sender, EventArgs e)
        {
            App.PowerManager.ExitApplication();
        }

        private void EventLogOperatorRefreshLogEntryCountEvent(object sender, EventArgs e)
        {
            if (View.EventLogOperator == null)
            {
                return;
            }

            // A fresh dictionary replaces the old counts so entries from an earlier refresh are
            // not kept.
            View.EventLogOperator.LogEntryCount = new Dictionary<GuiEnum.EventLogName, int>();

            // Logs are saved and converted to XML before counting, so the counts include entries
            // still held in memory.
            App.EventLogManager.SaveLogFiles();
            App.EventLogManager.LogsToXML();

            for (var i = 0; i < App.EventLogManager.NumberOfLogs; i++)
            {
                // The loop index is cast to both the GUI and service log-name enums, so the counts
                // are correct only if both enums number their logs 0 to NumberOfLogs-1 in the same
                // order.
                View.EventLogOperator.LogEntryCount.Add((GuiEnum.EventLogName)i, App.EventLogManager.GetLog((EventLogNameEnum)i).EntryCount);
            }
        }

        private void EventLogOperatorCopyLogsEvent(object sender, EventArgs e)
        {
            if (App.EventLogManager == null)
            {
                return;
            }

            // \USB2\ is preferred here, with \USB\ as the fallback; if neither exists, a
            // USB-not-connected message is logged and nothing is copied.
            var usbDrive = @"\USB2\";

            if (!Directory.Exists(usbDrive))
            {
                usbDrive = @"\USB\";
                if (!Directory.Exists(usbDrive))
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.USBNotConnected);
                    return;
                }
            }

            bool success = true;

            try
            {
                var sn = View.SystemLog.ExternalSerialNumberProperty;
                var model = View.SystemLog.ModelNumberProperty;
                // Example: model "M1" and serial "123" on \USB2\ give \USB2\EventLog_M1_123\.
                var desDir
                    = usbDrive + @"EventLog_" + model + '_' + sn + '\\';

                // clear the desDir folder
                if (Directory.Exists(desDir))
                {
                    // An existing folder for this unit is emptied so the export holds only this
                    // run's files.
                    new DirectoryInfo(desDir).Clear();
                }
                App.EventLogManager.CopyLogFiles(desDir);

                // copying crash dump
                if (IOFile.Exists(@"\User\EventLog\CrashDump.txt"))
                {
                    IOFile.Copy(@"\User\EventLog\CrashDump.txt", desDir + "CrashDump.txt", true);
                }

                // export file to \Others\ directory
                success = ExportFiles(desDir + @"Others\");
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (success)
                {
                    // The success message is delayed two seconds on the calling thread before it
                    // is logged.
                    Thread.Sleep(2000);
                    MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.FilesCopiedToUSB);
                }
                else
                {
                    MessageCenter.Instance.ShowMessage(String.Empty, "Failed to export files!", MessageTypeEnum.Info, DisplayLocationEnum.StatusBar);
                }
            }
        }

        private void EventLogOperatorClearFailureCounterEvent(object sender, EventArgs e)
        {
            App.EventLogManager.ClearFailureCounter();
        }

        private void EventLogOperatorClearLogEvent(object sender, OneParamEventArg<GuiEnum.EventLogName> e)
        {
            if (App.EventLogManager == null)
            {
                return;
            }

            // The GUI log-name value is cast directly to the service enum, relying on both enums
            // sharing numbering.
            App.EventLogManager.GetLog((EventLogNameEnum)e.Arg1).Clear();
        }

        private void EventLogOperatorSuspendLoggingEvent(object sender, OneParamEventArg<GuiEnum.EventLogName> e)
        {
            if (App.EventLogManager == null)
            {
                return;
            }

            App.EventLogManager.GetLog((EventLogNameEnum)e.Arg1).EnableWrite = false;
        }

        private void EventLogOperatorResumeLoggingEvent(object sender, OneParamEventArg<GuiEnum.EventLogName> e)
        {
            if (App.EventLogManager == null)
            {
                return;
            }

            App.EventLogManager.GetLog((EventLogNameEnum)e.Arg1).EnableWrite = true;
        }

        private void EventLogManagerFailureCounterChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (View.EventLogOperator == null)
            {
                return;
            }

            // Pushes the manager's new failure count to the event-log view when one exists.
            View.EventLogOperator.FailureCounter = e.Arg1;
        }

        #endregion

        public IViewController ViewController { get; set; }


        private void UpdateViewTimeOut()
        {
            // The timeout is divided by 1000.0 and formatted with the time terminator; the view is
            // updated only if the text differs, which avoids a needless property change.
            var title = TmUtilities.Format(
                TmcCommPortalFactory.GetTmcCommPortal().QueryResponseTimeoutValue / 1000.0,
                Terminator.TerminatorType.TimeUnit);
            if (!View.RemoteTimeOut.Equals(title))
            {
                View.RemoteTimeOut = title;
            }
        }

        /// <summary>
        /// Keeps the view's brightness in step with the service. The value becomes the new standard
        /// brightness only while the Standard scheme is active, so forced Daytime/Nighttime levels
        /// never overwrite it.
        /// </summary>
        private void LCDBrightnessBrightnessChangedEvent(object sender, OneParamEventArg<int> e)
        {
            View.LCDBrightness = App.LCDBrightness.Brightness;

            if (_currentColorScheme == GuiEnum.ColorScheme.Standard)
            {
                _standardBrightness = e.Arg1;
            }
        }

        private void InitWinCEParam()
        {
            View.SystemTime = App.SystemTime.GetDateTime();
        }

        #region Interface Implement
        /// <summary>
        /// Disposes the child presenters and detaches each view event attached in the constructor.
        /// The event-log and fan hooks use the same null checks as at attach time, and the
        /// sweep-time handler is removed last.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            SystemLog.Dispose();
            Debug.Dispose();
            File.Dispose();

            _hidControlPresenter.Dispose();

            EasyTestTool.Dispose();

            NetworkConnecticity.Dispose();

            View.ShutDownEvent -= ViewShutDownEvent;
            View.RestartOSEvent -= ViewRestartOsEvent;
            View.ExitApplicationEvent -= ViewExitApplicationEvent;
            View.SystemResetEvent -= ViewSystemResetEvent;
            View.FactoryResetEvent -= ViewFactoryResetEvent;
            View.MasterResetEvent -= ViewMasterResetEvent;
            View.UserResetEvent -= ViewUserResetEvent;
            View.StandbyEvent -= ViewStandbyEvent;
            View.FirmwareUpdateEvent -= ViewFirmwareUpdateEvent;
            View.EraseFileEvent -= ViewEraseFileEvent;
            View.ExportDebugFilesEvent -= ViewExportDebugFilesEvent;
            View.HoldAllChannelsEvent -= ViewHoldAllChannelsEvent;
            View.ResumeAllChannelsEvent -= ViewResumeAllChannelsEvent;
            View.EnablePowerButtonEvent -= ViewEnablePowerButtonEvent;
            View.WarmRebootEvent -= ViewWarmRebootEvent;
            View.GetSensorIdEvent -= ViewGetSensorIdEvent;
            View.RemoteModeChangedEvent -= SystemControlRemoteModeChangedEvent;
            View.CreateRegistryFileEvent -= ViewCreateRegistryFileEvent;
            View.SearchForSuperTestFileEvent -= ViewSearchForSuperTestFileEvent;

            if (View.EventLogOperator != null)
            {
                View.EventLogOperator.CopyLogsEvent -= EventLogOperatorCopyLogsEvent;
                View.EventLogOperator.ClearLogEvent -= EventLogOperatorClearLogEvent;
                View.EventLogOperator.SuspendLoggingEvent -= EventLogOperatorSuspendLoggingEvent;
                View.EventLogOperator.ResumeLoggingEvent -= EventLogOperatorResumeLoggingEvent;
                View.EventLogOperator.RefreshLogEntryCountEvent -= EventLogOperatorRefreshLogEntryCountEvent;
                View.EventLogOperator.ClearFailureCounterEvent -= EventLogOperatorClearFailureCounterEvent;
            }

            if (View.FanControl != null)
            {
                ((IIFanControl)View.FanControl).SetFanSpeedEvent -= FanControlOnSetFanSpeedEvent;
                ((IIFanControl)View.FanControl).UpdateFaultedStateEvent -= FanControlOnUpdateFaultedStateEvent;
            }

            UnSubscribeSweepTimeEvent();
        }

        public override void SubscribeAppEvents()
        {
            // Power-manager and storage hooks are not attached here because the constructor
            // already does that.
            App.LCDBrightness.BrightnessChangedEvent += LCDBrightnessBrightnessChangedEvent;
            // The event-log manager may be null, so its failure-counter hook is attached only when
            // it exists; the unsubscribe side uses the same check.
            if (App.EventLogManager != null)
            {
                App.EventLogManager.FailureCounterChangedEvent += EventLogManagerFailureCounterChangedEvent;
            }
            SystemLog.SubscribeAppEvents();
            Debug.SubscribeAppEvents();

            _hidControlPresenter.SubscribeAppEvents();
        }

        public override void UnSubscribeAppEvents()
        {
            App.LCDBrightness.BrightnessChangedEvent -= LCDBrightnessBrightnessChangedEvent;
            App.PowerManager.OnShutDownSettingSavedEvent -= PowerManagerOnShutDownSettingSavedEvent;
            App.PowerManager.OnAppExitSettingSavedEvent -= PowerManagerOnAppExitSettingSavedEvent;
            App.PowerManager.StandByModeTriggeredEvent -= PowerManagerStandByModeTriggeredEvent;
            if (App.EventLogManager != null)
            {
                App.EventLogManager.FailureCounterChangedEvent -= EventLogManagerFailureCounterChangedEvent;
            }
            App.ExtStorage.StorageConnectedEvent -= ExtStorageStorageConnectedEvent;
        }

        public override void InitApp()
        {
            // Passes each listed property with the view to ResolveViewChange, using the same names
            // registered in the constructor. SystemTime and RemoteTimeOut are not included.
            // LCDBrightness comes before ColorScheme, so the first scheme change captures the
            // brightness just applied as the standard value.
            ResolveViewChange(LinqExressionExtension.LinqExressionExtension.GetPropertyName(View, i => i.LCDBrightness), View);
            ResolveViewChange(LinqExressionExtension.LinqExressionExtension.GetPropertyName(View, i => i.Volume), View);
            ResolveViewChange(LinqExressionExtension.LinqExressionExtension.GetPropertyName(View, i => i.AudioOutput), View);
            ResolveViewChange(LinqExressionExtension.LinqExressionExtension.GetPropertyName(View, i => i.WarningTemperature), View);
            ResolveViewChange(LinqExressionExtension.LinqExressionExtension.GetPropertyName(View, i => i.ShutDownTemperature), View);
            ResolveViewChange(LinqExressionExtension.LinqExressionExtension.GetPropertyName(View, i => i.ColorScheme), View);
            ResolveViewChange(LinqExressionExtension.LinqExressionExtension.GetPropertyName(View, i => i.SystemOperatingMode), View);

            SystemLog.InitApp();
            Debug.InitApp();
            _hidControlPresenter.InitApp();
            EasyTestTool.Init();
            NetworkConnecticity.InitApp();
            // Tells the view the current operating mode once after the child presenters have been
            // initialized.
            View.OnOperatingModeChange(View.SystemOperatingMode);
        }

        public override void UpdateDCwithApp()
        {
            UpdateDCLabel();
        }

        #endregion

        /// <summary>
        /// Draws the mode label on the first display channel. Debug mode shows "Debug Mode" and
        /// reuses the stop-frequency text for the sweep time, attaching its handler. Service mode
        /// shows "Service Mode" and hides that text. Standard mode hides both, and both non-debug
        /// modes detach the sweep-time handler.
        /// </summary>
        private void UpdateDCLabel()
        {
            switch (View.SystemOperatingMode)
            {
                case GuiEnum.OperationMode.Debug:
                    DisplayControlHelper.SetSignalStandardText(_dcWindow, "Debug Mode");
                    DisplayControlHelper.SetSignalStandardTextOnOff(_dcWindow, true);
                    SubscribeSweepTimeEvent();
                    DisplayControlHelper.SetStopFrequencyText(_dcWindow, string.Empty);
                    DisplayControlHelper.SetStopFrequencyTextOnOff(_dcWindow, true);
                    break;
                case GuiEnum.OperationMode.Service:
                    DisplayControlHelper.SetSignalStandardText(_dcWindow, "Service Mode");
                    DisplayControlHelper.SetSignalStandardTextOnOff(_dcWindow, true);
                    DisplayControlHelper.SetStopFrequencyTextOnOff(_dcWindow, false);
                    UnSubscribeSweepTimeEvent();
                    break;
                case GuiEnum.OperationMode.Standard:
                    DisplayControlHelper.SetSignalStandardTextOnOff(_dcWindow, false);
                    DisplayControlHelper.SetStopFrequencyTextOnOff(_dcWindow, false);
                    UnSubscribeSweepTimeEvent();
                    break;
            }
        }

        private void VnaViewSweepTimeInMilliSecondsUpdatedEvent(object sender, OneParamEventArg<long> e)
        {
            // Converts milliseconds to seconds using the current culture. Example: 1500 becomes
            // "1.5 sec".
            _sweepSpeedLabel = (e.Arg1 / 1000.0).ToString() + " sec";
            DisplayControlHelper.SetStopFrequencyText(_dcWindow, _sweepSpeedLabel);
        }

        public SystemLog SystemLog { get; set; }

        public Battery Battery { get; set; }

        public Debug Debug { get; set; }

        public File File { get; set; }

        public GPSPresenter GPS { get; set; }

        public EasyTestTool EasyTestTool { get; set; }

        public NetworkConnectivity NetworkConnecticity { get; set; }

        /// <summary>
        /// Optional callback the owner sets; the operating-mode handler calls it only when it is
        /// not null.
        /// </summary>
        internal Action<bool> SetValidateEnabled { get; set; }

        /// <summary>
        /// Presenter for HID input settings: it forwards touch panel, cursor wrap, arrow-key cursor
        /// and commit changes to the HID service. It answers the view's mouse-attached query from
        /// the service and relays device-change notices to the view.
        /// </summary>
        public class HidControlPresenter : PropertyContainer<IHidController, ISystemServices>
        {
            public HidControlPresenter(IHidController view, ISystemServices app)
                : base(view, app)
            {
                RegistrateEnableCursor(view);

                Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName<IHidController>(view, i => i.EnableTouchPanel), (v, a) =>
                {
                    a.HidController.EnableTouchPanel = v.EnableTouchPanel;
                });

                Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName<IHidController>(view, i => i.IsCursorWrapAround), (v, a) =>
                {
                    a.HidController.IsCurosrWrapAround = v.IsCursorWrapAround;
                });

                Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName<IHidController>(view, i => i.CommitSettingsChange), (v, a) =>
                {
                    a.HidController.CommitSettingsChange = v.CommitSettingsChange;
                });

                // The mouse-attached property is answered on demand by asking the HID service
                // whether a device is installed. ReverControl is used here without a null check,
                // so the view must implement IReverseControl.
                ReverControl.RegistrateCallBackToPresenter(LinqExressionExtension.LinqExressionExtension.GetPropertyName<IHidController>(view, i => i.IsMouseAttached), () => App.HidController.IsHidDeviceInstalled());
            }

            public override void SubscribeAppEvents()
            {
                // The base subscription runs first, and the device-change hook is then added on
                // top; the unsubscribe side mirrors this order.
                base.SubscribeAppEvents();
                App.HidController.OnHidDeviceChanged += HidController_OnHidDeviceChanged;
            }

            public override void UnSubscribeAppEvents()
            {
                base.UnSubscribeAppEvents();
                App.HidController.OnHidDeviceChanged -= HidController_OnHidDeviceChanged;
            }

            private void RegistrateEnableCursor(IHidController view)
            {
                Register(LinqExressionExtension.LinqExressionExtension.GetPropertyName(view, i => i.EnableCursor), (v, a) =>
                {
                    a.HidController.EnableArrowKeyCursor = v.EnableCursor;
                });
            }

            private void HidController_OnHidDeviceChanged(object sender, EventArgs e)
            {
                // Device changes are relayed only when the view implements IReverseControl, by
                // invoking the handler the view stored under the key "OnHidDeviceChanged".
                var p = View as IReverseControl;
                if (p != null)
                {
                    p.ViewEventInvokers["OnHidDeviceChanged"](sender, e);
                }
            }

            private IReverseControl ReverControl
            {
                get
                {
                    return View as IReverseControl;
                }
            }
        }
    }

}
