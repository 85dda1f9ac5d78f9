using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.VnaGui;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    /// <summary>
    /// Links the trace data math selection to the bound operation. Plus and Minus are swapped in
    /// both directions between the bound value and the selection button. Other operations pass
    /// through unchanged.
    /// </summary>
    public class DataMathBindingHandler : BindingHandler
    {
        /// <summary>
        /// Holds the untranslated resource key, so the label can be translated again when the
        /// culture changes.
        /// </summary>
        private string StringRawValue { get; set; }
        private readonly IButton _mainButton;
        private readonly IButton _selectionButton;

        public DataMathBindingHandler(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext context, IButton m1, IButton m2) : base(context)
        {
            _mainButton = m1;
            _selectionButton = m2;
        }
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                SyncContext.Send(()=>HandleDataMathFormat((int)e.Value));
                return;
            }
        }

        private void HandleDataMathFormat(int bindValue)
        {
            var rawVal = (DataMathOperation) bindValue;
            switch (rawVal)
            {
                // A value outside the known operations falls back to Default on the button and in
                // the label.
                default:
                    _selectionButton.IValue = (int) DataMathOperation.Default;
                    StringRawValue = MenuEnum.TraceDataOperationString[0];
                    break;
                case DataMathOperation.Plus:
                    _selectionButton.IValue = (int) DataMathOperation.Minus;
                    // The label key follows the operation shown on the selection button, not the
                    // bound operation.
                    StringRawValue = MenuEnum.TraceDataOperationString[2];
                    break;
                case DataMathOperation.Minus:
                    _selectionButton.IValue = (int) DataMathOperation.Plus;
                    StringRawValue = MenuEnum.TraceDataOperationString[1];
                    break;
                case DataMathOperation.Divide:
                    _selectionButton.IValue = (int) DataMathOperation.Divide;
                    StringRawValue = MenuEnum.TraceDataOperationString[4];
                    break;
                case DataMathOperation.Multiply:
                    _selectionButton.IValue = (int) DataMathOperation.Multiply;
                    StringRawValue = MenuEnum.TraceDataOperationString[3];
                    break;
            }
            _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
        }

        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(DataMathOperation))
            {
               e.Value = (DataMathOperation)e.Value;
            }
        }

        protected override void BindingButtons()
        {
            base.BindingButtons();
             _selectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
            // Listens for culture changes so the main button label is looked up again in the new
            // language.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
        }

        void InstanceCultureChanged(object sender, System.EventArgs e)
        {
            _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _selectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;

        }

        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Reverses the Plus/Minus swap done in HandleDataMathFormat. A value outside the known
            // operations leaves CurrentValue unchanged.
            switch (e.Arg1)
            {
                case (int)DataMathOperation.Default:
                    CurrentValue = (int)DataMathOperation.Default;
                    break;
                case (int)DataMathOperation.Plus:
                    CurrentValue = (int)DataMathOperation.Minus;
                    break;
                case (int)DataMathOperation.Minus:
                    CurrentValue = (int)DataMathOperation.Plus;
                    break;
                case (int)DataMathOperation.Divide:
                    CurrentValue = (int)DataMathOperation.Divide;
                    break;
                case (int)DataMathOperation.Multiply:
                    CurrentValue = (int)DataMathOperation.Multiply;
                    break;
            }
        }
    }
}
