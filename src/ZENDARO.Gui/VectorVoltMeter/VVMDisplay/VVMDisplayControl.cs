/*
 * Shows a vector voltmeter reading in one of two overlapping views, a large single readout or a
 * numbered table of stored measurements, and picks between them from
 * MeasurementView.IsTableViewOn. OnActivation fills every part of the display from the measurement
 * and amplitude views and then subscribes to their events. OnDeactivation resets the display and
 * removes those handlers, so each activation must be paired with one deactivation. While active, a
 * 200 ms timer rewrites the live reading, and property changes rebuild the type, format, unit
 * titles and table. Table rows are numbered from 1 with row 0 as the title, and
 * ActiveMeasurementNumber names the live row, 0 meaning none.
 */
#region NamespaceList

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Gui.VectorVoltMeter.CWDisplay;
using ZENDARO.Gui.VectorVoltMeter.Menus;
using ZENDARO.Gui.VectorVoltMeter.TableDisplay;
using ZENDARO.Vna.View.VVM;
using static ZENDARO.VnaGui.View.GuiEnum;

using EvreRex.TransparentControls;

#endregion

namespace ZENDARO.Gui.VectorVoltMeter.VVMDisplay
{
    public class VVMDisplayControl : UserControl
    {
        #region Fields
        /// <summary>
        /// Placeholder shown for any component without a value, for readings taken while no signal
        /// is detected, and for reference values after deactivation.
        /// </summary>
        private const string DefaultSignalString = "--";
        /// <summary>
        /// Backing fields read by MeasurementInfoPanelPaint; null leaves only the "Type: " or
        /// "Format: " prefix on the panel.
        /// </summary>
        private string _measurementType;
        private string _measurementFormat;
        /// <summary>
        /// Reference readouts, units included, built by UpdateReferenceData and joined into
        /// ReferenceLabel by UpdateReference.
        /// </summary>
        private string _referenceReal;
        private string _referenceImag;
        private readonly Color _fontColor;
        private readonly Font _displayFont;
        private readonly CWDisplayControl _cwDisplayControl;
        private readonly TableDisplayControl _tableDisplayControl;
        /// <summary>
        /// Taken only by GatherTableInformation, so one full table rebuild cannot interleave with
        /// another.
        /// </summary>
        private readonly object _tableUpdateLock = new object();

        private IContainer components;
        private TPanelVista tPanelVista1;
        private Panel MeasInfoPanel;
        private Panel DataPanel;
        private Timer FinalDataTimer;
        private TLabel tLabel1;
        private TLabel ReferenceLabel;
        private TLabel tLabel2;
        #endregion


        #region Constructor
        /// <summary>
        /// Both child views fill DataPanel and sit on top of each other; UpdateDisplayView makes
        /// exactly one of them visible.
        /// </summary>
        public VVMDisplayControl()
        {
            InitializeComponent();
            _fontColor = Color.Black;
            _displayFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular14);

            _cwDisplayControl = new CWDisplayControl
            {
                Dock = DockStyle.Fill,
            };

            _tableDisplayControl = new TableDisplayControl
            {
                Dock = DockStyle.Fill,
            };

            DataPanel.Controls.Add(_cwDisplayControl);
            DataPanel.Controls.Add(_tableDisplayControl);
        }
        #endregion


        #region Public Properties

        /// <summary>
        /// The setter invalidates MeasInfoPanel so its paint handler redraws the new text; setting
        /// null clears it.
        /// </summary>
        public string MeasurementType
        {
            get
            {
                return _measurementType;
            }
            set
            {
                _measurementType = value;
                MeasInfoPanel.Invalidate();
            }
        }

        public string MeasurementFormat
        {
            get
            {
                return _measurementFormat;
            }
            set
            {
                _measurementFormat = value;
                MeasInfoPanel.Invalidate();
            }
        }
        /// <summary>
        /// These must be assigned before OnActivation, because UpdateDisplayView,
        /// UpdateMeasurementType and the readout methods use MeasurementView, AmplitudeView,
        /// DialogsManager and VVMReferenceMenu directly.
        /// </summary>
        public IMeasurement MeasurementView { get; set; }
        public IAmplitude AmplitudeView { get; set; }
        public IDialogsManager DialogsManager { get; set; }
        public VVMReferenceMenu VVMReferenceMenu { get; set; }
        #endregion


        #region Public Methods

        /// <summary>
        /// UpdateDisplayView runs first so that, in table view, the rows and the resolved active
        /// number exist before UpdateFinalData writes the live row into them; handlers are attached
        /// last.
        /// </summary>
        public void OnActivation()
        {
            UpdateDisplayView();
            UpdateMeasurementType();
            UpdateMeasurementFormat();

            UpdateFinalData();
            UpdateReferenceData();
            UpdateMeasurementLabel();
            SubscribedEvent();
        }

        /// <summary>
        /// Clearing the two properties repaints the info panel with bare prefixes, and
        /// UnSubscribedEvent also stops the refresh timer.
        /// </summary>
        public void OnDeactivation()
        {
            _referenceReal = DefaultSignalString;
            _referenceImag = DefaultSignalString;
            _cwDisplayControl.ClearData();
            MeasurementType = null;
            MeasurementFormat = null;
            UpdateDisplayView();
            UnSubscribedEvent();
        }

