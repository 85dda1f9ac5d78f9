/*
 * Builds the instrument's soft-key menus and wires each one to the view data it edits. Every
 * Create method follows the same pattern: construct a menu only if its field is still null,
 * refresh the view or trace references it needs from VnaView on every call, then register it under
 * a panel key with ComposeMenu. Because menu objects live in fields and are reused, the classic
 * and non-classic layouts share the same Frequency, Distance, DTF setup and windowing instances.
 * VnaView must be set before any Create method that reads it, and selection submenus must be
 * composed before a parent menu takes their Button. The SegmentLimitEditActived property switches
 * the segment limit menu between table edit and normal mode, saving and restoring the active
 * trace's marker display mode around the edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using OpenNETCF.Windows.Forms;

using EvreRex.TransparentControls;
using EvreRex.ToolBar;
using EvreRex.TrackBar;
using EvreRex.ProgressBar;

using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Core;
using ZENDARO.Configurable;
using ZENDARO.PublicInterfaces;
using ZENDARO.SysServices;


using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;

using ZENDARO.Gui.VnaGui.ClassicModeSelection;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Gui.VnaGui.VnaCalibration;
using ZENDARO.Gui.VnaGui.DTFAid;
using ZENDARO.Gui.VnaGui.Components.CableList;
using ZENDARO.Gui.VnaGui.Components.Menus;

using ZENDARO.VnaApp;
using ZENDARO.VnaGui.Components;
using ZENDARO.VnaGui.Components.Menus;
using ZENDARO.VnaGui.VnaGui;
using ZENDARO.VnaGui.View;

using ZENDARO.Gui.DisplayControl;

namespace ZENDARO.Gui.VnaGui.Components
{
    public partial class MenuController : BaseMenuController
    {
        private ClassicModeSelector _classicModeSelector;
        private DTFAidSetup _dtfAidSetup;
        private CableListWindow _cableListWindow;
        private VnaCalInfoWindow _calInfoWindow;

        /// <summary>
        /// Panels returned by ComposeMenu for selection submenus; each one assigned in the code
        /// below is marked HasPrevMenu right after it is composed.
        /// </summary>
        private CollapsiblePanel _cmDataPointsSelection;
        private CollapsiblePanel _cmMarkerDisplayType;
        private CollapsiblePanel _cmMarkerSelection;
        private CollapsiblePanel _cmTraceDisplay;
        private CollapsiblePanel _cmTraceMath;
        private CollapsiblePanel _cmWindowingSelection;
        private CollapsiblePanel _vnaTraceSelection;
        private CollapsiblePanel _vnaSParamSelection;
        private CollapsiblePanel _vnaDomainSelection;
        private CollapsiblePanel _vnaNumOfTracesSelection;
        private CollapsiblePanel _vnaTraceLayoutSelection;
        private CollapsiblePanel _vnaNumeratorSelection; 
        private CollapsiblePanel _vnaDrivingPortSelection;  

        bool _isActiveTraceListenerRegistered, _isInMarkerMenu;

        // Amplitude:
        AmplitudeMenu _menuAmplitude;
        SmithChartAmplitudeMenu _menuSmithChartAmplitude;

        // Cal:
        ZENDARO.VnaGui.Components.Menus.CalibrationMenu _menuCalibration;

        // Data Points:
        ZENDARO.VnaGui.Components.Menus.DataPointsSelectionMenu _menuDataPointsSelection;

        // Distance:
        DistanceMenu _menuDistance;

        // Time:
        TimeMenu _menuTime;

        // DTF Setup:
        DTFSetupMenu _menuDTFSetup;

        // Frequency:
        FrequencyMenu _menuFrequency;

        // InstaCal Controls:
        ZENDARO.VnaGui.Components.Menus.InstaCalControlsMenu _menuInstaCalControls;

        // Limit:
        ZENDARO.VnaGui.Components.Menus.CommonLimitMenu _menuLimitCommon;
        ZENDARO.VnaGui.Components.Menus.SingleLimitMenu _menuLimitSingle;
        private AdvanceActiveLimitMenu _menuActiveLimitAdvance;

        //Marker:
        ZENDARO.VnaGui.Components.Menus.MarkerDisplayTypeMenu _menuMarkerDisplayType;
        ZENDARO.VnaGui.Components.Menus.MarkerSearchMenu _menuMarkerSearch;
        ZENDARO.VnaGui.Components.Menus.MarkerSelectionMenu _menuMarkerSelection;
        ZENDARO.VnaGui.Components.Menus.MarkerSetupMenu _menuMarkerSetup;

        // Classic Mode Makrer
        ZENDARO.VnaGui.Components.Menus.ClassicModeMarkerSelectionMenu _menuClassicModeMarkerSelection;
        ZENDARO.VnaGui.Components.Menus.ClassicModeMarkerSetupMenu _menuClassicModeActiveMarkerSetup;

        // Measurement:
        ZENDARO.VnaGui.Components.Menus.SingleMeasurementMenu _menuMeasurementSingle;

        // Sweep Setup:
        AdvanceSweepSetupMenu _menuSweepSetup;
        VnaSweepSetupMenu _menuVnaSweepSetup;

        // Port Configuration:
        ConfigurePortMenu _menuConfigurePort1;
        ConfigurePortMenu _menuConfigurePort2;
        PowerSetupMenu _menuPowerSetup;

        // Trace Menu:
        ZENDARO.VnaGui.Components.Menus.TraceMenu _menuTrace;
        ZENDARO.VnaGui.Components.Menus.TraceDisplayMenu _menuTraceDisplay;
        ZENDARO.VnaGui.Components.Menus.TraceMathMenu _menuTraceMath;

        // Cal:
        VnaCalibrationHandler _vnaCalHandler;

        // Window Selection:
        WindowingSelectionMenu _menuWindowingSelection;

        // Vna Measurement:
        ZENDARO.VnaGui.Components.Menus.VnaMeasurementMenu _menuVnaMeasurement;

        /// <summary>
        /// Selection submenus whose Button is handed to a parent menu; each is built with
        /// InvokeMenuKeyName set to the panel key of that parent, e.g. VnaMeasurement for the
        /// trace, S-parameter and domain selectors.
        /// </summary>
        SelectionMenuWithNotification _menuTraceSelection;
        SelectionMenuWithNotification _menuSParamSelection;
        SelectionMenuWithNotification _menuDomainSelection;
        SelectionMenuWithNotification _menuNumOfTracesSelection;
        SelectionMenuWithNotification _menuTraceLayoutSelection;

        // Vna Display:
        DisplayMenu _menuDisplay;

        /// <summary>
        /// Graph type selector shared by the Sonic and KittyHawk advanced measurement layouts; its
        /// key names are fixed by whichever of the two Create methods builds it first.
        /// </summary>
        SelectionMenuWithNotification _menuAdvanceGraphTypeSelection;    

        // Vna Non-Ratio:
        SelectionMenuWithNotification _menuNonRatio;

        SelectionMenuWithNotification _menuTraceDataSelection;

        // Vna Amplitude:
        ZENDARO.VnaGui.Components.Menus.VnaAmplitudeMenu _menuVnaAmplitude;
        
        // Sweep state:
        SelectionMenuWithNotification _menuSweepStateSelection;

        SelectionMenuWithNotification _menuNumeratorSelection;
        SelectionMenuWithNotification _menuDrivingPortSelection;

        GraphTypeBindingHandler _graphTypeBindingHandler;
        WindowingBindingHandler _windowingBindingHandler;
        MultipleNSelectionBindingHandler<int, GuiEnum.TraceTypeEnum> _measurementTypeBindingHandler;

        ITrace _activeTrace;
        /// <summary>
        /// Backing field for SegmentLimitEditActived; it only becomes true while
        /// SegmentLimitEditAllowed is true.
        /// </summary>
        bool _segmentLimitEditActived;

        // Menu controller is the controller of the Menu view.  The backend model of Menu view
        // includes aplication modes (CM/VNA) for application mode mapping, menu list (MR) of
        // menu creation map order of menu creation in Main_Gui
        Dictionary<ApplicationMenus, Dictionary<MenuKeysCode, Func<bool>>> _menusKeyMapping;
        /// <summary>
        /// Keyed by instrument, then application menu mode, then an integer, each entry leading to
        /// a creation action.
        /// </summary>
        Dictionary<Configurable.InstrumentEnum, Dictionary<ApplicationMenus, Dictionary<int, Action>>> _menusCreationMap;
        /// <summary>
        /// Keyed by instrument and application menu mode, each entry holding a list of callbacks
        /// that take a trace.
        /// </summary>
        Dictionary<Configurable.InstrumentEnum, Dictionary<ApplicationMenus, List<Action<ITrace>>>> _activeTraceViewMap;

        public event EventHandler<OneParamEventArg<int>> ActiveTraceViewChangedEvent;
        public event EventHandler<OneParamEventArg<int>> SweepDomainChangedEvent;

        /// <summary>
        /// Marker display mode of the active trace, captured when segment limit editing starts and
        /// written back when it ends.
        /// </summary>
        GuiEnum.MarkerDisplayMode _currentMarkerDisplayMode;
        SegmentLimitMenu _menuSegmentLimit;

        SelectionMenuWithNotification _menuAdvanceLimitStateSelection;

        SelectionMenuWithNotification _menuTDResponseTypeSelection;
        TraceDomainSetupMenu _menuTDTraceSetup;
        UserDefineMenu _menuUserDefineSetup;

        /// <summary>
        /// Set to true only when the TimeDomain_2 option is installed and
        /// CreateTDTraceSettingsMenus gets past its option check; it is never cleared in this code.
        /// </summary>
        bool _isTDSetupInitialized;
        /// <summary>
        /// Sweep domain recorded for the menus; CreateFreqDistanceMenus resets it to Frequency
        /// every time it builds the combined frequency/distance panel.
        /// </summary>
        private VnaEnum.SweepDomainEnum _menuActiveDomain;

        internal bool IsKeyDown = false;

        private System.ComponentModel.IContainer components;


        public ActionListMenu EscEnterMenu { get; private set; }

        /// <summary>
        /// Only this class can change it; while it is false, setting SegmentLimitEditActived to
        /// true leaves the flag false.
        /// </summary>
        public bool SegmentLimitEditAllowed { get; private set; }

        /// <summary>
        /// Turning editing on puts the segment limit menu into table edit mode and hides markers
        /// and the marker table; turning it off reverses both. The app control panel is activated
        /// or deactivated to match.
        /// </summary>
        public bool SegmentLimitEditActived
        {
            get { return _segmentLimitEditActived; }
            set
            {
                // Assigning the current value again returns early. Without this, a second true
                // would save MarkerAndTableOff as the mode to restore, and leaving edit mode would
                // keep markers hidden.
                if (_segmentLimitEditActived == value)
                {
                    return;
                }

                if (SegmentLimitEditAllowed)
                {
                    _segmentLimitEditActived = value;
                    if (_segmentLimitEditActived)
                    {
                        DialogHandler.ActivateAppCtrlPanel(true);
                        _menuSegmentLimit.ActiveCtrlType = LimitCtrlType.Table;
                        _menuSegmentLimit.EditMode(true);
                        // The mode is saved only when VnaView exists. If VnaView is null on entry,
                        // the exit path restores whatever _currentMarkerDisplayMode held from an
                        // earlier edit.
                        if (VnaView != null)
                        {
                            _currentMarkerDisplayMode = VnaView.LiveTraces.ActiveTrace.Markers.MarkerDisplayMode;
                            VnaView.LiveTraces.ActiveTrace.Markers.MarkerDisplayMode = GuiEnum.MarkerDisplayMode.MarkerAndTableOff;
                        }
                    }
                    else
                    {
                        DialogHandler.ActivateAppCtrlPanel(false);
                        _menuSegmentLimit.ActiveCtrlType = LimitCtrlType.None;
                        _menuSegmentLimit.EditMode(false);
                        if (VnaView != null)
                        {
                            VnaView.LiveTraces.ActiveTrace.Markers.MarkerDisplayMode = _currentMarkerDisplayMode;
                        }
                    }
                }
                else
                {
                    // When editing is not allowed, the flag is forced to false and the app control
                    // panel is deactivated. The segment limit menu and the marker mode are left
                    // unchanged.
                    _segmentLimitEditActived = false;
                    DialogHandler.ActivateAppCtrlPanel(false);
                }
            }
        }

        private readonly object _lockObj = new object();

        /// <summary>
        /// Sets the starting panel key and fills the key, creation and trace view maps before any
        /// menu is composed.
        /// </summary>
        public MenuController()
        {
            ActiveMenuKeyName = VnaMenusPanel.CM_Measurement.ToString();
            PopulateMenuKeyMap();
            PopulateMenuCreationMap();
            PopulateActiveTraceViewMap();
        }

        /// <summary>
        /// One SingleMeasurementMenu is shared by every measurement layout; only the first call
        /// constructs it, and later calls compose the same instance again.
        /// </summary>
        private void CreateMeasurementMenu()
        {
            if (_menuMeasurementSingle == null)
            {
                _menuMeasurementSingle = new SingleMeasurementMenu();
            }
            ComposeMenu(VnaMenusPanel.CM_Measurement.ToString(), _menuMeasurementSingle);
        }

        /// <summary>
        /// Composes three menus into the CM_Measurement panel in this order: the single measurement
        /// menu, the graph type selector, and the display menu. The display menu has
        /// NonCollapsibleMenu set just before it is composed.
        /// </summary>
        private void CreateSonicAdvanceMeasurementMenu()
        {
            if (_menuMeasurementSingle == null)
            {
                _menuMeasurementSingle = new SingleMeasurementMenu();
            }
            ComposeMenu(VnaMenusPanel.CM_Measurement.ToString(), _menuMeasurementSingle);

            if (_menuAdvanceGraphTypeSelection == null)
            {
                _menuAdvanceGraphTypeSelection = new SelectionMenuWithNotification
                {
                    MenuName = "AdvanceGraphType",
                    KeyNames = MenuEnum.SonicAdvancedGraphTypeStrings,
                    InvokeMenuKeyName = VnaMenusPanel.CM_Measurement.ToString()
                };
            }
            ComposeMenu(VnaMenusPanel.CM_Measurement.ToString(), _menuAdvanceGraphTypeSelection);

            if (_menuDisplay == null)
            {
                _menuDisplay = new DisplayMenu(SystemConfigurable.InstrumentName);
            }
            _menuDisplay.NonCollapsibleMenu = true;
            ComposeMenu(VnaMenusPanel.CM_Measurement.ToString(), _menuDisplay);
        }

        /// <summary>
        /// Matches the Sonic layout except that the graph type selector uses the KittyHawk graph
        /// type strings. This holds only if this method creates that selector, because the null
        /// check keeps whichever key set was built first.
        /// </summary>
        private void CreateKittyHawkAdvanceMeasurementMenu()
        {
            if (_menuMeasurementSingle == null)
            {
                _menuMeasurementSingle = new SingleMeasurementMenu();
            }
            ComposeMenu(VnaMenusPanel.CM_Measurement.ToString(), _menuMeasurementSingle);

            if (_menuAdvanceGraphTypeSelection == null)
            {
                _menuAdvanceGraphTypeSelection = new SelectionMenuWithNotification
                {
                    MenuName = "AdvanceGraphType",
                    KeyNames = MenuEnum.KittyHawkAdvancedGraphTypeStrings,
                    InvokeMenuKeyName = VnaMenusPanel.CM_Measurement.ToString()
                };
            }
            ComposeMenu(VnaMenusPanel.CM_Measurement.ToString(), _menuAdvanceGraphTypeSelection);

            if (_menuDisplay == null)
            {
                _menuDisplay = new DisplayMenu(SystemConfigurable.InstrumentName);
            }
            _menuDisplay.NonCollapsibleMenu = true;
            ComposeMenu(VnaMenusPanel.CM_Measurement.ToString(), _menuDisplay);
        }

        /// <summary>
        /// Builds the VNA measurement panel and its selection submenus. Each selector is composed
        /// under its own panel key and marked HasPrevMenu. The VnaMeasurementMenu then receives
        /// their buttons, followed by the time domain setup and the user-defined response menu.
        /// </summary>
        private void CreateVnaMeasurementMenus()
        {
            //Active Trace, SParam, Domain, Number of Traces and Trace Layout.
            if (_menuTraceSelection == null)
            {
                _menuTraceSelection = new SelectionMenuWithNotification
                {
                    MenuName = MenuEnum.VnaMeasMenuKeyStrings[0],
                    KeyNames = MenuEnum.TraceNumStrings,
                    InvokeMenuKeyName = VnaMenusPanel.VnaMeasurement.ToString()
                };
            }
            _vnaTraceSelection = ComposeMenu(VnaMenusPanel.VnaTraceSelection.ToString(), _menuTraceSelection);
            _vnaTraceSelection.HasPrevMenu = true;

            if (_menuSParamSelection == null)
            {
                _menuSParamSelection = new SelectionMenuWithNotification
                {
                    MenuName = MenuEnum.VnaMeasMenuKeyStrings[1],
                    KeyNames = MenuEnum.SParamStrings,
                    InvokeMenuKeyName = VnaMenusPanel.VnaMeasurement.ToString()
                };
            }
            _vnaSParamSelection = ComposeMenu(VnaMenusPanel.VnaSParamSelection.ToString(), _menuSParamSelection);
            _vnaSParamSelection.HasPrevMenu = true;

            // Runs between the S-parameter and domain selectors. It reads
            // VnaView.LiveTraces.ActiveTrace, so both the view and an active trace must exist at
            // this point.
            CreateUserDefineResponseMenus();

            if (_menuDomainSelection == null)
            {
                // The first two domain types are always offered, and the third is added only with
                // the TimeDomain_2 option, giving 2 keys without the option and 3 with it. The
                // list is built only on first creation, so an option installed later does not add
                // a key.
                var keyNames = new List<string>
                {
                    MenuEnum.DomainTypeStrings[0],
                    MenuEnum.DomainTypeStrings[1]
                };
                if (SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2))
                {
                    keyNames.Add(MenuEnum.DomainTypeStrings[2]);
                }

                _menuDomainSelection = new SelectionMenuWithNotification
                {
                    MenuName = MenuEnum.VnaMeasMenuKeyStrings[3],
                    KeyNames = keyNames.ToArray(),
                    InvokeMenuKeyName = VnaMenusPanel.VnaMeasurement.ToString()
                };
            }
            _vnaDomainSelection = ComposeMenu(VnaMenusPanel.VnaDomainSelection.ToString(), _menuDomainSelection);
            _vnaDomainSelection.HasPrevMenu = true;

            if (_menuNumOfTracesSelection == null)
            {
                // Trace count choices are fixed to four keys, "1" through "4".
                _menuNumOfTracesSelection = new SelectionMenuWithNotification
                {
                    MenuName = MenuEnum.VnaMeasMenuKeyStrings[4],
                    KeyNames = new[] { "1", "2", "3", "4" },
                    InvokeMenuKeyName = VnaMenusPanel.VnaMeasurement.ToString(),
                };
            }
            _vnaNumOfTracesSelection = ComposeMenu(VnaMenusPanel.VnaNumOfTracesSelection.ToString(), _menuNumOfTracesSelection);
            _vnaNumOfTracesSelection.HasPrevMenu = true;

            if (_menuTraceLayoutSelection == null)
            {
                _menuTraceLayoutSelection = new SelectionMenuWithNotification
                {
                    MenuName = MenuEnum.VnaMeasMenuKeyStrings[5],
                    KeyNames = MenuEnum.LayoutStrings,
                    InvokeMenuKeyName = VnaMenusPanel.VnaMeasurement.ToString(),
                };
            }
            _vnaTraceLayoutSelection = ComposeMenu(VnaMenusPanel.VnaTraceLayoutSelection.ToString(), _menuTraceLayoutSelection);
            _vnaTraceLayoutSelection.HasPrevMenu = true;

            if (_menuVnaMeasurement == null)
            {
                _menuVnaMeasurement = new VnaMeasurementMenu();
            }
            // The wiring runs on every call, even when the menu already exists. It must come after
            // all five selectors are built, because each property receives that selector's Button.
            _menuVnaMeasurement.MenuCtrl = this;
            _menuVnaMeasurement.ActiveTraceSelection = _menuTraceSelection.Button;
            _menuVnaMeasurement.SParamSelection = _menuSParamSelection.Button;
            _menuVnaMeasurement.DomainSelection = _menuDomainSelection.Button;
            _menuVnaMeasurement.NumOfTracesSelection = _menuNumOfTracesSelection.Button;
            _menuVnaMeasurement.TraceLayoutSelection = _menuTraceLayoutSelection.Button;
            ComposeMenu(VnaMenusPanel.VnaMeasurement.ToString(), _menuVnaMeasurement);

            // The time domain setup is composed into VnaMeasurement before the user-defined
            // response menu, and only when the option is installed.
            CreateTDTraceSettingsMenus();

            ComposeMenu(VnaMenusPanel.VnaMeasurement.ToString(), _menuUserDefineSetup);
        }

        /// <summary>
        /// Creates the numerator and driving port selectors, each in its own panel with HasPrevMenu
        /// set, and hands their buttons to the user-defined response menu. That menu is composed by
        /// the caller, not here.
        /// </summary>
        private void CreateUserDefineResponseMenus()
        {
            // Numerator and Driving Port.
            if (_menuNumeratorSelection == null)
            {
                _menuNumeratorSelection = new SelectionMenuWithNotification
                {
                    MenuName = "Numerator",
                    KeyNames = MenuEnum.NumeratorStrings,
                    InvokeMenuKeyName = VnaMenusPanel.VnaMeasurement.ToString()
                };
            }
            _vnaNumeratorSelection = ComposeMenu(VnaMenusPanel.VnaResponseNumeratorSelection.ToString(), _menuNumeratorSelection);
            _vnaNumeratorSelection.HasPrevMenu = true;

            if (_menuDrivingPortSelection == null)
            {
                _menuDrivingPortSelection = new SelectionMenuWithNotification
                {
                    MenuName = "Driving Port",
                    KeyNames = MenuEnum.DrivingPortStrings,
                    InvokeMenuKeyName = VnaMenusPanel.VnaMeasurement.ToString()
                };
            }
            _vnaDrivingPortSelection = ComposeMenu(VnaMenusPanel.VnaResponseDrivingPortSelection.ToString(), _menuDrivingPortSelection);
            _vnaDrivingPortSelection.HasPrevMenu = true;

            if (_menuUserDefineSetup == null)
            {
                _menuUserDefineSetup = new UserDefineMenu();
            }
            // The trace is refreshed from the current active trace on every call, even when the
            // menu already exists.
            _menuUserDefineSetup.Trace = VnaView.LiveTraces.ActiveTrace;
            _menuUserDefineSetup.NumeratorSelectionButton = _menuNumeratorSelection.Button;
            _menuUserDefineSetup.DrivingPortSelectionButton = _menuDrivingPortSelection.Button;
        }

        /// <summary>
        /// Without the TimeDomain_2 option this returns at once, so neither the setup menu nor the
        /// response type selector is created or composed.
        /// </summary>
        private void CreateTDTraceSettingsMenus()
        {
            if (!SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2))
            {
                return;
            }

            _isTDSetupInitialized = true;

            if (_menuTDTraceSetup == null)
            {
                _menuTDTraceSetup = new TraceDomainSetupMenu();
            }
            _menuTDTraceSetup.TimeDomainView = VnaView.TimeDomain;
            ComposeMenu(VnaMenusPanel.VnaMeasurement.ToString(), _menuTDTraceSetup);

            if (_menuTDResponseTypeSelection == null)
            {
                // Key names come from VnaView.TimeDomain.AvailableResponseType, each mapped
                // through TimeDomainResponseTypeToString. Every available type needs an entry in
                // that map, because the dictionary indexer throws on a missing key. The list is
                // captured once, when the selector is first created.
                var sweepRangeStrings =
                    VnaView.TimeDomain.AvailableResponseType.Select(
                            responseType => GuiEnum.TimeDomainResponseTypeToString[responseType])
                        .ToList();

                _menuTDResponseTypeSelection = new SelectionMenuWithNotification
                {
                    MenuName = "TD Response",
                    KeyNames = sweepRangeStrings.ToArray(),
                    InvokeMenuKeyName = VnaMenusPanel.VnaMeasurement.ToString(),
                };
            }
            {
                // The selector panel is composed on every call, even when the selector already
                // exists. The setup menu is then given the selector.
                var tdSelectionMenu = ComposeMenu(VnaMenusPanel.TDResponseTypeSelection.ToString(), _menuTDResponseTypeSelection);
                tdSelectionMenu.HasPrevMenu = true;
                _menuTDTraceSetup.ResponseTypeSelectionButton = _menuTDResponseTypeSelection;
            }
        }

        /// <summary>
        /// Builds the combined CM_FreqDist panel: frequency, distance, a time menu in some cases,
        /// DTF setup, and then the windowing selector in its own panel. Each menu is bound to the
        /// matching VnaView sub-view before it is composed.
        /// </summary>
        private void CreateFreqDistanceMenus()
        {
            _menuActiveDomain = VnaEnum.SweepDomainEnum.Frequency;

            // Frequency:
            if (_menuFrequency == null)
            {
                _menuFrequency = new FrequencyMenu(SystemConfigurable.InstrumentName);
            }
            _menuFrequency.FreqView = VnaView.Frequency;
            _menuFrequency.RFCalView = VnaView.RFCal;
            ComposeMenu(VnaMenusPanel.CM_FreqDist.ToString(), _menuFrequency);

            // Distance:
            if (_menuDistance == null)
            {
                _menuDistance = new DistanceMenu();
            }
            _menuDistance.ApplicationMode = Main_Gui.AppMode;
            _menuDistance.DistView = VnaView.Distance;
            _menuDistance.Visible = true;
            ComposeMenu(VnaMenusPanel.CM_FreqDist.ToString(), _menuDistance);

            // Time (only for KittyHawk):
            if (IsKittyHawk())
            {
                if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
                {
                    if (_menuTime == null)
                    {
                        _menuTime = new TimeMenu();
                    }
                    _menuTime.DistView = VnaView.Distance;
                    _menuTime.Visible = true;
                    ComposeMenu(VnaMenusPanel.CM_FreqDist.ToString(), _menuTime);
                }

                // The cast below expects _menuDTFSetup to hold a DTFSetupAdvanceMenu, the type
                // this branch constructs when the field is still null.
                if (_menuDTFSetup == null)
                {
                    _menuDTFSetup = new DTFSetupAdvanceMenu();
                }
                ((DTFSetupAdvanceMenu)_menuDTFSetup).TimeDomainView = VnaView.TimeDomain;
            }
            else
            {

                // DTF Setup:
                if (_menuDTFSetup == null)
                {
                    _menuDTFSetup = new DTFSetupMenu();
                }
            }

            // These settings come after the branch so that either DTF setup variant gets the
            // application mode and distance view before it is composed.
            _menuDTFSetup.ApplicationMode = Main_Gui.AppMode;
            _menuDTFSetup.DistView = VnaView.Distance;
            ComposeMenu(VnaMenusPanel.CM_FreqDist.ToString(), _menuDTFSetup);

            if (_menuWindowingSelection == null)
            {
                _menuWindowingSelection = new WindowingSelectionMenu();
            }
            // The controller passes itself to the windowing menu before its panel is composed and
            // marked HasPrevMenu.
            _menuWindowingSelection.MenuCtrl = this;
            _cmWindowingSelection = ComposeMenu(VnaMenusPanel.CM_Windowing_Selection.ToString(), _menuWindowingSelection);
            _cmWindowingSelection.HasPrevMenu = true;
        }

        /// <summary>
        /// Classic layout of the same menus. Frequency, distance and DTF setup each go into their
        /// own CM_Classic panel instead of one shared panel, and the same field instances are
        /// reused. It neither sets _menuActiveDomain nor adds a time menu.
        /// </summary>
        private void CreateClassicFreqDistanceMenus()
        {
            if (_menuFrequency == null)
            {
                _menuFrequency = new FrequencyMenu(SystemConfigurable.InstrumentName);
            }
            _menuFrequency.FreqView = VnaView.Frequency;
            _menuFrequency.RFCalView = VnaView.RFCal;
            ComposeMenu(VnaMenusPanel.CM_Classic_Freq.ToString(), _menuFrequency);

            //----------------------------------------

            if (_menuDistance == null)
            {
                _menuDistance = new DistanceMenu();
            }
            _menuDistance.ApplicationMode = Main_Gui.AppMode;
            _menuDistance.DistView = VnaView.Distance;
            _menuDistance.Visible = true;
            ComposeMenu(VnaMenusPanel.CM_Classic_Dist.ToString(), _menuDistance);

            //----------------------------------------

            if (IsKittyHawk())
            {
                if (_menuDTFSetup == null)
                {
                    _menuDTFSetup = new DTFSetupAdvanceMenu();
                }
            }
            else
            {
                if (_menuDTFSetup == null)
                {
                    _menuDTFSetup = new DTFSetupMenu();
                }
            }
            _menuDTFSetup.ApplicationMode = Main_Gui.AppMode;
            _menuDTFSetup.DistView = VnaView.Distance;
            ComposeMenu(VnaMenusPanel.CM_Classic_DTFSetup.ToString(), _menuDTFSetup);

            //----------------------------------------

            if (_menuWindowingSelection == null)
            {
                _menuWindowingSelection = new WindowingSelectionMenu();
            }
            _cmWindowingSelection = ComposeMenu(VnaMenusPanel.CM_Windowing_Selection.ToString(), _menuWindowingSelection);
            _cmWindowingSelection.HasPrevMenu = true;
        }
    }
}
