using System;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// Helper class for HiPM sensors to make it easier to wrap commonly used HW calls.
    /// </summary>
    internal static class HamComm
    {
        /// <summary>
        /// Serializes a write and the read of its response so two threads cannot interleave replies
        /// in the shared response buffer.
        /// </summary>
        private static readonly object WriteReadLock = new object();
        /// <summary>
        /// Kept per thread, so each caller reads the reply to its own most recent command even
        /// after the lock is released; another thread's command cannot replace it.
        /// </summary>
        [ThreadStatic] private static string _responseData;
        /// <summary>
        /// Default wait in milliseconds between writing a command and reading its reply.
        /// </summary>
        private const int defaultReadDelay = 80;

        /// <summary>
        /// Convenience method so that it is easier to access information returned from a query in a friendly manner
        /// </summary>
        public static string Data
        {
            get
            {
                return !string.IsNullOrEmpty(_responseData) ? _responseData : string.Empty;
            }
            set
            {
                _responseData = value;
            }
        }
        
        /// <summary>
        /// Writes the command string.  Expectation is there will be no response message.
        /// </summary>
        /// <param name="commandString">The command string that will be written.</param>
        /// <returns>HIPMCmdStatusEnum.CMD_OK if everything goes ok.</returns>
        public static HIPMCmdStatusEnum WriteCommand(string commandString)
        {
            // No reply is read and the write result is ignored, so this always reports CMD_OK even
            // if the write failed.
            USBComm.Write(commandString);
            return HIPMCmdStatusEnum.CMD_OK;
        }

        /// <summary>
        /// Writes the command string must have: echo off and command line feed command resp? 1 applied.
        /// Waits to see some response after the write. By default it is 80ms.
        /// </summary>
        /// <param name="commandString">The command string that will be written, it needs to end with a null character.</param>
        /// <returns>Returns a  HIPMCmdStatusEnum.CMD_OK upon success</returns>
        public static HIPMCmdStatusEnum WriteCommandReadStatus(string commandString)
        {
            return WriteCommandReadStatus(commandString, defaultReadDelay);
        }

        /// <summary>
        /// Writes the command string and waits the specified read delay time before receiving
        /// a response. This is required for command strings that need time to process before a response is returned.
        /// This method will attempt to read the response if none is returned for expected commands.
        /// </summary>
        /// <param name="commandString">The command string that will be written, it needs to end with a null character.</param>
        /// <param name="readDelayInMilliseconds">The amount of time to wait in milliseconds</param>
        /// <returns>Returns a  HIPMCmdStatusEnum.CMD_OK upon success</returns>
        public static HIPMCmdStatusEnum WriteCommandReadStatus(string commandString, int readDelayInMilliseconds)
        {
            HIPMCmdStatusEnum status;
            // Held until the reply is judged, so another thread's reply cannot replace it in Data
            // between the write and the checks below.
            lock (WriteReadLock)
            {
                WriteAndRead(commandString, readDelayInMilliseconds, out status);
                // A reply without the trailing OK may still be in the buffer, so up to five more
                // reads are tried before failing.
                if (!Data.EndsWith("OK"))//Missing the the OK, so attempt to clear the buffer
                {
                    status = HIPMCmdStatusEnum.CMD_FAILED;
                    if (FlushForExpectedResponse())
                    {
                        status = HIPMCmdStatusEnum.CMD_OK;
                    }
                }
                // An OK status is returned only if the data really ends with OK; otherwise the
                // status falls through to logging.
                if (status == HIPMCmdStatusEnum.CMD_OK && Data.EndsWith("OK"))
                {
                    return status;
                }
            }
            // SENSOR_UNPLUG is not logged here, so a removed sensor does not raise a send-failure
            // message.
            if (status == HIPMCmdStatusEnum.CMD_FAILED || status == HIPMCmdStatusEnum.CMD_RETURNED_ERR || status == HIPMCmdStatusEnum.CMD_INVALID_DATA)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.SendCommandFailure);
            }
            return status;
        }

        /// <summary>
        /// Writes the command string. Waits to see some response after the write. By default it is 80ms.
        /// Assumes that a read is expected, so will attempt a second read if information hasn't been returned.
        /// </summary>
        /// <param name="commandString">The command string that will be written, it needs to end with a null character.</param>
        /// <returns>The response data returned from the hardware in the data property.</returns>
        public static HIPMCmdStatusEnum WriteQueryReadData(string commandString)
        {
            return WriteQueryReadData(commandString, defaultReadDelay);
        }

        /// <summary>
        /// Writes the command string and waits the specified read delay time before receiving
        /// Returns the response data.
        /// Assumes that a read is expected, so will attempt a second read if information hasn't been returned.
        /// </summary>
        /// <param name="commandString">The command string that will be written, it needs to end with a null character.</param>
        /// <param name="readDelayInMilliseconds">The amount of time to wait in milliseconds</param>
        /// <returns>Returns the response data as a string.</returns>
        public static HIPMCmdStatusEnum WriteQueryReadData(string commandString, int readDelayInMilliseconds)
        {
            HIPMCmdStatusEnum status;
            WriteAndRead(commandString, readDelayInMilliseconds, out status);
            if (status == HIPMCmdStatusEnum.CMD_FAILED || status == HIPMCmdStatusEnum.CMD_RETURNED_ERR || status == HIPMCmdStatusEnum.CMD_INVALID_DATA)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.SendCommandFailure);
            }
            return status;
        }

        private static void WriteAndRead(string commandString, int readDelayInMilliSeconds, out HIPMCmdStatusEnum status)
        {
            // Rejects both null and empty commands, so an unknown key whose form is empty throws
            // here instead of being written.
            if(string.IsNullOrEmpty(commandString)) throw new ArgumentNullException("commandString", "Missing command");

            var success = false;
            var response = string.Empty;
            // Any exception from the port counts as a failed write and is reported as
            // SENSOR_UNPLUG.
            try
            {
                lock (WriteReadLock)
                {
                    success = USBComm.Write(commandString, readDelayInMilliSeconds);
                    if (success)
                    {
                        // Updated only on a successful write, so after a failed write Data still
                        // holds the previous reply.
                        _responseData = response = USBComm.Response.Trim();
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }
            // Order matters: OK is checked before empty, ERR and BAD CMD, and any other non-empty
            // text counts as OK.
            if (!success)
            {
                status = HIPMCmdStatusEnum.SENSOR_UNPLUG;
            }
            else if (response.EndsWith("OK"))
            {
                status = HIPMCmdStatusEnum.CMD_OK;
            }
            else if(string.IsNullOrEmpty(response))
            {
                status = HIPMCmdStatusEnum.CMD_INVALID_DATA;
            }
            else if (response.EndsWith("ERR"))
            {
                status = HIPMCmdStatusEnum.CMD_RETURNED_ERR;
            }
            else if (response.EndsWith("BAD CMD"))
            {
                status = HIPMCmdStatusEnum.CMD_FAILED;
            }
            else
            {
                // A plain data reply, such as a number from a query, has no status suffix and is
                // treated as success.
                status = HIPMCmdStatusEnum.CMD_OK;
            }
        }

        private static bool Write(string command) //USB PORt is now in read mode, need to re-write
        {
            bool isTransmissionOK;
            // Tries at most three times: attempts 1, 2 and 3.
            var attemptNumTx = 1;
            do
            {
                isTransmissionOK = USBComm.Write(command);
                attemptNumTx++;
            } while (!isTransmissionOK && attemptNumTx <= 3);
            return isTransmissionOK;
        }

        /// <summary>
        /// Clears the buffer first so a failed read leaves Data empty instead of holding a stale
        /// reply.
        /// </summary>
        private static bool Read()
        {
            bool isTransmissionOK;
            var attemptNumTx = 1;
            _responseData = string.Empty;
            do
            {
                isTransmissionOK = USBComm.Read();
                attemptNumTx++;
                if (isTransmissionOK)
                {
                    Data = USBComm.Response.Trim();
                }
            } while (!isTransmissionOK && attemptNumTx <= 3);
            return isTransmissionOK;
        }

        /// <summary>
        /// Makes at most five reads; read failures are not checked, only whether the data ends with
        /// OK.
        /// </summary>
        private static bool FlushForExpectedResponse()
        {
            var index = 0;
            while (index < 5)
            {
                HamComm.Read();
                if (Data.EndsWith("OK"))
                {
                    return true;
                }
                index = index + 1;
            }
            return false;
        }
    }
}