        /// <summary>
        /// Each scheme table holds background at index 0 and foreground at index 1; an unlisted
        /// scheme keeps black on white. UpdateMeasurementLabel then puts back the measurement
        /// label's own colour, which the line above overwrote.
        /// </summary>
        public void UpdateColorScheme(ColorScheme scheme)
        {
            var background = Color.Black;
            var foreground = Color.White;
            switch (scheme)
            {
                case ColorScheme.Daytime:
                    background = ColorSchemeAttributes.DayTimeColor[0];
                    foreground = ColorSchemeAttributes.DayTimeColor[1];
                    break;
                case ColorScheme.Nighttime:
                    background = ColorSchemeAttributes.NightTimeColor[0];
                    foreground = ColorSchemeAttributes.NightTimeColor[1];
                    break;
                case ColorScheme.Standard:
                    background = ColorSchemeAttributes.DefaultColor[0];
                    foreground = ColorSchemeAttributes.DefaultColor[1];
                    break;
            }
            tLabel2.ForeColor = foreground;
            tLabel1.ForeColor = foreground;
            BackColor = background;
            UpdateMeasurementLabel();
        }

        /// <summary>
        /// Only the table view reacts to the knob; returning true in both views marks the input as
        /// handled.
        /// </summary>
        public bool HandleTwiddle(bool isUp)
        {
            if (MeasurementView.IsTableViewOn)
            {
                _tableDisplayControl.HandleKeyTwiddle(isUp);
            }
            return true;
        }

