/*
 * Holds the network settings a view shows and edits, and reads or changes the device MAC address.
 * The IP properties only store values; UpdateNetworkInterface and ApplyNetworkSetting raise
 * events, so any refresh or apply is done by the subscribers, with this object as sender. Reading
 * MacAddress takes the address from the first network interface, compares it with the one stored
 * in the registry and records whether they differ. Setting MacAddress parses the colon-separated
 * hex string, writes it and a change flag to the registry, and then sends the first adapter's name
 * to a driver through DeviceIoControl.
 */
using System;
using System.Text;

using Microsoft.Win32;

using ZENDARO.Common.Extensions;
using OpenNETCF.Net;

using ZENDARO.Core.CrossCutting;
using ZENDARO.Common;

namespace ZENDARO.VnaGui.View
{
    [NotifyPropertyChanged]
    internal class NetworkConnectivity : IPresenterNetworkConnectivity
    {
        #region IPresenterNetworkConnectivity Members

        public string CurrentIPAddress
        {
            set
            {
                _currentIPAddress = value;
            }
            get
            {
                return _currentIPAddress;
            }
        }

        public string CurrentSubnetMask
        {
            set
            {
                _currentSubnetMask = value;
            }
            get
            {
                return _currentSubnetMask;
            }
        }

        public string CurrentGateway
        {
            set
            {
                _currentGateway = value;
            }
            get
            {
                return _currentGateway;
            }
        }

        [LogUserSetProperty(AspectPriority = 3)]
        public string StaticIPAddress
        {
            set
            {
                _staticIPAddress = value;
            }
            get
            {
                return _staticIPAddress;
            }

        }

        [LogUserSetProperty(AspectPriority = 3)]
        public string StaticSubnetMask
        {
            set
            {
                _staticSubnetMask = value;
            }
            get
            {
                return _staticSubnetMask;
            }
        }

        [LogUserSetProperty(AspectPriority = 3)]
        public string StaticGateway
        {
            set
            {
                _staticGateway = value;
            }
            get
            {
                return _staticGateway;
            }
        }

        [LogUserSetProperty(AspectPriority = 3)]
        public GuiEnum.IPAddressType IPAddressType
        {
            set
            {
                _ipType = value;
            }
            get
            {
                return _ipType;
            }
        }

        /// <summary>
        /// Does no work itself; whatever refresh happens is done by the handlers of
        /// UpdateNetworkInterfaceEvent.
        /// </summary>
        public void UpdateNetworkInterface()
        {
            EventHandlerExtension.Fire(UpdateNetworkInterfaceEvent, this);
        }
        public void ApplyNetworkSetting()
        {
            EventHandlerExtension.Fire(ApplyNetworkSettingEvent, this);
        }
        public event EventHandler UpdateNetworkInterfaceEvent;
        public event EventHandler ApplyNetworkSettingEvent;

        /// <summary>
        /// The setter stores the value first because SetMacAddress reads the field rather than
        /// taking an argument. If the string does not split into six parts, the field keeps the new
        /// text but nothing is written.
        /// </summary>
        public string MacAddress
        {
            set
            {
                _macAddress = value;
                SetMacAddress();
            }
            // Every read overwrites the field with the interface's live address. A value that was
            // set but has not yet taken effect is therefore replaced on the next read.
            get
            {
                GetMacAddress();
                return _macAddress;
            }
        }


        public string RegistryMacAddress
        {
            get
            {
                return GetRegistryAddress();
            }
        }

        /// <summary>
        /// Starts false and is recomputed only when MacAddress is read, so it reflects the last
        /// read rather than the current state.
        /// </summary>
        public bool MacDiscrepency
        {
            get { return _bMacDiscrepency; }
        }




        #endregion IPresenterNetworkConnectivity Members

        #region Private MAC methods
        /// <summary>
        /// Gets the mac addresses from both the network interface and the registry
        /// If the addresses are not the same a flag is set
        /// </summary>
        private void GetMacAddress()
        {
            try
            {
                _macAddress = GetPhysicalAddress();
                // This is an exact string comparison. The interface address text must match the
                // upper-case, colon-separated format built by GetRegistryAddress for the flag to
                // stay false.
                _bMacDiscrepency = (_macAddress != GetRegistryAddress());

            }
            catch (System.Exception)
            {
                // Any failure lands here, such as an empty interface list or a bad registry value.
                // The discrepancy flag then keeps its previous value.
                _macAddress = "00:00:00:00:00:00";
            }
        }
        /// <summary>
        /// Builds a string represented the mac address obtained from the registry
        /// </summary>
        /// <returns></returns>
        private string GetRegistryAddress()
        {
            object registryValue;

            byte[] macAddress;

            // If the value is missing, six zero bytes are used so that the formatting below always
            // has six entries. A found value is cast straight to a byte array and must hold at
            // least six bytes.
            if (Microsoft.Win32.Registry.LocalMachine.GetRegistry("MACAddress", out registryValue))
            {
                macAddress = (Byte[])registryValue;
            }
            else
            {
                macAddress = new byte[6];
            }

            // Each byte becomes two upper-case hex digits, for example bytes 0x00, 0x1A, 0x2B,
            // 0x3C, 0x4D and 0x5E give "00:1A:2B:3C:4D:5E".
            return macAddress[0].ToString("X2") + ":" +
            macAddress[1].ToString("X2") + ":" +
            macAddress[2].ToString("X2") + ":" +
            macAddress[3].ToString("X2") + ":" +
            macAddress[4].ToString("X2") + ":" +
            macAddress[5].ToString("X2");
        }

