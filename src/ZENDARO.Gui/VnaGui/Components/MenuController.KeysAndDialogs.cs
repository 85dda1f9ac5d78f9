/*
 * Routes hardware key events to marker and limit-line stepping, opens and closes the application
 * dialogs, and binds or unbinds the menus to the current view. HandleMenuKeysRequest gives the
 * base controller the first chance at a key, then hands it to the segment limit editor or to a
 * handler looked up by application mode and key code; those handlers pick an action from
 * activeMenuName. Each dialog method sets up a reused window from VnaView, assigns
 * DialogHandler.AppCtrl and switches DialogHandler.ActiveType to AppCtrl. BindButtons records
 * LastVnaView and a listener flag, which UnBindButtons later uses to detach from that same view
 * before it closes and disposes the cached dialogs. InitializedMenusView runs the configured
 * creation actions between BeginInitMenu and EndInitMenu and then points each composed submenu at
 * the live view objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core.Interfaces;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.Gui.VnaGui.Components.Menus;
using ZENDARO.Gui.VnaGui.VnaCalibration;
using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.VnaGui;
using ZENDARO.VnaGui.View;
using ZENDARO.Gui.VnaGui.ClassicModeSelection;

namespace ZENDARO.Gui.VnaGui.Components
{
    using System.Windows.Forms;

    using ZENDARO.Common.Events;
    using static ZENDARO.Common.Terminator;
    using ZENDARO.Common.Utilities;
    using ZENDARO.Configurable;
    using ZENDARO.Gui.VnaGui.Components.CableList;
    using ZENDARO.Gui.VnaGui.DTFAid;
    using ZENDARO.VnaGui.Components.Menus;

    /// <summary>
    ///   Vna Menu
    /// </summary>
    public partial class MenuController : BaseMenuController
    {
        #region Methods

        /// <summary>
        /// Makes sure the active trace shows at least one marker: when none is on, the first marker
        /// in the collection is switched on. ElementAt(0) needs the collection to hold at least one
        /// marker.
        /// </summary>
        private void ActivateMarkerOnMenuActivation()
        {
            var markerCollection = VnaView.LiveTraces.ActiveTrace.Markers;
            if (!markerCollection.IsAnyMarkerOn)
            {
                markerCollection.Markers.ElementAt(0).MarkerState = OnOffStatus.On;
            }
        }

        /// <summary>
        /// Only the limit menu responds to the up key. Any other menu returns false, so
        /// HandleMenuKeysRequest leaves the event unhandled.
        /// </summary>
        private bool HandleKeyUp()
        {
            var result = true;
            switch (activeMenuName)
            {
                case "CM_Limit":
                    // When the mouse cursor is enabled the switch exits with result still true, so
                    // the key counts as handled although no step is made.
                    if (IsMouseCursorEnabled()) break;
                    IsKeyDown = true;
                    // IsKeyDown is set before Repeat is called with the limit step. A later KEY_UP
                    // gesture in HandleMenuKeysRequest sets it back to false.
                    Repeat(() => PerformLimitLineStep(MenuKeysCode.KEY_TWIDDLE_UP),this);
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        private bool HandleKeyDown()
        {
            var result = true;
            switch (activeMenuName)
            {
                case "CM_Limit":
                    if (IsMouseCursorEnabled()) break;
                    IsKeyDown = true;
                    Repeat(() => PerformLimitLineStep(MenuKeysCode.KEY_TWIDDLE_DOWN),this);
					break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Unlike the up and down handlers, this one sets IsKeyDown before the switch, so the flag
        /// becomes true even when the active menu is not a marker menu and false is returned.
        /// </summary>
        private bool HandleKeyLeft()
        {
            var result = true;
            IsKeyDown = true;
            switch (activeMenuName)
            {
                // These four menu names share the marker stepping, so the same key behaves the
                // same way in the standard and the classic mode marker menus.
                case "CM_Marker":
                case "CM_Marker_Selection":
                case "ClassicModeMarkerSetup":
                case "ClassicModeMarkerSelection":
                    if (IsMouseCursorEnabled()) break;
                    Repeat(() => PerformMarkerStep(MenuKeysCode.KEY_LEFT),this);
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        private bool HandleKeyRight()
        {
            var result = true;
            IsKeyDown = true;
            switch (activeMenuName)
            {
                case "CM_Marker":
                case "CM_Marker_Selection":
                case "ClassicModeMarkerSetup":
                case "ClassicModeMarkerSelection":
                    if (IsMouseCursorEnabled()) break;
                    Repeat(() => PerformMarkerStep(MenuKeysCode.KEY_RIGHT),this);
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Twiddle keys make exactly one step per event, with no Repeat call and no mouse cursor
        /// check. Marker menus step the marker and the limit menu steps the limit line.
        /// </summary>
        private bool HandleKeyTwiddleUp()
        {
            var result = true;
            switch (activeMenuName)
            {
                case "CM_Marker":
                case "CM_Marker_Selection":
                case "ClassicModeMarkerSetup":
                case "ClassicModeMarkerSelection":
                    PerformMarkerStep(MenuKeysCode.KEY_TWIDDLE_UP);
                    break;
                case "CM_Limit":
                    PerformLimitLineStep(MenuKeysCode.KEY_TWIDDLE_UP);
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        private bool HandleKeyTwiddleDown()
        {
            var result = true;
            switch (activeMenuName)
            {
                case "CM_Marker":
                case "CM_Marker_Selection":
                case "ClassicModeMarkerSetup":
                case "ClassicModeMarkerSelection":
                    PerformMarkerStep(MenuKeysCode.KEY_TWIDDLE_DOWN);
                    break;
                case "CM_Limit":
                    PerformLimitLineStep(MenuKeysCode.KEY_TWIDDLE_DOWN);
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The base controller goes first, and a key it handles goes no further. For example,
        /// KEY_LEFT in "CM_Limit" reaches HandleKeyLeft, which returns false, so e.Handled stays
        /// false.
        /// </summary>
        internal override void HandleMenuKeysRequest(object sender, MenuKeysEventArgs e)
        {
            base.HandleMenuKeysRequest(sender, e);
            if (e.Handled)return;
            
            // A KEY_UP gesture only clears IsKeyDown and returns without touching e.Handled.
            if (e.KeyGesture == MenuKeysCode.KEY_UP)
            {
                IsKeyDown = false;
                return;
            }

            var result = true;
            // While segment limit editing is both allowed and active, the segment editor takes
            // every key, and because result stays true the event is marked handled.
            if (SegmentLimitEditAllowed && SegmentLimitEditActived)
            {
                _menuSegmentLimit.HandleMenuKeyRequest(e);
            }
            else if (_menusKeyMapping[Main_Gui.AppMode].ContainsKey(e.KeyCode))
            {
                result = _menusKeyMapping[Main_Gui.AppMode][e.KeyCode].Invoke();
            }
            e.Handled = result;
        }

        /// <summary>
        /// Marker and limit-line touch states are toggled for the key name before the base class
        /// activates the menu.
        /// </summary>
        public override void HandleMenuKeyActivation(string keyname)
        {
            ToggleMarkerTouch(keyname);
            ToggleLimitLineTouch(keyname);
            base.HandleMenuKeyActivation(keyname);            
        }

        /// <summary>
        /// Rejects amplitude shortcuts that do not fit the current graph. A circular graph refuses
        /// CM_Amplitude and VnaAmplitude, any other graph refuses SmithChartAmplitude, and every
        /// other key name is accepted.
        /// </summary>
        protected override bool ValidateMenuShortcutMenu(string keyname)
        {
            var result = true;
            if (IsCircularGraph())
            {
                if (keyname.Equals(VnaMenusPanel.CM_Amplitude.ToString()) || keyname.Equals(VnaMenusPanel.VnaAmplitude.ToString()))
                {
                    result = false;
                }
            }
            else
            {
                if (keyname.Equals(VnaMenusPanel.SmithChartAmplitude.ToString()))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Swaps an amplitude menu name for the one that fits the graph instead of rejecting it,
        /// and records the new name in ActiveMenuKeyName. Example: "VnaAmplitude" on a circular
        /// graph becomes "SmithChartAmplitude". "SmithChartAmplitude" on any other graph becomes
        /// "VnaAmplitude" in MenuVna mode and "CM_Amplitude" in every other mode.
        /// </summary>
        private string ValidateMenuKeyname(string keyname)
        {
            var result = keyname;
            if (IsCircularGraph())
            {
                if (keyname.Equals(VnaMenusPanel.CM_Amplitude.ToString()) ||keyname.Equals(VnaMenusPanel.VnaAmplitude.ToString()))
                {
                    result = VnaMenusPanel.SmithChartAmplitude.ToString();
                    ActiveMenuKeyName = result;
                }
            }
            else
            {
                if (keyname.Equals(VnaMenusPanel.SmithChartAmplitude.ToString()))
                {
                    result = Main_Gui.AppMode == ApplicationMenus.MenuVna ? VnaMenusPanel.VnaAmplitude.ToString() : VnaMenusPanel.CM_Amplitude.ToString();
                    ActiveMenuKeyName = result;
                }
            }
            return result;
        }

        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            MenuControllerKeyDown(sender, e);
        }

        /// <summary>
        ///   Bind graph button with vna view
        /// </summary>
        internal override void BindButtons()
        {
            // Base buttons are bound first, then graph type and windowing, then the view
            // listeners.
            base.BindButtons();

            if (IsGraphTypeBindByVnaView())
            {
                BindGraphType();
            }
            BindingWindowing();
            ((System.ComponentModel.INotifyPropertyChanged)VnaView.Distance).PropertyChanged += DistanceViewPropertyChanged;
            if (VnaView.UsbVnaDevice != null)
            {
                VnaView.UsbVnaDevice.DeviceChangedEvent += VnaViewUsbVnaDeviceChangedEvent;
            }
            // The flag stops a second subscription to ActiveTraceChangedEvent. LastVnaView is only
            // recorded here, so it names the view whose LiveTraces holds the subscription.
            if (!_isActiveTraceListenerRegistered)
            {
                VnaView.LiveTraces.ActiveTraceChangedEvent += LiveTraceActiveTraceChangedEvent;
                _isActiveTraceListenerRegistered = true;
                LastVnaView = VnaView;
            }       
        }

        /// <summary>
        ///   Activates the menu that is showing again, so that its buttons follow the new state.
        /// </summary>
        private void ActivatePostMenuKeyName()
        {
            HandleMenuKeyActivation(ActiveMenuKeyName);
        }

        /// <summary>
        /// When the measurement menu exists, builds the "NonRatio" selection menu once and composes
        /// it under CM_Measurement. It has four keys on KittyHawk and two otherwise, and shortcuts
        /// are off.
        /// </summary>
        internal override void CreateDebugMenus()
        {
            base.CreateDebugMenus();
            var keyname = VnaMenusPanel.CM_Measurement.ToString();
            if (MenuCollection.ContainsKey(keyname))
            {
                if (_menuNonRatio == null)
                {
                    string[] keynames;
                    if (IsKittyHawk())
                    {
                        keynames = new []{"A1", "B1", "A2", "B2"};
                    }
                    else
                    {
                        keynames = new []{"A1", "B1"};
                    }
                    _menuNonRatio = new SelectionMenuWithNotification
                    {
                        MenuName = "NonRatio",
                        KeyNames = keynames,
                        InvokeMenuKeyName = VnaMenusPanel.CM_Measurement.ToString(),
                        ShortcutAllowed = false
                    };
                }
                ComposeMenu(keyname, _menuNonRatio);
                // Each binding is removed and added again after composing, so graph type and
                // measurement type are bound to the menu as it now stands.
                if (IsGraphTypeBindByVnaView())
                {
                    UnBindGraphType();
                    BindGraphType();
                }
                if (IsGraphTypeBindByActiveTrace())
                {
                    UnBindMeasurementType();
                    BindMeasurementType();
                }
            }

            keyname = VnaMenusPanel.VnaSParamSelection.ToString();
            if (MenuCollection.ContainsKey(keyname))
            {
                // When the S-parameter selection menu is present, its keys are replaced with the
                // expanded list.
                _menuSParamSelection.KeyNames = MenuEnum.ExpandedSParamStrings;
            }
        }

        /// <summary>
        /// Gets a new calibration info window from the factory on every call and gives it the RF
        /// calibration, sweep, frequency and system log views. No deactivation handler is attached
        /// here.
        /// </summary>
        internal void ActivateCalibrationInfoWindow()
        {
            DialogHandler.SendMessage("Loading Dialog.  Please wait...");
            _calInfoWindow = VnaCalibrationFactory.Instance.GetCalibrationInfoWindow();
            _calInfoWindow.RFCalView = VnaView.RFCal;
            _calInfoWindow.SweepView = VnaView.Sweep;
            _calInfoWindow.FrequencyView = VnaView.Frequency;
            _calInfoWindow.SystemLogView = Builder.ServiceFactory.GetInstance().GetView().SystemLog;

            // As in the other dialog methods, AppCtrl is assigned before ActiveType is switched to
            // AppCtrl.
            DialogHandler.AppCtrl = _calInfoWindow;
            DialogHandler.ActiveType = DialogType.AppCtrl;
        }

        internal void ActivateCableListDialog()
        {
            DialogHandler.SendMessage("Loading Dialog.  Please wait...");
            // The cable list window is created once and reused until UnBindButtons disposes it.
            if (_cableListWindow == null)
            {
                _cableListWindow = new CableListWindow();
            }
            // Waveguide lines map to the waveguide list, and every other line type falls back to
            // coax.
            var currline = MenuEnum.DutLineType.Coax;
            if (VnaView.Distance.DutLineType == LineType.Waveguide)
            {
                currline = MenuEnum.DutLineType.Waveguide;
            }
            _cableListWindow.DistView = VnaView.Distance;
            _cableListWindow.DutLineType = currline;

            DialogHandler.AppCtrl = _cableListWindow;
            // Removing the handler before adding it keeps one subscription at most when the dialog
            // is opened again before it has been deactivated.
            _cableListWindow.DeactivatedEvent -= CableListWindowDeactivatedEvent;
            _cableListWindow.DeactivatedEvent += CableListWindowDeactivatedEvent;
            DialogHandler.ActiveType = DialogType.AppCtrl;
        }

        /// <summary>
        /// The handler detaches itself, so each activation's subscription lasts exactly one
        /// deactivation.
        /// </summary>
        private void CableListWindowDeactivatedEvent(object sender, EventArgs e)
        {
            if (_cableListWindow != null)
            {
                _cableListWindow.DeactivatedEvent -= CableListWindowDeactivatedEvent;
            }
        }

        private void ActivateClassicModeSelector()
        {
            DialogHandler.SendMessage("Loading Dialog.  Please wait...");
            if (_classicModeSelector == null)
            {
                // The selector is built once with the instrument name, and VnaView is assigned
                // again on each activation.
                _classicModeSelector = new ClassicModeSelector(SystemConfigurable.InstrumentName);
            }
            _classicModeSelector.VnaView = VnaView;
            DialogHandler.AppCtrl = _classicModeSelector;
            DialogHandler.ActiveType = DialogType.AppCtrl;
            // Unlike the other dialogs, the handler is attached after ActiveType has been
            // switched.
            _classicModeSelector.DeactivatedEvent -= ClassicModeSelectorDeactivatedEvent;
            _classicModeSelector.DeactivatedEvent += ClassicModeSelectorDeactivatedEvent;
        }

        /// <summary>
        /// After detaching, always sets primaryMenu.SelectedItem to 1, whatever value the event
        /// argument carries.
        /// </summary>
        private void ClassicModeSelectorDeactivatedEvent(object sender, OneParamEventArg<ClassicModeSelectorEnum> e)
        {
            if (_classicModeSelector != null)
            {
                _classicModeSelector.DeactivatedEvent -= ClassicModeSelectorDeactivatedEvent;
            }
            primaryMenu.SelectedItem = 1;
        }

        /// <summary>
        /// Parses the sweep's IFBW string with TmUtilities.MSKParse and the Second terminator, then
        /// narrows the result to float.
        /// </summary>
        internal float GetCurrentIFBW()
        {
            return (float)TmUtilities.MSKParse(VnaView.Sweep.IFBW, TerminatorType.Second);
        }

        internal void ActivateTimeAidDialog()
        {
            ActivateDTFInfoDialog(DTFAidViewType.TimeInfo);
        }

        /// <summary>
        /// Shows the distance info view when time domain is available, and otherwise the plain DTF
        /// aid view.
        /// </summary>
        internal void ActivateDTFAidDialog()
        {
            var viewType = DTFAidViewType.DTFAid;
            if (IsTimeDomainAvailable())
            {
                viewType = DTFAidViewType.DistanceInfo;
            }
            ActivateDTFInfoDialog(viewType);
        }

        /// <summary>
        /// The DTF aid dialog is created once and reused, and each call sets its view type and its
        /// distance, frequency, sweep and time domain views again.
        /// </summary>
        private void ActivateDTFInfoDialog(DTFAidViewType viewType)
        {
            DialogHandler.SendMessage("Loading Dialog.  Please wait...");
            if (_dtfAidSetup == null)
            {
                _dtfAidSetup = new DTFAidSetup();
            }
            _dtfAidSetup.ViewType = viewType;
            _dtfAidSetup.DistView = VnaView.Distance;
            _dtfAidSetup.FreqView = VnaView.Frequency;
            _dtfAidSetup.SweepView = VnaView.Sweep;
            _dtfAidSetup.TimeDomainView = VnaView.TimeDomain;
            // Only bind the datapoints selector if visible in the current mode (not in Vna mode).
            if (Main_Gui.AppMode != ApplicationMenus.MenuVna)
            {
                _dtfAidSetup.DataPntSelection = _cmDataPointsSelection;
                _dtfAidSetup.DataPntButton = _menuDataPointsSelection.DataPointIButton;
            } 
            // The windowing selector and its button are handed to the dialog in every mode.
            _dtfAidSetup.WindowingSelectionMenu = _cmWindowingSelection;
            _dtfAidSetup.WindowingButton = _menuWindowingSelection.WindowingSelectionIButton;
            DialogHandler.AppCtrl = _dtfAidSetup;
            _dtfAidSetup.DeactivatedEvent -= DTFAidSetupDeactivatedEvent;
            _dtfAidSetup.DeactivatedEvent += DTFAidSetupDeactivatedEvent;
            DialogHandler.ActiveType = DialogType.AppCtrl;
        }

        /// <summary>
        /// Sets the Parent of the data point selector (outside VNA mode) and of the windowing
        /// selector to this controller, and sets each of their collapsible items' MenuCtrl to this
        /// controller, so those menus report to the menu controller once the dialog has closed.
        /// </summary>
        private void DTFAidSetupDeactivatedEvent(object sender, EventArgs e)
        {
            if (_dtfAidSetup != null)
            {
                _dtfAidSetup.DeactivatedEvent -= DTFAidSetupDeactivatedEvent;
                if (Main_Gui.AppMode != ApplicationMenus.MenuVna)
                {
                    _cmDataPointsSelection.Parent = this;
                    for (var i = 0; i < _cmDataPointsSelection.CollapsibleMenuCollection.Count; i++)
                    {
                        var temp = _cmDataPointsSelection.CollapsibleMenuCollection.Item(i);
                        temp.MenuCtrl = this;
                    }
                }
                
                _cmWindowingSelection.Parent = this;
                for (var i = 0; i < _cmWindowingSelection.CollapsibleMenuCollection.Count; i++)
                {
                    _cmWindowingSelection.CollapsibleMenuCollection.Item(i).MenuCtrl = this;
                }
            }
        }

        /// <summary>
        /// Creates the InstaCal controls menu once, taking its button from the calibration menu at
        /// creation time. MenuCtrl and the verification view are refreshed on every call.
        /// </summary>
        internal void CreateInstaCalControls()
        {
            if (_menuInstaCalControls == null)
            {
                _menuInstaCalControls = new InstaCalControlsMenu
                                            {
                                                MenuCtrl = this,
                                                InstaCalControlButton = _menuCalibration.InstalCalControlButton
                                            };
            }
            _menuInstaCalControls.MenuCtrl = this;
            _menuInstaCalControls.InstaCalVerificationView = VnaView.InstaCalVerification;
            // The "INSTA_CAL_CONTROLS" key is composed only once, so repeated calls do not add the
            // menu twice.
            if (!MenuCollection.ContainsKey("INSTA_CAL_CONTROLS"))
            {
                ComposeMenu("INSTA_CAL_CONTROLS", _menuInstaCalControls);
            }
        }

        internal SweepDomainEnum GetActiveTraceSweepDomain()
        {
            return VnaView.LiveTraces.ActiveTrace.SweepDomain;
        }

        /// <summary>
        /// Runs only in MenuVna mode while CM_FreqDist is the active menu. _menuActiveDomain keeps
        /// the last domain seen, so a submenu is expanded only when the domain changes and repeated
        /// calls with the same domain leave MenuState alone.
        /// </summary>
        private void UpdateVnaMenuOnActiveTraceDomainChanged()
        {
            if (Main_Gui.AppMode != ApplicationMenus.MenuVna)
            {
                return;
            }
            if (!ActiveMenuKeyName.Equals(VnaMenusPanel.CM_FreqDist.ToString()))
            {
                return;
            }
            var isStateChanged = false;
            var current = GetActiveTraceSweepDomain();
            if (_menuActiveDomain != current)
            {
                isStateChanged = true;
                _menuActiveDomain = current;
            }
            // Example: a change from Distance to Time expands _menuTime, shows it and hides
            // _menuDistance. Frequency expands _menuFrequency but shows the distance submenu. Any
            // other domain value changes no visibility.
            switch (current)
            {
                case SweepDomainEnum.Distance:
                    if (isStateChanged)
                    {
                        _menuDistance.MenuState = MenuState.Expanded;
                    }
                    _menuDistance.Visible = true;
                    _menuTime.Visible = false;
                    break;
                case SweepDomainEnum.Time:
                    if (isStateChanged)
                    {
                        _menuTime.MenuState = MenuState.Expanded;
                    }
                    _menuTime.Visible = true;
                    _menuDistance.Visible = false;
                    break;
                case SweepDomainEnum.Frequency:
                    if (isStateChanged)
                    {
                        _menuFrequency.MenuState = MenuState.Expanded;
                    }
                    _menuDistance.Visible = true;
                    _menuTime.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Detaches from LastVnaView, the view recorded in BindButtons, instead of the current
        /// VnaView. The listener flag is cleared even when no view was recorded.
        /// </summary>
        internal override void UnBindButtons()
        {
            if (LastVnaView != null)
            {
                ((System.ComponentModel.INotifyPropertyChanged)LastVnaView.Distance).PropertyChanged -= DistanceViewPropertyChanged;
                if (_isActiveTraceListenerRegistered)
                {
                    LastVnaView.LiveTraces.ActiveTraceChangedEvent -= LiveTraceActiveTraceChangedEvent;
                    _isActiveTraceListenerRegistered = false; 
                }

                if (LastVnaView.UsbVnaDevice != null)
                {
                    LastVnaView.UsbVnaDevice.DeviceChangedEvent -= VnaViewUsbVnaDeviceChangedEvent;
                }
            }
            _isActiveTraceListenerRegistered = false;
            // The active trace's marker and property handlers are removed and the reference is
            // cleared.
            if (_activeTrace != null)
            {
                _activeTrace.MarkerCollectionChangedEvent -= ActiveTraceMarkerCollectionChangedEvent;
                ((System.ComponentModel.INotifyPropertyChanged)_activeTrace).PropertyChanged -= ActiveTracePropertyChanged;
                _activeTrace = null;
            }
            base.UnBindButtons();

            UnBindGraphType();
            UnBindMeasurementType();
            UnBindWindowing();
            // Each cached dialog is closed first if it is the one on screen, then disposed and set
            // to null, so its next activation builds a fresh instance.
            if (_dtfAidSetup != null)
            {                
                if (DialogHandler.ActiveType == DialogType.AppCtrl && DialogHandler.AppCtrl == _dtfAidSetup)
                {
                    DialogHandler.CloseCurrentDialog();
                }
                _dtfAidSetup.Dispose();
                _dtfAidSetup = null;
            }
            if (_cableListWindow != null)
            {
                if (DialogHandler.ActiveType == DialogType.AppCtrl && DialogHandler.AppCtrl == _cableListWindow)
                {
                    DialogHandler.CloseCurrentDialog();
                }
                _cableListWindow.Dispose();
                _cableListWindow = null;
            }
            if (_classicModeSelector != null)
            {
                if (DialogHandler.ActiveType == DialogType.AppCtrl && DialogHandler.AppCtrl == _classicModeSelector)
                {
                    DialogHandler.CloseCurrentDialog();
                }
                _classicModeSelector.Dispose();
                _classicModeSelector = null;
            }
            RemovedSetupMenus();

            // Clearing these flags ends segment limit key routing. With _isTDSetupInitialized
            // false, InitializedMenusView no longer assigns the time domain view to the trace
            // setup menu.
            SegmentLimitEditActived = false;
            SegmentLimitEditAllowed = false;
            _isTDSetupInitialized = false;
        }
        protected override void CreateMenus()
        {
            // Reads the cable list version, and on KittyHawk the waveguide list version, through
            // each list's Instance property. No menus are composed here.
            var cableVersion = ZENDARO.Common.Utilities.CableList.Instance.CableListVersion;
            if (IsKittyHawk())
            {
                var waveguideVersion = ZENDARO.Common.Utilities.WaveguideList.Instance.WaveguideListVersion;
            }
        }

        protected override void InitializedMenusView()
        {
            // The creation actions are looked up by instrument name and then by application mode,
            // and they run in the map's enumeration order between BeginInitMenu and EndInitMenu.
            var menu = _menusCreationMap[Configurable.SystemConfigurable.InstrumentName][Main_Gui.AppMode];
            BeginInitMenu();
            foreach (var menuInitializeActions in menu)
            {
                menuInitializeActions.Value();
            }
            EndInitMenu();
            ((PresetMenu)AppManager.GetSharedCollapsibleMenu(SystemCollapsibleMenuEnum.Preset)).View = VnaView;
            // Each submenu gets its view only if it was composed for this instrument and mode.
            if (ContainsMenu(_menuInstaCalControls))
            {
                _menuInstaCalControls.InstaCalVerificationView = VnaView.InstaCalVerification;
            }
            if (ContainsMenu(_menuVnaMeasurement))
            {
                _menuVnaMeasurement.Traces = VnaView.LiveTraces;
            }
            if (ContainsMenu(_menuSmithChartAmplitude))
            {
                _menuSmithChartAmplitude.VnaView = VnaView;
            }
            if (ContainsMenu(_menuDisplay))
            {
                _menuDisplay.TraceView = VnaView.LiveTraces;
            }
            // Points the per-trace submenus at the current active trace before sweep setup and
            // measurement type are bound.
            UpdateActiveTraceView();
            if (ContainsMenu(_menuSweepSetup))
            {
                _menuSweepSetup.TraceCollectionView = VnaView.LiveTraces;
                _menuSweepSetup.ApplicationMode = Main_Gui.AppMode;
            }
            if (ContainsMenu(_menuVnaSweepSetup))
            {
                _menuVnaSweepSetup.ApplicationMode = Main_Gui.AppMode;
            }
            if (IsGraphTypeBindByActiveTrace())
            {
                BindMeasurementType();
            }
            UpdateTimeDomainMenu();
            if (_isTDSetupInitialized && _menuTDTraceSetup != null && ContainsMenu(_menuTDTraceSetup))
            {
                _menuTDTraceSetup.TimeDomainView = VnaView.TimeDomain;
            }

            base.InitializedMenusView();
        }

        private void UpdateTimeDomainMenu()
        {
            if (ContainsMenu(_menuDomainSelection))
            {
                // The first two domain types are always offered. The third is added only when the
                // time domain option is installed.
                List<string> domainTypes;
                var temp = new List<string>();
                temp.Add(MenuEnum.DomainTypeStrings[0]);
                temp.Add(MenuEnum.DomainTypeStrings[1]);

                if ((SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2)))
                {
                    temp.Add(MenuEnum.DomainTypeStrings[2]);
                }

                domainTypes = temp;
                // The key list is rebuilt on each call. Example: with the TimeDomain_2 option
                // installed the menu gets three entries, otherwise two.
                _menuDomainSelection.KeyNames = domainTypes.ToArray();
            }
        }

        /// <summary>
        /// Has an empty body. UnBindButtons detaches it from _activeTrace.
        /// </summary>
        private void ActiveTracePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Each Update...ActiveView method points its submenus at the given trace's collections, so
        /// later menu actions work on that trace.
        /// </summary>
        private void UpdateAmplitudeActiveView(ITrace trace)
        {
            _menuAmplitude.AmplitudeCollectionView = trace.AmplitudeCollection;
            _menuAmplitude.GraphTypeView = trace.GraphObject;
        }

        private void UpdateVnaAmplitudeActiveView(ITrace trace)
        {
            _menuVnaAmplitude.AmplitudeCollectionView = trace.AmplitudeCollection;
            _menuVnaAmplitude.GraphTypeView = trace.GraphObject;
        }

        private void UpdateClassicModeMarkerActiveView(ITrace trace)
        {
            _menuClassicModeActiveMarkerSetup.MarkerView = trace.Markers;
            _menuClassicModeMarkerSelection.MarkerView = trace.Markers;
        }

        private void UpdateMarkerActiveView(ITrace trace)
        {
            _menuMarkerSetup.MarkerView = trace.Markers;
            _menuMarkerSearch.MarkerView = trace.Markers;
            _menuMarkerSelection.MarkerView = trace.Markers;
        }

        private void UpdateClassicModeLimitActiveView(ITrace trace)
        {
            _menuLimitCommon.LimitLineController = trace.LimitLineController;
            _menuLimitSingle.LimitLineController = trace.LimitLineController;
            _menuLimitSingle.GraphTypeView = trace.GraphObject;
        }

        /// <summary>
        /// Also sets IsCircularLimit from the current graph. When segment editing is active, it
        /// sends the segment editor a KEY_ESCAPE request, the same path HandleMenuKeysRequest uses
        /// for keys in that state.
        /// </summary>
        private void UpdateLimitActiveView(ITrace trace)
        {
            _menuLimitCommon.LimitLineController = trace.LimitLineController;
            _menuActiveLimitAdvance.LimitLineController = trace.LimitLineController;
            _menuActiveLimitAdvance.GraphTypeView = trace.GraphObject;
            _menuActiveLimitAdvance.IsCircularLimit = IsCircularGraph();
            _menuSegmentLimit.LimitLineController = trace.LimitLineController;
            if (SegmentLimitEditAllowed && SegmentLimitEditActived)
            {
                _menuSegmentLimit.HandleMenuKeyRequest(new MenuKeysEventArgs(MenuKeysCode.KEY_ESCAPE));
            }
        }

        private void UpdateTraceActiveView(ITrace trace)
        {
            _menuTrace.Trace = trace; 
        }

        #endregion
    }
}
