/*
 * Builds a collapsible menu for a single limit line, with an On/Off toggle and an Edit Value
 * button. The toggle is bound to the IsOn property of LimitLineController through a state binding
 * handler, which is created on first binding and disposed on unbinding. For a non-circular limit,
 * pressing Edit Value turns the limit on and disables the toggle. It then opens a parameter entry
 * box bound to SingleLimitValue, with the graph's Y axis unit as terminator. For a circular limit,
 * the press only makes the Edit Value button inactive.
 */
using ZENDARO.Gui.Common;

namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// Single Limit Menu
    /// </summary>
    public class SingleLimitMenu : ZENDARO.Gui.Common.Menus.CollapsibleMenu
    {
        private ZENDARO.Gui.Common.Menus.MenuItems.ToggleButton _menuState;
        private ZENDARO.Gui.Common.Menus.MenuItems.MenuButton _menuEditValue;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Write-only from outside. It is cast to ILimitLineClassic when Edit Value is pressed, so
        /// the object supplied must implement that interface.
        /// </summary>
        public ZENDARO.VnaGui.View.ILimitLineController LimitLineController
        {
            private get;
            set;
        }

        /// <summary>
        /// Supplies YAxisUnit as the entry terminator. It is used without a null check when Edit
        /// Value is pressed.
        /// </summary>
        public ZENDARO.VnaGui.View.IGraphType GraphTypeView
        {
            private get;
            set;
        }


        /// <summary>
        /// When true, a press makes Edit Value inactive and the edit handler never disables or
        /// re-enables the toggle.
        /// </summary>
        internal bool IsCircularLimit { get; set; }

        /// <summary>
        /// Created on first binding, reused by later bindings with a fresh Binding, and disposed
        /// and cleared by UnbindingButtons.
        /// </summary>
        private ZENDARO.Gui.VnaGui.BindingItems.LimitLineStateBindingHandler _stateHandler;

        /// <summary>
        /// To change menu button state (Active,  InActive) accordingly
        /// </summary>
        /// <param name="isActive"></param>
        private void ButtonActiveState(bool isActive)
        {
            _menuState.IsInactive = !isActive;
        }

        /// <summary>
        /// Initialize menu items
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "SingleLimitMenu";

            _menuState = new ZENDARO.Gui.Common.Menus.MenuItems.ToggleButton()
            {
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.ToggleButtonImageResx,
                MenuKeyName = "LimitLine"
            };
            AddControl(_menuState);

            _menuEditValue = new ZENDARO.Gui.Common.Menus.MenuItems.MenuButton(ZENDARO.Gui.Common.Menus.Enumerations.ButtonType.ParameterEntry)
            {
                MenuKeyName = "EditValue",
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.ActionButtonImageResx
            };
            AddControl(_menuEditValue);
        }

        /// <summary>
        /// Update language text
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            this.Header = ResourceManager.Instance.GetString("SingleLimit");
            _menuState.Header = ResourceManager.Instance.GetString("LimitLine");
            _menuState.Name1 = ResourceManager.Instance.GetString("On");
            _menuState.Name2 = ResourceManager.Instance.GetString("Off");
            _menuEditValue.Header = ResourceManager.Instance.GetString("EditValue");
        }

        /// <summary>
        /// Handles menu button Click and pressed state change event. 
        /// </summary>
        /// <param name="sender">button on which click or pressed event detected</param>
        /// <param name="e">argument containing button type and pressed state</param>
        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<ZENDARO.Gui.Common.Menus.Enumerations.ButtonType, ZENDARO.Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // Only Edit Value is handled here; toggle changes reach the controller through its
            // data binding.
            if (sender is ZENDARO.Gui.Common.Menus.MenuItems.MenuButton == true || sender is ZENDARO.Gui.Common.Menus.MenuItems.ToggleButton == true)
            {
                if (sender == _menuEditValue)
                {
                    MenumEditValueStateChangedEvent(e);
                }
            }
        }

        private void MenumEditValueStateChangedEvent(ZENDARO.Common.Events.TwoParamEventArgs<ZENDARO.Gui.Common.Menus.Enumerations.ButtonType, ZENDARO.Gui.Common.Menus.Enumerations.ButtonState> e)
        {
            if (e.Arg2 == (int)ZENDARO.Gui.Common.Menus.Enumerations.ButtonState.Pressed)
            {
                if (IsCircularLimit) //Circular Known Limit
                {
                    // A circular limit has no value to edit, so the button is greyed out instead
                    // of opening an entry box.
                    _menuEditValue.State = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState.Inactive;
                }
                else //New Limit
                {
                    ((ZENDARO.VnaGui.View.ILimitLineClassic)LimitLineController).IsOn = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus.On;
                    // The On/Off toggle is locked while the value is entered, after the limit has
                    // been switched On.
                    ButtonActiveState(false);
                    // The entry box writes through this binding straight into SingleLimitValue on
                    // the controller.
                    _menuEditValue.BindingData = new System.Windows.Forms.Binding("DataValue", LimitLineController, "SingleLimitValue");
                    MenuCtrl.ActivateParameterEntryBox(_menuEditValue.Header, _menuEditValue.BindingData, GraphTypeView.YAxisUnit);
                }
            }
            else if (IsCircularLimit == false)
                ButtonActiveState(true);
        }

        internal override void BindingButtons(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);

            // With no controller, the base bindings are made but nothing is bound to the toggle.
            if (LimitLineController == null)
                return;

            _menuState.BindingData = new System.Windows.Forms.Binding("SelectedValue", LimitLineController, "IsOn");            

            if (_stateHandler == null)
            {
                // Receives the base SyncContext property, not the syncContext parameter.
                _stateHandler = new ZENDARO.Gui.VnaGui.BindingItems.LimitLineStateBindingHandler(SyncContext, _menuState);
            }
            _stateHandler.DataBinding = _menuState.BindingData;            

        }

        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();

            if (_stateHandler != null)
            {
                // Disposing and clearing the handler means the next BindingButtons builds a new
                // one.
                _stateHandler.Dispose();
                _stateHandler = null;
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

    }
}
