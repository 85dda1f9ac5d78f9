using System;

using System.Net;
using System.Threading;
using Microsoft.Win32;
using OpenNETCF.Net.NetworkInformation;
#region MessageCenter
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core;
#endregion MessageCenter
using ZENDARO.Core.Interfaces.SysServices.NetworkConectivity;

namespace ZENDARO.SysServices.NetworkConnectivity
{
    public class EthernetAccess : IEthernetAccess
    {
        private string ipAddr = string.Empty;
        private string gateWayAddress = string.Empty;
        private string subnetMask = string.Empty;
        /// <summary>
        /// Stays null until UpdateNetworkInterface or the NIC setter assigns it.
        /// </summary>
        private INetworkInterface _nic = null;


        /// <summary>
        /// Pending static values, pushed to the adapter by WriteStaticIPConfig and reset to zeros
        /// by InitNetworkObject.
        /// </summary>
        private IPAddress _currentSubnetMask; 
        private IPAddress  _currentGateway;             

        internal EthernetAccess()
        {
            InitNetworkObject();
        }

        /// <summary>
        /// Write-only; assigning it chooses which adapter all other members act on.
        /// </summary>
        public INetworkInterface NIC
        {
            set { _nic = value; }
        }

        public string NetworkName
        {
            get
            {
                return (_nic != null) ? _nic.Name : string.Empty;
            }
        }

