/*
 * Shows instrument settings in two touch lists side by side. The left list holds temperature,
 * power, GPS, Ethernet and date/time; the right holds regional setting, display, audio and
 * instrument name. The item lists are built first and handed to the list controls, and each item's
 * PropertyChanged reloads its own list without animation. Clicking the audio row opens a modal
 * volume dialog and rewrites the volume line if the volume changed. Clicking the date row opens a
 * modal calendar dialog and refreshes the date and time lines, and a click in either list calls
 * ClearSelectable on the other.
 */
using EvreRex;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.VnaGui.View;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ZENDARO.Builder;
using ZENDARO.Gui.Common.Components.Systems;
using System.Drawing;
using ZENDARO.SysServices;
namespace ZENDARO.VnaGui.VnaGui.Components
{
    public class InstrumentSettingControl : UserControl
    {
        private readonly CustomTouchList _listCtrlLeft;
        private readonly CustomTouchList _listCtrlRight;
        private List<ListItem> _listItemLeft;
        private List<ListItem> _listItemRight;
        private System.ComponentModel.IContainer components;

        public InstrumentSettingControl()
        {
            InitializeComponent();
            // Must run before the lists below are created, since they are constructed from these
            // item collections.
            InitializeListItems();

            _listCtrlLeft = new CustomTouchList(_listItemLeft);
            _listCtrlLeft.RowItemClickedEvent += ListCtrlLeftRowItemClickedEvent;
            _listCtrlLeft.SelectedIndexChangedEvent += ListCtrlLeftSelectedIndexChangedEvent;

            _listCtrlLeft.Dock = DockStyle.Left;

            // The right list is docked right and wired the same way as the left one.
            _listCtrlRight = new CustomTouchList(_listItemRight);
            _listCtrlRight.RowItemClickedEvent += ListCtrlRightRowItemClickedEvent;
            _listCtrlRight.SelectedIndexChangedEvent += ListCtrlRightSelectedIndexChangedEvent;

            _listCtrlRight.Dock = DockStyle.Right;

            Controls.Add(_listCtrlLeft);
            Controls.Add(_listCtrlRight);
        }


        /// <summary>
        /// Looked up through the service factory on each read; InitializeListItems reads it during
        /// construction, so the view has to be available by then.
        /// </summary>
        private IBattery BatteryView
        {
            get
            {
                return ServiceFactory.GetInstance().GetView().BatteryStatus;
            }
        }

        private void ListCtrlRightSelectedIndexChangedEvent(object sender, TwoParamEventArgs<SelectedIndexChangedEventArgs, int> e)
        {
            // Only the audio row triggers ClearSelectable on the right list; selecting any other
            // row leaves it alone.
            if (e.Arg2 == (int)InstrumentSettingItem_Right.AUDIO)
            {
                _listCtrlRight.ClearSelectable();
            }
        }

        private void ListCtrlLeftSelectedIndexChangedEvent(object sender, TwoParamEventArgs<SelectedIndexChangedEventArgs, int> e)
        {
            // Selecting the date row clears the left list's selectable state; other rows are not
            // affected.
            if (e.Arg2 == (int)InstrumentSettingItem_Left.DATE_TIME)
            {
                _listCtrlLeft.ClearSelectable();

            }
        }

        private void ListCtrlRightRowItemClickedEvent(
            object sender, OneParamEventArg<RowItemClickedEventArgs> e)
        {
            // RowIndex indexes _listItemRight directly, so row order must match the order in which
            // InitializeListItems adds items.
            var idx = e.Arg1.RowIndex;

            // A click on the right list clears the left list's selectable state first, whatever
            // row was clicked.
            _listCtrlLeft.ClearSelectable();
            if (_listItemRight[idx].KeyName.Equals(InstrumentSettingItem_Right.AUDIO.ToString()))
            {
                // The volume is read before the dialog, so the item is only rewritten when the
                // user actually changed it.
                int lastVolume = WinAPI.GetVolume();
                var dialog = new BaseDialogs();
                dialog.Anchor = AnchorStyles.None;
                dialog.Location = new Point(80, 55);
                var volCtrl = new VolumeControl();
                volCtrl.Dock = DockStyle.None;
                dialog.Controls.Add(volCtrl);
                dialog.Size = volCtrl.Size;
                // Blocks until the volume dialog closes.
                dialog.ShowDialog();

                if (lastVolume != WinAPI.GetVolume()) 
                {
                    // Shows the new volume as a percentage, for example Volume: 40%.
                    _listItemRight[idx].MenuItem1 = "Volume: " + WinAPI.GetVolume().ToString() + "%";
                }
            }

        }

        private void ListCtrlLeftRowItemClickedEvent(
            object sender, OneParamEventArg<RowItemClickedEventArgs> e)
        {
            var idx = e.Arg1.RowIndex;
            _listCtrlRight.ClearSelectable();

