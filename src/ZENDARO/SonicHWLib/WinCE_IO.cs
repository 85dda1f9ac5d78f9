/*
 * Wraps the cPInvoke DeviceIoControl call in static helpers that send data to a driver (writes,
 * with no output buffer) or fetch data from it (reads, with an output buffer and sometimes an
 * input buffer), and return the driver's bool result. Every wrapper except WriteMessage and
 * WinCEWriteWithoutLock takes the one shared static lock around the driver call and the size
 * write-back. The size argument passed by ref is overwritten with the driver's bytes-returned
 * count, so a caller that reuses it must reset it before the next call. When the simulated flag is
 * set, writes return true and reads return false before touching the driver. Write wrappers log
 * exceptions to DriverLog; read wrappers swallow them silently.
 */
using System;
using SonicHWLib.DebugOutput;
using PInvoke;

namespace SonicHWLib
{
    /// <summary>
    /// DeviceIoControl wrappers. Each returns the driver's result and writes bytes returned back
    /// into the size argument.
    /// </summary>
    public static class WinCE_IO
	{
        #region Constants
        const int MAX_PATH = 260;
        /// <summary>
        /// This is the control code that WriteMessage sends with the message characters.
        /// </summary>
        private const uint SET_RETAILMSG = 230;  // For Debug builds
        #endregion 

        #region Data Members
        /// <summary>
        /// When set, writes report success and reads report failure without calling the driver.
        /// </summary>
        private static bool bReturnSimulatedData = false;	 // Used only for debug purposes
        /// <summary>
        /// One lock shared by all locked wrappers, so driver calls from different threads run one
        /// at a time across all devices.
        /// </summary>
        private static Object lockObj = new Object();

        static IntPtr INVALID_HANDLE_VALUE = (IntPtr)(-1);
		private static System.Text.Encoding encoding = new System.Text.ASCIIEncoding();
        #endregion Data Members

        #region Debug Builds
        
        /// <summary>
        /// The char count is passed as the input size, not the byte count. Empty messages are not
        /// sent.
        /// </summary>
        public static void WriteMessage(IntPtr hDevice, string message)
        {
            // There is no try/catch here, so a null message throws at ToCharArray and the
            // exception reaches the caller.
            char[] mychars = message.ToCharArray();
            // For a one-dimensional array this equals message.Length, so "abc" gives 3.
            int charsLength = mychars.GetLength(0);
            // The driver's result and bytesReturned are both discarded, so the caller cannot tell
            // whether the message was accepted.
            int bytesReturned = 0;

            if (charsLength > 0)
                cPInvoke.DeviceIoControl(hDevice, SET_RETAILMSG, mychars, charsLength, default(byte[]), 0, ref bytesReturned, default(cPInvoke.OVERLAPPED));
        }

        #endregion  Debug Builds

        #region Write Methods
        // Windows CE DeviceIoControl wrapper
        public static bool WinCEWrite(IntPtr hDevice, uint IOContolCode, IntPtr DataIn, ref int inBufferSize)
		{
			// Starting at false means any path that leaves before the driver call finishes,
			// including the catch block, reports failure.
			bool ioResult = false;
			// This receives the driver's bytes-returned count. Because the output buffer is null
			// with size 0, the driver has no place to write output data.
			int numBytes = 0;

			// This check runs before the lock, so simulated writes neither wait on other threads
			// nor change inBufferSize.
			if(bReturnSimulatedData)
				return true;

            try
            {
                // The lock covers both the driver call and the write-back of inBufferSize, so a
                // concurrent wrapper call cannot run between them.
                lock (lockObj)
                {
                    // With a size of 0, IntPtr.Zero is passed in place of DataIn, so DataIn is
                    // never read and may be IntPtr.Zero.
                    if (inBufferSize == 0)
                    {
                        ioResult = cPInvoke.DeviceIoControl(hDevice,
                                                        IOContolCode, 
                                                        IntPtr.Zero, 
                                                        0, 
                                                        default(byte[]),
                                                        0, 
                                                        ref numBytes, 
                                                        default(cPInvoke.OVERLAPPED));
                    }
                    else
                    {
                        // DataIn must point to at least inBufferSize bytes of unmanaged memory
                        // that stays valid until the call returns.
                        ioResult = cPInvoke.DeviceIoControl(hDevice, 
                                                        IOContolCode, 
                                                        DataIn, 
                                                        inBufferSize,
                                                        default(byte[]), 
                                                        0, 
                                                        ref numBytes, 
                                                        default(cPInvoke.OVERLAPPED));
                    }
                    // For example, a caller that passes 16 gets back the driver's bytes-returned
                    // count rather than 16, so the value must be reset before the pointer is
                    // reused for another write.
                    inBufferSize = numBytes;
                }
            }
            catch (Exception ex)
            {
                DriverLog.WriteLine(ex.ToString(), CategoryEnum.WinCE_IO);
                // Exceptions are logged and reported as false, because ioResult is still false
                // when the call throws.
                return ioResult;
            }
            return ioResult;
		}

