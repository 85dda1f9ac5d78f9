/*
 * Builds and registers the menu sets of the VNA GUI's MenuController: amplitude, calibration,
 * marker, limit, sweep, port and trace menus, plus a map of active-trace handlers. Most Create
 * methods build their menu objects only while the backing field is null, wire in views, the
 * application mode, the calibration handler or this controller, and then pass each menu to
 * ComposeMenu under the string form of a VnaMenusPanel key. Several fields are shared between
 * methods, such as the Smith chart amplitude menu, the marker display type menu, the Esc/Enter
 * menu, the sweep trigger selection and the calibration handler, so whichever method runs first
 * creates them. Sub-menus composed into a panel of their own get HasPrevMenu set, and their
 * button, or the menu itself, is handed to the parent menu.
 */
namespace ZENDARO.Gui.VnaGui.Components
{
    #region Imported Namespaces

    using System;
    using System.Collections.Generic;

    using ZENDARO.Configurable;
    using ZENDARO.Gui.Common.Menus;
    using static ZENDARO.Gui.Common.Menus.Enumerations;
	using ZENDARO.Gui.Component.Menus;
    using ZENDARO.Gui.Components.Menus;
    using ZENDARO.Builder;
    using ZENDARO.Gui.DisplayControl;
    using ZENDARO.Gui.VnaGui.Components.Menus;
    using ZENDARO.Gui.VnaGui.VnaCalibration;
    using ZENDARO.VnaGui.Components.Menus;
    using ZENDARO.VnaGui.VnaGui;
    using ZENDARO.VnaGui.View;

    #endregion

    /// <summary>
    /// Menu Controller class for VNA GUI.
    /// </summary>
    public partial class MenuController : BaseMenuController
    {
        #region Private methods

        #region Create Vna and CAA menus

        /// <summary>
        /// Creates vna amplitude menus.
        /// </summary>
        private void CreateVnaAmplitudeMenus()
        {
            // The Smith chart amplitude menu is held in a field shared with
            // CreateCAAAmplitudeMenus, so whichever of the two methods runs first creates it and
            // the other reuses that same instance.
            if (_menuSmithChartAmplitude == null)
            {
                _menuSmithChartAmplitude = new SmithChartAmplitudeMenu();
            }

            if (_menuVnaAmplitude == null)
            {
                // The instrument name from SystemConfigurable is given only at construction; a
                // menu built on an earlier call keeps the value it received then.
                _menuVnaAmplitude = new VnaAmplitudeMenu(SystemConfigurable.InstrumentName);
            }

            // A repeated call to this method passes the same existing instances to ComposeMenu
            // again rather than building new ones.
            ComposeMenu(VnaMenusPanel.SmithChartAmplitude.ToString(), _menuSmithChartAmplitude);
            ComposeMenu(VnaMenusPanel.VnaAmplitude.ToString(), _menuVnaAmplitude);
        }

        /// <summary>
        /// Creates caa amplitude menus.
        /// </summary>
        private void CreateCAAAmplitudeMenus()
        {
            // Same lazy pattern as the VNA path: each field is built only while null, so repeated
            // calls keep one amplitude menu and one Smith chart menu.
            if (_menuAmplitude == null)
            {
                _menuAmplitude = new AmplitudeMenu(SystemConfigurable.InstrumentName);
            }

            if (_menuSmithChartAmplitude == null)
            {
                _menuSmithChartAmplitude = new SmithChartAmplitudeMenu();
            }

            // The CAA amplitude menu goes under the CM_Amplitude key, while the Smith chart menu
            // uses the same SmithChartAmplitude key as the VNA path.
            ComposeMenu(VnaMenusPanel.CM_Amplitude.ToString(), _menuAmplitude);
            ComposeMenu(VnaMenusPanel.SmithChartAmplitude.ToString(), _menuSmithChartAmplitude);
        }

