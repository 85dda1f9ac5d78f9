/*
 * Builds the power meter application's collapsible menus for the current application mode, routes
 * hard and numeric keys to menu panels or dialogs, and keeps the in-line sensor bindings in step
 * with the connected sensor type. The constructor fills a creation map, and InitializedMenusView
 * runs that map's entries for Main_Gui.AppMode between BeginInitMenu and EndInitMenu. BindButtons
 * captures the active view, runs UpdateSensorActivity, and subscribes to the view's events.
 * UpdateSensorActivity then either binds the in-line handlers and submenus or unbinds them, and
 * swaps the active panel between its plain and in-line variants. UnBindButtons reverses the
 * subscriptions, disposes the sensor dialog and removes the menus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.PowerMeter.BindingItem;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter.Menus
{
    public class PowerMeterMenuController : BaseMenuController
    {
        #region Private variable

        //Collapsible menu handler
        private FrequencyMenu _submenuFrequency;
        /// <summary>
        /// Each submenu is created on first use by its Create method and reused afterwards, because
        /// every Create method only constructs it when the field is still null.
        /// </summary>
        private AmplitudeMenu _submenuAmplitude;
        private CalibrationMenu _submenuCalibration;
        private SweepMenu _submenuSweep;
        private LimitMenu _submenuLimit;
        private DisplaySetupMenu _submenuDisplayType;
        private CollapsiblePanel _menuFwdSelection;
        private FwdDisplaySelectionMenu _submenuFwdSelection;
        private CollapsiblePanel _menuRevSelection;
        private RevDisplaySelectionMenu _submenuRevSelection;
        /// <summary>
        /// The in-line scale, relative and limit menus are only created by the MenuHiPm creation
        /// entries, so in MenuPm mode they stay null and InLineUnbinding guards them with
        /// ContainsMenu.
        /// </summary>
        private InLineScaleMenu _submenuInLineSensorScale;
        private InLineRelativeMenu _submenuInLineSensorRelative;
        private InLineLimitMenu _submenuInLineSensorLimit;
        private InLineCalibrationMenu _submenuInLineCalibration;

        //Refernece to current view
        private IPowerMeterView _currentView;
        /// <summary>
        /// A null handler means "not bound". InLineBinding creates a handler only when it is null,
        /// and InLineUnbinding disposes it and resets it to null.
        /// </summary>
        private InLineFwdBindingHandler _fwdBindingHandler;
        private InLineReverseBindingHandler _revBindngHandler;

        /// <summary>
        /// Created on the first ActivateSensorSetupDialog call and reused, then disposed and
        /// cleared in UnBindButtons.
        /// </summary>
        private SensorSettings.SensorSettingsSetup _sensorSettingDialog;
        //Summary table
        private SummaryTable.SummaryWindow _summaryTable;

        //Active flag
        private bool _isInLineSensorActive;

        private IInLineSensorView _inLineSensorView;
        /// <summary>
        /// Maps an application menu mode to its creation actions, keyed by position index 0 and up.
        /// InitializedMenusView invokes the actions for the current mode.
        /// </summary>
        private Dictionary<ApplicationMenus, Dictionary<int, Action>> _menusCreationMap;

        #endregion

        #region Events

        /// <summary>
        /// Raised with null args when the view's RelativeMode property changes, or when the in-line
        /// sensor's forward or reverse relative mode changes.
        /// </summary>
        public event EventHandler RelativeModeChangedEvent;
        /// <summary>
        /// Raised only when IsInLineSensorActive actually flips, not on every sensor update.
        /// </summary>
        public event EventHandler SensorActivityChangedEvent;

        #endregion

        #region Constructor

        public PowerMeterMenuController()
            : base()
        {
            // The map must exist before InitializedMenusView looks up the current mode in it.
            PopulateMenuCreationMap();

            // The field already defaults to false, so the setter sees no change here and
            // SensorActivityChangedEvent is not raised during construction.
            IsInLineSensorActive = false;

            // The frequency panel is the initial active panel.
            ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_FREQ.ToString();
        }

        /// <summary>
        /// This method is called to create the menu creation map
        /// </summary>
        private void PopulateMenuCreationMap()
        {
            // Repeated calls keep the existing map instead of adding duplicate keys, which
            // Dictionary.Add would reject.
            if (_menusCreationMap != null) return;   //This was already created

            //Create map: Create the application menus dictionaries
            _menusCreationMap = new Dictionary<ApplicationMenus, Dictionary<int, Action>>
            {
                { ApplicationMenus.MenuHiPm, new Dictionary<int, Action>() },
                { ApplicationMenus.MenuPm, new Dictionary<int, Action>() },
            };

            // Add the apps by names and idx
            _menusCreationMap[ApplicationMenus.MenuHiPm].Add(0, CreateFrequencyMenu);
            // Frequency, sweep and index 0 are shared by both modes. The MenuHiPm entries at
            // indexes 1, 2 and 4 call the plain creator and then add in-line panels.
            _menusCreationMap[ApplicationMenus.MenuPm].Add(0, CreateFrequencyMenu);

            _menusCreationMap[ApplicationMenus.MenuHiPm].Add(1, CreateHiPmAmplitudeMenu);
            _menusCreationMap[ApplicationMenus.MenuPm].Add(1, CreateAmplitudeMenu);

            _menusCreationMap[ApplicationMenus.MenuHiPm].Add(2, CreateHiPmCalibration);
            _menusCreationMap[ApplicationMenus.MenuPm].Add(2, CreateCalibration);

            _menusCreationMap[ApplicationMenus.MenuHiPm].Add(3, CreateSweepMenu);
            _menusCreationMap[ApplicationMenus.MenuPm].Add(3, CreateSweepMenu);

            _menusCreationMap[ApplicationMenus.MenuHiPm].Add(4, CreateHiPmLimitMenu);
            _menusCreationMap[ApplicationMenus.MenuPm].Add(4, CreateLimitMenu);

            // Only MenuHiPm gets index 5, so the display type and forward/reverse selection menus
            // exist only in that mode. InLineBinding depends on them, and it runs only in
            // MenuHiPm.
            _menusCreationMap[ApplicationMenus.MenuHiPm].Add(5, CreateDisplayTypeMenu);
        }

        #endregion

        #region Public Attributes

        /// <summary>
        /// These accessors read the submenu fields directly. They need InitializedMenusView (or
        /// CreateMenus, for the sweep menu) to have created the matching submenu first, or the
        /// field is still null.
        /// </summary>
        public IButton CalFactorFrequency { get { return _submenuFrequency.CalFactorFrequencyButton; } }
        public IButton OffsetButton { get { return _submenuAmplitude.OffsetButton; } }
        public IButton RelativeButton { get { return _submenuAmplitude.RelativeButton; } }
        public IButton ZeroButton { get { return _submenuCalibration.ZeroButton; } }
        public IButton RunningAverageButton { get { return _submenuSweep.RunningAverageButton; } }
        public IButton MaxHoldButton { get { return _submenuSweep.MaxHoldButton; } }
        public IButton LimitStateButton { get { return _submenuLimit.LimitStateButton; } }

        public IPowerMeterView PowerMeterView
        {
            get
            {
                // Re-read on every access from the active channel, so it can differ between calls.
                // Any application type other than PowerMeter falls back to the HiAccuracyPM factory.
                switch (SystemFactory.GetInstance().ViewController.CurrentView.ChannelCollection.ActiveChannel
                    .ApplicationCollection.ActiveApplicationType)
                {
                    case CoreGuiEnum.ApplicationEnum.PowerMeter:
                        return PowerMeterFactory.GetInstance().GetActiveChannelView();

                    case CoreGuiEnum.ApplicationEnum.HiAccuracyPM:
                        return HiAccuracyPMFactory.GetInstance().GetActiveChannelView();
                }

                return HiAccuracyPMFactory.GetInstance().GetActiveChannelView();
            }
        }

        /// <summary>
        /// The private setter raises SensorActivityChangedEvent only on a real transition. For
        /// example, setting true when it is already true raises nothing.
        /// </summary>
        public bool IsInLineSensorActive
        {
            get { return _isInLineSensorActive; }

            private set
            {
                if (_isInLineSensorActive != value)
                {
                    _isInLineSensorActive = value;
                    OnSensorActivityChangedEvent(null);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Selects the alternative key layout in HandleMenuKeysRequest, based on the configured
        /// instrument.
        /// </summary>
        private bool IsKittyHawk()
        {
            return SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk;
        }

        /// <summary>
        /// Unbinding first means repeated calls never subscribe the relative-mode handlers twice.
        /// It also disposes the old binding handlers before new ones are made.
        /// </summary>
        private void InLineBinding()
        {
            InLineUnbinding();

            _inLineSensorView = PowerMeterView.InLineSensor;

            // The forward handler ties the display type menu's forward button and the forward
            // selection items to the sensor's ForwardDisplayMode. It does this through a WinForms
            // Binding on SelectedValue.
            if (_fwdBindingHandler == null)
            {
                var dispButton = _submenuDisplayType.FwdDispButton;
                var displaySetupButton = _submenuFwdSelection.MenuItems;
                var binding = new Binding("SelectedValue", _currentView.InLineSensor, "ForwardDisplayMode");
                _fwdBindingHandler = new InLineFwdBindingHandler(SyncContext, dispButton, displaySetupButton)
                    { DataBinding = binding };
            }

            // The reverse handler mirrors the forward one, binding the reverse button and reverse
            // selection items to ReverseDisplayMode.
            if (_revBindngHandler == null)
            {
                var dispButton = _submenuDisplayType.RevDispButton;
                var displaySetupButton = _submenuRevSelection.MenuItems;
                var binding = new Binding("SelectedValue", _currentView.InLineSensor, "ReverseDisplayMode");
                _revBindngHandler = new InLineReverseBindingHandler(SyncContext, dispButton, displaySetupButton)
                    { DataBinding = binding };
            }

            // Each in-line submenu gets the view before its own InLineBinding runs, so it binds
            // against this view.
            _submenuInLineSensorScale.PowerMeterView = PowerMeterView;
            _submenuInLineSensorRelative.PowerMeterView = PowerMeterView;
            _submenuInLineSensorLimit.PowerMeterView = PowerMeterView;

            _submenuInLineSensorScale.InLineBinding();
            _submenuInLineSensorRelative.InLineBinding();
            _submenuInLineSensorLimit.InLineBinding();

            // Forward and reverse relative changes both go to one handler, which raises
            // RelativeModeChangedEvent.
            _inLineSensorView.ForwardRelativeModeChanged += InLineSensorViewRelativeModeChanged;
            _inLineSensorView.ReverseRelativeModeChanged += InLineSensorViewRelativeModeChanged;
        }

        [CrossThreadMethod]
        private void PowerMeterViewSensorConnectedEvent(object sender, OneParamEventArg<SensorType> e)
        {
            // Every connect notification re-evaluates the sensor type and rebinds or unbinds as
            // needed.
            UpdateSensorActivity();
        }

        [CrossThreadMethod]
        private void InLineSensorViewRelativeModeChanged(object sender, EventArgs e)
        {
            OnRelativeModeChangedEvent(null);
        }

        /// <summary>
        /// Each step checks its state first, so a second call finds nothing to undo. In MenuPm mode
        /// ContainsMenu skips the in-line submenus that were never composed.
        /// </summary>
        private void InLineUnbinding()
        {
            if (_inLineSensorView != null)
            {
                _inLineSensorView.ForwardRelativeModeChanged -= InLineSensorViewRelativeModeChanged;
                _inLineSensorView.ReverseRelativeModeChanged -= InLineSensorViewRelativeModeChanged;
                _inLineSensorView = null;
            }

            if (_fwdBindingHandler != null)
            {
                _fwdBindingHandler.Dispose();
                _fwdBindingHandler = null;
            }

            if (_revBindngHandler != null)
            {
                _revBindngHandler.Dispose();
                _revBindngHandler = null;
            }

            if (ContainsMenu(_submenuInLineSensorScale))
                _submenuInLineSensorScale.InLineUnBinding();
            if (ContainsMenu(_submenuInLineSensorRelative))
                _submenuInLineSensorRelative.InLineUnBinding();
            if (ContainsMenu(_submenuInLineSensorLimit))
                _submenuInLineSensorLimit.InLineUnBinding();
        }

        /// <summary>
        /// The handler is copied to a local, so an unsubscribe between the null check and the call
        /// cannot leave a null delegate to invoke.
        /// </summary>
        public void OnRelativeModeChangedEvent(EventArgs e)
        {
            EventHandler handler = RelativeModeChangedEvent;
            if (handler != null)
                handler(this, e);
        }

        public void OnSensorActivityChangedEvent(EventArgs e)
        {
            EventHandler handler = SensorActivityChangedEvent;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// The in-line sensor can only be active in MenuHiPm mode. In any other mode the flag is
        /// forced to false.
        /// </summary>
        private void UpdateSensorActivity()
        {
            if (Main_Gui.AppMode == ApplicationMenus.MenuHiPm)
            {
                IsInLineSensorActive = (PowerMeterView.CurrentSensorType == SensorType.InLineSensor);
            }
            else
            {
                IsInLineSensorActive = false;
            }

            if (!IsInLineSensorActive)
            {
                // HARDKEY_1 is rejected while no in-line sensor is active, so a primary selection
                // left on item 0 is moved to item 1.
                if (primaryMenu.SelectedItem == 0)
                    primaryMenu.SelectedItem = 1;

                // Moves the active panel from an in-line variant back to its plain one.
                // InLineScaleMenu becomes MENU_AMPLITUDE and InLineLimitMenu becomes MENU_LIMIT.
                if (ActiveMenuKeyName.Equals(PowerMeterMenuEnum.MenuPanels.InLineScaleMenu.ToString()))
                    ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_AMPLITUDE.ToString();
                else if (ActiveMenuKeyName.Equals(PowerMeterMenuEnum.MenuPanels.InLineLimitMenu.ToString()))
                    ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_LIMIT.ToString();

                // Unbinding runs after the panel switch, so the in-line handlers and event
                // subscriptions are released when the sensor goes away.
                InLineUnbinding();
            }
            else
            {
                // Binding runs before the panel switch. For example, a user on MENU_AMPLITUDE when
                // an in-line sensor connects lands on InLineScaleMenu with its bindings already in
                // place.
                InLineBinding();

                if (ActiveMenuKeyName.Equals(PowerMeterMenuEnum.MenuPanels.MENU_AMPLITUDE.ToString()))
                    ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.InLineScaleMenu.ToString();
                else if (ActiveMenuKeyName.Equals(PowerMeterMenuEnum.MenuPanels.MENU_LIMIT.ToString()))
                    ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.InLineLimitMenu.ToString();
            }
            // Runs on both branches so the app manager picks up any key name changed above.
            AppManager.UpdateMenuKeyName();
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Reuses one summary window across activations and gives it the view captured in
        /// BindButtons. It then makes the window the active AppCtrl dialog.
        /// </summary>
        internal void ActivateSummaryTable()
        {
            DialogHandler.SendMessage("Loading Dialog.  Please wait...");


            if (_summaryTable == null)
            {
                _summaryTable = new SummaryTable.SummaryWindow();
            }

            _summaryTable.PowerMeterView = _currentView;
            DialogHandler.AppCtrl = _summaryTable;
            // The handler subscribed here removes itself when the window is deactivated, so
            // repeated activations do not stack subscriptions.
            _summaryTable.DeactivatedEvent += SummaryTableDeactivatedEvent;
            DialogHandler.ActiveType = DialogType.AppCtrl;
        }

        private void SummaryTableDeactivatedEvent(object sender, EventArgs e)
        {
            //Remove object
            if (_summaryTable != null)
                _summaryTable.DeactivatedEvent -= SummaryTableDeactivatedEvent;
        }

        /// <summary>
        /// Passes _inLineSensorView, which is null whenever no in-line sensor is bound, so the
        /// dialog can be opened without one.
        /// </summary>
        internal void ActivateSensorSetupDialog()
        {
            DialogHandler.SendMessage("Loading Dialog.  Please wait...");


            if (_sensorSettingDialog == null)
            {
                _sensorSettingDialog = new SensorSettings.SensorSettingsSetup();
            }

            _sensorSettingDialog.InLineSensorView = _inLineSensorView;
            DialogHandler.AppCtrl = _sensorSettingDialog;
            _sensorSettingDialog.DeactivatedEvent += SensorSettingDialogDeactivatedEvent;
            DialogHandler.ActiveType = DialogType.AppCtrl;
        }


        /// <summary>
        /// This function handles the event when the power meter view property has been changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CrossThreadMethod]
        private void PowerMeterViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only RelativeMode changes are forwarded. Every other property change is ignored.
            if (e.PropertyName.Equals("RelativeMode"))
                OnRelativeModeChangedEvent(null);
        }

        /// <summary>
        /// Unsubscribes itself, pairing with the subscription made on each
        /// ActivateSensorSetupDialog call.
        /// </summary>
        private void SensorSettingDialogDeactivatedEvent(object sender, EventArgs e)
        {
            //Remove object
            if (_sensorSettingDialog != null)
                _sensorSettingDialog.DeactivatedEvent -= SensorSettingDialogDeactivatedEvent;
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// The view must be captured before UpdateSensorActivity, because InLineBinding builds its
        /// bindings on _currentView.InLineSensor.
        /// </summary>
        internal override void BindButtons()
        {
            base.BindButtons();

            _currentView = PowerMeterView;

            UpdateSensorActivity();

            ((INotifyPropertyChanged)_currentView).PropertyChanged += PowerMeterViewPropertyChanged;
            // The subscriptions come after the initial update, so that update runs directly rather
            // than through these handlers.
            _currentView.SensorConnectedEvent += PowerMeterViewSensorConnectedEvent;
        }

        /// <summary>
        /// Closes the sensor dialog only if it is the dialog currently shown, then disposes it. The
        /// summary window is kept for reuse.
        /// </summary>
        internal override void UnBindButtons()
        {
            //Close all dialog
            if (_sensorSettingDialog != null)
            {
                if ((DialogHandler.ActiveType == DialogType.AppCtrl) &&
                    (DialogHandler.AppCtrl == _sensorSettingDialog))
                    DialogHandler.CloseCurrentDialog();
                _sensorSettingDialog.Dispose();
                _sensorSettingDialog = null;
            }

            ((INotifyPropertyChanged)_currentView).PropertyChanged -= PowerMeterViewPropertyChanged;

            _currentView.SensorConnectedEvent -= PowerMeterViewSensorConnectedEvent;

            // Base unbinding runs before the menus are removed.
            base.UnBindButtons();

            //Remove all menu in pm app
            RemovedAllMenusCollection();
        }

        /// <summary>
        /// The shared Preset menu is pointed at the active view before this application's menus are
        /// built.
        /// </summary>
        protected override void InitializedMenusView()
        {
            ((PresetMenu)AppManager.GetSharedCollapsibleMenu(SystemCollapsibleMenuEnum.Preset)).View =
                PowerMeterView;

            // Get the menus dictionary for the current application menu, example: HiPwr or Pwr
            var menus = _menusCreationMap[Main_Gui.AppMode];

            // Create them in the order that was added
            BeginInitMenu();
            // AppMode must be MenuHiPm or MenuPm; any other value is not a key of the map and the
            // lookup throws KeyNotFoundException.
            foreach (var kp in menus)
                kp.Value();
            EndInitMenu();

            base.InitializedMenusView();
        }

        /// <summary>
        /// Each Create method follows the same pattern: construct the submenu once, compose it
        /// under its panel key, then give it the active view.
        /// </summary>
        private void CreateFrequencyMenu()
        {
            if (_submenuFrequency == null)
            {
                _submenuFrequency = new FrequencyMenu();
            }

            ComposeMenu(PowerMeterMenuEnum.MenuPanels.MENU_FREQ.ToString(), _submenuFrequency);

            _submenuFrequency.PowerMeterView = PowerMeterView;
        }

        private void CreateAmplitudeMenu()
        {
            if (_submenuAmplitude == null)
            {
                _submenuAmplitude = new AmplitudeMenu();
            }

            ComposeMenu(PowerMeterMenuEnum.MenuPanels.MENU_AMPLITUDE.ToString(), _submenuAmplitude);

            _submenuAmplitude.PowerMeterView = PowerMeterView;
        }

        /// <summary>
        /// Adds the in-line scale and relative submenus on top of the plain amplitude menu. Both
        /// in-line submenus are composed under the InLineScaleMenu key, and their view is only
        /// assigned later in InLineBinding.
        /// </summary>
        private void CreateHiPmAmplitudeMenu()
        {
            CreateAmplitudeMenu();

            if (_submenuInLineSensorScale == null)
            {
                _submenuInLineSensorScale = new InLineScaleMenu();
            }

            ComposeMenu(PowerMeterMenuEnum.MenuPanels.InLineScaleMenu.ToString(), _submenuInLineSensorScale);

            if (_submenuInLineSensorRelative == null)
            {
                _submenuInLineSensorRelative = new InLineRelativeMenu();
            }

            ComposeMenu(PowerMeterMenuEnum.MenuPanels.InLineScaleMenu.ToString(), _submenuInLineSensorRelative);
        }

        /// <summary>
        /// Adds the in-line limit submenu on top of the plain limit menu. Its view is assigned in
        /// InLineBinding, not here.
        /// </summary>
        private void CreateHiPmLimitMenu()
        {
            CreateLimitMenu();

            if (_submenuInLineSensorLimit == null)
            {
                _submenuInLineSensorLimit = new InLineLimitMenu();
            }

            ComposeMenu(PowerMeterMenuEnum.MenuPanels.InLineLimitMenu.ToString(), _submenuInLineSensorLimit);
        }

        private void CreateCalibration()
        {
            if (_submenuCalibration == null)
            {
                _submenuCalibration = new CalibrationMenu();
            }

            ComposeMenu(PowerMeterMenuEnum.MenuPanels.MENU_CALIBRATION.ToString(), _submenuCalibration);

            _submenuCalibration.PowerMeterView = PowerMeterView;
        }

        /// <summary>
        /// Unlike the other in-line submenus, the in-line calibration menu gets its view at
        /// creation rather than in InLineBinding.
        /// </summary>
        private void CreateHiPmCalibration()
        {
            CreateCalibration();

            if (_submenuInLineCalibration == null)
            {
                _submenuInLineCalibration = new InLineCalibrationMenu();
            }

            ComposeMenu(PowerMeterMenuEnum.MenuPanels.InLineCalibrationMenu.ToString(), _submenuInLineCalibration);

            _submenuInLineCalibration.PowerMeterView = PowerMeterView;
        }

        private void CreateSweepMenu()
        {
            if (_submenuSweep == null)
            {
                _submenuSweep = new SweepMenu();
            }

            ComposeMenu(PowerMeterMenuEnum.MenuPanels.MENU_SWEEP.ToString(), _submenuSweep);

            _submenuSweep.PowerMeterView = PowerMeterView;
        }

        private void CreateLimitMenu()
        {
            if (_submenuLimit == null)
            {
                _submenuLimit = new LimitMenu();
            }

            ComposeMenu(PowerMeterMenuEnum.MenuPanels.MENU_LIMIT.ToString(), _submenuLimit);

            _submenuLimit.PowerMeterView = PowerMeterView;
        }

        /// <summary>
        /// Composes the sensor display panel plus the forward and reverse selection panels.
        /// HasPrevMenu is set on the two selection panels so KEY_ESCAPE returns from them through
        /// LoadPrevActiveMenu.
        /// </summary>
        private void CreateDisplayTypeMenu()
        {
            if (_submenuDisplayType == null)
            {
                _submenuDisplayType = new DisplaySetupMenu();
            }

            ComposeMenu(PowerMeterMenuEnum.MenuPanels.MENU_SENSOR.ToString(), _submenuDisplayType);

            if (_submenuFwdSelection == null)
            {
                _submenuFwdSelection = new FwdDisplaySelectionMenu();
            }

            _menuFwdSelection = ComposeMenu(PowerMeterMenuEnum.MenuPanels.InLineForwardDisplayType.ToString(),
                _submenuFwdSelection);
            _menuFwdSelection.HasPrevMenu = true;

            //Rev,Delta 
            if (_submenuRevSelection == null)
            {
                _submenuRevSelection = new RevDisplaySelectionMenu();
            }

            _menuRevSelection = ComposeMenu(PowerMeterMenuEnum.MenuPanels.InLineRevDisplayType.ToString(),
                _submenuRevSelection);
            _menuRevSelection.HasPrevMenu = true;
        }

        /// <summary>
        /// In MenuPm mode only, a warning box with a single "Dismiss" button is shown on every
        /// activation. It closes itself after the auto-close delay of 5.
        /// </summary>
        internal override void OnAppActivation()
        {
            base.OnAppActivation();

            if (Main_Gui.AppMode == ApplicationMenus.MenuPm)
            {
                //Show dialog alert message
                MessageBoxHandler MBH = DialogHandler.MsgBox;
                MBH.Title = "High Power Warning!";
                MBH.Text = "Use external attenuator when power > +20 dBm (0.1W).";
                MBH.Buttons = new[] { "Dismiss" };
                MBH.AutoCloseDelay = 5;
                MBH.DefaultButton = 0;
                MBH.ShowDialog(this);
            }
        }

        /// <summary>
        /// Only the sweep menu is ensured here. All other submenus come from the creation map in
        /// InitializedMenusView.
        /// </summary>
        protected override void CreateMenus()
        {
            if (_submenuSweep == null)
            {
                _submenuSweep = new SweepMenu();
            }
        }

        /// <summary>
        /// Keys are handled only if the base controller left e.Handled false. Every recognised key
        /// sets handle to true, while unlisted keys leave the event unhandled.
        /// </summary>
        internal override void HandleMenuKeysRequest(object sender, MenuKeysEventArgs e)
        {
            base.HandleMenuKeysRequest(sender, e);

            if (!e.Handled)
            {
                int menuIdx;
                var handle = false;
                switch (e.KeyCode)
                {
                    case MenuKeysCode.HARDKEY_1:
                        handle = true;
                        // Without an active in-line sensor, the key beeps and the primary menu
                        // reverts to its previous selection.
                        if (IsInLineSensorActive)
                            ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_SENSOR.ToString();
                        else
                        {
                            DialogHandler.Beep();
                            //Reset to prev state
                            primaryMenu.SelectedItem = primaryMenu.PrevSelectedItem;
                        }
                        break;

                    case MenuKeysCode.HARDKEY_2:
                        handle = true;
                        ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_FREQ.ToString();
                        break;

                    case MenuKeysCode.HARDKEY_3:
                        handle = true;
                        // HARDKEY_3 and HARDKEY_6 choose the in-line panel variant from sensor
                        // activity. HARDKEY_4 chooses its variant from AppMode instead.
                        ActiveMenuKeyName = IsInLineSensorActive
                            ? PowerMeterMenuEnum.MenuPanels.InLineScaleMenu.ToString()
                            : PowerMeterMenuEnum.MenuPanels.MENU_AMPLITUDE.ToString();
                        break;

                    case MenuKeysCode.HARDKEY_4:
                        handle = true;
                        ActiveMenuKeyName = Main_Gui.AppMode == ApplicationMenus.MenuHiPm
                            ? PowerMeterMenuEnum.MenuPanels.InLineCalibrationMenu.ToString()
                            : PowerMeterMenuEnum.MenuPanels.MENU_CALIBRATION.ToString();
                        break;

                    case MenuKeysCode.HARDKEY_5:
                        handle = true;
                        ActiveMenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_SWEEP.ToString();
                        break;

                    case MenuKeysCode.HARDKEY_6:
                        handle = true;
                        ActiveMenuKeyName = IsInLineSensorActive
                            ? PowerMeterMenuEnum.MenuPanels.InLineLimitMenu.ToString()
                            : PowerMeterMenuEnum.MenuPanels.MENU_LIMIT.ToString();
                        break;

                    case MenuKeysCode.NUMERIC_KEY_0:
                        handle = true;
                        if (IsKittyHawk())
                            DialogHandler.ActiveType = DialogType.TouchScreen;
                        else
                            DialogHandler.LoadHelpPage();
                        break;

                    // The shared menu index depends on the instrument. It is 17 normally and 15 on
                    // KittyHawk, and all primary menus are made inactive before switching.
                    case MenuKeysCode.NUMERIC_KEY_1:
                        handle = true;
                        primaryMenu.AllMenuInactive();
                        menuIdx = 17;
                        if (IsKittyHawk())
                            menuIdx = 15;
                        ActiveMenuKeyName = SharedMenusString[menuIdx];
                        break;

                    case MenuKeysCode.NUMERIC_KEY_2:
                        handle = true;
                        if (IsKittyHawk())
                            primaryMenu.SelectedItem = 3;
                        else
                            DialogHandler.ActiveType = DialogType.TouchScreen;
                        break;

                    case MenuKeysCode.NUMERIC_KEY_3:
                        handle = true;
                        DialogHandler.Beep();
                        break;

                    case MenuKeysCode.NUMERIC_KEY_4:
                        handle = true;
                        if (IsKittyHawk())
                            DialogHandler.Beep();
                        else
                            DialogHandler.QuickSnapshot();
                        break;

                    case MenuKeysCode.NUMERIC_KEY_5:
                        handle = true;
                        DialogHandler.Beep();
                        break;

                    case MenuKeysCode.NUMERIC_KEY_6:
                        handle = true;
                        primaryMenu.SelectedItem = 5;
                        break;

                    // On KittyHawk this key opens shared menu 17, which is the key 1 target on
                    // other instruments. Elsewhere it opens the save-file dialog.
                    case MenuKeysCode.NUMERIC_KEY_7:
                        handle = true;
                        if (IsKittyHawk())
                        {
                            primaryMenu.AllMenuInactive();
                            menuIdx = 17;
                            ActiveMenuKeyName = SharedMenusString[menuIdx];
                        }
                        else
                            DialogHandler.ActiveType = DialogType.SaveFile;
                        break;

                    case MenuKeysCode.NUMERIC_KEY_8:
                        handle = true;
                        menuIdx = 16;
                        primaryMenu.AllMenuInactive();
                        ActiveMenuKeyName = SharedMenusString[menuIdx];
                        break;

                    // On KittyHawk this key opens the mode selector. Elsewhere it opens shared
                    // menu 15, which is the key 1 target on KittyHawk.
                    case MenuKeysCode.NUMERIC_KEY_9:
                        handle = true;
                        if (IsKittyHawk())
                            DialogHandler.ActiveType = DialogType.ModeSelector;
                        else
                        {
                            menuIdx = 15;
                            primaryMenu.AllMenuInactive();
                            ActiveMenuKeyName = SharedMenusString[menuIdx];
                        }
                        break;

                    case MenuKeysCode.KEY_ESCAPE:
                        // Escape is only claimed when the active panel has a previous menu.
                        // Otherwise handle stays false and the key goes unhandled.
                        if (this[activeMenuName].HasPrevMenu)
                        {
                            handle = true;
                            LoadPrevActiveMenu();
                        }
                        break;

                    case MenuKeysCode.NUMERIC_KEY_DOT:
                        handle = true;
                        // The dot and sign keys act on the freshly read PowerMeterView. The sign
                        // key toggles RunMode, so two presses return it to its original state.
                        PowerMeterView.AutoScale();
                        break;

                    case MenuKeysCode.NUMERIC_KEY_SIGN:
                        handle = true;
                        PowerMeterView.RunMode = !PowerMeterView.RunMode;
                        break;
                }

                e.Handled = handle;
            }
        }

        #endregion
    }
}