        /// <summary>
        /// Same as WinCEWrite, but it skips lockObj. The caller must serialize access itself.
        /// </summary>
        public static bool WinCEWriteWithoutLock(IntPtr hDevice, uint IOContolCode, IntPtr DataIn, ref int inBufferSize)
        {
            // The flow matches the locked IntPtr overload step for step. Only the lock is absent,
            // so the DeviceIoControl call and the size write-back are not serialized against the
            // locked wrappers.
            bool ioResult = false;
            int numBytes = 0;

            if (bReturnSimulatedData)
                return true;

            try
            {
                // As in the locked version, a size of 0 sends no input pointer.
                if (inBufferSize == 0)
                {
                    ioResult = cPInvoke.DeviceIoControl(hDevice,
                                                    IOContolCode,
                                                    IntPtr.Zero,
                                                    0,
                                                    default(byte[]),
                                                    0,
                                                    ref numBytes,
                                                    default(cPInvoke.OVERLAPPED));
                }
                else
                {
                    ioResult = cPInvoke.DeviceIoControl(hDevice,
                                                    IOContolCode,
                                                    DataIn,
                                                    inBufferSize,
                                                    default(byte[]),
                                                    0,
                                                    ref numBytes,
                                                    default(cPInvoke.OVERLAPPED));
                }
                // inBufferSize is overwritten with the bytes-returned count here too.
                inBufferSize = numBytes;
            }
            catch (Exception ex)
            {
                DriverLog.WriteLine(ex.ToString(), CategoryEnum.WinCE_IO);
                return ioResult;
            }
            return ioResult;
        }

		// Base case for WinCEWrite
        public static bool WinCEWrite(IntPtr hDevice, uint IOContolCode, char[] DataIn, ref int numChars)
        {
            // In this overload, numChars is both the input length on entry and the bytes-returned
            // count on exit.
            bool ioResult = false;
            int numBytes = 0;

            if (bReturnSimulatedData)
                return true;

            try
            {
                lock (lockObj)
                {
                    // A count of 0 sends a null char array, whatever DataIn holds.
                    if (numChars == 0)
                    {
                        ioResult = cPInvoke.DeviceIoControl(hDevice,
                                                        IOContolCode,
                                                        default(char[]),
                                                        0,
                                                        default(byte[]),
                                                        0,
                                                        ref numBytes,
                                                        default(cPInvoke.OVERLAPPED));
                    }
                    else
                    {
                        // numChars goes to the driver unchanged as the input size. For example, 4
                        // chars give an input size of 4, with no scaling to the two bytes each
                        // char takes in .NET.
                        ioResult = cPInvoke.DeviceIoControl(hDevice, 
                                                        IOContolCode, 
                                                        DataIn, 
                                                        numChars, 
                                                        default(byte[]),
                                                        0, 
                                                        ref numBytes, 
                                                        default(cPInvoke.OVERLAPPED));
                        

                    }
                    // Callers reusing numChars see the output byte count, which is 0 here because
                    // there is no output buffer.
                    numChars = numBytes;
                }
            }
            catch (Exception ex)
            {
                DriverLog.WriteLine(ex.ToString(), CategoryEnum.WinCE_IO);
                return ioResult;
            }
            return ioResult;
        }

        // Base case for WinCEWrite
        public static bool WinCEWrite(IntPtr hDevice, uint IOContolCode, ref byte[] DataIn, ref int numBytes)
        {
            // DataIn is passed by ref, but this method never reassigns it, so the caller's array
            // reference is the same after the call.
            bool ioResult = false;
            int bytesReturned = 0;

            if (bReturnSimulatedData)
                return true;

            try
            {
                lock (lockObj)
                {
                    // A count of 0 sends a null byte array, so DataIn may be null in that case.
                    if (numBytes == 0)
                    {
                        ioResult = cPInvoke.DeviceIoControl(hDevice,
                                                        IOContolCode,
                                                        default(byte[]),
                                                        0,
                                                        default(byte[]),
                                                        0,
                                                        ref bytesReturned,
                                                        default(cPInvoke.OVERLAPPED));
                    }
                    else
                    {
                        // DataIn must hold at least numBytes bytes. A larger array is allowed,
                        // because only the first numBytes bytes are described to the driver.
                        ioResult = cPInvoke.DeviceIoControl(hDevice, 
                                                        IOContolCode, 
                                                        DataIn, 
                                                        numBytes,
                                                        default(byte[]), 
                                                        0,
                                                        ref bytesReturned, 
                                                        default(cPInvoke.OVERLAPPED));
                    }
                    // This write-back happens only when DeviceIoControl returns normally. If the
                    // call throws, numBytes keeps its input value.
                    numBytes = bytesReturned;
                }
            }
            catch (Exception ex)
            {
                DriverLog.WriteLine(ex.ToString(), CategoryEnum.WinCE_IO);
                return ioResult;
            }
            return ioResult;
        }
        #endregion Write Methods

