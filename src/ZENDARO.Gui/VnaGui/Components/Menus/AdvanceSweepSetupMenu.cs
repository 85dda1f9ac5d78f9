/*
 * Builds the advanced sweep setup menu on top of the base sweep setup menu. It adds a data points
 * submenu, an RF power-in-hold toggle and a trace submenu, and for the A2300C it also adds a
 * source power toggle and a smoothing entry button. The constructor and InitializeMenus create the
 * buttons, and UpdateLanguages fills in their captions. BindingButtons ties the buttons to
 * SweepView properties through lazily created binding handlers, and UnbindingButtons disposes
 * those handlers. UpdateMenuButtonVisibility rebuilds the ordered button list for the current
 * application mode. Activation and deactivation subscribe to and unsubscribe from the active trace
 * so that SweepDomain follows that trace.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.VnaGui.BindingItems;
using ToggleButton = ZENDARO.Gui.Common.Menus.MenuItems.ToggleButton;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using ITrace = ZENDARO.VnaGui.View.ITrace;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    public class AdvanceSweepSetupMenu : BaseSweepSetupMenu
    {
        #region Private member variables

        /// <summary>
        /// The binding handlers are created only on the first binding while the field is null.
        /// UnbindingButtons disposes them and sets the field back to null, so the next binding
        /// builds fresh handlers.
        /// </summary>
        private DataPointsBindingHandler _dataPointsBindingHandler;
        private SweepDomainEnum _sweepDomain;
        private RFInHoldBindingHandler _rfInHoldBindingHandler;
        private ToggleButtonBindingHandler<int, PowerLevel> _sourcePwrBindingHandler;

        #endregion Private member variables

        #region Public constructor

        public AdvanceSweepSetupMenu(InstrumentEnum instrumentType)
             : base(instrumentType)
        {
            // The RF power-in-hold toggle is created for every instrument type, so it is never
            // null once the constructor has finished.
            RFPwrInHoldButton = new ToggleButton
            {
                ImageResx = Common.Menus.Enumerations.ToggleButtonImageResx,
                MenuKeyName = "RFInHold"
            };
            AddControl(RFPwrInHoldButton);

            // SourcePowerButton and SmoothingButton exist only for the A2300C; for any other
            // instrument they stay null, and later code checks for null before using them.
            if (instrumentType == InstrumentEnum.A2300C)
            {
                SourcePowerButton = new ToggleButton
                {
                    ImageResx = Common.Menus.Enumerations.ToggleButtonImageResx,
                    MenuKeyName = "SourcePower"
                };
                AddControl(SourcePowerButton);
            
            
                SmoothingButton = new MenuButton(ButtonType.ParameterEntry)
                {
                    ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                    MenuKeyName = "Smoothing"
                };
                AddControl(SmoothingButton);
            }
            
            TraceButton = new MenuButton(ButtonType.NSubmenu)
            {
                ImageResx = Common.Menus.Enumerations.NSubmenuButtonImageResx,
                MenuKeyName = "Trace"
            };
            AddControl(TraceButton);
            // TraceButton gets its own handler, MenuTraceStateChangedEvent, instead of being
            // routed through menuButton_StateChangedEvent.
            TraceButton.StateChangedEvent += MenuTraceStateChangedEvent;
            
            // UpdateLanguages returns early until this flag is set, so captions are applied only
            // after the buttons above exist.
            MenuCreation = true;
            InstrumentType = instrumentType;
        }
        #endregion Public constructor
        
        public MenuButton TraceButton { get; private set; }
        public ToggleButton SourcePowerButton { get; private set; }
        public ToggleButton RFPwrInHoldButton { get; private set; }
        public MenuButton SmoothingButton { get; private set; }
        public MenuButton DataPointButton { get; private set; }

        public SweepDomainEnum SweepDomain
        {
            get { return _sweepDomain; }
            set
            {
                // Assigning the same domain again changes nothing.
                if (_sweepDomain == value) return;
                _sweepDomain = value;
            }
        }

        /// <summary>
        /// This button is passed to DataPointsBindingHandler only when that handler is first
        /// created in BindingDataPoints.
        /// </summary>
        public IButton DataPointsSelectionButton { get; internal set; }

        public ITraceCollection TraceCollectionView { get; set; }

        /// <summary>
        /// Returns null when no trace collection is attached; otherwise it returns the collection's
        /// ActiveTrace, which callers still check for null.
        /// </summary>
        private ITrace ActiveTraceView
        {
            get 
            {
                ITrace aTrace = null;
                if (TraceCollectionView != null)
                {
                    aTrace = TraceCollectionView.ActiveTrace;
                }
                return aTrace;
            }
        }

        /// <summary>
        /// Maps each IFBW label shown in the GUI to a "value,unit" string for the view; for
        /// example, "1 kHz (default)" maps to "1000,Hz". A key must match the label text exactly,
        /// including the trailing space in "100 Hz ".
        /// </summary>
        internal override Dictionary<string, string> GetIFBWGuiToViewMapping()
        {
            var result = new Dictionary<string, string>();
            //GUI                                       //VIEW
            result.Add("100 kHz (maximum sweep speed)", "100000,Hz");
            result.Add("1 kHz (default)", "1000,Hz");
            result.Add("100 Hz ", "100,Hz");
            result.Add("10 Hz (maximum dynamic range)", "10,Hz");
            return result;
        }

        #region Protected methods

        /// <summary>
        /// Handles data points and smoothing presses here and passes every other button to the base
        /// handler.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<ZENDARO.Gui.Common.Menus.Enumerations.ButtonType, ZENDARO.Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            if (sender == DataPointButton)
            {
                MenuDataPtsStateChangedEvent(e);
            }
            else if (sender == SmoothingButton)
            {
                SmoothingStateChangedEvent(e);
            }
            else
            {
                base.menuButton_StateChangedEvent(sender, e);
            }
        }
        protected override void InitializeMenus()
        {
            // Create the Key and Text Mappings for creation and UI Updates
            KeyName = "AdvanceSweepSetupMenu";

            // DataPointButton is created here rather than in the constructor. UpdateLanguages,
            // BindingDataPoints and UpdateMenuButtonVisibility use it without a null check, so
            // they depend on InitializeMenus having run.
            DataPointButton = new MenuButton(ButtonType.NSubmenu)
                {
                    ImageResx = Common.Menus.Enumerations.NSubmenuButtonImageResx,
                    MenuKeyName = "DataPoints"
                };
            AddControl(DataPointButton);

            // Base initialization runs after DataPointButton has been added with AddControl.
            base.InitializeMenus();
        }
        protected override void UpdateLanguages()
        {
            // Guards against calls made before the constructor has finished creating the toggle
            // and trace buttons.
            if (!MenuCreation) return;
            base.UpdateLanguages();

            if (RFPwrInHoldButton != null)
            {
                RFPwrInHoldButton.Header = ResourceManager.Instance.GetString(RFPwrInHoldButton.MenuKeyName);
                RFPwrInHoldButton.Name1 = ResourceManager.Instance.GetString("On");
                RFPwrInHoldButton.Name2 = ResourceManager.Instance.GetString("Off");
            }
            if (SourcePowerButton != null)
            {
                SourcePowerButton.Header = ResourceManager.Instance.GetString("SourcePower");
                SourcePowerButton.Name1 = ResourceManager.Instance.GetString("High");
                SourcePowerButton.Name2 = ResourceManager.Instance.GetString("Low");
            }
            if (SmoothingButton != null)
            {
                SmoothingButton.Header = ResourceManager.Instance.GetString("Smoothing");
            }
            // DataPointButton and TraceButton are dereferenced without a null check.
            DataPointButton.Header = ResourceManager.Instance.GetString(DataPointButton.MenuKeyName);
            TraceButton.Header = ResourceManager.Instance.GetString("Trace");
        }
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);

            // Data points are bound for every instrument; RF-in-hold is bound only if its button
            // exists.
            BindingDataPoints();
            if (RFPwrInHoldButton != null) BindingRFInHold();

            // SourcePowerButton is created only when the constructor receives A2300C, and
            // BindingSourcePower dereferences it directly. This check therefore relies on the
            // configured instrument name being A2300C exactly when the menu was built for that
            // instrument.
            if ((int)SystemConfigurable.InstrumentName == (int)InstrumentEnum.A2300C)
            {
                BindingSourcePower();
            }
        }
        internal override void UpdateMenuButtonVisibility()
        {
            base.UpdateMenuButtonVisibility();
            // The list is cleared and rebuilt on every call. The order of the Add calls sets the
            // display order: data points, run/hold, sweep type, RF immunity, RF-in-hold, source
            // power, IFBW, smoothing, averaging, then trace.
            ClearButtons();
            // dataPoints 
            MenuButtonItemList.Clear();
            MenuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = DataPointButton });

            MenuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = RunHoldButton });

            MenuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = SweepTypeButton });

            // Buttons that were never created are left out entirely, while mode-dependent buttons
            // are added with IsVisible set to false.
            if (RFImmunityButton != null)
                MenuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = RFImmunityButton });

            if (RFPwrInHoldButton != null)
                MenuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = RFPwrInHoldButton });
            // These helpers append their entries at this point, which places source power and IFBW
            // between RF-in-hold and smoothing.
            UpdateSourceButtonVisibility(ApplicationMode);

            UpdateIFBWButtonVisibility(ApplicationMode);
            if (SmoothingButton != null)
                MenuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = SmoothingButton });

            if (SweepAveragingButton != null)
                MenuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = SweepAveragingButton });



            UpdateTraceButtonVisibility(ApplicationMode);


            // Visibility is applied first, and then the sweep setup panel recalculates its menu
            // positions from the new list.
            MenuButtonVisibility(MenuButtonItemList);
            MenuCtrl[VnaMenusPanel.CM_SweepSetup.ToString()].UpdateMenusPosition();
        }

        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();

            if (ActiveTraceView != null)
            {
                // The domain is taken from the trace that is active when the menu opens, and the
                // PropertyChanged handler keeps it up to date afterwards.
                SweepDomain = ActiveTraceView.SweepDomain;

                //Register the Event
                ((System.ComponentModel.INotifyPropertyChanged)ActiveTraceView).PropertyChanged -= ActiveTracePropertyChanged;
                ((System.ComponentModel.INotifyPropertyChanged)ActiveTraceView).PropertyChanged += ActiveTracePropertyChanged;
            }
        }

        /// <summary>
        /// The handler is removed from whichever trace is active at the moment of deactivation.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();
            if (ActiveTraceView != null)
            {
                //Deregister the Event
                ((System.ComponentModel.INotifyPropertyChanged)ActiveTraceView).PropertyChanged -= ActiveTracePropertyChanged;
            }
        }

        /// <summary>
        /// A press binds the entry box to the active trace's SmoothingPercentage; any other state
        /// copies that percentage to the other traces.
        /// </summary>
        private void SmoothingStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Pressed)
            {
                if (ActiveTraceView != null)
                {
                    // The binding is rebuilt on each press, so the entry box always edits the
                    // trace that is active at that moment.
                    SmoothingButton.BindingData = new Binding("DataValue", ActiveTraceView,
                        "SmoothingPercentage");
                    MenuCtrl.ActivateParameterEntryBox(SmoothingButton.Header, SmoothingButton.BindingData, TerminatorType.FreqUnit);
                }
            }
            else
            {
                // Nothing is copied when there is no active trace (ActiveTraceView is null
                // whenever TraceCollectionView is null).
                if (ActiveTraceView == null) return;
                // For example, if trace 1 is active with "20", every other trace in the collection
                // is set to "20" and trace 1 is left untouched. Traces are matched by TraceNumber,
                // not by reference.
                string smoothingPercentage = ActiveTraceView.SmoothingPercentage;
                TraceEnum activeTraceNumber = ActiveTraceView.TraceNumber;
                // TraceCollectionView cannot be null here, because a non-null ActiveTraceView
                // requires it.
                foreach (ITrace trace in TraceCollectionView.Traces)
                {
                    if (trace.TraceNumber != activeTraceNumber)
                    {
                        trace.SmoothingPercentage = smoothingPercentage;
                    }
                }
            }
        }

        private void MenuDataPtsStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Pressed)
            {
                // Switches the active menu to the data points selection panel instead of opening
                // an entry box.
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_DataPoints_Selection.ToString();
            }
        }
        /// <summary>
        /// Reads ActiveTraceView when the event arrives rather than using the sender, and reacts
        /// only to the SweepDomain property.
        /// </summary>
        [CrossThreadMethod(true)]
        private void ActiveTracePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SweepDomain")
            {
                SweepDomain = ActiveTraceView.SweepDomain;
            }
        }
        /// <summary>
        /// A press on the trace button is forwarded to the application manager as a press of
        /// numeric key 5, so it follows the same path as that key.
        /// </summary>
        private void MenuTraceStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (sender == TraceButton && e.Arg2 == ButtonState.Pressed)
            {
                MenuCtrl.AppManager.HandleKeyPress(this, new MenuKeysEventArgs(MenuKeysCode.NUMERIC_KEY_5));
            }
        }

        private void UpdateTraceButtonVisibility(ApplicationMenus mode)
        {
            if (TraceButton != null)
            {
                // The trace submenu is visible only in the MenuCAClassic mode.
                MenuButtonItemList.Add(new MenuButtonItem { IsVisible = mode == ApplicationMenus.MenuCAClassic, Item = TraceButton });
            }
        }

        private void UpdateIFBWButtonVisibility(ApplicationMenus mode)
        {
            // IFBW is shown only in the MenuCAAdvance mode; in every other mode it is listed but
            // hidden.
            if (IFBWButton != null)
            {
                var isVisible = false;
                if (mode == ApplicationMenus.MenuCAAdvance)
                {
                    isVisible = true;
                }

                MenuButtonItemList.Add(new MenuButtonItem { IsVisible = isVisible, Item = IFBWButton });
            }
        }

        private void UpdateSourceButtonVisibility(ApplicationMenus mode)
        {
            if (SourcePowerButton != null)
            {
                // Source power is visible only in the MenuCAAdvance mode.
                MenuButtonItemList.Add(new MenuButtonItem { IsVisible = mode == ApplicationMenus.MenuCAAdvance, Item = SourcePowerButton });
            }
        }

        internal override void UnbindingButtons()
        {
            // Each handler is disposed and set to null, so the lazy creation in the binding
            // methods runs again on the next BindingButtons call.
            base.UnbindingButtons();
            if (_dataPointsBindingHandler != null)
            {
                _dataPointsBindingHandler.Dispose();
                _dataPointsBindingHandler = null;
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

        #endregion Protected methods

        #region Private methods

        private void BindingDataPoints()
        {
            // A new Binding to SweepView.DataPoints is made on each call and handed to the
            // existing or newly created handler.
            DataPointButton.BindingData = new Binding("SelectedValue", SweepView,
                                                             "DataPoints");

            if (_dataPointsBindingHandler == null)
            {
                _dataPointsBindingHandler = new DataPointsBindingHandler(SyncContext, DataPointButton,
                    DataPointsSelectionButton)
                {
                    MsgBox = MenuCtrl.DialogHandler.MsgBox,
                    ParentControl = this
                };

                // The calibration handler and RF cal view are copied only when the handler is
                // created. If VnaCalHandler is null at that time, they stay unset until an unbind
                // and rebind.
                if (VnaCalHandler != null)
                {
                    _dataPointsBindingHandler.VnaCalHandler = VnaCalHandler;
                    _dataPointsBindingHandler.RFCalView = VnaCalHandler.RFCalView;
                }
                _dataPointsBindingHandler.SweepView = SweepView;
            }
            // Reassigned on every call, so a reused handler picks up the latest Binding object.
            _dataPointsBindingHandler.DataBinding = DataPointButton.BindingData;
        }

        private void BindingRFInHold()
        {
            // Binds the toggle's SelectedValue to SweepView.RFInHold; the handler is reused and
            // only its DataBinding is replaced.
            RFPwrInHoldButton.BindingData = new Binding("SelectedValue", SweepView,
                                                              "RFInHold");
            if (_rfInHoldBindingHandler == null)
            {
                _rfInHoldBindingHandler = new RFInHoldBindingHandler(SyncContext, RFPwrInHoldButton);
            }
            _rfInHoldBindingHandler.DataBinding = RFPwrInHoldButton.BindingData;
        }
        private void BindingSourcePower()
        {
            var button = SourcePowerButton;
            button.BindingData = new Binding("SelectedValue", SweepView,
                 "SourcePower");

            if (_sourcePwrBindingHandler == null)
            {
                // The lookup maps toggle positions 0 and 1 to the same view values 0 and 1.
                _sourcePwrBindingHandler = new ToggleButtonBindingHandler<int, PowerLevel>(SyncContext, button)
                {
                    ButtonToViewLookup = new Dictionary<int, int>
                                                                 {
                                                                     {0, 0},
                                                                     {1, 1}
                                                                 },

                    ParseAction = (tf) =>
                    {
                        //Source power cannot be changed when cal is on power is on .
                        if (VnaCalHandler != null)
                        {
                            // When a calibration handler exists, its RFCalView is dereferenced
                            // without a null check.
                            IRFCal rfcalView = VnaCalHandler.RFCalView;
                            // The dialog appears only while the cal view reports that frequency
                            // changes are not allowed.
                            if (!rfcalView.FreqChangeAllowed)
                            {
                                var mb = MenuCtrl.DialogHandler.MsgBox;
                                mb.Buttons = new[] { "Continue", "Cancel" };
                                mb.AutoCloseDelay = 0;
                                mb.Title = "Cal is On!";
                                mb.Text = "Changing Source Power requires Cal to be turned off.\n";
                                mb.ShowDialog(this);
                                // Continue turns the user calibration off and accepts the button's
                                // value.
                                if (mb.ClickedButtonIndex == 0)
                                {
                                    rfcalView.UserCalStatus = CoreGuiEnum.OnOffStatus.Off;
                                    return button.IValue;
                                }
                                // Cancel returns the lambda's argument tf instead of the button's
                                // value. Any other clicked index falls through to the final
                                // return.
                                if (mb.ClickedButtonIndex == 1) //User Cancel the Changes
                                {
                                    return tf;
                                }
                            }
                        }
                        // With no calibration handler, or with frequency changes allowed, the
                        // button's value is passed through unchanged.
                        return button.IValue;

                    }
                };
            }
            // Like the other bindings, the handler is reused and only its DataBinding is replaced
            // on each call.
            _sourcePwrBindingHandler.DataBinding = button.BindingData;
        }

        #endregion Private methods
    }
}