        /// <summary>
        /// SelectedRow &gt; 0 keeps the title row, index 0, from being processed.
        /// </summary>
        public bool HandleEnter()
        {
            if (MeasurementView.IsTableViewOn && _tableDisplayControl.SelectedRow > 0)
            {
                ProcessSelectedRowClicked(_tableDisplayControl.SelectedRow);
            }
            return true;
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// The handlers are added with +=, so calling this twice without UnSubscribedEvent in
        /// between would run each of them twice. The timer is enabled only when a measurement view
        /// exists.
        /// </summary>
        private void SubscribedEvent()
        {
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            if (MeasurementView != null)
            {
                FinalDataTimer.Enabled = true;
                ((INotifyPropertyChanged)MeasurementView).PropertyChanged += MeasurementViewPropertyChanged;
                MeasurementView.ReferenceDataReadyEvent += MeasurementViewReferenceDataReadyEvent;
                MeasurementView.FinalDataResetEvent += MeasurementViewFinalDataResetEvent;
                MeasurementView.MeasurementLabelUpdateEvent += MeasurementViewMeasurementLabelUpdateEvent;
            }
            if (AmplitudeView != null)
            {
                ((INotifyPropertyChanged)AmplitudeView).PropertyChanged += AmplitudeViewPropertyChanged;
            }
            _tableDisplayControl.ImageClickedEvent += TableDisplayControlImageClickedEvent;
            if (VVMReferenceMenu != null)
            {
                VVMReferenceMenu.ClearTableClickedEvent += VVMReferenceMenuClearTableClickedEvent;
            }
        }

        /// <summary>
        /// Removes every handler that SubscribedEvent added; disabling the timer stops the periodic
        /// UpdateFinalData calls.
        /// </summary>
        private void UnSubscribedEvent()
        {

            if (AmplitudeView != null)
            {
                ((INotifyPropertyChanged)AmplitudeView).PropertyChanged -= AmplitudeViewPropertyChanged;
            }
            if (MeasurementView != null)
            {
                FinalDataTimer.Enabled = false;
                MeasurementView.FinalDataResetEvent -= MeasurementViewFinalDataResetEvent;
                MeasurementView.ReferenceDataReadyEvent -= MeasurementViewReferenceDataReadyEvent;
                ((INotifyPropertyChanged)MeasurementView).PropertyChanged -= MeasurementViewPropertyChanged;
                MeasurementView.MeasurementLabelUpdateEvent -= MeasurementViewMeasurementLabelUpdateEvent;
            }
            if (VVMReferenceMenu != null)
            {
                VVMReferenceMenu.ClearTableClickedEvent -= VVMReferenceMenuClearTableClickedEvent;
            }
            _tableDisplayControl.ImageClickedEvent -= TableDisplayControlImageClickedEvent;
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
        }

        /// <summary>
        /// Acts only in table view. Button 0 is "Yes" and the default, index 1, is "No". After
        /// clearing, row 1 becomes live and the table is rebuilt with row 1 selected.
        /// </summary>
        private void VVMReferenceMenuClearTableClickedEvent(object sender, EventArgs e)
        {
            if (MeasurementView.IsTableViewOn)
            {
                var msgBox = DialogsManager.MsgBox;
                msgBox.Buttons = new[] { "Yes", "No" };
                msgBox.DefaultButton = 1;
                msgBox.AutoCloseDelay = 0;
                msgBox.Title = "Clear Current Table";
                msgBox.Text = "Are you sure you want to clear all entries of current table? ";
                msgBox.ShowDialog(this);
                if (msgBox.ClickedButtonIndex == 0)
                {
                    MeasurementView.ClearTable(MeasurementView.MeasurementType);
                    MeasurementView.ActiveMeasurementNumber = 1;
                    GatherTableInformation(1);
                }
            }
        }

        /// <summary>
        /// Process when the row of the clicked image is selected.
        /// </summary>
        /// <param name="measurementNo"></param>
        private void ProcessSelectedRowClicked(int measurementNo)
        {
            // measurementNo is a 1-based row number and StoredMeasurements is 0-based, so row 3
            // reads index 2.
            var data = MeasurementView.StoredMeasurements[measurementNo - 1];
            // A stored absolute real value is what marks a row as locked throughout this class.
            if (data.Absolute.Real.HasValue) //Measurement Is Locked
            {
                var msgBox = DialogsManager.MsgBox;
                msgBox.Buttons = new[] { "Continue", "Cancel" };
                msgBox.DefaultButton = 1;
                msgBox.AutoCloseDelay = 0;
                msgBox.Title = "Clearing Stored Measurement";
                msgBox.Text = "To make measurement #" + measurementNo + " active,\n the stored data for this measurement must be cleared.";
                msgBox.ShowDialog(this);
                if (msgBox.ClickedButtonIndex == 0)
                {
                    // The row is unlocked first, and then the previous live row is redrawn from
                    // its stored data so it loses its live styling before the clicked row becomes
                    // live.
                    MeasurementView.ClearMeasurement(measurementNo);

                    var oldActiveMeasNo = MeasurementView.ActiveMeasurementNumber;
                    MeasurementView.ActiveMeasurementNumber = measurementNo;

                    if (oldActiveMeasNo > 0)
                    {
                        var updatedData = CreateTouchRowItem(MeasurementView.StoredMeasurements[oldActiveMeasNo - 1], oldActiveMeasNo, false /*isLived*/);
                        _tableDisplayControl.UpdateRow(updatedData, oldActiveMeasNo);
                    }
                    UpdateTableActiveData();
                }
            }
            else
            {
                // Clicking the live row (or any row when none is live) stores the live reading
                // there, locks it and moves the live row to the next free slot. Clicking another
                // unlocked row only moves the live row. Example: with active 2, clicking row 2
                // stores it, and the search then starts at row 3.
                if (MeasurementView.ActiveMeasurementNumber == 0 || measurementNo == MeasurementView.ActiveMeasurementNumber)
                {
                    MeasurementView.StoreMeasurement(measurementNo);
                    var updatedData = CreateTouchRowItem(MeasurementView.StoredMeasurements[measurementNo - 1], measurementNo, false /*isLived*/);
                    _tableDisplayControl.UpdateRow(updatedData, measurementNo);
                    var newLocation = GetNextUnLockedMemoryLocation(measurementNo);
                    // When every row is locked newLocation is 0, which leaves no live row.
                    MoveActiveMeasurement(MeasurementView.ActiveMeasurementNumber, newLocation);
                }
                else
                {
                    MoveActiveMeasurement(MeasurementView.ActiveMeasurementNumber, measurementNo);
                }
            }
        }

        /// <summary>
        /// Returns the 1-based row number of the first unlocked slot, searching downward from the
        /// row after excludedLocation and then upward. Example with 5 rows and excluded 2: indices
        /// 2,3,4 (rows 3–5) are tried, then indices 1,0 (rows 2,1). The result is 0 when nothing is
        /// free.
        /// </summary>
        private int GetNextUnLockedMemoryLocation(int excludedLocation)
        {
            int emptyLocation = -1;
            //Look below the current memory location.
            int index = excludedLocation;
            // Because excludedLocation is 1-based, it is already the 0-based index of the next
            // row; for the last row there is none, so the downward search restarts at the top and
            // covers every row.
            if (index == MeasurementView.StoredMeasurements.Count)
            {
                index = 0;
            }
            for (int i = index; i < MeasurementView.StoredMeasurements.Count; i++)
            {
                var data = MeasurementView.StoredMeasurements[i].Absolute.Real;
                if (!data.HasValue) //Not Locked
                {
                    emptyLocation = i;
                    break;
                }
            }

            //No open memory location has been found, look above the location.
            if (emptyLocation == -1)
            {
                // Index excludedLocation-1 is the excluded row itself; callers have just locked
                // that row, so the test below skips it.
                index = (excludedLocation - 1);
                for (int i = index; i >= 0; i--)
                {
                    var data = MeasurementView.StoredMeasurements[i].Absolute.Real;
                    if (!data.HasValue) //Not Locked
                    {
                        emptyLocation = i;
                        break;
                    }
                }
            }

            // Converts back to a row number, so "not found" (-1) becomes 0.
            return emptyLocation + 1;
        }

        /// <summary>
        /// The old live row is redrawn from its stored data; a toLocation of 0 leaves no live row
        /// and keeps the current selection.
        /// </summary>
        private void MoveActiveMeasurement(int fromLocation, int toLocation)
        {
            if (fromLocation > 0)
            {
                var data = CreateTouchRowItem(MeasurementView.StoredMeasurements[fromLocation - 1], fromLocation, false /*isLived*/);
                _tableDisplayControl.UpdateRow(data, fromLocation);
            }
            MeasurementView.ActiveMeasurementNumber = toLocation;
            if (toLocation > 0)
            {
                UpdateTableActiveData();
                _tableDisplayControl.SelectedRow = toLocation;
            }
        }

        /// <summary>
        /// Returns without change when there is no view or label. The text "CALIBRATION OFF" is
        /// shown as a blank, and any other label is shown in the colour the view supplies.
        /// </summary>
        private void UpdateMeasurementLabel()
        {
            if (MeasurementView == null || MeasurementView.MeasurementLabel == null)
            {
                return;
            }
            tLabel1.ForeColor = MeasurementView.MeasurementLabelColor;
            tLabel1.Text = MeasurementView.MeasurementLabel.Equals("CALIBRATION OFF") ? " " : MeasurementView.MeasurementLabel;
        }

        [CrossThreadMethod(true)]
        private void UpdateReference()
        {
            // Localized prefix followed by fixed space padding, then the real and imaginary
            // reference readouts.
            ReferenceLabel.Text = ResourceManager.Instance.GetString("RefValue") + ":          "
                + _referenceReal + "               " + _referenceImag;
        }

        /// <summary>
        /// A resolution of 1 gives one decimal and any other value gives two, so 12.345 becomes
        /// "12.3 " or "12.35 " followed by the unit. The current culture supplies the decimal
        /// separator.
        /// </summary>
        private string FormatReadout(IParam<float> data, int numOfdecimal)
        {
            if (numOfdecimal == 1)
            {
                float value = data.Value;
                return value.ToString("0.0") + " " + data.TerminatorString;
            }
            else
            {
                return data.Value.ToString("0.00") + " " + data.TerminatorString;
            }
        }

        /// <summary>
        /// Same rounding as FormatReadout but with only a trailing space, because table cells and
        /// the single readout show the unit separately.
        /// </summary>
        private string FormatReadoutNoUnit(IParam<float> data, int numOfdecimal)
        {
            if (numOfdecimal == 1)
            {
                float value = data.Value;
                return value.ToString("0.0") + " ";
            }
            else
            {
                return data.Value.ToString("0.00") + " ";
            }
        }

        /// <summary>
        /// Returns a single space when there is no value; UpdateTableTitle tests for that space to
        /// leave out the unit.
        /// </summary>
        private string GetUnitString(IParam<float> data)
        {
            if (!data.HasValue)
            {
                return " ";
            }
            return data.TerminatorString;
        }

        [CrossThreadMethod(true)]
        private void UpdateMeasurementType()
        {
            DialogsManager.SendMessage(""); //Clear message on title bar when mode changes.
            // The two transmission types add the port order to the type name. All other types use
            // the name alone.
            switch (MeasurementView.MeasurementType)
            {
                case VVMMeasurementType.Transmission:
                    MeasurementType = VVMMeasurementTypeViewToString[MeasurementView.MeasurementType] + " (Port 1/Port 2)";
                    break;
                case VVMMeasurementType.S12:
                    MeasurementType = VVMMeasurementTypeViewToString[MeasurementView.MeasurementType] + " (Port 2/Port 1)";
                    break;
                default:
                    MeasurementType = VVMMeasurementTypeViewToString[MeasurementView.MeasurementType];
                    break;
            }
        }

        /// <summary>
        /// Table view rebuilds the rows around the current active number before activating the
        /// table and shows the clear-table menu item; the single-readout view hides both.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateDisplayView()
        {
            if (MeasurementView.IsTableViewOn)
            {
                _tableDisplayControl.Visible = true;
                _cwDisplayControl.Visible = false;
                GatherTableInformation(MeasurementView.ActiveMeasurementNumber);
                _tableDisplayControl.OnActivation();
                VVMReferenceMenu.ClearTableVisible(true);
            }
            else
            {
                _tableDisplayControl.Visible = false;
                _cwDisplayControl.Visible = true;
                _tableDisplayControl.OnDeactivation();
                VVMReferenceMenu.ClearTableVisible(false);
            }
        }

        /// <summary>
        /// Rebuilds the whole table: the title at row 0, then one row per stored measurement
        /// numbered from 1. The live row shows FinalData unless its slot is locked, in which case
        /// the live row moves on. Because the loop keeps comparing against the updated
        /// activeMeasNo, a free slot further down becomes live within the same pass.
        /// </summary>
        private void GatherTableInformation(int selectedRow)
        {
            lock (_tableUpdateLock)
            {
                //Build a list of the items the measurement table should display.
                var itemList = new List<TableRowTouchItem>();
                var realData = MeasurementView.FinalData.Absolute.Real;
                var imagData = MeasurementView.FinalData.Absolute.Imag;
                var realUnit = GetUnitString(realData);
                var imagUnit = GetUnitString(imagData);
                // Units come from the live absolute data and serve both ABS and REL columns; with
                // no value the unit is a space, giving "ABS. ".
                var title = new TableRowTouchItem
                {
                    RowType = VVMTableRowTypes.Title,
                    SelectedRowType = VVMTableRowTypes.Title,
                    IsSelectable = false,
                    IsLived = false,
                    Measurement = "MEAS.",
                    Absolute1 = "ABS." + realUnit,
                    Absolute2 = "ABS." + imagUnit,
                    Relative1 = "REL." + realUnit,
                    Relative2 = "REL." + imagUnit,
                    RowIndex = 0, /*Title Row*/
                    IsLocked = true,
                };
                itemList.Add(title);

                bool isWarped = false;
                var activeMeasNo = MeasurementView.ActiveMeasurementNumber;
                // 0 means no live row; row 1 is tried instead, and the flag makes the selection
                // follow the resolved live row rather than the caller's row.
                if (activeMeasNo == 0)
                {
                    activeMeasNo = 1;
                    isWarped = true;
                }
                var i = 0;
                foreach (var data in MeasurementView.StoredMeasurements)
                {
                    i++;

                    TableRowTouchItem item;
                    if (i == activeMeasNo)
                    {
                        if (data.Absolute.Real.HasValue) //Locked measurement
                        {
                            item = CreateTouchRowItem(data, i, false /*isLived*/);
                            // Example: active 2 is locked and row 3 is free, so activeMeasNo
                            // becomes 3 and row 3 is built live on the next pass. If nothing is
                            // free it becomes 0 and no row is live.
                            activeMeasNo = GetNextUnLockedMemoryLocation(i);
                        }
                        else
                        {
                            item = CreateTouchRowItem(MeasurementView.FinalData, i, true /*isLived*/);
                        }
                    }
                    else
                    {
                        item = CreateTouchRowItem(data, i, false /*isLived*/);
                    }
                    itemList.Add(item);

                }
                _tableDisplayControl.ItemList = itemList;
                // The selected row is clamped to at least 1 so the title row is never selected; in
                // the wrapped case it tracks the resolved live row.
                if (isWarped)
                {
                    selectedRow = activeMeasNo;
                    if (activeMeasNo < 1)
                    {
                        selectedRow = 1;
                    }
                }
                else
                {
                    if (selectedRow < 1)
                    {
                        selectedRow = 1;
                    }
                }
                _tableDisplayControl.SelectedRow = selectedRow;
                // The resolved number is written back and may differ from the one the view held
                // before.
                MeasurementView.ActiveMeasurementNumber = activeMeasNo;
            }
        }

        /// <summary>
        /// Live rows use the Lived style both selected and unselected. Stored rows that hold an
        /// absolute real value are locked and show image 1. Values are formatted without units
        /// because the title row carries them.
        /// </summary>
        private TableRowTouchItem CreateTouchRowItem(IMeasurementData data, int rowIndex, bool isLived)
        {
            var item = new TableRowTouchItem
            {
                RowType = VVMTableRowTypes.Stored,
                SelectedRowType = VVMTableRowTypes.Actived,
                IsSelectable = true,
                IsLived = isLived,
                RowIndex = rowIndex,
                ImageIndex = 0,
                IsLocked = false,
            };

            var realData = data.Absolute.Real;
            var imagData = data.Absolute.Imag;
            string absReal = realData.HasValue ? FormatReadoutNoUnit(realData, AmplitudeView.ReadoutResolution) : DefaultSignalString;
            string absImag = imagData.HasValue ? FormatReadoutNoUnit(imagData, AmplitudeView.ReadoutResolution) : DefaultSignalString;

            if (isLived)
            {
                item.RowType = VVMTableRowTypes.Lived;
                item.SelectedRowType = VVMTableRowTypes.Lived;
            }
            else if (realData.HasValue)
            {
                item.ImageIndex = 1;
                item.IsLocked = true;
            }

            item.Measurement = rowIndex.ToString();
            item.Absolute1 = absReal;
            item.Absolute2 = absImag;

            realData = data.Relative.Real;
            imagData = data.Relative.Imag;
            string relReal = realData.HasValue ? FormatReadoutNoUnit(realData, AmplitudeView.ReadoutResolution) : DefaultSignalString;
            string relImag = imagData.HasValue ? FormatReadoutNoUnit(imagData, AmplitudeView.ReadoutResolution) : DefaultSignalString;

            item.Relative1 = relReal;
            item.Relative2 = relImag;

            return item;
        }

        [CrossThreadMethod(true)]
        private void UpdateMeasurementFormat()
        {
            if (MeasurementView.MeasurementFormat == ZENDARO.VnaGui.View.GuiEnum.MeasurementFormat.VSWR)
            {
                // For SWR the reference impedance is appended, so 50 shows as "(50Ω)".
                MeasurementFormat = VVMMeasurementFormatsViewToString[MeasurementView.MeasurementFormat] + " (" + AmplitudeView.RefImpedance + Symbol.GreekOmega + ")";
            }
            else
            {
                MeasurementFormat = VVMMeasurementFormatsViewToString[MeasurementView.MeasurementFormat];
            }
            // In table view the title units follow whichever data kind, absolute or relative,
            // FinalDataType selects.
            if (MeasurementView.IsTableViewOn)
            {
                UpdateTableTitle(MeasurementView.FinalDataType == DataType.Absolute
                                     ? MeasurementView.FinalData.Absolute
                                     : MeasurementView.FinalData.Relative);
            }
        }

        /// <summary>
        /// Adds ".unit" only when a real unit exists, so unit X gives "ABS.X" and no value gives
        /// plain "ABS". Each column pair uses the units of the single data set passed in. Only row
        /// 0 is replaced.
        /// </summary>
        private void UpdateTableTitle(IData<float> data)
        {
            var realUnit = GetUnitString(data.Real);
            var realType = "";
            if (!string.IsNullOrEmpty(realUnit) && !realUnit.Equals(" "))
            {
                realType = "." + realUnit;
            }
            var imagType = "";
            var imagUnit = GetUnitString(data.Imag);
            if (!string.IsNullOrEmpty(imagUnit) && !imagUnit.Equals(" "))
            {
                imagType = "." + imagUnit;
            }

            var title = new TableRowTouchItem
            {
                RowType = VVMTableRowTypes.Title,
                SelectedRowType = VVMTableRowTypes.Title,
                IsLived = false,
                IsSelectable = false,
                Measurement = "MEAS.",
                Absolute1 = "ABS" + realType,
                Absolute2 = "ABS" + imagType,
                Relative1 = "REL" + realType,
                Relative2 = "REL" + imagType,
                RowIndex = 0, /*Title Row*/
                IsLocked = true,
            };
            _tableDisplayControl.UpdateRow(title, 0);
        }

        /// <summary>
        /// Writes only the live row from FinalData; with no signal all four cells show "--" and a
        /// title-bar message is posted. With no live row (0) nothing is written, so the title row
        /// is never replaced.
        /// </summary>
        private void UpdateTableActiveData()
        {
            //Update current active table row.
            string absReal = DefaultSignalString;
            string absImag = DefaultSignalString;
            string relReal = DefaultSignalString;
            string relImag = DefaultSignalString;
            if (!MeasurementView.FinalData.SignalDetected)
            {
                DialogsManager.SendMessage("No Reference Signal Detected.");
            }
            else
            {
                var data = MeasurementView.FinalData.Absolute.Real;
                var imagData = MeasurementView.FinalData.Absolute.Imag;
                absReal = data.HasValue ? FormatReadoutNoUnit(data, AmplitudeView.ReadoutResolution) : DefaultSignalString;
                absImag = imagData.HasValue ? FormatReadoutNoUnit(imagData, AmplitudeView.ReadoutResolution) : DefaultSignalString;

                data = MeasurementView.FinalData.Relative.Real;
                imagData = MeasurementView.FinalData.Relative.Imag;
                relReal = data.HasValue ? FormatReadoutNoUnit(data, AmplitudeView.ReadoutResolution) : DefaultSignalString;
                relImag = imagData.HasValue ? FormatReadoutNoUnit(imagData, AmplitudeView.ReadoutResolution) : DefaultSignalString;
            }
            var item = new TableRowTouchItem
            {
                RowType = VVMTableRowTypes.Lived,
                SelectedRowType = VVMTableRowTypes.Lived,
                IsLived = true,
                IsSelectable = true,
                Measurement = MeasurementView.ActiveMeasurementNumber.ToString(),
                Absolute1 = absReal,
                Absolute2 = absImag,
                Relative1 = relReal,
                Relative2 = relImag,
                RowIndex = MeasurementView.ActiveMeasurementNumber,
                ImageIndex = 0,
                IsLocked = false,
            };
            if (MeasurementView.ActiveMeasurementNumber > 0)
            {
                _tableDisplayControl.UpdateRow(item, MeasurementView.ActiveMeasurementNumber);
            }
        }

        /// <summary>
        /// The CW view shows either the relative pair or the absolute pair, and its flags tell it
        /// which one is being shown.
        /// </summary>
        private void UpdateCWFinalData()
        {
            IParam<float> realData;
            IParam<float> imagData;
            if (MeasurementView.FinalDataType == DataType.Relative)
            {
                _cwDisplayControl.IsRealRelative = true;
                _cwDisplayControl.IsImagRelative = true;
                realData = MeasurementView.FinalData.Relative.Real;
                imagData = MeasurementView.FinalData.Relative.Imag;
            }
            else
            {
                _cwDisplayControl.IsRealRelative = false;
                _cwDisplayControl.IsImagRelative = false;
                realData = MeasurementView.FinalData.Absolute.Real;
                imagData = MeasurementView.FinalData.Absolute.Imag;
            }

            // With no signal the units are empty and the message is re-sent on every call, so
            // every timer tick while the signal is absent.
            if (MeasurementView.FinalData.SignalDetected)
            {
                string realString = realData.HasValue ? FormatReadoutNoUnit(realData, AmplitudeView.ReadoutResolution) : DefaultSignalString;
                string imagString = imagData.HasValue ? FormatReadoutNoUnit(imagData, AmplitudeView.ReadoutResolution) : DefaultSignalString;
                string realUnit = GetUnitString(realData);
                string imagUnit = GetUnitString(imagData);
                _cwDisplayControl.SetReal(realString, realUnit);
                _cwDisplayControl.SetImag(imagString, imagUnit);
            }
            else
            {
                _cwDisplayControl.SetReal(DefaultSignalString, "");
                _cwDisplayControl.SetImag(DefaultSignalString, "");
                DialogsManager.SendMessage("No Reference Signal Detected.");
            }
        }

        /// <summary>
        /// Runs on activation and on every 200 ms timer tick, updating only the view that is
        /// currently shown.
        /// </summary>
        private void UpdateFinalData()
        {
            if (MeasurementView.IsTableViewOn)
            {
                UpdateTableActiveData();
            }
            else
            {
                UpdateCWFinalData();
            }
        }

        /// <summary>
        /// The reference always uses the absolute components and keeps units through FormatReadout;
        /// with no signal both parts fall back to "--".
        /// </summary>
        private void UpdateReferenceData()
        {
            var realData = MeasurementView.ReferenceData.Absolute.Real;
            var imagData = MeasurementView.ReferenceData.Absolute.Imag;
            if (!MeasurementView.ReferenceData.SignalDetected)
            {
                _referenceReal = DefaultSignalString;
                _referenceImag = DefaultSignalString;
            }
            else
            {
                _referenceReal = realData.HasValue
                    ? FormatReadout(realData, AmplitudeView.ReadoutResolution)
                    : DefaultSignalString;
                _referenceImag = imagData.HasValue
                    ? FormatReadout(imagData, AmplitudeView.ReadoutResolution)
                    : DefaultSignalString;
            }
            UpdateReference();
        }

        /// <summary>
        /// Draws a bevelled frame (dark top and left edges, white inner lines, grey bottom and
        /// right edges) and a divider at half the width. The type text is drawn in the left half
        /// and the format text starts just past the divider.
        /// </summary>
        private void MeasurementInfoPanelPaint(object sender, PaintEventArgs e)
        {
            var graph = e.Graphics;
            using (var sb = new SolidBrush(Color.FromArgb(0, 0, 0)))
            {
                //Top border inside
                graph.FillRectangle(sb, 0, 0, MeasInfoPanel.Width, 1);
                //Left Border Inside
                graph.FillRectangle(sb, 0, 0, 1, MeasInfoPanel.Height);

                //Top border outside
                sb.Color = Color.FromArgb(255, 255, 255);
                graph.FillRectangle(sb, 1, 1, MeasInfoPanel.Width - 3, 1);
                //Left border outside
                graph.FillRectangle(sb, 1, 1, 1, MeasInfoPanel.Height - 3);

                //Bottom Border
                sb.Color = Color.FromArgb(167, 167, 167);
                graph.FillRectangle(sb, 1, MeasInfoPanel.Height - 1, MeasInfoPanel.Width - 1, 1);
                graph.FillRectangle(sb, MeasInfoPanel.Width - 1, 1, 1, MeasInfoPanel.Height - 1);

                //Inner Bottom Border
                sb.Color = Color.FromArgb(96, 96, 96);
                graph.FillRectangle(sb, 1, MeasInfoPanel.Height - 2, MeasInfoPanel.Width - 2, 1);
                graph.FillRectangle(sb, MeasInfoPanel.Width - 2, 1, 1, MeasInfoPanel.Height - 2);

                //Step border
                sb.Color = Color.FromArgb(167, 167, 167);
                graph.FillRectangle(sb, MeasInfoPanel.Width / 2, 0, 1, MeasInfoPanel.Height);
                sb.Color = Color.FromArgb(96, 96, 96);
                graph.FillRectangle(sb, (MeasInfoPanel.Width / 2) + 1, 0, 1, MeasInfoPanel.Height);

                var text = "Type: ";
                if (_measurementType != null)
                {
                    text += _measurementType;
                }
                graph.DrawString(text, _displayFont, new SolidBrush(_fontColor), 2, 2);
                text = "Format: ";
                if (_measurementFormat != null)
                {
                    text += _measurementFormat;
                }
                graph.DrawString(text, _displayFont, new SolidBrush(_fontColor), MeasInfoPanel.Width / 2 + 2, 2);

                sb.Dispose();
            }
        }
        #endregion


        #region Event Handler

        [CrossThreadMethod(true)]
        private void MeasurementViewMeasurementLabelUpdateEvent(object sender, TwoParamEventArgs<string, Color> e)
        {
            UpdateMeasurementLabel();
        }

        /// <summary>
        /// Re-composes the reference label so its localized prefix follows the new culture.
        /// </summary>
        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateReference();
            _cwDisplayControl.OnInstanceCultureChanged();
        }

