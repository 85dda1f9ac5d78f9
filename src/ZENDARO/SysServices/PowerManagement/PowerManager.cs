/*
 * Watches temperature checkpoints, the first battery's charge-limit event and raw OS messages, and
 * turns each of them into a closing sequence. The sequence holds channels where the caller asks
 * for it, shows or logs a message, saves the last setup when NeedSaveSetup is set, saves the event
 * logs, then raises an event. The saving shutdown and standby paths do not call the OS themselves;
 * only the non-saving paths call the hardware layer's shutdown, restart or standby directly.
 * Monitors must be assigned before the temperature thresholds are set, because those setters edit
 * checkpoints on the monitor. Power-button and suspend messages are handled only after
 * SubscribePowerButtonEvent, and the temperature, battery and power-button shutdown paths each
 * drop that subscription afterwards.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.ImageHelper;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Ham;
using ZENDARO.Core.MessageQueues;
using ZENDARO.SysServices.BatteryExtPowerMonitors;
using ZENDARO.SysServices.EventLogs;
using ZENDARO.SysServices.FanMonitor;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.SysServices.TemperatureMonitors;
using ZENDARO.Vna.Events;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ZENDARO.SysServices.PowerManagement
{
    internal class PowerManager : IPowerManager
    {
        private readonly ISaveRecallHandler _saveRecallHandler;
        private ITempCheckPointsMonitor _temperatureMonitor;
        private IBatteryExtPowerMonitor _batteryMonitor;
        private readonly IHamSystem _hamSystem;
        /// <summary>
        /// Callbacks supplied by the owner: hold runs before every MessageEnum closing sequence,
        /// and resume runs when the OS reports a resume.
        /// </summary>
        private readonly Action _holdChannels;
        private readonly Action _resumeChannels;
        private readonly IRawMessageQueue _rawMessageQueue;
        /// <summary>
        /// Backing values for the threshold properties; they are only meaningful once pushed into
        /// the monitor's checkpoints by those setters.
        /// </summary>
        private float _shutDownTemperature;
        private float _warningTemperature;

        internal PowerManager(IRawMessageQueue rawMessageQueue, ISaveRecallHandler saveRecallHandler, IHamSystem hamSystem, Action holdChannels, Action resumeChannels)
        {
            _hamSystem = hamSystem;
            _saveRecallHandler = saveRecallHandler;
            _holdChannels = holdChannels;
            _resumeChannels = resumeChannels;
            _rawMessageQueue = rawMessageQueue;
            // Saving is on by default, so every closing sequence writes LastSetup unless a caller
            // clears this.
            NeedSaveSetup = true;
        }

        #region IPowerManager Members

        public ITempCheckPointsMonitor TemperatureMonitor
        {
            get
            {
                return _temperatureMonitor;
            }
            internal set
            {
                // Reassigning the same monitor returns early, so the handler and the two
                // checkpoints are not added a second time.
                if (value == _temperatureMonitor)
                {
                    return;
                }
                // The previous monitor loses this handler and both checkpoints, so it no longer
                // drives shutdowns here.
                if (_temperatureMonitor != null)
                {
                    _temperatureMonitor.CheckPointCrossEvent -= TemperatureMonitorCheckPointCrossEvent;
                    _temperatureMonitor.RemoveCheckPoint(CheckPointID.TempWarning);
                    _temperatureMonitor.RemoveCheckPoint(CheckPointID.ShutDown);
                }
                _temperatureMonitor = value;
                _temperatureMonitor.CheckPointCrossEvent += TemperatureMonitorCheckPointCrossEvent;
                // Both checkpoints start at -20 with None; the real thresholds come later
                // through WarningTemperature and ShutDownTemperature.
                _temperatureMonitor.AddCheckPoint(CheckPointID.TempWarning, -20f, CheckPointResult.None);
                _temperatureMonitor.AddCheckPoint(CheckPointID.ShutDown, -20f, CheckPointResult.None);
            }
        }

        public IFanControl FanControl { get; internal set; }

        /// <summary>
        /// TempWarning is the warning level and only reports; ShutDown is the shutdown level and
        /// runs the full closing sequence.
        /// </summary>
        private void TemperatureMonitorCheckPointCrossEvent(object sender, TwoParamEventArgs<CheckPointID, CheckPointResult> e)
        {
            // WarningTemperature arms this checkpoint for both directions, so both kinds of
            // crossing arrive here. RiseAbove shows a dismissable dialog and logs; FallBelow only
            // logs; any other result does nothing.
            if (e.Arg1 == CheckPointID.TempWarning)
            {
                switch (e.Arg2)
                {
                    case CheckPointResult.RiseAbove: // Going Up
                        MessageCenter.Instance.ShowMessageBox("Temperature Warning!", "Internal temperature has reached 85" + Symbol.Degree + "C\n\nMove instrument to cooler setting to protect hardware from possible damage.\n\n", 6, new List<string> { "Dismiss" });
                        MessageCenter.Instance.LogMessage(SourceEnum.SysService, ParamEnum.TemperatureEightyFive, MessageEnum.TemperatureTooHigh);
                        System.Threading.Thread.Sleep(100);
                        break;
                    case CheckPointResult.FallBelow: // Going Down
                        MessageCenter.Instance.LogMessage(SourceEnum.SysService, MessageEnum.TemperatureNormal);
                        break;
                }
            }
            // ShutDownTemperature arms this checkpoint for RiseAbove only, so Arg2 is not checked
            // and any crossing starts the shutdown.
            if (e.Arg1 == CheckPointID.ShutDown)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.SysService, ParamEnum.TemperatureNinty, MessageEnum.TemperatureTooHigh);
                MessageCenter.Instance.LogMessage(SourceEnum.SysService, "Over-Temperature detected.  Shutting down", MessageEnum.ShutDownTempReached);
                System.Threading.Thread.Sleep(100);

                // The string overload displays the text on all locations and swallows save errors;
                // unlike the power-button path, channels are not held first.
                PerformClosingTasks("Temperature Warning!", "Internal temperature has reached 90" + Symbol.Degree + "C\n\nInstrument will save setup and automatically shutdown to protect Hardware from damage.\n\n", MessageTypeEnum.Warning);

                OnShutDownSettingSavedEvent.Fire(this, ShutDownSrc.ShutDownTempReached);

                // Dropping the raw-message handler stops a later power-button press or suspend
                // from running a second closing sequence.
                UnSubscribePowerButtonEvent();
            }
        }

        #region Battery

        /// <summary>
        /// Only Batteries[0] is watched; replacing the monitor moves the handler from the old first
        /// battery to the new one.
        /// </summary>
        internal IBatteryExtPowerMonitor BatteryMonitor
        {
            get
            {
                return _batteryMonitor;
            }
            set
            {
                if (_batteryMonitor == value)
                {
                    return;
                }
                if (_batteryMonitor != null)
                {
                    _batteryMonitor.Batteries[0].BatteryInfo.ChargeLevelLimitEvent -= BatteryInfoChargeLevelLimitEvent;
                }
                _batteryMonitor = value;
                _batteryMonitor.Batteries[0].BatteryInfo.ChargeLevelLimitEvent += BatteryInfoChargeLevelLimitEvent;
            }
        }

        private void BatteryInfoChargeLevelLimitEvent(object sender, OneParamEventArg<BattWarningEnum> e)
        {
            // Acts only on LowLimit while external power is disconnected; a low limit with
            // external power connected, or any other warning, is ignored.
            if (e.Arg1 == BattWarningEnum.LowLimit && _batteryMonitor.ExtPwr.SupplyStatus == ConnectionEnum.Disconnected)
            {
                // When the monitor reports no battery, only a dialog is shown: nothing is saved,
                // no event fires and the power button stays subscribed.
                if (_batteryMonitor.NumOfBattery == 0)
                {
                    MessageCenter.Instance.ShowMessageBox("Battery Warning!", "Unable to detect power settings\n\nVerify that your battery is charged and working.\n\n", 10, new List<string> { "Dismiss" });
                    return;
                }
                PerformClosingTasks("Battery Warning!", "Battery Low: 2% remaining\n\nInstrument will save setup and automatically shutdown unless external power is connected.\n\n", MessageTypeEnum.Warning);

                OnShutDownSettingSavedEvent.Fire(this, ShutDownSrc.ShutDownBatteryLevelReached);

                UnSubscribePowerButtonEvent();
            }
        }
        #endregion

        /// <summary>
        /// Receives every raw message while subscribed; suspend and resume are checked first, and a
        /// resume then falls through to the power-button test, which it does not match.
        /// </summary>
        private void rawMessageQueue_OnMessageEvent(object sender, EventArgs e)
        {
            if (e is SuspendOSEventArgs)
            {
                // Saves and fires StandByModeTriggeredEvent but keeps the subscription, so the
                // later resume message is still handled.
                GoToStandByMode(true);
                //standby needs to save
                return;
            }
            else if (e is ResumeOSEventArgs)
            {
                // FanControl must be assigned before any resume arrives, or this call fails.
                _resumeChannels();
                FanControl.InitFanSpeed();
            }

            if (e is PowerButtonPressedEventArgs)
            {
                // Saves with channels held, fires OnShutDownSettingSavedEvent with PowerButton,
                // then unsubscribes so repeated presses are ignored.
                ShutDown(true);
                
                UnSubscribePowerButtonEvent();
                
            }
        }
        public float ShutDownTemperature
        {
            get
            {
                return _shutDownTemperature;
            }
            // Setting this needs a temperature monitor already assigned, otherwise it throws. The
            // value moves ShutDown and arms it as RiseAbove.
            set
            {
                _shutDownTemperature = value;
                _temperatureMonitor.ModifyCheckPoint(CheckPointID.ShutDown, _shutDownTemperature, CheckPointResult.RiseAbove);
            }
        }

        public float WarningTemperature
        {
            get
            {
                return _warningTemperature;
            }
            // Setting this needs a temperature monitor already assigned. The value moves
            // TempWarning.
            set
            {
                _warningTemperature = value;
                // Arming RiseAboveOrFallBelow makes the handler see both the rise past the warning
                // level and the return below it.
                _temperatureMonitor.ModifyCheckPoint(CheckPointID.TempWarning, _warningTemperature, CheckPointResult.RiseAboveOrFallBelow);
            }
        }

        /// <summary>
        /// Read by both PerformClosingTasks overloads to decide whether LastSetup is written.
        /// </summary>
        public bool NeedSaveSetup { get; set; }
        public event EventHandler<OneParamEventArg<ShutDownSrc>> OnShutDownSettingSavedEvent;
        public event EventHandler OnAppExitSettingSavedEvent;
        public event EventHandler StandByModeTriggeredEvent;

        public void ShutDown(bool saveSetting)
        {
            // With saving, nothing here powers off; listeners of OnShutDownSettingSavedEvent get
            // the PowerButton source. Without saving, the OS shutdown runs directly with no hold,
            // save or log step.
            if (saveSetting)
            {
                _holdChannels();

                PerformClosingTasks(MessageEnum.ShuttingDown);

                OnShutDownSettingSavedEvent.Fire(this, ShutDownSrc.PowerButton);

            }
            else
            {
                _hamSystem.TriggerOSShutDown();
            }
        }

        public void RecyclePower()
        {
            _hamSystem.TriggerOSRestart();
        }

        /// <summary>
        /// Background services stop before channels are held; the ExitApplication closing sequence
        /// then disposes the event log manager.
        /// </summary>
        public void ExitApplication()
        {
            _hamSystem.StopBackgroundServices();

            _holdChannels();

            PerformClosingTasks(MessageEnum.ExitApplication);

            // A TimeoutException from the application exit is turned into an OS restart and
            // OnAppExitSettingSavedEvent is not raised; other exceptions propagate to the caller.
            try
            {
                _hamSystem.TriggerApplicationExit();
            }
            catch (TimeoutException)
            {
                _hamSystem.TriggerOSRestart();
                return;
            }

            OnAppExitSettingSavedEvent.Fire(this);
        }

     
        public void RestartApplication()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// With saving, channels are held, the Standby closing sequence exports logs to XML, and
        /// listeners get StandByModeTriggeredEvent; without saving, standby is triggered directly.
        /// </summary>
        public void GoToStandByMode(bool saveSetting)
        {
            if (saveSetting)
            {
                _holdChannels();

                PerformClosingTasks(MessageEnum.Standby);

                StandByModeTriggeredEvent.Fire(this);
            }
            else
            {
                _hamSystem.TriggerStandby();
            }
        }

        /// <summary>
        /// Each call adds one more handler, so it should be paired with one unsubscribe; the power
        /// button is reset after the handler is attached.
        /// </summary>
        public void SubscribePowerButtonEvent()
        {
            _rawMessageQueue.OnMessageEvent += rawMessageQueue_OnMessageEvent;
            _hamSystem.ResetPowerButton();
        }

        private void UnSubscribePowerButtonEvent()
        {
            _rawMessageQueue.OnMessageEvent -= rawMessageQueue_OnMessageEvent;
        }

        #endregion


        #region Closing Tasks

        /// <summary>
        /// Both branches show the same message on every display location; NeedSaveSetup only
        /// decides whether LastSetup is saved, and any exception from that save is swallowed.
        /// </summary>
        private void PerformClosingTasks(string title, string text, MessageTypeEnum type)
        {
            if (NeedSaveSetup)
            {
                MessageCenter.Instance.ShowMessage(title, text, type, DisplayLocationEnum.All);

                try
                {
                    SaveLastSetup();
                }
                catch (Exception)
                {
                }
            }
            else
            {
                MessageCenter.Instance.ShowMessage(title, text, type, DisplayLocationEnum.All);
            }

            //save log file into instrument automatically
            ZENDAROEventLogManager.Instance().SaveLogFiles();
        }

        /// <summary>
        /// Logs SaveSetup, then SaveSetupCompleted or SaveSetupFailed from Save's result; an
        /// exception also gives SaveSetupFailed. Without saving, only the message itself is logged.
        /// </summary>
        private void PerformClosingTasks(MessageEnum message)
        {
            if (NeedSaveSetup)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.SysService, ParamEnum.SaveSetup, message);

                try
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.SysService, SaveLastSetup()
                                                                              ? ParamEnum.SaveSetupCompleted
                                                                              : ParamEnum.SaveSetupFailed, message);
                }
                catch (Exception)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.SysService, ParamEnum.SaveSetupFailed, message);
                }
            }
            else
            {
                MessageCenter.Instance.LogMessage(SourceEnum.SysService, message);
            }
            //save log file into instrument automatically
            ZENDAROEventLogManager.Instance().SaveLogFiles();
            // ShuttingDown and ExitApplication end by disposing the event log manager after saving
            // its files; Standby instead exports the logs to XML.
            if(message == MessageEnum.ShuttingDown || message == MessageEnum.ExitApplication)
            {
                ZENDAROEventLogManager.Instance().Dispose();
            }
            else if (message == MessageEnum.Standby)
            {
                ZENDAROEventLogManager.Instance().LogsToXML();
            }
        }

        /// <summary>
        /// Writes LastSetup in the save-settings directory with the extension at index 1 of
        /// FileExtensionStrings as an AllSetup file; a failure comes back as false or an exception.
        /// </summary>
        private bool SaveLastSetup()
        {
            return _saveRecallHandler.Save(
                 Constants.SaveSettingDirectory + "LastSetup" + SSConstants.FileExtensionStrings[1], FileType.AllSetup);
        }

        /// <summary>
        /// Snapshots the full primary screen and writes it as LAST_IMAGE.png in the save-settings
        /// directory.
        /// </summary>
        protected void SaveLastImage()
        {
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.CalCompleted);
            Bitmap rightNow = CaptureScreen.Snapshot(new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width,
                                                              Screen.PrimaryScreen.Bounds.Height));
            var format = ImageFormat.Png;
            string pngPath = Constants.SaveSettingDirectory + "LAST_IMAGE.png";
            // File.Create replaces any existing file; the stream is closed before the bitmap is
            // disposed.
            using (var file = System.IO.File.Create(pngPath)) rightNow.Save(file, format);
            rightNow.Dispose();
        }

        #endregion

    }
}