            var key = _listItemLeft[idx].KeyName;
            // IsDefined is case-sensitive, so only keys that exactly match an enum name reach the
            // case-insensitive Parse below; unknown keys are ignored.
            if (Enum.IsDefined(typeof(InstrumentSettingItem_Left), key))
            {
                InstrumentSettingItem_Left item =
                    (InstrumentSettingItem_Left)Enum.Parse(typeof(InstrumentSettingItem_Left), key, true);

                if (item == InstrumentSettingItem_Left.DATE_TIME)
                {
                    var dialog = new BaseDialogs();
                    dialog.Anchor = AnchorStyles.Left;
                    dialog.Location = new Point(80, 55);
                    var calendarCtrl = new CalendarControl();
                    calendarCtrl.Dock = DockStyle.None;
                    dialog.Controls.Add(calendarCtrl);
                    dialog.Size = calendarCtrl.Size;
                    dialog.ShowDialog();

                    // DateTime.Now is read after the calendar closes, so the lines show the clock
                    // as it stands then.
                    string dateLine = "Date: " + CurrDate.ToShortDateString();
                    string timeLine = "Time: " + CurrDate.ToShortTimeString();

                    // UpdateItems replaces both detail lines of the date row in place.
                    _listItemLeft[idx].UpdateItems(dateLine, timeLine);
                }
            }
        }

        /// <summary>
        /// Add order sets the row indices the click handlers rely on. The temperature, power and
        /// regional setting rows are created non-selectable.
        /// </summary>
        private void InitializeListItems()
        {
            _listItemLeft = new List<ListItem>();
            _listItemRight = new List<ListItem>();

            ListItem item = new ListItem(InstrumentSettingItem_Left.TEMPERATURE.ToString(),
                "Temperature", "", "");
            item.PropertyChanged += ItemPropertyChangedLeft;
            item.IsSelectable = false;
            _listItemLeft.Add(item);

            string secondLine;
            // Battery text is captured once, at construction.
            var firstLine = "Number of Battery: " + BatteryView.NumOfBattery;
            if (BatteryView.IsCharging)
            {
                secondLine = "Battery charging level: " + BatteryView.BatteryLevel;
            }
            else
            {
                secondLine = "Battery level: " + BatteryView.BatteryLevel;
            }
            
            item = new ListItem(InstrumentSettingItem_Left.POWER.ToString(),
                "Power", firstLine, secondLine);
            item.PropertyChanged += ItemPropertyChangedLeft;
            item.IsSelectable = false;
            _listItemLeft.Add(item);

            item = new ListItem(InstrumentSettingItem_Left.GPS.ToString(),
                "GPS", "", "");
            item.PropertyChanged += ItemPropertyChangedLeft;
            _listItemLeft.Add(item);

            item = new ListItem(InstrumentSettingItem_Left.ETHERNET.ToString(),
                "Ethernet", "", "");
            item.PropertyChanged += ItemPropertyChangedLeft;
            _listItemLeft.Add(item);

            var dateLine = "Date: " + CurrDate.ToShortDateString();
            var timeLine = "Time: " + CurrDate.ToShortTimeString();
            item = new ListItem(InstrumentSettingItem_Left.DATE_TIME.ToString(),
                "Date", dateLine, timeLine);
            item.PropertyChanged += ItemPropertyChangedLeft;
            _listItemLeft.Add(item);

            item = new ListItem(InstrumentSettingItem_Right.REGIONAL_SETTING.ToString(),
                "Regional Setting", "Language", "Units");
            item.PropertyChanged += ItemPropertyChangedRight;
            item.IsSelectable = false;
            _listItemRight.Add(item);

            item = new ListItem(InstrumentSettingItem_Right.DISPLAY.ToString(),
                "Display", "Brightness:", "Color schemes");
            item.PropertyChanged += ItemPropertyChangedRight;
            _listItemRight.Add(item);

            // The volume line holds the volume at construction; only the audio click handler
            // updates it later.
            firstLine = "Volume: "+ WinAPI.GetVolume() + "%";
            item = new ListItem(InstrumentSettingItem_Right.AUDIO.ToString(),
                "Audio", firstLine, "");
            item.PropertyChanged += ItemPropertyChangedRight;
            _listItemRight.Add(item);

            item = new ListItem(InstrumentSettingItem_Right.INSTRUMENT_NAME.ToString(),
              "Instrument Name", "Name", "");
            item.PropertyChanged += ItemPropertyChangedRight;
            _listItemRight.Add(item);
        }

        /// <summary>
        /// Local current time, read fresh on every access.
        /// </summary>
        public DateTime CurrDate
        {
            get
            {
                return System.DateTime.Now;
            }
        }

        /// <summary>
        /// Any property change on any left-hand item reloads the whole left list without animation.
        /// </summary>
        private void ItemPropertyChangedLeft(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _listCtrlLeft.ReloadData(AnimationDirection.NoAnimate);
        }

        private void ItemPropertyChangedRight(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _listCtrlRight.ReloadData(AnimationDirection.NoAnimate);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout of 495x310 with DPI scaling.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // InstrumentSettingControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Name = "InstrumentSettingControl";
            Size = new System.Drawing.Size(495, 310);
            ResumeLayout(false);
        }
    }
}
