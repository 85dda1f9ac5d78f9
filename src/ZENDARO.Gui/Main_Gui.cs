using System;

using System.Collections.Generic;

using System.ComponentModel;

using System.Drawing;

using System.IO;

using System.Linq;

using System.Reflection;

using System.Runtime.InteropServices;

using System.Text;

using System.Threading;

using System.Windows.Forms;


using ZENDARO.Builder;

using ZENDARO.Common;

using ZENDARO.Common.DebugTool;

using ZENDARO.Common.Events;

using ZENDARO.Common.MessageCenters;

using static ZENDARO.Common.Terminator;

using ZENDARO.Common.Threading;

using ZENDARO.Common.Utilities;

using ZENDARO.Configurable;

using ZENDARO.Core;

using ZENDARO.Core.Actions;

using ZENDARO.Core.CrossCutting;

using ZENDARO.Core.View;

using ZENDARO.Gui.Common;

using ZENDARO.Gui.Common.Components;

using ZENDARO.Gui.Common.Components.EasyTestTool;

using ZENDARO.Gui.Common.Components.MessageBox;

using ZENDARO.Gui.Common.Components.ParameterEntry;

using ZENDARO.Gui.Common.Components.WaitingBar;

using ZENDARO.Gui.Common.Forms;

using ZENDARO.Gui.Common.Forms.Dialogs;

using ZENDARO.Gui.Common.Menus;

using static ZENDARO.Gui.Common.Menus.Enumerations;

using ZENDARO.Gui.EasyTestToolManager;

using ZENDARO.Gui.MenuShortcutFactory;

using ZENDARO.Gui.Util;

using ZENDARO.CommonGui.DisplayControl;

using ZENDARO.VnaGui.Settings;

using ZENDARO.VnaGui.View;

using ZENDARO.SysServices;

using EvreRex.MessageBox;

using EvreRex.TransparentControls;

using Microsoft.WindowsCE.Forms;

using OpenNETCF.Windows.Forms;

using MessageBox = EvreRex.MessageBox.MessageBox;

using MenuMode = ZENDARO.Gui.Common.Menus.Enumerations.MenuMode;

using ViewMode = ZENDARO.Gui.Common.Menus.Enumerations.ViewMode;
using MessageTypeEnum = ZENDARO.Common.MessageCenters.MessageTypeEnum;
using ISystemControl = ZENDARO.VnaGui.View.ISystemControl;



namespace ZENDARO.Gui

{

    public class Main_Gui : BaseForm

    {

        #region Constants

        private const string HTMLDir = @"\YAFFS_PART1\S331L\HTML";

        private const int SW_MINIMIZED = 6;

        private const int SW_MAXIMIZED = 3;

        private const int SW_SHOWNORMAL = 1;

        #endregion



        #region Public Intefaces

        [DllImport("coredll.dll")]

        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        #endregion



        #region Events

        public event EventHandler<OneParamEventArg<MenuMode>> MenuModeChangedEvent;

        #endregion



        #region Window Management

        public static ApplicationMenus AppMode
        {
            get
            {
                return _appMode;
            }
            set
            {
                _appMode = value;
            }
        }

        internal void MinimizeScreen()
        {
            ShowWindow(Handle, SW_MINIMIZED);
        }

        internal void FullScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Maximized;
            ShowWindow(Handle, SW_MAXIMIZED);
        }

        internal void SendHibernateMessage()
        {
            var hibernateMessage = new Microsoft.WindowsCE.Forms.Message
                                       {
                                           HWnd = Handle,
                                           Msg = 1023,
                                           WParam = IntPtr.Zero
                                       };
            MessageWindow.SendMessage(ref hibernateMessage);
        }

        [CrossThreadMethod]
        private void SendHibernateMessageEvent(object sender, EventArgs e)
        {
            SendHibernateMessage();
        }

        internal void AddDisplayControl(ApplicationMenus name, Control control)
        {
            if (_displayCtrlTable == null)
            {
                _displayCtrlTable = new Dictionary<ApplicationMenus, Control>();
            }

            if (_displayCtrlTable.ContainsKey(name))
            {
                return;
            }

            _displayCtrlTable.Add(name, control);

            if (!_appCtrlPanelCenter.Controls.Contains(control))
            {
                _appCtrlPanelCenter.Controls.Add(control);
            }
        }

        internal void DisableDisplayControl(ApplicationMenus name)
        {
            Control control = GetDisplayControl(name);

            if (control == null)
            {
                return;
            }

            control.Visible = false;

            if (control is MainWindow)
            {
                UIComposer.Instance().DisableRender();
            }
        }

        internal void EnableDisplayControl(ApplicationMenus name)
        {
            Control control = GetDisplayControl(name);

            if (control == null)
            {
                return;
            }

            control.Visible = true;

            if (control is MainWindow)
            {
                UIComposer.Instance().EnableRender();
            }
        }

        internal Control GetDisplayControl(ApplicationMenus name)
        {
            Control control = null;

            if (_displayCtrlTable.ContainsKey(name))
            {
                control = _displayCtrlTable[name];
            }

            return control;
        }

        #endregion



        #region Constructors

        public Main_Gui()
        {
            _inPowerup = true;

            _messageBoxQueue = new Queue<EventArgs>(10);

            _lockObj = new object();

            InStartUp = true;

            _messageQueueProcessing = false;

            DebugOutput.LogStart("******Bootup", CategoryEnum.System);

            _remoteObject = new object();

            // Build all the system objects so the Message Center can pass errors to 
            // SystemMessageEvent handlers that are added in other controls like 
            // HeapManager and Splash Screen. 
            SystemFactory.GetInstance().BuildSystemServices();

            // Launch modal dialog box to confirm or cancel Master Reset delete file operation
            if (SystemFactory.GetInstance().PowerupMasterResetRequested)
            {
                DisplayMasterResetConfirmation();
            }

            SystemFactory.GetInstance().BuildMessageCenter();
            MessageCenter.Instance.SystemMessageEvent += InstanceSystemMessageEvent;

            MessageCenter.Instance.MessageBoxShowEvent += InstanceMessageBoxShowEvent;
            MessageCenter.Instance.AsyncMessageBoxShowEvent += InstanceAsyncMessageBoxShowEvent;
            MessageCenter.Instance.MessageShowEvent += InstanceMessageShowEvent;
            MessageCenter.Instance.WaitBarShowEvent += InstanceWaitBarShowEvent;
            MessageCenter.Instance.WaitBarHideEvent += InstanceWaitBarHideEvent;

#if !DEBUG
            SplashScreen.Start(this);
#endif

            InitializeComponent();

#if !DEBUG
            SplashScreen.UpdateProgress(5);
#endif
            _msgBox = new MessageBoxEx();
            _msgBackgroundImage = new BackgroundImageMessageBoxEx();

            _waitingBarEx = new WaitingBarEx();

            InitializeBaseMenu();

            ConfigureSettings();

#if !DEBUG
            SplashScreen.UpdateProgress(10);
#endif
            Load += (o, e) =>
            {
                LoadForm();
            };

            _monitorControlMessageWindow = new MonitorControlMessageWindow(this)
            {
                Text = "MessageListener"
            };
        }

        private void InstanceWaitBarHideEvent(object sender, EventArgs e)
        {
            EndWaitingBar();
        }

        private void InstanceWaitBarShowEvent(object sender, OneParamEventArg<string> e)
        {
            ShowWaitingBar(e.Arg1);
        }

        [LogSystemException("On launch Application Monitor", false)]
        private void StartApplicationMonitor()
        {
            var currDirectory = GetCurrentDirectory();
            var monitorpath = currDirectory + @"\ZENDARO.SysMonitor.exe";
            System.Diagnostics.Process.Start(monitorpath, string.Empty);
        }

        private void LoadForm()
        {
            InitUIElements();

            InitApplication();

#if !DEBUG
            SplashScreen.UpdateProgress(25);
#endif

            DebugOutput.WriteLine("Creating App objects...", CategoryEnum.System);
            BuildChannel();
#if !DEBUG
            SplashScreen.UpdateProgress(50);
#endif

            DebugOutput.WriteLine("Creating Gui objects...", CategoryEnum.System);
            GuiManagerFactory.Instance.GuiForm = this;

            _appMngr = GuiManagerFactory.Instance.GetApplicationManager();
            _appMngr.ChannelView = ChannelView;

            _dialogMngr = GuiManagerFactory.Instance.GetDialogManager();

            _ettMngr = GuiManagerFactory.Instance.GetEasyTestToolManager();
            _ettMngr.EttControl = _ettControl;

            _superEasyTestManager = GuiManagerFactory.Instance.GetSuperEasyTestManager();

            _batteryHandler = new BatteryHandler(BatteryView, SyncContext);

            _systemToolBarMenu.GuiBatteryHandler = _batteryHandler;

            _gpsHandler = new GPSHandler(GPSView, SyncContext);

            _systemToolBarMenu.GPSHandler = _gpsHandler;

            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;

            IViewController vc = SystemFactory.GetInstance().ViewController;
            ViewListener(vc);

            UIComposer.Instance().SubscribeEvents(vc);

#if !DEBUG
            SplashScreen.UpdateProgress(75);
#endif

            VIPFactory.GetInstance().DisplayCtrl = GuiManagerFactory.Instance.GetVIPDisplayControl().VideoHandle;

            PerformViewChange();

#if !DEBUG
            SplashScreen.UpdateProgress(85);
#endif

            DebugOutput.WriteLine("Setting USB SN...", CategoryEnum.System);
            SetUSBSerialNumber();

#if !DEBUG
            SplashScreen.UpdateProgress(90);
#endif

            ShortcutIconInfoFactory.GetShortcutIconInfo();
            WestPanel.Controls.Add(GuiManagerFactory.Instance.GetMenuShortcut());

#if !DEBUG
            SplashScreen.UpdateProgress(95);
#endif

#if !DEBUG
            SplashScreen.Stop(this);
#endif
            _inPowerup = false;

            if (!SystemFactory.GetInstance().IsHeadlessMode)
            {
                MessageCenter.Instance.EnableLogging(SysServices.SSEnum.EventLogNameEnum.System);
            }

            UpdateSystemLockScreenVisibility();

            DebugOutput.LogStop("******Bootup", CategoryEnum.System);
            DebugOutput.WriteLine("ApplicationStart", CategoryEnum.System);
            StartApplication();

            SystemControlView.HidController.OnHidDeviceChanged += HidController_OnHidDeviceChanged;
            SystemControlView.HidController.CommitSettingsChange = true;

            // do not enable power button until we are certain we display the main menu
            SystemControlView.EnablePowerButton();

            InStartUp = false;

            // Reset failcounter if LaunchApplication() is done without error
            LauncherProxy.ResetStartUpFailCounter();

            StartTimer(TimerTick, 3, 10);

            SendHibernateMessage();
        }

