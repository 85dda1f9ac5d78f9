using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter.SummaryTable
{
    /// <summary>
    /// Summary table of the in-line sensor: every measurement the sensor makes at once (forward
    /// average, crest factor, burst, peak envelope, CCDF, reverse average, reflection coefficient,
    /// return loss, VSWR) or its settings, with the power meter status beside it. While the window
    /// is shown the sensor collects summary data, and each data-ready event refreshes the rows.
    /// </summary>
    public class SummaryWindow : DialogBaseControl
    {
        public event EventHandler DeactivatedEvent;
        private readonly Panel _rightPanel;
        private readonly Panel _leftPanel;
        private readonly InfoPanel _statusCtrl;
        private readonly SummaryTableMenuController _menuCtrl;
        private SummaryTableDisplayType _displayType;
        private IInLineSensorView _sensorView;

        public SummaryWindow()
        {
            InitializeComponent();

            SuspendLayout();

            Title = ResourceManager.Instance.GetString("SummaryTable");

            _rightPanel = new Panel();
            _leftPanel = new Panel();
            // Same split as the sensor settings dialog: the status half on the right, the table
            // filling the rest.
            _rightPanel.Size = new Size(AppControlPanel.Width/2 - 20, AppControlPanel.Height);
            _rightPanel.Dock = DockStyle.Right;
            _rightPanel.BackColor = Color.White;
            _leftPanel.Dock = DockStyle.Fill;
            _leftPanel.BackColor = Color.YellowGreen;

            AddControl(_rightPanel);
            AddControl(_leftPanel);

            _statusCtrl = new InfoPanel
            {
                Dock = DockStyle.Fill
            };
            _rightPanel.Controls.Add(_statusCtrl);

            _menuCtrl = new SummaryTableMenuController(this)
                            {
                                Dock = DockStyle.Fill
                            };
            AddMenu(_menuCtrl);

            ResumeLayout();
        }

        /// <summary>
        /// The view whose in-line sensor is summarised; set before each activation.
        /// </summary>
        public IPowerMeterView PowerMeterView { get; set; }

        /// <summary>
        /// Measurements or settings; a change refreshes the rows and the menu button.
        /// </summary>
        public SummaryTableDisplayType DisplayType
        {
            get { return _displayType; }
            set
            {
                _displayType = value;
                _menuCtrl.DisplayTypeButton = (int)value;
                UpdateTable();
            }
        }

        internal override void OnActivation()
        {
            base.OnActivation();

            Title = ResourceManager.Instance.GetString("SummaryTable");
            TouchListCtrl.Dock = DockStyle.Fill;
            // The base dialog's touch list is borrowed while this window is active, as the sensor
            // settings dialog does, and given back in OnDeactivation.
            TouchListCtrl.Parent = _leftPanel;
            _leftPanel.Controls.Add(TouchListCtrl);
            TouchListCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);

            _menuCtrl.SyncContext = SyncContext;
            _menuCtrl.ParameterEntryBox = ParameterEntryBox;
            _menuCtrl.AppManager = AppMngr;
            _menuCtrl.DialogHandler = DialogMngr;
            _menuCtrl.ActiveMenuKeyName = "SummaryTableMenu";
            _menuCtrl.DisplayTypeButton = (int)_displayType;

            _sensorView = PowerMeterView != null ? PowerMeterView.InLineSensor : null;
            if (_sensorView != null)
            {
                // Summary mode makes the sensor report every measurement, not only the two shown
                // on the main display; the first summary is asked for at once.
                _sensorView.DataReadyEvent += SensorViewDataReadyEvent;
                _sensorView.SummaryCollectionMode = true;
                _sensorView.GetInlineDataSummary();
            }

            TouchListCtrl.OnActivation();
            UpdateTable();
        }

        internal override void OnDeactivation()
        {
            base.OnDeactivation();

            if (_sensorView != null)
            {
                _sensorView.DataReadyEvent -= SensorViewDataReadyEvent;
                _sensorView.SummaryCollectionMode = false;
                _sensorView = null;
            }

            TouchListCtrl.OnDeactivation();
            _leftPanel.Controls.Remove(TouchListCtrl);
            OnDeactivatedEvent(null);
        }

        /// <summary>
        /// Up/Down and F5/F4 scroll the table; Escape closes the window through the base dialog.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F5:
                case Keys.Up:
                    TouchListCtrl.HandleKeyTwiddle(false);
                    e.Handled = true;
                    break;

                case Keys.F4:
                case Keys.Down:
                    TouchListCtrl.HandleKeyTwiddle(true);
                    e.Handled = true;
                    break;

                default:
                    base.DialogBaseControlKeyDown(sender, e);
                    break;
            }
        }

        public void OnDeactivatedEvent(EventArgs e)
        {
            var handler = DeactivatedEvent;
            if (handler != null) handler(this, e);
        }

        private void SensorViewDataReadyEvent(object sender, EventArgs e)
        {
            UpdateTable();
        }

        [CrossThreadMethod]
        private void UpdateTable()
        {
            // The touch list is the base dialog's shared one; it is filled only while this window
            // holds it.
            if (TouchListCtrl == null || TouchListCtrl.Parent != _leftPanel || PowerMeterView == null)
            {
                return;
            }

            var rows = _displayType == SummaryTableDisplayType.Settings ? GatherSettingItems() : GatherDataItems();
            var itemList = new List<SelectableTouchItem>();
            foreach (var row in rows)
            {
                itemList.Add(new SelectableTouchItem(row.Header + " = " + row.Result));
            }
            var selectedIndex = TouchListCtrl.SelectedIndex;
            TouchListCtrl.ItemList = itemList;
            TouchListCtrl.SelectedIndex = selectedIndex >= 0 && selectedIndex < itemList.Count ? selectedIndex : 0;

            var statusList = new List<string>();
            foreach (var row in GatherStatusItems())
            {
                statusList.Add(row.Header + ": " + row.Result);
            }
            _statusCtrl.Message = statusList;
            _statusCtrl.UpdateMessage();
        }

        /// <summary>
        /// One row per SummaryDataItem. Its values are those of the measurement modes (forward
        /// average 0 ... VSWR 9), so the row is read from the forward or reverse readings by value.
        /// </summary>
        private List<SummaryItem> GatherDataItems()
        {
            var result = new List<SummaryItem>();
            for (var item = SummaryDataItem.ForwardAverage; item < SummaryDataItem.MaxItem; item++)
            {
                var mode = (MeasurementModeEnum)(int)item;
                var isReverse = item >= SummaryDataItem.ReverseAverage;
                var row = new SummaryItem();

                row.Header = ResourceManager.Instance.GetString(isReverse
                                 ? PowerMeterMenuEnum.ReverseDisplayString[item - SummaryDataItem.ReverseAverage]
                                 : PowerMeterMenuEnum.FwdDisplayString[(int)item]);
                // Both average powers share a caption, so they carry their direction.
                if (item == SummaryDataItem.ForwardAverage || item == SummaryDataItem.ReverseAverage)
                {
                    row.Header = ResourceManager.Instance.GetString(isReverse ? "Reverse" : "Forward") + " " + row.Header;
                }

                string reading;
                var readings = _sensorView == null ? null : (isReverse ? _sensorView.ReverseReadings : _sensorView.ForwardReadings);
                if (readings != null && readings.TryGetValue(mode, out reading) && !string.IsNullOrEmpty(reading))
                {
                    row.Result = reading.Replace(",", " ");
                }
                result.Add(row);
            }
            return result;
        }

        private List<SummaryItem> GatherSettingItems()
        {
            var result = new List<SummaryItem>();
            for (var item = SummarySettingItem.Modulation; item < SummarySettingItem.MaxItem; item++)
            {
                var row = new SummaryItem { Header = ResourceManager.Instance.GetString(item.ToString()) };
                if (_sensorView != null)
                {
                    switch (item)
                    {
                        case SummarySettingItem.Modulation:
                            row.Result = PowerMeterUtilities.PresenterModulationTypeToGuiString(_sensorView.ModulationType);
                            break;
                        case SummarySettingItem.DutyCycle:
                            row.Result = _sensorView.DutyCycle.ToPresentationFormat();
                            break;
                        case SummarySettingItem.VideoBW:
                            row.Result = PowerMeterUtilities.PresenterVBWTypeToGuiString(_sensorView.VBW);
                            break;
                        case SummarySettingItem.CCDFThreshold:
                            row.Result = _sensorView.CCDFThreshold.ToPresentationFormat();
                            break;
                    }
                }
                result.Add(row);
            }
            return result;
        }

        /// <summary>
        /// The power meter status, in the captions and texts of the side status bar.
        /// </summary>
        private List<SummaryItem> GatherStatusItems()
        {
            var result = new List<SummaryItem>();
            for (var item = SummaryStatusItem.Freq; item < SummaryStatusItem.MaxItem; item++)
            {
                var row = new SummaryItem();
                switch (item)
                {
                    case SummaryStatusItem.Freq:
                        row.Header = "Freq (MHz)";
                        var freq = PowerMeterView.TargetFrequency.ToPresentationString(TerminatorType.FreqUnit).Split(',');
                        if (freq[0] != String.Empty) row.Result = freq[0];
                        break;
                    case SummaryStatusItem.Zero:
                        row.Header = "Zero Status";
                        switch (PowerMeterView.ZeroState)
                        {
                            case ZeroStateEnum.On: row.Result = "On"; break;
                            case ZeroStateEnum.Zeroed: row.Result = "Ok"; break;
                            case ZeroStateEnum.Off: row.Result = "--"; break;
                            case ZeroStateEnum.Error: row.Result = "Error"; break;
                            default: row.Result = "Off"; break;
                        }
                        break;
                    case SummaryStatusItem.OffsetValue:
                        row.Header = ResourceManager.Instance.GetString("OffsetValue");
                        row.Result = PowerMeterView.OffsetValue.Replace(",", " ");
                        break;
                    case SummaryStatusItem.Relative:
                        row.Header = ResourceManager.Instance.GetString("Relative");
                        row.Result = PowerMeterUtilities.RelativeStatus(PowerMeterView, Main_Gui.AppMode);
                        break;
                    case SummaryStatusItem.MaxHold:
                        row.Header = ResourceManager.Instance.GetString("MaxHold");
                        row.Result = PowerMeterView.MaxHold ? "On" : "Off";
                        break;
                    case SummaryStatusItem.RunningAvg:
                        row.Header = ResourceManager.Instance.GetString("RunningAVG");
                        row.Result = PowerMeterView.AveragingCount;
                        break;
                }
                result.Add(row);
            }
            return result;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "SummaryWindow";
            Size = new Size(740, 465);
            ResumeLayout(false);
        }
    }
}
