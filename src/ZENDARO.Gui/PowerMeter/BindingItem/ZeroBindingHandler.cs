/*
 * Mirrors a bound flag onto a two-position toggle in inverted form. A bound value of 0 shows
 * position 1, and any nonzero value shows position 0. Choosing position 0 writes 1 back through
 * CurrentValue, every other position writes 0, and parsing converts that to bool. The button is
 * updated through SyncContext only when its IValue differs from the computed state.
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

    public class ZeroBindingHandler: BindingHandler
    {
        private readonly IButton _button;

        public ZeroBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            this._button = m1;
        }

        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                // Convert.ToInt32 also accepts a boxed bool, so true becomes 1 and selects
                // position 0.
                e.Value = Convert.ToInt32(e.Value);

                var state = 0;

                if ((int)e.Value == 0)
                {
                    state = 1;
                }

                // No send when the button already shows the computed state.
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
            // Position 0 writes 1, parsed to true; every other position writes 0, parsed to false.
            CurrentValue = Convert.ToInt32(e.Arg1 == 0);
        }
    }
}