        /// <summary>
        /// A clicked row image takes the same path as pressing Enter on the selected row.
        /// </summary>
        private void TableDisplayControlImageClickedEvent(object sender, OneParamEventArg<int> e)
        {
            ProcessSelectedRowClicked(e.Arg1);
        }

        private void MeasurementViewReferenceDataReadyEvent(object sender, EventArgs e)
        {
            UpdateReferenceData();
        }

        /// <summary>
        /// Table view rebuilds every row while keeping the current selection, since stored rows may
        /// have changed; the single-readout view refreshes only the live value.
        /// </summary>
        [CrossThreadMethod(true)]
        private void MeasurementViewFinalDataResetEvent(object sender, EventArgs e)
        {
            if (MeasurementView.IsTableViewOn)
            {
                GatherTableInformation(_tableDisplayControl.SelectedRow);
            }
            else
            {
                UpdateFinalData();
            }
        }

        /// <summary>
        /// A resolution change reformats the reference and, in table view, every row; the single
        /// readout picks it up on the next timer tick. Reference impedance only affects the VSWR
        /// format text.
        /// </summary>
        private void AmplitudeViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ReadoutResolution":
                    UpdateReferenceData();
                    if (MeasurementView.IsTableViewOn)
                    {
                        GatherTableInformation(_tableDisplayControl.SelectedRow);
                    }
                    break;
                case "RefImpedance":
                    UpdateMeasurementFormat();
                    break;
            }
        }

        /// <summary>
        /// Property names not listed here are ignored.
        /// </summary>
        private void MeasurementViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "MeasurementType":
                    UpdateMeasurementType();
                    break;
                case "MeasurementFormat":
                    UpdateMeasurementFormat();
                    break;
                case "IsTableViewOn":
                    UpdateDisplayView();
                    break;
            }
        }

        private void FinalDataTimerTick(object sender, EventArgs e)
        {

            UpdateFinalData();
        }
        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Disposes designer components, which include the refresh timer, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the timer starts disabled and only SubscribedEvent enables it. The
        /// constructor adds both child views to DataPanel after this method has run.
        /// </summary>
        private void InitializeComponent()
        {
            tLabel1 = new TLabel();
            ReferenceLabel = new TLabel();
            tLabel2 = new TLabel();
            tPanelVista1 = new TPanelVista();
            MeasInfoPanel = new Panel();
            DataPanel = new Panel();
            FinalDataTimer = new Timer();
            tPanelVista1.SuspendLayout();
            SuspendLayout();
            //
            // tLabel1
            //
            tLabel1.MarginLeftRight = 6;
            tLabel1.MarginTopBottom = 2;
            tLabel1.TextAlignVertical = StringAlignment.Center;
            //
            // ReferenceLabel
            //
            ReferenceLabel.BackColorOpacity = 250;
            //
            // tLabel2
            //
            tLabel2.MarginTopBottom = 2;
            tLabel2.TextAlignHorizontal = StringAlignment.Far;
            tLabel2.TextAlignVertical = StringAlignment.Center;
            //
            // tLabel1
            //
            tLabel1.BackColor = Color.Transparent;
            tLabel1.Dock = DockStyle.Top;
            tLabel1.Font = new Font("Arial", 14F, FontStyle.Bold);
            tLabel1.ForeColor = Color.Red;
            tLabel1.Location = new Point(0, 0);
            tLabel1.Name = "tLabel1";
            tLabel1.Size = new Size(650, 24);
            tLabel1.Text = "Cal Status";
            //
            // tPanelVista1
            //
            tPanelVista1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tPanelVista1.BorderColor = Color.FromArgb(97, 97, 97);
            tPanelVista1.BorderWidth = 3F;
            tPanelVista1.Controls.Add(MeasInfoPanel);
            tPanelVista1.Controls.Add(DataPanel);
            tPanelVista1.Controls.Add(ReferenceLabel);
            tPanelVista1.GradientBackground.Color1 = Color.FromArgb(201, 201, 201);
            tPanelVista1.GradientBackground.Color4 = Color.FromArgb(201, 201, 201);
            tPanelVista1.Location = new Point(0, 24);
            tPanelVista1.Name = "tPanelVista1";
            tPanelVista1.Size = new Size(640, 476);
            //
            // MeasInfoPanel
            //
            MeasInfoPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            MeasInfoPanel.BackColor = Color.White;
            MeasInfoPanel.Location = new Point(10, 436);
            MeasInfoPanel.Name = "MeasInfoPanel";
            MeasInfoPanel.Size = new Size(620, 30);
            MeasInfoPanel.Paint += MeasurementInfoPanelPaint;
            //
            // DataPanel
            //
            DataPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DataPanel.BackColor = Color.FromArgb(201, 201, 201);
            DataPanel.Location = new Point(10, 45);
            DataPanel.Name = "DataPanel";
            DataPanel.Size = new Size(620, 386);
            //
            // ReferenceLabel
            //
            ReferenceLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ReferenceLabel.BackColor = Color.White;
            ReferenceLabel.Font = new Font("Arial", 14F, FontStyle.Regular);
            ReferenceLabel.Location = new Point(10, 10);
            ReferenceLabel.Name = "ReferenceLabel";
            ReferenceLabel.Size = new Size(620, 30);
            ReferenceLabel.Text = "Reference Value: ";
            //
            // FinalDataTimer
            //
            FinalDataTimer.Interval = 200;
            FinalDataTimer.Tick += FinalDataTimerTick;
            //
            // tLabel2
            //
            tLabel2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            tLabel2.BackColor = Color.Transparent;
            tLabel2.Font = new Font("Arial", 14F, FontStyle.Bold);
            tLabel2.ForeColor = Color.White;
            tLabel2.Location = new Point(354, 0);
            tLabel2.Name = "tLabel2";
            tLabel2.Size = new Size(286, 24);
            tLabel2.Text = "Vector Voltmeter";
            //
            // VVMDisplayControl
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.Black;
            Controls.Add(tLabel2);
            Controls.Add(tPanelVista1);
            Controls.Add(tLabel1);
            Font = new Font("Arial", 12F, FontStyle.Regular);
            Name = "VVMDisplayControl";
            Size = new Size(650, 500);
            tPanelVista1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
