/*
 * Shows a full-screen system debug dialog that switches between a default view, where a text
 * viewer lists the system event log's failure counter, and an option-setting view run by an
 * OptionsSettingMngr. Setting the private WindowMode property performs the switch, showing one
 * control, hiding the other and updating the menu controller to match. OnActivation gives the menu
 * controller the dialog's shared services, creates the shared menus on the first activation only,
 * and subscribes the options and FPGA menu handlers; OnDeactivation removes those subscriptions
 * using the same instrument check. On a spectrum analyzer the FPGA handler reconfigures, programs
 * or reports FPGA images through SystemControlView and writes the results as viewer rows. Enter
 * and Escape keys also drive the option view, with key handling done under a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components.OptionSettings;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Common.MessageCenters;
using ZENDARO.VnaGui.View;
using ZENDARO.Configurable;
using System.Drawing;
using ZENDARO.Common;
using ZENDARO.SysServices;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SystemDebug
{
    public class SystemDebugWindow : DialogBaseControl
    {
        #region private member variables

        /// <summary>
        /// The window fills the screen less this many pixels, as the VNA debug and service
        /// windows do.
        /// </summary>
        private const int MARGIN = 8;

        /// <summary>
        /// Docked to the right edge and built in the constructor, so its menus exist before the
        /// first activation wires in services.
        /// </summary>
        private readonly SystemDebugWindowMenuController _menuCtrl;
        private readonly OptionsSettingMngr _optionMngr;
        private SystemDebugWindowMode _mode;
        /// <summary>
        /// Starts true and is cleared after the first CreateSharedMenus call, so later activations
        /// only update the shared menus.
        /// </summary>
        private bool _requiredSharedMenus = true;
        /// <summary>
        /// Serializes DialogBaseControlKeyDown, so the mode switches it triggers do not overlap.
        /// </summary>
        private readonly object _lockObj = new object();

        #endregion private member variables

        #region constructors
        /// <summary>
        /// sysconfig window constructor
        /// </summary>
        public SystemDebugWindow()
        {
            InitializeComponent();

            // Added as a menu, while the options control is added as an ordinary control that
            // WindowMode shows or hides.
            _menuCtrl = new SystemDebugWindowMenuController(this) { Dock = DockStyle.Right };
            AddMenu(_menuCtrl);

            _optionMngr = new OptionsSettingMngr();
            AddControl(_optionMngr.OptionSettingCtrl);

            _requiredSharedMenus = true;
        }
        #endregion constructors
        #region public member variables
        /// <summary>
        /// Must be set before activation: OnActivation passes it to the options manager and the
        /// FPGA handlers use it with no null check, while DisplayOptionManager treats null as
        /// unavailable.
        /// </summary>
        public ISystemControl SystemControlView { get; set; }
        #endregion public member variables

        #region private member functions
        /// <summary>
        /// Fills the primary screen less MARGIN in each direction; an 800x480 screen gives a
        /// 792x472 window.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Font;
            Name = "SystemDebugWindow";
            Size = new Size(Screen.PrimaryScreen.Bounds.Width - MARGIN,
                            Screen.PrimaryScreen.Bounds.Height - MARGIN);
            ResumeLayout(false);
        }
        /// <summary>
        /// The setter does the switch each time it is assigned, even with the current value, so
        /// assigning Default again redraws the menu and the failure counter.
        /// </summary>
        private SystemDebugWindowMode WindowMode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                switch (_mode)
                {
                    case SystemDebugWindowMode.Default:
                        DisplayDefaultMenu();
                        break;
                    case SystemDebugWindowMode.OptionSetting:
                        DisplayOptionManager();
                        break;
                }
            }
        }
        #endregion private member functions
        #region public functions

        /// <summary>
        /// Called when this dialog becomes active.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();


            Title = ResourceManager.Instance.GetString("SystemDebug");
            // The text viewer is parented and added again on each activation because
            // OnDeactivation removes it.
            TouchTextViewerCtrl.Parent = this;
            TouchTextViewerCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);
            AddControl(TouchTextViewerCtrl);
            TouchTextViewerCtrl.ClearRows();

            // The controller receives the dialog's context, entry box and managers before its
            // shared menus are created or updated.
            _menuCtrl.SyncContext = SyncContext;
            _menuCtrl.ParameterEntryBox = ParameterEntryBox;
            _menuCtrl.AppManager = AppMngr;
            _menuCtrl.DialogHandler = DialogMngr;

            // CreateSharedMenus runs once per window instance; UpdateSharedMenus below runs on
            // every activation.
            if (_requiredSharedMenus)
            {
                _menuCtrl.CreateSharedMenus();
                _requiredSharedMenus = false;
            }

            _menuCtrl.UpdateSharedMenus();

            _optionMngr.SystemControlView = SystemControlView;

            TouchTextViewerCtrl.OnActivation();
            // Subscribed on every activation and removed in OnDeactivation; the two must stay
            // paired, or a second activation would call the handler twice per click.
            _menuCtrl.OptionsMenu.ActionButtonClickedEvent += OptionsMenuActionButtonClickedEvent;
            // The FPGA menu handler is wired only on a spectrum analyzer, and OnDeactivation
            // repeats this exact check when unhooking it.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.SpectrumAnalyzer)
            {
                _menuCtrl.FPGAProgMenu.ActionButtonClickedEvent += FPGAProgMenuActionButtonClickedEvent;
            }

            // Always opens in Default mode, which shows the viewer and the current failure
            // counter.
            WindowMode = SystemDebugWindowMode.Default;
        }

        /// <summary>
        /// Acts only on Active presses and picks its action from the button key in Arg1; unknown
        /// keys do nothing.
        /// </summary>
        private void FPGAProgMenuActionButtonClickedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<string, ZENDARO.Gui.Common.Menus.Enumerations.ButtonState> e)
        {

            if (e.Arg2 == Menus.Enumerations.ButtonState.Active)
            {
                switch (e.Arg1)
                {
                    // Reconfigures the factory image, then queries the running version; then does
                    // the same for the user image. Each version string is therefore read while
                    // that image is running.
                    case ("ViewFPGAStatus"):

                        List<TouchTextViewerItem> viewFPGAVersionsItems;
                        TouchTextViewerCtrl.Visible = true;
                        viewFPGAVersionsItems = new List<TouchTextViewerItem>();
                        //Reconfig factory
                        SystemControlView.Debug.TriggerFPGAFactoryReconfiguration();

                        viewFPGAVersionsItems.Add(new TouchTextViewerItem("Reconfiguring Factory FPGA...complete.")
                        {
                            RowType = TouchTextViewerRowTypes.NormalLarge,
                            SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                        });

                        //Set Factory
                        SystemControlView.SystemLog.QuerySystemConfig();
                        String FactoryVersion = "Factory FPGA Version  " + SystemControlView.SystemLog.RunningFPGAVersionProperty;
                        String factoryFPGAContents = SystemControlView.SystemLog.RunningFPGAVersionProperty;
                        // Reconfig user.
                        SystemControlView.Debug.TriggerFPGAUserReconfiguration();

                        viewFPGAVersionsItems.Add(new TouchTextViewerItem("Reconfiguring User FPGA... complete.")
                        {
                            RowType = TouchTextViewerRowTypes.NormalLarge,
                            SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                        });

                        //Set User
                        SystemControlView.SystemLog.QuerySystemConfig();
                        String UserVersion = "User FPGA Version " + SystemControlView.SystemLog.RunningFPGAVersionProperty;
                        String userFPGAContents = SystemControlView.SystemLog.RunningFPGAVersionProperty;

                        //Query FPGA type
                        SystemControlView.Debug.QueryFpgaImageType();
                        // The image type is queried after both reconfigurations, and the running
                        // image's line gets a trailing "*"; for example, if the type is User, only
                        // the user version line ends in "*".
                        if (SystemControlView.Debug.FpgaImageType == SSEnum.FpgaConfiguration.Factory)
                            FactoryVersion = FactoryVersion + "*";

                        viewFPGAVersionsItems.Add(new TouchTextViewerItem(FactoryVersion)
                        {
                            RowType = TouchTextViewerRowTypes.NormalLarge,
                            SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                        });

                        if (SystemControlView.Debug.FpgaImageType == SSEnum.FpgaConfiguration.User) 
                            UserVersion = UserVersion + "*";

                        viewFPGAVersionsItems.Add(new TouchTextViewerItem(UserVersion)
                        {
                            RowType = TouchTextViewerRowTypes.NormalLarge,
                            SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                        });

                        // A blank row separates the live version rows from the lines read back
                        // from the saved file below.
                        viewFPGAVersionsItems.Add(new TouchTextViewerItem(" ")
                        {
                            RowType = TouchTextViewerRowTypes.NormalLarge,
                            SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                        });
                        viewFPGAVersionsItems.Add(new TouchTextViewerItem("Saved Version Content:")
                        {
                            RowType = TouchTextViewerRowTypes.NormalLarge,
                            SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                        });

                        //Read versions
                        var sr = (StreamReader)null;
                        // Both versions are written to the file and then read back line by line,
                        // so the saved-content rows show what the file holds. This call sits
                        // outside the try, which covers only the reading.
                        SaveFpgaVersionsToFile(factoryFPGAContents, userFPGAContents);
                        try
                        {
                            var contents = new List<string>();
                            sr = new StreamReader(@"\YAFFS_PART1\FPGAVersions.txt");
                            string line;
                            while ((line = sr.ReadLine()) != null)
                                contents.Add(line);

                            viewFPGAVersionsItems.AddRange(contents.Select(contentLine => new TouchTextViewerItem(contentLine) { RowType = TouchTextViewerRowTypes.NormalLarge, SelectedRowType = TouchTextViewerRowTypes.NormalLarge }));
                        }
                        catch (Exception ex)
                        {
                            // A read failure is logged and the rows built so far are still shown,
                            // without the saved-content lines.
                            MessageCenter.Instance.LogDebugMessage(this, ex,
                                                                       " Problem with opening/reading FPGAVersion file.");
                        }
                        finally
                        {
                            // sr stays null if the StreamReader constructor throws, so the reader
                            // is closed only when it was opened.
                            if (sr != null)
                                sr.Close();
                        }
                        //Update TextView
                        TouchTextViewerCtrl.ItemList = viewFPGAVersionsItems;
                        break;
                    // Shows a wait row, calls the programming method, then clears the same list
                    // and assigns it again holding one success or failure row chosen by the
                    // returned bool.
                    case ("ProgramUserFPGA"):
                        TouchTextViewerCtrl.Visible = true;
                        var programFPGAItems = new List<TouchTextViewerItem>();
                        TouchTextViewerItem fpgaProgStartedItem = new TouchTextViewerItem("Programming FPGA. Please wait......")
                                {
                        RowType = TouchTextViewerRowTypes.NormalLarge,
                        SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                                };
                        programFPGAItems.Add(fpgaProgStartedItem);
                        TouchTextViewerCtrl.ItemList = programFPGAItems;
                        bool fpgaProgState = SystemControlView.Debug.ProgramFpgaUserConfiguration(true);
                        programFPGAItems.Clear();
                        if (fpgaProgState)
                        {
                            var fpgaProgCompleteItem = new TouchTextViewerItem("Programming FPGA completed successfully.")
                            {
                                RowType = TouchTextViewerRowTypes.NormalLarge,
                                SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                            };
                            programFPGAItems.Add(fpgaProgCompleteItem);
                        }
                        else
                        {
                            var fpgaProgCompleteItem = new TouchTextViewerItem("Programming FPGA failed.")
                            {
                                RowType = TouchTextViewerRowTypes.NormalLarge,
                                SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                            };
                            programFPGAItems.Add(fpgaProgCompleteItem);
                        }
                        TouchTextViewerCtrl.ItemList = programFPGAItems;
                        break;
                    // Follows the same wait-then-complete pattern, but the reconfiguration returns
                    // no result, so the completion row is always shown.
                    case ("ReconfigureFactoryFPGA"):
                        TouchTextViewerCtrl.Visible = true;
                        var factoryFPGAReconfigItems = new List<TouchTextViewerItem>();
                        TouchTextViewerItem factoryRelReconfigStartedItem = new TouchTextViewerItem("Reconfigured Factory FPGA. Please wait......")
                        {
                            RowType = TouchTextViewerRowTypes.NormalLarge,
                            SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                        };
                        factoryFPGAReconfigItems.Add(factoryRelReconfigStartedItem);
                        TouchTextViewerCtrl.ItemList = factoryFPGAReconfigItems;
                        SystemControlView.Debug.TriggerFPGAFactoryReconfiguration();
                        factoryFPGAReconfigItems.Clear();
                        var factoryFPGAReconfigCompleteItem = new TouchTextViewerItem("Reconfigured Factory FPGA completed.")
                        {
                            RowType = TouchTextViewerRowTypes.NormalLarge,
                            SelectedRowType = TouchTextViewerRowTypes.NormalLarge
                        };
                        factoryFPGAReconfigItems.Add(factoryFPGAReconfigCompleteItem);
                        TouchTextViewerCtrl.ItemList = factoryFPGAReconfigItems;
                        break;
                    default:
                        break;

                }

            }

        }

        /// <summary>
        /// Overwrites the file, since append is false, with two lines: the factory version, then
        /// the user version.
        /// </summary>
        private void SaveFpgaVersionsToFile(String FactoryVersion, String UserVersion)
        {

            //create a file to write to
            using (var sw = new StreamWriter(@"\YAFFS_PART1\FPGAVersions.txt", false))
            {
                sw.WriteLine("Factory Version: " + FactoryVersion);
                sw.WriteLine("User Version:" + UserVersion);
                sw.Flush();
            }

        }
        /// <summary>
        /// Deactivates the options manager, calls UpdateOptions(false) and returns to Default mode.
        /// The Enter key calls this with a "SetOptions" key, whereas Escape calls
        /// UpdateOptions(true) without Deactivate.
        /// </summary>
        private void OptionsMenuActionButtonClickedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<string, ZENDARO.Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            if (e.Arg2 == Menus.Enumerations.ButtonState.Active)
            {
                _optionMngr.Deactivate();
                _optionMngr.UpdateOptions(false);
                WindowMode = SystemDebugWindowMode.Default;
            }
        }

        /// <summary>
        /// Hides the options control, shows the viewer, switches the controller to its default menu
        /// and redraws the failure counter.
        /// </summary>
        private void DisplayDefaultMenu()
        {

            _optionMngr.OptionSettingCtrl.Visible = false;
                TouchTextViewerCtrl.Visible = true;
                _menuCtrl.DisplayDefaultMenu();
                DisplayAppInfo();

        }

        /// <summary>
        /// Maps the flag to a mode: true gives OptionSetting, false gives Default.
        /// </summary>
        internal void ActivateOptionManagerDialog(bool activate)
        {
            WindowMode = (activate) ? SystemDebugWindowMode.OptionSetting : SystemDebugWindowMode.Default;
        }

        /// <summary>
        /// Shows options only when SystemControlView is set and DebugModeLocked is false; otherwise
        /// it shows a one-button notice that closes itself after its AutoCloseDelay of 5.
        /// </summary>
        private void DisplayOptionManager()
        {

            if ((SystemControlView != null) && (!SystemControlView.DebugModeLocked))
            {
                _optionMngr.OptionSettingCtrl.Visible = true;
                TouchTextViewerCtrl.Visible = false;

                _optionMngr.DisplayOptions();
                _menuCtrl.DisplayOptionMenu();

            }
            else
            {
                MessageBoxHandler messageBox = DialogMngr.MsgBox;
                messageBox.Title = "Option Setting Unavailable";
                messageBox.Text = "Cannot changed options in locked mode.";
                messageBox.Buttons = new[] { "Dismiss" };
                messageBox.AutoCloseDelay = 5;
                messageBox.DefaultButton = 0;
                messageBox.ShowDialog(this);

                // Reassigning the mode from inside the setter's own call runs DisplayDefaultMenu,
                // so a refused option view ends in the default view.
                WindowMode = SystemDebugWindowMode.Default;
            }
        }

        /// <summary>
        /// Called when this dialog menu is no longer active.
        /// </summary>
        internal override void OnDeactivation()
        {
            // Makes the viewer visible again before removing it, so it starts visible when
            // OnActivation adds it back.
            TouchTextViewerCtrl.OnDeactivation();
            TouchTextViewerCtrl.Visible = true;
            RemoveControl(TouchTextViewerCtrl);

            // Mirrors the subscriptions made in OnActivation, including the spectrum analyzer
            // check for the FPGA menu.
            _menuCtrl.OptionsMenu.ActionButtonClickedEvent -= OptionsMenuActionButtonClickedEvent;
            if (SystemConfigurable.InstrumentName == InstrumentEnum.SpectrumAnalyzer)
            {
                _menuCtrl.FPGAProgMenu.ActionButtonClickedEvent -= FPGAProgMenuActionButtonClickedEvent;
            }

            AppMngr.SendHibernateMessage();
        }

        /// <summary>
        /// Replaces the viewer rows with a heading followed by eight memory readings.
        /// </summary>
        public void DisplayMemoryInformation()
        {
            var itemList = new List<TouchTextViewerItem>();

            TouchTextViewerItem item = new TouchTextViewerItem("Memory Status Information")
            {
                RowType = TouchTextViewerRowTypes.NormalLarge,
                SelectedRowType = TouchTextViewerRowTypes.NormalLarge
            };
            itemList.Add(item);


            // Total and available physical memory are divided by 1024, truncating to whole KB; for
            // example, 134217728 and 67109000 become 131072 and 65536.
            int totalPhyMem = (OpenNETCF.WindowsCE.MemoryManagement.TotalPhysicalMemory)/1024;
            int memoryload = OpenNETCF.WindowsCE.MemoryManagement.MemoryLoad;
            int availPhyMem = (OpenNETCF.WindowsCE.MemoryManagement.AvailablePhysicalMemory)/1024;
            
            int systemProMem = OpenNETCF.WindowsCE.MemoryManagement.SystemProgramMemory;
            int systemStoMem = OpenNETCF.WindowsCE.MemoryManagement.SystemStorageMemory;
            // Computed from the truncated KB values, so with the example above it is 131072 -
            // 65536 = 65536.
            int usedPhyMem = (totalPhyMem) - (availPhyMem);
            // Virtual memory values are shown undivided, in bytes, and the program and storage
            // values above are shown as read.
            int totalVirtMem = OpenNETCF.WindowsCE.MemoryManagement.TotalVirtualMemory;
            int availVirtMem = OpenNETCF.WindowsCE.MemoryManagement.AvailableVirtualMemory;


            item = new TouchTextViewerItem
            {
                RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                Text = "Total Physical Memory (KB): " + totalPhyMem
            };
            itemList.Add(item);

            item = new TouchTextViewerItem
            {
                RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                Text = "Used Physical Memory (KB): " + usedPhyMem
            };
            itemList.Add(item);

            item = new TouchTextViewerItem
            {
                RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                Text = "Free Physical Memory(KB): " + availPhyMem
            };
            itemList.Add(item);

            item = new TouchTextViewerItem
            {
                RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                Text = "Physical Memory (KB): " + systemProMem
            };
            itemList.Add(item);

            item = new TouchTextViewerItem
            {
                RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                Text = "Storage Memory (KB): " + systemStoMem
            };
            itemList.Add(item);

            item = new TouchTextViewerItem
            {
                RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                Text = "Total Virtual (bytes): " + totalVirtMem
            };
            itemList.Add(item);

            item = new TouchTextViewerItem
            {
                RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                Text = "Free Virtual (bytes): " + availVirtMem
            };
            itemList.Add(item);


            item = new TouchTextViewerItem
            {
                RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                Text = "Memory Load (%): " + memoryload
            };
            itemList.Add(item);

            TouchTextViewerCtrl.ItemList = itemList;
        }

        /// <summary>
        /// Redraws the viewer with a single failure-counter row. If there is no event log operator,
        /// it returns early and leaves the previous rows in place.
        /// </summary>
        public void DisplayAppInfo()
        {
            var itemList = new List<TouchTextViewerItem>();
            var eventLogOperator = ZENDARO.Builder.ServiceFactory.GetInstance().GetView().EventLogOperator;
            if (eventLogOperator == null)
            {
                return;
            }
            // Refreshes the counts before reading them, so the row reflects entries cleared from
            // the error log menu.
            eventLogOperator.RefreshLogEntryCount();
            var intFailCounter = 0;

            // Shows 0 when the count table is null; otherwise it reads the System log's entry.
            if (eventLogOperator.LogEntryCount != null) intFailCounter = eventLogOperator.LogEntryCount[ZENDARO.VnaGui.View.GuiEnum.EventLogName.System];
            var item = new TouchTextViewerItem
            {
                RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                Text = "Failure Counter: ",
                Text2 = intFailCounter.ToString()
            };
            itemList.Add(item);

            TouchTextViewerCtrl.ItemList = itemList;
        }

        /// <summary>
        /// Handles only Enter and Escape; every other key leaves e.Handled untouched for other
        /// handlers.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            bool handled = true;
            lock (_lockObj)
            {
                

                switch (e.KeyCode)
                {
                    case Keys.Enter: // using Return cause textViewer to scroll down on dialogs with buttons.
                        switch (WindowMode)
                        {
                            case SystemDebugWindowMode.OptionSetting:
                                // Enter in option mode acts as an Active press of the options menu
                                // button, applying the options and returning to Default.
                                OptionsMenuActionButtonClickedEvent(this, new ZENDARO.Common.Events.TwoParamEventArgs<string, ZENDARO.Gui.Common.Menus.Enumerations.ButtonState>("SetOptions",ZENDARO.Gui.Common.Menus.Enumerations.ButtonState.Active));
                                break;
                            default:
                                break;
                        }
                        break;
                    case Keys.Escape:
                        switch (WindowMode)
                        {
                            // Escape in option mode calls UpdateOptions(true) and returns to
                            // Default without deactivating the options manager.
                            case SystemDebugWindowMode.OptionSetting:
                                _optionMngr.UpdateOptions(true);
                                WindowMode = SystemDebugWindowMode.Default;
                                break;
                            default:
                                // In Default mode, Escape goes to the base escape handling.
                                OnEscapeKeyPressed();
                                break;
                        }
                        break;
                    default:
                        handled = false;
                        break;
                }

                if (handled)  e.Handled = true;
            }
        }
        #endregion public functions
    }
}