        public void UpdateNetworkInterface()
        {
            try
            {
                INetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

                // The first adapter is a fallback that the loop replaces with the first Connected
                // or Operational one. For adapters [A disconnected, B connected] the result is B;
                // if both are disconnected it is A. An empty array leaves the previous adapter in
                // place.
                if (nics.Length > 0)
                {
                    NIC = nics[0];
                }

                foreach (INetworkInterface item in nics)
                {
                    if (item.InterfaceOperationalStatus == InterfaceOperationalStatus.Connected
                        || item.InterfaceOperationalStatus == InterfaceOperationalStatus.Operational)
                    {
                        NIC = item;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageCenter.Instance.LogDebugMessage(this, ex);
            }
        }

        public SSEnum.InterfaceOperationalStatus OperationalStatus
        {
            get
            {
                if (_nic != null)
                {
                    // Maps library states onto SSEnum. Operational, which UpdateNetworkInterface
                    // counts as usable, has no case here and reports Unknown.
                    switch (_nic.InterfaceOperationalStatus)
                    {
                        case InterfaceOperationalStatus.Connected:
                            return SSEnum.InterfaceOperationalStatus.Connected;
                        case InterfaceOperationalStatus.Connecting:
                            return SSEnum.InterfaceOperationalStatus.Connecting;
                        case InterfaceOperationalStatus.Disconnected:
                            return SSEnum.InterfaceOperationalStatus.Disconnected;
                        case InterfaceOperationalStatus.NonOperational:
                            return SSEnum.InterfaceOperationalStatus.NonOperational;
                        case InterfaceOperationalStatus.Unreachable:
                            return SSEnum.InterfaceOperationalStatus.Unreachable;
                        default:
                            return SSEnum.InterfaceOperationalStatus.Unknown;
                    }
                }
                else
                {
                    return SSEnum.InterfaceOperationalStatus.Unknown;
                }
            }
        }

        /// <summary>
        /// Pending static IP address, set by the CurrentIPAddress setter and written to the adapter
        /// by WriteStaticIPConfig.
        /// </summary>
        public IPAddress _currentIPAddress { get; set; }

        public string CurrentIPAddress
        {
            get
            {
                try
                {
                    return _nic.CurrentIpAddress.ToString();
                }
                catch (Exception)
                {                    
                    return "0.0.0.0";
                }
            }
            set
            {
                try
                {
                    if (_nic == null )
                        return;
                    // Parsing comes before the registry write, so a malformed string changes
                    // neither the pending field nor the registry; it is only logged. The live
                    // adapter is untouched until ApplyStaticIPaddress.
                    _currentIPAddress = System.Net.IPAddress.Parse(value);
                    RegistryExtension.SetNetworkRegistry(Registry.LocalMachine, "IpAddress", _nic.Name, new string[] { value });
                }
                catch (Exception exception)
                {
                    MessageCenter.Instance.LogDebugMessage(this, exception);
                }
            }
        }

        public string CurrentSubnetMask
        {
            get
            {
                try
                {
                    return _nic.CurrentSubnetMask.ToString();
                }
                catch (Exception)
                {                   
                    return "0.0.0.0";
                }
            }
            set
            {
                try
                {
                    if (_nic == null)
                        return;
                    // Same as the IP setter: parse, then registry; the live mask changes only on
                    // apply.
                    _currentSubnetMask = System.Net.IPAddress.Parse(value);
                    RegistryExtension.SetNetworkRegistry(Registry.LocalMachine, "SubnetMask", _nic.Name, new string[] { value });
                }
                catch (Exception exception)
                {
                    MessageCenter.Instance.LogDebugMessage(this, exception);
                }
            }
        }

        public string CurrentGateway
        {
            get
            {
                try
                {
                    string gatewayAddress = _nic.GetIPProperties().GatewayAddresses.Count >= 1 ?
                        _nic.GetIPProperties().GatewayAddresses[0].Address.ToString() : "0.0.0.0";

                    return gatewayAddress;
                }
                catch (Exception)
                {
                    return "0.0.0.0";
                }
            }
            set
            {
                try
                {
                    if (_nic == null)
                        return;
                    // Same parse-then-registry order; the live gateway changes only on apply.
                    _currentGateway = System.Net.IPAddress.Parse(value);
                    RegistryExtension.SetNetworkRegistry(Registry.LocalMachine, "DefaultGateway", _nic.Name, new string[] { value });
                }
                catch (Exception exception)
                {
                    MessageCenter.Instance.LogDebugMessage(this, exception);
                }
            }
        }

        public bool DHCPEnabled
        {
            get
            {
                try
                {
                    // A registry value of "0", which also covers a missing key, reports false
                    // without asking the adapter; otherwise the adapter's own flag decides.
                    if (GetRegistryEnableDhcpKeyValue() == "0")
                    {
                        return false;
                    }
                    return _nic.GetIPProperties().GetIPv4Properties().IsDhcpEnabled;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            set
            {
                try
                {
                    try
                    {
                        // Catching the adapter failure here lets the finally block still record
                        // the choice in the registry.
                        _nic.GetIPProperties().GetIPv4Properties().IsDhcpEnabled = value;
                    }
                    catch (Exception exception)
                    {
                        MessageCenter.Instance.LogDebugMessage(this, exception);
                    }
                }
                finally
                {
                    // The registry gets 1 or 0 whether or not the adapter accepted the change.
                    RegistryExtension.SetNetworkRegistry(Registry.LocalMachine, "EnableDHCP", _nic.Name, value ? 1 : 0);
                    DebugOutput.WriteLine("--DHCP enable--" + value);
                }
            }
        }

        private void InitNetworkObject()
        {
            // All three pending values start as the all-zero address.
            _currentIPAddress = IPAddress.Parse("000.000.000.000");
            _currentSubnetMask = IPAddress.Parse("000.000.000.000");
            _currentGateway = IPAddress.Parse("000.000.000.000");
        }

        public string GetStatisIPAddress()
        {
            // if no NIC available then return defaults
            if (_nic == null)
            {
                return "0.0.0.0";
            }

            string tempIPAddr;

            if (!Registry.LocalMachine.GetNetworkRegistry("IpAddress", _nic.Name, out tempIPAddr))
            {
                // return a default of 0.0.0.0
                return "0.0.0.0";
            }

            return tempIPAddr;
        }

        public string GetStatisSubnetMask()
        {
            // if no NIC available then return defaults
            if (_nic == null)
            {
                return "0.0.0.0";
            }

            string tempSubnetMask;

            if (!Registry.LocalMachine.GetNetworkRegistry("SubnetMask", _nic.Name, out tempSubnetMask))
            {
                // return a default of 0.0.0.0
                return "0.0.0.0";
            }

            return tempSubnetMask;
        }

        public string GetStaticDefaultGateway()
        {
            // if no NIC available then return defaults
            if (_nic == null)
            {
                return "0.0.0.0";
            }

            string gateWayAddress;

            if (!Registry.LocalMachine.GetNetworkRegistry("DefaultGateway", _nic.Name, out gateWayAddress))
            {
                // return a default of 0.0.0.0
                return "0.0.0.0";
            }

            return gateWayAddress;
        }

        private string GetRegistryEnableDhcpKeyValue()
        {
            string enableDhcpValue;
            // A missing key is treated as "0", which makes DHCPEnabled report false.
            if (!Registry.LocalMachine.GetNetworkRegistry("EnableDHCP", _nic.Name, out enableDhcpValue))
            {
                return "0";
            };
            return enableDhcpValue;
        }

        public void ApplyStaticIPaddress()
        {
            if (_nic == null)
                return;

            // DHCP is turned off in the adapter and the registry before the static values are
            // written; the rebind then makes the adapter use them.
            DHCPEnabled = false;

            try
            {

                WriteStaticIPConfig();

                _nic.Rebind();

            }
            catch (Exception exception)
            {
                MessageCenter.Instance.LogDebugMessage(this, exception);
            }
        }

        private void WriteStaticIPConfig()
        {
            try
            { 
            if (_nic == null)
                return;

            _nic.CurrentIpAddress = _currentIPAddress;
            DebugOutput.WriteLine("--Write IP Address--" + _currentIPAddress);

            _nic.CurrentSubnetMask = _currentSubnetMask;
            DebugOutput.WriteLine("--Write Subnet Mask--" + _currentSubnetMask);

            // Replaces the first gateway or, if there is none, adds the pending one.
            if (_nic.GetIPProperties().GatewayAddresses.Count >= 1)
                _nic.GetIPProperties().GatewayAddresses[0].Address = _currentGateway;
            else
                _nic.GetIPProperties().GatewayAddresses.Add(_currentGateway);            

            DebugOutput.WriteLine("--Write Gateway--" + _currentGateway);
            }
            catch (Exception exception)
            {
                MessageCenter.Instance.LogDebugMessage(this, exception);
            }
            finally
            {
                // Runs after success, an error or the early return, so registry changes are
                // flushed to storage.
                Registry.LocalMachine.Flush();
            }
        }


        public void EnableDHCP()
        {
            try
            {
                if (_nic == null)
                    return;

                // Also writes 1 to the EnableDHCP registry value through the setter.
                DHCPEnabled = true;

                //Force IP stack (zero conf) to attempt to acquire IP using DHCP.
                _nic.Rebind();
            }
            catch (Exception exception)
            {
                MessageCenter.Instance.LogDebugMessage(this, exception);
            }
        }

        /// <summary>
        /// Asynchronously (non-blocking) renews the current DHCP assigned IP
        /// address.
        /// </summary>
        /// <remarks>This command is only valid of DHCP is enabled on the 
        /// interface.</remarks>
        public void RenewDHCPAddress()
        {
            // Returns at once; a pool thread releases and renews the lease, waits 5 seconds, then
            // refreshes so the adapter's cached properties show the new lease. Any exception
            // there, including one from a null adapter, is discarded.
            ThreadPool.QueueUserWorkItem(delegate
             {
                try
                {
                           
                   _nic.DhcpRelease();
                   _nic.Refresh();
                   _nic.DhcpRenew();
                   Thread.Sleep(5000);
                   _nic.Refresh();
                }
                catch (Exception)
                {
                }
            });
        }

        public void ResetIPConfig()
        {
            try
            {
                // Pending values are zeroed, the adapter is chosen again, the zero values are
                // pushed to it, and then DHCP is enabled and the adapter rebound so it gets its
                // address from DHCP.
                InitNetworkObject();
                UpdateNetworkInterface();
                WriteStaticIPConfig();
                EnableDHCP();
            }
            catch (Exception exception)
            {
                MessageCenter.Instance.LogDebugMessage(this, exception);
            }
        }

        public void CreateRegistryFile()
        {
            // With no adapter, an empty name is passed.
            RegistryExtension.CreateRegistryFile((_nic == null) ? string.Empty : _nic.Name);
        }
    }
}
