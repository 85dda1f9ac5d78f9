/*
 * Shows a help screen whose tab bar has three tabs: System Info (index 0), FAQ (1) and User Guide
 * (2). Selecting System Info starts a system-log query; when the query's event arrives, the
 * instrument, hardware and software columns are rebuilt and pushed into the three-column touch
 * list. Selecting FAQ or User Guide opens a modal Browser on a local HTML page, and that browser's
 * Closed handler sets the selection back to -1. At -1 the tab control shrinks to its bar and the
 * prompt label shows again. Closing only hides the form, so the same instance and its static page
 * locations are reused.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using EvreRex.ToolBar;
using EvreRex.TransparentControls;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.TouchList.ThreeColumn;
using ZENDARO.Gui.Common.Forms;
using ZENDARO.VnaGui.View;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core;
using ZENDARO.Core.Interfaces;
using ZENDARO.Configurable;
using MenuModeEnum = ZENDARO.Gui.Common.Menus.Enumerations.MenuMode;

namespace ZENDARO.Gui.Common.Forms.Help
{
    public partial class HelpForm : TForm
    {
        const string HelpRootDir = @"\YAFFS_PART1\S331L\HTML\UserGuide\";
        const string FAQRootDir = @"\YAFFS_PART1\S331L\HTML\FAQ\";
        /// <summary>
        /// Starting pages for the two browsers; they seed the static location fields below.
        /// </summary>
        const string HelpUri = @"\YAFFS_PART1\S331L\HTML\UserGuide\index.html";
        const string FAQUri = @"\YAFFS_PART1\S331L\HTML\FAQ\index.html";

        #region Private Fields
        public bool IsActivated { get; private set; }
        /// <summary>
        /// Static, so it is shared by every HelpForm for the life of the process.
        /// UserGuideWebBrowserClosed overwrites it with the browser's last URIPath, so the User
        /// Guide reopens on the page the user left.
        /// </summary>
        private static string _uriLoc = HelpUri;
        private static string _faqLoc = FAQUri;
        /// <summary>
        /// The three column lists are reused and cleared on every gather. GatherResult reads index
        /// 0 to _maxItem-1 of each, so each must hold at least _maxItem entries.
        /// </summary>
        private List<string> _instrumentList;
        private List<string> _hardwareList;
        private List<string> _softwareList;
        /// <summary>
        /// Row count per column, fixed in the constructor; with the values there it ends at 10.
        /// </summary>
        private readonly int _maxItem;
        /// <summary>
        /// Set on the first instrument gather so the touch list's font and three even columns are
        /// configured only once.
        /// </summary>
        private bool _statusUpdate;
        private readonly IDialogsManager _dialogsManager;
        /// <summary>
        /// Kept as fields so CloseAllActiveWindow can close the open browser and the Closed
        /// handlers can detach themselves and read the final URIPath.
        /// </summary>
        private Browser _faqWebBrowser;
        private Browser _userGuideWebBrowser;
        #endregion

        #region Constructor
        public HelpForm(IDialogsManager dialogsManager)
        {
            // Must be assigned in the constructor because it is readonly; the key handlers wired
            // by InitializeComponent lock on it.
            _lockObj = new object();
            InitializeComponent();
            SuspendLayout();
            // Picks the background by primary-screen height: screens taller than 510 px get the
            // 120p image.
            BackgroundImage = Screen.PrimaryScreen.Bounds.Height > 510 ? Properties.Resources.HelpBackground_120p : Properties.Resources.HelpBackground;
            
            // Trace: 9 passes both minimum-of-6 checks unchanged, then the increment below makes
            // it 10.
            _maxItem = 9;
            if (_maxItem < 6) { _maxItem = 6; }
            if (_maxItem < 6) { _maxItem = 6; }
            _maxItem++; //+1 for the title

            ResumeLayout();
            _dialogsManager = dialogsManager;


        }

        #endregion

        #region Help Form Response Method
        /// <summary>
        /// Detaching before attaching leaves exactly one subscription, even if System Info is
        /// selected again before the previous query has answered. QuerySystemLog is called only
        /// after the handler is in place, so the completion event is not missed.
        /// </summary>
        private void GatheringSystemInfo()
        {
            SystemView.QuerySystemLogEvent -= new EventHandler(this.SystemViewQuerySystemLogEvent);
            SystemView.QuerySystemLogEvent += new EventHandler(this.SystemViewQuerySystemLogEvent);
            SystemView.QuerySystemLog();
        }

        [CrossThreadMethod]
        private void SystemViewQuerySystemLogEvent(object sender, EventArgs e)
        {
            // The handler unsubscribes itself, so each query produces exactly one rebuild of the
            // list.
            SystemView.QuerySystemLogEvent -= new EventHandler(this.SystemViewQuerySystemLogEvent);
            GatherResult();
        }

        /// <summary>
        /// Builds up to six instrument rows in fixed order: model, options, serial number, UUID,
        /// hours of operation, power cycles. In EXTERNAL menu mode the hours and power-cycle rows
        /// are dropped rather than blanked, so four rows are kept and six blanks are added to reach
        /// 10.
        /// </summary>
        private void GatherInstrumentInfo(ISystemLog systemView)
        {
            // One-time touch-list setup; it happens here because this is the first gather that
            // runs on the display thread after a query completes.
            if (!_statusUpdate)
            {
                _statusUpdate = true;
                threeColumnTouchList1.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);
                threeColumnTouchList1.EvenColumn(3);
            }

            if (_instrumentList == null)
            {
                _instrumentList = new List<string>();
            }
            else
            {
                _instrumentList.Clear();
            }

            for (var i = 0; i < 6; i++)
            {
                bool isValidItem = true;
                var buffer = @" ";
                switch (i)
                {
                    case 4:
                        {
                            if (MenuModeEnum.EXTERNAL == Main_Gui.MenuMode)
                            {
                                isValidItem = false;
                            }
                            else
                            {
                                buffer = "  " + ResourceManager.Instance.GetString("HoursOfOperation") + @": " + systemView.HoursOfOperationProperty;
                            }
                            break;
                        }

                    case 5:
                        {
                            if (MenuModeEnum.EXTERNAL == Main_Gui.MenuMode)
                            {
                                isValidItem = false;
                            }
                            else
                            {
                                buffer = "  " + ResourceManager.Instance.GetString("NumberOfPowerCycles") + @": " + systemView.NumberOfPowerOn;
                            }
                            break;
                        }

                    case 0:
                        {
                            var modelNumber = systemView.ModelNumberProperty;
                            buffer = "  " + ResourceManager.Instance.GetString("ModelNumber") + @": " + modelNumber;
                        }
                        break;
                    case 1:
                        {
                            var optionsInstalled = systemView.OptionsInstalledProperty;
                            // A null or empty option string is shown as NONE instead of an empty
                            // value.
                            if (string.IsNullOrEmpty(optionsInstalled))
                            {
                                optionsInstalled = @"NONE";
                            }
                            buffer = "  " + ResourceManager.Instance.GetString("Options") + @": " + optionsInstalled;
                        }
                        break;

                    case 2:
                        buffer = "  " + ResourceManager.Instance.GetString("SerialNumber") + @": ";
                        if (MenuModeEnum.EXTERNAL == Main_Gui.MenuMode) // in external mode, no MB SN is displayed
                        {
                            buffer += systemView.ExternalSerialNumberProperty;
                        }
                        else
                        {
                            // Outside external mode both serials are shown, for example "  Serial
                            // Number: <ext>(Ext), <int>(Int)".
                            buffer += systemView.ExternalSerialNumberProperty + "(Ext), "
                            + systemView.InternalSerialNumberProperty + "(Int)";
                        }
                        break;

                    case 3:
                    buffer = "  " + ResourceManager.Instance.GetString("UUID") + @": ";
                    buffer += systemView.InternalSerialNumberProperty;
                        break;

                    
                }

                if (isValidItem)
                {
                    _instrumentList.Add(buffer);
                }
            }

            // Pads with single-space entries up to _maxItem, so GatherResult can index every row.
            for (var i = _instrumentList.Count; i < _maxItem; i++)
            {
                _instrumentList.Add(" ");
            }
        }

        /// <summary>
        /// Hardware rows by index: main board temp, module temp, battery, voltage, MB ID, keypad
        /// ID, module ID, MB serial, option board serial. Index 9 has no case and stays " ".
        /// Example for a non-SINGLE_PORTS instrument outside external mode: indexes 1, 6 and 8 are
        /// skipped, 7 rows remain and 3 blanks are appended.
        /// </summary>
        private void GatherHardwareInfo(ISystemLog systemView)
        {
            if (_hardwareList == null)
            {
                _hardwareList = new List<string>();
            }
            else
            {
                _hardwareList.Clear();
            }

            for (var i = 0; i < _maxItem; i++)
            {
                string buffer = " ";
                bool isValidItem = true;
                switch (i)
                {
                    case 2:
                        buffer = "  " + ResourceManager.Instance.GetString("BatteryChargeRemaining") + @": " + systemView.BatteryStatusProperty;
                        break;
                    case 5:
                        buffer = "  " + ResourceManager.Instance.GetString("KeypadID") + @": " + systemView.KeypadBoardID;
                        break;
                    case 4:
                        buffer = "  " + ResourceManager.Instance.GetString("MBID") + @": " + systemView.BoardID;
                        break;

                    case 7:
                        if (MenuModeEnum.EXTERNAL != Main_Gui.MenuMode)
                        {
                            buffer = "  " + ResourceManager.Instance.GetString("MBSerialNumber") + @": " + systemView.InternalSerialNumberProperty;
                        }
                        else
                        {
                            isValidItem = false;
                        }
                        break;

                    // On SINGLE_PORTS in external mode this row stays as a blank " " entry rather
                    // than being removed, so later rows keep their position.
                    case 8:
                        if (SystemConfigurable.InstrumentName == InstrumentEnum.SINGLE_PORTS)
                        {

                            if (MenuModeEnum.EXTERNAL != Main_Gui.MenuMode)
                            {
                                buffer = "  " + ResourceManager.Instance.GetString("OptionBoardSerialNumber") + @": " + systemView.OptionBoardSerialNumber;
                            }
                        }
                        else {
                            isValidItem = false;
                        }
                        break;

                    case 0:
                        {
                            var temperatureText = FormatExtension.ToPresentationFormat(systemView.TemperatureProperty);
                            var fahrenheitText = FormatExtension.ToPresentationFormat(systemView.TemperatureInFarenheit);
                            buffer = "  "+ "Main Board Temp"+@": " + temperatureText + @" / " + fahrenheitText;
                        }
                        break;

                    case 1:
                        if (SystemConfigurable.InstrumentName == InstrumentEnum.SINGLE_PORTS)
                        {
                            var temperatureText = systemView.OptionBoardTemperature;
                            // The "N/A" text is shown as is; only a real reading is formatted and
                            // paired with its Fahrenheit value.
                            if (temperatureText == "N/A")
                            {
                                buffer = "  " + "Module Board Temp" + @": " + temperatureText;
                            }
                            else
                            {
                                var fahrenheitText = FormatExtension.ToPresentationFormat(systemView.OptionBoardTemperatureInFarenheit);
                                temperatureText = FormatExtension.ToPresentationFormat(temperatureText);
                                buffer = "  " + "Module Board Temp" + @": " + temperatureText + @" / " + fahrenheitText;
                            }

                        }
                        else
                        {
                            isValidItem = false;
                        }
                        break;

                    case 6:
                        if (SystemConfigurable.InstrumentName == InstrumentEnum.SINGLE_PORTS)
                        {
                            buffer = "  " + ResourceManager.Instance.GetString("ModuleID") + @": " + systemView.OptionBoardID;
                        }
                        else
                        {
                            isValidItem = false;
                        }
                        break;

                    

                    case 3:
                        buffer = "  " + ResourceManager.Instance.GetString("SystemVoltage") + @": " + FormatExtension.ToPresentationFormat(systemView.SystemVoltageProperty);
                        break;

                    
                }
                if (isValidItem)
                {
                    _hardwareList.Add(buffer);
                }
            }

            for (var i = _hardwareList.Count; i < _maxItem; i++)
            {
                _hardwareList.Add(" ");
            }
        }

        /// <summary>
        /// Every iteration adds exactly one entry, so this list always holds _maxItem rows without
        /// padding. Indexes 0–5 carry versions and the rest remain " ".
        /// </summary>
        private void GatherSoftwareInfo(ISystemLog systemView)
        {
            if (_softwareList == null)
            {
                _softwareList = new List<string>();
            }
            else
            {
                _softwareList.Clear();
            }

            for (var i = 0; i < _maxItem; i++)
            {
                var buffer = @" ";
                switch (i)
                {
                    case 2:
                        buffer = "  " + ResourceManager.Instance.GetString("BSPVersion") + @": " + systemView.BSPVersionProperty;
                        break;

                    case 3:
                        buffer = "  " + ResourceManager.Instance.GetString("MBFPGA") + @": " + systemView.RunningFPGAVersionProperty;
                        break;

                    case 5:
                        buffer = "  " + ResourceManager.Instance.GetString("CPLVersion") + @": " + systemView.CPLVersion;
                        break;
                    case 4:
                        buffer = "  " + ResourceManager.Instance.GetString("KeypadControllerVersion") + @": " + systemView.KeypadBoardMicroControllerVersion;
                        break;
                    case 0:
                        buffer = "  " + ResourceManager.Instance.GetString("PackageVersion") + @": " + systemView.PackageInfoProperty;
                        break;

                    case 1:
                        buffer = "  " + ResourceManager.Instance.GetString("ApplicationVersion") + @": " + systemView.ApplicationVersionProperty;
                        break;
                    
                }
                _softwareList.Add(buffer);
            }
        }

        /// <summary>
        /// Runs only from the query-completed handler. The column lists are filled before the rows
        /// are built, because each row reads index i of all three. The result is one non-selectable
        /// title row followed by _maxItem data rows (11 in total), which replaces the touch list's
        /// ItemList as a whole.
        /// </summary>
        private void GatherResult()
        {
            GatherHardwareInfo(SystemView);
            GatherInstrumentInfo(SystemView);
            GatherSoftwareInfo(SystemView);
            List<ThreeColumnTouchItem> data = new List<ThreeColumnTouchItem>();
            ThreeColumnTouchItem title = new ThreeColumnTouchItem()
            {
                SelectedRowType = ThreeColumnRowTypes.TITLE,
                IsSelectable = false,
                Text1 = "  Instrument Info",
                RowType = ThreeColumnRowTypes.TITLE,
                Text2 = "  Hardware Info",
                Text3 = "  Software Info"
            };
            data.Add(title);
            for (int i = 0; i < _maxItem; i++)
            {
                ThreeColumnTouchItem item = new ThreeColumnTouchItem()
                {
                    SelectedRowType = ThreeColumnRowTypes.NORMAL,
                    Text1 = _instrumentList[i],
                    RowType = ThreeColumnRowTypes.NORMAL,
                    Text2 = _hardwareList[i],
                    Text3 = _softwareList[i]
                };
                data.Add(item);
            }
            threeColumnTouchList1.ItemList = data;
        }

        /// <summary>
        /// Resolved from the service factory on every access rather than cached, so each read uses
        /// whatever SystemLog the view returns at that moment.
        /// </summary>
        private ISystemLog SystemView
        {
            get { return ZENDARO.Builder.ServiceFactory.GetInstance().GetView().SystemLog; }
        }
        #endregion

        #region Events

        private void CloseButtonClick(object sender, EventArgs e)
        {
            CloseForm();
        }

        /// <summary>
        /// Hides instead of closing, so the form, its lists and its browsers' static locations
        /// survive for the next show. IsActivated stays false until the next Activated event.
        /// </summary>
        private void CloseForm()
        {

            IsActivated = false;
            Hide();
        }

        /// <summary>
        /// Closes only the browser that belongs to the currently selected tab. DoEvents lets the
        /// browser's close be processed, including the Closed handler that resets the selection,
        /// before the form is hidden.
        /// </summary>
        internal void CloseAllActiveWindow()
        {
            if (tabControl1.SelectedTabIndex == 1 && _faqWebBrowser != null)
            {
                _faqWebBrowser.Close();
                Application.DoEvents();
            }
            if (tabControl1.SelectedTabIndex == 2 && _userGuideWebBrowser != null)
            {
                _userGuideWebBrowser.Close();
                Application.DoEvents();
            }
            CloseForm();
        }

        /// <summary>
        /// Disables the tab bar and the header, whose close button lives there, while leaving the
        /// form visible.
        /// </summary>
        internal void LockHelpForm()
        {
            this.tabControl1.Enabled = false;
            this.HeaderPanel.Enabled = false;
        }

        internal void UnlockHelpForm()
        {
            this.tabControl1.Enabled = true;
            this.HeaderPanel.Enabled = true;
        }
        #endregion

        #region Handlers


        private readonly object _lockObj;
        /// <summary>
        /// Escape steps back in two stages: on System Info it first collapses to the bare tab bar,
        /// and from any other selection, including none, it hides the form. F3 takes a snapshot.
        /// Every key-down is marked handled, whether or not it matched a case.
        /// </summary>
        private void HelpFormKeyDown(object sender, KeyEventArgs e)
        {
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        if (tabControl1.SelectedTabIndex == 0)
                        {
                            tabControl1.SelectedTabIndex = -1;
                        }
                        else
                        {
                            CloseForm();
                        }

                        break;
                    case Keys.F3:
                        _dialogsManager.QuickSnapshot("HelpPage");
                        break;
                }
            }
            e.Handled = true;

        }

        /// <summary>
        /// At -1 the control shrinks to TabBarHeight (56) and the prompt label shows. Otherwise it
        /// fills the form below the header; for example, 480 - 24 = 456 on a 480-high form.
        /// </summary>
        private void TabControl1SelectedTabIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTabIndex == -1)
            {
                tabControl1.Height = tabControl1.TabBarHeight;
                tLabel1.Visible = true;
                return;
            }
            tabControl1.Height = this.Height - HeaderPanel.Height;
            tLabel1.Visible = false;
            if (tabControl1.SelectedTabIndex == 0)
            {
                GatheringSystemInfo();
            }
            if (tabControl1.SelectedTabIndex == 1)
            {
                // ShowDialog blocks here until the browser closes; its Closed handler then sets
                // -1, which re-enters this method and collapses the tab control.
                _faqWebBrowser = new Browser {URIPath = _faqLoc,MenuTitle = "Help"};
                _faqWebBrowser.Closed += FAQWebBrowserClosed;
                _faqWebBrowser.ShowDialog();
            }
            if (tabControl1.SelectedTabIndex == 2)
            {
                _userGuideWebBrowser = new Browser{URIPath = _uriLoc,MenuTitle = "Help"};
                _userGuideWebBrowser.Closed += UserGuideWebBrowserClosed;
                _userGuideWebBrowser.ShowDialog();


            }
        }

        /// <summary>
        /// Detaches before resetting the selection so a later FAQ browser does not also invoke this
        /// handler. The FAQ location is left as is, so the FAQ always reopens on its index page.
        /// </summary>
        private void FAQWebBrowserClosed(object sender, EventArgs e)
        {
            _faqWebBrowser.Closed -= FAQWebBrowserClosed;
            tabControl1.SelectedTabIndex = -1;
        }
        private void UserGuideWebBrowserClosed(object sender, EventArgs e)
        {
            // Reads URIPath before detaching, so the next User Guide browser starts at the page
            // last shown.
            _uriLoc = _userGuideWebBrowser.URIPath;
            _userGuideWebBrowser.Closed -= UserGuideWebBrowserClosed;
            tabControl1.SelectedTabIndex = -1;
        }

        /// <summary>
        /// Every activation resets the selection to -1, overriding the designer's initial index of
        /// 2, so the form always comes back with no tab chosen.
        /// </summary>
        private void HelpFormActivated(object sender, EventArgs e)
        {
            IsActivated = true;
            tabControl1.SelectedTabIndex = -1;
        }

        private void HelpFormKeyPress(object sender, KeyPressEventArgs e)
        {

            lock (_lockObj)
            {
                switch (e.KeyChar)
                {
                    // The '4' key takes the help-page snapshot only on SINGLE_PORTS instruments.
                    // Every character is marked handled regardless.
                    case '4':
                        if (SystemConfigurable.InstrumentName == InstrumentEnum.SINGLE_PORTS)
                        {
                            _dialogsManager.QuickSnapshot("HelpPage");
                        }
                        break;
                }
                e.Handled = true;
            }
        }

        private void HelpFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }


        #endregion

    }
}
