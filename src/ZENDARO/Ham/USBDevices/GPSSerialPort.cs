/*
 * Wraps a native handle to a serial port. PortName and BaudRate must be set before Open, because
 * Open applies them when it creates the handle, along with a read interval timeout.
 * NumberOfBytesToRead is read again on every ReadLine. ReadLine and WriteData each make one
 * ReadFile or WriteFile call on the handle. Close releases the handle and resets it to zero, and
 * the finalizer calls Close as well. _hFile is the only connection state, and IsOpen derives from
 * it.
 */
using System;
using System.Runtime.InteropServices;
using ZENDARO.Common.MessageCenters;
using PInvoke;

namespace ZENDARO.Ham.USBDevices
{
    public class GPSSerialPort
    {
        private const int DEFAULT_BAUDRATE = 4800;

        public GPSSerialPort()
        {

        }

        /// <summary>
        /// Releases the handle if the owner never called Close.
        /// </summary>
        ~GPSSerialPort()
        {
            Close();
        }

        public string PortName
        {
            get { return _portName; }
            set { _portName = value; }
        }

        public int BaudRate
        {
            get { return _baudrate; }
            set { _baudrate = value; }
        }

        public uint NumberOfBytesToRead
        {
            get { return _buffersize; }
            set { _buffersize = value; }
        }

        public void Open()
        {
            try
            {
                // Opens an existing port for read and write with share mode 0, so no other opener
                // can share it while this handle is held.
                _hFile = cPInvoke.CreateFile(_portName, cPInvoke.GENERIC_READ | cPInvoke.GENERIC_WRITE, 0,
                                             System.IntPtr.Zero, cPInvoke.OPEN_EXISTING, 0x80,
                                             System.IntPtr.Zero);

                // Both INVALID_HANDLE_VALUE and zero count as failure. The error code is kept in
                // _lastError and logged, and IsOpen then reports false.
                if (_hFile == cPInvoke.INVALID_HANDLE_VALUE || _hFile == System.IntPtr.Zero)
                {
                    _lastError = cPInvoke.GetLastError();
                    MessageCenter.Instance.LogDebugMessage("GPSSerialPort", "Open() failed with error code " + _lastError.ToString());
                    return;
                }

                //Set The Parameters to the port
                ConfigureSerialSettings();
            }
            catch (Exception E)
            {
                MessageCenter.Instance.LogDebugMessage("GPSSerialPort::Open", E);
            }
        }

        public bool IsOpen
        {
            get { return _hFile != cPInvoke.INVALID_HANDLE_VALUE && _hFile != System.IntPtr.Zero; }
        }

        public string ReadLine()
        {
            uint locNumberOfBytesRead = 0;
            uint locNumBytesToRead = NumberOfBytesToRead;
            int index = -1;
            // The buffer is sized from NumberOfBytesToRead on each call, so a new value takes
            // effect on the next read.
            byte[] szBuff = new byte[NumberOfBytesToRead + 1];
            string rtn = "";
            try
            {
                bool bRetVal = cPInvoke.ReadFile(_hFile, szBuff, locNumBytesToRead, ref locNumberOfBytesRead, System.IntPtr.Zero);

                //error check for a bad read
                if (bRetVal == true)
                {
                    string locBuffString = System.Text.Encoding.ASCII.GetString(szBuff, 0,
                                                                                (int) locNumberOfBytesRead);
                    // Only complete lines are returned: text after the last '\n' is dropped, and a
                    // read with no newline returns "". For example, "$GPGGA,...\r\n$GPR" returns
                    // "$GPGGA,...\r\n".
                    index = locBuffString.LastIndexOf('\n');
                    if (index != -1)
                    {
                        if (index == locBuffString.Length)
                        {
                            rtn = locBuffString;
                        }
                        else
                        {
                            rtn = locBuffString.Substring(0, index + 1);
                        }
                    }
                }
                else
                {
                    cPInvoke.GetLastError();
                }
            }
            catch (Exception E)
            {
                MessageCenter.Instance.LogDebugMessage("GPSSerialPort::ReadLine", E);
            }

            // Empty after a failed read, an exception, or data with no newline.
            return rtn;
        }

        public bool WriteData(string outStr)
        {
            bool bRetVal = false;
            uint locNumBytesToWrite;
            uint locNumberOfBytesWritten;
            // Encoded as ASCII, so characters outside that range are sent as '?'.
            byte[] WriteBytes = System.Text.Encoding.ASCII.GetBytes(outStr);

            locNumBytesToWrite = (uint) WriteBytes.Length;
            locNumberOfBytesWritten = 0;
            try
            {
                // Returns WriteFile's result; an exception yields false.
                bRetVal = cPInvoke.WriteFile(_hFile, WriteBytes, locNumBytesToWrite, out locNumberOfBytesWritten, IntPtr.Zero);
            }
            catch(Exception){}

            return bRetVal;
        }

        public void Close()
        {
            try
            {
                // Pending comm errors are cleared before the handle is closed. Resetting to zero
                // makes a later Close, including the finalizer's, do nothing.
                if (_hFile != System.IntPtr.Zero)
                {
                    int lpErrors = 0;
                    var lpStat = new cPInvoke.Comstat();

                    cPInvoke.ClearCommError(_hFile, ref lpErrors, ref lpStat);

                    cPInvoke.CloseHandle(_hFile);

                    _hFile = IntPtr.Zero;
                }
            }
            catch (Exception E)
            {
                MessageCenter.Instance.LogDebugMessage("GPSSerialPort", E.Message);
            }
        }
        
        private bool ConfigureSerialSettings()
        {
            cPInvoke.DCB dcb = new cPInvoke.DCB();
            // DCBlength must hold the structure size before GetCommState fills it.
            dcb.DCBlength = (uint)Marshal.SizeOf(dcb);

            if (!cPInvoke.GetCommState(_hFile, ref dcb))
            {
                // On failure the handle is closed and zeroed, so IsOpen reports false.
                cPInvoke.CloseHandle(_hFile);
                _hFile = IntPtr.Zero;
                return false;
            }

            // Only the baud rate is changed; every other setting read from the port is written
            // back as is.
            dcb.BaudRate = (uint)_baudrate;

            if (!cPInvoke.SetCommState(_hFile, ref dcb))
            {
                cPInvoke.CloseHandle(_hFile);
                _hFile = IntPtr.Zero;
                return false;
            }

            cPInvoke.COMMTIMEOUTS commTimeouts = new cPInvoke.COMMTIMEOUTS();
            cPInvoke.GetCommTimeouts(_hFile, ref commTimeouts);
            // Allows up to 500 ms between received bytes before a read returns. The other timeout
            // fields keep their current values.
            commTimeouts.ReadIntervalTimeout = 500;
            cPInvoke.SetCommTimeouts(_hFile, ref commTimeouts);
            return true;
        }

        #region Class Private Members

        private uint _lastError;

        private IntPtr _hFile = IntPtr.Zero;
        /// <summary>
        /// These defaults apply only if the owner sets nothing. GPSReceiver sets the name, baud
        /// rate and 512-byte reads before opening.
        /// </summary>
        private string _portName = "COM1:";
        private int _baudrate = DEFAULT_BAUDRATE;
        private uint _buffersize = 4096;
        #endregion
    }
}
