using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    /// <summary>
    /// One toggle button with direct meaning. Only a bound value of exactly 1 shows button value 1.
    /// </summary>
    public class MarkerTypeBindingHandler : BindingHandler
    {
        public MarkerTypeBindingHandler(WindowsFormsSynchronizationContext context, IButton m1) : base(context)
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
                // For example, a bound 1 gives state 1, while 0 or 2 gives state 0.
                var state = 0;
                if ((int)e.Value == 1)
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
            if (e.DesiredType == typeof(GuiEnum.MarkerType))
            {
                e.Value = (GuiEnum.MarkerType)e.Value;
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
            // Button 0 writes 0 and any other value writes 1, so bound values 0 and 1 survive a
            // round trip.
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
