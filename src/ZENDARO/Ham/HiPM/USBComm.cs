/*
 * Provides a process-wide serial link over a raw Win32 handle, held in one shared SonicSerialPort.
 * The connect, disconnect, write and read methods each take PortLock, so only one of them touches
 * the port at a time. A caller connects with TryConnectToUSB, then sends with Write, which passes
 * the command and collects the reply in a single DeviceIoControl call. Read instead pulls pending
 * text with ReadFile. Both store their text in one static field that Response returns, so a caller
 * must read Response before the next exchange replaces it. Disconnect closes the handle and clears
 * the port.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using ZENDARO.Common.DebugTool;
using PInvoke;

namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// Serial Port communication layer 
    /// </summary>
    class USBComm
    {
        #region constants
        /// <summary>
        /// ConfigureSerialSettings writes this rate into the device-control block when the port
        /// opens.
        /// </summary>
        private const int DefaultBaudRate = 115200;
        #endregion

        /// <summary>
        /// Null when no connection exists. It is replaced on every TryConnectToUSB and set to null
        /// after a failed open or a Disconnect.
        /// </summary>
        private static SonicSerialPort _port;
        private static readonly object PortLock = new object();    //to protect Access of the port object only


        /// <summary>
        /// Holds the text of the latest Write or Read exchange for all callers; read it through
        /// Response before the next exchange.
        /// </summary>
        private static string _response;

        public static bool IsPortOpen
        {
            get { return _port != null && _port.IsOpen; }
        }

        /// <summary>
        /// A port must be open first, because _port is used directly and without PortLock.
        /// </summary>
        public static void ClearInputBuffer()
        {
            _port.DiscardInBuffer();
        }

        /// <summary>
        /// Creates and opens the serial port
        /// </summary>
        /// <param name="portName"></param>
        /// <returns>true if the port is opened successfully</returns>
        public static bool TryConnectToUSB(string portName)
        {
            lock (PortLock)
            {
                // An earlier connection is closed first so its handle is released before the field
                // is replaced.
                if (_port != null) _port.Close();
                //Make a new connection
                _port = new SonicSerialPort(portName, DefaultBaudRate, Parity.None)
                            {
                                ReadTimeout = 5000,
                                WriteTimeout = 1000
                            };
                try
                {
                    _port.Open();
                    // Open swallows its own failures, so success is known here only through
                    // IsOpen.
                    if (_port.IsOpen)
                    {
                        // Draining stale bytes right after opening makes the first reply read
                        // belong to the first command sent.
                        _port.DiscardInBuffer();
                    }
                    else
                    {
                        // Clearing the field makes IsPortOpen false, so Write and Read return
                        // false until a later connect succeeds.
                        _port = null;
                        return false;
                    }
                }
                catch
                {
                    _port = null;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// close the port
        /// </summary>
        public static void Disconnect()
        {
            lock (PortLock)
            {
                // A close that throws an IOException is tried once more. Whatever happens, the
                // finally block clears _port so later calls see no open port.
                try
                {
                    if (_port == null) return;

                    _port.Close();
                }
                catch (System.IO.IOException)
                {
                    try
                    {
                        if (_port == null) return;

                        _port.Close();
                    }
                    catch (System.IO.IOException)
                    {
                    }
                }
                catch (InvalidOperationException)
                {
                }
                finally
                {
                    _port = null;
                }
            }
        }

        /// <summary>
        /// sends the command over the port 
        /// </summary>
        /// <param name="command"></param>
        /// <returns>true if the command was sent and a reply was received</returns>
        public static bool Write(string command)
        {
            return Write(command, 0);
        }

        /// <summary>
        /// sends the command over the port and reads the reply
        /// </summary>
        /// <param name="command"></param>
        /// <param name="readDelayInMilliSeconds"></param>
        /// <returns>true if the command was sent and a reply was received</returns>
        public static bool Write(string command, int readDelayInMilliSeconds)
        {
            // A negative delay is clamped to 0 before it reaches the driver call.
            if (readDelayInMilliSeconds < 0)
            {
                readDelayInMilliSeconds = 0;
            }

            lock (PortLock)
            {
                try
                {
                    if (!IsPortOpen)
                        return false;
                    // Any run of trailing NUL and space characters is stripped before encoding,
                    // e.g. "FREQ?  \0" is sent as "FREQ?".
                    string cmd = command.TrimEnd('\0', ' ');
                    // The reply is written straight into the shared _response field.
                    if (!_port.WriteLineReadLine(readDelayInMilliSeconds, cmd, ref _response))
                    {
                        return false;
                    }
                }
                catch
                {
                    // Any exception, including one from a null command, is reported as false
                    // instead of being thrown.
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// read reply from the port
        /// </summary>
        /// <returns>true if bytes were received</returns>
        public static bool Read()
        {
            lock (PortLock)
            {
                try
                {
                    if (!IsPortOpen)
                        return false;
                    // One ReadFile of up to 1024 bytes; the text is returned as received and is
                    // not split at line ends.
                    _response = _port.ReadLine();
                    // ReadLine returns String.Empty both for a failed ReadFile and for a read of
                    // zero bytes, so either case counts as no reply.
                    if (_response == String.Empty)
                        return false;
                }
                catch
                {
                    return false;
                }

                return true;
            }

        }


        /// <summary>
        /// Not locked; returns whatever the most recent exchange stored.
        /// </summary>
        public static String Response
        {
            get { return _response; }
        }

        #region nested SonicSerialPort
        /// <summary>
        /// Wraps a Win32 COM port handle through P/Invoke calls to CreateFile, ReadFile, WriteFile,
        /// DeviceIoControl and the comm-state functions. The handle counts as open when it is
        /// neither zero nor INVALID_HANDLE_VALUE.
        /// </summary>
        class SonicSerialPort
        {
            #region Constants

            /// <summary>
            /// Upper limit for one ReadLine; each receive buffer is allocated one byte larger.
            /// </summary>
            const uint Buffersize = 1024;
            /// <summary>
            /// GENERIC_READ combined with GENERIC_WRITE, then OPEN_EXISTING and
            /// FILE_ATTRIBUTE_NORMAL, as passed to CreateFile.
            /// </summary>
            const uint GenericReadWrite = 0xC0000000;
            const uint OpenExisting = 3;
            const uint FileAttributeNormal = 0x80;

            #endregion

            #region Instance Variables
            /// <summary>
            /// IntPtr.Zero marks a closed port; Close and a failed configuration both reset the
            /// handle to zero.
            /// </summary>
            private IntPtr _hFile = IntPtr.Zero;
            private string _portName = "COM1:";
            /// <summary>
            /// Set from GetLastError after a failed CreateFile or ReadFile.
            /// </summary>
            private uint _lastError; // refers to the last error from the serial port
            private readonly Parity _parity;
            #endregion

            public SonicSerialPort(string portName, int baudRate, Parity parity)
            {
                PortName = portName;
                BaudRate = baudRate;

                _parity = parity;
            }


            /// <summary>
            /// Releases the handle if the object is collected while still open; Close does nothing
            /// once the handle is zero.
            /// </summary>
            ~SonicSerialPort()
            {
                Close();
            }


            #region Properties

            string PortName { get { return _portName; } set { _portName = value; } }

            int BaudRate { get; set; }

            uint NumberOfBytesToRead { get { return Buffersize; } }

            /// <summary>
            /// ConfigureSerialSettings copies this value into the read interval timeout when the
            /// port opens.
            /// </summary>
            public int ReadTimeout { private get; set; }

            public int WriteTimeout { private get; set; }

            /// <summary>
            /// I/O control code that DeviceIoControl receives for the combined write-and-read
            /// exchange in WriteLineReadLine.
            /// </summary>
            private uint writReadCtrlCode = 0x1B0064;

            #endregion
            #region Operations

            public void Open()
            {
                // Reopening first closes the current handle so it is not leaked.
                if (IsOpen)
                {
                    Close();//seems to be working? but what about the handle when it is closed
                }

                try
                {
                    //http://msdn.microsoft.com/library/default.asp?url=/library/en-us/fileio/base/createfile.asp
                    _hFile = cPInvoke.CreateFile
                     (_portName, // pointer to name of the file
                      GenericReadWrite, // access (read-write) mode
                      0,  // share mode
                      IntPtr.Zero,      // pointer to security attributes
                      OpenExisting,// how to create
                      FileAttributeNormal,// file attributes
                      IntPtr.Zero// handle to file with attributes to copy 
                      );
                    // CreateFile signals failure with INVALID_HANDLE_VALUE; zero is also rejected,
                    // because the rest of the class treats zero as closed.
                    if (_hFile == cPInvoke.INVALID_HANDLE_VALUE || _hFile == IntPtr.Zero)
                    {
                        _lastError = cPInvoke.GetLastError();

                        //Port must not exist?
                        return;
                    }

                    // If configuration fails, the handle ends up closed, so the caller sees IsOpen
                    // as false.
                    if (!ConfigureSerialSettings())
                    {
                        Close();//if there is an error that is really bad, need to close
                    }
                }
                catch (Exception)
                {
                }
            }


            public bool IsOpen { get { return _hFile != cPInvoke.INVALID_HANDLE_VALUE && _hFile != IntPtr.Zero; } }


            public string ReadLine()
            {
                //Check to make sure the port is open 
                if (_hFile == IntPtr.Zero)
                {
                    return String.Empty;
                }

                uint Readsize = 0;
                uint nNumberOfBytesToRead = NumberOfBytesToRead;

                // ReadFile may fill up to 1024 bytes, but only the Readsize bytes actually
                // received are decoded.
                byte[] buf = new byte[NumberOfBytesToRead + 1];
                string ret = String.Empty;


                try
                {
                    //http://msdn.microsoft.com/library/default.asp?url=/library/en-us/fileio/base/readfile.asp
                    bool bResult = cPInvoke.ReadFile
                      (_hFile, buf, nNumberOfBytesToRead, ref Readsize,
                        IntPtr.Zero);
                    if (bResult)
                    {
                        // ASCII decoding turns any byte above 127 into '?'.
                        ret = Encoding.ASCII.GetString(buf, 0, (int)Readsize);
                    }
                    else
                    {
                        _lastError = cPInvoke.GetLastError();
                    }
                }
                catch (Exception)
                {
                    //do nothing, don't have the port crash
                }
                return ret;
            }

            /// <summary>
            /// Sends the ASCII bytes of outStr with no line terminator added. Returns WriteFile's
            /// result, or false when the port is closed or the call throws.
            /// </summary>
            public bool WriteLine(string outStr)
            {
                if (_hFile == IntPtr.Zero)
                {
                    return false;
                }
                bool bResult = false;

                //http://msdn.microsoft.com/library/default.asp?url=/library/en-us/fileio/base/writefile.asp
                Byte[] outbuf = Encoding.ASCII.GetBytes(outStr);
                uint NumberOfBytes2Written = (uint)outbuf.Length;
                try
                {
                    uint NumberOfBytesWritten;
                    bResult = cPInvoke.WriteFile
                       (_hFile, outbuf, NumberOfBytes2Written, out NumberOfBytesWritten,// number of bytes written
                         IntPtr.Zero);
                }
                catch (Exception)
                {
                    //Do nothing
                }
                return bResult;
            }

            /// <summary>
            /// Sends the command and receives the reply in one DeviceIoControl call. Returns false
            /// and clears returnStr when the call fails or returns no bytes.
            /// </summary>
            public bool WriteLineReadLine(int readDelayInMilliSeconds, string outStr, ref string returnStr)
            {
                if (_hFile == IntPtr.Zero)
                {
                    returnStr = "";
                    return false;
                }

                //http://msdn.microsoft.com/library/default.asp?url=/library/en-us/fileio/base/writefile.asp
                Byte[] outbuf = Encoding.ASCII.GetBytes(outStr);
                int intNumberOfBytes2Written = outbuf.Length;
                // The delay reaches the driver as the starting value of the by-reference byte
                // count, which DeviceIoControl overwrites with the length of the reply.
                int bytesReturned = readDelayInMilliSeconds;//needs more time to wake up
                // Caps the reply at 125 bytes, although buf holds 1025.
                int intNumberOfBytesRead = 125;
                byte[] buf = new byte[NumberOfBytesToRead + 1];

                try
                {
                    bool bResult = cPInvoke.DeviceIoControl(//http://msdn.microsoft.com/en-us/library/aa363484.aspx   
                        _hFile, writReadCtrlCode,
                        outbuf, intNumberOfBytes2Written,
                        buf, intNumberOfBytesRead,
                        ref bytesReturned, null);
                    if (bResult && bytesReturned > 0)
                    {
                        // Decodes exactly bytesReturned bytes, e.g. a 6-byte reply becomes a
                        // 6-character string.
                        returnStr = Encoding.ASCII.GetString(buf, 0, bytesReturned);
                    }
                    else
                    {
                        returnStr = "";
                        return false;
                    }
                }
                catch (Exception)
                {
                    //Do nothing
                }
                return true;
            }

            /// <summary>
            /// Reads one byte at a time and drops it, until a ReadFile call reports that zero bytes
            /// were read.
            /// </summary>
            public void DiscardInBuffer()
            {
                if (_hFile == IntPtr.Zero)
                {
                    return;
                }

                byte[] buf = new byte[1];
                uint n = 1;
                while (n > 0 && _hFile != IntPtr.Zero)//Did not receive a port handle after calling CreateFile
                {
                    cPInvoke.ReadFile(_hFile, buf, 1, ref n, IntPtr.Zero);
                }
            }

            public void Close()
            {
                try
                {
                    if (_hFile != IntPtr.Zero)
                    {
                        int errors = 0;
                        cPInvoke.Comstat lpStat = new cPInvoke.Comstat();
                        // Pending comm errors are cleared before CloseHandle. The handle is then
                        // zeroed, so repeated Close calls, including the finalizer's, do nothing.
                        cPInvoke.ClearCommError(_hFile, ref errors, ref lpStat);

                        cPInvoke.CloseHandle(_hFile);
                        _hFile = IntPtr.Zero;
                    }
                }
                catch (Exception)
                {
                }
            }


            #endregion

            /// <summary>
            /// Reads the current device-control block, changes only the baud rate, the parity and
            /// the abort-on-error bit, and writes it back. On a failed get or set it closes the
            /// handle itself and returns false.
            /// </summary>
            private bool ConfigureSerialSettings()
            {
                //http://msdn.microsoft.com/library/default.asp?url=/library/en-us/devio/base/dcb_str.asp
                cPInvoke.DCB dcb = new cPInvoke.DCB();
                // DCBlength must hold the structure size before GetCommState fills the block.
                dcb.DCBlength = (UInt32)Marshal.SizeOf(dcb);

                //get and change baud rate
                // hold on to GetCommState in debugger to see how structure changes
                if (!cPInvoke.GetCommState(_hFile, ref dcb))
                {
                    cPInvoke.CloseHandle(_hFile);//close it
                    _hFile = IntPtr.Zero;
                    return false;
                }

                //http://msdn.microsoft.com/library/default.asp?url=/library/en-us/devio/base/dcb_str.asp
                dcb.BaudRate = (uint)BaudRate;
                dcb.Parity = (byte)_parity;

                //http://msdn.microsoft.com/library/default.asp?url=/library/en-us/devio/base/setcommstate.asp
                //Configures a communications device according to the specifications in a device-control block (a DCB structure)
                //Clear the abort-on-error flag
                dcb.BitFields &= 0xFFFFBFFF;
                // With abort-on-error cleared, a line error does not make later reads and writes
                // fail until ClearCommError is called.
                if (!cPInvoke.SetCommState(_hFile, ref dcb))
                {
                    cPInvoke.CloseHandle(_hFile);//close it
                    _hFile = IntPtr.Zero;
                    return false;
                }
                if (_hFile == IntPtr.Zero)
                {
                    return false;
                }

                cPInvoke.COMMTIMEOUTS nct = new cPInvoke.COMMTIMEOUTS();
                // The current timeouts are read first so only ReadIntervalTimeout changes. With
                // the 5000 ms from TryConnectToUSB, a gap of more than 5000 ms between received
                // bytes ends a read.
                cPInvoke.GetCommTimeouts(_hFile, ref nct);
                nct.ReadIntervalTimeout = (uint)ReadTimeout;
                cPInvoke.SetCommTimeouts(_hFile, ref nct);

                return true;
            }
        }
        #endregion Nested SonicSerialPort

    }
}
