using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    /// <summary>
    /// One toggle button with inverted meaning. A bound value of 0 shows button value 1, and any
    /// other value shows 0.
    /// </summary>
    public class LimitLineStateBindingHandler : BindingHandler
    {
        public LimitLineStateBindingHandler(WindowsFormsSynchronizationContext context, IButton m1) : base(context)
        {
            _button = m1;
        }

        /// <summary>
        /// Converts from the value in the control format to the value in the dataobject format.  IE Boolean int
        /// </summary>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                // For example, a bound 0 gives state 1, while a bound 1 or 2 gives state 0.
                var state = 0;
                if ((int)e.Value == 0)
                {
                    state = 1;
                }

                // Send waits until the button shows the new state.
                SyncContext.Send(delegate { UpdateButtonValue(state); });
            }

        }

        private void UpdateButtonValue(int value)
        {
            _button.IValue = value;
        }

        /// <summary>
        /// Converts from the value in the dataobject format to the control format if necessary.  IE from a Boolean int to an on or off string.
        /// </summary>
        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(CoreGuiEnum.OnOffStatus))
            {
                e.Value = (CoreGuiEnum.OnOffStatus)e.Value;
            }

        }

        private readonly IButton _button;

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

        /// <summary>
        /// Updates the onoff status based on the vaues associated with the different buttons
        /// </summary>
        protected void MainButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // The reverse of DataFormat: button 0 writes 1 and any other value writes 0, so bound
            // values 0 and 1 survive a round trip.
            if (e.Arg1 == 0)
            {
                CurrentValue = 1;
            }
            else
            {
                CurrentValue = 0;
            }
        }
    }
}
