/*
 * Builds and drives the sweep-setup side menu: the constructor creates a fixed set of toggle and
 * menu buttons, adding a few more only for the CAVNA instrument. UpdateLanguages fills their
 * localized labels, and UpdateMenuButtonVisibility picks which ones show from the application mode
 * and the active trace's sweep domain. BindingButtons ties several buttons to properties of the
 * injected sweep view through binding handlers, which UnbindingButtons disposes. Presses arrive in
 * menuButton_StateChangedEvent and are routed to helpers that open the IFBW list window, a
 * parameter entry box or another menu. The sweep view, calibration handler and trace collection
 * come in through setters and are expected to be assigned before binding or before the buttons
 * that read them are pressed.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Configurable;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.Gui;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Gui.VnaGui.Components;
using ZENDARO.Gui.VnaGui.VnaCalibration;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using ITrace = ZENDARO.VnaGui.View.ITrace;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

#endregion

namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// Menu panel whose button set is fixed at construction and whose visible subset and bindings
    /// are refreshed by the activation and binding overrides below.
    /// </summary>
    public class SweepSetupMenu : CollapsibleMenu
    {
        /// <summary>
        /// Body text of the confirmation dialog that the source power ParseAction shows when a user
        /// calibration is on.
        /// </summary>
        private const string CalOnMessage = "Changing Source Power requires Cal to be turned off.\n";

        #region Member Variables     
        private ToggleButton _menuRunHold = null;
        private ToggleButton _menuType = null;
        private ToggleButton _menuRFImmunity = null;
        /// <summary>
        /// Data points submenu button; it is created for every instrument and is the only data
        /// points button when _menuDataPtsEntry is null.
        /// </summary>
        private MenuButton _menuDataPts = null;
        /// <summary>
        /// Parameter-entry form of the data points button, created only for CAVNA; in VNA mode it
        /// is shown and _menuDataPts is hidden.
        /// </summary>
        private MenuButton _menuDataPtsEntry = null;
        /// <summary>
        /// Passed to DataPointsBindingHandler when that handler is first created, so it must be
        /// assigned through DataPointSelectionIButton before the first BindingDataPoints call.
        /// </summary>
        private IButton _dataPointsSelectionIButton;
        private MenuButton _menuTrace = null;
        /// <summary>
        /// Each binding handler is created lazily on its first binding, reused when bindings are
        /// rebuilt, and disposed and reset to null by UnbindingButtons.
        /// </summary>
        private DataPointsBindingHandler _dataPointsBindingHandler = null;
        private SweepTypeBindingHandler _sweepTypeBindingHandler = null;
        private SweepStateBindingHandler _sweepStateBindingHandler = null;
        private RFImmunityBindingHandler _rfImmunityBindingHandler = null;
        private RFInHoldBindingHandler _rfInHoldBindingHandler = null;
        private ToggleButtonBindingHandler<int, PowerLevel> _sourcePwrBindingHandler = null;
        /// <summary>
        /// Resource key for the menu header, chosen by UpdateMenuKeyName from the current
        /// application mode.
        /// </summary>
        private string _headerKeyName = null;

        private ISweep _sweepView;
        private VnaCalibrationHandler _vnaCalHandler;
        /// <summary>
        /// Starts at MenuCAAdvance, and the ApplicationMode setter returns early on an equal value,
        /// so assigning MenuCAAdvance first triggers no visibility update.
        /// </summary>
        private ApplicationMenus _applicationMode = ApplicationMenus.MenuCAAdvance;        
        private InstrumentEnum _instrumentType;
        /// <summary>
        /// Stays false until the constructor has built every button; UpdateLanguages returns early
        /// while it is false, so its label code, which dereferences the buttons, never runs on a
        /// half-built menu.
        /// </summary>
        private readonly bool _menuCreation = false;

        /// <summary>
        /// Created on the first IFBW press and reused afterwards, but its choice list is replaced
        /// on every press.
        /// </summary>
        private ListSelectionWindow<string> _ifbwSelectionWindow = null;
        /// <summary>
        /// Cleared and refilled on each visibility rebuild; the order of the entries is the order
        /// handed to MenuButtonVisibility.
        /// </summary>
        private List<MenuButtonItem> _menuButtonItemList = new List<MenuButtonItem>();

        /// <summary>
        /// Last mode and domain applied by UpdateMenuButtonVisibility, stored as ints; -1 marks
        /// that nothing has been applied yet, so the first call normally rebuilds.
        /// </summary>
        private int _savedAppMode = -1;
        private int _savedDomain = -1;

        private System.ComponentModel.IContainer components;
        #endregion
        #region Public Properties

        /// <summary>
        /// Buttons are added in a fixed order, with the CAVNA-only ones slotted between the others.
        /// InstrumentType is assigned last, after _menuCreation is true, so its setter's
        /// UpdateLanguages call can fill every label.
        /// </summary>
        public SweepSetupMenu(InstrumentEnum instrumentType)
        {          
            //DataPoints
            _menuDataPts = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = NSubmenuButtonImageResx,
                MenuKeyName = "DataPoints"
            };
            AddControl(_menuDataPts);
            //Run/Hold
            _menuRunHold = new ToggleButton()
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "RunHold",
            };
            AddControl(_menuRunHold);
            //Type
            _menuType = new ToggleButton()
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "SweepType",
            };
            AddControl(_menuType);
            //RF Immunity
            _menuRFImmunity = new ToggleButton()
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "RFImmunity",
            };
            AddControl(_menuRFImmunity);
            //RF in Hold
            RFPwrInHoldButton = new ToggleButton()
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "RFInHold",
            };
            AddControl(RFPwrInHoldButton);
                     
            // For any other instrument, SourcePowerButton, IFBWButton, _menuDataPtsEntry,
            // SmoothingButton and SweepAveragingButton stay null; the later code checks them for
            // null before using them.
            if (instrumentType == InstrumentEnum.CAVNA )
            {
                //Source Pwr
                SourcePowerButton = new ToggleButton()
                {
                    ImageResx = ToggleButtonImageResx,
                    MenuKeyName = "SourcePower",
                };
                AddControl(SourcePowerButton);

                IFBWButton = new MenuButton(ButtonType.Dialog)
                {
                    ImageResx = DialogButtonImageResx,
                    MenuKeyName = "IFBW"
                };
                AddControl(IFBWButton);

                // Vna specific
                _menuDataPtsEntry = new MenuButton(ButtonType.ParameterEntry)
                {
                    ImageResx = ActionButtonImageResx,
                    MenuKeyName = "DataPoints"
                };
                AddControl(_menuDataPtsEntry);
            }

            //Trace
            _menuTrace = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = NSubmenuButtonImageResx,
                MenuKeyName = "Trace"
            };
            // The trace button gets its own handler because menuButton_StateChangedEvent has no
            // branch for it.
            _menuTrace.StateChangedEvent += MenuTraceStateChangedEvent;
            AddControl(_menuTrace);

            if (instrumentType == InstrumentEnum.CAVNA)
            {
                //Smoothing
                SmoothingButton = new MenuButton(ButtonType.ParameterEntry)
                {
                    ImageResx = ActionButtonImageResx,
                    MenuKeyName = "Smoothing"
                };
                AddControl(SmoothingButton);
                //Averaging
                SweepAveragingButton = new MenuButton(ButtonType.ParameterEntry)
                {
                    ImageResx = ActionButtonImageResx,
                    MenuKeyName = "SweepAveraging"
                };
                AddControl(SweepAveragingButton);
            }

            _menuCreation = true;

            // Goes through the property setter, not the field, so the labels are localized once
            // construction is complete.
            InstrumentType = instrumentType;
        }

        /// <summary>
        /// The setter re-runs UpdateLanguages on every assignment, even when the value does not
        /// change.
        /// </summary>
        public InstrumentEnum InstrumentType
        {
            get { return _instrumentType; }
            set
            {
                _instrumentType = value;
                // updates the selected state here
                UpdateLanguages();
            }
        }

        protected override void InitializeMenus()
        {
            KeyName = "SweepSetupMenu";
        }

        /// <summary>
        /// Calls the base first, then returns until construction has finished. It then picks the
        /// header key for the current mode and relabels each button; for toggles, Name1 and Name2
        /// are the captions of their two states.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            if (!_menuCreation)
                return;

            UpdateMenuKeyName();
            Header = ResourceManager.Instance.GetString(_headerKeyName);

            _menuRunHold.Header = ResourceManager.Instance.GetString(_menuRunHold.MenuKeyName);
            _menuRunHold.Name1 = ResourceManager.Instance.GetString("Run");
            _menuRunHold.Name2 = ResourceManager.Instance.GetString("Hold");

            _menuType.Header = ResourceManager.Instance.GetString(_menuType.MenuKeyName);
            _menuType.Name1 = ResourceManager.Instance.GetString("Continuous");
            _menuType.Name2 = ResourceManager.Instance.GetString("Single");
            if (_menuRFImmunity != null)
            {
                _menuRFImmunity.Header = ResourceManager.Instance.GetString(_menuRFImmunity.MenuKeyName);
                _menuRFImmunity.Name1 = ResourceManager.Instance.GetString("High");
                _menuRFImmunity.Name2 = ResourceManager.Instance.GetString("Low");
            }

            if (RFPwrInHoldButton != null)
            {
                RFPwrInHoldButton.Header = ResourceManager.Instance.GetString(RFPwrInHoldButton.MenuKeyName);
                RFPwrInHoldButton.Name1 = ResourceManager.Instance.GetString("On");
                RFPwrInHoldButton.Name2 = ResourceManager.Instance.GetString("Off");
            }
            _menuDataPts.Header = ResourceManager.Instance.GetString(_menuDataPts.MenuKeyName);

            _menuTrace.Header = ResourceManager.Instance.GetString("Trace");

            if (SourcePowerButton != null)
            {
                SourcePowerButton.Header = ResourceManager.Instance.GetString("SourcePower");
                SourcePowerButton.Name1 = ResourceManager.Instance.GetString("High");
                SourcePowerButton.Name2 = ResourceManager.Instance.GetString("Low");
            }
            if(IFBWButton != null)
            {
                IFBWButton.Header = ResourceManager.Instance.GetString("IFBW");
            }

            if (SmoothingButton != null)
            {
                SmoothingButton.Header = ResourceManager.Instance.GetString("Smoothing");
            }

            if (SweepAveragingButton != null)
            {
                SweepAveragingButton.Header = ResourceManager.Instance.GetString("SweepAveraging");
            }

            if (_menuDataPtsEntry != null)
            {
                // Reads the key from _menuDataPts, which uses the same "DataPoints" key, so both
                // data points buttons show the same header.
                _menuDataPtsEntry.Header = ResourceManager.Instance.GetString(_menuDataPts.MenuKeyName);
            }            
        }

        public ToggleButton SourcePowerButton { get; private set; }
        public MenuButton IFBWButton { get; private set; }
        public MenuButton SmoothingButton { get; private set; }
        public MenuButton SweepAveragingButton { get; private set; }
        public ToggleButton RFPwrInHoldButton { get; private set; }        

        /// <summary>
        /// Null whenever no trace collection has been assigned, or when the collection has no
        /// active trace; callers skip their trace-dependent work in that case.
        /// </summary>
        private ITrace ActiveTraceView
        {
            get
            {
                ITrace trace = null;

                if (TraceCollectionView != null)
                {
                    trace = TraceCollectionView.ActiveTrace;
                }

                return trace;
            }
        }

        public ITraceCollection TraceCollectionView { get; set; }

        /// <summary>
        /// A changed mode re-applies visibility only if there is an active trace; otherwise the
        /// update waits until HandleMenuActivation finds one.
        /// </summary>
        public ApplicationMenus ApplicationMode
        {
            get
            {
                return _applicationMode;
            }
            set
            {//avoid reintentional calls
                if (value == _applicationMode)
                {
                    return;
                }
                _applicationMode = value;

                if (ActiveTraceView != null)
                {
                    UpdateMenuButtonVisibility(_applicationMode, ActiveTraceView.SweepDomain);
                }
            }
        }

        public ISweep SweepView
        {
            set { _sweepView = value; }
        }

        public IButton RunHoldIButton
        {
            get { return _menuRunHold; }
        }

        public IButton DataPointsIButton
        {
            get { return _menuDataPts; }
        }

        public IButton DataPointSelectionIButton
        {
            set { _dataPointsSelectionIButton = value; }
        }

        public IButton RFImmunityButton
        {
            get { return _menuRFImmunity; }
        }

        public VnaCalibrationHandler VnaCalHandler
        {
            set { _vnaCalHandler = value; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Rebuilds only when the mode or domain differs from the last pair applied. For example,
        /// on CAVNA in MenuVna with the Frequency domain, the list becomes: data points entry
        /// shown, data points submenu hidden, Run/Hold, Type, RF immunity and RF in hold shown,
        /// source power and IFBW shown, smoothing hidden, averaging shown, trace hidden.
        /// </summary>
        [CrossThreadMethod]
        internal void UpdateMenuButtonVisibility(ApplicationMenus appMode, SweepDomainEnum domain)
        {
            if (_savedAppMode != (int)appMode || _savedDomain != (int)domain)
            {
                ClearButtons();
                _menuButtonItemList.Clear();

                UpdateDataPointsButtonVisibility(appMode);
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = _menuRunHold });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = _menuType });

                if (_menuRFImmunity != null)
                {
                    _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = _menuRFImmunity });
                }

                if (RFPwrInHoldButton != null)
                {
                    _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = RFPwrInHoldButton });
                }

                UpdateSourceButtonVisibility(appMode);
                UpdateIFBWButtonVisibility(appMode);
                UpdateSmoothingButtonVisibility(appMode, domain);

                if (SweepAveragingButton != null)
                {
                    _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = SweepAveragingButton });
                }

                UpdateTraceButtonVisibility(appMode);

                MenuButtonVisibility(_menuButtonItemList);

                // Repositions the sweep-setup panel so it matches the new set of visible buttons.
                MenuCtrl[VnaMenusPanel.CM_SweepSetup.ToString()].UpdateMenusPosition();

                // for optimizing
                _savedDomain = (int)domain;
                _savedAppMode = (int)appMode;

            }
            
        }

        /// <summary>
        /// Without the CAVNA entry button, the submenu is always shown. With it, exactly one of the
        /// two is visible: the entry button in VNA mode, the submenu in every other mode.
        /// </summary>
        private void UpdateDataPointsButtonVisibility(ApplicationMenus mode)
        {
            if (_menuDataPtsEntry == null)
            {
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = _menuDataPts });
            }
            else if (mode == ApplicationMenus.MenuVna)
            {
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = _menuDataPtsEntry });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = _menuDataPts });
            }
            else
            {
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = _menuDataPtsEntry });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = _menuDataPts });
            }
        }

        /// <summary>
        /// The trace button appears only in MenuCAClassic.
        /// </summary>
        private void UpdateTraceButtonVisibility(ApplicationMenus mode)
        {
            if (_menuTrace != null)
            {
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = mode == ApplicationMenus.MenuCAClassic, Item = _menuTrace });
            }
        }

        /// <summary>
        /// IFBW is listed (when it exists) as visible in MenuCAAdvance and MenuVna, and hidden in
        /// every other mode.
        /// </summary>
        private void UpdateIFBWButtonVisibility(ApplicationMenus mode) 
        {
            if (IFBWButton != null)
            {
                bool isVisible = false;
                if ((mode == ApplicationMenus.MenuCAAdvance || mode == ApplicationMenus.MenuVna))
                {
                    isVisible = true;
                }

                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = isVisible, Item = IFBWButton });
            }
        }

        /// <summary>
        /// Source power follows the same mode rule as IFBW: visible in MenuCAAdvance and MenuVna.
        /// </summary>
        private void UpdateSourceButtonVisibility(ApplicationMenus mode)
        {
            if (SourcePowerButton != null)
            {
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = 
                    (mode == ApplicationMenus.MenuCAAdvance || mode == ApplicationMenus.MenuVna), Item = SourcePowerButton });
            }
        }

        /// <summary>
        /// Smoothing shows in MenuCAClassic for any domain, and in MenuCAAdvance only when the
        /// domain is Frequency. For example, MenuCAAdvance with a non-Frequency domain hides it,
        /// and MenuVna always hides it.
        /// </summary>
        private void UpdateSmoothingButtonVisibility(ApplicationMenus mode, SweepDomainEnum domain)
        {
            if (SmoothingButton == null)
            {
                return;
            }

            bool isVisible = false;
            if (mode == ApplicationMenus.MenuCAClassic || 
                (mode == ApplicationMenus.MenuCAAdvance && domain == SweepDomainEnum.Frequency))
            {
                isVisible = true;
            }

            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = isVisible, Item = SmoothingButton });
        }

        /// <summary>
        /// event handle user clicking on button
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // The base handler runs first. IFBW is handled only on OnPressed, while the other
            // buttons are routed on every state change and their helpers check the state
            // themselves; the smoothing helper also acts on non-pressed states.
            base.menuButton_StateChangedEvent(sender, e);
            if (e.Arg2 == ButtonState.OnPressed && sender == IFBWButton)
            {
                if (_ifbwSelectionWindow == null)
                {
                    // The delegate reads the _sweepView field when it runs, not when it is
                    // created, so a later SweepView assignment still receives the chosen IFBW.
                    _ifbwSelectionWindow = new ListSelectionWindow<string>();
                    _ifbwSelectionWindow.ListTitle = "IFBW";
                    _ifbwSelectionWindow.SetViewDelegate = ifbw =>
                    {
                        _sweepView.IFBW = ifbw;
                    };
                }
                // updates selections
                if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
                {
                    _ifbwSelectionWindow.GuiToViewMapping = new Dictionary<string, string>()
                    {                            
                        {"100 kHz (maximum sweep speed)","100000,Hz" },
                        {"50 kHz ","50000,Hz" },
                        {"10 kHz ","10000,Hz" },
                        {"1 kHz (default)","1000,Hz" },
                        {"200 Hz ","200,Hz" },
                        {"100 Hz ","100,Hz" },
                        {"10 Hz (maximum dynamic range)","10,Hz" },
                    };
                }
                else
                {
                    _ifbwSelectionWindow.GuiToViewMapping = new Dictionary<string, string>()
                    {
                        { "100 kHz (maximum sweep speed)","100000,Hz" },
                        { "1 kHz (default)","1000,Hz" },
                        { "100 Hz ","100,Hz" },
                        { "10 Hz (maximum dynamic range)","10,Hz" },
                    };
                }
                // Preselects the sweep view's current IFBW before showing the list, so _sweepView
                // must be set by then.
                _ifbwSelectionWindow.SelectedItem = _sweepView.IFBW;
                MenuCtrl.ActivateSelectionListDialog(_ifbwSelectionWindow);
            }
            else if (sender == _menuDataPts)
            {
                MenuDataPtsStateChangedEvent(e);
            }
            else if (sender == SmoothingButton)
            {
                SmoothingStateChangedEvent(e);
            }
            else if (sender == SweepAveragingButton)
            {
                SweepAveragingChangedEvent(e);
            }
            else if (sender == _menuDataPtsEntry)
            {
                MenuDataPointStateChangedEvent(e);
            }
        }

        /// <summary>
        /// Rebinds the entry box to the sweep view's DataPoints on every press and opens a unitless
        /// entry box.
        /// </summary>
        private void MenuDataPointStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.OnPressed)
            {
                _menuDataPtsEntry.BindingData = new Binding("DataValue", _sweepView, "DataPoints");
                MenuCtrl.ActivateParameterEntryBox(_menuDataPtsEntry.Header,
                                               _menuDataPtsEntry.BindingData, TerminatorType.UnitLessUnit);
            }
        }

        /// <summary>
        /// Does nothing when no sweep view has been assigned; otherwise it binds averaging to the
        /// sweep view and opens a unitless entry box.
        /// </summary>
        void SweepAveragingChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.OnPressed && _sweepView != null)
            {
                SweepAveragingButton.BindingData = new Binding("DataValue", _sweepView, "SweepAveraging");
                MenuCtrl.ActivateParameterEntryBox(SweepAveragingButton.Header,
                                               SweepAveragingButton.BindingData, TerminatorType.UnitLessUnit);
            }
        }

        /// <summary>
        /// On press, it binds the entry box to the active trace's smoothing percentage and opens a
        /// float entry. On any other state outside VNA mode, it copies the active trace's smoothing
        /// text to every other trace. For example, setting trace 1 to a new value also sets traces
        /// 2 and 3 to that value.
        /// </summary>
        void SmoothingStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.OnPressed)
            {
                if (ActiveTraceView != null)
                {
                    SmoothingButton.BindingData = new Binding("DataValue", ActiveTraceView, "SmoothingPercentage");
                    MenuCtrl.ActivateParameterEntryBox(SmoothingButton.Header,
                                                   SmoothingButton.BindingData, TerminatorType.FloatNone);
                }
            }
            else
            {
                //Apply the smoothing change to all traces for Advance and Classic mode.
                if (ApplicationMode != ApplicationMenus.MenuVna && ActiveTraceView != null)
                {
                    string changedSmoothingData = ActiveTraceView.SmoothingPercentage;
                    TraceEnum activeTrace = ActiveTraceView.TraceNumber;
                    // TraceCollectionView is non-null here, because ActiveTraceView is only
                    // non-null when the collection exists.
                    foreach (ITrace trace in TraceCollectionView.Traces)
                    {
                        if (trace.TraceNumber != activeTrace)
                        {
                            trace.SmoothingPercentage = changedSmoothingData;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A trace button press is forwarded to the application manager as a NUMERIC_KEY_5 key
        /// press, as if that key had been pressed.
        /// </summary>
        void MenuTraceStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (sender == _menuTrace)
            {
                if (e.Arg2 == ButtonState.OnPressed)
                {
                    MenuCtrl.AppManager.HandleKeyPress(this, new MenuKeysEventArgs(MenuKeysCode.NUMERIC_KEY_5));
                } 
            }
        }

        /// <summary>
        /// Pressing the data points submenu switches the active menu to the data points selection
        /// panel.
        /// </summary>
        void MenuDataPtsStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.OnPressed)
            {
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_DataPoints_Selection.ToString();
            }
        }

        /// <summary>
        /// The header reads "MeasDisp" in MenuCAClassic and "SweepSetup" in every other mode,
        /// following Main_Gui.AppMode.
        /// </summary>
        private void UpdateMenuKeyName()
        {
            _headerKeyName = Main_Gui.AppMode == ApplicationMenus.MenuCAClassic
                                    ? "MeasDisp"
                                    : "SweepSetup";
        }

        /// <summary>
        /// A new Binding is made on every call and handed to the existing handler. The handler
        /// itself is built once, and the calibration handler and RF cal view are passed to it only
        /// if _vnaCalHandler is already set at that moment.
        /// </summary>
        private void BindingDataPoints()
        {
            _menuDataPts.BindingData = new Binding("SelectedValue", _sweepView, "DataPoints");
            if (_dataPointsBindingHandler == null)
            {
                _dataPointsBindingHandler = new DataPointsBindingHandler(SyncContext, _menuDataPts,
                    _dataPointsSelectionIButton)
                {
                    MsgBox = MenuCtrl.DialogHandler.MsgBox,
                    ParentControl = this,
                };

                if (_vnaCalHandler != null)
                {
                    _dataPointsBindingHandler.VnaCalHandler = _vnaCalHandler;
                    _dataPointsBindingHandler.RFCalView = _vnaCalHandler.RFCalView;
                }
                _dataPointsBindingHandler.SweepView = _sweepView;
            }
            _dataPointsBindingHandler.DataBinding = _menuDataPts.BindingData;
        }

        /// <summary>
        /// Same pattern as BindingDataPoints: a fresh Binding of the button's SelectedValue to a
        /// sweep view property, with the handler created on first use and given the new binding
        /// each time.
        /// </summary>
        private void BindingSweepType()
        {
            _menuType.BindingData = new Binding("SelectedValue", _sweepView, "SweepType");
            if (_sweepTypeBindingHandler == null)
            {
                _sweepTypeBindingHandler = new SweepTypeBindingHandler(SyncContext, _menuType);
            }
            _sweepTypeBindingHandler.DataBinding = _menuType.BindingData;
        }

        private void BindingSweepState()
        {
            _menuRunHold.BindingData = new Binding("SelectedValue", _sweepView, "SweepState");
            if (_sweepStateBindingHandler == null)
            {
                _sweepStateBindingHandler = new SweepStateBindingHandler(SyncContext, _menuRunHold);
            }
            _sweepStateBindingHandler.DataBinding = _menuRunHold.BindingData;
        }

        private void BindingRFImmunity()
        {
            _menuRFImmunity.BindingData = new Binding("SelectedValue", _sweepView, "RFImmunityState");
            if (_rfImmunityBindingHandler == null)
            {
                _rfImmunityBindingHandler = new RFImmunityBindingHandler(SyncContext, _menuRFImmunity);
            }
            _rfImmunityBindingHandler.DataBinding = _menuRFImmunity.BindingData;
        }

        private void BindingRFInHold()
        {
            RFPwrInHoldButton.BindingData = new Binding("SelectedValue", _sweepView, "RFInHold");
            if (_rfInHoldBindingHandler == null)
            {
                _rfInHoldBindingHandler = new RFInHoldBindingHandler(SyncContext, RFPwrInHoldButton);
            }
            _rfInHoldBindingHandler.DataBinding = RFPwrInHoldButton.BindingData;
        }

        /// <summary>
        /// The lookup maps Low and High to themselves. ParseAction returns the button's current
        /// IValue, except that when a user calibration is on it first asks for confirmation.
        /// </summary>
        private void BindingSourcePower()
        {
            ToggleButton button = SourcePowerButton;
            button.BindingData = new System.Windows.Forms.Binding("SelectedValue", _sweepView, "SourcePower");
            if (_sourcePwrBindingHandler == null)
            {
                _sourcePwrBindingHandler = new ToggleButtonBindingHandler<int, PowerLevel>(SyncContext, button)
                {
                    ButtonToViewLookup = new Dictionary<int, int>()
                 {
                     {(int)PowerLevel.Low, (int)PowerLevel.Low},
                     {(int)PowerLevel.High, (int)PowerLevel.High}
                 },
                    ParseAction = tf =>
                    {
                        if (_vnaCalHandler != null)
                        {
                            IRFCal rfCal = _vnaCalHandler.RFCalView;
                            // Continue (index 0) turns the user calibration off and accepts the
                            // button value. Cancel (index 1) returns the argument unchanged. Any
                            // other index falls through and accepts the button value.
                            if (rfCal.UserCalStatus == CoreGuiEnum.OnOffStatus.On)
                            {
                                MessageBoxHandler msgbox = MenuCtrl.DialogHandler.MsgBox;
                                msgbox.Buttons = new string[] { "Continue", "Cancel" };
                                msgbox.AutoCloseDelay = 0;
                                msgbox.Title = "Cal is On!";
                                msgbox.Text = CalOnMessage;
                                msgbox.ShowDialog(this);
                                if (msgbox.ClickedButtonIndex == 0)
                                {
                                    // Turn off cal
                                    rfCal.UserCalStatus = CoreGuiEnum.OnOffStatus.Off;
                                    return button.IValue;
                                }
                                else if (msgbox.ClickedButtonIndex == 1) // cancel
                                {
                                    return tf;
                                }
                            }
                        }

                        return button.IValue;
                    }
                };
            }
            _sourcePwrBindingHandler.DataBinding = button.BindingData;
        }

        /// <summary>
        /// Disposes and nulls each handler, so the next BindingButtons call creates fresh handlers
        /// with the current sync context.
        /// </summary>
        internal override void UnbindingButtons()
        {
            if (_dataPointsBindingHandler != null)
            {
                _dataPointsBindingHandler.Dispose();
                _dataPointsBindingHandler = null;
            }
            if (_sweepTypeBindingHandler != null)
            {
                _sweepTypeBindingHandler.Dispose();
                _sweepTypeBindingHandler = null;
            }
            if (_sweepStateBindingHandler != null)
            {
                _sweepStateBindingHandler.Dispose();
                _sweepStateBindingHandler = null;
            }
            if (_rfImmunityBindingHandler != null)
            {
                _rfImmunityBindingHandler.Dispose();
                _rfImmunityBindingHandler = null;
            }
            if (_rfInHoldBindingHandler != null)
            {
                _rfInHoldBindingHandler.Dispose();
                _rfInHoldBindingHandler = null;
            }
            if (_sourcePwrBindingHandler != null)
            {
                _sourcePwrBindingHandler.Dispose();
                _sourcePwrBindingHandler = null;
            }
        }

        /// <summary>
        /// The data points submenu is bound only outside VNA mode, because the VNA entry button
        /// binds itself on each press.
        /// </summary>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            if (ApplicationMode != ApplicationMenus.MenuVna)
            {
                BindingDataPoints();
            }

            BindingSweepType();
            BindingSweepState();
            if (_menuRFImmunity != null)
            {
                BindingRFImmunity();
            }
            if (RFPwrInHoldButton != null)
            {
                BindingRFInHold();
            }
            // This checks the configured instrument, not the constructor argument, while
            // BindingSourcePower dereferences SourcePowerButton, which exists only when the menu
            // was built for CAVNA.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.CAVNA)
            {
                BindingSourcePower();
            }           
            
        }

        /// <summary>
        /// On activation, the header is refreshed for the current mode, and visibility is rebuilt
        /// only if there is an active trace and its mode or domain pair has changed.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            UpdateMenuKeyName();
            Header = ResourceManager.Instance.GetString(_headerKeyName);
            if (ActiveTraceView != null)
            {
                UpdateMenuButtonVisibility(_applicationMode, ActiveTraceView.SweepDomain);
            }
        }

        /// <summary>
        /// Releases the components container, if one exists, before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion        
    }
}
