/*
 * Writes a USB serial number into the registry under the UFN_TMC function-driver key, then unloads
 * and reloads the Ufn_Tmc client of the device's USB function controller. SetUsbSerialNumber
 * drives the sequence through SwitchUfnDriver, polling IsUfnTmcDriverLoaded between steps until
 * each change is visible. Both helpers open their own handle to "UFN1:", send one DeviceIoControl
 * request and close the handle again, so no handle is held between calls. The class is reached
 * only through its lazily created singleton.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZENDARO.VnaHam.ManagedDspTypes;
using PInvoke;
using Microsoft.Win32;
using System.Threading;

namespace UsbFunctionDriver
{
    public partial class cUsbFunctionDriver
    {
        #region Public Declarations - Singleton Accessor
        /// <summary>
        /// Created on the first read of Instance; every later read returns the same object.
        /// </summary>
        private static cUsbFunctionDriver m_Instance = null;
        public static cUsbFunctionDriver Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new cUsbFunctionDriver();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Private so that Instance is the only way to get an object.
        /// </summary>
        private cUsbFunctionDriver()
        {
        }

        //Method to set UFN_TMC SerialNumber
        public bool SetUsbSerialNumber(string SerialNumberID)
        {
            // Ends up holding the result of the last switch, so a failure in earlier steps only
            // shortens their wait loops.
            bool rc = false;

            //Write Serial Number to registry
            cPInvoke.SetRegistry(LOCAL_MACHINE, @"Drivers\USB\FunctionDrivers\UFN_TMC", "SerialNumber", SerialNumberID);
            try
            {
                //If driver UFN_TMC is not loaded, switch to driver
                if (!IsUfnTmcDriverLoaded())
                {
                    // Loads the TMC client first if it is not current, so the unload below has
                    // something to remove; the loop polls every 100 ms and runs only if the switch
                    // call succeeded.
                    rc = this.SwitchUfnDriver(DspConst.UFNDriverEnum.UFN_DRIVER_TYPE_UFN_TMC);
                   while (rc && !IsUfnTmcDriverLoaded()) Thread.Sleep(100);
                   Thread.Sleep(300);
                }

                // An empty client name leaves no client loaded; the loop waits until Ufn_Tmc is no
                // longer reported.
                rc = this.SwitchUfnDriver(DspConst.UFNDriverEnum.UFN_DRIVER_TYPE_NONE);
                while (rc && IsUfnTmcDriverLoaded()) Thread.Sleep(100);
                Thread.Sleep(200);

                // Reloading the client after the serial number is in the registry.
                rc = this.SwitchUfnDriver(DspConst.UFNDriverEnum.UFN_DRIVER_TYPE_UFN_TMC);
                while (rc && !IsUfnTmcDriverLoaded()) Thread.Sleep(100);
                Thread.Sleep(300);

            }
            catch (Exception ex)
            {

            }
            return rc;
        }
        //Method to bring different UFn Driver Functions
        public bool SwitchUfnDriver(DspConst.UFNDriverEnum driver)
        {
            bool rc = false;
            string targetDriver = "";
            IntPtr hufn = IntPtr.Zero;

            try
            {
                if (GetUfnDriverHandle(ref hufn))
                {
                    //Toggle UFN Driver
                    switch (driver)
                    {
                        case DspConst.UFNDriverEnum.UFN_DRIVER_TYPE_SERIAL_EXPOSED:
                            {
                                targetDriver = "Serial_Class";
                                break;
                            }
                        case DspConst.UFNDriverEnum.UFN_DRIVER_TYPE_UFN_TMC:
                            {
                                targetDriver = "Ufn_Tmc";
                                break;
                            }
                        case DspConst.UFNDriverEnum.UFN_DRIVER_TYPE_USB_MODEM:
                            {
                                targetDriver = "USBSER_Class";
                                break;
                            }
                        case DspConst.UFNDriverEnum.UFN_DRIVER_TYPE_NONE:

                            {
                                //Set no USB activity
                                targetDriver = "";
                                break;
                            }
                        default:
                            // Unlisted enum values return false without sending any request.
                            return false;
                    }

                    // The driver receives a fixed 256-byte buffer; the UTF-16 name is copied to
                    // its start and the untouched zero bytes end the string, e.g. "Ufn_Tmc" takes
                    // 14 bytes followed by 242 zeros, while NONE sends all zeros.
                    byte[] btUserBufferToDriver = new byte[256];
                    byte[] btTargetDriver = System.Text.Encoding.Unicode.GetBytes(targetDriver);
                    btTargetDriver.CopyTo(btUserBufferToDriver, 0);
                    int btBytesReturned = 0;
                    int lInBufferSize;
                    lInBufferSize = btUserBufferToDriver.GetLength(0);
                    // Input only: the whole 256-byte buffer is passed and no output buffer is
                    // given.
                    if (!cPInvoke.DeviceIoControl(hufn, IOCTL_UFN_CHANGE_CURRENT_CLIENT, btUserBufferToDriver, lInBufferSize, null, 0, ref btBytesReturned, null))
                    {
                        Thread.Sleep(0);
                    }
                    else
                    {
                        rc = true;
                    }
                    // Closed whether or not the request succeeded.
                    CloseUfnDriverHandle(ref hufn);
                }
            }
            catch (Exception ex)
            {
                
             
            }
            return rc;

        }
        #endregion

        #region Private utilitity functions
        private bool IsUfnTmcDriverLoaded()
        {
            bool loaded = false;
            IntPtr hufn = IntPtr.Zero;
            if (GetUfnDriverHandle(ref hufn))
            {
                // Output buffer is sized from UFN_CLIENT_INFO, 256 plus 500 bytes.
                byte[] clientInfo = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(UFN_CLIENT_INFO))];
                int btBytesReturned = 0;
                if (cPInvoke.DeviceIoControl(hufn, IOCTL_UFN_GET_CURRENT_CLIENT, (byte[])null, 0, clientInfo, clientInfo.Length, ref btBytesReturned, null))
                {
                    // Only the first 256 bytes, the name field, are decoded as UTF-16, giving up
                    // to 128 characters.
                    string clientName = System.Text.Encoding.Unicode.GetString(clientInfo, 0, 256);
                    // The name is cut at its first NUL; when none is found, IndexOf gives -1,
                    // Math.Max turns that into 0, and the empty string does not match.
                    loaded = clientName.Substring(0, Math.Max(0, clientName.IndexOf('\0'))) == "Ufn_Tmc";
                }
                CloseUfnDriverHandle(ref hufn);
            }
            return loaded;
        }

        private bool GetUfnDriverHandle(ref IntPtr hUFN)
        {
            // Opens the existing "UFN1:" device with no sharing; a failed open is reset to
            // IntPtr.Zero so CloseUfnDriverHandle will skip it.
            hUFN = cPInvoke.CreateFile("UFN1:", GENERIC_READ | GENERIC_WRITE | DEVACCESS_BUSNAMESPACE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            if (hUFN == cPInvoke.INVALID_HANDLE_VALUE)
            {
                hUFN = IntPtr.Zero;
                return false;
            }
            return true;
        }

        private bool CloseUfnDriverHandle(ref IntPtr hUFN)
        {
            // The zero check plus the reset make repeated closes harmless; the method always
            // returns true.
            if (hUFN != IntPtr.Zero)
            {
                cPInvoke.CloseHandle(hUFN);
                hUFN = IntPtr.Zero;
            }
            return true;
        }

        #endregion
        #region Constant declarations
        /// <summary>
        /// Control codes passed to DeviceIoControl to change or read the current function client.
        /// </summary>
        private const uint IOCTL_UFN_CHANGE_CURRENT_CLIENT = 2228240U;
        private const uint IOCTL_UFN_GET_CURRENT_CLIENT = 2228236U;
        private const uint IOCTL_UFN_ENUMERATE_AVAILABLE_CLIENTS = 2228232U;

        /// <summary>
        /// Layout used only to size the reply buffer of IOCTL_UFN_GET_CURRENT_CLIENT.
        /// </summary>
        private struct UFN_CLIENT_INFO
        {
#pragma warning disable 169
            public unsafe fixed byte szName[256];
            public unsafe fixed byte szDescription[500];
#pragma warning restore 169
        }

        private static UFN_CLIENT_INFO UFN_Client_Info;

        private const uint IOCTL_TMC_SET_SERIALNUMBER = 2236444;
        /// <summary>
        /// Access flags OR-ed together for CreateFile in GetUfnDriverHandle.
        /// </summary>
        private const uint GENERIC_READ = 2147483648U;
        private const uint GENERIC_WRITE = 1073741824U;
        private const uint DEVACCESS_BUSNAMESPACE = 256U;
        private const uint OPEN_EXISTING = 3U;

        // Constants for the value of hive parameter
        const int CURRENT_USER = 1;
        /// <summary>
        /// Hive selector passed to cPInvoke.SetRegistry; the serial number is written under this
        /// one.
        /// </summary>
        const int LOCAL_MACHINE = 2;
        #endregion
    }
}
