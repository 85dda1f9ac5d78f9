/*
 * Builds a collapsible sweep setup menu and ties its buttons to properties of an ISweep view
 * through binding handlers. The buttons are Run/Hold, sweep type and RF immunity, plus IFBW and
 * sweep averaging on VNA instruments. The constructor creates the controls for the given
 * instrument type. BindingButtons then attaches a handler per button, and UnbindingButtons
 * disposes those handlers and clears them so the next bind builds fresh ones. UpdateSweepType
 * keeps the sweep type label and the Run/Hold enabled state matched to the view's current sweep
 * type. Presses that reach the Deactive state open the IFBW list, the averaging entry box or the
 * sweep state submenu.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Configurable;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.Gui.VnaGui.VnaCalibration;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;


#endregion // Using Directives

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    /// <summary>
    /// Derived menus can supply the IFBW mapping and visibility rules through the two virtual
    /// hooks, which do nothing here.
    /// </summary>
    public class BaseSweepSetupMenu : CollapsibleMenu
    {
        private SweepTypeBindingHandler     _sweepTypeBindingHandler;
        private SweepStateBindingHandler    _sweepStateBindingHandler;
        private RFImmunityBindingHandler    _rfImmunityBindingHandler;
        /// <summary>
        /// Used only for VNA outside CA Classic mode; its ValueChangedEvent subscription is removed
        /// before it is disposed.
        /// </summary>
        private MultipleNSelectionBindingHandler<int, SweepType>   _sweepTypeSelectionBindingHandler;
        /// <summary>
        /// Set by UpdateMenuKeyName from the global Main_Gui.AppMode, not from this menu's
        /// ApplicationMode.
        /// </summary>
        private string                      _headerKeyName;
        /// <summary>
        /// The setter ignores a value equal to this one, so the visibility update runs only on a
        /// real change.
        /// </summary>
        private ApplicationMenus            _applicationMode = ApplicationMenus.MenuHiPm;
        private InstrumentEnum              _instrumentType;
        /// <summary>
        /// Created on the first IFBW press and reused on later presses.
        /// </summary>
        private ListSelectionWindow<string> _ifbwSelectionWindow;
        internal List<MenuButtonItem>       MenuButtonItemList = new List<MenuButtonItem>();
        /// <summary>
        /// While false, UpdateLanguages stops right after the base call, leaving headers and button
        /// names unset.
        /// </summary>
        internal Boolean                    MenuCreation = false;

        #region Construction

        /// <summary>
        /// The parameter only picks which controls to create; it is not stored into InstrumentType.
        /// Controls are added in a fixed order: Run/Hold, sweep type, RF immunity, then IFBW and
        /// averaging on VNA. On other instruments SweepTypeMenuButton, IFBWButton and
        /// SweepAveragingButton stay null, and the later null checks rely on this.
        /// </summary>
        public BaseSweepSetupMenu(InstrumentEnum instrumentType)
        {
            // Run Hold Button
            RunHoldButton = new ToggleButton { ImageResx = Enumerations.ToggleButtonImageResx,
                                               MenuKeyName = "RunHold" };
            AddControl(RunHoldButton);
            
            // Sweep Type Button
            if (instrumentType == InstrumentEnum.VNA)
            {
                // On VNA both sweep type controls exist; SweepTypeButton decides which one is
                // exposed.
                SweepTypeMenuButton = new MenuButton(ButtonType.NSubmenu) { ImageResx       = Enumerations.NSubmenuButtonImageResx,
                                                                            MenuKeyName     = "SweepTriggerType" };
                AddControl(SweepTypeMenuButton);

                SweepTypeToggleButton = new ToggleButton { ImageResx = Enumerations.ToggleButtonImageResx,
                                                           MenuKeyName = "SweepType" };
                AddControl(SweepTypeToggleButton);
            }
            else
            {
                // default
                SweepTypeToggleButton = new ToggleButton { ImageResx = Enumerations.ToggleButtonImageResx,
                                                           MenuKeyName = "SweepType" };
                AddControl(SweepTypeToggleButton);
            }

            // RFImmunity Button
            RFImmunityButton = new ToggleButton { ImageResx = Enumerations.ToggleButtonImageResx,
                                                  MenuKeyName = "RFImmunity" };
            AddControl(RFImmunityButton);

            // IFBW and Sweep Averaging Buttons
            if (instrumentType == InstrumentEnum.VNA)
            {
                // A Dialog button: pressing it opens the IFBW list window in
                // menuButton_StateChangedEvent.
                IFBWButton = new MenuButton(ButtonType.Dialog) { ImageResx      = Enumerations.DialogButtonImageResx,
                                                                 MenuKeyName    = "IFBW" };
                AddControl(IFBWButton);

                // A ParameterEntry button: pressing it opens a numeric entry box bound to
                // SweepAveraging.
                SweepAveragingButton = new MenuButton(ButtonType.ParameterEntry) { ImageResx    = Enumerations.ActionButtonImageResx,
                                                                                   MenuKeyName  = "SweepAveraging" };
                AddControl(SweepAveragingButton);
            }
        }

        #endregion  // Construction

        #region Properties
        /// <summary>
        /// Must be set before binding; it is cast to ISweepControl to read and write IFBW.
        /// </summary>
        public ISweep SweepView { get; set; }

        public VnaCalibrationHandler VnaCalHandler { get; set; }

        public MenuButton IFBWButton { get; private set; }

        public MenuButton SweepAveragingButton { get; private set; }

        public ToggleButton RunHoldButton { get; private set; }

        public ToggleButton SweepTypeToggleButton { get; private set; }

        public ToggleButton RFImmunityButton { get; private set; }

        /// <summary>
        /// Its Button is the key of the binding map, so it must be set before BindingSweepType
        /// takes the VNA path.
        /// </summary>
        public SelectionMenuWithNotification SweepTypeSelectionButton { get; internal set; }

        public MenuButton SweepTypeMenuButton { get; private set; }

        /// <summary>
        /// For example, a VNA in MenuHiPm gets the submenu button, while a VNA in MenuCAClassic or
        /// any other instrument gets the toggle. This matches the path chosen in BindingSweepType.
        /// </summary>
        public Control SweepTypeButton
        {
            get
            {
                return ((InstrumentType == InstrumentEnum.VNA) && (ApplicationMode != ApplicationMenus.MenuCAClassic))
                    ? (Control)SweepTypeMenuButton : (Control)SweepTypeToggleButton;
            }
        }

        /// <summary>
        /// The setter reruns UpdateLanguages on every assignment, even when the value is unchanged.
        /// </summary>
        public InstrumentEnum InstrumentType
        {
            get { return _instrumentType;  }
            set {
                _instrumentType = value;
                UpdateLanguages();
            }
        }

        public ApplicationMenus ApplicationMode
        {
            get { return _applicationMode; }
            set {
                if (value == _applicationMode)
                    return;
                _applicationMode = value;
                UpdateMenuButtonVisibility();
            }
        }
        
        #endregion // Properties

        #region Overrides of CollapsibleMenu

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            if (!MenuCreation)
                return;

            // The header key must be computed before the lookup on the next line reads it.
            UpdateMenuKeyName();

            Header = ResourceManager.Instance.GetString(_headerKeyName);

            RunHoldButton.Header = ResourceManager.Instance.GetString(RunHoldButton.MenuKeyName);
            RunHoldButton.Name1 = ResourceManager.Instance.GetString("Run");
            RunHoldButton.Name2 = ResourceManager.Instance.GetString("Hold");

            if (SweepTypeToggleButton != null)
            {
                SweepTypeToggleButton.Header = ResourceManager.Instance.GetString(SweepTypeToggleButton.MenuKeyName);
                SweepTypeToggleButton.Name1 = ResourceManager.Instance.GetString("Continuous");
                SweepTypeToggleButton.Name2 = ResourceManager.Instance.GetString("Single");
            }
            if (SweepTypeMenuButton != null)
            {
                SweepTypeMenuButton.Header = ResourceManager.Instance.GetString(SweepTypeMenuButton.MenuKeyName);
            }
            if (RFImmunityButton != null)
            {
                RFImmunityButton.Header = ResourceManager.Instance.GetString(RFImmunityButton.MenuKeyName);
                RFImmunityButton.Name1 = ResourceManager.Instance.GetString("High");
                RFImmunityButton.Name2 = ResourceManager.Instance.GetString("Low");
            }
            if (IFBWButton != null)
            {
                IFBWButton.Header = ResourceManager.Instance.GetString("IFBW");
            }
            if (SweepAveragingButton != null)
            {
                SweepAveragingButton.Header = ResourceManager.Instance.GetString("SweepAveraging");
            }
            // Refreshes the sweep type label so it is shown in the new language as well.
            UpdateSweepType();
        }

        /// <summary>
        /// Base binding runs first. The RF immunity handler is bound only when its button exists.
        /// </summary>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            BindingSweepType();
            BindingSweepState();
            if (RFImmunityButton != null)
                BindingRFImmunity();
        }

        /// <summary>
        /// Each Binding method creates a handler only when its field is null, so clearing the
        /// fields here makes the next bind build new handlers.
        /// </summary>
        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();

            // Sweep Type
            if (_sweepTypeBindingHandler != null)
            {
                _sweepTypeBindingHandler.Dispose();
                _sweepTypeBindingHandler = null;
            }

            // Sweep State
            if (_sweepStateBindingHandler != null)
            {
                _sweepStateBindingHandler.Dispose();
                _sweepStateBindingHandler = null;
            }

            // RF Immunity 
            if (_rfImmunityBindingHandler != null)
            {
                _rfImmunityBindingHandler.Dispose();
                _rfImmunityBindingHandler = null;
            }

            // Sweep Type Selection
            if (_sweepTypeSelectionBindingHandler != null)
            {
                // Unsubscribe before disposal so the disposed handler holds no reference to this
                // menu.
                _sweepTypeSelectionBindingHandler.ValueChangedEvent -= SweepTypeSelectionBindingHandlerValueChangedEvent;
                _sweepTypeSelectionBindingHandler.Dispose();
                _sweepTypeSelectionBindingHandler = null;
            }

        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // Only the Deactive state is handled, which the code treats as the button receiving
            // focus.
            if (e.Arg2 == ButtonState.Deactive)
            { 
                // Menu Button got focus
                if (sender == IFBWButton)
                {
                    if (_ifbwSelectionWindow == null)
                    {
                        // The mapping is fetched once, at creation, so later changes in
                        // GetIFBWGuiToViewMapping do not reach an existing window.
                        _ifbwSelectionWindow = new ListSelectionWindow<string>
                        {
                            ListTitle = "IFBW",
                            GuiToViewMapping = GetIFBWGuiToViewMapping()
                        };
                    }
                    // The delegate and selected item are reset on every press so they follow the
                    // current SweepView.
                    _ifbwSelectionWindow.SetViewDelegate = ifbw => {((ISweepControl)SweepView).IFBW = ifbw;};
                    _ifbwSelectionWindow.SelectedItem = ((ISweepControl)SweepView).IFBW;
                    MenuCtrl.ActivateSelectionListDialog(_ifbwSelectionWindow);
                }
                else if (sender == SweepAveragingButton)
                {
                    SweepAveragingChangedEvent(e);
                }
                else if (sender == SweepTypeMenuButton)
                {
                    // Switching the active menu key opens the sweep state selection submenu.
                    MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.SweepStateSelection.ToString();
                }
                else if (sender == RunHoldButton &&
                        (!RunHoldButton.Enabled))
                {
                    Sounds.Beep();
                }
            }
        }

        #endregion  // Overrides of CollapsibleMenu

        #region Methods

        /// <summary>
        /// Returns null here, so the IFBW window gets a null mapping unless a derived menu
        /// overrides this.
        /// </summary>
        internal virtual Dictionary<string, string> GetIFBWGuiToViewMapping()
        {
            return null;
        }

        internal virtual void UpdateMenuButtonVisibility()
        {
        }

        /// <summary>
        /// The order must match the index map in BindingSweepType: 0 Continuous, 1 Single, 2
        /// External trigger.
        /// </summary>
        public string[] GetMenuSweepTypeSelection()
        {
            return new String[]
            {
                ResourceManager.Instance.GetString("SweepTypeContinuous"),
                ResourceManager.Instance.GetString("SweepTypeSingle"),
                ResourceManager.Instance.GetString("SweepTypeExtTrigger")
            };
        }

        #endregion // Methods

        #region Private Methods

        private void UpdateMenuKeyName()
        {
            // Modify the sweep setup menu to fit into CA STD, the names are
            // "Meas Disp"(Measurement Display) to improve clarity
            _headerKeyName = Main_Gui.AppMode == ApplicationMenus.MenuCAClassic ? "MeasDisp" : "SweepSetup";
        }

        /// <summary>
        /// Builds a new Binding on every press, so the entry box always edits the current view's
        /// SweepAveraging. If SweepView is null, nothing opens.
        /// </summary>
        private void SweepAveragingChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Checks the state again because this method does not rely on the caller having
            // checked it.
            if (e.Arg2 != ButtonState.Deactive)
                return;

            if (SweepView != null)
            {
                SweepAveragingButton.BindingData = new Binding("DataValue", 
                                                               SweepView,
                                                               "SweepAveraging");
                MenuCtrl.ActivateParameterEntryBox(SweepAveragingButton.Header,
                                                   SweepAveragingButton.BindingData,
                                                   TerminatorType.UnitLessUnit);
            }
        }

        /// <summary>
        /// On the VNA path the selection handler is built once and kept. The toggle path rebinds on
        /// every call and re-enables Run/Hold.
        /// </summary>
        private void BindingSweepType()
        {
            if ((InstrumentType == InstrumentEnum.VNA) && 
                (ApplicationMode != ApplicationMenus.MenuCAClassic))
            {
                // VNA extra sweep fucntion - Multiple N Button
                if (_sweepTypeSelectionBindingHandler == null)
                {
                    var bindingData = new Binding("SelectedValue",
                                                  SweepView,
                                                  "SweepType");
                    // This maps each model SweepType to a list index, which must match the order
                    // of GetMenuSweepTypeSelection. For example, SweepType.ExternalTrigger maps to
                    // index 2, the third string.
                    var bindingListViewToModel = new Dictionary<int, int>
                                    {
                                        {(int)SweepType.Continuous, 0},
                                        {(int)SweepType.Single, 1},
                                        {(int)SweepType.ExternalTrigger, 2},
                                    };
                    var bindingMap = new Dictionary<IButton, Dictionary<int, int>>
                                     { { SweepTypeSelectionButton.Button, bindingListViewToModel } };
                    // SyncContext comes from the base menu and lets the handler marshal updates to
                    // the UI thread.
                    _sweepTypeSelectionBindingHandler = new MultipleNSelectionBindingHandler<int, SweepType>(SyncContext, bindingMap)
                                    {DataBinding = bindingData};
                    // Runs right after creation so the label and Run/Hold state match the view
                    // before any change event arrives.
                    UpdateSweepType();
                    // Removing the handler before adding it keeps exactly one subscription.
                    _sweepTypeSelectionBindingHandler.ValueChangedEvent -= SweepTypeSelectionBindingHandlerValueChangedEvent;
                    _sweepTypeSelectionBindingHandler.ValueChangedEvent += SweepTypeSelectionBindingHandlerValueChangedEvent;
                }
            }
            else
            {
                // Normal Toggle Button and DefaultBindingHandler
                if (_sweepTypeBindingHandler == null)
                {
                    _sweepTypeBindingHandler = new SweepTypeBindingHandler(SyncContext, SweepTypeToggleButton);
                }

                SweepTypeToggleButton.BindingData = new Binding("SelectedValue",
                                                                SweepView,
                                                                "SweepType");
                // UpdateSweepType may have disabled Run/Hold for external trigger while on the VNA
                // path; the toggle path turns it back on.
                RunHoldButton.Enabled = true;
                _sweepTypeBindingHandler.DataBinding = SweepTypeToggleButton.BindingData;
            }
        }

        private void SweepTypeSelectionBindingHandlerValueChangedEvent(object sender, TwoParamEventArgs<int, int> e)
        {
            UpdateSweepType();
        }

        /// <summary>
        /// Does nothing on instruments without the submenu button or when there is no view. The
        /// label defaults to "ExtTrigger" for any other SweepType value, and Run/Hold is then left
        /// unchanged. For example, ExternalTrigger sets the label to the ExtTrigger text and
        /// disables Run/Hold.
        /// </summary>
        private void UpdateSweepType()
        {
            if ((SweepTypeMenuButton == null) ||
                (SweepView == null))
                return;
            String resxString = "ExtTrigger";
            switch (SweepView.SweepType)
            {
                case SweepType.Continuous:
                    resxString = "ContinuousSweep";
                    RunHoldButton.Enabled = true;
                    break;

                case SweepType.Single:
                    resxString = "Single";
                    RunHoldButton.Enabled = true;
                    break;

                case SweepType.ExternalTrigger:
                    resxString = "ExtTrigger";
                    RunHoldButton.Enabled = false;
                    break;
            }
            SweepTypeMenuButton.StringValue = ResourceManager.Instance.GetString(resxString);
        }

        private void BindingSweepState()
        {
            // A new Binding is made on each bind, while the handler is created once and then given
            // the new binding.
            RunHoldButton.BindingData = new Binding("SelectedValue",
                                                    SweepView,
                                                    "SweepState");

            if (_sweepStateBindingHandler == null)
            {
                _sweepStateBindingHandler = new SweepStateBindingHandler(SyncContext, RunHoldButton);
            }
            _sweepStateBindingHandler.DataBinding = RunHoldButton.BindingData;
        }

        private void BindingRFImmunity()
        {
            // Follows the same pattern as BindingSweepState, but for RFImmunityState.
            RFImmunityButton.BindingData = new Binding("SelectedValue",
                                                       SweepView,
                                                       "RFImmunityState");
            if (_rfImmunityBindingHandler == null)
            {
                _rfImmunityBindingHandler = new RFImmunityBindingHandler(SyncContext, RFImmunityButton);
            }
            _rfImmunityBindingHandler.DataBinding = RFImmunityButton.BindingData;
        }

        #endregion // Private Methods
    }
}
