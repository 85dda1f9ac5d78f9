/*
 * Drives the amplitude scale of the forward in-line display. Max and Min open parameter entry
 * boxes bound to the forward display setup's amplitude bounds, and Offset opens one bound to the
 * power meter view's offset. Autoscale and Fullscale call straight into the view, and a Units
 * toggle is bound to the view's Unit property. While one of the entry buttons is pressed the Units
 * toggle is inactive, and it is re-enabled when that button leaves the pressed state.
 * InLineBinding and InLineUnBinding create and dispose the UnitBindingHandler that keeps the
 * toggle bound.
 */
using System;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.PowerMeter.BindingItem;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter.Menus
{
    public class InLineScaleMenu : CollapsibleMenu
    {
        private MenuButton _menuMax;
        private MenuButton _menuMin;
        private MenuButton _menuOffset;
        private ToggleButton _menuUnits;
        private MenuButton _menuAutoscale;
        private MenuButton _menuFullscale;
        private IPowerMeterView _powerMeterView;
        /// <summary>
        /// Created on the first InLineBinding and reused afterwards; InLineUnBinding disposes it
        /// and sets it to null.
        /// </summary>
        private UnitBindingHandler _unitBindingHandler;
        protected override void InitializeMenus()
        {
            KeyName = "InLineScaleMenu";
            _menuMax = new MenuButton(Enumerations.ButtonType.ParameterEntry) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "MaxValue" };
            AddControl(_menuMax);
            _menuMin = new MenuButton(Enumerations.ButtonType.ParameterEntry) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "MinValue" };
            AddControl(_menuMin);
            _menuAutoscale = new MenuButton(Enumerations.ButtonType.Action) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "Autoscale" };
            AddControl(_menuAutoscale);
            _menuFullscale = new MenuButton(Enumerations.ButtonType.Action) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "Fullscale" };
            AddControl(_menuFullscale);
            _menuOffset = new MenuButton(Enumerations.ButtonType.ParameterEntry) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "OffsetValue" };
            AddControl(_menuOffset);
            _menuUnits = new ToggleButton() { ImageResx = Enumerations.ToggleButtonImageResx, MenuKeyName = "Units" };
            AddControl(_menuUnits);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = Common.ResourceManager.Instance.GetString("Amplitude");
            _menuMax.Header = Common.ResourceManager.Instance.GetString(_menuMax.MenuKeyName);
            _menuMin.Header = Common.ResourceManager.Instance.GetString(_menuMin.MenuKeyName);
            _menuOffset.Header = Common.ResourceManager.Instance.GetString(_menuOffset.MenuKeyName);
            _menuUnits.Header = Common.ResourceManager.Instance.GetString(_menuUnits.MenuKeyName);
            // The two unit labels are fixed strings and are not looked up in the resources, unlike
            // every header.
            _menuUnits.Name1 = "dBm";
            _menuUnits.Name2 = "Watts";
            _menuAutoscale.Header = Common.ResourceManager.Instance.GetString(_menuAutoscale.MenuKeyName);
            _menuFullscale.Header = Common.ResourceManager.Instance.GetString(_menuFullscale.MenuKeyName);
        }


        /// <summary>
        /// Dispatches by sender identity. The two action buttons act only on Pressed and only when
        /// a power meter view has been set, so pressing them before PowerMeterView is assigned does
        /// nothing.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (sender == _menuMax)
            {
                MenuMaxStateChangedEvent(e);
            }
            else if (sender == _menuMin)
            {
                MenuMinStateChangedEvent(e);
            }
            else if (sender == _menuOffset)
            {
                MenuOffsetStateChangedEvent(e);
            }
            else if (sender == _menuAutoscale)
            {
                if (e.Arg2 == Enumerations.ButtonState.Pressed && _powerMeterView != null)
                {
                    _powerMeterView.AutoScale();
                }
            }
            else if (sender == _menuFullscale)
            {
                if (e.Arg2 == Enumerations.ButtonState.Pressed && _powerMeterView != null)
                {
                    _powerMeterView.FullScale();
                }
            }
        }

        internal void InLineBinding()
        {
            BindingUnitButton();
        }

        internal void InLineUnBinding()
        {
            if (_unitBindingHandler != null)
            {
                _unitBindingHandler.Dispose();
                _unitBindingHandler = null;
            }
        }

        /// <summary>
        /// Inverts the flag because the toggle exposes IsInactive: passing false marks the Units
        /// toggle inactive, and passing true re-enables it.
        /// </summary>
        private void ButtonActiveState(bool isActive)
        {
            _menuUnits.IsInactive = !isActive;
        }

        /// <summary>
        /// Pressed disables the Units toggle and opens the entry box; any other state re-enables
        /// it. The offset is bound to the power meter view itself and uses
        /// TerminatorType.FloatNone, whereas Min and Max take their terminator from the forward
        /// unit type.
        /// </summary>
        private void MenuOffsetStateChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == Enumerations.ButtonState.Pressed)
            {
                ButtonActiveState(false);
                _menuOffset.BindingData = new System.Windows.Forms.Binding("DataValue", _powerMeterView, "OffsetValue");
                MenuCtrl.ActivateParameterEntryBox
                    (_menuOffset.Header,
                    _menuOffset.BindingData,
                     TerminatorType.FloatNone);
            }
            else
            {
                ButtonActiveState(true);

            }
        }
        /// <summary>
        /// Binds MinAmplitude of the forward display setup. There is no null check on this path, so
        /// PowerMeterView must be set before this button is pressed.
        /// </summary>
        private void MenuMinStateChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == Enumerations.ButtonState.Pressed)
            {
                ButtonActiveState(false);
                _menuMin.BindingData = new System.Windows.Forms.Binding("DataValue", FwdDisplayView, "MinAmplitude");
                TerminatorType terminatorType = PowerMeterTerminator.ToTerminatorType(_powerMeterView.InLineSensor.FwdUnitType);
                MenuCtrl.ActivateParameterEntryBox
                    (_menuMin.Header,
                    _menuMin.BindingData,
                     terminatorType);
            }
            else
            {
                ButtonActiveState(true);

            }
        }

        /// <summary>
        /// Mirrors the Min handler for MaxAmplitude; the terminator type comes from the forward
        /// sensor's unit, so values are entered in the unit the forward reading currently uses.
        /// </summary>
        private void MenuMaxStateChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == Enumerations.ButtonState.Pressed)
            {
                ButtonActiveState(false);
                _menuMax.BindingData = new System.Windows.Forms.Binding("DataValue", FwdDisplayView, "MaxAmplitude");
                TerminatorType terminatorType = PowerMeterTerminator.ToTerminatorType(_powerMeterView.InLineSensor.FwdUnitType);
                MenuCtrl.ActivateParameterEntryBox
                    (_menuMax.Header,
                    _menuMax.BindingData,
                     terminatorType);
            }
            else
            {
                ButtonActiveState(true);

            }
        }

        /// <summary>
        /// Rebinds SelectedValue to the view's Unit on each call while keeping the single handler,
        /// which is only given the new Binding.
        /// </summary>
        private void BindingUnitButton()
        {
            _menuUnits.BindingData = new System.Windows.Forms.Binding("SelectedValue", _powerMeterView, "Unit");

            if (_unitBindingHandler == null)
            {
                _unitBindingHandler = new UnitBindingHandler(SyncContext, _menuUnits);
            }
            _unitBindingHandler.DataBinding = _menuUnits.BindingData;
        }

        public IPowerMeterView PowerMeterView
        {
            set { _powerMeterView = value; }
        }
        /// <summary>
        /// Null when no power meter view is set; FwdDisplayView passes that null on.
        /// </summary>
        public IInLineSensorView InLineSensorView
        {
            get { return _powerMeterView != null ? _powerMeterView.InLineSensor : null; }
        }
        public IInlineSensorDisplayView FwdDisplayView
        {
            get { return InLineSensorView == null ? null : InLineSensorView.ForwardDisplaySetup; }
        }
        public IButton OffsetButton
        {
            get { return _menuOffset; }
        }
    }
}
