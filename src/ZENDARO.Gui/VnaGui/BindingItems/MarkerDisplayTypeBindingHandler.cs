using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.VnaGui;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    /// <summary>
    /// The selection button index equals the MarkerDisplayMode value. The main button shows the
    /// localized text for that mode.
    /// </summary>
    public class MarkerDisplayTypeBindingHandler : BindingHandler
    {
        public MarkerDisplayTypeBindingHandler(WindowsFormsSynchronizationContext context, 
                                               IButton m1, IButton m2) : base(context)
        {
            _mainButton = m1;
            _selectionButton = m2;
            // Holds the resource key rather than translated text, so a culture change can
            // translate it again. It stays a single space until the first valid format.
            StringRawValue = " ";
        }

		string StringRawValue { get; set; }

        void HandleMarkerDisplayTypeFormat(int bindValue)
        {
            var success = true;
            var selectionValue = -1;
            var markerValue = bindValue;

            // The mode value is used directly as an index into MarkerDisplayTypeString, so the
            // enum values must stay 0 to 2 in the string order. An unknown value leaves the
            // buttons and the stored key unchanged.
            switch (markerValue)
            {
                case (int)GuiEnum.MarkerDisplayMode.MarkerAndTableOff:
                    selectionValue = (int)GuiEnum.MarkerDisplayMode.MarkerAndTableOff; //2
                    break;
                case (int)GuiEnum.MarkerDisplayMode.MakerOnOnly:
                    selectionValue = (int)GuiEnum.MarkerDisplayMode.MakerOnOnly;//1
                    break;
                case (int)GuiEnum.MarkerDisplayMode.MarkerAndTableOn:
                    selectionValue = (int)GuiEnum.MarkerDisplayMode.MarkerAndTableOn;//0
                    break;
                default:
                    success = false;
                    break;
            }

            if (success)
            {
				// Update the button
                _selectionButton.IValue = selectionValue;

				// Update the string value.
				_mainButton.StringValue = ResourceManager.Instance.GetString(MenuEnum.MarkerDisplayTypeString[selectionValue]);
				// Kept so InstanceCultureChanged can look up the key again.
				StringRawValue = MenuEnum.MarkerDisplayTypeString[selectionValue];

            }
        }

        /// <summary>
        /// Converts from the value in the control format to the value in the dataobject format.  IE Bool to int
        /// </summary>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                SyncContext.Send(delegate { HandleMarkerDisplayTypeFormat((int)e.Value); });
            }
        }

        /// <summary>
        /// Converts from the value in the dataobject format to the control format if necessary.  IE from a Boolean int to an on or off string.
        /// </summary>
        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(GuiEnum.MarkerDisplayMode))
            {
                e.Value = (GuiEnum.MarkerDisplayMode)e.Value;
            }
        }

        private readonly IButton _mainButton;
        private readonly IButton _selectionButton;

		// This is the function which will be called according to the binding initialization from the
		// Interface function in the ViewModel.
        protected override void BindingButtons()
        {
            base.BindingButtons();
            _selectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
			// Add the resource manager to update the strings
			ResourceManager.Instance.CultureChanged += new System.EventHandler(InstanceCultureChanged);
        }

		/// <summary>
		/// Translates the stored key, because the main button already holds text from the previous
		/// culture.
		/// </summary>
		private void InstanceCultureChanged(object sender, System.EventArgs e)
		{
			_mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
		}

        /// <summary>
        /// Removing a new delegate for the same method and instance detaches the handler added in
        /// BindingButtons, because C# compares delegates by target and method.
        /// </summary>
        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _selectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
			// Remove the resource manager to udpate the strings
			ResourceManager.Instance.CultureChanged -= new System.EventHandler(InstanceCultureChanged);
        }

		// This is the function which will be triggered by GUI events (Button manipulation).
        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Any index other than 1 and 2, -1 included, writes Normal.
            switch (e.Arg1)
            {
                case 2:
                    CurrentValue = (int)GuiEnum.MarkerDisplayMode.MarkerAndTableOff;
                    break;

                case 1:
                    CurrentValue = (int)GuiEnum.MarkerDisplayMode.MakerOnOnly;
                    break;

                default:
                    CurrentValue = (int)GuiEnum.MarkerDisplayMode.MarkerAndTableOn;
                    break;
            }
        }
    }
}
