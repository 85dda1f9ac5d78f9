/*
 * Collapsible menu with a two-state toggle that chooses how the Ethernet address is obtained.
 * Changes to the toggle value are turned into IPAddressType, with 1 giving Dynamic and any other
 * value Static, and are raised again as EthernetTypeValueChangedEvent. When the buttons are bound,
 * the toggle is set from NetworkConnectivity's current address type, so NetworkConnectivity must
 * be assigned before BindingButtons runs. Header and option labels are reloaded from the resource
 * manager on each language update.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.Common.Forms.Dialogs.EthernetConfiguration
{
    public class EthernetConfigMenu: CollapsibleMenu
    {    
        public ToggleButton EthernetTypeButton { get; private set; }

        public INetworkConnectivity NetworkConnectivity { get; set; }

        private ToggleButtonBindingHandler<int, IPAddressType> _typeBindingHandler;
        public event EventHandler<OneParamEventArg<IPAddressType>> EthernetTypeValueChangedEvent;    

        private void OnEthernetTypeValueChangedEvent(OneParamEventArg<IPAddressType> e)
        {
            // With no subscribers the event is simply not raised.
            if (EthernetTypeValueChangedEvent != null)
                EthernetTypeValueChangedEvent(this, e);
        }
        protected override void InitializeMenus()
        {
            base.InitializeMenus();
            KeyName = "EthernetConfigMenu";
            EthernetTypeButton = new ToggleButton
             {
                 ImageResx = Enumerations.ToggleButtonImageResx,
                 MenuKeyName = "EthernetCofigType",
                 ShortcutAllowed = false,
             };

            //Add Control
            AddControl(EthernetTypeButton);
            // The handler is attached after the button is added, so the initial setup raises
            // nothing.
            EthernetTypeButton.ValueChangedEvent += EthernetTypeButtonValueChangedEvent;
        }

        void EthernetTypeButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            var addressType = IPAddressType.Static;
            // Example: Arg1 = 1 gives Dynamic; Arg1 = 0, or any other value, gives Static.
            if (e.Arg1 == 1)
                addressType = IPAddressType.Dynamic;
            OnEthernetTypeValueChangedEvent(new OneParamEventArg<IPAddressType>( addressType));
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Ethernet");
            // The button's header resource key is its MenuKeyName.
            EthernetTypeButton.Header = ResourceManager.Instance.GetString(EthernetTypeButton.MenuKeyName);
            EthernetTypeButton.Name1 = ResourceManager.Instance.GetString("Ethernet_DHCP");
            EthernetTypeButton.Name2 = ResourceManager.Instance.GetString("Ethernet_Static");
        }

        private void BindingEthernetType()
        {
            // Uses the same mapping as the value handler in reverse: Dynamic becomes 1 and every
            // other type becomes 0. A null NetworkConnectivity throws here.
            if (NetworkConnectivity.IPAddressType == IPAddressType.Dynamic)
                EthernetTypeButton.IValue = 1;
            else
                EthernetTypeButton.IValue = 0;
        }

        private void UnBindingEthernetType()
        {
            if (_typeBindingHandler != null)
            {
                _typeBindingHandler.Dispose();
                _typeBindingHandler = null;
            }
        }

        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            // Base bindings run first, then the toggle is synced to the current address type.
            BindingEthernetType();
        }

        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();
        }
    }
}
