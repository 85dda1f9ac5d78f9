/*
 * Mirrors a bound flag onto a two-position toggle directly, without inversion. A bound value of 0
 * shows position 0, and any nonzero value shows position 1. Choosing position 1 writes 1 back
 * through CurrentValue, every other position writes 0, and parsing converts that to bool. The
 * button update runs through SyncContext only when the button shows something else.
 */
namespace ZENDARO.Gui.PowerMeter.BindingItem
{
    using System;
    using System.Windows.Forms;

    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using ZENDARO.Common.Events;
    using ZENDARO.CommonGui.SharedComponents;
    using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

    public class SweepTypeBindingHandler : BindingHandler
    {
        private readonly IButton _button;

        public SweepTypeBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            this._button = m1;
        }

        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                e.Value = Convert.ToInt32(e.Value);

                // Defaulting to 1 covers every nonzero value, for example 5 or a converted true.
                var state = 1;

                if ((int)e.Value == 0)
                {
                    state = 0;
                }

                // Skips the send when the button already shows the computed state.
                if (_button.IValue != state)
                {
                    SyncContext.Send(() => UpdateButtonValue(state));
                }
            }
        }

        private void UpdateButtonValue(int value)
        {
            _button.IValue = value;
        }

        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(bool))
            {
                e.Value = Convert.ToBoolean(e.Value);
            }
        }

        protected override void BindingButtons()
        {
            base.BindingButtons();
            _button.ValueChangedEvent += MainButtonValueChangedEvent;
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _button.ValueChangedEvent -= MainButtonValueChangedEvent;
        }

        protected void MainButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Only position 1 maps to 1. For example, position 0 gives 0, which parses to false.
            CurrentValue = Convert.ToInt32(e.Arg1 == 1);
        }
    }
}
