// Stand-in for the Windows CE serial driver behind cPInvoke's file calls: a serial port that
// cPInvoke.CreateFile opens by a device path of this machine (/dev/ttyUSB0, a pseudo-terminal or a
// link to one; the registry's Drivers\Active entries name it, as they name "COM5:" on the
// instrument). It runs on System.IO.Ports.SerialPort, 8N1 at the DCB's baud rate. ReadFile keeps
// the Win32 time-outs the callers set: with no total time-out it waits for the first byte, then
// returns when the buffer is full or ReadIntervalTimeout ms pass without a byte.
using System;
using System.IO;
using System.IO.Ports;

namespace PInvoke
{
    internal sealed class SerialDevice
    {
        // How often a read that waits for its first byte looks whether the port was closed.
        private const int FirstBytePollMs = 100;

        private readonly SerialPort _port;
        private volatile bool _closed;

        private SerialDevice(SerialPort port)
        {
            _port = port;
        }

        public uint ReadIntervalTimeout { get; set; }

        /// <summary>
        /// The port at this machine's device path, or null when there is none or it does not open.
        /// </summary>
        public static SerialDevice Open(string deviceName)
        {
            string path = deviceName == null ? null : deviceName.Trim().TrimEnd(':');
            if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path) || !File.Exists(path))
            {
                return null;
            }
            var port = new SerialPort(path, 9600, Parity.None, 8, StopBits.One);
            try
            {
                port.Open();
            }
            catch (Exception)
            {
                port.Dispose();
                return null;
            }
            return new SerialDevice(port);
        }

        public uint BaudRate
        {
            get { return (uint)_port.BaudRate; }
            set { _port.BaudRate = (int)value; }
        }

        public bool Read(byte[] buffer, uint count, out uint read)
        {
            read = 0;
            int wanted = (int)Math.Min(count, (uint)buffer.Length);
            try
            {
                _port.ReadTimeout = FirstBytePollMs;
                while (read == 0 && wanted > 0)
                {
                    try
                    {
                        read = (uint)_port.Read(buffer, 0, wanted);
                    }
                    catch (TimeoutException)
                    {
                        if (_closed)
                        {
                            return false;
                        }
                    }
                }
                if (ReadIntervalTimeout == uint.MaxValue)
                {
                    return true;
                }
                _port.ReadTimeout = ReadIntervalTimeout == 0 ? SerialPort.InfiniteTimeout : (int)ReadIntervalTimeout;
                while (read < wanted)
                {
                    try
                    {
                        read += (uint)_port.Read(buffer, (int)read, wanted - (int)read);
                    }
                    catch (TimeoutException)
                    {
                        break;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return read > 0;
            }
        }

        public bool Write(byte[] buffer, uint count, out uint written)
        {
            written = 0;
            try
            {
                _port.Write(buffer, 0, (int)Math.Min(count, (uint)buffer.Length));
                written = (uint)Math.Min(count, (uint)buffer.Length);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Close()
        {
            _closed = true;
            _port.Close();
        }
    }
}