        [CrossThreadMethod]
        private void HidController_OnHidDeviceChanged(object sender, EventArgs e)
        {
            if ((bool)sender)
            {
                //enable the mouse cursor if attached hid device is a mouse
                SystemControlView.HidController.EnableCursor = true;
            }

            Refresh();

            Application2.DoEvents();
        }

        private void RepaintPanels()
        {
            EastPanel.Hide();
            EastPanel.Show();
            WestPanel.Hide();
            WestPanel.Show();
            NorthPanel.Hide();
            NorthPanel.Show();
            SouthPanel.Hide();
            SouthPanel.Show();
        }
        #endregion



        #region Common App Overrides

        private void ConfigureSettings()
        {
            if (!Settings.Exists)
            {
                return;
            }

            if (Settings.AllowMinimize)
            {
                ControlBox = true;
                FormBorderStyle = FormBorderStyle.FixedSingle;
            }

            DebugOutput.Monitoring = Settings.AllowMonitoring;

            DebugOutput.ActiveCategories.Clear();

            if (Settings.MonitorActionQueue)
            {
                DebugOutput.ActiveCategories.Add(CategoryEnum.ActionQueue, System.Diagnostics.Stopwatch.StartNew());
            }

            if (Settings.MonitorExecution)
            {
                DebugOutput.ActiveCategories.Add(CategoryEnum.Execution, System.Diagnostics.Stopwatch.StartNew());
            }

            if (Settings.MonitorPostProcessing)
            {
                DebugOutput.ActiveCategories.Add(CategoryEnum.PostProcessing, System.Diagnostics.Stopwatch.StartNew());
            }

            if (Settings.MonitorRFCal)
            {
                DebugOutput.ActiveCategories.Add(CategoryEnum.RFCal, System.Diagnostics.Stopwatch.StartNew());
            }

            if (Settings.MonitorSCPI)
            {
                DebugOutput.ActiveCategories.Add(CategoryEnum.SCPI, System.Diagnostics.Stopwatch.StartNew());
            }

            if (Settings.MonitorStateMachine)
            {
                DebugOutput.ActiveCategories.Add(CategoryEnum.StateMachine, System.Diagnostics.Stopwatch.StartNew());
            }

            if (Settings.MonitorSystem)
            {
                DebugOutput.ActiveCategories.Add(CategoryEnum.System, System.Diagnostics.Stopwatch.StartNew());
            }

            if (Settings.MonitorView)
            {
                DebugOutput.ActiveCategories.Add(CategoryEnum.View, System.Diagnostics.Stopwatch.StartNew());
            }
        }

        private void HandleMessagesQueues()
        {
            if (_messageQueueProcessing)
            {
                return;
            }

            _messageQueueProcessing = true;

            var displayedMessageBox = new List<string>();

            while (_messageBoxQueue.Count > 0)
            {
                EventArgs messageBoxEvent = _messageBoxQueue.Dequeue();

                if (messageBoxEvent is MessageEventArg)
                {
                    InstanceSystemMessageEvent(this, (MessageEventArg)messageBoxEvent);
                }
                else if (messageBoxEvent is MessageBoxEventArg)
                {
                    var messageBoxArg = (MessageBoxEventArg)messageBoxEvent;

                    if (!displayedMessageBox.Contains(messageBoxArg.Title))
                    {
                        displayedMessageBox.Add(messageBoxArg.Title);
                        ShowModalMessageBox(messageBoxArg.Title, messageBoxArg.Text,
                                            messageBoxArg.AutoCloseDelay, messageBoxArg.ButtonNames.ToArray());
                    }
                }
                else if (messageBoxEvent is MessageWindowEventArg)
                {
                    var messageWindowArg = (MessageWindowEventArg)messageBoxEvent;
                    // battery warning
                    if (messageWindowArg.Title == "Battery Warning!")
                    {
                        if (SystemControlView.BatteryStatus.PowerConnected)
                        {
                            continue;
                        }

                        ShowModallessMessageBox(messageWindowArg.Title, messageWindowArg.Text, messageWindowArg.Type);
                        SystemControlViewOnShutDownSettingSavedEvent(this,
                                                                     new OneParamEventArg<SysServices.SSEnum.ShutDownSrc>(
                                                                         SSEnum.ShutDownSrc.ShutDownBatteryLevelReached));
                    }

                    // temperature warning
                    if (messageWindowArg.Title == "Temperature Warning!")
                    {
                        double temperature = SystemControlView.SystemLog.TemperatureProperty.MSKParse(TerminatorType.TemperatureCelcuis);
                        double shutDownTemp = SystemControlView.ShutDownTemperature.MSKParse(TerminatorType.TemperatureCelcuis);

                        // check if temp went below threshold before displaying warning
                        if (temperature < shutDownTemp)
                        {
                            continue;
                        }

                        ShowModallessMessageBox(messageWindowArg.Title, messageWindowArg.Text, messageWindowArg.Type);
                        SystemControlViewOnShutDownSettingSavedEvent(this,
                                                                     new OneParamEventArg<SysServices.SSEnum.ShutDownSrc>(
                                                                         SSEnum.ShutDownSrc.ShutDownTempReached));
                    }
                }
            }

            displayedMessageBox.Clear();

            _messageQueueProcessing = false;
        }

        public MessageBox MsgBox
        {
            get
            {
                if (_messageBox == null)
                {
                    _messageBox = new MessageBox
                                      {
                                          Theme = Theme.Latitude,
                                          FontButtons = new Font("Arial", 11f, FontStyle.Bold),
                                          Font = new Font("Arial", 11f, FontStyle.Regular),
                                          Opacity = 100,
                                          AutoSize = true,
                                          TextAlignment = StringAlignment.Center,
                                          TitleFont = new Font("Arial", 12f, FontStyle.Bold),
                                          ThemeColors =
                                              {
                                                  BackColor = Color.FromArgb(88, 88, 88),
                                                  ButtonColorNormal =
                                                      {
                                                          Color1 = Color.FromArgb(210, 250, 226),
                                                          Color2 = Color.FromArgb(118, 149, 100),
                                                          Color3 = Color.FromArgb(118, 149, 100),
                                                          Color4 = Color.FromArgb(118, 149, 100)
                                                      }
                                              }
                                      };

                    _messageBox.ThemeColors.ButtonColorSelected.Color1 = Color.FromArgb(250, 250, 250);
                    _messageBox.ThemeColors.ButtonColorSelected.Color2 = Color.FromArgb(129, 128, 123);
                    _messageBox.ThemeColors.ButtonColorSelected.Color3 = Color.FromArgb(129, 128, 123);
                    _messageBox.ThemeColors.ButtonColorSelected.Color4 = Color.FromArgb(129, 128, 123);

                    _messageBox.ThemeColors.GradientFillFromColor = Color.FromArgb(88, 88, 88);
                    _messageBox.ThemeColors.GradientFillToColor = Color.FromArgb(88, 88, 88);

                    MessageBoxModal.Init();
                }
                return _messageBox;
            }
        }

        private void DisplayMasterResetConfirmation()
        {
            MessageBox resetMessageBox = MsgBox;

            resetMessageBox.Title = "Master Reset: Confirm All User and Custom File Delete";
            resetMessageBox.Text = "A Master Reset has been executed during boot-up. To complete this action all the user files and custom files will be deleted.";
            resetMessageBox.Buttons = new string[] {"Complete Reset", "Cancel"};
            resetMessageBox.AutoCloseDelay = 0;
            resetMessageBox.DefaultButton = 1;
            resetMessageBox.ShowDialog(this);
            resetMessageBox.DefaultButton = 0;

            switch (resetMessageBox.ClickedButtonIndex)
            {
                case 0:
                    break;
                case 1:
                    return;
                default:
                    return;
            }

            // record in the Event Log the User File and Custom File deletions
            SystemFactory.GetInstance().PowerUpMasterReset();
        }

