/*
 * Builds the amplitude menu for a power meter view. It has three parameter-entry buttons (max,
 * min, offset), two toggles (relative mode, units) and two action buttons (autoscale, full scale).
 * Pressing an entry button binds it to a view property and opens the menu controller's entry box,
 * marking both toggles inactive until that button leaves the pressed state. The toggles are kept
 * in step with the view by RelativeModeBindingHandler and UnitBindingHandler, which live between
 * BindingButtons and UnbindingButtons. The view arrives through the set-only PowerMeterView
 * property and must be assigned before binding or pressing an entry button.
 */
namespace ZENDARO.Gui.PowerMeter.Menus
{
    using System;
    using System.Windows.Forms;
    using ZENDARO.CommonGui.SharedComponents;
    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Menus;
    using static ZENDARO.Gui.Common.Menus.Enumerations;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using ZENDARO.Gui.PowerMeter.BindingItem;
    using static ZENDARO.Common.Terminator;
    using ZENDARO.Common.Events;
    using ZENDARO.PowerMeter.View;
    using PowerMeterUnitTerminatorType = ZENDARO.Common.PowerMeterTerminator.TerminatorType;
    using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
    using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;
    

    public class AmplitudeMenu : CollapsibleMenu
    {
        private MenuButton _menuMax;
        private MenuButton _menuMin;
        private MenuButton _menuOffset;
        private ToggleButton _menuRelative;
        private ToggleButton _menuUnits;
        private MenuButton _menuAutoscale;
        private MenuButton _menuFullScale;
        /// <summary>
        /// Data source for every binding and target of the autoscale and full-scale actions; null
        /// until PowerMeterView is set.
        /// </summary>
        private IPowerMeterView _powerMeterView;

        /// <summary>
        /// Created on the first bind, disposed and cleared on unbind, so each bind after an unbind
        /// builds a fresh handler.
        /// </summary>
        private RelativeModeBindingHandler _relativeModeBindingHandler;
        private UnitBindingHandler _unitBindingHandler;

        protected override void InitializeMenus()
        {
            // KeyName names this menu. Each button's MenuKeyName doubles as its resource key in
            // UpdateLanguages.
            KeyName = "AmplitudeMenu";

            // Max
            _menuMax = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "MaxValue",
            };

            AddControl(_menuMax);

            // Min
            _menuMin = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "MinValue",
            };

            AddControl(_menuMin);

