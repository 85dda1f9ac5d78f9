namespace ZENDARO.VnaGui.View
{
    #region Using Directives


    #endregion

    /// <summary>
    /// Network connectivity information
    /// </summary>
    public interface INetworkConnectivity
    {
        /// <summary>
        /// Updates the network status.
        /// </summary>
        void UpdateNetworkInterface();

        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        string CurrentIPAddress { get; set; }

        /// <summary>
        /// Gets or sets the subnet mask.
        /// </summary>
        string CurrentSubnetMask { get; set; }

        /// <summary>
        /// Gets or sets the gateway.
        /// </summary>
        string CurrentGateway { get; set; }

        /// <summary>
        /// Gets or sets the static IP address.
        /// </summary>
        string StaticIPAddress { get; set; }

        /// <summary>
        /// Gets or sets the static subnet mask.
        /// </summary>
        string StaticSubnetMask { get; set; }

        /// <summary>
        /// Gets or sets the static gateway.
        /// </summary>
        string StaticGateway { get; set; }

        /// <summary>
        /// Applies the network setting (static or dhcp).
        /// </summary>
        void ApplyNetworkSetting();

        /// <summary>
        /// Gets or sets the type of the IP address.
        /// </summary>
        /// <value>
        /// The type of the IP address.
        /// </value>
        GuiEnum.IPAddressType IPAddressType { get; set; }

        /// <summary>
        /// Gets or sets the mac address.
        /// </summary>
        string MacAddress { get; set; }

        /// <summary>
        /// Gets the mac address stored in the Registry.
        /// </summary>
        string RegistryMacAddress { get; }

        /// <summary>
        /// Gets a value indicating whether [mac discrepency].
        /// </summary>
        bool MacDiscrepency { get; }
    }
}
