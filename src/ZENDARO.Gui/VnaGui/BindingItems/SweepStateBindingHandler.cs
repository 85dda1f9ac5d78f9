/*
 * Converts between the run/hold toggle's index and GuiEnum.SweepState: Run corresponds to button
 * value 1, every other state to 0. Formatting updates the button through SyncContext, and button
 * changes set CurrentValue to Run or Hold. Subscriptions to the button's value event are added in
 * BindingButtons and removed in UnbindingButtons.
 */
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    public class SweepStateBindingHandler : BindingHandler
    {
        private readonly IButton _button;

        public SweepStateBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            _button = m1;
        }

        /// <summary>
        /// Acts only when an int is requested; e.g. Run gives state 1 and any other sweep state
        /// gives 0.
        /// </summary>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof (int))
            {
                e.Value = (int) e.Value;
                int state = 0;
                if (((int) e.Value) == (int)GuiEnum.SweepState.Run)
                {
                    state = 1;
                }
                // The UI-thread update is skipped when the button already shows that state, so no
                // button value is set again for an unchanged state.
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

        /// <summary>
        /// Casts the int from the button side back to the SweepState enum for the view.
        /// </summary>
        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof (GuiEnum.SweepState))
            {
                e.Value = (GuiEnum.SweepState) e.Value;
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
            // Only 1 means Run; every other button value is taken as Hold.
            if (e.Arg1 == 1)
            {
                CurrentValue = (int) GuiEnum.SweepState.Run; // Run
            }
            else
            {
                CurrentValue = (int) GuiEnum.SweepState.Hold; // Hold
            }
        }
    }
}