            // Offset
            _menuOffset = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "OffsetValue",
            };

            AddControl(_menuOffset);

            // Relative
            _menuRelative = new ToggleButton
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "Relative",
            };

            AddControl(_menuRelative);

            // Units
            _menuUnits = new ToggleButton
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "Units",
            };

            AddControl(_menuUnits);

            // Autoscale
            _menuAutoscale = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "Autoscale",
            };

            AddControl(_menuAutoscale);

            // Full Scale
            _menuFullScale = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "Fullscale",
            };

            AddControl(_menuFullScale);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // Headers are looked up in ResourceManager by key. The relative toggle's labels use
            // the localized On and Off strings.
            Header = ResourceManager.Instance.GetString("Amplitude");

            _menuMax.Header = ResourceManager.Instance.GetString(_menuMax.MenuKeyName);
            _menuMin.Header = ResourceManager.Instance.GetString(_menuMin.MenuKeyName);
            _menuOffset.Header = ResourceManager.Instance.GetString(_menuOffset.MenuKeyName);

            _menuRelative.Header = ResourceManager.Instance.GetString(_menuRelative.MenuKeyName);
            _menuRelative.Name1 = ResourceManager.Instance.GetString("On");
            _menuRelative.Name2 = ResourceManager.Instance.GetString("Off");

            _menuUnits.Header = ResourceManager.Instance.GetString(_menuUnits.MenuKeyName);
            // The unit labels are literals rather than resource lookups, so they read the same in
            // every language.
            _menuUnits.Name1 = "dBm";
            _menuUnits.Name2 = "Watts";

            _menuAutoscale.Header = ResourceManager.Instance.GetString(_menuAutoscale.MenuKeyName);
            _menuFullScale.Header = ResourceManager.Instance.GetString(_menuFullScale.MenuKeyName);
        }

        /// <summary>
        /// Runs the base handling first, then dispatches on the sending button. Toggle changes are
        /// not handled here; they reach the view through their binding handlers.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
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
                // Autoscale and full scale act on Deactivated rather than Pressed, and do nothing
                // while no view is set.
                if (e.Arg2 == ButtonState.Deactivated)
                {
                    if (_powerMeterView != null) _powerMeterView.AutoScale();
                }
            }
            else if (sender == _menuFullScale)
            {
                if (e.Arg2 == ButtonState.Deactivated)
                {
                    if (_powerMeterView != null) _powerMeterView.FullScale();
                }
            }
        }

        /// <summary>
        /// Binds relative mode before units. Each helper builds a new Binding and hands it to a
        /// handler that is reused if one already exists.
        /// </summary>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            BindingRelativeModeButton();
            BindingUnitButton();
        }

        /// <summary>
        /// Disposes both handlers and nulls them so the next BindingButtons recreates them. The
        /// null checks let repeated calls skip handlers that are already cleared.
        /// </summary>
        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();

            if (_relativeModeBindingHandler != null)
            {
                _relativeModeBindingHandler.Dispose();
                _relativeModeBindingHandler = null;
            }

            if (_unitBindingHandler != null)
            {
                _unitBindingHandler.Dispose();
                _unitBindingHandler = null;
            }
        }

        /// <summary>
        /// false marks both toggles inactive while an entry button is pressed; true clears the flag
        /// again for any other entry-button state.
        /// </summary>
        private void ButtonActiveState(bool isActive)
        {
            if (isActive)
            {
                _menuUnits.IsInactive = false;
                _menuRelative.IsInactive = false;
            }
            else
            {
                _menuUnits.IsInactive = true;
                _menuRelative.IsInactive = true;
            }
        }

        /// <summary>
        /// On Pressed, binds the entry box to the view's OffsetValue and always uses the PowerUnit
        /// terminator. Any other state re-enables the toggles.
        /// </summary>
        private void MenuOffsetStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == ButtonState.Pressed)
            {
                ButtonActiveState(false);
                // Each press creates a new Binding on DataValue, replacing whatever BindingData
                // held before.
                _menuOffset.BindingData = new Binding("DataValue", _powerMeterView, "OffsetValue");
                MenuCtrl.ActivateParameterEntryBox(_menuOffset.Header, _menuOffset.BindingData,
                                                   TerminatorType.PowerUnit);
            }
            else
            {
                ButtonActiveState(true);
            }
        }

        /// <summary>
        /// Same flow as the max button, but bound to MinAmplitude.
        /// </summary>
        private void MenuMinStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == ButtonState.Pressed)
            {
                ButtonActiveState(false);
                _menuMin.BindingData = new Binding("DataValue", _powerMeterView, "MinAmplitude");
                // The terminator follows the view's current unit: AbsolutePowerUnit when Unit is
                // AbsolutePower, and WattUnit for any other unit. This reads _powerMeterView
                // directly, so the view must be set before the button is pressed.
                var tt = TerminatorType.WattUnit;
                if (_powerMeterView.Unit == PowerMeterUnitTerminatorType.AbsolutePower)
                {
                    tt = TerminatorType.AbsolutePowerUnit;
                }
                MenuCtrl.ActivateParameterEntryBox(_menuMin.Header, _menuMin.BindingData, tt);
            }
            else
            {
                ButtonActiveState(true);
            }
        }

        /// <summary>
        /// On Pressed, disables the toggles, binds the entry box to MaxAmplitude and opens it; any
        /// other state re-enables the toggles.
        /// </summary>
        private void MenuMaxStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> twoParamEventArgs)
        {
            if (twoParamEventArgs.Arg2 == ButtonState.Pressed)
            {
                ButtonActiveState(false);
                _menuMax.BindingData = new Binding("DataValue", _powerMeterView, "MaxAmplitude");
                // Same unit-dependent terminator choice as for the minimum value.
                var tt = TerminatorType.WattUnit;
                if (_powerMeterView.Unit == PowerMeterUnitTerminatorType.AbsolutePower)
                {
                    tt = TerminatorType.AbsolutePowerUnit;
                }
                MenuCtrl.ActivateParameterEntryBox(_menuMax.Header, _menuMax.BindingData, tt);
            }
            else
            {
                ButtonActiveState(true);
            }
        }

        private void BindingRelativeModeButton()
        {
            // The toggle's SelectedValue is bound to the view's RelativeMode.
            // RelativeModeBindingHandler maps bound 0 to position 1 and nonzero to position 0.
            _menuRelative.BindingData = new Binding("SelectedValue", _powerMeterView, "RelativeMode");
            
            if (_relativeModeBindingHandler == null )
            {
                // Built with the menu's SyncContext, through which the handler's button updates
                // run.
                _relativeModeBindingHandler = new RelativeModeBindingHandler(SyncContext, _menuRelative);
               
            }

            // Reassigned on every bind, so a reused handler picks up the new Binding.
            _relativeModeBindingHandler.DataBinding = _menuRelative.BindingData;
        }

        private void BindingUnitButton()
        {
            // UnitBindingHandler maps bound 0 to position 0 and anything else to position 1,
            // parsing back to PowerMeterTerminator.TerminatorType.
            _menuUnits.BindingData = new Binding("SelectedValue", _powerMeterView, "Unit");
            if (_unitBindingHandler == null )
            {
                _unitBindingHandler = new UnitBindingHandler(SyncContext, _menuUnits);
                
            }

            _unitBindingHandler.DataBinding = _menuUnits.BindingData;
        }

        /// <summary>
        /// Set-only; read by the bindings and actions above.
        /// </summary>
        public IPowerMeterView PowerMeterView
        {
            set { _powerMeterView = value; }
        }

        /// <summary>
        /// Exposes the offset and relative buttons as IButton to outside code.
        /// </summary>
        public IButton OffsetButton
        {
            get { return _menuOffset; }
        }

        public IButton RelativeButton
        {
            get { return _menuRelative; }
        }
    }
}
