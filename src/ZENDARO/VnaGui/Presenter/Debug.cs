/*
 * Connects a debug view to a diagnostics service and a battery monitor. It handles view requests
 * for LEDs, backlight, battery status, calibration data and FPGA images. The constructor
 * subscribes one handler per view event, and Dispose removes the same handlers and disposes the
 * child presenters. FPGA programming runs in two steps: a view event first stores User or Factory
 * in the FpgaConfiguration property. The shared ProgramFpgaConfig path then reads that value to
 * pick its messages, the USB directory and the argument passed to the service. Query handlers pull
 * data from the service or from an app and write it straight into view properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Presenter;
using ZENDARO.PowerMeter.App;
using ZENDARO.SysServices.BatteryExtPowerMonitors;
using ZENDARO.SysServices.Diagnostics;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaApp.RFCalibration.Characterization;
using ZENDARO.VnaGui.View;
using IDebug = ZENDARO.SysServices.Diagnostics.IDebug;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// The base class supplies View and App, which are the debug view and the battery monitor
    /// passed to the constructor.
    /// </summary>
    public class Debug : PropertyContainer<IPresenterDebug, IBatteryExtPowerMonitor>
    {
        /// <summary>
        /// Diagnostics service behind every hardware action here, including LEDs, backlight, FPGA
        /// programming and reconfiguration, and the hardware revision check.
        /// </summary>
        private readonly IDebug _appDebug;

        /// <summary>
        /// Assigned from outside after construction. Dispose, SubscribeAppEvents and InitApp use it
        /// without a null check, so it must be set before any of them is called.
        /// </summary>
        internal SystemConfig SystemConfig { get; set; }
        /// <summary>
        /// Also assigned externally, and Dispose dereferences it unconditionally.
        /// </summary>
        internal SelfTest SelfTest { get; set; }
        /// <summary>
        /// May stay null; the OSL characterization query then returns without touching the view.
        /// </summary>
        internal IInstaCalCharacterization OSLCharacApp { get; set; }
        /// <summary>
        /// May stay null; the detector calibration query then returns without touching the view.
        /// </summary>
        internal IPowerMeasurement PowerMeasApp { get; set; }
        /// <summary>
        /// Holds the target image for the current programming request. It is written by the two
        /// Program handlers just before ProgramFpgaConfig and read by GetFpgaBinFilePath and
        /// ProgramFpgaConfiguration.
        /// </summary>
        private FpgaConfiguration FpgaConfiguration { get; set; }

        internal Debug(IPresenterDebug view, IBatteryExtPowerMonitor app, IDebug debug) : base(view, app)
        {
            _appDebug = debug;

            view.QueryPowerBatteryStatusEvent += ViewQueryPowerBatteryStatusEvent;
            view.BackLightChangeEvent += ViewBackLightChangeEvent;
            view.ChargingLEDChangedEvent += ViewChargingLEDChangedEvent;
            view.PowerLEDChangeEvent += ViewPowerLEDChangeEvent;
            view.PauseForLEDTestEvent += ViewPauseForLEDTestEvent;
            view.ResumeAfterLEDTestEvent += ViewResumeAfterLEDTestEvent;
            view.QueryOSLCharacterizationEvent += ViewQueryOSLCharacterizationEvent;
            view.QueryDetectorCalEvent += ViewQueryDetectorCalEvent;

            view.QueryFPGAImageTypeEvent += ViewQueryFpgaImageTypeEvent;
            view.TriggerFPGAFactoryReconfigEvent += ViewTriggerFPGAFactoryReconfigEvent;
            view.TriggerFPGAUserReconfigEvent += ViewTriggerFPGAUserReconfigEvent;
            view.ProgramFPGAUserConfigEvent += ViewProgramFPGAUserConfigEvent;
            view.ProgramFPGAFactoryConfigEvent += ViewProgramFPGAFactoryConfigEvent;
            view.SaveFpgaVersionsToLogFileEvent += ViewSaveFpgaVersionsToLogFileEvent;

            // The hardware revision is pushed to the view once, at construction, and is not
            // refreshed afterwards.
            view.IsRev2Hw = debug.IsRev2Hw();
        }

        #region PrivateMethods

        /// <summary>
        /// Shows a warning with an empty title in the status bar, used when the caller asked for
        /// status-bar rather than message-box feedback.
        /// </summary>
        private void StatusBarMessage(string message)
        {
            MessageCenter.Instance.ShowMessage(string.Empty, message, MessageTypeEnum.Warning,
                DisplayLocationEnum.StatusBar);
        }

        /// <summary>
        /// Selects the User image before the shared programming path runs, because that path reads
        /// FpgaConfiguration for every decision.
        /// </summary>
        private void ViewProgramFPGAUserConfigEvent(object sender, EventArgs e)
        {
            FpgaConfiguration = FpgaConfiguration.User;
            ProgramFpgaConfig(sender, e);
        }

        private void ViewProgramFPGAFactoryConfigEvent(object sender, EventArgs e)
        {
            FpgaConfiguration = FpgaConfiguration.Factory;
            ProgramFpgaConfig(sender, e);
        }

        /// <summary>
        /// Expects e to be a TwoParamEventArgs&lt;bool, string&gt;; any other type throws
        /// InvalidCastException at the cast below. Arg1 chooses a message box (true) or the status
        /// bar (false), and Arg2 is the board ID handed to the file lookup.
        /// </summary>
        private void ProgramFpgaConfig(object sender, EventArgs e)
        {
            List<string> drives = new List<string>();
            string fpgaBinFilePath = string.Empty;
            bool isNonStatusBar;
            string boardID;
            string message;

            // Cleared first so every early return and the timeout path leave the view reporting
            // failure.
            View.ProgramFpgaUserSucceed = false;
            var copyArgs = (TwoParamEventArgs<bool, string>)e;
            isNonStatusBar = copyArgs.Arg1;
            boardID = copyArgs.Arg2;
            // The failure title depends on which image was requested, so FpgaConfiguration must
            // already be set.
            message = (FpgaConfiguration == FpgaConfiguration.User)
                ? "Updating User FPGA Failed"
                : "Updating Factory FPGA Failed";
 
            // Get list of valid USB drives
            if (!FileManager.IsUsbDriveConnected(out drives))
            {
                if (isNonStatusBar)
                {
                    MessageCenter.Instance.ShowMessageBox("USB Drive Not Found", "Insert USB drive with new FPGA file.",
                        0,
                        new List<string>(1) {"Dismiss"});
                }
                else
                {
                    StatusBarMessage("USB Drive Not Found. Insert USB drive with new FPGA file.");
                }
                return;
            }
            
            // Loop through the drives and try to find correct FPGA bin file
            foreach (string var in drives)
            {
                // The first drive whose matching directory holds a .bin file wins. On a miss the
                // lookup resets its out value to empty, so an empty path after the loop means no
                // drive matched.
                if (GetFpgaBinFilePath(var, boardID, out fpgaBinFilePath))
                {
                    break;
                }                                 
            }

            // Also reached when the drive list is empty, since the path keeps its initial empty
            // value.
            if (fpgaBinFilePath == string.Empty)
            {
                if (isNonStatusBar)
                {
                    MessageCenter.Instance.ShowMessageBox(message,
                        "Problems were encountered while updating FPGA.  Check that the USB drive is inserted correctly and that it contains the correct files.",
                        0,
                        new List<string>(1) { "Dismiss" });
                }
                else
                {
                    // In status-bar mode only a missing User image is reported; a missing Factory
                    // image returns silently.
                    if (FpgaConfiguration == FpgaConfiguration.User)
                    {
                        StatusBarMessage(message + ". Missing files.");
                    }
                }
                return;
            }

            try
            { 
                // The service's return value becomes the success flag. Only TimeoutException is
                // caught here, so any other exception propagates to whoever raised the view event.
                View.ProgramFpgaUserSucceed = ProgramFpgaConfiguration(fpgaBinFilePath);
            } 
            catch(TimeoutException)
            {
                if (isNonStatusBar)
                {
                    MessageCenter.Instance.ShowMessageBox(message, "Problems were encountered while updating FPGA.",
                        0,
                        new List<string>(1) { "Dismiss" });
                }
                else
                {
                    StatusBarMessage(message);
                }
            }
            
        }

        /// <summary>
        /// Reads the update's App\User directory on the given drive and returns the first .bin name
        /// without its extension, for example "image_a.bin" becomes "image_a". It returns false
        /// only when the directory is missing. It returns true with an empty name when the
        /// directory has no .bin file.
        /// </summary>
        private bool GetBinFileName(string usbDrive, out string binFileName)
        {
            binFileName = "";

            string[] files;
            try
            {
                files = System.IO.Directory.GetFiles(usbDrive + Constants.UsbUpdateDir + "\\App\\User", "*.bin");
            }
            catch(System.IO.DirectoryNotFoundException)
            {
                return false;
            }

            if (files.GetLength(0) > 0)
            {
                string binFilePath = files[0];
                string fileName = System.IO.Path.GetFileName(binFilePath);
                binFileName = fileName.Substring(0, fileName.LastIndexOf('.'));
            }

            return true;
        }

        /// <summary>
        /// Builds the path as drive + Constants.UsbUpdateDir + \App\User or \App\Factory, with \r2
        /// appended on rev-2 hardware. For example, a User request on rev-2 hardware searches
        /// ...\App\User\r2. Any exception, including a missing directory, yields false with an
        /// empty path.
        /// </summary>
        private bool GetFpgaBinFilePath(string usbDrive, string boardID, out string binFilePath)
        {
            binFilePath = string.Empty;

            string fpgaImageDirectory = "";
            try
            {
                if (FpgaConfiguration == FpgaConfiguration.User)
                {
                    fpgaImageDirectory = "\\App\\User";
                }
                else
                {
                    fpgaImageDirectory = "\\App\\Factory";
                }

                // The revision is queried from the service on every lookup rather than taken from
                // the value cached in the view.
                if (_appDebug.IsRev2Hw())
                {
                    fpgaImageDirectory += "\\r2";
                }

                string[] files = System.IO.Directory.GetFiles(usbDrive + Constants.UsbUpdateDir + fpgaImageDirectory, "*.bin");
                if (files.GetLength(0) <= 0)
                {
                    return false;
                }
                // Takes whichever .bin entry GetFiles returns first; other .bin files in the
                // directory are ignored.
                binFilePath = files[0];
            }
            catch(Exception)
            {
                return false;
            }
            return true;
        }

        private bool ProgramFpgaConfiguration(string binFilePath)
        {
            // Passes the stored User/Factory choice along with the file, so the same file path
            // could be written to either image depending on that field.
            return _appDebug.ProgramFpgaConfiguration(binFilePath, FpgaConfiguration);     
        }

        private void ViewSaveFpgaVersionsToLogFileEvent(object sender, EventArgs e)
        {
            _appDebug.SaveFpgaVersionsToLogFile();
        }

        private void ViewTriggerFPGAFactoryReconfigEvent(object sender, EventArgs e)
        {
            _appDebug.TriggerFPGAFactoryReconfiguration();
        }

        private void ViewTriggerFPGAUserReconfigEvent(object sender, EventArgs e)
        {
            _appDebug.TriggerFPGAUserReconfiguration();
        }

        private void ViewQueryFpgaImageTypeEvent(object sender, EventArgs e)
        {
            View.FpgaImageType = _appDebug.GetCurrentFpgaImageType();
        }

        /// <summary>
        /// The view gets the data even when it is invalid. The valid flag is true only when both
        /// the CRC check and the content validation pass.
        /// </summary>
        private void ViewQueryDetectorCalEvent(object sender, EventArgs e)
        {
            if (PowerMeasApp == null)
            {
                return;
            }

            bool validCRC;
            var data = PowerMeasApp.QueryDectorCalData(out validCRC);
            var validData = PowerMeasApp.ValidateDectorCalData(data);

            View.IsDetectorCalValid = validCRC && validData;
            View.DectectorCalData = data;
        }

        /// <summary>
        /// Same pattern as the detector query: the data is always shown, and it is marked valid
        /// only if both the EEPROM CRC and the data verification succeed.
        /// </summary>
        private void ViewQueryOSLCharacterizationEvent(object sender, EventArgs e)
        {
            if (OSLCharacApp == null)
            {
                return;
            }

            bool validCRC;
            ICharacterization data = OSLCharacApp.QueryCharacFromEEPROM(out validCRC);
            var validData = OSLCharacApp.VerifyCharacData(data);

            View.IsOSLCharacterizationValid = validCRC && validData;
            View.OSLCharacterization = data;
        }

        private void ViewResumeAfterLEDTestEvent(object sender, EventArgs e)
        {
            _appDebug.ResumeAfterLEDTest();
        }

        /// <summary>
        /// Pause and Resume are separate view events; this presenter does not enforce that they
        /// arrive in pairs.
        /// </summary>
        private void ViewPauseForLEDTestEvent(object sender, EventArgs e)
        {
            _appDebug.PauseForLEDTest();
        }

        private void ViewPowerLEDChangeEvent(object sender, OneParamEventArg<LEDStateEnum> e)
        {
            _appDebug.SetPowerLED(e.Arg1);
        }

        private void ViewChargingLEDChangedEvent(object sender, OneParamEventArg<LEDColorEnum> e)
        {
            _appDebug.SetChargingLED(e.Arg1);
        }

        private void ViewBackLightChangeEvent(object sender, OneParamEventArg<bool> e)
        {
            _appDebug.SetBackLight(e.Arg1);
        }

        /// <summary>
        /// Refreshes the monitor first so the diagnostics read below are current. App.Batteries is
        /// indexed from 1 while View.Batteries is indexed from 0, so view slot i reads app entry
        /// i+1. For example, view slot 0 shows app entry 1. App.Batteries must therefore hold
        /// entries 1 through the view's battery count.
        /// </summary>
        private void ViewQueryPowerBatteryStatusEvent(object sender, EventArgs e)
        {
            App.TriggerBatteryStatusUpdate();
            var exBatCount = View.Batteries.Count();
            for (int i = 0; i < exBatCount; i++)
            {
                View.Batteries[i].RemainingCapacity =
                    App.Batteries[i + 1].Diagnostics.RemainingCapacity.ToString(CultureInfo.InvariantCulture);
                View.Batteries[i].IsCharging = App.Batteries[i + 1].Diagnostics.IsCharging;
                View.Batteries[i].IsFault = App.Batteries[i + 1].Diagnostics.IsFault;
                View.Batteries[i].IsInstalled = App.Batteries[i + 1].Diagnostics.IsInstalled;
            }
            // Only view slot 0 gets the detailed gauge fields, all taken from app entry 1.
            var intBat = App.Batteries[1].Diagnostics;
            View.Batteries[0].Temperature = intBat.Temperature;
            View.Batteries[0].Voltage = intBat.Voltage;
            View.Batteries[0].Current = intBat.Current;
            View.Batteries[0].RelativeCharge = intBat.RelativeCharge;
            View.Batteries[0].AbsoluteCharge = intBat.AbsoluteCharge;
            View.Batteries[0].TimeToEmpty = intBat.TimeToEmpty;
            View.Batteries[0].CycleCount = intBat.CycleCount;
            View.Batteries[0].MaxErrors = intBat.MaxErrors;
            View.Batteries[0].FullChargeCapacity = intBat.FullChargeCapacity;
            View.Batteries[0].DesignCapacity = intBat.DesignCapacity;
            View.Batteries[0].BatteryStatus = intBat.BatteryStatus;
            View.Batteries[0].BatteryCal = intBat.BatteryCal;
            View.Batteries[0].BatterySerialNumber = intBat.BatterySerialNumber;
            View.Batteries[0].BatteryMfgDate = intBat.BatteryMfgDate;
        }

        #endregion PrivateMethods

        #region PublicMethods

        public bool IsRev2Hw()
        {
            return _appDebug.IsRev2Hw();
        }

        /// <summary>
        /// The base class is disposed first, then the child presenters, and finally every handler
        /// added in the constructor is removed so the view no longer calls into this object.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            
            SystemConfig.Dispose();

            SelfTest.Dispose();

            View.QueryPowerBatteryStatusEvent -= ViewQueryPowerBatteryStatusEvent;
            View.BackLightChangeEvent -= ViewBackLightChangeEvent;
            View.ChargingLEDChangedEvent -= ViewChargingLEDChangedEvent;
            View.PowerLEDChangeEvent -= ViewPowerLEDChangeEvent;
            View.PauseForLEDTestEvent -= ViewPauseForLEDTestEvent;
            View.ResumeAfterLEDTestEvent -= ViewResumeAfterLEDTestEvent;
            View.QueryOSLCharacterizationEvent -= ViewQueryOSLCharacterizationEvent;
            View.QueryDetectorCalEvent -= ViewQueryDetectorCalEvent;

            View.QueryFPGAImageTypeEvent -= ViewQueryFpgaImageTypeEvent;
            View.TriggerFPGAFactoryReconfigEvent -= ViewTriggerFPGAFactoryReconfigEvent;
            View.TriggerFPGAUserReconfigEvent -= ViewTriggerFPGAUserReconfigEvent;
            View.ProgramFPGAUserConfigEvent -= ViewProgramFPGAUserConfigEvent;
            View.ProgramFPGAFactoryConfigEvent -= ViewProgramFPGAFactoryConfigEvent;
            View.SaveFpgaVersionsToLogFileEvent -= ViewSaveFpgaVersionsToLogFileEvent;
        }

        /// <summary>
        /// Only SystemConfig takes part in app event subscription and initialization; SelfTest is
        /// not called here.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            SystemConfig.SubscribeAppEvents();
        }

        public override void InitApp()
        {
            SystemConfig.InitApp();
        }

        #endregion PublicMethods
    }
}