        #region Read Methods
        /// <summary>
        /// numBytes is both the output buffer capacity on entry and the bytes returned on exit.
        /// Exceptions are swallowed without logging.
        /// </summary>
        public static bool WinCERead(IntPtr hDevice, uint IOContolCode, ref byte[] DataOut, ref int numBytes)
        {
            bool ioResult = false;
            int bytesReturned = 0;
			// Simulated mode returns false for reads, unlike writes, which return true.
			if(bReturnSimulatedData)
				return ioResult;

            try
            {
                lock (lockObj)
                {
                    // No input buffer is sent. DataOut must hold at least numBytes bytes, because
                    // that capacity is what the driver is told it may fill.
                    ioResult = cPInvoke.DeviceIoControl(hDevice, IOContolCode, default(byte[]), 0,
                        DataOut, numBytes, ref bytesReturned, default(cPInvoke.OVERLAPPED));

                    // For example, with a 64-byte DataOut and numBytes 64, a driver that returns
                    // 12 bytes leaves numBytes at 12. The method does not change DataOut past
                    // index 11.
                    numBytes = bytesReturned;
                }
            }
            catch (Exception)
            {
                // The exception is discarded without a log entry and the read reports false.
                return ioResult;
            }
            return ioResult;
        }

        /// <summary>
        /// numBytesIn is passed by value and stays the same. Only numBytes, the output capacity, is
        /// replaced by the bytes-returned count.
        /// </summary>
        public static bool WinCERead(IntPtr hDevice, uint IOContolCode, byte[] DataIn, int numBytesIn, ref byte[] DataOut, ref int numBytes)
        {
            bool ioResult = false;
            int bytesReturned = 0;
			if(bReturnSimulatedData)
				return ioResult;

            try
            {
                lock (lockObj)
                {
                    // DataIn must hold at least numBytesIn bytes and DataOut at least numBytes
                    // bytes.
                    ioResult = cPInvoke.DeviceIoControl(hDevice, IOContolCode, DataIn, numBytesIn,
                        DataOut, numBytes, ref bytesReturned, default(cPInvoke.OVERLAPPED));

                    numBytes = bytesReturned;
                }
            }
            catch (Exception)
            {
                return ioResult;
            }
            return ioResult;
        }

        /// <summary>
        /// numCharsIn is a char count passed unchanged as the input size, just as in the char[]
        /// write overload.
        /// </summary>
        public static bool WinCERead(IntPtr hDevice, uint IOContolCode, char[] DataIn, int numCharsIn, ref byte[] DataOut, ref int numBytes)
        {
            bool ioResult = false;
            int bytesReturned = 0;
			if(bReturnSimulatedData)
				return ioResult;

            try
            {
                lock (lockObj)
                {
                    ioResult = cPInvoke.DeviceIoControl(hDevice, IOContolCode, DataIn, numCharsIn, 
                        DataOut, numBytes, ref bytesReturned, default(cPInvoke.OVERLAPPED));

                    // The write-back happens only when the call returns normally. If it throws,
                    // numBytes is left as the caller set it.
                    numBytes = bytesReturned;
                }
            }
            catch (Exception)
            {
                return ioResult;
            }
            return ioResult;
        }
        
        /// <summary>
        /// The input comes from unmanaged memory and the output goes into a managed array. The
        /// caller keeps DataIn valid for at least inBufferSize bytes.
        /// </summary>
        public static bool WinCERead(IntPtr hDevice, uint IOContolCode, IntPtr DataIn, int inBufferSize, ref byte[] DataOut, ref int numBytes)
		{
            bool ioResult = false;
            int bytesReturned = 0;
			if(bReturnSimulatedData)
				return ioResult;

            try
            {
                lock (lockObj)
                {
                    // Only numBytes is changed by this call; inBufferSize is a by-value copy.
                    ioResult = cPInvoke.DeviceIoControl(hDevice, IOContolCode, DataIn, inBufferSize,
                        DataOut, numBytes, ref bytesReturned, default(cPInvoke.OVERLAPPED));

                    numBytes = bytesReturned;
                }
            }
            catch (Exception)
            {
                return ioResult;
            }
            return ioResult;
		}