        // Create a method for a thread to execute.
        [Async]
        private void StartTimer(System.Action doWork, int totalCount, int sleepInterval)
        {
            while (totalCount-- > 0)
            {
                Application.DoEvents();
                Thread.Sleep(sleepInterval);
            }

            doWork();
        }

        [CrossThreadMethod]
        private void TimerTick()
        {
            // Handle Message Queue
            HandleMessagesQueues();

            if (SystemFactory.GetInstance().IsHeadlessMode)
            {
                return;
            }

            if (SystemConfigurable.InstrumentName == InstrumentEnum.PowerMaster)
            {
                // Check for incorrect FPGA version
                CheckFpgaImage();
            }

            // Check for valid TouchCal
            CheckTouchCalValid();

            // Check Clock for valid date
            CheckRTCClock();

            // Check for help files.
            CheckHTMLContent();

            // Check if USB inserted that it is not a Firmware Update Drive to Soft Reset
            CheckUSBContent();
        }

        private void CheckUSBContent()
        {
            SystemControlView.SearchForSuperTestFile();
        }

        [Async]
        private void MessageQueueTimer(System.Action doWork, int sleepInterval)
        {
            do
            {
                Thread.Sleep(sleepInterval);
            }
            while (DialogManager.ControlType == ControlType.MenuShortcut || DialogManager.ControlType == ControlType.HelpForm);

            doWork();
        }

        private void MessageQueueTimerTick()
        {
            HandleMessagesQueues();
        }

        private void CheckFpgaImage()
        {
            SystemControlView.Debug.QueryFpgaImageType();

            if (SystemControlView.Debug.FpgaImageType == SSEnum.FpgaConfiguration.User)
            {
                return; // SiteMasterVna test image is installed.
            }

            // Popup warning dialog
            MessageBoxHandler msgBox = _dialogMngr.MsgBox;
            msgBox.Buttons = new[] { "Dismiss" };
            msgBox.AutoCloseDelay = 0;
            msgBox.Title = "Error Loading FPGA Version";
            msgBox.Text =
                "Encountered error in loading FPGA version. Default version restored.\r\n" +
                "System functionality is not guaranteed with default FPGA version.\r\n" +
                "Restart instrument and, if error recurs, re-install the latest firmware package.";
            msgBox.ShowDialog(this);
            int dialogButtonClicked = msgBox.ClickedButtonIndex;
        }

        private void CheckHTMLContent()
        {
            if (Directory.Exists(HTMLDir))
            {
                return; // HTML dir exists nothing to do
            }

            MessageBoxHandler msgBox = _dialogMngr.MsgBox;
            msgBox.Buttons = new[] { "Continue", "Cancel" };
            msgBox.AutoCloseDelay = 0;
            msgBox.Title = "Help Files Not Installed";
            msgBox.Text =
                "Help files must be installed using Firmware Update USB drive.\r\n" +
                "Press Continue to proceed with the Help file installation. Press Cancel to skip installation.\r\n" +
                "\r\nNOTE:  The User Guide and FAQ will be unavailable if installation is skipped.";
            msgBox.ShowDialog(this);

            if (msgBox.ClickedButtonIndex != 0)
            {
                return;
            }

            Application.DoEvents();

            FirmwareUpdateState result;
            List<string> usbList;
            do
            {
                result = Util.Util.CheckUsbAvailable(this, DialogManager, out usbList);
            }
            while (result == FirmwareUpdateState.Retry);

            if (result == FirmwareUpdateState.Success)
            {
                bool hasHtmlFiles = false;
                foreach (string drive in usbList)
                {
                    if (!Directory.Exists(drive) || !Directory.Exists(drive + Constants.UsbUpdateDir + @"\sys\S331L\HTML"))
                    {
                        continue;
                    }

                    DialogManager.WaitingBarShow("Copying HTML content...please wait");
                    Application.DoEvents();
                    bool copySuccess = FileManager.CopyHTMLContent(drive, @"\sys\S331L\HTML", HTMLDir);
                    DialogManager.WaitingBarEnd();

                    HandleHtmlContentUpdateCompleted(copySuccess);

                    hasHtmlFiles = true;
                    break;
                }

                if (!hasHtmlFiles)
                {
                    HandleHtmlContentUpdateCompleted(false);
                }
            }
        }

        [CrossThreadMethod]
        private void HandleHtmlContentUpdateCompleted(bool isSuccess)
        {
            MessageBoxHandler msgBox = _dialogMngr.MsgBox;

            if (isSuccess)
            {
                msgBox.Title = "Help File Update Completed";
                msgBox.Text = "New FAQ and User Guide files have been Installed.";
            }
            else
            {
                msgBox.Title = "Help File Update Failed";
                msgBox.Text = "Problems were encountered while updating the Files.  Check that the USB drive is inserted correctly and that it contains the correct files.";
            }

            msgBox.Buttons = new[] { "Dismiss" };
            msgBox.ShowDialog(this);
        }

        private void CheckTouchCalValid()
        {
            if (!RegistryHelper.TouchCalDataValid())
            {
                System.Diagnostics.ProcessStartInfo calibrationProcess = new System.Diagnostics.ProcessStartInfo("\\Windows\\touchcal.exe", null);
                System.Diagnostics.Process.Start(calibrationProcess);
            }
        }

        private void CheckRTCClock()
        {
            DateTime defaultClock = new DateTime(2000, 1, 1);

            if (defaultClock.Year != DateTime.Today.Year)
            {
                return;
            }

            MessageBoxHandler msgBox = _dialogMngr.MsgBox;
            msgBox.Buttons = new[] {"Yes", "No"};
            msgBox.AutoCloseDelay = 0;

            msgBox.Title = "Clock Reset";
            msgBox.Text =
                "The system clock appears to have been reset to its default settings.  " +
                "Would you like\nto set the date and time?";

            msgBox.ShowDialog(this);

            if (msgBox.ClickedButtonIndex == 0)
            {
                _dialogMngr.ActiveType = DialogType.DateTime;
            }
        }

        private void UpdateCulture()
        {
            try
            {
                // Update the language translation resource

                var newCultureIndex = 0;
                switch (SystemControlView.LanguageChoice)
                {
                    case GuiEnum.LanguageChoice.English:
                        newCultureIndex = 0;
                        break;
                    case GuiEnum.LanguageChoice.Russian:
                        newCultureIndex = 5;
                        break;
                    case GuiEnum.LanguageChoice.Korean:
                        newCultureIndex = 8;
                        break;
                    case GuiEnum.LanguageChoice.French:
                        newCultureIndex = 1;
                        break;
                    case GuiEnum.LanguageChoice.Italian:
                        newCultureIndex = 3;
                        break;
                    case GuiEnum.LanguageChoice.Portugese:
                        newCultureIndex = 6;
                        break;
                    case GuiEnum.LanguageChoice.Spanish:
                        newCultureIndex = 4;
                        break;
                    case GuiEnum.LanguageChoice.German:
                        newCultureIndex = 2;
                        break;
                    case GuiEnum.LanguageChoice.Chinese:
                        newCultureIndex = 9;
                        break;
                    case GuiEnum.LanguageChoice.Japanese:
                        newCultureIndex = 7;
                        break;
                }

                var newCulture = LanguageName[newCultureIndex];
                var newCultureInfo = new System.Globalization.CultureInfo(newCulture);
                ResourceManager.Instance.Culture = newCultureInfo;
            }
            catch (Exception e)
            {
                MessageCenter.Instance.LogDebugMessage(this, e);
            }
        }

        [LogMemoryUsage]
        private void BuildChannel()
        {
            // Configure and Build the Display Controller
            var renderControl = new RenderControl
                                    {
                                        StopRender = UIComposer.Instance().StopRender,
                                        StartRender = UIComposer.Instance().StartRender
                                    };
            SystemFactory.GetInstance().WithDisplayControl(_window).WithRenderControl(renderControl).Build();
        }

        [LogMemoryUsage]
        private void SetUSBSerialNumber()
        {
            DebugView.SystemConfig.SetUSBSerialNum();
        }

        [LogMemoryUsage]
        private void PerformViewChange()
        {
            ViewControllerViewChangedEvent(this, null);
        }

        [LogMemoryUsage]
        private void PerformSelfTest()
        {
            DebugView.SelfTest.StartSelfTest(SSEnum.SelfTestType.Extended);
        }

        private void ValidateHelpFileIntegrity()
        {
        }

        #endregion

        #region ViewType Delegators

        private void HandleMenuModeChanged(object sender, MenuMode mode)
        {
            if (MenuMode != mode)
            {
                MenuMode = mode;
                if (MenuModeChangedEvent != null)
                {
                    MenuModeChangedEvent(sender, new OneParamEventArg<MenuMode>(MenuMode));
                }
            }
        }

        private void SystemControlViewOperatingModeChangedEvent(object sender, OneParamEventArg<GuiEnum.OperationMode> e)
        {
            MenuMode mode;

            switch (e.Arg1)
            {
                case GuiEnum.OperationMode.Debug:
                    mode = MenuMode.Debug;
                    break;
                case GuiEnum.OperationMode.Service:
                    mode = MenuMode.Service;
                    break;
                default:
                    mode = MenuMode.Normal;
                    break;
            }

            SyncContext.Send(() =>

            {
                HandleMenuModeChanged(sender, mode);
            });
        }