        /// <summary>
        /// Creates caa calibration menu.
        /// </summary>
        private void CreateCalibrationMenus()
        {
            // Unlike the other menus in this file, the calibration menu is fetched from the
            // factory on every call rather than only while the field is null, and all the
            // assignments below are then applied to whatever instance the factory returned.
            _menuCalibration = VnaCalibrationFactory.Instance.GetCalibrationMenu();

            // The calibration handler, by contrast, is created once and shared with the sweep
            // setup and power setup menus built in CreateSweepMenus and
            // CreateSweepAndConfigureMenus.
            if (_vnaCalHandler == null)
            {
                _vnaCalHandler = VnaCalibrationFactory.Instance.GetCalibrationHandler();
            }

            // Both the handler and the menu get this controller as MenuCtrl, and all the view
            // assignments are made before the menu is composed.
            _vnaCalHandler.MenuCtrl = this;
            _menuCalibration.MenuCtrl = this;
            // The application mode is read from Main_Gui at the time of this call, so the menu
            // carries the mode that was current when the calibration menus were built.
            _menuCalibration.ApplicationMode = Main_Gui.AppMode;
            _menuCalibration.SweepView = VnaView.Sweep;
            _menuCalibration.FrequencyeView = VnaView.Frequency;
            _menuCalibration.RFCalView = VnaView.RFCal;

            // The handler receives only the RF calibration view; the sweep and frequency views are
            // given to the menu alone.
            _vnaCalHandler.RFCalView = VnaView.RFCal;
            
            ComposeMenu(VnaMenusPanel.CM_Calibration.ToString(), _menuCalibration);
        }

        /// <summary>
        /// Creates vna trace marker menus.
        /// </summary>
        private void CreateMarkerMenus()
        {
            // The setup and search menus are both composed under the same CM_Marker key, setup
            // first and search second.
            if (_menuMarkerSetup == null)
            {
                _menuMarkerSetup = new MarkerSetupMenu();
            }

            // The view is reassigned on every call, even when the setup menu already existed from
            // an earlier call.
            _menuMarkerSetup.VnaView = VnaView;

            ComposeMenu(VnaMenusPanel.CM_Marker.ToString(), _menuMarkerSetup);

            if (_menuMarkerSearch == null)
            {
                _menuMarkerSearch = new MarkerSearchMenu();
            }

            ComposeMenu(VnaMenusPanel.CM_Marker.ToString(), _menuMarkerSearch);

            if (_menuMarkerSelection == null)
            {
                _menuMarkerSelection = new MarkerSelectionMenu();
            }

            // Selection and display type each sit in a panel of their own; ComposeMenu returns
            // that panel, which is kept in a field and flagged HasPrevMenu.
            _cmMarkerSelection = ComposeMenu(VnaMenusPanel.CM_Marker_Selection.ToString(), _menuMarkerSelection);
            _cmMarkerSelection.HasPrevMenu = true;
            
            if (_menuMarkerDisplayType == null)
            {
                _menuMarkerDisplayType = new MarkerDisplayTypeMenu();
            }

            _cmMarkerDisplayType = ComposeMenu(VnaMenusPanel.CM_Marker_DisplayType.ToString(), _menuMarkerDisplayType);
            _cmMarkerDisplayType.HasPrevMenu = true;
            // The setup menu takes the display type button from the display type menu, so this
            // assignment relies on the display type menu having been created above it.
            _menuMarkerSetup.MarkerDisplayTypeIButton = _menuMarkerDisplayType.MarkerDisplayTypeIButton;
        }

        /// <summary>
        /// Creates classic mode marker and its relevant menus.
        /// </summary>
        private void CreateClassicMarkerMenus()
        {
            // The display type menu and its panel field are shared with CreateMarkerMenus; running
            // both composes the same menu twice and leaves _cmMarkerDisplayType holding the panel
            // from the later call.
            if (_menuMarkerDisplayType == null)
            {
                _menuMarkerDisplayType = new MarkerDisplayTypeMenu();
            }

            _cmMarkerDisplayType = ComposeMenu(VnaMenusPanel.CM_Marker_DisplayType.ToString(), _menuMarkerDisplayType);
            _cmMarkerDisplayType.HasPrevMenu = true;

            if (_menuClassicModeActiveMarkerSetup == null)
            {
                _menuClassicModeActiveMarkerSetup = new ClassicModeMarkerSetupMenu();
            }

            // As in CreateMarkerMenus, the view is set on every call; the classic selection menu
            // below is composed without a view being assigned here.
            _menuClassicModeActiveMarkerSetup.VnaView = VnaView;

            ComposeMenu(VnaMenusPanel.ClassicModeMarkerSetup.ToString(), _menuClassicModeActiveMarkerSetup);

            if (_menuClassicModeMarkerSelection == null)
            {
                _menuClassicModeMarkerSelection = new ClassicModeMarkerSelectionMenu();
            }

            ComposeMenu(VnaMenusPanel.ClassicModeMarkerSelection.ToString(), _menuClassicModeMarkerSelection);
        }