        /// <summary>
        /// outBufferSize is ignored. The capacity passed to the driver is numBytes.
        /// </summary>
        public static bool WinCERead(IntPtr hDevice, uint IOContolCode, IntPtr DataOut, int outBufferSize, ref int numBytes)
        {
            bool ioResult = false;
            int bytesReturned = 0;
            if (bReturnSimulatedData)
                return ioResult;

            try
            {
                lock (lockObj)
                {
                    // Zero pointer and zero size make this an output-only request, like the byte[]
                    // read with no input.
                    IntPtr DataInPlaceholder = IntPtr.Zero;
                    int inSize = 0;
                    // DataOut must point to at least numBytes bytes of writable unmanaged memory.
                    ioResult = cPInvoke.DeviceIoControl(hDevice, IOContolCode, DataInPlaceholder, inSize,
                        DataOut, numBytes, ref bytesReturned, default(cPInvoke.OVERLAPPED));

                    numBytes = bytesReturned;
                }
            }
            catch (Exception)
            {
                return ioResult;
            }
            return ioResult;
        }

        /// <summary>
        /// This follows the same flow as the overload above but has no outBufferSize parameter.
        /// numBytes alone gives the output capacity.
        /// </summary>
        public static bool WinCERead(IntPtr hDevice, uint IOContolCode, IntPtr DataOut, ref int numBytes)
		{
            bool ioResult = false;
            int bytesReturned = 0;
			if(bReturnSimulatedData)
				return ioResult;

            try
            {
                lock (lockObj)
                {
                    IntPtr DataInPlaceholder = IntPtr.Zero;
                    int inSize = 0;
                    // As above, no input data is sent, and the driver may fill up to numBytes
                    // bytes at DataOut.
                    ioResult = cPInvoke.DeviceIoControl(hDevice, IOContolCode, DataInPlaceholder, inSize,
                        DataOut, numBytes, ref bytesReturned, default(cPInvoke.OVERLAPPED));

                    numBytes = bytesReturned;
                }
            }
            catch (Exception)
            {
                return ioResult;
            }
            return ioResult;
		}

        /// <summary>
        /// Both buffers are unmanaged. The caller must keep DataIn valid for inBufferSize bytes and
        /// DataOut for numBytes bytes until the call returns.
        /// </summary>
        public static bool WinCERead(IntPtr hDevice, uint IOContolCode, IntPtr DataIn, int inBufferSize, IntPtr DataOut, ref int numBytes)
		{
            bool ioResult = false;
            int bytesReturned = 0;
			if(bReturnSimulatedData)
				return ioResult;

            try
            {
                lock (lockObj)
                {
                    ioResult = cPInvoke.DeviceIoControl(hDevice, IOContolCode, DataIn, inBufferSize,
                        DataOut, numBytes, ref bytesReturned, default(cPInvoke.OVERLAPPED));

                    // The bytes-returned count replaces the requested capacity, so the caller must
                    // reset numBytes before reading into the same buffer again.
                    numBytes = bytesReturned;
                }
            }
            catch (Exception)
            {
                return ioResult;
            }
            return ioResult;
        }

        /// <summary>
        /// numBytes is used for both the address buffer length and the output capacity, so both
        /// buffers must be at least that large.
        /// </summary>
        public static bool WinCEReadMemoryLocation( IntPtr hDevice, uint IOContolCode, byte[] AddressOffset, ref int numBytes,ref byte[] DataOut)
        {
            // Like the other reads, this returns false in simulated mode, and it returns false
            // when the driver call throws.
            bool ioResult = false;
            
            int bytesReturned = 0;
            if (bReturnSimulatedData)
                return ioResult;

            try
            {
                lock (lockObj)
                {

                    // For example, numBytes 4 sends the first 4 bytes of AddressOffset and allows
                    // up to 4 bytes back into DataOut. Sending more address bytes than output
                    // bytes is not possible with this signature.
                    ioResult = cPInvoke.DeviceIoControl(hDevice, IOContolCode, AddressOffset, numBytes,
                        DataOut, numBytes, ref bytesReturned, default(cPInvoke.OVERLAPPED)); 
                    
                    // After the call, numBytes holds the count actually returned. This may be less
                    // than the address length that was sent.
                    numBytes = bytesReturned;
                }
            }
            catch (Exception)
            {
                return ioResult;
            }
            return ioResult;
        }
        #endregion Read Methods

    }
}
