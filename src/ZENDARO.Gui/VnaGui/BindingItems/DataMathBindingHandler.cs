/*
 * Shows a trace data-math operation on two buttons: a selection button holding an operation index
 * and a main button showing the operation's localized name. Addition and Subtraction are swapped
 * between bound values and selection indices in both directions, so a round trip returns the same
 * operation. Normal, Multiplication and Division map to themselves. The name's resource key is
 * kept so the label can be re-translated when the culture changes.
 */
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
    public class DataMathBindingHandler : BindingHandler
    {
        /// <summary>
        /// Resource key of the label last shown, reused by InstanceCultureChanged.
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

        /// <summary>
        /// Any value outside the four listed operations shows Normal. Example: a bound Subtraction
        /// sets the selection button to Addition's index and uses name entry 1, while a bound
        /// Addition uses entry 2.
        /// </summary>
        private void HandleDataMathFormat(int bindValue)
        {
            var rawVal = (DataMathOperation) bindValue;
            switch (rawVal)
            {
                default:
                    _selectionButton.IValue = (int) DataMathOperation.Normal;
                    StringRawValue = MenuEnum.TraceDataOperationString[0];
                    break;
                case DataMathOperation.Addition:
                    _selectionButton.IValue = (int) DataMathOperation.Subtraction;
                    StringRawValue = MenuEnum.TraceDataOperationString[2];
                    break;
                case DataMathOperation.Subtraction:
                    _selectionButton.IValue = (int) DataMathOperation.Addition;
                    StringRawValue = MenuEnum.TraceDataOperationString[1];
                    break;
                case DataMathOperation.Division:
                    _selectionButton.IValue = (int) DataMathOperation.Division;
                    StringRawValue = MenuEnum.TraceDataOperationString[4];
                    break;
                case DataMathOperation.Multiplication:
                    _selectionButton.IValue = (int) DataMathOperation.Multiplication;
                    StringRawValue = MenuEnum.TraceDataOperationString[3];
                    break;
            }
            // The button shows the translated text; StringRawValue keeps the key so the text can
            // be looked up again.
            _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
        }

        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(DataMathOperation))
            {
               e.Value = (DataMathOperation)e.Value;
            }
        }

        /// <summary>
        /// Only selection-button changes are written back; the main button serves only as a label
        /// here. The culture subscription is removed again in UnbindingButtons.
        /// </summary>
        protected override void BindingButtons()
        {
            base.BindingButtons();
             _selectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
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

        /// <summary>
        /// Reverses the swap made when formatting, so selecting Addition's index stores
        /// Subtraction. An index outside the five cases leaves CurrentValue unchanged.
        /// </summary>
        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            switch (e.Arg1)
            {
                case (int)DataMathOperation.Normal:
                    CurrentValue = (int)DataMathOperation.Normal;
                    break;
                case (int)DataMathOperation.Addition:
                    CurrentValue = (int)DataMathOperation.Subtraction;
                    break;
                case (int)DataMathOperation.Subtraction:
                    CurrentValue = (int)DataMathOperation.Addition;
                    break;
                case (int)DataMathOperation.Division:
                    CurrentValue = (int)DataMathOperation.Division;
                    break;
                case (int)DataMathOperation.Multiplication:
                    CurrentValue = (int)DataMathOperation.Multiplication;
                    break;
            }
        }
    }
}
