/*
 * Binds a time-domain window type to a main button that shows its localized name and a selection
 * button that picks it. For values 0 to 3 the bound value and the selection index are the same
 * number. DataFormat writes both buttons from the bound value, and the selection handler writes
 * the picked index back as CurrentValue. StringRawValue holds the resource key last shown so
 * InstanceCultureChanged can translate the main button text again. BindingButtons and
 * UnbindingButtons add and remove the selection and culture handlers together with the base
 * binding.
 */
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    public class WindowingBindingHandler : BindingHandler
    {
        private readonly IButton _mainButton;
        private readonly IButton _selectionButton;

        public WindowingBindingHandler(WindowsFormsSynchronizationContext context, IButton mainButton, IButton selectionButton) : base(context)
        {
            _selectionButton = selectionButton;
            _mainButton = mainButton;
        }

        /// <summary>
        /// Resource key of the window name now shown; it stays null until the first int format.
        /// </summary>
        private string StringRawValue { get; set; }

        private void HandleWindowingFormat(int bindValue)
        {
            // Out-of-range values fall back to index 1, not 0: a bound value of 7 selects entry 1
            // and shows its name.
            switch (bindValue)
            {
                case 0:
                    _selectionButton.IValue = 0;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString[0];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                case 1:
                    _selectionButton.IValue = 1;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString[1];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                case 2:
                    _selectionButton.IValue = 2;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString[2];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                case 3:
                    _selectionButton.IValue = 3;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString[3];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                default:
                    _selectionButton.IValue = 1;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.WindowingString[1];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
            }
        }

        [CrossThreadMethod]
        protected override void DataFormat(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                HandleWindowingFormat((int)e.Value);
            }
        }

        protected override void DataParse(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            // Parse only casts to TDWindowType. Indices and values already match, so nothing needs
            // remapping.
            if (e.DesiredType == typeof(GuiEnum.TDWindowType))
            {
                e.Value = (GuiEnum.TDWindowType)e.Value;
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
            // Indices outside 0 to 3 leave CurrentValue unchanged. Unlike formatting, there is no
            // fallback to 1 here.
            switch (e.Arg1)
            {
                case 2:
                    CurrentValue = 2;
                    break;
                case 3:
                    CurrentValue = 3;
                    break;
                case 1:
                    CurrentValue = 1;
                    break;
                case 0:
                    CurrentValue = 0;
                    break;
            }
        }
    }
}