        /// <summary>
        /// Creates limit menus.
        /// </summary>
        private void CreateLimitMenus()
        {
            // The single limit menu is composed under CM_Limit first, and the common limit menu
            // then joins the same key through CreateCommonLimitMenus.
            if (_menuLimitSingle == null)
            {
                _menuLimitSingle = new SingleLimitMenu();
            }

            ComposeMenu(VnaMenusPanel.CM_Limit.ToString(), _menuLimitSingle);
            CreateCommonLimitMenus();
        }

        /// <summary>
        /// Creates segment limit menu.
        /// </summary>
        private void CreateSegmentLimitMenus()
        {
            // The flag is set on every call, before either menu is checked or built.
            SegmentLimitEditAllowed = true;

            // The Esc/Enter menu is one shared instance, built on first use with two buttons keyed
            // "Enter" and "ESC", each given false in the dictionary passed to CreateButtonList.
            if (EscEnterMenu == null)
            {
                EscEnterMenu = new ActionListMenu();
                EscEnterMenu.CreateButtonList(new Dictionary<string, bool>
				                                  {
				                                      {"Enter", false},
													  {"ESC", false}
				                                  });
            }

            // MenuCtrl is reassigned after the null check, so an Esc/Enter menu built earlier is
            // also pointed at this controller on every call.
            EscEnterMenu.MenuCtrl = this;
            ComposeMenu(VnaMenusPanel.EscEnter.ToString(), EscEnterMenu);

            // The segment limit menu takes its EscEnterMenu reference only when first built; since
            // EscEnterMenu is itself built only while null, within this method both refer to the
            // same object.
            if (_menuSegmentLimit == null)
            {
                _menuSegmentLimit = new SegmentLimitMenu
                                        {
                                            EscEnterMenu = EscEnterMenu
                                        };
            }

            ComposeMenu(VnaMenusPanel.VnaSegmentLimit.ToString(), _menuSegmentLimit);
        }

        /// <summary>
        /// Creates advanced active limit menus.
        /// </summary>
        private void CreateAdvanceActiveLimitMenus()
        {
            // Order of the advanced limit flow: the advanced menu under CM_Limit, its state
            // selection in a separate panel, the common limit menu under CM_Limit, then the
            // Esc/Enter and segment limit menus.
            if (_menuActiveLimitAdvance == null)
            {
                _menuActiveLimitAdvance = new AdvanceActiveLimitMenu();
            }

            ComposeMenu(VnaMenusPanel.CM_Limit.ToString(), _menuActiveLimitAdvance);

            if (_menuAdvanceLimitStateSelection == null)
            {
                // The selection menu is configured once, at creation, with MenuName "LimitState",
                // key names from MenuEnum.AdvanceLimitSelectionStateString, and CM_Limit, the key
                // of the panel hosting the advanced menu, as InvokeMenuKeyName.
                _menuAdvanceLimitStateSelection = new SelectionMenuWithNotification
                                                      {
                                                          MenuName = "LimitState", 
                                                          KeyNames = MenuEnum.AdvanceLimitSelectionStateString, 
                                                          InvokeMenuKeyName = VnaMenusPanel.CM_Limit.ToString()
                                                      };
            }

            CollapsiblePanel advLimitStateCfgMenu = ComposeMenu(
                VnaMenusPanel.AdvanceLimitStateSelection.ToString(),
                _menuAdvanceLimitStateSelection);

            advLimitStateCfgMenu.HasPrevMenu = true;
            // The selection menu object itself, not a button taken from it, is handed to the
            // advanced menu as its LimitStateSelectionButton.
            _menuActiveLimitAdvance.LimitStateSelectionButton = _menuAdvanceLimitStateSelection;

            // Through these two helpers the advanced path covers the same common limit menu as
            // CreateLimitMenus and adds segment limit editing.
            CreateCommonLimitMenus();
            CreateSegmentLimitMenus();
        }