        private void SystemControlViewOnShutDownSettingSavedEvent(object sender, OneParamEventArg<SysServices.SSEnum.ShutDownSrc> e)
        {
            if (_inPowerup || _inPowerDown)
            {
                return;
            }

            SyncContext.Post(() =>

            {
                _inPowerDown = true;

                if (e.Arg1 == SysServices.SSEnum.ShutDownSrc.ShutDownBatteryLevelReached && _msgBox.Actived)
                {
                    int elapseTime = 0;

                    // just give it time to get the updated value from the sys for 30 seconds.
                    while (SystemControlView.BatteryStatus.PowerConnected == false)
                    {
                        Thread.Sleep(300);
                        Application.DoEvents();
                        elapseTime++;
                        if (elapseTime > 100)
                        {
                            break;
                        }
                    }

                    // if we still have battery power, we must shut down now
                    if (SystemControlView.BatteryStatus.PowerConnected == false)
                    {
                        ShutDown();
                    }
                    else
                    {
                        _msgBox.End();
                    }
                }
                else if (e.Arg1 == SysServices.SSEnum.ShutDownSrc.ShutDownTempReached)
                {
                    int elapseTime = 0;
                    double temperature = SystemControlView.SystemLog.TemperatureProperty.MSKParse(TerminatorType.TemperatureCelcuis);
                    double shutDownTemp = SystemControlView.ShutDownTemperature.MSKParse(TerminatorType.TemperatureCelcuis);

                    // just give it time to get the updated value from the sys for 30 seconds.
                    while (temperature >= shutDownTemp)
                    {
                        Thread.Sleep(300);
                        Application.DoEvents();
                        SystemControlView.SystemLog.QueryTemperatureInfo();
                        temperature = SystemControlView.SystemLog.TemperatureProperty.MSKParse(TerminatorType.TemperatureCelcuis);

                        elapseTime++;
                        if (elapseTime > 100)
                        {
                            break;
                        }
                    }

                    // if temperature is still above shutdown limit it must shut down now
                    if (temperature >= shutDownTemp)
                    {
                        ShutDown();
                    }
                    else
                    {
                        _msgBox.End();
                    }
                }
                else if (e.Arg1 == SysServices.SSEnum.ShutDownSrc.PowerButton || e.Arg1 == SysServices.SSEnum.ShutDownSrc.ShutDownBatteryLevelReached)
                {
                    ShutDown();
                }
                else
                {
                    RestartOS();
                }

                _inPowerDown = false;
            });
        }

        private void SystemControlViewOnAppExitSettingSavedEvent(object sender, EventArgs e)
        {
            SyncContext.Send(ExitApplication);
        }

        private void SystemControlViewStandByModeTriggeredEvent(object sender, EventArgs e)
        {
            SyncContext.Send(Standby);
        }

        public void ExitApplication()
        {
            // Stop trying to draw graphics
            UIComposer.Instance().StopRender();

            _msgBox.End();

            // Exit in main app
            _dialogMngr.HandleOnExit();

            _msgBox.Dispose();

            RemoveEventListener();

            //stop the watchdog
            SystemFactory.GetInstance().WatchDog.Stop();

            Application.Exit();
        }

        private void ShutDown()
        {
            // Stop trying to draw graphics
            UIComposer.Instance().StopRender();

            _msgBox.End();

            _msgBox.Dispose();

            // Exit in main app
            _dialogMngr.HandleOnExit();

            RemoveEventListener();

            //stop the watchdog
            SystemFactory.GetInstance().WatchDog.Stop();

            Application.Exit();

            // Do shut down operation
            SystemControlView.ShutDown(false);
        }

        private void RestartOS()
        {
            // Stop trying to draw graphics
            UIComposer.Instance().StopRender();

            _msgBox.End();
            _msgBox.Dispose();

            // Exit in main app
            _dialogMngr.HandleOnExit();

            RemoveEventListener();

            //stop the watchdog
            SystemFactory.GetInstance().WatchDog.Stop();

            Application.Exit();

            // Do the Restart operation
            SystemControlView.RestartOS();
        }

        private void Standby()
        {
            _msgBox.End();
            SystemControlView.Standby(false);
        }

        public override void Refresh()
        {
            _window.Render();

            base.Refresh();
        }

        #endregion

        #region Button handler delegators

        private void InitializeBaseMenu()
        {
            _appCtrlPanelCenter = new TPanel { Dock = DockStyle.Fill, BackColor = Color.FromArgb(255, 255, 255) };
            CenterPanel.Controls.Add(_appCtrlPanelCenter);
            _appCtrlPanelCenter.Visible = true;

            _window = DisplayControlFactory.GetGraphWindow();

            _appCtrlPanel = new TPanel { Dock = DockStyle.Bottom, Height = 190, BackColor = Color.FromArgb(255, 255, 255) };
            _appCtrlPanelCenter.Controls.Add(_appCtrlPanel);
            _appCtrlPanel.Visible = false;

            _appCtrlPanelTop = new TPanel { Dock = DockStyle.Top, Height = 40, BackColor = Color.FromArgb(255, 255, 255) };
            CenterPanel.Controls.Add(_appCtrlPanelTop);
            _appCtrlPanelTop.Visible = false;

            _systemToolBarMenu = GuiManagerFactory.Instance.GetSystemToolBar();
            NorthPanel.Controls.Add(_systemToolBarMenu);

            _ettControl = new EasyTestToolControl { Dock = DockStyle.Fill, Visible = false };
            NorthPanel.Controls.Add(_ettControl);

            _systemToolBarMenu.ToolBarSelectedEvent += SystemToolBarMenuToolBarSelectedEvent;

            MenuKeys.Dock = DockStyle.Fill;
            SouthPanel.Controls.Add(_hardKeyMenu);

            _statusMessagePanel = new StatusMessagePanel { Dock = DockStyle.Fill, BackColor = Color.Black, BorderColor = Color.FromArgb(90, 90, 90) };
            CenterSouthPanel.Controls.Add(_statusMessagePanel);
            StatusMessageHandler.Panel = _statusMessagePanel;

            Cursor.Current = Cursors.WaitCursor;

            // set up the numeric entry window
            _numericEntry = new ParameterEntry();
            _numericEntry.OnStateChangedEvent += numericEntry_OnStateChangedEvent;
        }

        public void UpdateShortcutPanel()
        {
            WestPanel.Visible = (AppMode != ApplicationMenus.MenuCAClassic);
        }

        public void MenuKeysName(string[] names)
        {
            for (int kIdx = 0; kIdx < names.Length; kIdx++)
            {
                if (kIdx > _hardKeyMenu.NumOfMenus)
                {
                    break;
                }
                _hardKeyMenuNames[kIdx] = names[kIdx];
            }
            UpdateMenuKeysName();
        }

        public void UpdateSystemToolBar()
        {
            _systemToolBarMenu.ApplicationMode = AppMode;
        }

        public bool ParamEntryActived
        {
            get
            {
                return _paramEntryActived;
            }
        }

        public ParameterEntry ParameterEntryWindow
        {
            get { return _numericEntry; }
        }

        public MenuKeyControl MenuKeys
        {
            get
            {
                // we only want to load the menu upon request of the menu
                if (_hardKeyMenu == null)
                {
                    _hardKeyMenu = new MenuKeyControl(6);
                    _hardKeyMenuNames = new string[6];

                    _hardKeyMenu.ValueChangedEvent += HardKeyMenuValueChangedEvent;
                }
                return _hardKeyMenu;
            }
        }

        public IApplicationManager AppManager
        {
            get
            {
                return _appMngr;
            }
        }

