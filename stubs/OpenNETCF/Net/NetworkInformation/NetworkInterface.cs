// Stand-in for OpenNETCF.Net.NetworkInformation (Smart Device Framework): the network adapters
// (loopback left out) as System.Net.NetworkInformation reports them. The adapters belong to the
// host, so what the program sets (addresses, gateway, DHCP) is kept in the object for it to read
// back but not applied, and Rebind, DhcpRelease and DhcpRenew do nothing; Refresh reads the
// adapter again. As on Windows CE, each adapter has its TCP/IP settings key in the registry,
// HKLM\Comm\<name>\Parms\TcpIp, whose EnableDHCP value (where set) is its DHCP state.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Sys = System.Net.NetworkInformation;

namespace OpenNETCF.Net.NetworkInformation
{
    public enum InterfaceOperationalStatus
    {
        NonOperational,
        Unreachable,
        Disconnected,
        Connecting,
        Connected,
        Operational
    }

    public interface INetworkInterface
    {
        string Name { get; }
        InterfaceOperationalStatus InterfaceOperationalStatus { get; }
        IPAddress CurrentIpAddress { get; set; }
        IPAddress CurrentSubnetMask { get; set; }
        IPInterfaceProperties GetIPProperties();
        PhysicalAddress GetPhysicalAddress();
        void Rebind();
        void Refresh();
        void DhcpRelease();
        void DhcpRenew();
    }

    public class NetworkInterface : INetworkInterface
    {
        private readonly Sys.NetworkInterface _adapter;
        private IPInterfaceProperties _properties;

        private NetworkInterface(Sys.NetworkInterface adapter)
        {
            _adapter = adapter;
            Refresh();
        }

        public string Name
        {
            get { return _adapter.Name; }
        }

        public InterfaceOperationalStatus InterfaceOperationalStatus
        {
            get
            {
                switch (_adapter.OperationalStatus)
                {
                    case Sys.OperationalStatus.Up: return InterfaceOperationalStatus.Operational;
                    case Sys.OperationalStatus.Dormant: return InterfaceOperationalStatus.Connecting;
                    case Sys.OperationalStatus.Down: return InterfaceOperationalStatus.Disconnected;
                    default: return InterfaceOperationalStatus.NonOperational;
                }
            }
        }

        public IPAddress CurrentIpAddress { get; set; }

        public IPAddress CurrentSubnetMask { get; set; }

        public static INetworkInterface[] GetAllNetworkInterfaces()
        {
            return Sys.NetworkInterface.GetAllNetworkInterfaces()
                .Where(a => a.NetworkInterfaceType != Sys.NetworkInterfaceType.Loopback)
                .Select(a => (INetworkInterface)new NetworkInterface(a))
                .ToArray();
        }

        public IPInterfaceProperties GetIPProperties()
        {
            return _properties;
        }

        public PhysicalAddress GetPhysicalAddress()
        {
            return new PhysicalAddress(_adapter.GetPhysicalAddress().GetAddressBytes());
        }

        public void Rebind()
        {
        }

        public void Refresh()
        {
            var properties = _adapter.GetIPProperties();
            var address = properties.UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            CurrentIpAddress = address == null ? IPAddress.Any : address.Address;
            CurrentSubnetMask = address == null ? IPAddress.Any : address.IPv4Mask;
            using (var tcpip = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Comm\" + Name + @"\Parms\TcpIp"))
            {
                _properties = new IPInterfaceProperties(properties, tcpip.GetValue("EnableDHCP") as int?);
            }
        }

        public void DhcpRelease()
        {
        }

        public void DhcpRenew()
        {
        }
    }

    /// <summary>
    /// The adapter's hardware address; its text is the bytes in hex joined by colons
    /// ("0A:1B:2C:3D:4E:5F"), the form the MAC address is shown, set and kept in the registry in.
    /// </summary>
    public class PhysicalAddress
    {
        private readonly byte[] _address;

        public PhysicalAddress(byte[] address)
        {
            _address = address;
        }

        public byte[] GetAddressBytes()
        {
            return (byte[])_address.Clone();
        }

        public override string ToString()
        {
            return string.Join(":", _address.Select(b => b.ToString("X2")).ToArray());
        }
    }

    public class IPInterfaceProperties
    {
        private readonly IPv4InterfaceProperties _ipv4;

        internal IPInterfaceProperties(Sys.IPInterfaceProperties properties, int? enableDhcp)
        {
            GatewayAddresses = new GatewayIPAddressInformationCollection();
            foreach (var gateway in properties.GatewayAddresses)
                GatewayAddresses.Add(gateway.Address);
            var ipv4 = properties.GetIPv4Properties();
            _ipv4 = new IPv4InterfaceProperties { IsDhcpEnabled = enableDhcp.HasValue ? enableDhcp != 0 : ipv4 != null && ipv4.IsDhcpEnabled };
        }

        public GatewayIPAddressInformationCollection GatewayAddresses { get; private set; }

        public IPv4InterfaceProperties GetIPv4Properties()
        {
            return _ipv4;
        }
    }

    public class IPv4InterfaceProperties
    {
        public bool IsDhcpEnabled { get; set; }
    }

    public class GatewayIPAddressInformation
    {
        public IPAddress Address { get; set; }
    }

    public class GatewayIPAddressInformationCollection : List<GatewayIPAddressInformation>
    {
        public void Add(IPAddress address)
        {
            Add(new GatewayIPAddressInformation { Address = address });
        }
    }
}