        /// <summary>
        /// Creates common limit menus.
        /// </summary>
        private void CreateCommonLimitMenus()
        {
            // Shared by both limit paths; NonCollapsibleMenu is set only when the menu is
            // constructed.
            if (_menuLimitCommon == null)
            {
                _menuLimitCommon = new CommonLimitMenu
                                       {
                                           NonCollapsibleMenu = true
                                       };
            }

            // Composed under CM_Limit after whichever main limit menu the caller composed first.
            ComposeMenu(VnaMenusPanel.CM_Limit.ToString(), _menuLimitCommon);
        }

        /// <summary>
        /// Creates configure sweep menus.
        /// </summary>
        private void CreateSweepMenus()
        {
            // This path builds an AdvanceSweepSetupMenu, while CreateSweepAndConfigureMenus builds
            // a VnaSweepSetupMenu into a separate field; both are composed under CM_SweepSetup.
            if (_menuSweepSetup == null)
            {
                _menuSweepSetup = new AdvanceSweepSetupMenu(SystemConfigurable.InstrumentName);
            }

            _menuSweepSetup.SweepView = VnaView.Sweep;

            // Shares the calibration handler with CreateCalibrationMenus; whichever method runs
            // first obtains it from the factory.
            if (_vnaCalHandler == null)
            {
                _vnaCalHandler = VnaCalibrationFactory.Instance.GetCalibrationHandler();
            }

            _menuSweepSetup.VnaCalHandler = _vnaCalHandler;

            ComposeMenu(VnaMenusPanel.CM_SweepSetup.ToString(), _menuSweepSetup);

            if (_menuDataPointsSelection == null)
            {
                _menuDataPointsSelection = new DataPointsSelectionMenu(SystemConfigurable.InstrumentName);
            }

            // The data points selection gets its own panel with HasPrevMenu, and its
            // DataPointIButton is handed to the sweep setup menu.
            _cmDataPointsSelection = ComposeMenu(
                VnaMenusPanel.CM_DataPoints_Selection.ToString(),
                _menuDataPointsSelection);

            _cmDataPointsSelection.HasPrevMenu = true;
            _menuSweepSetup.DataPointsSelectionButton = _menuDataPointsSelection.DataPointIButton;
            
            // In this method only KittyHawk gets a sweep trigger type selection.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk)
            {
                // Built once with MenuName "SweepTriggerType", key names from
                // MenuEnum.SweepTypeString and CM_SweepSetup as InvokeMenuKeyName; a later call
                // reuses it unchanged.
                if (_menuSweepStateSelection == null)
                {
                    _menuSweepStateSelection = new SelectionMenuWithNotification
                                                   {
                                                       MenuName = "SweepTriggerType", 
                                                       KeyNames = MenuEnum.SweepTypeString, 
                                                       InvokeMenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString()
                                                   };
                }

                CollapsiblePanel accSweepStateCfgMenu = ComposeMenu(
                    VnaMenusPanel.SweepStateSelection.ToString(),
                    _menuSweepStateSelection);

                // The panel is flagged HasPrevMenu but not kept in a field, unlike the data points
                // panel above.
                accSweepStateCfgMenu.HasPrevMenu = true;

                // The whole selection menu is handed to the sweep setup menu as its
                // SweepTypeSelectionButton.
                _menuSweepSetup.SweepTypeSelectionButton = _menuSweepStateSelection;
            }
        }

