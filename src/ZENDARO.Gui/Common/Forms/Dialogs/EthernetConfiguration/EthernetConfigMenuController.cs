/*
 * Builds the Ethernet configuration menu panel for an EthernetConfigWindow and passes the user's
 * address-type choice back to that window. CreateMenus puts the settings menu and the
 * non-collapsible update menu into one hidden, fill-docked CollapsiblePanel and registers it in
 * menuCollection. BindButtons and UnBindButtons attach and detach the address-type handler.
 * NetworkConnectivity can only be assigned after CreateMenus has created the settings menu.
 */
using ZENDARO.Gui.Common.Menus;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ZENDARO.Common.Events;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Forms.Dialogs.EthernetConfiguration
{
    /// <summary>
    /// Base menu for <see cref="EthernetConfigMenu"/> menu controller
    /// </summary>
    public class EthernetConfigMenuController : BaseMenuController
    {
        // container for the menu items in this controller
        private CollapsiblePanel _menu;

        // menu 
        private EthernetConfigMenu _ethernetConfigMenu;
        private EthernetConfigUpdateMenu _ethernetUpdateMenu;

        /// <summary>
        /// Constructor
        /// </summary>
        public EthernetConfigMenuController(EthernetConfigWindow ctrl)
        {
            AppCtrl = ctrl;
            // Same string that CreateMenus passes to the CollapsiblePanel constructor.
            ActiveMenuKeyName = "EthernetConfigMenu";
        }

        /// <summary>
        /// The <see cref="EthernetConfigWindow"/>
        /// </summary>
        public EthernetConfigWindow AppCtrl { get; private set; }

        public INetworkConnectivity NetworkConnectivity 
        { 
            // Write-only pass-through to the settings menu; assigning it before CreateMenus has
            // run dereferences a null _ethernetConfigMenu.
            set { _ethernetConfigMenu.NetworkConnectivity = value; } 
        }

        protected override void CreateMenus()
        {
            // create a container for all the menus collapsible items
            _menu = new CollapsiblePanel("EthernetConfigMenu");

            // create the submenus for the controller
            _ethernetConfigMenu = new EthernetConfigMenu { MenuCtrl = this };
            _ethernetUpdateMenu = new EthernetConfigUpdateMenu {MenuCtrl = this, NonCollapsibleMenu = true};
            _menu.AddCollapsibleMenu(_ethernetConfigMenu);
            _menu.AddCollapsibleMenu(_ethernetUpdateMenu);
            // The panel starts hidden and is stored in menuCollection under its KeyName.
            _menu.Visible = false;
            menuCollection.Add(_menu.KeyName, _menu);
            Controls.Add(_menu);
            _menu.Dock = DockStyle.Fill;
        }


        internal override void BindButtons()
        {
            base.BindButtons();
            // Each change of the selected IPAddressType is copied straight into
            // AppCtrl.EthernetType; UnBindButtons removes this same handler, so bind and unbind
            // calls must be paired.
            _ethernetConfigMenu.EthernetTypeValueChangedEvent += EthernetConfigMenuEthernetTypeValueChangedEvent;
        }

        private void EthernetConfigMenuEthernetTypeValueChangedEvent(object sender, OneParamEventArg<IPAddressType> e)
        {
            AppCtrl.EthernetType = e.Arg1;
        }

        internal override void UnBindButtons()
        {
            base.UnBindButtons();

            _ethernetConfigMenu.EthernetTypeValueChangedEvent -= EthernetConfigMenuEthernetTypeValueChangedEvent;
        }
    }
}
