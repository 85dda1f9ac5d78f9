namespace ZENDARO.Core.Interfaces.SysServices.NetworkConectivity
{
    /// <summary>
    /// Controls the Ethernet settings.
    /// </summary>
    public interface IEthernetAccess
    {
        string NetworkName { get; }

        void UpdateNetworkInterface();

        /// <summary>
        /// Retriving and Setting IpAddress
        /// </summary>
        string CurrentIPAddress { get; set; }

        /// <summary>
        /// Retrieving and Setting Subnet Mask
        /// </summary>
        string CurrentSubnetMask { get; set; }

        /// <summary>
        /// Retrieving and Setting Gateway 
        /// </summary>
        string CurrentGateway { get; set; }

        /// <summary>
        /// Retrieving status of DHCP
        /// </summary>
        bool DHCPEnabled { get; }

        /// <summary>
        /// Set Static IP Address from registry values
        /// </summary>
        void ApplyStaticIPaddress();

        /// <summary>
        /// Enable Dynamic Host Configuration Protocol
        /// </summary>
        void EnableDHCP();

        /// <summary>
        /// Reset IP config to its defualt value
        /// </summary>
        void ResetIPConfig();

        /// <summary>
        /// Returns string to be used to retrieve static value from registry file
        /// </summary>
        string GetStatisIPAddress();

        /// <summary>
        /// Returns string to be used to retrieve Mask value from registry file
        /// </summary>
        string GetStatisSubnetMask();

        /// <summary>
        /// Returns string to be used to retrieve Gateway value from registry file
        /// </summary>
        string GetStaticDefaultGateway();

        /// <summary>
        /// Perform DHCP IP address renewal. 
        /// </summary>
        void RenewDHCPAddress();
      
        /// <summary>
        /// Create registry file & saves
        /// </summary>
        void CreateRegistryFile();
    }
}
