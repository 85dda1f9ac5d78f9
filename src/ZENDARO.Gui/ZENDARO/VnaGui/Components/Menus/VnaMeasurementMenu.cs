/*
 * Builds the measurement menu of a network-analyzer GUI and connects its buttons to trace data.
 * Six buttons either open another menu panel by setting MenuCtrl.ActiveMenuKeyName or open a
 * graph-type list dialog. Two parameter-entry buttons, aperture and smoothing, bind to the current
 * trace. Binding handlers tie the submenu buttons to properties of Traces and Trace, and the
 * caller must assign those properties and the selection buttons before BindingButtons runs. The
 * aperture button is shown only while the trace's graph type is GroupDelay, and two flags remember
 * the last layout so the panel is rebuilt only when that changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Core.CrossCutting;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Gui.VnaGui.Components;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;
using ITrace = ZENDARO.VnaGui.View.ITrace;

namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// The values are cast to int and used as indexes into VnaGui.MenuEnum.VnaMeasMenuKeyStrings,
    /// so their order must match that table.
    /// </summary>
    internal enum MeasurementMenuPanelSelection
    {
        Trace,
        SParamSelection,
        GraphType,
        DomainType,
        NumOfTraces,
        TraceLayout
    }

    /// <summary>
    /// Collapsible menu whose buttons react only to a Released state, so a press alone changes
    /// nothing.
    /// </summary>
    internal class VnaMeasurementMenu : CollapsibleMenu
    {
        #region Private Members

        private MenuButton _menuActiveTrace;
        private MenuButton _menuSParam;
        private MenuButton _menuGraphType;
        private MenuButton _menuDomainType;
        private MenuButton _menuNumOfTraces;
        private MenuButton _menuTraceLayout;
        private MenuButton _menuAperture;
        private MenuButton _menuSmoothing;

        /// <summary>
        /// These buttons are handed to the binding handlers only when a handler is first created,
        /// so they must be assigned before the first BindingButtons call.
        /// </summary>
        private IButton _activeTraceSelectionButton;
        private IButton _sParamSelectionButton;
        private IButton _domainSelectionButton;
        private IButton _numOfTraceSelectionButton;
        private IButton _traceLayoutSelectionButton;

        /// <summary>
        /// Each handler is created lazily and then reused. The unbinding methods dispose it and set
        /// it to null, so the next binding builds a fresh one.
        /// </summary>
        private VnaActiveTraceBindingHandler _activeTraceBindingHandler;
        private VnaSParamBindingHandler _sParamBindingHandler;
        private VnaDomainTypeBindingHandler _domainTypeBindingHandler;
        private VnaNumberOfTracesBindingHandler _numberOfTracesBindingHandler;
        private VnaTraceLayoutBindingHandler _traceLayoutBindingHandler;

        /// <summary>
        /// Created on the first graph-type press and kept for later presses, so its mapping and
        /// delegate are built only once.
        /// </summary>
        private ListSelectionWindow<GraphTypeEnum> _graphSelectionWindow;
        /// <summary>
        /// False until the first visibility update, which forces that first update to run whatever
        /// the graph type is.
        /// </summary>
        private bool _initializedVisibility = false;
        /// <summary>
        /// Records whether the aperture button was last laid out as visible, so
        /// IsMenuVisibilityUpdate can tell whether the layout needs changing.
        /// </summary>
        private bool _apertureVisible = false;
        /// <summary>
        /// Reused for every visibility update and cleared before it is refilled.
        /// </summary>
        private readonly List<MenuButtonItem> _menuButtonItemList = new List<MenuButtonItem>();

        private IVnaView _vnaView;
        private ISystemControl _systemView;

        #endregion

        #region Public Members
        /// <summary>
        /// Used as the binding source for the trace-collection buttons: active trace number, number
        /// of displayed traces and layout.
        /// </summary>
        public ITraceCollection Traces { private get; set; }

        /// <summary>
        /// The trace whose ResponseType, SweepDomain, smoothing and aperture are bound. If it is
        /// replaced, unbind the active-trace menus first so its PropertyChanged handler is
        /// detached.
        /// </summary>
        public ITrace Trace { private get; set; }

        public IVnaView VnaView
        {
            set { _vnaView = value; }
        }

        public ISystemControl SystemView
        {
            set { _systemView = value; }
        }

        public IButton ActiveTraceSelection
        {
            set { _activeTraceSelectionButton = value; }
        }

        public IButton SParamSelection
        {
            set { _sParamSelectionButton = value; }
        }

        public IButton DomainSelection
        {
            set { _domainSelectionButton = value; }
        }

        public IButton NumOfTracesSelection
        {
            set { _numOfTraceSelectionButton = value; }
        }

        public IButton TraceLayoutSelection
        {
            set { _traceLayoutSelectionButton = value; }
        }

        #endregion

        #region Private ICollapsibleMenu related methods

        /// <summary>
        /// Creates the eight buttons and subscribes each one's StateChangedEvent. The key strings
        /// come from the table indexed by the panel-selection enum.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "MeasurementMenu";

            _menuActiveTrace = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = NSubmenuButtonImageResx,
                MenuKeyName = VnaGui.MenuEnum.VnaMeasMenuKeyStrings[(int)MeasurementMenuPanelSelection.Trace]
            };

            AddControl(_menuActiveTrace);
            _menuActiveTrace.StateChangedEvent += MenuActiveTraceStateChangedEvent;

            _menuSParam = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = NSubmenuButtonImageResx,
                MenuKeyName =
                    VnaGui.MenuEnum.VnaMeasMenuKeyStrings[(int) MeasurementMenuPanelSelection.SParamSelection]
            };
            AddControl(_menuSParam);
            _menuSParam.StateChangedEvent += MenuSParamStateChangedEvent;

            _menuGraphType = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = DialogButtonImageResx,
                MenuKeyName =
                    VnaGui.MenuEnum.VnaMeasMenuKeyStrings[(int) MeasurementMenuPanelSelection.GraphType]
            };
            AddControl(_menuGraphType);
            _menuGraphType.StateChangedEvent += MenuGraphTypeStateChangedEvent;

            _menuDomainType = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = NSubmenuButtonImageResx,
                MenuKeyName =
                    VnaGui.MenuEnum.VnaMeasMenuKeyStrings[(int) MeasurementMenuPanelSelection.DomainType]
            };
            AddControl(_menuDomainType);
            _menuDomainType.StateChangedEvent += MenuDomainTypeStateChangedEvent;

            _menuNumOfTraces = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = NSubmenuButtonImageResx,
                MenuKeyName =
                    VnaGui.MenuEnum.VnaMeasMenuKeyStrings[(int) MeasurementMenuPanelSelection.NumOfTraces]
            };
            AddControl(_menuNumOfTraces);
            _menuNumOfTraces.StateChangedEvent += MenuNumOfTracesStateChangedEvent;

            _menuTraceLayout = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = NSubmenuButtonImageResx,
                MenuKeyName = VnaGui.MenuEnum.VnaMeasMenuKeyStrings[(int) MeasurementMenuPanelSelection.TraceLayout]
            };
            AddControl(_menuTraceLayout);
            _menuTraceLayout.StateChangedEvent += MenuTraceLayoutStateChangedEvent;

            // Aperture and smoothing use fixed key names rather than the key-string table, and
            // open an entry box instead of a submenu.
            _menuAperture = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "Aperture"
            };
            AddControl(_menuAperture);
            _menuAperture.StateChangedEvent += MenuApertureStateChangedEvent;

            _menuSmoothing = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "Smoothing"
            };
            AddControl(_menuSmoothing);
            _menuSmoothing.StateChangedEvent += MenuSmoothingStateChangedEvent;
        }

        private void MenuSmoothingStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Released)
            {
                // The binding is rebuilt on every release, so the entry box edits
                // SmoothingPercentage of whatever Trace is current at that moment.
                _menuSmoothing.BindingData = new Binding("DataValue", Trace, "SmoothingPercentage");
                MenuCtrl.ActivateParameterEntryBox(
                _menuSmoothing.Header, _menuSmoothing.BindingData, TerminatorType.None);
            }
        }

        private void MenuApertureStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Released)
            {
                // Unlike smoothing, this binds to the trace's AmplitudeCollection rather than to
                // the trace itself.
                _menuAperture.BindingData = new Binding("DataValue", Trace.AmplitudeCollection, "GroupDelayAperture");
                MenuCtrl.ActivateParameterEntryBox(
                _menuAperture.Header, _menuAperture.BindingData, TerminatorType.None);
            }
        }

        private void MenuTraceLayoutStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Setting the active key name to the layout panel's enum name switches the menu to
            // that panel.
            if (e.Arg2 == ButtonState.Released)
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.VnaTraceLayoutSelection.ToString();
        }

        private void MenuNumOfTracesStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Released)
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.VnaNumOfTracesSelection.ToString();
        }

        private void MenuGraphTypeStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Acts only on Released; any other button state returns without doing anything.
            if (e.Arg2 != ButtonState.Released)
                return;

            // The dictionary maps display text to the enum value. The delegate writes the chosen
            // type to the active trace of _vnaView.LiveTraces, not to Trace, so VnaView must be
            // set before the first press.
            _graphSelectionWindow = _graphSelectionWindow ?? new ListSelectionWindow<GraphTypeEnum>
            {
                ListTitle = "Graph Type",
                GuiToViewMapping =
                    new Dictionary<string, GraphTypeEnum>
                    {
                        {"Log Mag", GraphTypeEnum.LogMag},
                        {"SWR", GraphTypeEnum.SWR},
                        {"Phase", GraphTypeEnum.Phase},
                        {"Unwrapped Phase", GraphTypeEnum.UnwrapPhase},
                        {"Real", GraphTypeEnum.Real},
                        {"Imaginary", GraphTypeEnum.Imaginary},
                        {"Group Delay", GraphTypeEnum.GroupDelay},
                        {"Smith Chart (Impedance)", GraphTypeEnum.SmithChartImpedance},
                        {"Inverted Smith Chart (Admittance)", GraphTypeEnum.SmithChartAdmitance},
                        {"Log Mag/2 (1-Port Cable Loss)", GraphTypeEnum.LogMagDivByTwo},
                        {"Real Impedance", GraphTypeEnum.RealImpedance},
                        {"Imaginary Impedance", GraphTypeEnum.ImaginaryImpedance}
                    },

                SetViewDelegate = gt =>
                {
                    _vnaView.LiveTraces.ActiveTrace.GraphType = gt;
                }
            };

            // The current graph type is preselected on every opening, so the list reflects changes
            // made elsewhere since the last use.
            _graphSelectionWindow.SelectedItem = _vnaView.LiveTraces.ActiveTrace.GraphType;
            MenuCtrl.ActivateSelectionListDialog(_graphSelectionWindow);
        }

        private void MenuDomainTypeStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Released)
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.VnaDomainSelection.ToString();
        }

        private void MenuSParamStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Released)
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.VnaSParamSelection.ToString();
        }

        private void MenuActiveTraceStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Released)
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.VnaTraceSelection.ToString();
        }

        /// <summary>
        /// Recomputes the aperture visibility whenever the menu is activated, but only once a Trace
        /// has been assigned.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();

            if (Trace != null)
                UpdateMenuButtonVisibility(Trace.SweepDomain, Trace.GraphType);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Measurement");
            // Indexes 0 to 5 follow the panel-selection enum order from Trace to TraceLayout, so
            // these headers use the same keys as the MenuKeyName values.
            _menuActiveTrace.Header = ResourceManager.Instance.GetString(VnaGui.MenuEnum.VnaMeasMenuKeyStrings[0]);
            _menuSParam.Header = ResourceManager.Instance.GetString(VnaGui.MenuEnum.VnaMeasMenuKeyStrings[1]);
            _menuGraphType.Header = ResourceManager.Instance.GetString(VnaGui.MenuEnum.VnaMeasMenuKeyStrings[2]);
            _menuDomainType.Header = ResourceManager.Instance.GetString(VnaGui.MenuEnum.VnaMeasMenuKeyStrings[3]);
            _menuNumOfTraces.Header = ResourceManager.Instance.GetString(VnaGui.MenuEnum.VnaMeasMenuKeyStrings[4]);
            _menuTraceLayout.Header = ResourceManager.Instance.GetString(VnaGui.MenuEnum.VnaMeasMenuKeyStrings[5]);
            _menuAperture.Header = ResourceManager.Instance.GetString("GDAperture");
            _menuSmoothing.Header = ResourceManager.Instance.GetString("Smoothing");
        }

        #endregion

        #region Overriden IBindable Functions

        /// <summary>
        /// Runs the base binding first, then binds the three trace-collection buttons, then the
        /// buttons that depend on the active trace.
        /// </summary>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);

            BindingTraceSelection();
            BindingNumOfTracesSelection();
            BindingTraceLayoutSelection();

            BindingActiveTraceMenus(syncContext);
        }

        /// <summary>
        /// Can be called on its own to rebind to a new Trace. Each call adds a PropertyChanged
        /// handler, so pair it with UnbindingActiveTraceMenus to avoid a second subscription.
        /// </summary>
        internal void BindingActiveTraceMenus(WindowsFormsSynchronizationContext syncContext)
        {
            BindingSParamSelection();
            BindingDomainSelection();

            if (Trace != null)
                ((INotifyPropertyChanged)Trace).PropertyChanged += VnaMeasurementMenuPropertyChanged;
        }

        /// <summary>
        /// Disposes only the active-trace handlers and detaches from the current Trace. The
        /// trace-collection handlers stay bound.
        /// </summary>
        internal void UnbindingActiveTraceMenus()
        {
            if (_sParamBindingHandler != null)
            {
                _sParamBindingHandler.Dispose();
                _sParamBindingHandler = null;
            }

            if (_domainTypeBindingHandler != null)
            {
                _domainTypeBindingHandler.Dispose();
                _domainTypeBindingHandler = null;
            }

            // Detaching has to happen while Trace still refers to the old trace, because after
            // reassignment the old trace keeps this menu's handler.
            if (Trace != null)
                ((INotifyPropertyChanged)Trace).PropertyChanged -= VnaMeasurementMenuPropertyChanged;
        }

        /// <summary>
        /// Disposes the three trace-collection handlers, then the active-trace ones, leaving all
        /// handlers null so the next BindingButtons recreates them.
        /// </summary>
        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();

            if (_activeTraceBindingHandler != null)
            {
                _activeTraceBindingHandler.Dispose();
                _activeTraceBindingHandler = null;
            }

            if (_numberOfTracesBindingHandler != null)
            {
                _numberOfTracesBindingHandler.Dispose();
                _numberOfTracesBindingHandler = null;
            }

            if (_traceLayoutBindingHandler != null)
            {
                _traceLayoutBindingHandler.Dispose();
                _traceLayoutBindingHandler = null;
            }

            UnbindingActiveTraceMenus();
        }

        private void BindingTraceSelection()
        {
            // Trace number selection binding
            _menuActiveTrace.BindingData = new Binding("SelectedValue", Traces, "ActiveTraceNumber");

            // If the handler already exists, only its DataBinding is replaced. The sync context
            // and buttons given at creation stay in use.
            _activeTraceBindingHandler = _activeTraceBindingHandler
                                         ??
                                         new VnaActiveTraceBindingHandler(SyncContext, _menuActiveTrace,
                                                                          _activeTraceSelectionButton);
            _activeTraceBindingHandler.DataBinding = _menuActiveTrace.BindingData;
        }

        /// <summary>
        /// Binds the S-parameter button's SelectedValue to the trace's ResponseType.
        /// </summary>
        private void BindingSParamSelection()
        {
            // S-Param selection binding
            _menuSParam.BindingData = new Binding("SelectedValue", Trace, "ResponseType");

            _sParamBindingHandler = _sParamBindingHandler
                                    ??
                                    new VnaSParamBindingHandler(SyncContext, _menuSParam, _sParamSelectionButton);
            _sParamBindingHandler.DataBinding = _menuSParam.BindingData;
        }

        /// <summary>
        /// Binds the domain button's SelectedValue to the trace's SweepDomain.
        /// </summary>
        private void BindingDomainSelection()
        {
            _menuDomainType.BindingData = new Binding("SelectedValue", Trace, "SweepDomain");

            _domainTypeBindingHandler = _domainTypeBindingHandler
                                        ??
                                        new VnaDomainTypeBindingHandler(SyncContext, _menuDomainType,
                                                                        _domainSelectionButton);
            _domainTypeBindingHandler.DataBinding = _menuDomainType.BindingData;
        }

        /// <summary>
        /// Only GraphType changes are handled here. Other trace property changes are ignored by
        /// this menu.
        /// </summary>
        private void VnaMeasurementMenuPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "GraphType":
                    UpdateMenuButtonVisibility(Trace.SweepDomain, Trace.GraphType);
                    break;
            }
        }

        /// <summary>
        /// Returns true when the aperture layout must change. The first call always returns true.
        /// Later, if the aperture is shown and the type changes to LogMag, it returns true. If the
        /// type is GroupDelay while the aperture is already shown, it returns false.
        /// </summary>
        private bool IsMenuVisibilityUpdate(GraphTypeEnum graphType)
        {
            var updateMenu = false;

            if (!_initializedVisibility)
            {
                updateMenu = true;
            }
            else if (_apertureVisible && graphType != GraphTypeEnum.GroupDelay)
            {
                updateMenu = true;
            }
            else if (!_apertureVisible && graphType == GraphTypeEnum.GroupDelay)
            {
                updateMenu = true;
            }
            return updateMenu;
        }

        [CrossThreadMethod(true)]
        internal void UpdateMenuButtonVisibility(SweepDomainEnum domain, GraphTypeEnum graphType)
        {
            // Skips the rebuild when the aperture visibility would stay the same, which avoids
            // repositioning the menus on every GraphType notification.
            if (!IsMenuVisibilityUpdate(graphType))
                return;

            // Set before the rebuild so later calls compare against _apertureVisible instead of
            // forcing an update.
            _initializedVisibility = true;

            // The aperture button is taken out of Controls, and its wanted visibility travels
            // through the list to MenuButtonVisibility.
            Controls.Remove(_menuAperture);
            _menuButtonItemList.Clear();

            UpdateAperatureButtonVisibility(graphType);

            MenuButtonVisibility(_menuButtonItemList);

            // After the visibility changes, the measurement panel registered in MenuCtrl
            // recomputes its button positions.
            MenuCtrl[VnaMenusPanel.VnaMeasurement.ToString()].UpdateMenusPosition();
        }

        /// <summary>
        /// Stores the new aperture state in _apertureVisible, which the next IsMenuVisibilityUpdate
        /// reads. It appends to the shared list without clearing it, and UpdateMenuButtonVisibility
        /// clears the list first.
        /// </summary>
        internal void UpdateAperatureButtonVisibility(GraphTypeEnum graphType)
        {
            // Returns early when called before InitializeMenus has created the button.
            if (_menuAperture == null)
                return;

            _apertureVisible = graphType == GraphTypeEnum.GroupDelay;
            _menuButtonItemList.Add(new MenuButtonItem
            {
                IsVisible = _apertureVisible,
                Item = _menuAperture
            });
        }

        /// <summary>
        /// Binds the number-of-traces button to NumOfDisplayTraces on the trace collection,
        /// creating the handler only once.
        /// </summary>
        private void BindingNumOfTracesSelection()
        {
            //Num Of Traces selection
            _menuNumOfTraces.BindingData = new Binding("SelectedValue", Traces, "NumOfDisplayTraces");

            _numberOfTracesBindingHandler = _numberOfTracesBindingHandler
                                            ??
                                            new VnaNumberOfTracesBindingHandler(SyncContext, _menuNumOfTraces,
                                                                                _numOfTraceSelectionButton);
            _numberOfTracesBindingHandler.DataBinding = _menuNumOfTraces.BindingData;
        }

        /// <summary>
        /// Binds the layout button to TraceLayout on the trace collection, creating the handler
        /// only once.
        /// </summary>
        private void BindingTraceLayoutSelection()
        {
            // Trace Layout selection
            _menuTraceLayout.BindingData = new Binding("SelectedValue", Traces, "TraceLayout");

            _traceLayoutBindingHandler = _traceLayoutBindingHandler
                                         ??
                                         new VnaTraceLayoutBindingHandler(SyncContext, _menuTraceLayout,
                                                                          _traceLayoutSelectionButton);
            _traceLayoutBindingHandler.DataBinding = _menuTraceLayout.BindingData;
        }

        #endregion
    }
}
