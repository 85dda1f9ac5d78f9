/*
 * Builds a calibration menu with a single Zero toggle whose SelectedValue is bound to the view's
 * Zero property. A ZeroBindingHandler keeps the toggle in step; BindingButtons creates it on first
 * use, and UnbindingButtons disposes and clears it. The view comes in through the set-only
 * PowerMeterView property and is the binding's data source, so it has to be set before
 * BindingButtons runs.
 */
namespace ZENDARO.Gui.PowerMeter.Menus
{
    using System.Windows.Forms;
    using ZENDARO.CommonGui.SharedComponents;
    using ZENDARO.Gui.Common.Menus;
    using static ZENDARO.Gui.Common.Menus.Enumerations;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using ZENDARO.Gui.PowerMeter.BindingItem;
    using ZENDARO.Gui.Common;
    using static ZENDARO.Common.Terminator;
    using ZENDARO.PowerMeter.View;
    using ZENDARO.Common.Events;
    using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

    public class CalibrationMenu : CollapsibleMenu
    {
        private ToggleButton _menuZero;
        private ZeroBindingHandler _zeroBindingHandler;
        private IPowerMeterView _powerMeterView;

        protected override void InitializeMenus()
        {
            // KeyName names this menu; the toggle's MenuKeyName is also its header resource key.
            KeyName = "CalibrationMenu";

            // Zero
            _menuZero = new ToggleButton
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "Zero"
            };

            AddControl(_menuZero);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Calibration");

            // Toggle Buttons
            _menuZero.Header = ResourceManager.Instance.GetString(_menuZero.MenuKeyName);
            // Labels use the localized On and Off strings. The handler maps bound 0 to position 1
            // and nonzero to position 0.
            _menuZero.Name1 = ResourceManager.Instance.GetString("On");
            _menuZero.Name2 = ResourceManager.Instance.GetString("Off");
        }

        /// <summary>
        /// Base binding runs first, then the Zero toggle is bound to the view.
        /// </summary>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            BindingZeroButton();
        }

        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();

            // The null check lets unbinding run again, or before any bind, without touching a
            // missing handler.
            if (_zeroBindingHandler != null)
            {
                _zeroBindingHandler.Dispose();
                _zeroBindingHandler = null;
            }
        }

        private void BindingZeroButton()
        {
            // A fresh Binding each time; the handler, whether new or reused, receives it below.
            _menuZero.BindingData = new Binding("SelectedValue", _powerMeterView, "Zero"); 
            if (_zeroBindingHandler == null )
            {
                // Built with the menu's SyncContext, through which its button updates run.
                _zeroBindingHandler = new ZeroBindingHandler(SyncContext, _menuZero);
                
            }
            _zeroBindingHandler.DataBinding = _menuZero.BindingData;
        }

        /// <summary>
        /// Set-only; supplies the data source for the Zero binding.
        /// </summary>
        public IPowerMeterView PowerMeterView
        {
            set { _powerMeterView = value; }
        }

        /// <summary>
        /// Exposes the Zero toggle as IButton to outside code.
        /// </summary>
        public IButton ZeroButton
        {
            get { return _menuZero; }
        }

    }
}
