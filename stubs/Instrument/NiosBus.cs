// Stand-in for the instrument hardware: the two bus drivers to the KittyHawk NIOS controller,
// GpmcIO and UsbIo. Both are a register RAM that keeps what is written so that it reads back;
// status registers read 0, so the controller is never busy. The sweep commands among the ISR
// writes (start, list sweep, synchronous sweep, stop, hold) run the simulated analyzer's sweep.
// The self-test command makes the next bulk read return the controller's self-test records: the
// supply rails at their nominal levels, the board ID and the EEPROM pattern, each passed. Other
// bulk reads return zeros; FPGA programming and USB resets change nothing.
using System;
using System.Runtime.InteropServices;

namespace SonicHWLib.Sonic_uWaveVnaNios.DriverAccess
{
    public abstract class NiosBusStandIn : INiosIO
    {
        private const byte NiosIsr = 253;
        private const byte NiosRegisterRam = 254;
        private const byte IsrStopSweep = 2;
        private const byte IsrStartListSweep = 10;
        private const byte IsrStartSweep = 37;
        private const byte IsrHoldSweep = 38;
        private const byte IsrStartSynchronousSweep = 45;
        private const byte IsrRunSelfTest = 19;
        private const int SelfTestBoardId = 0x75;
        private const int SelfTestEepromPattern = 0xA5;

        // Nominal levels in mV of the rails the controller checks, in the order of its records.
        private static readonly int[] SelfTestRails = { 3300, 3300, 5000, 5800, 12000, 1800, -5000, 4000, 2500 };

        private readonly object _lock = new object();
        private readonly byte[] _registerRam = new byte[0x10000];
        private readonly byte[] _driverRegisters = new byte[0x10000];
        private byte[] _selfTestRecords;

        public bool Connect()
        {
            return true;
        }

        public void CloseConnection()
        {
        }

        public void ProgramKittyHawkFpga(string qualifiedPath)
        {
        }

        public bool IoWrite(byte myRequest, UInt16 Address, ref Byte[] Data, ref int NumBytes)
        {
            if (myRequest == NiosIsr)
            {
                if (Data[0] == IsrRunSelfTest)
                {
                    lock (_lock) { _selfTestRecords = SelfTestRecords(); }
                }
                RunIsr(Data[0]);
                return true;
            }
            Store(myRequest == NiosRegisterRam ? _registerRam : _driverRegisters, Address, Data, NumBytes);
            return true;
        }

        public bool IoWriteDriver(UInt16 Address, ref Byte[] Data, ref int NumBytes)
        {
            Store(_driverRegisters, Address, Data, NumBytes);
            return true;
        }

        public bool IoRead(UInt16 Address, ref Byte[] Data, int NumBytes)
        {
            Load(_registerRam, Address, Data, NumBytes);
            return true;
        }

        public bool IoReadDriver(UInt16 Address, ref Byte[] Data, int NumBytes)
        {
            Load(_driverRegisters, Address, Data, NumBytes);
            return true;
        }

        public bool IoBulkWrite(ref Byte[] Data, ref int NumBytesToWrite)
        {
            return true;
        }

        public bool IoBulkRead(ref Byte[] Data, ref int NumBytesToRead)
        {
            Array.Clear(Data, 0, Math.Min(NumBytesToRead, Data.Length));
            lock (_lock)
            {
                if (_selfTestRecords != null)
                {
                    Array.Copy(_selfTestRecords, Data, Math.Min(Math.Min(NumBytesToRead, Data.Length), _selfTestRecords.Length));
                    _selfTestRecords = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Eight little-endian 32-bit fields per record: type, test, low and high bound, result
        /// (1 is passed), reading and two spare words. Rails are bounded at +/- 5 %.
        /// </summary>
        private static byte[] SelfTestRecords()
        {
            var records = new System.Collections.Generic.List<int>();
            for (int i = 0; i < SelfTestRails.Length; i++)
            {
                int tolerance = Math.Abs(SelfTestRails[i]) / 20;
                records.AddRange(new[] { 1, i, SelfTestRails[i] - tolerance, SelfTestRails[i] + tolerance, 1, SelfTestRails[i], 0, 0 });
            }
            records.AddRange(new[] { 14, SelfTestRails.Length, SelfTestBoardId, SelfTestBoardId, 1, SelfTestBoardId, 0, 0 });
            records.AddRange(new[] { 5, SelfTestRails.Length + 1, SelfTestEepromPattern, SelfTestEepromPattern, 1, SelfTestEepromPattern, 0, 0 });
            var bytes = new byte[records.Count * sizeof(int)];
            Buffer.BlockCopy(records.ToArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public bool IoBulkRead(ref IntPtr Data, ref int NumBytesToRead)
        {
            Marshal.Copy(new byte[NumBytesToRead], 0, Data, NumBytesToRead);
            return true;
        }

        public bool ResetKittyhawkUSB(byte ResetType)
        {
            return true;
        }

        public bool DownloadUSBFirmware()
        {
            return true;
        }

        private void Store(byte[] memory, UInt16 address, byte[] data, int count)
        {
            lock (_lock)
            {
                Array.Copy(data, 0, memory, address, Math.Min(Math.Min(count, data.Length), memory.Length - address));
            }
        }

        private void Load(byte[] memory, UInt16 address, byte[] data, int count)
        {
            lock (_lock)
            {
                Array.Copy(memory, address, data, 0, Math.Min(Math.Min(count, data.Length), memory.Length - address));
            }
        }

        private static void RunIsr(byte isr)
        {
            switch (isr)
            {
                case IsrStartSweep:
                case IsrStartListSweep:
                case IsrStartSynchronousSweep:
                    InstrumentModel.Instance.StartSweep();
                    break;
                case IsrStopSweep:
                    InstrumentModel.Instance.StopSweep();
                    break;
                case IsrHoldSweep:
                    InstrumentModel.Instance.Hold = true;
                    break;
            }
        }
    }

    public class GpmcIO : NiosBusStandIn
    {
        private static readonly GpmcIO instance = new GpmcIO();

        public static GpmcIO Instance
        {
            get { return instance; }
        }
    }

    public class UsbIo : NiosBusStandIn
    {
        private static readonly UsbIo instance = new UsbIo();

        public static UsbIo Instance
        {
            get { return instance; }
        }
    }
}
