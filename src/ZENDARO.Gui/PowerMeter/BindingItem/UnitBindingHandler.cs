/*
 * Mirrors the bound unit value onto a two-position toggle. Bound 0 shows position 0, and any other
 * value shows position 1. Choosing position 0 writes 0 back through CurrentValue, and any other
 * position writes 1. Parsing casts the written int to PowerMeterTerminator.TerminatorType for the
 * bound property. The button update runs through SyncContext only when the button shows something
 * else.
 */
namespace ZENDARO.Gui.PowerMeter.BindingItem
{
    using System.Windows.Forms;

    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using ZENDARO.Common.Events;
    using static ZENDARO.Common.PowerMeterTerminator;
    using ZENDARO.CommonGui.SharedComponents;
    using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

    public class UnitBindingHandler : BindingHandler
    {
        private readonly IButton _button;

        public UnitBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            this._button = m1;
        }

        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                // A direct cast rather than Convert.ToInt32, so e.Value is unboxed as it stands
                // instead of being converted.
                e.Value = (int) e.Value;

                // Every nonzero bound value, not just 1, lands on position 1.
                var state = 1;

                if ((int)e.Value == 0)
                {
                    state = 0;
                }

                // Avoids writing the same state back onto the button.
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
            // The int from CurrentValue becomes the enum member with that numeric value, 0 or 1.
            if (e.DesiredType == typeof(TerminatorType))
            {
                e.Value = (TerminatorType) e.Value;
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
            // Any position other than 0, including values above 1, writes 1.
            if (e.Arg1 == 0)
            {
                CurrentValue = 0;
            }
            else
            {
                CurrentValue = 1;
            }
        }
    }
}
