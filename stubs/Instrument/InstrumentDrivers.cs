// Stand-in for the instrument hardware: the device drivers cPInvoke.CreateFile opens by name.
// The instrument stand-in owns one, the flash file system driver "YAF1:", which the hardware
// library's YaffsIO drives through WinCE_IO; it accepts mount, unmount and erase of a partition
// and changes nothing on this machine. Every other device name has no driver.
using System;

namespace PInvoke
{
    internal static class InstrumentDrivers
    {
        private const string FlashFileSystemDriverName = "YAF1:";

        public static IStandInDriver Open(string deviceName)
        {
            if (deviceName != null && string.Equals(deviceName.Trim(), FlashFileSystemDriverName, StringComparison.OrdinalIgnoreCase))
            {
                return new FlashFileSystemDriver();
            }
            return null;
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
                return ioControlCode == MountVolume || ioControlCode == UnmountVolume || ioControlCode == EraseVolume;
            }

            public void Close()
            {
            }
        }
    }
}
