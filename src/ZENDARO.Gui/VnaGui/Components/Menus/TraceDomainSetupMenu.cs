/*
 * Shows and binds the time-domain response type for the current trace. The menu has one submenu
 * button; releasing it makes TDResponseTypeSelection the active menu key. A single
 * TimeDomainResponseTypeBindingHandler, created on first use, links that button and
 * ResponseTypeSelectionButton to the current TimeDomainTraceSetup and TimeDomainView. Activation
 * binds only when VnaMeasurement is the active menu. While the menu is active, assigning a new
 * trace setup rebinds at once; deactivation tells the handler to deactivate.
 */
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Vna.View;
using ZENDARO.VnaGui;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    public class TraceDomainSetupMenu: CollapsibleMenu
    {
        public SelectionMenuWithNotification ResponseTypeSelectionButton { get; internal set; }
        public MenuButton ResponseTypeMenuButton { get; private set; }
        public ITimeDomain TimeDomainView { get; set; }

        /// <summary>
        /// Set only by HandleMenuActivation after the VnaMeasurement check passes, and cleared on
        /// deactivation. It decides whether the TimeDomainTraceSetup setter rebinds straight away.
        /// </summary>
        private bool IsMenuActived { get; set; }

        /// <summary>
        /// Built lazily by either BindingButtons or BindingResponseType, then reused, so both
        /// binding paths act on the same instance.
        /// </summary>
        private TimeDomainResponseTypeBindingHandler _responseTypeBindingHandler;
        private ITimeDomainTraceSetup _timeDomainTraceSetup;
        public ITimeDomainTraceSetup TimeDomainTraceSetup
        {
            get { return _timeDomainTraceSetup; }
            set
            {
                _timeDomainTraceSetup = value;

                // While inactive, only the new reference is stored; the next activation binds it.
                if (IsMenuActived)
                {
                    HandleActiveTraceChanged();
                }
            }
        }

        /// <summary>
        /// Initialize menus
        /// </summary>
        protected override void InitializeMenus()
        {
            // Default values
            this.KeyName = "TimeDomainSettings"; // Default sub-menu panel name

            ResponseTypeMenuButton = new MenuButton(ButtonType.NSubmenu) { ImageResx = NSubmenuButtonImageResx, MenuKeyName = "TDResponseType" };
            AddControl(ResponseTypeMenuButton);
        }

        #region Update languages

        /// <summary>
        /// Updates all menu buttons and menu header using resource manager.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("TDSettings");

            UpdateResponseTypeButton();
        }

        private void UpdateResponseTypeButton()
        {
            // With no trace setup, the button shows an empty value instead of a response type.
            var responseType = "";
            if (TimeDomainTraceSetup != null)
            {
                responseType = GuiEnum.TimeDomainResponseTypeToString[TimeDomainTraceSetup.ResponseType];
            }
            
            ResponseTypeMenuButton.Header = ResourceManager.Instance.GetString("ResponseType");
            ResponseTypeMenuButton.StringValue = responseType;
        }

        #endregion

        #region Menu Activation / Deactivation

        /// <summary>
        /// OnMethod called when the menu item is the active menu.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();

            // Returning here leaves IsMenuActived false, so later trace-setup assignments won't
            // rebind until an activation passes this check.
            if (!MenuCtrl.ActiveMenuKeyName.Equals(VnaMenusPanel.VnaMeasurement.ToString()))
            {
                // VNA still hasn't active avoid bad binding
                return;
            }

            IsMenuActived = true;
            // HandleActiveTraceChanged checks only the setup, so this also requires the view
            // before binding.
            if (TimeDomainTraceSetup != null && TimeDomainView != null)
            {
                HandleActiveTraceChanged();
            }
        }

        /// <summary>
        /// OnMethod called when the menu item becomes inactive.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();

            // Cleared before unbinding so any setup assigned from now on is only stored, not
            // bound.
            IsMenuActived = false;
            // De-activation handled of every trace set-up by inactive the active trace
            if (TimeDomainTraceSetup != null)
            {
                UnBindingResponseType();
            }
        }

        #endregion

        #region Handle event transitions.

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == ButtonState.OnRelease)
            {
                if (sender == ResponseTypeMenuButton)
                {
                    // Changing the active menu key is what opens the response-type selection
                    // submenu.
                    MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.TDResponseTypeSelection.ToString();
                }
            }
        }

        #endregion

        #region Binding

        /// <summary>
        /// Binding context data
        /// </summary>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            if (_responseTypeBindingHandler == null)
            {
                _responseTypeBindingHandler = new TimeDomainResponseTypeBindingHandler(ResponseTypeMenuButton, ResponseTypeSelectionButton);
            }

            // The handler gets the current setup and view on every call, so rebinding after either
            // changes uses the new references.
            _responseTypeBindingHandler.TimeDomainTraceSetup = TimeDomainTraceSetup;
            _responseTypeBindingHandler.TimeDomainView = TimeDomainView;
            _responseTypeBindingHandler.BindingButton();
        }

        /// <summary>
        /// Context data unbinded.
        /// </summary>
        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();

            // Still null if no binding path has run yet; then there is nothing to unbind.
            if (_responseTypeBindingHandler != null)
            {
                _responseTypeBindingHandler.UnBindingButton();
            }
        }

        private void UnBindingResponseType()
        {
            if (_responseTypeBindingHandler != null)
            {
                // The activation path uses OnDeactivation/OnActivation, while BindingButtons and
                // UnbindingButtons use BindingButton/UnBindingButton.
                _responseTypeBindingHandler.OnDeactivation();
            }
        }

        private void BindingResponseType()
        {
            if (_responseTypeBindingHandler == null)
            {
                _responseTypeBindingHandler = new TimeDomainResponseTypeBindingHandler(ResponseTypeMenuButton, ResponseTypeSelectionButton);
            }
            else
            {
                _responseTypeBindingHandler.OnDeactivation();
            }

            _responseTypeBindingHandler.TimeDomainTraceSetup = TimeDomainTraceSetup;
            _responseTypeBindingHandler.TimeDomainView = TimeDomainView;
            _responseTypeBindingHandler.OnActivation();
        }

        /// <summary>
        /// Binding data Handle when active trace has changed
        /// </summary>
        private void HandleActiveTraceChanged()
        {
            // With no setup, the existing binding is left as it is.
            if (TimeDomainTraceSetup == null)
                return;

            // The old binding is released before the handler is pointed at the new setup and view.
            UnBindingResponseType();
            BindingResponseType();
        }

        #endregion
    }
}
