/*
 * Shows an in-line sensor's settings (modulation, duty cycle, video bandwidth, CCDF threshold) as
 * rows in a touch list on the left, with a help text panel or a choice list on the right. The
 * private SettingsMenuType property works as a small state machine. In Edit mode it refreshes the
 * rows from the sensor view and shows the help text. In Modulation or VideoBW mode it shows a
 * choice list and disables the left panel. Double-clicks and the Enter key all lead to
 * HandleItemSelected, which opens a choice list, opens the parameter entry box bound to a sensor
 * view property, or leaves the dialog. OnActivation attaches the event handlers and OnDeactivation
 * removes them, so the two calls are expected to alternate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.PowerMeter.View;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common;
using System.Drawing;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Common.Utilities;
using ZENDARO.Gui.Common.Forms.Dialogs;

namespace ZENDARO.Gui.PowerMeter.SensorSettings
{
    /// <summary>
    /// The right panel stacks the help InfoPanel and the choice list. SettingsMenuType decides
    /// which of the two is visible, so only one shows at a time.
    /// </summary>
    public class SensorSettingsSetup : DialogBaseControl
    {
        /// <summary>
        /// Raised as the last step of OnDeactivation, with null event args.
        /// </summary>
        public event EventHandler DeactivatedEvent;
        private readonly Panel _rightPanel;
        private readonly Panel _leftPanel;
        private List<SelectableTouchItem> _itemList;
        private readonly InfoPanel _msgCtrl;
        /// <summary>
        /// Kept between activations; UpdateInformationList clears it and fills it again rather than
        /// allocating a new list.
        /// </summary>
        private List<string> _infoList;
        /// <summary>
        /// Makes key handling in DialogBaseControlKeyDown run one key at a time.
        /// </summary>
        private readonly object _lockObj = new Object();
        private readonly SensorSettingsMenuController _menuCtrl;
        private readonly SelectionListControl _selectableTouchList;
        private IInLineSensorView _sensorView;
        /// <summary>
        /// Starts true so that the first OnActivation creates the shared menus. Later activations
        /// only update them.
        /// </summary>
        private bool _requiredSharedMenus;
        /// <summary>
        /// Backing field for SettingsMenuType. GatherSelectionListType reads this field directly,
        /// so it must already hold the new mode when that method runs; the setter assigns it first.
        /// </summary>
        private SensorSettingMenuType _menuType;


        public SensorSettingsSetup()
        {
            InitializeComponent();

            SuspendLayout();

            Title = ResourceManager.Instance.GetString("SensorSettings");

            _rightPanel = new Panel();
            _leftPanel = new Panel();
            // The right panel takes half of AppControlPanel's width minus 20. For example, if
            // AppControlPanel is 740 wide, the right panel is 350 wide, and the Fill-docked left
            // panel gets the rest.
            _rightPanel.Size = new Size(AppControlPanel.Width/2 - 20,AppControlPanel.Height);
            _rightPanel.Dock = DockStyle.Right;
            _rightPanel.BackColor = Color.White;
            _leftPanel.Dock = DockStyle.Fill;
            _leftPanel.BackColor = Color.YellowGreen;

            AddControl(_rightPanel);
            AddControl(_leftPanel);

            // Kept hidden until a Modulation or VideoBW mode makes it visible.
            _selectableTouchList = new SelectionListControl
                                       {
                                           Dock = DockStyle.Fill,
                                           Visible = false
                                       };
            _menuCtrl = new SensorSettingsMenuController(this)
                            {
                                Dock = DockStyle.Fill
                            };
            
            AddMenu(_menuCtrl);

            DefaultMessage = "DialogMsgDTFAid";
            _msgCtrl = new InfoPanel
            {
                Dock = DockStyle.Fill
            };

            _rightPanel.Controls.Add(_msgCtrl);
            // Both controls fill the same panel. Only their Visible flags, set in
            // SettingsMenuType, decide which one the user sees.
            _rightPanel.Controls.Add(_selectableTouchList);

            ResumeLayout();
            // Set after layout so that the first activation builds the shared menus exactly once.
            _requiredSharedMenus = true;
        }


        /// <summary>
        /// TouchListCtrl is put into the left panel on every activation and taken out again in
        /// OnDeactivation. The help text is filled before Edit mode is set, and the Edit setter
        /// then builds the rows and shows the default message.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            Title = ResourceManager.Instance.GetString("SensorSettings");
            TouchListCtrl.Dock = DockStyle.Fill;
            TouchListCtrl.Parent = _leftPanel;
            _leftPanel.Controls.Add(TouchListCtrl);

            TouchListCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);

            UpdateInformationList();

            // Going through the setter, rather than the field, rebuilds the rows from the sensor
            // view, shows the help panel and enables the left panel.
            SettingsMenuType = SensorSettingMenuType.Edit;
            // Row 4, the continue row, is highlighted by default, once the rows are filled.
            TouchListCtrl.SelectedIndex = 4;

            _menuCtrl.SyncContext = SyncContext;
            _menuCtrl.ParameterEntryBox = ParameterEntryBox;
            _menuCtrl.AppManager = AppMngr;
            _menuCtrl.DialogHandler = DialogMngr;

            // Shared menus are created only on the first activation; UpdateSharedMenus below still
            // runs every time.
            if(_requiredSharedMenus)
            {
                _menuCtrl.CreateSharedMenus();

                _requiredSharedMenus = false;
            }
            
            _menuCtrl.UpdateSharedMenus();
            _menuCtrl.ActiveMenuKeyName = "SensorSettingsMenu";

            // These handlers are removed in OnDeactivation. Activating twice without deactivating
            // in between would attach them twice, so each event would run its handler twice.
            ParameterEntryBox.Deactivate += ParameterEntryBoxDeactivate;
            TouchListCtrl.RowItemDoubleClickedEvent += TouchListCtrlRowItemDoubleClickedEvent;
            _selectableTouchList.SelectableListDoubleClickedEvent += SelectableTouchListSelectableListDoubleClickedEvent;

            TouchListCtrl.OnActivation();
            _selectableTouchList.OnActivation();
        }


        /// <summary>
        /// Undoes OnActivation: it detaches the same three handlers and takes TouchListCtrl back
        /// out of the left panel.
        /// </summary>
        internal override void OnDeactivation()
        {
            base.OnDeactivation();
            ParameterEntryBox.Deactivate -= ParameterEntryBoxDeactivate;
            _menuCtrl.DeActivateParameterEntryBox();

            TouchListCtrl.RowItemDoubleClickedEvent -= TouchListCtrlRowItemDoubleClickedEvent;
            _selectableTouchList.SelectableListDoubleClickedEvent -= SelectableTouchListSelectableListDoubleClickedEvent;

            TouchListCtrl.OnDeactivation();
            _selectableTouchList.OnDeactivation();

            // Removed here so that the next OnActivation can add it to the left panel again.
            _leftPanel.Controls.Remove(TouchListCtrl);
            // Listeners are notified only after every handler has been detached.
            OnDeactivatedEvent(null);
        }


        /// <summary>
        /// In Edit mode, Escape leaves the dialog. In a choice mode, Escape returns to Edit without
        /// writing anything to the sensor. F5 acts like Up and F4 like Down, moving either the rows
        /// or the choice list depending on the mode. Keys not listed are left unhandled.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            var handled = true;

            lock (_lockObj)
            {

                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        if(SettingsMenuType == SensorSettingMenuType.Edit)
                        {
                            OnEscapeKeyPressed();
                        }
                        else
                        {
                            // Returns to Edit without writing the highlighted choice, so the
                            // sensor value stays as it was.
                            SettingsMenuType = SensorSettingMenuType.Edit;
                        }
                        break;

                    case Keys.F5:
                    case Keys.Up:
                        if (SettingsMenuType == SensorSettingMenuType.Edit)
                        {
                            if (_leftPanel.Enabled)
                                TouchListCtrl.HandleKeyTwiddle(false);
                        }
                        else
                        {
                            _selectableTouchList.HandleKeyTwiddle(false);
                        }
                        break;

                    case Keys.F4:
                    case Keys.Down:
                        if (SettingsMenuType == SensorSettingMenuType.Edit)
                        {
                            if (_leftPanel.Enabled)
                                TouchListCtrl.HandleKeyTwiddle(true);
                        }
                        else
                        {
                            _selectableTouchList.HandleKeyTwiddle(true);
                        }
                        break;
                    case Keys.Enter:
                        HandleUpdates();
                        break;

                    default:
                        handled = false;
                        break;

                }

                // Marks the key as consumed only for the keys matched above.
                if (handled)
                {
                    e.Handled = true;
                }
            }
        }

        public IInLineSensorView InLineSensorView
        {
            get
            {
                return _sensorView;
            }
            set
            {
                _sensorView = value;
            }

        }


        /// <summary>
        /// Every assignment reruns its branch, even if the value is unchanged; for example, setting
        /// Edit again rebuilds the rows and moves the highlight back to row 4. Modulation or
        /// VideoBW read _sensorView directly, so a view must be set before choosing them.
        /// </summary>
        private SensorSettingMenuType SettingsMenuType
        {
            get { return _menuType; }
            set
            {
                _menuType = value;

                switch(_menuType)
                {
                    case SensorSettingMenuType.Edit:
                        DefaultMessage = "DialogMsgDTFAid";
                        _msgCtrl.Visible = true;
                        _selectableTouchList.Visible = false;
                        UpdateSensorSetting();
                        EnabledLeftPanel(true);
                        break;

                    case SensorSettingMenuType.Modulation:
                        DefaultMessage = "DialogMsgModulationType";
                        _msgCtrl.Visible = false;
                        _selectableTouchList.Visible = true;
                        GatherSelectionListType();
                        EnabledLeftPanel(false);
                        // The current GUI enum value is cast to int and used as a list index. This
                        // works only while the enum order matches ModulationTypeString, which
                        // filled the list.
                        _selectableTouchList.SelectedIndex = (int)PowerMeterUtilities.PresenterModulationTypeToGui(_sensorView.ModulationType);
                        break;

                    case SensorSettingMenuType.VideoBW:
                        DefaultMessage = "DialogMsgVideoBWType";
                        _msgCtrl.Visible = false;
                        _selectableTouchList.Visible = true;
                        GatherSelectionListType();
                        EnabledLeftPanel(false);
                        // The same index rule applies here, with VideoBWTypeString and the
                        // VideoBWType enum.
                        _selectableTouchList.SelectedIndex = (int)PowerMeterUtilities.PresenterVBWTypeToGui(_sensorView.VBW);
                        break;
                }

                ShowDefaultMessage();

                // The menu controller is told last, so its menu follows the mode that was just
                // applied.
                _menuCtrl.MenuType = value;
            }
        }

        /// <summary>
        /// Copying the handler to a local first means a listener that unsubscribes between the null
        /// check and the call cannot cause a null call.
        /// </summary>
        public void OnDeactivatedEvent(EventArgs e)
        {
            var handler = DeactivatedEvent;
            if (handler != null) handler(this, e);
        }

        #region Event Handlers

        private void TouchListCtrlRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            HandleItemSelected();
        }

        /// <summary>
        /// Closing the entry box returns to Edit, which re-reads the sensor view so the edited
        /// value shows in its row. Passing false undoes the true passed in HandleParameterSelected.
        /// </summary>
        private void ParameterEntryBoxDeactivate(object sender, EventArgs e)
        {
            SettingsMenuType = SensorSettingMenuType.Edit;
            _menuCtrl.DeactiveEditdMenuButton(false);
        }

        /// <summary>
        /// e.Arg1 is a list index. It is cast to the GUI enum and converted to the presenter value
        /// written to the view. Other modes write nothing, and every path ends back in Edit.
        /// </summary>
        private void SelectableTouchListSelectableListDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            switch(SettingsMenuType)
            {
                case SensorSettingMenuType.Modulation:
                    _sensorView.ModulationType = PowerMeterUtilities.GuiModulationTypeToPresenter((PowerMeterMenuEnum.ModulationType)e.Arg1);
                    break;

                case SensorSettingMenuType.VideoBW:
                    _sensorView.VBW = PowerMeterUtilities.GuiVBWTypeToPresenter((PowerMeterMenuEnum.VideoBWType)e.Arg1);
                    break;
                default:
                    break;
            }

            SettingsMenuType = SensorSettingMenuType.Edit;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Enter is ignored while the entry box is visible, so the box keeps Enter for itself.
        /// </summary>
        internal void HandleUpdates()
        {
            if (!ParameterEntryBox.Visible)
            {
                HandleItemSelected();
            }
        }

        private void EnabledLeftPanel(bool enable)
        {
            _leftPanel.Enabled = enable;
        }

        /// <summary>
        /// Rows 0–3 are settings and row 4 is continue. For example, index 4 calls
        /// OnEscapeKeyPressed, the same as Escape in Edit. Index 5 passes the range check but
        /// reaches the default case of HandleParameterSelected and does nothing. In a choice mode,
        /// Enter acts like a double-click on the highlighted choice.
        /// </summary>
        private void HandleItemSelected()
        {
            if (SettingsMenuType == SensorSettingMenuType.Edit)
            {
                if (TouchListCtrl.SelectedIndex > 5 || TouchListCtrl.SelectedIndex < 0)
                    return;

                if (TouchListCtrl.SelectedIndex == 4)
                {
                    OnEscapeKeyPressed();
                }
                else
                {
                    HandleParameterSelected();
                }
            }
            else
            {
                SelectableTouchListSelectableListDoubleClickedEvent(this, new OneParamEventArg<int>(_selectableTouchList.SelectedIndex));
            }
        }

        /// <summary>
        /// Rows 0 and 2 switch to a choice mode and leave updateBinding null, so no entry box
        /// opens. Rows 1 and 3 bind the entry box's DataValue to the matching sensor view property,
        /// with a terminator for the unit (Percent or AbsolutePowerUnit).
        /// </summary>
        private void HandleParameterSelected()
        {
            Binding updateBinding = null;
            string parameterToUpdate = " ";
            var terminatorType = TerminatorType.NONE;
            var isKnownRow = true;

            switch (TouchListCtrl.SelectedIndex)
            {
                case 0:
                    SettingsMenuType = SensorSettingMenuType.Modulation;
                    break;

                case 1:
                    updateBinding = new Binding("DataValue", _sensorView, "DutyCycle");
                    terminatorType = TerminatorType.Percent;
                    parameterToUpdate = ResourceManager.Instance.GetString("DutyCycle");
                    break;

                case 2:
                    SettingsMenuType = SensorSettingMenuType.VideoBW;
                    break;

                case 3:
                    updateBinding = new Binding("DataValue", _sensorView, "CCDFThreshold");
                    terminatorType = TerminatorType.AbsolutePowerUnit;
                    parameterToUpdate = ResourceManager.Instance.GetString("CCDFThreshold");
                    break;

                default:
                    isKnownRow = false;
                    break;
            }

            if (isKnownRow && updateBinding != null)
            {
                _menuCtrl.DeactiveEditdMenuButton(true);
                _menuCtrl.ActivateParameterEntryBox(parameterToUpdate, updateBinding, terminatorType);
            }
        }

        /// <summary>
        /// The blank strings place a blank line between the paragraphs of the help panel.
        /// </summary>
        private void UpdateInformationList()
        {
            if (_infoList == null)
            {
                _infoList = new List<string>();
            }
            else
            {
                _infoList.Clear();
            }
            _infoList.Add("Modulation is used to provide a correction factor to refine the Crest Factor and Peak Envelope Power (PEP) measurements.");
            _infoList.Add(" ");
            _infoList.Add("Duty Cycle is used in calculating the Burst Average Manual measurements.");
            _infoList.Add(" ");
            _infoList.Add("Video BW is used for the following measurements: Peak Envelope Power, Crest Factor, CCDF, and Burst Average Power (Auto Mode).");
            _infoList.Add(" ");
            _infoList.Add("CCDF Threshold is used to set the CCDF Threshold power for the Complementary Cumulative Distribution Function (CCDF).");

            _msgCtrl.Message = _infoList;
            _msgCtrl.UpdateMessage();
        }


        /// <summary>
        /// Leaves the choice list unchanged when no sensor view is set. Otherwise it fills the list
        /// for the current _menuType and sets a header from resources.
        /// </summary>
        private void GatherSelectionListType()
        {
            if (InLineSensorView == null)
            {
                return;
            }

            switch (_menuType)
            {
                case SensorSettingMenuType.Modulation:
                    _selectableTouchList.PopulateList(0, PowerMeterMenuEnum.ModulationTypeString.ToList());
                    _selectableTouchList.Header = ResourceManager.Instance.GetString("ModulationType");
                    break;

                case SensorSettingMenuType.VideoBW:
                    _selectableTouchList.PopulateList(0, PowerMeterMenuEnum.VideoBWTypeString.ToList());
                    _selectableTouchList.Header = ResourceManager.Instance.GetString("VideoBW");
                    break;
                
                default:
                    break;
            }
        }


        /// <summary>
        /// The list is always cleared first, so with no sensor view the touch list gets zero rows.
        /// Otherwise each row reads like "Modulation = &lt;value&gt;", and the order of rows sets
        /// the indices that HandleParameterSelected switches on.
        /// </summary>
        private void GatherItemListInfo()
        {
            if (_itemList == null)
            {
                _itemList = new List<SelectableTouchItem>();
            }
            else
            {
                _itemList.Clear();
            }

            if (InLineSensorView == null)
            {
                return;
            }

            // The five rows must match the continue row at index 4 and the index checks in
            // HandleItemSelected.
            for (int i = 0; i < 5; i++)
            {
                var temp = new SelectableTouchItem();

                switch (i)
                {
                    case 0:
                        temp.Text = ResourceManager.Instance.GetString("Modulation") + " = " + PowerMeterUtilities.PresenterModulationTypeToGuiString(_sensorView.ModulationType);
                        break;

                    case 1:
                        temp.Text = ResourceManager.Instance.GetString("DutyCycle") + " = " + _sensorView.DutyCycle.ToPresentationFormat();
                        break;

                    case 2:
                        temp.Text = ResourceManager.Instance.GetString("VideoBW") + " = " + PowerMeterUtilities.PresenterVBWTypeToGuiString(_sensorView.VBW);
                        break;
                        
                    case 3:
                        temp.Text = ResourceManager.Instance.GetString("CCDFThreshold") + " = " + _sensorView.CCDFThreshold.ToPresentationFormat();
                        break;

                    case 4:
                        temp.Text = ResourceManager.Instance.GetString("DTFAidCont");
                        break;

                }

                _itemList.Add(temp);
            }
        }


        private void UpdateSensorSetting()
        {
            GatherItemListInfo();
            TouchListCtrl.ItemList = _itemList;
            // The highlight moves to the continue row on every refresh, including after a value
            // has been edited.
            TouchListCtrl.SelectedIndex = 4;
        }
        #endregion

        /// <summary>
        /// Sets the control's base size to 740 by 465 and its name; layout is suspended while these
        /// are applied.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "SensorSettingsSetup";
            Size = new Size(740, 465);
            ResumeLayout(false);
        }
    }
}
