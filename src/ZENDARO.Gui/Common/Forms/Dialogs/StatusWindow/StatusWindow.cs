/*
 * Shows one page of name and value rows about the instrument in a touch text viewer, and can save
 * that page as text. Activation and every later change of DisplayType start QueryInformation. For
 * log-backed pages it subscribes to the system log's answer event, asks for a query, and builds
 * the rows when the answer arrives; the connectivity page is built at once. DisplayInformation
 * rebuilds _resultList for the current page and hands it to the viewer, and DisplayResultToFile
 * writes that same list. _isActive keeps late answers from filling the viewer after deactivation.
 * SystemLogView and NetworkConnectivity must be set before activation for their pages to fill.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.Common.Forms.Dialogs.StatusWindow
{
    /// <summary>
    /// The system status dialog: one page of name and value rows for the instrument, the
    /// hardware, the software or the network connection, chosen through the menu's display type
    /// (StatusDisplayType). The rows follow InstrumentInfoOrder, HardWareInfoOrder and
    /// SoftwareInfoOrder. The values are queried from the system log on activation and on each
    /// page change; the menu's save button writes the shown page to a text file.
    /// </summary>
    public class StatusWindow : DialogBaseControl
    {
        #region Data members

        /// <summary>
        /// Only guards the Escape check in DialogBaseControlKeyDown.
        /// </summary>
        private readonly object _lockObj = new object();

        /// <summary>
        /// Created once in the constructor with a reference to this dialog, and docked to fill the
        /// menu area.
        /// </summary>
        private readonly StatusWindowMenuController _menuCtrl;

        /// <summary>
        /// Changed only through DisplayType, which also decides whether a query starts.
        /// </summary>
        private StatusDisplayType _displayType;

        /// <summary>
        /// True from OnActivation until OnDeactivation. While false, DisplayType only stores the
        /// page, and a late log answer is dropped.
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// Name and value of every row of the page shown, in display order.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _resultList = new List<KeyValuePair<string, string>>();

        #endregion

        #region Constructor

        public StatusWindow()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "StatusWindow";
            Size = new System.Drawing.Size(600, 360);

            // The controller receives this dialog so its display-type choice and save button can
            // act on it.
            _menuCtrl = new StatusWindowMenuController(this);
            _menuCtrl.Dock = DockStyle.Fill;
            AddMenu(_menuCtrl);
            ResumeLayout(false);
        }

        #endregion

        #region Public properties

        public ISystemLog SystemLogView { get; set; }

        /// <summary>
        /// Read only for the connectivity page; while it is null that page has no rows.
        /// </summary>
        public INetworkConnectivity NetworkConnectivity { get; set; }

        /// <summary>
        /// The page shown. Setting it while the dialog is active queries and shows that page.
        /// </summary>
        public StatusDisplayType DisplayType
        {
            get { return _displayType; }
            set
            {
                // Stored even while inactive, so OnActivation later queries the page chosen last.
                _displayType = value;
                if (_isActive)
                {
                    QueryInformation();
                }
            }
        }

        #endregion

        #region Code implementation

        /// <summary>
        /// The system log answers its query through QuerySystemLogEvent; the connectivity page
        /// reads the network interface at once.
        /// </summary>
        private void QueryInformation()
        {
            // Connectivity values come from NetworkConnectivity, not the system log, so that page
            // skips the log query. With no log attached the rows are also gathered straight away.
            if (_displayType == StatusDisplayType.Connectivity || SystemLogView == null)
            {
                DisplayInformation();
                return;
            }

            // Removing before adding keeps this dialog subscribed at most once, even when several
            // queries start before an answer arrives, so one answer redraws once.
            SystemLogView.QuerySystemLogEvent -= SystemLogViewQuerySystemLogEvent;
            SystemLogView.QuerySystemLogEvent += SystemLogViewQuerySystemLogEvent;
            // The rows arrive later through the event; until then the viewer keeps the previous
            // page.
            SystemLogView.QuerySystemLog();
        }

        [CrossThreadMethod]
        private void SystemLogViewQuerySystemLogEvent(object sender, EventArgs e)
        {
            // The handler removes itself, so each subscription serves exactly one answer.
            SystemLogView.QuerySystemLogEvent -= SystemLogViewQuerySystemLogEvent;
            // An answer arriving after deactivation is discarded instead of filling a viewer that
            // has been removed.
            if (_isActive)
            {
                DisplayInformation();
            }
        }

        private void DisplayInformation()
        {
            // Cleared first so pages don't pile up. A display type with no case leaves the page
            // empty.
            _resultList.Clear();
            switch (_displayType)
            {
                case StatusDisplayType.Instrument:
                    GatherInstrumentInfo();
                    break;
                case StatusDisplayType.Hardware:
                    GatherHardwareInfo();
                    break;
                case StatusDisplayType.Sofware:
                    GatherSoftwareInfo();
                    break;
                case StatusDisplayType.Connectivity:
                    GatherConnectivityInfo();
                    break;
            }

            var itemList = new List<TouchTextViewerItem>();
            foreach (var row in _resultList)
            {
                // One viewer item per row: the name plus ": " in Text and the value in Text2. The
                // normal and selected styles are the same, so selecting a row doesn't change its
                // look.
                itemList.Add(new TouchTextViewerItem
                             {
                                 RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                                 SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                                 Text = row.Key + ": ",
                                 Text2 = row.Value
                             });
            }
            // Replaces the viewer's whole item list with the new page.
            TouchTextViewerCtrl.ItemList = itemList;
        }

        private void AddRow(string resourceKey, string value)
        {
            // Names come from resource keys in the current culture. The connectivity rows use
            // fixed English names instead.
            _resultList.Add(new KeyValuePair<string, string>(ResourceManager.Instance.GetString(resourceKey), value));
        }

        private void GatherInstrumentInfo()
        {
            var log = SystemLogView;
            // Walks the enum from Model up to, but not including, MaxItem. Rows therefore follow
            // the enum's order, not the order of the cases, and a value without a case adds no
            // row.
            for (var i = InstrumentInfoOrder.Model; i < InstrumentInfoOrder.MaxItem; i++)
            {
                switch (i)
                {
                    case InstrumentInfoOrder.Model:
                        AddRow("ModelNumber", log.ModelNumberProperty);
                        break;
                    case InstrumentInfoOrder.Option:
                        // No installed option is shown as NONE.
                        AddRow("Options", string.IsNullOrEmpty(log.OptionsInstalledProperty) ? "NONE" : log.OptionsInstalledProperty);
                        break;
                    case InstrumentInfoOrder.SerialNumber:
                        // The SerialNumber row shows the external serial number, while the UUID
                        // row shows the internal one. The hardware page shows that same internal
                        // number again as MBSerialNumber.
                        AddRow("SerialNumber", log.ExternalSerialNumberProperty.ToString());
                        break;
                    case InstrumentInfoOrder.UUID:
                        AddRow("UUID", log.InternalSerialNumberProperty.ToString());
                        break;
                    case InstrumentInfoOrder.HoursOnOperation:
                        AddRow("HoursOfOperation", log.HoursOfOperationProperty);
                        break;
                    case InstrumentInfoOrder.NumberOfPowerCycles:
                        AddRow("NumberOfPowerCycles", log.NumberOfPowerOn);
                        break;
                }
            }
        }

        private void GatherHardwareInfo()
        {
            var log = SystemLogView;
            for (var i = HardWareInfoOrder.MbTemperature; i < HardWareInfoOrder.MaxItem; i++)
            {
                switch (i)
                {
                    case HardWareInfoOrder.MbTemperature:
                        // Combined into "Celsius / Fahrenheit" by Temperature unless the reading
                        // is missing or N/A.
                        AddRow("MBTemperature", Temperature(log.TemperatureProperty, log.TemperatureInFarenheit));
                        break;
                    case HardWareInfoOrder.OptionBoardTemperature:
                        AddRow("OptionBoardTemperature", Temperature(log.OptionBoardTemperature, log.OptionBoardTemperatureInFarenheit));
                        break;
                    case HardWareInfoOrder.Battery:
                        AddRow("BatteryChargeRemaining", log.BatteryStatusProperty);
                        break;
                    case HardWareInfoOrder.Voltage:
                        // Passed through Presentation, so an empty voltage stays empty and any
                        // other value is formatted.
                        AddRow("SystemVoltage", Presentation(log.SystemVoltageProperty));
                        break;
                    case HardWareInfoOrder.MbId:
                        AddRow("MBID", log.BoardID);
                        break;
                    case HardWareInfoOrder.KeypadId:
                        AddRow("KeypadID", log.KeypadBoardID);
                        break;
                    case HardWareInfoOrder.OptionId:
                        AddRow("OptionID", log.OptionBoardID);
                        break;
                    case HardWareInfoOrder.MbSerialNumber:
                        AddRow("MBSerialNumber", log.InternalSerialNumberProperty.ToString());
                        break;
                    case HardWareInfoOrder.OptionBoardSerialNumber:
                        AddRow("OptionBoardSerialNumber", log.OptionBoardSerialNumber.ToString());
                        break;
                }
            }
        }

        private void GatherSoftwareInfo()
        {
            var log = SystemLogView;
            // Same pattern as the other pages: enum order from PackageVersion up to MaxItem, one
            // row per value with a case.
            for (var i = SoftwareInfoOrder.PackageVersion; i < SoftwareInfoOrder.MaxItem; i++)
            {
                switch (i)
                {
                    case SoftwareInfoOrder.PackageVersion:
                        AddRow("PackageVersion", log.PackageInfoProperty);
                        break;
                    case SoftwareInfoOrder.ApplicationVersion:
                        AddRow("ApplicationVersion", log.ApplicationVersionProperty);
                        break;
                    case SoftwareInfoOrder.BspVersion:
                        AddRow("BSPVersion", log.BSPVersionProperty);
                        break;
                    case SoftwareInfoOrder.MbFpgaVersion:
                        AddRow("MBFPGA", log.RunningFPGAVersionProperty);
                        break;
                    case SoftwareInfoOrder.KeypadControllerVersion:
                        AddRow("KeypadControllerVersion", log.KeypadBoardMicroControllerVersion);
                        break;
                    case SoftwareInfoOrder.CPLVersion:
                        AddRow("CPLVersion", log.CPLVersion);
                        break;
                }
            }
        }

        private void GatherConnectivityInfo()
        {
            if (NetworkConnectivity == null)
            {
                return;
            }

            // Refreshes the interface before reading, so the four values reflect the moment the
            // page is built.
            NetworkConnectivity.UpdateNetworkInterface();
            _resultList.Add(new KeyValuePair<string, string>("IP Address", NetworkConnectivity.CurrentIPAddress));
            _resultList.Add(new KeyValuePair<string, string>("Subnet Mask", NetworkConnectivity.CurrentSubnetMask));
            _resultList.Add(new KeyValuePair<string, string>("Gateway", NetworkConnectivity.CurrentGateway));
            _resultList.Add(new KeyValuePair<string, string>("MAC Address", NetworkConnectivity.MacAddress));
        }

        /// <summary>
        /// A reading the system log reports as N/A is shown as it is, without a Fahrenheit value.
        /// </summary>
        private static string Temperature(string celsius, string fahrenheit)
        {
            // "N/A" returns "N/A", and null or empty returns itself. Any other reading becomes
            // "<formatted Celsius> / <formatted Fahrenheit>"; an empty Fahrenheit leaves nothing
            // after the slash.
            if (string.IsNullOrEmpty(celsius) || celsius == "N/A")
            {
                return celsius;
            }
            return Presentation(celsius) + " / " + Presentation(fahrenheit);
        }

        private static string Presentation(string viewValue)
        {
            // Null and empty pass through unchanged; anything else goes through the
            // ToPresentationFormat extension.
            return string.IsNullOrEmpty(viewValue) ? viewValue : viewValue.ToPresentationFormat();
        }

        /// <summary>
        /// Writes the rows of the page shown, one "name: value" line each, to a new text file in
        /// the internal directory named after the model number and the page.
        /// </summary>
        internal void DisplayResultToFile()
        {
            // Nothing is written before a page has rows, or without a system log to supply the
            // model number.
            if (_resultList.Count == 0 || SystemLogView == null)
            {
                return;
            }

            // "/" is taken out because the model number becomes part of the file name.
            var modelNumber = (SystemLogView.ModelNumberProperty ?? string.Empty).Replace("/", "");
            // Example: model "AB/12" on the Hardware page gives
            // InternalDirectory\AB12StatusHardware.txt. That path goes through
            // FileHelper.NextAvailableFilename, and its result is the file opened.
            var filename = Constants.InternalDirectory + "\\" + modelNumber + "Status" + _displayType + ".txt";
            var tpString = FileHelper.NextAvailableFilename(filename);

            // The using block closes and flushes the writer even if a write throws. The message
            // appears once the file is open, before the lines are written.
            using (var outfile = new StreamWriter(tpString))
            {
                DialogMessageHandler.Instance().ShowMessage("Saving file: " + Path.GetFullPath(tpString), DisplayModeEnum.Transient);
                foreach (var row in _resultList)
                {
                    outfile.WriteLine(row.Key + ": " + row.Value);
                }
            }
        }

        #endregion

        #region Overrides form DialogBaseControl

        internal override void OnActivation()
        {
            // Base activation runs first, then the viewer is attached and activated before any
            // rows are loaded.
            base.OnActivation();

            Title = ResourceManager.Instance.GetString("SystemInfo");

            TouchTextViewerCtrl.Parent = this;
            TouchTextViewerCtrl.UpdateItemStyleFont("Arial");
            AddControl(TouchTextViewerCtrl);
            TouchTextViewerCtrl.OnActivation();

            // Set before QueryInformation, so that an answer raised during QuerySystemLog itself
            // still passes the _isActive check and is shown.
            _isActive = true;
            QueryInformation();
        }

        internal override void OnDeactivation()
        {
            // Clearing the flag and removing the handler together stop a pending answer from
            // filling the viewer that is removed below.
            _isActive = false;
            if (SystemLogView != null)
            {
                SystemLogView.QuerySystemLogEvent -= SystemLogViewQuerySystemLogEvent;
            }

            // Undoes OnActivation in reverse order: the viewer is deactivated and removed, then
            // the base class is deactivated.
            TouchTextViewerCtrl.OnDeactivation();
            RemoveControl(TouchTextViewerCtrl);

            base.OnDeactivation();
        }

        /// <summary>
        /// Escape closes the dialog; every other key goes to the text viewer for scrolling.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            bool handled;
            // Only the Escape check runs under the lock. Other keys are forwarded outside it, so
            // scrolling isn't held up by the lock.
            lock (_lockObj)
            {
                handled = e.KeyCode == Keys.Escape;
                if (handled)
                {
                    OnEscapeKeyPressed();
                }
            }

            if (handled)
            {
                e.Handled = true;
            }
            else
            {
                // Passes the same event arguments on, leaving it to the viewer whether the key
                // counts as handled.
                TouchTextViewerCtrl.TouchTextViewerKeyDown(sender, e);
            }
        }

        #endregion
    }
}