        private void HardKeyMenuValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            _appMngr.HandleKeyPress(sender, new MenuKeysEventArgs((MenuKeysCode)e.Arg1));
        }

        internal IDialogsManager DialogManager
        {
            get
            {
                return _dialogMngr;
            }
        }

        #endregion

        #region Private Delegators

        private void StartApplication()
        {
            if (SystemFactory.GetInstance().IsHeadlessMode)
            {
                SystemControlView.SetDisplayStatus(CoreGuiEnum.OnOffStatus.Off);
                return;
            }

            SystemControlView.SetDisplayStatus(CoreGuiEnum.OnOffStatus.On);
            UIComposer.Instance().EnableRender();
        }

        private void InitApplication()
        {
            UIComposer.Instance().InitializeApplication(_window, _window);
        }

        private void InitUIElements()
        {
            UIComposer.Instance().DisplayChannelCollection = ((IDisplayControlView)_window).ChannelCollection;
        }

        private void UpdateMenuKeysName()
        {
            _hardKeyMenu.ButtonFont = FontFactoryController.Instance.FontList;

            for (int kIdx = 0; kIdx < _hardKeyMenuNames.Length; kIdx++)
            {
                _hardKeyMenu.SetButtonText(kIdx, ResourceManager.Instance.GetString(_hardKeyMenuNames[kIdx]));
            }
        }

        #endregion

        #region Gui object python

        /// <summary>
        /// SiteMaster system control
        /// </summary>
        private ISystemControl SystemControlView
        {
            get
            {
                return ServiceFactory.GetInstance().GetView();
            }
        }

        /// <summary>
        /// debug view
        /// </summary>
        private IDebug DebugView
        {
            get
            {
                return SystemControlView.Debug;
            }
        }

        /// <summary>
        /// battery view
        /// </summary>
        private IBattery BatteryView
        {
            get { return SystemControlView.BatteryStatus; }
        }

        /// <summary>
        /// GPS view
        /// </summary>
        private IGPSView GPSView
        {
            get { return SystemControlView.GPSView; }
        }

        /// <summary>
        /// self test view
        /// </summary>
        private ISelfTest SelfTestView
        {
            get
            {
                return ServiceFactory.GetInstance().GetView().Debug.SelfTest;
            }
        }

        /// <summary>
        /// temporarily added until the channel collection fully re-implemented.  This will be removed.
        /// </summary>
        private IChannel ChannelView
        {
            get { return SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannel; }
        }
        #endregion

        #region Numeric Entry Window
        private void numericEntry_OnStateChangedEvent(object sender, OneParamEventArg<bool> e)
        {
            if (e.Arg1)
            {
                if (!BoolVisible)
                {
                    HandleScreenMode();
                }
                _numericEntry.TopMost = true;
                ParameterEntryVisible(true);
            }
            else
            {
                ParameterEntryVisible(false);
                // The keyboard comes back to the window, as Windows hands it to the form below a
                // closed one (Mono without a window manager leaves it with the hidden entry box).
                Focus();
            }
        }

        private void ParameterEntryVisible(bool visibled)
        {
            if (_paramEntryActived != visibled)
            {
                _paramEntryActived = visibled;
                HandlePanelEnabled();
            }
        }

        private void HandlePanelEnabled()
        {
            if (ParamEntryActived)
            {
                NorthPanel.Enabled = false;
                WestPanel.Enabled = false;
                SouthPanel.Enabled = false;

                CenterPanel.Enabled = false;
                CenterWestPanel.Enabled = false;
                CenterSouthPanel.Enabled = false;
            }
            else if (AppCtrlPanelActive)
            {
                NorthPanel.Enabled = false;
                WestPanel.Enabled = false;
                SouthPanel.Enabled = false;

                CenterPanel.Enabled = true;
                CenterWestPanel.Enabled = false;
                CenterSouthPanel.Enabled = false;
                _appCtrlPanelTop.Enabled = false;

                _displayCtrlTable[AppMode].Enabled = false;
            }
            else
            {
                NorthPanel.Enabled = true;
                WestPanel.Enabled = true;
                SouthPanel.Enabled = true;

                CenterPanel.Enabled = true;
                CenterWestPanel.Enabled = true;
                CenterSouthPanel.Enabled = true;
                _appCtrlPanelTop.Enabled = true;

                _displayCtrlTable[AppMode].Enabled = true;
            }
        }

        #endregion

        #region Event notification management

        private void RemoveEventListener()
        {
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;

            _systemToolBarMenu.ToolBarSelectedEvent -= SystemToolBarMenuToolBarSelectedEvent;

            _numericEntry.OnStateChangedEvent -= numericEntry_OnStateChangedEvent;

            MessageCenter.Instance.SystemMessageEvent -= InstanceSystemMessageEvent;

            DebugView.KeyPadTestEvent -= DebugViewKeyPadTestEvent;
            DebugView.TouchScreenTestEvent -= DebugViewTouchScreenTestEvent;

            SystemControlView.OnShutDownSettingSavedEvent -= SystemControlViewOnShutDownSettingSavedEvent;
            SystemControlView.OnAppExitSettingSavedEvent -= SystemControlViewOnAppExitSettingSavedEvent;
            SystemControlView.StandByModeTriggeredEvent -= SystemControlViewStandByModeTriggeredEvent;
            SystemControlView.OperatingModeChangedEvent -= SystemControlViewOperatingModeChangedEvent;
            ((INotifyPropertyChanged)SystemControlView.HidController).PropertyChanged -= HidControllerPropertyChanged;

            ((INotifyPropertyChanged)SystemControlView).PropertyChanged -= SystemViewPropertyChanged;
        }

        private void InstanceSystemMessageEvent(object sender, MessageEventArg e)
        {
            bool handled = false;
            foreach (DisplayLocationEnum displayLocation in e.DisplayLocation)
            {
                switch (displayLocation)
                {
                    case DisplayLocationEnum.Dialog:
                        handled = DialogMessageHandler.Instance().ShowMessage(e);
                        break;
                    case DisplayLocationEnum.MessageBox:
                        // all message at boot-up will let other back ground process still running.
                        if (_inPowerup == false)
                        {
                            // for incoming message with display mode Informational, always show up on screen
                            if (e.DisplayMode == DisplayModeEnum.Transient)
                            {
                                handled = ShowModallessMessageBox(e);
                            }
                                // Critical and up
                            else if (e.DisplayMode == DisplayModeEnum.ThreeSecMessageBox)
                            {
                                handled = ShowModalMessageBox(e, 3);
                            }
                            else if (e.DisplayMode == DisplayModeEnum.ElevenSecMessageBox)
                            {
                                handled = ShowModalMessageBox(e, 11);
                            }
                            else if (e.DisplayMode == DisplayModeEnum.FiveSecMessageBox)
                            {
                                handled = ShowModalMessageBox(e, 5);
                            }
                            else if (e.DisplayMode == DisplayModeEnum.SevenSecMessageBox)
                            {
                                handled = ShowModalMessageBox(e, 7);
                            }
                            else if (e.DisplayMode == DisplayModeEnum.ZeroSecMessageBox)
                            {
                                handled = ShowModalMessageBox(e, 0);
                            }
                        }
                        else
                        {
                            if (e.DisplayMode != DisplayModeEnum.Transient)
                            {
                                _messageBoxQueue.Enqueue(e);
                            }
                        }
                        break;
                    case DisplayLocationEnum.PowerUpProgressBar:
                        handled = SplashScreen.UpdateProgressMessage(e);
                        break;
                    case DisplayLocationEnum.None:
                        // The system handle the log event
                        break;
                    default:
                        if (_inPowerup == false)
                        {
                            handled = e.MessageID == MessageEnum.MOTORMISSTEP ? StatusMessageHandler.Instance().ShowSyncMessage(e) : StatusMessageHandler.Instance().ShowMessage(e);
                        }
                        else
                        {
                            _messageBoxQueue.Enqueue(e);
                        }
                        break;
                } // switch
                if (handled) { break; }
            }
        }

        private void InstanceMessageShowEvent(object sender, MessageWindowEventArg e)
        {
            if (_inPowerup == false)
            {
                ShowModallessMessageBox(e.Title, e.Text, e.Type);
            }
            else
            {
                _messageBoxQueue.Enqueue(e);
            }
        }

        private void InstanceMessageBoxShowEvent(object sender, MessageBoxEventArg e)
        {
            if (_inPowerup)
            {
                _messageBoxQueue.Enqueue(e);
            }
            else
            {
                if (DialogManager.ControlType == ControlType.MenuShortcut || DialogManager.ControlType == ControlType.HelpForm)
                {
                    _messageBoxQueue.Enqueue(e);
                    MessageQueueTimer(MessageQueueTimerTick, 50);
                }
                else
                {
                    ShowModalMessageBox(e.Title, e.Text, e.AutoCloseDelay, e.ButtonNames.ToArray());
                }
            }
        }

        private void InstanceAsyncMessageBoxShowEvent(object sender, MessageBoxEventArg e)
        {
            if (_inPowerup)
            {
                _messageBoxQueue.Enqueue(e);
            }
            else
            {
                if (DialogManager.ControlType == ControlType.MenuShortcut || DialogManager.ControlType == ControlType.HelpForm)
                {
                    _messageBoxQueue.Enqueue(e);
                    MessageQueueTimer(MessageQueueTimerTick, 50);
                }
                else
                {
                    ShowAsyncModalMessageBox(e.Title, e.Text, e.AutoCloseDelay, e.ButtonNames.ToArray());
                }
            }
        }

        private bool ShowModalMessageBox(MessageEventArg messageArg, int autoDelayClose)
        {
            var title = messageArg.ToString(false);
            var text = messageArg.ToCustomString();

            var buttonNames = new[] { "Dismiss" };

            return ShowModalMessageBox(title, text, autoDelayClose, buttonNames);
        }

        private bool ShowModallessMessageBox(MessageEventArg messageArg)
        {
            var title = messageArg.ToString(false);
            var text = messageArg.ToCustomString();
            return ShowModallessMessageBox(title, text, messageArg.MessageType);
        }

        [CrossThreadMethod(true)]
        private bool ShowAsyncModalMessageBox(string title, string text, int autoDelayClose, string[] buttonNames)
        {
            if (_messageShowing)
            {
                return true;
            }

            _messageShowing = true;
            MessageBoxHandler msgBox = DialogManager.MsgBox;
            msgBox.Title = title;
            msgBox.Text = text;
            msgBox.Buttons = buttonNames;
            msgBox.AutoCloseDelay = autoDelayClose;
            msgBox.ShowDialog(this);
            _messageShowing = false;
            return true;
        }

        private bool ShowModalMessageBox(string title, string text, int autoDelayClose, string[] buttonNames)
        {
            List<string> listButtons;

            if (_messageShowing)
            {
                listButtons = new List<string>(buttonNames);
                _messageBoxQueue.Enqueue(new MessageBoxEventArg(title, text, autoDelayClose, listButtons));
                MessageQueueTimer(MessageQueueTimerTick, 100);
            }
            else
            {
                _messageShowing = true;
                MessageBoxHandler msgBox = DialogManager.MsgBox;
                msgBox.Title = title;
                msgBox.Text = text;
                msgBox.Buttons = buttonNames;
                msgBox.AutoCloseDelay = autoDelayClose;
                if (msgBox.ShowDialog(DialogManager.ControlParent) == false)
                {
                    listButtons = new List<string>(buttonNames);
                    _messageBoxQueue.Enqueue(new MessageBoxEventArg(title, text, autoDelayClose, listButtons));
                    MessageQueueTimer(MessageQueueTimerTick, 100);
                }
                _messageShowing = false;
            }
            return true;
        }

        [CrossThreadMethod]
        private bool ShowModallessMessageBox(string title, string text, MessageTypeEnum type)
        {
            _msgBox.Title = title;
            _msgBox.Text = text;

            switch (type)
            {
                case MessageTypeEnum.Error:
                    _msgBox.MessageLevel = MessageLevel.Level1;
                    break;
                case MessageTypeEnum.Warning:
                    _msgBox.MessageLevel = MessageLevel.Level2;
                    break;
                default:
                    _msgBox.MessageLevel = MessageLevel.Level3;
                    break;
            }

            _msgBox.Show(DialogManager.ControlParent);
            return true;
        }

        #endregion

        #region Generic Message Event Delegators


        private void ViewListener(IViewController viewController)
        {
            viewController.ViewChangedEvent += ViewControllerViewChangedEvent;
        }

        [CrossThreadMethod]
        private void ViewControllerViewChangedEvent(object sender, EventArgs e)
        {
            IViewController viewController = SystemFactory.GetInstance().ViewController;

            ISystemView lastView = viewController.LastView;

            if (lastView != null)
            {
                if (lastView.SystemControl is ISystemControl)
                {
                    var lastSystemControl = (ISystemControl) lastView.SystemControl;

                    lastSystemControl.OnShutDownSettingSavedEvent -= SystemControlViewOnShutDownSettingSavedEvent;
                    lastSystemControl.OnAppExitSettingSavedEvent -= SystemControlViewOnAppExitSettingSavedEvent;
                    lastSystemControl.StandByModeTriggeredEvent -= SystemControlViewStandByModeTriggeredEvent;
                    lastSystemControl.OperatingModeChangedEvent -= SystemControlViewOperatingModeChangedEvent;
                    lastSystemControl.Debug.KeyPadTestEvent -= DebugViewKeyPadTestEvent;
                    lastSystemControl.Debug.TouchScreenTestEvent -= DebugViewTouchScreenTestEvent;
                    lastSystemControl.EnteredRemoteModeEvent -= SystemControlEnteredRemoteModeEvent;
                    lastSystemControl.ExitedRemoteModeEvent -= SystemControlExitRemoteModeEvent;
                    ((INotifyPropertyChanged)lastSystemControl.HidController).PropertyChanged -= HidControllerPropertyChanged;
                    ((INotifyPropertyChanged)lastSystemControl).PropertyChanged -= SystemViewPropertyChanged;
                    lastSystemControl.SuperTestFileDetectedEvent -= SystemControlViewSuperTestFileDetectedEvent;
                    lastSystemControl.HeapPitchEvent -= SendHibernateMessageEvent;
                }
            }

            ISystemView currentView = viewController.CurrentView;

            var systemControl = currentView.SystemControl as ISystemControl;

            if (systemControl != null)
            {
                systemControl.OnShutDownSettingSavedEvent += SystemControlViewOnShutDownSettingSavedEvent;
                systemControl.OnAppExitSettingSavedEvent += SystemControlViewOnAppExitSettingSavedEvent;
                systemControl.StandByModeTriggeredEvent += SystemControlViewStandByModeTriggeredEvent;
                systemControl.OperatingModeChangedEvent += SystemControlViewOperatingModeChangedEvent;
                
                DebugView.KeyPadTestEvent += DebugViewKeyPadTestEvent;
                DebugView.TouchScreenTestEvent += DebugViewTouchScreenTestEvent;

                systemControl.File.ScreenCaptureSetup.CaptureImage = CaptureImage;

                systemControl.EnteredRemoteModeEvent += SystemControlEnteredRemoteModeEvent;
                systemControl.ExitedRemoteModeEvent += SystemControlExitRemoteModeEvent;
                ((INotifyPropertyChanged)systemControl.HidController).PropertyChanged += HidControllerPropertyChanged;
                ((INotifyPropertyChanged)systemControl).PropertyChanged += SystemViewPropertyChanged;
                systemControl.SuperTestFileDetectedEvent += SystemControlViewSuperTestFileDetectedEvent;
                systemControl.HeapPitchEvent += SendHibernateMessageEvent;
            }

            // Battery
            _batteryHandler.BatteryView = BatteryView;

            // GPS
            _gpsHandler.GPSView = GPSView;

            _dialogMngr.UpdateView();

            _ettMngr.SystemControlView = SystemControlView;
            _superEasyTestManager.SystemControlView = SystemControlView;

            AppManagUpdateActiveMenu(currentView);

            SystemFactory.GetInstance().StartApplication();

            UpdateCulture();

            UpdateColorScheme();

            if (!Focused)
            {
                Focus();
            }
        }

        [CrossThreadMethod]
        private void SystemControlViewSuperTestFileDetectedEvent(object sender, SuperTestEventArgs e)
        {
            if (_appMngr.IsSuperTestAllowed())
            {
                _superEasyTestManager.Start(e.TestPlans);
            }
        }

        [CrossThreadMethod(true)]
        private void SystemControlEnteredRemoteModeEvent(object sender, EventArgs e)
        {
            lock (_remoteObject)
            {
                LockTouchScreenPanelsByDisableType(UserInputDisableType.Remote);
                UpdateViewMode(ViewMode.Remote);
                ((DialogsManager)_dialogMngr).LockDialogs(true);
                _isRemote = true;
            }
        }

        [CrossThreadMethod(true)]
        private void SystemControlExitRemoteModeEvent(object sender, EventArgs e)
        {
            lock (_remoteObject)
            {
                _isRemote = false;
                LockTouchScreenPanelsByDisableType(UserInputDisableType.None);
                UpdateViewMode(ViewMode.Normal);
                ((DialogsManager)_dialogMngr).LockDialogs(false);
            }
        }

        [CrossThreadMethod]
        private void SystemViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ColorScheme")
            {
                UpdateColorScheme();
            }
        }

        private void UpdateColorScheme()
        {
            AppManager.UpdateColorScheme(SystemControlView.ColorScheme);
            _statusMessagePanel.ColorScheme = SystemControlView.ColorScheme;
        }

        private void HidControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EnableTouchPanel")
            {
                UpdateSystemLockScreenVisibility();
            }
        }

        private void UpdateSystemLockScreenVisibility()
        {
            if (SystemControlView != null && SystemControlView.HidController.EnableTouchPanel)
            {
                _systemToolBarMenu.LockScreenVisibility = false;
            }
            else
            {
                _systemToolBarMenu.LockScreenVisibility = true;
            }
        }

        [LogMemoryUsage]
        private void AppManagUpdateActiveMenu(ISystemView currView)
        {
            _appMngr.ChannelView = currView.ChannelCollection.ActiveChannel;
            _appMngr.UpdateActiveMenu(_appMngr.GetGuiAppType(currView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType));
            _appMngr.HandleApplicationActivation();
            BootUpMode = AppMode;
        }

        private void DebugViewTouchScreenTestEvent(object sender, EventArgs e)
        {
            SyncContext.Send(() =>

            {
                _dialogMngr.LoadTouchScreenTest();
            });
        }

        private void DebugViewKeyPadTestEvent(object sender, EventArgs e)
        {
            SyncContext.Send(() =>

            {
                _dialogMngr.LoadKeyPadTest();
            });
        }

        #endregion

        #region Event handler to preempt anomalies on displayed values.

        protected override void OnClosing(CancelEventArgs e)
        {
            // Stop the UI drawing
            UIComposer.Instance().StopRender();
            base.OnClosing(e);
        }

        private void MainGuiResize(object sender, EventArgs e)
        {
            if (SplashScreen.IsShowing && (WindowState == FormWindowState.Maximized))
            {
                SplashScreen.MaximizedSplashForm(WindowState);
            }

            if (_numericEntry != null)
            {
                _numericEntry.Location = new System.Drawing.Point(Width - EastPanel.Width - _numericEntry.Width, 0);
                _numericEntry.Anchor = AnchorStyles.Right;
            }
        }

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateMenuKeysName();
        }

        #endregion

        private void SystemToolBarMenuToolBarSelectedEvent(object sender, OneParamEventArg<int> e)
        {
            switch (e.Arg1)
            {
                case (int)ToolBarConstants.Favorites:
                    break;
                case (int)ToolBarConstants.Start:
                    var key = MenuKeysCode.NUMERIC_KEY_9;

                    if (SystemConfigurable.InstrumentName == InstrumentEnum.PowerMaster)
                    {
                        key = MenuKeysCode.NUMERIC_KEY_1;
                    }

                    _appMngr.HandleKeyPress(sender, new MenuKeysEventArgs(key));
                    break;
                case (int)ToolBarConstants.Minimize:
                    HandleScreenMode();
                    break;
            }
        }

        private Bitmap CaptureImage(GuiEnum.AreaSelection areaSelection)
        {
            if (areaSelection == GuiEnum.AreaSelection.GraphOnly)
            {
                return GraphOnlyBitmap;
            }

            return CurrentImage;
        }

        #region Access Security (Preemptive)

        /// <summary>
        /// Check to see if application control panel is active
        /// </summary>
        public bool AppCtrlPanelActive
        {
            get
            {
                return _appCtrlPanel.Visible;
            }
            set
            {
                _appCtrlPanel.Visible = value;
            }
        }

        /// <summary>
        /// Active and de-active app controller panel menu
        /// </summary>
        /// <param name="active">activate app contrller panel or not</param>
        internal void ActivateAppCtrlPanel(bool active)
        {
            AppCtrlPanelActive = active;
            HandlePanelEnabled();
        }

        /// <summary>
        /// Add application controller to app control menu
        /// </summary>
        /// <param name="newControl">new controller to add</param>
        internal void AddControlToAppCtrlPanel(Control newControl)
        {
            _appCtrlPanel.Controls.Clear();
            _appCtrlPanel.Controls.Add(newControl);
        }

        /// <summary>
        /// Check to see if application control panel is active
        /// </summary>
        public bool AppCtrlPanelTopActive
        {
            get
            {
                return _appCtrlPanelTop.Visible;
            }
            set
            {
                _appCtrlPanelTop.Visible = value;
            }
        }

        /// <summary>
        /// Active and de-active app controller top panel menu
        /// </summary>
        /// <param name="active">activate app contrller panel or not</param>
        internal void ActivateAppCtrlPanelTop(bool active)
        {
            AppCtrlPanelTopActive = active;
            HandlePanelEnabled();
        }

        /// <summary>
        /// Add application controller to app control menu
        /// </summary>
        /// <param name="newControl">new controller to add</param>
        internal void AddControlToAppCtrlPanelTop(Control newControl)
        {
            _appCtrlPanelTop.Controls.Clear();
            _appCtrlPanelTop.Controls.Add(newControl);
        }

        /// <summary>
        /// Remove application controller
        /// </summary>
        /// <param name="oldControl">old controller</param>
        internal void RemoveControlToAppCtrlPanelTop(Control oldControl)
        {
            if (_appCtrlPanelTop.Controls.Contains(oldControl))
            {
                _appCtrlPanelTop.Controls.Remove(oldControl);
            }
        }

        /// <summary>
        /// Lock Touch Screen Panel By DisableType
        /// </summary>
        /// <param name="disableType">User input dialog type</param>
        [CrossThreadMethod]
        internal void LockTouchScreenPanelsByDisableType(UserInputDisableType disableType)
        {
            if (_isRemote && disableType != UserInputDisableType.Remote)
            {
                // do not lock the panels if we are in remote mode and the event is not remote.
                return;
            }

            switch (disableType)
            {
                case UserInputDisableType.None:
                    Focus();
                    NorthPanel.Enabled = true;
                    SouthPanel.Enabled = true;
                    EastPanel.Enabled = true;
                    WestPanel.Enabled = true;

                    CenterPanel.Enabled = true;
                    CenterSouthPanel.Enabled = true;
                    CenterWestPanel.Enabled = true;
                    break;
                case UserInputDisableType.All:
                case UserInputDisableType.Calibration:
                case UserInputDisableType.Remote:
                    Focus();
                    NorthPanel.Enabled = false;
                    SouthPanel.Enabled = false;
                    EastPanel.Enabled = false;
                    WestPanel.Enabled = false;

                    CenterPanel.Enabled = false;
                    CenterSouthPanel.Enabled = false;
                    CenterWestPanel.Enabled = false;
                    break;
                case UserInputDisableType.Ett:
                    NorthPanel.Enabled = true;
                    SouthPanel.Enabled = false;
                    EastPanel.Enabled = false;
                    WestPanel.Enabled = false;

                    CenterPanel.Enabled = false;
                    CenterSouthPanel.Enabled = false;
                    CenterWestPanel.Enabled = false;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("disableType");
            }

            UserInputDisableType = disableType;
        }

        [CrossThreadMethod]
        internal void ShowBackgroundImage(Bitmap image, string message)
        {
            if (image != null)
            {
                _msgBackgroundImage.BackgroundImage = image;
            }

            if (!string.IsNullOrEmpty(message))
            {
                _msgBackgroundImage.Message = message;
            }
            
            _msgBackgroundImage.Show(DialogManager.ControlParent, null);
        }

        [CrossThreadMethod]
        internal void EndBackgroundImage()
        {
            _msgBackgroundImage.End();
        }

        [CrossThreadMethod(true)]
        internal void ShowWaitingBar(string message)
        {
            _waitingBarEx.UpdateMessage(message);
            _waitingBarEx.Show(DialogManager.ControlParent);
            Application.DoEvents();
        }

        [CrossThreadMethod(true)]
        internal void WaitingBarMessageUpdate(string message)
        {
            _waitingBarEx.UpdateMessage(message);
        }

        [CrossThreadMethod(true)]
        internal void EndWaitingBar()
        {
            _waitingBarEx.End();
        }

        #endregion

        #region Main Form Private Members

        private readonly object _remoteObject;
        private static bool _isRemote;

        private ZENDARO.Gui.Common.Menus.MenuKeyControl _hardKeyMenu;
        private SystemToolBar _systemToolBarMenu;

        private MainWindow _window;
        private ZENDARO.Gui.Common.Components.StatusMessagePanel _statusMessagePanel;

        private EasyTestToolControl _ettControl;

        private IApplicationManager _appMngr;
        private IDialogsManager _dialogMngr;
        private IEttManager _ettMngr;

        private ParameterEntry _numericEntry;
        private bool _paramEntryActived;

        private BatteryHandler _batteryHandler;

        private GPSHandler _gpsHandler;

        private string[] _hardKeyMenuNames;
        private bool _ignoredKeyUp;
        private readonly object _lockObj;

        private MonitorControlMessageWindow _monitorControlMessageWindow;

        private MessageBoxEx _msgBox;
        private BackgroundImageMessageBoxEx _msgBackgroundImage;
        private WaitingBarEx _waitingBarEx;

        public static MenuMode MenuMode = MenuMode.Normal;
        public static ViewMode ViewMode = ViewMode.Normal;

        public static bool InStartUp { get; set; }

        private TPanel _appCtrlPanel;
        private TPanel _appCtrlPanelTop;
        private TPanel _appCtrlPanelCenter;

        private static ApplicationMenus _appMode = ApplicationMenus.MenuCAAdvance;

        private ISuperEttManager _superEasyTestManager;

        public ApplicationMenus BootUpMode { get; set; }

        private bool isApplicationExit;

        /// <summary>
        /// Control table for App Handler
        /// </summary>
        private Dictionary<ApplicationMenus, Control> _displayCtrlTable;

        private MessageBox _messageBox;
        private bool _inPowerup;
        private bool _inPowerDown;

        private readonly Queue<EventArgs> _messageBoxQueue;
        private bool _messageQueueProcessing;
        private bool _messageShowing;

        public UserInputDisableType UserInputDisableType { get; internal set; }

        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;

        #endregion

        #region File

        public static string GetCurrentDirectory()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
        }

        #endregion

        [CrossThreadMethod]
        internal void UpdateViewMode(ViewMode mode)
        {
            if (_isRemote && mode != ViewMode.Remote)
            {
                return;
            }

            switch (mode)
            {
                case ViewMode.Normal:
                    if (_ettControl.Visible)
                    {
                        _ettControl.Visible = false;
                    }
                    _systemToolBarMenu.Visible = true;

                    _systemToolBarMenu.ViewMode = SystemToolBarViewMode.Normal;
                    ViewMode = mode;

                    Refresh();
                    Focus();
                    break;
                case ViewMode.Ett:
                    if (_systemToolBarMenu.Visible)
                    {
                        _systemToolBarMenu.Visible = false;
                    }
                    _systemToolBarMenu.ViewMode = SystemToolBarViewMode.Normal;
                    _ettControl.Visible = true;

                    ViewMode = mode;
                    break;
                case ViewMode.Remote:
                    _systemToolBarMenu.ViewMode = SystemToolBarViewMode.Remote;
                    ViewMode = mode;
                    break;
            }
        }

        private void MainGuiKeyDown(object sender, KeyEventArgs e)
        {
            _ignoredKeyUp = false;

            bool updateMenu = false;
            bool showPanel = true;
            MenuKeysCode key = MenuKeysCode.KEY_NONE;

            if (UserInputDisableType == UserInputDisableType.All)
            {
                e.Handled = true;
                return;
            }

            lock (_lockObj)
            {
                switch (UserInputDisableType)
                {
                    case UserInputDisableType.Remote:
                        e.Handled = true;
                        if (e.KeyCode == Keys.Escape)
                        {
                            key = MenuKeysCode.KEY_ESCAPE;
                            SystemControlView.Remote(false, false);
                        }
                        else
                        {
                            _ignoredKeyUp = true;
                            e.Handled = true;
                        }
                        break;
                    case UserInputDisableType.Calibration:
                        switch (e.KeyCode)
                        {
                            case Keys.Enter: // allow shortcuts
                                key = MenuKeysCode.KEY_ENTER;
                                updateMenu = true;
                                break;
                            case Keys.Escape:
                                key = MenuKeysCode.KEY_ESCAPE;
                                updateMenu = true;
                                break;
                            default:
                                e.Handled = true;
                                break;
                        }
                        break;
                    case UserInputDisableType.Ett:
                        switch (e.KeyCode)
                        {
                            case Keys.Escape:
                                key = MenuKeysCode.KEY_ESCAPE;
                                updateMenu = true;
                                break;
                            case Keys.RButton:
                            case Keys.Right:
                                key = MenuKeysCode.KEY_RIGHT;
                                updateMenu = true;
                                break;
                            default:
                                e.Handled = true;
                                break;
                        }
                        break;
                    default:
                        switch (e.KeyCode)
                        {
                            case Keys.F1:
                                SystemControlView.SystemOperatingMode = GuiEnum.OperationMode.Debug;
                                key = MenuKeysCode.NUMERIC_KEY_8;
                                updateMenu = true;
                                break;
                            case Keys.F2:
                                SystemControlView.SystemOperatingMode = GuiEnum.OperationMode.Service;
                                key = MenuKeysCode.NUMERIC_KEY_8;
                                updateMenu = true;
                                break;
                            case Keys.F3:
                                key = MenuKeysCode.KEY_F3;
                                showPanel = false;
                                updateMenu = true;
                                break;
                            case Keys.Enter:
                                key = MenuKeysCode.KEY_ENTER;
                                updateMenu = true;
                                break;
                            case Keys.Escape:
                                key = MenuKeysCode.KEY_ESCAPE;
                                updateMenu = true;
                                break;
                            case Keys.F4:
                                key = MenuKeysCode.KEY_TWIDDLE_DOWN;
                                showPanel = false;
                                updateMenu = true;
                                break;
                            case Keys.F5:
                                key = MenuKeysCode.KEY_TWIDDLE_UP;
                                showPanel = false;
                                updateMenu = true;
                                break;
                            case Keys.Up:
                                key = MenuKeysCode.KEY_UP;
                                showPanel = false;
                                updateMenu = true;
                                break;
                            case Keys.Down:
                                key = MenuKeysCode.KEY_DOWN;
                                showPanel = false;
                                updateMenu = true;
                                break;
                            case Keys.LButton:
                            case Keys.Left:
                                key = MenuKeysCode.KEY_LEFT;
                                showPanel = false;
                                updateMenu = true;
                                break;
                            case Keys.RButton:
                            case Keys.Right:
                                key = MenuKeysCode.KEY_RIGHT;
                                showPanel = false;
                                updateMenu = true;
                                break;
                            case Keys.Home:
                                _dialogMngr.LoadMenuShortcut();

                                if (!BoolVisible)
                                {
                                    HandleScreenMode();
                                }
                                _ignoredKeyUp = true;
                                updateMenu = true;
                                break;
                            case Keys.Menu:
                                break;
                        }
                        break;
                }
            }

            if (updateMenu)
            {
                if (!_ignoredKeyUp)
                {
                    if (!BoolVisible && showPanel)
                    {
                        HandleScreenMode();
                        UpdateShortcutPanel();
                    }
                    else
                    {
                        var menuKeysEventArgs = new MenuKeysEventArgs(key);
                        _appMngr.HandleKeyPress(sender, menuKeysEventArgs);

                        if ((ViewMode == ViewMode.Ett) && !menuKeysEventArgs.Handled)
                        {
                            HandleEttKeyDown(menuKeysEventArgs);
                        }
                    }
                }
                e.Handled = true;
            }
        }

        private void HandleEttKeyDown(MenuKeysEventArgs e)
        {
            _ettMngr.HandleKeyDown(e);
        }

        private void MainGuiKeyUp(object sender, KeyEventArgs e)
        {
            if (UserInputDisableType == UserInputDisableType.All || UserInputDisableType == UserInputDisableType.Remote ||
                _ignoredKeyUp)
            {
                e.Handled = true;
                return;
            }

            bool updateMenu = false;
            bool showPanel = true;
            MenuKeysCode key = MenuKeysCode.KEY_NONE;

            lock (_lockObj)
            {
                if (UserInputDisableType == UserInputDisableType.Calibration)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Enter: // allow shortcuts                    
                            key = MenuKeysCode.KEY_ENTER;
                            updateMenu = true;
                            break;
                        case Keys.Escape:
                            key = MenuKeysCode.KEY_ESCAPE;
                            updateMenu = true;
                            break;
                        default:
                            e.Handled = true;
                            break;
                    }
                }
                else
                {
                    switch (e.KeyCode)
                    {
                        case Keys.F1:
                            SystemControlView.SystemOperatingMode = GuiEnum.OperationMode.Debug;
                            key = MenuKeysCode.NUMERIC_KEY_8;
                            updateMenu = true;
                            break;
                        case Keys.F2:
                            SystemControlView.SystemOperatingMode = GuiEnum.OperationMode.Service;
                            key = MenuKeysCode.NUMERIC_KEY_8;
                            updateMenu = true;
                            break;
                        case Keys.F3:
                            key = MenuKeysCode.KEY_F3;
                            showPanel = false;
                            updateMenu = true;
                            break;
                        case Keys.Enter:
                            key = MenuKeysCode.KEY_ENTER;
                            updateMenu = true;
                            break;
                        case Keys.Escape:
                            key = MenuKeysCode.KEY_ESCAPE;
                            updateMenu = true;
                            break;
                        case Keys.F4:
                            key = MenuKeysCode.KEY_TWIDDLE_DOWN;
                            showPanel = false;
                            updateMenu = true;
                            break;
                        case Keys.F5:
                            key = MenuKeysCode.KEY_TWIDDLE_UP;
                            showPanel = false;
                            updateMenu = true;
                            break;
                        case Keys.Up:
                            key = MenuKeysCode.KEY_UP;
                            showPanel = false;
                            updateMenu = true;
                            break;
                        case Keys.Down:
                            key = MenuKeysCode.KEY_DOWN;
                            showPanel = false;
                            updateMenu = true;
                            break;
                        case Keys.Left:
                            key = MenuKeysCode.KEY_LEFT;
                            showPanel = false;
                            updateMenu = true;
                            break;
                        case Keys.Right:
                            key = MenuKeysCode.KEY_RIGHT;
                            showPanel = false;
                            updateMenu = true;
                            break;
                        case Keys.Menu:
                            break;
                    }
                }
            }

            if (updateMenu)
            {
                if (!BoolVisible && showPanel)
                {
                    HandleScreenMode();
                }
                else
                {
                    _appMngr.HandleKeyPress(sender, new MenuKeysEventArgs(key, MenuKeysCode.KEY_UP));
                }
                e.Handled = true;
            }
        }

        private void MainGuiKeyPress(object sender, KeyPressEventArgs e)
        {
            if (UserInputDisableType != UserInputDisableType.None)
            {
                e.Handled = true;
                return;
            }

            bool updateMenu = true;
            bool showPanel = true;
            MenuKeysCode key = MenuKeysCode.KEY_NONE;

            lock (_lockObj)
            {
                switch (e.KeyChar)
                {
                    case '0':
                        key = MenuKeysCode.NUMERIC_KEY_0;
                        showPanel = false;
                        break;
                    case '1':
                        key = MenuKeysCode.NUMERIC_KEY_1;
                        break;
                    case '2':
                        key = MenuKeysCode.NUMERIC_KEY_2;
                        showPanel = false;
                        break;
                    case '3':
                        key = MenuKeysCode.NUMERIC_KEY_3;
                        break;
                    case '4':
                        key = MenuKeysCode.NUMERIC_KEY_4;
                        showPanel = false;
                        break;
                    case '5':
                        key = MenuKeysCode.NUMERIC_KEY_5;
                        break;
                    case '6':
                        key = MenuKeysCode.NUMERIC_KEY_6;
                        break;
                    case '7':
                        key = MenuKeysCode.NUMERIC_KEY_7;
                        showPanel = false;
                        break;
                    case '8':
                        key = MenuKeysCode.NUMERIC_KEY_8;
                        break;
                    case '9':
                        key = MenuKeysCode.NUMERIC_KEY_9;
                        break;
                    case '.':
                        key = MenuKeysCode.NUMERIC_KEY_DOT;
                        showPanel = false;
                        break;
                    case '+':
                    case '-':
                        key = MenuKeysCode.NUMERIC_KEY_SIGN;
                        showPanel = false;
                        break;
                    default:
                        updateMenu = false;
                        showPanel = false;
                        e.Handled = true;
                        break;
                }
            }

            if (showPanel)
            {
                if (!BoolVisible)
                {
                    HandleScreenMode();
                }
            }
            else
            {
                _ignoredKeyUp = true;
            }

            if (updateMenu)
            {
                _appMngr.HandleKeyPress(sender, new MenuKeysEventArgs(key));
                e.Handled = true;
            }
        }

        #region Form Overrides

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = false;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.KeyPreview = true;
            this.Name = "Main_Gui";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MainGuiKeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainGuiKeyUp);
            this.Resize += new System.EventHandler(this.MainGuiResize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainGuiKeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
