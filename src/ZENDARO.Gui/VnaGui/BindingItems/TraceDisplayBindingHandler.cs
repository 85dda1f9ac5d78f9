using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using static ZENDARO.VnaGui.View.GuiEnum;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    /// <summary>
    /// Binding Handler for changes to Trace Display Mode.  Updates the rest of the MiniMenu.
    /// </summary>
    public class TraceDisplayBindingHandler
        : BindingHandler
    {
        private readonly IButton _mainButton;
        private readonly IButton _selectionButton;

        /// <summary>
        /// m1 shows the localized name of the current display mode, and m2 is the selector whose
        /// integer value tracks that mode.
        /// </summary>
        public TraceDisplayBindingHandler(WindowsFormsSynchronizationContext context, IButton m1, IButton m2)
            : base(context)
        {
            _mainButton = m1;
            _selectionButton = m2;
        }

        /// <summary>
        /// Formats the bound int value and updates the buttons through the SyncContext.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            // Only int conversions update the buttons. The bound value itself passes through
            // unchanged.
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                SyncContext.Send(() => HandleTraceDisplayFormat((int)e.Value));
            }
        }

        /// <summary>
        /// Resource key of the displayed trace display mode.
        /// </summary>
        private string StringRawValue { get; set; }

        /// <summary>
        /// Bound values 0, 1 and 2 select Tile, Rectangular and Circular, and any other value falls
        /// back to Tile. The resource key is kept in StringRawValue so a later culture change can
        /// re-translate the caption without a new bound value.
        /// </summary>
        private void HandleTraceDisplayFormat(int bindValue)
        {
            switch (bindValue)
            {
                case 0:
                    _selectionButton.IValue = (int)DisplayModeSelector.Tile;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.TraceDisplayModeString[(int) DisplayModeSelector.Tile];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                case 1:
                    _selectionButton.IValue = (int)DisplayModeSelector.Rectangular;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.TraceDisplayModeString[(int) DisplayModeSelector.Rectangular];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                case 2:
                    _selectionButton.IValue = (int)DisplayModeSelector.Circular;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.TraceDisplayModeString[(int) DisplayModeSelector.Circular];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
                default:
                    _selectionButton.IValue = (int)DisplayModeSelector.Tile;
                    StringRawValue = ZENDARO.VnaGui.VnaGui.MenuEnum.TraceDisplayModeString[(int)DisplayModeSelector.Tile];
                    _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
                    break;
            }
        }
        /// <summary>
        /// Only these controls should use the TracesShown enumeration.  Part of the control layer of the
        /// MVC design pattern.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(TracesShown))
            {
                e.Value = (TracesShown)e.Value;
            }
        }

        /// <summary>
        /// Responsible for binding buttons to the internal controls here.  Also controls how they get updated by
        /// changing the model.  Also the entry point for subscribing to all events from the menus and button
        /// presses.
        /// </summary>
        protected override void BindingButtons()
        {
            base.BindingButtons();
            _selectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
            // A language switch re-reads the stored key, so the caption follows the culture even
            // when the mode has not changed.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
        }

        /// <summary>
        /// Event handler for language change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InstanceCultureChanged(object sender, System.EventArgs e)
        {
            _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
        }

        /// <summary>
        /// Handler that should remove all events from the MiniMenu.
        /// </summary>
        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            // Removes exactly the two handlers BindingButtons added. Until it is removed, the
            // CultureChanged subscription on ResourceManager.Instance keeps a reference to this
            // handler, and its buttons keep being updated.
            _selectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
        }

        /// <summary>
        /// Handler for the SelectionButton ValueChangedEvent.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Selector positions 0 to 2 map onto the three display modes. Any other value leaves
            // CurrentValue unchanged.
            switch (e.Arg1)
            {
                case 0:
                    CurrentValue = (int)DisplayModeSelector.Tile;
                    break;
                case 1:
                    CurrentValue = (int)DisplayModeSelector.Rectangular;
                    break;
                case 2:
                    CurrentValue = (int)DisplayModeSelector.Circular;
                    break;
            }
        }
    }
}
