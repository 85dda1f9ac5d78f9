/*
 * Connects a network-settings view to an Ethernet access object in both directions. Edits to the
 * three static fields are copied straight into the access object's current address, mask and
 * gateway. The constructor first fills the view from the access object, and only then subscribes
 * to the view's refresh and apply commands. An apply call chooses DHCP or the static address from
 * the view's address type, and Dispose removes both command subscriptions.
 */
namespace ZENDARO.VnaGui.Presenter
{
    using System;
    using ZENDARO.VnaApp;
    using ZENDARO.VnaGui.View;
    using ZENDARO.Core.Presenter;
    using ZENDARO.Core.View.LinqExressionExtension;
    using ZENDARO.Core.Interfaces.SysServices.NetworkConectivity;

    public class NetworkConnectivity : PropertyContainer<INetworkConnectivity, IEthernetAccess>
    {
        public NetworkConnectivity(INetworkConnectivity view, IEthernetAccess app)
            : base(view, app)
        {
            #region Register ApplicationUI

            // Each registration links a view property name to a callback that copies that one
            // static value into the matching current value on the access object.
            Register(
                view.GetPropertyName(i => i.StaticIPAddress),
                (v, a) =>
                {
                    a.CurrentIPAddress = v.StaticIPAddress;
                });
            Register(
                view.GetPropertyName(i => i.StaticSubnetMask),
                (v, a) =>
                {
                 a.CurrentSubnetMask = v.StaticSubnetMask;
                });

            Register(
                view.GetPropertyName(i => i.StaticGateway),
                (v, a) =>
                {
                    a.CurrentGateway = v.StaticGateway;
                });

            #endregion

            // initialize App settings and view content
            SystemControlUpdateNetworkInterfaceEvent(this, new EventArgs());

            // register viewCommand
            ((IPresenterNetworkConnectivity)view).UpdateNetworkInterfaceEvent +=SystemControlUpdateNetworkInterfaceEvent;
            ((IPresenterNetworkConnectivity)view).ApplyNetworkSettingEvent += NetworkConnectivityApplyNetworkSettingEvent;
        }

        /// <summary>
        /// Re-applies the static address only when the view is set to Static; in Dynamic mode
        /// nothing is sent.
        /// </summary>
        public override void InitApp()
        {
            if (View.IPAddressType == GuiEnum.IPAddressType.Static)
            {
                App.ApplyStaticIPaddress();
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            ((IPresenterNetworkConnectivity)View).UpdateNetworkInterfaceEvent -= SystemControlUpdateNetworkInterfaceEvent;
            ((IPresenterNetworkConnectivity)View).ApplyNetworkSettingEvent -= NetworkConnectivityApplyNetworkSettingEvent;
        }

        #region SystemControl UI

        // Event handler

        private void NetworkConnectivityApplyNetworkSettingEvent(object sender, EventArgs e)
        {
            // Only Dynamic turns on DHCP; any other address type applies the static settings.
            if (View.IPAddressType == GuiEnum.IPAddressType.Dynamic)
            {
                App.EnableDHCP();
            }
            else
            {
                App.ApplyStaticIPaddress();
            }
        }

        private void SystemControlUpdateNetworkInterfaceEvent(object sender, EventArgs e)
        {
            //update SystemControl information

            App.UpdateNetworkInterface();
            View.CurrentIPAddress = App.CurrentIPAddress;
            View.CurrentSubnetMask = App.CurrentSubnetMask;
            View.CurrentGateway = App.CurrentGateway;

            // DHCP on maps to Dynamic and DHCP off to Static, so the view's selector follows the
            // interface's actual state.
            View.IPAddressType = (App.DHCPEnabled ? GuiEnum.IPAddressType.Dynamic : GuiEnum.IPAddressType.Static);
            View.StaticIPAddress = App.GetStatisIPAddress();
            View.StaticSubnetMask = App.GetStatisSubnetMask();
            View.StaticGateway = App.GetStaticDefaultGateway();
        }

        #endregion
    }
}
