/*
 * Builds the sweep/average menu: one parameter-entry button for the running average and three
 * two-state toggles, all added to the collapsible menu. UpdateLanguages fills every header and
 * state label from ResourceManager. BindingButtons ties each toggle to a property of the injected
 * IPowerMeterView through a binding handler, and UnbindingButtons disposes those handlers. The
 * running average is bound on click instead and edited in a parameter entry box. Bindings capture
 * whatever view PowerMeterView holds when they are created, so the view should be assigned before
 * binding or clicking.
 */
using System.Windows.Forms;

using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.PowerMeter.BindingItem;
using ZENDARO.PowerMeter.View;
using ZENDARO.SysServices;
using ZENDARO.CommonGui.SharedComponents;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.PowerMeter.Menus
{
    /// <summary>
    /// Running-average entry in seconds plus three toggles bound to the view's MaxHold, RunMode and
    /// SingleMode.
    /// </summary>
    public class SweepMenu : CollapsibleMenu
    {
        /// <summary>
        /// Parameter-entry button; unlike the toggles it gets no binding in BindingButtons, only a
        /// fresh one on each click.
        /// </summary>
        private MenuButton _menuRunningAvg;

        private ToggleButton _menuMaxHold;

        private ToggleButton _menuRunHold;

        private ToggleButton _menuSweepType;

        /// <summary>
        /// Held only by reference inside each Binding created from it, so assigning a new view does
        /// not retarget bindings that already exist.
        /// </summary>
        private IPowerMeterView _powerMeterView;

        /// <summary>
        /// Each handler exists from the first BindingButtons until UnbindingButtons; null means
        /// none has been created in the current bind cycle.
        /// </summary>
        private MaxHoldBindingHandler _maxHoldBindingHandler;
        private RunModeBindingHandler _runModeBindingHandler;
        private SweepTypeBindingHandler _sweepTypeBindingHandler;

        public SweepMenu()
        {
            KeyName = "SweepMenu";
        }

        protected override void InitializeMenus()
        {
            // The controls are created and added in this order: running average, max hold,
            // run/hold, sweep type.
            _menuRunningAvg = new MenuButton(ButtonType.ParameterEntry)
                                  {
                                      ImageResx = ActionButtonImageResx,
                                      MenuKeyName = "RunningAverage"
                                  };
            AddControl(_menuRunningAvg);
            _menuMaxHold = new ToggleButton
                               {
                                   ImageResx = ToggleButtonImageResx,
                                   MenuKeyName = "MaxHold"
                               };
            AddControl(_menuMaxHold);
            _menuRunHold = new ToggleButton
                               {
                                   ImageResx = ToggleButtonImageResx,
                                   MenuKeyName = "RunHold"
                               };
            AddControl(_menuRunHold);
            _menuSweepType = new ToggleButton
                                 {
                                     ImageResx = ToggleButtonImageResx,
                                     MenuKeyName = "AverageMode"
                                 };
            AddControl(_menuSweepType);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Average");

            // Each header is looked up with the button's own MenuKeyName, so the key set in
            // InitializeMenus is also its resource name. Name1 and Name2 are the localized labels
            // for a toggle's two states.
            _menuRunningAvg.Header = ResourceManager.Instance.GetString(_menuRunningAvg.MenuKeyName);
            _menuMaxHold.Header = ResourceManager.Instance.GetString(_menuMaxHold.MenuKeyName);
            _menuMaxHold.Name1 = ResourceManager.Instance.GetString("On");
            _menuMaxHold.Name2 = ResourceManager.Instance.GetString("Off");
            _menuRunHold.Header = ResourceManager.Instance.GetString(_menuRunHold.MenuKeyName);
            _menuRunHold.Name1 = ResourceManager.Instance.GetString("Run");
            _menuRunHold.Name2 = ResourceManager.Instance.GetString("Hold");
            _menuSweepType.Header = ResourceManager.Instance.GetString(_menuSweepType.MenuKeyName);
            _menuSweepType.Name1 = ResourceManager.Instance.GetString("Continuous");
            _menuSweepType.Name2 = ResourceManager.Instance.GetString("Single");
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // The base handler runs for every button before the running-average check, so shared
            // state handling is never skipped.
            base.menuButton_StateChangedEvent(sender, e);

            // Only the running average needs click handling; the toggles are driven by their
            // binding handlers.
            if (sender == _menuRunningAvg)
            {
                MenuRunningAvgStateChangedEvent(e);
            }
        }

        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            // Base binding runs first, then each toggle gets its binding and handler.
            base.BindingButtons(syncContext);
            // SyncContext is handed to a handler only when that handler is first created; later
            // binds in the same cycle reuse it with its original context.
            BindingMaxHoldButton();
            BindingRunModeButton();
            BindingSweepTypeButton();
        }

        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();
            // Each handler is disposed and cleared so the next BindingButtons builds a new one;
            // the null checks keep repeated or early unbinding harmless.
            if (_maxHoldBindingHandler != null)
            {
                _maxHoldBindingHandler.Dispose();
                _maxHoldBindingHandler = null;
            }
            if (_runModeBindingHandler != null)
            {
                _runModeBindingHandler.Dispose();
                _runModeBindingHandler = null;
            }
            if (_sweepTypeBindingHandler != null)
            {
                _sweepTypeBindingHandler.Dispose();
                _sweepTypeBindingHandler = null;
            }
        }

        private void MenuRunningAvgStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Only the Clicked state opens the entry box; any other state change reported for this
            // button is ignored.
            if (e.Arg2 == ButtonState.Clicked)
            {
                // Binding is rebuilt per click so it targets the view set at that moment;
                // PowerMeterView must be set before the first click.
                _menuRunningAvg.BindingData = new Binding("DataValue", _powerMeterView, "RunningAverage");
                // The entry box is titled with the localized header, edits the new binding's
                // DataValue and uses TerminatorType.Second as its unit terminator.
                MenuCtrl.ActivateParameterEntryBox(_menuRunningAvg.Header, _menuRunningAvg.BindingData, TerminatorType.Second);
            }
        }

        /// <summary>
        /// Binding is rebuilt on each bind call; the handler is created once per bind cycle and
        /// only its DataBinding is replaced.
        /// </summary>
        private void BindingMaxHoldButton()
        {
            _menuMaxHold.BindingData = new Binding("SelectedValue", _powerMeterView, "MaxHold");
            if (_maxHoldBindingHandler == null)
            {
                _maxHoldBindingHandler = new MaxHoldBindingHandler(SyncContext, _menuMaxHold);
            }
            _maxHoldBindingHandler.DataBinding = _menuMaxHold.BindingData;
        }

        private void BindingRunModeButton()
        {
            // Same pattern as max hold: the toggle's SelectedValue follows the view's RunMode,
            // labelled Run and Hold.
            _menuRunHold.BindingData = new Binding("SelectedValue", _powerMeterView, "RunMode");
            if (_runModeBindingHandler == null)
            {
                _runModeBindingHandler = new RunModeBindingHandler(SyncContext, _menuRunHold);
            }
            _runModeBindingHandler.DataBinding = _menuRunHold.BindingData;
        }

        private void BindingSweepTypeButton()
        {
            // The sweep type toggle is bound to SingleMode, labelled Continuous and Single in
            // UpdateLanguages.
            _menuSweepType.BindingData = new Binding("SelectedValue", _powerMeterView, "SingleMode");
            if (_sweepTypeBindingHandler == null)
            {
                _sweepTypeBindingHandler = new SweepTypeBindingHandler(SyncContext, _menuSweepType);
            }
            _sweepTypeBindingHandler.DataBinding = _menuSweepType.BindingData;
        }

        public IPowerMeterView PowerMeterView
        {
            // Write-only, with no getter. A new value takes effect on the next BindingButtons call
            // or running-average click.
            set { _powerMeterView = value; }
        }

        /// <summary>
        /// Only max hold and running average are exposed; the run/hold and sweep type buttons stay
        /// private to this menu.
        /// </summary>
        public IButton MaxHoldButton
        {
            get { return _menuMaxHold; }
        }

        public IButton RunningAverageButton
        {
            get { return _menuRunningAvg; }
        }
    }
}
