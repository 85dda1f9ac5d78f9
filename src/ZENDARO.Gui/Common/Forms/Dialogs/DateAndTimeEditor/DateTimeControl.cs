/*
 * Edits the device date, time and time zone inside a dialog. The constructor builds a calendar
 * control, a time-zone panel and the menu, then builds the zone tables once. ModeType decides
 * whether the calendar or the zone panel is visible. OnActivation attaches the inherited
 * TouchListCtrl and the daylight checkbox to the zone panel, loads the zone list and selects the
 * current system zone; OnDeactivation detaches them again. Enter, from the keyboard or through the
 * menu, runs HandleUpdates, which applies the daylight choice, the calendar values and any changed
 * zone, then calls OnEscapeKeyPressed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ZENDARO.Gui.Common.Components.Systems;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Common.MessageCenters;

using EvreRex.TransparentControls;
using ZENDARO.Core;
using System.ComponentModel;
using OpenNETCF.WindowsCE;


namespace ZENDARO.Gui.Common.Forms.Dialogs.DateAndTimeEditor
{
    public class DateTimeControl : DialogBaseControl, IDataView
    {
        private readonly CalendarControl _calendarCtrl;
        /// <summary>
        /// Serialises DialogBaseControlKeyDown, so Enter-driven updates and list moves never
        /// interleave.
        /// </summary>
        private readonly object _lockObj = new object();
        private List<SelectableTouchItem> _timeZoneList;
        private DateTimeEditorMode _modeType;
        private Dictionary<string, TimeZoneItem> _timeZoneInfoDictionary;
        private Dictionary<int, string> _timeZoneMappingTable; // mapping from id in the list to key of TimeZoneInfoDictionary
        private readonly DateAndTimeMenuController _menuCtrl;
        private TCheckBox _daylightSavingCheckBox;
        private Panel _timeZonePanel;
        /// <summary>
        /// List index of the zone selected at activation; HandleUpdates compares it with the
        /// current selection to decide whether the zone must be written.
        /// </summary>
        private int _selectZoneId;

        public DateTimeControl()
        {
            InitializeComponent();

            // Initialize Sub Control
            _calendarCtrl = new CalendarControl()
            {
                Dock = DockStyle.Fill,
            };

            AddControl(_calendarCtrl);

            _timeZonePanel = new Panel()
            {
                Dock = DockStyle.Fill,
            };

            AddControl(_timeZonePanel);

            _menuCtrl = new DateAndTimeMenuController(this)
                                            {
                                                Dock = DockStyle.Fill
                                            };
            AddMenu(_menuCtrl);

            DefaultMessage = "DefaultDialogEnterESCMessage";
            HasNumericEntry = true;

            // Zone tables are built once here, so the list reflects the system zones present when
            // the control was constructed.
            GatherTimeZone();
        }

    	#region IDataView
        public void BindView()
        {
        }

        public void UnBindView()
        {
        }

        #endregion IDataView

        #region Hanlde Event

        internal DateTimeEditorMode ModeType
        {
            get { return _modeType; }
            // Switching back to the calendar refreshes its message with the zone currently
            // highlighted in the list, even if the zone has not been applied yet.
            set
            {
                _modeType = value;

                if (_modeType == DateTimeEditorMode.TimeZone)
                {
                    _timeZonePanel.Visible = true;
                    _calendarCtrl.Visible = false;
                }
                else
                {
                    _timeZonePanel.Visible = false;
                    _calendarCtrl.Visible = true;

                    // SelectedIndex can be used as the id because GatherTimeZone gives each zone
                    // the same number as its position in _timeZoneList.
                    var zone = GetTimeZoneWithAssociatedId(TouchListCtrl.SelectedIndex);
                    if (zone != null)
                        _calendarCtrl.Message = zone.DisplayName;
                }

            }
        }
        #endregion Hanlde Event

        #region Control Initialization

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DateTimeControl));
            this._daylightSavingCheckBox = new EvreRex.TransparentControls.TCheckBox();
            this.SuspendLayout();
            // 
            // _daylightSavingCheckBox
            // 
            this._daylightSavingCheckBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._daylightSavingCheckBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this._daylightSavingCheckBox.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this._daylightSavingCheckBox.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this._daylightSavingCheckBox.ImageResxChecked = "ZENDARO.Gui.Resources.checked.png";
            this._daylightSavingCheckBox.ImageResxCheckedFocused = "ZENDARO.Gui.Resources.checked.png";
            this._daylightSavingCheckBox.ImageResxUncheckedDisabled = "ZENDARO.Gui.Resources.unchecked.png";
            this._daylightSavingCheckBox.ImageResxUnchecked = "ZENDARO.Gui.Resources.unchecked.png";
            this._daylightSavingCheckBox.ImageResxUncheckedFocused = "ZENDARO.Gui.Resources.unchecked.png";
            this._daylightSavingCheckBox.Location = new System.Drawing.Point(0, 329);
            this._daylightSavingCheckBox.Name = "_daylightSavingCheckBox";
            this._daylightSavingCheckBox.Size = new System.Drawing.Size(644, 40);
            this._daylightSavingCheckBox.TabIndex = 0;
            this._daylightSavingCheckBox.Text = "Automatically adjust clock for daylight saving.";
            this._daylightSavingCheckBox.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
            this._daylightSavingCheckBox.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("_daylightSavingCheckBox.ImageCheckedDesignerOnly")));
            this._daylightSavingCheckBox.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("_daylightSavingCheckBox.ImageUncheckedDesignerOnly")));
            this._daylightSavingCheckBox.TextMarginLeft = 35;
            // 
            // DateTimeControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DateTimeControl";
            this.Size = new System.Drawing.Size(644, 369);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fills three collections in step from one enumeration: the third zone gets id 2, list
        /// position 2, mapping 2 to its StandardName, and a dictionary entry under that name.
        /// Dictionary.Add needs each StandardName to be distinct, or it throws ArgumentException.
        /// </summary>
        private void GatherTimeZone()
        {

            // Clearing rather than always allocating lets the method rerun without leaving stale
            // entries from an earlier pass.
            if (_timeZoneInfoDictionary != null)
                _timeZoneInfoDictionary.Clear();
            else
                _timeZoneInfoDictionary = new Dictionary<string, TimeZoneItem>();

            if (_timeZoneMappingTable != null)
                _timeZoneMappingTable.Clear();
            else
                _timeZoneMappingTable = new Dictionary<int, string>();

            if (_timeZoneList != null)
                _timeZoneList.Clear();
            else
                _timeZoneList = new List<SelectableTouchItem>();

            TimeZoneCollection timeZoneCollection = new TimeZoneCollection();
            timeZoneCollection.Initialize();
            
            int count = 0;
            foreach (TimeZoneInformation timeZone in timeZoneCollection)
            {
                SelectableTouchItem temp = new SelectableTouchItem();
                TimeZoneItem zoneInfo = new TimeZoneItem(count, timeZone);
                _timeZoneInfoDictionary.Add(timeZone.StandardName, zoneInfo);
                _timeZoneMappingTable.Add(count, timeZone.StandardName);
                temp.Text = zoneInfo.DisplayName;
                _timeZoneList.Add(temp);
                count++;
            }
        }

        #endregion Control InitializationIUpda
        #region Helper Methods
        /// <summary>
        /// The system daylight setting is changed only when it disagrees with the checkbox, e.g.
        /// automatic on and box unchecked leads to SetDaylightTime(false); when they agree nothing
        /// is written.
        /// </summary>
        internal void HandleUpdates()
        {
            // Update Daylight
            if (Time.IsAutomaticDaylightTime())
            {
                if (!_daylightSavingCheckBox.Checked)
                {
                    Time.SetDaylightTime(false);
                }
            }
            else
            {
                if (_daylightSavingCheckBox.Checked)
                {
                    Time.SetDaylightTime(true);
                }
            }

            _calendarCtrl.HandleUpdate(this);
            // The zone is rewritten only if the list selection moved since activation, so
            // confirming only a date change leaves the zone untouched.
            if (_selectZoneId != TouchListCtrl.SelectedIndex)
            {
                UpateTimeZone();
            }

            OnEscapeKeyPressed(); // escape is the only way to workout
        }

        /// <summary>
        /// Failures from Time.UpdateTimeZone are logged and swallowed, so HandleUpdates still
        /// reaches OnEscapeKeyPressed.
        /// </summary>
        private void UpateTimeZone()
        {
            try
            {
                TimeZoneItem zone = GetTimeZoneWithAssociatedId(TouchListCtrl.SelectedIndex);
                if (zone != null)
                {
                    Time.UpdateTimeZone(zone.TimeZoneInfo);
                }
            }
            catch (Exception ex)
            {
                MessageCenter.Instance.LogDebugMessage(this, ex);
            }           
        }

        /// <summary>
        /// Two lookups: list id to StandardName, then StandardName to item. An id missing from
        /// either table, such as a SelectedIndex of -1, yields null, which every caller checks.
        /// </summary>
        private TimeZoneItem GetTimeZoneWithAssociatedId(int id)
        {
            string shortName;
            TimeZoneItem zone;
            if (_timeZoneMappingTable.TryGetValue(id, out shortName) && _timeZoneInfoDictionary.TryGetValue(shortName, out zone))
            {
                return zone;
            }
            else
            {
                return null;
            }
        }
       #endregion Helper Methods

        #region Base Bimbl
        /// <summary>
        /// TouchListCtrl comes from the base class and is attached to the zone panel on every
        /// activation, so it must be removed again in OnDeactivation.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            Title = ResourceManager.Instance.GetString("DateTime");

            _calendarCtrl.InitializeDateAndTime();

            TouchListCtrl.Dock = DockStyle.Fill;
            TouchListCtrl.Parent = this;
            TouchListCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);
            // Controls.Add moves the list from this control into the panel, replacing the Parent
            // set just above.
            _timeZonePanel.Controls.Add(TouchListCtrl);
            _timeZonePanel.Controls.Add(_daylightSavingCheckBox);
            // The checkbox starts each activation with the system's current automatic-daylight
            // state, discarding any unsaved earlier toggle.
            if (Time.IsAutomaticDaylightTime())
            {
                _daylightSavingCheckBox.Checked = true;
            }
            else
            {
                _daylightSavingCheckBox.Checked = false;
            }

            TouchListCtrl.ItemList = _timeZoneList;
            TouchListCtrl.OnActivation();

            TimeZoneInformation currentTimeZone = new TimeZoneInformation();
            DateTimeHelper.GetTimeZoneInformation(ref currentTimeZone);
            // If the current zone's StandardName is not in the table, the selection, _selectZoneId
            // and the calendar message keep their previous values.
            if (_timeZoneInfoDictionary.ContainsKey(currentTimeZone.StandardName))
            {
                var curEntry = _timeZoneInfoDictionary[currentTimeZone.StandardName];
                TouchListCtrl.SelectedIndex = curEntry.Id;
                _selectZoneId = curEntry.Id;
                _calendarCtrl.Message = curEntry.DisplayName;
            }

            // Set Menu
            _menuCtrl.SelectionTypeButton = 0;
        }

        /// <summary>
        /// Detaching both shared controls undoes OnActivation, so the next activation can add them
        /// to the panel again.
        /// </summary>
        internal override void OnDeactivation()
        {
            TouchListCtrl.Visible = true;
            TouchListCtrl.OnDeactivation();

            _timeZonePanel.Controls.Remove(TouchListCtrl);
            _timeZonePanel.Controls.Remove(_daylightSavingCheckBox);

            base.OnDeactivation();
        }

        /// <summary>
        /// In zone mode Up/F5 call HandleKeyTwiddle(false) and Down/F4 call HandleKeyTwiddle(true).
        /// In calendar mode those keys and any other key leave e.Handled unset, so they are left to
        /// other handling.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            bool handled = true;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                    case Keys.F5:
                        if (_modeType == DateTimeEditorMode.TimeZone)
                            TouchListCtrl.HandleKeyTwiddle(false);
                        else
                            handled = false;
                        break;

                    case Keys.Down:
                    case Keys.F4:
                        if (_modeType == DateTimeEditorMode.TimeZone)
                            TouchListCtrl.HandleKeyTwiddle(true);
                        else
                            handled = false;
                        break;

                    case Keys.Enter:
                        HandleUpdates();
                        break;

                    case Keys.Escape:
                        OnEscapeKeyPressed();
                        break;

                    default:
                        handled = false;
                        break;
                }

                if (handled)
                {
                    e.Handled = true;
                }
            }
        }

        #endregion Base Control

    }
}
