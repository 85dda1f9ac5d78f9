/*
 * Builds a collapsible user-defined response menu with two submenu buttons, Numerator and Driving
 * Port. Pressing either one switches the active menu to its selection panel. On binding, each
 * button's SelectedValue is bound to the Numerator or DrivingPort property of Trace. A binding
 * handler built from the sync context, the menu button and its externally supplied selection
 * button then manages that binding. UnbindingButtons disposes both handlers, so the next binding
 * builds them again.
 */
using ZENDARO.Gui.Common;

namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// User Defined Menu
    /// </summary>
    public class UserDefineMenu : ZENDARO.Gui.Common.Menus.CollapsibleMenu
    {
        private ZENDARO.Gui.Common.Menus.MenuItems.MenuButton _menuNumerator;
        private ZENDARO.Gui.Common.Menus.MenuItems.MenuButton _menuDrivingPort;
               
        /// <summary>
        /// These are stored only to pass to the binding handlers. They must be set before the first
        /// BindingButtons, because each handler is built once with the value held then and a later
        /// set does not reach an existing handler.
        /// </summary>
        private ZENDARO.Gui.Common.Menus.MenuItems.IButton _numeratorSelectionButton;
        private ZENDARO.Gui.Common.Menus.MenuItems.IButton _drivingPortSelectionButton;

        /// <summary>
        /// Set Numerator Selection Button
        /// </summary>
        public ZENDARO.Gui.Common.Menus.MenuItems.IButton NumeratorSelectionButton
        {
            set
            {
                _numeratorSelectionButton = value;
            }
        }

        /// <summary>
        /// Set Driving Port Selection Button
        /// </summary>
        public ZENDARO.Gui.Common.Menus.MenuItems.IButton DrivingPortSelectionButton
        {
            set
            {
                _drivingPortSelectionButton = value;
            }
        }

        /// <summary>
        /// Data source for both bindings; write-only from outside and used without a null check
        /// when binding.
        /// </summary>
        public ZENDARO.VnaGui.View.ITrace Trace { private get; set; }
        

        /// <summary>
        /// Each handler is created on the first binding, reused with fresh Binding objects, and
        /// disposed and cleared in UnbindingButtons.
        /// </summary>
        ZENDARO.Gui.VnaGui.BindingItems.VnaNumeratorBindingHandler _numeratorBindingHandler;
        ZENDARO.Gui.VnaGui.BindingItems.VnaDrivingPortBindingHandler _drivingPortBindingHandler;
        
        /// <summary>
        /// Initialize menu items
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "VnaResponseUserDefine";

            // An NSubmenu button opens a panel on press instead of entering a value.
            _menuNumerator = new ZENDARO.Gui.Common.Menus.MenuItems.MenuButton(ZENDARO.Gui.Common.Menus.Enumerations.ButtonType.NSubmenu)
            {
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.NSubmenuButtonImageResx,
                MenuKeyName = "Numerator"                
            };
            AddControl(_menuNumerator);
            // Subscribed directly, so these presses are handled here rather than through the base
            // state-change override.
            _menuNumerator.StateChangedEvent += MenuNumeratorStateChangedEvent;

            _menuDrivingPort = new ZENDARO.Gui.Common.Menus.MenuItems.MenuButton(ZENDARO.Gui.Common.Menus.Enumerations.ButtonType.NSubmenu)
            {
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.NSubmenuButtonImageResx,
                MenuKeyName = "Driving Port"
            };
            AddControl(_menuDrivingPort);
            _menuDrivingPort.StateChangedEvent += MenuDrivingPortStateChangedEvent;
        }

        /// <summary>
        /// Echo 'Numerator Menu' press event
        /// </summary>
        /// <param name="sender">Active Trace Button</param>
        /// <param name="e">Button State</param>
        private void MenuNumeratorStateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<Gui.Common.Menus.Enumerations.ButtonType, Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            // Only Pressed navigates, by setting the active menu key to the enum name of the
            // numerator selection panel.
            if (e.Arg2 == (int)Gui.Common.Menus.Enumerations.ButtonState.Pressed)
            {
                MenuCtrl.ActiveMenuKeyName = ZENDARO.Gui.Common.Menus.Enumerations.VnaMenusPanel.VnaResponseNumeratorSelection.ToString();
            }
        }

        /// <summary>
        /// Echo 'Driving Port' press event
        /// </summary>
        /// <param name="sender">Active Trace Button</param>
        /// <param name="e">Button State</param>
        private void MenuDrivingPortStateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<Gui.Common.Menus.Enumerations.ButtonType, Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            // Only Pressed navigates, by setting the active menu key to the enum name of the
            // driving port selection panel.
            if (e.Arg2 == (int)Gui.Common.Menus.Enumerations.ButtonState.Pressed)
            {
                MenuCtrl.ActiveMenuKeyName = ZENDARO.Gui.Common.Menus.Enumerations.VnaMenusPanel.VnaResponseDrivingPortSelection.ToString();
            }
        }

        /// <summary>
        /// Update language text
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // The button headers use the same resource keys as their MenuKeyName values, including
            // the space in "Driving Port".
            this.Header = ResourceManager.Instance.GetString("User Response");

            _menuNumerator.Header = ResourceManager.Instance.GetString("Numerator");
            _menuDrivingPort.Header = ResourceManager.Instance.GetString("Driving Port");
        }


        /// <summary>
        /// Base bindings are made first. Every call then creates new Binding objects for both
        /// buttons.
        /// </summary>
        internal override void BindingButtons(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);

            BindingNumeratorSelection();

            BindingDrivingPortSelection();
            
        }

        private void BindingNumeratorSelection()
        {
            // Binds the button's SelectedValue to Trace.Numerator, so the button and the handler
            // reflect the trace's current numerator.
            _menuNumerator.BindingData = new System.Windows.Forms.Binding("SelectedValue", Trace, "Numerator");

            if (_numeratorBindingHandler == null)
            {
                // Built only once, so it keeps the numerator selection button held at first
                // binding until it is disposed.
                _numeratorBindingHandler = new ZENDARO.Gui.VnaGui.BindingItems.VnaNumeratorBindingHandler(SyncContext, _menuNumerator, _numeratorSelectionButton);
            }
            _numeratorBindingHandler.DataBinding = _menuNumerator.BindingData;

        }


        private void BindingDrivingPortSelection()
        {
            // Binds the button's SelectedValue to Trace.DrivingPort, the same way the numerator is
            // bound.
            _menuDrivingPort.BindingData = new System.Windows.Forms.Binding("SelectedValue", Trace, "DrivingPort");


            if (_drivingPortBindingHandler == null)
            {
                // Built only once, so it keeps the driving port selection button held at first
                // binding until it is disposed.
                _drivingPortBindingHandler = new ZENDARO.Gui.VnaGui.BindingItems.VnaDrivingPortBindingHandler(SyncContext, _menuDrivingPort, _drivingPortSelectionButton);
            }
            _drivingPortBindingHandler.DataBinding = _menuDrivingPort.BindingData;

        }

        internal override void UnbindingButtons()
        {
            // Base unbinding runs first, then each handler is disposed and cleared, so the next
            // BindingButtons picks up the current selection buttons.
            base.UnbindingButtons();

            if (_numeratorBindingHandler != null)
            {
                _numeratorBindingHandler.Dispose();
                _numeratorBindingHandler = null;
            }

            if (_drivingPortBindingHandler != null)
            {
                _drivingPortBindingHandler.Dispose();
                _drivingPortBindingHandler = null;
            }
        }
    }
}
