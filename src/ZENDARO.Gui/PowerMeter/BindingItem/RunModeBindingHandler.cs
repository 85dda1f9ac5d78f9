/*
 * Mirrors a bound flag onto a two-position toggle in inverted form. Bound 0 shows position 1, and
 * any nonzero value shows position 0. Choosing position 0 writes 1 back through CurrentValue, any
 * other position writes 0, and parsing converts the result to bool. The button update runs through
 * SyncContext only when the button's IValue differs from the computed state.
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

    public class RunModeBindingHandler : BindingHandler
    {
        private readonly IButton _button;

        public RunModeBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            this._button = m1;
        }

        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                // Boxed bools convert as well: true becomes 1, so the button goes to position 0.
                e.Value = Convert.ToInt32(e.Value);

                var state = 0;

                if ((int)e.Value == 0)
                {
                    state = 1;
                }

                // The comparison keeps an unchanged state from being written to the button again.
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
            // Example: e.Arg1 of 0 makes CurrentValue 1, parsed to true; e.Arg1 of 1 makes it 0,
            // parsed to false.
            CurrentValue = Convert.ToInt32(e.Arg1 == 0);
        }
    }
}
