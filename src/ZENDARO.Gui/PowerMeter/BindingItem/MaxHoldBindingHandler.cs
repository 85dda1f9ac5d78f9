/*
 * Mirrors a bound flag onto a two-position toggle in inverted form: 0 shows position 1, and any
 * nonzero value shows position 0. Unlike the handlers that compare first, every int format here
 * sends the update through SyncContext, even when the button already shows that state. Choosing
 * position 0 writes 1 through CurrentValue, any other position writes 0, and parsing converts that
 * to bool.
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

    public class MaxHoldBindingHandler : BindingHandler
    {
        private readonly IButton _button;

        public MaxHoldBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            this._button = m1;
        }

        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                // A boxed bool converts as well: true gives 1, and therefore state 0.
                e.Value = Convert.ToInt32(e.Value);

                var state = 0;

                if ((int)e.Value == 0)
                {
                    state = 1;
                }

                SyncContext.Send(() => UpdateButtonValue(state));
            }
        }

        private void UpdateButtonValue(int value)
        {
            _button.IValue = value;
        }

        /// <summary>
        /// Turns the int written by the button handler back into bool for the bound property; other
        /// target types pass through unchanged.
        /// </summary>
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
            // e.Arg1 of 0 yields true, converted to 1; positions 1 and above yield 0.
            CurrentValue = Convert.ToInt32(e.Arg1 == 0);
        }
    }
}
