/*
 * Keeps the menu buttons bound to whichever trace is currently active, and routes key presses to
 * menus, markers and limit lines. When the live active trace changes, a per-mode routine unbinds
 * the menus from the old trace, moves the event subscriptions over with UpdateActiveTraceView,
 * rebinds the menus, and turns marker or limit touch back on if that panel is showing. The
 * graph-type, measurement-type and windowing binding handlers are created once and stay until an
 * UnBind method disposes them and clears the field. The unbind helpers act on _activeTrace, the
 * previous trace, while the bind helpers read VnaView.LiveTraces.ActiveTrace, so unbinding must
 * run before _activeTrace is reassigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.VnaGui;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Gui.VnaGui.Components;
using ZENDARO.Gui.VnaGui.Components.Menus;
using ZENDARO.Vna.Extensions;
using ZENDARO.VnaGui.View;
using OptionManager;
using ZENDARO.Common.Extensions;

using ZENDARO.Gui.Properties;
using ME = ZENDARO.Gui.Common.Menus.Enumerations;
using static ZENDARO.VnaGui.View.GuiEnum;
using static ZENDARO.VnaApp.VnaEnum;
using GraphTypeEnum = ZENDARO.VnaApp.VnaEnum.GraphTypeEnum;


//definition of the controller
namespace ZENDARO.Gui.VnaGui.Components
{
    public partial class MenuController : BaseMenuController
    {
        /// <summary>
        /// Passes the trace, view and system view to the VNA measurement and user-defined setup
        /// menus. The time-domain menu gets the trace's setup only after it has been initialized
        /// and exists. The user-defined menu is shown only when the trace's response type is
        /// user-defined.
        /// </summary>
        void UpdateVnaMeasurementActiveView(ITrace trace)
        {
            _menuVnaMeasurement.Trace = trace;
            _menuUserDefineSetup.Trace = trace;
            _menuVnaMeasurement.VnaView = VnaView;
            _menuVnaMeasurement.SystemView = this.SystemView;
            if (ActiveMenuKeyName.Equals(VnaMenusPanel.VnaMeasurement.ToString()))
            {
                // Button visibility is recalculated from the sweep domain and graph type only
                // while the VNA measurement panel is the active one.
                _menuVnaMeasurement.UpdateMenuButtonVisibility(trace.SweepDomain, trace.GraphType);
            }
            if (_isTDSetupInitialized && _menuTDTraceSetup != null)
            {
                _menuTDTraceSetup.TimeDomainTraceSetup = trace.TimeDomainTraceSetup;
            }
            _menuUserDefineSetup.Visible = trace.ResponseType.IsUserDefined();
        }
        /// <summary>
        /// Moves the controller's handlers from the previous active trace to the current one, then
        /// runs the setup actions registered for this instrument and app mode. Detaching first
        /// stops the old trace from calling into this controller. It also keeps the handlers from
        /// being attached twice when the same trace is assigned again. On the first call
        /// _activeTrace is null, so nothing is detached.
        /// </summary>
        protected void UpdateActiveTraceView()
        {
            if (null != _activeTrace)
            {
                _activeTrace.MarkerCollectionChangedEvent -= new EventHandler(ActiveTraceMarkerCollectionChangedEvent);
                ((INotifyPropertyChanged)_activeTrace).PropertyChanged -= new PropertyChangedEventHandler(ActiveTracePropertyChanged);
            }
            _activeTrace = ActiveTraceView;
            // The lookup is by instrument name first, then by app mode. Each action stored there
            // receives the new active trace in list order.
            var setupMenu = _activeTraceViewMap[SystemConfigurable.InstrumentName][Main_Gui.AppMode];
            foreach (var action in setupMenu)
            {
                action.Invoke(_activeTrace);
            }
            ((INotifyPropertyChanged)_activeTrace).PropertyChanged += new PropertyChangedEventHandler(ActiveTracePropertyChanged);
            ActiveTraceView.MarkerCollectionChangedEvent += new EventHandler(ActiveTraceMarkerCollectionChangedEvent);
        }

        /// <summary>
        /// A non-empty Arg1 means a device is present. The title is then built from Arg1 and Arg2,
        /// so Arg1 "A" and Arg2 "7" ends in "A (S/N:7)", and calibration is enabled. An empty Arg1
        /// sets a fixed title and turns calibration off. The calibration button is disabled only if
        /// a device object exists and reports not connected; when UsbVnaDevice is null it stays as
        /// it was.
        /// </summary>
        [CrossThreadMethod(true)]
        private void VnaViewUsbVnaDeviceChangedEvent(object sender, TwoParamEventArgs<string, string> e)
        {
            if (e.Arg1 != string.Empty)
            {
                DialogHandler.MainGui.Text = "Site Master " + e.Arg1 + " (S/N:" + e.Arg2 + ")";
                _menuCalibration.DisableButton(false);
            }
            else
            {
                DialogHandler.MainGui.Text = "Site Master S331P";
                _menuCalibration.TurnOffCal();
                if (VnaView.UsbVnaDevice != null && !VnaView.UsbVnaDevice.IsConnected)
                {
                    _menuCalibration.DisableButton(true);
                }
            }
            // Runs on both branches, after the title and calibration state have been set.
            ActivatePostMenuKeyName();
        }

        /// <summary>
        /// True only in the CA advance app mode; every other mode gives false.
        /// </summary>
        private bool IsGraphTypeBindByActiveTrace()
        {
            var isBind = false;
            if (Main_Gui.AppMode == ME.ApplicationMenus.MenuCAAdvance)
            {
                isBind = true;
            }
            return isBind;
        }

        /// <summary>
        /// True only when IsKittyHawk() holds and the app mode is CA classic.
        /// </summary>
        private bool IsGraphTypeBindByVnaView()
        {
            var isBind = false;
            if (IsKittyHawk() && Main_Gui.AppMode == ME.ApplicationMenus.MenuCAClassic)
            {
                isBind = true;
            }
            return isBind;
        }

        /// <summary>
        /// For each marker menu group present in the controller, the buttons are unbound, the new
        /// active trace's marker collection is assigned, and the buttons are rebound. This keeps
        /// the buttons from still pointing at the old collection. The classic and standard groups
        /// are checked separately, so both may be refreshed.
        /// </summary>
        void ActiveTraceMarkerCollectionChangedEvent(object sender, EventArgs e)
        {
            // inject the new marker collection to the marker menu
            if (ContainsMenu(_menuClassicModeActiveMarkerSetup))
            {
                _menuClassicModeActiveMarkerSetup.UnbindingButtons();
                _menuClassicModeMarkerSelection.UnbindingButtons();
                _menuClassicModeActiveMarkerSetup.MarkerView = VnaView.LiveTraces.ActiveTrace.Markers;
                _menuClassicModeMarkerSelection.MarkerView = VnaView.LiveTraces.ActiveTrace.Markers;
                _menuClassicModeActiveMarkerSetup.BindingButtons(SyncContext);
                _menuClassicModeMarkerSelection.BindingButtons(SyncContext);

            }
            if (ContainsMenu(_menuMarkerSetup))
            {
                _menuMarkerSetup.UnbindingButtons();
                _menuMarkerSearch.UnbindingButtons();
                _menuMarkerSelection.UnbindingButtons();
                _menuMarkerSetup.MarkerView = VnaView.LiveTraces.ActiveTrace.Markers;
                _menuMarkerSearch.MarkerView = VnaView.LiveTraces.ActiveTrace.Markers;
                _menuMarkerSelection.MarkerView = VnaView.LiveTraces.ActiveTrace.Markers;
                _menuMarkerSetup.BindingButtons(SyncContext);
                _menuMarkerSearch.BindingButtons(SyncContext);
                _menuMarkerSelection.BindingButtons(SyncContext);
            }
        }

        /// <summary>
        /// Creates the graph-type handler only when none exists; once it does, later calls do
        /// nothing until UnBindGraphType clears the field. The handler's SelectedValue is bound to
        /// VnaView.MeasurementType. The in-list N-ratio button is passed only when _menuNonRatio
        /// exists, otherwise null.
        /// </summary>
        private void BindGraphType()
        {
            if (ContainsMenu(_menuMeasurementSingle))
            {
                IButton buttonGraph = _menuMeasurementSingle.GraphTypeButton;
                IButton buttonNRatio = null;
                IButton buttonNRatioInList = null;

                if (_menuNonRatio != null)
                    buttonNRatioInList = _menuNonRatio.Button;


                if (_graphTypeBindingHandler == null)
                {
                    Binding binding = new Binding("SelectedValue", VnaView, "MeasurementType");
                    _graphTypeBindingHandler = new GraphTypeBindingHandler(SyncContext, buttonGraph, buttonNRatio, buttonNRatioInList)
                                                   {
                                                       DataBinding = binding
                                                   };
                }
            }
        }

        /// <summary>
        /// True only when the active trace's graph type is GroupDelay or Phase; every other type
        /// gives false.
        /// </summary>
        public bool IsCircularGraph()
        {
            var result = false;
            switch (ActiveTraceView.GraphType)
            {
                case GraphTypeEnum.GroupDelay:
                case GraphTypeEnum.Phase:
                    result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// The existing handler is always disposed first, so the null check below always passes. A
        /// new handler is therefore bound to the TraceType of whatever ActiveTraceView is at the
        /// time of the call.
        /// </summary>
        private void BindMeasurementType()
        {
            UnBindMeasurementType();
            if (_measurementTypeBindingHandler == null)
            {
                Binding binding = new Binding("SelectedValue", ActiveTraceView, "TraceType");
                IButton buttonSingle = _menuMeasurementSingle.GraphTypeButton;
                IButton buttonAdvanceGraphType = _menuAdvanceGraphTypeSelection.Button;
                IButton buttonNRatio = null;

                // Each button gets its own int-to-int map. In this one, 0 and 4 map to themselves
                // while 1, 2 and 3 are rotated: 1→2, 2→3, 3→1.
                Dictionary<int, int> singleMeasureMap = new Dictionary<int, int>
                                                             {
                                                                 {0, 0},
                                                                 {3, 1},
                                                                 {1, 2},
                                                                 {2, 3},
                                                                 {4, 4}
                                                             };
                // IsKittyHawk() chooses a four-entry map over a three-entry one. The shared keys
                // differ between them: for example, key 10 maps to 0 in the first and to 2 in the
                // second.
                Dictionary<int, int> advanceMeasurementMap = !IsKittyHawk()
                                                                  ? new Dictionary<int, int>
                                                                        {
                                                                            {10, 0},
                                                                            {8, 1},
                                                                            {7, 2}
                                                                        }
                                                                  : new Dictionary<int, int>
                                                                        {
                                                                            {9, 0},
                                                                            {7, 1},
                                                                            {10, 2},
                                                                            {8, 3}
                                                                        };
                // The IsKittyHawk() variant adds keys 12 and 13 to the pair 5 and 6. Either map is
                // used only when the N-ratio menu exists.
                Dictionary<int, int> nRatioMeasurementMap = !IsKittyHawk()
                                                           ? new Dictionary<int, int>
                                                                 {
                                                                     {5, 0},
                                                                     {6, 1}
                                                                 }
                                                           : new Dictionary<int, int>
                                                                 {
                                                                     {5, 0},
                                                                     {6, 1},
                                                                     {12, 2},
                                                                     {13, 3}
                                                                 };
                // One handler drives all of these buttons from the single TraceType binding, each
                // through its own map.
                var buttonDictionary = new Dictionary<IButton, Dictionary<int, int>>
                                           {
                                               {buttonSingle, singleMeasureMap},
                                               {buttonAdvanceGraphType, advanceMeasurementMap}
                                           };
                // Without _menuNonRatio the handler covers only the single and advance graph-type
                // buttons.
                if (_menuNonRatio != null)
                {
                    buttonNRatio = _menuNonRatio.Button;
                    buttonDictionary.Add(buttonNRatio, nRatioMeasurementMap);
                }
                _measurementTypeBindingHandler = new MultipleNSelectionBindingHandler<int, TraceTypeEnum>(SyncContext, buttonDictionary)
                                                     {
                                                         DataBinding = binding
                                                     };
            }
        }

        /// <summary>
        /// Disposes the handler and clears the field so that the next BindMeasurementType builds a
        /// new one. Does nothing when no handler exists.
        /// </summary>
        void UnBindMeasurementType()
        {
            if (_measurementTypeBindingHandler != null)
            {
                _measurementTypeBindingHandler.Dispose();
                _measurementTypeBindingHandler = null;
            }
        }
        /// <summary>
        /// Same dispose-and-clear pattern for the graph-type handler, so that BindGraphType can
        /// create it again.
        /// </summary>
        void UnBindGraphType()
        {
            if (_graphTypeBindingHandler == null)
            {
                return;
            }
            _graphTypeBindingHandler.Dispose();
            _graphTypeBindingHandler = null;
        }

        /// <summary>
        /// Returns early if a windowing handler already exists. Otherwise, when the windowing
        /// selection menu is present, binds SelectedValue to VnaView.Distance.WindowType and drives
        /// both the DTF setup windowing button and the selection button.
        /// </summary>
        private void BindingWindowing()
        {
            if (_windowingBindingHandler != null)
            {
                return;
            }
            if (ContainsMenu(_menuWindowingSelection))
            {
                IButton windowingButton = _menuWindowingSelection.WindowingSelectionIButton;
                Binding binding = new Binding("SelectedValue", VnaView.Distance, "WindowType");
                IButton dtfButton = _menuDTFSetup.WindowingButton;
                _windowingBindingHandler = new WindowingBindingHandler(SyncContext, dtfButton, windowingButton)
                                               {
                                                   DataBinding = binding
                                               };
            }
        }

        /// <summary>
        /// Dispose and clear, so that BindingWindowing can build the handler again.
        /// </summary>
        void UnBindWindowing()
        {
            if (_windowingBindingHandler == null)
            {
                return;
            }
            _windowingBindingHandler.Dispose();
            _windowingBindingHandler = null;
        }

        /// <summary>
        /// The distance-unit refresh reacts only to DistanceUnit. In VNA mode, however, the
        /// domain-based menu update runs for any property change on the distance view.
        /// </summary>
        [CrossThreadMethod]
        private void DistanceViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DistanceUnit"
                && ContainsMenu(_menuDistance))
            {
                _menuDistance.UpdateMenuUnits();
            }
            if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
            {
                UpdateVnaMenuOnActiveTraceDomainChanged();
            }
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot leave a null to invoke.
        /// </summary>
        private void OnSweepDomainChangedEvent(OneParamEventArg<int> e)
        {
            EventHandler<OneParamEventArg<int>> handler = SweepDomainChangedEvent;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Same copy-then-invoke pattern as OnSweepDomainChangedEvent.
        /// </summary>
        private void OnActiveTraceViewChangedEvent(OneParamEventArg<int> e)
        {
            EventHandler<OneParamEventArg<int>> handler = ActiveTraceViewChangedEvent;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Unbinds the three marker menus, then deactivates only those that belong to the panel
        /// currently shown. Touch is switched off on _activeTrace, the old trace, which is why this
        /// runs before UpdateActiveTraceView.
        /// </summary>
        private void UnBindingMarkerSetup()
        {
            _menuMarkerSearch.UnbindingButtons();
            _menuMarkerSetup.UnbindingButtons();
            _menuMarkerSelection.UnbindingButtons();

            var isActive = true;
            // "CM_Marker" covers both setup and search, and "CM_Marker_Selection" covers only
            // selection. Any other panel leaves isActive false, so touch is not changed.
            switch (activeMenuName)
            {
                case "CM_Marker":
                    _menuMarkerSetup.HandleMenuDeActivation();
                    _menuMarkerSearch.HandleMenuDeActivation();
                    break;
                case "CM_Marker_Selection":
                    _menuMarkerSelection.HandleMenuDeActivation();
                    break;
                default:
                    isActive = false;
                    break;
            }

            if (isActive)
            {
                _activeTrace.Markers.DisableMarkerTouch();
            }
        }

        /// <summary>
        /// Mirror of UnBindingMarkerSetup, but touch is enabled on VnaView.LiveTraces.ActiveTrace.
        /// It must run after UpdateActiveTraceView so that it targets the new trace.
        /// </summary>
        private void BindingMarkerSetup()
        {
            _menuMarkerSetup.BindingButtons(SyncContext);
            _menuMarkerSearch.BindingButtons(SyncContext);
            _menuMarkerSelection.BindingButtons(SyncContext);

            var isActive = true;
            switch (activeMenuName)
            {
                case "CM_Marker":
                    _menuMarkerSetup.HandleMenuActivation();
                    _menuMarkerSearch.HandleMenuActivation();
                    break;
                case "CM_Marker_Selection":
                    _menuMarkerSelection.HandleMenuActivation();
                    break;
                default:
                    isActive = false;
                    break;
            }

            if (isActive)
            {
                VnaView.LiveTraces.ActiveTrace.Markers.EnableMarkerTouch();
            }
        }

        /// <summary>
        /// Classic-mode counterpart of UnBindingMarkerSetup, keyed by the classic setup and
        /// selection panel names.
        /// </summary>
        private void UnBindingClassicMarkerSetup()
        {
            _menuClassicModeActiveMarkerSetup.UnbindingButtons();
            _menuClassicModeMarkerSelection.UnbindingButtons();

            var isActive = true;
            switch (activeMenuName)
            {
                case "ClassicModeMarkerSetup":
                    _menuClassicModeActiveMarkerSetup.HandleMenuDeActivation();
                    break;
                case "ClassicModeMarkerSelection":
                    _menuClassicModeMarkerSelection.HandleMenuDeActivation();
                    break;
                default:
                    isActive = false;
                    break;
            }

            if (isActive)
            {
                _activeTrace.Markers.DisableMarkerTouch();
            }
        }

        /// <summary>
        /// Classic-mode counterpart of BindingMarkerSetup. Touch is re-enabled only if a classic
        /// marker panel is the active one.
        /// </summary>
        private void BindingClassicMarkerSetup()
        {
            _menuClassicModeActiveMarkerSetup.BindingButtons(SyncContext);
            _menuClassicModeMarkerSelection.BindingButtons(SyncContext);

            var isActive = true;
            switch (activeMenuName)
            {
                case "ClassicModeMarkerSetup":
                    _menuClassicModeActiveMarkerSetup.HandleMenuActivation();
                    break;
                case "ClassicModeMarkerSelection":
                    _menuClassicModeMarkerSelection.HandleMenuActivation();
                    break;
                default:
                    isActive = false;
                    break;
            }

            if (isActive)
            {
                VnaView.LiveTraces.ActiveTrace.Markers.EnableMarkerTouch();
            }
        }

        /// <summary>
        /// Unbinds the common and single limit menus. Limit touch on the old trace is turned off
        /// only while the limit panel is showing.
        /// </summary>
        private void UnBindingLimit()
        {
            _menuLimitCommon.UnbindingButtons();
            _menuLimitSingle.UnbindingButtons();

            if (activeMenuName.Equals(VnaMenusPanel.CM_Limit.ToString()))
            {
                var limitLineController = _activeTrace.LimitLineController;
                limitLineController.DisableLimitTouch();
            }
        }

        /// <summary>
        /// Rebinds the same two menus and turns on limit touch for the current live active trace
        /// when the limit panel is showing.
        /// </summary>
        private void BindingLimit()
        {
            _menuLimitCommon.BindingButtons(SyncContext);
            _menuLimitSingle.BindingButtons(SyncContext);

            if (activeMenuName.Equals(VnaMenusPanel.CM_Limit.ToString()))
            {
                var limitLineController = VnaView.LiveTraces.ActiveTrace.LimitLineController;
                limitLineController.EnableLimitTouch();
            }
        }

        /// <summary>
        /// Advance-mode variant that unbinds the active advance limit menu instead of the single
        /// limit menu.
        /// </summary>
        private void UnBindingAdvanceLimit()
        {
            _menuLimitCommon.UnbindingButtons();
            _menuActiveLimitAdvance.UnbindingButtons();

            if (activeMenuName.Equals(VnaMenusPanel.CM_Limit.ToString()))
            {
                var limitLineController = _activeTrace.LimitLineController;
                limitLineController.DisableLimitTouch();
            }
        }

        /// <summary>
        /// Besides enabling touch, this path also calls HandleMenuActivation on the advance limit
        /// menu when the limit panel is showing.
        /// </summary>
        private void BindingAdvanceLimit()
        {
            _menuLimitCommon.BindingButtons(SyncContext);
            _menuActiveLimitAdvance.BindingButtons(SyncContext);

            if (activeMenuName.Equals(VnaMenusPanel.CM_Limit.ToString()))
            {
                var limitLineController = VnaView.LiveTraces.ActiveTrace.LimitLineController;
                limitLineController.EnableLimitTouch();
                _menuActiveLimitAdvance.HandleMenuActivation();
            }
        }

        /// <summary>
        /// VNA mode. Every menu is unbound while _activeTrace still holds the old trace, the trace
        /// is swapped, then the menus are rebound in the same order. The time-domain menu is
        /// included only once it has been initialized. The domain-based menu update runs last,
        /// after all bindings are in place.
        /// </summary>
        private void LiveActiveTraceChangedVna()
        {
            _menuVnaAmplitude.UnbindingButtons();
            _menuSmithChartAmplitude.UnbindingButtons();

            UnBindingMarkerSetup();
            UnBindingAdvanceLimit();

            _menuVnaMeasurement.UnbindingActiveTraceMenus();

            if (_isTDSetupInitialized && _menuTDTraceSetup != null)
            {
                _menuTDTraceSetup.UnbindingButtons();
            }
            _menuUserDefineSetup.UnbindingButtons();
            UpdateActiveTraceView();
            _menuVnaAmplitude.BindingButtons(SyncContext);
            _menuSmithChartAmplitude.BindingButtons(SyncContext);
            
            BindingMarkerSetup();
            BindingAdvanceLimit();

            _menuVnaMeasurement.BindingActiveTraceMenus(SyncContext);
            if (_isTDSetupInitialized && _menuTDTraceSetup != null)
            {
                _menuTDTraceSetup.BindingButtons(SyncContext);
            }
            _menuUserDefineSetup.BindingButtons(SyncContext);
            
            UpdateVnaMenuOnActiveTraceDomainChanged();
        }

        /// <summary>
        /// CA advance mode handles fewer menus. The sweep setup's domain is copied from the new
        /// trace only when the sweep setup panel is the active key.
        /// </summary>
        private void LiveActiveTraceChangedAdvance()
        {
            _menuAmplitude.UnbindingButtons();
            UnBindingMarkerSetup();
            UnBindingAdvanceLimit();

            UpdateActiveTraceView();
            _menuAmplitude.BindingButtons(SyncContext);
            BindingMarkerSetup();
            BindingAdvanceLimit();
            if (ActiveMenuKeyName.Equals(VnaMenusPanel.CM_SweepSetup.ToString()))
            {
                _menuSweepSetup.SweepDomain = _activeTrace.SweepDomain;
            }
        }

        /// <summary>
        /// CA classic mode uses the classic marker menus and the single limit menu in place of the
        /// advance ones.
        /// </summary>
        private void LiveActiveTraceChangedClassic()
        {
            _menuAmplitude.UnbindingButtons();

            UnBindingClassicMarkerSetup();
            UnBindingLimit();


            UpdateActiveTraceView();
            _menuAmplitude.BindingButtons(SyncContext);

            BindingClassicMarkerSetup();
            BindingLimit();
            if (ActiveMenuKeyName.Equals(VnaMenusPanel.CM_SweepSetup.ToString()))
            {
                _menuSweepSetup.SweepDomain = _activeTrace.SweepDomain;
            }
        }

        /// <summary>
        /// ActiveTrace changes should be updated active menu and Submenu
        /// based on VNA mode and Active Trace ( Yellow highlited ) trace name.
        /// </summary>
        [CrossThreadMethod]
        private void LiveTraceActiveTraceChangedEvent(object sender, EventArgs e)
        {
            // Any app mode other than these three leaves the bindings unchanged.
            switch (Main_Gui.AppMode)
            {
                case ApplicationMenus.MenuVna:
                    LiveActiveTraceChangedVna();
                    break;
                case ApplicationMenus.MenuCAAdvance:
                    LiveActiveTraceChangedAdvance();
                    break;
                case ApplicationMenus.MenuCAClassic:
                    LiveActiveTraceChangedClassic();
                    break;
            }
        }

        /// <summary>
        /// Enter is always marked handled. Escape is handled only when the current menu has a
        /// previous menu, which is then loaded under _lockObj. Any other key passes through, so
        /// e.Handled stays unchanged.
        /// </summary>
        private void MenuControllerKeyDown(object sender, KeyEventArgs e)
        {
            var bHandled = false;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        bHandled = true;
                        break;
                    case Keys.Escape:
                        if (this[activeMenuName].HasPrevMenu)
                        {
                            LoadPrevActiveMenu();
                            bHandled = true;
                        }
                        break;
                }
            }

            if (bHandled)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Acts only in CA classic mode and ignores left and right. Up and twiddle-up step the
        /// single limit value up; every other key, down included, steps it down.
        /// </summary>
        private void PerformLimitLineStep(MenuKeysCode keyCode)
        {
            if (Main_Gui.AppMode != ME.ApplicationMenus.MenuCAClassic)
            {
                return;
            }
            if (keyCode == MenuKeysCode.KEY_LEFT
                || keyCode == MenuKeysCode.KEY_RIGHT)
            {
                return;
            }
            var direction = keyCode == MenuKeysCode.KEY_TWIDDLE_UP
                            || keyCode == MenuKeysCode.KEY_UP
                                ? Direction.Up
                                : Direction.Low;


            VnaView.LiveTraces.ActiveTrace.LimitLineController.RaiseProperyStepChangeEvent("SingleLimitValue", direction);
        }



        /// <summary>
        /// Uses the other axis from the limit step: up and down are ignored. Twiddle-down and right
        /// step down, and every other key steps up, so KEY_LEFT or KEY_TWIDDLE_UP moves the marker
        /// up. There is no app-mode check.
        /// </summary>
        private void PerformMarkerStep(MenuKeysCode keyCode)
        {
            if (keyCode == MenuKeysCode.KEY_UP
                || keyCode == MenuKeysCode.KEY_DOWN)
            {
                return;
            }
            var direction = keyCode == MenuKeysCode.KEY_TWIDDLE_DOWN
                            || keyCode == MenuKeysCode.KEY_RIGHT
                                ? Direction.Low
                                : Direction.Up;


            VnaView.LiveTraces.ActiveTrace.Markers.ActiveMarker.RaiseProperyStepChangeEvent("Marker", direction);
        }



        /// <summary>
        /// The four names are compared with the non-short-circuit |, so all four comparisons run;
        /// the result is the same as with ||. The _isInMarkerMenu flag makes touch change only when
        /// moving into or out of the marker menus, not on each move between their submenus.
        /// </summary>
        private void ToggleMarkerTouch(string keyname)
        {
            var markerRoot = VnaMenusPanel.CM_Marker.ToString();
            var markerSelectionName = VnaMenusPanel.CM_Marker_Selection.ToString();
            var markerSetupName = VnaMenusPanel.ClassicModeMarkerSetup.ToString();
            var markerSelectionNameForClassic = VnaMenusPanel.ClassicModeMarkerSelection.ToString();

            var markers = VnaView.LiveTraces.ActiveTrace.Markers;
            if (keyname.CompareTo(markerRoot) == 0 |
                keyname.CompareTo(markerSelectionName) == 0 |
                keyname.CompareTo(markerSetupName) == 0 |
                keyname.CompareTo(markerSelectionNameForClassic) == 0)
            {           ////marker menu or one of its sub menu
                if (_isInMarkerMenu == false)
                {
                    markers.EnableMarkerTouch();
                    _isInMarkerMenu = true;
                }
            }
            else
            {       ////not in marker menu anymore
                if (_isInMarkerMenu)
                {
                    markers.DisableMarkerTouch();
                    _isInMarkerMenu = false;
                }
            }
        }

        /// <summary>
        /// Sets the time-domain response type to Bandpass on every live trace, whatever its current
        /// setting.
        /// </summary>
        internal void UpdateAllTracesToBandPass()
        {
            foreach (var trace in VnaView.LiveTraces.Traces)
            {
                trace.TimeDomainTraceSetup.ResponseType = TDResponseType.Bandpass;
            }
        }

        /// <summary>
        /// True only when the TimeDomain_2 option is installed and the app is in VNA mode.
        /// </summary>
        internal bool IsTimeDomainAvailable()
        {
            var bolTDAvailable = false;
            if ((SystemConfigurable.IsOptionInstalled(SystemOptionBit.TimeDomain_2)
                && Main_Gui.AppMode == ME.ApplicationMenus.MenuVna)
               )
            {
                bolTDAvailable = true;
            }
            return bolTDAvailable;
        }

        #region Activate Limit Line Touch

        /// <summary>
        /// Limit touch is first turned off on every live trace, then turned back on for the active
        /// trace only if the key is the limit panel. As a result, at most one trace has limit touch
        /// after the call.
        /// </summary>
        private void ToggleLimitLineTouch(string keyname)
        {
            var limitLineRoot = VnaMenusPanel.CM_Limit.ToString();

            foreach (var limitLineController in VnaView.LiveTraces.Traces.Select(trace => trace.LimitLineController))
            {
                limitLineController.DisableLimitTouch();
            }

            if (keyname.CompareTo(limitLineRoot) == 0)
            {           ////limit menu
                var limitLineController = VnaView.LiveTraces.ActiveTrace.LimitLineController;
                limitLineController.EnableLimitTouch();
            }
        }

        #endregion

        /// <summary>
        /// The do-while runs the action once even for a key already released, then repeats it every
        /// 30 ms while controller.IsKeyDown stays true. Thread.Sleep blocks the running thread
        /// between repetitions.
        /// </summary>
        [Async]
        private void Repeat(Action action, MenuController controller)
        {
            do
            {
                action.Invoke();
                Thread.Sleep(30);
            } while (controller.IsKeyDown);
        }
        /// <summary>
        /// Disposes the designer's component container, when there is one, before the base class
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MenuController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "MenuController";
            this.Size = new System.Drawing.Size(150, 417);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MenuControllerKeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