        /// <summary>
        /// Creates configure and sweep menus.
        /// </summary>
        private void CreateSweepAndConfigureMenus()
        {
            // Builds the VNA sweep setup into its own field, separate from the advanced sweep
            // setup of CreateSweepMenus, though both go under CM_SweepSetup.
            if (_menuVnaSweepSetup == null)
            {
                _menuVnaSweepSetup = new VnaSweepSetupMenu(SystemConfigurable.InstrumentName);
            }
           
            _menuVnaSweepSetup.SweepView = VnaView.Sweep;

            // Same shared handler as in CreateCalibrationMenus and CreateSweepMenus; the sweep
            // setup and power setup menus below both receive this one instance.
            if (_vnaCalHandler == null)
            {
                _vnaCalHandler = VnaCalibrationFactory.Instance.GetCalibrationHandler();
            }

            _menuVnaSweepSetup.VnaCalHandler = _vnaCalHandler;

            ComposeMenu(VnaMenusPanel.CM_SweepSetup.ToString(), _menuVnaSweepSetup);

            // create sweep trigger selection.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk)
            {
                // The trigger type selection is shared with CreateSweepMenus; whichever method
                // runs first for KittyHawk creates it.
                if (_menuSweepStateSelection == null)
                {
                    _menuSweepStateSelection = new SelectionMenuWithNotification
                                                   {
                                                       MenuName = "SweepTriggerType", 
                                                       KeyNames = MenuEnum.SweepTypeString,
                                                       InvokeMenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString()
                                                   };
                }
            }
            
            // Unlike CreateSweepMenus, composing the selection and handing it to the sweep setup
            // happen outside the KittyHawk check, for every instrument, using the field as it
            // stands; this panel is not flagged HasPrevMenu.
            ComposeMenu(VnaMenusPanel.SweepStateSelection.ToString(), _menuSweepStateSelection);

            _menuVnaSweepSetup.SweepTypeSelectionButton = _menuSweepStateSelection;

            if (_menuPowerSetup == null)
            {
                _menuPowerSetup = new PowerSetupMenu();
            }

            // The power setup menu gets the sweep view and the same calibration handler, and is
            // composed under CM_SweepSetup after the sweep setup and the trigger selection.
            _menuPowerSetup.SweepView = VnaView.Sweep;
            _menuPowerSetup.VnaCalHandler = _vnaCalHandler;

            ComposeMenu(VnaMenusPanel.CM_SweepSetup.ToString(), _menuPowerSetup);

            // The port menus are built with 0 and 1 as constructor arguments; each gets the
            // reference plane and distance views, and its MenuName is set to CM_SweepSetup before
            // it is composed under that key.
            if (_menuConfigurePort1 == null)
            {
                _menuConfigurePort1 = new ConfigurePortMenu(0);
            }

            _menuConfigurePort1.ReferencePlaneView = VnaView.ReferencePlane;
            _menuConfigurePort1.DistView = VnaView.Distance;
            // Only the first port menu receives the live traces view; the second is composed
            // without one being assigned.
            _menuConfigurePort1.TraceCollectionView = VnaView.LiveTraces;

            _menuConfigurePort1.MenuName = VnaMenusPanel.CM_SweepSetup.ToString();
            ComposeMenu(VnaMenusPanel.CM_SweepSetup.ToString(), _menuConfigurePort1);

            if (_menuConfigurePort2 == null)
            {
                _menuConfigurePort2 = new ConfigurePortMenu(1);
            }

            _menuConfigurePort2.ReferencePlaneView = VnaView.ReferencePlane;
            _menuConfigurePort2.DistView = VnaView.Distance;

            _menuConfigurePort2.MenuName = VnaMenusPanel.CM_SweepSetup.ToString();
            ComposeMenu(VnaMenusPanel.CM_SweepSetup.ToString(), _menuConfigurePort2);
        }

