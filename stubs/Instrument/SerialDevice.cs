// Stand-in for the Windows CE serial driver behind cPInvoke's file calls: a serial port that
// cPInvoke.CreateFile opens by a device path of this machine (/dev/ttyUSB0, a pseudo-terminal or a
// link to one; the registry's Drivers\Active entries name it, as they name "COM5:" on the
// instrument). It runs on System.IO.Ports.SerialPort, 8N1 at the DCB's baud rate. ReadFile keeps
// the Win32 time-outs, which start as the Windows CE serial driver's (250 ms between bytes, 10 ms
// a byte plus 100 ms in all): a read returns what arrived when the buffer is full, when
// ReadIntervalTimeout ms pass after a byte without another, or when the total time-out passes
// (no total time-out when both its terms are 0; MAXDWORD between bytes with no total time-out
// returns at once). The write-and-read control code writes its input, waits the given delay and
// reads the reply, up to its line end, within the same time-outs.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;

namespace PInvoke
{
    internal sealed class SerialDevice
    {
        // How often a waiting read looks whether the port was closed.
        private const int PollMs = 100;

        private readonly SerialPort _port;
        private volatile bool _closed;

        private SerialDevice(SerialPort port)
        {
            _port = port;
        }

        public cPInvoke.COMMTIMEOUTS Timeouts = new cPInvoke.COMMTIMEOUTS
        {
            ReadIntervalTimeout = 250,
            ReadTotalTimeoutMultiplier = 10,
            ReadTotalTimeoutConstant = 100
        };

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
            return Read(buffer, (int)Math.Min(count, (uint)buffer.Length), false, out read);
        }

        /// <summary>
        /// Writes the input, waits delayMs, then reads the reply into output; returned is its length.
        /// </summary>
        public bool WriteRead(byte[] input, int delayMs, byte[] output, out int returned)
        {
            returned = 0;
            uint count;
            if (!Write(input, (uint)input.Length, out count))
            {
                return false;
            }
            System.Threading.Thread.Sleep(Math.Max(0, delayMs));
            bool result = Read(output, output.Length, true, out count);
            returned = (int)count;
            return result;
        }

        private bool Read(byte[] buffer, int wanted, bool toLineEnd, out uint read)
        {
            read = 0;
            cPInvoke.COMMTIMEOUTS timeouts = Timeouts;
            long total = (long)timeouts.ReadTotalTimeoutMultiplier * wanted + timeouts.ReadTotalTimeoutConstant;
            bool atOnce = timeouts.ReadIntervalTimeout == uint.MaxValue && total == 0;
            bool interval = timeouts.ReadIntervalTimeout != 0 && timeouts.ReadIntervalTimeout != uint.MaxValue;
            var clock = Stopwatch.StartNew();
            long lastByte = 0;
            try
            {
                while (read < wanted && !(toLineEnd && read > 0 && buffer[read - 1] == '\n'))
                {
                    if (atOnce)
                    {
                        int available = Math.Min(_port.BytesToRead, wanted - (int)read);
                        read += available > 0 ? (uint)_port.Read(buffer, (int)read, available) : 0;
                        return true;
                    }
                    long wait = PollMs;
                    if (total > 0)
                    {
                        wait = Math.Min(wait, total - clock.ElapsedMilliseconds);
                    }
                    if (interval && read > 0)
                    {
                        wait = Math.Min(wait, timeouts.ReadIntervalTimeout - (clock.ElapsedMilliseconds - lastByte));
                    }
                    if (wait <= 0)
                    {
                        break;
                    }
                    _port.ReadTimeout = (int)wait;
                    try
                    {
                        // A reply is read byte by byte, so that nothing past its line end is taken.
                        read += (uint)_port.Read(buffer, (int)read, toLineEnd ? 1 : wanted - (int)read);
                        lastByte = clock.ElapsedMilliseconds;
                    }
                    catch (TimeoutException)
                    {
                        if (_closed)
                        {
                            return false;
                        }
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
