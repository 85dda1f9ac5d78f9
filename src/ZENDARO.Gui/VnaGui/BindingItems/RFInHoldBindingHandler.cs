/*
 * Converts between the RF-in-hold toggle's index and CoreGuiEnum.OnOffStatus, with the mapping
 * inverted: Off corresponds to button value 1, any other status to 0. View-to-button formatting
 * pushes the index onto the button through SyncContext, and a button change sets CurrentValue.
 * Button event subscriptions are added and removed in the binding and unbinding overrides.
 */
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    internal class RFInHoldBindingHandler : BindingHandler
    {
        private readonly IButton _button;

        public RFInHoldBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            _button = m1;
        }

        /// <summary>
        /// Acts only when an int is requested. Example: Off gives state 1, On gives 0. Unlike the
        /// sweep-state handler, it always sends the update, even when the button already shows that
        /// value.
        /// </summary>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType != typeof (int))
            {
                return;
            }

            e.Value = (int) e.Value;
            int state = 0;
            if (((int) e.Value) == (int) CoreGuiEnum.OnOffStatus.Off)
            {
                state = 1;
            }
            SyncContext.Send(() => UpdateButtonValue(state));
        }

        private void UpdateButtonValue(int value)
        {
            _button.IValue = value;
        }

        /// <summary>
        /// Turns the int coming from the button side back into the status enum the view expects.
        /// </summary>
        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof (CoreGuiEnum.OnOffStatus))
            {
                e.Value = (CoreGuiEnum.OnOffStatus) e.Value;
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

        protected void  MainButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Arg1 of 1 yields Off; any other value yields On.
            CurrentValue = e.Arg1 == 1 ? (int) CoreGuiEnum.OnOffStatus.Off : (int) CoreGuiEnum.OnOffStatus.On;
        }
    }
}