        /// <summary>
        /// Write registry value for MacAddress and call a native function to write the
        /// mac address to the network interface
        /// </summary>
        private void SetMacAddress()
        {
            string[] macHuman = _macAddress.Split(':');

            //make sure there are 6:
            if (macHuman.Length != 6)
            {
                return;
            }
            byte[] macValues = new byte[6];
            //convert each value to byte
            for (int i = 0; i < 6; i++)
            {
                // Parses each part as base-16, so "1A" gives 26. Text that is not hex, or a value
                // above FF, throws here before the registry is touched.
                macValues[i] = Convert.ToByte(macHuman[i], 16);
            }


            // write new registry settings for MAC

            RegistryKey driversKey = Registry.LocalMachine.CreateSubKey("Drivers\\EthernetMAC");

            driversKey.SetValue("MACAddress", macValues, RegistryValueKind.Binary);

            // The address bytes are written first, then this flag is set to 1 in the same key, and
            // the key is flushed before it is closed.
            driversKey.SetValue("ChangeMACAddress", 1, RegistryValueKind.DWord);

            driversKey.Flush();
            driversKey.Close();

            // control codes used for the driver ioctl
            uint ioctl = 0x00170056;
            uint generic_read = 0x80000000;
            uint generic_write = 0x40000000;
            uint open_existing = 3;


            IntPtr hndl;

            int nextEntry = 0;

            // get handle for the driver
            hndl = PInvoke.cPInvoke.CreateFile("NDS0:", generic_read | generic_write, 0, IntPtr.Zero,
                                          open_existing, 0, IntPtr.Zero);

            byte[] pInfo;
            int size = 0;
            int result;

            // call with 0 buffer to get size
            result = PInvoke.cPInvoke.GetInterfaceInfo(null, ref size);
            // The first call passes no buffer so that size receives the required byte count; the
            // second call fills a buffer of that size.
            pInfo = new byte[size];
            // call for real
            result = PInvoke.cPInvoke.GetInterfaceInfo(pInfo, ref size);
            if (result != 0)
            {
                throw new Exception("GetInterfaceInfo returned an error.");
            }
            // convert data to structure
            PInvoke.cPInvoke.IP_INTERFACE_INFO info = PInvoke.cPInvoke.IP_INTERFACE_INFO.FromByteArray(pInfo);

            // convert interface name to unicode
            byte[] bytes = Encoding.Unicode.GetBytes(info.Adapter[nextEntry].Name);

            int returned;
            try
            {
                // perform actual info
                PInvoke.cPInvoke.DeviceIoControl(hndl, ioctl, bytes, bytes.Length, IntPtr.Zero, 0,
                               out returned, IntPtr.Zero);
            }
            catch (System.Exception err)
            {
                throw err;
            }
            finally
            {
                // Runs whether the control call succeeds or throws, so the driver handle opened
                // above is released after the call.
                if (hndl != IntPtr.Zero)
                {
                    PInvoke.cPInvoke.CloseHandle(hndl);
                }
            }

        }
        /// <summary>
        /// returns a MAC address from the network interface
        /// </summary>
        /// <returns></returns>
        private string GetPhysicalAddress()
        {
            // Uses the first interface in the list; an empty list throws, which GetMacAddress
            // catches.
            return OpenNETCF.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()[0].GetPhysicalAddress().ToString();
        }

        private string _macAddress = "00:00:00:00:00:00";
        #endregion Private MAC methods
        #region Member properties
        public NetworkConnectivity()
        {
        }

        #endregion Member properties

        private GuiEnum.IPAddressType _ipType;
        private string _currentGateway;
        private string _currentSubnetMask;
        private string _currentIPAddress;
        private string _staticGateway;
        private string _staticIPAddress;
        private string _staticSubnetMask;

        private bool _bMacDiscrepency;

    }
}