        /// <summary>
        /// Creates trace menu.
        /// </summary>
        private void CreateTraceMenus()
        {
            // The trace menu is built once, but its ApplicationMode is refreshed from Main_Gui on
            // every call.
            if (_menuTrace == null)
            {
                _menuTrace = new TraceMenu(SystemConfigurable.InstrumentName);
            }

            _menuTrace.ApplicationMode = Main_Gui.AppMode;
            ComposeMenu(VnaMenusPanel.CM_Trace.ToString(), _menuTrace);

            if (_menuTraceDisplay == null)
            {
                _menuTraceDisplay = new TraceDisplayMenu();
            }

            // The trace display menu gets its own panel with HasPrevMenu, and its
            // TraceDisplayButton is handed to the trace menu.
            _cmTraceDisplay = ComposeMenu(VnaMenusPanel.CM_TraceDisplay.ToString(), _menuTraceDisplay);
            _cmTraceDisplay.HasPrevMenu = true;

            _menuTrace.TraceDisplaySelection = _menuTraceDisplay.TraceDisplayButton;

            // The trace math panel depends on the mode at the time of this call: MenuVna uses a
            // notification selection menu, the other modes use TraceMathMenu. Both are composed
            // under CM_TraceMath and stored in _cmTraceMath, so that field holds the panel of
            // whichever branch ran last.
            if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
            {
                if (_menuTraceDataSelection == null)
                {
                    _menuTraceDataSelection = new SelectionMenuWithNotification
                                                  {
                                                      MenuName = "DataMath", 
                                                      KeyNames = MenuEnum.TraceDataOperationString, 
                                                      InvokeMenuKeyName = VnaMenusPanel.CM_Trace.ToString()
                                                  };
                }

                _cmTraceMath = ComposeMenu(VnaMenusPanel.CM_TraceMath.ToString(), _menuTraceDataSelection);
                _cmTraceMath.HasPrevMenu = true;

                // In VNA mode the trace menu gets the selection's Button as DataMathSelection;
                // TraceMathSelection is not set on this path.
                _menuTrace.DataMathSelection = _menuTraceDataSelection.Button;
            }
            else
            {
                if (_menuTraceMath == null)
                {
                    _menuTraceMath = new TraceMathMenu();
                }

                _cmTraceMath = ComposeMenu(VnaMenusPanel.CM_TraceMath.ToString(), _menuTraceMath);
                _cmTraceMath.HasPrevMenu = true;

                // In the other modes only TraceMathSelection is set; DataMathSelection is left as
                // it was.
                _menuTrace.TraceMathSelection = _menuTraceMath.TraceMathButton;
            }
        }
        #endregion

        /// <summary>
        /// Removes the setup menus.
        /// </summary>
        private void RemovedSetupMenus()
        {
            // Delegates entirely to RemovedAllMenusCollection; nothing specific to the setup menus
            // is removed here.
            RemovedAllMenusCollection();
        }

