/*
 * Builds a collapsible limit menu with an on/off toggle and two parameter-entry buttons for the
 * upper and lower limit. BindingButtons binds the toggle's SelectedValue to the view's LimitOn
 * through a LimitStateBindingHandler, which UnbindingButtons disposes. Clicking either entry
 * button binds its DataValue to UpperLimit or LowerLimit. It then passes the binding to MenuCtrl
 * with a terminator chosen from the view's current unit. PowerMeterView must be set before binding
 * or clicking, because every binding reads it at that time.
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
using PowerMeterTerminatorType = ZENDARO.Common.PowerMeterTerminator.TerminatorType;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.PowerMeter.Menus
{
    public class LimitMenu : CollapsibleMenu
    {
        private ToggleButton _menuState;

        private MenuButton _menuUpper;

        private MenuButton _menuLower;

        private IPowerMeterView _powerMeterView;
        /// <summary>
        /// Created lazily on first bind and reused across rebinds. It is null after
        /// UnbindingButtons, so the next BindingButtons builds a new one.
        /// </summary>
        private LimitStateBindingHandler _limitStateBindingHandler;

        protected override void InitializeMenus()
        {
            KeyName = "LimitMenu";
            _menuState = new ToggleButton
                             {
                                 ImageResx = ToggleButtonImageResx,
                                 MenuKeyName = "Limit"
                             };
            AddControl(_menuState);
            _menuUpper = new MenuButton(ButtonType.ParameterEntry)
                             {
                                 ImageResx = ActionButtonImageResx,
                                 MenuKeyName = "UpperValue"
                             };
            AddControl(_menuUpper);
            _menuLower = new MenuButton(ButtonType.ParameterEntry)
                             {
                                 ImageResx = ActionButtonImageResx,
                                 MenuKeyName = "LowerValue"
                             };
            AddControl(_menuLower);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Limit");

            // Header uses the MenuKeyName as resource key; Name1 and Name2 receive the localized
            // On and Off texts.
            _menuState.Header = ResourceManager.Instance.GetString(_menuState.MenuKeyName);
            _menuState.Name1 = ResourceManager.Instance.GetString("On");
            _menuState.Name2 = ResourceManager.Instance.GetString("Off");
            _menuUpper.Header = ResourceManager.Instance.GetString(_menuUpper.MenuKeyName);
            _menuLower.Header = ResourceManager.Instance.GetString(_menuLower.MenuKeyName);
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Base handling runs first; only the two entry buttons are routed here, not the
            // toggle.
            base.menuButton_StateChangedEvent(sender, e);

            if (sender == _menuUpper)
            {
                MenuUpperLimitChangedEvent(e);
            }
            else if (sender == _menuLower)
            {
                MenuLowerLimitChangedEvent(e);
            }
        }

        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);

            // The toggle binding is redone on every BindingButtons call, replacing the previous
            // Binding on both the button and the handler.
            BindingLimitOnButton();
        }

        private void BindingLimitOnButton()
        {
            _menuState.BindingData = new Binding("SelectedValue", _powerMeterView, "LimitOn");
            // The handler is kept across calls; only its DataBinding is swapped to the new
            // Binding.
            if (_limitStateBindingHandler == null)
            {
                _limitStateBindingHandler = new LimitStateBindingHandler(SyncContext, _menuState);
            }
            _limitStateBindingHandler.DataBinding = _menuState.BindingData;
        }

        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();

            if (_limitStateBindingHandler != null)
            {
                // Disposing and nulling pairs with the null check in BindingLimitOnButton. An
                // unbind followed by a bind therefore gets a fresh handler instead of a disposed
                // one.
                _limitStateBindingHandler.Dispose();
                _limitStateBindingHandler = null;
            }
        }

        private void MenuUpperLimitChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == ButtonState.Clicked)
            {
                _menuUpper.BindingData = new Binding("DataValue", _powerMeterView, "UpperLimit");
                // Defaults to dBm, and only a view unit of Watts switches it. Example: Unit ==
                // Watts gives TerminatorType.Watt, while any other unit gives dBm.
                TerminatorType terminatorType = TerminatorType.dBm;
                if (_powerMeterView.Unit == PowerMeterTerminatorType.Watts)
                {
                    terminatorType = TerminatorType.Watt;
                }
                MenuCtrl.ActivateParameterEntryBox(_menuUpper.Header, _menuUpper.BindingData, terminatorType);
            }
        }

        private void MenuLowerLimitChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == ButtonState.Clicked)
            {
                // Same unit rule as the upper limit: Watts maps to Watt, everything else to dBm.
                TerminatorType terminatorType = TerminatorType.dBm;
                if (_powerMeterView.Unit == PowerMeterTerminatorType.Watts)
                {
                    terminatorType = TerminatorType.Watt;
                }
                _menuLower.BindingData = new Binding("DataValue", _powerMeterView, "LowerLimit");
                MenuCtrl.ActivateParameterEntryBox(_menuLower.Header, _menuLower.BindingData, terminatorType);
            }
        }

        /// <summary>
        /// Write-only. The setter just stores the view; the bindings and Unit checks read it later.
        /// </summary>
        public IPowerMeterView PowerMeterView
        {
            set { _powerMeterView = value; }
        }

        /// <summary>
        /// Exposes the toggle as IButton to code outside the menu.
        /// </summary>
        public IButton LimitStateButton
        {
            get { return _menuState; }
        }
    }
}
