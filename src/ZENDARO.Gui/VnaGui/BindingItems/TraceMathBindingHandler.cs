/*
 * Binds a trace-math value to a main button that shows the localized operation name and a
 * selection button that picks the operation. The bound value and the selection index use different
 * orders: values 1 and 2 trade places, while 0 and 3 stay the same. DataFormat applies that
 * mapping from value to buttons, and the selection handler undoes it from index to CurrentValue.
 * StringRawValue holds the resource key last shown so that a culture change can translate it
 * again. BindingButtons and UnbindingButtons add and remove the selection and culture handlers
 * together with the base binding.
 */
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    public class TraceMathBindingHandler : BindingHandler
    {
        private readonly IButton _mainButton;
        private readonly IButton _selectionButton;

        public TraceMathBindingHandler(WindowsFormsSynchronizationContext context, IButton mainButton, IButton selectionButton) : base(context)
        {
            _mainButton = mainButton;
            _selectionButton = selectionButton;
        }

        protected override void DataFormat(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            // Only int conversions are handled. The button update is passed through
            // SyncContext.Send instead of running directly in this call.
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                SyncContext.Send(() => HandleTraceMathFormat((int)e.Value));
            }
        }

        /// <summary>
        /// Resource key of the operation name on the main button; it stays null until the first int
        /// format.
        /// </summary>
        private string StringRawValue { get; set; }

        private void HandleTraceMathFormat(int bindValue)
        {
            // Example: bound value 1 selects index 2 and shows TraceMathOperationString[2]. Any
            // value outside 0 to 3 falls back to index 0.
            switch (bindValue)
            {
                case 0:
                    _selectionButton.IValue = 0;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.TraceMathOperationString[0];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                case 1:
                    _selectionButton.IValue = 2;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.TraceMathOperationString[2];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                case 2:
                    _selectionButton.IValue = 1;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.TraceMathOperationString[1];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                case 3:
                    _selectionButton.IValue = 3;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.TraceMathOperationString[3];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                default:
                    _selectionButton.IValue = 0;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.TraceMathOperationString[0];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
            }
        }

        protected override void DataParse(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            // Parse only casts to the enum type. No index swap happens here, because the selection
            // handler already writes CurrentValue in value order.
            if (e.DesiredType == typeof(GuiEnum.TraceMathOperation))
            {
                e.Value = (GuiEnum.TraceMathOperation)e.Value;
            }
        }

        protected override void BindingButtons()
        {
            base.BindingButtons();

            _selectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;

            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
        }

        private void InstanceCultureChanged(object sender, System.EventArgs e)
        {
            // Looks up the stored key again under the new culture, so the text follows a language
            // switch without a new bound value.
            _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _selectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
            // ResourceManager.Instance outlives this handler, so unsubscribing stops it from
            // updating the button after unbinding.
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
        }

        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Undoes the swap in HandleTraceMathFormat: index 1 sets value 2 and index 2 sets
            // value 1. Indices outside 0 to 3 leave CurrentValue unchanged.
            switch (e.Arg1)
            {
                case 0:
                    CurrentValue = 0;
                    break;
                case 1:
                    CurrentValue = 2;
                    break;
                case 2:
                    CurrentValue = 1;
                    break;
                case 3:
                    CurrentValue = 3;
                    break;
            }
        }
    }
}
