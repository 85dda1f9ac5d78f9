/*
 * Builds the collapsible limit menu. It holds on/off toggles and value entry buttons for the upper
 * and lower limit lines, plus a button that opens the multi-segment limit editor. InitializeMenus
 * creates the buttons in display order. BindingButtons ties the two toggles to the limit
 * controller's upper and lower on states through state binding handlers, and UnbindingButtons
 * disposes those handlers. Pressing a value button turns that limit on, makes it the active limit,
 * greys out both toggles and opens a parameter entry box bound to its offset; on a circular graph
 * both value buttons are reset to inactive instead. LimitLineController and GraphTypeView must be
 * set before a value button is pressed.
 */
namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    using System.Windows.Forms;


    using ZENDARO.Common.Events;
    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Menus;
    using static ZENDARO.Gui.Common.Menus.Enumerations;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using ZENDARO.CommonGui.SharedComponents;
    using ZENDARO.Gui.VnaGui.BindingItems;
    using ZENDARO.VnaGui.View;
    using ZENDARO.Core.View;
    using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
    using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

    /// <summary>
    /// <see cref="ZENDARO.Gui.Common.Menus.CollapsibleMenu"/>
    /// </summary>
    public partial class AdvanceLimitMenu : CollapsibleMenu
    {
        /// <summary>
        /// upper limit line state switch.
        /// </summary>
        private ToggleButton _menuUpperState;

        /// <summary>
        /// lower limit line state switch.
        /// </summary>
        private ToggleButton _menuLowerState;

        /// <summary>
        /// upper limit line value input item
        /// </summary>
        private MenuButton _menuUpperEditValue;

        /// <summary>
        /// lower limit line value input item
        /// </summary>
        private MenuButton _menuLowerEditValue;

        /// <summary>
        /// a function button let user switch to a new menu for advanced limit function
        /// </summary>
        private MenuButton _menuAdvanceLimit;

        /// <summary>
        /// the upper state data binding handler
        /// </summary>
        private LimitLineStateBindingHandler _upperStateHandler;

        /// <summary>
        /// the lower state data binding handler
        /// </summary>
        private LimitLineStateBindingHandler _lowerStateHandler;
        
        /// <summary>
        /// advance function of limit line control
        /// </summary>
        public ILimitLineController LimitLineController { private get; set; }

        /// <summary>
        /// graph type ui
        /// </summary>
        public IGraphType GraphTypeView { private get; set; }

        /// <summary>
        /// flag to denote the graph is circular, where limit values can't be edited
        /// </summary>
        internal bool IsCircularLimit { get; set; }

        /// <summary>
        /// Active state button.
        /// </summary>
        /// <param name="isActive">
        /// The is active indication.
        /// </param>
        private void ButtonActiveState(bool isActive)
        {
            // Inactive is the inverse of the argument, so false greys out both toggles while a
            // limit value is being edited and true makes them usable again.
            _menuUpperState.IsInactive = !isActive;
            _menuLowerState.IsInactive = !isActive;
        }
        
        /// <summary>
        /// generate all fixed menu items by order, should avoid any logic code.
        /// </summary>
        protected override void InitializeMenus()
        {
            // The key names identify this menu and its items, and the order of the AddControl
            // calls sets the display order: upper toggle, upper value, lower toggle, lower value,
            // advanced editor.
            KeyName = "AdvanceLimitMenu";
            _menuUpperState = new ToggleButton()
                                  {
                                      ImageResx = ToggleButtonImageResx,
                                      MenuKeyName = "UpperLimitLine"
                                  };
            AddControl(_menuUpperState);
            _menuUpperEditValue = new MenuButton(ButtonType.ParameterEntry)
                                      {
                                          MenuKeyName = "UpperEditValue",
                                          ImageResx = ActionButtonImageResx
                                      };
            AddControl(_menuUpperEditValue);
            
            _menuLowerState = new ToggleButton()
                                  {
                                      ImageResx = ToggleButtonImageResx,
                                      MenuKeyName = "LowerLimitLine"
                                  };
            AddControl(_menuLowerState);
            _menuLowerEditValue = new MenuButton(ButtonType.ParameterEntry)
                                      {
                                          MenuKeyName = "UpperLowerValue",
                                          ImageResx = ActionButtonImageResx
                                      };
            AddControl(_menuLowerEditValue);

            _menuAdvanceLimit = new MenuButton(ButtonType.NSubmenu)
                                    {
                                        ImageResx = NSubmenuButtonImageResx,
                                        MenuKeyName = "MultiSegmentLimitEdit"
                                    };
            AddControl(_menuAdvanceLimit);
            // Only the advanced editor button gets its own handler here; the value buttons are
            // handled in menuButton_StateChangedEvent.
            _menuAdvanceLimit.StateChangedEvent += MenuAdvanceLimitStateChangedEvent;
        }

        /// <summary>
        /// handle the segment limit edit button's event
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void MenuAdvanceLimitStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Only activation has an effect. The menu controller then switches to the segment
            // limit menu and is flagged as editing segments. The cast throws if MenuCtrl is not a
            // MenuController.
            if (e.Arg2 == ButtonState.Active)
            {
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.VnaSegmentLimit.ToString();
                ((MenuController)MenuCtrl).SegmentLimitEditActived = true;
            }
        }

        /// <summary>
        /// Texts are fetched from the resource manager on each call so they follow the current
        /// language; on each toggle, Name1 holds the On text and Name2 the Off text.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("Limit");
            _menuUpperState.Header = ResourceManager.Instance.GetString("UpperLimitState");
            _menuUpperState.Name1 = ResourceManager.Instance.GetString("On");
            _menuUpperState.Name2 = ResourceManager.Instance.GetString("Off");

            _menuLowerState.Header = ResourceManager.Instance.GetString("LowerLimitState");
            _menuLowerState.Name1 = ResourceManager.Instance.GetString("On");
            _menuLowerState.Name2 = ResourceManager.Instance.GetString("Off");

            _menuUpperEditValue.Header = ResourceManager.Instance.GetString("MoveUpperLimit");
            _menuLowerEditValue.Header = ResourceManager.Instance.GetString("MoveLowerLimit");
            _menuAdvanceLimit.Header = ResourceManager.Instance.GetString("AdvanceLimit");
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // The base handling runs first; after it, only the two value buttons are handled here
            // and all other senders are left as they are.
            base.menuButton_StateChangedEvent(sender, e);
            if (sender is IButton)
            {
                if (sender == _menuUpperEditValue)
                {
                    if (e.Arg2 == ButtonState.Active)
                    {
                        // On a circular graph, limit values can't be edited. Pressing either value
                        // button therefore resets both to inactive and opens no entry box.
                        if (IsCircularLimit)
                        {
                            _menuUpperEditValue.State = ButtonState.Inactive;
                            _menuLowerEditValue.State = ButtonState.Inactive;
                        }
                        else
                        {
                            // The upper limit is turned on and made the active limit before
                            // editing, and both toggles are greyed out so the on state can't
                            // change during entry. The entry box then edits UpperLimitOffset
                            // through a new binding and shows the graph's Y-axis unit.
                            LimitLineController.UpperIsOn = CoreGuiEnum.OnOffStatus.On;
                            LimitLineController.ActiveLimit = ZENDARO.VnaApp.VnaEnum.LimitTestType.Upper;
                            ButtonActiveState(false);
                            _menuUpperEditValue.BindingData =
                                new Binding("DataValue", LimitLineController, "UpperLimitOffset");
                            MenuCtrl.ActivateParameterEntryBox(
                                _menuUpperEditValue.Header, 
                                _menuUpperEditValue.BindingData, 
                                GraphTypeView.YAxisUnit);
                        }
                    }
                    else if (!IsCircularLimit)
                    {
                        // Any state other than active re-enables the toggles, but only on a
                        // rectangular graph; on a circular graph the toggles are left unchanged.
                        ButtonActiveState(true);
                    }
                }
                else if (sender == _menuLowerEditValue)
                {
                    if (e.Arg2 == ButtonState.Active)
                    {
                        if (IsCircularLimit)
                        {
                            _menuUpperEditValue.State = ButtonState.Inactive;
                            _menuLowerEditValue.State = ButtonState.Inactive;
                        }
                        else
                        {
                            // Same steps as the upper path, applied to the lower limit and
                            // LowerLimitOffset.
                            LimitLineController.LowerIsOn = CoreGuiEnum.OnOffStatus.On;
                            LimitLineController.ActiveLimit = ZENDARO.VnaApp.VnaEnum.LimitTestType.Lower;
                            ButtonActiveState(false);
                            _menuLowerEditValue.BindingData =
                                new Binding("DataValue", LimitLineController, "LowerLimitOffset");
                            MenuCtrl.ActivateParameterEntryBox(
                                _menuLowerEditValue.Header, _menuLowerEditValue.BindingData, GraphTypeView.YAxisUnit);
                        }
                    }
                    else if (!IsCircularLimit)
                    {
                        ButtonActiveState(true);
                    }
                }
            }
        }

        /// <summary>
        /// Binding Button.
        /// </summary>
        /// <param name="syncContext">
        /// The sync Context.
        /// </param>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            // The base binding always runs; without a limit controller the toggles stay unbound
            // and no handler is created.
            base.BindingButtons(syncContext);
            if (LimitLineController == null)
            {
                return;
            }

            // A new Binding is built on each call. The state handler is created only on first use,
            // with the SyncContext property, and later calls reuse it and only swap its binding.
            _menuUpperState.BindingData = new Binding("SelectedValue", LimitLineController, "UpperIsOn");
            if (_upperStateHandler == null)
            {
                _upperStateHandler = new LimitLineStateBindingHandler(SyncContext, _menuUpperState);
            }

            _upperStateHandler.DataBinding = _menuUpperState.BindingData;

            _menuLowerState.BindingData = new Binding("SelectedValue", LimitLineController, "LowerIsOn");
            if (_lowerStateHandler == null)
            {
                _lowerStateHandler = new LimitLineStateBindingHandler(SyncContext, _menuLowerState);
            }

            _lowerStateHandler.DataBinding = _menuLowerState.BindingData;
        }

        /// <summary>
        /// unbind model and button.
        /// </summary>
        internal override void UnbindingButtons()
        {
            // Disposing the handlers and setting them to null makes the next BindingButtons call
            // create new ones; the null checks let a repeated unbind skip handlers that are
            // already gone.
            base.UnbindingButtons();
            if (_upperStateHandler != null)
            {
                _upperStateHandler.Dispose();
                _upperStateHandler = null;
            }

            if (_lowerStateHandler != null)
            {
                _lowerStateHandler.Dispose();
                _lowerStateHandler = null;
            }
        }
    }
}
