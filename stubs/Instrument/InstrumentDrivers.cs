// Stand-in for the instrument hardware: the device drivers cPInvoke.CreateFile opens by name.
// The instrument stand-in owns two: the flash file system driver "YAF1:", which the hardware
// library's YaffsIO drives through WinCE_IO; it accepts mount, unmount and erase of a partition,
// and an erase empties the partition's folder (the folder of its name at the root, e.g. \User);
// and the USB function controller "UFN1:", which keeps the name of the USB function client
// (USB-TMC, serial, modem or none) that the UsbFunctionDriver switches to and reports it back.
// Every other device name has no driver.
using System;
using ZENDARO.Common.Extensions;

namespace PInvoke
{
    internal static class InstrumentDrivers
    {
        private const string FlashFileSystemDriverName = "YAF1:";
        private const string UsbFunctionControllerName = "UFN1:";

        public static IStandInDriver Open(string deviceName)
        {
            if (deviceName != null && string.Equals(deviceName.Trim(), FlashFileSystemDriverName, StringComparison.OrdinalIgnoreCase))
            {
                return new FlashFileSystemDriver();
            }
            if (deviceName != null && string.Equals(deviceName.Trim(), UsbFunctionControllerName, StringComparison.OrdinalIgnoreCase))
            {
                return new UsbFunctionController();
            }
            return null;
        }

        private sealed class UsbFunctionController : IStandInDriver
        {
            private const uint GetCurrentClient = 2228236U;
            private const uint ChangeCurrentClient = 2228240U;
            private const int ClientNameBytes = 256;

            // The instrument powers up with the USB-TMC function loaded.
            private static string currentClient = "Ufn_Tmc";

            public bool IoControl(uint ioControlCode, byte[] input, byte[] output, out int bytesReturned)
            {
                bytesReturned = 0;
                if (ioControlCode == ChangeCurrentClient && input != null)
                {
                    string name = System.Text.Encoding.Unicode.GetString(input);
                    int end = name.IndexOf('\0');
                    currentClient = end < 0 ? name : name.Substring(0, end);
                    return true;
                }
                if (ioControlCode == GetCurrentClient && output != null && output.Length >= ClientNameBytes)
                {
                    Array.Clear(output, 0, output.Length);
                    byte[] name = System.Text.Encoding.Unicode.GetBytes(currentClient);
                    Array.Copy(name, output, Math.Min(name.Length, ClientNameBytes - 2));
                    bytesReturned = output.Length;
                    return true;
                }
                return false;
            }

            public void Close()
            {
            }
        }

        private sealed class FlashFileSystemDriver : IStandInDriver
        {
            // (34 << 16) | (function << 2): functions 2048, 2049 and 2050.
            private const uint MountVolume = 0x222000;
            private const uint UnmountVolume = 0x222004;
            private const uint EraseVolume = 0x222008;

            public bool IoControl(uint ioControlCode, byte[] input, byte[] output, out int bytesReturned)
            {
                bytesReturned = 0;
                // The erase argument starts with the volume's name, UTF-16 and NUL-ended.
                var partition = ioControlCode == EraseVolume && input != null
                    ? new System.IO.DirectoryInfo("/" + System.Text.Encoding.Unicode.GetString(input).Split('\0')[0]) : null;
                if (partition != null && partition.Exists)
                {
                    partition.Clear();
                }
                return ioControlCode == MountVolume || ioControlCode == UnmountVolume || ioControlCode == EraseVolume;
            }

            public void Close()
            {
            }
        }
    }
}
