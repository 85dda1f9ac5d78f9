/*
 * Builds a two-column list of battery rows and hands it to a touch text viewer each time the
 * dialog is activated. Activation calls DisplayBatteryInfo, which calls GatherBatteryInfo to
 * refill the shared _listBatteryInfo and then assigns that list to TouchTextViewerCtrl.ItemList.
 * In debug mode, UpdateSmartBatteryInfo appends diagnostic rows, and a WinForms timer repeats the
 * whole rebuild every 10 seconds until deactivation disposes it. BatteryView must be set before
 * activation, because DisplayBatteryInfo does nothing while it is null. Escape is consumed by the
 * dialog and every other key is passed to the viewer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.DisplayControl;
using ZENDARO.VnaGui.View;
using Keys = System.Windows.Forms.Keys;
using Timer = System.Windows.Forms.Timer;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    /// <summary>
    /// Dialog that shows charge level and charging state from an IBattery source, plus optional
    /// diagnostics from an IDebug source.
    /// </summary>
    public class BatteryWindow : DialogBaseControl, IDataView
    {
        /// <summary>
        /// Guards only the key switch in DialogBaseControlKeyDown.
        /// </summary>
        readonly object _lockObj = new object();
        /// <summary>
        /// Source of level, power, charging and fault state; while null, DisplayBatteryInfo returns
        /// without touching the viewer.
        /// </summary>
        private IBattery _batteryView;
        /// <summary>
        /// Created on the first gather, then cleared and refilled on every later gather; the same
        /// instance is assigned to ItemList each time.
        /// </summary>
        private List<TouchTextViewerItem> _listBatteryInfo;
        /// <summary>
        /// Exists only between an activation in debug mode and the next deactivation; null
        /// otherwise.
        /// </summary>
        private Timer _smartBatteryTimer;

        public BatteryWindow()
        {
            InitializeComponent();
            MenuVisible = false;
        }

        #region IDataView Members

        /// <summary>
        /// The setter calls UnBindView before storing the new value and BindView after it; with the
        /// current empty bodies of those two methods it only stores the value.
        /// </summary>
        public IBattery BatteryView
        {
            get { return _batteryView; }
            set
            {
                UnBindView();
                _batteryView = value;
                BindView();
            }
        }

        /// <summary>
        /// Read on every gather, which picks the row layout, and at activation, which decides
        /// whether the timer is created; a change after activation does not start or stop the
        /// timer.
        /// </summary>
        public bool IsDebugModeOn { get; set; }

        /// <summary>
        /// When null, UpdateSmartBatteryInfo returns at once, so debug mode still refreshes but
        /// shows no diagnostic rows.
        /// </summary>
        public IDebug DebugView { get; set; }

        #endregion

        /// <summary>
        /// Dereferences BatteryView without a null check and relies on DisplayBatteryInfo to guard
        /// it. Resulting order outside debug mode: spacer, level, status, optional detail, spacer.
        /// In debug mode the leading spacer is dropped, and 14 diagnostic rows follow the status
        /// rows before the trailing spacer.
        /// </summary>
        private void GatherBatteryInfo()
        {
            string batteryStatus;
            string batteryDetail = String.Empty;

            if (_listBatteryInfo == null)
            {
                _listBatteryInfo = new List<TouchTextViewerItem>();
            }
            else
            {
                _listBatteryInfo.Clear();
            }

            // Blank spacer row that cannot be selected.
            TouchTextViewerItem addEmptyline = new TouchTextViewerItem
                                                   {
                                                       RowType =
                                                           TouchTextViewerRowTypes.ColumnNormalMedium,
                                                       IsSelectable = false
                                                   };
            if (!IsDebugModeOn)
            {
                _listBatteryInfo.Add(addEmptyline);
            }

            string batteryLevel = ResourceManager.Instance.GetString("ChargeRemaining") + ": ";
            string chargingStatus = ResourceManager.Instance.GetString("ChargeStatus") + ": ";

            // Fault states are checked before power and charging, so a Temperature or FaultUnit
            // fault replaces the charging text and is the only path that sets a detail line.
            if (BatteryView.BatteryFaultState == GuiEnum.FaultState.Temperature)
            {
                batteryStatus = ("Charging Paused (" + Symbol.UpDownArrow + Symbol.Degree + "C)");
                batteryDetail = "Too Hot or Too Cold";
            }
            else if (BatteryView.BatteryFaultState == GuiEnum.FaultState.FaultUnit)
            {
                batteryStatus = "Battery Failure";
                batteryDetail = "Replace Battery";
            }
            else
            {
                // Without external power the status is NotCharging, whatever IsCharging reports.
                if (BatteryView.PowerConnected)
                {
                    if (BatteryView.IsCharging)
                    {
                        batteryStatus = ResourceManager.Instance.GetString("Charging");
                    }
                    else
                    {
                        // FullyCharged is chosen only when the level string equals "100%" exactly;
                        // for example "99%" or "100 %" both give NotCharging.
                        batteryStatus = 
                            ResourceManager.Instance.GetString(
                            (BatteryView.BatteryLevel.Equals("100%"))
                                ? "FullyCharged"
                                : "NotCharging");
                    }
                }
                else
                {
                    batteryStatus = ResourceManager.Instance.GetString("NotCharging");
                }
            }

            // Label in the first column, value in Text2; the selected style is the same as the
            // normal one, so selecting a row does not change how it looks.
            TouchTextViewerItem levelRow =
                new TouchTextViewerItem(batteryLevel)
                    {
                        RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                        SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                        Text2 = BatteryView.BatteryLevel
                    };
            _listBatteryInfo.Add(levelRow);

            TouchTextViewerItem statusRow =
                new TouchTextViewerItem(chargingStatus)
                    {
                        RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                        SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                        Text2 = batteryStatus
                    };
            _listBatteryInfo.Add(statusRow);

            // batteryDetail stays empty unless a fault branch ran, so this row appears only for
            // the two fault states; its label is empty and only the second column shows text.
            if (batteryDetail != String.Empty)
            {
                TouchTextViewerItem detailRow =
                    new TouchTextViewerItem(String.Empty)
                        {
                            RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                            SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                            Text2 = batteryDetail
                        };
                _listBatteryInfo.Add(detailRow);
            }

            // Diagnostic rows go after the status rows and before the trailing spacer.
            if (IsDebugModeOn)
            {
                UpdateSmartBatteryInfo();
            }

            // A fresh item is built here rather than adding the first spacer object again, so the
            // list holds two distinct spacer items.
            addEmptyline = new TouchTextViewerItem
                               {
                                   RowType =
                                       TouchTextViewerRowTypes.ColumnNormalMedium,
                                   IsSelectable = false
                               };

            _listBatteryInfo.Add(addEmptyline);
        }

        /// <summary>
        /// Each tick rebuilds the full list, standard rows included, not just the diagnostics.
        /// </summary>
        private void SmartBatteryTimerTick(object sender, EventArgs e)
        {
            DisplayBatteryInfo();
        }

        /// <summary>
        /// Always appends exactly 14 rows once DebugView is non-null. If the first battery is not
        /// installed, the rows keep the defaults: "Failed" for communication and "--" for every
        /// value.
        /// </summary>
        private void UpdateSmartBatteryInfo()
        {
            if (DebugView == null)
            {
                return;
            }

            string battCommPassed = "Failed";
            string battTemp = "--";
            string battVoltage = "--";
            string battCurrent = "--";
            string battRelCharge = "--";
            string battAbsCharge = "--";
            string battTimeToEmpty = "--";
            string battCycleCount = "--";
            string battMaxErrors = "--";
            string battDesignCapacity = "--";
            string battFullChargeCapcity = "--";
            string battRemainingCap = "--";
            string battStatus = "--";
            string battBatteryCal = "--";

            // The query is issued before Batteries[0] is inspected; only the first entry of
            // Batteries is ever read.
            DebugView.QueryPowerBatteryStatus();
            if (DebugView.Batteries[0].IsInstalled)
            {
                IBatteryDiagnostics batteryDiagnostics = DebugView.Batteries[0];

                battCommPassed = "Passed";
                // The raw temperature is divided by 10 before display; for example a reading of
                // 250 is shown as 25 followed by the degree symbol and C.
                battTemp = (batteryDiagnostics.Temperature/10) + Symbol.Degree + "C";
                // Divides millivolts by 1000 as a float, for example 12600 becomes "12.6 V";
                // invariant culture keeps the dot as the decimal separator in any UI culture.
                battVoltage = (batteryDiagnostics.Voltage/1000f).ToString(CultureInfo.InvariantCulture) + " V";

                // One int local is reused for each integer reading; current is shown unscaled in
                // mA.
                int reading = batteryDiagnostics.Current;
                battCurrent = reading.ToString(CultureInfo.InvariantCulture) + " mA";

                reading = batteryDiagnostics.RelativeCharge;
                battRelCharge = reading.ToString(CultureInfo.InvariantCulture);

                reading = batteryDiagnostics.AbsoluteCharge;
                battAbsCharge = reading.ToString(CultureInfo.InvariantCulture);

                reading = batteryDiagnostics.TimeToEmpty;
                // Shown as a plain number followed by " Minutes".
                battTimeToEmpty = reading.ToString(CultureInfo.InvariantCulture) + " Minutes";

                reading = batteryDiagnostics.CycleCount;
                battCycleCount = reading.ToString(CultureInfo.InvariantCulture);

                reading = batteryDiagnostics.MaxErrors;
                battMaxErrors = reading.ToString(CultureInfo.InvariantCulture);

                reading = batteryDiagnostics.DesignCapacity;
                battDesignCapacity = reading.ToString(CultureInfo.InvariantCulture);

                reading = batteryDiagnostics.FullChargeCapacity;
                battFullChargeCapcity = reading.ToString(CultureInfo.InvariantCulture);

                // RemainingCapacity is a string here and is upper-cased with invariant culture
                // rather than formatted as a number.
                battRemainingCap = batteryDiagnostics.RemainingCapacity.ToUpper(CultureInfo.InvariantCulture);
                // Four-digit uppercase hex with a 0x prefix, for example 192 becomes "0x00C0".
                battStatus = "0x" + batteryDiagnostics.BatteryStatus.ToString("X4", CultureInfo.InvariantCulture);
                // Any non-zero value is shown as On; only 0 gives Off.
                battBatteryCal = batteryDiagnostics.BatteryCal == 0 ? "Off" : "On";
            }

            // Diagnostic rows use the small row type, which sets them apart from the medium rows
            // built in GatherBatteryInfo.
            _listBatteryInfo.Add(new TouchTextViewerItem("Battery Communication: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battCommPassed
                                     });

            _listBatteryInfo.Add(new TouchTextViewerItem("Battery Temperature: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battTemp
                                     });

            _listBatteryInfo.Add(new TouchTextViewerItem("Battery Volts: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battVoltage
                                     });

            _listBatteryInfo.Add(new TouchTextViewerItem("Battery Current: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battCurrent
                                     });
            _listBatteryInfo.Add(new TouchTextViewerItem("Battery Relcharge: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battRelCharge
                                     });
            _listBatteryInfo.Add(new TouchTextViewerItem("Battery AbsCharge: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battAbsCharge
                                     });
            _listBatteryInfo.Add(new TouchTextViewerItem("Battery Time2Empty: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battTimeToEmpty
                                     });

            _listBatteryInfo.Add(new TouchTextViewerItem("Battery CycleCounts: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battCycleCount
                                     });
            _listBatteryInfo.Add(new TouchTextViewerItem("Battery MaxError: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battMaxErrors
                                     });
            _listBatteryInfo.Add(new TouchTextViewerItem("Battery DesignCapacity: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battDesignCapacity
                                     });

            _listBatteryInfo.Add(new TouchTextViewerItem("Battery FullChgCapacity: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battFullChargeCapcity
                                     });
            _listBatteryInfo.Add(new TouchTextViewerItem("Battery RemainingCapacity: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battRemainingCap
                                     });
            _listBatteryInfo.Add(new TouchTextViewerItem("Battery Status: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battStatus
                                     });
            _listBatteryInfo.Add(new TouchTextViewerItem("Battery CAL: ")
                                     {
                                         RowType = TouchTextViewerRowTypes.ColumnNormalSmall,
                                         SelectedRowType =
                                             TouchTextViewerRowTypes.ColumnNormalSmall,
                                         Text2 = battBatteryCal
                                     });
        }

        /// <summary>
        /// Entry point for activation and for each timer tick. After GatherBatteryInfo the list is
        /// always non-null, so in practice the assignment runs whenever a battery view is set.
        /// </summary>
        private void DisplayBatteryInfo()
        {
            if (_batteryView == null)
            {
                return;
            }

            GatherBatteryInfo();
            if (_listBatteryInfo != null)
            {
                TouchTextViewerCtrl.ItemList = _listBatteryInfo;
            }
        }

        /// <summary>
        /// Escape is marked handled and routed to OnEscapeKeyPressed; any other key is forwarded
        /// unhandled to the viewer's own key handler.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            bool eventHandled;
            // The lock covers only the key switch, so OnEscapeKeyPressed runs while the lock is
            // held, and forwarding to the viewer happens after it is released.
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        eventHandled = true;
                        OnEscapeKeyPressed();
                        break;
                    default:
                        eventHandled = false;
                        break;
                }
            }

            if (eventHandled)
            {
                e.Handled = true;
            }
            else
            {
                TouchTextViewerCtrl.TouchTextViewerKeyDown(sender, e);
            }
        }

        /// <summary>
        /// Order: base activation, title, viewer parent and font, add and activate the viewer, fill
        /// it, then the optional timer. The viewer is activated before DisplayBatteryInfo assigns
        /// its item list.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            Title = ResourceManager.Instance.GetString("Battery");
            TouchTextViewerCtrl.Parent = this;

            TouchTextViewerCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);

            AddControl(TouchTextViewerCtrl);
            TouchTextViewerCtrl.OnActivation();
            DisplayBatteryInfo();

            if (IsDebugModeOn)
            {
                // The null check keeps repeated activations from creating a second timer or adding
                // the Tick handler twice.
                if (_smartBatteryTimer == null)
                {
                    // Enabled starts the timer at once; Interval is in milliseconds, so the first
                    // refresh comes 10 seconds after activation and then every 10 seconds.
                    _smartBatteryTimer = new Timer
                                             {
                                                 Enabled = true,
                                                 Interval = 10000
                                             };
                    _smartBatteryTimer.Tick += SmartBatteryTimerTick;
                }
            }
        }

        /// <summary>
        /// The timer is stopped, unhooked, disposed and set to null, so the next activation in
        /// debug mode builds a new one. The viewer is deactivated and removed before base
        /// deactivation, which runs last.
        /// </summary>
        internal override void OnDeactivation()
        {
            if (_smartBatteryTimer != null)
            {
                _smartBatteryTimer.Enabled = false;
                _smartBatteryTimer.Tick -= SmartBatteryTimerTick;
                _smartBatteryTimer.Dispose();
                _smartBatteryTimer = null;
            }

            TouchTextViewerCtrl.OnDeactivation();
            UnBindView();
            RemoveControl(TouchTextViewerCtrl);
            base.OnDeactivation();
        }

        #region IDataView Member

        /// <summary>
        /// Empty; called from the BatteryView setter after the new value is stored.
        /// </summary>
        public void BindView()
        {
        }

        /// <summary>
        /// Empty; called from the BatteryView setter before the value changes and from
        /// OnDeactivation.
        /// </summary>
        public void UnBindView()
        {
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BatteryWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "BatteryWindow";
            this.Size = new System.Drawing.Size(453, 257);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
