/*
 * Keeps a four-position selection button in step with a bound integer. Bound values 7, 8 and 9
 * show as positions 1, 2 and 3, and every other value shows as position 0. Formatting pushes the
 * bound value onto the button through SyncContext. Picking a position writes 6 to 9 back through
 * CurrentValue, and parsing casts that to MeasurementModeEnum. The button's ValueChangedEvent is
 * subscribed only between BindingButtons and UnbindingButtons.
 */
namespace ZENDARO.Gui.PowerMeter.BindingItem
{
    using System.Windows.Forms;

    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using ZENDARO.Common.Events;
    using ZENDARO.Core.Interfaces.Common.Constants;
    using ZENDARO.CommonGui.SharedComponents;
    using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

    public class InLineReverseBindingHandler : BindingHandler
    {
        private readonly IButton _mainButton;

        /// <summary>
        /// Button whose IValue of 0 to 3 mirrors the bound value; both directions of the mapping
        /// read or write it.
        /// </summary>
        private readonly IButton _selectionButton;

        public InLineReverseBindingHandler(WindowsFormsSynchronizationContext context, IButton m1, IButton m2)
            : base(context)
        {
            this._mainButton = m1;
            this._selectionButton = m2;
        }

        /// <summary>
        /// Acts only when an int is requested, and other target types leave e untouched. The cast
        /// unboxes e.Value rather than converting it.
        /// </summary>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType != typeof (int))
                return;

            var bindValue = (int) e.Value;
            e.Value = bindValue;

            SyncContext.Send(() => HandleDisplayFormat((int)e.Value));
        }

        /// <summary>
        /// Bound 8 selects position 2. Bound 6, or any value outside 7 to 9, falls to position 0,
        /// which is also the position that writes 6 back.
        /// </summary>
        private void HandleDisplayFormat(int bindValue)
        {
            switch(bindValue)
            {
                case 7:
                    _selectionButton.IValue = 1;
                    break;
                case 8:
                    _selectionButton.IValue = 2;
                    break;
                case 9:
                    _selectionButton.IValue = 3;
                    break;
                default:
                    _selectionButton.IValue = 0;
                    break;
            }
        }

        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(MeasurementModeEnum))
            {
                e.Value = (MeasurementModeEnum) e.Value;
            }
            
        }

        /// <summary>
        /// Subscribes after the base binding work, and UnbindingButtons removes the same handler,
        /// so bind/unbind cycles don't stack subscriptions.
        /// </summary>
        protected override void BindingButtons()
        {
            base.BindingButtons();
            _selectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _selectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
        }

        /// <summary>
        /// Reverse of HandleDisplayFormat: position 0 writes 6, and positions 1 to 3 write 7 to 9.
        /// Round trip: bound 9 shows position 3, and choosing position 3 writes 9 again.
        /// </summary>
        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            switch (e.Arg1)
            {
                case 0:
                    CurrentValue = 6;
                    break;
                case 1:
                    CurrentValue = 7;
                    break;
                case 2:
                    CurrentValue = 8;
                    break;
                case 3:
                    CurrentValue = 9;
                    break;
                // Positions outside 0 to 3 leave CurrentValue as it was.
                default:
                    return;
            }
        }
    }
}
