/*
 * Offers a Limit on/off toggle plus four parameter-entry buttons for the upper and lower limits of
 * the forward and reverse in-line sensor displays. A LimitStateBindingHandler keeps the toggle
 * bound to the power meter view's LimitOn property; InLineBinding creates it and InLineUnBinding
 * disposes it. When a limit button is pressed, it builds a fresh binding to the matching display
 * setup's UpperLimit or LowerLimit. It then opens the parameter entry box with a terminator type
 * derived from that direction's unit type. PowerMeterView has to be set before binding or pressing
 * any button, because the handlers reach the sensor through it.
 */
using ZENDARO.Common;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.PowerMeter.BindingItem;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter.Menus
{
    public class InLineLimitMenu : CollapsibleMenu
    {
        private ToggleButton _menuState;
        private MenuButton _menuFwdUpper;
        private MenuButton _menuFwdLower;
        private MenuButton _menuRevUpper;
        private MenuButton _menuRevLower;
        private IPowerMeterView _powerMeterView;
        /// <summary>
        /// Created on the first InLineBinding and reused on later calls; InLineUnBinding sets it
        /// back to null, so the next binding builds a new one.
        /// </summary>
        private LimitStateBindingHandler _limitStateBindingHandler;
        protected override void InitializeMenus()
        {
            KeyName = "InLineLimitMenu";
            _menuState = new ToggleButton { ImageResx = Enumerations.ToggleButtonImageResx, MenuKeyName = "Limit" };
            AddControl(_menuState);
            _menuFwdUpper = new MenuButton(Enumerations.ButtonType.ParameterEntry) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "FwdUpperValue" };
            AddControl(_menuFwdUpper);
            _menuFwdLower = new MenuButton(Enumerations.ButtonType.ParameterEntry) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "FwdLowerValue" };
            AddControl(_menuFwdLower);
            _menuRevUpper = new MenuButton(Enumerations.ButtonType.ParameterEntry) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "RevUpperValue" };
            AddControl(_menuRevUpper);
            _menuRevLower = new MenuButton(Enumerations.ButtonType.ParameterEntry) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "RevLowerValue" };
            AddControl(_menuRevLower);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = Common.ResourceManager.Instance.GetString("Limit");
            _menuState.Header = Common.ResourceManager.Instance.GetString(_menuState.MenuKeyName);
            _menuState.Name1 = Common.ResourceManager.Instance.GetString("On");
            _menuState.Name2 = Common.ResourceManager.Instance.GetString("Off");
            _menuFwdUpper.Header = Common.ResourceManager.Instance.GetString(_menuFwdUpper.MenuKeyName);
            _menuFwdLower.Header = Common.ResourceManager.Instance.GetString(_menuFwdLower.MenuKeyName);
            _menuRevUpper.Header = Common.ResourceManager.Instance.GetString(_menuRevUpper.MenuKeyName);
            _menuRevLower.Header = Common.ResourceManager.Instance.GetString(_menuRevLower.MenuKeyName);
        }


        /// <summary>
        /// Routes each state change by sender identity to the handler for that limit; the toggle
        /// and any other sender only get the base handling.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (sender == _menuFwdUpper)
            {
                FwdUpperLimitChangedEvent(e);
            }
            else if (sender == _menuFwdLower)
            {
                FwdLowerLimitChangedEvent(e);
            }
            else if (sender == _menuRevUpper)
            {
                RevUpperLimitChangedEvent(e);
            }
            else if (sender == _menuRevLower)
            {
                RevLowerLimitChangedEvent(e);
            }
        }
        internal void InLineBinding()
        {
            BindingLimitOnButton();
        }

        /// <summary>
        /// Replaces the toggle's Binding on every call but keeps an existing handler, which is only
        /// pointed at the new Binding; the handler is built with SyncContext and the toggle.
        /// </summary>
        private void BindingLimitOnButton()
        {
            _menuState.BindingData = new System.Windows.Forms.Binding("SelectedValue", _powerMeterView, "LimitOn");

            if (_limitStateBindingHandler == null)
            {
                _limitStateBindingHandler = new LimitStateBindingHandler(SyncContext, _menuState);
            }
            _limitStateBindingHandler.DataBinding = _menuState.BindingData;
        }

        /// <summary>
        /// Returns at once when nothing is bound, so calling it twice or before InLineBinding does
        /// nothing; otherwise it disposes the handler and clears the field.
        /// </summary>
        internal void InLineUnBinding()
        {
            if (_limitStateBindingHandler == null)
            {
                return;
            }
            _limitStateBindingHandler.Dispose();  
            _limitStateBindingHandler = null;
        }

        /// <summary>
        /// Acts only on Pressed, and other states are ignored. The binding targets the forward
        /// display setup's UpperLimit, and the terminator type follows the forward unit type, so
        /// the entry box matches the unit of the forward reading. InLineSensor is dereferenced
        /// directly here, so PowerMeterView must already be set.
        /// </summary>
        private void FwdUpperLimitChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == Enumerations.ButtonState.Pressed)
            {
                _menuFwdUpper.BindingData = new System.Windows.Forms.Binding("DataValue", FwdDisplayView, "UpperLimit");
                TerminatorType terminatorType = PowerMeterTerminator.ToTerminatorType(_powerMeterView.InLineSensor.FwdUnitType);
                MenuCtrl.ActivateParameterEntryBox
                    (_menuFwdUpper.Header,
                    _menuFwdUpper.BindingData,
                     terminatorType);
            }
        }

        /// <summary>
        /// Works like the forward upper handler but is bound to LowerLimit; the terminator is
        /// computed before the binding is built, and neither step depends on the other.
        /// </summary>
        private void FwdLowerLimitChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == Enumerations.ButtonState.Pressed)
            {
                TerminatorType terminatorType = PowerMeterTerminator.ToTerminatorType(_powerMeterView.InLineSensor.FwdUnitType);
                _menuFwdLower.BindingData = new System.Windows.Forms.Binding("DataValue", FwdDisplayView, "LowerLimit");
                MenuCtrl.ActivateParameterEntryBox
                    (_menuFwdLower.Header,
                    _menuFwdLower.BindingData,
                     terminatorType);
            }
        }

        /// <summary>
        /// Uses the reverse display setup and the reverse unit type, so reverse limits are entered
        /// in the reverse reading's unit, which can differ from the forward one.
        /// </summary>
        private void RevUpperLimitChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == Enumerations.ButtonState.Pressed)
            {
                _menuRevUpper.BindingData = new System.Windows.Forms.Binding("DataValue", RevDisplayView, "UpperLimit");
                TerminatorType terminatorType = PowerMeterTerminator.ToTerminatorType(_powerMeterView.InLineSensor.RevUnitType);
                MenuCtrl.ActivateParameterEntryBox
                    (_menuRevUpper.Header,
                    _menuRevUpper.BindingData,
                     terminatorType);
            }
        }

        /// <summary>
        /// Reverse counterpart of the lower-limit entry, bound to the reverse display setup's
        /// LowerLimit.
        /// </summary>
        private void RevLowerLimitChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == Enumerations.ButtonState.Pressed)
            {
                TerminatorType terminatorType = PowerMeterTerminator.ToTerminatorType(_powerMeterView.InLineSensor.RevUnitType);
                _menuRevLower.BindingData = new System.Windows.Forms.Binding("DataValue", RevDisplayView, "LowerLimit");
                MenuCtrl.ActivateParameterEntryBox
                    (_menuRevLower.Header,
                    _menuRevLower.BindingData,
                     terminatorType);

            }
        }
        public IPowerMeterView PowerMeterView
        {
            set { _powerMeterView = value; }
        }
        /// <summary>
        /// Returns null instead of throwing when no power meter view has been set, and
        /// FwdDisplayView and RevDisplayView pass that null on.
        /// </summary>
        public IInLineSensorView SensorView
        {
            get { return _powerMeterView != null ? _powerMeterView.InLineSensor : null; }
        }
        public IInlineSensorDisplayView FwdDisplayView
        {
            get { return SensorView == null ? null : SensorView.ForwardDisplaySetup; }
        }
        public IInlineSensorDisplayView RevDisplayView
        {
            get { return SensorView == null ? null : SensorView.ReverseDisplaySetup; }
        }
        public IButton LimitStateButton
        {
            get { return _menuState; }
        }
    }
}
