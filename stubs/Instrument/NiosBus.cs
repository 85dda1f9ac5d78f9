// Stand-in for the instrument hardware: the two bus drivers to the KittyHawk NIOS controller,
// GpmcIO and UsbIo. Both are a register RAM that keeps what is written so that it reads back;
// status registers read 0, so the controller is never busy. The sweep commands among the ISR
// writes (start, list sweep, synchronous sweep, stop, hold) run the simulated analyzer's sweep.
// Bulk reads return zeros; FPGA programming and USB resets change nothing.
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

        private readonly object _lock = new object();
        private readonly byte[] _registerRam = new byte[0x10000];
        private readonly byte[] _driverRegisters = new byte[0x10000];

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
            return true;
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