        /// <summary>
        /// Populates the active trace view map.
        /// </summary>
        private void PopulateActiveTraceViewMap()
        {
            // The map is rebuilt from scratch on each call, so calling this again replaces the
            // lists rather than adding a second copy of every handler. The outer key is the
            // instrument model and the inner key is the application mode. Only KittyHawk has a
            // MenuVna entry, so indexing Sonic or SonicUSB with MenuVna throws
            // KeyNotFoundException.
            _activeTraceViewMap = new Dictionary<InstrumentEnum, Dictionary<ApplicationMenus, List<Action<ITrace>>>>
                                      {
                                          {
                                              InstrumentEnum.Sonic, new Dictionary<ApplicationMenus, List<Action<ITrace>>>
                                                                         {
                                                                             {
                                                                                 ApplicationMenus.MenuCAAdvance, 
                                                                                 new List<Action<ITrace>>()
                                                                             }, 
                                                                             {
                                                                                 ApplicationMenus.MenuCAClassic, 
                                                                                 new List<Action<ITrace>>()
                                                                             }
                                                                         }
                                          }, 
                                          {
                                              InstrumentEnum.KittyHawk, new Dictionary<ApplicationMenus, List<Action<ITrace>>>
                                                                         {
                                                                             {
                                                                                 ApplicationMenus.MenuCAAdvance, 
                                                                                 new List<Action<ITrace>>()
                                                                             }, 
                                                                             {
                                                                                 ApplicationMenus.MenuCAClassic, 
                                                                                 new List<Action<ITrace>>()
                                                                             }, 
                                                                             {
                                                                                 ApplicationMenus.MenuVna, 
                                                                                 new List<Action<ITrace>>()
                                                                             }
                                                                         }
                                          }, 
                                          {
                                              InstrumentEnum.SonicUSB, new Dictionary<ApplicationMenus, List<Action<ITrace>>>
                                                                         {
                                                                             {
                                                                                 ApplicationMenus.MenuCAAdvance, 
                                                                                 new List<Action<ITrace>>()
                                                                             }, 
                                                                             {
                                                                                 ApplicationMenus.MenuCAClassic, 
                                                                                 new List<Action<ITrace>>()
                                                                             }
                                                                         }
                                          }
                                      };

            // Within each inner list the order of the Add calls sets the order of handlers: for
            // Sonic, MenuCAAdvance holds amplitude, marker, limit and trace, and MenuCAClassic
            // holds amplitude, classic marker, classic limit and trace.
            _activeTraceViewMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance].Add(UpdateAmplitudeActiveView);
            _activeTraceViewMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic].Add(UpdateAmplitudeActiveView);
            _activeTraceViewMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance].Add(UpdateMarkerActiveView);
            _activeTraceViewMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic].Add(
                UpdateClassicModeMarkerActiveView);
            _activeTraceViewMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance].Add(UpdateLimitActiveView);
            _activeTraceViewMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic].Add(
                UpdateClassicModeLimitActiveView);
            _activeTraceViewMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance].Add(UpdateTraceActiveView);
            _activeTraceViewMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic].Add(UpdateTraceActiveView);

            // KittyHawk in VNA mode uses the VNA amplitude handler instead of the common one. Unlike
            // any other list, it ends with the VNA measurement handler added below.
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance].Add(UpdateAmplitudeActiveView);
            // Counting the Add calls for KittyHawk, the MenuVna list ends with five handlers
            // against four in each CA mode list.
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna].Add(UpdateVnaAmplitudeActiveView);
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic].Add(
                UpdateAmplitudeActiveView);
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance].Add(UpdateMarkerActiveView);
            // MenuVna reuses the advanced-mode marker, limit and trace handlers, not the
            // classic-mode ones.
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna].Add(UpdateMarkerActiveView);
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic].Add(
                UpdateClassicModeMarkerActiveView);
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance].Add(UpdateLimitActiveView);
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna].Add(UpdateLimitActiveView);
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic].Add(UpdateClassicModeLimitActiveView);
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance].Add(UpdateTraceActiveView);
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna].Add(UpdateTraceActiveView);
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic].Add(UpdateTraceActiveView);
            _activeTraceViewMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna].Add(UpdateVnaMeasurementActiveView);

            // SonicUSB lists are filled the same way as Sonic: the same handlers in the same order
            // for both CA modes.
            _activeTraceViewMap[InstrumentEnum.SonicUSB][ApplicationMenus.MenuCAAdvance].Add(UpdateAmplitudeActiveView);
            _activeTraceViewMap[InstrumentEnum.SonicUSB][ApplicationMenus.MenuCAClassic].Add(UpdateAmplitudeActiveView);
            _activeTraceViewMap[InstrumentEnum.SonicUSB][ApplicationMenus.MenuCAAdvance].Add(UpdateMarkerActiveView);
            _activeTraceViewMap[InstrumentEnum.SonicUSB][ApplicationMenus.MenuCAClassic].Add(
                UpdateClassicModeMarkerActiveView);
            _activeTraceViewMap[InstrumentEnum.SonicUSB][ApplicationMenus.MenuCAAdvance].Add(UpdateLimitActiveView);
            _activeTraceViewMap[InstrumentEnum.SonicUSB][ApplicationMenus.MenuCAClassic].Add(
                UpdateClassicModeLimitActiveView);
            _activeTraceViewMap[InstrumentEnum.SonicUSB][ApplicationMenus.MenuCAAdvance].Add(UpdateTraceActiveView);
            _activeTraceViewMap[InstrumentEnum.SonicUSB][ApplicationMenus.MenuCAClassic].Add(UpdateTraceActiveView);
        }

        #endregion
    }
}
